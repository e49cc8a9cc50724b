/*
 * Estimates download speed by polling a local file's size once a second on a Windows Forms timer,
 * so ticks arrive on the UI thread, and passes the growth as text such as "1.50KB/s" to the given
 * callback.
 */
using System;
using System.Windows.Forms;

namespace AppLoader.Helpers
{
    class DownloadSpeedHelper : IDisposable
    {
        Timer timer1;
        long lastReadBytes = 0;

        Action<string> updateSpeedTextAction;
        string localFile;

        public DownloadSpeedHelper(string localFile, Action<string> updateSpeedTextAction)
        {
            timer1 = new Timer();
            timer1.Interval = 1000;
            timer1.Tick += timer1_Tick;

            this.localFile = localFile;
            this.updateSpeedTextAction = updateSpeedTextAction;
        }

        public void Start()
        {
            timer1.Start();
        }

        public void Stop()
        {
            timer1.Stop();
            updateSpeedTextAction = null;
        }

        void timer1_Tick(object sender, EventArgs e)
        {
            if (!System.IO.File.Exists(localFile))
                return;

            long totalBytes = new System.IO.FileInfo(localFile).Length;
            // The first tick compares against zero, so it reports the whole existing size; a
            // missing file skips the tick and leaves the baseline untouched.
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
