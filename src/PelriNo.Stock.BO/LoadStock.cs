/*
 * Non-persistent settings for loading stock items. They cover numbering options and, for item,
 * category, group, class and location, a From/To code range plus a selection list.
 * CriteriaHelper.ConvertToCriteria turns the filter part into criteria, using a selection list
 * instead of its range whenever the list has entries.
 */
using System.Collections.Generic;
using DevExpress.ExpressApp.DC;
using PelriNo.BO.Stock;

namespace PelriNo.Stock.BO
{
    [DomainComponent]
    public class LoadStock
    {
        /// <summary>
        /// Starts at 1 unless it is set.
        /// </summary>
        public int StartFrom { get; set; } = 1;
        public bool IncludeAutonumbering { get; set; }
        public bool SpaceBeforeInsertStock { get; set; }
        /// <summary>
        /// From and To bounds are inclusive. Leaving one empty leaves that end open, and leaving
        /// both empty drops the item-code condition.
        /// </summary>
        public string StockFrom { get; set; }
        public string StockTo { get; set; }
        public string StockCategoryFrom { get; set; }
        public string StockCategoryTo { get; set; }
        public string StockGroupFrom { get; set; }
        public string StockGroupTo { get; set; }
        public string StockClassFrom { get; set; }
        public string StockClassTo { get; set; }
        public string StockLocationFrom { get; set; }
        public string StockLocationTo { get; set; }
        /// <summary>
        /// These lists are get-only and start empty, so callers add to them rather than replace
        /// them. Picking any item makes ConvertToCriteria ignore StockFrom and StockTo.
        /// </summary>
        public List<Stocks> StockSelection { get; } = new List<Stocks>();
        public List<StockCategories> StockCategorySelection { get; } = new List<StockCategories>();
        public List<StockGroups> StockGroupSelection { get; } = new List<StockGroups>();
        public List<StockClasses> StockClassSelection { get; } = new List<StockClasses>();
        public List<StockLocations> StockLocationSelection { get; } = new List<StockLocations>();
    }
}
