/*
 * Checks what the login window shows and saves without logging in. Each test saves a
 * TokenSettings, opens a new window inside a using block, then reads its controls through Ui.Get
 * and the stored settings through TokenSettings.GetSettings. Dialogs from the add-site button or
 * the message label are answered with Ui.AnswerDialogs. Its list holds each dialog's text in the
 * order shown, so index 0 is the input prompt and index 1 the reply.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Daltedor.SecurityToken.Helpers;
using Telerik.WinControls.UI;
using Xunit;

namespace Daltedor.SecurityToken.Tests
{
    public class LoginWindowTests
    {
        [Fact]
        public void OpensWithTheComputerPrintersAndSavedSites()
        {
            // Two sites with the second named as server URL, plus a receipt printer name that
            // opening must keep.
            TokenSettings.SaveSettings(new TokenSettings { Sites = "http://a.example/;http://b.example/", ServerUrl = "http://b.example/", ReceiptPrinterKey = "Kept" });
            using (var form = Ui.OpenLoginWindow())
            {
                Assert.Equal("Login to Daltedor System Ver-1.3", form.Text);
                Assert.NotNull(form.Icon);
                Assert.Equal(Environment.MachineName, Ui.Get<RadLabel>(form, "lblSystemName").Text);
                var invoice = Ui.Get<RadDropDownList>(form, "ddlInvoicePrinters");
                Assert.Contains("PDF", invoice.Items.Cast<object>().Select(c => c.ToString()));
                // No invoice printer is saved here, so the list is expected to fall back to PDF.
                Assert.Equal("PDF", invoice.SelectedText);
                Assert.Equal("Kept", Ui.Get<RadDropDownList>(form, "ddlReceiptPrinters").SelectedText);
                var sites = Ui.Get<RadDropDownList>(form, "ddlSites");
                Assert.Equal(new object[] { "http://a.example/", "http://b.example/" }, sites.Items.Cast<object>());
                // The saved server URL picks the selected site, not the order of the list.
                Assert.Equal("http://b.example/", sites.SelectedItem.ToString());

                // Opening the window alone must write this machine's processor id, name and
                // general printer back to the settings, while keeping the saved receipt printer.
                var saved = TokenSettings.GetSettings();
                Assert.NotEmpty(saved.ProcessorKey);
                Assert.Equal(SystemInfoHelper.GetProcesssorId(), saved.ProcessorKey);
                Assert.Equal(Environment.MachineName, saved.SystemName);
                Assert.Equal("PDF", saved.GeneralPrinterKey);
                Assert.Equal("Kept", saved.ReceiptPrinterKey);
            }
        }

        [Fact]
        public void PlusAddsANewSiteToTheListAndSettings()
        {
            TokenSettings.SaveSettings(new TokenSettings { Sites = "http://a.example/" });
            using (var form = Ui.OpenLoginWindow())
            {
                // Type fills the prompt's first TextBox and presses OK; shown[1] is the
                // confirmation that follows.
                var shown = Ui.AnswerDialogs(Ui.Get<RadButton>(form, "cmdAddNewSite").PerformClick, Ui.Type("https://new.example/"), Ui.Ok);

                Assert.Contains("New site added", shown[1]);
                // The new site is appended after a ";" exactly as typed, trailing slash included.
                Assert.Equal("http://a.example/;https://new.example/", TokenSettings.GetSettings().Sites);
                Assert.Contains("https://new.example/", Ui.Get<RadDropDownList>(form, "ddlSites").Items.Cast<object>());
            }
        }

        [Fact]
        public void PlusRefusesAListedOrInvalidUrlAndIgnoresCancel()
        {
            TokenSettings.SaveSettings(new TokenSettings { Sites = "http://a.example/" });
            using (var form = Ui.OpenLoginWindow())
            {
                Action add = Ui.Get<RadButton>(form, "cmdAddNewSite").PerformClick;

                // Only an exact match counts as already listed.
                Assert.Contains("Site already added", Ui.AnswerDialogs(add, Ui.Type("http://a.example/"), Ui.Ok)[1]);
                Assert.Contains("Invalid URL provided", Ui.AnswerDialogs(add, Ui.Type("abc"), Ui.Ok)[1]);
                // Cancel closes the prompt with no follow-up dialog, so only one text comes back.
                Assert.Single(Ui.AnswerDialogs(add, Ui.Cancel));
                // None of the three attempts may change the saved list.
                Assert.Equal("http://a.example/", TokenSettings.GetSettings().Sites);
            }
        }

        [Fact]
        public void PickingAPrinterSavesItAtOnce()
        {
            // All three keys start as "Old", so each must change for the assertion to pass.
            TokenSettings.SaveSettings(new TokenSettings { InvoicePrinterKey = "Old", ReceiptPrinterKey = "Old", GeneralPrinterKey = "Old" });
            using (var form = Ui.OpenLoginWindow())
            {
                foreach (var list in new[] { "ddlInvoicePrinters", "ddlReceiptPrinters", "ddlGeneralPrinters" })
                {
                    var printers = Ui.Get<RadDropDownList>(form, list);
                    // Settings are read right after the selection with no Pump, so each choice
                    // must be saved synchronously by the change handler.
                    printers.SelectedIndex = printers.Items.IndexOf("PDF");
                }
                var saved = TokenSettings.GetSettings();
                Assert.Equal(new[] { "PDF", "PDF", "PDF" }, new[] { saved.InvoicePrinterKey, saved.ReceiptPrinterKey, saved.GeneralPrinterKey });
            }
        }

        [Fact]
        public void DoubleClickOnTheMessageShowsItWhole()
        {
            using (var form = Ui.OpenLoginWindow())
            {
                var message = Ui.Get<RadLabel>(form, "lblMessage");
                message.Text = "Unable to login. Please try again. Error - a long reason";

                // OnDoubleClick is the label's protected handler, invoked by reflection; TextOf
                // finds the message among the box's string fields.
                var shown = Ui.AnswerDialogs(() => Ui.Call(message, "OnDoubleClick", EventArgs.Empty), Ui.Ok);

                Assert.Contains("Unable to login. Please try again. Error - a long reason", shown[0]);
            }
        }
    }
}
