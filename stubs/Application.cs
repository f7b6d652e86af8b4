// Stand-in for the host application of the UI framework: not the library. It loads modules, makes
// object spaces, views and controllers, and shows views in plain in-memory windows of no form.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;

namespace DevExpress.ExpressApp.Updating
{
    public class ModuleUpdater
    {
    }
}

namespace DevExpress.ExpressApp
{
    public abstract class ModuleBase : Component
    {
        public List<Type> RequiredModuleTypes { get; } = new List<Type>();

        protected internal virtual IEnumerable<Type> GetRegularTypes()
        {
            return Type.EmptyTypes;
        }

        protected internal virtual IEnumerable<Type> GetDeclaredExportedTypes()
        {
            return Type.EmptyTypes;
        }

        protected internal virtual IEnumerable<Type> GetDeclaredControllerTypes()
        {
            return Type.EmptyTypes;
        }

        public virtual IEnumerable<ModuleUpdater> GetModuleUpdaters(IObjectSpace objectSpace, Version versionFromDB)
        {
            return new ModuleUpdater[0];
        }

        public virtual void Setup(ApplicationModulesManager moduleManager)
        {
        }

        public virtual void Setup(XafApplication application)
        {
        }
    }

    public class ApplicationModulesManager
    {
        public List<ModuleBase> Modules { get; } = new List<ModuleBase>();

        // Required modules come first, and each module type is loaded once.
        public void AddModule(ModuleBase module)
        {
            if (Modules.All(m => m.GetType() != module.GetType()))
            {
                foreach (Type required in module.RequiredModuleTypes)
                {
                    AddModule((ModuleBase)Activator.CreateInstance(required));
                }
                Modules.Add(module);
            }
        }
    }

    public class XafApplication
    {
        public XafApplication()
        {
            ShowViewStrategy = new ShowViewStrategy(this);
        }

        public List<ModuleBase> Modules { get; } = new List<ModuleBase>();

        public List<Type> ControllerTypes { get; } = new List<Type>();

        public List<Type> ExportedTypes { get; } = new List<Type>();

        // Property editor alias -> editor type, from the modules' regular types.
        public Dictionary<string, Type> PropertyEditorTypes { get; } = new Dictionary<string, Type>();

        // "Class.Member" -> property editor alias, as the application's model gives it.
        public Dictionary<string, string> ModelEditorAliases { get; } = new Dictionary<string, string>();

        public ShowViewStrategy ShowViewStrategy { get; }

        public void Setup()
        {
            ApplicationModulesManager manager = new ApplicationModulesManager();
            Modules.ForEach(manager.AddModule);
            Modules.Clear();
            Modules.AddRange(manager.Modules);
            foreach (ModuleBase module in Modules)
            {
                module.Setup(manager);
                module.Setup(this);
                ControllerTypes.AddRange(module.GetDeclaredControllerTypes());
                ExportedTypes.AddRange(module.GetDeclaredExportedTypes());
                foreach (Type type in module.GetRegularTypes())
                {
                    PropertyEditorAttribute attribute = type.GetCustomAttribute<PropertyEditorAttribute>();
                    if (attribute != null)
                    {
                        PropertyEditorTypes[attribute.Alias] = type;
                    }
                }
            }
        }

        /// <summary>
        /// Each call gives an object space over a new default Session, unlike the framework, which
        /// makes object spaces through the application's object space providers and connection.
        /// </summary>
        public IObjectSpace CreateObjectSpace()
        {
            return new XPObjectSpace(new Session());
        }

        public DetailView CreateDetailView(IObjectSpace objectSpace, object obj, bool isRoot = true)
        {
            return CreateDetailView(objectSpace, obj.GetType().Name + "_DetailView", isRoot, obj);
        }

        public DetailView CreateDetailView(IObjectSpace objectSpace, string detailViewId, bool isRoot, object obj)
        {
            return (DetailView)SetOwner(new DetailView(this, detailViewId, objectSpace, obj, isRoot));
        }

        public ListView CreateListView(string listViewId, CollectionSource collectionSource, bool isRoot)
        {
            return (ListView)SetOwner(new ListView(this, listViewId, collectionSource, isRoot));
        }

        public string GetListViewId(Type type)
        {
            return type.Name + "_ListView";
        }

        public T CreateController<T>() where T : Controller, new()
        {
            return new T { Application = this };
        }

        internal PropertyEditor CreatePropertyEditor(Type objectType, PropertyInfo property)
        {
            string alias;
            ModelEditorAliases.TryGetValue(objectType.Name + "." + property.Name, out alias);
            alias = alias ?? property.GetCustomAttribute<EditorAliasAttribute>()?.Alias;
            Type editorType = alias != null ? PropertyEditorTypes[alias] : property.PropertyType == typeof(decimal) ? typeof(DecimalPropertyEditor) : property.PropertyType == typeof(string) ? typeof(StringPropertyEditor) : typeof(DXPropertyEditor);
            return (PropertyEditor)Activator.CreateInstance(editorType, objectType, new Model.ModelMemberViewItem(property.Name));
        }

        internal static IEnumerable<PropertyInfo> GetMembers(Type type)
        {
            return type.GetProperties().Where(p => p.DeclaringType.Assembly != typeof(XafApplication).Assembly && p.GetIndexParameters().Length == 0);
        }

        private View SetOwner(View view)
        {
            if (view.IsRoot && view.ObjectSpace is XPObjectSpace)
            {
                ((XPObjectSpace)view.ObjectSpace).Owner = view;
            }
            return view;
        }
    }

    public enum TargetWindow
    {
        Default,
        NewModalWindow
    }

    public class ShowViewParameters
    {
        public ShowViewParameters()
        {
        }

        public ShowViewParameters(View view)
        {
            CreatedView = view;
        }

        public View CreatedView { get; set; }

        public TargetWindow TargetWindow { get; set; }

        public List<Controller> Controllers { get; } = new List<Controller>();
    }

    public class ShowViewSource
    {
        /// <summary>
        /// Both arguments are ignored here, unlike the framework's ShowViewSource, which keeps them
        /// as SourceFrame and SourceAction.
        /// </summary>
        public ShowViewSource(Frame sourceFrame, Actions.ActionBase sourceAction)
        {
        }
    }

    public class ShowViewStrategy
    {
        private readonly XafApplication _Application;

        internal ShowViewStrategy(XafApplication application)
        {
            _Application = application;
        }

        // The windows open now; a modal one stays here until it is accepted or cancelled.
        public List<Window> Windows { get; } = new List<Window>();

        /// <summary>
        /// TargetWindow is ignored here, so every view opens in a new in-memory Window; the
        /// framework instead uses it to show the view either in the current window or in a new
        /// modal one.
        /// </summary>
        public void ShowView(ShowViewParameters parameters, ShowViewSource showViewSource)
        {
            Window window = new Window(_Application);
            Windows.Add(window);
            window.SetView(parameters.CreatedView, parameters.Controllers);
        }
    }

    public interface IObjectSpace
    {
        event EventHandler<ObjectChangedEventArgs> ObjectChanged;

        object Owner { get; }

        System.Collections.IList ModifiedObjects { get; }

        void CommitChanges();

        System.Collections.IList GetObjects(Type type, Data.Filtering.CriteriaOperator criteria);

        IList<T> GetObjects<T>(Data.Filtering.CriteriaOperator criteria);

        IList<T> GetObjects<T>(Data.Filtering.CriteriaOperator criteria, bool inTransaction);

        T GetObjectByKey<T>(object key);

        object GetKeyValue(object obj);

        object CreateObject(Type type);

        T CreateObject<T>();
    }

    public class ObjectChangedEventArgs : EventArgs
    {
        public ObjectChangedEventArgs(string propertyName, object newValue)
        {
            PropertyName = propertyName;
            NewValue = newValue;
        }

        public string PropertyName { get; }

        public object NewValue { get; }
    }

    public class UserFriendlyException : Exception
    {
        public UserFriendlyException(string message) : base(message)
        {
        }
    }
}
