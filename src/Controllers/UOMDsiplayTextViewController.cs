/*
 * In UOMs list views shown by a grid editor, changes the text of the Rate column to the value
 * formatted with the column editor's edit mask, followed by the row's Stock.UOMCode. The grid
 * handler is attached right away if the grid view exists, or once the editor raises
 * ControlsCreated. Only the display text changes; the stored value is left as it is.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Editors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors.Repository;
using PelriNo.BO.Stock;

namespace PelriNo.Stock.Win.Controllers
{
    public class UOMDsiplayTextViewController : ViewController<ListView>
    {
        public UOMDsiplayTextViewController()
            : base()
        {
            this.TargetObjectType = typeof(UOMs);
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            GridListEditor _listEditor = View.Editor as GridListEditor;
            if (_listEditor != null)
            {
                if (_listEditor.GridView != null)
                {
                    CustomizeGridView(_listEditor.GridView);
                }
                else
                {
                    // The grid view may not exist yet when the view's controls are created, so the
                    // hook waits for the editor's own controls.
                    _listEditor.ControlsCreated += delegate(object s, EventArgs e) { CustomizeGridView(_listEditor.GridView); };
                }
            }
        }
        private void CustomizeGridView(GridView gridView)
        {
            if (gridView != null)
            {
                gridView.CustomColumnDisplayText += new CustomColumnDisplayTextEventHandler(gridView_CustomColumnDisplayText);
            }
        }
        private void gridView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)    // View some data from some columns
        {
            if (e.Column.FieldName == "Rate")
            {
                GridView _view = (GridView)sender;
                // Maps the data-source index to a grid row handle and then to the row object, so
                // the lookup follows the grid's current sort and filter.
                UOMs _row = _view.GetRow(_view.GetRowHandle(e.ListSourceRowIndex)) as UOMs;
                // Rows without a Stock, and empty values, keep the grid's default text.
                if (_row != null && _row.Stock != null)
                {
                    if (e.Value != null)
                    {
                        String _Mask = ((RepositoryItemTextEdit)e.Column.ColumnEdit).Mask.EditMask;
                        // The cast unboxes, so the value must be a decimal; e.g. 12.5 with mask
                        // "n2" and UOMCode "PCS" displays "12.50 PCS".
                        e.DisplayText = String.Format("{0} {1}", ((Decimal)e.Value).ToString(_Mask), _row.Stock.UOMCode);
                    }
                }
            }
        }
    }
}
