/*
 * Drives the bundled 7z.exe as a child process to extract archives, list their top-level files and
 * test their integrity. Each call first resolves the executable path beside the entry assembly,
 * then builds a command line, waits for the process and turns error output into exceptions.
 * Listing works by fully extracting into a throwaway temp folder and reading back the file names.
 */
using AppLoader.Helpers;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace AppLoader.Helpers
{
    static class SevenZipHelper
    {
        static string _7zExeFilePath = null;

        static void Set7ZipExeFilePath()
        {
            string appPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            _7zExeFilePath = Path.Combine(appPath, "bin", "7z", "7z.exe");
        }

        /// <summary>
        /// The path is resolved lazily and again whenever it is empty or the file no longer exists,
        /// so each public method calls this before using it.
        /// </summary>
        static void Set7ZipExeFilePathIfNeeded()
        {
            if (string.IsNullOrWhiteSpace(_7zExeFilePath) || !File.Exists(_7zExeFilePath))
            {
                Set7ZipExeFilePath();
            }
        }

        public static void UnZip(string inputFile, string outputDir, string password = null)
        {
            Set7ZipExeFilePathIfNeeded();

            Process process = new Process();
            process.StartInfo.FileName = _7zExeFilePath;
            // "x" extracts with folder structure, -o names the target folder and -aoa overwrites
            // existing files without prompting, so a rerun replaces earlier output.
            process.StartInfo.Arguments = string.Format("x \"{0}\" -o\"{1}\" -aoa", inputFile, outputDir);
            if (!string.IsNullOrEmpty(password))
            {
                process.StartInfo.Arguments += " -p\"" + password + "\"";
            }
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.UseShellExecute = false;

            process.Start();
            // Standard error is read to its end before waiting for exit, so a full pipe can't
            // stop 7z; the whole error output is checked once it has exited.
            var error = new StringReader(process.StandardError.ReadToEnd());
            process.WaitForExit();
            process.Close();

            // Any error line fails the call, and only the first one becomes the exception message.
            while (error.Peek() != -1)
            {
                var line = error.ReadLine();
                throw new System.Exception(line);
            }
        }

        public static List<string> GetZipFilePathList(string inputFile, string password = null)
        {
            Set7ZipExeFilePathIfNeeded();

            var tempDir = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString());
            UnZip(inputFile, tempDir, password);

            // Directory.GetFiles is not recursive, so only file names at the archive's top level
            // are returned; files inside subfolders are left out.
            var fileList = Directory.GetFiles(tempDir).Select(s => Path.GetFileName(s)).ToList();
            Directory.Delete(tempDir, true);

            return fileList;
        }

        public static void TestZipFile(string inputFile, string password = null)
        {
            Set7ZipExeFilePathIfNeeded();

            Process process = new Process();
            process.StartInfo.FileName = _7zExeFilePath;
            // "t" tests the archive without writing files; a password is passed the same way as
            // for extraction.
            process.StartInfo.Arguments = string.Format("t \"{0}\"", inputFile);
            if (!string.IsNullOrEmpty(password))
            {
                process.StartInfo.Arguments += " -p\"" + password + "\"";
            }
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.UseShellExecute = false;

            process.Start();
            // Standard error is read on another thread while standard output is read here, so
            // neither pipe can fill up and stop 7z.
            var errorText = process.StandardError.ReadToEndAsync();
            var output = new StringReader(process.StandardOutput.ReadToEnd());
            var error = new StringReader(errorText.Result);
            process.WaitForExit();
            process.Close();

            while (error.Peek() != -1)
            {
                var line = error.ReadLine();
                System.Console.WriteLine(line);
                throw new System.Exception(line);
            }

            // A run with no error output can still print the trailing-data warning on standard
            // output, so that text is checked separately and turned into an exception.
            while (output.Peek() != -1)
            {
                var line = output.ReadLine();
                System.Console.WriteLine(line);
                if(line.Contains("There are data after the end of archive"))
                    throw new System.Exception("There are data after the end of archive");
            }
        }

    }
}
