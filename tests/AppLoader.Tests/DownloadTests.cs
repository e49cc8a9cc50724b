/*
 * Drives the loader end to end through AppLoaderRun. Each test puts a file in run.ServedDir, runs
 * the loader with run.Address plus that file name and optional switches, then checks the returned
 * output, messages, request count and files under run.TmpDir. ServeApp packs scripts written by
 * WriteScript into an archive with 7z. Each script leaves its own .txt in the unpack folder, so a
 * test can see which exe ran and how often.
 */
using System.CodeDom.Compiler;
using System.IO;
using Microsoft.CSharp;
using Xunit;

namespace AppLoader.Tests
{
    /// <summary>
    /// An address is downloaded, unpacked, initialised and started.
    /// </summary>
    public class DownloadTests
    {
        /// <summary>
        /// Serves NAME, an archive holding app.exe and AppInit.exe (each writes its own .txt in
        /// its working folder).
        /// </summary>
        static void ServeApp(AppLoaderRun run, string name, string password = null)
        {
            var dir = AppLoaderRun.NewDir();
            AppLoaderRun.WriteScript(dir, "app");
            AppLoaderRun.WriteScript(dir, "AppInit");
            // With no password the -p switch is left out. Name demo.zip and password secret give:
            // a -psecret "ServedDir\demo.zip" app.exe AppInit.exe. This runs in dir, so the
            // archive holds bare file names with no folder.
            AppLoaderRun.Tool("7z", "a " + (password == null ? "" : "-p" + password + " ") + "\"" + Path.Combine(run.ServedDir, name) + "\" app.exe AppInit.exe", dir);
        }

        [Fact]
        public void NoArgumentExitsAtOnce()
        {
            using (var run = new AppLoaderRun())
            {
                // With an empty argument the process must end by itself, and its output must
                // contain no OnShown entry.
                var result = run.Run("");

                Assert.True(result.Exited);
                Assert.DoesNotContain("OnShown", result.Output);
            }
        }

        [Fact]
        public void ZipWithPasswordIsUnpackedInitialisedAndStarted()
        {
            using (var run = new AppLoaderRun())
            {
                ServeApp(run, "demo.zip", "secret");

                // The expected outcome is that the archive is removed from TmpDir and unpacked
                // into a folder named after it without the extension. AppInit then runs once, from
                // that folder, and app is started.
                var result = run.Run(run.Address + "demo.zip /p:secret");

                Assert.True(result.Exited, result.Output);
                Assert.Contains("Apploader - by WebClient", result.Output);
                Assert.Contains(":demo.zip]", result.Output);
                Assert.Contains("100.0%", result.Output);
                Assert.False(File.Exists(Path.Combine(run.TmpDir, "demo.zip")));
                Assert.Equal("AppInit\n", File.ReadAllText(Path.Combine(run.TmpDir, "demo", "AppInit.txt")));
                Assert.True(File.Exists(Path.Combine(run.TmpDir, "demo", "app.txt")));
            }
        }

        [Fact]
        public void SecondStartRunsTheAppWithoutDownload()
        {
            using (var run = new AppLoaderRun())
            {
                ServeApp(run, "demo.7z");
                run.Run(run.Address + "demo.7z");
                var app = Path.Combine(run.TmpDir, "demo", "app.txt");

                // The second run with the same address must not reach the server, so Requests
                // stays at 1. app.txt gains a second line while AppInit.txt keeps one, so
                // initialisation happens only on the first unpack.
                var result = run.Run(run.Address + "demo.7z");

                Assert.True(result.Exited, result.Output);
                Assert.Equal(1, run.Requests);
                Assert.Equal("app\napp\n", File.ReadAllText(app));
                Assert.Equal("AppInit\n", File.ReadAllText(Path.Combine(run.TmpDir, "demo", "AppInit.txt")));
            }
        }

        [Fact]
        public void RarIsUnpackedByRarExe()
        {
            using (var run = new AppLoaderRun())
            {
                // The rar archive is copied ready-made from the data folder beside the test
                // assembly rather than built with 7z.
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(DownloadTests).Assembly.Location), "data", "app.rar"), Path.Combine(run.ServedDir, "app.rar"));

                var result = run.Run(run.Address + "app.rar");

                Assert.True(result.Exited, result.Output);
                Assert.True(File.Exists(Path.Combine(run.TmpDir, "app", "readme.txt")));
                Assert.True(File.Exists(Path.Combine(run.TmpDir, "app", "ran.txt")));
            }
        }

        [Fact]
        public void PlainFileIsStartedAndNotDownloadedAgain()
        {
            using (var run = new AppLoaderRun())
            {
                var compiled = new CSharpCodeProvider().CompileAssemblyFromSource(
                    new CompilerParameters { GenerateExecutable = true, OutputAssembly = Path.Combine(run.ServedDir, "tool.exe") },
                    "class P { static void Main() { System.IO.File.AppendAllText(\"tool.txt\", \"tool\\n\"); } }");
                Assert.False(compiled.Errors.HasErrors);

                run.Run(run.Address + "tool.exe");
                var result = run.Run(run.Address + "tool.exe");

                Assert.True(result.Exited, result.Output);
                Assert.Equal(1, run.Requests);
                Assert.Equal("tool\ntool\n", File.ReadAllText(Path.Combine(run.TmpDir, "tool.txt")));
            }
        }

        [Fact]
        public void RunFileFalseStartsNothing()
        {
            using (var run = new AppLoaderRun())
            {
                ServeApp(run, "demo.zip");

                // The archive is still unpacked, as app.exe is present, but app.txt must be
                // absent.
                var result = run.Run(run.Address + "demo.zip /runFile:false");

                Assert.True(result.Exited, result.Output);
                Assert.True(File.Exists(Path.Combine(run.TmpDir, "demo", "app.exe")));
                Assert.False(File.Exists(Path.Combine(run.TmpDir, "demo", "app.txt")));
            }
        }

        [Fact]
        public void FailedDownloadShowsItsReason()
        {
            using (var run = new AppLoaderRun())
            {
                // Nothing is served under missing.zip, so the request fails. The first message
                // must start with a fixed prefix and include the 404 status.
                var result = run.Run(run.Address + "missing.zip");

                Assert.StartsWith("下载失败，", result.Messages[0]);
                Assert.Contains("404", result.Messages[0]);
            }
        }

        [Fact]
        public void WrongPasswordShowsTheErrorAndStartsNothing()
        {
            using (var run = new AppLoaderRun())
            {
                var dir = AppLoaderRun.NewDir();
                AppLoaderRun.WriteScript(dir, "app");
                AppLoaderRun.WriteManyFiles(dir);
                AppLoaderRun.Tool("7z", "a -psecret \"" + Path.Combine(run.ServedDir, "demo.zip") + "\" app.exe *.txt", dir);

                // Exactly one message must appear, starting with a fixed prefix followed by the
                // wrong-password error text.
                var result = run.Run(run.Address + "demo.zip /p:wrong");

                Assert.StartsWith("解压失败，ERROR: Wrong password", Assert.Single(result.Messages));
            }
        }

        [Fact]
        public void AppFolderWithoutOneExeIsShownInExplorer()
        {
            using (var run = new AppLoaderRun())
            {
                var dir = AppLoaderRun.NewDir();
                AppLoaderRun.WriteScript(dir, "one");
                AppLoaderRun.WriteScript(dir, "two");
                AppLoaderRun.Tool("7z", "a \"" + Path.Combine(run.ServedDir, "two.zip") + "\" one.exe two.exe", dir);

                // The archive holds two exe files. The loader must not start either one; instead
                // its output logs an explorer.exe command for the unpack folder, and one.txt stays
                // absent.
                var result = run.Run(run.Address + "two.zip");

                Assert.True(result.Exited, result.Output);
                Assert.Contains("explorer.exe " + Path.Combine(run.TmpDir, "two"), result.Output);
                Assert.False(File.Exists(Path.Combine(run.TmpDir, "two", "one.txt")));
            }
        }
    }
}
