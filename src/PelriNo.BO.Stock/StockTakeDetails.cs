/*
 * A persistent count line of a stock take. It implements ISupportLoadStock so that code loading
 * stock items can set Stock and Numbering, and IPosition so lines carry a Pos. Setting Stock
 * refreshes Description. ReferenceStockTake copies the lines whose Variance is nonzero, in Pos
 * order.
 */
using DevExpress.Xpo;
using PelriNo.Interfaces;
using PelriNo.Stock.BO;

namespace PelriNo.BO.Stock
{
    public class StockTakeDetails : BaseObject, ISupportLoadStock, IPosition
    {
        public StockTakeDetails(Session session) : base(session)
        {
        }

        /// <summary>
        /// Uses the same association name as StockTake.Details, so assigning the header adds the
        /// line to its Details.
        /// </summary>
        [Association("StockTakeDetails")]
        public StockTake StockTake
        {
            get { return GetPropertyValue<StockTake>(nameof(StockTake)); }
            set { SetPropertyValue(nameof(StockTake), value); }
        }

        /// <summary>
        /// Implements IPosition. ReferenceStockTake.DoCopy sorts lines by this value before copying
        /// them.
        /// </summary>
        public int Pos
        {
            get { return GetPropertyValue<int>(nameof(Pos)); }
            set { SetPropertyValue(nameof(Pos), value); }
        }

        /// <summary>
        /// Part of ISupportLoadStock, which requires Numbering to be settable.
        /// </summary>
        public string Numbering
        {
            get { return GetPropertyValue<string>(nameof(Numbering)); }
            set { SetPropertyValue(nameof(Numbering), value); }
        }

        public Stocks Stock
        {
            get { return GetPropertyValue<Stocks>(nameof(Stock)); }
            // Description is replaced only when SetPropertyValue reports that Stock changed.
            // Reassigning the same item keeps a hand-edited Description. Switching from item A to
            // item B copies B's Description, and setting null clears it.
            set
            {
                if (SetPropertyValue(nameof(Stock), value))
                {
                    Description = value != null ? value.Description : null;
                }
            }
        }

        /// <summary>
        /// Writable here, although ISupportLoadStock only needs it to be readable.
        /// </summary>
        public string Description
        {
            get { return GetPropertyValue<string>(nameof(Description)); }
            set { SetPropertyValue(nameof(Description), value); }
        }

        public decimal Qty
        {
            get { return GetPropertyValue<decimal>(nameof(Qty)); }
            set { SetPropertyValue(nameof(Qty), value); }
        }

        public decimal CurrentBalance
        {
            get { return GetPropertyValue<decimal>(nameof(CurrentBalance)); }
            set { SetPropertyValue(nameof(CurrentBalance), value); }
        }

        /// <summary>
        /// Stored as given; nothing in this class derives it from Qty or CurrentBalance. Only lines
        /// where it is nonzero are copied into an adjustment.
        /// </summary>
        public decimal Variance
        {
            get { return GetPropertyValue<decimal>(nameof(Variance)); }
            set { SetPropertyValue(nameof(Variance), value); }
        }

        public decimal PrevBalance
        {
            get { return GetPropertyValue<decimal>(nameof(PrevBalance)); }
            set { SetPropertyValue(nameof(PrevBalance), value); }
        }

        public decimal PrevVariance
        {
            get { return GetPropertyValue<decimal>(nameof(PrevVariance)); }
            set { SetPropertyValue(nameof(PrevVariance), value); }
        }
    }
}
