// Stand-in for Telerik UI for WinForms (RadForm, RadGroupBox, RadLabel, RadButton, RadTextBox,
// RadMessageBox, ThemeResolutionService): thin Windows Forms subclasses with only the members
// that the program calls.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    public static class RadMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(text, caption, buttons);
        }
    }

    public static class ThemeResolutionService
    {
        /// <summary>
        /// No glyph fonts ship with the stand-in, so every name resolves to the sans-serif family.
        /// </summary>
        public static FontFamily GetCustomFont(string name)
        {
            return FontFamily.GenericSansSerif;
        }
    }
}

namespace Telerik.WinControls.UI
{
    public class RootRadElement
    {
        public bool ApplyShapeToControl { get; set; }
    }

    public class RadButtonElement
    {
        public string CustomFont { get; set; }
    }

    public class RadForm : Form, ISupportInitialize
    {
        public RootRadElement RootElement { get; } = new RootRadElement();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RadGroupBox : GroupBox, ISupportInitialize
    {
        public string HeaderText { get { return Text; } set { Text = value; } }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RadLabel : Label, ISupportInitialize
    {
        public RadLabel()
        {
            AutoSize = true;
        }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RadButton : Button, ISupportInitialize
    {
        public RadButtonElement ButtonElement { get; } = new RadButtonElement();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RadTextBox : TextBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }
}
