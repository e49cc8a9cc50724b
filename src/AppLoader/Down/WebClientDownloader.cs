/*
 * Implements IDownloader on top of System.Net.WebClient. Each DownloadFileAsync call creates its
 * own client and forwards that client's progress and completion events as the interface's event
 * types, with this object as the sender. It then starts the transfer.
 */
using AppLoader.Down.Interface;
using System;
using System.IO;
using System.Net;

namespace AppLoader.Down
{
    /// <summary>
    /// 使用 System.Net.WebClient 下载
    /// </summary>
    public class WebClientDownloader : IDownloader
    {
        public string Type => "WebClient";

        public event EventHandler<MyDownloadProgressChangedEventArgs> DownloadProgressChanged;

        public event EventHandler<MyAsyncCompletedEventArgs> DownloadFileCompleted;

        public void DownloadFileAsync(Uri address, string file)
        {
            // The target folder must exist before WebClient writes the file, and CreateDirectory
            // does nothing if the folder is already there.
            Directory.CreateDirectory(Path.GetDirectoryName(file));

            // A new client is made on every call, and both handlers are attached before the
            // transfer starts so that no early event is lost.
            var client = new WebClient();
            client.DownloadProgressChanged += (sender, e) => DownloadProgressChanged?.Invoke(this, new MyDownloadProgressChangedEventArgs
            {
                BytesReceived = e.BytesReceived,
                TotalBytesToReceive = e.TotalBytesToReceive,
                ProgressPercentage = e.ProgressPercentage
            });
            client.DownloadFileCompleted += (sender, e) => DownloadFileCompleted?.Invoke(this, new MyAsyncCompletedEventArgs { Error = e.Error });
            client.DownloadFileAsync(address, file);
        }
    }
}
