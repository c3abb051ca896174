/*
 * Plain data views for a configured printer. BaseEntityView supplies the id, the FinYearId,
 * CompanyId and LocationId scoping, and the permission flags that DaltedorPrinterView inherits.
 */
namespace Daltedor.SecurityToken.Helpers
{
    public class DaltedorPrinterView : BaseEntityView
    {
        public string Name { get; set; }
        public long PrintProcessorId { get; set; }
        public string IPAddress { get; set; }
        public string Description { get; set; }
    }
    public class BaseEntityView
    {
        /// <summary>
        /// Every new view starts active, editable, deletable and displayable, while LockEdit stays
        /// false.
        /// </summary>
        public BaseEntityView()
        {
            Active = true;
            AllowEdit = true;
            AllowDelete = true;
            AllowDisplay = true;
        }

        public long Id { get; set; }
        public bool Active { get; set; }
        public bool AllowEdit { get; set; }
        public bool AllowDelete { get; set; }
        public bool AllowDisplay { get; set; }
        public long FinYearId { get; set; }
        public long CompanyId { get; set; }
        public long LocationId { get; set; }
        public bool LockEdit { get; set; }
    }
}
