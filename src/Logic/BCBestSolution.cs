/*
 * Wraps one BestSolution record as a node in the optimization explorer, so that it can be shown,
 * marked for inclusion, dragged out as a data item and exported. Marking for inclusion goes
 * through the active optimization editor's action history as a pair of do and undo steps. Each
 * step then publishes state changes so that the parent best-solutions node and the current
 * selection refresh. Problem and optimization data are reached through one static parent shared by
 * every instance, so that parent must be assigned before GetSourceEffects, Export or
 * AddToSuggestedSolutions run. Solution lookups turn the record's strSolution text into an index
 * into the optimizer's ranked best solutions.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.States;
using ELDENIA.ADK.UI.ToolWindows;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.Arena.UI.Visualization;
using ELDENIA.Arena3D.Design;
using ELDENIA.DataStore.Engine;
using com.opttek.optquest;

namespace ELDENIA.Arena.Logic
{
    [BusinessClassAttribute("ELDENIA.Arena.UI.Visualization.BestSolution")]
    public class BCBestSolution : BCOptObjectBase, IDataSourceItem
    {
        #region Private Member Variables
        /// <summary>
        /// Icon used for included solutions; excluded ones get the black-and-white variant of this
        /// same picture item.
        /// </summary>
        public const string ICON_KEY = "optquestitem";

        /// <summary>
        /// Fixed in the constructor from bInclude at that time; MarkBCObjBase changes bInclude but
        /// does not update this key.
        /// </summary>
        string m_iconKey;
        /// <summary>
        /// Starts at -1 and changes only through iSolution; it is the value handed to the editor as
        /// ControlData when a control is looked up.
        /// </summary>
        int m_iSolution;

        /// <summary>
        /// Static, so every BCBestSolution shares one parent; ParentData reads and writes this same
        /// field.
        /// </summary>
        public static BCBestSolutions m_parent;
        #endregion

        #region Constructors

        /// <summary>
        /// Wraps the record in a DataMemberInfo and defers to the other constructor.
        /// </summary>
        public BCBestSolution(BestSolution bs) : this(new DataMemberInfo(bs))
        {
        }

        /// <summary>
        /// Picks the icon and sets the object type that Selected later uses to ask the editor for a
        /// matching control.
        /// </summary>
        public BCBestSolution(DataMemberInfo data) 
            : base(data)
        {
            if (this.Data.bInclude)
                m_iconKey = BCBestSolution.ICON_KEY;
            else
                m_iconKey = GraphicsServiceProvider.Instance.GetBWPictureItem(BCBestSolution.ICON_KEY).Key;

            this.m_OptType = OptObjectType.OPTBESTSOLUTION;
            m_iSolution = -1;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Narrows the base data to BestSolution; the cast throws if the wrapped member is of
        /// another type.
        /// </summary>
        protected new BestSolution Data
        {
            get { return (BestSolution)base.Data; }
        }

        /// <summary>
        /// Shows the record's name, which BestSolution builds from its simulation text.
        /// </summary>
        public override string Name
        {
            get
            {
                return Data.Name;
            }
        }

        /// <summary>
        /// A best solution is a leaf node in the explorer.
        /// </summary>
        public override BCExplorerBase[] GetChildren()
        {
            return null;
        }

        public override string ExplorerID
        {
            get
            {
                return "EditorExplorerToolWindow";
            }
        }

        public override string IconKey
        {
            get
            {
                return m_iconKey;
            }
        }

        public int iSolution
        {
            get { return m_iSolution; }
            set { m_iSolution = value; }
        }

        #endregion
        /// <summary>
        /// Retrieves the data associated with the current control for this editor.
        /// </summary>
        /// <returns>The control data for the current control, or null if no data is present.</returns>
        protected override object ControlData
        {
            // Boxed solution index, -1 unless iSolution was set; Selected passes it together with
            // the object type to OptimizationEditor.GetControl.
            get { return m_iSolution; }
        }

        /// <summary>
        /// Retrieves the BCObjectBase containing the parent properties for this node
        /// </summary>
        public BCBestSolutions GetParentBestSolutions()
        {
            // Searches the editor that is active now; it does not use m_parent, so the two can
            // refer to different objects.
            EditorWindow pParent = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            if (pParent != null && string.Equals(pParent.DataObject.Type, "Optimization"))
            {
                // Returns the first BCBestSolutions in the manager's list, or null when none
                // exists or the active editor is not an optimization editor.
                foreach (BCOptObjectBase obj in ((OptimizationEditor)pParent).OptObjManager.bcObjList)
                {
                    if (obj is BCBestSolutions)
                    {
                        return obj as BCBestSolutions;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Mark if the solution will be sent to the sgm-model.
        /// </summary>
        /// <param name="sID"> ID for the marked bcBestSolution</param>
        /// <param name="bInclude"> sent to or not </param>
        public override bool MarkBCObjBase(string sID, bool bInclude)
        {
            // The window is captured once, so the undo step later works with this editor even if
            // another window has become active by then.
            EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            ELDENIA.ADK.UI.ActionHistoryPath path = GetRootPath();
            // DoAction takes the do step and then the undo step; the do step returns false and
            // changes nothing when sID is empty.
            bool result = History.DoAction((s) =>
            {
                if (!string.Equals(sID, ""))
                {
                    //For Best Solutions
                    this.Data.bInclude = bInclude;
                    // After bInclude changes, an OptData_ObjectModify state for the parent node is
                    // published so that it can refresh.
                    BCBestSolutions parentBes = GetParentBestSolutions();
                    if (parentBes != null)
                    {
                        OptData_ObjectModify optData =
                            new OptData_ObjectModify(parentBes, ew.DataObject.ID,
                                                     ModificationType.Modify, false);
                        CStateServiceProvider.Instance.SetState(optData);
                    }

                    //Diplay the state of the control
                    if (((OptimizationEditor)ew).m_CurControl != null)
                    {
                        // If a post-optimization control is on display, the row for this
                        // simulation is selected there; otherwise setting Selected loads this
                        // node's own control.
                        if (((OptimizationEditor)ew).m_CurControl is ArenaPostOptimizationControl)
                        {
                            ((ArenaPostOptimizationControl)
                            ((OptimizationEditor)ew).m_CurControl).SelectCurrentRowAndModify(Data.strSimulation);
                        }
                        else Selected = true;
                    }
                    else Selected = true;

                    if (ew != null && string.Equals(ew.DataObject.Type, "Optimization"))
                    {
                        OptimizationEditor pEditor = ew as OptimizationEditor;
                        Application_CurrentObject curSelected =
                            new Application_CurrentObject(this, pEditor);
                        // The current-object state ignores this node as sender, so this node does
                        // not receive its own selection change back.
                        curSelected.IgnoreSender(this);
                        CStateServiceProvider.Instance.SetState(curSelected);
                    }

                    return true;
                }
                return false;

            },

            (s) =>
            {
                //For Best Solutions
                this.Data.bInclude = !bInclude;
                // Undo sets the inverse of the requested value instead of restoring a stored
                // earlier value, then publishes the same refresh and selection states as the do
                // step.
                BCBestSolutions parentBes = GetParentBestSolutions();
                if (parentBes != null)
                {
                    OptData_ObjectModify optData =
                        new OptData_ObjectModify(parentBes, ew.DataObject.ID,
                                                 ModificationType.Modify, false);
                    CStateServiceProvider.Instance.SetState(optData);
                }

                //Diplay the state of the control
                if (((OptimizationEditor)ew).m_CurControl != null)
                {
                    if (((OptimizationEditor)ew).m_CurControl is ArenaPostOptimizationControl)
                    {
                        ((ArenaPostOptimizationControl)
                        ((OptimizationEditor)ew).m_CurControl).SelectCurrentRowAndModify(Data.strSimulation);
                    }
                    else Selected = true;
                }
                else Selected = true;

                if (ew != null && string.Equals(ew.DataObject.Type, "Optimization"))
                {
                    OptimizationEditor pEditor = ew as OptimizationEditor;
                    Application_CurrentObject curSelected =
                        new Application_CurrentObject(this, pEditor);
                    curSelected.IgnoreSender(this);
                    CStateServiceProvider.Instance.SetState(curSelected);
                }

                // The undo step always reports success.
                return true;
            }
            );

            return result;
        }
        #region IDataSourceItem Members

        /// <summary>
        /// Copy is offered only when CanAddToSg allows it, otherwise dragging is refused.
        /// </summary>
        public DragDropEffects GetSourceEffects()
        {

            if (CanAddToSg())
                return DragDropEffects.Copy;
            else
                return DragDropEffects.None;
        }

        /// <summary>
        /// Looks through the problem's best solutions for this ID. For example, a match with
        /// bDargDrop false returns false, and a match with true stops the loop and returns true.
        /// When no record has this ID, the result is also true.
        /// </summary>
        private bool CanAddToSg()
        {
            foreach (BestSolution bs in ProblemDefinitionData.BestSolutions)
            {
                if (bs.ID.Equals(this.ID))
                {
                    if (bs.bDargDrop)
                        break;
                    else
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the drag payload: an OptObject_Control around the record, tagged with the active
        /// optimization's root ID.
        /// </summary>
        public DataItem CreateDataItem()
        {
            IControl pData = new OptObject_Control(this.Data);
            // Calls object.GetType(), so the type name stored is the runtime class name, not the
            // OptObjectType property of the same name.
            pData.Type = GetType().Name;
            pData.Index = 0;
            pData.Name = "BestSolution";

            // Assign to the editor window
            EditorWindow pAppEW = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            // Assumes the active editor is an OptimizationEditor; the cast throws for any other
            // kind of window.
            string sRootID = ((OptimizationEditor)pAppEW).OptObjManager.GetOptimizationRoot().ID;
            // The item allows Copy and Move and records the current document's full name and the
            // underlying data's type name.
            DataItem item = new DataItem("Visualization", CDataAccessServiceProvider.Instance.DocumentPort.DocumentFullName, pData as Object,
                DataItemType.InProgram, ID, this.UnderlyingData.GetType().FullName, DragDropEffects.Copy | DragDropEffects.Move, sRootID);

            return item;
        }

        #endregion

        /// <summary>
        /// Reads and writes the static m_parent, so setting it on one instance changes it for all
        /// of them.
        /// </summary>
        public virtual BCBestSolutions ParentData
        {
            get{ return m_parent;}
            set{ m_parent = value;}
        }

        /// <summary>
        /// gets the current problem definition associated with the simulation scenario being optimized
        /// </summary>
        protected ProblemDefinition ProblemDefinitionData
        {
            // Both this and OptData go through ParentData and fail if it has not been assigned.
            get { return this.ParentData.ProblemDefinitionData; }
        }
        /// <summary>
        /// gets the underlying optimization data
        /// </summary>
        protected ELDENIA.Arena.UI.Visualization.Optimization OptData
        {
            get { return this.ParentData.OptData; }
        }

        /// <summary>
        /// Resource base name for the localized strings used by Export, such as the default file
        /// name and the feasible and infeasible labels.
        /// </summary>
        protected virtual string MyStrings { get { return "ELDENIA.Arena.UI.Localization.VisOptQuest.ArenaPostOptimizationControlStrings"; } }

        /// <summary>
        /// Writes the model name, a timestamp and, for an included solution, its objective,
        /// feasibility, replications and decision values. If the dialog is cancelled, nothing is
        /// written.
        /// </summary>
        private void Export(System.Object sender, EventArgs e)
        {
            StreamWriter s;
            string Line = "";
            int n = 0;
            double v = 0;
            System.Resources.ResourceManager rm =
                new System.Resources.ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

            // If no results file is known yet, the default is the working directory joined with
            // the localized default file name, separated by a backslash.
            if (this.ProblemDefinitionData.ResultsFile == null)
                this.ProblemDefinitionData.ResultsFile = Directory.GetCurrentDirectory()+ "\\" + 
                    rm.GetString("STR_DEFAULTRESULTSFILE");

            // create the dialog
            SaveFileDialog fileDialog = new SaveFileDialog();
            fileDialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            fileDialog.FileName = this.ProblemDefinitionData.ResultsFile;

            try 
            {
                // The directory is set to the full file path; the chosen name is stored back so
                // that the next export proposes it.
                fileDialog.InitialDirectory = this.ProblemDefinitionData.ResultsFile;
                if (fileDialog.ShowDialog() != DialogResult.OK)
                    return;
                this.ProblemDefinitionData.ResultsFile = fileDialog.FileName;
            
                // Export the File
                s = new StreamWriter(this.ProblemDefinitionData.ResultsFile, false);

                // The file is opened for overwriting, and the header of model name, local time and
                // a blank line is written even when the solution is excluded.
                s.WriteLine(this.ProblemDefinitionData.ModelName);
                s.WriteLine(System.DateTime.Now.ToString());
                s.WriteLine("  ");
                s.Flush();

                COptQuestSolution pSoln = null;
                if (this.Data.bInclude)
                {
                    // A non-numeric strSolution makes GetSolutionIndex return -1, which is then
                    // passed straight to GetNthBestSolution.
                    n = GetSolutionIndex();
                    pSoln = OptData.GetNthBestSolution(n);
                    // With no solution at that index, the file keeps only its header.
                    if (pSoln == null)
                    {
                        s.Close();
                        return;
                    }

                    v = pSoln.GetObjectiveValue();
                    // Produces, for example, "Cost:  1250.5  " followed by the localized feasible
                    // or infeasible word.
                    Line = this.ProblemDefinitionData.ActiveObjective().Name + ":  " + v.ToString();
                    if (pSoln.IsFeasible())
                        Line = Line + "  " + rm.GetString("STR_FEASIBLE");
                    else
                        Line = Line + "  " + rm.GetString("STR_INFEASIBLE");

                    s.WriteLine(Line);

                    // number of replications
                    if (this.ProblemDefinitionData.Options.ErrorControl == Options.ErrorControlType.VARYREPLICATIONS)
                    {
                        // This line and the standard deviation are written only when the options
                        // vary the number of replications.
                        Line = "Number of replications: " + Convert.ToString(pSoln.GetReplication());
                        Line = Line + "   Std Dev = " + Convert.ToString(pSoln.GetReplicationStandardDeviation());

                        s.WriteLine(Line);
                    }

                    //Export decision variable
                    foreach (DecisionVariable dv in this.Data.m_listDecVar)
                    {
                        // Each decision variable is written as its name, two spaces and the value
                        // taken from the solution, for example "Workers:  4".
                        v = pSoln.GetVariableValue(dv.OptQuestVar);
                        s.WriteLine(dv.Name + ":  " + v.ToString());
                    }
                    s.WriteLine("  ");
                    s.Flush();
                }
        
                s.Close();
            }
            catch (Exception ex) {
                // Any exception, including one from the dialog or the file write, is shown to the
                // user rather than passed on.
                OptQuestEx.ShowException(ex); 
            }
        }

        /// <summary>
        /// Parses strSolution as an integer index, so "3" gives 3; a parse failure is shown to the
        /// user and gives -1.
        /// </summary>
        private int GetSolutionIndex()
        {
            Int32 index = 0;
            try
            {
                index = Convert.ToInt32(Data.strSolution);
                return index;
            }
            catch(Exception e)
            {
                OptQuestEx.ShowException(e);
            }
            return -1;
        }

        /// <summary>
        /// The new entry is returned through sol and added to the problem before any checks run, so
        /// an early return leaves it in the list.
        /// </summary>
        private void AddToSuggestedSolutions(ref SuggestedSolution sol)
        {
            Int32 index = 0;
            try
            {
                sol = ProblemDefinitionData.AddSuggestedSolution();
                index = GetSolutionIndex();
                // When this returns null the method stops, leaving the added entry's Valid and
                // values as they were created.
                COptQuestSolution n = OptData.GetNthBestSolution(index);
                if (n == null)
                    return;
                // Feasibility is copied as the enum, then each decision variable's value from the
                // optimizer solution.
                sol.Valid = true;
                if (n.IsFeasible())
                    sol.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.FEASIBLE;
                else
                    sol.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.INFEASIBLE;

                foreach (DecisionVariable dv in Data.m_listDecVar)
                {
                    sol.SetValue(dv, n.GetVariableValue(dv.OptQuestVar));
                }

                // An entry equal to one already present is deleted again, though sol still refers
                // to it.
                if (ProblemDefinitionData.DuplicateSolution(sol))
                {
                    ProblemDefinitionData.DeleteSuggestedSolution(sol);
                }
            }
            catch (Exception e)
            {
                OptQuestEx.ShowException(e);
            }
        }
    }
}
