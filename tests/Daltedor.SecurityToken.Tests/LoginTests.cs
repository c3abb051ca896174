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
        const string Started = "Printer service started... Waiting for commands...";
        readonly SiteRun site = new SiteRun();
        readonly frmLogin form;

        public LoginTests()
        {
            PrinterService.StopProcess();
            TokenSettings.SaveSettings(new TokenSettings { Sites = site.Url });
            form = Ui.OpenLoginWindow();
        }

        public void Dispose()
        {
            PrinterService.StopProcess();
            Ui.Get<System.Timers.Timer>(form, "printerTimer").Dispose();
            form.Dispose();
            site.Dispose();
        }

        string Status
        {
            get { return Ui.Get<RadLabel>(form, "lblPrinterServiceStatus").Text; }
        }

        void LogIn(string password)
        {
            Ui.Get<RadDropDownList>(form, "ddlSites").SelectedIndex = 0;
            Ui.Get<RadTextBox>(form, "txtUsername").Text = "admin";
            Ui.Get<RadTextBox>(form, "txtPassword").Text = password;
            Ui.Get<RadButton>(form, "btnLogin").PerformClick();
        }

        [Fact]
        public void LoginOpensTheBrowserAndStartsThePrintService()
        {
            string browser = Ui.FakeBrowser();

            LogIn("secret");

            Assert.True(Ui.Pump(() => Status == Started, 20000), Status);
            Assert.True(Ui.Get<RadButton>(form, "cmdOtherMachine").Enabled);
            Assert.Matches("^" + Regex.Escape(site.Url) + "/login.aspx\\?_jsession=0&count=[0-9a-f-]{36}&session=[0-9a-f-]{36}$", File.ReadAllText(browser).Trim());
            Assert.True(site.Logged("negotiate(.|\n)*/signalr/connect(.|\n)*/signalr/start"), site.Log);
        }

        [Fact]
        public void LoginRefusesMissingFieldsAndShowsTheSitesError()
        {
            Action login = Ui.Get<RadButton>(form, "btnLogin").PerformClick;
            var password = Ui.Get<RadTextBox>(form, "txtPassword");

            Assert.Contains("Please select valid site to login", Ui.AnswerDialogs(login, Ui.Ok)[0]);
            Ui.Get<RadDropDownList>(form, "ddlSites").SelectedIndex = 0;
            Assert.Contains("Please enter username", Ui.AnswerDialogs(login, Ui.Ok)[0]);
            Ui.Get<RadTextBox>(form, "txtUsername").Text = "admin";
            Assert.Contains("Please enter password", Ui.AnswerDialogs(login, Ui.Ok)[0]);

            password.Text = "wrong";
            Ui.Call(form, "radTextBox2_KeyDown", password, new KeyEventArgs(Keys.Return));

            Assert.True(Ui.Pump(() => Ui.Get<RadLabel>(form, "lblMessage").Text == "Invalid username or password", 10000));
            Assert.False(Ui.Get<RadButton>(form, "cmdOtherMachine").Enabled);
        }

        [Fact]
        public void LostLinkIsReportedAndReconnectingIsToldToTheHub()
        {
            Ui.FakeBrowser();
            LogIn("secret");
            Assert.True(Ui.Pump(() => Status == Started, 20000), Status);

            site.Dispose();
            Assert.True(Ui.Pump(() => Status == "No internet connection.. Trying to reconnect...", 25000), Status);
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
            Assert.True(Ui.Pump(() => refresh.Enabled, 60000));
            Assert.False(PrinterService.IsRunning());
            using (new SiteRun(site.Port))
            {
                refresh.PerformClick();
                Assert.True(Ui.Pump(() => Status == Started, 10000), Status);
                Assert.True(PrinterService.IsRunning());
                Assert.True(Ui.Pump(() => !refresh.Enabled, 11000));
            }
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
            string secondMachine = "{\"Username\":\"admin\",\"Password\":\"secret\",\"SystemName\":\"OTHER-PC\",\"ProcessKey\":\"other-key\"}";
            new HttpClient().PostAsync(site.Url + "api1/account/login", new StringContent(secondMachine, Encoding.UTF8, "application/json")).Wait();

            Assert.Contains("You have already assigned this process.", Ui.AnswerDialogs(other.PerformClick, Ui.Pick(Environment.MachineName), Ui.Ok)[1]);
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

            var shown = Ui.AnswerDialogs(() => assigned = (Task<bool>)Ui.Call(form, "SetNewPrintingProcess", 999L), Ui.Ok);

            Assert.Contains(CrudAjaxResponse.GetRecordNotFound(), shown[0]);
            Assert.False(assigned.Result);
        }
    }
}
