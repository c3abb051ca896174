/*
 * Drives the login window end to end against a separately run site process. The constructor gives
 * each test a fresh SiteRun and a fresh window. Tests fill the form's private controls through
 * Ui.Get and pump the message loop with Ui.Pump until the status label, a dialog or the site's
 * output shows the expected result. The constructor stops any running print service and saves a
 * site list that puts the test site at index 1, which LogIn selects. Dispose stops the service,
 * then disposes the printer timer, the form and the site, in that order.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Daltedor.SecurityToken.Helpers;
using Telerik.WinControls.UI;
using Xunit;

namespace Daltedor.SecurityToken.Tests
{
    public class LoginTests : IDisposable
    {
        /// <summary>
        /// Status text the window shows once the print service has connected; several tests wait
        /// for exactly this string.
        /// </summary>
        const string Started = "Printer service started... Waiting for commands...";
        /// <summary>
        /// The field initializer runs before the constructor body, so Url is ready when the site
        /// list is saved.
        /// </summary>
        readonly SiteRun site = new SiteRun();
        readonly frmLogin form;

        public LoginTests()
        {
            // Stops a service left running by an earlier test, so login starts it afresh.
            PrinterService.StopProcess();
            // As "+" leaves a first site typed without its last slash: an empty entry, then the site.
            TokenSettings.SaveSettings(new TokenSettings { Sites = ";" + site.Url.TrimEnd('/') });
            // Opened only after the settings are saved, so the window loads this site list;
            // OpenLoginWindow also installs the pumped synchronization context.
            form = Ui.OpenLoginWindow();
        }

        public void Dispose()
        {
            PrinterService.StopProcess();
            // The window's printerTimer is reached by reflection and disposed before the form
            // itself.
            Ui.Get<System.Timers.Timer>(form, "printerTimer").Dispose();
            form.Dispose();
            site.Dispose();
        }

        string Status
        {
            // Read anew on each access, so Pump predicates see every update.
            get { return Ui.Get<RadLabel>(form, "lblPrinterServiceStatus").Text; }
        }

        void LogIn(string password)
        {
            // Index 1 is the test site, because index 0 is the empty entry from the leading ";".
            Ui.Get<RadDropDownList>(form, "ddlSites").SelectedIndex = 1;
            Ui.Get<RadTextBox>(form, "txtUsername").Text = "admin";
            Ui.Get<RadTextBox>(form, "txtPassword").Text = password;
            Ui.Get<RadButton>(form, "btnLogin").PerformClick();
        }

        [Fact]
        public void LoginOpensTheBrowserAndStartsThePrintService()
        {
            // The returned file collects the URLs the fake chrome.exe receives; since is taken
            // before login, so only printouts from this test match.
            string browser = Ui.FakeBrowser();
            DateTime since = DateTime.Now;

            LogIn("secret");

            Assert.True(Ui.Pump(() => Status == Started, 20000), Status);
            Assert.True(Ui.Get<RadButton>(form, "cmdOtherMachine").Enabled);
            // ProcessorKey must equal this machine's id, or the service ignores the order, as
            // OrdersForAnotherKeyAreIgnored checks.
            site.Order("PrintSalesInvoice", new { BillId = 43, ProcessorKey = SystemInfoHelper.GetProcesssorId(), PrinterType = "Invoice" });
            Assert.NotNull(Ui.WaitForPrintout(since, "Id = 43"));
            // Expects the site's login page with two 36-character hex-and-dash values, the length
            // of a dashed GUID.
            Assert.Matches("^" + Regex.Escape(site.Url) + "login.aspx\\?_jsession=0&count=[0-9a-f-]{36}&session=[0-9a-f-]{36}$", File.ReadAllText(browser).Trim());
            // The site's output must show the SignalR negotiate, connect and start requests in
            // that order; (.|\n)* lets the match span lines.
            Assert.True(site.Logged("negotiate(.|\n)*/signalr/connect(.|\n)*/signalr/start"), site.Log);
        }

        [Fact]
        public void LoginRefusesMissingFieldsAndShowsTheSitesError()
        {
            Action login = Ui.Get<RadButton>(form, "btnLogin").PerformClick;
            var password = Ui.Get<RadTextBox>(form, "txtPassword");
            var sites = Ui.Get<RadDropDownList>(form, "ddlSites");

            // With nothing selected the site check comes first; index 0, the empty entry, is
            // refused the same way.
            Assert.Contains("Please select valid site to login", Ui.AnswerDialogs(login, Ui.Ok)[0]);
            sites.SelectedIndex = 0;
            Assert.Contains("Please select valid site to login", Ui.AnswerDialogs(login, Ui.Ok)[0]);
            sites.SelectedIndex = 1;
            Assert.Contains("Please enter username", Ui.AnswerDialogs(login, Ui.Ok)[0]);
            Ui.Get<RadTextBox>(form, "txtUsername").Text = "admin";
            Assert.Contains("Please enter password", Ui.AnswerDialogs(login, Ui.Ok)[0]);

            password.Text = "wrong";
            // Return in the password box must log in like the button; the handler is invoked by
            // reflection because no key is really pressed.
            Ui.Call(form, "txtPassword_KeyDown", password, new KeyEventArgs(Keys.Return));

            var message = Ui.Get<RadLabel>(form, "lblMessage");
            // A wrong password is reported in the label, not in a dialog.
            Assert.True(Ui.Pump(() => message.Text == "Invalid username or password", 10000));
            Assert.False(Ui.Get<RadButton>(form, "cmdOtherMachine").Enabled);

            // The URL with a space is accepted into the list as index 2; logging in with it must
            // fail when the URI is built.
            Ui.AnswerDialogs(Ui.Get<RadButton>(form, "cmdAddNewSite").PerformClick, Ui.Type("http://bad site"), Ui.Ok);
            sites.SelectedIndex = 2;
            login();
            Assert.True(Ui.Pump(() => message.Text.StartsWith("Unable to login. Please try again. Error - Invalid URI"), 10000), message.Text);
        }

        [Fact]
        public void LostLinkIsReportedAndReconnectingIsToldToTheHub()
        {
            Ui.FakeBrowser();
            LogIn("secret");
            Assert.True(Ui.Pump(() => Status == Started, 20000), Status);

            // Killing the site drops the hub link; the window must report it within 25 s.
            site.Dispose();
            Assert.True(Ui.Pump(() => Status == "No internet connection.. Trying to reconnect...", 25000), Status);
            // A new process on the same port keeps the service's URL valid; the reconnect notice
            // must appear in this new process's output.
            using (var again = new SiteRun(site.Port))
            {
                Assert.True(Ui.Pump(() => Status == "Printer service re-connected... Waiting for commands...", 25000), Status);
                Assert.True(again.Logged("Service is reconnected and running"), again.Log);
            }
        }

        [Fact]
        public void RefreshIsEnabledOnlyWhileTheServiceIsDownAndRestartsIt()
        {
            var refresh = Ui.Get<RadButton>(form, "cmdRefresh");
            Ui.FakeBrowser();
            LogIn("secret");
            Assert.True(Ui.Pump(() => Status == Started, 20000), Status);

            site.Dispose();
            // Refresh turns on only after the service has stopped, which may take up to 60 s after
            // the site goes.
            Assert.True(Ui.Pump(() => refresh.Enabled, 60000));
            Assert.False(PrinterService.IsRunning());
            using (new SiteRun(site.Port))
            {
                refresh.PerformClick();
                Assert.True(Ui.Pump(() => Status == Started, 10000), Status);
                Assert.True(PrinterService.IsRunning());
                Assert.True(Ui.Pump(() => !refresh.Enabled, 11000));
            }
            // Stopping explicitly must leave the service not running, with this exact status text.
            PrinterService.StopProcess();
            Assert.False(PrinterService.IsRunning());
            Assert.Equal("Printer service stopped.", PrinterService.GetStatus());
        }

        [Fact]
        public void PrintFromOtherMachineAssignsTheChosenProcess()
        {
            Ui.FakeBrowser();
            LogIn("secret");
            var other = Ui.Get<RadButton>(form, "cmdOtherMachine");
            Assert.True(Ui.Pump(() => other.Enabled, 20000));
            // A second login posted straight to the API registers another machine's process, so
            // the chooser lists two entries.
            string secondMachine = "{\"Username\":\"admin\",\"Password\":\"secret\",\"SystemName\":\"OTHER-PC\",\"ProcessKey\":\"other-key\"}";
            new HttpClient().PostAsync(site.Url + "api1/account/login", new StringContent(secondMachine, Encoding.UTF8, "application/json")).Wait();

            // shown[0] is the chooser, and shown[1] is the refusal after picking this machine.
            Assert.Contains("You have already assigned this process.", Ui.AnswerDialogs(other.PerformClick, Ui.Pick(Environment.MachineName), Ui.Ok)[1]);
            // Cancelling the chooser opens no second dialog and sends nothing to the site.
            Assert.Single(Ui.AnswerDialogs(other.PerformClick, Ui.Cancel));
            Assert.DoesNotContain("SetPrintProcess", site.Log);
            Assert.Contains("New printing service assigned to you", Ui.AnswerDialogs(other.PerformClick, Ui.Pick("OTHER-PC"), Ui.Ok)[1]);
            Assert.True(site.Logged("\\(OTHER-PC\\) assigned to admin"), site.Log);
        }

        [Fact]
        public void AssigningAnUnknownProcessShowsTheSitesRefusal()
        {
            Ui.FakeBrowser();
            LogIn("secret");
            Assert.True(Ui.Pump(() => Ui.Get<RadButton>(form, "cmdOtherMachine").Enabled, 20000));
            Task<bool> assigned = null;

            // Called by reflection with an id the site does not know; the returned task is
            // captured inside the trigger so it can be checked after the dialog is answered.
            var shown = Ui.AnswerDialogs(() => assigned = (Task<bool>)Ui.Call(form, "SetNewPrintingProcess", 999L), Ui.Ok);

            Assert.Contains(CrudAjaxResponse.GetRecordNotFound(), shown[0]);
            // Result blocks until the task ends; false means no process was assigned.
            Assert.False(assigned.Result);
        }
    }
}
