/*
 * A persistent adjustment header and its lines, linked by the StockTakeAdjustmentDetails
 * association. ReferenceStockTake fills the lines from a stock take's nonzero variances and copies
 * the stock take number into ReferenceNo.
 */
using DevExpress.Persistent.Base;
using DevExpress.Xpo;

namespace PelriNo.BO.Stock
{
    public class StockTakeAdjustment : BaseObject
    {
        public StockTakeAdjustment(Session session) : base(session)
        {
        }

        /// <summary>
        /// Shown through the editor registered under this alias. ReferenceStockTake.DoCopy
        /// overwrites it with the source StockTakeNo.
        /// </summary>
        [EditorAlias("StockTakeAdjustmentReferenceNoPropertyEditor")]
        public string ReferenceNo
        {
            get { return GetPropertyValue<string>(nameof(ReferenceNo)); }
            set { SetPropertyValue(nameof(ReferenceNo), value); }
        }

        /// <summary>
        /// Must use the same association name as StockTakeAdjustmentDetails.StockTakeAdjustment.
        /// Adding a detail here sets that detail's parent.
        /// </summary>
        [Association("StockTakeAdjustmentDetails")]
        public XPCollection<StockTakeAdjustmentDetails> Details
        {
            get { return GetCollection<StockTakeAdjustmentDetails>(nameof(Details)); }
        }
    }

    public class StockTakeAdjustmentDetails : BaseObject
    {
        public StockTakeAdjustmentDetails(Session session) : base(session)
        {
        }

        [Association("StockTakeAdjustmentDetails")]
        public StockTakeAdjustment StockTakeAdjustment
        {
            get { return GetPropertyValue<StockTakeAdjustment>(nameof(StockTakeAdjustment)); }
            set { SetPropertyValue(nameof(StockTakeAdjustment), value); }
        }

        /// <summary>
        /// Set from the copied stock-take line's Stock.
        /// </summary>
        public Stocks Stock
        {
            get { return GetPropertyValue<Stocks>(nameof(Stock)); }
            set { SetPropertyValue(nameof(Stock), value); }
        }

        /// <summary>
        /// Filled from the stock take header's StockLocation, not from the line.
        /// </summary>
        public StockLocations Location
        {
            get { return GetPropertyValue<StockLocations>(nameof(Location)); }
            set { SetPropertyValue(nameof(Location), value); }
        }

        /// <summary>
        /// Receives the stock-take line's Variance, so it can be negative. A line with Variance -3
        /// gives Qty -3.
        /// </summary>
        public decimal Qty
        {
            get { return GetPropertyValue<decimal>(nameof(Qty)); }
            set { SetPropertyValue(nameof(Qty), value); }
        }
    }
}
