/*
 * Hosts the download window as the view for Form1Presenter: the constructor gives the presenter a
 * Form1InvokeWrapper around this form plus the URL, password and mode flags, and the Shown handler
 * runs the presenter's Initialize off the UI thread. The presenter then reports back through the
 * IForm1View setters, which only write text and progress into the labels, bar and title. A
 * stopwatch and a one-second timer show elapsed time, and closing the form ends the whole
 * application.
 */
using AppLoader.Down;
using AppLoader.Helpers;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AppLoader
{
    public partial class Form1 : Form, IForm1View
    {
        Form1Presenter presenter;

        Stopwatch stopwatchUsedTime = new Stopwatch();

        public Form1(string url, string password, bool runFileAfterDownloaded, bool isMini,bool isOnlyDownloaded=false, bool isChangeAppVersion=false)
        {
            InitializeComponent();

            presenter = new Form1Presenter(new Form1InvokeWrapper(this), url, password);

            presenter.IsOnlyDownloaded = isOnlyDownloaded;
            presenter.IsChangeAppVersion = isChangeAppVersion;
            presenter.RunFileAfterDownloaded = runFileAfterDownloaded;

            // The minimize request is applied on Load rather than here, so it takes effect just
            // before the window first appears.
            this.Load += new EventHandler((o, args) =>
            {
                if (isMini)
                    this.WindowState = FormWindowState.Minimized;
            });
        }

        private async void Form1_Shown(object sender, EventArgs e)
        {
            // Initialize runs on a separate task so the UI stays responsive; the elapsed-time
            // timer and stopwatch start only after it has returned.
            await Task.Factory.StartNew(() => presenter.Initialize());
            timerUsedTime.Start();
            stopwatchUsedTime.Start();
        }

        private void timerUsedTime_Tick(object sender, EventArgs e)
        {
            var str = this.stopwatchUsedTime.Elapsed.ToString();
            // TimeSpan text carries a fractional part, so "00:01:05.1234567" is cut at the last
            // dot to "00:01:05".
            if (str.Contains("."))
            {
                str = str.Substring(0, str.LastIndexOf("."));
            }
            lblUseTime.Text = str;
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.stopwatchUsedTime.Stop();
            Application.Exit();
        }

        public void SetUrlText(string url)
        {
            string appName = url;

            if (url?.ToLower()?.StartsWith("http") == true)
            {
                try
                {
                    appName = Path.GetFileName(System.Web.HttpUtility.UrlDecode(url));
                }
                catch
                {
                }
            }

            labelAppName.Text = appName;
            toolTip1.SetToolTip(labelAppName, url);
        }

        public void SetAppTitle(string title)
        {
            this.Text = title;

            if (presenter.IsOnlyDownloaded)
                this.Text = this.Text + " (仅下载)";
        }

        public void SetSpeedText(string text)
        {
            lblSpeed.Text = text;
        }

        public void SetStatusText(string text)
        {
            labelInfo.Text = text;
        }

        public void SetProgress(double progress)
        {
            labelPercent.Text = progress.ToString("0.0") + "%";

            double progressValue = progress;
            // The label shows the raw value but the bar is clamped to 0–100 and truncated, so
            // 105.3 shows "105.3%" with a full bar and 57.9 sets the bar to 57.
            if (progressValue < 0)
                progressValue = 0;
            if (progressValue > 100)
                progressValue = 100;
            progressBar1.Value = (int)progressValue;
        }

        public void SetProgressText(string text)
        {
            lblRecvAndTotalSize.Text = text;
        }

        void IForm1View.Hide()
        {
            this.Hide();
        }

        public void ShowErrorMsg(string msg)
        {
            MessageBox.Show(this, msg, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        object IForm.Invoke(Delegate method)
        {
            return this.Invoke(method);
        }

        private void labelAppName_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                string link = toolTip1.GetToolTip(labelAppName);
                Clipboard.SetText(link);
            }
            catch { }
        }
    }
}
