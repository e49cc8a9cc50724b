/*
 * Maps an app URL to local paths under a tmp folder beside this executable. It starts files
 * without waiting, or waits for them, and chooses what to launch for an app. LoadFile looks first
 * for appName.bats, which it runs and waits for, then for the downloaded file itself, then for a
 * single exe other than AppInit.exe.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;

namespace AppLoader.Loader
{
    public static class LoaderFunction
    {
        /// <summary>
        /// 下载目录：程序目录下的tmp
        /// </summary>
        static string TmpDir => Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "tmp");

        /// <summary>
        /// 下载文件的本地路径：tmp\文件名
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string GenerateDownloadFileName(string url)
        {
            var fileName = HttpUtility.UrlDecode(new Uri(url).Segments.Last());
            return Path.Combine(TmpDir, fileName);
        }

        /// <summary>
        /// app的本地目录：tmp\不带扩展名的文件名
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string GenerateLocalDirName(string url)
        {
            // The same name without its extension, so tmp\My App.zip maps to the folder tmp\My
            // App.
            return Path.Combine(TmpDir, Path.GetFileNameWithoutExtension(GenerateDownloadFileName(url)));
        }

        public static string GetAppInitFilePath(string dir)
        {
            return Path.Combine(dir, "AppInit.exe");
        }

        /// <summary>
        /// 在文件所在目录启动文件，不等待；.bats 文件由本程序打开
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static Process Execute(string file)
        {
            var startInfo = new ProcessStartInfo(file);
            // A .bats file is not handed to the shell; this executable is started instead, with
            // the quoted path as its argument.
            if (Path.GetExtension(file).ToLower() == ".bats")
            {
                startInfo.FileName = Assembly.GetExecutingAssembly().Location;
                startInfo.Arguments = "\"" + file + "\"";
            }
            startInfo.WorkingDirectory = Path.GetDirectoryName(file);
            return Process.Start(startInfo);
        }

        /// <summary>
        /// 启动文件并等待其结束
        /// </summary>
        /// <param name="file"></param>
        public static void RunAppInitOrAppLoaderFile(string file)
        {
            Execute(file).WaitForExit();
        }

        /// <summary>
        /// app目录下有 appName.bats 时运行它；否则返回要启动的文件：未解压的下载文件，或目录下唯一的exe（AppInit.exe除外），找不到则为 null
        /// </summary>
        /// <param name="appName"></param>
        /// <param name="url"></param>
        /// <param name="isLoaderFileRuned"></param>
        /// <returns></returns>
        public static string LoadFile(string appName, string url, out bool isLoaderFileRuned)
        {
            isLoaderFileRuned = false;
            var dir = GenerateLocalDirName(url);
            var loaderFile = Path.Combine(dir, appName + ".bats");
            // A loader file comes first: it runs to completion and its path is returned with
            // isLoaderFileRuned set, so callers can tell it has already run.
            if (File.Exists(loaderFile))
            {
                RunAppInitOrAppLoaderFile(loaderFile);
                isLoaderFileRuned = true;
                return loaderFile;
            }

            var downloadFile = GenerateDownloadFileName(url);
            // A downloaded file still present in tmp is returned as it is, before the folder is
            // examined.
            if (File.Exists(downloadFile))
                return downloadFile;

            if (!Directory.Exists(dir))
                return null;
            var exeFiles = Directory.GetFiles(dir, "*.exe").Where(s => s != GetAppInitFilePath(dir)).ToArray();
            // No candidate or several candidates give null; for example, app.exe with AppInit.exe
            // yields app.exe, but app.exe with b.exe yields null.
            return exeFiles.Length == 1 ? exeFiles[0] : null;
        }
    }
}
