using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.States;

namespace ELDENIA.Arena.UI.Visualization
{
    /// <summary>
    /// Grid panel of the constraints of the Constraints folder or of one constraint. Every change
    /// made in the grid goes through the editor to the business classes, so it can be undone;
    /// the rows are then refilled from the constraints themselves.
    /// </summary>
    public class ArenaConstraintListControl : ArenaOptControlBase, ControlForm, IConstraintListForm
    {
        private ProblemDefinition m_problem;
        protected List<Constraint> m_Constraints;
        protected DataTable m_GridData;
        protected Panel Panel2;
        protected Label LabelConstraints;
        protected Label ConstraintListGridCaption;
        protected DataGridView ConstraintListGrid;

        public ArenaConstraintListControl()
        {
            InitializeComponent();
            LabelConstraints.Text = new ResourceManager("ELDENIA.Arena.UI.Localization.VisOptQuest.ArenaSolutionControlStrings", CServiceManager.Instance.ApplicationResourceAssembly).GetString("STR_CONSTRAINTS");
            ConstraintListGridCaption.Text = LabelConstraints.Text + " " + Str("STR_SUMMARY");
            m_problem = null;
            m_Constraints = null;
            CreateConstraintDataTable();
        }

        public ProblemDefinition Problem
        {
            get { return m_problem; }
            set { m_problem = value; }
        }

        protected virtual int IncludeColumn { get { return 0; } }
        protected virtual int NameColumn { get { return 1; } }
        protected virtual int ExpressionColumn { get { return 2; } }
        protected virtual int DescrColumn { get { return 3; } }
        protected virtual int TagColumn { get { return 4; } }

        /// <summary>
        /// The column captions are the shared ones of the variable list.
        /// </summary>
        protected virtual string MyStrings
        {
            get { return "ELDENIA.Arena.UI.Localization.VisOptQuest.ArenaVariableListControlStrings"; }
        }

        private string Str(string key)
        {
            return new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly).GetString(key);
        }

        /// <summary>
        /// The grid columns are laid out here and bound by name, so the captions are free text.
        /// </summary>
        protected virtual void CreateConstraintDataTable()
        {
            try
            {
                m_GridData = new DataTable("ConstraintGridList");
                m_GridData.Columns.Add("Included", typeof(bool));
                m_GridData.Columns.Add("Name", typeof(string));
                m_GridData.Columns.Add("Expression", typeof(string));
                m_GridData.Columns.Add("Description", typeof(string));
                m_GridData.Columns.Add("Tag", typeof(object));

                ConstraintListGrid.AutoGenerateColumns = false;
                ConstraintListGrid.Columns.Add(new DataGridViewCheckBoxColumn() { DataPropertyName = "Included", HeaderText = Str("STR_INCLUDED"), FillWeight = 40 });
                ConstraintListGrid.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "Name", HeaderText = Str("STR_NAME") });
                ConstraintListGrid.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "Expression", HeaderText = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Expression"), FillWeight = 200 });
                ConstraintListGrid.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "Description", HeaderText = Str("STR_DESCR"), FillWeight = 150 });
                ConstraintListGrid.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "Tag", Visible = false });
                for (int i = 0; i < ConstraintListGrid.Columns.Count; i++)
                {
                    SetHeaderAlignment(ConstraintListGrid.Columns[i]);
                }
                ConstraintListGrid.DataSource = m_GridData;
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        /// <summary>
        /// Takes the folder's list or the one-element list of a constraint, and the problem of
        /// the active editor for the expression dialog and the name check.
        /// </summary>
        public override void loadData(object data)
        {
            if (data is List<Constraint>)
                m_Constraints = (List<Constraint>)data;
            EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            if (ew is OptimizationEditor)
                m_problem = ((OptimizationEditor)ew).OptProblem;
        }

        /// <summary>
        /// Undo and redo change the constraints behind the grid, so the rows are refilled after them.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            OptimizationEditor Opteditor = this.ParentForm as OptimizationEditor;
            if (Opteditor != null && Opteditor.History != null)
                Opteditor.History.Updated += (history, type) => LoadGrid();
            LoadGrid();
        }

        public override void RefreshControl()
        {
            LoadGrid();
        }

        public virtual void Activate()
        {
            LoadGrid();
        }

        /// <summary>
        /// With the same constraints in the same order the rows are refreshed in place, so a grid
        /// edit in progress keeps its row; otherwise the rows are rebuilt.
        /// </summary>
        protected void LoadGrid()
        {
            try
            {
                if (m_Constraints == null)
                    return;
                bool bSame = m_GridData.Rows.Count == m_Constraints.Count;
                for (int i = 0; bSame && i < m_Constraints.Count; i++)
                    bSame = object.ReferenceEquals(m_GridData.Rows[i][TagColumn], m_Constraints[i]);
                if (bSame)
                {
                    foreach (DataRow row in m_GridData.Rows)
                        FillRow(row, (Constraint)row[TagColumn]);
                    return;
                }
                m_GridData.Rows.Clear();
                foreach (Constraint cons in m_Constraints)
                    AddRow(cons);
                ConstraintListGrid.ClearSelection();
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        private void AddRow(Constraint cons)
        {
            DataRow row = m_GridData.NewRow();
            FillRow(row, cons);
            m_GridData.Rows.Add(row);
        }

        /// <summary>
        /// Writes only the values that differ, so an unchanged row raises no change events.
        /// </summary>
        protected void FillRow(DataRow row, Constraint cons)
        {
            SetValue(row, IncludeColumn, cons.Included);
            SetValue(row, NameColumn, cons.Name);
            SetValue(row, ExpressionColumn, cons.Expression);
            SetValue(row, DescrColumn, cons.Description);
            SetValue(row, TagColumn, cons);
        }

        private static void SetValue(DataRow row, int iCol, object value)
        {
            if (!object.Equals(row[iCol], value))
                row[iCol] = value;
        }

        private DataRow FindConstraintInGrid(Constraint cons)
        {
            foreach (DataRow row in m_GridData.Rows)
            {
                if (object.ReferenceEquals(row[TagColumn], cons))
                    return row;
            }
            return null;
        }

        public void AddConstraintToList(Constraint cons)
        {
            if (FindConstraintInGrid(cons) == null)
                AddRow(cons);
            SelectCurrentRow(cons.Name);
        }

        public void UpdateConstraintInList(Constraint cons)
        {
            DataRow row = FindConstraintInGrid(cons);
            if (row != null)
                FillRow(row, cons);
        }

        public void DeleteConstraint(Constraint cons)
        {
            DataRow row = FindConstraintInGrid(cons);
            if (row != null)
                m_GridData.Rows.Remove(row);
        }

        /// <summary>
        /// Copies the include checkboxes onto the constraints; true if any flag changed.
        /// </summary>
        public bool UpdateIncludes()
        {
            bool bret = false;
            foreach (DataRow row in m_GridData.Rows)
            {
                Constraint cons = (Constraint)row[TagColumn];
                bool bInc = Convert.ToBoolean(row[IncludeColumn]);
                if (cons.Included != bInc)
                {
                    cons.Included = bInc;
                    bret = true;
                }
            }
            return bret;
        }

        public void ResizeForm(Size size)
        {
            this.Size = size;
        }

        public void Print()
        {
        }

        /// <summary>
        /// A null or empty name clears the selection; otherwise the row with that full name is
        /// selected.
        /// </summary>
        public override void SelectCurrentRow(string sName)
        {
            if (string.IsNullOrEmpty(sName))
            {
                if (ConstraintListGrid.Rows.Count > 0)
                {
                    ConstraintListGrid.ClearSelection();
                    ConstraintListGrid.CurrentCell = null;
                }
                return;
            }
            foreach (DataGridViewRow row in ConstraintListGrid.Rows)
            {
                if (Convert.ToString(row.Cells[NameColumn].Value) == sName)
                {
                    ConstraintListGrid.CurrentCell = row.Cells[NameColumn];
                    row.Selected = true;
                    return;
                }
            }
        }

        private Constraint RowConstraint(int iRow)
        {
            return iRow < 0 ? null : ConstraintListGrid.Rows[iRow].Cells[TagColumn].Value as Constraint;
        }

        /// <summary>
        /// The expression is edited in the expression dialog, never typed into the cell.
        /// </summary>
        private void ConstraintListGrid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (e.ColumnIndex == ExpressionColumn || e.ColumnIndex == TagColumn)
            {
                e.Cancel = true;
                if (e.ColumnIndex == ExpressionColumn)
                {
                    Constraint cons = RowConstraint(e.RowIndex);
                    BeginInvoke(new Action(() => EditExpression(cons)));
                }
            }
        }

        /// <summary>
        /// The linear flag the dialog found goes with the new expression as the 4th argument.
        /// </summary>
        private void EditExpression(Constraint cons)
        {
            try
            {
                if (cons == null || m_problem == null)
                    return;
                using (OptExpression dlg = new OptExpression(null, cons.Expression, m_problem))
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK && dlg.IsDirty)
                        ((OptimizationEditor)this.ParentForm).EditGridCellContent(cons, (string)dlg.Value, "Expression", dlg.bLinearExpression);
                }
                LoadGrid();
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        private void ConstraintListGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (ConstraintListGrid.IsCurrentCellDirty && ConstraintListGrid.CurrentCell.ColumnIndex == IncludeColumn)
                ConstraintListGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// A cell that differs from its constraint is sent to the editor. A blank or duplicate
        /// name is refused, and the refill at the end puts the constraint's value back.
        /// </summary>
        private void ConstraintListGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                Constraint cons = RowConstraint(e.RowIndex);
                if (cons == null)
                    return;
                OptimizationEditor Opteditor = (OptimizationEditor)this.ParentForm;
                object value = ConstraintListGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                string text = (value == null || value == DBNull.Value) ? "" : value.ToString();
                if (e.ColumnIndex == IncludeColumn)
                {
                    bool bInclude = Convert.ToBoolean(value);
                    if (bInclude == cons.Included)
                        return;
                    Opteditor.MarkincludedColumn(cons, bInclude);
                }
                else if (e.ColumnIndex == NameColumn)
                {
                    if (text == cons.Name)
                        return;
                    if (text.Trim().Length > 0)
                    {
                        if (m_problem != null && m_problem.Constraints.Exists(c => c != cons && c.Name == text))
                            MessageBox.Show(CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.NameAlreadyExists"), "WARNING", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        else
                            Opteditor.EditGridCellContent(cons, text, "Name", cons.LinearExpression);
                    }
                }
                else if (e.ColumnIndex == DescrColumn)
                {
                    if (text == cons.Description)
                        return;
                    Opteditor.EditGridCellContent(cons, text, "Description", cons.LinearExpression);
                }
                else
                    return;
                BeginInvoke(new Action(LoadGrid));
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        private void ConstraintListGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            Constraint cons = RowConstraint(e.RowIndex);
            if (cons == null)
                return;
            m_strCurRowName = cons.Name;
            ((OptimizationEditor)this.ParentForm).SelectObjectInRow(cons);
            CStateServiceProvider.Instance.SetState(new Application_FocusedControl(FindActiveControlSetFocusedControl(sender)));
        }

        /// <summary>
        /// Delete removes the selected rows in one step; Space over several selected rows
        /// includes the unchecked ones in one step.
        /// </summary>
        private void ConstraintListGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (ConstraintListGrid.IsCurrentCellInEditMode)
                return;
            if ((e.KeyCode == Keys.Delete && ConstraintListGrid.SelectedRows.Count > 0) || (e.KeyCode == Keys.Space && ConstraintListGrid.SelectedRows.Count > 1))
            {
                List<object> list = new List<object>();
                foreach (DataGridViewRow row in ConstraintListGrid.SelectedRows)
                {
                    if (e.KeyCode == Keys.Delete || !Convert.ToBoolean(row.Cells[IncludeColumn].Value))
                        list.Add(row.Cells[TagColumn].Value);
                }
                e.Handled = true;
                OptimizationEditor Opteditor = (OptimizationEditor)this.ParentForm;
                if (e.KeyCode == Keys.Delete)
                    Opteditor.DeleteSelectRows(list.ToArray(), "Constraint");
                else
                    Opteditor.MarkincludedColumns(list);
                LoadGrid();
            }
        }

        /// <summary>
        /// Rows whose expression is not valid are painted yellow, except the include box.
        /// </summary>
        private void ConstraintListGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.ColumnIndex == IncludeColumn)
                return;
            Constraint cons = RowConstraint(e.RowIndex);
            if (cons != null && !cons.ValidExpression)
            {
                e.CellStyle.BackColor = Color.Yellow;
                e.CellStyle.ForeColor = Color.Black;
            }
        }

        private void ConstraintListGrid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (m_GridData.Rows.Count > 0 && !m_strCurRowName.Equals(""))
                SelectCurrentRow(m_strCurRowName);
        }

        private void ConstraintListGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            e.Cancel = false;
        }

        private void InitializeComponent()
        {
            this.Panel2 = new Panel();
            this.ConstraintListGrid = new DataGridView();
            this.ConstraintListGridCaption = new Label();
            this.LabelConstraints = new Label();
            this.Panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ConstraintListGrid)).BeginInit();
            this.SuspendLayout();
            //
            // Panel2
            //
            this.Panel2.BackColor = Color.Transparent;
            this.Panel2.Controls.Add(this.ConstraintListGrid);
            this.Panel2.Controls.Add(this.ConstraintListGridCaption);
            this.Panel2.Controls.Add(this.LabelConstraints);
            this.Panel2.Dock = DockStyle.Fill;
            this.Panel2.Name = "Panel2";
            //
            // ConstraintListGrid
            //
            this.ConstraintListGrid.AllowUserToAddRows = false;
            this.ConstraintListGrid.AllowUserToDeleteRows = false;
            this.ConstraintListGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.ConstraintListGrid.BackgroundColor = SystemColors.Window;
            this.ConstraintListGrid.BorderStyle = BorderStyle.Fixed3D;
            this.ConstraintListGrid.Dock = DockStyle.Fill;
            this.ConstraintListGrid.Name = "ConstraintListGrid";
            this.ConstraintListGrid.TabStop = false;
            this.ConstraintListGrid.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.ConstraintListGrid_CellBeginEdit);
            this.ConstraintListGrid.CellClick += new DataGridViewCellEventHandler(this.ConstraintListGrid_CellClick);
            this.ConstraintListGrid.CellPainting += new DataGridViewCellPaintingEventHandler(this.ConstraintListGrid_CellPainting);
            this.ConstraintListGrid.CellValueChanged += new DataGridViewCellEventHandler(this.ConstraintListGrid_CellValueChanged);
            this.ConstraintListGrid.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.ConstraintListGrid_ColumnHeaderMouseClick);
            this.ConstraintListGrid.CurrentCellDirtyStateChanged += new EventHandler(this.ConstraintListGrid_CurrentCellDirtyStateChanged);
            // Mono marks no cell dirty on a checkbox click, so the click itself commits the include box.
            this.ConstraintListGrid.CellContentClick += (s, e) => { if (e.ColumnIndex == IncludeColumn) ConstraintListGrid.EndEdit(); };
            this.ConstraintListGrid.DataError += new DataGridViewDataErrorEventHandler(this.ConstraintListGrid_DataError);
            this.ConstraintListGrid.KeyDown += new KeyEventHandler(this.ConstraintListGrid_KeyDown);
            //
            // ConstraintListGridCaption
            //
            this.ConstraintListGridCaption.BackColor = SystemColors.ControlDark;
            this.ConstraintListGridCaption.Dock = DockStyle.Top;
            this.ConstraintListGridCaption.Font = new Font("Tahoma", 9.75f, FontStyle.Bold);
            this.ConstraintListGridCaption.ForeColor = Color.White;
            this.ConstraintListGridCaption.Name = "ConstraintListGridCaption";
            this.ConstraintListGridCaption.Size = new Size(619, 21);
            this.ConstraintListGridCaption.TextAlign = ContentAlignment.MiddleCenter;
            //
            // LabelConstraints
            //
            this.LabelConstraints.Dock = DockStyle.Top;
            this.LabelConstraints.Font = new Font("Tahoma", 9.75f, FontStyle.Bold);
            this.LabelConstraints.Name = "LabelConstraints";
            this.LabelConstraints.Size = new Size(619, 24);
            //
            // ArenaConstraintListControl
            //
            this.Controls.Add(this.Panel2);
            this.Name = "ArenaConstraintListControl";
            this.Size = new Size(619, 401);
            this.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ConstraintListGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
