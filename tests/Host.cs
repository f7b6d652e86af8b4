/*
 * Builds the test application with StockWinModule loaded and drives it the way a user would:
 * showing views in windows, finding actions and view items in a frame, typing into editors,
 * accepting dialogs, and seeding stock items and stored settings. Tests prepare data in their own
 * object space and commit it, and then open windows whose views load that data through other
 * object spaces. Setting writes through its own session and commits at once, so the value is in
 * the store before any window reads it. The assembly attribute stops tests from running at the
 * same time, so settings changed by one test are not changed by another while it runs.
 */
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.XtraEditors;
using PelriNo.BO.Maint;
using PelriNo.BO.Stock;
using PelriNo.Stock.Win;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PelriNo.Stock.Win.Tests
{
    // Each test gets an application of its own, and an object space to prepare its data in.
    public abstract class JobTests
    {
        /// <summary>
        /// A field initializer runs before the constructor body, so the application already exists
        /// when the constructor asks it for _ObjectSpace.
        /// </summary>
        protected readonly XafApplication _Application = Host.Create();
        protected readonly IObjectSpace _ObjectSpace;

        protected JobTests()
        {
            // Data created here is only visible to windows after CommitChanges, because the views
            // shown by the tests load objects through object spaces of their own.
            _ObjectSpace = _Application.CreateObjectSpace();
        }
    }

    // Does the host's part in the tests: the application with StockWinModule loaded, and what a
    // user does in its windows.
    internal static class Host
    {
        public static XafApplication Create()
        {
            XafApplication application = new XafApplication();
            application.Modules.Add(new StockWinModule());
            // Setup follows the module registration, so StockWinModule's controllers and model are
            // part of the application the tests drive.
            application.Setup();
            return application;
        }

        public static Window Show(XafApplication application, View view)
        {
            // The view is shown as if from no frame and no action; the window it opens is taken to
            // be the last one in Windows.
            application.ShowViewStrategy.ShowView(new ShowViewParameters(view), new ShowViewSource(null, null));
            return application.ShowViewStrategy.Windows.Last();
        }

        public static Window ShowDetail(XafApplication application, object obj)
        {
            // Reloads obj by its key in a new object space, so obj must already be committed, and
            // the view edits its own copy rather than obj.
            IObjectSpace objectSpace = application.CreateObjectSpace();
            return Show(application, application.CreateDetailView(objectSpace, objectSpace.GetObjectByKey<object>(objectSpace.GetKeyValue(obj))));
        }

        public static T Action<T>(Frame frame, string id) where T : ActionBase
        {
            // Only actions of active controllers are searched; Single throws when no action or
            // more than one action has the id, so a missing or deactivated action fails the test.
            return frame.Controllers.Where(c => c.Active).SelectMany(c => c.Actions).OfType<T>().Single(a => a.Id == id);
        }

        public static T Item<T>(Frame frame, string id) where T : ViewItem
        {
            // The frame's view must be a composite view; an unknown id gives null.
            return (T)((CompositeView)frame.View).FindItem(id);
        }

        /// <summary>
        /// The value goes into the control's EditValue, as typing would, so it reaches the object
        /// only through the property editor; the control must be a TextEdit or derive from it.
        /// </summary>
        public static void Edit(Frame frame, string id, object value)
        {
            ((TextEdit)Item<PropertyEditor>(frame, id).Control).EditValue = value;
        }

        public static void Accept(Window dialog)
        {
            // Exceptions raised while the accept action runs reach the caller, which is how tests
            // check refusals with Assert.Throws.
            dialog.GetController<DialogController>().AcceptAction.DoExecute();
        }

        public static Stocks Stock(IObjectSpace objectSpace, string code)
        {
            // Creates an active, stock-controlled item that is not yet saved; the caller commits
            // it.
            Stocks stock = objectSpace.CreateObject<Stocks>();
            stock.StockCode = code;
            stock.Description = "Item " + code;
            stock.IsActive = true;
            stock.StockControl = true;
            return stock;
        }

        public static void Setting(string name, string value)
        {
            // Uses a fresh session of its own, unrelated to any application object space, and
            // commits straight away.
            IObjectSpace objectSpace = new DevExpress.ExpressApp.Xpo.XPObjectSpace(new DevExpress.Xpo.Session());
            // Reuses the record with this Name when one exists, so repeated calls for one name
            // update a single record; a null value is stored as given.
            SystemData data = objectSpace.GetObjects<SystemData>(CriteriaOperator.Parse("Name = ?", name)).FirstOrDefault() ?? objectSpace.CreateObject<SystemData>();
            data.Name = name;
            data.Value = value;
            objectSpace.CommitChanges();
        }
    }
}
