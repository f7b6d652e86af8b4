/*
 * Tests the stock item screens: merging one item or location into another, the journal form opened
 * from an item, reorder levels by location, the display of unit rates, and locking of bundle
 * component columns. Each test commits its data in _ObjectSpace, opens windows through Host, runs
 * actions and dialogs there, and then checks what was stored through a new Session, which reads
 * saved state only. AddReorderLevel and StartEdit open a new dialog or detail view on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.Xpo;
using DevExpress.XtraGrid.Views.Grid;
using PelriNo.BO.Stock;
using SYSAVEL.ERP.Win.Forms.Stocks;
using Xunit;

namespace PelriNo.Stock.Win.Tests
{
    public class ItemTests : JobTests
    {
        [Fact]
        public void MergeMovesEveryReferenceOntoTheToItem()
        {
            // Two transactions and one unit of measure all point at MA01, so the merge must move
            // each kind of reference.
            Stocks a01 = Host.Stock(_ObjectSpace, "MA01"), a02 = Host.Stock(_ObjectSpace, "MA02");
            StockTransactions first = _ObjectSpace.CreateObject<StockTransactions>(), second = _ObjectSpace.CreateObject<StockTransactions>();
            UOMs uom = _ObjectSpace.CreateObject<UOMs>();
            first.Stock = second.Stock = uom.Stock = a01;
            _ObjectSpace.CommitChanges();
            // The list gets an object space of its own, so it has to refresh to show the merge.
            Window list = Host.Show(_Application, _Application.CreateListView("Stocks_ListView", new CollectionSource(_Application.CreateObjectSpace(), typeof(Stocks)), true));
            Host.Action<PopupWindowShowAction>(list, "MergeItemAction").DoExecute();
            Window dialog = _Application.ShowViewStrategy.Windows.Last();
            // Objects for the editors are fetched in the dialog's object space, not in
            // _ObjectSpace.
            Host.Edit(dialog, "FromItem", dialog.View.ObjectSpace.GetObjectByKey<Stocks>(a01.Id));
            // From and To are the same item here; accepting leaves the dialog open.
            Host.Edit(dialog, "ToItem", dialog.View.ObjectSpace.GetObjectByKey<Stocks>(a01.Id));
            Host.Accept(dialog);
            Assert.Contains(dialog, _Application.ShowViewStrategy.Windows);

            // With a different target, the second accept performs the merge.
            Host.Edit(dialog, "ToItem", dialog.View.ObjectSpace.GetObjectByKey<Stocks>(a02.Id));
            Host.Accept(dialog);
            Session saved = new Session();
            // Every reference now points at MA02 and MA01 itself is deleted.
            Assert.All(new[] { first.Id, second.Id }, id => Assert.Equal(a02.Id, saved.GetObjectByKey<StockTransactions>(id).Stock.Id));
            Assert.Equal(a02.Id, saved.GetObjectByKey<UOMs>(uom.Id).Stock.Id);
            Assert.Null(saved.GetObjectByKey<Stocks>(a01.Id));
            // The list reflects the merge without being reopened, and the dialog has closed.
            List<string> codes = ((ListView)list.View).CollectionSource.List.Cast<Stocks>().Select(o => o.StockCode).ToList();
            Assert.Contains("MA02", codes);
            Assert.DoesNotContain("MA01", codes);
            Assert.DoesNotContain(dialog, _Application.ShowViewStrategy.Windows);
        }

        [Fact]
        public void MergeOfLocationsWithoutToItemIsRefused()
        {
            StockTransactions transaction = _ObjectSpace.CreateObject<StockTransactions>();
            StockLocations location = _ObjectSpace.CreateObject<StockLocations>();
            _ObjectSpace.CommitChanges();
            Window list = Host.Show(_Application, _Application.CreateListView("StockLocations_ListView", new CollectionSource(_Application.CreateObjectSpace(), typeof(StockLocations)), true));
            Host.Action<PopupWindowShowAction>(list, "MergeItemAction").DoExecute();
            Window dialog = _Application.ShowViewStrategy.Windows.Last();
            // Only FromItem is set, so accepting must be refused with the message below.
            Host.Edit(dialog, "FromItem", dialog.View.ObjectSpace.GetObjectByKey<StockLocations>(location.Id));
            Assert.Equal("Please select item to merge!", Assert.Throws<UserFriendlyException>(() => Host.Accept(dialog)).Message);
            Assert.Contains(dialog, _Application.ShowViewStrategy.Windows);
            // The transaction was created without a location and still has none.
            Assert.Null(new Session().GetObjectByKey<StockTransactions>(transaction.Id).Location);
        }

        [Fact]
        public void MoreInfoShowsTheItemsJournalAndFollowsStockControl()
        {
            Stocks a01 = Host.Stock(_ObjectSpace, "JA01"), a02 = Host.Stock(_ObjectSpace, "JA02");
            // Each tuple gives item, day of the month and quantity: MA01-style item JA01 gets days
            // 2, 1 and 2 with quantities 3, 1 and 2, and JA02 gets one entry.
            foreach (Tuple<Stocks, int, decimal> line in new[] { Tuple.Create(a01, 2, 3m), Tuple.Create(a01, 1, 1m), Tuple.Create(a02, 1, 9m), Tuple.Create(a01, 2, 2m) })
            {
                StockTransactions transaction = _ObjectSpace.CreateObject<StockTransactions>();
                transaction.Stock = line.Item1;
                transaction.TransactionDate = new DateTime(2026, 1, line.Item2);
                transaction.Qty = line.Item3;
            }
            _ObjectSpace.CommitChanges();
            Window window = Host.ShowDetail(_Application, a01);
            SimpleAction moreInfo = Host.Action<SimpleAction>(window, "Stock Show More Info");
            string caption = null;
            List<object> quantities = null;
            EventHandler idle = null;
            // The journal form is read from an Application.Idle handler that runs while the form
            // is open; it collects the caption and the third column of each grid row and then
            // closes the form.
            idle = (s, e) =>
            {
                // Unhooks first so the handler runs once; a second run would find no open form and
                // Single would throw.
                System.Windows.Forms.Application.Idle -= idle;
                StockJournals form = System.Windows.Forms.Application.OpenForms.OfType<StockJournals>().Single();
                caption = form.Text;
                quantities = form.Controls.OfType<System.Windows.Forms.DataGridView>().Single().Rows.Cast<System.Windows.Forms.DataGridViewRow>().Select(r => r.Cells[2].Value).ToList();
                form.Close();
            };
            System.Windows.Forms.Application.Idle += idle;
            moreInfo.DoExecute();
            Assert.Equal("InquiryStockJournal：JA01", caption);
            // Only JA01's entries, in day order: day 1 (1), then the two day-2 entries as created
            // (3, 2).
            Assert.Equal(new object[] { 1m, 3m, 2m }, quantities);

            Stocks shown = (Stocks)window.View.CurrentObject;
            // Enabled follows StockControl on the shown object at once, without reopening the
            // view.
            shown.StockControl = false;
            Assert.False(moreInfo.Enabled.ResultValue);
            shown.StockControl = true;
            Assert.True(moreInfo.Enabled.ResultValue);
        }

        [Fact]
        public void ReorderSettingSavesNewLevelsAndRefusesDuplicates()
        {
            // The reorder action is enabled only with this strategy set and StockControl on.
            Host.Setting("StockReorderLevelStrategy", "ByLocation");
            Stocks a01 = Host.Stock(_ObjectSpace, "RA01");
            StockLocations l1 = _ObjectSpace.CreateObject<StockLocations>(), l2 = _ObjectSpace.CreateObject<StockLocations>(), l3 = _ObjectSpace.CreateObject<StockLocations>();
            // A level for l1 already exists, so adding l1 again below must be refused.
            StockReorderByLocation existing = _ObjectSpace.CreateObject<StockReorderByLocation>();
            existing.Stock = a01;
            existing.StockLocation = l1;
            _ObjectSpace.CommitChanges();
            Window window = Host.ShowDetail(_Application, a01);
            SimpleAction setting = Host.Action<SimpleAction>(window, "Stock Reorder Level by Location Setting");

            Window dialog = AddReorderLevel(setting, l2, 5);
            // A blank row created straight in the dialog's object space does not join the dialog's
            // list.
            StockReorderByLocation blank = dialog.View.ObjectSpace.CreateObject<StockReorderByLocation>();
            Assert.Single(((ListView)dialog.View).CollectionSource.List);
            Host.Accept(dialog);
            // One existing level plus the new l2 level makes two, and the blank row is not given
            // the item.
            Assert.Equal(2, new Session().Query<StockReorderByLocation>().Count(o => o.Stock != null && o.Stock.Id == a01.Id));
            Assert.Null(blank.Stock);

            dialog = AddReorderLevel(setting, l1, 7);
            Assert.Equal("Stock reorder level by location already exist.", Assert.Throws<UserFriendlyException>(() => Host.Accept(dialog)).Message);
            Assert.Equal(2, new Session().Query<StockReorderByLocation>().Count(o => o.Stock != null && o.Stock.Id == a01.Id));

            dialog = AddReorderLevel(setting, l3, 1);
            // Two l3 rows in one dialog are refused as well, and nothing from that dialog is
            // saved, so the count stays at two.
            dialog.View.ObjectSpace.CreateObject<StockReorderByLocation>().StockLocation = dialog.View.ObjectSpace.GetObjectByKey<StockLocations>(l3.Id);
            Assert.Throws<UserFriendlyException>(() => Host.Accept(dialog));
            Assert.Equal(2, new Session().Query<StockReorderByLocation>().Count(o => o.Stock != null && o.Stock.Id == a01.Id));
        }

        [Fact]
        public void ReorderSettingIsDisabledWithoutAStrategyOrStockControl()
        {
            // With no strategy stored, the action is disabled even for a stock-controlled item.
            Host.Setting("StockReorderLevelStrategy", null);
            Stocks a01 = Host.Stock(_ObjectSpace, "RB01");
            _ObjectSpace.CommitChanges();
            Assert.False(Host.Action<SimpleAction>(Host.ShowDetail(_Application, a01), "Stock Reorder Level by Location Setting").Enabled.ResultValue);

            Host.Setting("StockReorderLevelStrategy", "ByLocation");
            // The strategy is back, but StockControl is off; ShowDetail reloads the committed
            // change.
            a01.StockControl = false;
            _ObjectSpace.CommitChanges();
            Assert.False(Host.Action<SimpleAction>(Host.ShowDetail(_Application, a01), "Stock Reorder Level by Location Setting").Enabled.ResultValue);
        }

        [Fact]
        public void UomRatesShowTheBaseUnitCode()
        {
            Stocks a01 = Host.Stock(_ObjectSpace, "UA01");
            // PCS is the base unit code that rate texts should carry.
            a01.UOMCode = "PCS";
            foreach (decimal rate in new[] { 1m, 12m, 5m })
            {
                UOMs uom = _ObjectSpace.CreateObject<UOMs>();
                uom.UOMCode = "UT";
                uom.Rate = rate;
                // The rate-5 row has no item, so it has no base unit to show.
                uom.Stock = rate == 5m ? null : a01;
            }
            _ObjectSpace.CommitChanges();
            CollectionSource uoms = new CollectionSource(_Application.CreateObjectSpace(), typeof(UOMs));
            // Narrows the list to the UT rows created above.
            uoms.SetCriteria("Test", "UOMCode = 'UT'");
            GridView grid = ((ListView)Host.Show(_Application, _Application.CreateListView("UOMs_ListView", uoms, true)).View).Editor.GridView;
            // Rows with an item show the rate with two decimals plus the item's unit code, and the
            // row without one shows the bare number; both sides are sorted, so row order does not
            // matter.
            Assert.Equal(new[] { "1.00 PCS", "12.00 PCS", "5" }.OrderBy(t => t), Enumerable.Range(0, grid.RowCount).Select(i => grid.GetRowCellDisplayText(i, "Rate")).OrderBy(t => t));
        }

        [Fact]
        public void BundleComponentsLockOnceTheItemIsInUse()
        {
            Stocks bundle = Host.Stock(_ObjectSpace, "BK01");
            foreach (string code in new[] { "BS01", "BS02" })
            {
                StockBundle line = _ObjectSpace.CreateObject<StockBundle>();
                line.Stock = bundle;
                line.SubItem = Host.Stock(_ObjectSpace, code);
                line.Qty = 1;
            }
            // A unit of measure and a sales price record do not lock the components: Qty is still
            // editable.
            _ObjectSpace.CreateObject<UOMs>().Stock = bundle;
            _ObjectSpace.CreateObject<StockSalesPriceHistory>().Stock = bundle;
            _ObjectSpace.CommitChanges();
            Assert.True(StartEdit(bundle, "Qty"));

            // Once a stock transaction uses the bundle, the component columns listed below lock,
            // while the Stock column stays editable.
            _ObjectSpace.CreateObject<StockTransactions>().Stock = bundle;
            _ObjectSpace.CommitChanges();
            Assert.All(new[] { "SubItem", "Qty", "UOM", "Project", "StockLocation" }, column => Assert.False(StartEdit(bundle, column)));
            Assert.True(StartEdit(bundle, "Stock"));
        }

        /// <summary>
        /// Runs the setting action to open a new dialog and adds one row to it; nothing is saved
        /// until the dialog is accepted.
        /// </summary>
        private Window AddReorderLevel(SimpleAction setting, StockLocations location, decimal level)
        {
            setting.DoExecute();
            Window dialog = _Application.ShowViewStrategy.Windows.Last();
            StockReorderByLocation row = dialog.View.ObjectSpace.CreateObject<StockReorderByLocation>();
            row.StockLocation = dialog.View.ObjectSpace.GetObjectByKey<StockLocations>(location.Id);
            row.ReorderLevel = level;
            return dialog;
        }

        /// <summary>
        /// Opens a new detail view on each call, so the grid reflects what has been saved;
        /// IsEditing tells whether ShowEditor could open an editor in the focused column.
        /// </summary>
        private bool StartEdit(Stocks bundle, string column)
        {
            GridView grid = Host.Item<ListPropertyEditor>(Host.ShowDetail(_Application, bundle), "StockBundle").ListView.Editor.GridView;
            grid.FocusedColumn = grid.Columns[column];
            grid.ShowEditor();
            return grid.IsEditing;
        }
    }
}
