using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace AppLoader.Tests
{
    /// <summary>
    /// Runs a fresh copy of the built AppLoader.exe as a user does, under Mono, against files
    /// served on 127.0.0.1. Mono's trace of MessageBox.Show and Control.set_Text tells what the
    /// windows show; a run that reaches a message box is ended there.
    /// </summary>
    public sealed class AppLoaderRun : IDisposable
    {
        static readonly string BuildDir = Path.GetDirectoryName(typeof(AppLoaderRun).Assembly.Location);

        readonly HttpListener listener = new HttpListener();

        public string AppDir { get; } = NewDir();

        public string ServedDir { get; } = NewDir();

        public string Address { get; }

        public int Requests;

        public string TmpDir => Path.Combine(AppDir, "tmp");

        public AppLoaderRun()
        {
            foreach (var file in new[] { "AppLoader.exe", "AppLoader.exe.config" }.Concat(Directory.GetFiles(Path.Combine(BuildDir, "bin"), "*", SearchOption.AllDirectories)))
            {
                var target = Path.Combine(AppDir, file.Replace(BuildDir + "/", ""));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(Path.Combine(BuildDir, file), target);
            }

            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(Address);
            listener.Start();
            Task.Run(Serve);
        }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                Interlocked.Increment(ref Requests);
                var file = Path.Combine(ServedDir, Uri.UnescapeDataString(context.Request.Url.AbsolutePath.TrimStart('/')));
                if (File.Exists(file))
                {
                    var bytes = File.ReadAllBytes(file);
                    context.Response.ContentLength64 = bytes.Length;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }

        public static string NewDir()
        {
            var dir = Path.Combine(Path.GetTempPath(), "apploader-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Writes an executable shell script that appends a line to NAME.txt in its working folder.
        /// </summary>
        public static string WriteScript(string dir, string name)
        {
            var file = Path.Combine(dir, name + ".exe");
            File.WriteAllText(file, "#!/bin/sh\necho " + name + " >> " + name + ".txt\n");
            Tool("chmod", "+x \"" + file + "\"");
            return file;
        }

        /// <summary>
        /// Writes 2000 small .txt files: enough for 7z's error line for each to fill a pipe.
        /// </summary>
        public static void WriteManyFiles(string dir)
        {
            for (int i = 0; i < 2000; i++)
                File.WriteAllText(Path.Combine(dir, "file" + i + ".txt"), "x");
        }

        /// <summary>
        /// Runs a tool such as 7z and fails on a non-zero exit code.
        /// </summary>
        public static void Tool(string fileName, string arguments, string workingDir = null)
        {
            var process = Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = workingDir ?? "" });
            process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            if (process.ExitCode != 0)
                throw new Exception(fileName + " " + arguments + " exited with " + process.ExitCode);
        }

        /// <summary>
        /// Runs AppLoader.exe with the arguments until it ends by itself, or until a message box
        /// shows: unless answerMessages, the run is ended there. keys are xdotool commands run
        /// once the first window is shown; until ends the run as soon as the output meets it.
        /// </summary>
        public Result Run(string arguments, bool answerMessages = false, string[] keys = null, Func<string, bool> until = null)
        {
            var startInfo = new ProcessStartInfo("mono", "--trace=M:System.Windows.Forms.MessageBox:Show,M:System.Windows.Forms.Control:set_Text,M:System.Windows.Forms.ListControl:GetItemText,M:System.Windows.Forms.Form:OnShown \"" + Path.Combine(AppDir, "AppLoader.exe") + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            var result = new Result();
            var output = new StringBuilder();
            int shownForms = 0, shownMessages = 0;
            DataReceivedEventHandler read = (sender, e) =>
            {
                if (e.Data == null)
                    return;
                lock (output)
                {
                    output.AppendLine(e.Data);
                    var match = Regex.Match(e.Data, @"ENTER: System\.Windows\.Forms\.MessageBox:Show .*?\[STRING:0x[0-9a-f]+:(.*)$");
                    if (match.Success)
                        result.Messages.Add(match.Groups[1].Value);
                    else if (e.Data.Contains("ENTER: System.Windows.Forms.Form:OnShown"))
                    {
                        shownForms++;
                        shownMessages = result.Messages.Count;
                    }
                }
            };
            var process = Process.Start(startInfo);
            process.OutputDataReceived += read;
            process.ErrorDataReceived += read;
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();

            int answered = 0;
            var deadline = DateTime.Now.AddSeconds(60);
            while (!process.HasExited && DateTime.Now < deadline)
            {
                Thread.Sleep(100);
                lock (output)
                {
                    if (until != null && until(output.ToString()))
                        break;
                    if (keys != null && shownForms > 0)
                    {
                        foreach (var key in keys)
                            Tool("xdotool", key);
                        keys = null;
                    }
                    if (result.Messages.Count > answered)
                    {
                        if (!answerMessages)
                            break;
                        if (shownMessages > answered)
                        {
                            Tool("xdotool", "key Return");
                            answered++;
                        }
                    }
                }
            }
            result.Exited = process.HasExited;
            if (!result.Exited)
                process.Kill();
            process.WaitForExit();
            result.Output = output.ToString();
            return result;
        }

        public void Dispose()
        {
            listener.Close();
        }

        public class Result
        {
            /// <summary>
            /// The text of each message box, up to the end of its first line.
            /// </summary>
            public System.Collections.Generic.List<string> Messages = new System.Collections.Generic.List<string>();

            /// <summary>
            /// The program ended by itself.
            /// </summary>
            public bool Exited;

            public string Output;
        }
    }
}
