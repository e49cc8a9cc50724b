/*
 * Reports speed from a running byte total fed in through BytesReceived instead of a file, sampling
 * it once a second on a thread-pool timer that fires at once on Start, so the callback runs off
 * the UI thread.
 */
using System;
using System.Threading;

namespace AppLoader.Helpers
{
    class DownloadSpeedHelper2 : IDisposable
    {
        Timer timer1;
        long lastReadBytes = 0;

        Action<string> updateSpeedTextAction;
        long bytesReceived;

        public DownloadSpeedHelper2(Action<string> updateSpeedTextAction)
        {
            this.updateSpeedTextAction = updateSpeedTextAction;
        }

        public void Start()
        {
            timer1 = new Timer(timer1_Tick, null, 0, 1000);
        }

        /// <summary>
        /// Stop needs Start to have run first, since the timer is created only in Start.
        /// </summary>
        public void Stop()
        {
            timer1.Dispose();
            updateSpeedTextAction = null;
        }

        public void BytesReceived(long size)
        {
            this.bytesReceived = size;
        }

        void timer1_Tick(object state)
        {
            long totalBytes = bytesReceived;
            long elpseBytes = totalBytes - lastReadBytes;
            lastReadBytes = totalBytes;

            string strSpeed = ByteHelper.BytesToDisplayString(elpseBytes) + "/s";

            updateSpeedTextAction?.Invoke(strSpeed);
        }

        public void Dispose()
        {
            this.Stop();
        }
    }
}
