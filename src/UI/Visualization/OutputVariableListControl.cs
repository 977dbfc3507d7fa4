/*
 * Lists output variables in a data grid backed by a DataTable, where each row keeps the variable
 * object itself in a hidden tag column so every grid action can reach the model object. On load
 * the control hooks the parent OptimizationEditor's undo history and fills the grid. LoadGrid and
 * RefreshGrid clear the table, add rows through the overridable filters and FillRow, then bind and
 * let the derived class set up the columns and size. Checkbox clicks, Space over several rows and
 * drops go to the editor, while UpdateIncludes writes the checkboxes straight onto the outputs.
 * The column index properties, CreateOutputDataTable and FillRow must agree, since every lookup
 * goes by index.
 */
#region Directives
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.States;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace ELDENIA.Arena.UI.Visualization
{
    /// <summary>
    /// Grid panel of output variables (responses), the sibling of VariableListControl. The
    /// derived class decides the columns, the filter and the captions; this class lays out the
    /// panel, loads the rows and sends include changes and row selections to the editor.
    /// </summary>
    public class OutputVariableListControl : ArenaOptControlBase, ControlForm, IOutputVariableListForm
    {
        /// <summary>
        /// Null until the OutputVariables setter is called; each loader checks for null and then
        /// binds an empty grid.
        /// </summary>
        protected List<OutputVariable> m_Outputs;
        /// <summary>
        /// Created once in the constructor and reused. Loads clear its rows instead of replacing
        /// it, so BindGrid sets the grid's DataSource only the first time.
        /// </summary>
        protected DataTable m_GridData;
        protected Panel Panel1;
        protected Panel Panel2;
        protected Panel GridPanel;
        protected Label LabelOutputs;
        protected Label OutputListGridCaption;
        protected DataGridView OutputListGrid;
        /// <summary>
        /// Hidden by default; its click calls AddArrayElement, which does nothing in this class.
        /// </summary>
        protected Button BtnAddArray;

        public OutputVariableListControl()
        {
            InitializeComponent();
            // The table is built before any data arrives, so AddOutputVariableToList and
            // LoadGrid always have columns to fill.
            CreateOutputDataTable();
            m_Outputs = null;
        }

        public virtual void Activate()
        {
        }

        /// <summary>
        /// The list is stored by reference, so the grid shows the problem's own objects.
        /// </summary>
        public List<OutputVariable> OutputVariables
        {
            get { return m_Outputs; }
            set { m_Outputs = value; }
        }

        /// <summary>
        /// These indexes serve both the DataTable and the bound grid columns, which are generated
        /// in the same order.
        /// </summary>
        protected virtual int IncludeColumn
        {
            get { return 0; }
        }

        protected virtual int NameColumn
        {
            get { return 1; }
        }

        protected virtual int TagColumn
        {
            get { return 2; }
        }

        /// <summary>
        /// The grid is docked to fill the panel; derived classes return 0 for no limit.
        /// </summary>
        protected virtual int MaxGridHeight
        {
            get { return 0; }
        }

        protected virtual string MyStrings
        {
            get { return "ELDENIA.Arena.UI.Localization.VisOptQuest.ArenaOutputVariableListControlStrings"; }
        }

        /// <summary>
        /// Filter used by LoadGrid; the base shows every output.
        /// </summary>
        protected virtual bool ShowOutput(OutputVariable outvar)
        {
            return true;
        }

        /// <summary>
        /// Filter used by RefreshGrid. It keeps the ShowOutput filter and adds an exact,
        /// case-sensitive name match, so "Cost" does not match "cost".
        /// </summary>
        protected virtual bool ShowOutputByName(OutputVariable outvar, string name)
        {
            return ShowOutput(outvar) && string.Equals(outvar.Name, name);
        }

        /// <summary>
        /// The column order must match IncludeColumn, NameColumn and TagColumn.
        /// </summary>
        protected virtual void CreateOutputDataTable()
        {
            m_GridData = new DataTable("OutputVariableGridList");
            m_GridData.Columns.Add("Included", typeof(bool));
            m_GridData.Columns.Add("Name", typeof(string));
            m_GridData.Columns.Add("Internal Tag", typeof(object));
        }

        /// <summary>
        /// The tag cell holds the OutputVariable reference itself. History_Updated, UpdateIncludes
        /// and the grid handlers cast it back, so an override must keep filling it.
        /// </summary>
        protected virtual void FillRow(DataRow row, OutputVariable outvar)
        {
            row[IncludeColumn] = outvar.Included;
            row[NameColumn] = outvar.Name;
            row[TagColumn] = outvar;
        }

        public virtual void AddOutputVariableToList(OutputVariable outvar)
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The subscription happens only when the parent form is an OptimizationEditor with a
            // history; hosted anywhere else, the boxes are not refreshed after undo.
            OptimizationEditor Opteditor = this.ParentForm as OptimizationEditor;
            if (Opteditor != null && Opteditor.History != null)
                Opteditor.History.Updated += History_Updated;
            // InitForm runs before LoadGrid, so derived setup is in place when the rows are bound.
            InitForm();
            LoadGrid();
        }

        /// <summary>
        /// Undo and redo change the include flags behind the grid, so the boxes are refilled.
        /// </summary>
        private void History_Updated(ActionHistory history, ActionHistoryUpdateType type)
        {
            // Only cells that differ are written. For example, a cell showing false whose output
            // became Included after an undo is set to true.
            foreach (DataRow row in m_GridData.Rows)
            {
                bool bInc = ((OutputVariable)row[TagColumn]).Included;
                if (!object.Equals(row[IncludeColumn], bInc))
                    row[IncludeColumn] = bInc;
            }
        }

        protected virtual void InitForm()
        {
        }

        /// <summary>
        /// Rebuilds the rows from the outputs that pass ShowOutput. With an ID, that row is
        /// selected (the first row if the ID is unknown); without one nothing is left selected.
        /// </summary>
        protected void LoadGrid(string sID = "")
        {
            // The catch reports the error and lets execution go on, so the cursor is set back to
            // default after a failed load as well.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // The rows are cleared on the existing table, so the binding and the columns stay
                // in place.
                m_GridData.Rows.Clear();
                if (m_Outputs != null)
                {
                    foreach (OutputVariable outvar in m_Outputs)
                    {
                        if (ShowOutput(outvar))
                            AddRow(outvar);
                    }
                }
                BindGrid();
                if (OutputListGrid.Rows.Count > 0)
                {
                    // Example: LoadGrid("x") with no row of ID "x" gets -1 from FindRowIndex,
                    // Math.Max makes it 0, and the first row is selected.
                    if (string.IsNullOrEmpty(sID))
                        OutputListGrid.ClearSelection();
                    else
                        SelectRow(Math.Max(0, FindRowIndex(sID)));
                }
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Shows only the outputs whose name matches (inside the derived filter) and selects the
        /// first of them.
        /// </summary>
        public void RefreshGrid(string name)
        {
            try
            {
                m_GridData.Rows.Clear();
                if (m_Outputs != null)
                {
                    foreach (OutputVariable outvar in m_Outputs)
                    {
                        if (ShowOutputByName(outvar, name))
                            AddRow(outvar);
                    }
                }
                BindGrid();
                // Unlike LoadGrid, this always selects the first shown row when there is one, and
                // SelectRow then calls GridSelectChange.
                if (OutputListGrid.Rows.Count > 0)
                    SelectRow(0);
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }

        /// <summary>
        /// The search runs over the displayed rows by ID, so an output hidden by ShowOutput or by
        /// the last RefreshGrid name counts as absent.
        /// </summary>
        public bool IsOutputInControl(string strID)
        {
            return FindRowIndex(strID) >= 0;
        }

        private void AddRow(OutputVariable outvar)
        {
            DataRow row = m_GridData.NewRow();
            FillRow(row, outvar);
            m_GridData.Rows.Add(row);
        }

        private void BindGrid()
        {
            // After the first bind only the column settings and size are reapplied. The generated
            // checkbox column is not sortable by default, so sorting is turned on explicitly.
            if (OutputListGrid.DataSource != m_GridData)
            {
                OutputListGrid.DataSource = m_GridData;
                OutputListGrid.Columns[IncludeColumn].SortMode = DataGridViewColumnSortMode.Automatic;
            }
            SetGridProperties();
            ResizeGrid();
        }

        /// <summary>
        /// The index is a display position, so it stays right after a sort. -1 when absent.
        /// </summary>
        private int FindRowIndex(string sID)
        {
            for (int iRow = 0; iRow < OutputListGrid.Rows.Count; iRow++)
            {
                // The tag is read through the grid, not m_GridData, so the index can go straight
                // to SelectRow.
                OutputVariable outvar = OutputListGrid.Rows[iRow].Cells[TagColumn].Value as OutputVariable;
                if (outvar != null && string.Equals(outvar.ID, sID))
                    return iRow;
            }
            return -1;
        }

        private void SelectRow(int iRow)
        {
            // Clearing first collapses a multi-row selection to one row. GridSelectChange is
            // called explicitly as well as through SelectionChanged, so it may run more than once
            // per selection.
            OutputListGrid.ClearSelection();
            OutputListGrid.CurrentCell = OutputListGrid[IncludeColumn, iRow];
            OutputListGrid.Rows[iRow].Selected = true;
            GridSelectChange();
        }

        protected void SelectOutputVariable(OutputVariable outvar)
        {
            try
            {
                // Returns quietly before the first bind. Matching is by reference, so a row is
                // found only for the very object FillRow stored.
                if (OutputListGrid.DataSource == null)
                    return;
                for (int iRow = 0; iRow < OutputListGrid.Rows.Count; iRow++)
                {
                    if (object.ReferenceEquals(OutputListGrid.Rows[iRow].Cells[TagColumn].Value, outvar))
                    {
                        SelectRow(iRow);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }

        /// <summary>
        /// SetGridProperties runs after binding, when the columns exist.
        /// </summary>
        protected virtual void SetGridProperties()
        {
            // Hides the object reference and makes every column except include read-only;
            // CellBeginEdit narrows include edits further.
            OutputListGrid.Columns[TagColumn].Visible = false;
            for (int iCol = 0; iCol < OutputListGrid.Columns.Count; iCol++)
            {
                if (iCol != IncludeColumn)
                    OutputListGrid.Columns[iCol].ReadOnly = true;
            }
        }

        public void ResizeForm(Size size)
        {
            this.Size = size;
            // The control is resized first so that ResizeGrid can measure against the new size.
            ResizeGrid();
        }

        protected virtual void ResizeGrid()
        {
        }

        protected virtual void ResizeGridHeight()
        {
        }

        /// <summary>
        /// Copies the include checkboxes onto the outputs; true if any flag changed.
        /// </summary>
        public bool UpdateIncludes()
        {
            // Unlike checkbox clicks, this bypasses the editor. Example: cells [true, false] for
            // outputs whose Included values are [true, true] set the second output to false and
            // return true.
            bool bret = false;
            try
            {
                foreach (DataRow row in m_GridData.Rows)
                {
                    OutputVariable outvar = (OutputVariable)row[TagColumn];
                    bool bInc = Convert.ToBoolean(row[IncludeColumn]);
                    if (outvar.Included != bInc)
                    {
                        outvar.Included = bInc;
                        bret = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // If a cell can't be converted, the exception is shown, changes already made to
                // earlier rows stay, and the result reflects them.
                OptQuestEx.ShowException(ex);
            }
            return bret;
        }

        public void Print()
        {
        }

        protected virtual void GridSelectChange()
        {
        }

        protected virtual void CellStyle(DataGridViewCellPaintingEventArgs e)
        {
        }

        protected virtual void AddArrayElement()
        {
        }

        public virtual void SelectCurrentRowAndModify(string sID)
        {
        }

        /// <summary>
        /// A null or empty name clears the selection; otherwise the first row with that name is
        /// selected.
        /// </summary>
        public override void SelectCurrentRow(string sName)
        {
            if (string.IsNullOrEmpty(sName))
            {
                // With no rows the clearing is skipped. Setting CurrentCell to null removes the
                // current-row marker as well as the selection.
                if (OutputListGrid.Rows.Count > 0)
                {
                    OutputListGrid.ClearSelection();
                    OutputListGrid.CurrentCell = null;
                }
                return;
            }
            for (int iRow = 0; iRow < OutputListGrid.Rows.Count; iRow++)
            {
                // Compares the displayed name text, not the ID. Unlike SelectRow, this neither
                // clears other selected rows nor calls GridSelectChange.
                if (Convert.ToString(OutputListGrid.Rows[iRow].Cells[NameColumn].Value) == sName)
                {
                    OutputListGrid.CurrentCell = OutputListGrid[IncludeColumn, iRow];
                    OutputListGrid.Rows[iRow].Selected = true;
                    return;
                }
            }
        }

        private OutputVariable CurrentOutput()
        {
            return OutputListGrid.CurrentRow == null ? null : OutputListGrid.CurrentRow.Cells[TagColumn].Value as OutputVariable;
        }

        /// <summary>
        /// Only the include cell of an output that allows inclusion can be edited.
        /// </summary>
        private void OutputListGrid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            OutputVariable outvar = OutputListGrid.Rows[e.RowIndex].Cells[TagColumn].Value as OutputVariable;
            // Cancelling here stops the checkbox toggle for any other column, any row without an
            // output, and any output whose AllowInclude is false.
            if (e.ColumnIndex != IncludeColumn || outvar == null || !outvar.AllowInclude)
                e.Cancel = true;
        }

        /// <summary>
        /// A click on an include box goes to the editor with the state the user just produced; the
        /// editor reloads the grid, so the pending cell edit is cancelled first, not committed into it.
        /// </summary>
        private void OutputListGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex < 0 || e.ColumnIndex != IncludeColumn)
                    return;
                OutputVariable outvar = OutputListGrid.Rows[e.RowIndex].Cells[TagColumn].Value as OutputVariable;
                DataGridViewCell cell = OutputListGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
                // EditedFormattedValue holds the toggled value before it is committed. Clicking an
                // unchecked box reads true here while the cell value is still false.
                bool bInclude = Convert.ToBoolean(cell.EditedFormattedValue);
                OutputListGrid.CancelEdit();
                ((IDataGridViewEditingCell)cell).EditingCellValueChanged = false;
                // Only a real change is sent, so a click whose result equals the current Included
                // value does nothing.
                if (outvar != null && outvar.Included != bInclude)
                    ((OptimizationEditor)this.ParentForm).MarkincludedColumn(outvar, bInclude);
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }

        private void OutputListGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // The output comes from the grid's current row; clicks on the header row, with
                // RowIndex -1, are ignored.
                OutputVariable outvar = CurrentOutput();
                if (e.RowIndex < 0 || outvar == null)
                    return;
                // The remembered name lets a column-header sort select this row again.
                m_strCurRowName = outvar.Name;
                ((OptimizationEditor)this.ParentForm).SelectObjectInRow(outvar);
                // Posts this control as the focused control through the state service after the
                // editor has selected the object.
                CStateServiceProvider.Instance.SetState(new Application_FocusedControl(this.FindActiveControlSetFocusedControl(sender)));
            }
            catch (Exception ex)
            {
                CReports.ReportError(ex);
            }
        }

        /// <summary>
        /// Delete never removes a response. Space over selected rows includes the unchecked ones
        /// that allow it, in one step.
        /// </summary>
        private void OutputListGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
                return;
            }
            // Applies only when more than one row is selected; a single row keeps the grid's own
            // toggle. Example: selected rows that are unchecked and allowed, checked, and
            // unchecked but not allowed send a list of one output. An empty list is still passed
            // on.
            if (e.KeyCode == Keys.Space && OutputListGrid.SelectedRows.Count > 1)
            {
                List<object> selectedRows = new List<object>();
                foreach (DataGridViewRow row in OutputListGrid.SelectedRows)
                {
                    OutputVariable outvar = (OutputVariable)row.Cells[TagColumn].Value;
                    if (!Convert.ToBoolean(row.Cells[IncludeColumn].Value) && outvar.AllowInclude)
                        selectedRows.Add(outvar);
                }
                e.Handled = true;
                ((OptimizationEditor)this.ParentForm).MarkincludedColumns(selectedRows);
            }
        }

        private void OutputListGrid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A sort moves rows, so the last clicked name is selected again.
            if (m_GridData.Rows.Count > 0 && !m_strCurRowName.Equals(""))
                SelectCurrentRow(m_strCurRowName);
        }

        /// <summary>
        /// Accepts an output of this process that has a row here and is not yet included.
        /// </summary>
        private void OutputListGrid_DragOver(object sender, DragEventArgs drgevent)
        {
            // The effect stays None unless every check passes: the simulation is stopped, both
            // Edgtr.Inst flags are false, and the data is in the DtoHelper format.
            drgevent.Effect = DragDropEffects.None;
            if (ELDENIA.Arena.UI.Services.Visualization.ArenaServiceProvider.Instance.IsSimulationStopped() && !ELDENIA.Edgtr.Inst.Red && !ELDENIA.Edgtr.Inst.Bed
                && drgevent.Data.GetDataPresent(DtoHelper.FormatName))
            {
                DataItem[] items = DtoHelper.DataItemsFromDataObject(drgevent.Data);
                // Only the first item is examined. Its InstanceID must equal this process's ID, so
                // drags from other processes are refused.
                if (items != null && items.Length > 0 && Process.GetCurrentProcess().Id.ToString() == items[0].InstanceID
                    && items[0].FullClassName == "ELDENIA.Arena.UI.Visualization.OutputVariable")
                {
                    int iRow = FindRowIndex(items[0].DataID);
                    OutputVariable outvar = iRow < 0 ? null : (OutputVariable)OutputListGrid.Rows[iRow].Cells[TagColumn].Value;
                    if (outvar != null && !outvar.Included && outvar.AllowInclude)
                        drgevent.Effect = DragDropEffects.Link;
                }
            }
            // Raises the control's own DragOver with the effect already decided.
            base.OnDragOver(drgevent);
        }

        private void OutputListGrid_DragDrop(object sender, DragEventArgs drgevent)
        {
            try
            {
                if (drgevent.Data.GetDataPresent(DtoHelper.FormatName))
                {
                    DataItem[] items = DtoHelper.DataItemsFromDataObject(drgevent.Data);
                    // The drop repeats the format and process checks but not the class or include
                    // checks, and passes the first item's class name and ID to the editor.
                    if (items != null && items.Length > 0 && Process.GetCurrentProcess().Id.ToString() == items[0].InstanceID)
                        ((OptimizationEditor)this.ParentForm).OptimizationWindow_Dragdrop(items[0].FullClassName, items[0].DataID);
                }
            }
            catch (Exception ex)
            {
                CReports.ReportError(ex);
            }
            base.OnDragDrop(drgevent);
        }

        private void OutputListGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Shows the grid's data error to the user as a warning box.
            MessageBox.Show(e.Exception.Message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            e.Cancel = false;
        }

        /// <summary>
        /// Builds a bottom button row and a filling area holding the label and the captioned grid.
        /// The grid's painting, column-width and selection events are routed to the overridable
        /// hooks.
        /// </summary>
        private void InitializeComponent()
        {
            this.Panel1 = new Panel();
            this.BtnAddArray = new Button();
            this.Panel2 = new Panel();
            this.GridPanel = new Panel();
            this.OutputListGrid = new DataGridView();
            this.OutputListGridCaption = new Label();
            this.LabelOutputs = new Label();
            this.Panel1.SuspendLayout();
            this.Panel2.SuspendLayout();
            this.GridPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OutputListGrid)).BeginInit();
            this.SuspendLayout();
            //
            // Panel1: the button row at the bottom
            //
            this.Panel1.BackColor = Color.Transparent;
            this.Panel1.Controls.Add(this.BtnAddArray);
            this.Panel1.Dock = DockStyle.Bottom;
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new Size(619, 56);
            this.BtnAddArray.Location = new Point(24, 16);
            this.BtnAddArray.Name = "BtnAddArray";
            this.BtnAddArray.Size = new Size(120, 30);
            this.BtnAddArray.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Add");
            this.BtnAddArray.Visible = false;
            this.BtnAddArray.Click += new EventHandler((s, e) => AddArrayElement());
            //
            // Panel2: the label above the captioned grid
            //
            this.Panel2.BackColor = Color.Transparent;
            this.Panel2.Controls.Add(this.GridPanel);
            this.Panel2.Controls.Add(this.LabelOutputs);
            this.Panel2.Dock = DockStyle.Fill;
            this.Panel2.Name = "Panel2";
            this.GridPanel.Controls.Add(this.OutputListGrid);
            this.GridPanel.Controls.Add(this.OutputListGridCaption);
            this.GridPanel.Dock = DockStyle.Fill;
            this.GridPanel.Name = "GridPanel";
            //
            // OutputListGrid
            //
            this.OutputListGrid.AllowDrop = true;
            this.OutputListGrid.AllowUserToAddRows = false;
            this.OutputListGrid.AllowUserToDeleteRows = false;
            this.OutputListGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.OutputListGrid.BackgroundColor = SystemColors.Window;
            this.OutputListGrid.BorderStyle = BorderStyle.Fixed3D;
            this.OutputListGrid.Dock = DockStyle.Fill;
            this.OutputListGrid.Name = "OutputListGrid";
            this.OutputListGrid.TabStop = false;
            this.OutputListGrid.CellBeginEdit += new DataGridViewCellCancelEventHandler(OutputListGrid_CellBeginEdit);
            this.OutputListGrid.CellClick += new DataGridViewCellEventHandler(OutputListGrid_CellClick);
            this.OutputListGrid.CellContentClick += new DataGridViewCellEventHandler(OutputListGrid_CellContentClick);
            this.OutputListGrid.CellPainting += new DataGridViewCellPaintingEventHandler((s, e) => CellStyle(e));
            this.OutputListGrid.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(OutputListGrid_ColumnHeaderMouseClick);
            this.OutputListGrid.ColumnWidthChanged += new DataGridViewColumnEventHandler((s, e) => ResizeGridHeight());
            this.OutputListGrid.SelectionChanged += new EventHandler((s, e) => GridSelectChange());
            this.OutputListGrid.DataError += new DataGridViewDataErrorEventHandler(OutputListGrid_DataError);
            this.OutputListGrid.DragDrop += new DragEventHandler(OutputListGrid_DragDrop);
            this.OutputListGrid.DragOver += new DragEventHandler(OutputListGrid_DragOver);
            this.OutputListGrid.KeyDown += new KeyEventHandler(OutputListGrid_KeyDown);
            //
            // OutputListGridCaption
            //
            this.OutputListGridCaption.BackColor = SystemColors.ControlDark;
            this.OutputListGridCaption.Dock = DockStyle.Top;
            this.OutputListGridCaption.Font = new Font("Tahoma", 9.75f, FontStyle.Bold);
            this.OutputListGridCaption.ForeColor = Color.White;
            this.OutputListGridCaption.Name = "OutputListGridCaption";
            this.OutputListGridCaption.Size = new Size(619, 21);
            this.OutputListGridCaption.TextAlign = ContentAlignment.MiddleCenter;
            //
            // LabelOutputs
            //
            this.LabelOutputs.AllowDrop = true;
            this.LabelOutputs.Dock = DockStyle.Top;
            this.LabelOutputs.Font = new Font("Tahoma", 9.75f, FontStyle.Bold);
            this.LabelOutputs.Name = "LabelOutputs";
            this.LabelOutputs.Size = new Size(619, 24);
            //
            // OutputVariableListControl
            //
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.Panel2);
            this.Controls.Add(this.Panel1);
            this.Name = "OutputVariableListControl";
            this.Size = new Size(619, 401);
            this.Panel1.ResumeLayout(false);
            this.Panel2.ResumeLayout(false);
            this.GridPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OutputListGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
