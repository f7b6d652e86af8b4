/*
 * A persistent reorder level for one stock item at one location, stored as a decimal.
 */
using DevExpress.Xpo;

namespace PelriNo.BO.Stock
{
    public class StockReorderByLocation : BaseObject
    {
        public StockReorderByLocation(Session session) : base(session)
        {
        }

        /// <summary>
        /// Both references are plain, so neither Stocks nor StockLocations lists these records.
        /// ValidationHelper.ObjectInUseBy reports them by the class name StockReorderByLocation.
        /// </summary>
        public Stocks Stock
        {
            get { return GetPropertyValue<Stocks>(nameof(Stock)); }
            set { SetPropertyValue(nameof(Stock), value); }
        }

        public StockLocations StockLocation
        {
            get { return GetPropertyValue<StockLocations>(nameof(StockLocation)); }
            set { SetPropertyValue(nameof(StockLocation), value); }
        }

        public decimal ReorderLevel
        {
            get { return GetPropertyValue<decimal>(nameof(ReorderLevel)); }
            set { SetPropertyValue(nameof(ReorderLevel), value); }
        }
    }
}
