/*
 * Persistent assembly and disassembly records that share one abstract base implementing
 * ISerialNumber. The two concrete classes differ only in which marker interface they carry:
 * stock-in or stock-out. The serial data lives in SerialNumber. SerialNoCol exposes it to the
 * ButtonEdit editor, and the detail-view controller enables that editor only while Stock is set.
 */
using BS.BO.SerialNumber;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;

namespace PelriNo.BO.Stock
{
    public abstract class StockAssemblyDisassembly : BaseObject, ISerialNumber
    {
        protected StockAssemblyDisassembly(Session session) : base(session)
        {
        }

        /// <summary>
        /// The setter goes beyond the get-only Stock that ISerialNumber requires.
        /// </summary>
        public Stocks Stock
        {
            get { return GetPropertyValue<Stocks>(nameof(Stock)); }
            set { SetPropertyValue(nameof(Stock), value); }
        }

        /// <summary>
        /// Serials are kept as one comma-separated string, the form written by
        /// SerialNumberWinHelpers.SetStockInOutSerialNo.
        /// </summary>
        public string SerialNumber
        {
            get { return GetPropertyValue<string>(nameof(SerialNumber)); }
            set { SetPropertyValue(nameof(SerialNumber), value); }
        }

        public string SerialNumberRef1
        {
            get { return GetPropertyValue<string>(nameof(SerialNumberRef1)); }
            set { SetPropertyValue(nameof(SerialNumberRef1), value); }
        }

        public string SerialNumberRef2
        {
            get { return GetPropertyValue<string>(nameof(SerialNumberRef2)); }
            set { SetPropertyValue(nameof(SerialNumberRef2), value); }
        }

        /// <summary>
        /// A read-only mirror of SerialNumber, shown through SerialNoPropertyEditor. It has no
        /// setter, so changes to serials have to be written to SerialNumber.
        /// </summary>
        [EditorAlias("SerialNoPropertyEditor")]
        public string SerialNoCol
        {
            get { return SerialNumber; }
        }
    }

    public class StockAssembly : StockAssemblyDisassembly, ISerialNumberStockIn
    {
        public StockAssembly(Session session) : base(session)
        {
        }
    }

    public class StockDisassembly : StockAssemblyDisassembly, ISerialNumberStockOut
    {
        public StockDisassembly(Session session) : base(session)
        {
        }
    }
}
