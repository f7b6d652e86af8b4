/*
 * Finds a persistent object that holds a reference to a given object. It returns the reference's
 * association name, or the holder's class name when there is none, or an empty string when no
 * reference qualifies.
 */
using System.Linq;
using System.Reflection;
using DevExpress.Xpo;

namespace PelriNo.Helpers
{
    public static class ValidationHelper
    {
        /// <summary>
        /// excludedNames lets a caller ignore references it expects. A null obj returns an empty
        /// string at once.
        /// </summary>
        public static string ObjectInUseBy(Session session, object obj, params string[] excludedNames)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            // Materialized before reflection runs, and walked object by object. The first
            // qualifying reference found wins.
            foreach (XPBaseObject item in session.Query<XPBaseObject>().ToList())
            {
                foreach (PropertyInfo property in item.GetType().GetProperties())
                {
                    // Skips write-only properties, indexers, and properties whose declared type
                    // cannot hold obj. An XPCollection property never matches a single object
                    // here.
                    if (!property.CanRead || property.GetIndexParameters().Length > 0 || !property.PropertyType.IsInstanceOfType(obj))
                    {
                        continue;
                    }
                    // Compares by identity, not by equality.
                    if (ReferenceEquals(property.GetValue(item), obj))
                    {
                        AssociationAttribute association = property.GetCustomAttribute<AssociationAttribute>(true);
                        // For an item referenced by StockBundle.Stock this gives "StockBundles".
                        // Through StockBundle.SubItem, which has no association, it gives
                        // "StockBundle".
                        string name = association != null ? association.Name : item.GetType().Name;
                        // An excluded name skips only this property; the search goes on to other
                        // properties and objects.
                        if (!excludedNames.Contains(name))
                        {
                            return name;
                        }
                    }
                }
            }
            return string.Empty;
        }
    }
}
