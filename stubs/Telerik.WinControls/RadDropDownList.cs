// Stand-in for Telerik's RadDropDownList: a drop-down-list ComboBox with the members the program
// calls, raising SelectedIndexChanged with Telerik's PositionChangedEventHandler.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI.Data;

namespace Telerik.WinControls.Enumerations
{
    public enum SortStyle
    {
        None,
        Ascending,
        Descending
    }
}

namespace Telerik.WinControls.UI.Data
{
    public class PositionChangedEventArgs : EventArgs
    {
        public PositionChangedEventArgs(int position)
        {
            Position = position;
        }
        public int Position { get; private set; }
    }

    public delegate void PositionChangedEventHandler(object sender, PositionChangedEventArgs e);
}

namespace Telerik.WinControls.UI
{
    public class RadDropDownList : ComboBox, ISupportInitialize
    {
        private string selectedText = "";
        private bool settingText;

        public RadDropDownList()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public new event PositionChangedEventHandler SelectedIndexChanged;

        /// <summary>
        /// NullText, DropDownAnimationEnabled, EnableMouseWheel and SortStyle are only stored in
        /// this stub, whereas Telerik's control shows NullText when nothing is chosen and sorts its
        /// items by SortStyle.
        /// </summary>
        public string NullText { get; set; }
        public bool DropDownAnimationEnabled { get; set; }
        public bool EnableMouseWheel { get; set; }
        public SortStyle SortStyle { get; set; }

        /// <summary>
        /// Setting shows that text as the choice without raising SelectedIndexChanged; once an item
        /// is chosen it reads as that item's text.
        /// </summary>
        public new string SelectedText
        {
            get { return SelectedItem != null ? SelectedItem.ToString() : selectedText; }
            set
            {
                selectedText = value;
                settingText = true;
                try
                {
                    SelectedIndex = Items.IndexOf(value);
                }
                finally
                {
                    settingText = false;
                }
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (!settingText && SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, new PositionChangedEventArgs(SelectedIndex));
            }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
