/*
 * Runs a login window that signs a user in to a chosen site over HTTP, opens that site in Chrome
 * with the session the server returns, and then starts and polls a printing service. On
 * construction it loads TokenSettings, records this machine's name and processor key, fills the
 * printer and site lists and saves the settings back. A login click checks the inputs and hands a
 * LoginView to a BackgroundWorker. That worker posts the credentials, keeps the returned
 * authorization key in a static field and starts a repeating timer that refreshes the
 * printing-service labels. Since the worker and timer run off the UI thread, they change labels
 * and buttons only through BeginInvoke helpers, and each setting change is saved at once by
 * reloading the settings, changing one field and saving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Daltedor.SecurityToken.Controls;
using Daltedor.SecurityToken.Helpers;
using Telerik.WinControls;
using Newtonsoft.Json;
using System.Linq.Expressions;
using DeviceId;
using DeviceId.Encoders;
using DeviceId.Formatters;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Timers;
using System.IO;
using System.Windows.Forms.VisualStyles;


namespace Daltedor.SecurityToken
{
    public partial class frmLogin : RadForm
    {
        /// <summary>
        /// Static, so all instances share it; most handlers reload it with
        /// TokenSettings.GetSettings() before use, so they see whatever another handler saved last.
        /// </summary>
        private static TokenSettings tokenSettings;
        /// <summary>
        /// Empty until a successful login sets it from the response's ChangedData; the
        /// other-machine requests pass it to PrinterService.GetAuthorizationHeader.
        /// </summary>
        static string AuthorizationKey = "";
        /// <summary>
        /// Shown in the title bar and sent to the server, converted to a decimal, in the login
        /// payload.
        /// </summary>
        private const string Version = "1.3";
        PrintDocument printDoc = new PrintDocument();
        /// <summary>
        /// Ten-second System.Timers.Timer; with no SynchronizingObject its Elapsed handler runs on
        /// a thread-pool thread. It is only started after a successful login.
        /// </summary>
        System.Timers.Timer printerTimer = new System.Timers.Timer(10000);
        public frmLogin()
        {
            InitializeComponent();
            // Must follow InitializeComponent because it writes to the controls the designer
            // creates.
            InitializeTokenValues();
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Called after base.OnLoad, when the window handle exists, which the BeginInvoke
            // inside the helper needs.
            ShowPrintStatusMessage("Please login to start printing service...");
        }
        private void InitializeTokenValues()
        {
            // Replaces the designer's refresh button text with a glyph from the custom font.
            var font = ThemeResolutionService.GetCustomFont("TelerikWebUI");
            this.cmdRefresh.ButtonElement.CustomFont = font.Name;
            this.cmdRefresh.Text = "\ue103";
            tokenSettings = TokenSettings.GetSettings();
            // The device id is built only from the machine name and formatted as plain text; it
            // becomes both the label text and the SystemName sent at login.
            var deviceId = new DeviceIdBuilder()
                .AddMachineName()
                .UseFormatter(
                new StringDeviceIdFormatter(
                    new PlainTextDeviceIdComponentEncoder())).ToString();
            lblSystemName.Text = deviceId;
            tokenSettings.SystemName = deviceId;
            // Sent with the login and used by PrinterService and by the other-machine check to
            // tell this machine apart from others.
            tokenSettings.ProcessorKey = SystemInfoHelper.GetProcesssorId();

            string defaultPrinter = "";
            // Each installed printer is added to all three lists in the same order, so the three
            // lists always hold the same names.
            for (int i = 0; i < PrinterSettings.InstalledPrinters.Count; i++)
            {
                string currentPrinterName = PrinterSettings.InstalledPrinters[i];
                this.ddlInvoicePrinters.Items.Add(currentPrinterName);
                this.ddlReceiptPrinters.Items.Add(currentPrinterName);
                this.ddlGeneralPrinters.Items.Add(currentPrinterName);
                // printDoc's settings are the same on every pass, so defaultPrinter ends as
                // printDoc's printer name if that printer reports itself as default, and stays
                // empty otherwise.
                if (printDoc.PrinterSettings.IsDefaultPrinter)
                {
                    defaultPrinter = printDoc.PrinterSettings.PrinterName;
                }
            }
            // The fallback applies only when nothing is stored: a stored empty key with default
            // "X" becomes "X", while a stored "Y" is kept. The same rule repeats for receipt and
            // general printers.
            if (string.IsNullOrEmpty(tokenSettings.InvoicePrinterKey))
            {
                tokenSettings.InvoicePrinterKey = defaultPrinter;
            }
            this.ddlInvoicePrinters.SelectedText = tokenSettings.InvoicePrinterKey;
            if (string.IsNullOrEmpty(tokenSettings.ReceiptPrinterKey))
            {
                tokenSettings.ReceiptPrinterKey = defaultPrinter;
            }
            this.ddlReceiptPrinters.SelectedText = tokenSettings.ReceiptPrinterKey;
            if (string.IsNullOrEmpty(tokenSettings.GeneralPrinterKey))
            {
                tokenSettings.GeneralPrinterKey = defaultPrinter;
            }
            this.ddlGeneralPrinters.SelectedText = tokenSettings.GeneralPrinterKey;
            // With the designer title this gives "Login to Daltedor System Ver-1.3".
            this.Text = string.Format("{0} Ver-{1}", this.Text, Version);
            // Sites is a semicolon-separated list: a stored "a;b" gives two items, and an empty
            // string gives one empty item.
            string[] sites = tokenSettings.Sites.Split(';');
            ddlSites.Items.Clear();
            foreach (string item in sites)
            {
                ddlSites.Items.Add(item);
            }
            // Reselects the site saved as ServerUrl by the last login attempt.
            if (!string.IsNullOrEmpty(tokenSettings.ServerUrl))
            {
                ddlSites.SelectedIndex = ddlSites.Items.IndexOf(tokenSettings.ServerUrl);
            }
            // Saves the machine name, processor key and any printer fallbacks so later handlers
            // that reload settings see them.
            TokenSettings.SaveSettings(tokenSettings);
        }

        /// <summary>
        /// Checks site, then username, then password; the first failure shows a message box and
        /// stops before any request is made.
        /// </summary>
        void cmdLogin_Click(object sender, EventArgs e)
        {
            if (this.ddlSites != null)
            {
                if (this.ddlSites.SelectedIndex >= 0)
                {
                    if (string.IsNullOrEmpty(this.ddlSites.SelectedItem.ToString()))
                    {
                        RadMessageBox.Show("Please select valid site to login", "Invalid company", MessageBoxButtons.OK);
                        return;
                    }
                }
            }
            // Covers the case where no site is selected, where the check above is skipped because
            // SelectedIndex is negative.
            if (this.ddlSites.SelectedItem == null)
            {
                RadMessageBox.Show("Please select valid site to login", "Invalid company", MessageBoxButtons.OK);
                return;
            }
            if (string.IsNullOrEmpty(this.txtUsername.Text))
            {
                RadMessageBox.Show("Please enter username", "Username empty", MessageBoxButtons.OK);
                return;
            }
            if (string.IsNullOrEmpty(this.txtPassword.Text))
            {
                RadMessageBox.Show("Please enter password", "Password empty", MessageBoxButtons.OK);
                return;
            }
            // Inputs are copied into a LoginView here, on the UI thread, and passed as the
            // worker's argument.
            BackgroundWorker loginThread = new BackgroundWorker();
            loginThread.DoWork += LoginToSite;
            LoginView wfLoginView = new LoginView();
            wfLoginView.Username = txtUsername.Text;
            wfLoginView.Password = txtPassword.Text;
            wfLoginView.Site = ddlSites.SelectedItem.ToString();
            wfLoginView.Version = Version;
            loginThread.RunWorkerAsync(wfLoginView);
        }

        /// <summary>
        /// Posts the credentials as JSON to the site's login endpoint; on success it opens the
        /// browser, configures PrinterService and starts the status timer. Status text goes to
        /// lblMessage throughout.
        /// </summary>
        async void LoginToSite(object sender, DoWorkEventArgs e)
        {
            tokenSettings = TokenSettings.GetSettings();
            LoginView loginview = (LoginView)e.Argument;
            EventLogHelper.WriteLog("Login to the system...");
            ShowErrorMessage("Login to the system...");
            using (HttpClient client = new HttpClient())
            {
                // "1.3" converts to 1.3; if conversion throws, 0 is sent instead.
                decimal version = 0;
                try
                {
                    version = Convert.ToDecimal(loginview.Version);
                }
                catch (Exception ex)
                {
                    version = 0;
                }
                var data = new
                {
                    Username = loginview.Username,
                    Password = loginview.Password,
                    Version = version,
                    SystemName = lblSystemName.Text,
                    ProcessKey = tokenSettings.ProcessorKey
                };
                // The site is saved before the request, so it is reselected on the next start and
                // used by refresh and other-machine calls even if this login fails.
                tokenSettings.ServerUrl = loginview.Site;
                TokenSettings.SaveSettings(tokenSettings);
                try
                {
                    // A malformed site fails here and is reported by the catch below.
                    client.BaseAddress = new Uri(loginview.Site);
                    using (HttpResponseMessage response = await client.PostAsync("/api1/account/login", new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json")))
                    {
                        using (HttpContent content = response.Content)
                        {
                            string mycontent = await content.ReadAsStringAsync();
                            var returnResult = JsonConvert.DeserializeObject<CrudAjaxResponse>(mycontent);
                            // A server-reported error is shown in the label and nothing further
                            // starts.
                            if (returnResult.isError)
                            {
                                ShowErrorMessage(returnResult.Message);
                                return;
                            }
                            // ChangedData becomes the authorization key for later API calls, while
                            // Data becomes the session value in the browser URL below.
                            AuthorizationKey = returnResult.ChangedData.ToString();
                            EventLogHelper.WriteLog("Logged in... Continue on browser.");
                            ShowErrorMessage("Logged in... Continue on browser.");
                            try
                            {
                                // The URL carries a fresh GUID as count and the server's Data as
                                // session.
                                ProcessStartInfo info = new ProcessStartInfo("chrome.exe", 
                                    string.Format("{0}/login.aspx?_jsession=0&count={2}&session={3}",
                                    loginview.Site, 
                                    tokenSettings.ProcessorKey, 
                                    Guid.NewGuid(), 
                                    returnResult.Data.ToString()));

                                // If starting Chrome throws, the catches below show a message and
                                // the printer service lines after this are skipped.
                                Process.Start(info);
                                UpdateOtherMachineButton(true);
                                // URL and process key are given to PrinterService before
                                // StarProcess starts it.
                                PrinterService.SetUrl(loginview.Site);
                                PrinterService.SetProcessKey(tokenSettings.ProcessorKey);
                                PrinterService.StarProcess(tokenSettings.ProcessorKey, tokenSettings.ServerUrl, loginview.Username);
                                printerTimer.Interval = 10000;
                                printerTimer.Enabled = true;
                                // Removing the handler before adding it keeps exactly one
                                // subscription however many times login succeeds.
                                printerTimer.Elapsed -= PrinterTimer_Elapsed;
                                printerTimer.Elapsed += PrinterTimer_Elapsed;
                                printerTimer.Start();
                                ShowPrintStatusMessage(PrinterService.GetStatus());
                            }
                            catch (FileNotFoundException ex)
                            {
                                ShowErrorMessage("Failed to start Google Chrome Browser.");
                            }
                            catch (Exception ex)
                            {
                                ShowErrorMessage("Failed to start Google Chrome Browser.");
                            }
                            return;
                        }
                    }
                }
                catch (HttpRequestException ex)
                {
                    ShowErrorMessage("Please check internet connection...");
                }
                catch (Exception ex)
                {
                    EventLogHelper.WriteLog("Error in login " + ex.StackTrace);
                    ShowErrorMessage("Unable to login. Please try again. Error - " + ex.Message);
                }
            }
        }

        /// <summary>
        /// The timer is stopped while it works and restarted at the end, so ticks cannot overlap
        /// when PrinterService calls are slow. Refresh is enabled only while the service reports it
        /// is not running.
        /// </summary>
        private void PrinterTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            printerTimer.Stop();
            printerTimer.Enabled = false;
            printerTimer.Interval = 10000;
            ShowPrintMessage(PrinterService.GetLastPrintMessage());
            ShowPrintStatusMessage(PrinterService.GetStatus());
            if (PrinterService.IsRunning())
            {
                UpdateRefreshButton(false);
            }
            else
            {
                UpdateRefreshButton(true);
            }
            printerTimer.Enabled = true;
            printerTimer.Start();
        }

        /// <summary>
        /// These helpers queue the change to the UI thread with BeginInvoke and return without
        /// waiting, so callers on worker or timer threads never touch controls directly.
        /// </summary>
        private void ShowPrintStatusMessage(
            string message)
        {
            this.lblPrinterServiceStatus.BeginInvoke(new Action(() =>
            {
                this.lblPrinterServiceStatus.Text = message;
            }));
        }
        private void UpdateRefreshButton(bool val)
        {
            this.cmdRefresh.BeginInvoke(new Action(() =>
            {
                this.cmdRefresh.Enabled = val;
            }));
        }
        private void UpdateOtherMachineButton(bool val)
        {
            this.cmdOtherMachine.BeginInvoke(new Action(() =>
            {
                this.cmdOtherMachine.Enabled = val;
            }));
        }


        private void ShowPrintMessage(string message)
        {
            this.lblPrintStatus.BeginInvoke(new Action(() =>
            {
                this.lblPrintStatus.Text = message;
            }));
        }
        private void ShowErrorMessage(string message)
        {
            this.lblMessage.BeginInvoke(new Action(() =>
            {
                this.lblMessage.Text = message;
            }));

        }

        /// <summary>
        /// Enter in the password box runs the same validation and login path as clicking the
        /// button.
        /// </summary>
        private void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.btnLogin.PerformClick();
            }
        }
        private void cmdAddNewSite_Click(object sender, EventArgs e)
        {
            string url = Daltedor.SecurityToken.Controls.RadInputBox.Show("Enter site url (including http:// or https://)", "URL", "");
            if (url.ToLower().StartsWith("http://") || url.ToLower().StartsWith("https://"))
            {
                tokenSettings = TokenSettings.GetSettings();
                // The duplicate check is an exact, case-sensitive match against the stored list; a
                // new URL is appended after a semicolon, so "a" plus "b" is stored as "a;b".
                if (!tokenSettings.Sites.Split(';').Contains(url))
                {
                    tokenSettings.Sites = tokenSettings.Sites + ";" + url;
                    ddlSites.Items.Clear();
                    foreach (string item in tokenSettings.Sites.Split(';'))
                    {
                        ddlSites.Items.Add(item);
                    }
                    TokenSettings.SaveSettings(tokenSettings);
                    RadMessageBox.Show("New site added", "Added new site", MessageBoxButtons.OK);
                }
                else
                {
                    MessageBox.Show("Site already added", "Duplicate site", MessageBoxButtons.OK);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(url))
                {
                    RadMessageBox.Show("Invalid URL provided", "Invalid URL", MessageBoxButtons.OK);
                }
            }
        }

        /// <summary>
        /// Restarts the printing service with the saved ServerUrl and the username currently typed,
        /// then shows its status.
        /// </summary>
        private void cmdRefresh_Click(object sender, EventArgs e)
        {
            tokenSettings = TokenSettings.GetSettings();
            PrinterService.StarProcess(tokenSettings.ProcessorKey, tokenSettings.ServerUrl, txtUsername.Text);
            ShowPrintStatusMessage(PrinterService.GetStatus());
        }

        /// <summary>
        /// Each printer list saves its current text as soon as its selection changes.
        /// </summary>
        private void ddlInvoicePrinters_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            tokenSettings = TokenSettings.GetSettings();
            tokenSettings.InvoicePrinterKey = this.ddlInvoicePrinters.Text;
            TokenSettings.SaveSettings(tokenSettings);
        }
        private void ddlReceiptPrinters_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            tokenSettings = TokenSettings.GetSettings();
            tokenSettings.ReceiptPrinterKey = this.ddlReceiptPrinters.Text;
            TokenSettings.SaveSettings(tokenSettings);
        }
        private void ddlGeneralPrinters_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            tokenSettings = TokenSettings.GetSettings();
            tokenSettings.GeneralPrinterKey = this.ddlGeneralPrinters.Text;
            TokenSettings.SaveSettings(tokenSettings);
        }
        /// <summary>
        /// Returns a new HttpClient on each access, so headers set by one request do not carry over
        /// to another.
        /// </summary>
        public static HttpClient DaltedorHttpClient
        {
            get
            {
                return new HttpClient();
            }
        }
        /// <summary>
        /// Asks the server for the available print processes and lets the user pick one; picking
        /// one with this machine's processor key shows a message, otherwise SetNewPrintingProcess
        /// is called. A non-success status is not reported.
        /// </summary>
        private async void cmdOtherMachine_Click(object sender, EventArgs e)
        {
            tokenSettings = TokenSettings.GetSettings();
            string url = tokenSettings.ServerUrl.TrimEnd('/') + "/api/PrinterServiceApi/GetPrintProcess";
            HttpClient client = DaltedorHttpClient;
            try
            {
                EventLogHelper.WriteLog("Trying to change the Printing Process");
                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Authorization = PrinterService.GetAuthorizationHeader(txtUsername.Text, AuthorizationKey);
                HttpResponseMessage response = await client.PostAsync(url, null);
                if (response.IsSuccessStatusCode)
                {
                    EventLogHelper.WriteLog("Received Response for printing process");
                    string res = await response.Content.ReadAsStringAsync();
                    var returnResult = JsonConvert.DeserializeObject<CrudAjaxResponse>(res);
                    // Data is untyped after the first deserialization, so it is serialized back to
                    // JSON and read again as a list of PrinterServiceDTO.
                    List<PrinterServiceDTO> printerData = JsonConvert.DeserializeObject<List<PrinterServiceDTO>>(JsonConvert.SerializeObject(returnResult.Data));
                    if (returnResult.isSaved)
                    {
                        if (printerData.Any())
                        {
                            var changedId = Daltedor.SecurityToken.Controls.RadDropDownList.Show("Select machine name for printing.", "Other Machine For Printing", "", printerData);
                            if (!string.IsNullOrEmpty(changedId))
                            {
                                // The chosen value is parsed as a long and matched against each
                                // entry's Id.
                                long processid = Convert.ToInt64(changedId);
                                var currentService = printerData.FirstOrDefault(c => c.Id == processid);
                                if (currentService.ProcessKey == tokenSettings.ProcessorKey)
                                {
                                    RadMessageBox.Show("You have already assigned this process.", "No Change in Printing Service", MessageBoxButtons.OK);
                                    return;
                                }
                                await SetNewPrintingProcess(processid);
                            }

                        }
                    }

                }
            }
            catch (Exception ex)
            {
                EventLogHelper.WriteLog("Error to get Printing Process " + ex.Message);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Returns true only when the server answers with isSaved; an unsuccessful status returns
        /// false silently, and an exception shows a generic failure message.
        /// </summary>
        private async Task<bool> SetNewPrintingProcess(long Id)
        {
            tokenSettings = TokenSettings.GetSettings();
            string url = tokenSettings.ServerUrl.TrimEnd('/') + "/api/PrinterServiceApi/SetPrintProcess";
            HttpClient client = DaltedorHttpClient;
            try
            {
                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Authorization = PrinterService.GetAuthorizationHeader(txtUsername.Text, AuthorizationKey);
                // For username "a b" and Id 7 the query becomes "?username=a%20b&processid=7".
                HttpResponseMessage response = await client.PostAsync(url + "?username=" + Uri.EscapeDataString(txtUsername.Text) + "&processid=" + Id.ToString(), null);
                if (response.IsSuccessStatusCode)
                {
                    string res = await response.Content.ReadAsStringAsync();
                    var returnResult = JsonConvert.DeserializeObject<CrudAjaxResponse>(res);
                    if (returnResult.isSaved)
                    {
                        RadMessageBox.Show("New printing service assigned to you", "Printing Service Changed", MessageBoxButtons.OK);
                        return true;
                    }
                    else
                    {
                        RadMessageBox.Show(returnResult.Message, "Printing Service Change Failed", MessageBoxButtons.OK);
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                RadMessageBox.Show("Unable to change printing service preference", "Printing Service Change Failed", MessageBoxButtons.OK);
                return false;
            }
        }

        /// <summary>
        /// Shows the label's whole text in a message box, for messages too long to read in the
        /// label.
        /// </summary>
        private void lblMessage_DoubleClick(object sender, EventArgs e)
        {
            RadMessageBox.Show(this.lblMessage.Text, "Label text", MessageBoxButtons.OK);
        }
    }
}
