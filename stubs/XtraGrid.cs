// Stand-in for the WinForms grid library: not the library. A grid view shows the rows of its data
// source; a master row expands into the level view named by its relation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridLevelNode
    {
        public Dictionary<string, GridView> Nodes { get; } = new Dictionary<string, GridView>();
    }

    public class GridControl : System.Windows.Forms.Control
    {
        public const int InvalidRowHandle = -2147483648;

        public GridLevelNode LevelTree { get; } = new GridLevelNode();

        public GridView MainView { get; set; }

        public IList DataSource
        {
            get { return MainView.DataSource; }
            set { MainView.DataSource = value; }
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
    }

    public class GridColumnSummaryItem
    {
        public SummaryItemType SummaryType { get; set; }

        public string FieldName { get; set; }

        public string DisplayFormat { get; set; }
    }

    public class GridColumnSummaryItemCollection : List<GridColumnSummaryItem>
    {
        public GridColumnSummaryItem Add(SummaryItemType summaryType, string fieldName, string displayFormat = "")
        {
            GridColumnSummaryItem item = new GridColumnSummaryItem { SummaryType = summaryType, FieldName = fieldName, DisplayFormat = displayFormat };
            Add(item);
            return item;
        }
    }

    public class GridColumn
    {
        public string Name { get; set; }

        public string FieldName { get; set; }

        public bool Visible { get; set; } = true;

        public int VisibleIndex { get; set; }

        public FormatInfo DisplayFormat { get; } = new FormatInfo();

        public RepositoryItem ColumnEdit { get; set; }

        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();

        public GridColumnSummaryItemCollection Summary { get; } = new GridColumnSummaryItemCollection();

        public GridView View { get; internal set; }

        // The footer text: the count of the rows, or the sum of the field, in the item's format.
        public string SummaryText
        {
            get
            {
                // Count gives the row count, and every other summary type is computed as a sum,
                // with null cells adding zero. The real grid works out Min, Max and Average by
                // their own rules.
                return string.Join(" ", Summary.Select(s => string.Format(string.IsNullOrEmpty(s.DisplayFormat) ? "{0}" : s.DisplayFormat,
                    s.SummaryType == SummaryItemType.Count ? (object)View.RowCount : View.DataSource.Cast<object>().Sum(r => Convert.ToDecimal(View.GetRowCellValue(r, s.FieldName))))));
            }
        }
    }

    public class GridColumnCollection : List<GridColumn>
    {
        private readonly GridView _View;

        internal GridColumnCollection(GridView view)
        {
            _View = view;
        }

        public GridColumn this[string fieldName]
        {
            get { return Find(c => c.FieldName == fieldName); }
        }

        public GridColumn AddField(string fieldName)
        {
            GridColumn column = new GridColumn { Name = fieldName, FieldName = fieldName, View = _View };
            Add(column);
            return column;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);

    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public GridColumn Column { get; internal set; }

        public object Value { get; internal set; }

        public int ListSourceRowIndex { get; internal set; }

        public string DisplayText { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public delegate void MasterRowGetRelationNameEventHandler(object sender, MasterRowGetRelationNameEventArgs e);

    public delegate void MasterRowGetRelationCountEventHandler(object sender, MasterRowGetRelationCountEventArgs e);

    public delegate void MasterRowEmptyEventHandler(object sender, MasterRowEmptyEventArgs e);

    public delegate void MasterRowGetChildListEventHandler(object sender, MasterRowGetChildListEventArgs e);

    public class MasterRowEventArgs : EventArgs
    {
        public int RowHandle { get; internal set; }
    }

    public class MasterRowGetRelationNameEventArgs : MasterRowEventArgs
    {
        public string RelationName { get; set; }
    }

    public class MasterRowGetRelationCountEventArgs : MasterRowEventArgs
    {
        public int RelationCount { get; set; }
    }

    public class MasterRowEmptyEventArgs : MasterRowEventArgs
    {
        public bool IsEmpty { get; set; }
    }

    public class MasterRowGetChildListEventArgs : MasterRowEventArgs
    {
        public IList ChildList { get; set; }
    }

    public class CustomRowCellEditEventArgs : EventArgs
    {
        public GridColumn Column { get; internal set; }
    }

    public class GridOptionsView
    {
        public bool ShowDetailButtons { get; set; }

        public bool ShowGroupPanel { get; set; }

        public bool ShowFooter { get; set; }
    }

    public class GridOptionsDetail
    {
        public bool ShowDetailTabs { get; set; }

        public bool EnableMasterViewMode { get; set; }
    }

    public class GridView
    {
        private readonly Dictionary<int, GridView> _Details = new Dictionary<int, GridView>();

        public GridView(GridControl gridControl)
        {
            GridControl = gridControl;
            Columns = new GridColumnCollection(this);
        }

        public event MasterRowGetRelationNameEventHandler MasterRowGetRelationName;

        public event MasterRowGetRelationCountEventHandler MasterRowGetRelationCount;

        public event MasterRowEmptyEventHandler MasterRowEmpty;

        public event MasterRowGetChildListEventHandler MasterRowGetChildList;

        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;

        public event EventHandler<CustomRowCellEditEventArgs> CustomRowCellEdit;

        public GridControl GridControl { get; }

        public GridColumnCollection Columns { get; }

        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();

        public IList DataSource { get; internal set; } = new object[0];

        public int RowCount
        {
            get { return DataSource.Count; }
        }

        public GridColumn FocusedColumn { get; set; }

        public bool IsEditing { get; private set; }

        /// <summary>
        /// Row handles equal list indexes here because this grid neither sorts, groups nor filters.
        /// In the real grid, handles and list indexes differ once rows are sorted or grouped.
        /// </summary>
        public int GetRowHandle(int listSourceRowIndex)
        {
            return listSourceRowIndex;
        }

        public object GetRow(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < RowCount ? DataSource[rowHandle] : null;
        }

        /// <summary>
        /// Takes the row object and reads the field by name, whereas the real
        /// GridView.GetRowCellValue takes a row handle.
        /// </summary>
        public object GetRowCellValue(object row, string fieldName)
        {
            return Data.Filtering.CriteriaOperator.GetValue(row, fieldName);
        }

        // The column's display format, else its editor's display text, then CustomColumnDisplayText.
        public string GetRowCellDisplayText(int rowHandle, string fieldName)
        {
            GridColumn column = Columns[fieldName];
            object value = GetRowCellValue(GetRow(rowHandle), fieldName);
            string text = !string.IsNullOrEmpty(column.DisplayFormat.FormatString) ? string.Format(column.DisplayFormat.FormatString, value) : column.ColumnEdit != null ? column.ColumnEdit.GetDisplayText(value) : Convert.ToString(value);
            CustomColumnDisplayTextEventArgs args = new CustomColumnDisplayTextEventArgs { Column = column, Value = value, ListSourceRowIndex = rowHandle, DisplayText = text };
            CustomColumnDisplayText?.Invoke(this, args);
            return args.DisplayText;
        }

        // A user's start of an edit in the focused cell; a read-only column refuses it.
        public void ShowEditor()
        {
            CustomRowCellEdit?.Invoke(this, new CustomRowCellEditEventArgs { Column = FocusedColumn });
            IsEditing = FocusedColumn.OptionsColumn.AllowEdit && (FocusedColumn.ColumnEdit == null || !FocusedColumn.ColumnEdit.ReadOnly);
        }

        // A user's click on the expand button of a master row.
        public void ExpandMasterRow(int rowHandle)
        {
            MasterRowEmptyEventArgs empty = new MasterRowEmptyEventArgs { RowHandle = rowHandle };
            MasterRowEmpty?.Invoke(this, empty);
            MasterRowGetRelationCountEventArgs count = new MasterRowGetRelationCountEventArgs { RowHandle = rowHandle };
            MasterRowGetRelationCount?.Invoke(this, count);
            for (int i = 0; i < count.RelationCount && !empty.IsEmpty; i++)
            {
                MasterRowGetRelationNameEventArgs name = new MasterRowGetRelationNameEventArgs { RowHandle = rowHandle };
                MasterRowGetRelationName?.Invoke(this, name);
                MasterRowGetChildListEventArgs childList = new MasterRowGetChildListEventArgs { RowHandle = rowHandle };
                MasterRowGetChildList?.Invoke(this, childList);
                GridView detail;
                if (GridControl.LevelTree.Nodes.TryGetValue(name.RelationName, out detail))
                {
                    // The level tree's view is itself given the child rows, so expanding another
                    // master row replaces the rows an earlier expanded row showed. The real grid
                    // makes a separate copy of the pattern view for each expanded detail.
                    detail.DataSource = childList.ChildList;
                    _Details[rowHandle] = detail;
                }
            }
        }

        /// <summary>
        /// relationIndex is ignored: a row keeps one detail view, the last relation found while
        /// expanding it. The real grid keeps a detail view for each relation of the row.
        /// </summary>
        public GridView GetDetailView(int rowHandle, int relationIndex)
        {
            GridView detail;
            return _Details.TryGetValue(rowHandle, out detail) ? detail : null;
        }
    }
}
