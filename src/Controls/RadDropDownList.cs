using System.Collections.Generic;
using System.Windows.Forms;
using Daltedor.SecurityToken.Helpers;

namespace Daltedor.SecurityToken.Controls
{
    /// <summary>
    /// A small modal dialog listing print processes by name.
    /// </summary>
    public static class RadDropDownList
    {
        /// <summary>
        /// Returns the chosen item's Id as text, or "" when the dialog is cancelled or nothing is
        /// chosen. defaultValue preselects the item with that Id.
        /// </summary>
        public static string Show(string prompt, string title, string defaultValue, List<PrinterServiceDTO> items)
        {
            Telerik.WinControls.UI.RadDropDownList ddlItems = new Telerik.WinControls.UI.RadDropDownList();
            ddlItems.DisplayMember = "Name";
            ddlItems.Items.AddRange(items.ToArray());
            ddlItems.SelectedIndex = items.FindIndex(c => c.Id.ToString() == defaultValue);
            using (Form dialog = RadInputBox.CreateDialog(prompt, title, ddlItems))
            {
                if (dialog.ShowDialog() != DialogResult.OK || ddlItems.SelectedItem == null)
                {
                    return "";
                }
                return ((PrinterServiceDTO)ddlItems.SelectedItem).Id.ToString();
            }
        }
    }
}
