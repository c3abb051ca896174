// Stand-in for Telerik's RadPdfViewer, a PDF renderer: it keeps the loaded file, raises
// DocumentLoaded, and prints by handing the file to the named printer through CUPS (lp).
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class RadPdfViewer : Control
    {
        public event EventHandler DocumentLoaded;

        public string DocumentPath { get; private set; }

        public void LoadDocument(string path)
        {
            DocumentPath = path;
            if (DocumentLoaded != null)
            {
                DocumentLoaded(this, EventArgs.Empty);
            }
        }

        public void LoadElementTree()
        {
        }

        /// <summary>
        /// Sends the loaded file to the printer and waits for lp to queue it; throws when lp fails.
        /// </summary>
        public void Print(string printerName)
        {
            var info = new ProcessStartInfo("lp", string.Format("-d \"{0}\" \"{1}\"", printerName, DocumentPath))
            {
                UseShellExecute = false,
                RedirectStandardError = true
            };
            using (var lp = Process.Start(info))
            {
                string error = lp.StandardError.ReadToEnd();
                lp.WaitForExit();
                if (lp.ExitCode != 0)
                {
                    throw new InvalidOperationException("lp failed: " + error);
                }
            }
        }
    }
}
