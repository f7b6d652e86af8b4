/*
 * Adds a "Load Stock Item" popup action to list views whose objects implement ISupportLoadStock.
 * The popup shows a LoadStock filter form; on accept, GetStockItems turns that form into criteria
 * and fetches matching Stocks, and DialogController_Accepting adds one row per stock after the
 * focused row. It can add a blank spacer row first and number rows from a start value. InsertStock
 * renumbers Pos, and AddObject adds each row to the list, computing balances first for stock take
 * rows. The loadStock field is set when the popup opens and read on accept, so the popup must be
 * shown before Accepting runs.
 */
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using PelriNo.BO.Stock;
using PelriNo.Interfaces;
using PelriNo.Report.Helpers;
using PelriNo.Stock.BO;
using PelriNo.Sys;
using PelriNo.Sys.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace PelriNo.Stock.Win.Controllers
{
    public class WinLoadStockViewController : ObjectViewController<ListView, ISupportLoadStock>
    {
        /// <summary>
        /// Filter form shown in the popup; replaced on each popup open and read by
        /// DialogController_Accepting and GetStockItems, so it always reflects the most recently
        /// shown popup.
        /// </summary>
        private LoadStock loadStock;
        private PopupWindowShowAction _ActionLoadStock;
        public WinLoadStockViewController()
        {
            _ActionLoadStock = new PopupWindowShowAction(this, "LoadStock", DevExpress.Persistent.Base.PredefinedCategory.View)
            {
                ImageName = "StockOB_16x16",
                Caption = "Load Stock Item",
                ToolTip = "Load Stock Item",
                PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage
            };
            // Popup content is built each time the action runs, so every run gets a fresh
            // LoadStock and object space.
            _ActionLoadStock.CustomizePopupWindowParams += _ActionLoadStock_CustomizePopupWindowParams;
        }
        private void _ActionLoadStock_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            //Show Popup window            
            IObjectSpace os = Application.CreateObjectSpace();
            loadStock = new LoadStock();
            // The form lives in its own new object space, and SaveOnAccept is false, so accepting
            // commits nothing; new rows go only into the list's object space through the Accepting
            // handler.
            e.View = Application.CreateDetailView(os, loadStock, false);
            e.View.Caption = "Load Stock Item";
            e.DialogController.SaveOnAccept = false;
            e.DialogController.Accepting += DialogController_Accepting;
            // Once the dialog window exists, it is resized to 670 by 430, but only when the
            // application implements ISysaVelApplication.
            e.DialogController.WindowTemplateChanged += delegate (object s, System.EventArgs e1)
            {
                DialogController dc = (DialogController)s;
                if (Application is ISysaVelApplication)
                    (Application as ISysaVelApplication).Resize(dc.Window.Template, 670, 430, false);
            };
        }
        private void DialogController_Accepting(object sender, DialogControllerAcceptingEventArgs e)
        {
            // New rows are created as the list's own object type, so the same logic serves any
            // ISupportLoadStock list.
            System.Type objType = View.ObjectTypeInfo.Type;
            var stockItems = GetStockItems();
            var itemNumber = loadStock.StartFrom;
            var first = true;
            // Rows are sorted by Pos so list index matches display order, and i is the slot just
            // after the focused row. With no focused row, IndexOf gives -1 and i becomes 0, so
            // inserts start at the top. Example: rows at Pos 1, 2, 3 with Pos 2 focused give i =
            // 2, so the first new row takes Pos 3.
            var list = View.CollectionSource.List.OfType<IPosition>().OrderBy(o => o.Pos).ToList();
            int i = list.IndexOf((IPosition)View.Editor.FocusedObject) + 1;
            // Each stock item yields one row, and i advances after every insert so the items keep
            // their fetched order after the focused row.
            foreach (var item in stockItems)
            {
                ISupportLoadStock obj = null;
                // Only the first item can lead to a spacer row; first is cleared on every path in
                // this branch, so later items take the else branch.
                if (first && loadStock.SpaceBeforeInsertStock)
                {
                    // With no current object, a blank spacer row with no stock and no number goes
                    // in before the first item.
                    if (ViewCurrentObject == null)
                    {
                        obj = (ISupportLoadStock)View.CollectionSource.ObjectSpace.CreateObject(objType);
                        InsertStock(list, i, obj);
                        AddObject(obj);
                        first = false;
                        i++;
                    }
                    else
                    {
                        // A focused row lacking stock or description counts as already blank, so
                        // no spacer is added; otherwise a blank row separates the focused row from
                        // the loaded items.
                        if (((ISupportLoadStock)View.Editor.FocusedObject).Stock == null ||
                        string.IsNullOrEmpty(((ISupportLoadStock)View.Editor.FocusedObject).Description))
                            first = false;
                        else
                        {
                            obj = (ISupportLoadStock)View.CollectionSource.ObjectSpace.CreateObject(objType);
                            InsertStock(list, i, obj);
                            AddObject(obj);
                            first = false;
                            i++;
                        }
                    }

                    // The item row itself follows any spacer, so spacer rows never consume a
                    // number.
                    obj = (ISupportLoadStock)View.CollectionSource.ObjectSpace.CreateObject(objType);
                    obj.Stock = item;
                    InsertStock(list, i, obj);
                    // Numbers start at StartFrom and rise by one per numbered row: StartFrom 1
                    // with three items gives "1", "2", "3".
                    if (loadStock.IncludeAutonumbering)
                    {
                        obj.Numbering = itemNumber.ToString();
                        itemNumber++;
                    }
                    AddObject(obj);
                    i++;
                }
                else
                {
                    if (ViewCurrentObject == null)
                    {
                        obj = (ISupportLoadStock)View.CollectionSource.ObjectSpace.CreateObject(objType);
                        obj.Stock = item;
                        InsertStock(list, i, obj);
                        if (loadStock.IncludeAutonumbering)
                        {
                            obj.Numbering = itemNumber.ToString();
                            itemNumber++;
                        }
                        AddObject(obj);
                        i++;
                    }
                    else
                    {
                        // When the focused row lacks stock or description, the item is written
                        // into that row in place. That row is neither inserted, re-positioned nor
                        // passed to AddObject.
                        if (((ISupportLoadStock)View.Editor.FocusedObject).Stock == null ||
                        string.IsNullOrEmpty(((ISupportLoadStock)View.Editor.FocusedObject).Description))
                        {
                            ViewCurrentObject.Stock = item;
                            if (loadStock.IncludeAutonumbering)
                            {
                                ViewCurrentObject.Numbering = itemNumber.ToString();
                                itemNumber++;
                            }
                        }
                        else
                        {
                            // A filled focused row is kept, and the item goes into a new row after
                            // it.
                            obj = (ISupportLoadStock)View.CollectionSource.ObjectSpace.CreateObject(objType);
                            obj.Stock = item;
                            InsertStock(list, i, obj);
                            if (loadStock.IncludeAutonumbering)
                            {
                                obj.Numbering = itemNumber.ToString();
                                itemNumber++;
                            }
                            AddObject(obj);
                            i++;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Inserts into the local ordered list and rewrites Pos as 1..n, writing only values that
        /// differ. The list is a copy, so the object reaches the collection source separately
        /// through AddObject, which callers run after this. Example: inserting at index 1 into rows
        /// at Pos 1, 2 gives Pos 1, 2, 3, with the old second row moved to 3.
        /// </summary>
        private void InsertStock(List<IPosition> list, int currentobj, ISupportLoadStock obj)
        {
            list.Insert(currentobj, (IPosition)obj);
            for (int i = 0; i < list.Count; i++)
            {
                IPosition o = list[i];
                if (o.Pos != i + 1) o.Pos = i + 1;
            }
        }
        /// <summary>
        /// Adds a row to the view's collection. Stock take detail rows that have a stock first get
        /// their balance and variance filled in; spacer rows without stock are added as they are.
        /// </summary>
        private void AddObject(ISupportLoadStock obj)
        {
            Session s = ((XPObjectSpace)ObjectSpace).Session;
            //Handle stock take
            if (obj.Stock != null && obj is StockTakeDetails)
            {
                // The stock take header is the current object of the detail view that owns this
                // nested list's object space.
                StockTake master = (View.ObjectSpace.Owner as DetailView).CurrentObject as StockTake;
                StockTakeDetails sd = obj as StockTakeDetails;
                // Balance is the sum of Qty over transactions for this stock dated on or before
                // the stock take date, at the header's location, or with no location when the
                // header has none. Example: transactions of 10 and -3 give a balance of 7, and a
                // counted Qty of 5 then gives a variance of -2.
                var ss = s.Query<StockTransactions>().Where(o =>
                  o.Stock == obj.Stock && (o.Location == master.StockLocation && master.StockLocation != null || master.StockLocation == null && o.Location == null) && o.TransactionDate <= master.StockTakeDate).ToList();
                sd.CurrentBalance = ss.Sum(o => o.Qty);
                sd.Variance = sd.Qty - sd.CurrentBalance;

                //Save first balance into PrevBalance, and PrevVariance if not in synch
                if (!master.IsTransferred)
                {
                    if (sd.PrevBalance != sd.CurrentBalance) sd.PrevBalance = sd.CurrentBalance;
                    if (sd.PrevVariance != sd.Variance) sd.PrevVariance = sd.Variance;
                }
                View.CollectionSource.Add(sd);
            }
            else View.CollectionSource.Add(obj);
        }

        /// <summary>
        /// Builds the stock query from the form: the form's own criteria plus a fixed filter. Each
        /// selection list that has entries adds a criterion limiting that field to the selected
        /// codes, after a Remove of the from/to range criterion for the same field.
        /// </summary>
        private List<Stocks> GetStockItems()
        {
            var criterias = new List<CriteriaOperator>();

            criterias.Add(CriteriaHelper.ConvertToCriteria(loadStock));

            // Only active stocks with no item type code and not bundled qualify.
            criterias.Add(CriteriaOperator.Parse("IsActive And (IsNull(ItemTypeCode) Or ItemTypeCode = '') And IsBundled = False"));

            // An empty selection list leaves that field's criteria as built from the form.
            if (loadStock.StockSelection.Count > 0)
            {
                criterias.Remove(CriteriaHelper.GetCriteria("StockCode", loadStock.StockFrom, loadStock.StockTo));
                criterias.Add(CriteriaHelper.GetCriteriaBySelection("StockCode", loadStock.StockSelection.Select(o => o.StockCode)));
            }
            if (loadStock.StockCategorySelection.Count > 0)
            {
                criterias.Remove(CriteriaHelper.GetCriteria("Category.CategoryCode", loadStock.StockCategoryFrom, loadStock.StockCategoryTo));
                criterias.Add(CriteriaHelper.GetCriteriaBySelection("Category.CategoryCode", loadStock.StockCategorySelection.Select(o => o.CategoryCode)));
            }
            if (loadStock.StockGroupSelection.Count > 0)
            {
                criterias.Remove(CriteriaHelper.GetCriteria("Group.GroupCode", loadStock.StockGroupFrom, loadStock.StockGroupTo));
                criterias.Add(CriteriaHelper.GetCriteriaBySelection("Group.GroupCode", loadStock.StockGroupSelection.Select(o => o.GroupCode)));
            }
            if (loadStock.StockClassSelection.Count > 0)
            {
                criterias.Remove(CriteriaHelper.GetCriteria("Class.ClassCode", loadStock.StockClassFrom, loadStock.StockClassTo));
                criterias.Add(CriteriaHelper.GetCriteriaBySelection("Class.ClassCode", loadStock.StockClassSelection.Select(o => o.ClassCode)));
            }
            if (loadStock.StockLocationSelection.Count > 0)
            {
                criterias.Remove(CriteriaHelper.GetCriteria("DefaultLocation.LocationCode", loadStock.StockLocationFrom, loadStock.StockLocationTo));
                criterias.Add(CriteriaHelper.GetCriteriaBySelection("DefaultLocation.LocationCode", loadStock.StockLocationSelection.Select(o => o.LocationCode)));
            }
            // GroupOperator joins with And by default, so every criterion must hold. Results are
            // filtered again for non-bundled items and sorted by stock code, which sets the insert
            // order.
            return ObjectSpace.GetObjects<Stocks>(new GroupOperator(criterias.ToArray())).Where(o => !o.IsBundled).OrderBy(o => o.StockCode).ToList();
        }
    }
}
