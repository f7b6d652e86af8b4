/*
 * The members a record needs so stock items can be loaded into it: Stock and Numbering that can be
 * set, and a readable Description.
 */
using PelriNo.BO.Stock;

namespace PelriNo.Stock.BO
{
    public interface ISupportLoadStock
    {
        Stocks Stock { get; set; }
        string Description { get; }
        string Numbering { get; set; }
    }
}
