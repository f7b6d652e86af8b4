/*
 * Adds a "More Info" action to detail views of Stocks records that opens a modal StockJournals
 * window for the current record's Guid key. The action is disabled under its own reason key while
 * the current record's StockControl is false. That state is re-checked from two paths: edits to
 * StockControl in the object space, subscribed in OnActivated and removed in OnDeactivated, and
 * changes of the current object, subscribed once the view's controls exist.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Xpo;
using PelriNo.BO.Stock;
using SYSAVEL.ERP.Win.Forms.Stocks;

namespace PelriNo.Stock.Win.Controllers
{
    public class StockShowMoreInfoController : ViewController<DetailView>
    {
        /// <summary>
        /// Key in the action's Enabled list; setting and removing only this key leaves other
        /// disable reasons on the same action untouched.
        /// </summary>
        private const String _HideActionReason = "IsServiceItem";
        private SimpleAction _ActionShowMoreInfo;
        public StockShowMoreInfoController()
        {
            this.TargetObjectType = typeof(Stocks);
            _ActionShowMoreInfo = new SimpleAction(this, "Stock Show More Info", "StockMoreInfo") { Caption = "More Info", ImageName = "Action_AboutInfo" };
            _ActionShowMoreInfo.Execute += new SimpleActionExecuteEventHandler(_ActionShowMoreInfo_Execute);
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            this.ObjectSpace.ObjectChanged += new EventHandler<ObjectChangedEventArgs>(ObjectSpace_ObjectChanged);
        }
        protected override void OnDeactivated()
        {
            this.ObjectSpace.ObjectChanged -= new EventHandler<ObjectChangedEventArgs>(ObjectSpace_ObjectChanged);
            base.OnDeactivated();
        }
        private void ObjectSpace_ObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            // Edits to any other property leave the action's state as it is.
            if (e.PropertyName == "StockControl")
            {
                Stocks _obj = View.CurrentObject as Stocks;
                if (_obj != null)
                {
                    // Removing the key re-enables the action only when no other item in Enabled is
                    // false.
                    if (!_obj.StockControl)
                        _ActionShowMoreInfo.Enabled[_HideActionReason] = false;
                    else
                        _ActionShowMoreInfo.Enabled.RemoveItem(_HideActionReason);
                }
            }
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // The state is checked for the item shown now, and again whenever the current item
            // changes, because ObjectChanged only fires when StockControl is edited.
            View.CurrentObjectChanged += new EventHandler(View_CurrentObjectChanged);
            // Runs the handler once by hand so the record already loaded gets its state before any
            // change event fires.
            View_CurrentObjectChanged(View, EventArgs.Empty);
        }

        private void View_CurrentObjectChanged(object sender, EventArgs e)
        {
            Stocks _obj = View.CurrentObject as Stocks;
            if (_obj != null)
            {
                if (!_obj.StockControl)
                    _ActionShowMoreInfo.Enabled[_HideActionReason] = false;
                else
                    _ActionShowMoreInfo.Enabled.RemoveItem(_HideActionReason);
            }
        }
        private void _ActionShowMoreInfo_Execute(Object sender, SimpleActionExecuteEventArgs e)
        {
            // Get stock ID
            Object _StockId = ObjectSpace.GetKeyValue(View.CurrentObject);
            // A null key or a key of another type opens nothing.
            if (_StockId != null && _StockId is Guid)
            {
                StockJournals _frm = new StockJournals((Guid)_StockId);
                // The form is the owner when the frame's template is a Form; otherwise the cast
                // gives null.
                _frm.ShowDialog(Frame.Template as System.Windows.Forms.Form);
                // ShowDialog blocks until the window closes, so the form is disposed only after
                // the user is done with it.
                _frm.Dispose();
            }
        }
        public SimpleAction ActionShowMoreInfo
        {
            get { return _ActionShowMoreInfo; }
        }
    }
}
