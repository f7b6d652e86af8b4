/*
 * Data holders for an item profit margin report. The master's Details list starts empty and can be
 * filled but never replaced. Each detail row carries a sale's stock, classification, agent,
 * document and customer fields, along with its quantities and amounts. ProfitLoss and Margin are
 * not stored: each read works them out again from NetAmount and NetCost.
 */
using System.Collections.Generic;

namespace SYSAVEL.ERP.Reports.Stocks.BO
{
    public class ItemProfitMarginMaster
    {
        public List<ItemProfitMarginDetail> Details { get; } = new List<ItemProfitMarginDetail>();
    }

    public class ItemProfitMarginDetail
    {
        public string StockCode { get; set; }
        public string StockName { get; set; }
        public string UOM { get; set; }
        public string CategoryCode { get; set; }
        public string CategoryName { get; set; }
        public string GroupCode { get; set; }
        public string GroupName { get; set; }
        public string ClassCode { get; set; }
        public string ClassName { get; set; }
        public string AgentCode { get; set; }
        public string AgentName { get; set; }
        public string DocType { get; set; }
        public string DocumentCode { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public decimal CurrentBalance { get; set; }
        public decimal SaleQty { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal NetAmount { get; set; }
        public decimal UnitCost { get; set; }
        public decimal NetCost { get; set; }

        public decimal ProfitLoss
        {
            get { return NetAmount - NetCost; }
        }

        public decimal Margin
        {
            // Margin is the profit as a percentage of the sale amount, and it gives 0 when
            // NetAmount is 0 so it never divides by zero: NetAmount 200 and NetCost 150 give
            // ProfitLoss 50 and Margin 25.
            get { return NetAmount == 0 ? 0 : ProfitLoss / NetAmount * 100; }
        }
    }
}
