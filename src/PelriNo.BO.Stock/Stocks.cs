/*
 * The persistent stock item that most other records point to. It holds a code, description, unit
 * code, three flags, an item type code, classification references and a default location. It owns
 * StockBundle lines through the StockBundles association. StockTakeDetails copies its Description
 * when a line's Stock changes. CriteriaHelper filters items by StockCode and by the codes behind
 * Category, Group, Class and DefaultLocation.
 */
using DevExpress.Xpo;
using PelriNo.Common;

namespace PelriNo.BO.Stock
{
    public class Stocks : BaseObject, IMergable
    {
        public Stocks(Session session) : base(session)
        {
        }

        /// <summary>
        /// Range filters compare codes as text, so a range from A01 to A10 takes A05 but not A2 or
        /// A100.
        /// </summary>
        public string StockCode
        {
            get { return GetPropertyValue<string>(nameof(StockCode)); }
            set { SetPropertyValue(nameof(StockCode), value); }
        }

        public string Description
        {
            get { return GetPropertyValue<string>(nameof(Description)); }
            set { SetPropertyValue(nameof(Description), value); }
        }

        /// <summary>
        /// A plain code string, separate from the UOMs records that reference this item.
        /// </summary>
        public string UOMCode
        {
            get { return GetPropertyValue<string>(nameof(UOMCode)); }
            set { SetPropertyValue(nameof(UOMCode), value); }
        }

        public bool StockControl
        {
            get { return GetPropertyValue<bool>(nameof(StockControl)); }
            set { SetPropertyValue(nameof(StockControl), value); }
        }

        public bool IsActive
        {
            get { return GetPropertyValue<bool>(nameof(IsActive)); }
            set { SetPropertyValue(nameof(IsActive), value); }
        }

        public bool IsBundled
        {
            get { return GetPropertyValue<bool>(nameof(IsBundled)); }
            set { SetPropertyValue(nameof(IsBundled), value); }
        }

        public string ItemTypeCode
        {
            get { return GetPropertyValue<string>(nameof(ItemTypeCode)); }
            set { SetPropertyValue(nameof(ItemTypeCode), value); }
        }

        /// <summary>
        /// Filtered through Category.CategoryCode. A null Category simply fails a category range or
        /// selection.
        /// </summary>
        public StockCategories Category
        {
            get { return GetPropertyValue<StockCategories>(nameof(Category)); }
            set { SetPropertyValue(nameof(Category), value); }
        }

        public StockGroups Group
        {
            get { return GetPropertyValue<StockGroups>(nameof(Group)); }
            set { SetPropertyValue(nameof(Group), value); }
        }

        public StockClasses Class
        {
            get { return GetPropertyValue<StockClasses>(nameof(Class)); }
            set { SetPropertyValue(nameof(Class), value); }
        }

        /// <summary>
        /// Location filters in LoadStock match this default location, not locations found in
        /// transactions.
        /// </summary>
        public StockLocations DefaultLocation
        {
            get { return GetPropertyValue<StockLocations>(nameof(DefaultLocation)); }
            set { SetPropertyValue(nameof(DefaultLocation), value); }
        }

        /// <summary>
        /// The collection is named like the child class, but the association name is StockBundles.
        /// That name must stay equal to the one on StockBundle.Stock.
        /// </summary>
        [Association("StockBundles")]
        public XPCollection<StockBundle> StockBundle
        {
            get { return GetCollection<StockBundle>(nameof(StockBundle)); }
        }
    }
}
