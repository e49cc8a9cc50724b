/*
 * Dialog that checks an archive with a password. A click clears the list, tests the archive, then
 * lists the paths of its entries; any exception is shown as an error box.
 */
using AppLoader.Helpers;
using System;
using System.Windows.Forms;

namespace AppLoader
{
    /// <summary>
    /// 测试压缩文件：校验并列出其中的文件
    /// </summary>
    public partial class FormTest : Form
    {
        public FormTest()
        {
            InitializeComponent();
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            listBoxFiles.Items.Clear();
            try
            {
                // The test runs first, so a damaged archive or a wrong password throws before
                // anything is listed.
                SevenZipHelper.TestZipFile(txtFile.Text, txtPassword.Text);
                listBoxFiles.Items.AddRange(SevenZipHelper.GetZipFilePathList(txtFile.Text, txtPassword.Text).ToArray());
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
