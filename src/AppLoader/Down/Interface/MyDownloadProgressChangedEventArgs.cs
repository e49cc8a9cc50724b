/*
 * Payload for DownloadProgressChanged, holding the byte counts and percentage that the downloader
 * reports.
 */
using System;

namespace AppLoader.Down.Interface
{
    public class MyDownloadProgressChangedEventArgs : EventArgs
    {
        public long BytesReceived { get; set; }

        public long TotalBytesToReceive { get; set; }

        public int ProgressPercentage { get; set; }
    }
}
