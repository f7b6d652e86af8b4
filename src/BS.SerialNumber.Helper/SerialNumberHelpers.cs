/*
 * Builds a StockInOutSerialNo from any object that implements ISerialNumber, and turns its
 * comma-separated serial string into one serial per line.
 */
using System;
using System.Linq;
using BS.BO.SerialNumber;
using DevExpress.Xpo;

namespace BS.SerialNumber.Helper
{
    public static class SerialNumberHelpers
    {
        public static StockInOutSerialNo InitStockInOutSerialNo(object obj, Session session)
        {
            StockInOutSerialNo result = new StockInOutSerialNo();
            ISerialNumber source = obj as ISerialNumber;
            // An object that is not an ISerialNumber gets an empty result, with all three
            // properties left null.
            if (source != null)
            {
                // Example: " A1, ,B2 " splits into " A1", " " and "B2 ". Trimming and dropping
                // empty pieces leaves A1 and B2. A null SerialNumber gives no entries.
                string[] serials = (source.SerialNumber ?? string.Empty).Split(',').Select(o => o.Trim()).Where(o => o.Length > 0).ToArray();
                // A1 and B2 become "A1" and "B2" joined by Environment.NewLine, one per line.
                result.SerialNumbers = string.Join(Environment.NewLine, serials);
                result.SerialNumberRef1 = source.SerialNumberRef1;
                result.SerialNumberRef2 = source.SerialNumberRef2;
            }
            return result;
        }
    }
}
