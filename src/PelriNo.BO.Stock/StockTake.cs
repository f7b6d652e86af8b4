/*
 * A persistent stock-take header holding a number, a location, a date and a transfer flag. It owns
 * its count lines through the StockTakeDetails association. ReferenceStockTake copies the lines'
 * variances into an adjustment, takes StockTakeNo and StockLocation from here, and then sets
 * IsTransferred.
 */
using System;
using DevExpress.Xpo;

namespace PelriNo.BO.Stock
{
    public class StockTake : BaseObject
    {
        public StockTake(Session session) : base(session)
        {
        }

        public string StockTakeNo
        {
            get { return GetPropertyValue<string>(nameof(StockTakeNo)); }
            set { SetPropertyValue(nameof(StockTakeNo), value); }
        }

        public StockLocations StockLocation
        {
            get { return GetPropertyValue<StockLocations>(nameof(StockLocation)); }
            set { SetPropertyValue(nameof(StockLocation), value); }
        }

        public DateTime StockTakeDate
        {
            get { return GetPropertyValue<DateTime>(nameof(StockTakeDate)); }
            set { SetPropertyValue(nameof(StockTakeDate), value); }
        }

        /// <summary>
        /// Set to true by ReferenceStockTake.DoCopy after it copies the lines into an adjustment.
        /// </summary>
        public bool IsTransferred
        {
            get { return GetPropertyValue<bool>(nameof(IsTransferred)); }
            set { SetPropertyValue(nameof(IsTransferred), value); }
        }

        /// <summary>
        /// Paired with StockTakeDetails.StockTake by the shared association name. Adding a line
        /// here sets that line's StockTake.
        /// </summary>
        [Association("StockTakeDetails")]
        public XPCollection<StockTakeDetails> Details
        {
            get { return GetCollection<StockTakeDetails>(nameof(Details)); }
        }
    }
}
