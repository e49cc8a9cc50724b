/*
 * Checks two batch paths end to end. A .bats run with reinit calls AppInit, skips a blank line,
 * reports the one failed entry and still starts the rest, including an absolute path. A downloaded
 * app that contains AppLoader.bats is started through that file.
 */
using System.IO;
using Xunit;

namespace AppLoader.Tests
{
    /// <summary>
    /// A local .bats file run by FrmBatch, and an app started through its AppLoader.bats.
    /// </summary>
    public class BatchTests
    {
        [Fact]
        public void BatsReinitialisesAndStartsEachLinePastOneThatFails()
        {
            using (var run = new AppLoaderRun())
            {
                var dir = AppLoaderRun.NewDir();
                var otherDir = AppLoaderRun.NewDir();
                AppLoaderRun.WriteScript(dir, "AppInit");
                AppLoaderRun.WriteScript(dir, "first");
                var other = AppLoaderRun.WriteScript(otherDir, "other");
                var bats = Path.Combine(dir, "start.bats");
                // The lines are a relative exe, a blank line, a missing file, and an absolute path
                // in another folder.
                File.WriteAllText(bats, "first.exe\r\n\r\nmissing.exe\r\n" + other + "\r\n");

                // answerMessages presses Return on the error box, so the run goes on to the last
                // line.
                var result = run.Run("\"" + bats + "\" /reinitFile:true", answerMessages: true);

                Assert.True(result.Exited, result.Output);
                Assert.True(File.Exists(Path.Combine(dir, "AppInit.txt")));
                Assert.True(File.Exists(Path.Combine(dir, "first.txt")));
                Assert.True(File.Exists(Path.Combine(otherDir, "other.txt")));
                Assert.Equal("启动失败：" + Path.Combine(dir, "missing.exe"), Assert.Single(result.Messages));
            }
        }

        [Fact]
        public void AppWithLoaderFileIsStartedThroughIt()
        {
            using (var run = new AppLoaderRun())
            {
                var dir = AppLoaderRun.NewDir();
                AppLoaderRun.WriteScript(dir, "app");
                AppLoaderRun.WriteScript(dir, "second");
                File.WriteAllText(Path.Combine(dir, "AppLoader.bats"), "second.exe\n");
                AppLoaderRun.Tool("7z", "a \"" + Path.Combine(run.ServedDir, "demo.zip") + "\" app.exe second.exe AppLoader.bats", dir);

                var result = run.Run(run.Address + "demo.zip");

                Assert.True(result.Exited, result.Output);
                Assert.True(File.Exists(Path.Combine(run.TmpDir, "demo", "second.txt")));
                // Only the file named in AppLoader.bats ran; app.exe, though it is in the archive,
                // was not started.
                Assert.False(File.Exists(Path.Combine(run.TmpDir, "demo", "app.txt")));
            }
        }
    }
}
