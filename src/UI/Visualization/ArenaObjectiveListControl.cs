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
    /// Grid panel of the objectives of the Objectives folder or of one objective. The include
    /// box shows the one active objective. Every change made in the grid goes through the editor
    /// to the business classes, so it can be undone; the rows are then refilled from the
    /// objectives themselves.
    /// </summary>
    public class ArenaObjectiveListControl : ArenaOptControlBase, ControlForm, IObjectiveListForm
    {
        private ProblemDefinition m_problem;
        private string m_strMaximize;
        private string m_strMinimize;
        protected List<Objective> m_Objectives;
        protected DataTable m_GridData;
        protected Panel Panel2;
        protected Label LabelObjectives;
        protected Label ObjectiveListGridCaption;
        protected DataGridView ObjectiveListGrid;

        public ArenaObjectiveListControl()
        {
            InitializeComponent();
            LabelObjectives.Text = new ResourceManager("ELDENIA.Arena.UI.Localization.VisOptQuest.ArenaDisplayOneSolutionControlStrings", CServiceManager.Instance.ApplicationResourceAssembly).GetString("STR_OBJECTIVE");
            m_strMaximize = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Maximize");
            m_strMinimize = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Minimize");
            ObjectiveListGridCaption.Text = LabelObjectives.Text + " " + Str("STR_SUMMARY");
            m_problem = null;
            m_Objectives = null;
            CreateObjectiveDataTable();
        }

        public ProblemDefinition Problem
        {
            get { return m_problem; }
            set { m_problem = value; }
        }

        protected virtual int IncludeColumn { get { return 0; } }
        protected virtual int NameColumn { get { return 1; } }
        protected virtual int ExpressionColumn { get { return 2; } }
        protected virtual int GoalColumn { get { return 3; } }
        protected virtual int DescrColumn { get { return 4; } }
        protected virtual int TagColumn { get { return 5; } }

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
        protected virtual void CreateObjectiveDataTable()
        {
            try
            {
                m_GridData = new DataTable("ObjectiveGridList");
                m_GridData.Columns.Add("Included", typeof(bool));
                m_GridData.Columns.Add("Name", typeof(string));
                m_GridData.Columns.Add("Expression", typeof(string));
                m_GridData.Columns.Add("Goal", typeof(string));
                m_GridData.Columns.Add("Description", typeof(string));
                m_GridData.Columns.Add("Tag", typeof(object));

                ObjectiveListGrid.AutoGenerateColumns = false;
                ObjectiveListGrid.Columns.Add(new DataGridViewCheckBoxColumn() { DataPropertyName = "Included", HeaderText = Str("STR_INCLUDED"), FillWeight = 40 });
                ObjectiveListGrid.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "Name", HeaderText = Str("STR_NAME") });
                ObjectiveListGrid.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "Expression", HeaderText = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Expression"), FillWeight = 200 });
                DataGridViewComboBoxColumn goal = new DataGridViewComboBoxColumn() { DataPropertyName = "Goal", HeaderText = Str("STR_TYPE"), FillWeight = 80, FlatStyle = FlatStyle.Flat };
                goal.Items.AddRange(m_strMaximize, m_strMinimize);
                ObjectiveListGrid.Columns.Add(goal);
                ObjectiveListGrid.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "Description", HeaderText = Str("STR_DESCR"), FillWeight = 150 });
                ObjectiveListGrid.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = "Tag", Visible = false });
                for (int i = 0; i < ObjectiveListGrid.Columns.Count; i++)
                {
                    SetHeaderAlignment(ObjectiveListGrid.Columns[i]);
                }
                ObjectiveListGrid.DataSource = m_GridData;
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        /// <summary>
        /// Takes the folder's list or the one-element list of an objective, and the problem of
        /// the active editor for the expression dialog and the name check.
        /// </summary>
        public override void loadData(object data)
        {
            if (data is List<Objective>)
                m_Objectives = (List<Objective>)data;
            EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            if (ew is OptimizationEditor)
                m_problem = ((OptimizationEditor)ew).OptProblem;
        }

        /// <summary>
        /// Undo and redo change the objectives behind the grid, so the rows are refilled after them.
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
        /// With the same objectives in the same order the rows are refreshed in place, so a grid
        /// edit in progress keeps its row; otherwise the rows are rebuilt.
        /// </summary>
        protected void LoadGrid()
        {
            try
            {
                if (m_Objectives == null)
                    return;
                bool bSame = m_GridData.Rows.Count == m_Objectives.Count;
                for (int i = 0; bSame && i < m_Objectives.Count; i++)
                    bSame = object.ReferenceEquals(m_GridData.Rows[i][TagColumn], m_Objectives[i]);
                if (bSame)
                {
                    foreach (DataRow row in m_GridData.Rows)
                        FillRow(row, (Objective)row[TagColumn]);
                    return;
                }
                m_GridData.Rows.Clear();
                foreach (Objective obj in m_Objectives)
                    AddRow(obj);
                ObjectiveListGrid.ClearSelection();
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        private void AddRow(Objective obj)
        {
            DataRow row = m_GridData.NewRow();
            FillRow(row, obj);
            m_GridData.Rows.Add(row);
        }

        /// <summary>
        /// Writes only the values that differ, so an unchanged row raises no change events.
        /// </summary>
        protected void FillRow(DataRow row, Objective obj)
        {
            SetValue(row, IncludeColumn, obj.Active);
            SetValue(row, NameColumn, obj.Name);
            SetValue(row, ExpressionColumn, obj.Expression);
            SetValue(row, GoalColumn, obj.Maximize ? m_strMaximize : m_strMinimize);
            SetValue(row, DescrColumn, obj.Description);
            SetValue(row, TagColumn, obj);
        }

        private static void SetValue(DataRow row, int iCol, object value)
        {
            if (!object.Equals(row[iCol], value))
                row[iCol] = value;
        }

        private DataRow FindObjectiveInGrid(Objective obj)
        {
            foreach (DataRow row in m_GridData.Rows)
            {
                if (object.ReferenceEquals(row[TagColumn], obj))
                    return row;
            }
            return null;
        }

        public void AddObjectiveToList(Objective obj)
        {
            if (FindObjectiveInGrid(obj) == null)
                AddRow(obj);
            SelectCurrentRow(obj.Name);
        }

        public void UpdateObjectiveInList(Objective obj)
        {
            DataRow row = FindObjectiveInGrid(obj);
            if (row != null)
                FillRow(row, obj);
        }

        public void DeleteObjective(Objective obj)
        {
            DataRow row = FindObjectiveInGrid(obj);
            if (row != null)
                m_GridData.Rows.Remove(row);
        }

        /// <summary>
        /// Copies the include checkboxes onto the objectives' Active flags; true if any changed.
        /// </summary>
        public bool UpdateIncludes()
        {
            bool bret = false;
            foreach (DataRow row in m_GridData.Rows)
            {
                Objective obj = (Objective)row[TagColumn];
                bool bInc = Convert.ToBoolean(row[IncludeColumn]);
                if (obj.Active != bInc)
                {
                    obj.Active = bInc;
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
                if (ObjectiveListGrid.Rows.Count > 0)
                {
                    ObjectiveListGrid.ClearSelection();
                    ObjectiveListGrid.CurrentCell = null;
                }
                return;
            }
            foreach (DataGridViewRow row in ObjectiveListGrid.Rows)
            {
                if (Convert.ToString(row.Cells[NameColumn].Value) == sName)
                {
                    ObjectiveListGrid.CurrentCell = row.Cells[NameColumn];
                    row.Selected = true;
                    return;
                }
            }
        }

        private Objective RowObjective(int iRow)
        {
            return iRow < 0 ? null : ObjectiveListGrid.Rows[iRow].Cells[TagColumn].Value as Objective;
        }

        /// <summary>
        /// The expression is edited in the expression dialog, never typed into the cell.
        /// </summary>
        private void ObjectiveListGrid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (e.ColumnIndex == ExpressionColumn || e.ColumnIndex == TagColumn)
            {
                e.Cancel = true;
                if (e.ColumnIndex == ExpressionColumn)
                {
                    Objective obj = RowObjective(e.RowIndex);
                    BeginInvoke(new Action(() => EditExpression(obj)));
                }
            }
        }

        /// <summary>
        /// The linear flag the dialog found goes with the new expression as the 4th argument.
        /// </summary>
        private void EditExpression(Objective obj)
        {
            try
            {
                if (obj == null || m_problem == null)
                    return;
                using (OptObjectiveExpression dlg = new OptObjectiveExpression(null, obj.Expression, m_problem))
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK && dlg.IsDirty)
                        ((OptimizationEditor)this.ParentForm).EditGridCellContent(obj, (string)dlg.Value, "Expression", dlg.bLinearExpression);
                }
                LoadGrid();
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        private void ObjectiveListGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (ObjectiveListGrid.IsCurrentCellDirty && (ObjectiveListGrid.CurrentCell.ColumnIndex == IncludeColumn || ObjectiveListGrid.CurrentCell.ColumnIndex == GoalColumn))
                ObjectiveListGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// A cell that differs from its objective is sent to the editor. The linear flag is passed
        /// unchanged, because the objective's edit stores the 4th argument whatever it edits. A
        /// blank or duplicate name is refused, and the refill at the end puts the value back.
        /// </summary>
        private void ObjectiveListGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                Objective obj = RowObjective(e.RowIndex);
                if (obj == null)
                    return;
                OptimizationEditor Opteditor = (OptimizationEditor)this.ParentForm;
                object value = ObjectiveListGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                string text = (value == null || value == DBNull.Value) ? "" : value.ToString();
                if (e.ColumnIndex == IncludeColumn)
                {
                    bool bInclude = Convert.ToBoolean(value);
                    if (bInclude == obj.Active)
                        return;
                    Opteditor.MarkincludedColumn(obj, bInclude);
                }
                else if (e.ColumnIndex == NameColumn)
                {
                    if (text == obj.Name)
                        return;
                    if (text.Trim().Length > 0)
                    {
                        if (m_problem != null && m_problem.Objectives.Exists(c => c != obj && c.Name == text))
                            MessageBox.Show(CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.NameAlreadyExists"), "WARNING", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        else
                            Opteditor.EditGridCellContent(obj, text, "Name", obj.LinearExpression);
                    }
                }
                else if (e.ColumnIndex == GoalColumn)
                {
                    Objective.GoalType goal = text == m_strMaximize ? Objective.GoalType.Maximize : Objective.GoalType.Minimize;
                    if (goal == obj.Goal)
                        return;
                    Opteditor.EditGridCellContent(obj, goal, "Goal", obj.LinearExpression);
                }
                else if (e.ColumnIndex == DescrColumn)
                {
                    if (text == obj.Description)
                        return;
                    Opteditor.EditGridCellContent(obj, text, "Description", obj.LinearExpression);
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

        private void ObjectiveListGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            Objective obj = RowObjective(e.RowIndex);
            if (obj == null)
                return;
            m_strCurRowName = obj.Name;
            ((OptimizationEditor)this.ParentForm).SelectObjectInRow(obj);
            CStateServiceProvider.Instance.SetState(new Application_FocusedControl(FindActiveControlSetFocusedControl(sender)));
        }

        /// <summary>
        /// Delete removes the selected rows in one step. Only one objective can be active, so
        /// there is no include over several rows.
        /// </summary>
        private void ObjectiveListGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (ObjectiveListGrid.IsCurrentCellInEditMode || e.KeyCode != Keys.Delete || ObjectiveListGrid.SelectedRows.Count == 0)
                return;
            List<object> list = new List<object>();
            foreach (DataGridViewRow row in ObjectiveListGrid.SelectedRows)
                list.Add(row.Cells[TagColumn].Value);
            e.Handled = true;
            ((OptimizationEditor)this.ParentForm).DeleteSelectRows(list.ToArray(), "Objective");
            LoadGrid();
        }

        /// <summary>
        /// Rows whose expression is not valid are painted yellow, except the include box.
        /// </summary>
        private void ObjectiveListGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.ColumnIndex == IncludeColumn)
                return;
            Objective obj = RowObjective(e.RowIndex);
            if (obj != null && !obj.ValidExpression)
            {
                e.CellStyle.BackColor = Color.Yellow;
                e.CellStyle.ForeColor = Color.Black;
            }
        }

        private void ObjectiveListGrid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (m_GridData.Rows.Count > 0 && !m_strCurRowName.Equals(""))
                SelectCurrentRow(m_strCurRowName);
        }

        private void ObjectiveListGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            e.Cancel = false;
        }

        private void InitializeComponent()
        {
            this.Panel2 = new Panel();
            this.ObjectiveListGrid = new DataGridView();
            this.ObjectiveListGridCaption = new Label();
            this.LabelObjectives = new Label();
            this.Panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ObjectiveListGrid)).BeginInit();
            this.SuspendLayout();
            //
            // Panel2
            //
            this.Panel2.BackColor = Color.Transparent;
            this.Panel2.Controls.Add(this.ObjectiveListGrid);
            this.Panel2.Controls.Add(this.ObjectiveListGridCaption);
            this.Panel2.Controls.Add(this.LabelObjectives);
            this.Panel2.Dock = DockStyle.Fill;
            this.Panel2.Name = "Panel2";
            //
            // ObjectiveListGrid
            //
            this.ObjectiveListGrid.AllowUserToAddRows = false;
            this.ObjectiveListGrid.AllowUserToDeleteRows = false;
            this.ObjectiveListGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.ObjectiveListGrid.BackgroundColor = SystemColors.Window;
            this.ObjectiveListGrid.BorderStyle = BorderStyle.Fixed3D;
            this.ObjectiveListGrid.Dock = DockStyle.Fill;
            this.ObjectiveListGrid.Name = "ObjectiveListGrid";
            this.ObjectiveListGrid.TabStop = false;
            this.ObjectiveListGrid.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.ObjectiveListGrid_CellBeginEdit);
            this.ObjectiveListGrid.CellClick += new DataGridViewCellEventHandler(this.ObjectiveListGrid_CellClick);
            this.ObjectiveListGrid.CellPainting += new DataGridViewCellPaintingEventHandler(this.ObjectiveListGrid_CellPainting);
            this.ObjectiveListGrid.CellValueChanged += new DataGridViewCellEventHandler(this.ObjectiveListGrid_CellValueChanged);
            this.ObjectiveListGrid.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.ObjectiveListGrid_ColumnHeaderMouseClick);
            this.ObjectiveListGrid.CurrentCellDirtyStateChanged += new EventHandler(this.ObjectiveListGrid_CurrentCellDirtyStateChanged);
            // Mono marks no cell dirty on a checkbox click, so the click itself commits the include box.
            this.ObjectiveListGrid.CellContentClick += (s, e) => { if (e.ColumnIndex == IncludeColumn) ObjectiveListGrid.EndEdit(); };
            this.ObjectiveListGrid.DataError += new DataGridViewDataErrorEventHandler(this.ObjectiveListGrid_DataError);
            this.ObjectiveListGrid.KeyDown += new KeyEventHandler(this.ObjectiveListGrid_KeyDown);
            //
            // ObjectiveListGridCaption
            //
            this.ObjectiveListGridCaption.BackColor = SystemColors.ControlDark;
            this.ObjectiveListGridCaption.Dock = DockStyle.Top;
            this.ObjectiveListGridCaption.Font = new Font("Tahoma", 9.75f, FontStyle.Bold);
            this.ObjectiveListGridCaption.ForeColor = Color.White;
            this.ObjectiveListGridCaption.Name = "ObjectiveListGridCaption";
            this.ObjectiveListGridCaption.Size = new Size(619, 21);
            this.ObjectiveListGridCaption.TextAlign = ContentAlignment.MiddleCenter;
            //
            // LabelObjectives
            //
            this.LabelObjectives.Dock = DockStyle.Top;
            this.LabelObjectives.Font = new Font("Tahoma", 9.75f, FontStyle.Bold);
            this.LabelObjectives.Name = "LabelObjectives";
            this.LabelObjectives.Size = new Size(619, 24);
            //
            // ArenaObjectiveListControl
            //
            this.Controls.Add(this.Panel2);
            this.Name = "ArenaObjectiveListControl";
            this.Size = new Size(619, 401);
            this.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ObjectiveListGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
