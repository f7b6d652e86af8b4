/*
 * Builds DevExpress filter criteria for text code fields and turns LoadStock's settings into one
 * criterion. For each of five fields, a non-empty selection list takes precedence over the From/To
 * range. The five parts are then combined in one GroupOperator.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using PelriNo.Stock.BO;

namespace PelriNo.Report.Helpers
{
    public static class CriteriaHelper
    {
        public static CriteriaOperator GetCriteria(string field, string from, string to)
        {
            bool hasFrom = !string.IsNullOrEmpty(from);
            bool hasTo = !string.IsNullOrEmpty(to);
            // Both bounds are inclusive: from A01 and to A10 gives "StockCode >= ? And StockCode
            // <= ?" with those two values as parameters.
            if (hasFrom && hasTo)
            {
                return CriteriaOperator.Parse(field + " >= ? And " + field + " <= ?", from, to);
            }
            // With only one bound set, the other end is left open.
            if (hasFrom)
            {
                return CriteriaOperator.Parse(field + " >= ?", from);
            }
            if (hasTo)
            {
                return CriteriaOperator.Parse(field + " <= ?", to);
            }
            // Returns null when neither bound is set, meaning no condition for this field.
            return null;
        }

        public static CriteriaOperator GetCriteriaBySelection(string field, IEnumerable<string> values)
        {
            // Each value becomes its own parameter. A01 and B02 produce "StockCode In (?, ?)".
            object[] parameters = values.Cast<object>().ToArray();
            return CriteriaOperator.Parse(field + " In (" + string.Join(", ", parameters.Select(o => "?")) + ")", parameters);
        }

        /// <summary>
        /// Calls Select on every selection list, so LoadStock must supply non-null lists; its
        /// get-only initialized lists do.
        /// </summary>
        public static CriteriaOperator ConvertToCriteria(LoadStock loadStock)
        {
            return new GroupOperator(
                GetFieldCriteria("StockCode", loadStock.StockSelection.Select(o => o.StockCode), loadStock.StockFrom, loadStock.StockTo),
                GetFieldCriteria("Category.CategoryCode", loadStock.StockCategorySelection.Select(o => o.CategoryCode), loadStock.StockCategoryFrom, loadStock.StockCategoryTo),
                GetFieldCriteria("Group.GroupCode", loadStock.StockGroupSelection.Select(o => o.GroupCode), loadStock.StockGroupFrom, loadStock.StockGroupTo),
                GetFieldCriteria("Class.ClassCode", loadStock.StockClassSelection.Select(o => o.ClassCode), loadStock.StockClassFrom, loadStock.StockClassTo),
                GetFieldCriteria("DefaultLocation.LocationCode", loadStock.StockLocationSelection.Select(o => o.LocationCode), loadStock.StockLocationFrom, loadStock.StockLocationTo));
        }

        /// <summary>
        /// The selection is read once into a list. An empty list falls back to the range.
        /// </summary>
        private static CriteriaOperator GetFieldCriteria(string field, IEnumerable<string> selection, string from, string to)
        {
            List<string> codes = selection.ToList();
            return codes.Count > 0 ? GetCriteriaBySelection(field, codes) : GetCriteria(field, from, to);
        }
    }
}
