using System.Diagnostics;

namespace VALVITIX.Utils
{
	/// <summary>
	/// Explorer Util
	/// </summary>
    public static class ExplorerUtil
    {
        /// <summary>
        /// 打开目录
        /// </summary>
        /// <param name="dir"></param>
        public static void OpenInExplorer(string dir)
        {
            // "/e," opens the folder with the navigation pane shown.
            string arg = string.Format("/e,{0}", dir);
            Process.Start("explorer.exe", arg);
        }
        /// <summary>
        /// 打开目录并定位文件或目录
        /// </summary>
        /// <param name="fileOrDir"></param>
        public static void LocateInExplorer(string fileOrDir)
        {
            // Explorer opens the containing folder with this item selected.
            var arg = string.Format("/e,/select,{0}", fileOrDir);
            Process.Start("explorer.exe", arg);
        }
    }
}
