/*
 * An empty interface; Stocks and StockLocations implement it.
 */
namespace PelriNo.Common
{
    public interface IMergable
    {
    }
}
