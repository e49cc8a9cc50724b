/*
 * Contract for a downloader that fetches a Uri into a local file without blocking, and reports
 * progress and the end of the transfer through events rather than a return value.
 */
using System;

namespace AppLoader.Down.Interface
{
    /// <summary>
    /// 下载器
    /// </summary>
    public interface IDownloader
    {
        /// <summary>
        /// 下载器类型，与配置文件中的DownloadType对应
        /// </summary>
        string Type { get; }

        event EventHandler<MyDownloadProgressChangedEventArgs> DownloadProgressChanged;

        event EventHandler<MyAsyncCompletedEventArgs> DownloadFileCompleted;

        void DownloadFileAsync(Uri address, string file);
    }
}
