// Stand-in for the XPO object-relational mapper and XAF's XPO object space: not the library. One
// in-memory store is shared by every session of the process; each session loads its own copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevExpress.Data.Filtering;

namespace DevExpress.Xpo
{
    /// <summary>
    /// This key attribute has no AutoGenerate setting, unlike XPO's KeyAttribute, so a key is never
    /// generated here. An object is stored under whatever its key property holds at commit.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class KeyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class AssociationAttribute : Attribute
    {
        public AssociationAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class Session
    {
        // key -> the class and the saved values; a reference is saved as the key of its object
        private static readonly Dictionary<object, KeyValuePair<Type, Dictionary<string, object>>> _Store = new Dictionary<object, KeyValuePair<Type, Dictionary<string, object>>>();
        private readonly List<XPBaseObject> _Objects = new List<XPBaseObject>();
        private readonly List<XPBaseObject> _Modified = new List<XPBaseObject>();
        private bool _Loading;

        internal event Action<string, object> Changed;

        internal bool IsLoading
        {
            get { return _Loading; }
        }

        internal IList ModifiedObjects
        {
            get { return _Modified.ToList(); }
        }

        public IQueryable<T> Query<T>()
        {
            return GetObjects(typeof(T), false).Cast<T>().AsQueryable();
        }

        public T GetObjectByKey<T>(object key)
        {
            return (T)(object)GetObjectByKey(key);
        }

        internal XPBaseObject GetObjectByKey(object key)
        {
            XPBaseObject obj = _Objects.FirstOrDefault(o => Equals(KeyOf(o), key));
            KeyValuePair<Type, Dictionary<string, object>> record;
            if (obj != null || key == null || !_Store.TryGetValue(key, out record))
            {
                return obj;
            }
            _Loading = true;
            obj = (XPBaseObject)Activator.CreateInstance(record.Key, this);
            _Loading = false;
            foreach (KeyValuePair<string, object> value in record.Value)
            {
                obj.Values[value.Key] = value.Value is StoredReference ? GetObjectByKey(((StoredReference)value.Value).Key) : value.Value;
            }
            return obj;
        }

        internal List<XPBaseObject> GetObjects(Type type, bool withNew)
        {
            IEnumerable<XPBaseObject> objects = _Store.Where(r => type.IsAssignableFrom(r.Value.Key)).Select(r => GetObjectByKey(r.Key)).ToList();
            if (withNew)
            {
                objects = objects.Concat(_Modified.Where(o => type.IsInstanceOfType(o) && !_Store.ContainsKey(KeyOf(o))));
            }
            return objects.Where(o => !o.IsDeleted).ToList();
        }

        internal static object KeyOf(object obj)
        {
            PropertyInfo key = obj.GetType().GetProperties().FirstOrDefault(p => p.IsDefined(typeof(KeyAttribute), true));
            return key == null ? null : key.GetValue(obj);
        }

        internal void Register(XPBaseObject obj)
        {
            _Objects.Add(obj);
            if (!_Loading)
            {
                _Modified.Add(obj);
            }
        }

        internal void OnChanged(XPBaseObject obj, string propertyName, object newValue)
        {
            if (!_Modified.Contains(obj))
            {
                _Modified.Add(obj);
            }
            Changed?.Invoke(propertyName, newValue);
        }

        internal void CommitChanges()
        {
            foreach (XPBaseObject obj in _Modified)
            {
                if (obj.IsDeleted)
                {
                    _Store.Remove(KeyOf(obj));
                    _Objects.Remove(obj);
                }
                else
                {
                    _Store[KeyOf(obj)] = new KeyValuePair<Type, Dictionary<string, object>>(obj.GetType(),
                        obj.Values.ToDictionary(v => v.Key, v => v.Value is XPBaseObject ? new StoredReference(KeyOf(v.Value)) : v.Value));
                }
            }
            _Modified.Clear();
        }

        private class StoredReference
        {
            public StoredReference(object key)
            {
                Key = key;
            }

            public object Key { get; }
        }
    }

    public abstract class XPBaseObject
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        protected XPBaseObject(Session session)
        {
            Session = session;
            session.Register(this);
            if (!session.IsLoading)
            {
                AfterConstruction();
            }
        }

        public Session Session { get; }

        public bool IsDeleted { get; private set; }

        public virtual void AfterConstruction()
        {
        }

        public void Delete()
        {
            IsDeleted = true;
            Session.OnChanged(this, nameof(IsDeleted), true);
        }

        protected T GetPropertyValue<T>(string propertyName)
        {
            object value;
            return Values.TryGetValue(propertyName, out value) && value != null ? (T)value : default(T);
        }

        protected bool SetPropertyValue<T>(string propertyName, T newValue)
        {
            if (Equals(GetPropertyValue<T>(propertyName), newValue))
            {
                return false;
            }
            Values[propertyName] = newValue;
            Session.OnChanged(this, propertyName, newValue);
            return true;
        }

        protected XPCollection<T> GetCollection<T>(string propertyName)
        {
            string association = GetType().GetProperty(propertyName).GetCustomAttribute<AssociationAttribute>().Name;
            return new XPCollection<T>(this, typeof(T).GetProperties().First(p => p.GetCustomAttribute<AssociationAttribute>()?.Name == association));
        }
    }

    public class XPCollection<T> : IEnumerable<T>
    {
        private readonly XPBaseObject _Owner;
        private readonly PropertyInfo _Reference;

        internal XPCollection(XPBaseObject owner, PropertyInfo reference)
        {
            _Owner = owner;
            _Reference = reference;
        }

        public void Add(object obj)
        {
            _Reference.SetValue(obj, _Owner);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _Owner.Session.GetObjects(typeof(T), true).Where(o => _Reference.GetValue(o) == _Owner).Cast<T>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

namespace DevExpress.ExpressApp.Xpo
{
    using DevExpress.Xpo;

    public class XPObjectSpace : IObjectSpace
    {
        public XPObjectSpace(Session session)
        {
            Session = session;
            session.Changed += (name, value) => ObjectChanged?.Invoke(this, new ObjectChangedEventArgs(name, value));
        }

        public event EventHandler<ObjectChangedEventArgs> ObjectChanged;

        public Session Session { get; }

        public object Owner { get; set; }

        public IList ModifiedObjects
        {
            get { return Session.ModifiedObjects; }
        }

        public void CommitChanges()
        {
            Session.CommitChanges();
        }

        public IList GetObjects(Type type, CriteriaOperator criteria)
        {
            return GetObjects(type, criteria, false);
        }

        public IList GetObjects(Type type, CriteriaOperator criteria, bool inTransaction)
        {
            return Session.GetObjects(type, inTransaction).Where(o => ReferenceEquals(criteria, null) || criteria.Fit(o)).ToList();
        }

        public IList<T> GetObjects<T>(CriteriaOperator criteria)
        {
            return GetObjects<T>(criteria, false);
        }

        public IList<T> GetObjects<T>(CriteriaOperator criteria, bool inTransaction)
        {
            return GetObjects(typeof(T), criteria, inTransaction).Cast<T>().ToList();
        }

        public T GetObjectByKey<T>(object key)
        {
            return Session.GetObjectByKey<T>(key);
        }

        public object GetKeyValue(object obj)
        {
            return Session.KeyOf(obj);
        }

        public object CreateObject(Type type)
        {
            return Activator.CreateInstance(type, Session);
        }

        public T CreateObject<T>()
        {
            return (T)CreateObject(typeof(T));
        }
    }
}
