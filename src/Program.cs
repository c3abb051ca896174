/*
 * Starts in one of two modes. With no command-line arguments it shows the login form; with a file
 * argument it prints that file through PrinterService.PrintMe and exits without showing any
 * window.
 */
using Daltedor.SecurityToken.Helpers;
using System;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace Daltedor.SecurityToken
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            var args = Environment.GetCommandLineArgs();
            // GetCommandLineArgs puts the executable path first, so a length of 1 means no
            // arguments were passed.
            if (args.Length == 1)
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new frmLogin());
            }
            else
            {
                var fileName = args[1];
                int i = 0;
                string printerName = "";


                    // A new PrintDocument starts with the system default printer in its settings,
                    // so this is the name that gets picked. With no installed printers the loop
                    // never runs and printerName stays empty.
                    PrintDocument printDoc = new PrintDocument();
                    for (i = 0; i < PrinterSettings.InstalledPrinters.Count; i++)
                    {
                        if (printDoc.PrinterSettings.IsDefaultPrinter)
                        {
                        printerName = printDoc.PrinterSettings.PrinterName;
                        }
                    }


                // The 1 only labels the log and last-print messages.
                PrinterService.PrintMe(fileName, printerName, 1);
                    Environment.Exit(0);

            }
        }
    }
}
