/*
 * Parses the command line and starts one of three windows: FormTest for "/test", FrmBatch when the
 * first argument names an existing local file, or the download window Form1 otherwise. Options
 * after the first argument take the form /name:value and are matched by prefix.
 */
using System;
using System.Windows.Forms;

namespace AppLoader
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// loader.exe 方式启动：loader.exe http://127.0.0.1/app.zip /p:1
        /// loader.exe 方式启动：loader.exe http://127.0.0.1/app.zip /p:1 /runFile:true /mini:true
        /// loader.exe 方式启动：loader.exe http://127.0.0.1/app.zip /p:1 /runFile:true /mini:true /onlyDownload:true
        /// loader.exe 方式启动：loader.exe http://127.0.0.1/app.zip /p:1 /runFile:true /mini:true /onlyDownload:true /changeAppVersion:true
        /// loader.exe 方式启动：loader.exe http://127.0.0.1/app/start.bats /reinitFile:true
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // With no arguments the process exits without showing any window.
            if (args.Length < 1)
                return;

            // Visual styles and text rendering are set before any form is created, which Windows
            // Forms requires.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            if (args[0] == "/test")
            {
                Application.Run(new FormTest());
                return;
            }

            string url = args[0];
            string password = null;
            string runFile = null;
            string mini = null;
            string onlyDownload = null;
            string reinitFile = null;
            string changeAppVersion = null;

            // Unknown arguments are ignored and a repeated option keeps its last value; the value
            // is everything after the prefix, so "/p:a:b" yields the password "a:b".
            for (int i = 1; i < args.Length; i++)
            {
                string arg = args[i];
                if (arg.StartsWith("/p:"))
                {
                    password = arg.Substring(arg.IndexOf("/p:") + "/p:".Length);
                }
                else if (arg.StartsWith("/reinitFile:"))
                {
                    reinitFile = arg.Substring(arg.IndexOf("/reinitFile:") + "/reinitFile:".Length);
                }
                else if (arg.StartsWith("/runFile:"))
                {
                    runFile = arg.Substring(arg.IndexOf("/runFile:") + "/runFile:".Length);
                }
                else if (arg.StartsWith("/mini:"))
                {
                    mini = arg.Substring(arg.IndexOf("/mini:") + "/mini:".Length);
                }
                else if (arg.StartsWith("/onlyDownload:"))
                {
                    onlyDownload = arg.Substring(arg.IndexOf("/onlyDownload:") + "/onlyDownload:".Length);
                }
                else if (arg.StartsWith("/changeAppVersion:"))
                {
                    changeAppVersion = arg.Substring(arg.IndexOf("/changeAppVersion:") + "/changeAppVersion:".Length);
                }
            }

            // A local file takes the batch path, where only the reinitFile flag is used and the
            // password and other options are ignored.
            if (System.IO.File.Exists(url))
            {
                Application.Run(new FrmBatch(url, reinitFile?.ToLower() == "true"));
                return;
            }

            // runFile defaults to true and the other flags to false; a given value counts as true
            // only if it equals "true" ignoring case, so "/runFile:yes" turns running off.
            bool runFileAfterDownloaded = true;
            bool isMini = false;
            bool isOnlyDownloaded = false;
            bool isChangeAppVersion = false;

            if (runFile != null)
                runFileAfterDownloaded = runFile.ToLower() == "true";
            if (mini != null)
                isMini = mini.ToLower() == "true";
            if (onlyDownload != null)
                isOnlyDownloaded = onlyDownload.ToLower() == "true";
            if (changeAppVersion != null)
                isChangeAppVersion = changeAppVersion.ToLower() == "true";

            Application.Run(new Form1(url, password, runFileAfterDownloaded, isMini, isOnlyDownloaded, isChangeAppVersion));
        }
    }
}
