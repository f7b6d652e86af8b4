/*
 * A persistent stock location identified by LocationCode. Like Stocks, it implements the empty
 * IMergable interface, and MergeItem treats this type specially.
 */
using DevExpress.Xpo;
using PelriNo.Common;

namespace PelriNo.BO.Stock
{
    public class StockLocations : BaseObject, IMergable
    {
        public StockLocations(Session session) : base(session)
        {
        }

        /// <summary>
        /// Used by LoadStock's location filter through the path DefaultLocation.LocationCode.
        /// </summary>
        public string LocationCode
        {
            get { return GetPropertyValue<string>(nameof(LocationCode)); }
            set { SetPropertyValue(nameof(LocationCode), value); }
        }

        public string Description
        {
            get { return GetPropertyValue<string>(nameof(Description)); }
            set { SetPropertyValue(nameof(Description), value); }
        }
    }
}
