// Stand-in for the UI framework's actions and dialog controller: not the library. DoExecute stands
// in for a user's click; an action runs only while it is enabled and fits its objects criteria.
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Actions;

namespace DevExpress.Persistent.Base
{
    public enum PredefinedCategory
    {
        RecordEdit,
        View
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class EditorAliasAttribute : Attribute
    {
        public EditorAliasAttribute(string alias)
        {
            Alias = alias;
        }

        public string Alias { get; }
    }
}

namespace DevExpress.ExpressApp.Templates
{
    public enum ActionItemPaintStyle
    {
        Default,
        CaptionAndImage
    }
}

namespace DevExpress.ExpressApp.Utils
{
    public class BoolList
    {
        private readonly Dictionary<string, bool> _Items = new Dictionary<string, bool>();

        public bool this[string key]
        {
            get { return !_Items.ContainsKey(key) || _Items[key]; }
            set { _Items[key] = value; }
        }

        public bool ResultValue
        {
            get { return _Items.Values.All(v => v); }
        }

        public void RemoveItem(string key)
        {
            _Items.Remove(key);
        }
    }
}

namespace DevExpress.ExpressApp.Actions
{
    using DevExpress.ExpressApp.Utils;

    public enum ActionMeaning
    {
        Unknown,
        Accept,
        Cancel
    }

    public class ActionList : List<ActionBase>
    {
        public ActionBase this[string id]
        {
            get { return Find(a => a.Id == id); }
        }
    }

    public abstract class ActionBase
    {
        /// <summary>
        /// The category argument is dropped here, unlike the framework's ActionBase, which keeps it
        /// as the action's Category.
        /// </summary>
        protected ActionBase(Controller owner, string id, object category)
        {
            Controller = owner;
            Id = id;
            owner.Actions.Add(this);
        }

        public event EventHandler Executed;

        public string Id { get; }

        public Controller Controller { get; }

        public string Caption { get; set; }

        public string ImageName { get; set; }

        public string ToolTip { get; set; }

        public string Shortcut { get; set; }

        public string ConfirmationMessage { get; set; }

        public string TargetObjectsCriteria { get; set; }

        public ActionMeaning ActionMeaning { get; set; }

        public Templates.ActionItemPaintStyle PaintStyle { get; set; }

        public BoolList Enabled { get; } = new BoolList();

        // What a click does: nothing while the action is disabled or its object does not fit.
        public void DoExecute()
        {
            object current = Controller.Frame.View.CurrentObject;
            if (Enabled.ResultValue && (TargetObjectsCriteria == null || CriteriaOperator.Parse(TargetObjectsCriteria).Fit(current)))
            {
                ExecuteCore(current);
                Executed?.Invoke(this, EventArgs.Empty);
            }
        }

        protected abstract void ExecuteCore(object current);
    }

    public delegate void SimpleActionExecuteEventHandler(object sender, SimpleActionExecuteEventArgs e);

    public class SimpleActionExecuteEventArgs : EventArgs
    {
        public SimpleActionExecuteEventArgs(object currentObject)
        {
            CurrentObject = currentObject;
        }

        public object CurrentObject { get; }

        public ShowViewParameters ShowViewParameters { get; } = new ShowViewParameters();
    }

    public class SimpleAction : ActionBase
    {
        public SimpleAction(Controller owner, string id, object category) : base(owner, id, category)
        {
        }

        public event SimpleActionExecuteEventHandler Execute;

        protected override void ExecuteCore(object current)
        {
            SimpleActionExecuteEventArgs args = new SimpleActionExecuteEventArgs(current);
            Execute?.Invoke(this, args);
            if (args.ShowViewParameters.CreatedView != null)
            {
                Controller.Application.ShowViewStrategy.ShowView(args.ShowViewParameters, new ShowViewSource(Controller.Frame, this));
            }
        }
    }

    public class CustomizePopupWindowParamsEventArgs : EventArgs
    {
        public XafApplication Application { get; internal set; }

        public View View { get; set; }

        public SystemModule.DialogController DialogController { get; internal set; }
    }

    public class PopupWindowShowAction : ActionBase
    {
        public PopupWindowShowAction(Controller owner, string id, object category) : base(owner, id, category)
        {
        }

        public event EventHandler<CustomizePopupWindowParamsEventArgs> CustomizePopupWindowParams;

        protected override void ExecuteCore(object current)
        {
            XafApplication application = Controller.Application;
            CustomizePopupWindowParamsEventArgs args = new CustomizePopupWindowParamsEventArgs { Application = application, DialogController = application.CreateController<SystemModule.DialogController>() };
            CustomizePopupWindowParams?.Invoke(this, args);
            ShowViewParameters parameters = new ShowViewParameters(args.View) { TargetWindow = TargetWindow.NewModalWindow };
            parameters.Controllers.Add(args.DialogController);
            application.ShowViewStrategy.ShowView(parameters, new ShowViewSource(Controller.Frame, this));
        }
    }
}

namespace DevExpress.ExpressApp.SystemModule
{
    public class DialogControllerAcceptingEventArgs : EventArgs
    {
        public DialogControllerAcceptingEventArgs(SimpleActionExecuteEventArgs acceptActionArgs)
        {
            AcceptActionArgs = acceptActionArgs;
        }

        public SimpleActionExecuteEventArgs AcceptActionArgs { get; }
    }

    // Accept raises Accepting, commits when SaveOnAccept, lets the accept action's other handlers
    // run and closes the window; an exception on the way leaves it open.
    public class DialogController : Controller
    {
        public DialogController()
        {
            AcceptAction = new SimpleAction(this, "DialogOK", null) { ActionMeaning = ActionMeaning.Accept };
            CancelAction = new SimpleAction(this, "DialogCancel", null) { ActionMeaning = ActionMeaning.Cancel };
            SaveOnAccept = true;
            AcceptAction.Execute += (s, e) =>
            {
                Accepting?.Invoke(this, new DialogControllerAcceptingEventArgs(e));
                if (SaveOnAccept)
                {
                    Frame.View.ObjectSpace.CommitChanges();
                }
            };
            AcceptAction.Executed += (s, e) => Window.Close();
            CancelAction.Executed += (s, e) => Window.Close();
        }

        public event EventHandler<DialogControllerAcceptingEventArgs> Accepting;

        public event EventHandler WindowTemplateChanged;

        public SimpleAction AcceptAction { get; }

        public SimpleAction CancelAction { get; }

        public bool SaveOnAccept { get; set; }

        public Window Window
        {
            get { return (Window)Frame; }
        }

        internal void TemplateChanged()
        {
            WindowTemplateChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
