/*
 * A modal dialog for viewing and editing the values that a suggested solution assigns to a
 * problem's decision variables. The constructor localizes the captions, builds a seven-column
 * table bound to the grid, and fills one row per included variable. Each row keeps the variable
 * object itself in a hidden column, so every handler can read bounds and type straight from the
 * row. Value cells turn yellow when they are empty, out of bounds, off the variable's step grid,
 * or neither 0 nor 1 for a binary variable; this check runs both on paint and when an edit ends.
 * Check Solution tests a temporary copy built from the grid, while OK writes the grid back into
 * the edited solution, but only after a value cell has been edited.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Resources;

using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.BusinessClasses;

namespace ELDENIA.Arena.UI.Visualization
{
    /// <summary>
    /// Implements both dialog interfaces; only IsDirty and Properties return live state, since
    /// Value is always null and SetSelectedItem does nothing.
    /// </summary>
    public class SuggestedSolutionsControlsEditor : System.Windows.Forms.Form , 
        IUITypeEditorDlg, IPropertyEditorProvider
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Controls must exist before they are localized and before the table is bound, so
        /// InitializeComponent runs first, CreateDataTable second and EditSolution last.
        /// </summary>
        public SuggestedSolutionsControlsEditor(IPropertyEditor context, SuggestedSolution solution,ProblemDefinition problem)
        {

            InitializeComponent();
            //
            // Localization code
            //
            BtnCancel.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Cancel");
            BtnOK.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Ok");
            BtnCheck.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "SuggestedSolutionControlsEditor.BtnCheck.Text");
            LabelSolution.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "SuggestedSolutionControlsEditor.LabelSolution.Text");
            this.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "SuggestedSolutionControlsEditor.Text");

            // These assignments are repeated inside EditSolution; the context is kept only for the
            // Properties accessor.
            m_context = context;
            m_Solution = solution;
            m_Problem = problem;
            // Both flags start false; only a value-cell edit in SolutionGrid_CellEndEdit sets the
            // dirty flag.
            m_bDirty = false;
            m_bCheck = false;

            // EditSolution clears and fills m_GridData, so the table must exist first or the fill
            // fails into its catch.
            CreateDataTable();

            EditSolution(solution, problem);
        }

        // Showing the dialog makes the grid's columns again from the table, so the tag column is hidden again.
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            SolutionGrid.Columns[TagColumn].Visible = false;
        }

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.DataGridView SolutionGrid;
        internal System.Windows.Forms.Label LabelSolution;
        internal System.Windows.Forms.Button BtnCancel;
        internal System.Windows.Forms.Button BtnOK;
        internal System.Windows.Forms.Button BtnCheck;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;

        private void InitializeComponent()
        {
            panel1 = new System.Windows.Forms.Panel();
            panel3 = new System.Windows.Forms.Panel();
            BtnCancel = new System.Windows.Forms.Button();
            BtnOK = new System.Windows.Forms.Button();
            BtnCheck = new System.Windows.Forms.Button();
            panel2 = new System.Windows.Forms.Panel();
            LabelSolution = new System.Windows.Forms.Label();
            SolutionGrid = new System.Windows.Forms.DataGridView();
            panel1.SuspendLayout();
            panel3.SuspendLayout();
            panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(SolutionGrid)).BeginInit();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(panel3);
            panel1.Controls.Add(panel2);
            panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(654, 359);
            panel1.TabIndex = 0;
            // 
            // panel3
            // 
            panel3.Controls.Add(BtnCancel);
            panel3.Controls.Add(BtnOK);
            panel3.Controls.Add(BtnCheck);
            panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            panel3.Location = new System.Drawing.Point(0, 292);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(654, 67);
            panel3.TabIndex = 22;
            // 
            // BtnCancel
            // 
            BtnCancel.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            BtnCancel.BackColor = System.Drawing.SystemColors.Control;
            BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            BtnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            BtnCancel.Location = new System.Drawing.Point(569, 25);
            BtnCancel.Name = "BtnCancel";
            BtnCancel.Size = new System.Drawing.Size(75, 25);
            BtnCancel.TabIndex = 20;
            BtnCancel.Text = "Cancel";
            BtnCancel.UseVisualStyleBackColor = false;
            BtnCancel.Click += new System.EventHandler(BtnCancel_Click);
            // 
            // BtnOK
            // 
            BtnOK.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            BtnOK.BackColor = System.Drawing.SystemColors.Control;
            BtnOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            BtnOK.Location = new System.Drawing.Point(465, 25);
            BtnOK.Name = "BtnOK";
            BtnOK.Size = new System.Drawing.Size(75, 25);
            BtnOK.TabIndex = 19;
            BtnOK.Text = "OK";
            BtnOK.UseVisualStyleBackColor = false;
            BtnOK.Click += new System.EventHandler(BtnOK_Click);
            // 
            // BtnCheck
            // 
            BtnCheck.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            BtnCheck.BackColor = System.Drawing.SystemColors.Control;
            BtnCheck.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            BtnCheck.Location = new System.Drawing.Point(6, 25);
            BtnCheck.Name = "BtnCheck";
            BtnCheck.Size = new System.Drawing.Size(112, 25);
            BtnCheck.TabIndex = 18;
            BtnCheck.Text = "Check Solution";
            BtnCheck.UseVisualStyleBackColor = false;
            BtnCheck.Click += new System.EventHandler(BtnCheck_Click);
            // 
            // panel2
            // 
            panel2.Controls.Add(LabelSolution);
            panel2.Controls.Add(SolutionGrid);
            panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            panel2.Location = new System.Drawing.Point(0, 0);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(654, 359);
            panel2.TabIndex = 21;
            // 
            // LabelSolution
            // 
            LabelSolution.Font = new System.Drawing.Font("Tahoma", 9.75F, (System.Drawing.FontStyle.Bold), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            LabelSolution.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            LabelSolution.Location = new System.Drawing.Point(5, 3);
            LabelSolution.Name = "LabelSolution";
            LabelSolution.Size = new System.Drawing.Size(224, 24);
            LabelSolution.TabIndex = 17;
            LabelSolution.Text = "Suggested Solution Controls:";
            // 
            // SolutionGrid
            // 
            SolutionGrid.AllowUserToAddRows = false;
            SolutionGrid.AllowUserToOrderColumns = true;
            SolutionGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            SolutionGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            SolutionGrid.Location = new System.Drawing.Point(8, 30);
            SolutionGrid.Name = "SolutionGrid";
            SolutionGrid.Size = new System.Drawing.Size(643, 256);
            SolutionGrid.TabIndex = 16;
            SolutionGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(SolutionGrid_CellEndEdit);
            SolutionGrid.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(SolutionGrid_CellPainting);
            // 
            // SuggestedSolutionsControlsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(654, 359);
            Controls.Add(panel1);
            MaximumSize = new System.Drawing.Size(670, 397);
            MinimumSize = new System.Drawing.Size(670, 397);
            Name = "SuggestedSolutionsControlsEditor";
            Text = "Controls Value Editor";
            panel1.ResumeLayout(false);
            panel3.ResumeLayout(false);
            panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(SolutionGrid)).EndInit();
            ResumeLayout(false);

        }

        #endregion

        #region Accessors, Mutators and other Properties & Methods

        //
        //  Columns in this editor
        //
        protected int NameColumn { get { return (0); } }   
        /// <summary>
        /// These indexes follow the order in which CreateDataTable adds its columns, and grid
        /// binding keeps that order, so the same index serves both row[...] and
        /// SolutionGrid.Columns[...]; change one list only together with the other.
        /// </summary>
        protected int ValueColumn { get { return (1); } }  
        protected int TypeColumn { get { return (2); } }  
        protected int LowBoundColumn { get { return (3); } } 
        protected int HighBoundColumn { get { return (4); } } 
        protected int StepSizeColumn { get { return (5); } } 
        /// <summary>
        /// The last column holds the DecisionVariable object for its row and is never shown.
        /// </summary>
        protected int TagColumn { get { return (6); } }   

        //
        //  Name of the localized string resources used by this dialog
        //
        protected string MyStrings
        {

            get
            {
                // Resource base name read by the ResourceManager instances in CreateDataTable and
                // BtnCheck_Click.
                return "ELDENIA.Arena.UI.Localization.VisOptQuest.SuggestedSolutionsControlsEditorStrings";
            }
        }

        //  
        //  Set up the data grid with its columns and other data
        //
        protected virtual void CreateDataTable()
        {
            DataColumn dc = null;
            ResourceManager resManager = null;
            try
            {
                //Create localization obj
                resManager = new ResourceManager(MyStrings, 
                    CServiceManager.Instance.ApplicationResourceAssembly);

                m_GridData = new DataTable("SuggestionsList");

                // Column names come from the localized strings; a DataTable rejects two columns
                // with the same name, so duplicate translations would throw here and reach the
                // catch below.
                dc = new DataColumn(resManager.GetString("STR_NAME"), Type.GetType("System.String"));
                m_GridData.Columns.Add(dc);

                // Value, low bound and high bound are typed as double, while type and step size
                // are stored as display text.
                dc = new DataColumn(resManager.GetString("STR_VALUE"), Type.GetType("System.Double"));
                m_GridData.Columns.Add(dc);

                dc = new DataColumn(resManager.GetString("STR_TYPE"), Type.GetType("System.String"));
                m_GridData.Columns.Add(dc);

                dc = new DataColumn(resManager.GetString("STR_LOWBOUND"), Type.GetType("System.Double"));
                m_GridData.Columns.Add(dc);

                dc = new DataColumn(resManager.GetString("STR_HIGHBOUND"), Type.GetType("System.Double"));
                m_GridData.Columns.Add(dc);

                dc = new DataColumn(resManager.GetString("STR_STEP"), Type.GetType("System.String"));
                m_GridData.Columns.Add(dc);

                // The tag column is named in code rather than from resources, because it is never
                // shown.
                dc = new DataColumn("Internal Tag", Type.GetType("System.Object"));
                m_GridData.Columns.Add(dc);

                // Binding creates the grid columns from the table, which is why the grid column
                // settings below can only follow this line.
                SolutionGrid.DataSource = m_GridData;
                SolutionGrid.Columns[TagColumn].Visible = false;
                // Every column except Value is locked, so the value cell is the only thing a user
                // can change.
                SolutionGrid.Columns[NameColumn].ReadOnly = true;
                SolutionGrid.Columns[TypeColumn].ReadOnly = true;
                SolutionGrid.Columns[LowBoundColumn].ReadOnly = true;
                SolutionGrid.Columns[HighBoundColumn].ReadOnly = true;
                SolutionGrid.Columns[StepSizeColumn].ReadOnly = true;

            }
            catch (Exception e)
            {
                // A failure is only shown; the table may then be partly built and later calls will
                // find it that way.
                OptQuestEx.ShowException(e);
            }
        }


        //
        //  Produce for display a Solution object (and related data) 
        //
        public void EditSolution(SuggestedSolution solution, ProblemDefinition problem)
        {
            DataRow row = null;
            try
            {
                m_Solution = solution;
                m_Problem = problem;
                // Clearing first lets EditSolution be called again to replace the rows instead of
                // appending to them.
                m_GridData.Rows.Clear();

                //Add all decision variables to Grid in order
                foreach (DecisionVariable dv in m_Problem.DecisionVars)
                {
                    // Excluded variables get no row, so Save and Check Solution set values only
                    // for included variables.
                    if (dv.Included)
                    {
                        row = m_GridData.NewRow();
                        row[NameColumn] = dv.NodeLabel;
                        row[TypeColumn] = dv.TypeAsText;
                        row[LowBoundColumn] = dv.LowerBound;
                        row[HighBoundColumn] = dv.UpperBound;
                        row[StepSizeColumn] = dv.DiscreteStepSizeAsText;
                        // The starting value is looked up in the solution by the variable's ID,
                        // not by its label.
                        row[ValueColumn] = m_Solution.GetValue(dv.VarID);
                        row[TagColumn] = dv;
                        m_GridData.Rows.Add(row);

                    }
                }
            }
            catch (Exception e)
            {
                OptQuestEx.ShowException(e);
            }
        }

        // 
        //  Does validation on a solution object (called when we want to check a solution)
        //
        protected void CheckSolution(SuggestedSolution theSolution)
        {

            try
            {
                // When the bounds test fails, the method returns without setting any feasibility
                // result.
                if(theSolution.ValidBounds() == false ) return;

                // With constraints, the problem judges feasibility; with none, any solution within
                // bounds counts as feasible.
                if ( m_Problem.Constraints.Count > 0 )
                {
                    m_Problem.ValidateUserSolution(theSolution);
                }
                else
                {
                    theSolution.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.FEASIBLE;
                }
            }
            catch (Exception e)
            {
                OptQuestEx.ShowException(e);
            }
        }


        //
        //  Do what's needed to cancel edit of the dialog
        //  Derived classes may need to be able to over ride case specific stuff when 
        //  they need it.
        protected virtual void CancelEdit()
        {
           // The parent form is cast to OptimizationEditor, and it is used only when editing an
           // existing solution; a new solution is removed from the problem instead.
           OptimizationEditor parent = (OptimizationEditor) this.ParentForm;

                if (m_Solution.NewSolution)
                {
                    m_Problem.DeleteSuggestedSolution(m_Solution);
                }
                else
                {
                    parent.EndEdit();

                }
        }

        /// <summary>
        /// Returns m_bCheck, which the constructor sets to false.
        /// </summary>
        public bool IsCheck 
        { 
            get
            {
                return (m_bCheck); 
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Recolors cells at paint time: header cells have negative indexes and are skipped, every
        /// other column is grey, and the value column gets the same checks as
        /// SolutionGrid_CellEndEdit.
        /// </summary>
        private void SolutionGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {

            if ((e.ColumnIndex >= 0 && e.RowIndex >= 0)) 
            {
                // Column 1 is the ValueColumn index.
                if (e.ColumnIndex != 1) 
                {
                    e.CellStyle.BackColor = Color.LightGray;
                }
                else
                {
                    if (e.RowIndex >= 0)
                    {
                        object cellValue = SolutionGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                        // An empty value cell holds DBNull rather than a double, so it is marked
                        // yellow and its bounds are never read.
                        if (!(cellValue is double))
                        {
                            e.CellStyle.BackColor = Color.Yellow;
                            e.CellStyle.ForeColor = Color.Black;
                            return;
                        }
                        double tempd = (double)cellValue;

                        DecisionVariable dv = (DecisionVariable)SolutionGrid.Rows[e.RowIndex].Cells[TagColumn].Value;
                        
                        // The non-short-circuit | evaluates both comparisons, but the result is
                        // the same as with ||.
                        if (tempd < dv.LowerBound | tempd > dv.UpperBound)
                        {
                            e.CellStyle.BackColor = Color.Yellow;
                            e.CellStyle.ForeColor = Color.Black;
                        }
                        else
                        {
                            // The earlier yellow cases set e.CellStyle, which lasts for this paint
                            // only, while the step and binary cases below write the cell's own
                            // Style, which lasts until SolutionGrid_CellEndEdit resets it.
                            OQDouble tempModVal = null;
                            if ((dv.Type == DecisionVariable.VariableType.VARDISCRETE | 
                                dv.Type == DecisionVariable.VariableType.VARINTEGER))
                            {
                                // For a fractional step, the remainder is taken on values scaled
                                // by 1000: with lower bound 0 and step 0.25, the value 0.75 gives
                                // 750 % 250 = 0 and is accepted, while 0.8 gives 800 % 250 = 50
                                // and is marked yellow.
                                if (dv.DiscreteStepSize < 1.0)
                                {
                                    tempModVal = new OQDouble(((tempd * 1000) - 
                                        (dv.LowerBound * 1000)) % (dv.DiscreteStepSize * 1000));
                                }
                                else
                                {
                                    // For a step of 1 or more, the offset from the lower bound is
                                    // used directly: with lower bound 2 and step 3, the value 8
                                    // gives 6 % 3 = 0 and passes, while 9 gives 7 % 3 = 1 and is
                                    // marked yellow.
                                    tempModVal = new OQDouble((tempd - dv.LowerBound) % 
                                        dv.DiscreteStepSize);
                                }
                                if (!tempModVal.EQ(0.0))
                                {
                                    SolutionGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.Yellow;
                                    SolutionGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = Color.Black;
                                    return;
                                }
                            }

                            // A binary variable accepts exactly 0.0 or 1.0; a value such as 0.5 is
                            // inside bounds 0..1 but is still marked yellow.
                            if (dv.Type == DecisionVariable.VariableType.VARBINARY && 
                                !(tempd == 0.0 | tempd == 1.0))
                            {
                                SolutionGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = 
                                    Color.Yellow;
                                SolutionGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = Color.Black;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the value checks once an edit is committed, sets the dirty flag, and puts the
        /// normal grid colours back on a cell that passes, which clears any yellow left by earlier
        /// paints or edits.
        /// </summary>
        private void SolutionGrid_CellEndEdit(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            double tempd = 0;
            DecisionVariable dv = null;
            OQDouble tempModVal = null;

            if (e.ColumnIndex == ValueColumn)
            {
                //Dirty when the value has been changed
                try
                {
                    dv = (DecisionVariable)SolutionGrid.Rows[e.RowIndex].Cells[TagColumn].Value;
                    // The result is discarded; an exception from this lookup or from the cast
                    // below goes to the catch, which marks the cell yellow and leaves the dirty
                    // flag unchanged.
                    m_Solution.GetValue(dv.VarID);
                    // An emptied cell holds DBNull, so this cast throws and ends in the catch.
                    tempd = (double)SolutionGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                    // The dirty flag is set before the bounds checks, so an out-of-range value
                    // still counts as a change and will be written back on OK.
                    m_bDirty = true;

                }
                catch (Exception )
                {
                    SolutionGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.Yellow;
                    SolutionGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = Color.Black;
                    return;
                }
    
                if (!(tempd < dv.LowerBound | tempd > dv.UpperBound))
                {
                    // The colours are reset before the step and binary checks, so a cell that
                    // passes every check ends up with the normal colours.
                    SolutionGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = SolutionGrid.BackgroundColor;
                    SolutionGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = SolutionGrid.ForeColor;

                    if ((dv.Type == DecisionVariable.VariableType.VARDISCRETE | 
                        dv.Type == DecisionVariable.VariableType.VARINTEGER))
                    {
                        if (dv.DiscreteStepSize < 1.0)
                        {
                            // This uses the same scaled remainder as in painting, so the painted
                            // colour and the edit-time colour agree for a given value.
                            tempModVal = new OQDouble(((tempd * 1000) - 
                                (dv.LowerBound * 1000)) % (dv.DiscreteStepSize * 1000));
                        }
                        else
                        {
                            tempModVal = new OQDouble((tempd - dv.LowerBound) % dv.DiscreteStepSize);
                        }
                        if (!tempModVal.EQ(0.0))
                        {
                            SolutionGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.Yellow;
                            SolutionGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = Color.Black;
                            return;
                        }
                        SolutionGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = SolutionGrid.BackgroundColor;
                        SolutionGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = SolutionGrid.ForeColor;
                    }

                    if (dv.Type == DecisionVariable.VariableType.VARBINARY)
                    {
                        if (!(tempd == 0.0 | tempd == 1.0))
                        {
                            SolutionGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.Yellow;
                            SolutionGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = Color.Black;
                            return;
                        }
                        SolutionGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = SolutionGrid.BackgroundColor;
                        SolutionGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = SolutionGrid.ForeColor;
                    }
                }
                else
                {
                    // Values outside [LowerBound, UpperBound] stay yellow, and the step check is
                    // skipped for them.
                    SolutionGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.Yellow;
                    SolutionGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = Color.Black;
                }
            }
        }

        //  Pressed the Check Solution button
        private void BtnCheck_Click(object sender, System.EventArgs e)
        {
            // Builds a separate solution from the grid and checks it, so m_Solution is never
            // changed by checking; Check and Cancel are disabled during the run and always
            // re-enabled in finally.
            double tempd = 0;
            DecisionVariable dv = null;
            DataRow row = null;
            SuggestedSolution solution = null;

            try
            {

                ResourceManager resManager = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);


                this.Cursor = Cursors.WaitCursor;
                BtnCheck.Enabled = false;
                BtnCancel.Enabled = false;

                solution = new SuggestedSolution(m_Problem.DecisionVars);
                solution.Valid = true;
                // Only the name is copied from the edited solution; every value comes from the
                // grid.
                solution.Name = m_Solution.Name;

                foreach (DataRow curRow in m_GridData.Rows)
                {
                    row = curRow;
                    dv = (DecisionVariable)row[TagColumn];
                    tempd = Convert.ToDouble(row[ValueColumn]);
                    solution.SetValue(dv, tempd);
                }

                CheckSolution(solution);

                // Valid was set true above, so false here means SetValue or CheckSolution cleared
                // it; the bounds message is shown instead of any feasibility result.
                if (!solution.Valid)
                {
                    MessageBox.Show(resManager.GetString("STR_BADBOUNDS"), resManager.GetString("STR_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // Only the three listed feasibility states produce a message; any other value
                // returns silently.
                if (solution.ConstraintFeasible == SuggestedSolution.ConstraintFeasibleType.FEASIBLE)
                {
                    MessageBox.Show(resManager.GetString("STR_VALID"), resManager.GetString("STR_VALIDHDR"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else if (solution.ConstraintFeasible == SuggestedSolution.ConstraintFeasibleType.INFEASIBLE)
                {
                    MessageBox.Show(resManager.GetString("STR_INFEASIBLE"), resManager.GetString("STR_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else if (solution.ConstraintFeasible == SuggestedSolution.ConstraintFeasibleType.UNDETERMINED)
                {
                    MessageBox.Show(resManager.GetString("STR_UNDETERMINED"), resManager.GetString("STR_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }


            }// try
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                BtnCheck.Enabled = true;
                BtnCancel.Enabled = true;
            }
        }

        protected void Save()
        {
            double tempd = 0;
            DecisionVariable dv = null;
            DataRow row = null;
            // One slot per grid row, filled in the same row order that the write loop below walks.
            double[] values = new double[m_GridData.Rows.Count];
            int index = 0;

            try
            {
                // All values are converted first, so nothing is written when one cannot be read.
                for (int i = 0; i < m_GridData.Rows.Count; i++)
                {
                    values[i] = Convert.ToDouble(m_GridData.Rows[i][ValueColumn]);
                }
                foreach (DataRow curRow in m_GridData.Rows)
                {
                    row = curRow;
                    dv = (DecisionVariable)row[TagColumn];
                    // index advances in step with the foreach, so values[k] belongs to the k-th
                    // row and its tag.
                    tempd = values[index++];
                    m_Solution.SetValue(dv, tempd);
                }
                // The feasibility result is stored on m_Solution itself; CheckSolution handles its
                // own exceptions, so only conversion or SetValue failures reach the catch below.
                CheckSolution(m_Solution);
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
                this.Cursor = Cursors.Default;
                // BtnOK_Click set OK before calling Save, so resetting to None here keeps the
                // dialog open after a failed save.
                DialogResult = DialogResult.None;
            }
        }

//  Button Event Handlers
        private void BtnOK_Click(object sender, System.EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            // OK is set before saving so that Save can cancel the close by setting None on
            // failure.
            DialogResult = DialogResult.OK;
            // When no value cell was edited, nothing is written and the dialog still closes with
            // OK.
            if (IsDirty)
            {
                Save();
            }
        }

        private void BtnCancel_Click(object sender, System.EventArgs e)
        {
            // The designer also gives BtnCancel a DialogResult of Cancel, so this only repeats it;
            // CancelEdit is not called here.
            DialogResult = DialogResult.Cancel;
        }
        #endregion


        #region IPropertyEditorDialog Members

        public IPropertyEditor Properties
        {
            get { return m_context; }
        }

        public bool IsDirty
        {
            get { return (m_bDirty); }
        }

        /// <summary>
        /// The dialog returns no value; results are written into the SuggestedSolution passed to
        /// the constructor.
        /// </summary>
        public object Value
        {
            get { return (null); }
        }

        /// <summary>
        /// Item selection has no effect in this editor.
        /// </summary>
        public void SetSelectedItem(String itemTag)
        { }


        #endregion
        #region Members

        /// <summary>
        /// m_GridData is the grid's data source; m_Solution is edited in place by Save, and
        /// m_Problem supplies the variables and the constraint check.
        /// </summary>
        protected DataTable m_GridData;
        protected ProblemDefinition m_Problem;
        protected SuggestedSolution m_Solution;
        protected bool m_bDirty;
        protected bool m_bCheck;
        protected IPropertyEditor m_context;
        #endregion

    }
}
