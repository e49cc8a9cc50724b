/*
 * Payload sent with DownloadFileCompleted; it carries only the error, if any.
 */
using System;

namespace AppLoader.Down.Interface
{
    public class MyAsyncCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// 下载出错时的异常，成功时为 null
        /// </summary>
        public Exception Error { get; set; }
    }
}
