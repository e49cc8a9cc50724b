/*
 * Runs a .bats list once the form is shown. If asked, it first passes the list's folder to
 * Form1Presenter.HandleAppInitFile. It then starts each non-blank line in order and updates the
 * label before each one. A failed start shows an error and the loop goes on, and the form closes
 * at the end.
 */
using AppLoader.Loader;
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace AppLoader
{
    /// <summary>
    /// 运行 .bats 文件：每行一个要启动的文件，相对于 .bats 所在目录或绝对路径
    /// </summary>
    public partial class FrmBatch : Form
    {
        string batchFile;
        bool reinitFile;

        public FrmBatch(string file, bool reinitFile)
        {
            InitializeComponent();

            // The full path is stored so that the folder used for relative lines does not depend
            // on the current directory later on.
            batchFile = Path.GetFullPath(file);
            this.reinitFile = reinitFile;
        }

        private void FrmBatch_Shown(object sender, EventArgs e)
        {
            var dir = Path.GetDirectoryName(batchFile);
            if (reinitFile) //重新执行AppInit.exe
            {
                SetInfoText("正在初始化");
                Form1Presenter.HandleAppInitFile(null, dir);
            }

            foreach (var line in File.ReadAllLines(batchFile, Encoding.UTF8))
            {
                if (line.Trim().Length == 0)
                    continue;
                // Path.Combine returns the line unchanged when it is absolute, so both kinds of
                // entry work; for example, folder C:\a and line "b.exe" give C:\a\b.exe.
                var file = Path.Combine(dir, line.Trim());
                SetInfoText("正在启动 " + file);
                try
                {
                    LoaderFunction.Execute(file);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "启动失败：" + file + "\r\n" + ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            this.Close();
        }

        private void SetInfoText(string text)
        {
            labelInfo.Text = text;
            // Refresh repaints at once, because the UI thread stays busy inside the Shown handler
            // and would not redraw the label otherwise.
            labelInfo.Refresh();
        }
    }
}
