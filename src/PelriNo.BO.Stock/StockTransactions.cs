/*
 * A persistent stock movement holding an item, a location, a date and a decimal quantity.
 */
using System;
using DevExpress.Xpo;

namespace PelriNo.BO.Stock
{
    public class StockTransactions : BaseObject
    {
        public StockTransactions(Session session) : base(session)
        {
        }

        /// <summary>
        /// A plain reference, so Stocks has no collection of its transactions.
        /// </summary>
        public Stocks Stock
        {
            get { return GetPropertyValue<Stocks>(nameof(Stock)); }
            set { SetPropertyValue(nameof(Stock), value); }
        }

        /// <summary>
        /// A plain reference to a location, distinct from the item's DefaultLocation.
        /// </summary>
        public StockLocations Location
        {
            get { return GetPropertyValue<StockLocations>(nameof(Location)); }
            set { SetPropertyValue(nameof(Location), value); }
        }

        public DateTime TransactionDate
        {
            get { return GetPropertyValue<DateTime>(nameof(TransactionDate)); }
            set { SetPropertyValue(nameof(TransactionDate), value); }
        }

        /// <summary>
        /// Stored as a decimal, so fractional quantities keep their exact value. Nothing in this
        /// class limits the sign.
        /// </summary>
        public decimal Qty
        {
            get { return GetPropertyValue<decimal>(nameof(Qty)); }
            set { SetPropertyValue(nameof(Qty), value); }
        }
    }
}
