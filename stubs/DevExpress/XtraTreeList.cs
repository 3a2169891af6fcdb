// Stand-in for DevExpress (DevExpress.XtraTreeList), not the vendor's code: written from the Mail forms' calls.
// The TreeList shows its bound rows flat in a WinForms DataGridView (Controls[0], Dock Fill).
// FieldName is matched to the data's column names without regard to case (PostgreSQL gives lower case).
// Check cells (ColumnEdit = RepositoryItemCheckEdit) are read-only grid check box cells that the TreeList edits
// itself: the grid's CellContentClick (a click on the box, or the space key on it) toggles the row's value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    /// <summary>
    /// The handler type exists, but this TreeList has no FocusedColumnChanged event, unlike
    /// DevExpress's TreeList, which raises one when the focused column changes.
    /// </summary>
    public delegate void FocusedColumnChangedEventHandler(object sender, FocusedColumnChangedEventArgs e);
    public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class FocusedColumnChangedEventArgs : EventArgs
    {
        public FocusedColumnChangedEventArgs(TreeListColumn column, TreeListColumn oldColumn) { Column = column; OldColumn = oldColumn; }
        public TreeListColumn Column { get; private set; }
        public TreeListColumn OldColumn { get; private set; }
    }

    public class GetCustomNodeCellStyleEventArgs : EventArgs
    {
        public GetCustomNodeCellStyleEventArgs(TreeListNode node, TreeListColumn column, AppearanceObject appearance)
        {
            Node = node; Column = column; Appearance = appearance;
        }
        public TreeListNode Node { get; private set; }
        public TreeListColumn Column { get; private set; }
        public AppearanceObject Appearance { get; private set; }
    }

    public class FocusedNodeChangedEventArgs : EventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) { OldNode = oldNode; Node = node; }
        public TreeListNode OldNode { get; private set; }
        public TreeListNode Node { get; private set; }
    }

    public class TreeListOptionsBehavior
    {
        public TreeListOptionsBehavior() { Editable = true; }
        public bool Editable { get; set; }
        public bool PopulateServiceColumns { get; set; }
    }

    public class TreeListOptionsMenu
    {
        /// <summary>
        /// Both flags are only stored and never read, whereas in DevExpress they turn the column
        /// header and footer context menus on or off.
        /// </summary>
        public TreeListOptionsMenu() { EnableColumnMenu = true; EnableFooterMenu = true; }
        public bool EnableColumnMenu { get; set; }
        public bool EnableFooterMenu { get; set; }
    }

    public class TreeListOptionsSelection
    {
        readonly DataGridView grid;
        internal TreeListOptionsSelection(DataGridView grid) { this.grid = grid; EnableAppearanceFocusedCell = true; }
        public bool MultiSelect { get { return grid.MultiSelect; } set { grid.MultiSelect = value; } }
        public bool EnableAppearanceFocusedCell { get; set; }
    }

    public class TreeListOptionsView
    {
        /// <summary>
        /// These flags are only stored, whereas in DevExpress they control expand buttons, root
        /// lines and the focus frame; with no hierarchy here, there is nothing for them to change.
        /// </summary>
        public TreeListOptionsView() { ShowButtons = true; ShowRoot = true; ShowFocusedFrame = true; }
        public bool ShowButtons { get; set; }
        public bool ShowRoot { get; set; }
        public bool ShowFocusedFrame { get; set; }
    }

    public class TreeListMultiSelection
    {
        readonly TreeList tree;
        internal TreeListMultiSelection(TreeList tree) { this.tree = tree; }
        public int Count { get { return tree.SelectedNodes().Count; } }
        public TreeListNode this[int index]
        {
            get
            {
                List<TreeListNode> nodes = tree.SelectedNodes();
                return index >= 0 && index < nodes.Count ? nodes[index] : null;
            }
        }
    }

    public class TreeList : UserControl, ISupportInitialize
    {
        readonly DataGridView grid;
        object dataSource;
        IList list;
        IBindingList bindingList;
        int initCount;
        bool rebuilding;
        DataRow focusedRow;
        TreeListNode focusedNode, pendingNode;
        string pendingField;
        object pendingValue;

        public TreeList()
        {
            grid = new DataGridView();
            grid.Dock = DockStyle.Fill;
            grid.AutoGenerateColumns = false;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AllowUserToResizeRows = false;
            grid.RowHeadersVisible = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.MultiSelect = false;
            grid.BackgroundColor = SystemColors.Window;
            grid.CellFormatting += OnCellFormatting;
            grid.CellBeginEdit += OnCellBeginEdit;
            grid.CellContentClick += OnCellContentClick;
            grid.CellPainting += OnCellPainting;
            grid.CurrentCellChanged += delegate { CheckFocusedNode(); };
            grid.DataError += delegate(object s, DataGridViewDataErrorEventArgs e) { e.ThrowException = false; };
            Controls.Add(grid);
            Columns = new TreeListColumnCollection(this);
            RepositoryItems = new RepositoryItemCollection();
            OptionsBehavior = new TreeListOptionsBehavior();
            OptionsMenu = new TreeListOptionsMenu();
            OptionsSelection = new TreeListOptionsSelection(grid);
            OptionsView = new TreeListOptionsView();
            Selection = new TreeListMultiSelection(this);
            Nodes = new TreeListNodes(this);
        }

        public event GetCustomNodeCellStyleEventHandler NodeCellStyle;
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event CancelEventHandler ShowingEditor;

        public TreeListColumnCollection Columns { get; private set; }
        public RepositoryItemCollection RepositoryItems { get; private set; }
        public TreeListOptionsBehavior OptionsBehavior { get; private set; }
        public TreeListOptionsMenu OptionsMenu { get; private set; }
        public TreeListOptionsSelection OptionsSelection { get; private set; }
        public TreeListOptionsView OptionsView { get; private set; }
        public TreeListMultiSelection Selection { get; private set; }
        public TreeListNodes Nodes { get; private set; }
        /// <summary>
        /// KeyFieldName and ImageIndexFieldName are stored but never read, so every row shows flat
        /// and without an image, whereas in DevExpress the key field builds the node hierarchy and
        /// the image field picks each node's image.
        /// </summary>
        public string KeyFieldName { get; set; }
        public string ImageIndexFieldName { get; set; }

        // DataTable, DataView or null; the grid follows the list's ListChanged.
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                if (bindingList != null) bindingList.ListChanged -= OnListChanged;
                dataSource = value;
                DataTable table = value as DataTable;
                list = table != null ? table.DefaultView : value as IList;
                bindingList = list as IBindingList;
                RebuildColumns(false);
                if (bindingList != null) bindingList.ListChanged += OnListChanged;
            }
        }

        public TreeListNode FocusedNode
        {
            get { return grid.CurrentRow == null ? null : NodeAt(grid.CurrentRow.Index); }
        }

        public void DeleteNode(TreeListNode node)
        {
            if (node != null) node.Row.Delete();
        }

        // Commits the cell being edited (a toggled check cell or the grid's editing cell) into the row.
        public void PostEditor()
        {
            if (pendingNode != null)
            {
                TreeListNode node = pendingNode;
                pendingNode = null;
                if (node.Row.RowState != DataRowState.Deleted && node.Row.RowState != DataRowState.Detached)
                    node[pendingField] = pendingValue;
            }
            else if (grid.IsCurrentCellInEditMode)
                grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        public void EndCurrentEdit()
        {
            PostEditor();
            if (grid.IsCurrentCellInEditMode) grid.EndEdit();
            if (list != null && grid.BindingContext != null) grid.BindingContext[list].EndCurrentEdit();
        }

        public void BeginInit() { initCount++; }

        public void EndInit()
        {
            if (initCount > 0 && --initCount == 0) RebuildColumns();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && bindingList != null) bindingList.ListChanged -= OnListChanged;
            base.Dispose(disposing);
        }

        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            base.OnContextMenuStripChanged(e);
            grid.ContextMenuStrip = ContextMenuStrip;
        }

        internal IList BoundList { get { return list; } }

        internal TreeListNode NodeOf(object item)
        {
            DataRowView view = item as DataRowView;
            DataRow row = view != null ? view.Row : item as DataRow;
            // Each call wraps the row in a new node object, so two lookups of the same row give
            // nodes that differ by reference; DevExpress keeps one node object per node.
            return row == null ? null : new TreeListNode(this, row);
        }

        TreeListNode NodeAt(int rowIndex)
        {
            return rowIndex >= 0 && rowIndex < grid.Rows.Count ? NodeOf(grid.Rows[rowIndex].DataBoundItem) : null;
        }

        // Single select: the focused row; multi select: the selected rows in view order.
        internal List<TreeListNode> SelectedNodes()
        {
            List<int> rows = new List<int>();
            if (grid.MultiSelect)
                foreach (DataGridViewRow r in grid.SelectedRows) rows.Add(r.Index);
            if (rows.Count == 0 && grid.CurrentRow != null) rows.Add(grid.CurrentRow.Index);
            rows.Sort();
            List<TreeListNode> nodes = new List<TreeListNode>();
            foreach (int i in rows)
            {
                TreeListNode node = NodeAt(i);
                if (node != null) nodes.Add(node);
            }
            return nodes;
        }

        internal void CellsChanged() { grid.Invalidate(); }

        string ResolveField(string fieldName)
        {
            DataView view = list as DataView;
            if (view == null || string.IsNullOrEmpty(fieldName)) return fieldName ?? "";
            foreach (DataColumn c in view.Table.Columns)
                if (string.Equals(c.ColumnName, fieldName, StringComparison.OrdinalIgnoreCase)) return c.ColumnName;
            return "";
        }

        // The grid's columns: the visible TreeListColumns in VisibleIndex order, bound to the data's column of
        // that name in any case. Rebuilt whole on any change (the grid's DisplayIndex is unreliable on Mono).
        internal void RebuildColumns(bool keepFocusedRow = true)
        {
            if (initCount > 0) return;
            int row = keepFocusedRow && grid.CurrentCell != null ? grid.CurrentCell.RowIndex : -1;
            rebuilding = true;
            try
            {
                if (grid.IsCurrentCellInEditMode) grid.EndEdit();
                grid.DataSource = null;
                grid.Columns.Clear();
                foreach (TreeListColumn c in Columns) c.GridColumn = null;
                foreach (TreeListColumn c in Columns.Where(c => c.VisibleIndex >= 0).OrderBy(c => c.VisibleIndex))
                {
                    DataGridViewColumn gc = c.ColumnEdit is RepositoryItemCheckEdit
                        ? (DataGridViewColumn)new DataGridViewCheckBoxColumn { ThreeState = true }
                        : new DataGridViewTextBoxColumn();
                    gc.Tag = c;
                    gc.Name = c.Name ?? "";
                    gc.HeaderText = string.IsNullOrEmpty(c.Caption) ? c.FieldName : c.Caption;
                    if (c.Width > 0) gc.Width = c.Width;
                    gc.ReadOnly = c.ColumnEdit != null;
                    gc.SortMode = c.OptionsColumn.AllowSort ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
                    gc.DataPropertyName = ResolveField(c.FieldName);
                    if (c.AppearanceHeader.Options.UseTextOptions)
                    {
                        HorzAlignment h = c.AppearanceHeader.TextOptions.HAlignment;
                        gc.HeaderCell.Style.Alignment = h == HorzAlignment.Center ? DataGridViewContentAlignment.MiddleCenter
                            : h == HorzAlignment.Far ? DataGridViewContentAlignment.MiddleRight
                            : h == HorzAlignment.Near ? DataGridViewContentAlignment.MiddleLeft : DataGridViewContentAlignment.NotSet;
                    }
                    c.GridColumn = gc;
                    grid.Columns.Add(gc);
                }
                grid.DataSource = list;
                if (row >= 0 && row < grid.Rows.Count && grid.Columns.Count > 0) grid.CurrentCell = grid[0, row];
            }
            finally { rebuilding = false; }
            CheckFocusedNode();
        }

        void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted
                || e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
                RebuildColumns();
            else
                CheckFocusedNode();
        }

        void CheckFocusedNode()
        {
            if (rebuilding) return;
            TreeListNode node = FocusedNode;
            DataRow row = node == null ? null : node.Row;
            if (row == focusedRow) return;
            TreeListNode old = focusedNode;
            focusedRow = row;
            focusedNode = node;
            if (FocusedNodeChanged != null) FocusedNodeChanged(this, new FocusedNodeChangedEventArgs(old, node));
        }

        bool CanEdit(TreeListColumn column)
        {
            if (!OptionsBehavior.Editable || !column.OptionsColumn.AllowEdit || column.OptionsColumn.ReadOnly) return false;
            CancelEventArgs e = new CancelEventArgs();
            if (ShowingEditor != null) ShowingEditor(this, e);
            return !e.Cancel;
        }

        void OnCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            TreeListColumn column = grid.Columns[e.ColumnIndex].Tag as TreeListColumn;
            if (column != null && !CanEdit(column)) e.Cancel = true;
        }

        void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            TreeListColumn column = e.RowIndex < 0 || e.ColumnIndex < 0 ? null : grid.Columns[e.ColumnIndex].Tag as TreeListColumn;
            RepositoryItemImageComboBox combo = column == null ? null : column.ColumnEdit as RepositoryItemImageComboBox;
            if (combo != null) { e.Value = combo.GetDescription(e.Value); e.FormattingApplied = true; }
        }

        // Back colour (AppearanceCell, then NodeCellStyle) for every cell; check cells are drawn here from the
        // row's value (the grid's own check cell knows only bool and CheckState values).
        void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            TreeListColumn column = e.RowIndex < 0 || e.ColumnIndex < 0 ? null : grid.Columns[e.ColumnIndex].Tag as TreeListColumn;
            if (column == null) return;
            Color back = column.AppearanceCell.BackColor;
            if (NodeCellStyle != null)
            {
                AppearanceObject appearance = new AppearanceObject();
                appearance.BackColor = back;
                NodeCellStyle(this, new GetCustomNodeCellStyleEventArgs(NodeAt(e.RowIndex), column, appearance));
                // Only BackColor is taken back from the handler's appearance, whereas DevExpress
                // also applies its fore colour, font and other settings.
                back = appearance.BackColor;
            }
            if (!back.IsEmpty) e.CellStyle.BackColor = back;
            RepositoryItemCheckEdit check = column.ColumnEdit as RepositoryItemCheckEdit;
            if (check == null) return;
            bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
            using (Brush brush = new SolidBrush(selected ? e.CellStyle.SelectionBackColor : e.CellStyle.BackColor))
                e.Graphics.FillRectangle(brush, e.CellBounds);
            e.Paint(e.ClipBounds, DataGridViewPaintParts.Border);
            CheckState state = check.ToCheckState(e.Value);
            CheckBoxState glyph = state == CheckState.Checked ? CheckBoxState.CheckedNormal
                : state == CheckState.Indeterminate ? CheckBoxState.MixedNormal : CheckBoxState.UncheckedNormal;
            Size size = CheckBoxRenderer.GetGlyphSize(e.Graphics, glyph);
            CheckBoxRenderer.DrawCheckBox(e.Graphics, new Point(e.CellBounds.X + (e.CellBounds.Width - size.Width) / 2,
                e.CellBounds.Y + (e.CellBounds.Height - size.Height) / 2), glyph);
            e.Handled = true;
        }

        void OnCellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            ToggleCheck(e.ColumnIndex, e.RowIndex);
        }

        // As the vendor's check editor: focus the cell, ShowingEditor, then CheckedChanged and CheckStateChanged
        // with the new value held as the editor's value (PostEditor commits it), then commit if no handler did.
        void ToggleCheck(int columnIndex, int rowIndex)
        {
            if (columnIndex < 0 || rowIndex < 0 || columnIndex >= grid.Columns.Count || rowIndex >= grid.Rows.Count) return;
            TreeListColumn column = grid.Columns[columnIndex].Tag as TreeListColumn;
            RepositoryItemCheckEdit check = column == null ? null : column.ColumnEdit as RepositoryItemCheckEdit;
            if (check == null) return;
            DataGridViewCell cell = grid[columnIndex, rowIndex];
            if (grid.CurrentCell != cell) grid.CurrentCell = cell;
            TreeListNode node = NodeAt(rowIndex);
            if (node == null || !CanEdit(column)) return;
            pendingNode = node;
            pendingField = column.FieldName;
            pendingValue = check.NextValue(node[column.FieldName]);
            try { check.RaiseChanged(); }
            finally
            {
                PostEditor();
                if (grid.CurrentCell != null && grid.CurrentCell.RowIndex == rowIndex && columnIndex < grid.Columns.Count)
                    grid.CurrentCell = grid[columnIndex, rowIndex];
                grid.Invalidate();
            }
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        public TreeListOptionsColumn()
        {
            // Of these options, the grid uses only AllowEdit and AllowSort, together with
            // ReadOnly; AllowMove and the customization-form flags are stored and never read.
            AllowEdit = true; AllowMove = true; AllowMoveToCustomizationForm = true; ShowInCustomizationForm = true; AllowSort = true;
        }
        public bool AllowEdit { get; set; }
        public bool ReadOnly { get; set; }
        public bool AllowMove { get; set; }
        public bool AllowMoveToCustomizationForm { get; set; }
        public bool ShowInCustomizationForm { get; set; }
        public bool AllowSort { get; set; }
    }

    // Caption, Width, VisibleIndex and Visible come from the forms' resx through ApplyResources.
    public class TreeListColumn : Component
    {
        string caption = "", fieldName = "";
        int width = 75, visibleIndex = -1;
        RepositoryItem columnEdit;

        public TreeListColumn()
        {
            OptionsColumn = new TreeListOptionsColumn();
            AppearanceCell = new AppearanceObject();
            AppearanceHeader = new AppearanceObject();
        }

        internal TreeList TreeList;
        internal DataGridViewColumn GridColumn;

        public string Name { get; set; }
        public TreeListOptionsColumn OptionsColumn { get; private set; }
        public AppearanceObject AppearanceCell { get; private set; }
        public AppearanceObject AppearanceHeader { get; private set; }
        public string Caption { get { return caption; } set { caption = value ?? ""; Changed(); } }
        public int Width { get { return width; } set { width = value; Changed(); } }
        public string FieldName { get { return fieldName; } set { fieldName = value ?? ""; Changed(); } }
        public RepositoryItem ColumnEdit { get { return columnEdit; } set { columnEdit = value; Changed(); } }

        // -1 hides the column; as the vendor's, a new column is hidden until given a VisibleIndex.
        public int VisibleIndex { get { return visibleIndex; } set { visibleIndex = value < 0 ? -1 : value; Changed(); } }

        public bool Visible
        {
            get { return visibleIndex >= 0; }
            set
            {
                if (value == Visible) return;
                visibleIndex = !value ? -1 : TreeList == null ? 0 : TreeList.Columns.Count(c => c.Visible);
                Changed();
            }
        }

        void Changed() { if (TreeList != null) TreeList.RebuildColumns(); }
    }

    public class TreeListColumnCollection : Collection<TreeListColumn>
    {
        readonly TreeList tree;
        internal TreeListColumnCollection(TreeList tree) { this.tree = tree; }

        /// <summary>
        /// Only AddRange ties columns to the tree and rebuilds the grid. A column added with the
        /// inherited Add, or removed, leaves TreeList unset and the grid unchanged, whereas
        /// DevExpress attaches and shows a column added either way.
        /// </summary>
        public void AddRange(TreeListColumn[] columns)
        {
            foreach (TreeListColumn c in columns) { c.TreeList = tree; Add(c); }
            tree.RebuildColumns();
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    // A bound row. GetValue and the indexer read and write the row (no value for a field the data lacks).
    public class TreeListNode
    {
        readonly TreeList tree;
        internal readonly DataRow Row;

        internal TreeListNode(TreeList tree, DataRow row) { this.tree = tree; Row = row; }

        public object GetValue(string fieldName) { return this[fieldName]; }

        public object this[string fieldName]
        {
            get
            {
                DataColumn column = Row.Table.Columns[fieldName];
                return column == null ? null : Row[column];
            }
            set
            {
                Row[fieldName] = value ?? DBNull.Value;
                if (tree != null) tree.CellsChanged();
            }
        }
    }

    public class TreeListNodes : IEnumerable
    {
        readonly TreeList tree;
        internal TreeListNodes(TreeList tree) { this.tree = tree; }

        public int Count { get { return tree.BoundList == null ? 0 : tree.BoundList.Count; } }

        public IEnumerator GetEnumerator()
        {
            if (tree.BoundList == null) yield break;
            foreach (object item in tree.BoundList)
            {
                TreeListNode node = tree.NodeOf(item);
                if (node != null) yield return node;
            }
        }
    }
}
