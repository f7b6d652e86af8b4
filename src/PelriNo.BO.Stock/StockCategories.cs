/*
 * Three persistent lookup classes, each holding only a code. Stocks references one of each as
 * Category, Group and Class. CriteriaHelper filters items through the paths Category.CategoryCode,
 * Group.GroupCode and Class.ClassCode.
 */
using DevExpress.Xpo;

namespace PelriNo.BO.Stock
{
    public class StockCategories : BaseObject
    {
        public StockCategories(Session session) : base(session)
        {
        }

        /// <summary>
        /// Matched as text by LoadStock's category range or by its category selection list.
        /// </summary>
        public string CategoryCode
        {
            get { return GetPropertyValue<string>(nameof(CategoryCode)); }
            set { SetPropertyValue(nameof(CategoryCode), value); }
        }
    }

    public class StockGroups : BaseObject
    {
        public StockGroups(Session session) : base(session)
        {
        }

        /// <summary>
        /// Matched as text by LoadStock's group range or by its group selection list.
        /// </summary>
        public string GroupCode
        {
            get { return GetPropertyValue<string>(nameof(GroupCode)); }
            set { SetPropertyValue(nameof(GroupCode), value); }
        }
    }

    public class StockClasses : BaseObject
    {
        public StockClasses(Session session) : base(session)
        {
        }

        /// <summary>
        /// Matched as text by LoadStock's class range or by its class selection list.
        /// </summary>
        public string ClassCode
        {
            get { return GetPropertyValue<string>(nameof(ClassCode)); }
            set { SetPropertyValue(nameof(ClassCode), value); }
        }
    }
}
