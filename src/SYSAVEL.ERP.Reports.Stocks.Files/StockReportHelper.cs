/*
 * Builds a quantity format string from the QtyDecimalPointInStock setting, read on a new Session:
 * a setting of 3 gives {0:N3}.
 */
using DevExpress.Xpo;
using PelriNo.BO.Maint;

namespace SYSAVEL.ERP.Reports.Stocks.Files
{
    public static class StockReportHelper
    {
        public static string GetStockQtyFormat()
        {
            int decimals = SystemData.GetSystemData<int>(new Session(), "QtyDecimalPointInStock", 0);
            return "{0:N" + decimals + "}";
        }
    }
}
