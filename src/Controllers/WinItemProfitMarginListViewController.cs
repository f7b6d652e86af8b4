/*
 * Turns the grid of an ItemProfitMarginMaster list view into a master-detail grid in which each
 * master row expands into a read-only child grid of its Details. The master view's events report
 * one relation per row, named "DetailData", and return the row's Details as the child list. A
 * GridView registered in the level tree under that same name sets the child grid's columns, order,
 * formats and footer totals. Only rows with an invalid handle are treated as having no details.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Editors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;
using SYSAVEL.ERP.Reports.Stocks.BO;

namespace PelriNo.Stock.Win.Controllers
{
    public class WinItemProfitMarginListViewController : ObjectViewController<ListView, ItemProfitMarginMaster>
    {
        public WinItemProfitMarginListViewController()
            : base()
        {
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // The direct cast throws if the list view uses any other editor.
            GridListEditor _listEditor = (GridListEditor)View.Editor;
            CustomizeView(_listEditor.Grid, _listEditor.GridView);
        }
        private void CustomizeView(GridControl gridControl, GridView masterView)
        {
            masterView.OptionsView.ShowDetailButtons = true;
            masterView.OptionsDetail.ShowDetailTabs = false;
            // Master-view mode must be on for the relation events below to be raised and rows to
            // expand.
            masterView.OptionsDetail.EnableMasterViewMode = true;

            // Data
            masterView.MasterRowGetRelationName += new MasterRowGetRelationNameEventHandler(MasterView_MasterRowGetRelationName);
            masterView.MasterRowGetRelationCount += new MasterRowGetRelationCountEventHandler(MasterView_MasterRowGetRelationCount);
            masterView.MasterRowEmpty += new MasterRowEmptyEventHandler(MasterView_MasterRowEmpty);
            masterView.MasterRowGetChildList += new MasterRowGetChildListEventHandler(MasterView_MasterRowGetChildList);

            // The node name must match the relation name returned for valid rows, or the grid
            // would not use this view for the child rows.
            GridView _detailView = new GridView(gridControl);
            gridControl.LevelTree.Nodes.Add("DetailData", _detailView);
            _detailView.OptionsView.ShowDetailButtons = false;
            _detailView.OptionsView.ShowGroupPanel = false;
            // The footer must be shown for the summaries added at the end to appear.
            _detailView.OptionsView.ShowFooter = true;

            // Hide extra columns
            _detailView.Columns.AddField("StockName").Visible = false;
            _detailView.Columns.AddField("CategoryCode").Visible = false;
            _detailView.Columns.AddField("CategoryName").Visible = false;
            _detailView.Columns.AddField("GroupCode").Visible = false;
            _detailView.Columns.AddField("GroupName").Visible = false;
            _detailView.Columns.AddField("ClassCode").Visible = false;
            _detailView.Columns.AddField("ClassName").Visible = false;
            _detailView.Columns.AddField("CurrentBalance").Visible = false;
            _detailView.Columns.AddField("AgentName").Visible = false;
            _detailView.Columns.AddField("DocType").Visible = false;
            _detailView.Columns.AddField("CustomerName").Visible = false;

            // Unhide required columns
            _detailView.Columns.AddField(nameof(ItemProfitMarginDetail.StockCode)).VisibleIndex = 0;
            _detailView.Columns.AddField(nameof(ItemProfitMarginDetail.UOM)).VisibleIndex = 1;
            _detailView.Columns.AddField(nameof(ItemProfitMarginDetail.SaleQty)).VisibleIndex = 2;
            _detailView.Columns.AddField(nameof(ItemProfitMarginDetail.UnitPrice)).VisibleIndex = 3;
            _detailView.Columns.AddField(nameof(ItemProfitMarginDetail.NetAmount)).VisibleIndex = 4;
            _detailView.Columns.AddField(nameof(ItemProfitMarginDetail.UnitCost)).VisibleIndex = 5;
            _detailView.Columns.AddField(nameof(ItemProfitMarginDetail.NetCost)).VisibleIndex = 6;
            _detailView.Columns.AddField(nameof(ItemProfitMarginDetail.ProfitLoss)).VisibleIndex = 7;
            _detailView.Columns.AddField(nameof(ItemProfitMarginDetail.Margin)).VisibleIndex = 8;
            _detailView.Columns.AddField(nameof(ItemProfitMarginDetail.CustomerCode)).VisibleIndex = 9;
            _detailView.Columns.AddField(nameof(ItemProfitMarginDetail.DocumentCode)).VisibleIndex = 10;
            _detailView.Columns.AddField(nameof(ItemProfitMarginDetail.AgentCode)).VisibleIndex = 11;

            // Format columns
            _detailView.Columns[nameof(ItemProfitMarginDetail.SaleQty)].DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            _detailView.Columns[nameof(ItemProfitMarginDetail.UnitPrice)].DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            _detailView.Columns[nameof(ItemProfitMarginDetail.UnitCost)].DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            _detailView.Columns[nameof(ItemProfitMarginDetail.NetCost)].DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            _detailView.Columns[nameof(ItemProfitMarginDetail.Margin)].DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;

            // Quantity uses the shared stock quantity format; the money columns below use N2, e.g.
            // 1234.5 shows as "1,234.50" under an English culture.
            _detailView.Columns[nameof(ItemProfitMarginDetail.SaleQty)].DisplayFormat.FormatString = SYSAVEL.ERP.Reports.Stocks.Files.StockReportHelper.GetStockQtyFormat();
            _detailView.Columns[nameof(ItemProfitMarginDetail.UnitPrice)].DisplayFormat.FormatString = "{0:N2}";
            _detailView.Columns[nameof(ItemProfitMarginDetail.UnitCost)].DisplayFormat.FormatString = "{0:N2}";
            _detailView.Columns[nameof(ItemProfitMarginDetail.NetCost)].DisplayFormat.FormatString = "{0:N2}";
            _detailView.Columns[nameof(ItemProfitMarginDetail.Margin)].DisplayFormat.FormatString = "{0:N2}";

            // ToList takes a snapshot of the columns, hidden ones included, so every column in the
            // child grid is read-only.
            foreach (var _Column in _detailView.Columns.ToList())
            {
                _Column.OptionsColumn.AllowEdit = false;
            }

            // The footer shows a row count under StockCode and totals of NetAmount, NetCost and
            // ProfitLoss with two decimals.
            _detailView.Columns[nameof(ItemProfitMarginDetail.StockCode)].Summary.Add(DevExpress.Data.SummaryItemType.Count, nameof(ItemProfitMarginDetail.StockCode));
            _detailView.Columns[nameof(ItemProfitMarginDetail.NetAmount)].Summary.Add(DevExpress.Data.SummaryItemType.Sum, nameof(ItemProfitMarginDetail.NetAmount), "{0:n2}");
            _detailView.Columns[nameof(ItemProfitMarginDetail.NetCost)].Summary.Add(DevExpress.Data.SummaryItemType.Sum, nameof(ItemProfitMarginDetail.NetCost), "{0:n2}");
            _detailView.Columns[nameof(ItemProfitMarginDetail.ProfitLoss)].Summary.Add(DevExpress.Data.SummaryItemType.Sum, nameof(ItemProfitMarginDetail.ProfitLoss), "{0:n2}");
        }

        private void MasterView_MasterRowGetChildList(object sender, MasterRowGetChildListEventArgs e)
        {
            // An invalid handle leaves ChildList unset, so that row gets no child rows.
            if (e.RowHandle == GridControl.InvalidRowHandle) return;
            GridView _mview = (GridView)sender;
            ItemProfitMarginMaster _master = (ItemProfitMarginMaster)_mview.GetRow(e.RowHandle);
            // The Details collection is copied into a list that the child grid binds to.
            e.ChildList = _master.Details.ToList();
        }

        private void MasterView_MasterRowEmpty(object sender, MasterRowEmptyEventArgs e)
        {
            // Every valid row counts as non-empty, so its expand button shows even when Details
            // holds no items.
            e.IsEmpty = (e.RowHandle == GridControl.InvalidRowHandle);
        }

        private void MasterView_MasterRowGetRelationCount(object sender, MasterRowGetRelationCountEventArgs e)
        {
            // Each master row has exactly one child level.
            e.RelationCount = 1;
        }

        private void MasterView_MasterRowGetRelationName(object sender, MasterRowGetRelationNameEventArgs e)
        {
            // An empty name for invalid handles leaves them with no relation; valid rows map to
            // the level-tree node added above.
            if (e.RowHandle == GridControl.InvalidRowHandle)
                e.RelationName = "";
            else
                e.RelationName = "DetailData";
        }
    }
}
