/*
 * Sends each kind of hub order to a running print service and checks what reaches the printer, the
 * program's log or the disk. All tests in the class share one StartedService through
 * IClassFixture. It opens the login window, so work the service posts back runs while Ui.Pump
 * pumps, then points the service at its own SiteRun and starts it with this machine's processor
 * id. Each test saves printer settings with UsePrinterFor and sends orders with Order. It then
 * polls with Ui.WaitForPrintout for a PDF in $HOME/PDF, written since the test began, that holds
 * the expected marker. Tests run one at a time, because the assembly disables parallelization.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Daltedor.SecurityToken.Helpers;
using Xunit;

namespace Daltedor.SecurityToken.Tests
{
    /// <summary>
    /// The print service started against the site stand-in, as login starts it: after the login
    /// window is open, so that Windows Forms runs on the thread that pumps, as in the program.
    /// </summary>
    public sealed class StartedService : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the site is already listening
        /// when SetUrl gets its Url.
        /// </summary>
        public readonly SiteRun Site = new SiteRun();
        /// <summary>
        /// Used both to start the service and as the key in every order; orders carrying any other
        /// key must be ignored.
        /// </summary>
        public readonly string Key = SystemInfoHelper.GetProcesssorId();
        readonly frmLogin form = Ui.OpenLoginWindow();

        public StartedService()
        {
            // Clears a service left by an earlier test class before this one is started.
            PrinterService.StopProcess();
            PrinterService.SetUrl(Site.Url);
            PrinterService.SetProcessKey(Key);
            PrinterService.StarProcess(Key, Site.Url, "admin");
        }

        public void Dispose()
        {
            // The service is stopped before the timer and form it reports to are disposed, and the
            // site is killed last.
            PrinterService.StopProcess();
            Ui.Get<System.Timers.Timer>(form, "printerTimer").Dispose();
            form.Dispose();
            Site.Dispose();
        }
    }

    public class PrintOrderTests : IClassFixture<StartedService>
    {
        readonly StartedService service;
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test sees only printouts from
        /// its own start, less the one second WaitForPrintout allows.
        /// </summary>
        readonly DateTime since = DateTime.Now;
        /// <summary>
        /// The program's directory, where its log, its Temp folder and the exe live.
        /// </summary>
        static readonly string ProgramDir = AppDomain.CurrentDomain.BaseDirectory;

        public PrintOrderTests(StartedService service)
        {
            this.service = service;
            // Checked before every test, because a stopped shared service would make every later
            // wait time out.
            Assert.True(PrinterService.IsRunning());
        }

        /// <summary>
        /// Only the given printer type maps to the PDF printer; the others name no printer.
        /// </summary>
        void UsePrinterFor(string type, string tempDir = "")
        {
            // For example, "Receipt" gives Invoice "Missing", Receipt "PDF" and General "Missing",
            // so a printout found proves the order used the receipt printer; "none" leaves all
            // three missing.
            TokenSettings.SaveSettings(new TokenSettings
            {
                ProcessorKey = service.Key,
                TEMP_DIR = tempDir,
                InvoicePrinterKey = type == "Invoice" ? "PDF" : "Missing",
                ReceiptPrinterKey = type == "Receipt" ? "PDF" : "Missing",
                GeneralPrinterKey = type == "General" ? "PDF" : "Missing"
            });
        }

        void Order(string method, object order)
        {
            service.Site.Order(method, order);
        }

        [Fact]
        public void SalesInvoicePrintsOnTheInvoicePrinter()
        {
            UsePrinterFor("Invoice");
            Order("PrintSalesInvoice", new { BillId = 42, PrintedBy = "clerk", ProcessorKey = service.Key, PrinterType = "Invoice" });

            // "Id = 42" is text inside the PDF the site serves for this bill.
            string printout = Ui.WaitForPrintout(since, "Id = 42");
            Assert.NotNull(printout);
            Assert.Contains("userid = clerk", Ui.PdfText(printout));
            // The last print message ends with the entry type and bill id.
            Assert.EndsWith("Invoice - 42", PrinterService.GetLastPrintMessage());
        }

        [Fact]
        public void ReceiptIsDrawnPageByPageAtItsPaperSize()
        {
            UsePrinterFor("Receipt");
            // Two phrases are tagged PageNo 1 and 2; the second has an Alignment object with no
            // field, and its page must still print.
            Order("PrintReceipt", new
            {
                ProcessorKey = service.Key, PrinterType = "Receipt", Width = 300, Height = 550, TopMargin = 10, LeftMargin = 10,
                TotalPages = 2, EntryDetail = "Receipt - 7",
                DotMatrixPharases = new object[]
                {
                    new { Content = "Receipt 7 page one", Font = "Arial, 10pt", X = 20, Y = 30, Alignment = new { Alignment = 0 }, PageNo = 1 },
                    new { Content = "Receipt 7 page two", Font = "Arial, 10pt", X = 20, Y = 60, Alignment = new { }, PageNo = 2 }
                }
            });

            string printout = Ui.WaitForPrintout(since, "Receipt 7 page one");
            Assert.NotNull(printout);
            // Page 1 alone must not carry the second phrase.
            Assert.DoesNotContain("page two", Ui.PdfText(printout, 1));
            Assert.Contains("Receipt 7 page two", Ui.PdfText(printout, 2));
            // pdfinfo reports page count and size; all of its output is read before asserting.
            var info = Process.Start(new ProcessStartInfo("pdfinfo", "\"" + printout + "\"") { UseShellExecute = false, RedirectStandardOutput = true }).StandardOutput.ReadToEnd();
            Assert.Matches("Pages: +2\n", info);
            // Width 300 and height 550 times 0.72 give 216 x 396 points, the sizes read as
            // hundredths of an inch (3 × 72 and 5.5 × 72).
            Assert.Contains("216 x 396 pts", info);
            Assert.EndsWith("Receipt - 7", PrinterService.GetLastPrintMessage());
        }

        [Fact]
        public void FilePrintsOnThePrinterForItsType()
        {
            UsePrinterFor("General");
            // PrinterName "Elsewhere" names no saved printer; the printout must still come from
            // the PDF printer saved for the General type.
            Order("PrintFile", new { FileName = "report-5.pdf", PrinterName = "Elsewhere", PrinterProcess = service.Key, PrinterType = "General" });

            Assert.NotNull(Ui.WaitForPrintout(since, "filename = report-5.pdf"));
        }

        [Fact]
        public void ChequePrintsThroughPrintChequeForMe()
        {
            UsePrinterFor("General");
            Order("PrintCheque", new { FileName = "cheque-9.pdf", PrinterProcess = service.Key, PrinterType = "General" });

            Assert.NotNull(Ui.WaitForPrintout(since, "filename = cheque-9.pdf"));
            // A cheque order is expected to leave its own "Cheque - " message.
            Assert.Contains("Cheque - ", PrinterService.GetLastPrintMessage());
        }

        [Fact]
        public void AFailedDownloadIsLoggedAndNothingIsSentToThePrinter()
        {
            UsePrinterFor("General");
            // The program's log, read while it may be writing to it.
            Func<string> log = () =>
            {
                // FileShare.ReadWrite is what lets this open succeed while the program holds the
                // log open for writing.
                using (var reader = new StreamReader(new FileStream(ProgramDir + "Daltedor.SecurityToken.log", FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    return reader.ReadToEnd();
                }
            };
            // Only text after this offset counts; if the log is 5000 characters now, logged()
            // returns from character 5000 on.
            int start = log().Length;
            Func<string> logged = () => log().Substring(start);
            // BillId 0 makes the site answer the download with 404.
            Order("PrintSalesInvoice", new { BillId = 0, ProcessorKey = service.Key, PrinterType = "General" });
            Assert.True(Ui.Pump(() => logged().Contains("(404)"), 15000), logged());
            Assert.Contains("Error: ", PrinterService.GetLastPrintMessage());
            // Empty file names also get 404 from the site.
            Order("PrintFile", new { FileName = "", PrinterProcess = service.Key, PrinterType = "General" });
            Order("PrintCheque", new { FileName = "", PrinterProcess = service.Key, PrinterType = "General" });

            // One error line for each of the three orders; the log writes "Error :" with a space,
            // while the print message uses "Error:".
            Assert.True(Ui.Pump(() => Regex.Matches(logged(), "Error : .*\\(404\\)").Count == 3, 15000), logged());
            Assert.Contains("Error: ", PrinterService.GetLastPrintMessage());
            // No "Sending" line means nothing was passed on to a printer.
            Assert.DoesNotContain("Sending", logged());
        }

        [Fact]
        public void GroupLedgerPrintsOnePdfPerAccountOnTheOrdersPrinter()
        {
            // With every saved key missing, a printout can only come from the order's own
            // PrinterName.
            UsePrinterFor("none");
            Order("PrintGroupLedger", new { ProcessorKey = service.Key, PrinterName = "PDF", AccountIds = new[] { 11, 12 }, Userid = "clerk", FromDate = "2026-01-01", ToDate = "2026-03-31", LocationId = 3 });

            // Each account id gets its own PDF.
            Assert.NotNull(Ui.WaitForPrintout(since, "accountid = 11"));
            Assert.Contains("todate = 2026-03-31", Ui.PdfText(Ui.WaitForPrintout(since, "accountid = 12")));
        }

        [Fact]
        public void GroupLedgersDownloadIntoTempDirElseTheTempFolderBesideTheProgram()
        {
            // The trailing "/" is kept in TEMP_DIR as given.
            string tempDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(tempDir);
            UsePrinterFor("none", tempDir);
            Order("DownloadGroupLedger", new { ProcessorKey = service.Key, AccountIds = new[] { 21, 22 }, Userid = "clerk" });
            // Two files whose text holds "accountid = 2", one for account 21 and one for 22.
            Assert.True(Ui.Pump(() => Directory.GetFiles(tempDir, "*_group_ledger.pdf").Count(f => Ui.PdfText(f).Contains("accountid = 2")) == 2, 15000));

            // An empty TEMP_DIR sends downloads to Temp under the program's directory, in files
            // named from the account id, here 31.
            UsePrinterFor("none");
            string programTemp = ProgramDir + "Temp";
            Order("DownloadGroupLedger", new { ProcessorKey = service.Key, AccountIds = new[] { 31 }, Userid = "clerk" });
            Assert.True(Ui.Pump(() => Directory.Exists(programTemp) && Directory.GetFiles(programTemp, "31_*_group_ledger.pdf").Any(), 15000));
        }

        [Fact]
        public void SaleReturnPrintsAndSweepsPdfsTenMinutesOld()
        {
            UsePrinterFor("Invoice");
            // Two empty PDFs beside the program, aged 10 and 9 minutes.
            string old = Path.Combine(ProgramDir, "old.pdf"), recent = Path.Combine(ProgramDir, "recent.pdf");
            File.WriteAllText(old, "");
            File.SetLastWriteTime(old, DateTime.Now.AddMinutes(-10));
            File.WriteAllText(recent, "");
            File.SetLastWriteTime(recent, DateTime.Now.AddMinutes(-9));

            Order("PrintSaleReturnInvoice", new { Id = 77, ProcessorKey = service.Key, PrinterType = "Invoice" });

            Assert.NotNull(Ui.WaitForPrintout(since, "srid = 77"));
            // The old file must be swept and the recent one kept, so the cutoff lies between 9 and
            // 10 minutes of age.
            Assert.True(Ui.Pump(() => !File.Exists(old), 5000));
            Assert.True(File.Exists(recent));
        }

        [Fact]
        public void OrdersForAnotherKeyAreIgnored()
        {
            UsePrinterFor("General");
            const string other = "another-machine";
            // Marks where this test's site output begins.
            int logged = service.Site.Log.Length;
            string lastPrint = PrinterService.GetLastPrintMessage();
            Order("PrintSalesInvoice", new { BillId = 1, ProcessorKey = other, PrinterType = "General" });
            Order("PrintReceipt", new { ProcessorKey = other, PrinterType = "General", Width = 300, Height = 300, TotalPages = 1 });
            Order("PrintFile", new { FileName = "x.pdf", PrinterProcess = other, PrinterType = "General" });
            Order("PrintCheque", new { FileName = "x.pdf", PrinterProcess = other, PrinterType = "General" });
            Order("PrintGroupLedger", new { ProcessorKey = other, PrinterName = "PDF", AccountIds = new[] { 1 } });
            Order("DownloadGroupLedger", new { ProcessorKey = other, AccountIds = new[] { 1 } });
            Order("PrintSaleReturnInvoice", new { Id = 1, ProcessorKey = other, PrinterType = "General" });

            // Pumps for a full 5 s with no exit condition, giving the service time to act on the
            // orders.
            Ui.Pump(() => false, 5000);
            // No order may have caused any API request to the site.
            Assert.DoesNotContain("/api1/", service.Site.Log.Substring(logged));
            Assert.Equal(lastPrint, PrinterService.GetLastPrintMessage());
        }

        [Fact]
        public void AFileArgumentPrintsThatPdfOnTheDefaultPrinterAndExits()
        {
            string pdf = Path.Combine(Path.GetTempPath(), "direct-" + Guid.NewGuid().ToString("N") + ".pdf");
            // The PDF is fetched straight from the site, without the service.
            new WebClient().DownloadFile(service.Site.Url + "api1/Common/DownloadFile?filename=direct-print.pdf", pdf);

            // The program runs as its own mono process with the PDF path as its only argument.
            var run = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(ProgramDir, "Daltedor.SecurityToken.exe") + "\" \"" + pdf + "\"") { UseShellExecute = false, RedirectStandardError = true });
            // Standard error is read before waiting, so a full pipe cannot block the child while
            // the test waits for it to exit.
            string error = run.StandardError.ReadToEnd();
            Assert.True(run.WaitForExit(30000));

            // The exit code must be 0; the captured error text is shown if it is not.
            Assert.True(run.ExitCode == 0, error);
            Assert.NotNull(Ui.WaitForPrintout(since, "filename = direct-print.pdf"));
        }
    }
}
