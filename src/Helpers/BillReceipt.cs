/*
 * Holds one dot-matrix receipt job as it arrives from the hub: paper size, margins, orientation,
 * page count, the printer type used to pick a local printer, and the positioned text phrases to
 * draw. PrintDotmatrix copies the sizes and margins into a PrintDocument and keeps the object in
 * PrinterService.Receipt, which Pd_PrintPage then reads page by page.
 */
using System.Collections.Generic;

namespace Daltedor.SecurityToken.Helpers
{
    public class BillReceipt
    {
        /// <summary>
        /// A new receipt starts with an empty phrase list, so Pd_PrintPage can filter it without a
        /// null check, and in portrait orientation.
        /// </summary>
        public BillReceipt()
        {
            DotMatrixPharases = new List<DotMatrixPharase>();
            IsLandScapeOrientation = false;
        }
        public string PrinterName { get; set; }
        /// <summary>
        /// Compared with PrinterService.ProcessorKey; a receipt whose key differs is ignored and
        /// nothing prints.
        /// </summary>
        public string ProcessorKey { get; set; }
        public bool UsePrintedStationary { get; set; }
        public string PrintedBy { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// Page Height
        /// </summary>
        public float Height { get; set; }
        public int LineItemGap { get; set; }
        /// <summary>
        /// Top Margin
        /// </summary>
        public int TopMargin { get; set; }
        /// <summary>
        /// Bottom Margin
        /// </summary>
        public int BottomMargin { get; set; }

        /// <summary>
        /// Left Margin
        /// </summary>
        public int LeftMargin { get; set; }

        /// <summary>
        /// Right Margin
        /// </summary>
        public int RightMargin { get; set; }

        /// <summary>
        /// Page Width
        /// </summary>
        public float Width { get; set; }

        /// <summary>
        /// Content Starting position
        /// </summary>
        public float Starting_Y { get; set; }
        /// <summary>
        /// Sets how many pages Pd_PrintPage emits; with 0 or 1 a single page is printed, and
        /// phrases with a PageNo above this value are never drawn.
        /// </summary>
        public int TotalPages { get; set; }
        public int ItemsPerPage { get; set; }

        public int Copies { get; set; }

        public bool IsLandScapeOrientation { get; set; }
        /// <summary>
        /// PrintDotmatrix chooses the printer by passing this value to
        /// GetUserPrinterNameByPrinterType; PrinterName is not used there.
        /// </summary>
        public string PrinterType { get; set; }

        /// <summary>
        /// Each phrase is drawn on the page whose number equals its PageNo, at its own X and Y with
        /// its own font and alignment.
        /// </summary>
        public List<DotMatrixPharase> DotMatrixPharases { get; set; }
        public string EntryDetail { get; set; }
    }
}
