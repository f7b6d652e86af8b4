/*
 * A persistent bundle line. It is the child side of the StockBundles association from Stocks, and
 * names a sub-item with its quantity, unit, project text and location.
 */
using DevExpress.Xpo;

namespace PelriNo.BO.Stock
{
    public class StockBundle : BaseObject
    {
        public StockBundle(Session session) : base(session)
        {
        }

        /// <summary>
        /// The association name must match the one on Stocks.StockBundle so that XPO pairs this
        /// reference with that collection. Assigning Stock therefore puts the line into the
        /// parent's StockBundle list.
        /// </summary>
        [Association("StockBundles")]
        public Stocks Stock
        {
            get { return GetPropertyValue<Stocks>(nameof(Stock)); }
            set { SetPropertyValue(nameof(Stock), value); }
        }

        /// <summary>
        /// A plain reference with no association, so a sub-item has no collection listing the
        /// bundles that use it. ValidationHelper.ObjectInUseBy reports such a reference by the
        /// class name StockBundle rather than StockBundles.
        /// </summary>
        public Stocks SubItem
        {
            get { return GetPropertyValue<Stocks>(nameof(SubItem)); }
            set { SetPropertyValue(nameof(SubItem), value); }
        }

        public decimal Qty
        {
            get { return GetPropertyValue<decimal>(nameof(Qty)); }
            set { SetPropertyValue(nameof(Qty), value); }
        }

        /// <summary>
        /// Points at a UOMs record, which itself holds its own Stock reference.
        /// </summary>
        public UOMs UOM
        {
            get { return GetPropertyValue<UOMs>(nameof(UOM)); }
            set { SetPropertyValue(nameof(UOM), value); }
        }

        public string Project
        {
            get { return GetPropertyValue<string>(nameof(Project)); }
            set { SetPropertyValue(nameof(Project), value); }
        }

        public StockLocations StockLocation
        {
            get { return GetPropertyValue<StockLocations>(nameof(StockLocation)); }
            set { SetPropertyValue(nameof(StockLocation), value); }
        }
    }
}
