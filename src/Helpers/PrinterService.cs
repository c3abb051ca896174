/*
 * Runs a background print agent that connects to a SignalR hub, waits for print commands addressed
 * to its processor key, and sends them to a local printer. For most commands it downloads a PDF
 * from the site and opens it in a Telerik RadPdfViewer; receipts instead arrive as layout data and
 * are drawn with System.Drawing. Calls are expected in order: SetUrl hooks the retry timer and
 * loads the system code from settings, StarProcess stores the site, user and key and calls
 * StartHub, and StopProcess tears the connection down. Connection state, status text, the
 * processor key and the receipt being printed live in static fields shared by every handler. A
 * failed start or a closed connection arms a one-minute timer that keeps retrying StartHub until
 * it connects.
 */
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json;
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using System.Timers;
using Telerik.WinControls.UI;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace Daltedor.SecurityToken.Helpers
{
    public static partial class PrinterService
    {
        /// <summary>
        /// Set to true only after Start finishes; cleared by a failed start, by Closed and by
        /// StopProcess. Timer_Elapsed and IsRunning read it.
        /// </summary>
        private static bool connected = false;
        /// <summary>
        /// Only SetUrl fills this from settings, and every status update sent to the hub includes
        /// it, so it stays null when SetUrl has not run.
        /// </summary>
        private static string SystemUniqueCode;
        /// <summary>
        /// Download addresses are built as url + "api1/...", so this must end with a slash.
        /// </summary>
        private static string url = "";

        private static string _username = "";

        /// <summary>
        /// StartHub creates the connection and proxy once and then reuses them; StopProcess sets
        /// both to null so the next start builds them again with fresh handlers.
        /// </summary>
        private static HubConnection connection = null;
        private static IHubProxy _hub;

        public static string ProcessorKey = "";
        /// <summary>
        /// The page being drawn by Pd_PrintPage, starting at 1; PrintDotmatrix resets it before
        /// every job.
        /// </summary>
        private static int CurrentPage = 1;

        /// <summary>
        /// The receipt currently printing; Pd_PrintPage reads it while Print runs.
        /// </summary>
        public static BillReceipt Receipt;
        public static bool EventRegistered = false;

        /// <summary>
        /// Starts at 1000 ms, but every failure or close sets the interval to 60000, and nothing
        /// sets it back.
        /// </summary>
        private static Timer timer = new Timer(1000);
        private static string status;
        private static string lastprint;
        private static string RunningInstance;

        /// <summary>
        /// Hooks Timer_Elapsed once, however often it is called.
        /// </summary>
        public static void SetUrl(string siteurl)
        {
            var _settings = TokenSettings.GetSettings();
            SystemUniqueCode = _settings.ProcessorKey;
            RunningInstance = Guid.NewGuid().ToString();
            // Stored as given, without the trailing-slash handling that StarProcess applies.
            url = siteurl;
            timer.Elapsed -= Timer_Elapsed;
            // SetUrl does not enable the timer; it first runs after StartHub fails or the
            // connection closes.
            timer.Elapsed += Timer_Elapsed;
        }

        public static string GetUrl()
        {
            return url;
        }

        public static string GetLastPrintMessage()
        {
            return lastprint;
        }

        public static string GetStatus()
        {
            return status;
        }

        public static void SetProcessKey(string key)
        {
            ProcessorKey = key;
        }

        public static void SetUserName(string username)
        {
            _username = username;
        }

        public static string GetUserName()
        {
            return _username;
        }

        /// <summary>
        /// The timer is turned off on entry so another tick cannot start a second StartHub while
        /// this one is blocked connecting. A failed StartHub turns it back on itself; when already
        /// connected, the timer simply keeps ticking.
        /// </summary>
        private static void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            timer.Enabled = false;
            if (!connected)
            {
                StartHub();
            }
            else
            {
                timer.Enabled = true;
            }

        }

        /// <summary>
        /// A null or empty key sets the status message and returns without connecting; otherwise
        /// StartHub runs on the calling thread and blocks until the connection either starts or
        /// fails.
        /// </summary>
        public static void StarProcess(string processkey, string siteurl, string username)
        {
            _username = username;
            // The download paths are joined on, so the site always ends with one slash.
            url = siteurl.TrimEnd('/') + "/";
            ProcessorKey = processkey;

            if (string.IsNullOrEmpty(ProcessorKey))
            {
                status = "Processor Key is not configured... Please enter valid processor key.";
                EventLogHelper.WriteLog("Processor Key is not configured... Please enter valid processor key.");
                return;
            }

            try
            {
                StartHub();
            }
            catch (Exception ex)
            {
                while (ex.InnerException != null) ex = ex.InnerException;
                // Only the innermost exception's message is logged.
                EventLogHelper.WriteLog(ex.Message);
            }
        }

        /// <summary>
        /// Connects to the site's hub and registers the command handlers. Failures are not thrown;
        /// they leave connected false and arm a 60-second retry through the timer. Handlers are
        /// added only when the proxy is first created, so a retry with the same proxy does not
        /// register them twice.
        /// </summary>
        private static void StartHub()
        {
            EventLogHelper.WriteLog("Starting process ..." + ProcessorKey);


            status = "Starting process ...";

            connected = false;
            try
            {
                EventLogHelper.WriteLog("Trying to connect to host..." + url);
                // The lifecycle events are wired only once for each connection object.
                if (connection == null)
                {
                    connection = new HubConnection(url);

                    connection.Closed += Connection_Closed;
                    connection.ConnectionSlow += Connection_ConnectionSlow;
                    connection.Reconnecting += Connection_Reconnecting;
                    connection.Reconnected += Connection_Reconnected;
                }
                if (_hub == null)
                {
                    #region Receiving
                    // The proxy and its On handlers are set up before Start, as the SignalR client
                    // needs, so the hub subscription includes them.
                    _hub = connection.CreateHubProxy("DaltedorHub");

                    // Each handler passes the payload on to a print method, and that method
                    // compares the payload's processor key with ProcessorKey before doing any
                    // work.
                    _hub.On<SaleInvoice>("PrintSalesInvoice", (saleInvoice) =>
                    {
                        PrintSaleInvoice(saleInvoice);
                    });

                    _hub.On<BillReceipt>("PrintReceipt", (billReceipt) =>
                    {
                        PrintDotmatrix(billReceipt);
                    });

                    _hub.On<PrintFile>("PrintFile", (printfile) =>
                    {
                        PrintFile(printfile.FileName, printfile.PrinterName, printfile.PrinterProcess, printfile.PrinterType);
                    });

                    // Cheque commands use the same PrintFile payload as general files but go
                    // through PrintTdsCheque.
                    _hub.On<PrintFile>("PrintCheque", (printchq) =>
                    {
                        PrintTdsCheque(printchq.FileName, printchq.PrinterName, printchq.PrinterProcess, printchq.PrinterType);
                    });

                    _hub.On<LedgerPrint>("PrintGroupLedger", (ledgerPrint) =>
                    {
                        PrintGroupLedger(ledgerPrint);
                    });

                    _hub.On<LedgerPrint>("DownloadGroupLedger", (ledgerPrint) =>
                    {
                        DownloadGroupLedger(ledgerPrint);
                    });

                    _hub.On<SalesReturnInvoice>("PrintSaleReturnInvoice", (sr) =>
                    {
                        PrintSaleReturnInvoice(sr);
                    });

                    #endregion

                }
                if (connection != null)
                {
                    // Wait blocks until the connection starts; a failure comes back as an
                    // AggregateException and is handled in the catch below.
                    connection.Start().Wait();

                    connected = true;
                    EventLogHelper.WriteLog("Printer service started... Waiting for commands...");
                    status = "Printer service started... Waiting for commands...";
                }

            }
            catch (Exception)
            {
                connected = false;
                // Switches to a 60-second retry; Timer_Elapsed calls StartHub again on the next
                // tick.
                timer.Interval = 60000;
                timer.Enabled = true;
            }
        }

        public static bool IsRunning()
        {
            return connected;
        }

        /// <summary>
        /// Downloads a named file from the site into the fixed path otherdata.pdf, so each job
        /// overwrites the last, and opens it in a RadPdfViewer. The printername argument is
        /// replaced with the printer mapped from printertype, and that name is passed to
        /// RViewer_DocumentLoaded when the document loads.
        /// </summary>
        private static void PrintFile(string filename, string printername, string processorkey, string printertype)
        {
            if (processorkey == ProcessorKey)
            {
                try
                {
                    lastprint = GetPrintMessage("Type - Other Print");
                    EventLogHelper.WriteLog(string.Format("Printing now"));

                    string filePath = AppDomain.CurrentDomain.BaseDirectory + "otherdata.pdf";

                    using (WebClient wc = new WebClient())
                    {
                        EventLogHelper.WriteLog(string.Format("1) Printing Other file"));
                        // The download is awaited by spinning until the task completes, which
                        // keeps the CPU busy; Wait then throws a failed download to the catch, so
                        // whatever file is on disk is not printed.
                        var tsk = wc.DownloadFileTaskAsync(new Uri(url + "api1/Common/DownloadFile?filename=" + filename), filePath);
                        do
                        {
                        } while (!tsk.IsCompleted);
                        tsk.Wait();
                        Console.WriteLine(string.Format("Printing now"));
                        printername = GetUserPrinterNameByPrinterType(printertype);

                        RadPdfViewer rViewer = new RadPdfViewer();
                        rViewer.DocumentLoaded += (sender, e) =>
                        {
                            RViewer_DocumentLoaded(sender, e, printername);
                        };
                        rViewer.LoadDocument(filePath);
                        rViewer.LoadElementTree();

                        // Processes the window messages queued on this thread before the method
                        // returns.
                        System.Windows.Forms.Application.DoEvents();
                    }
                }
                catch (Exception ex)
                {
                    while (ex.InnerException != null) ex = ex.InnerException;
                    lastprint = GetPrintMessage("Error: " + ex.Message);
                    EventLogHelper.WriteLog("Error : " + ex.Message);
                }
                // Written whether the print succeeded or failed, but only when the processor key
                // matched.
                Console.WriteLine("Ended on - {0}", DateTime.Now);
            }
        }

        /// <summary>
        /// Prefixes a message with the local time, e.g. "Invoice - 42" becomes "Last print
        /// @&lt;time&gt;. Invoice - 42"; GetLastPrintMessage returns the latest result.
        /// </summary>
        private static string GetPrintMessage(string message)
        {
            return "Last print @" + DateTime.Now.ToString() + ". " + message;
        }

        /// <summary>
        /// Prints a receipt described by positioned text rather than a file. The receipt is stored
        /// in Receipt and CurrentPage is reset to 1 before Print, because Pd_PrintPage reads both
        /// while the pages are generated.
        /// </summary>
        private static void PrintDotmatrix(BillReceipt billreceipt)
        {
            if (billreceipt.ProcessorKey == ProcessorKey)
            {
                try
                {
                    CurrentPage = 1;

                    lastprint = GetPrintMessage(billreceipt.EntryDetail);

                    EventLogHelper.WriteLog("Receipt printing started...");

                    Receipt = billreceipt;

                    PrintDocument pd = new PrintDocument();
                    // PaperSize and Margins are measured in hundredths of an inch; the float sizes
                    // are truncated, so a width of 826.9 becomes 826.
                    pd.DefaultPageSettings.PaperSize = new PaperSize("Sa", (int)billreceipt.Width, (int)billreceipt.Height);
                    pd.DefaultPageSettings.Margins.Top = billreceipt.TopMargin;
                    pd.DefaultPageSettings.Margins.Bottom = billreceipt.BottomMargin;
                    pd.DefaultPageSettings.Margins.Left = billreceipt.LeftMargin;
                    pd.DefaultPageSettings.Margins.Right = billreceipt.RightMargin;
                    pd.DefaultPageSettings.Landscape = billreceipt.IsLandScapeOrientation;


                    pd.PrintPage += new PrintPageEventHandler(Pd_PrintPage);

                    // An unrecognised PrinterType maps to an empty name.
                    pd.PrinterSettings.PrinterName = GetUserPrinterNameByPrinterType(billreceipt.PrinterType);

                    // Print raises PrintPage once per page until a handler sets HasMorePages to
                    // false.
                    pd.Print();

                    EventLogHelper.WriteLog(string.Format("Ended on - {0}", DateTime.Now));
                }
                catch (Exception ex)
                {
                    EventLogHelper.WriteLog(string.Format("Error while printing - {0}", ex.Message));
                }
            }
        }

        /// <summary>
        /// Draws the phrases tagged with the current page number, then reports whether another page
        /// follows. With TotalPages = 2, the first call draws page 1 phrases, sees 1 &gt;= 2 is
        /// false and asks for more, and the second call draws page 2 phrases and stops. With
        /// TotalPages = 0 nothing is drawn, but one blank page is still emitted.
        /// </summary>
        private static void Pd_PrintPage(object sender, PrintPageEventArgs ev)
        {
            if (CurrentPage <= Receipt.TotalPages)
            {
                foreach (var item in Receipt.DotMatrixPharases.Where(c => c.PageNo == CurrentPage))
                {
                    ev.Graphics.DrawString(item.Content, item.Font, Brushes.Black, item.X, item.Y, item.Alignment);

                }
            }
            if (CurrentPage >= Receipt.TotalPages)
            {
                ev.HasMorePages = false;
            }
            else
            {
                ev.HasMorePages = true;
            }
            // Advances the page number for the next PrintPage call.
            CurrentPage++;
        }

        /// <summary>
        /// Turning the timer off first stops a pending retry from reconnecting after the stop.
        /// </summary>
        public static void StopProcess()
        {
            timer.Enabled = false;
            if (connection != null)
            {
                // Closed would arm the reconnect timer again once the link is down.
                connection.Closed -= Connection_Closed;
                connection.Stop();
                connected = false;
                // With both set to null, the next StartHub builds a new connection and proxy and
                // registers the handlers again.
                connection = null;
                _hub = null;
                EventLogHelper.WriteLog("Printer service stopped.");
                status = "Printer service stopped.";
            }
        }

        /// <summary>
        /// This and the next two handlers fire only on a connection whose proxy StartHub has
        /// already created. Each one updates the status and sends it to the hub along with the
        /// processor key and system code.
        /// </summary>
        private static void Connection_Reconnected()
        {
            status = "Printer service re-connected... Waiting for commands...";
            EventLogHelper.WriteLog("Printer service reconnected.");
            _hub.Invoke("PrintingServiceUpdates", ProcessorKey, SystemUniqueCode, connected, "Service is reconnected and running");
        }

        /// <summary>
        /// connected is not cleared while reconnecting, so this update still reports the value from
        /// the last successful start.
        /// </summary>
        private static void Connection_Reconnecting()
        {
            status = "No internet connection.. Trying to reconnect...";
            EventLogHelper.WriteLog("Printer service is down... Trying to reconnect...");
            _hub.Invoke("PrintingServiceUpdates", ProcessorKey, SystemUniqueCode, connected, "Service is trying to connect");
        }

        private static void Connection_ConnectionSlow()
        {
            status = "Internet connection is very slow...";
            EventLogHelper.WriteLog("Internet connection is very slow...");
            _hub.Invoke("PrintingServiceUpdates", ProcessorKey, SystemUniqueCode, connected, "Internet is very slow");
        }

        /// <summary>
        /// Nothing is sent to the hub because the link is down; the service only marks itself
        /// disconnected and retries every 60 seconds.
        /// </summary>
        private static void Connection_Closed()
        {
            status = "Printer service stopped.";
            connected = false;
            timer.Interval = 60000;
            timer.Enabled = true;
        }


        /// <summary>
        /// Downloads the invoice PDF for BillId, passing PrintedBy as the user id, into the fixed
        /// file saleinvoice.pdf, then prints it through PrintMe. PrinterName on the payload is
        /// overwritten with the printer mapped from PrinterType.
        /// </summary>
        private static void PrintSaleInvoice(SaleInvoice invoice)
        {
            try
            {
                if (invoice.ProcessorKey == ProcessorKey)
                {
                    EventLogHelper.WriteLog(string.Format("Printing now"));

                    string filePath = AppDomain.CurrentDomain.BaseDirectory + "saleinvoice.pdf";

                    using (WebClient wc = new WebClient())
                    {
                        lastprint = GetPrintMessage("Invoice - " + invoice.BillId.ToString());
                        EventLogHelper.WriteLog(string.Format("1) Printing Sales Invoice : #{0}", invoice.BillId));
                        var tsk = wc.DownloadFileTaskAsync(new Uri(url + "api1/sales/GetInvoice?Id=" + invoice.BillId.ToString() + "&userid=" + invoice.PrintedBy), filePath);
                        EventLogHelper.WriteLog(string.Format("Printing Sales Invoice Downloaded"));
                        do
                        {
                        } while (!tsk.IsCompleted);
                        // A failed download throws here, so an earlier invoice is not printed.
                        tsk.Wait();
                        Console.WriteLine(string.Format("Printing now"));

                        invoice.PrinterName = GetUserPrinterNameByPrinterType(invoice.PrinterType);
                        PrintMe(filePath, invoice.PrinterName, invoice.BillId);
                    }
                }
            }
            catch (Exception ex)
            {
                while (ex.InnerException != null) ex = ex.InnerException;
                lastprint = GetPrintMessage("Error: " + ex.Message);
                EventLogHelper.WriteLog("Error : " + ex.Message);
            }
        }


        /// <summary>
        /// Downloads a sale return into its own GUID-named PDF, so jobs never share a file, prints
        /// it through PrintMe, and then clears out old PDFs.
        /// </summary>
        private static void PrintSaleReturnInvoice(SalesReturnInvoice sr)
        {
            try
            {
                if (sr.ProcessorKey == ProcessorKey)
                {
                    EventLogHelper.WriteLog(string.Format("Printing now"));

                    string filePath = AppDomain.CurrentDomain.BaseDirectory + Guid.NewGuid().ToString() + "_sale_return_invoice.pdf";

                    using (WebClient wc = new WebClient())
                    {
                        lastprint = GetPrintMessage("Sale Return - " + sr.Id.ToString());
                        EventLogHelper.WriteLog(string.Format("1) Printing sale return for id - : #{0}", sr.Id));

                        string url1 = url + "api1/salesreturn/GetSaleReturnFile?srid=" + sr.Id.ToString();

                        var tsk = wc.DownloadFileTaskAsync(new Uri(url1), filePath);
                        EventLogHelper.WriteLog(string.Format("Sale Return Downloaded"));
                        do
                        {
                        } while (!tsk.IsCompleted);
                        Console.WriteLine(string.Format("Printing now"));

                        sr.PrinterName = GetUserPrinterNameByPrinterType(sr.PrinterType);
                        PrintMe(filePath, sr.PrinterName, sr.Id);
                    }

                    // Deletes every PDF in the application folder, including the fixed-name ones,
                    // that was last written at least ten minutes ago; a file written at 10:00 is
                    // removed by any cleanup that runs from 10:10 on.
                    string[] filePaths = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.pdf");
                    if (filePaths.Any())
                    {
                        foreach (var item in filePaths)
                        {
                            var attr = new FileInfo(item);
                            DateTime lastWrite = attr.LastWriteTime;
                            if (lastWrite.AddMinutes(10) <= DateTime.Now)
                            {
                                File.Delete(item);
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                while (ex.InnerException != null) ex = ex.InnerException;
                EventLogHelper.WriteLog("Error : " + ex.Message);
            }
        }

        /// <summary>
        /// Opens a cheque PDF in a RadPdfViewer titled with the printer name and hands that name to
        /// RViewer_DocumentLoaded once the document loads. Id only labels the log and last-print
        /// messages, so it shows 0 when no id is given.
        /// </summary>
        public static void PrintChequeForMe(string FileName, string printername, long Id = 0)
        {
            lastprint = GetPrintMessage("Cheque - " + Id.ToString());
            EventLogHelper.WriteLog(string.Format("Cheque Print Started : #{0}", Id));
            try
            {
                PrinterSettings PS = new PrinterSettings()
                {
                    PrinterName = printername,
                    Copies = 1
                };
                PageSettings pgs = new PageSettings(PS);

                pgs.Margins = new Margins(0, 0, 0, 0);

                pgs.Landscape = false;

                RadPdfViewer rViewer = new RadPdfViewer();
                rViewer.Text = printername;
                rViewer.DocumentLoaded += (sender, e) =>
                {
                    RViewer_DocumentLoaded(sender, e, printername);
                };
                rViewer.LoadDocument(FileName);
                rViewer.LoadElementTree();

                System.Windows.Forms.Application.DoEvents();

                EventLogHelper.WriteLog("Printing done.");
            }
            catch (Exception ex)
            {
                EventLogHelper.WriteLog("Printing failed " + ex.Message);
            }
            EventLogHelper.WriteLog(string.Format("Cheque Printed : #{0}", Id));
        }

        /// <summary>
        /// Shared by the invoice, sale return and ledger paths and by the command-line mode in
        /// Program. It opens the PDF in a RadPdfViewer, and RViewer_DocumentLoaded receives the
        /// printer name when the document loads; BillId only labels the messages.
        /// </summary>
        public static void PrintMe(string FileName, string printername, long BillId = 0)
        {
            lastprint = GetPrintMessage("Invoice - " + BillId.ToString());
            EventLogHelper.WriteLog(string.Format("Sales Invoice Print Started : #{0}", BillId));
            try
            {

                PrinterSettings PS = new PrinterSettings()
                {
                    PrinterName = printername,
                    Copies = 1
                };
                PageSettings pgs = new PageSettings(PS);

                pgs.Margins = new Margins(0, 0, 0, 0);

                RadPdfViewer rViewer = new RadPdfViewer();
                rViewer.DocumentLoaded += (sender, e) =>
                {
                    RViewer_DocumentLoaded(sender, e, printername);
                };
                rViewer.LoadDocument(FileName);
                rViewer.LoadElementTree();

                System.Windows.Forms.Application.DoEvents();

                EventLogHelper.WriteLog("Printing done.");
            }
            catch (Exception ex)
            {
                // Joins the message of every exception in the chain, e.g. "Outer failed Inner
                // failed", whereas the other handlers keep only the innermost message.
                var err = ex.Message;
                while (ex.InnerException != null)
                {
                    err += " " + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                EventLogHelper.WriteLog("Printing failed " + err);
            }
            EventLogHelper.WriteLog(string.Format("Sales Invoice Printed : #{0}", BillId));
        }



        /// <summary>
        /// Spells a number in English words by recursion, e.g. 1234567 gives "one million, two
        /// hundred thirty-four thousand, five hundred sixty-seven". A negative value gets "negative
        /// " in front, zero gives "", and any fraction is dropped.
        /// </summary>
        private static string NumWords(decimal n1)
        {
            double n = (double)n1;
            string[] numbers = { "one", "two", "three", "four", "five", "six",
                "seven", "eight", "nine","ten", "eleven", "twelve", "thirteen",
                "fourteen", "fifteen", "sixteen", "seventeen", "eighteen", "nineteen" };
            string[] tens = { "twenty", "thirty", "fourty", "fifty", "sixty",
                "seventy", "eighty", "ninty" };
            string[] thou = { "thousand", "million", "billion", "trillion", "quadrillion",
                   "quintillion", "sextillion", "septillion", "octillion", "nonillion",
                   "decillion", "undecillion", "duodecillion", "tredecillion", "Quattuordecillion",
                   "Quindecillion", "Sexdecillion", "Septdecillion", "Octodecillion", "Novemdecillion",
                   "Vigintillion"};
            string word = "";
            bool tensReached = false;
            if (n < 0)
            {
                word += "negative ";
                n *= -1;
            }
            // Scales are tried from 10^66 down to 10^6, but a decimal never exceeds about 7.9e28,
            // so the largest scale that can match is octillion (10^27), at index 27/3 - 1 = 8.
            for (int i = (thou.Length + 1) * 3; i > 3; i -= 3)
            {
                double pow = Math.Pow(10, i);

                if (n >= pow)
                {
                    // A comma follows a scale word only when something smaller remains to be
                    // named.
                    if (n % Math.Pow(10, i) > 0)
                        word += NumWords((decimal)Math.Floor(n / pow)) + " " + thou[(i / 3) - 1] + ", ";
                    else
                        word += NumWords((decimal)Math.Floor(n / pow)) + " " + thou[(i / 3) - 1];
                    n %= pow;
                }

            }
            // Thousands are handled outside the loop because it stops before i = 3.
            if (n >= 1000)
            {
                if (n % 1000 > 0)
                {
                    word += NumWords((decimal)Math.Floor(n / 1000)) + " thousand, ";
                }
                else
                {
                    word += NumWords((decimal)Math.Floor(n / 1000)) + " thousand";
                }
                n %= 1000;
            }
            if (0 <= n && n <= 999)
            {
                // For 234, this adds "two hundred" and leaves 34.
                if ((int)n / 100 > 0)
                {
                    word += NumWords((decimal)Math.Floor(n / 100)) + " hundred";
                    n %= 100;
                }
                // Only 20 to 99 reach this branch; 10 to 19 fall through to the numbers table as
                // whole words.
                if ((int)n / 10 > 1)
                {
                    if (word != "")
                        word += " ";
                    word += tens[(int)n / 10 - 2];
                    tensReached = true;
                    n %= 10;
                }
                // Nothing is left to name after an exact multiple of ten or of a hundred.
                if (n >= 1 && n < 20)
                {
                    if (word != "" && !tensReached)
                        word += " ";
                    // After a tens word the unit is hyphenated, so 34 becomes "thirty-four".
                    word += (tensReached ? "-" + numbers[(int)n - 1] : numbers[(int)n - 1]);
                    // The fraction is kept but never named, so 2.75 yields "two".
                    n -= Math.Floor(n);
                }
            }
            return word;
        }

        /// <summary>
        /// Downloads a named file into the fixed path chq.pdf and prints it through
        /// PrintChequeForMe. No Id is passed, so the messages read "Cheque - 0"; the printer is
        /// taken from printertype, not from the printername argument.
        /// </summary>
        private static void PrintTdsCheque(string filename, string printername, string processorkey, string printertype)
        {
            if (processorkey == ProcessorKey)
            {
                try
                {
                    lastprint = GetPrintMessage("TDS Cheque");
                    EventLogHelper.WriteLog(string.Format("Printing now"));

                    string filePath = AppDomain.CurrentDomain.BaseDirectory + "chq.pdf";

                    using (WebClient wc = new WebClient())
                    {
                        EventLogHelper.WriteLog(string.Format("1) Printing Other file"));
                        var tsk = wc.DownloadFileTaskAsync(new Uri(url + "api1/Common/DownloadFile?filename=" + filename), filePath);
                        do
                        {
                        } while (!tsk.IsCompleted);
                        // A failed download throws here, so an earlier cheque is not printed.
                        tsk.Wait();
                        Console.WriteLine(string.Format("Printing now"));
                        printername = GetUserPrinterNameByPrinterType(printertype);

                        PrintChequeForMe(filePath, printername);
                    }
                }
                catch (Exception ex)
                {
                    while (ex.InnerException != null) ex = ex.InnerException;
                    lastprint = GetPrintMessage("Error: " + ex.Message);
                    EventLogHelper.WriteLog("Error : " + ex.Message);
                }
                Console.WriteLine("Ended on - {0}", DateTime.Now);
            }
        }

        /// <summary>
        /// Downloads and prints one ledger PDF for each account id, each under its own GUID name,
        /// then runs the ten-minute PDF cleanup. The printer is ledger.PrinterName exactly as sent,
        /// not mapped by type, and the account id takes the BillId slot, so the messages read
        /// "Invoice - &lt;account id&gt;". A null or empty id list skips straight to the cleanup.
        /// </summary>
        private static void PrintGroupLedger(LedgerPrint ledger)
        {
            try
            {
                if (ledger.ProcessorKey == ProcessorKey)
                {
                    EventLogHelper.WriteLog(string.Format("Printing now"));

                    if (ledger.AccountIds != null && ledger.AccountIds.Any())
                    {
                        foreach (var accid in ledger.AccountIds)
                        {
                            string filePath = AppDomain.CurrentDomain.BaseDirectory + accid.ToString() + "_" + Guid.NewGuid().ToString() + "_group_ledger.pdf";

                            using (WebClient wc = new WebClient())
                            {
                                EventLogHelper.WriteLog(string.Format("1) Printing Ledger For Acc : #{0}", accid));
                                // Every ledger option goes into the query string; bool values are
                                // written through ToString, as "True" or "False".
                                string url1 = url + "api1/ledgers/GetGroupLedgers?accountid=" + accid.ToString() + "&userid=" + ledger.Userid + "&fromdate=" + ledger.FromDate + "&todate=" + ledger.ToDate + "&locationid=" + ledger.LocationId.ToString() + "&ignorelocation=" + ledger.ignorelocation.ToString() + "&shownarration=" + ledger.ShowNarration.ToString() + "&showbalance=" + ledger.ShowBalance.ToString() + "&showpageno=" + ledger.ShowPageno.ToString() + "&showdate=" + ledger.ShowDate.ToString();

                                var tsk = wc.DownloadFileTaskAsync(new Uri(url1), filePath);
                                EventLogHelper.WriteLog(string.Format("Ledger For Acc Downloaded"));
                                do
                                {
                                } while (!tsk.IsCompleted);
                                Console.WriteLine(string.Format("Printing now"));

                                PrintMe(filePath, ledger.PrinterName, accid);
                            }
                        }
                    }

                    string[] filePaths = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.pdf");
                    if (filePaths.Any())
                    {
                        foreach (var item in filePaths)
                        {
                            var attr = new FileInfo(item);
                            DateTime lastWrite = attr.LastWriteTime;
                            if (lastWrite.AddMinutes(10) <= DateTime.Now)
                            {
                                File.Delete(item);
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                while (ex.InnerException != null) ex = ex.InnerException;
                EventLogHelper.WriteLog("Error : " + ex.Message);
            }
        }

        /// <summary>
        /// Sends the same ledger request as PrintGroupLedger but only saves each PDF to a temporary
        /// folder. Nothing is printed, and these files are outside the application folder that the
        /// cleanup scans.
        /// </summary>
        private static void DownloadGroupLedger(LedgerPrint ledger)
        {
            try
            {
                if (ledger.ProcessorKey == ProcessorKey)
                {
                    EventLogHelper.WriteLog(string.Format("Downloading now"));

                    if (ledger.AccountIds != null && ledger.AccountIds.Any())
                    {
                        foreach (var accid in ledger.AccountIds)
                        {
                            #region work with temp dir

                            // Settings are read again for every account.
                            TokenSettings _settings = TokenSettings.GetSettings();
                            string tempDir = "";
                            // The configured folder is joined directly to the file name, so it
                            // must end with a path separator.
                            if (_settings.TEMP_DIR != "")
                            {
                                tempDir = _settings.TEMP_DIR;
                            }
                            else
                            {
                                // CreateDirectory does nothing when the folder already exists.
                                Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "Temp\\");
                                tempDir = AppDomain.CurrentDomain.BaseDirectory + "Temp\\";
                            }

                            #endregion

                            string filePath = tempDir + accid.ToString() + "_" + Guid.NewGuid().ToString() + "_group_ledger.pdf";

                            using (WebClient wc = new WebClient())
                            {
                                EventLogHelper.WriteLog(string.Format("1) Downloading Ledger For Acc : #{0}", accid));
                                string url1 = url + "api1/ledgers/GetGroupLedgers?accountid=" + accid.ToString() + "&userid=" + ledger.Userid + "&fromdate=" + ledger.FromDate + "&todate=" + ledger.ToDate + "&locationid=" + ledger.LocationId.ToString() + "&ignorelocation=" + ledger.ignorelocation.ToString() + "&shownarration=" + ledger.ShowNarration.ToString() + "&showbalance=" + ledger.ShowBalance.ToString() + "&showpageno=" + ledger.ShowPageno.ToString() + "&showdate=" + ledger.ShowDate.ToString();

                                var tsk = wc.DownloadFileTaskAsync(new Uri(url1), filePath);
                                EventLogHelper.WriteLog(string.Format("Ledger For Acc Downloaded"));
                                do
                                {
                                } while (!tsk.IsCompleted);
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                while (ex.InnerException != null) ex = ex.InnerException;
                EventLogHelper.WriteLog("Error : " + ex.Message);
            }
        }

        /// <summary>
        /// Each read of this property returns a new HttpClient.
        /// </summary>
        public static HttpClient WjHttpClient => new HttpClient();

        /// <summary>
        /// Builds a Basic header from UTF-8 bytes of the name, a space and the key, encoded as
        /// Base64; "ab" and "cd" give "YWIgY2Q=".
        /// </summary>
        public static AuthenticationHeaderValue GetAuthorizationHeader(string firstName, string Authkey)
        {
            string param = firstName + " " + Authkey;
            var encodedAuthData = System.Text.Encoding.UTF8.GetBytes(param);
            var encodedAuthDataString = Convert.ToBase64String(encodedAuthData);
            var authorization = new AuthenticationHeaderValue("Basic", encodedAuthDataString);
            return authorization;
        }

        /// <summary>
        /// The match is exact and case-sensitive; null or any other type returns an empty name.
        /// </summary>
        public static string GetUserPrinterNameByPrinterType(string type)
        {
            var _settings = TokenSettings.GetSettings();

            switch (type)
            {
                case "Invoice":
                    {
                        return _settings.InvoicePrinterKey;
                    }
                case "Receipt":
                    {
                        return _settings.ReceiptPrinterKey;
                    }
                case "General":
                    {
                        return _settings.GeneralPrinterKey;
                    }
                default:
                    {
                        return "";
                    }
            }
        }
    }
}
