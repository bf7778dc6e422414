// Stand-in for DevExpress XtraGrid (with the DevExpress.Data namespace it uses):
// a GridControl showing the rows of its DataSource in a hosted DataGridView, with the columns of its
// GridView (FieldName, Caption, Visible, VisibleIndex order, Width, AllowEdit/ReadOnly). Grouping and
// sorting (GroupCount, SortInfo) and the filter options are only recorded.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
}

namespace DevExpress.XtraGrid
{
    public class GridLevelNode
    {
        public string RelationName { get; set; }
        public List<GridLevelNode> Nodes { get; } = new List<GridLevelNode>();
    }

    public class GridControl : Control, ISupportInitialize
    {
        readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
        object dataSource;
        BaseView mainView;

        public GridControl()
        {
            Controls.Add(grid);
            // A ticked checkbox is written into the bound object at once, not only when the cell is left.
            grid.CellContentClick += (s, e) => { if (grid.CurrentCell is DataGridViewCheckBoxCell) grid.EndEdit(); };
        }

        public GridLevelNode LevelTree { get; } = new GridLevelNode();
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();

        public object DataSource
        {
            get => dataSource;
            set
            {
                dataSource = value;
                // The columns' kinds follow the listed type, which changes with the BindingSource's own DataSource.
                if (value is BindingSource bs)
                    bs.DataSourceChanged += (s, e) => Bind();
                Bind();
            }
        }

        public BaseView MainView
        {
            get => mainView;
            set { mainView = value; Bind(); }
        }

        void Bind()
        {
            grid.DataSource = dataSource;
            grid.Columns.Clear();
            if (!(mainView is GridView view))
                return;
            grid.MultiSelect = view.OptionsSelection.MultiSelect;
            PropertyDescriptorCollection props = ListBindingHelper.GetListItemProperties(dataSource);
            foreach (GridColumn c in view.Columns.OrderBy(c => c.VisibleIndex))
            {
                DataGridViewColumn col = props.Find(c.FieldName, false)?.PropertyType == typeof(bool)
                    ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn { CellTemplate = new ItemCell() };
                col.Name = c.Name;
                col.DataPropertyName = c.FieldName;
                col.HeaderText = c.Caption;
                col.Visible = c.Visible;
                col.Width = c.Width;
                col.ReadOnly = !c.OptionsColumn.AllowEdit || c.OptionsColumn.ReadOnly;
                grid.Columns.Add(col);
            }
        }

        public void BeginInit() { }
        public void EndInit() => Bind();

        /// <summary>
        /// Reads each row through its own item's type: Mono takes the list's properties from its first
        /// item, whose overrides do not apply to items of a sibling type.
        /// </summary>
        class ItemCell : DataGridViewTextBoxCell
        {
            protected override object GetValue(int rowIndex)
            {
                object item = DataGridView.Rows[rowIndex].DataBoundItem;
                return TypeDescriptor.GetProperties(item)[OwningColumn.DataPropertyName].GetValue(item);
            }
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class BaseView : Component
    {
        public string Name { get; set; }
        public GridControl GridControl { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsDetail { public bool EnableMasterViewMode { get; set; } = true; }
    public class GridOptionsSelection { public bool MultiSelect { get; set; } }
    public class GridOptionsView { public bool ShowAutoFilterRow { get; set; } }

    public class GridView : BaseView, ISupportInitialize
    {
        public List<GridColumn> Columns { get; } = new List<GridColumn>();
        public List<GridColumnSortInfo> SortInfo { get; } = new List<GridColumnSortInfo>();
        public int GroupCount { get; set; }
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public enum AutoFilterCondition { Default, Contains }
    public enum FilterPopupMode { Default, CheckedList }

    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }
    }

    public class OptionsColumnFilter
    {
        public AutoFilterCondition AutoFilterCondition { get; set; }
        public FilterPopupMode FilterPopupMode { get; set; }
    }

    public class GridColumn
    {
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Visible and VisibleIndex are independent here. In XtraGrid, a column is visible exactly
        /// when its VisibleIndex is not negative.
        /// </summary>
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; } = -1;
        public int Width { get; set; } = 75;
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
    }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, DevExpress.Data.ColumnSortOrder sortOrder)
        {
            Column = column;
            SortOrder = sortOrder;
        }

        public GridColumn Column { get; }
        public DevExpress.Data.ColumnSortOrder SortOrder { get; }
    }
}
