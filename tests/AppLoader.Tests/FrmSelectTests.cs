/*
 * Shows FrmSelect modally over two addresses and checks what OK and Cancel return. Pick hooks
 * Shown, so the line is selected and the button clicked once the dialog is up. ShowDialog then
 * returns the result that button gives.
 */
using System.Windows.Forms;
using Xunit;

namespace AppLoader.Tests
{
    /// <summary>
    /// FrmSelect, the dialog that the version switch and download only open to pick a version.
    /// </summary>
    public class FrmSelectTests
    {
        static DialogResult Pick(FrmSelect dialog, int line, string button)
        {
            // Find searches nested controls too and takes the first match by name.
            dialog.Shown += (sender, e) =>
            {
                ((ListBox)dialog.Controls.Find("listBoxFiles", true)[0]).SelectedIndex = line;
                ((Button)dialog.Controls.Find(button, true)[0]).PerformClick();
            };
            return dialog.ShowDialog();
        }

        [Fact]
        public void OkGivesThePickedLineAndCancelGivesNone()
        {
            var lines = new[] { "http://127.0.0.1/v1.zip", "http://127.0.0.1/v2.zip" };

            var picked = new FrmSelect(lines);
            Assert.Equal(DialogResult.OK, Pick(picked, 1, "btnOK"));
            Assert.Equal(lines[1], picked.SelectedFile);

            var cancelled = new FrmSelect(lines);
            Assert.Equal(DialogResult.Cancel, Pick(cancelled, 1, "btnCancel"));
            Assert.Null(cancelled.SelectedFile);
        }
    }
}
