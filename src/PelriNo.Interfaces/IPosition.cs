/*
 * A read-write integer position. StockTakeDetails implements it, and ReferenceStockTake orders
 * lines by it.
 */
namespace PelriNo.Interfaces
{
    public interface IPosition
    {
        int Pos { get; set; }
    }
}
