using System.IO;

namespace VALVITIX.Utils
{
	/// <summary>
	/// 识别压缩文件（.zip，.rar，.7z）
	/// </summary>
    public static class ZipRecognitionUtil
    {
        /// <summary>
        /// 是否 Exe 文件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool IsExeFile(string path)
        {
            byte[] beginBytes = new byte[] { 0x4d, 0x5a };
            return IsFileBeginBytes(path, beginBytes);
        }
        /// <summary>
        /// 是否 msi 文件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool IsMsiFile(string path)
        {
            byte[] beginBytes = new byte[] { 0xd0, 0xcf, 0x11, 0xe0, 0xa1, 0xb1, 0x1a, 0xe1 };
            return IsFileBeginBytes(path, beginBytes);
        }

		/// <summary>
		/// 是否 zip 文件
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static bool IsZipFile(string path)
		{
			// Only two bytes are compared, so a match is a strong hint, not proof of format.
			byte[] beginBytes = new byte[] { 0x50, 0x4b };
			return IsFileBeginBytes(path, beginBytes);
		}
		/// <summary>
		/// 是否 rar 文件
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static bool IsRarFile(string path)
		{
			byte[] beginBytes = new byte[] { 0x52, 0x61, 0x72, 0x21 };
			return IsFileBeginBytes(path, beginBytes);
		}
		/// <summary>
		/// 是否 7z 文件
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static bool Is7zFile(string path)
		{
			// Two-byte check as well; callers try RAR and 7z before zip.
			byte[] beginBytes = new byte[] { 0x37, 0x7a };
			return IsFileBeginBytes(path, beginBytes);
		}

		/// <summary>
		/// True only when the file is strictly longer than the signature and starts with it. A file
		/// exactly the signature's length returns false. A missing or locked file throws.
		/// </summary>
		private static bool IsFileBeginBytes(string path, byte[] beginBytes)
        {
			int zcount = beginBytes.Length;

			using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
			{
				if (fs.Length > zcount)
				{
					byte[] buf = new byte[zcount];
					fs.Read(buf, 0, buf.Length);
					for (int i = 0; i < zcount; i++)
					{
						if (beginBytes[i] != buf[i])
							return false;
					}
					return true;
				}
				else
				{
					return false;
				}
			}
		}
    }
}
