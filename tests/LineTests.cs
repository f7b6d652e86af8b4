/*
 * Tests stock take lines and the editors around them: LoadStock inserting items into a stock take,
 * serial number entry for assembly and disassembly, packing editors whose decimals come from
 * settings, copying stock take variances into an adjustment through ReferenceNo, and profit margin
 * rows that expand into their sale lines. NewStockTake commits a stock take, optionally with one
 * line at Pos 1. Load opens that stock take, focuses its first line, runs LoadStock with filter
 * values the test fills in, accepts, and returns the lines ordered by Pos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using PelriNo.BO.Stock;
using PelriNo.Stock.BO;
using PelriNo.Stock.Win.Editors;
using SYSAVEL.ERP.Reports.Stocks.BO;
using Xunit;

namespace PelriNo.Stock.Win.Tests
{
    public class LineTests : JobTests
    {
        [Fact]
        public void LoadStockInsertsTheFittingItemsBelowTheFocusedLineWithTheirBalance()
        {
            StockLocations l1 = _ObjectSpace.CreateObject<StockLocations>(), l2 = _ObjectSpace.CreateObject<StockLocations>();
            Stocks a01 = Host.Stock(_ObjectSpace, "LA01");
            Host.Stock(_ObjectSpace, "LA02");
            // LA03 is inactive, LA04 is bundled and LA05 has item type S; the test expects none of
            // them to be loaded.
            Host.Stock(_ObjectSpace, "LA03").IsActive = false;
            Host.Stock(_ObjectSpace, "LA04").IsBundled = true;
            Host.Stock(_ObjectSpace, "LA05").ItemTypeCode = "S";
            // Each tuple gives location, day of the month and quantity for LA01; the stock take is
            // on day 5 at l1.
            foreach (Tuple<StockLocations, int, decimal> movement in new[] { Tuple.Create(l1, 1, 10m), Tuple.Create(l2, 1, 3m), Tuple.Create(l1, 9, 4m) })
            {
                StockTransactions transaction = _ObjectSpace.CreateObject<StockTransactions>();
                transaction.Stock = a01;
                transaction.Location = movement.Item1;
                transaction.TransactionDate = new DateTime(2026, 3, movement.Item2);
                transaction.Qty = movement.Item3;
            }
            StockTake stockTake = NewStockTake(l1, Host.Stock(_ObjectSpace, "LX01"));

            List<StockTakeDetails> lines = Load(stockTake, o => { o.StockFrom = "LA01"; o.StockTo = "LA99"; o.IncludeAutonumbering = true; o.StartFrom = 5; });
            // The existing line stays first, and the two loaded items follow it.
            Assert.Equal(new[] { "LX01", "LA01", "LA02" }, lines.Select(o => o.Stock.StockCode));
            Assert.Equal(new[] { 1, 2, 3 }, lines.Select(o => o.Pos));
            // Numbering starts at StartFrom for inserted lines only, and the existing line gets
            // none.
            Assert.Equal(new[] { null, "5", "6" }, lines.Select(o => o.Numbering));
            // Balance 10 counts only l1 movements up to the stock take day: the l2 movement and
            // the day-9 movement are left out.
            Assert.Equal(10m, lines[1].CurrentBalance);
            // Variance is counted quantity minus balance: 0 - 10 = -10, and PrevVariance starts at
            // the same value.
            Assert.Equal(-10m, lines[1].Variance);
            Assert.Equal(-10m, lines[1].PrevVariance);

            // With no existing line, nothing is focused, and LA01 is still loaded with the same
            // balance.
            lines = Load(NewStockTake(l1), o => { o.StockFrom = "LA01"; o.StockTo = "LA01"; });
            Assert.Equal(10m, lines.Single().CurrentBalance);
        }

        [Fact]
        public void LoadStockSelectionTakesThePlaceOfTheRange()
        {
            Host.Stock(_ObjectSpace, "SA01");
            Stocks c01 = Host.Stock(_ObjectSpace, "SC01");
            StockTake stockTake = NewStockTake(null, Host.Stock(_ObjectSpace, "SX01"));
            // The range alone would select SA01, but the selection replaces it;
            // SpaceBeforeInsertStock puts a line with no item before the inserted item.
            List<StockTakeDetails> lines = Load(stockTake, o => { o.StockFrom = "SA01"; o.StockTo = "SA99"; o.StockSelection.Add(c01); o.SpaceBeforeInsertStock = true; });
            Assert.Equal(new[] { "SX01", null, "SC01" }, lines.Select(o => o.Stock?.StockCode));
        }

        [Fact]
        public void SerialNumbersAreWrittenBackThroughTheDialogAndClearedWithTheItem()
        {
            Stocks stock = Host.Stock(_ObjectSpace, "NA01");
            StockAssembly assembly = _ObjectSpace.CreateObject<StockAssembly>();
            assembly.Stock = stock;
            Window window = Host.Show(_Application, _Application.CreateDetailView(_ObjectSpace, assembly));
            // SerialNoCol's button opens the serial number dialog, whose view is the StockIn
            // variant for an assembly.
            ButtonEdit serialNo = (ButtonEdit)Host.Item<ViewItem>(window, "SerialNoCol").Control;
            serialNo.PerformClick(serialNo.Properties.Buttons[0]);
            Window dialog = _Application.ShowViewStrategy.Windows.Last();
            Assert.Equal("StockInOutSerialNo_DetailView_StockIn", dialog.View.Id);
            // One serial number per line; they come back joined with a comma and a space.
            Host.Edit(dialog, "SerialNumbers", "SN1" + Environment.NewLine + "SN2");
            Host.Accept(dialog);
            Assert.Equal("SN1, SN2", assembly.SerialNumber);
            Assert.Equal("SN1, SN2", serialNo.Text);
            // The serial numbers are written to the object in memory only; the assembly is never
            // saved.
            Assert.Null(new Session().GetObjectByKey<StockAssembly>(assembly.Id));

            assembly.SerialNumberRef1 = "R1";
            // Clearing the item clears all three serial fields to empty strings and disables the
            // button editor.
            assembly.Stock = null;
            Assert.Equal(new[] { "", "", "" }, new[] { assembly.SerialNumber, assembly.SerialNumberRef1, assembly.SerialNumberRef2 });
            Assert.False(serialNo.Enabled);

            StockDisassembly disassembly = _ObjectSpace.CreateObject<StockDisassembly>();
            disassembly.Stock = stock;
            serialNo = (ButtonEdit)Host.Item<ViewItem>(Host.Show(_Application, _Application.CreateDetailView(_ObjectSpace, disassembly)), "SerialNoCol").Control;
            serialNo.PerformClick(serialNo.Properties.Buttons[0]);
            // A disassembly opens the StockOut variant instead.
            Assert.Equal("StockInOutSerialNo_DetailView_StockOut", _Application.ShowViewStrategy.Windows.Last().View.Id);
        }

        [Fact]
        public void PackingEditorsTakeTheirDecimalsFromTheSettings()
        {
            // Aliases route these two properties to the two packing editors under test.
            _Application.ModelEditorAliases["StockTakeDetails.Qty"] = "PackingStockPropertyEditor";
            _Application.ModelEditorAliases["StockTakeDetails.CurrentBalance"] = "PackingQtyStockPropertyEditor";
            Host.Setting("PackingDecimalPointInStock", "2");
            Host.Setting("PackingQtyDecimalPointInStock", "3");
            StockTakeDetails line = _ObjectSpace.CreateObject<StockTakeDetails>();
            line.Qty = 3.5m;
            line.CurrentBalance = 2m;
            Window window = Host.Show(_Application, _Application.CreateDetailView(_ObjectSpace, line));
            Assert.IsType<PackingStockPropertyEditor>(Host.Item<PropertyEditor>(window, "Qty"));
            // Qty uses the packing setting (2 decimals) and CurrentBalance the packing quantity
            // setting (3 decimals): 3.5 shows as 3.50 and 2 as 2.000.
            Assert.Equal(new[] { "3.50", "2.000" }, new[] { "Qty", "CurrentBalance" }.Select(id => ((TextEdit)Host.Item<PropertyEditor>(window, id).Control).Text));
            Host.Edit(window, "Qty", 0m);
            // A zero value shows as empty text.
            Assert.Equal("", ((TextEdit)Host.Item<PropertyEditor>(window, "Qty").Control).Text);

            Host.Setting("PackingDecimalPointInStock", null);
            // A new object space and window, so the editor reads the cleared setting afresh.
            IObjectSpace objectSpace = _Application.CreateObjectSpace();
            line = objectSpace.CreateObject<StockTakeDetails>();
            line.Qty = 12.5m;
            window = Host.Show(_Application, _Application.CreateDetailView(objectSpace, line));
            // With no setting, no decimals are shown, and 12.5 appears as 13.
            Assert.Equal("13", ((TextEdit)Host.Item<PropertyEditor>(window, "Qty").Control).Text);
        }

        [Fact]
        public void ReferenceNoCopiesTheStockTakeVariancesIntoTheAdjustment()
        {
            StockTake stockTake = NewStockTake(_ObjectSpace.CreateObject<StockLocations>());
            stockTake.StockTakeNo = "ST1";
            // Each tuple gives item code and variance; the zero-variance line should not be
            // copied.
            foreach (Tuple<string, decimal> variance in new[] { Tuple.Create("TA01", -2m), Tuple.Create("TA02", 0m), Tuple.Create("TC01", 3m) })
            {
                StockTakeDetails line = _ObjectSpace.CreateObject<StockTakeDetails>();
                line.Stock = Host.Stock(_ObjectSpace, variance.Item1);
                line.Variance = variance.Item2;
                // Pos continues from the lines already on the stock take.
                line.Pos = stockTake.Details.Count() + 1;
                stockTake.Details.Add(line);
            }
            StockTakeAdjustment adjustment = _ObjectSpace.CreateObject<StockTakeAdjustment>();
            _ObjectSpace.CommitChanges();
            Window window = Host.ShowDetail(_Application, adjustment);
            ButtonEdit referenceNo = (ButtonEdit)Host.Item<StockTakeAdjustmentReferenceNoPropertyEditor>(window, "ReferenceNo").Control;

            // Accepting without choosing a stock take copies nothing.
            referenceNo.PerformClick(referenceNo.Properties.Buttons[0]);
            Host.Accept(_Application.ShowViewStrategy.Windows.Last());
            StockTakeAdjustment shown = (StockTakeAdjustment)window.View.CurrentObject;
            Assert.Empty(shown.Details);

            referenceNo.PerformClick(referenceNo.Properties.Buttons[0]);
            Window dialog = _Application.ShowViewStrategy.Windows.Last();
            Host.Edit(dialog, "StockTake", dialog.View.ObjectSpace.GetObjectByKey<StockTake>(stockTake.Id));
            Host.Accept(dialog);
            // Each line with a nonzero variance becomes one adjustment line whose Qty is that
            // variance.
            Assert.Equal(new[] { "TA01 -2", "TC01 3" }, shown.Details.Select(o => o.Stock.StockCode + " " + o.Qty).OrderBy(t => t));
            Assert.Equal("ST1", referenceNo.Text);
            // The stock take is marked as transferred in the view's session only; neither that
            // flag nor the copied lines are saved.
            Assert.True(shown.Session.GetObjectByKey<StockTake>(stockTake.Id).IsTransferred);
            Assert.False(new Session().GetObjectByKey<StockTake>(stockTake.Id).IsTransferred);
            Assert.Empty(new Session().GetObjectByKey<StockTakeAdjustment>(adjustment.Id).Details);
        }

        [Fact]
        public void ProfitMarginRowExpandsToItsSaleLinesWithTotals()
        {
            // SaleQty takes three decimals from this setting.
            Host.Setting("QtyDecimalPointInStock", "3");
            // The master and its details are built in memory and handed to the list through its
            // collection source.
            ItemProfitMarginMaster master = new ItemProfitMarginMaster();
            master.Details.Add(new ItemProfitMarginDetail { StockCode = "A01", SaleQty = 2, UnitPrice = 10.00m, NetAmount = 20.00m, NetCost = 12.00m });
            master.Details.Add(new ItemProfitMarginDetail { StockCode = "A02", SaleQty = 1, UnitPrice = 5.00m, NetAmount = 5.00m, NetCost = 5.00m });
            CollectionSource masters = new CollectionSource(_ObjectSpace, typeof(ItemProfitMarginMaster));
            masters.Add(master);
            GridView grid = ((ListView)Host.Show(_Application, _Application.CreateListView("ItemProfitMarginMaster_ListView", masters, true)).View).Editor.GridView;
            grid.ExpandMasterRow(0);
            GridView detail = grid.GetDetailView(0, 0);
            // ProfitLoss is NetAmount - NetCost and Margin is ProfitLoss / NetAmount × 100: 20 -
            // 12 = 8 and 8 / 20 = 40.00%, while 5 - 5 gives 0 and 0.
            Assert.Equal(new[] { "2.000 10.00 8.00 40.00", "1.000 5.00 0.00 0.00" },
                Enumerable.Range(0, detail.RowCount).Select(i => string.Join(" ", new[] { "SaleQty", "UnitPrice", "ProfitLoss", "Margin" }.Select(f => detail.GetRowCellDisplayText(i, f)))));
            // Footers: a count of 2 lines, 20 + 5 = 25, 12 + 5 = 17 and 8 + 0 = 8.
            Assert.Equal(new[] { "2", "25.00", "17.00", "8.00" }, new[] { "StockCode", "NetAmount", "NetCost", "ProfitLoss" }.Select(f => detail.Columns[f].SummaryText));
            Assert.All(detail.Columns, c => Assert.False(c.OptionsColumn.AllowEdit));
        }

        /// <summary>
        /// The stock take day (5) falls between the movement days used above, so later movements
        /// are left out of the balance.
        /// </summary>
        private StockTake NewStockTake(StockLocations location, Stocks firstItem = null)
        {
            StockTake stockTake = _ObjectSpace.CreateObject<StockTake>();
            stockTake.StockLocation = location;
            stockTake.StockTakeDate = new DateTime(2026, 3, 5);
            if (firstItem != null)
            {
                StockTakeDetails line = _ObjectSpace.CreateObject<StockTakeDetails>();
                line.Stock = firstItem;
                line.Pos = 1;
                stockTake.Details.Add(line);
            }
            _ObjectSpace.CommitChanges();
            return stockTake;
        }

        private List<StockTakeDetails> Load(StockTake stockTake, Action<LoadStock> filter)
        {
            ListView lines = Host.Item<ListPropertyEditor>(Host.ShowDetail(_Application, stockTake), "Details").ListView;
            // Focuses the first line (null when there is none) so that loaded items go below it.
            lines.Editor.FocusedObject = lines.CollectionSource.List.Cast<object>().FirstOrDefault();
            // The action is found in the frame of the Details list in the window that was just
            // shown.
            Host.Action<PopupWindowShowAction>(Host.Item<ListPropertyEditor>(_Application.ShowViewStrategy.Windows.Last(), "Details").Frame, "LoadStock").DoExecute();
            Window dialog = _Application.ShowViewStrategy.Windows.Last();
            // The test fills the dialog's LoadStock object with its range, selection and numbering
            // options.
            filter((LoadStock)dialog.View.CurrentObject);
            Host.Accept(dialog);
            // Lines are read back from the stock take's own list, so inserted rows are seen
            // without saving.
            return lines.CollectionSource.List.Cast<StockTakeDetails>().OrderBy(o => o.Pos).ToList();
        }
    }
}
