using System;
using Telerik.WinControls.UI;

namespace Daltedor.SecurityToken.Helpers
{
    public static partial class PrinterService
    {
        /// <summary>
        /// Prints the document that the sending viewer has loaded on printername.
        /// </summary>
        private static void RViewer_DocumentLoaded(object sender, EventArgs e, string printername)
        {
            RadPdfViewer rViewer = (RadPdfViewer)sender;
            EventLogHelper.WriteLog(string.Format("Sending {0} to printer {1}", rViewer.DocumentPath, printername));
            rViewer.Print(printername);
        }
    }
}
