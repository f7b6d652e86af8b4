/*
 * Adds a "Setting" action to Stocks detail views that opens, in a new modal window, a
 * StockReorderByLocation list filtered to the current record, held in its own object space. On
 * accept, each modified, non-deleted row is checked against the store and the dialog's pending
 * rows for another row with the same stock and location. Rows that need it are linked to the
 * stock, and everything is committed. The action is disabled for records whose StockControl is
 * false, tracked as in the detail view's other controllers. It is also disabled when the
 * StockReorderLevelStrategy system setting equals the enum's default value.
 */
using System;
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Xpo;
using PelriNo.BO.Stock;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.SystemModule;
using PelriNo.BO.Maint;
using PelriNo.Enums;

namespace PelriNo.Stock.Win.Controllers
{
    public class StockShowReorderSettingController : ViewController<DetailView>
    {
        /// <summary>
        /// Reason key toggled in the action's Enabled list, so only this controller's entry is set
        /// or removed.
        /// </summary>
        private const String _HideActionReason = "IsServiceItem";
        private SimpleAction _ActionShowReorderSetting;
        public StockShowReorderSettingController()
        {
            this.TargetObjectType = typeof(Stocks);
            _ActionShowReorderSetting = new SimpleAction(this, "Stock Reorder Level by Location Setting", "StockReorderByLocation") { Caption = "Setting" };
            _ActionShowReorderSetting.Execute += new SimpleActionExecuteEventHandler(_ActionShowReorderSetting_Execute);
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
            if (e.PropertyName == "StockControl")
            {
                Stocks _obj = View.CurrentObject as Stocks;
                if (_obj != null)
                {
                    if (!_obj.StockControl)
                        _ActionShowReorderSetting.Enabled[_HideActionReason] = false;
                    else
                        _ActionShowReorderSetting.Enabled.RemoveItem(_HideActionReason);
                }
            }
        }
        private void _ActionShowReorderSetting_Execute(Object sender, SimpleActionExecuteEventArgs e)
        {
            // Get stock ID
            Object _StockId = ObjectSpace.GetKeyValue(View.CurrentObject);
            if (_StockId != null && _StockId is Guid)
            {
                // The dialog's rows live in a separate object space, so its edits are committed by
                // the accept handler alone and the detail view's pending edits are not part of
                // that commit.
                IObjectSpace _os = Application.CreateObjectSpace();
                String _ListViewId = Application.GetListViewId(typeof(StockReorderByLocation));
                CollectionSource _cs = new CollectionSource(_os, typeof(StockReorderByLocation));
                // Filters the list on the stock's key as text, e.g. Stock.Id = '<key of the
                // current record>', under the criteria name "ListFilter".
                _cs.SetCriteria("ListFilter", "Stock.Id = '" + _StockId.ToString() + "'");
                e.ShowViewParameters.CreatedView = Application.CreateListView(_ListViewId, _cs, false);
                DialogController _dc = Application.CreateController<DialogController>();
                _dc.SaveOnAccept = true;
                _dc.Accepting += delegate(object s, DialogControllerAcceptingEventArgs o)
                {
                    // The stock is loaded again inside _os because rows in that space cannot
                    // reference an object that belongs to the detail view's space.
                    Stocks _mStock = _os.GetObjectByKey<Stocks>(_StockId);
                    foreach (StockReorderByLocation _sl in _os.ModifiedObjects)
                    {
                        // Rows marked deleted skip both the duplicate check and the stock
                        // assignment.
                        if (!_sl.IsDeleted)
                        {
                            // Check for whether duplicate records exist. If yes, then give error message. Other wise allow to commit
                            CriteriaOperator _findExisting = CriteriaOperator.Parse(
                                "Id != '" + _sl.Id.ToString() + "' And Stock.Id = '" + _mStock.Id.ToString() + "' And " +
                                "StockLocation" + (_sl.StockLocation != null ? ".Id = '" + _sl.StockLocation.Id.ToString() + "'" : " IS NULL"));
                            // Any other row for the same item and the same location, saved or
                            // added in this dialog, counts as a duplicate, with a null location
                            // matching another null location.
                            // Throwing here cancels the accept, and nothing is committed.
                            IList<StockReorderByLocation> _srblList = _os.GetObjects<StockReorderByLocation>(_findExisting, true);
                            if (_srblList.Count > 0) throw new UserFriendlyException("Stock reorder level by location already exist.");
                            else
                            {
                                // Assign current stock if required
                                if (_sl.Stock == null)
                                {
                                    // A row with no location and a reorder level of 0 stays
                                    // without a Stock; any other row missing a Stock is tied to
                                    // the current one.
                                    if (_sl.StockLocation == null && _sl.ReorderLevel == 0) { }
                                    else
                                        _sl.Stock = _mStock;
                                }
                            }
                        }
                    }
                    // Runs only when no row threw, so either every change in _os is saved or none
                    // is.
                    _os.CommitChanges();
                };
                e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
                // Adding the dialog controller gives the modal window its accept and cancel
                // buttons and runs the Accepting handler above.
                e.ShowViewParameters.Controllers.Add(_dc);
            }
        }
        public SimpleAction ActionShowReorderSetting
        {
            get { return _ActionShowReorderSetting; }
        }
        protected override void OnViewControlsCreated()
        {
            // Reads the setting through the detail view's session; a missing setting falls back to
            // the default value and so disables the action.
            StockReorderLevelStrategy _ReorderStrategy = SystemData.GetSystemData<StockReorderLevelStrategy>(((XPObjectSpace)ObjectSpace).Session, "StockReorderLevelStrategy", default(StockReorderLevelStrategy));
            // Nothing in this controller removes the "DisableInViewMode" item, so once set it
            // stays false while the controller lives.
            if (_ReorderStrategy == default(StockReorderLevelStrategy))
                _ActionShowReorderSetting.Enabled["DisableInViewMode"] = false;
            base.OnViewControlsCreated();
            // The enabled state is set for the item shown now, and refreshed again when the current
            // item changes, because the same view can show a different record.
            View.CurrentObjectChanged += new EventHandler(View_CurrentObjectChanged);
            // Applies the StockControl rule to the record already shown before any change event
            // fires.
            View_CurrentObjectChanged(View, EventArgs.Empty);
        }

        private void View_CurrentObjectChanged(object sender, EventArgs e)
        {
            Stocks _obj = View.CurrentObject as Stocks;
            if (_obj != null)
            {
                if (!_obj.StockControl)
                    _ActionShowReorderSetting.Enabled[_HideActionReason] = false;
                else
                    _ActionShowReorderSetting.Enabled.RemoveItem(_HideActionReason);
            }
        }
    }
}
