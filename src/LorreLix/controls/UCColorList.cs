/*
 * Shows a list of MMD colors in a three-column grid (swatch, name, description) and keeps it in
 * step with a ListLoader, so grid row i matches ll[i]. Keys, a right-click menu and double-clicks
 * all lead to the same row operations: insert, replace, move, delete, recolor and save. Each
 * change updates grid and list together and then raises onModifyParameter. The host supplies
 * colors through onDemandColor, edits a color in place through onChangeColor, and receives picks
 * through onSelectColor. loadList must run before any row operation, since they all read ll.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ZenlaLor.MMD;

namespace LorreLix.controls
{
    public class UCColorList : UserControl
    {
        /// <summary>
        /// Callback types for the public events below. The private fields stay null until something
        /// subscribes, so every raise is guarded by a null check.
        /// </summary>
        public delegate MMDColor MMDColorNeeds();
        public delegate void ModifyParameter(bool modified);
        public delegate void SelectColor(MMDColor mc);

        private event ModifyParameter modifyParameterHandler = null;
        private event SelectColor selectColorHandler = null;
        private event SelectColor changeColorHandler = null;
        /// <summary>
        /// Asked for a color when inserting or replacing; with no subscriber those menu commands do
        /// nothing.
        /// </summary>
        private event MMDColorNeeds demandColorHandler = null;

        /// <summary>
        /// Win32 key message codes, compared against in ProcessKeyPreview.
        /// </summary>
        private const int WM_KEYDOWN = 0x100;
        private const int WM_KEYUP = 0x101;

        /// <summary>
        /// Backing list whose item order matches the grid's row order; set by loadList.
        /// </summary>
        private ListLoader ll;

        private IContainer components;
        private DataGridView dgColorList;
        private ContextMenuStrip cmGrid;
        private ToolStripMenuItem cmInsert;
        private ToolStripMenuItem cmUp;
        private ToolStripMenuItem cmDown;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem cmDelete;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem cmEdit;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem cmSave;
        private ToolStripMenuItem cmReplace;
        private ToolStripSeparator toolStripSeparator4;

        public event ModifyParameter onModifyParameter
        {
            add { modifyParameterHandler += value; }
            remove { modifyParameterHandler -= value; }
        }

        public event SelectColor onSelectColor
        {
            add { selectColorHandler += value; }
            remove { selectColorHandler -= value; }
        }

        public event SelectColor onChangeColor
        {
            add { changeColorHandler += value; }
            remove { changeColorHandler -= value; }
        }

        public event MMDColorNeeds onDemandColor
        {
            add { demandColorHandler += value; }
            remove { demandColorHandler -= value; }
        }

        public UCColorList()
        {
            InitializeComponent();
            Load += new EventHandler(UCColorList_Load);
        }

        private void UCColorList_Load(object sender, EventArgs e)
        {
            dgColorList.Columns.Clear();
            dgColorList.ColumnCount = 3;
            dgColorList.RowHeadersWidth = 20;
            createCols("Color", 80, 0);
            createCols("Name", 60, 1);
            createCols("Description", 120, 2);

            // Gives the Description column whatever width is left. With the designer width of 273:
            // 273 - (20 + 80 + 60 + 120) = -7, so Description shrinks from 120 to 113.
            int w = this.Width - (dgColorList.RowHeadersWidth + dgColorList.Columns[0].Width + dgColorList.Columns[1].Width + dgColorList.Columns[2].Width);
            dgColorList.Columns[2].Width += w;

            dgColorList.MultiSelect = false;

            dgColorList.CellEndEdit += new DataGridViewCellEventHandler(dgColorList_CellEndEdit);
            dgColorList.MouseUp += new MouseEventHandler(dgColorList_MouseUp);
            dgColorList.DoubleClick += new EventHandler(dgColorList_DoubleClick);
            dgColorList.KeyDown += new KeyEventHandler(dgColorList_KeyDown);

            // context menu
            cmInsert.Tag = 0;
            // The Tag numbers are the case labels in cmMenu_clicked, which all seven items share.
            // They follow setMenuText's array order, not the display order, in which Replace comes
            // first.
            cmUp.Tag = 1;
            cmDown.Tag = 2;
            cmDelete.Tag = 3;
            cmEdit.Tag = 4;
            cmSave.Tag = 5;
            cmReplace.Tag = 6;

            cmInsert.Click += new EventHandler(cmMenu_clicked);
            cmUp.Click += new EventHandler(cmMenu_clicked);
            cmDown.Click += new EventHandler(cmMenu_clicked);
            cmDelete.Click += new EventHandler(cmMenu_clicked);
            cmEdit.Click += new EventHandler(cmMenu_clicked);
            cmSave.Click += new EventHandler(cmMenu_clicked);
            cmReplace.Click += new EventHandler(cmMenu_clicked);
        }

        private void dgColorList_KeyDown(object sender, KeyEventArgs e)
        {
            DataGridViewRow dr = dgColorList.CurrentRow;
            int i = (dr != null) ? dr.Index : -1;
            // KeyCode carries no modifier bits, so the XOR acts as an OR: Ctrl+E gives
            // Keys.Control | Keys.E, matching the case labels. i is -1 when no row is current.
            Keys kc = e.KeyCode ^ e.Modifiers;

            switch (kc)
            {
                case (Keys.Control | Keys.Enter):
                case (Keys.Control | Keys.E):
                    if (selectColorHandler != null && i >= 0) selectColorHandler(ll[i]);
                    break;
                case (Keys.Control | Keys.S):
                    storeAll(null);
                    break;
                case (Keys.Control | Keys.Up):
                    moveRow(i, -1);
                    // Handled keeps the grid from also moving the current cell, since moveRow
                    // already moves it to the shifted row.
                    e.Handled = true;
                    break;
                case (Keys.Control | Keys.Down):
                    moveRow(i, 1);
                    e.Handled = true;
                    break;
                case Keys.Delete:
                    deleteRow(i);
                    break;
                // F2 or Space only recolors on the swatch column; on other columns the key is left
                // unhandled for the grid.
                case Keys.F2:
                case Keys.Space:
                    if (dgColorList.CurrentCell != null)
                    {
                        if (dgColorList.CurrentCell.ColumnIndex == 0) changeColor();
                    }
                    break;
            }
        }

        /// <summary>
        /// Mono's grid acts on a key after its KeyDown event even when Handled is set, and opens
        /// the cell for editing when a letter key goes down, Ctrl held or not, or comes up. So the
        /// handler's Ctrl keys are handed to it here, before the grid sees them, and a key-up
        /// reaches the grid only while a cell is being edited.
        /// </summary>
        protected override bool ProcessKeyPreview(ref Message m)
        {
            if (m.Msg == WM_KEYUP && !dgColorList.IsCurrentCellInEditMode) return true;
            // WParam holds the virtual-key code. OR-ing in the modifiers held now rebuilds the
            // same Keys value that dgColorList_KeyDown switches on.
            Keys keyData = (Keys)(int)m.WParam | ModifierKeys;
            // Only key-down messages are matched; any other message selects Keys.None and falls
            // through to the base class.
            switch (m.Msg == WM_KEYDOWN ? keyData : Keys.None)
            {
                case (Keys.Control | Keys.Enter):
                case (Keys.Control | Keys.E):
                case (Keys.Control | Keys.S):
                case (Keys.Control | Keys.Up):
                case (Keys.Control | Keys.Down):
                    dgColorList_KeyDown(dgColorList, new KeyEventArgs(keyData));
                    return true;
            }
            return base.ProcessKeyPreview(ref m);
        }

        private void cmMenu_clicked(object sender, EventArgs e)
        {
            DataGridViewRow dr = dgColorList.CurrentRow;
            int cr = (dr != null) ? dr.Index : -1;
            // The Tag set in UCColorList_Load picks the command. cr is -1 when no row is current,
            // which insertRow treats as append.
            switch ((int)((ToolStripItem)sender).Tag)
            {
                case 0: // insert
                    if (demandColorHandler != null) insertRow(cr, demandColorHandler());
                    break;
                case 1: // up
                    moveRow(cr, -1);
                    break;
                case 2: // down
                    moveRow(cr, 1);
                    break;
                case 3: // delete
                    deleteRow(cr);
                    break;
                case 4: // change-c
                    // Unlike the F2/Space path, this one requires a subscribed onChangeColor and
                    // an in-range row.
                    if (cr >= 0 && cr < ll.count && changeColorHandler != null) changeColor();
                    break;
                case 5: // save
                    storeAll(null);
                    break;
                case 6: // replace
                    if (demandColorHandler != null) replaceRow(demandColorHandler());
                    break;
            }
        }

        private void dgColorList_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Right) return;
            // The grid fills the control from (0,0), so the grid-relative mouse position can be
            // converted through this control.
            cmGrid.Show(this.PointToScreen(e.Location));
        }

        private void dgColorList_DoubleClick(object sender, EventArgs e)
        {
            if (selectColorHandler != null && dgColorList.CurrentRow != null)
                selectColorHandler(ll[dgColorList.CurrentRow.Index]);
        }

        private void dgColorList_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Both text cells are copied back, whichever one was edited; an emptied cell becomes
            // an empty string in the list.
            object name = dgColorList[1, e.RowIndex].Value;
            object comm = dgColorList[2, e.RowIndex].Value;

            ll[e.RowIndex].name = (name != null) ? name.ToString() : "";
            ll[e.RowIndex].comment = (comm != null) ? comm.ToString() : "";

            if (modifyParameterHandler != null) modifyParameterHandler(true);
        }

        public void loadList(ListLoader loader)
        {
            ll = loader;
            // Appends one grid row per list item without touching the list, then selects the first
            // row's Name cell.
            for (int i = 0, imax = ll.count; i < imax; i++)
                add(ll[i]);
            if (ll.count > 0) dgColorList.Rows[0].Cells[1].Selected = true;
        }

        public void addRow(MMDColor mc)
        {
            // Grid first, then list, so both end with the new item at the same last index.
            add(mc);
            ll.add(mc);
            if (modifyParameterHandler != null) modifyParameterHandler(true);
        }

        public void replaceRow(MMDColor mc)
        {
            int cr = (dgColorList.CurrentRow != null) ? dgColorList.CurrentRow.Index : -1;
            if (cr < 0)
            {
                addRow(mc);
                return;
            }
            // The item at cr is updated through copyFrom rather than replaced in the list, then
            // its row is redrawn from it.
            ll[cr].copyFrom(mc);
            setGrid(cr, ll[cr]);
            if (modifyParameterHandler != null) modifyParameterHandler(true);
        }

        public void insertRow(int i, MMDColor mc)
        {
            if (i < 0)
            {
                addRow(mc);
            }
            else
            {
                DataGridViewRow dr = new DataGridViewRow();
                dr.CreateCells(dgColorList);
                // Inserting at i pushes the old row i and everything below it down one. ll.insert
                // then uses the same index, so the two stay aligned. Example: rows A,B,C and
                // insertRow(1, X) give A,X,B,C.
                dgColorList.Rows.Insert(i, dr);
                setGrid(i, mc);
                ll.insert(i, mc);
                if (modifyParameterHandler != null) modifyParameterHandler(true);
            }
        }

        public void deleteRow(int i)
        {
            // Out-of-range indexes, including -1 for no current row, return without raising
            // onModifyParameter.
            if (i < 0 || i >= ll.count) return;
            dgColorList.Rows.Remove(dgColorList.Rows[i]);
            ll.remove(i);
            if (modifyParameterHandler != null) modifyParameterHandler(true);
        }

        public void moveRow(int i, int dir)
        {
            // The target i + dir must lie inside 0..count-1, so moving the first row up or the
            // last row down does nothing.
            if (i < 0 || i + dir < 0 || i + dir >= ll.count) return;

            // The two items' contents are swapped through clones; the objects themselves are not
            // swapped, so each list slot keeps its object. Example: moveRow(2, -1) exchanges items
            // 2 and 1 and leaves the current cell on row 1, in the same column.
            MMDColor mcs = (MMDColor)ll[i].Clone();
            MMDColor mct = (MMDColor)ll[i + dir].Clone();

            ll[i].copyFrom(mct, true);
            ll[i + dir].copyFrom(mcs, true);

            setGrid(i, ll[i]);
            setGrid(i + dir, ll[i + dir]);
            dgColorList.CurrentCell = dgColorList.Rows[i + dir].Cells[dgColorList.CurrentCell.ColumnIndex];

            if (modifyParameterHandler != null) modifyParameterHandler(true);
        }

        /// <summary>
        /// Passes sPath straight to ListLoader.store (the menu and Ctrl+S pass null) and then
        /// reports unmodified. With no list loaded nothing happens and no event fires.
        /// </summary>
        public void storeAll(string sPath)
        {
            if (ll != null)
            {
                ll.store(sPath);
                if (modifyParameterHandler != null) modifyParameterHandler(false);
            }
        }

        private void changeColor()
        {
            MMDColor mc = ll[dgColorList.CurrentRow.Index];
            // The handler may change mc. The swatch is read back from mc afterwards, so its edits
            // show, and the list counts as modified even with no handler.
            if (changeColorHandler != null) changeColorHandler(mc);
            dgColorList.CurrentRow.Cells[0].Style.BackColor = mc.toColor();
            dgColorList.InvalidateCell(dgColorList.CurrentRow.Cells[0]);
            if (modifyParameterHandler != null) modifyParameterHandler(true);
        }

        /// <summary>
        /// Appends an empty row and fills it from mc; used by loadList and addRow, and does not
        /// touch ll.
        /// </summary>
        private void add(MMDColor mc)
        {
            DataGridViewRow dr = new DataGridViewRow();
            dr.CreateCells(dgColorList);
            dgColorList.Rows.Add(dr);
            setGrid(dgColorList.Rows.Count - 1, mc);
        }

        private void setGrid(int row, MMDColor mc)
        {
            // Mono's cells share the column template's style and do not repaint when a style
            // changes, so each swatch gets a style of its own and is repainted.
            dgColorList[0, row].Style = null;
            dgColorList[0, row].Style.BackColor = mc.toColor();
            dgColorList.InvalidateCell(0, row);
            // The swatch column is read-only, so a color changes only through the row operations,
            // not by typing.
            dgColorList[0, row].ReadOnly = true;
            dgColorList[1, row].Value = mc.name;
            dgColorList[2, row].Value = mc.comment;
        }

        /// <summary>
        /// Exposes the inner grid's columns so the host can retitle or resize them.
        /// </summary>
        public DataGridViewColumnCollection Columns
        {
            get { return dgColorList.Columns; }
        }

        private void createCols(string name, int width, int index)
        {
            dgColorList.Columns[index].Name = name;
            dgColorList.Columns[index].Width = width;
            dgColorList.Columns[index].CellTemplate.Style.ForeColor = System.Drawing.Color.Black;
            dgColorList.Columns[index].CellTemplate.Style.BackColor = System.Drawing.Color.White;
            dgColorList.Columns[index].DisplayIndex = index;
            // Sorting is off because a sorted grid would no longer match the list order that every
            // row index relies on.
            dgColorList.Columns[index].SortMode = DataGridViewColumnSortMode.NotSortable;
        }

        public void setMenuText(string[] str)
        {
            // Fewer than seven labels leaves all menu texts unchanged. Otherwise str[i] goes to
            // the item whose Tag is i.
            if (str == null || str.Length < 7) return;
            cmInsert.Text = str[0];
            cmUp.Text = str[1];
            cmDown.Text = str[2];
            cmDelete.Text = str[3];
            cmEdit.Text = str[4];
            cmSave.Text = str[5];
            cmReplace.Text = str[6];
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dgColorList = new System.Windows.Forms.DataGridView();
            this.cmGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmReplace = new System.Windows.Forms.ToolStripMenuItem();
            this.cmInsert = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.cmUp = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDown = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.cmEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.cmDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.cmSave = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dgColorList)).BeginInit();
            this.cmGrid.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgColorList
            // 
            this.dgColorList.AllowUserToAddRows = false;
            this.dgColorList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgColorList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgColorList.Location = new System.Drawing.Point(0, 0);
            this.dgColorList.MultiSelect = false;
            this.dgColorList.Name = "dgColorList";
            this.dgColorList.RowTemplate.Height = 21;
            this.dgColorList.Size = new System.Drawing.Size(273, 111);
            this.dgColorList.TabIndex = 0;
            // 
            // cmGrid
            // 
            this.cmGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmReplace,
            this.cmInsert,
            this.toolStripSeparator2,
            this.cmUp,
            this.cmDown,
            this.toolStripSeparator1,
            this.cmEdit,
            this.toolStripSeparator4,
            this.cmDelete,
            this.toolStripSeparator3,
            this.cmSave});
            this.cmGrid.Name = "cmGrid";
            this.cmGrid.Size = new System.Drawing.Size(218, 204);
            // 
            // cmReplace
            // 
            this.cmReplace.Name = "cmReplace";
            this.cmReplace.Size = new System.Drawing.Size(217, 22);
            this.cmReplace.Text = "Replace(&R)";
            // 
            // cmInsert
            // 
            this.cmInsert.Name = "cmInsert";
            this.cmInsert.Size = new System.Drawing.Size(217, 22);
            this.cmInsert.Text = "Insert(&I)";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(214, 6);
            // 
            // cmUp
            // 
            this.cmUp.Name = "cmUp";
            this.cmUp.Size = new System.Drawing.Size(217, 22);
            this.cmUp.Text = "Up(&U) [Ctrl] + UpArrow";
            // 
            // cmDown
            // 
            this.cmDown.Name = "cmDown";
            this.cmDown.Size = new System.Drawing.Size(217, 22);
            this.cmDown.Text = "Down(&D) [Ctrl] + DownArrow";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(214, 6);
            // 
            // cmEdit
            // 
            this.cmEdit.Name = "cmEdit";
            this.cmEdit.Size = new System.Drawing.Size(217, 22);
            this.cmEdit.Text = "Change Color(&C)";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(214, 6);
            // 
            // cmDelete
            // 
            this.cmDelete.Name = "cmDelete";
            this.cmDelete.Size = new System.Drawing.Size(217, 22);
            this.cmDelete.Text = "Delete(&X) [Del]";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(214, 6);
            // 
            // cmSave
            // 
            this.cmSave.Name = "cmSave";
            this.cmSave.Size = new System.Drawing.Size(217, 22);
            this.cmSave.Text = "Save All (&S) [Ctrl]+[S]";
            // 
            // UCColorList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.dgColorList);
            this.Name = "UCColorList";
            this.Size = new System.Drawing.Size(273, 111);
            ((System.ComponentModel.ISupportInitialize)(this.dgColorList)).EndInit();
            this.cmGrid.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
