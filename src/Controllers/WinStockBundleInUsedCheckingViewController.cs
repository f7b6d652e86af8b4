/*
 * Makes some columns of a stock's bundle list read-only when the stock is in use elsewhere. It
 * runs on the bundle list nested in a Stocks detail view and checks the parent stock once its
 * controls exist. When ValidationHelper.ObjectInUseBy returns text, it hooks the grid's
 * CustomRowCellEdit. If the grid control does not exist yet, it waits for ControlsCreated.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Xpo;
using DevExpress.XtraGrid.Views.Grid;
using PelriNo.BO.Stock;
using PelriNo.Helpers;

namespace PelriNo.Stock.Win.Controllers
{
	public class WinStockBundleInUsedCheckingViewController : ObjectViewController<ListView, StockBundle>
	{
		public WinStockBundleInUsedCheckingViewController()
		{
			// Only the bundle list nested under Stocks is targeted, not other StockBundle lists.
			TargetViewId = nameof(Stocks) + "_" + nameof(StockBundle) + "_ListView";
		}

		protected override void OnViewControlsCreated()
		{
			base.OnViewControlsCreated();
			DetailView dv = ObjectSpace.Owner as DetailView;
			Stocks stocks = dv.CurrentObject as Stocks;
			if (stocks == null) return;			
				// Locking applies only when this call returns a non-empty string for the parent
				// stock.
				string result = ValidationHelper.ObjectInUseBy(((XPObjectSpace)ObjectSpace).Session, stocks, nameof(UOMs), nameof(StockUOMLinks), "StockBundles", nameof(StockSalesPriceHistory), nameof(StockPurchasePriceHistory));

				if (!string.IsNullOrEmpty(result))
				{
					GridListEditor editor = View.Editor as GridListEditor;
					if (editor != null)
					{
						// The grid control may not exist yet; in that case the handler is attached
						// once the editor raises ControlsCreated.
						if (editor.Control != null)
						{
							UpdateViewControls(editor.GridView);
						}
						else
						{
							editor.ControlsCreated += (sender, e) => UpdateViewControls(editor.GridView);
						}
					}
				}		
		}
		protected void UpdateViewControls(GridView gridView)
		{
			if (gridView != null)
			{
				gridView.CustomRowCellEdit += gridView_CustomRowCellEdit;
			}
		}
		private void gridView_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
		{
			// Columns are matched by name against these property names, and the matching columns'
			// editors are made read-only for each cell being edited.
			string[] disableColumns = new[] { nameof(StockBundle.SubItem), nameof(StockBundle.Qty), nameof(StockBundle.UOM), nameof(StockBundle.Project), nameof(StockBundle.StockLocation) };
			foreach (string item in disableColumns)
			{
				if (e.Column.Name == item) e.Column.ColumnEdit.ReadOnly = true;
			}
		}
	}
}
