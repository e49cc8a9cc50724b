/*
 * Formats a byte count with 1024-based units and two decimals above plain bytes, so 1023 gives
 * "1023B" and 1536 gives "1.50KB"; counts from 1024 MB upward use GB.
 */
namespace AppLoader.Helpers
{
    class ByteHelper
    {
        public static string BytesToDisplayString(long bytes)
        {
            if (bytes < 1024)
            {
                return bytes.ToString() + "B";
            }
            else if (bytes < 1024 * 1024)
            {
                return (bytes * 1.0 / 1024).ToString("0.00") + "KB";
            }
            else if (bytes < 1024 * 1024 * 1024)
            {
                return (bytes * 1.0 / 1024 / 1024).ToString("0.00") + "MB";
            }
            else
            {
                return (bytes * 1.0 / 1024 / 1024 / 1024).ToString("0.00") + "GB";
            }
        }
    }
}
