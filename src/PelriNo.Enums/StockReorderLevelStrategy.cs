/*
 * A two-value enum. None comes first, so it is the zero default.
 */
namespace PelriNo.Enums
{
    public enum StockReorderLevelStrategy
    {
        None,
        ByLocation
    }
}
