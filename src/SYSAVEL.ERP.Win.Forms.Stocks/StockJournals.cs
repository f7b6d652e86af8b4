/*
 * A read-only form that lists one stock item's transactions. The constructor opens a single
 * Session and uses it for two queries: first it looks up the item by id to build the window title,
 * then it fills a grid with the date, location code and quantity of each transaction tied to that
 * item, earliest date first.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using PelriNo.BO.Stock;
using PelriNo.Stock.Win.ERP;

namespace SYSAVEL.ERP.Win.Forms.Stocks
{
    public class StockJournals : Form
    {
        private readonly DataGridView _Grid;

        public StockJournals(Guid stockId)
        {
            Session session = new Session();
            // Stocks is written in full here because the enclosing namespace is also named Stocks.
            PelriNo.BO.Stock.Stocks stock = session.Query<PelriNo.BO.Stock.Stocks>().FirstOrDefault(o => o.Id == stockId);
            // An unknown id does not fail; the title is then just the resource text with nothing
            // after it.
            Text = Resource.InquiryStockJournal + (stock != null ? stock.StockCode : string.Empty);
            _Grid = new DataGridView();
            _Grid.Dock = DockStyle.Fill;
            _Grid.ReadOnly = true;
            _Grid.AllowUserToAddRows = false;
            _Grid.Columns.Add("Date", "Date");
            _Grid.Columns.Add("Location", "Location");
            _Grid.Columns.Add("Qty", "Qty");
            foreach (StockTransactions item in session.Query<StockTransactions>().Where(o => o.Stock != null && o.Stock.Id == stockId).OrderBy(o => o.TransactionDate).ToList())
            {
                _Grid.Rows.Add(item.TransactionDate, item.Location != null ? item.Location.LocationCode : string.Empty, item.Qty);
            }
            Controls.Add(_Grid);
        }
    }
}
