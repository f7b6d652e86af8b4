/*
 * A non-persistent domain component that holds serial numbers and two references while they are
 * edited. The helpers turn SerialNumbers between a one-per-line form and a comma-separated form.
 */
using DevExpress.ExpressApp.DC;

namespace BS.BO.SerialNumber
{
    [DomainComponent]
    public class StockInOutSerialNo
    {
        public string SerialNumbers { get; set; }
        public string SerialNumberRef1 { get; set; }
        public string SerialNumberRef2 { get; set; }
    }
}
