// Stand-in for the UI framework's view items, property editors and grid list editor: not the
// library. A user's edit of an editor's control writes the value, then raises ControlValueChanged.
using System;
using System.Linq;
using System.Reflection;
using DevExpress.ExpressApp.Model;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.ExpressApp.Model
{
    public interface IModelMemberViewItem
    {
        string PropertyName { get; }
    }

    internal class ModelMemberViewItem : IModelMemberViewItem
    {
        public ModelMemberViewItem(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; }
    }
}

namespace DevExpress.ExpressApp.Editors
{
    public enum ViewEditMode
    {
        View,
        Edit
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class PropertyEditorAttribute : Attribute
    {
        /// <summary>
        /// The property type and default-editor flag are dropped here, unlike the framework's
        /// attribute, which keeps them.
        /// </summary>
        public PropertyEditorAttribute(Type propertyType, string alias, bool isDefaultEditor)
        {
            Alias = alias;
        }

        public string Alias { get; }
    }

    public interface IComplexViewItem
    {
        void Setup(IObjectSpace objectSpace, XafApplication application);
    }

    public abstract class ViewItem
    {
        /// <summary>
        /// The object type is dropped here, unlike the framework's ViewItem, which keeps it as
        /// ObjectType.
        /// </summary>
        protected ViewItem(Type objectType, string id)
        {
            Id = id;
        }

        public string Id { get; }

        public object Control { get; private set; }

        public View View { get; internal set; }

        public object CurrentObject
        {
            get { return View.CurrentObject; }
        }

        protected abstract object CreateControlCore();

        internal virtual void CreateControl()
        {
            Control = CreateControlCore();
        }

        internal virtual void Refresh()
        {
        }
    }

    public abstract class PropertyEditor : ViewItem
    {
        private readonly PropertyInfo _Property;

        protected PropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model.PropertyName)
        {
            _Property = objectType.GetProperty(model.PropertyName);
            ObjectTypeInfo = new DC.TypeInfo(objectType);
        }

        public event EventHandler ControlValueChanged;

        public DC.ITypeInfo ObjectTypeInfo { get; }

        public string PropertyName
        {
            get { return _Property.Name; }
        }

        public object PropertyValue
        {
            get { return _Property.GetValue(CurrentObject); }
            set
            {
                if (_Property.CanWrite)
                {
                    _Property.SetValue(CurrentObject, value);
                }
            }
        }

        protected void OnControlValueChanged()
        {
            ControlValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    // The nested list view of a collection member, in a frame of its own.
    public class ListPropertyEditor : ViewItem
    {
        private readonly PropertyInfo _Property;

        public ListPropertyEditor(Type objectType, PropertyInfo property) : base(objectType, property.Name)
        {
            _Property = property;
        }

        public Frame Frame { get; private set; }

        public ListView ListView { get; private set; }

        protected override object CreateControlCore()
        {
            Type elementType = _Property.PropertyType.GetInterfaces().Concat(new[] { _Property.PropertyType }).First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(System.Collections.Generic.IEnumerable<>)).GetGenericArguments()[0];
            CollectionSource collectionSource = new CollectionSource(View.ObjectSpace, elementType, (System.Collections.IEnumerable)_Property.GetValue(CurrentObject));
            ListView = new ListView(View.Application, View.ObjectTypeInfo.Type.Name + "_" + _Property.Name + "_ListView", collectionSource, false);
            Frame = new Frame(View.Application);
            // The nested frame gets no controllers here, unlike the framework, whose nested frame
            // for a list property gets the application's controllers.
            Frame.SetView(ListView, new Controller[0]);
            return ListView.Editor.Control;
        }

        internal override void Refresh()
        {
            ListView?.Refresh();
        }
    }
}

namespace DevExpress.ExpressApp.Win.Editors
{
    using DevExpress.ExpressApp.Editors;

    public class DXPropertyEditor : PropertyEditor
    {
        private bool _Reading;

        public DXPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
        }

        public RepositoryItem CreateRepositoryItem()
        {
            RepositoryItemTextEdit item = new RepositoryItemTextEdit();
            SetupRepositoryItem(item);
            return item;
        }

        protected virtual void SetupRepositoryItem(RepositoryItem item)
        {
        }

        protected override object CreateControlCore()
        {
            TextEdit edit = new TextEdit();
            SetupRepositoryItem(edit.Properties);
            return edit;
        }

        internal override void CreateControl()
        {
            base.CreateControl();
            TextEdit edit = Control as TextEdit;
            if (edit != null)
            {
                edit.EditValueChanged += (s, e) =>
                {
                    if (!_Reading)
                    {
                        PropertyValue = edit.EditValue;
                        OnControlValueChanged();
                    }
                };
            }
            Refresh();
        }

        internal override void Refresh()
        {
            TextEdit edit = Control as TextEdit;
            if (edit != null)
            {
                _Reading = true;
                edit.EditValue = PropertyValue;
                _Reading = false;
            }
        }
    }

    public class StringPropertyEditor : DXPropertyEditor
    {
        public StringPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
        }
    }

    public class DecimalPropertyEditor : DXPropertyEditor
    {
        public DecimalPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
        }

        /// <summary>
        /// The mask is fixed at n2 here, whereas the framework takes the edit mask from the
        /// member's model.
        /// </summary>
        protected override void SetupRepositoryItem(RepositoryItem item)
        {
            ((RepositoryItemTextEdit)item).Mask.MaskType = MaskType.Numeric;
            ((RepositoryItemTextEdit)item).Mask.EditMask = "n2";
        }
    }

    // One grid column per member, named after it, with the repository item of its editor.
    public class GridListEditor
    {
        private readonly ListView _View;

        public GridListEditor(ListView view)
        {
            _View = view;
        }

        public event EventHandler ControlsCreated;

        public GridControl Grid { get; private set; }

        public GridView GridView { get; private set; }

        public object Control
        {
            get { return Grid; }
        }

        public object FocusedObject { get; set; }

        internal void CreateControls()
        {
            Grid = new GridControl();
            GridView = new GridView(Grid);
            Grid.MainView = GridView;
            Type type = _View.ObjectTypeInfo.Type;
            foreach (PropertyInfo property in XafApplication.GetMembers(type).Where(p => p.PropertyType == typeof(string) || !typeof(System.Collections.IEnumerable).IsAssignableFrom(p.PropertyType)))
            {
                GridColumn column = GridView.Columns.AddField(property.Name);
                PropertyEditor editor = _View.Application.CreatePropertyEditor(type, property);
                (editor as IComplexViewItem)?.Setup(_View.ObjectSpace, _View.Application);
                column.ColumnEdit = (editor as DXPropertyEditor)?.CreateRepositoryItem();
            }
            Grid.DataSource = _View.CollectionSource.List;
            ControlsCreated?.Invoke(this, EventArgs.Empty);
        }
    }
}
