using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace Daltedor.SecurityToken.Controls
{
    /// <summary>
    /// A small modal dialog asking for one line of text.
    /// </summary>
    public static class RadInputBox
    {
        /// <summary>
        /// Returns the text entered, or "" when the dialog is cancelled.
        /// </summary>
        public static string Show(string prompt, string title, string defaultValue)
        {
            RadTextBox txtValue = new RadTextBox();
            txtValue.Text = defaultValue;
            using (RadForm dialog = CreateDialog(prompt, title, txtValue))
            {
                return dialog.ShowDialog() == DialogResult.OK ? txtValue.Text : "";
            }
        }

        /// <summary>
        /// Lays out the prompt, the input control and OK / Cancel buttons on a fixed dialog.
        /// </summary>
        internal static RadForm CreateDialog(string prompt, string title, Control input)
        {
            RadForm dialog = new RadForm();
            dialog.Text = title;
            dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
            dialog.StartPosition = FormStartPosition.CenterScreen;
            dialog.MinimizeBox = false;
            dialog.MaximizeBox = false;
            dialog.ClientSize = new Size(360, 110);

            RadLabel lblPrompt = new RadLabel();
            lblPrompt.Text = prompt;
            lblPrompt.Location = new Point(12, 12);
            input.Location = new Point(12, 38);
            input.Size = new Size(336, 20);

            RadButton btnOk = new RadButton();
            btnOk.Text = "OK";
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Location = new Point(192, 74);
            RadButton btnCancel = new RadButton();
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(273, 74);

            dialog.Controls.AddRange(new Control[] { lblPrompt, input, btnOk, btnCancel });
            dialog.AcceptButton = btnOk;
            dialog.CancelButton = btnCancel;
            return dialog;
        }
    }
}
