/*
 * Chooses the extractor for an archive: 7z handles .zip, .7z and .crx and rar handles .rar,
 * matched on the lowercased extension, so ".ZIP" counts as zip.
 */
using System.Collections.Generic;
using System.IO;

namespace AppLoader.Helpers
{
    class ZipManager
    {
        static List<string> Supports7zList = new List<string> { ".zip", ".7z", ".crx" };
        static List<string> SupportsRarList = new List<string> { ".rar" };

        public bool IsZipFile(string ext)
        {
            ext = ext.ToLower();
            if (Supports7zList.Contains(ext) || SupportsRarList.Contains(ext))
                return true;

            return false;
        }


        public void UnZipFile(string inputFile, string outputDir, string password = null)
        {
            string ext = Path.GetExtension(inputFile).ToLower();
            // The 7z branch is tried first and also takes files ZipRecognitionUtil reports as zip
            // or 7z whatever their extension; a file matched by neither branch returns without
            // extracting or throwing.
            if (Supports7zList.Contains(ext) || VALVITIX.Utils.ZipRecognitionUtil.IsZipFile(inputFile)
                || VALVITIX.Utils.ZipRecognitionUtil.Is7zFile(inputFile))
            {
                SevenZipHelper.UnZip(inputFile, outputDir, password);
            }
            else if (SupportsRarList.Contains(ext) || VALVITIX.Utils.ZipRecognitionUtil.IsRarFile(inputFile))
            {
                RarHelper.UnZip(inputFile, outputDir, password);
            }
        }
    }
}
