/*
 * Describes a record that carries serial numbers: a read-only stock item, a serial-number string
 * and two reference strings. The StockIn and StockOut interfaces add no members and only mark
 * which kind a record is.
 */
using PelriNo.BO.Stock;

namespace BS.BO.SerialNumber
{
    public interface ISerialNumber
    {
        Stocks Stock { get; }
        string SerialNumber { get; set; }
        string SerialNumberRef1 { get; set; }
        string SerialNumberRef2 { get; set; }
    }

    public interface ISerialNumberStockIn : ISerialNumber
    {
    }

    public interface ISerialNumberStockOut : ISerialNumber
    {
    }
}
