/*
 * A Windows Forms user control that lists a problem's suggested solutions in a DataGridView bound
 * to a DataTable. The table has four fixed columns (include flag, name, status text and a hidden
 * column holding the SuggestedSolution object) plus one Double column per included decision
 * variable. FillRow writes a row from a solution object, and rows are found again by comparing
 * that hidden tag cell by reference. Add, copy, delete, rename, value edits, include toggles and
 * drops of best solutions are passed to the parent OptimizationEditor, whose callbacks arrive
 * through AddSolutionToList, UpdateSolution, UpdateSolutionInList and DeleteSuggestedSolution. On
 * activation, or when the editor's history changes, the control compares its variable columns with
 * the problem's included variables and rebuilds the table or refills the rows. Status cells and
 * invalid values are coloured while the grid paints.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Resources;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.Arena.UI.Services.Visualization;

namespace ELDENIA.Arena.UI.Visualization
{
    /// <summary>
    /// The four fixed column positions come from virtual properties, so a derived control that
    /// overrides them must also build its table in the same order through
    /// CreateSuggestionsDataTable.
    /// </summary>
    public class ArenaSuggestedSolutionsControl : ArenaOptControlBase, ControlForm, ISuggestedSolutionsForm, IResizableForm, IPrintable, IIncludes, IProblem
    {
        /// <summary>
        /// Problem whose DecisionVars and SuggestedSolutions drive the grid. It is null until
        /// Problem is set or loadData takes it from the active editor. Until then RecreateGrid and
        /// the activation handler throw on it once a table exists, and the error is shown through
        /// OptQuestEx.
        /// </summary>
        private ProblemDefinition m_problem;
        protected string m_MyStrings = null;
        /// <summary>
        /// Table bound to SuggestionsListGrid. Variable columns are named after the variable, so
        /// FillRow and the styling code find a variable's cell by DecisionVariable.Name rather than
        /// by position.
        /// </summary>
        protected DataTable m_GridData;
        /// <summary>
        /// Included decision variables that currently have a column, in the problem's order as
        /// loadData last saw it. RecreateGrid compares this list by reference with the problem's
        /// variables to decide whether the table must be rebuilt.
        /// </summary>
        protected List<DecisionVariable> m_colHdrs;

        //Control overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.Panel Panel1;
        internal System.Windows.Forms.Button BtnModify;
        internal System.Windows.Forms.Button DeleteBtn;
        internal System.Windows.Forms.Button AddBtn;
        internal System.Windows.Forms.Panel Panel2;
        internal System.Windows.Forms.Label LblStatus;
        internal System.Windows.Forms.Label LabelSuggestions;
        internal System.Windows.Forms.Button BtnCopyRow;
        protected System.Windows.Forms.Label ObjListGridCaption;
        /// <summary>
        /// Bound to m_GridData, so its columns are generated from the table's columns and its rows
        /// follow the table's rows, reordered by any header sort.
        /// </summary>
        protected System.Windows.Forms.DataGridView SuggestionsListGrid;

        #region Windows Form Designer generated code

        /// <summary>
        /// Labels and buttons take their text from the application resource reader. The table is
        /// created last, so a new control has only the four fixed columns; variable columns appear
        /// when loadData runs.
        /// </summary>
        public ArenaSuggestedSolutionsControl()
        {
            //This call is required by the Windows Form Designer.
            InitializeComponent();


            //Add any initialization after the InitializeComponent() call
            ObjListGridCaption.Text =  CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaSuggestedSolutionControl.ObjListGridCaption.Text");
            LblStatus.Text =  CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaSuggestedSolutionControl.LblStatus.Text");
            LabelSuggestions.Text =  CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaSuggestedSolutionControl.LabelSuggestions.Text");
            BtnCopyRow.Text =  CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaSuggestedSolutionControl.BtnCopyRow.Text");
            BtnModify.Text =  CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Modify");
            DeleteBtn.Text =  CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Delete");
            AddBtn.Text =  CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Add");

            m_problem = null;
            m_GridData = null;
            m_colHdrs = new List<DecisionVariable>();
            CreateSuggestionsDataTable();
        }

        /// <summary>
        /// Returns the live header list, not a copy. Assigning a new list replaces the one that
        /// RecreateGrid compares against and that FillRow walks for variable cells.
        /// </summary>
        public List<DecisionVariable> Variables
        {
            get { return m_colHdrs; }
            set { this.m_colHdrs = value; }
        }

        public ProblemDefinition Problem
        {
            get { return m_problem; }
            set { m_problem = value; }
        }

        /// <summary>
        /// These four positions must match the order in which CreateSuggestionsDataTable adds its
        /// columns: include, name, status, then tag.
        /// </summary>
        protected virtual int IncludeColumn
        {
            get { return 0; }
        }

        protected virtual int NameColumn
        {
            get { return 1; }
        }

        protected virtual int StatusColumn
        {
            get { return 2; }
        }

        protected virtual int TagColumn
        {
            get { return 3; }
        }

        /// <summary>
        /// Base name of the string table used by every ResourceManager created in this control. A
        /// subclass that overrides it must supply the same STR_ keys, or GetString returns null for
        /// the missing ones.
        /// </summary>
        protected virtual string MyStrings
        {
            get { return "ELDENIA.Arena.UI.Localization.VisOptQuest.ArenaSuggestedSolutionsControlStrings"; }
        }

        /// <summary>
        /// Height left for the grid above the button panel after room for the copy button and a
        /// 16-pixel margin. With the designer layout (Panel1 at Y 345, grid top 45, button height
        /// 30) it gives 345 - 45 - 30 - 16 = 254.
        /// </summary>
        protected int MaxGridHeight
        {
            get { return Panel1.Location.Y - SuggestionsListGrid.Top - BtnCopyRow.Height - 16; }
        }

        /// <summary>
        /// Width left for the grid with an 8-pixel right margin. With the designer width of 619 and
        /// the grid at Left 0 it gives 611.
        /// </summary>
        protected int MaxGridWidth
        {
            get { return Width - SuggestionsListGrid.Left - 8; }
        }

        /// <summary>
        /// Replaces m_GridData with a new table holding only the fixed columns. Any earlier rows
        /// and variable columns are discarded, so every caller follows this with loadData to add
        /// the variable columns and rows again.
        /// </summary>
        protected virtual void CreateSuggestionsDataTable()
        {
            DataColumn colTemp;

            ResourceManager mgr = null;
            try
            {
                mgr = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
                m_GridData = new DataTable("SuggestionsList");
                colTemp = new DataColumn(mgr.GetString("STR_INCLUDED"), System.Type.GetType("System.Boolean"));
                m_GridData.Columns.Add(colTemp);
                colTemp = new DataColumn(mgr.GetString("STR_SOLNAME"), System.Type.GetType("System.String"));
                m_GridData.Columns.Add(colTemp);
                colTemp = new DataColumn(mgr.GetString("STR_STATUS"), System.Type.GetType("System.String"));
                m_GridData.Columns.Add(colTemp);
                // Object type lets the cell hold the SuggestedSolution itself. Every lookup from a
                // grid row back to its solution reads this cell. It keeps a fixed, unlocalised
                // name because no code looks it up by name.
                colTemp = new DataColumn("Internal Tag", System.Type.GetType("System.Object"));
                m_GridData.Columns.Add(colTemp);

                SuggestionsListGrid.DataSource = m_GridData;
                // Setting DataSource makes the grid generate its columns, so the tag column can
                // only be hidden after binding.
                SuggestionsListGrid.Columns[TagColumn].Visible = false;

                // Only the name column is made sortable here; loadData later adds column 0.
                // Sorting changes display order only, so row indices in the grid and in m_GridData
                // can differ afterwards.
                SuggestionsListGrid.Columns[NameColumn].SortMode = DataGridViewColumnSortMode.Automatic;
                for (int i = 0; i < SuggestionsListGrid.Columns.Count; i++)
                {
                    SetHeaderAlignment(SuggestionsListGrid.Columns[i]);
                }
            }
            catch (Exception exc)
            {
                // An exception partway through leaves m_GridData with only the columns added so
                // far, and the grid may still be bound to the earlier table.
                OptQuestEx.ShowException(exc);
            }
        }

        /// <summary>
        /// The size comes from the parent editor's ChildSize on load. After resizing, the copy
        /// button is placed again relative to the grid.
        /// </summary>
        public void ResizeForm(Size size)
        {
            this.Size = size;
            ResizeGrid();
        }

        private void ResizeGrid()
        {
            // Puts the copy button 8 pixels below the grid's bottom edge, at the grid's left. With
            // the designer grid at top 45 and height 300 it lands at Y 353.
            BtnCopyRow.Location = new Point(SuggestionsListGrid.Location.X, SuggestionsListGrid.Top + SuggestionsListGrid.Height + 8);
        }

        /// <summary>
        /// ParentForm must be an OptimizationEditor, because its ChildSize sets this panel's size.
        /// Undo and redo change the solutions behind the grid, so the rows are refilled after them.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // InitForm is an empty virtual hook here. EnableButtons runs before any rows exist, so
            // Copy, Modify and Delete start disabled.
            InitForm();
            EnableButtons();
            OptimizationEditor Opteditor = (OptimizationEditor)(this.ParentForm);
            ResizeForm(Opteditor.ChildSize);
            Opteditor.History.Updated += (history, type) => loadData(null);
        }

        protected virtual void InitForm()
        {
        }

        /// <summary>
        /// The control adds no row itself here. The new solution only appears once it is reported
        /// back through one of the public add or update methods.
        /// </summary>
        private void AddBtn_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                OptimizationEditor Opteditor = (OptimizationEditor)(this.ParentForm);
                Opteditor.AddNewSuggestedSolution();
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        /// <summary>
        /// Writes one solution into an existing row: include flag, name, status text, the object
        /// into the tag cell, then one value per variable in m_colHdrs. Each variable cell is
        /// addressed by name, so the table must already hold a column for every header. Otherwise
        /// the indexer throws, the exception is shown, and the row keeps only the cells written so
        /// far.
        /// </summary>
        protected void FillRow(DataRow row, SuggestedSolution sol)
        {
            string strTemp = "";
            double dTemp;
            ResourceManager mgr = null;
            try
            {
                mgr = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
                row[IncludeColumn] = sol.Included;
                row[NameColumn] = sol.Name;

                // The order of these tests sets precedence. An unchecked solution shows an empty
                // status even if invalid. An invalid one shows the bad-value text whatever its
                // feasibility. Only a valid, checked solution shows its feasibility text. Any
                // other enum value leaves the status empty.
                if (sol.ConstraintFeasible == SuggestedSolution.ConstraintFeasibleType.NOTCHECKED)
                {
                    strTemp = "";;
                }
                else if (!sol.Valid)
                {
                    strTemp = mgr.GetString("STR_BADVALUE");
                }
                else if (sol.ConstraintFeasible == SuggestedSolution.ConstraintFeasibleType.FEASIBLE)
                {
                    strTemp = mgr.GetString("STR_FEASIBLE");
                }
                else if (sol.ConstraintFeasible == SuggestedSolution.ConstraintFeasibleType.INFEASIBLE)
                {
                    strTemp = mgr.GetString("STR_INFEASIBLE");
                }
                else if (sol.ConstraintFeasible == SuggestedSolution.ConstraintFeasibleType.UNDETERMINED)
                {
                    strTemp = mgr.GetString("STR_UNDETERMINED");
                }
                else if (sol.ConstraintFeasible == SuggestedSolution.ConstraintFeasibleType.BADCONSTRAINT)
                {
                    strTemp = mgr.GetString("STR_BADCONSTRAINT");
                }

                row[StatusColumn] = strTemp;
                // Storing the object itself is what lets FindSolutionInGrid, UpdateSolution and
                // the click handlers map a row back to its solution by reference.
                row[TagColumn] = sol;
                foreach (DecisionVariable var in m_colHdrs)
                {
                    dTemp = sol.GetValue(var.VarID);
                    // The value goes in as text, and the Double column converts it back when it is
                    // stored.
                    row[var.Name] = dTemp.ToString();
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        /// <summary>
        /// Copies the solution of the grid's current row through the problem and hands the copy to
        /// the editor. The button is disabled while the table is empty, but with no current row
        /// CurrentRow is null and the exception is shown.
        /// </summary>
        private void BtnCopyRow_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                SuggestedSolution O = (SuggestedSolution)SuggestionsListGrid.CurrentRow.Cells[TagColumn].Value;
                SuggestedSolution newItem = m_problem.CopySuggestedSolution(O);
                OptimizationEditor Opteditor = (OptimizationEditor)(this.ParentForm);
                Opteditor.AddSuggestedSolutionFromOptimization(newItem);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        /// <summary>
        /// Wired to CellPainting. It changes only e.CellStyle, before the default painting uses it.
        /// Header cells (index -1), the include column and the name column keep their normal style.
        /// A row whose tag cell holds no solution is also left alone.
        /// </summary>
        private void SuggestionsListGrid_FetchCellStyle(object sender, DataGridViewCellPaintingEventArgs e)
        {
            string strValue;
            SuggestedSolution sgItem;
            double dValue = 0.0;

            if (e.ColumnIndex < 0 || e.RowIndex < 0)
                return;
            if (e.ColumnIndex == IncludeColumn)
                return;
            if (e.ColumnIndex == NameColumn)
                return;
            sgItem = (SuggestedSolution)SuggestionsListGrid.Rows[e.RowIndex].Cells[TagColumn].Value;
            if (sgItem == null)
                return;
            // Status cell: yellow for an invalid solution or a bad constraint, tomato for an
            // infeasible one, and the default style for feasible, undetermined or unchecked.
            if (e.ColumnIndex == StatusColumn)
            {
                if (sgItem.ConstraintFeasible == SuggestedSolution.ConstraintFeasibleType.NOTCHECKED)
                    return;
                if (!sgItem.Valid || sgItem.ConstraintFeasible == SuggestedSolution.ConstraintFeasibleType.BADCONSTRAINT)
                {
                    e.CellStyle.BackColor = System.Drawing.Color.Yellow;
                    e.CellStyle.ForeColor = System.Drawing.Color.Black;
                    return;
                }
                else if (sgItem.ConstraintFeasible == SuggestedSolution.ConstraintFeasibleType.INFEASIBLE)
                {
                    e.CellStyle.BackColor = System.Drawing.Color.Tomato;
                    e.CellStyle.ForeColor = System.Drawing.Color.Black;
                    return;
                }
            }
            else
            {
                // An empty cell holds DBNull, whose ToString is an empty string. That is how a
                // blank value reaches the test below.
                strValue = SuggestionsListGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
                // A blank value on a solution that has not been checked yet is not flagged.
                if (strValue.Trim().Length == 0 && sgItem.ConstraintFeasible == SuggestedSolution.ConstraintFeasibleType.NOTCHECKED)
                    return;

                try
                {
                    // If the text does not parse, the cell turns yellow and dValue stays 0.0. The
                    // bound and step tests below still run on that zero.
                    dValue = System.Convert.ToDouble(strValue);
                }
                catch
                {
                    e.CellStyle.BackColor = System.Drawing.Color.Yellow;
                    e.CellStyle.ForeColor = System.Drawing.Color.Black;
                }
                foreach (DecisionVariable varItem in m_colHdrs)
                {
                    // The variable is matched by header text, which for the generated columns
                    // equals the DataColumn name, that is the variable's name.
                    if (varItem.Name == SuggestionsListGrid.Columns[e.ColumnIndex].HeaderText)
                    {
                        if (dValue < varItem.LowerBound || dValue > varItem.UpperBound)
                        {
                            e.CellStyle.BackColor = System.Drawing.Color.Yellow;
                            e.CellStyle.ForeColor = System.Drawing.Color.Black;
                        }
                        OQDouble v = null;
                        if (varItem.Type == DecisionVariable.VariableType.VARDISCRETE | varItem.Type == DecisionVariable.VariableType.VARINTEGER)
                        {
                            // A step below 1 is scaled by 1000 before the remainder is taken. For
                            // example, lower bound 0, step 0.1 and value 0.35 give 350 % 100 = 50,
                            // so the cell is flagged. With a step of 1 or more no scaling is done:
                            // lower bound 1, step 2 and value 4 give 3 % 2 = 1, also flagged.
                            if (varItem.DiscreteStepSize < 1.0)
                                v = new OQDouble((dValue * 1000 - varItem.LowerBound * 1000) % (varItem.DiscreteStepSize * 1000));
                            else
                                v = new OQDouble(((dValue - varItem.LowerBound) % varItem.DiscreteStepSize));
                            // The remainder passes when EQ reports it equal to zero or to the
                            // whole step, scaled the same way as above. So the comparison for step
                            // 0.1 is against 0 or 100.
                            if (!(v.EQ(0) || v.EQ(varItem.DiscreteStepSize < 1.0 ? varItem.DiscreteStepSize * 1000 : varItem.DiscreteStepSize)))
                            {
                                e.CellStyle.BackColor = System.Drawing.Color.Yellow;
                                e.CellStyle.ForeColor = System.Drawing.Color.Black;
                            }
                        }
                        else if ((varItem.Type == DecisionVariable.VariableType.VARBINARY) & (!(dValue == 0 | dValue == 1)))
                        {
                            e.CellStyle.BackColor = System.Drawing.Color.Yellow;
                            e.CellStyle.ForeColor = System.Drawing.Color.Black;
                        }
                    }
                }

            }

        }

        private void SuggestionsListGrid_CellToolTipTextChanged(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void SuggestionsListGrid_FetchCellTips(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            string strTemp;
            string cellValue = null;
            try
            {
                if (e.ColumnIndex != StatusColumn)
                    e.ToolTipText = "";
                ResourceManager mgr = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
                if (string.Equals(cellValue, mgr.GetString("STR_UNDETERMINED")))
                {
                    strTemp = mgr.GetString("STR_TIPUNDETERMINED");
                }
                else if (string.Equals(cellValue, mgr.GetString("STR_INFEASIBLE")))
                {
                    strTemp = mgr.GetString("STR_TIPINFEASIBLE");
                }
                else if (string.Equals(cellValue, mgr.GetString("STR_FEASIBLE")))
                {
                    strTemp = mgr.GetString("STR_TIPFEASIBLE");
                }
                else if (string.Equals(cellValue, mgr.GetString("STR_BADVALUE")))
                {
                    strTemp = mgr.GetString("STR_TIPBADVALUE");
                }
                else if (string.Equals(cellValue, mgr.GetString("STR_BADCONSTRAINT")))
                {
                    strTemp = mgr.GetString("STR_TIPBADCONSTRAINT");
                }
                else
                {
                    strTemp = mgr.GetString("STR_TIPNOTCHECKED");
                }
                e.ToolTipText = strTemp;
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

        }

        /// <summary>
        /// Decides whether the rows must be rebuilt. It does nothing when the columns are current
        /// and the problem reports neither variables nor constraints modified. The finally block
        /// always clears the status label, re-enables Add and sets the other buttons by row count,
        /// even when nothing was rechecked or an exception was shown.
        /// </summary>
        private void SuggestedSolutionsControl_Activated(object sender, System.EventArgs e)
        {
            DataRow newRow;
            var bRecreateGrid = false;
            var bNeedsRecheck = false;
            ResourceManager mgr = null;

            try
            {
                bRecreateGrid = RecreateGrid();
                // A rebuilt table always needs its rows refilled, so the problem's modified flags
                // are only asked when the columns are already current.
                bNeedsRecheck = bRecreateGrid;
                if (!(bNeedsRecheck))
                {
                    if ((m_problem.VariablesModified()))
                        bNeedsRecheck = true;
                    if ((m_problem.ConstraintsModified()))
                        bNeedsRecheck = true;
                }
                if (bNeedsRecheck)
                {
                    // Buttons are disabled while rows are refilled, so none of their handlers act
                    // on a half-filled table.
                    AddBtn.Enabled = false;
                    BtnCopyRow.Enabled = false;
                    BtnModify.Enabled = false;
                    DeleteBtn.Enabled = false;
                    mgr = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
                    LblStatus.Text = mgr.GetString("STR_CHECKING");

                    // If the problems constraints have been modified, we need to recheck the sg solutions status                    
                    // and grid needs to be repopulated if variables or constraints has been added
                    if (bRecreateGrid)
                    {
                        CreateSuggestionsDataTable();
                        // The new table has only the fixed columns. loadData adds the variable
                        // columns and rebuilds m_colHdrs; its rows are dropped, as the loop below
                        // fills them.
                        loadData(null);
                        m_GridData.Rows.Clear();
                    }
                    else
                    {
                        m_GridData.Rows.Clear();
                    }

                    // Rows are written from whatever feasibility and validity each solution holds
                    // now; this method runs no check itself, so the status text reflects the most
                    // recent check made elsewhere.
                    foreach (SuggestedSolution sol in m_problem.SuggestedSolutions)
                    {
                        newRow = m_GridData.NewRow();

                        FillRow(newRow, sol);

                        m_GridData.Rows.Add(newRow);
                    }

                    EnableButtons();
                    ResizeGrid();
                }
            }

            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
            finally
            {

                LblStatus.Text = "";
                AddBtn.Enabled = true;
                EnableButtons();

            }
        }

        /// <summary>
        /// True when there is no table yet or when the problem's included variables differ from
        /// m_colHdrs in identity, order or count. Example: problem variables A (included), B
        /// (excluded), C (included) against headers [A, C] walk i to 2 with matches, so the first
        /// loop passes. If B becomes included, then at B the index is 1 and headers[1] is C, so it
        /// returns true.
        /// </summary>
        private bool RecreateGrid()
        {
            try
            {

                if (m_GridData == null)
                {
                    return (true);
                }

                int i = 0;
                foreach (DecisionVariable vrb in m_problem.DecisionVars)
                {
                    if (vrb.Included)
                    {
                        if (i >= m_colHdrs.Count)
                        {

                            return (true);
                        }
                        // Comparison is by reference, so a variable replaced by another object
                        // with the same name still forces a rebuild.
                        if ((!(ReferenceEquals(m_colHdrs[i], vrb))))
                        {
                            return (true);
                        }
                        i++;
                    }
                }

                // Catches a header that was excluded in place. With headers [A, C] and C now
                // excluded, the first loop only matches A, and this loop finds C not included and
                // returns true.
                foreach (DecisionVariable vrb in m_colHdrs)
                {
                    if (!(vrb.Included))
                    {
                        return (true);
                    }
                }


                return (false);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            // Reached only after an exception has been shown, and reports that no rebuild is
            // needed.
            return false;
        }

        /// <summary>
        /// Asks the editor to delete the current row's solution. This handler removes no row;
        /// DeleteSuggestedSolution is the public method that does.
        /// </summary>
        private void DeleteBtn_Click(System.Object sender, System.EventArgs e)
        {
            OptimizationEditor Opteditor = (OptimizationEditor)(this.ParentForm);
            SuggestedSolution sol = (SuggestedSolution)SuggestionsListGrid.CurrentRow.Cells[TagColumn].Value;
            Opteditor.DeleteSuggestedSolution(sol);
        }

        /// <summary>
        /// Finds the row by reference. An unknown solution leaves row null, and the
        /// NullReferenceException is not caught here but goes to the caller. Rows added in this
        /// control are never accepted, so they are still in the Added state, and DataRow.Delete
        /// removes such a row from the table at once. EnableButtons then sees the reduced count.
        /// </summary>
        public void DeleteSuggestedSolution(SuggestedSolution solution)
        {
            DataRow row = null;

            row = FindSolutionInGrid(solution);
            row.Delete();
            EnableButtons();
            ResizeGrid();
        }

        /// <summary>
        /// Copies every row's checkbox state into its solution's Included flag. Rows written by
        /// FillRow always hold a Boolean there, and the method returns true in every case that
        /// completes.
        /// </summary>
        public bool UpdateIncludes()
        {
            DataRow row = null;

            for (int tmpSgSolIndex = 0; tmpSgSolIndex < m_GridData.Rows.Count; tmpSgSolIndex++)
            {
                row = m_GridData.Rows[tmpSgSolIndex];
                SuggestedSolution sol = (SuggestedSolution)row[TagColumn];
                sol.Included = Convert.ToBoolean(row[IncludeColumn]);
            }

            return true;
        }

        private void SuggestionsListGrid_BeforeColEdit(System.Object sender, System.Windows.Forms.DataGridViewCellCancelEventArgs e)
        {
            if (e.ColumnIndex != IncludeColumn)
                e.Cancel = true;
        }

        public void Print()
        {
            try
            {
                OptimizationEditor Opteditor = (OptimizationEditor)(this.ParentForm);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        /// <summary>
        /// Copy, Modify and Delete need a selected solution, so they are enabled only when the
        /// table holds at least one row. Add is left as it is.
        /// </summary>
        private void EnableButtons()
        {
            bool enable = false;

            if (m_GridData == null)
            {
                enable = false;
            }
            else if (m_GridData.Rows.Count > 0)
            {
                enable = true;
            }
            else
            {
                enable = false;
            }

            BtnCopyRow.Enabled = enable;
            BtnModify.Enabled = enable;
            DeleteBtn.Enabled = enable;
        }

        /// <summary>
        /// Refreshes the row holding this exact solution object, or appends a new row when none
        /// does. Unlike AddSolutionToList, it does not check whether the columns must be rebuilt
        /// and does not update the buttons.
        /// </summary>
        public void UpdateSolution(SuggestedSolution sol)
        {
            DataRow row = null;

            try
            {
                for (int i = 0; i < m_GridData.Rows.Count; i++)
                {
                    row = m_GridData.Rows[i];
                    if (ReferenceEquals(row[TagColumn], sol))
                    {
                        FillRow(row, sol);
                        return;
                    }
                }
                //add sol if not exist
                row = m_GridData.NewRow();
                FillRow(row, sol);
                m_GridData.Rows.Add(row);
                ResizeGrid();
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        private void BtnModify_Click(System.Object sender, System.EventArgs e)
        {
            EditSelectedSolution();
        }

        /// <summary>
        /// Remembers the current row's name in m_strCurRowName so a later header click can select
        /// the same solution again after sorting, then asks the editor to select the solution. With
        /// no current row, CurrentRow is null and the exception reaches the caller.
        /// </summary>
        protected void EditSelectedSolution()
        {
            OptimizationEditor Opteditor = (OptimizationEditor)(this.ParentForm);
            SuggestedSolution sol = (SuggestedSolution)SuggestionsListGrid.CurrentRow.Cells[TagColumn].Value;
            m_strCurRowName = sol.Name;
            Opteditor.SelectObjectInRow(sol);
        }

        private void SuggestionsListGrid_SelChange(System.Object sender, System.Windows.Forms.DataGridViewCellCancelEventArgs e)
        {
            e.Cancel = true;
        }

        private void SuggestionsListGrid_MouseUp(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            int test = 0;
            try
            {
                if (test < 0)
                {
                    return;
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        /// <summary>
        /// Linear search by reference through the table's rows, not the grid's display order.
        /// Returns null when the solution has no row.
        /// </summary>
        private DataRow FindSolutionInGrid(SuggestedSolution sol)
        {
            DataRow row = null;

            for (int i = 0; i < m_GridData.Rows.Count; i++)
            {
                row = m_GridData.Rows[i];
                if (ReferenceEquals(row[TagColumn], sol))
                {
                    return row;
                }
            }
            return null;
        }

        //this method add sol into grid 
        //before adding, check whether the grid need recreated
        //after adding, the new row is not selected
        public void AddSolutionToList(SuggestedSolution sol)
        {
            DataRow row = null;
            try
            {
                // When loadData runs from here, it rebuilds m_colHdrs from the problem before
                // calling back into this method for each solution. In those nested calls
                // RecreateGrid returns false, so loadData does not start again.
                if (RecreateGrid())
                {
                    CreateSuggestionsDataTable();
                    // loadData adds the variable columns, rebuilds m_colHdrs and lists the
                    // problem's solutions again, which may already hold this one.
                    loadData(null);
                    if (FindSolutionInGrid(sol) != null)
                        return;
                }

                // The row is appended to the table, so it is placed by table order unless a header
                // sort is active.
                row = m_GridData.NewRow();
                FillRow(row, sol);
                m_GridData.Rows.Add(row);
                // Row 0 exists because a row was just added. Clearing its selection and the
                // current cell leaves nothing selected, which is why the new row is not selected.
                SuggestionsListGrid.Rows[0].Cells[0].Selected = false;
                SuggestionsListGrid.CurrentCell = null;
                ResizeGrid();
                EnableButtons();
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        //update sol if exists in grid
        public void UpdateSolutionInList(SuggestedSolution sol)
        {
            DataRow row = null;

            row = FindSolutionInGrid(sol);
            //Row was found
            if (row != null)
            {
                FillRow(row, sol);
                ResizeGrid();
            }
        }

        private void SuggestionsListGrid_DoubleClick(System.Object sender, System.EventArgs e)
        {

        }

        private void SuggestionsListGrid_AfterColUpdate(System.Object sender, System.Windows.Forms.DataGridViewColumnEventArgs e)
        {
            bool bIncluded = false;

            if (e.Column.Index == IncludeColumn)
            {
                bIncluded = (bool)SuggestionsListGrid.CurrentRow.Cells[IncludeColumn].Value;
                if (bIncluded)
                {
                    SuggestedSolution sol = SuggestionsListGrid.CurrentRow.Cells[TagColumn].Value as SuggestedSolution;
                    sol.Included = true;
                    m_problem.ValidateUserSolution(sol);
                    UpdateSolutionInList(sol);
                }
            }
        }

        private void SuggestionsListGrid_ColResize(System.Object sender, System.Windows.Forms.DataGridViewColumnEventArgs e)
        {
            ResizeGridHeight();
        }

        protected void ResizeGridHeight()
        {
        }

        /// <summary>
        /// Public entry point that runs the same column and row check as activation.
        /// </summary>
        public virtual void Activate()
        {
            SuggestedSolutionsControl_Activated(this, EventArgs.Empty);
        }

        /// <summary>
        /// Ignores its argument and reads the problem from the active editor window, only when that
        /// window is an OptimizationEditor. Otherwise only the deselect and sort steps at the end
        /// run. It syncs the variable columns with the problem, clears all rows, then checks each
        /// suggested solution and adds it back through AddSolutionToList.
        /// </summary>
        public override void loadData(object data)
        {
            EditorWindow ActiveEditor = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            if (ActiveEditor is OptimizationEditor)
            {
                m_problem = ((OptimizationEditor)ActiveEditor).OptProblem;
                if (m_colHdrs.Count > 0)
                    m_colHdrs.Clear();
                foreach (DecisionVariable dv in m_problem.DecisionVars)
                {
                    // A column whose variable is now excluded is dropped, so its values disappear
                    // from every row.
                    if (m_GridData.Columns.Contains(dv.Name) && !dv.Included)
                    {
                        m_GridData.Columns.Remove(m_GridData.Columns[dv.Name]);
                    }
                    if (dv.Included)
                    {
                        m_colHdrs.Add(dv);
                        DataColumn colTemp = null;
                        // New variable columns are appended at the end of the table. Their order
                        // therefore follows when each variable was first included, which can
                        // differ from the order of m_colHdrs.
                        if (!m_GridData.Columns.Contains(dv.Name))
                        {
                            colTemp = new DataColumn(dv.Name, System.Type.GetType("System.Double"));
                            m_GridData.Columns.Add(colTemp);
                        }
                    }
                }
                for (int i = 0; i < SuggestionsListGrid.Columns.Count; i++)
                {
                    // Alignment is applied again because adding table columns gives the grid new
                    // columns with default header settings.
                    SetHeaderAlignment(SuggestionsListGrid.Columns[i]);
                }
                // The grid's columns are made again from the table here, so the tag column is hidden again.
                SuggestionsListGrid.Columns[TagColumn].Visible = false;

                // Clear removes every row but keeps the columns, so the add loop below writes into
                // the updated set of columns.
                m_GridData.Clear();
                foreach (SuggestedSolution sol in m_problem.SuggestedSolutions)
                {
                    // Each solution is checked against the current variables and constraints
                    // before its row is written, so the status text reflects that check. Problem
                    // here returns the m_problem just assigned above.
                    Problem.CheckSuggestSolution(sol, ref ValidationHelper.LogItems);
                    AddSolutionToList(sol);   
                }
            }
            // Deselects the first row so the grid opens with nothing selected.
            if (SuggestionsListGrid.Rows.Count > 0)
            SuggestionsListGrid.Rows[0].Selected = false;
            if (SuggestionsListGrid.Columns[0] != null)
            {
                // The include column becomes sortable by header click, alongside the name column
                // set when the table was created.
                SuggestionsListGrid.Columns[0].SortMode = DataGridViewColumnSortMode.Automatic;
            }
        }

        /// <summary>
        /// Refreshing only reruns the InitForm hook, which does nothing in this class.
        /// </summary>
        public override void RefreshControl()
        {
            InitForm();
        }

        private void SuggestionsListGrid_RowHeaderMouseClick(System.Object sender, DataGridViewCellMouseEventArgs e)
        {

        }

        /// <summary>
        /// A null or empty name clears selection and the current cell. Otherwise the method walks
        /// the grid's displayed rows and maps each back to its DataRow, so it finds the row where
        /// it appears after sorting. The first row with that exact name becomes selected and
        /// current. The loop bound uses the table's row count, which equals the grid's because
        /// AllowUserToAddRows is off.
        /// </summary>
        public override void SelectCurrentRow(string sName)
        {
            if (sName == null || sName.Equals(""))
            {
                if (SuggestionsListGrid.Rows.Count > 0)
                {
                    SuggestionsListGrid.Rows[0].Selected = false;
                    SuggestionsListGrid.CurrentCell = null;
                }
                return;
            }
            for (int i = 0; i <= m_GridData.Rows.Count - 1; i++)
            {
                DataRowView dr = (DataRowView)SuggestionsListGrid.Rows[i].DataBoundItem;
                DataRow currow = dr.Row;
                if ((System.Convert.ToString((currow[NameColumn]))) == sName)
                {
                    SuggestionsListGrid.Rows[i].Selected = true;
                    // Column 0 of the matching row becomes current, which moves the grid's current
                    // row with the selection.
                    SuggestionsListGrid.CurrentCell = SuggestionsListGrid[0, i];
                    break;
                }
            }
        }

        /// <summary>
        /// When rows exist, every cell click reports the current row's solution to the editor. Then
        /// the current cell starts editing without selecting its text (BeginEdit(false)), and the
        /// state service is told which control has focus. CellBeginEdit still refuses edits in the
        /// status and tag columns.
        /// </summary>
        private void SuggestionsListGrid_CellClick(System.Object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            if (m_GridData.Rows.Count > 0)
                EditSelectedSolution();

            SuggestionsListGrid.BeginEdit(false);
            CStateServiceProvider.Instance.SetState(new ELDENIA.ADK.UI.States.Application_FocusedControl(FindActiveControlSetFocusedControl(sender)));

        }

        /// <summary>
        /// Mono commits a checkbox only when its cell is left, so the click itself goes to the editor
        /// with the state the user produced; the pending cell edit is cancelled (and its edited state
        /// dropped, which Mono keeps), not committed.
        /// </summary>
        private void SuggestionsListGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks (RowIndex -1) and rows without a solution object are ignored, as are
            // clicks outside the include column.
            SuggestedSolution sol = e.RowIndex < 0 ? null : SuggestionsListGrid.Rows[e.RowIndex].Cells[TagColumn].Value as SuggestedSolution;
            if (sol == null || e.ColumnIndex != IncludeColumn)
                return;
            DataGridViewCell cell = SuggestionsListGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
            bool bInclude = Convert.ToBoolean(cell.EditedFormattedValue);
            SuggestionsListGrid.CancelEdit();
            ((IDataGridViewEditingCell)cell).EditingCellValueChanged = false;
            // The editor is called only when the checkbox differs from the solution's Included
            // flag. The refill afterwards makes the checkbox show the flag as the solution now
            // holds it.
            if (bInclude != sol.Included)
                ((OptimizationEditor)this.ParentForm).MarkincludedColumn(sol, bInclude);
            UpdateSolutionInList(sol);
        }

        /// <summary>
        /// A checkbox edit is committed as soon as the cell turns dirty, so CellValueChanged fires
        /// on the click itself instead of when the user leaves the cell. Other columns stay dirty
        /// until CellLeave ends the edit.
        /// </summary>
        private void SuggestionsListGrid_CurrentCellDirtyStateChanged(System.Object sender, System.EventArgs e)
        {

            if (SuggestionsListGrid.CurrentCell.ColumnIndex != IncludeColumn)
            {
                return;
            }
            if (SuggestionsListGrid.IsCurrentCellDirty)
                SuggestionsListGrid.CommitEdit(System.Windows.Forms.DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// The include value is sent only when the current cell is in the include column. The
        /// solution comes from the grid's current row, while the value is read from the cell that
        /// raised the event.
        /// </summary>
        private void SuggestionsListGrid_CellValueChanged(System.Object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            try
            {
                OptimizationEditor Opteditor = (OptimizationEditor)(this.ParentForm);
                SuggestedSolution sol = (SuggestedSolution)SuggestionsListGrid.CurrentRow.Cells[TagColumn].Value;
                if (SuggestionsListGrid.CurrentCell.ColumnIndex == IncludeColumn)
                {
                    DataGridViewCell cell = SuggestionsListGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    bool includeValue = Convert.ToBoolean(cell.EditedFormattedValue);
                    Opteditor.MarkincludedColumn(sol, includeValue);
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        /// <summary>
        /// Status and tag cells are read-only to the user. Include, name and variable cells may
        /// enter edit mode.
        /// </summary>
        private void SuggestionsListGrid_CellBeginEdit(System.Object sender, System.Windows.Forms.DataGridViewCellCancelEventArgs e)
        {
            if (e.ColumnIndex == StatusColumn | e.ColumnIndex == TagColumn)
            {
                e.Cancel = true;
            }
            else
                e.Cancel = false;
        }

        protected virtual bool IsDifferent(SuggestedSolution sg, object CellContent, string ValueName)
        {

            if (string.Equals(ValueName, "SSolutionName"))
            {
                if (!sg.Name.Equals(CellContent))
                    return true;
                else
                    return false;
            }

            foreach (DecisionVariable dvItem in sg.DecVars)
            {
                if (string.Equals(dvItem.Name, ValueName))
                {
                    foreach (SuggestedValue svItem in sg.SuggestedValues)
                    {
                        if (svItem.VarID == dvItem.VarID)
                        {
                            if (svItem.Value != System.Convert.ToDouble(CellContent))
                                return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the stored suggested value, boxed, for the variable with this name, or null when
        /// the solution has no such variable or value. CellLeave uses it to put a blanked cell
        /// back.
        /// </summary>
        protected object GetCurrentValue(SuggestedSolution sg, string ValueName)
        {
            foreach (DecisionVariable dvItem in sg.DecVars)
            {
                if (string.Equals(dvItem.Name, ValueName))
                {
                    foreach (SuggestedValue svItem in sg.SuggestedValues)
                    {
                        if (svItem.VarID == dvItem.VarID)
                        {
                            return svItem.Value;
                        }
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Commits the edit, then sends a changed name or variable value to the editor. A blank
        /// name is put back to the solution's name. A name already used by another row triggers a
        /// warning and is put back, and after that IsDifferent finds no change, so nothing is sent.
        /// </summary>
        private void SuggestionsListGrid_CellLeave(System.Object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            try
            {
                SuggestionsListGrid.EndEdit();
                OptimizationEditor Opteditor = (OptimizationEditor)(this.ParentForm);
                SuggestedSolution sol = (SuggestedSolution)SuggestionsListGrid.CurrentRow.Cells[TagColumn].Value;
                // A reload clearing the rows moves the current cell off a row that has lost its solution: nothing to send.
                if (sol == null)
                    return;

                int index = SuggestionsListGrid.CurrentCell.ColumnIndex;
                if (index == NameColumn)
                {
                    if (SuggestionsListGrid.CurrentCell.Value.ToString().Trim() == "")
                    {
                        SuggestionsListGrid.CurrentCell.Value = sol.Name;
                        return;
                    }
                    if (e.ColumnIndex == NameColumn)
                    {
                        int rowCount = SuggestionsListGrid.RowCount;
                        for (int index1 = 0; index1 < rowCount; ++index1)
                        {
                            if (index1 != SuggestionsListGrid.CurrentCell.RowIndex)
                            {
                                // Every other row's name is compared with the edited value, in
                                // display order. The first match stops the loop.
                                object cellValue = SuggestionsListGrid[e.ColumnIndex, index1].Value;
                                if (SuggestionsListGrid.CurrentCell.Value.Equals(cellValue))
                                {
                                    string txt = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.NameAlreadyExists");
                                    MessageBox.Show(txt, "WARNING", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    SuggestionsListGrid.CurrentCell.Value = sol.Name;
                                    break;
                                }
                            }
                        }
                    }
                    object CellContent = SuggestionsListGrid.CurrentCell.Value;
                    if (IsDifferent(sol, CellContent, "SSolutionName"))
                    {
                        Opteditor.EditGridCellContent(sol, CellContent, "SSolutionName", false);
                    }

                }
                else if (index != NameColumn && index != StatusColumn && index != TagColumn && index != IncludeColumn)
                {
                    string colomunName = ((DataGridView)sender).CurrentCell.OwningColumn.Name;
                    object CellContent = SuggestionsListGrid.CurrentCell.Value;
                    // A cleared numeric cell holds DBNull, whose text is empty, so the stored
                    // value is written back instead of sending an empty value.
                    if (SuggestionsListGrid.CurrentCell.Value.ToString() == string.Empty)
                    {
                        SuggestionsListGrid.CurrentCell.Value = GetCurrentValue(sol, colomunName);
                        return;
                    }
                    if (IsDifferent(sol, CellContent, colomunName))
                    {
                        // The edit goes to the editor once for each of the solution's variables
                        // that has this column's name.
                        foreach (DecisionVariable dvItem in sol.DecVars)
                        {
                            if (string.Equals(dvItem.Name, colomunName))
                            {
                                Opteditor.EditGridCellContent(sol, CellContent, colomunName, false);                              
                                SuggestionsListGrid.Focus();
                            }
                        }
                        // The solution is rechecked after the editor has applied the new value, so
                        // its Valid flag and feasibility reflect the edit, and its status text with them.
                        CheckSolution2(sol);
                        UpdateSolutionInList(sol);

                    }
                }
                // Leaving a cell clears the focused-control state that CellClick set.
                CStateServiceProvider.Instance.SetState(new ELDENIA.ADK.UI.States.Application_FocusedControl(null));
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }



        /// <summary>
        /// Runs CheckSolution, then shows the bad-bounds message when the solution is marked
        /// invalid afterwards. The ResourceManager is created before the check, so its strings are
        /// ready for the message.
        /// </summary>
        protected void CheckSolution2(SuggestedSolution theSolution)
        {
            SuggestedSolution sol = null;

            try
            {
                ResourceManager mgr = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
                sol = theSolution;
                CheckSolution(sol);
                if (!(sol.Valid))
                {
                    MessageBox.Show(mgr.GetString("STR_BADBOUNDS"), mgr.GetString("STR_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        /// <summary>
        /// Bounds come first. A solution outside its bounds skips the constraint check and keeps
        /// its previous feasibility. With no constraints at all, a solution within bounds is marked
        /// feasible without asking the problem.
        /// </summary>
        protected void CheckSolution(SuggestedSolution theSolution)
        {
            try
            {
                //make sure the value within the range
                if (!(theSolution.ValidBounds()))
                {
                    return;
                }
                //check the sg solution with the constraints
                if (m_problem.Constraints.Count > 0)
                    m_problem.ValidateUserSolution(theSolution);
                else
                    theSolution.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.FEASIBLE;
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        /// <summary>
        /// Setting e.Handled stops the grid's own processing of the key. Delete therefore does not
        /// remove rows by itself, and Space does not toggle the checkbox by itself; both go through
        /// the editor instead.
        /// </summary>
        private void SuggestionsListGrid_KeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && SuggestionsListGrid.SelectedRows.Count != 0)
            {
                // Collects the solution of every selected row and passes them in one call with the
                // label "Suggested Solution".
                List<object> list = new List<object>();
                for (int num = 0; num <= (SuggestionsListGrid.SelectedRows.Count - 1); num++)
                {
                    SuggestedSolution sol = (SuggestedSolution)SuggestionsListGrid.SelectedRows[num].Cells[TagColumn].Value;
                    list.Add(sol);
                }
                if (list.Count > 0)
                {
                    OptimizationEditor Opteditor = (OptimizationEditor)(this.ParentForm);
                    e.Handled = true;
                    Opteditor.DeleteSelectRows(list.ToArray(),"Suggested Solution");
                }
            }
            else if (e.KeyCode == Keys.Space)
            {
                if (SuggestionsListGrid.SelectedRows.Count == 0)
                {
                    if (SuggestionsListGrid.CurrentCell.ColumnIndex != IncludeColumn)
                        return;
                    OptimizationEditor Opteditor = (OptimizationEditor)(this.ParentForm);
                    SuggestedSolution sol = (SuggestedSolution)SuggestionsListGrid.CurrentRow.Cells[TagColumn].Value;
                    // With no selected row, Space on an include cell sends the opposite of the
                    // checkbox's displayed state.
                    bool includeValue = Convert.ToBoolean(SuggestionsListGrid.CurrentCell.EditedFormattedValue);
                    e.Handled = true;
                    Opteditor.MarkincludedColumn(sol, !includeValue);
                }
                else
                {
                    if (SuggestionsListGrid.RowCount == 0)
                        return;
                    List<object> list = new List<object>();
                    for (int i = 0; i < SuggestionsListGrid.SelectedRows.Count; i++)
                    {
                        SuggestedSolution sol = (SuggestedSolution)SuggestionsListGrid.SelectedRows[i].Cells[TagColumn].Value;
                        object solObj = sol;
                        // With rows selected, only the unchecked ones are collected. For selected
                        // rows showing [checked, unchecked, unchecked], two solutions are passed,
                        // so this branch only includes and never excludes. The editor is called
                        // even when the list is empty.
                        bool includeValue = Convert.ToBoolean(SuggestionsListGrid.SelectedRows[i].Cells[0].EditedFormattedValue);
                        if (!includeValue)
                        {
                            list.Add(solObj);
                        }
                    }
                    OptimizationEditor Opteditor = (OptimizationEditor)(this.ParentForm);
                    e.Handled = true;
                    Opteditor.MarkincludedColumns(list);
                }
            }
            else if (SuggestionsListGrid.RowCount != 0 && e.KeyCode == Keys.Down)
            {
                OptimizationEditor Opteditor = (OptimizationEditor)(this.ParentForm);
                int currentIndex = SuggestionsListGrid.CurrentCell.RowIndex;
                // The last row has no next row, so Down there leaves the editor's selection as it
                // is. Handled is not set for Up or Down, so the grid still moves its own current
                // cell too.
                if (currentIndex + 1 < SuggestionsListGrid.RowCount)
                {
                    // The solution of the next row as shown, which a header sort reorders.
                    SuggestedSolution sol = (SuggestedSolution)SuggestionsListGrid.Rows[currentIndex + 1].Cells[TagColumn].Value;
                    Opteditor.SelectObjectInRow(sol);
                }
                else
                {
                    return;
                }
            }
            else if (SuggestionsListGrid.RowCount != 0 && e.KeyCode == Keys.Up)
            {
                OptimizationEditor Opteditor = (OptimizationEditor)(this.ParentForm);
                int currentIndex = SuggestionsListGrid.CurrentCell.RowIndex;
                if (currentIndex - 1 >= 0)
                {
                    SuggestedSolution sol = (SuggestedSolution)SuggestionsListGrid.Rows[currentIndex - 1].Cells[TagColumn].Value;
                    Opteditor.SelectObjectInRow(sol);
                }
            }

        }



        /// <summary>
        /// A header click can sort and move rows, so the solution last opened through
        /// EditSelectedSolution is selected again by name. With no remembered name nothing is
        /// selected.
        /// </summary>
        private void SuggestionsListGrid_ColumnHeaderMouseClick(System.Object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
        {
            if (m_GridData.Rows.Count > 0)
            {
                if (m_strCurRowName.Equals(""))
                {
                    return;
                }
                SelectCurrentRow(m_strCurRowName);
            }
        }

        /// <summary>
        /// Enter during an edit makes the top-left cell current. This ends the edit and raises
        /// CellLeave, which sends the change, and returning true keeps the grid from moving down a
        /// row. A cell in edit mode means at least one row exists, so cell [0, 0] is present.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Return)
            {
                if (SuggestionsListGrid.IsCurrentCellInEditMode)
                {
                    SuggestionsListGrid.CurrentCell = SuggestionsListGrid[0, 0];
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void SuggestionsListGrid_DragDrop(System.Object sender, System.Windows.Forms.DragEventArgs drgevent)
        {

            try
            {

                if (drgevent.Data.GetDataPresent(DtoHelper.FormatName))
                {

                    DataItem[] di = DtoHelper.DataItemsFromDataObject(drgevent.Data);

                    if (di != null)
                    {
                        if (di.Length > 0)
                        {
                            string sClass;
                            string strID;
                            ResourceManager mgr;
                            // Only items dragged from this same process are accepted, by comparing
                            // the item's instance ID with the current process ID. Only the first
                            // item is used.
                            if ((System.Diagnostics.Process.GetCurrentProcess().Id.ToString() == di[0].InstanceID))
                            {
                                sClass = di[0].FullClassName;

                                switch (sClass)
                                {
                                    case "ELDENIA.Arena.UI.Visualization.BestSolution":
                                        //here need to check whether the drag item in the sg_collection
                                        if (!IsNameFreeForSuggestion(di[0].DataID))
                                        {
                                            mgr = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
                                            System.Windows.Forms.MessageBox.Show(mgr.GetString("STR_SAMENAME"), mgr.GetString("STR_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                            return;
                                        }
                                        break;

                                    default:
                                        break;
                                }

                                strID = di[0].DataID;
                                OptimizationEditor Opteditor = (OptimizationEditor)(this.ParentForm);
                                Opteditor.OptimizationWindow_Dragdrop(sClass, strID);
                            }

                        }

                    }

                }

            }
            catch (Exception ex)
            {
                // Errors in a drop go to CReports rather than OptQuestEx, and the base drop
                // handling still runs afterwards.
                CReports.ReportError(ex);
            }

            base.OnDragDrop(drgevent);
        }

        private void SuggestionsListGrid_DragOver(System.Object sender, System.Windows.Forms.DragEventArgs drgevent)
        {
            // Drop effects are set only when the simulation is stopped and both Edgtr.Inst flags
            // are false. Otherwise the effect is left as the framework set it.
            if (ArenaServiceProvider.Instance.IsSimulationStopped() && !ELDENIA.Edgtr.Inst.Red && !ELDENIA.Edgtr.Inst.Bed)
            {

                if (drgevent.Data.GetDataPresent(DtoHelper.FormatName))
                {
                    DataItem[] di = DtoHelper.DataItemsFromDataObject(drgevent.Data);
                    if (di != null)
                    {
                        if (di.Length > 0)
                        {
                            if ((System.Diagnostics.Process.GetCurrentProcess().Id.ToString() == di[0].InstanceID))
                            {
                                string sClass = di[0].FullClassName;

                                switch (sClass)
                                {
                                    case "ELDENIA.Arena.UI.Visualization.BestSolution":
                                        // A best solution is offered as a copy unless
                                        // CanDragDropToSg refuses it. Every other class gets no
                                        // drop effect.
                                        if (!CanDragDropToSg(di[0].DataID))
                                        {
                                            drgevent.Effect = DragDropEffects.None;
                                            return;
                                        }
                                        drgevent.Effect = DragDropEffects.Copy;
                                        break;
                                    default:
                                        drgevent.Effect = DragDropEffects.None;
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            base.OnDragOver(drgevent);
        }

        /// <summary>
        /// whether the Solution failed to chance the bestsolution when dragdrop, if had, return false
        /// </summary>
        private bool CanDragDropToSg(string sID)
        {
            // An ID that is not found, or a found item with bDargDrop set, returns true. A found
            // item with bDargDrop false returns false.
            foreach (BestSolution item in m_problem.BestSolutions)
            {
                if (item.ID.Equals(sID))
                {
                    if (item.bDargDrop) break;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Looks up the best solution by ID and checks its name against the suggested solutions. An
        /// unknown ID counts as free.
        /// </summary>
        private bool IsNameFreeForSuggestion(string sID)
        {
            foreach (BestSolution item in m_problem.BestSolutions)
            {
                if(string.Equals(item.ID,sID))
                {
                    if (HaveSameName(item.Name)) return false;
                }
            }
            return true;
        }

        private bool HaveSameName(string name)
        {
            bool bHave = false;
            // Names are compared exactly, case included, so "Run1" and "run1" do not clash.
            foreach(SuggestedSolution sgSolution in m_problem.SuggestedSolutions)
            {
                if(string.Equals(name,sgSolution.Name))
                {
                    bHave = true;
                    break;
                }
            }
            return bHave;
        }

        private void SuggestionsListGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Every column other than the four fixed ones is a variable column, whose message adds
            // a hint that a double is expected.
            if (e.ColumnIndex != NameColumn & e.ColumnIndex != StatusColumn & e.ColumnIndex != TagColumn & e.ColumnIndex != IncludeColumn)
            {
                MessageBox.Show(e.Exception.Message + "\r\n Input format should be double", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                MessageBox.Show(e.Exception.Message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            e.Cancel = false;
        }



        /// <summary>
        /// Grid event handlers are attached here. The grid fills Panel2 below the two top-docked
        /// labels, and Panel1 at the bottom holds Add, Modify and Delete. AllowUserToAddRows is
        /// off, so the grid has no extra new-row line and its row count equals the table's, which
        /// SelectCurrentRow and the row-index lookups rely on.
        /// </summary>
        private void InitializeComponent()
        {
            this.Panel2 = new System.Windows.Forms.Panel();
            this.SuggestionsListGrid = new System.Windows.Forms.DataGridView();
            this.ObjListGridCaption = new System.Windows.Forms.Label();
            this.LblStatus = new System.Windows.Forms.Label();
            this.LabelSuggestions = new System.Windows.Forms.Label();
            this.BtnCopyRow = new System.Windows.Forms.Button();
            this.Panel1 = new System.Windows.Forms.Panel();
            this.BtnModify = new System.Windows.Forms.Button();
            this.DeleteBtn = new System.Windows.Forms.Button();
            this.AddBtn = new System.Windows.Forms.Button();
            this.Panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SuggestionsListGrid)).BeginInit();
            this.Panel1.SuspendLayout();
            this.SuspendLayout();
            //
            //Panel2
            //
            this.Panel2.BackColor = System.Drawing.Color.Transparent;
            this.Panel2.Controls.Add(this.SuggestionsListGrid);
            this.Panel2.Controls.Add(this.ObjListGridCaption);
            this.Panel2.Controls.Add(this.LblStatus);
            this.Panel2.Controls.Add(this.LabelSuggestions);
            this.Panel2.Controls.Add(this.BtnCopyRow);
            this.Panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Panel2.Location = new System.Drawing.Point(0, 0);
            this.Panel2.Name = "Panel2";
            this.Panel2.Size = new System.Drawing.Size(619, 345);
            this.Panel2.TabIndex = 2;
            //
            //SuggestionsListGrid
            //
            this.SuggestionsListGrid.AllowDrop = true;
            this.SuggestionsListGrid.AllowUserToAddRows = false;
            this.SuggestionsListGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.SuggestionsListGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.SuggestionsListGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SuggestionsListGrid.Location = new System.Drawing.Point(0, 45);
            this.SuggestionsListGrid.Name = "SuggestionsListGrid";
            this.SuggestionsListGrid.Size = new System.Drawing.Size(619, 300);
            this.SuggestionsListGrid.TabIndex = 27;
            this.SuggestionsListGrid.TabStop = false;
            this.SuggestionsListGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.SuggestionsListGrid_CellBeginEdit);
            this.SuggestionsListGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.SuggestionsListGrid_CellClick);
            this.SuggestionsListGrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.SuggestionsListGrid_CellContentClick);
            this.SuggestionsListGrid.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.SuggestionsListGrid_CellLeave);
            this.SuggestionsListGrid.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.SuggestionsListGrid_FetchCellStyle);
            this.SuggestionsListGrid.CellToolTipTextChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.SuggestionsListGrid_CellToolTipTextChanged);
            this.SuggestionsListGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.SuggestionsListGrid_CellValueChanged);
            this.SuggestionsListGrid.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.SuggestionsListGrid_ColumnHeaderMouseClick);
            this.SuggestionsListGrid.CurrentCellDirtyStateChanged += new System.EventHandler(this.SuggestionsListGrid_CurrentCellDirtyStateChanged);
            this.SuggestionsListGrid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.SuggestionsListGrid_DataError);
            this.SuggestionsListGrid.DragDrop += new System.Windows.Forms.DragEventHandler(this.SuggestionsListGrid_DragDrop);
            this.SuggestionsListGrid.DragOver += new System.Windows.Forms.DragEventHandler(this.SuggestionsListGrid_DragOver);
            this.SuggestionsListGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SuggestionsListGrid_KeyDown);
            //
            //ObjListGridCaption
            //
            this.ObjListGridCaption.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ObjListGridCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.ObjListGridCaption.Font = new System.Drawing.Font("Tahoma", 9.75f, (System.Drawing.FontStyle.Bold));
            this.ObjListGridCaption.ForeColor = System.Drawing.Color.White;
            this.ObjListGridCaption.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ObjListGridCaption.Location = new System.Drawing.Point(0, 24);
            this.ObjListGridCaption.Name = "ObjListGridCaption";
            this.ObjListGridCaption.Size = new System.Drawing.Size(619, 21);
            this.ObjListGridCaption.TabIndex = 26;
            this.ObjListGridCaption.Text = "Suggested Solution Summary ";
            this.ObjListGridCaption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            //LblStatus
            //
            this.LblStatus.Font = new System.Drawing.Font("Tahoma", 8.25f, (System.Drawing.FontStyle.Bold), System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
            this.LblStatus.Location = new System.Drawing.Point(176, 1);
            this.LblStatus.Name = "LblStatus";
            this.LblStatus.Size = new System.Drawing.Size(411, 16);
            this.LblStatus.TabIndex = 25;
            this.LblStatus.Text = "Checking status of suggested solutions.";
            this.LblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            //LabelSuggestions
            //
            this.LabelSuggestions.Dock = System.Windows.Forms.DockStyle.Top;
            this.LabelSuggestions.Font = new System.Drawing.Font("Tahoma", 9.75f, (System.Drawing.FontStyle.Bold));
            this.LabelSuggestions.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LabelSuggestions.Location = new System.Drawing.Point(0, 0);
            this.LabelSuggestions.Name = "LabelSuggestions";
            this.LabelSuggestions.Size = new System.Drawing.Size(619, 24);
            this.LabelSuggestions.TabIndex = 7;
            this.LabelSuggestions.Text = "Suggested Solutions";
            //
            //BtnCopyRow
            //
            this.BtnCopyRow.Anchor = (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnCopyRow.BackColor = System.Drawing.SystemColors.Control;
            this.BtnCopyRow.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnCopyRow.Location = new System.Drawing.Point(6, 225);
            this.BtnCopyRow.Name = "BtnCopyRow";
            this.BtnCopyRow.Size = new System.Drawing.Size(168, 30);
            this.BtnCopyRow.TabIndex = 0;
            this.BtnCopyRow.Text = "Duplicate Selected Solution";
            this.BtnCopyRow.UseVisualStyleBackColor = false;
            this.BtnCopyRow.Click += new System.EventHandler(this.BtnCopyRow_Click);
            //
            //Panel1
            //
            this.Panel1.BackColor = System.Drawing.Color.Transparent;
            this.Panel1.Controls.Add(this.BtnModify);
            this.Panel1.Controls.Add(this.DeleteBtn);
            this.Panel1.Controls.Add(this.AddBtn);
            this.Panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.Panel1.Location = new System.Drawing.Point(0, 345);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(619, 56);
            this.Panel1.TabIndex = 1;
            //
            //BtnModify
            //
            this.BtnModify.Anchor = (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnModify.BackColor = System.Drawing.SystemColors.Control;
            this.BtnModify.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnModify.Location = new System.Drawing.Point(156, 16);
            this.BtnModify.Name = "BtnModify";
            this.BtnModify.Size = new System.Drawing.Size(75, 30);
            this.BtnModify.TabIndex = 1;
            this.BtnModify.Text = "Modify";
            this.BtnModify.UseVisualStyleBackColor = false;
            this.BtnModify.Click += new System.EventHandler(this.BtnModify_Click);
            //
            //DeleteBtn
            //
            this.DeleteBtn.Anchor = (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.DeleteBtn.BackColor = System.Drawing.SystemColors.Control;
            this.DeleteBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.DeleteBtn.Location = new System.Drawing.Point(288, 16);
            this.DeleteBtn.Name = "DeleteBtn";
            this.DeleteBtn.Size = new System.Drawing.Size(75, 30);
            this.DeleteBtn.TabIndex = 2;
            this.DeleteBtn.Text = "Delete";
            this.DeleteBtn.UseVisualStyleBackColor = false;
            this.DeleteBtn.Click += new System.EventHandler(this.DeleteBtn_Click);
            //
            //AddBtn
            //
            this.AddBtn.Anchor = (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.AddBtn.BackColor = System.Drawing.SystemColors.Control;
            this.AddBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.AddBtn.Location = new System.Drawing.Point(24, 16);
            this.AddBtn.Name = "AddBtn";
            this.AddBtn.Size = new System.Drawing.Size(75, 30);
            this.AddBtn.TabIndex = 0;
            this.AddBtn.Text = "Add";
            this.AddBtn.UseVisualStyleBackColor = false;
            this.AddBtn.Click += new System.EventHandler(this.AddBtn_Click);
            //
            //ArenaSuggestedSolutionsControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Panel2);
            this.Controls.Add(this.Panel1);
            this.Name = "ArenaSuggestedSolutionsControl";
            this.Size = new System.Drawing.Size(619, 401);
            this.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.SuggestionsListGrid).EndInit();
            this.Panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }

}
