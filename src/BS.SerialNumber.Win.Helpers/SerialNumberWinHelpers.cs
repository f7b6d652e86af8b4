/*
 * Writes an edited StockInOutSerialNo back onto an ISerialNumber object, reversing
 * SerialNumberHelpers.InitStockInOutSerialNo.
 */
using System.Linq;
using BS.BO.SerialNumber;

namespace BS.SerialNumber.Win.Helpers
{
    public static class SerialNumberWinHelpers
    {
        public static void SetStockInOutSerialNo(object obj, StockInOutSerialNo serialNo)
        {
            ISerialNumber target = obj as ISerialNumber;
            // Nothing is written unless both the target and the edited values are present.
            if (target == null || serialNo == null)
            {
                return;
            }
            // CR, LF and commas all separate serials, so typed lines and pasted lists both work.
            // "A1\r\nB2,C3" gives A1, B2 and C3 once the empty piece between CR and LF is dropped.
            string[] serials = (serialNo.SerialNumbers ?? string.Empty).Split('\r', '\n', ',').Select(o => o.Trim()).Where(o => o.Length > 0).ToArray();
            // Stored as "A1, B2, C3", the comma form that SerialNumberHelpers splits again.
            target.SerialNumber = string.Join(", ", serials);
            target.SerialNumberRef1 = serialNo.SerialNumberRef1;
            target.SerialNumberRef2 = serialNo.SerialNumberRef2;
        }
    }
}
