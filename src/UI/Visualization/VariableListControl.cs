/*
 * Shows a list of DecisionVariable objects in a DataGridView bound to the DataTable m_GridData,
 * one row for each variable that ShowVariable accepts. The variable itself sits in a hidden tag
 * column, so rows map back to variables by reference or by ID. The constructor builds the table
 * columns and the type combo box. OnLoad then runs InitForm and LoadGrid, which set each
 * variable's Valid flag, fill the rows and bind the grid, so Variables must be set before the
 * control loads. Edits are checked in VarListGrid_CellLeave; edits, include toggles, type picks
 * and drops all go to the parent OptimizationEditor.
 */
#region Directives
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.States;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data; 
using System.Diagnostics;
using System.Drawing; 
using System.Globalization;
using System.Windows.Forms;
using System.Resources;
#endregion

namespace ELDENIA.Arena.UI.Visualization
{
    /// <summary>
    /// A derived grid can override the virtual column indices, MyStrings, ShowVariable and the
    /// empty virtual hooks such as ResizeGrid, GridSelectChange, GetProp and IsDifferent. The base
    /// IsDifferent answers false, so without an override no cell edit or type pick is sent to the
    /// editor.
    /// </summary>
    public class VariableListControl : ArenaOptControlBase, ControlForm
    {
        protected string m_MyStrings; 

        /// <summary>
        /// The source list that LoadGrid enumerates to build rows; it is null until Variables is
        /// set, so it must be assigned before OnLoad runs.
        /// </summary>
        protected List<DecisionVariable> m_Vars;
        protected Panel GridPanel;
        protected Label VarListGridCaption;
        /// <summary>
        /// Set after the space key toggles an include value, so that the
        /// VarListGrid_CellContentClick raised for the same toggle is skipped once; that handler
        /// then clears the flag.
        /// </summary>
        protected bool bSpaceClick = false;
        protected bool bShiftClick = false;

        public VariableListControl()
        {


            //This call is required by the Windows Form Designer.
            InitializeComponent();

            // EditingControlShowing is hooked here, after InitializeComponent has created the
            // grid, so each numeric column gets its key-press handler whenever an editor appears.
            VarListGridInitializationMethod();
            

            // BindType reads its labels through the virtual MyStrings. Virtual calls from a base
            // constructor dispatch to the most derived override in C#, so a derived resource name
            // is already in effect here, though that class's own constructor has not run yet.
            BindType();


            //Add any initialization after the InitializeComponent() call

            
            //Segregate into local grid
            CreateVariablesDataTable();

            // cmb_Temp stays hidden until a Type cell becomes current. It is added to the grid's
            // own Controls, so the rectangles from GetCellDisplayRectangle, which are in grid
            // coordinates, place it directly over the cell.
            cmb_Temp.Visible = false;
            cmb_Temp.SelectedIndexChanged += new EventHandler(cmb_Temp_SelectedIndexChanged);
            this.VarListGrid.Controls.Add(cmb_Temp);

            // No variables yet; the owner supplies them through Variables before the control is
            // loaded.
            m_Vars = null;
        }

        //UserControl overrides Dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            // The designer components, which hold ImageList1 and ErrorProvider1, are released only
            // on an explicit Dispose and not on a finalizer pass.
            if (disposing)
            {
                if ((components != null))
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
        protected System.Windows.Forms.Panel Panel1;
        protected System.Windows.Forms.Button ModifyBtn;
        protected System.Windows.Forms.ImageList ImageList1;
        protected System.Windows.Forms.Panel Panel2;
        protected System.Windows.Forms.Label LabelVariable;
        protected System.Windows.Forms.Button ClearAllBtn;
        protected System.Windows.Forms.Button SelectAllBtn;
        protected System.Windows.Forms.ErrorProvider ErrorProvider1;
        protected System.Windows.Forms.DataGridView VarListGrid;
        protected System.Windows.Forms.Button BtnAddArray;

        /// <summary>
        /// Designer layout: resources supply positions and texts, and every grid event handler is
        /// wired here except EditingControlShowing, which the constructor adds.
        /// </summary>
        private void InitializeComponent()
        { 
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VariableListControl));
            this.ImageList1 = new System.Windows.Forms.ImageList(this.components);
            this.Panel1 = new System.Windows.Forms.Panel();
            this.ClearAllBtn = new System.Windows.Forms.Button();
            this.BtnAddArray = new System.Windows.Forms.Button();
            this.ModifyBtn = new System.Windows.Forms.Button();
            this.SelectAllBtn = new System.Windows.Forms.Button();
            this.Panel2 = new System.Windows.Forms.Panel();
            this.GridPanel = new System.Windows.Forms.Panel();
            this.VarListGrid = new System.Windows.Forms.DataGridView();
            this.VarListGridCaption = new System.Windows.Forms.Label();
            this.LabelVariable = new System.Windows.Forms.Label();
            this.ErrorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.Panel1.SuspendLayout();
            this.Panel2.SuspendLayout();
            this.GridPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.VarListGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // ImageList1
            // 
            this.ImageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ImageList1.ImageStream")));
            this.ImageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.ImageList1.Images.SetKeyName(0, "");
            this.ImageList1.Images.SetKeyName(1, "");
            // 
            // Panel1
            // 
            this.Panel1.BackColor = System.Drawing.Color.Transparent;
            this.Panel1.Controls.Add(this.ClearAllBtn);
            this.Panel1.Controls.Add(this.BtnAddArray);
            this.Panel1.Controls.Add(this.ModifyBtn);
            this.Panel1.Controls.Add(this.SelectAllBtn);
            resources.ApplyResources(this.Panel1, "Panel1");
            this.Panel1.Name = "Panel1";
            // 
            // ClearAllBtn
            // 
            this.ClearAllBtn.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.ClearAllBtn, "ClearAllBtn");
            this.ClearAllBtn.Name = "ClearAllBtn";
            this.ClearAllBtn.UseVisualStyleBackColor = false;
            this.ClearAllBtn.Click += new System.EventHandler(this.ClearAllBtn_Click);
            // 
            // BtnAddArray
            // 
            resources.ApplyResources(this.BtnAddArray, "BtnAddArray");
            this.BtnAddArray.Name = "BtnAddArray";
            this.BtnAddArray.Click += new System.EventHandler(this.BtnAddArray_Click);
            // 
            // ModifyBtn
            // 
            this.ModifyBtn.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.ModifyBtn, "ModifyBtn");
            this.ModifyBtn.Name = "ModifyBtn";
            this.ModifyBtn.UseVisualStyleBackColor = false;
            this.ModifyBtn.Click += new System.EventHandler(this.ModifyBtn_Click);
            // 
            // SelectAllBtn
            // 
            this.SelectAllBtn.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.SelectAllBtn, "SelectAllBtn");
            this.SelectAllBtn.Name = "SelectAllBtn";
            this.SelectAllBtn.UseVisualStyleBackColor = false;
            this.SelectAllBtn.Click += new System.EventHandler(this.SelectAllBtn_Click);
            // 
            // Panel2
            // 
            this.Panel2.BackColor = System.Drawing.Color.Transparent;
            this.Panel2.Controls.Add(this.GridPanel);
            this.Panel2.Controls.Add(this.LabelVariable);
            this.Panel2.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.Panel2, "Panel2");
            this.Panel2.Name = "Panel2";
            // 
            // GridPanel
            // 
            this.GridPanel.Controls.Add(this.VarListGrid);
            this.GridPanel.Controls.Add(this.VarListGridCaption);
            resources.ApplyResources(this.GridPanel, "GridPanel");
            this.GridPanel.Name = "GridPanel";
            // 
            // VarListGrid
            // 
            this.VarListGrid.AllowDrop = true;
            this.VarListGrid.AllowUserToAddRows = false;
            this.VarListGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.VarListGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.VarListGrid.BorderStyle = BorderStyle.Fixed3D;
            resources.ApplyResources(this.VarListGrid, "VarListGrid");
            this.VarListGrid.Name = "VarListGrid";
            this.VarListGrid.TabStop = false;
            this.VarListGrid.CellBeginEdit += new DataGridViewCellCancelEventHandler(VarListGrid_BeforeColEdit);
            this.VarListGrid.CellClick += new DataGridViewCellEventHandler(VarListGrid_CellClick);
            this.VarListGrid.CellContentClick += new DataGridViewCellEventHandler(VarListGrid_CellContentClick);
            this.VarListGrid.CellLeave += new DataGridViewCellEventHandler(VarListGrid_CellLeave);
            this.VarListGrid.CellPainting += new DataGridViewCellPaintingEventHandler(VarListGrid_FetchCellStyle);
            this.VarListGrid.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(VarListGrid_ColumnHeaderMouseClick);
            this.VarListGrid.ColumnWidthChanged += new DataGridViewColumnEventHandler(VarListGrid_ColResize);
            this.VarListGrid.CurrentCellChanged += new EventHandler(VarListGrid_CurrentCellChanged);
            this.VarListGrid.DataError += new DataGridViewDataErrorEventHandler(VarListGrid_DataError);
            this.VarListGrid.Scroll += new ScrollEventHandler(VarListGrid_Scroll);
            this.VarListGrid.SelectionChanged += new EventHandler(VarListGrid_SelChange);
            this.VarListGrid.DragDrop += new DragEventHandler(VarListGrid_DragDrop);
            this.VarListGrid.DragOver += new DragEventHandler(VarListGrid_DragOver);
            this.VarListGrid.KeyDown += new KeyEventHandler(VarListGrid_KeyDown);
            this.VarListGrid.KeyUp += new KeyEventHandler(VarListGrid_KeyUp);
            // 
            // VarListGridCaption
            // 
            this.VarListGridCaption.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.VarListGridCaption, "VarListGridCaption");
            this.VarListGridCaption.ForeColor = System.Drawing.Color.White;
            this.VarListGridCaption.Name = "VarListGridCaption";
            // 
            // LabelVariable
            // 
            this.LabelVariable.AllowDrop = true;
            resources.ApplyResources(this.LabelVariable, "LabelVariable");
            this.LabelVariable.Name = "LabelVariable";
            // 
            // ErrorProvider1
            // 
            this.ErrorProvider1.ContainerControl = this;
            resources.ApplyResources(this.ErrorProvider1, "ErrorProvider1");
            // 
            // VariableListControl
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.Panel2);
            this.Controls.Add(this.Panel1);
            this.Name = "VariableListControl";
            this.Panel1.ResumeLayout(false);
            this.Panel2.ResumeLayout(false);
            this.GridPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.VarListGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider1)).EndInit();
            this.ResumeLayout(false);

        }
        //Event Procedures

        public virtual void Activate()
        {
        }

        /// <summary>
        /// Setting this only stores the list; the grid is rebuilt from it only when LoadGrid runs.
        /// </summary>
        public List<DecisionVariable> Variables
        {
            get { return m_Vars; }
            set { m_Vars = value; }
        }


        //The index values for the columns are dependent
        //on the grid implementation and should be defined in the 
        //derived class implementation

        protected virtual int IncludeColumn
        {
            // The default indices 0 to 8 match the nine columns that CreateVariablesDataTable
            // adds, in the same order. An override must keep the table and these numbers in step,
            // because FillRow, the lookups and every handler index rows and cells through them.
            // VarListGrid_CellContentClick and the space-key handling test column index 0
            // directly.
            get { return 0; }
        }

        //grid column for name

        //The index values for the columns are dependent
        //on the grid implementation and should be defined in the 
        //derived class implementation
        protected virtual int NameColumn
        {
            get { return 1; }
        }

        //grid column for type

        //The index values for the columns are dependent
        //on the grid implementation and should be defined in the 
        //derived class implementation
        protected virtual int TypeColumn
        {
            get { return 2; }
        }

        //grid column for lower bound

        //The index values for the columns are dependent
        //on the grid implementation and should be defined in the 
        //derived class implementation
        protected virtual int LowerBoundColumn
        {
            get { return 3; }
        }

        //grid column for suggested value

        //The index values for the columns are dependent
        //on the grid implementation and should be defined in the 
        //derived class implementation
        protected virtual int SuggestedValueColumn
        {
            get { return 4; }
        }

        //grid column for upper bound

        //The index values for the columns are dependent
        //on the grid implementation and should be defined in the 
        //derived class implementation
        protected virtual int UpperBoundColumn
        {
            get { return 5; }
        }

        //grid column for step size

        //The index values for the columns are dependent
        //on the grid implementation and should be defined in the 
        //derived class implementation
        protected virtual int StepSizeColumn
        {
            get { return 6; }
        }

        //grid column for description

        //The index values for the columns are dependent
        //on the grid implementation and should be defined in the 
        //derived class implementation
        protected virtual int DescrColumn
        {
            get { return 7; }
        }

        //internal tag

        //The index values for the columns are dependent
        //on the grid implementation and should be defined in the 
        //derived class implementation
        protected virtual int TagColumn
        {
            // The tag cells hold the DecisionVariable objects themselves. SetGridProperties hides
            // this column, and FindVariableInGrid and SelectVariable compare its values by
            // reference.
            get { return 8; } 
        }

        //The resource strings for local strings are dependent
        //on the grid implementation and should be defined in the 
        //derived class implementation
        protected virtual string MyStrings
        {
            // This is the base name of the resource set that every ResourceManager here loads from
            // the application resource assembly. The column captions, type labels and error text
            // all come from it.
            get { return "ELDENIA.Arena.UI.Localization.VisOptQuest.VariableListControlStrings"; }
        }
        //The max grid height will depend on the caller

        protected virtual int MaxGridHeight
        {
            // Gives the space above the button panel less an 8 pixel margin. For example, with
            // Panel1 at Y 300 and the grid top at 40, the result is 300 - 40 - 8 = 252 pixels.
            get { return Panel1.Location.Y - VarListGrid.Top - 8; }
        }

        protected int MaxGridWidth
        {
            // Gives the width to the right of the grid's left edge less 8 pixels; a 500 pixel wide
            // control with the grid at left 12 gives 500 - 12 - 8 = 480.
            get { return (this.Width - VarListGrid.Left - 8); }
        }

        /// <summary>
        /// This filter is consulted by LoadGrid and UpdateVariableInList. The default keeps every
        /// variable, but LoadGrid still sets Valid on variables a filter hides.
        /// </summary>
        protected virtual bool ShowVariable(DecisionVariable var)
        {
            return true;
        }




        //Declare but don't set a DataSource for the grid

        protected DataTable m_GridData;


        //Fill up the internal Data table with all the distribution types and value names.


        protected virtual void CreateVariablesDataTable()
        {
            DataColumn oDataColumn = null;

            ResourceManager oResMgr = null;



            try
            {

                // Captions are looked up by key. DataTable needs distinct column names, so if two
                // keys resolve to the same text, Columns.Add throws and the catch leaves only the
                // columns added so far.
                oResMgr = new ResourceManager(this.MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);



                m_GridData = new DataTable("VariableGridList");

                // Columns are added in the order 0 to 8 that the default index properties return:
                // the include flag, name, type text, lower bound, suggested value, upper bound,
                // step size, description and tag. The four numeric ones are typed Double.
                oDataColumn = new DataColumn(oResMgr.GetString("STR_INCLUDED"), Type.GetType("System.Boolean"));
                m_GridData.Columns.Add(oDataColumn);

                oDataColumn = new DataColumn(oResMgr.GetString("STR_NAME"), Type.GetType("System.String"));
                m_GridData.Columns.Add(oDataColumn);

                oDataColumn = new DataColumn(oResMgr.GetString("STR_TYPE"), Type.GetType("System.String"));
                m_GridData.Columns.Add(oDataColumn);

                oDataColumn = new DataColumn(oResMgr.GetString("STR_LB"), Type.GetType("System.Double"));
                m_GridData.Columns.Add(oDataColumn);

                oDataColumn = new DataColumn(oResMgr.GetString("STR_SUGGVAL"), Type.GetType("System.Double"));
                m_GridData.Columns.Add(oDataColumn);


                oDataColumn = new DataColumn(oResMgr.GetString("STR_UB"), Type.GetType("System.Double"));
                m_GridData.Columns.Add(oDataColumn);

                oDataColumn = new DataColumn(oResMgr.GetString("STR_STEP"), Type.GetType("System.Double"));
                m_GridData.Columns.Add(oDataColumn);


                oDataColumn = new DataColumn(oResMgr.GetString("STR_DESCR"), Type.GetType("System.String"));
                m_GridData.Columns.Add(oDataColumn);

                // The tag column is typed Object so that it can hold the DecisionVariable itself,
                // and it has a fixed name that is not taken from resources.
                oDataColumn = new DataColumn("Internal Tag", Type.GetType("System.Object"));
                m_GridData.Columns.Add(oDataColumn);

            }

            catch (Exception ex)
            {
                // Failures are shown to the user and construction continues, so later code works
                // with whatever part of the table was built.
                OptQuestEx.ShowException(ex);
            }

        }



        //Adjust all the actual grids and panels 

        public void ResizeForm(Size size)
        {
            // Size is set before ResizeGrid runs, so any layout computed from Width or from
            // Panel1's position, as MaxGridHeight and MaxGridWidth are, uses the new size.
            this.Size = size;
            this.ResizeGrid();
        }


        protected virtual void ResizeGrid()
        {

        }


        /// <summary>
        /// Empty hook; in the base grid, rows are added only by LoadGrid.
        /// </summary>
        public virtual void AddVariableToList(DecisionVariable var)
        {

        }



        /// <summary>
        /// Refreshes the row of a variable that is already listed. A variable that the filter
        /// hides, or one with no row, is ignored, so this method never adds a row.
        /// </summary>
        public void UpdateVariableInList(DecisionVariable var)
        {
            DataRow row = null;

            try
            {

                //If the variable belongs in the grid .....

                if (ShowVariable(var) == false)
                {
                    return;
                }

                //Find the existing row and update it

                row = FindVariableInGrid(var);

                // The row is selected before FillRow rewrites it. Afterwards, SetErrorProvider
                // rescans every row so that the grid's error icon matches the current Valid flags.
                if (row != null)
                {
                    SelectVariable(var);
                    FillRow(row, var);
                    ResizeGrid();
                    SetErrorProvider();
                }

            }

            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }



        /// <summary>
        /// With several rows selected, collects the variables that allow inclusion and passes them
        /// to the editor's EditVariableList. Otherwise it remembers the current row's name in
        /// m_strCurRowName and asks the editor to select that variable. The parent form must be an
        /// OptimizationEditor, or the cast throws and the exception is shown.
        /// </summary>
        private void EditSelectedVariable()
        {

            try
            {

                OptimizationEditor ctl = (OptimizationEditor)this.ParentForm;

                //call the parent form to edit, thereby staying high in the class hierarchy

                if (VarListGrid.SelectedRows.Count > 1)
                {

                    List<DecisionVariable> myvar = new List<DecisionVariable>();
                    int index = 0;

                    //This section will iterate the selectedrows and determine if the variables meet
                    //all the multiple select criteria

                    for (index = 0; index <= VarListGrid.SelectedRows.Count - 1; index++)
                    {

                        DecisionVariable sVar = (DecisionVariable)VarListGrid.SelectedRows[index].Cells[TagColumn].Value;

                        if (sVar.AllowInclude)
                        {
                            myvar.Add(sVar);
                        }
                        else
                        {
                            // A row whose variable does not allow inclusion stays selected in the
                            // grid but is left out of the list; GridSelectChange is called once
                            // for each such row.
                            GridSelectChange();
                        }


                    }


                    ctl.EditVariableList(myvar);

                }
                //Single select
                else
                {
                    // m_strCurRowName is the name that VarListGrid_ColumnHeaderMouseClick later
                    // uses to select this row again after a header click.
                    DecisionVariable cVar = (DecisionVariable)VarListGrid.CurrentRow.Cells[TagColumn].Value;

                    //remember this row
                    m_strCurRowName = cVar.Name;

                    //select this row
                    ctl.SelectObjectInRow(cVar);

                }


            }

            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }

        }

        /// <summary>
        /// Copies the variable's properties into the row by the virtual column indices and stores
        /// the variable itself in the tag column, which all later lookups depend on. If a value
        /// cannot be stored in its typed column, the exception is shown and the row is left partly
        /// filled.
        /// </summary>
        protected virtual void FillRow(DataRow row, DecisionVariable var)
        {
            ResourceManager oResMgr = null;
            oResMgr = new ResourceManager(this.MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);



            try
            {
                row[IncludeColumn] = var.Included;
                row[NameColumn] = var.Name;
                row[TypeColumn] = var.TypeAsText;

                row[LowerBoundColumn] = var.LowerBound;
                row[SuggestedValueColumn] = var.SuggestedValue;
                row[UpperBoundColumn] = var.UpperBound;

                row[DescrColumn] = var.Description;
                row[StepSizeColumn] = var.DiscreteStepSize;
                row[TagColumn] = var;
            }

            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }

        }

        /// <summary>
        /// Scans m_GridData in table order for the row whose tag is this exact object, so a
        /// different object with the same name or ID does not match. Returns null when there is
        /// none.
        /// </summary>
        private DataRow FindVariableInGrid(DecisionVariable var)
        {
            DataRow oRow = null;

            int iRow = 0;

            for (iRow = 0; iRow <= m_GridData.Rows.Count - 1; iRow++)
            {

                oRow = m_GridData.Rows[iRow];
                if (object.ReferenceEquals(oRow[TagColumn], var))
                {
                    return oRow;
                }
            }

            return null;
        }

        /// <summary>
        /// Clears the selection, then selects the first grid row whose tag is this exact object and
        /// calls GridSelectChange. If no row matches, the selection stays empty. Rows are walked in
        /// display order, using the table's row count as the bound.
        /// </summary>
        protected void SelectVariable(DecisionVariable var)
        {
            DecisionVariable sVar = null;
            int iRow = 0;

            try
            {
                //Return if nothing is loaded
                if (VarListGrid.DataSource == null)
                {
                    return;
                }

                // The selection is cleared before the search, so a variable that is not found
                // leaves nothing selected rather than the previous selection.
                VarListGrid.ClearSelection();

                //Find the matching row and select it
                for (iRow = 0; iRow <= m_GridData.Rows.Count - 1; iRow++)
                {
                    sVar = (DecisionVariable)VarListGrid.Rows[iRow].Cells[TagColumn].Value;

                    if (object.ReferenceEquals(sVar, var))
                    {
                        VarListGrid.Rows[iRow].Selected = true;
                        GridSelectChange();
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
        /// Writes the include checkbox values in m_GridData back into each variable's Included and
        /// returns true if any changed. For example, with three rows where only the second flips
        /// from false to true, that variable's Included becomes true and the result is true. If an
        /// include cell holds DBNull, Convert.ToBoolean throws, the loop stops, and the result so
        /// far is returned after the exception is shown.
        /// </summary>
        public bool UpdateIncludes()
        {

            int iRow = 0;
            bool bInc = false;
            bool bret = false;

            try
            {

                for (iRow = 0; iRow <= m_GridData.Rows.Count - 1; iRow++)
                {

                    //Get the grid row
                    DataRow row = m_GridData.Rows[iRow];

                    //Get the underlying variable
                    DecisionVariable oVar = (DecisionVariable)row[TagColumn];

                    //Get the current include flag
                    bInc = Convert.ToBoolean(row[IncludeColumn]);

                    //Update if changed
                    if (oVar.Included != bInc)
                    {
                        oVar.Included = bInc;
                        bret = true;
                    }
                }
            }

            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }

            return bret;
        }



        //Init variables and menues
        protected override void OnLoad(EventArgs e)
        {
            // base.OnLoad raises the Load event first; InitForm then runs before LoadGrid, so any
            // setup it does is in place before rows are built.
            base.OnLoad(e);
            InitForm();
            //Load and initialize grids and buttons
            LoadGrid();

        }



        //Variable init
        protected virtual void InitForm()
        {

        }


        //Load and initialize all grids
        protected void LoadGrid(string sID = "")
        {


            // Called with no ID on load; sID is a variable ID to select and make current once the
            // grid is bound. Every variable in m_Vars has its Valid flag recomputed, whether or
            // not ShowVariable lists it.
            this.Cursor = Cursors.WaitCursor;

            try
            {
                bool isContain;
                foreach (DecisionVariable var in m_Vars)
                {
                    // First pass: Valid is just the CheckBounds result for the stored lower bound,
                    // suggested value, upper bound and step.
                    isContain =  var.CheckBounds(var.LowerBound, var.SuggestedValue, var.UpperBound, var.DiscreteStepSize);
                    if(isContain == false)
                    {
                        var.Valid = false;
                    }
                    else
                    {
                        var.Valid = true;
                    }


                    // For the literal type text "Integer", Valid is recomputed with the same
                    // CheckBounds call plus the decimal-point test on the three values.
                    if(var.TypeAsString == "Integer")
                    {
                        // A bound whose invariant text has a "." counts as non-integer. For
                        // example, 2.5 prints as "2.5" and fails, while 3.0 prints as "3" and passes.
                        isContain = var.CheckBounds(var.LowerBound, var.SuggestedValue, var.UpperBound, var.DiscreteStepSize);
                        if(isContain == false)
                        {
                            var.Valid = false;
                        }else if (var.LowerBound.ToString(CultureInfo.InvariantCulture).Contains(".") == true || (var.SuggestedValue.ToString(CultureInfo.InvariantCulture).Contains(".") == true || var.UpperBound.ToString(CultureInfo.InvariantCulture).Contains(".") == true))
                        {
                            var.Valid = false;
                        }
                        else
                        {
                            var.Valid = true;
                        }
                    }
                    // For "Binary", only the suggested value counts: Valid is true when it is
                    // exactly 0 or 1, whatever CheckBounds returned above.
                    if(var.TypeAsString == "Binary")
                    {
                        if(var.SuggestedValue == 0 || var.SuggestedValue == 1)
                        {
                            var.Valid = true;
                        }
                        else
                        {
                            var.Valid = false;
                        }
                    }

                // m_GridData is created once, in the constructor, and is not cleared here, so each
                // call appends rows after those already present.
                if (ShowVariable(var))
                {
                    // add the blank row, set the data items, and add the row to the DataTable.  

                    DataRow row = m_GridData.NewRow();


                   
                        FillRow(row, var);

                       
                       
     

                        m_GridData.Rows.Add(row);
                    }
                }

                // Bind the grid to the underlying DataTable and set properties
                VarListGrid.DataSource = m_GridData;
                VarListGrid.Columns[0].SortMode = DataGridViewColumnSortMode.Automatic;
             

                SetGridProperties();
                ResizeGrid();

                if (m_GridData.Rows.Count > 0)
                {
                    //select the first row

                    if (sID.Equals(""))
                    {
                        // With no ID, row 0 is deselected so the list does not start with the
                        // first row highlighted.
                        VarListGrid.Rows[0].Selected = false;

                    }
                    else
                    {

                        // GetRowIndex returns 0 for an unknown ID, so an ID with no row selects
                        // and focuses the first row.
                        int iRow = GetRowIndex(sID);

                        VarListGrid.Rows[iRow].Selected = true;
                        VarListGrid.CurrentCell = VarListGrid[0, iRow];
                        GridSelectChange();
                    }
                }


            }

            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
            // The cursor is reset after the catch, so it is restored even when loading fails.
            this.Cursor = Cursors.Default;

        }





        /// <summary>
        /// Runs after binding. TagColumn is hidden because its cells hold DecisionVariable objects
        /// rather than display values.
        /// </summary>
        protected virtual void SetGridProperties()
        {


            try
            {

                //Hide the Internal Tag column
                VarListGrid.Columns[TagColumn].Visible = false;

                int iCol = 0;

                for (iCol = 0; iCol <= VarListGrid.Columns.Count - 1; iCol++)
                {
                }


            }

            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }

        }

        private void SelectAllBtn_Click(object sender, EventArgs e)
        {
            SelectAllVariables();
        }

        //Include in the grid datatable to be updated later
        protected void SelectAllVariables()
        {
            try
            {

                int iRow = 0;

                DecisionVariable oVar = null;

                // Sets the include cell to true only for variables that allow inclusion; other
                // rows keep their flag. No variable changes until UpdateIncludes copies the table
                // back.
                for (iRow = 0; iRow <= m_GridData.Rows.Count - 1; iRow++)
                {
                    oVar = (DecisionVariable)m_GridData.Rows[iRow][TagColumn];

                    if (oVar.AllowInclude)
                    {
                        m_GridData.Rows[iRow][IncludeColumn] = true;
                    }
                }


            }

            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }


        private void ClearAllBtn_Click(object sender, EventArgs e)
        {
            ClearAllVariables();
        }


        /// <summary>
        /// Virtual, so a derived grid can apply its own rule. The base version only edits
        /// m_GridData and leaves each variable's Included unchanged until UpdateIncludes runs.
        /// </summary>
        protected virtual void ClearAllVariables()
        {
            try
            {

                int iRow = 0;

                DecisionVariable oVar = null;

                for (iRow = 0; iRow <= m_GridData.Rows.Count - 1; iRow++)
                {

                    oVar = (DecisionVariable)m_GridData.Rows[iRow][TagColumn];

                    //Don't distinguish, just exclude everything, update later
                    m_GridData.Rows[iRow][IncludeColumn] = false;
                }


            }

            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }

        }

        private void ModifyBtn_Click(object sender, EventArgs e)
        {
            EditSelectedVariable();
        }



        private void VarListGrid_DoubleClick(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// The single type picker that floats over the current Type cell. It is created by a field
        /// initializer, before any constructor code, so BindType can fill it.
        /// </summary>
        ComboBox cmb_Temp = new ComboBox();
        /// <summary>
        /// Fills cmb_Temp with four rows whose Value is the text "0" to "3" and whose Name is the
        /// localized Binary, Continuous, Discrete or Integer label. The click handlers pick the
        /// item by index 0 to 3 after matching the cell text against the same labels, so this order
        /// must stay as it is.
        /// </summary>
        private void BindType()
        {


            ResourceManager oResMgr = null;
            oResMgr = new ResourceManager(this.MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

    
          
            DataTable arenaDt = new DataTable();

            arenaDt.Columns.Add("Value");
            arenaDt.Columns.Add("Name");

            DataRow dr = arenaDt.NewRow();
            dr[0] = "0";
            string strBinary = oResMgr.GetString("STR_BINARY");
            dr[1] = strBinary;
            arenaDt.Rows.Add(dr);
            dr = arenaDt.NewRow();
            dr[0] = "1";
            dr[1] = oResMgr.GetString("STR_CONTINUOUS");
            arenaDt.Rows.Add(dr);
            dr = arenaDt.NewRow();
            dr[0] = "2";
            dr[1] = oResMgr.GetString("STR_DISCRETE");
            arenaDt.Rows.Add(dr);
            dr = arenaDt.NewRow();
            dr[0] = "3";
            dr[1] = oResMgr.GetString("STR_INTEGER");
            arenaDt.Rows.Add(dr);

            cmb_Temp.ValueMember = "Value";
            cmb_Temp.DisplayMember = "Name";
            cmb_Temp.DataSource = arenaDt;
            // DropDownList blocks free typing, so the combo's Text is always one of the four item
            // labels.
            cmb_Temp.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>
        /// This runs on every index change, including the ones VarListGrid_CellClick and
        /// VarListGrid_CurrentCellChanged make while matching the combo to a cell, not only when
        /// the user picks a type.
        /// </summary>
        private void cmb_Temp_SelectedIndexChanged(object sender, EventArgs e)
        {
            ResourceManager oResMgr = null;
            // Binding the combo box when the panel is first shown raises this with no current row.
            if (VarListGrid.CurrentRow == null) return;

            oResMgr = new ResourceManager(this.MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
            DecisionVariable oVar = null;
            oVar = (DecisionVariable)VarListGrid.CurrentRow.Cells[TagColumn].Value;
            OptimizationEditor oCtl = (OptimizationEditor)this.ParentForm;
      
            // The combo's Text, the localized label, is passed to IsDifferent and
            // EditGridCellContent as the new type. With the base IsDifferent returning false,
            // nothing below runs.
            if (IsDifferent(oVar, ((System.Windows.Forms.ComboBox)sender).Text, oResMgr.GetString("STR_TYPE")) == true)
            {

                oCtl.EditGridCellContent(oVar, ((System.Windows.Forms.ComboBox)sender).Text, oResMgr.GetString("STR_TYPE"), false);

              
                // Text is compared with the literal words "Integer" and "Binary" while the items
                // come from resources, so these branches run only when the localized labels equal
                // those words.
                if (((System.Windows.Forms.ComboBox)sender).Text == "Integer")
                {
                    // Checks the variable's values after EditGridCellContent, as LoadGrid does:
                    // first CheckBounds, then no '.' in the invariant text of the lower, suggested
                    // or upper value. Each failure shows its own message and marks the variable
                    // invalid.
                    bool isContain = oVar.CheckBounds(oVar.LowerBound, oVar.SuggestedValue, oVar.UpperBound, oVar.DiscreteStepSize);
                    if (isContain == false)
                    {
                        string strMsg = CServiceManager.Instance.ApplicationResourceReader.GetString("", "VariableListControl.ValuesIncorrect");
                        MessageBox.Show(strMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        oVar.Valid = false;
                    }
                    else if (oVar.LowerBound.ToString(CultureInfo.InvariantCulture).Contains(".") != true && (oVar.SuggestedValue.ToString(CultureInfo.InvariantCulture).Contains(".") != true && oVar.UpperBound.ToString(CultureInfo.InvariantCulture).Contains(".") != true))
                    {
                        oVar.Valid = true;

                    }
                    else
                    {
                        string strMsg = CServiceManager.Instance.ApplicationResourceReader.GetString("", "VariableListControl.IntegerTypeIncorrect");
                        MessageBox.Show(strMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        oVar.Valid = false;

                    }
                    
                }



                if (((System.Windows.Forms.ComboBox)sender).Text == "Binary")
                {
                    // A Binary variable stays valid only when its suggested value is exactly 0 or
                    // 1; otherwise a message is shown and Valid is set false.
                    if(oVar.SuggestedValue == 0 || oVar.SuggestedValue == 1)
                    {
                        oVar.Valid = true;

                        return;
                    }
                    else
                    {
                        string strMsg = CServiceManager.Instance.ApplicationResourceReader.GetString("", "VariableListControl.BinaryTypeIncorrect");
                        MessageBox.Show(strMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        oVar.Valid = false;
                    }


                }
            }
          

        }

        protected void VarListGrid_BeforeColEdit(object sender, DataGridViewCellCancelEventArgs e)
        {

            // CellBeginEdit is forwarded to the virtual VarListGrid_BeforeEdit, where setting
            // e.Cancel refuses the edit. The base does nothing, so every editable cell opens.
            VarListGrid_BeforeEdit(sender, e);

        }




        //This method is required in order to return the property name in case of columns
        //with variable definitions (property depends on column)


        protected virtual void VarListGrid_BeforeEdit(object sender, DataGridViewCellCancelEventArgs e)
        {

        }

        private void VarListGrid_ColResize(object sender, DataGridViewColumnEventArgs e)
        {
            // Column width changes call the virtual ResizeGridHeight, which is empty here.
            ResizeGridHeight();
        }

        protected virtual void ResizeGridHeight()
        {

        }

        private void VarListGrid_FetchCellStyle(object sender, DataGridViewCellPaintingEventArgs e)
        {
            CellStyle(e);
        }

        /// <summary>
        /// Runs from CellPainting for every cell and only changes e.CellStyle, leaving the drawing
        /// to the grid. All cells of an invalid variable except the include cell draw yellow with
        /// black text.
        /// </summary>
        protected virtual void CellStyle(DataGridViewCellPaintingEventArgs e)
        {
            DecisionVariable oVar = null;

            try
            {

                //Just for the include column, and the header row (index -1), which has no variable
                if (e.ColumnIndex == IncludeColumn || e.RowIndex < 0)
                {
                    return;
                }
                else
                {
                    // The variable is read from the row being painted, not from the current row,
                    // so each row is colored by its own Valid flag.
                    oVar = (DecisionVariable)VarListGrid.Rows[e.RowIndex].Cells[TagColumn].Value;

                    //if error, set to yellow and return
                    if (!oVar.Valid )
                    {
                        e.CellStyle.BackColor = Color.Yellow;
                        e.CellStyle.ForeColor = Color.Black;
                    }
                }
            }

            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }

        }

        /// <summary>
        /// Clears the grid's error first, then sets a single message on the whole grid at the first
        /// invalid variable found. The icon marks the grid, not the row.
        /// </summary>
        protected void SetErrorProvider()
        {
            try
            {

                this.ErrorProvider1.SetIconAlignment(this.VarListGrid, ErrorIconAlignment.TopLeft);

                //Don't set the message if there is no error
                this.ErrorProvider1.SetError(this.VarListGrid, "");


                DataRow oRow = null;
                int iRow = 0;
                DecisionVariable oVar = null;

                for (iRow = 0; iRow <= m_GridData.Rows.Count - 1; iRow++)
                {
                    oRow = m_GridData.Rows[iRow];
                    oVar = (DecisionVariable)oRow[TagColumn];

                    if (!oVar.Valid)
                    {
                        ResourceManager oResMgr = null;
                        oResMgr = new ResourceManager(this.MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

                        this.ErrorProvider1.SetError(this.VarListGrid, oResMgr.GetString("STR_ERRORINVAR")); 
                        // One message covers any number of invalid rows, so the scan stops at the
                        // first.
                        break;
                    }
                }

            }

            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }

        }


        private void VarListGrid_SelChange(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Called by SelectVariable, by EditSelectedVariable for rows that do not allow inclusion,
        /// and by LoadGrid when an ID is given; empty here.
        /// </summary>
        protected virtual void GridSelectChange()
        {

        }

        private void BtnAddArray_Click(object sender, EventArgs e)
        {
            AddArrayElement();
        }

        /// <summary>
        /// Hook for the Add Array button; empty in the base grid.
        /// </summary>
        protected virtual void AddArrayElement()
        {

        }

       
        public void Print()
        {



        }

      
        /// <summary>
        /// This returns true only for a row whose ID matches and whose variable is not included,
        /// allows inclusion and is not a whole array. An unknown ID, or a failure inside the loop, gives
        /// false.
        /// </summary>
        private bool CanIncludeControl(string strID)
        {

            try
            {
                int iRow = 0;



                // IDs are compared with string.Equals, which is ordinal and case-sensitive, and
                // only the first matching row decides the answer.
                for (iRow = 0; iRow <= m_GridData.Rows.Count - 1; iRow++)
                {

                    //Get the grid row
                    DataRow row = m_GridData.Rows[iRow];

                    //Get the underlying variable
                    DecisionVariable oVar = (DecisionVariable)row[TagColumn];

                    //Get the ID
                    if (string.Equals(strID, oVar.ID))
                    {
                        //Test for currently included or doesn't allow included or is a whole array
                        if ((oVar.Included == true) || (oVar.AllowInclude == false) || ((oVar.SimulationVar.ArrayType == SimulationVariable.ArenaVarElementType.ARRAY)))
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                }

            }

            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }

            return false;
        }




        //If we are moved by dragging replace the exisitng icon we  
        private void VarListGrid_DragDrop(object sender, DragEventArgs drgevent)
        {

            // Uses only data in DtoHelper's format whose first item has an InstanceID equal to
            // this process's ID. That item's class name and ID go to the editor's
            // OptimizationWindow_Dragdrop; further items and other data are ignored.
            try
            {
                if (drgevent.Data.GetDataPresent(DtoHelper.FormatName) == true)
                {
                    DataItem[] items = DtoHelper.DataItemsFromDataObject(drgevent.Data);

                    if ((items != null) && items.Length > 0)
                    {
                        if (Process.GetCurrentProcess().Id.ToString() == items[0].InstanceID)
                        {
                            string clz = items[0].FullClassName;
                            string id = items[0].DataID;

                            OptimizationEditor ctl = (OptimizationEditor)this.ParentForm;
                            ctl.OptimizationWindow_Dragdrop(clz, id);

                        }
                    }

                }
            }

            catch (Exception ex)
            {
                CReports.ReportError(ex);
            }

            // base.OnDragDrop runs after the handling, so this control's own DragDrop subscribers
            // are raised whether or not the drop was used.
            base.OnDragDrop(drgevent);
        }


        private void VarListGrid_DragOver(object sender, DragEventArgs drgevent)
        {
            // Check that we are in init mode, and have a compatible data object
            if ((ELDENIA.Arena.UI.Services.Visualization.ArenaServiceProvider.Instance.IsSimulationStopped()) && (ELDENIA.Edgtr.Inst.Red == false) && (ELDENIA.Edgtr.Inst.Bed == false))
            {
                if (drgevent.Data.GetDataPresent(DtoHelper.FormatName) == true)
                {
                    DataItem[] items = DtoHelper.DataItemsFromDataObject(drgevent.Data);
                    if ((items != null) && items.Length > 0)
                    {
                        // The process ID is compared as decimal text, so a drag from another
                        // running instance leaves Effect unset here.
                        if (Process.GetCurrentProcess().Id.ToString() == items[0].InstanceID)
                        {
                            string clz = items[0].FullClassName;
                            switch (clz)
                            {
                                // Only a DecisionVariable that CanIncludeControl accepts is shown
                                // as a link. Any other class, or a variable that is included, does
                                // not allow inclusion or is a whole array, gets None.
                                case "ELDENIA.Arena.UI.Visualization.DecisionVariable":
                                    //allow only if no currently included
                                    if (CanIncludeControl(items[0].DataID) == false)
                                    {
                                        drgevent.Effect = DragDropEffects.None;
                                        return;
                                    }
                                    drgevent.Effect = DragDropEffects.Link;
                                    break;

                                default:
                                    drgevent.Effect = DragDropEffects.None;
                                    break;
                            }
                        }
                    }
                }
            }

            // When the simulation is not stopped, or either flag is set, this handler does not set
            // Effect before the base call.
            base.OnDragOver(drgevent);
        }


        /// <summary>
        /// Selects by the Name column text rather than by object, reading each row through
        /// DataBoundItem so the match follows the grid's sorted order. With duplicate names, the
        /// first one shown wins. A null or empty name deselects row 0 and clears the current cell.
        /// </summary>
        public override void SelectCurrentRow(string sName)
        {

            if (sName == null || sName.Equals(""))
            {

                if (VarListGrid.Rows.Count > 0)
                {
                    VarListGrid.Rows[0].Selected = false;
                    VarListGrid.CurrentCell = null;
                }

                return;
            }


            int iRow = 0;
            DataRow row;

            for (iRow = 0; iRow <= m_GridData.Rows.Count - 1; iRow++)
            {
                DataRowView drowview = (DataRowView)VarListGrid.Rows[iRow].DataBoundItem;
                row = drowview.Row;


                // Convert.ToString turns DBNull into an empty string, which never matches here
                // because empty names return early.
                if (Convert.ToString(row[NameColumn]) == sName)
                {
                    VarListGrid.Rows[iRow].Selected = true;
                    VarListGrid.CurrentCell = VarListGrid[0, iRow];
                    return;
                }
            }


        }



        /// <summary>
        /// Handles a click on the include checkbox in column 0. It reads the toggled value through
        /// EditedFormattedValue because the cell value is not committed yet, and lets the editor
        /// apply it through MarkincludedColumn. Clicks in other columns, on the header, or right
        /// after a space toggle are ignored, and the space flag is cleared in each of those cases.
        /// </summary>
        private void VarListGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if(e.ColumnIndex != 0 || VarListGrid.CurrentCell == null || e.RowIndex < 0 || bSpaceClick == true)
                {
                    bSpaceClick = false;
                    return;
                }
                DataGridViewCell dtCell = VarListGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
                bool bInclude = Convert.ToBoolean(dtCell.EditedFormattedValue);
                // The toggle goes through the editor, which reloads the grid; the pending cell edit must not be committed into it.
                VarListGrid.CancelEdit();
                //Get the variable
                DecisionVariable oVar = (DecisionVariable)VarListGrid.CurrentRow.Cells[TagColumn].Value;
                OptimizationEditor oCtl = (OptimizationEditor)this.ParentForm;
                oCtl.MarkincludedColumn(oVar, bInclude);

            }
            catch (Exception ex)
            {
                CReports.ReportError(ex);
            }

        }


        private void VarListGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // EditSelectedVariable runs for a click on any cell, the header row included, as long
            // as the table has rows.
            if(m_GridData.Rows.Count>0)
            {
                EditSelectedVariable();
            }
        

            try
            {
                ResourceManager oResMgr = null;

                DecisionVariable oVar = null;

                if (VarListGrid.CurrentCell == null)
                {
                    return;
                }

                // The current row is read only after the null check on CurrentCell; variables that
                // do not allow inclusion and whole arrays are not edited in place.
                oVar = (DecisionVariable)VarListGrid.CurrentRow.Cells[TagColumn].Value;

                //Don't do this for non-allowinclude
                if (!oVar.AllowInclude)
                {
                    return;
                }

                //Don't do this for whole arrays
                if (oVar.SimulationVar.ArrayType == SimulationVariable.ArenaVarElementType.ARRAY)
                {
                    return;
                }

                oResMgr = new ResourceManager(this.MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

                // show our combobox if the user clicks down in the Type column.
                if (VarListGrid.CurrentCell.ColumnIndex == TypeColumn && !cmb_Temp.Visible)
                {

                    // The combo is placed over the Type cell only when it is not already showing.
                    // Setting SelectedIndex below can raise cmb_Temp_SelectedIndexChanged before
                    // the user picks anything.
                    Rectangle rect1 = VarListGrid.GetCellDisplayRectangle(VarListGrid.CurrentCell.ColumnIndex, VarListGrid.CurrentCell.RowIndex, false);


                    //Get the current value 

                    string strType = VarListGrid.CurrentCell.Value.ToString();

                    //Select the item for the current value

                    if (strType == oResMgr.GetString("STR_BINARY"))
                    {
                        cmb_Temp.SelectedIndex = 0;
                    }
                    else if (strType == oResMgr.GetString("STR_CONTINUOUS"))
                    {
                        cmb_Temp.SelectedIndex = 1;
                    }
                    else if (strType == oResMgr.GetString("STR_DISCRETE"))
                    {
                        cmb_Temp.SelectedIndex = 2;
                    }
                    else if (strType == oResMgr.GetString("STR_INTEGER"))
                    {
                        cmb_Temp.SelectedIndex = 3;
                    }

                    cmb_Temp.Left = rect1.Left;
                    cmb_Temp.Top = rect1.Top;
                    cmb_Temp.Width = rect1.Width;
                    cmb_Temp.Height = rect1.Height;
                    cmb_Temp.Visible = true;

                }


                // Opens the cell's editor without selecting its text, so a click in a numeric cell
                // goes straight into edit mode.
                VarListGrid.BeginEdit(false);

                
                // Records the focused control through the state service; VarListGrid_CellLeave
                // clears it again once an edit is handled.
                CStateServiceProvider.Instance.SetState(new Application_FocusedControl(this.FindActiveControlSetFocusedControl(sender)));
            }
            catch (Exception ex)
            {
                CReports.ReportError(ex);
            }

        }

        /// <summary>
        /// Uses the same checks as VarListGrid_CellClick and also runs for keyboard moves. In the
        /// Type column it selects the variable in the editor and places cmb_Temp over the cell even
        /// if the combo is already visible; moving to any other column hides it.
        /// </summary>
        private void VarListGrid_CurrentCellChanged(object sender, EventArgs e)
        {

         
            ResourceManager oResMgr = null;

            OptimizationEditor oCtl = (OptimizationEditor)this.ParentForm;
            try
            {
         
                if (VarListGrid.CurrentCell == null)
                {
                    return;
                }

                DecisionVariable oVar = null;
                oVar = (DecisionVariable)VarListGrid.CurrentRow.Cells[TagColumn].Value;

                //Don't do this for non-allowinclude
                if (!oVar.AllowInclude)
                {
                    return;
                }

                //Don't do this for whole arrays
                if (oVar.SimulationVar.ArrayType == SimulationVariable.ArenaVarElementType.ARRAY)
                {
                    return;
                }

                oResMgr = new ResourceManager(this.MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);


                // show our combobox if the user clicks down in the Type column.
                if (VarListGrid.CurrentCell.ColumnIndex == TypeColumn)
                {
                    oCtl.SelectObjectInRow(oVar);


                    Rectangle rect1 = VarListGrid.GetCellDisplayRectangle(VarListGrid.CurrentCell.ColumnIndex, VarListGrid.CurrentCell.RowIndex, false);


                    //Get the current value 

                    string strType = VarListGrid.CurrentCell.Value.ToString();

                    //Select the item for the current value

                    if (strType == oResMgr.GetString("STR_BINARY"))
                    {
                        cmb_Temp.SelectedIndex = 0;
                    }
                    else if (strType == oResMgr.GetString("STR_CONTINUOUS"))
                    {
                        cmb_Temp.SelectedIndex = 1;
                    }
                    else if (strType == oResMgr.GetString("STR_DISCRETE"))
                    {
                        cmb_Temp.SelectedIndex = 2;
                    }
                    else if (strType == oResMgr.GetString("STR_INTEGER"))
                    {
                        cmb_Temp.SelectedIndex = 3;
                    }

                    cmb_Temp.Left = rect1.Left;
                    cmb_Temp.Top = rect1.Top;
                    cmb_Temp.Width = rect1.Width;
                    cmb_Temp.Height = rect1.Height;
                    cmb_Temp.Visible = true;

                }
                else
                {
                    cmb_Temp.Visible = false;

                }

 
            }
            catch (Exception ex)
            {
                CReports.ReportError(ex);
            }



        }


        /// <summary>
        /// Maps a column index to the property name that VarListGrid_CellLeave passes to
        /// IsDifferent and EditGridCellContent; the base returns null.
        /// </summary>
        protected virtual string GetProp(int iColumn)
        {

            //Custom behavior in derived classes
            return null;

        }


        /// <summary>
        /// Decides whether an edited value differs from the variable. The base answers false, so
        /// neither a type pick nor a cell edit reaches the editor unless this is overridden.
        /// </summary>
        protected virtual bool IsDifferent(DecisionVariable var, Object CellContent, string ValueName)
        {
            //Custom behavior in derived classes
            return false;
        }


        private void VarListGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {

          
            try
            {
                
                OptimizationEditor oCtl = (OptimizationEditor)this.ParentForm;
                DecisionVariable oVar = (DecisionVariable)VarListGrid.CurrentRow.Cells[TagColumn].Value;

                if (VarListGrid.CurrentCell.ColumnIndex == IncludeColumn)
                {
                    DataGridViewCell cell = VarListGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    bool bInclude = Convert.ToBoolean(cell.EditedFormattedValue);
                    oCtl.MarkincludedColumn(oVar, bInclude);
                }
                
              
               
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }

        }


        private void VarListGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (VarListGrid.IsCurrentCellDirty == true)
            {
                VarListGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }

        }




        /// <summary>
        /// Runs when a cell loses focus. It commits the edit and skips the Type and include
        /// columns. It then refills an emptied numeric cell from the variable, and rejects bad
        /// Binary or Integer input with a message and the old value. Next it re-checks the bounds
        /// with the new value to set Valid. Finally it sends the change through GetProp,
        /// IsDifferent and EditGridCellContent.
        /// </summary>
        private void VarListGrid_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
            try
            {

                // EndEdit first, so CurrentCell.Value holds the committed value. The numeric
                // columns are typed Double, which is why the casts to double below succeed.
                VarListGrid.EndEdit();
                OptimizationEditor oCtl = (OptimizationEditor)this.ParentForm;

                DecisionVariable oVar = (DecisionVariable)VarListGrid.CurrentRow.Cells[TagColumn].Value;
                // A reload clearing the rows moves the current cell off a row that has lost its variable: nothing to send.
                if (oVar == null)
                    return;

                // A row emptied by a refill (an undo while a cell is current) has no variable to update.
                if (oVar == null || VarListGrid.CurrentCell.ColumnIndex == TypeColumn || VarListGrid.CurrentCell.ColumnIndex == IncludeColumn)
                {
                    return;
                }


                //if no value,just exit, 
                //Exception for Desc, blank is a valid value
                Object CellContent;

                // ToString is used for the empty test, so DBNull from a cleared Double cell also
                // counts as empty.
                if (VarListGrid.CurrentCell.Value.ToString() == "")
                {
                    if (e.ColumnIndex == DescrColumn)
                    {
                        CellContent = "";
                    }
                    else
                    {

                        // An emptied numeric cell gets the variable's stored value back and
                        // nothing is sent to the editor; the step column is refilled with
                        // DiscreteStepSizeAsText.
                        if (e.ColumnIndex == LowerBoundColumn)
                        {
                            VarListGrid.CurrentCell.Value = oVar.LowerBound;
                        }
                        if (e.ColumnIndex == SuggestedValueColumn)
                        {
                            VarListGrid.CurrentCell.Value = oVar.SuggestedValue;
                        }
                        if (e.ColumnIndex == UpperBoundColumn)
                        {
                            VarListGrid.CurrentCell.Value = oVar.UpperBound;
                        }
                        if (e.ColumnIndex == StepSizeColumn)
                        {
                            VarListGrid.CurrentCell.Value = oVar.DiscreteStepSizeAsText;
                        }

                        return;
                    }
                }
                else
                {

                    //grid validation
                    //Validate type text, should be double
                    //if not double then message and revert back old value
                    //and return.
                    if (e.ColumnIndex != DescrColumn)
                    {

                        // For a Binary variable, the suggested value must be exactly 0 or 1;
                        // anything else is refused here, before the bound checks.
                        if (oVar.TypeAsString == "Binary" && e.ColumnIndex == SuggestedValueColumn
                                 && (double)VarListGrid.CurrentCell.Value != 0 && (double)VarListGrid.CurrentCell.Value != 1)
                        {
                            string msg = CServiceManager.Instance.ApplicationResourceReader.GetString("", "PGWOptControl.InputZeroOne");
                            MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            VarListGrid.CurrentCell.Value = oVar.SuggestedValue;
                            return;
                        }


                       else if (oVar.TypeAsString == "Integer")
                        {

                            // Integer input is refused only when the value changed and its
                            // invariant text contains '.', so 4 and 4.0, which prints as "4", pass
                            // while 4.5 is reverted. The step check uses ToString in the current
                            // culture instead.
                            if (e.ColumnIndex == LowerBoundColumn && (double)VarListGrid.CurrentCell.Value != oVar.LowerBound &&
                               Convert.ToString(VarListGrid.CurrentCell.Value, CultureInfo.InvariantCulture).Contains(".") == true)
                            {
                                string strMsg = CServiceManager.Instance.ApplicationResourceReader.GetString("", "VariableListControl.InputShouldBeInteger");
                                MessageBox.Show(strMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                VarListGrid.CurrentCell.Value = oVar.LowerBound;
                                return;
                            }
                            else if (e.ColumnIndex == SuggestedValueColumn && (double)VarListGrid.CurrentCell.Value != oVar.SuggestedValue &&
                              Convert.ToString(VarListGrid.CurrentCell.Value, CultureInfo.InvariantCulture).Contains(".") == true)
                            {
                                string strMsg = CServiceManager.Instance.ApplicationResourceReader.GetString("", "VariableListControl.InputShouldBeInteger");
                                MessageBox.Show(strMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                VarListGrid.CurrentCell.Value = oVar.SuggestedValue;

                                return;
                            }
                            else if (e.ColumnIndex == UpperBoundColumn && (double)VarListGrid.CurrentCell.Value != oVar.UpperBound &&
                                   Convert.ToString(VarListGrid.CurrentCell.Value, CultureInfo.InvariantCulture).Contains(".") == true)
                            {
                                string strMsg = CServiceManager.Instance.ApplicationResourceReader.GetString("", "VariableListControl.InputShouldBeInteger");
                                MessageBox.Show(strMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                VarListGrid.CurrentCell.Value = oVar.UpperBound;
                                return;
                            }
                            else if (e.ColumnIndex == StepSizeColumn && VarListGrid.CurrentCell.Value.ToString() != oVar.DiscreteStepSizeAsText &&
                                   VarListGrid.CurrentCell.Value.ToString().Contains(".") == true)
                            {
                                string strMsg = CServiceManager.Instance.ApplicationResourceReader.GetString("", "VariableListControl.InputShouldBeInteger");
                                MessageBox.Show(strMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                VarListGrid.CurrentCell.Value = oVar.DiscreteStepSizeAsText;
                                return;
                            }
                        }
                    }

                    // The step cell can hold "N/A", which ends the handler with no update. Any
                    // other text is parsed with double.Parse in the current culture; if parsing
                    // fails, the exception message is shown and the old text is restored.
                    CellContent = VarListGrid.CurrentCell.Value;
                    if (e.ColumnIndex == StepSizeColumn)
                    {
                        if (CellContent.ToString() == "N/A")
                        {
                            //No update necessary
                            return;
                        }

                        try
                        {
                            CellContent = double.Parse(CellContent.ToString());
                        }
                        catch (Exception exint)
                        {
                            MessageBox.Show(exint.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            VarListGrid.CurrentCell.Value = oVar.DiscreteStepSizeAsText;
                            return;
                        }
                    }

                }

                // Each bound check puts only the edited value into CheckBounds; for example, a new
                // lower bound of 5 is tested as CheckBounds(5, suggested, upper, step). A failure
                // shows a message and sets Valid false but does not revert the cell, so the value
                // still goes on to IsDifferent below.
                if (e.ColumnIndex == LowerBoundColumn && (double)CellContent != oVar.LowerBound)
                {



                    bool isContain = oVar.CheckBounds((double)CellContent, oVar.SuggestedValue, oVar.UpperBound,oVar.DiscreteStepSize);
                   
                    
                        if (isContain == false )
                        {
                            string msg = CServiceManager.Instance.ApplicationResourceReader.GetString("", "PGWOptControl.LowBoundError");
                           MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        oVar.Valid = false;
                       

                      }
                        else
                        {
                            oVar.Valid = true;
                       }
                }

                if (e.ColumnIndex == UpperBoundColumn && (double)CellContent != oVar.UpperBound)
                {


                    bool isContain = oVar.CheckBounds( oVar.LowerBound,oVar.SuggestedValue, (double)CellContent,oVar.DiscreteStepSize);
                   
                       if (isContain == false)
                       {
                           string msg = CServiceManager.Instance.ApplicationResourceReader.GetString("", "PGWOptControl.LowBoundError");
                           MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        
                        oVar.Valid = false;
                       

                      }
                       else
                       {
                          oVar.Valid = true;
                      }

                  
                    
                }

                if (e.ColumnIndex == SuggestedValueColumn && (double)CellContent != oVar.SuggestedValue)
                {
                    bool isContain = oVar.CheckBounds( oVar.LowerBound,(double)CellContent, oVar.UpperBound,oVar.DiscreteStepSize);
                      if (isContain == false)
                      {
                        string msg = CServiceManager.Instance.ApplicationResourceReader.GetString("", "PGWOptControl.BoundMsg1");
                        string msg2 = CServiceManager.Instance.ApplicationResourceReader.GetString("", "PGWOptControl.BoundMsg2");

                          MessageBox.Show(msg + "\r\n" + msg2, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                      
                       oVar.Valid = false;

                      }
                      else
                       {
                           oVar.Valid = true;
                       }
                }

                // The cast to double works for the step column because CellContent was parsed to a
                // double above.
                if (e.ColumnIndex == StepSizeColumn && (double)CellContent != oVar.DiscreteStepSize)
                {
                    bool isContain = oVar.CheckBounds(  oVar.LowerBound,oVar.SuggestedValue, oVar.UpperBound,(double)CellContent);
                      if (isContain == false)
                      {
                       string msg2 = CServiceManager.Instance.ApplicationResourceReader.GetString("", "PGWOptControl.BoundMsg2");

                          MessageBox.Show(msg2, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                       
                       oVar.Valid = false;
                      }
                      else
                       {
                         oVar.Valid = true;
                      }
                }



                int iCol = e.ColumnIndex;

                // The property name for the edited column comes from the virtual GetProp and
                // identifies the value for IsDifferent and EditGridCellContent.
                string ValueName = GetProp(iCol);

                //Test for changes

                if (IsDifferent(oVar, CellContent, ValueName) == true)
                {
                    oCtl.EditGridCellContent(oVar, CellContent, ValueName, false);

                   
                }



                // The focused-control state is cleared after every edit that reaches this point,
                // including when IsDifferent reports no change; the early returns above skip it.
                CStateServiceProvider.Instance.SetState(new Application_FocusedControl(null));
            }

            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }

        }

        private void VarListGrid_Scroll(object sender, ScrollEventArgs e)
        {
            // The combo is positioned once, in cell coordinates, so scrolling hides it rather than
            // leaving it over the wrong cell.
            if (cmb_Temp != null && cmb_Temp.Visible == true)
            {
                cmb_Temp.Visible = false;
            }
        }



        private void VarListGridInitializationMethod()
        {
            VarListGrid.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(VarListGrid_EditingControlShowing);


        }



        private void VarListGrid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {



            // Finally, we can check the current column and see if we want to exclude it from
            // the list of changeable text columns. 

            int currColumn = VarListGrid.CurrentCell.ColumnIndex;
            // Only the four numeric columns get VarListGrid_KeyPress on their editing control.
            // That handler leaves Handled false, so every key still reaches the editor.
            if ((currColumn == LowerBoundColumn) | (currColumn == SuggestedValueColumn) | (currColumn == UpperBoundColumn) | (currColumn == StepSizeColumn))
            {


                e.Control.KeyPress += new KeyPressEventHandler(VarListGrid_KeyPress);

               



            }

        }

        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            // Enter during an edit makes cell 0, 0 current instead of moving down a row. Leaving
            // the edited cell raises VarListGrid_CellLeave, which commits and validates it. Enter
            // outside edit mode gets the default handling.
            if (keyData == System.Windows.Forms.Keys.Return)
            {
                if (VarListGrid.IsCurrentCellInEditMode == true)
                {
                    VarListGrid.CurrentCell = VarListGrid[0, 0];
                    return true;
                }
               
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

     

        private void VarListGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
            

            e.Handled = false;
        }

        private void VarListGrid_KeyDown(object sender, KeyEventArgs e)
        {
            //Remove delete key functionality
            if (e.KeyCode == Keys.Delete && VarListGrid.SelectedRows.Count != 0)
            {
                // Delete is swallowed whenever whole rows are selected, so no row is removed from
                // the grid by that key.
                e.Handled = true;
                return;
            }
            // With no whole rows selected, space toggles only the current include cell. With rows
            // selected, only rows that are unchecked and are not whole arrays are sent to
            // MarkincludedColumns, so that path can include but never exclude.
            if (e.KeyCode == Keys.Space)
            {
                
                //Single space click
                //bShiftClick variable is for avoiding selected rows count  while 
                //it holds shift(enter click)+space click 
                if (VarListGrid.SelectedRows.Count == 0)
                {
                    //Supress clicks not in the include column
                    if (VarListGrid.CurrentCell.ColumnIndex != 0)
                    {
                        return;
                    }

      

                   // The current include value is inverted and passed to the editor. bSpaceClick
                   // makes VarListGrid_CellContentClick skip the content click that the same space
                   // key raises on a checkbox.
                   bool bInclude = Convert.ToBoolean(VarListGrid.CurrentCell.EditedFormattedValue);

                    //Get the variable
                    DecisionVariable oVar = (DecisionVariable)VarListGrid.CurrentRow.Cells[TagColumn].Value;
                    OptimizationEditor oCtl = (OptimizationEditor)this.ParentForm;
                    e.Handled = true;
                    oCtl.MarkincludedColumn(oVar, !bInclude);

                    bSpaceClick = true;

                   
                }
                else
                {
                    if (VarListGrid.RowCount == 0)
                    {
                        return;
                    }


                    List<object> selectdRows = new List<object>();
                    for (int i = 0; i < VarListGrid.SelectedRows.Count; i++)
                    {
                        DecisionVariable oVar = (DecisionVariable)VarListGrid.SelectedRows[i].Cells[TagColumn].Value;
                        
                        object curobj = oVar;

                        bool bInclude = Convert.ToBoolean(VarListGrid.SelectedRows[i].Cells[0].EditedFormattedValue);
                        // Only unchecked rows whose variable is not a whole array are collected; a
                        // selection that is all checked sends an empty list.
                        if (bInclude == false && oVar.SimulationVar.ArrayType != SimulationVariable.ArenaVarElementType.ARRAY)
                        {
                            selectdRows.Add(curobj);
                        }
                    }
               
                    OptimizationEditor oCtl = (OptimizationEditor)this.ParentForm;
                    e.Handled = true;
                    
                    
                    oCtl.MarkincludedColumns(selectdRows);

                    bSpaceClick = true;
                }
           
            }
            else if (VarListGrid.RowCount != 0 && e.KeyCode == Keys.Down)
            {
                OptimizationEditor oCtl = (OptimizationEditor)this.ParentForm;

                int row = VarListGrid.CurrentCell.RowIndex;
                // The variable of the next row as shown (a header sort reorders the rows, not
                // m_Vars); on the last row nothing happens.
                if (row + 1 < VarListGrid.RowCount)
                {
                    DecisionVariable oVar = (DecisionVariable)VarListGrid.Rows[row + 1].Cells[TagColumn].Value;
                    oCtl.SelectObjectInRow(oVar);
                }
                else { return; }

            }
            else if (VarListGrid.RowCount != 0 && e.KeyCode == Keys.Up)
            {
                OptimizationEditor oCtl = (OptimizationEditor)this.ParentForm;

                // On the first row, Up does nothing here; on any other row, the editor selects the
                // variable of the row shown above.
                int row = VarListGrid.CurrentCell.RowIndex;
                if (row - 1 >= 0)
                {
                    DecisionVariable oVar = (DecisionVariable)VarListGrid.Rows[row - 1].Cells[TagColumn].Value;
                    oCtl.SelectObjectInRow(oVar);
                }
                else { return; }
            }


            if(e.KeyCode == Keys.ShiftKey)
            {
                bShiftClick = true;
            }


        }
      

        //Handle the data grid column header mouse click event to manage the highlighted row
        private void VarListGrid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {

            // After a header click, the row whose name EditSelectedVariable last stored in
            // m_strCurRowName is found again by name, so the highlight follows the variable rather
            // than its old row position.
            if (m_GridData.Rows.Count > 0)
            {
                if (m_strCurRowName.Equals(""))
                {
                    return;
                }

                //highlight row corresponding to the user's last variable selection
                SelectCurrentRow(m_strCurRowName);

            }
        }


        private void VarListGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

            // Raised when a typed value cannot be stored in its column, such as text in a Double
            // cell; for the four numeric columns, the warning adds the expected number format.
            if (e.ColumnIndex == LowerBoundColumn || e.ColumnIndex == SuggestedValueColumn || e.ColumnIndex == UpperBoundColumn || e.ColumnIndex == StepSizeColumn)
            {
                MessageBox.Show(e.Exception.Message + "\r\n Input format should be double", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                MessageBox.Show(e.Exception.Message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            e.Cancel = false;
        }


        /// <summary>
        /// Empty hook in the base grid.
        /// </summary>
        public virtual void SelectCurrentRowAndModify(string sID)
        {

        }

        /// <summary>
        /// Returns the display index of the row whose variable ID equals sID, compared ordinally
        /// and case-sensitively. A null or unknown ID gives 0, so a caller cannot tell a miss from
        /// the first row.
        /// </summary>
        private int GetRowIndex(string sID)
        {
            int iRow = 0;

            if (sID == null)
            {
                return iRow;
            }

            for (iRow = 0; iRow <= m_GridData.Rows.Count - 1; iRow++)
            {
                DecisionVariable sVar = (DecisionVariable)VarListGrid.Rows[iRow].Cells[TagColumn].Value;

                if (sID.Equals(sVar.ID))
                {
                    return iRow;                    
                }
            }

            return 0;
        }

        private void VarListGrid_KeyUp(object sender, KeyEventArgs e)
        {
           if(e.KeyCode == Keys.ShiftKey)
            {
                bShiftClick = false;
            }
        }
    }
}
