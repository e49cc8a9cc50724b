using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace AppLoader.Helpers
{
    static class RarHelper
    {
        static string _exePath = null;

        /// <summary>
        /// rar.exe is expected at bin\rar\rar.exe beside the entry executable.
        /// </summary>
        static RarHelper()
        {
            var appPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            _exePath = Path.Combine(appPath, "bin","rar","rar.exe");
        }

        public static void UnZip(string inputFile, string outputDir, string password = null)
        {
            Process process = new Process();
            process.StartInfo.FileName = _exePath;
            // The output folder gets exactly one trailing separator, so "C:\out\\" becomes
            // "C:\out\".
            process.StartInfo.Arguments = string.Format("x \"{0}\" *.* \"{1}\"", inputFile, outputDir.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
            if (!string.IsNullOrEmpty(password))
            {
                process.StartInfo.Arguments += " -p\"" + password + "\"";
            }
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.UseShellExecute = false;

            process.Start();
            // Standard error is read to its end before waiting for exit, so a full pipe can't
            // stop rar.exe. Any line there fails the call, and the first line becomes the
            // exception message.
            var error = new StringReader(process.StandardError.ReadToEnd());
            process.WaitForExit();
            process.Close();

            while (error.Peek() != -1)
            {
                var line = error.ReadLine();
                throw new System.Exception(line);
            }
        }

        public static List<string> GetZipFilePathList(string inputFile, string password = null)
        {
            var tempDir = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString());
            // Extracts into a new GUID-named folder under the temp path and returns only top-level
            // file names.
            UnZip(inputFile, tempDir, password);

            var fileList = Directory.GetFiles(tempDir).Select(s => Path.GetFileName(s)).ToList();
            Directory.Delete(tempDir, true);

            return fileList;
        }

        public static void TestZipFile(string inputFile, string password = null)
        {
        }
    }
}
