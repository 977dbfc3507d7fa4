/*
 * Shows an Arena simulation's decision variables in a WinForms grid, either all of them or only
 * those of one category, by overriding the hooks of VariableListControl. The column index
 * properties must match the order in which CreateVariablesDataTable adds the columns. The last
 * column holds the DecisionVariable object itself, and every handler reads it to get from a grid
 * row back to its variable. Array variables are treated apart from the others: their cells cannot
 * be edited and Modify is disabled for them. They can only be expanded into element variables,
 * through a selection dialog and the parent editor form. RefreshControl and
 * SelectCurrentRowAndModify both clear the table, re-run InitForm and then reload the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.Arena.Logic;
using ELDENIA.Arena.UI;

namespace ELDENIA.Arena.UI.Visualization
{
    /// <summary>
    /// The category given to the constructor is the filter: an empty string lists every variable,
    /// and any other value lists only variables whose simulation category matches it exactly.
    /// </summary>
    public class ArenaVariableListControl : VariableListControl 
    {
        /// <summary>
        /// Must not be null, because InitForm, ShowVariable and SetGridProperties all read its
        /// Length.
        /// </summary>
        protected string m_category;

        public ArenaVariableListControl(string category) 
        {
            m_category = category;
        }

        /// <summary>
        /// Changing the category affects only later calls; rows already in the table stay until
        /// RefreshControl or SelectCurrentRowAndModify reloads the grid.
        /// </summary>
        public string Category 
        {
            get 
            {
                return m_category;
            }

            set 
            {
                m_category = value;
            }
        }

        /// <summary>
        /// Resource base name that every ResourceManager in this class uses for captions, column
        /// headers and the array type label.
        /// </summary>
        protected override string MyStrings 
        {
            get 
            {
                return "ELDENIA.Arena.UI.Localization.VisOptQuest.ArenaVariableListControlStrings"; 
            }
        }

        /// <summary>
        /// Indices 0 to 10 follow the order of the columns in CreateVariablesDataTable: include,
        /// category, name, element, type, lower bound, suggested value, upper bound, step,
        /// description, tag.
        /// </summary>
        protected override int IncludeColumn 
        {
            get 
            {
                return 0;
            }
        }

        protected int CategoryColumn 
        {
            get 
            {
                return 1;
            }
        }

        protected override int NameColumn 
        {
            get 
            {
                return 2;
            }
        }

        /// <summary>
        /// Despite its name this is a column index, the one headed STR_ELEMENT, and it holds the
        /// control type text.
        /// </summary>
        protected int ArenaControlType 
        {
            get 
            {
                return 3;
            }
        }

        protected override int TypeColumn 
        {
            get 
            {
                return 4;
            }
        }

        protected override int LowerBoundColumn 
        {
            get 
            {
                return 5;
            }
        }

        protected override int SuggestedValueColumn 
        {
            get 
            {
                return 6;
            }
        }

        protected override int UpperBoundColumn 
        {
            get 
            {
                return 7;
            }
        }

        protected override int StepSizeColumn 
        {
            get 
            {
                return 8;
            }
        }

        protected override int DescrColumn 
        {
            get 
            {
                return 9;
            }
        }

        /// <summary>
        /// Always the last column, typed System.Object, holding the DecisionVariable for the row.
        /// </summary>
        protected override int TagColumn 
        {
            get 
            {
                return 10;
            }
        }

        /// <summary>
        /// Room left between the grid's top and Panel1, less the add-array button and a 16 pixel
        /// margin; for example Panel1 at Y=400, grid top 40 and button height 23 give 321.
        /// </summary>
        protected override int MaxGridHeight 
        {
            get 
            {
                return Panel1.Location.Y - VarListGrid.Top - BtnAddArray.Height - 16;
            }
        }

        /// <summary>
        /// With category "Resources" the label reads STR_CONTROLS plus " Resources" and the caption
        /// reads "Resources " plus STR_SUMMARY; base.InitForm runs only after captions and button
        /// visibility are set, and any exception is shown instead of being rethrown.
        /// </summary>
        protected override void InitForm()
        {          
            ResourceManager rm = null;
            string sCategory = null;

            try
            {
                rm = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

                sCategory = rm.GetString("STR_CONTROLS");

                if (m_category.Length == 0)
                {
                    LabelVariable.Text = sCategory;
                    VarListGridCaption.Text = sCategory + " " + rm.GetString("STR_SUMMARY");
                }
                else
                {
                    LabelVariable.Text = sCategory + " " + m_category;
                    VarListGridCaption.Text = m_category + " " + rm.GetString("STR_SUMMARY");
                }

                BtnAddArray.Visible = true;

                base.InitForm();
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }

        /// <summary>
        /// Defers to the base layout, while ResizeGridHeight below does nothing, so no height
        /// change happens through that hook.
        /// </summary>
        protected override void ResizeGrid()
        {
            base.ResizeGrid();
        }

        protected override void ResizeGridHeight()
        {
        }

        /// <summary>
        /// The comparison is ordinal and case sensitive, so "Resources" does not match "resources",
        /// and a variable with a null category is rejected whenever a filter is set.
        /// </summary>
        protected override bool ShowVariable(DecisionVariable Var)
        {
            if (m_category.Length == 0)
            {
                return true;
            }
            else
            {
                if (string.Equals(m_category, Var.SimulationVar.Category))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// For array variables the Type cell shows the localized STR_ARRAY text instead of
        /// TypeAsText; the tag cell stores the variable reference that AddVariableToList later
        /// compares by identity.
        /// </summary>
        protected override void FillRow(DataRow row, DecisionVariable Var)
        {
            ResourceManager rm = null;

            // Created outside the try block, so a failure here reaches the caller instead of being
            // shown.
            rm = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly); 

            try
            {
                row[IncludeColumn] = Var.Included;
                row[CategoryColumn] = Var.SimulationVar.Category;
                row[NameColumn] = Var.Name;
                row[ArenaControlType] = Var.SimulationVar.ControlTypeAsText;
                if (Var.SimulationVar.ArrayType == SimulationVariable.ArenaVarElementType.ARRAY)
                {
                    row[TypeColumn] = rm.GetString("STR_ARRAY");
                }
                else
                {
                    row[TypeColumn] = Var.TypeAsText;
                }
                row[LowerBoundColumn] = Var.LowerBound;
                row[SuggestedValueColumn] = Var.SuggestedValue;
                row[UpperBoundColumn] = Var.UpperBound;
                row[StepSizeColumn] = Var.DiscreteStepSizeAsText;
                row[DescrColumn] = Var.Description;
                row[TagColumn] = Var;
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        /// <summary>
        /// With one row selected, an array enables Add Array and disables Modify, and any other
        /// variable does the reverse; with zero or several rows, Add Array is disabled and Modify
        /// stays enabled unless at least one selected variable is an array.
        /// </summary>
        protected override void GridSelectChange()
        {
            DecisionVariable Var = null;
            int i = 0;

            try
            {
                if (VarListGrid.SelectedRows.Count == 1)
                {
                    Var = (DecisionVariable)VarListGrid.SelectedRows[0].Cells[TagColumn].Value;
                    if (Var.SimulationVar.ArrayType == SimulationVariable.ArenaVarElementType.ARRAY)
                    {
                        BtnAddArray.Enabled = true;
                        ModifyBtn.Enabled = false;
                    }
                    else
                    {
                        BtnAddArray.Enabled = false;
                        ModifyBtn.Enabled = true;
                    }
                }
                else
                {
                    BtnAddArray.Enabled = false;

                    for (i = 0; i <= VarListGrid.SelectedRows.Count - 1; i++)
                    {
                        Var = (DecisionVariable)VarListGrid.SelectedRows[i].Cells[TagColumn].Value;
                        if (Var.SimulationVar.ArrayType == SimulationVariable.ArenaVarElementType.ARRAY)
                        {
                            ModifyBtn.Enabled = false;
                            return;
                        }
                    }
                    ModifyBtn.Enabled = true;
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

        }

        /// <summary>
        /// Variables that fail the category filter are ignored, as is every call made before the
        /// grid has a data source.
        /// </summary>
        public override void AddVariableToList(DecisionVariable Var)
        {
            DecisionVariable Entry;
            try
            {
                if (!ShowVariable(Var))
                {
                    return;
                }

                if (VarListGrid.DataSource == null)
                {
                    return;
                }

                // Duplicates are found by reference identity, not by name; an existing entry is
                // only selected again.
                foreach (DataRow r in m_GridData.Rows)
                {
                    Entry = (DecisionVariable)r[TagColumn];
                    if (object.ReferenceEquals(Entry, Var))
                    {
                        SelectVariable(Var);
                        return;
                    }
                }

                {
                    // A new row is filled, added, selected, and only then is the grid resized and
                    // the error provider refreshed.
                    DataRow row = m_GridData.NewRow();
                    FillRow(row, Var);
                    m_GridData.Rows.Add(row);
                    SelectVariable(Var);
                 
                    ResizeGrid();
                    SetErrorProvider();
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        /// <summary>
        /// The column types decide what the cells accept: bounds and suggested value take doubles,
        /// while step size and description stay strings.
        /// </summary>
        protected override void CreateVariablesDataTable()
        {
            DataColumn column = null;
            ResourceManager rm = null;

            try
            {
                rm = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

                m_GridData = new DataTable("VariableGridList");

                //create 1st col, include
                column = new DataColumn(rm.GetString("STR_INCLUDED"),
                    System.Type.GetType("System.Boolean"));
                m_GridData.Columns.Add(column);

                //create 2nd col, 
                column = new DataColumn(rm.GetString("STR_CATEGORY"), System.Type.GetType("System.String"));
                m_GridData.Columns.Add(column);

                //create 3rd col, 
                column = new DataColumn(rm.GetString("STR_NAME"), System.Type.GetType("System.String"));
                m_GridData.Columns.Add(column);

                //create 4th col, 
                column = new DataColumn(rm.GetString("STR_ELEMENT"), System.Type.GetType("System.String"));
                m_GridData.Columns.Add(column);

                //create 5th col, 
                column = new DataColumn(rm.GetString("STR_TYPE"), System.Type.GetType("System.String"));
                m_GridData.Columns.Add(column);

                //create 6th col, Double
                column = new DataColumn(rm.GetString("STR_LB"), System.Type.GetType("System.Double"));
                m_GridData.Columns.Add(column);

                //create 7th col, Double
                column = new DataColumn(rm.GetString("STR_SUGGVAL"), System.Type.GetType("System.Double"));
                m_GridData.Columns.Add(column);

                //create 8th col, Double
                column = new DataColumn(rm.GetString("STR_UB"), System.Type.GetType("System.Double"));
                m_GridData.Columns.Add(column);

                //create 9th col,String
                column = new DataColumn(rm.GetString("STR_STEP"), System.Type.GetType("System.String"));
                m_GridData.Columns.Add(column);

                //create 10th col, String
                column = new DataColumn(rm.GetString("STR_DESCR"), System.Type.GetType("System.String"));
                m_GridData.Columns.Add(column);

                //create 11th col, hold the Object(Var) that tie the Column and the Var together.
                //        ***ALWAYS KEEP THIS AS THE LAST COLUMN
                column = new DataColumn("Internal Tag", System.Type.GetType("System.Object"));
                m_GridData.Columns.Add(column);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

        }

        protected override void SetGridProperties()
        {
            base.SetGridProperties();
            // When the grid is filtered to one category every row shares it, so that column is
            // hidden.
            if (m_category.Length > 0)
            {
                VarListGrid.Columns[CategoryColumn].Visible = false;
            }
            //set all header alignments uniformly
            for (int i = 0; i < VarListGrid.Columns.Count; i++)
            {
                SetHeaderAlignment(VarListGrid.Columns[i]);
            }
        
          
        }

        /// <summary>
        /// Re-reads the include flags from the variables without rebuilding the table.
        /// </summary>
        public override void Activate()
        {
            // in case controls were added in ED
            ArenaVariableListForm_Activated(this, EventArgs.Empty);
        }

        /// <summary>
        /// Only the include column is refreshed from each row's tagged variable; every other cell
        /// keeps the value written by FillRow.
        /// </summary>
        private void ArenaVariableListForm_Activated(object sender, EventArgs e)
        {
            
            try
            {
                DecisionVariable v = null;

                //update the include flags to reflect changes made in ED
                foreach (DataRow row in m_GridData.Rows)
                {
                    v = ((DecisionVariable)row[TagColumn]);
                    row[IncludeColumn] = v.Included;
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        /// <summary>
        /// The checks accumulate and none of them resets Cancel to false, so any matching rule
        /// blocks the edit; the variable is read from the grid's current row.
        /// </summary>
        protected override void VarListGrid_BeforeEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            DecisionVariable v = null;

            // Check this stuff first
            if (e.ColumnIndex == CategoryColumn || e.ColumnIndex == NameColumn || e.ColumnIndex == ArenaControlType)
            {
                e.Cancel = true;
            }

            v = (DecisionVariable)VarListGrid.CurrentRow.Cells[TagColumn].Value;

            // Variables that disallow inclusion, and array variables, lock every column of their
            // row.
            if (!v.AllowInclude)
            {
                e.Cancel = true;
            }
            if (v.SimulationVar.ArrayType == SimulationVariable.ArenaVarElementType.ARRAY)
            {
                e.Cancel = true;
            }
            // Binary variables may edit only the suggested value and description among the value
            // columns, and integer or continuous variables may not edit the step size.
            if (v.TypeAsString == DecisionVariable.VariableTypeDisplay.Binary.ToString())
            {
                if (e.ColumnIndex == LowerBoundColumn || e.ColumnIndex == UpperBoundColumn || e.ColumnIndex == StepSizeColumn)
                {
                    e.Cancel = true;
                }
            }

            if (v.TypeAsString == DecisionVariable.VariableTypeDisplay.Integer.ToString() ||
                v.TypeAsString == DecisionVariable.VariableTypeDisplay.Continuous.ToString())
            {
                if (e.ColumnIndex == StepSizeColumn)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Array rows get a grey include cell, while non-array variables that are not valid get
        /// yellow cells with black text everywhere except the include column.
        /// </summary>
        protected override void CellStyle(DataGridViewCellPaintingEventArgs e)
        {
            // Grey out the include boxes of array entries and highlight invalid entries
            try
            {
                // A negative row index is the header row, which has no tag; nor has a row painted
                // while the grid is refilled (after an undo that ends a cell edit).
                DecisionVariable v = e.RowIndex > -1 ? VarListGrid.Rows[e.RowIndex].Cells[TagColumn].Value as DecisionVariable : null;
                if (v != null)
                {
                    if (v.SimulationVar.ArrayType == SimulationVariable.ArenaVarElementType.ARRAY)
                    {
                        if (e.ColumnIndex == this.IncludeColumn)
                        {
                            e.CellStyle.BackColor = Color.LightGray;
                        }
                    }
                    else if (e.ColumnIndex != this.IncludeColumn && (!v.Valid))
                    {
                        e.CellStyle.BackColor = Color.Yellow;
                        e.CellStyle.ForeColor = Color.Black;
                    }
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        /// <summary>
        /// Runs only for a single selected array variable; in every other case it disables the Add
        /// Array button and returns.
        /// </summary>
        protected override void AddArrayElement()
        {
            ArenaSelectArrayElementForm frm = null;
            DecisionVariable Var = null;

            try
            {
                if (VarListGrid.SelectedRows.Count > 1)
                {
                    this.BtnAddArray.Enabled = false;
                    return;
                }

                Var = (DecisionVariable)VarListGrid.SelectedRows[0].Cells[TagColumn].Value;
                if (Var.SimulationVar.ArrayType != SimulationVariable.ArenaVarElementType.ARRAY)
                {
                    this.BtnAddArray.Enabled = false;
                    return;
                }

                frm = new ArenaSelectArrayElementForm(Var);
                // On OK the parent form is treated as the optimization editor, which creates the
                // element variable from the two chosen dimensions; the dialog is closed whatever
                // the result.
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    IArenaOptimizationEditor  ed = (IArenaOptimizationEditor  )(object)this.ParentForm;
                    ed.AddArrayElementVariable(Var, frm.Dimension1, frm.Dimension2); 
                }
                frm.Close();
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        /// <summary>
        /// Two input shapes are accepted: a list of decision variables, used as it is, or a key and
        /// value pair whose list items are each cast to BCOptControl and unwrapped from Data, with
        /// the key ignored; any other input leaves Variables unchanged.
        /// </summary>
        public override void loadData(object data)
        {
            if(data is List<DecisionVariable>)
            {
                Variables = (List<DecisionVariable>)data;
            }
            if (data is KeyValuePair<String, List<BCExplorerBase>>)
            {
                KeyValuePair<String, List<BCExplorerBase>> vars = (KeyValuePair<String, List<BCExplorerBase>>)data;
                List<DecisionVariable> dvVars = new List<DecisionVariable>();
                foreach(BCExplorerBase o in vars.Value)
                {
                    BCOptControl curControl = o as BCOptControl;
                    
                    dvVars.Add((DecisionVariable)curControl.Data);
                }
                Variables = dvVars;
            }
        }

        /// <summary>
        /// Clearing first keeps rows from being added twice, and InitForm rebuilds the captions
        /// from the current Category before LoadGrid reloads with an empty id.
        /// </summary>
        public override void RefreshControl()
        {
            m_GridData.Clear();
            InitForm();
            LoadGrid("");
        }


        /// <summary>
        /// Maps each editable value column to the property name that IsDifferent understands; the
        /// include, category, name, element, type and tag columns map to null.
        /// </summary>
        protected override string GetProp(int iColumn)
        {
            if (iColumn == LowerBoundColumn)
            {
                return "LowerBound";
            }
            if (iColumn == SuggestedValueColumn)
            {
                return "SuggestedValue";
            }
            if (iColumn == UpperBoundColumn)
            {
                return "UpperBound";
            }
            if (iColumn == StepSizeColumn)
            {
                return "StepSize";
            }
            if (iColumn == DescrColumn)
            {
                return "Description";
            }
            return null;
        }

        /// <summary>
        /// Uses the cell object's Equals, so a cell differs unless it matches the property in both
        /// type and value; StepSize is compared with DiscreteStepSize rather than with the text
        /// shown in the column, and an unknown name returns false.
        /// </summary>
        protected override bool IsDifferent(DecisionVariable dv, object CellContent, string ValueName)
        {
            if (ValueName == "Type")
            {
                if (!CellContent.Equals(dv.TypeAsText))
                {
                    return true;
                }
            }
            if (ValueName == "LowerBound")
            {
                if (!CellContent.Equals(dv.LowerBound))
                {
                    return true;
                }
            }
            if (ValueName == "SuggestedValue")
            {
                if (!CellContent.Equals(dv.SuggestedValue))
                {
                    return true;
                }
            }
            if (ValueName == "UpperBound")
            {
                if (!CellContent.Equals(dv.UpperBound))
                {
                    return true;
                }
            }
            if (ValueName == "StepSize")
            {
                if (!CellContent.Equals(dv.DiscreteStepSize))
                {
                    return true;
                }
            }
            if (ValueName == "Description")
            {
                if (!CellContent.Equals(dv.Description))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same sequence as RefreshControl, except that sID is passed to LoadGrid.
        /// </summary>
        public override void SelectCurrentRowAndModify(string sID)
        {
            m_GridData.Clear();
            InitForm();
            LoadGrid(sID);
        }
    }
}
