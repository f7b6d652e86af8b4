/*
 * A non-persistent helper that copies a stock take's nonzero count variances into a given
 * adjustment as detail lines.
 */
using System.Linq;
using DevExpress.ExpressApp.DC;
using PelriNo.BO.Stock;

namespace PelriNo.Stock.BO
{
    [DomainComponent]
    public class ReferenceStockTake
    {
        private readonly StockTakeAdjustment _Adjustment;

        public ReferenceStockTake(StockTakeAdjustment adjustment)
        {
            _Adjustment = adjustment;
        }

        public StockTake StockTake { get; set; }

        public void DoCopy()
        {
            // Without a chosen StockTake nothing changes, and IsTransferred stays as it was.
            if (StockTake == null)
            {
                return;
            }
            // Lines are taken in Pos order and zero variances are skipped. With Pos 1 at variance
            // 0, Pos 2 at -3 and Pos 3 at 5, two details are added: -3, then 5.
            foreach (StockTakeDetails line in StockTake.Details.OrderBy(o => o.Pos).Where(o => o.Variance != 0).ToList())
            {
                // Created in the adjustment's own session, so the new lines are saved together
                // with the adjustment.
                StockTakeAdjustmentDetails detail = new StockTakeAdjustmentDetails(_Adjustment.Session);
                detail.Stock = line.Stock;
                detail.Location = StockTake.StockLocation;
                detail.Qty = line.Variance;
                // Adding the detail also sets its StockTakeAdjustment through the association.
                _Adjustment.Details.Add(detail);
            }
            // Overwrites any earlier reference number. Nothing here commits, so both objects stay
            // unsaved until their session is saved.
            _Adjustment.ReferenceNo = StockTake.StockTakeNo;
            StockTake.IsTransferred = true;
        }
    }
}
