using System;
using System.Data;
using System.Windows.Forms;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.BusinessClasses;
using System.Resources;
using ELDENIA.Arena.Logic;
using System.Collections.Generic;
namespace ELDENIA.Arena.UI.Visualization
{
    public class ArenaOutputVariableListControl : OutputVariableListControl
    {

        private string _category;
        private string _dataType;

        // The following constants define each column's ordinal
        // placement within the grid.

        public ArenaOutputVariableListControl(string category, string dataType)
        {
            _category = category;
            _dataType = dataType;
            bModified = false;
        }

        private bool bModified;
        public bool Modified
        {
            get
            {
                return bModified;
            }
            set
            {
                bModified = value;
            }
        }

        public string Category
        {
            get
            {
                return _category;
            }
            set
            {
                _category = value;
            }
        }

        protected override int IncludeColumn
        {
            get
            {
                // The "Include" column.
                return 0;
            }
        }

        protected int CategoryColumn
        {
            get
            {
                // The "Category" column.
                return 1;
            }
        }

        protected int DataTypeColumn
        {
            get
            {
                // The "Data Type" column.
                return 2;
            }
        }

        protected override int NameColumn
        {
            get
            {
                // The "Name" column.
                return 3;
            }
        }

        protected int ResponseTypeColumn
        {
            get
            {
                // The "Response Type" column.
                return 4;
            }
        }

        protected override int TagColumn
        {
            get
            {
                // The "Tag" column.
                return 5;
            }
        }

        protected override string MyStrings
        {
            get
            {
                return "ELDENIA.Arena.UI.Localization.VisOptQuest.ArenaOutputVariableListControlStrings";
            }
        }

        protected override int MaxGridHeight
        {
            get
            {
                // Maximum height, in pixels, of the Output Variable list.
                return 0;
            }
        }


        protected override bool ShowOutput(OutputVariable outvar)
        {
            // An empty category disables filtering entirely, even if a data type is set.
            if (_category.Length == 0)
            {
                // There are no categories, so every OutputVariable will be shown.
                return true;
            }

            // Is this OutputVariable associated with the category being shown?
            if (String.Equals(outvar.SimulationOutput.Category, _category))
            {

                // With a category but no data type, every variable in that category passes.
                if (_dataType.Length == 0)
                {
                    // There are no data types, we say true;
                    return true;
                }

                // Is this OutputVariable associated with the data type being shown?
                if (String.Equals(outvar.SimulationOutput.DataType, _dataType))
                {
                    return true;
                }
            }
            // obligatory returns
            return false;
        }

        protected override bool ShowOutputByName(OutputVariable outvar, string name)
        {
            // Name matching is applied only after the category and data type filter, so a name
            // outside the current view never matches.
            if (ShowOutput(outvar) == true)
            {
                // Is this OutputVariable associated with this name

                if (String.Equals(outvar.Name, name))
                {
                    // A match marks the control modified, so the next activation reloads the grid.
                    Modified = true;
                    return true;
                }
                else
                {
                    // obligatory return
                    return false;
                }
            }
            else
            {
                // obligatory return
                return false;
            }
        }

        protected override void CreateOutputDataTable()
        {
            DataColumn col = null;
            ResourceManager resManager = null;

            try
            {
                resManager = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
                // Create a new DataTable.
                m_GridData = new DataTable("OutputVariableGridList");

                // Column order here must match the ordinal properties: Include 0, Category 1, Data
                // Type 2, Name 3, Response Type 4, Tag 5.
                col = new DataColumn(resManager.GetString("STR_INCLUDED"), System.Type.GetType("System.Boolean"));
                m_GridData.Columns.Add(col);
                col = new DataColumn(resManager.GetString("STR_CATEGORY"), System.Type.GetType("System.String"));
                m_GridData.Columns.Add(col);
                col = new DataColumn(resManager.GetString("STR_DATATYPE"), System.Type.GetType("System.String"));
                m_GridData.Columns.Add(col);
                col = new DataColumn(resManager.GetString("STR_NAME"), System.Type.GetType("System.String"));
                m_GridData.Columns.Add(col);
                col = new DataColumn(resManager.GetString("STR_RESPONSETYPE"), System.Type.GetType("System.String"));
                m_GridData.Columns.Add(col);
                // The tag column holds the OutputVariable instance itself; other methods cast it
                // back and compare it by reference.
                col = new DataColumn("Internal Tag", System.Type.GetType("System.Object"));
                m_GridData.Columns.Add(col);
            }
            catch (Exception err)
            {
                OptQuestEx.ShowException(err);
            }
        }

        protected override void FillRow(DataRow row, OutputVariable outvar)
        {
            ResourceManager resManager = null;

            resManager = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
            try
            {
                // Row values are assigned by the column ordinals, so they depend on the table
                // built in CreateOutputDataTable.
                row[IncludeColumn] = outvar.Included;
                row[CategoryColumn] = outvar.SimulationOutput.Category;
                row[DataTypeColumn] = outvar.SimulationOutput.DataType;
                row[NameColumn] = outvar.Name;
                row[ResponseTypeColumn] = outvar.SimulationOutput.ResponseTypeAsText;
                // Set the Internal value to the actual Response instance it represents.
                row[TagColumn] = outvar;
            }
            catch (Exception err)
            {
                OptQuestEx.ShowException(err);
            }
        }

        public override void AddOutputVariableToList(OutputVariable outvar)
        {
            // Add an output variable to the list (OutputVariables overall list). 

            try
            {

                if (ShowOutput(outvar) == false)
                {
                    return;
                }

                // Without a data source the row is dropped silently rather than added to a table
                // that is not bound.
                if (OutputListGrid.DataSource == null)
                {
                    //  This should never happen, because when our control was told to LoadGrid(), the
                    //  Window created the data source then. 
                    return;
                }

                // Does this OutputVariable's value already exist in the grid data?
                foreach (DataRow OVctrlrow in m_GridData.Rows)
                {
                    // If the this OutputVariable has already been added by the UI manager, we need to ignore.
                    if (object.ReferenceEquals((OutputVariable)OVctrlrow[TagColumn], outvar))
                    {
                        //The Output variable has already been added OR is already in the list.
                        SelectOutputVariable(outvar);
                        // A duplicate is only reselected; no row is added and the grid is not
                        // resized.
                        return;
                    }
                }

                DataRow newGridRow = null;

                // Create a new row
                newGridRow = m_GridData.NewRow();

                // Populate it with the appropriate data.
                FillRow(newGridRow, outvar);

                // Add it to the DataTable
                m_GridData.Rows.Add(newGridRow);

                // Highlight the output
                SelectOutputVariable(outvar);
                // Resizing follows the add so the grid height accounts for the new row.
                ResizeGrid();
            }
            catch (Exception err)
            {
                OptQuestEx.ShowException(err);
            }
        }

        protected override void InitForm()
        {
            ResourceManager resManager = null;
            string label = null;

            try
            {
                resManager = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
                // Localize the free-text strings for the Output Variable summary
                label = resManager.GetString("STR_RESPONSES");
                // Captions narrow with the filter: no filter shows the responses label, a category
                // alone shows the category, and a data type adds it, e.g. label plus category plus
                // data type, with the data type heading the summary caption.
                if (_category.Length == 0 & _dataType.Length == 0)
                {
                    LabelOutputs.Text = label;
                    OutputListGridCaption.Text = label + " " + resManager.GetString("STR_SUMMARY");
                }
                else if (_dataType.Length == 0)
                {
                    LabelOutputs.Text = label + " " + _category;
                    OutputListGridCaption.Text = _category + " " + resManager.GetString("STR_SUMMARY");
                }
                else
                {
                    LabelOutputs.Text = label + " " + _category + " " + _dataType;
                    OutputListGridCaption.Text = _dataType + " " + resManager.GetString("STR_SUMMARY");
                }
                BtnAddArray.Visible = true;
            }
            catch (Exception err)
            {
                OptQuestEx.ShowException(err);
            }
        }

        protected override void SetGridProperties()
        {

            try
            {
                // The base setup runs first so these visibility settings are not overwritten by
                // it.
                base.SetGridProperties();

                // block out the columns that are constant
                if (_category.Length > 0)
                {
                    // With a category filter every visible row shares one category, so that column
                    // is hidden.
                    OutputListGrid.Columns[CategoryColumn].Visible = false;
                }
                else
                {
                    OutputListGrid.Columns[CategoryColumn].Visible = true;
                }
                if (_dataType.Length > 0)
                {
                    // The same applies to the data type column when a data type filter is set.
                    OutputListGrid.Columns[DataTypeColumn].Visible = false;
                }
                else
                {
                    OutputListGrid.Columns[DataTypeColumn].Visible = true;
                }
                // Standardize Column Header Alignment
                for (int i = 0; i < OutputListGrid.Columns.Count; i++)
                {
                    SetHeaderAlignment(OutputListGrid.Columns[i]);
                }
            }
            catch (Exception err)
            {
                OptQuestEx.ShowException(err);
            }
        }

        protected override void ResizeGrid()
        {
            base.ResizeGrid();
        }

        protected override void ResizeGridHeight()
        {
            base.ResizeGridHeight();

        }

        public override void Activate()
        {
        }

        private void ArenaOutputVariableListForm_Activated(System.Object sender, System.EventArgs e)
        {

            try
            {
                OutputVariable outvar = null;

                // Refresh the Included checkbox
                foreach (DataRow row in m_GridData.Rows)
                {

                    // The Included flag may have changed on the variable while the grid was
                    // inactive, so each row is resynced from its Tag object.
                    outvar = (OutputVariable)row[TagColumn];
                    row[IncludeColumn] = outvar.Included;
                }

                // Did a constraint get added while the OptQuest form was open?
                if (Modified == true)
                {
                    LoadGrid("");
                    Modified = false;
                }
            }
            catch (Exception errExc)
            {
                OptQuestEx.ShowException(errExc);
            }

        }

        protected override void GridSelectChange()
        {
            OutputVariable outvar = null;

            try
            {
                if (OutputListGrid.SelectedRows.Count == 1)
                {
                    outvar = (OutputVariable)OutputListGrid.CurrentRow.Cells[TagColumn].Value;
                    // ArrayType 0 is the array case here: only a single selected row whose output
                    // has ArrayType 0 enables the add-array button; any other selection count or
                    // type disables it.
                    if ((int)outvar.SimulationOutput.ArrayType == 0)
                    {
                        this.BtnAddArray.Enabled = true;
                    }
                    else
                    {
                        this.BtnAddArray.Enabled = false;
                    }
                }
                else
                {
                    this.BtnAddArray.Enabled = false;
                }
            }
            catch (Exception err)
            {
                OptQuestEx.ShowException(err);
            }
        }

        protected override void CellStyle(DataGridViewCellPaintingEventArgs e)
        {
            OutputVariable outvar = null;

            try
            {
                // if we are not in the included column we are done
                if (e.ColumnIndex != IncludeColumn)
                {
                    return;
                }
                // make sure we not past the end of the collection
                if (e.RowIndex > -1)
                {
                    outvar = (OutputVariable)OutputListGrid.Rows[e.RowIndex].Cells[TagColumn].Value;
                    // Include cells of ArrayType 0 rows are painted light gray, marking them as
                    // arrays whose elements are picked through the dialog.
                    if ((int)outvar.SimulationOutput.ArrayType == 0)
                    {
                        e.CellStyle.BackColor = System.Drawing.Color.LightGray;
                    }
                }
            }
            catch (Exception err)
            {
                OptQuestEx.ShowException(err);
            }
        }

        protected override void AddArrayElement()
        {
            // For Arrays this button shows the array select elements form
            // There are one or more elements, pop up the dialog
            ArenaSelectArrayElementForm addselemdialog = null;
            OutputVariable outvar = null;

            try
            {
                // only do if we have only 1 row selected
                if (OutputListGrid.SelectedRows.Count > 1)
                {
                    // More than one selected row is refused, and the button is disabled to match
                    // GridSelectChange.
                    this.BtnAddArray.Enabled = false;
                    return;
                }
                outvar = (OutputVariable)OutputListGrid.CurrentRow.Cells[TagColumn].Value;
                // only do if we have an array
                if ((int)outvar.SimulationOutput.ArrayType != 0)
                {
                    this.BtnAddArray.Enabled = false;
                    return;
                }
                // pop the dialog
                addselemdialog = new ArenaSelectArrayElementForm(outvar);
                if (addselemdialog.ShowDialog() == DialogResult.OK)
                {
                    // We only get Dimension1 and Dimension2 and Value if user cliked OK
                    IArenaOptimizationEditor editorwindow = (IArenaOptimizationEditor)this.ParentForm;
                    // Dimension1 and Dimension2 are read only after OK, so a cancelled dialog adds
                    // nothing.
                    editorwindow.AddArrayElementOutputVariable(outvar, addselemdialog.Dimension1, addselemdialog.Dimension2);
                }
                // Close is skipped when an exception is thrown above, leaving the dialog unclosed
                // on that path.
                addselemdialog.Close();
            }
            catch (Exception errExc)
            {
                OptQuestEx.ShowException(errExc);
            }
        }

        public override void loadData(object data)
        {
            // This guy is called twice, everytime the editor is loaded we load the primary view and the secondary
            // view. The issue is that when they are loaded the data property both of them are set. 
            //  In the code it guesses what  view it is and acts accordingly
            if (data is List<OutputVariable>) {
                // OutputVariables are passed !!
                OutputVariables = (List<OutputVariable>)data;
                // A plain list means no filter: both strings are emptied so ShowOutput shows every
                // variable and InitForm uses the unqualified captions.
                _category = _dataType =  "";
            }

            if (data is KeyValuePair<string, Dictionary<string, List<BCExplorerBase>>>)
            {
                // Ah ha we are the outpus pages 
                // The outputs page is the FIRST page.
                EditorWindow win = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
                // The editor is only cast to OptimizationEditor when its data object type reads
                // "Optimization"; otherwise the filters and OutputVariables stay as they were.
                if (win.DataObject.Type.ToString().Equals("Optimization"))
                {
                    ProblemDefinition pd = ((OptimizationEditor)win).OptProblem;
                    OutputVariables = pd.OutputVars;
                    // The outputs page filters by category only; the pair's key becomes the
                    // category and the data type is cleared.
                    _category = ((KeyValuePair<string, Dictionary<string, List<BCExplorerBase>>>)data).Key;
                    _dataType =  "";
                }
            }  

            //the second page is the response from within the first pahe
            if (data is KeyValuePair<string, List<BCExplorerBase>>) {
                EditorWindow win = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
                if (win.DataObject.Type.ToString().Equals("Optimization"))
                {
                    ProblemDefinition pd = ((OptimizationEditor)win).OptProblem;
                    OutputVariables = pd.OutputVars;
                    // The key sets the data type; the category comes from the first element of the
                    // list. An empty list leaves the previous category in place, and an element
                    // that is not a BCOptResponse makes resp null, so reading sFirstName throws.
                    _dataType = ((KeyValuePair<string, List<BCExplorerBase>>)data).Key;
                   foreach(BCExplorerBase p in ((KeyValuePair<string, List<BCExplorerBase>>)data).Value){
                       BCOptResponse resp = p as BCOptResponse;
                       // Only the first element is read, so every response in the list is taken to
                       // share this category.
                       _category = resp.sFirstName;
                       break;
                   }
                }
            }


            if (data is BCOptResponse)
            {
                // Ah ha have a response 
                EditorWindow win = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
                if (win.DataObject.Type.ToString().Equals("Optimization"))
                {
                    ProblemDefinition pd = ((OptimizationEditor)win).OptProblem;
                    OutputVariables = pd.OutputVars;
                    // A single response fixes both filters, so the Category and Data Type columns
                    // are hidden by SetGridProperties.
                    _category = ((BCOptResponse)data).sFirstName;
                    _dataType = ((BCOptResponse)data).sSecdName;
                }
            }

        }

        public override void RefreshControl()
        {

            // Rows are cleared before InitForm and LoadGrid so changed filters start from an empty
            // table.
            this.m_GridData.Clear();
            this.InitForm();
            this.LoadGrid("");

        }

        public override void SelectCurrentRowAndModify(string sID)
        {
            this.m_GridData.Clear();
            this.InitForm();
            // Same as RefreshControl, but sID is passed on so LoadGrid can reselect that row.
            this.LoadGrid(sID);

        }
    }
}
