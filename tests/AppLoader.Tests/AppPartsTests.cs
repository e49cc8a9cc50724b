/*
 * Runs the built loader end to end against a local HTTP server. The tests cover lists of split
 * archive parts (.appparts), refusing a part name that leaves the folder, and download-only mode.
 * Each test builds its served files with 7z, then checks the trace output, the tmp contents and
 * the request count.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace AppLoader.Tests
{
    /// <summary>
    /// The .appparts list of split archive parts, and download only.
    /// </summary>
    public class AppPartsTests
    {
        [Fact]
        public void PartsAreDownloadedUnpackedAndStartedAndSmallAppsDownloadedAgain()
        {
            using (var run = new AppLoaderRun())
            {
                var dir = AppLoaderRun.NewDir();
                AppLoaderRun.WriteScript(dir, "app");
                File.WriteAllBytes(Path.Combine(dir, "data.bin"), Enumerable.Range(0, 300000).Select(i => (byte)(i * 7919 % 251)).ToArray());
                // The 300000 bytes are stored with -mx0 and split at 100k, which gives the three
                // volumes asserted below.
                AppLoaderRun.Tool("7z", "a -mx0 -v100k -pkey \"" + Path.Combine(run.ServedDir, "big.7z") + "\" app.exe data.bin", dir);
                var parts = Directory.GetFiles(run.ServedDir).Select(Path.GetFileName).OrderBy(s => s).ToArray();
                Assert.Equal(3, parts.Length);
                // The .appparts file lists the full URL of each part, one per line, in name order.
                File.WriteAllLines(Path.Combine(run.ServedDir, "big.appparts"), parts.Select(s => run.Address + s));

                var result = run.Run(run.Address + "big.appparts /p:key");

                Assert.True(result.Exited, result.Output);
                Assert.Contains(":1/3]", result.Output);
                Assert.Contains(":3/3]", result.Output);
                Assert.Equal(300000, new FileInfo(Path.Combine(run.TmpDir, "big", "data.bin")).Length);
                Assert.True(File.Exists(Path.Combine(run.TmpDir, "big", "app.txt")));
                // Four requests: the list plus three parts.
                Assert.Equal(4, run.Requests);

                run.Run(run.Address + "big.appparts /p:key");

                // The second run fetches the list and all three parts again instead of reusing
                // tmp.
                Assert.Equal(8, run.Requests);
            }
        }

        [Fact]
        public void PartNameLeavingTheFolderIsRefused()
        {
            using (var run = new AppLoaderRun())
            {
                // %2E%2E decodes to "..", a name that would leave the download folder.
                File.WriteAllText(Path.Combine(run.ServedDir, "evil.appparts"), run.Address + "%2E%2E\n");

                var result = run.Run(run.Address + "evil.appparts");

                Assert.StartsWith("文件名无效：" + run.Address + "%2E%2E", result.Messages[0]);
                // Only the list itself was requested, because the bad entry is rejected before any
                // download.
                Assert.Equal(1, run.Requests);
            }
        }

        [Fact]
        public void OnlyDownloadRenamesTheFileAndShowsIt()
        {
            using (var run = new AppLoaderRun())
            {
                var dir = AppLoaderRun.NewDir();
                AppLoaderRun.WriteScript(dir, "app");
                AppLoaderRun.Tool("7z", "a \"" + Path.Combine(run.ServedDir, "demo.bin") + "\" -tzip app.exe", dir);

                var result = run.Run(run.Address + "demo.bin /onlyDownload:true");

                Assert.True(result.Exited, result.Output);
                Assert.Contains("Apploader - by WebClient (仅下载)", result.Output);
                var file = Directory.GetFiles(run.TmpDir).Single();
                // In download-only mode the file is renamed to demo_ plus digits with a .zip
                // extension, and no app folder is unpacked.
                Assert.Matches(@"/demo_\d+\.zip$", file);
                Assert.Contains("explorer.exe /e,/select," + file, result.Output);
                Assert.False(Directory.Exists(Path.Combine(run.TmpDir, "demo")));
            }
        }
    }
}
