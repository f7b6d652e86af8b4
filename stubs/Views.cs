// Stand-in for the UI framework's views, frames and controllers: not the library. A detail view
// has a property editor per member and a nested list view per collection; a list view has a grid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Win.Editors;

namespace DevExpress.ExpressApp.DC
{
    public interface ITypeInfo
    {
        Type Type { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DomainComponentAttribute : Attribute
    {
    }

    internal class TypeInfo : ITypeInfo
    {
        public TypeInfo(Type type)
        {
            Type = type;
        }

        public Type Type { get; }
    }
}

namespace DevExpress.ExpressApp
{
    public enum ViewType
    {
        Any,
        ListView,
        DetailView
    }

    public enum Nesting
    {
        Any,
        Root,
        Nested
    }

    public abstract class View
    {
        private object _CurrentObject;

        protected View(XafApplication application, string id, IObjectSpace objectSpace, Type objectType, bool isRoot)
        {
            Application = application;
            Id = id;
            ObjectSpace = objectSpace;
            ObjectTypeInfo = new TypeInfo(objectType);
            IsRoot = isRoot;
        }

        public event EventHandler CurrentObjectChanged;

        public string Id { get; }

        public string Caption { get; set; }

        public bool IsRoot { get; }

        public IObjectSpace ObjectSpace { get; }

        public ITypeInfo ObjectTypeInfo { get; }

        public virtual object CurrentObject
        {
            get { return _CurrentObject; }
            set
            {
                _CurrentObject = value;
                CurrentObjectChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal XafApplication Application { get; }

        public abstract void Refresh();

        internal abstract void CreateControls();
    }

    public abstract class CompositeView : View
    {
        protected CompositeView(XafApplication application, string id, IObjectSpace objectSpace, Type objectType, bool isRoot)
            : base(application, id, objectSpace, objectType, isRoot)
        {
        }

        public List<ViewItem> Items { get; } = new List<ViewItem>();

        public ViewItem FindItem(string id)
        {
            return Items.FirstOrDefault(i => i.Id == id);
        }
    }

    public class DetailView : CompositeView
    {
        public DetailView(XafApplication application, string id, IObjectSpace objectSpace, object obj, bool isRoot)
            : base(application, id, objectSpace, obj.GetType(), isRoot)
        {
            // Items come from the object's own public members rather than from the application
            // model's layout, as they do in XAF. Each member gets a property editor, and each
            // collection that is not a string gets a ListPropertyEditor.
            foreach (System.Reflection.PropertyInfo property in XafApplication.GetMembers(obj.GetType()))
            {
                bool isCollection = property.PropertyType != typeof(string) && typeof(IEnumerable).IsAssignableFrom(property.PropertyType);
                ViewItem item = isCollection ? new ListPropertyEditor(obj.GetType(), property) : (ViewItem)application.CreatePropertyEditor(obj.GetType(), property);
                item.View = this;
                Items.Add(item);
            }
            CurrentObject = obj;
        }

        public ViewEditMode ViewEditMode { get; set; }

        public override void Refresh()
        {
            foreach (ViewItem item in Items)
            {
                item.Refresh();
            }
        }

        internal override void CreateControls()
        {
            foreach (ViewItem item in Items)
            {
                (item as IComplexViewItem)?.Setup(ObjectSpace, Application);
                item.CreateControl();
            }
        }
    }

    public class ListView : View
    {
        public ListView(XafApplication application, string id, CollectionSource collectionSource, bool isRoot)
            : base(application, id, collectionSource.ObjectSpace, collectionSource.ObjectType, isRoot)
        {
            CollectionSource = collectionSource;
            Editor = new GridListEditor(this);
        }

        public CollectionSource CollectionSource { get; }

        public GridListEditor Editor { get; }

        public override object CurrentObject
        {
            get { return Editor.FocusedObject; }
            set { Editor.FocusedObject = value; }
        }

        public override void Refresh()
        {
            CollectionSource.Reload();
            if (Editor.Grid != null)
            {
                Editor.Grid.DataSource = CollectionSource.List;
            }
        }

        internal override void CreateControls()
        {
            Editor.CreateControls();
        }
    }

    public class CollectionSource
    {
        private readonly IEnumerable _Collection;
        private List<object> _Objects;

        public CollectionSource(IObjectSpace objectSpace, Type objectType) : this(objectSpace, objectType, null)
        {
        }

        // The nested kind shows a master object's collection, and adds to it.
        internal CollectionSource(IObjectSpace objectSpace, Type objectType, IEnumerable collection)
        {
            ObjectSpace = objectSpace;
            ObjectType = objectType;
            _Collection = collection;
            Reload();
        }

        public IObjectSpace ObjectSpace { get; }

        public Type ObjectType { get; }

        public Dictionary<string, CriteriaOperator> Criteria { get; } = new Dictionary<string, CriteriaOperator>();

        public IList List
        {
            get { return _Collection != null ? _Collection.Cast<object>().ToList() : _Objects; }
        }

        public void SetCriteria(string key, string criteria)
        {
            Criteria[key] = CriteriaOperator.Parse(criteria);
            Reload();
        }

        public void Add(object obj)
        {
            if (_Collection is IList)
            {
                ((IList)_Collection).Add(obj);
            }
            else if (_Collection != null)
            {
                _Collection.GetType().GetMethod("Add").Invoke(_Collection, new[] { obj });
            }
            else
            {
                _Objects.Add(obj);
            }
        }

        public void Reload()
        {
            // Criteria apply only to a source with no master collection. A nested source lists its
            // whole collection whatever is in Criteria, unlike XAF's nested collection sources,
            // which filter by their criteria too.
            if (_Collection == null)
            {
                _Objects = ObjectSpace.GetObjects(ObjectType, new GroupOperator(Criteria.Values.ToArray())).Cast<object>().ToList();
            }
        }
    }

    public class Frame
    {
        public Frame(XafApplication application)
        {
            Application = application;
        }

        public XafApplication Application { get; }

        public View View { get; private set; }

        public object Template { get; protected set; }

        public List<Controller> Controllers { get; } = new List<Controller>();

        public T GetController<T>() where T : Controller
        {
            return Controllers.OfType<T>().FirstOrDefault();
        }

        // The given controllers and one of every loaded controller type are activated when they
        // fit the view, then the view's controls are made.
        public void SetView(View view, IEnumerable<Controller> controllers)
        {
            // In XAF a frame's controllers are made and registered when the frame is created, and
            // a new view only re-checks whether each one is active. This stub makes one of every
            // loaded controller type here, adds them next to the given controllers, and activates
            // them against this view.
            View = view;
            Controllers.AddRange(controllers.Concat(Application.ControllerTypes.Select(t => (Controller)Activator.CreateInstance(t))));
            foreach (Controller controller in Controllers)
            {
                controller.Application = Application;
                controller.SetFrame(this);
            }
            view.CreateControls();
            foreach (ViewController controller in Controllers.OfType<ViewController>().Where(c => c.Active))
            {
                controller.ViewControlsCreated();
            }
            foreach (SystemModule.DialogController controller in Controllers.OfType<SystemModule.DialogController>())
            {
                controller.TemplateChanged();
            }
        }
    }

    public class Window : Frame
    {
        public Window(XafApplication application) : base(application)
        {
        }

        public void Close()
        {
            foreach (Controller controller in Controllers.Where(c => c.Active))
            {
                controller.Deactivate();
            }
            Application.ShowViewStrategy.Windows.Remove(this);
        }
    }

    public class Controller : Component
    {
        public ActionList Actions { get; } = new ActionList();

        public XafApplication Application { get; internal set; }

        public Frame Frame { get; private set; }

        public bool Active { get; private set; }

        protected virtual void OnActivated()
        {
        }

        protected virtual void OnDeactivated()
        {
        }

        internal virtual bool Fits(View view)
        {
            return true;
        }

        internal void SetFrame(Frame frame)
        {
            Frame = frame;
            Active = Fits(frame.View);
            if (Active)
            {
                OnActivated();
            }
        }

        internal void Deactivate()
        {
            Active = false;
            OnDeactivated();
        }
    }

    public class ViewController : Controller
    {
        public Type TargetObjectType { get; set; }

        public ViewType TargetViewType { get; set; }

        public Nesting TargetViewNesting { get; set; }

        public string TargetViewId { get; set; }

        public View View
        {
            get { return Frame?.View; }
        }

        public IObjectSpace ObjectSpace
        {
            get { return View?.ObjectSpace; }
        }

        protected virtual void OnViewControlsCreated()
        {
        }

        internal void ViewControlsCreated()
        {
            OnViewControlsCreated();
        }

        internal override bool Fits(View view)
        {
            return (TargetObjectType == null || TargetObjectType.IsAssignableFrom(view.ObjectTypeInfo.Type))
                && (TargetViewType == ViewType.Any || (TargetViewType == ViewType.ListView) == (view is ListView))
                && (TargetViewNesting == Nesting.Any || (TargetViewNesting == Nesting.Root) == view.IsRoot)
                && (TargetViewId == null || TargetViewId == view.Id);
        }
    }

    public class ViewController<TView> : ViewController where TView : View
    {
        public ViewController()
        {
            TargetViewType = typeof(TView) == typeof(ListView) ? ViewType.ListView : typeof(TView) == typeof(DetailView) ? ViewType.DetailView : ViewType.Any;
        }

        public new TView View
        {
            get { return (TView)base.View; }
        }
    }

    public class ObjectViewController<TView, TObject> : ViewController<TView> where TView : View
    {
        public ObjectViewController()
        {
            TargetObjectType = typeof(TObject);
        }

        public TObject ViewCurrentObject
        {
            get { return View.CurrentObject is TObject ? (TObject)View.CurrentObject : default(TObject); }
        }
    }
}
