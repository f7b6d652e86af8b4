/*
 * A persistent name/value setting record, with a static typed lookup that falls back to a caller's
 * default.
 */
using System;
using System.Globalization;
using System.Linq;
using DevExpress.Xpo;

namespace PelriNo.BO.Maint
{
    public class SystemData : BaseObject
    {
        public SystemData(Session session) : base(session)
        {
        }

        public string Name
        {
            get { return GetPropertyValue<string>(nameof(Name)); }
            set { SetPropertyValue(nameof(Name), value); }
        }

        public string Value
        {
            get { return GetPropertyValue<string>(nameof(Value)); }
            set { SetPropertyValue(nameof(Value), value); }
        }

        public static T GetSystemData<T>(Session session, string name, T defaultValue)
        {
            // If several records share a name, whichever one the query returns first is used.
            SystemData data = session.Query<SystemData>().FirstOrDefault(o => o.Name == name);
            // A missing record, or one whose Value is null or empty, returns defaultValue
            // unchanged.
            if (data == null || string.IsNullOrEmpty(data.Value))
            {
                return defaultValue;
            }
            if (typeof(T).IsEnum)
            {
                // Enums are parsed by member name and the match is case-sensitive. "ByLocation"
                // gives StockReorderLevelStrategy.ByLocation, and an unknown name throws.
                return (T)Enum.Parse(typeof(T), data.Value);
            }
            // Uses the invariant culture, so "1.5" reads as 1.5 whatever the machine's locale is.
            // Text that cannot be converted throws instead of returning the default.
            return (T)Convert.ChangeType(data.Value, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
