/*
 * A persistent unit-of-measure entry for one stock item, with a code and a decimal rate.
 */
using DevExpress.Xpo;

namespace PelriNo.BO.Stock
{
    public class UOMs : BaseObject
    {
        public UOMs(Session session) : base(session)
        {
        }

        /// <summary>
        /// A plain reference, so Stocks has no collection of its units. StockBundle.UOM points at
        /// these records.
        /// </summary>
        public Stocks Stock
        {
            get { return GetPropertyValue<Stocks>(nameof(Stock)); }
            set { SetPropertyValue(nameof(Stock), value); }
        }

        public string UOMCode
        {
            get { return GetPropertyValue<string>(nameof(UOMCode)); }
            set { SetPropertyValue(nameof(UOMCode), value); }
        }

        public decimal Rate
        {
            get { return GetPropertyValue<decimal>(nameof(Rate)); }
            set { SetPropertyValue(nameof(Rate), value); }
        }
    }
}
