/*
 * Three persistent classes that each hold a plain Stock reference. None of them declares an
 * Association, so Stocks has no collection listing them.
 */
using DevExpress.Xpo;

namespace PelriNo.BO.Stock
{
    public class StockUOMLinks : BaseObject
    {
        public StockUOMLinks(Session session) : base(session)
        {
        }

        /// <summary>
        /// Without an Association attribute, ValidationHelper.ObjectInUseBy names a reference from
        /// here by the class name StockUOMLinks.
        /// </summary>
        public Stocks Stock
        {
            get { return GetPropertyValue<Stocks>(nameof(Stock)); }
            set { SetPropertyValue(nameof(Stock), value); }
        }
    }

    public class StockSalesPriceHistory : BaseObject
    {
        public StockSalesPriceHistory(Session session) : base(session)
        {
        }

        /// <summary>
        /// Reported by ValidationHelper.ObjectInUseBy under the class name StockSalesPriceHistory.
        /// </summary>
        public Stocks Stock
        {
            get { return GetPropertyValue<Stocks>(nameof(Stock)); }
            set { SetPropertyValue(nameof(Stock), value); }
        }
    }

    public class StockPurchasePriceHistory : BaseObject
    {
        public StockPurchasePriceHistory(Session session) : base(session)
        {
        }

        /// <summary>
        /// Reported by ValidationHelper.ObjectInUseBy under the class name
        /// StockPurchasePriceHistory.
        /// </summary>
        public Stocks Stock
        {
            get { return GetPropertyValue<Stocks>(nameof(Stock)); }
            set { SetPropertyValue(nameof(Stock), value); }
        }
    }
}
