/*
 * Runs the loader with /test and feeds keystrokes that type an archive path, move on with Tab,
 * type a password and press Return. t.zip, holding app.exe and readme.txt under password pw, must
 * be listed item by item. many.zip, holding the WriteManyFiles text files, is tried with a wrong
 * password and must yield exactly one message.
 */
using System.IO;
using Xunit;

namespace AppLoader.Tests
{
    /// <summary>
    /// /test opens FormTest, whose 测试 button tries an archive and lists its files.
    /// </summary>
    public class FormTestTests
    {
        [Fact]
        public void TestListsTheFilesOrShowsTheError()
        {
            using (var run = new AppLoaderRun())
            {
                var dir = AppLoaderRun.NewDir();
                AppLoaderRun.WriteScript(dir, "app");
                File.WriteAllText(Path.Combine(dir, "readme.txt"), "readme");
                var zip = Path.Combine(dir, "t.zip");
                AppLoaderRun.Tool("7z", "a -ppw t.zip app.exe readme.txt", dir);
                AppLoaderRun.WriteManyFiles(dir);
                AppLoaderRun.Tool("7z", "a -ppw many.zip *.txt", dir);

                // The until callback lets this run finish once readme.txt appears in the output.
                var listed = run.Run("/test", keys: new[] { "type " + zip, "key Tab", "type pw", "key Return" }, until: output => output.Contains(":readme.txt]"));
                var refused = run.Run("/test", keys: new[] { "type " + Path.Combine(dir, "many.zip"), "key Tab", "type wrong", "key Return" });

                Assert.Contains("GetItemText (object)(this:", listed.Output);
                Assert.Contains(":app.exe]", listed.Output);
                Assert.Contains(":readme.txt]", listed.Output);
                Assert.Contains("Wrong password", Assert.Single(refused.Messages));
            }
        }
    }
}
