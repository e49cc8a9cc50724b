/*
 * Modal picker over a list of strings with the first item preselected. OK or a double-click stores
 * the selected item in SelectedFile and ends the dialog with DialogResult.OK; Cancel ends it with
 * DialogResult.Cancel.
 */
using System;
using System.Windows.Forms;

namespace AppLoader
{
    /// <summary>
    /// 从列表中选择一项，如选择app版本
    /// </summary>
    public partial class FrmSelect : Form
    {
        /// <summary>
        /// 选择的项，确定后有效
        /// </summary>
        public string SelectedFile { get; private set; }

        public FrmSelect(string[] files)
        {
            InitializeComponent();

            listBoxFiles.Items.AddRange(files);
            if (listBoxFiles.Items.Count > 0)
                listBoxFiles.SelectedIndex = 0;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // With nothing selected, for example an empty list, OK does nothing and the dialog
            // stays open.
            if (listBoxFiles.SelectedItem == null)
                return;
            SelectedFile = (string)listBoxFiles.SelectedItem;
            this.DialogResult = DialogResult.OK;
        }

        private void listBoxFiles_DoubleClick(object sender, EventArgs e)
        {
            btnOK_Click(sender, e);
        }
    }
}
