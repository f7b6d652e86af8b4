/*
 * A non-persistent merge request. Every writable reference to FromItem held by an object in the
 * object space is repointed to ToItem. FromItem is then deleted and the object space is committed.
 */
using System;
using System.Reflection;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Xpo;
using PelriNo.BO.Stock;

namespace PelriNo.Stock.BO
{
    [DomainComponent]
    public class MergeItem
    {
        /// <summary>
        /// Supplies the objects that are scanned, and receives the commit.
        /// </summary>
        private readonly IObjectSpace _ObjectSpace;
        /// <summary>
        /// Decides which property types take part: any property whose type can hold an instance of
        /// this type.
        /// </summary>
        private readonly Type _ItemType;

        public MergeItem(IObjectSpace objectSpace, Type itemType, object fromItem)
        {
            _ObjectSpace = objectSpace;
            _ItemType = itemType;
            FromItem = fromItem;
        }

        public object FromItem { get; set; }

        public object ToItem { get; set; }

        public void Merge()
        {
            // A null From item only means "no location" for stock locations.
            bool fillEmpty = FromItem == null && _ItemType == typeof(StockLocations);
            if (FromItem != null || fillEmpty)
            {
                // A null criteria argument fetches every XPBaseObject in the object space.
                foreach (XPBaseObject obj in _ObjectSpace.GetObjects<XPBaseObject>(null))
                {
                    // The source and target themselves are left untouched, so references held by
                    // those two objects are not rewritten.
                    if (ReferenceEquals(obj, FromItem) || ReferenceEquals(obj, ToItem))
                    {
                        continue;
                    }
                    foreach (PropertyInfo property in obj.GetType().GetProperties())
                    {
                        if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0
                            && property.PropertyType.IsAssignableFrom(_ItemType) && ReferenceEquals(property.GetValue(obj), FromItem))
                        {
                            // If ToItem is null, this clears the reference instead of moving it.
                            property.SetValue(obj, ToItem);
                        }
                    }
                }
            }
            // The delete happens only when there is a real source. The fill-empty case deletes
            // nothing.
            if (FromItem != null)
            {
                ((XPBaseObject)FromItem).Delete();
            }
            // Commits whether or not any reference changed.
            _ObjectSpace.CommitChanges();
        }
    }
}
