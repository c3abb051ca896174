using System.Collections.Generic;
using System.Drawing;

namespace Daltedor.SecurityToken.Helpers
{
    /// <summary>
    /// One phrase of a receipt, drawn at X, Y on page PageNo.
    /// </summary>
    public class DotMatrixPharase
    {
        public string Content { get; set; }
        public Font Font { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public StringFormat Alignment { get; set; }
        public int PageNo { get; set; }
    }

    /// <summary>
    /// Print order for a sales invoice; the PDF comes from api1/sales/GetInvoice.
    /// </summary>
    public class SaleInvoice
    {
        public long BillId { get; set; }
        public string PrintedBy { get; set; }
        public string ProcessorKey { get; set; }
        public string PrinterName { get; set; }
        public string PrinterType { get; set; }
    }

    /// <summary>
    /// Print order for a sale return; the PDF comes from api1/salesreturn/GetSaleReturnFile.
    /// </summary>
    public class SalesReturnInvoice
    {
        public long Id { get; set; }
        public string ProcessorKey { get; set; }
        public string PrinterName { get; set; }
        public string PrinterType { get; set; }
    }

    /// <summary>
    /// Print order for a file or a cheque; PrinterProcess carries the processor key.
    /// </summary>
    public class PrintFile
    {
        public string FileName { get; set; }
        public string PrinterName { get; set; }
        public string PrinterProcess { get; set; }
        public string PrinterType { get; set; }
    }

    /// <summary>
    /// Print or download order for the group ledgers of AccountIds.
    /// </summary>
    public class LedgerPrint
    {
        public string ProcessorKey { get; set; }
        public string PrinterName { get; set; }
        public List<long> AccountIds { get; set; }
        public string Userid { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public long LocationId { get; set; }
        public bool ignorelocation { get; set; }
        public bool ShowNarration { get; set; }
        public bool ShowBalance { get; set; }
        public bool ShowPageno { get; set; }
        public bool ShowDate { get; set; }
    }
}
