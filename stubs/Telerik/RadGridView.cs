// Stand-in for Telerik's RadGridView (Telerik.WinControls.UI) on a read-only DataGridView: a
// DataTable as DataSource gives one column per data column, and ColumnWidthChanged is raised, with
// MasterTemplate as sender, only for widths not set through this stand-in (a user's resize).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Imitates Telerik's grid on a WinForms DataGridView; GridViewCellEventArgs here carries
    /// nothing, unlike Telerik's, which gives the cell's row, column and value.
    /// </summary>
    public class GridViewCellEventArgs : EventArgs { }

    public delegate void GridViewCellEventHandler(object sender, GridViewCellEventArgs e);

    public class TableViewDefinition { }

    public class GridViewDataColumn : DataGridViewTextBoxColumn
    {
        /// <summary>
        /// Only stored in this stub; in Telerik it lets the user open the expression editor for the
        /// column.
        /// </summary>
        public bool EnableExpressionEditor { get; set; }
        public bool IsVisible { get => Visible; set => Visible = value; }

        public ContentAlignment HeaderTextAlignment
        {
            // ContentAlignment and DataGridViewContentAlignment share their values.
            get => (ContentAlignment)HeaderCell.Style.Alignment;
            set => HeaderCell.Style.Alignment = (DataGridViewContentAlignment)value;
        }

        public new int Width
        {
            get => base.Width;
            set { using (Grid?.ByCode()) base.Width = value; }
        }

        public void BestFit()
        {
            if (Grid != null)
                using (Grid.ByCode()) Grid.AutoResizeColumn(Index, DataGridViewAutoSizeColumnMode.AllCells);
        }

        private RadGridView Grid => DataGridView as RadGridView;
    }

    public class GridViewTextBoxColumn : GridViewDataColumn { }

    public class GridViewColumnCollection : IEnumerable<GridViewDataColumn>
    {
        private readonly RadGridView grid;
        internal GridViewColumnCollection(RadGridView grid) { this.grid = grid; }

        public int Count => grid.BaseColumns.Count;
        public GridViewDataColumn this[int index] => (GridViewDataColumn)grid.BaseColumns[index];

        /// <summary>The column with this Name, or null when there is none.</summary>
        public GridViewDataColumn this[string name]
        {
            get
            {
                foreach (GridViewDataColumn col in this)
                    if (col.Name == name) return col;
                return null;
            }
        }

        public void AddRange(params GridViewDataColumn[] columns)
        {
            using (grid.ByCode()) grid.BaseColumns.AddRange(columns);
        }

        public IEnumerator<GridViewDataColumn> GetEnumerator()
        {
            for (int i = 0; i < Count; i++) yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class MasterGridViewTemplate : ISupportInitialize
    {
        internal MasterGridViewTemplate(RadGridView owner) { Owner = owner; }

        public RadGridView Owner { get; }
        public GridViewColumnCollection Columns => Owner.Columns;
        public bool AllowAddNewRow { get => Owner.AllowUserToAddRows; set => Owner.AllowUserToAddRows = value; }
        public bool AllowDeleteRow { get => Owner.AllowUserToDeleteRows; set => Owner.AllowUserToDeleteRows = value; }
        public bool AllowColumnReorder { get => Owner.AllowUserToOrderColumns; set => Owner.AllowUserToOrderColumns = value; }
        public bool ShowRowHeaderColumn { get => Owner.RowHeadersVisible; set => Owner.RowHeadersVisible = value; }
        /// <summary>
        /// These three are only stored here; Telerik's grid uses them to offer a column chooser, to
        /// let columns be dragged to the group panel and to group rows.
        /// </summary>
        public bool AllowColumnChooser { get; set; }
        public bool AllowDragToGroup { get; set; }
        public bool EnableGrouping { get; set; }
        public TableViewDefinition ViewDefinition { get; set; }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class RadGridView : DataGridView
    {
        private int byCode;

        public RadGridView()
        {
            AutoGenerateColumns = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            MultiSelect = false;
            ReadOnly = true;
            Columns = new GridViewColumnCollection(this);
            MasterTemplate = new MasterGridViewTemplate(this);
        }

        public new event GridViewCellEventHandler CellDoubleClick;
        public new event ColumnWidthChangedEventHandler ColumnWidthChanged;

        public MasterGridViewTemplate MasterTemplate { get; }
        public new GridViewColumnCollection Columns { get; }
        /// <summary>
        /// Both are only stored in this stub; in Telerik ShowGroupPanel shows the panel above the
        /// grid and ThemeName restyles the control.
        /// </summary>
        public bool ShowGroupPanel { get; set; }
        public string ThemeName { get; set; }
        internal DataGridViewColumnCollection BaseColumns => base.Columns;

        /// <summary>A DataTable gives one column per data column, named and headed by its name, and its rows; null empties the grid.</summary>
        public new object DataSource
        {
            get => base.DataSource;
            set
            {
                using (ByCode())
                {
                    base.DataSource = null;
                    base.Columns.Clear();
                    if (value is DataTable table)
                        foreach (DataColumn dc in table.Columns)
                            base.Columns.Add(new GridViewTextBoxColumn { Name = dc.ColumnName, HeaderText = dc.ColumnName, DataPropertyName = dc.ColumnName });
                    base.DataSource = value;
                }
            }
        }

        /// <summary>What a user's click on a row does: make it the current row.</summary>
        public void PerformCellClick(int rowIndex)
        {
            foreach (DataGridViewCell cell in Rows[rowIndex].Cells)
                if (cell.Visible) { CurrentCell = cell; return; }
        }

        /// <summary>What a user's double-click on a row does: make it current, then raise CellDoubleClick.</summary>
        public void PerformCellDoubleClick(int rowIndex)
        {
            PerformCellClick(rowIndex);
            OnCellDoubleClick(new DataGridViewCellEventArgs(CurrentCell.ColumnIndex, rowIndex));
        }

        /// <summary>What a user's key press in the grid does: raise KeyDown (Enter does not move the current row).</summary>
        public void PerformKeyDown(Keys keyData)
        {
            OnKeyDown(new KeyEventArgs(keyData));
        }

        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
        {
            base.OnCellDoubleClick(e);
            if (e.RowIndex >= 0) CellDoubleClick?.Invoke(this, new GridViewCellEventArgs());
        }

        protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnWidthChanged(e);
            if (byCode == 0) ColumnWidthChanged?.Invoke(MasterTemplate, new ColumnWidthChangedEventArgs(e.Column.Index));
        }

        protected override bool ProcessDataGridViewKey(KeyEventArgs e)
        {
            return e.KeyCode == Keys.Enter || base.ProcessDataGridViewKey(e);
        }

        /// <summary>Marks width changes made by this stand-in, so they raise no ColumnWidthChanged.</summary>
        internal IDisposable ByCode()
        {
            byCode++;
            return new Scope(() => byCode--);
        }

        private class Scope : IDisposable
        {
            private Action end;
            public Scope(Action end) { this.end = end; }
            public void Dispose() { end?.Invoke(); end = null; }
        }
    }
}
