/*
 * Presents one SuggestedSolution in the property grid and sends edits to its name and inclusion
 * flag through the action history, so each change can be undone. An edit captures a root path
 * (Suggested Solution plus the solution's index) and the old value. The do and undo actions
 * resolve the current wrapper from that path before writing to the data. After a change the
 * wrapper refreshes the grid and posts an OptData_ObjectModify state for the parent
 * suggested-solutions collection in the active optimization editor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using ELDENIA.Arena.Logic;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.ToolWindows;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.ADK.UI;
using System.Windows.Forms;
using System.Drawing.Design;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.States;


namespace ELDENIA.Arena.UI.Visualization.Visualization
{
    /// <summary>
    /// Property descriptor wrapper class for suggested solutions sub tree
    /// </summary>
    /// 
    [PropertyWrapperClass("ELDENIA.Arena.Logic.VDCSSolutionsSubtree")]
    [PGWResourceFile("ELDENIA.Arena.UI.Localization.VisOptQuest.DataProperties.PGWOptSuggestedSolution")]
    public class PGWOptSuggestedSolution : PGWBase, IActionHistoryContext
    {
        //suggest solution items
        public const string PROPERTY_SUGGESTSOLUTION_NAME = "Name";
        /// <summary>
        /// Keys into PropertyDescriptors; the Name and Included values are also sent as
        /// PropertyChangedArgs names when those properties change.
        /// </summary>
        public const string PROPERTY_SUGGESTSOLUTION_INCD = "Included";
        public const string PROPERTY_SSOLUTION_CTRLNAME = "Controls";
        public const string PROPERTY_SSOLUTION_STATUS = "Status";

        /// <summary>
        /// The BCOptSuggestedSolution passed to the constructor; it serves as the history context,
        /// and UpdatePropertyChanged casts it back to mark it selected.
        /// </summary>
        protected IActionHistoryContext m_historyContext;

        /// <summary>
        /// Problem that owns the solution list; used for name uniqueness and to find this
        /// solution's index for history paths.
        /// </summary>
        private ProblemDefinition m_ProblemDef;
        private SuggestedSolution ss;
        private DecisionVariable dv;

        /// <summary>
        /// Constructor of PGWOptSuggestedSolution class.
        /// </summary>
        /// <param name="bc">Base class used for edit window elements</param>
        public PGWOptSuggestedSolution(BCOptSuggestedSolution bc, ProblemDefinition pd, bool readOnly)
            : base(bc, readOnly)
        {
            // The business object's data must be a SuggestedSolution, otherwise this cast throws.
            ss = (SuggestedSolution)bc.Data;
            m_historyContext = bc;
            m_ProblemDef = pd;

            // Name, Included and Controls are editable, while Status is always shown read-only.
            PropertyDescriptors[PROPERTY_SUGGESTSOLUTION_NAME].ReadOnlyFlag = false;
            PropertyDescriptors[PROPERTY_SUGGESTSOLUTION_INCD].ReadOnlyFlag = false;
            PropertyDescriptors[PROPERTY_SSOLUTION_CTRLNAME].ReadOnlyFlag = false;
            PropertyDescriptors[PROPERTY_SSOLUTION_STATUS].ReadOnlyFlag = true;
        }

        #region Properties

        [Browsable(false)]
        public SuggestedSolution DataObject
        {
            get { return ss; }
        }

        [Browsable(false)]
        protected DecisionVariable[] dvdata
        {
            // Collects the included decision variables of the active optimization editor; a
            // missing window or a window of any other kind yields an empty array.
            get
            {
                List<DecisionVariable> dvlist = new List<DecisionVariable>();
                EditorWindow window = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;

                if (window != null)
                {
                    if (window is OptimizationEditor)
                    {
                        foreach (DecisionVariable item in ((OptimizationEditor)window).OptProblem.DecisionVars)
                        {
                            if (item.Included)
                            {
                                dvlist.Add(item);
                            }
                        }
                    }
                }

                return dvlist.ToArray();
            }
        }

        [Browsable(false)]
        private DecisionVariable ControlItem
        {
            // First decision variable of the active optimization editor, or null when there is
            // none or another kind of window is active.
            get
            {
                EditorWindow window = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
                if (window != null)
                {
                    if (window is OptimizationEditor)
                    {
                        if (((OptimizationEditor)window).OptProblem.DecisionVars.Count > 0)
                        {
                            return ((OptimizationEditor)window).OptProblem.DecisionVars[0];
                        }
                    }
                }

                return null;
            }
        }

        [Browsable(false)]
        public ActionHistory History { get { return m_historyContext.History; } }

        [Browsable(false)]
        public bool IsHistoryEnabled { get { return m_historyContext.IsHistoryEnabled; } }

        [Browsable(false)]
        public ProblemDefinition problem { get { return m_ProblemDef; } set { m_ProblemDef = value; } }

        [Browsable(false)]
        public ActionHistoryPath GetRootPath()
        {
            // Finds this solution by ID in the problem's list and builds the path for its index,
            // so the third entry gives Suggested Solution then 2. Returns null when the ID is not
            // in the list.
            int index = 0;

            foreach (SuggestedSolution ss in problem.SuggestedSolutions)
            {
                if (string.Equals(DataObject.ID, ss.ID))
                    return GetRootPath(index);

                index++;
            }

            return null;
        }

        [Browsable(false)]
        public static ActionHistoryPath GetRootPath(int collectionIndex)
        {
            // Two-level path: the collection name, then the index as text.
            var rootPath = new ActionHistoryPath("Suggested Solution");
            rootPath.SetNext(new ActionHistoryPath(collectionIndex.ToString()));

            return rootPath;
        }

        [Browsable(false)]
        public virtual object GetContextByRootPath(ActionHistoryPath path, string objName = null)
        {
            // Delegates to the history context without passing objName on.
            return m_historyContext.GetContextByRootPath(path, null);
        }

        [Browsable(false)]
        protected override void OnPropertyChanged(PropertyChangedArgs args)
        {
            // Refreshes the grid, then reports a Modify on the suggested-solutions collection so
            // other views update; nothing is posted when no such collection is found.
            OnRefreshContent();

            BCOptSuggestedSolutions bc = GetParentSuggestedSolutions();
            if (bc != null)
            {
                var stateData = new OptData_ObjectModify(bc, "", ModificationType.Modify);
                CStateServiceProvider.Instance.SetState(stateData);
            }
        }

        [Browsable(false)]
        private BCOptSuggestedSolutions GetParentSuggestedSolutions()
        {
            EditorWindow window = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;

            if (window != null)
            {
                // Once the window's data type is Optimization, the window is cast to
                // OptimizationEditor and the first BCOptSuggestedSolutions in its object list is
                // returned.
                if (string.Equals(window.DataObject.Type, "Optimization"))
                {
                    foreach (BCOptObjectBase item in ((OptimizationEditor)window).OptObjManager.bcObjList)
                    {
                        if (item is BCOptSuggestedSolutions)
                        {
                            return (item as BCOptSuggestedSolutions);
                        }
                    }
                }
            }

            return null;
        }

        [Browsable(false)]
        private BCBestSolutions GetParentBestSolutions()
        {
            EditorWindow window = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;

            if (window != null)
            {
                // Same search as GetParentSuggestedSolutions, but it returns the first
                // BCBestSolutions instead.
                if (string.Equals(window.DataObject.Type, "Optimization"))
                {
                    foreach (BCOptObjectBase item in ((OptimizationEditor)window).OptObjManager.bcObjList)
                    {
                        if (item is BCBestSolutions)
                        {
                            return (item as BCBestSolutions);
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Left empty, so descriptor-based change events do nothing here; edits report through the
        /// PropertyChangedArgs overload or UpdatePropertyChanged.
        /// </summary>
        [Browsable(false)]
        protected override void OnPropertyChanged(PropertyDescriptor propertyDescriptor, PropertyDescriptor parentPropertyDescriptor)
        {
        }

        /// <summary>
        /// A generic event handle for any changes in the solution space property grid.
        /// </summary>
        [Browsable(false)]
        public void UpdatePropertyChanged(PropertyDescriptor propertyDescriptor, PropertyDescriptor parentPropertyDescriptor, bool bAllUpdate)
        {
            // When bAllUpdate is false it only marks the solution selected. When it is true it
            // posts a Create state on the best-solutions collection, and it marks the selection
            // only if that collection was found.
            OnRefreshContent();

            if (!bAllUpdate)
            {
                if (m_historyContext != null)
                {
                    ((BCOptSuggestedSolution)m_historyContext).Selected = true;
                }
            }
            else if (m_historyContext != null)
            {
                BCBestSolutions bc = GetParentBestSolutions();
                if (bc != null)
                {
                    var stateData = new OptData_ObjectModify(bc, "", ModificationType.Create);
                    CStateServiceProvider.Instance.SetState(stateData);

                    ((BCOptSuggestedSolution)m_historyContext).Selected = true;
                }
            }
        }

        private bool CheckUniqueName(string name)
        {
            // Compares case-sensitively against every suggested solution, this one included, so
            // entering the current name again counts as a duplicate.
            for (int i = 0; i < m_ProblemDef.SuggestedSolutions.Count; i++)
            {
                if (m_ProblemDef.SuggestedSolutions[i].Name == name)
                {
                    return false;  // Not a unique Name.
                }
            }

            return true;
        }

        [Category("Basic")]
        public string Name
        {
            get
            {
                return DataObject.Name;
            }
            set
            {
                // Blank or whitespace-only names are ignored without a message.
                if (value.Trim() == "")
                {
                    return;
                }

                bool bCheckUnique = CheckUniqueName(value);
                if (!bCheckUnique)
                {
                    MessageBox.Show(CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.NameAlreadyExists"), "WARNING", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // The old value is captured before the action runs, so undo can restore it.
                var oldVal = DataObject.Name;

                // The path is captured instead of this instance, so do and undo find whichever
                // wrapper currently stands for this solution.
                var path = GetRootPath();

                // The first delegate applies the change and the second undoes it; each returns
                // false when the path no longer resolves.
                History.DoAction(s =>
                {
                    var self = (PGWOptSuggestedSolution)GetContextByRootPath(path, null);
                    if (self != null)
                    {
                        var data = self.DataObject;
                        data.Name = value;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_SUGGESTSOLUTION_NAME));
                        return true;
                    }

                    return false;
                }, s =>
                {
                    var self = (PGWOptSuggestedSolution)GetContextByRootPath(path, null);
                    if (self != null)
                    {
                        var data = self.DataObject;
                        data.Name = oldVal;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_SUGGESTSOLUTION_NAME));
                        return true;
                    }

                    return false;
                });

            }
        }

        [Category("Optimization")]
        public bool Included
        {
            get
            {
                return DataObject.Included;
            }

            set
            {
                // Follows the same history pattern as Name, without any validation.
                var oldVal = DataObject.Included;

                var path = GetRootPath();

                History.DoAction(s =>
                {
                    var self = (PGWOptSuggestedSolution)GetContextByRootPath(path, null);
                    if (self != null)
                    {
                        var data = self.DataObject;
                        data.Included = value;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_SUGGESTSOLUTION_INCD));
                        return true;
                    }

                    return false;
                }, s =>
                {
                    var self = (PGWOptSuggestedSolution)GetContextByRootPath(path, null);
                    if (self != null)
                    {
                        var data = self.DataObject;
                        data.Included = oldVal;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_SUGGESTSOLUTION_INCD));
                        return true;
                    }

                    return false;
                });

            }           
        }

        [Category("Suggested Solution")]
        [Editor(typeof(ControlsValueEditor), typeof(UITypeEditor))]
        public string Controls
        {
            get
            {
                // Fixed label; the real choice is made in ControlsValueEditor, and the setter
                // discards any value.
                return "All Included Controls";
            }
            set
            {
            }
        }

        /// <summary>
        /// get the status of the solution
        /// </summary>
        [Category("Suggested Solution")]
        public string Status
        {
            get
            {
                // NOTCHECKED is tested first, so an unchecked solution shows blank text even when
                // it is invalid. A checked invalid one shows Bad Value before any feasibility
                // text, and any other feasibility value gives blank text.
                string stat = "";

                if (DataObject.ConstraintFeasible == SuggestedSolution.ConstraintFeasibleType.NOTCHECKED)
                {
                    stat = "";
                }
                else if (!DataObject.Valid)
                {
                    stat ="Bad Value";
                }
                else if (DataObject.ConstraintFeasible == SuggestedSolution.ConstraintFeasibleType.FEASIBLE)
                {
                    stat = "Feasible";
                }
                else if (DataObject.ConstraintFeasible == SuggestedSolution.ConstraintFeasibleType.INFEASIBLE)
                {
                    stat = "Infeasible";
                }
                else if (DataObject.ConstraintFeasible == SuggestedSolution.ConstraintFeasibleType.UNDETERMINED)
                {
                    stat = "Undetermined";
                }
                else if (DataObject.ConstraintFeasible == SuggestedSolution.ConstraintFeasibleType.BADCONSTRAINT)
                {
                    stat = "Bad Constraint";
                }

                return stat;
            }
            set
            {
            }
        }

        #endregion
    }
}
