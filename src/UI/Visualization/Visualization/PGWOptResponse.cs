/*
 * Shows one optimization response in a property grid: an OutputVariable taken from a
 * BCOptResponse's Data, with its name and simulation-output details read-only and only Included
 * editable. Changing Included goes through the business object's ActionHistory as a do/undo pair.
 * That pair finds its target through the path Response/index, where index is the variable's
 * position in the problem definition's OutputVars. Each do or undo calls OnPropertyChanged, which
 * publishes a modify state for the parent responses collection. It then syncs the selection either
 * in the optimization editor's output list or on the business object.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.Serialization;

using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.ADK.UI.States;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.ToolWindows;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.Arena.Logic;

namespace ELDENIA.Arena.UI.Visualization.Visualization
{
    [PGWResourceFile("ELDENIA.Arena.UI.Localization.VisOptQuest.DataProperties.PGWOptResponse")]
    [PropertyWrapperClass("ELDENIA.Arena.Logic.VDCResponsesSubtree")]
    internal class PGWOptResponse : PGWBase, IActionHistoryContext
    {
        #region private members

        /// <summary>
        /// Grid keys equal to the property names Name and Included; Name stays read-only from
        /// construction on.
        /// </summary>
        public const string PROPERTY_CONTROL_NAME = "Name";
        public const string PROPERTY_RESP_INC = "Included";

        /// <summary>
        /// Hides the base member; holds the BCOptResponse from the constructor and is cast back to
        /// it for its ID and Selected flag.
        /// </summary>
        protected new IActionHistoryContext m_historyContext;
        /// <summary>
        /// Taken from the business object once at construction; DataObject returns this same
        /// reference even if problem is later replaced.
        /// </summary>
        private OutputVariable ov;
        private ProblemDefinition m_ProblemDef;
        #endregion

        #region contructor

        public PGWOptResponse(BCOptResponse bc, ProblemDefinition pd, bool readOnly)
            : base(bc, readOnly)
        {
            ov = (OutputVariable)bc.Data;
            m_historyContext = bc;
            m_ProblemDef = pd;
            PropertyDescriptors[PROPERTY_CONTROL_NAME].ReadOnlyFlag = true;
            PropertyDescriptors[PROPERTY_RESP_INC].ReadOnlyFlag = false;
        }
        #endregion
        #region OutputVar

        [Browsable(false)]
        public OutputVariable DataObject
        {
            get
            {
                return ov;
            }
        }
        #endregion 

        #region IActionHistoryContext Members

        [Browsable(false)]
        public ActionHistory History
        {
            get
            {
                return ((IActionHistoryContext)m_historyContext).History;
            }
        }

        [Browsable(false)]
        public bool IsHistoryEnabled
        {
            get
            {
                return ((IActionHistoryContext)m_historyContext).IsHistoryEnabled;
            }
        }
        [Browsable(false)]
        public ProblemDefinition problem
        {
            get
            {
                return m_ProblemDef;
            }
            set
            {
                m_ProblemDef = value;
            }
        }
        /// <summary>
        /// Finds this variable's position in problem.OutputVars by exact, case-sensitive ID match,
        /// and the first match wins. Example: IDs A, B, C with DataObject.ID B give index 1 and the
        /// path Response/1. Returns null when no ID matches.
        /// </summary>
        public ActionHistoryPath GetRootPath()
        {
            int collectionIndex = 0;
            foreach (OutputVariable outputvar in (problem).OutputVars)
            {
                if (string.Equals(DataObject.ID, outputvar.ID))
                {
                    ActionHistoryPath path = GetRootPath(collectionIndex);
                    return path;
                }
                collectionIndex++;
            }
            return null;
        }

        public static ActionHistoryPath GetRootPath(int collectionIndex)
        {
            ActionHistoryPath path = new ActionHistoryPath("Response");
            path.SetNext(new ActionHistoryPath(collectionIndex.ToString()));

            return path;
        }

        /// <summary>
        /// objName is not forwarded; the business object resolves the path to the object that
        /// Included casts to PGWOptResponse.
        /// </summary>
        public virtual object GetContextByRootPath(ActionHistoryPath path, string objName = null)
        {
            return ((IActionHistoryContext)m_historyContext).GetContextByRootPath(path);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Refreshes first; then, if a context exists, announces a property modification on the
        /// parent responses collection whenever one is found.
        /// </summary>
        [Browsable(false)]
        protected override void OnPropertyChanged(PropertyChangedArgs args)
        {
            OnRefreshContent();

            if (m_historyContext != null)
            {
                BCOptResponses obj = GetParentObjects();
                if (obj != null)
                {
                    OptData_ObjectModify state = new OptData_ObjectModify(obj, "", ModificationType.PropertyChanged, false);
                    CStateServiceProvider.Instance.SetState(state);
                }
                EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;

                // If the editor's current control is the output-variable list and it contains this
                // response's ID, the list selects and updates that row; otherwise the business
                // object itself is marked selected.
                if (ew is OptimizationEditor && ((OptimizationEditor)ew).m_CurControl != null && ((OptimizationEditor)ew).m_CurControl is ArenaOutputVariableListControl && ((ArenaOutputVariableListControl)(((OptimizationEditor)ew).m_CurControl)).IsOutputInControl(((BCOptResponse)m_historyContext).ID))
                {
                    ((ArenaOutputVariableListControl)(((OptimizationEditor)ew).m_CurControl)).SelectCurrentRowAndModify(((BCOptResponse)m_historyContext).ID);
                    //In case something odd happened and currentselected response is not in this context update the selected in this context
                }
                else if (m_historyContext != null)
                {
                    ((BCOptResponse)m_historyContext).Selected = true;
                }

                // Publishes this business object as the current object of the Optimization editor,
                // with this wrapper set as the ignored sender.
                if (ew != null && String.Equals(ew.DataObject.Type, "Optimization"))
                {
                    var state1 = new Application_CurrentObject(m_historyContext as BCBase, ew as OptimizationEditor);

                    state1.IgnoreSender(this);
                    CStateServiceProvider.Instance.SetState(state1);
                }

            }


        }

        /// <summary>
        /// Empty override; changes are handled by the PropertyChangedArgs overload.
        /// </summary>
        [Browsable(false)]
        protected override void OnPropertyChanged(PropertyDescriptor propertyDescriptor, PropertyDescriptor parentPropertyDescriptor)
        {

        }
        /// <summary>
        /// Returns the first BCOptResponses in the active Optimization editor's object list, or
        /// null when no such editor is active or the list holds none.
        /// </summary>
        [Browsable(false)]
        private BCOptResponses GetParentObjects()
        {
            EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            if (ew != null && String.Equals(ew.DataObject.Type, "Optimization"))
            {
                foreach (BCOptObjectBase bcOpt in ((OptimizationEditor)ew).OptObjManager.bcObjList)
                {
                    if (bcOpt is BCOptResponses)
                    {
                        return bcOpt as BCOptResponses;
                    }
                }
            }
            return null;
        }
        #endregion

        [Category("Basic")]
        public string Name
        {
            get
            {
                return DataObject.Name;
            }
        }
        /// <summary>
        /// Read-only details read through SimulationOutput on each access.
        /// </summary>
        [Category("Response")]
        public string Category
        {
            get
            {
                return DataObject.SimulationOutput.Category;
            }
        }
        [Category("Response")]
        public string DataType
        {
            get
            {
                return DataObject.SimulationOutput.DataType;
            }
        }
        [Category("Response")]
        public string ResponseType
        {
            get
            {
                return DataObject.SimulationOutput.ResponseTypeAsText;
            }
        }

        /// <summary>
        /// No value check. The old value and the path are captured before DoAction, and both
        /// delegates look up the wrapper by path; each returns false if it is gone, otherwise
        /// writes the flag and notifies. No toolbar state is published here.
        /// </summary>
        [Category("Optimization")]
        public bool Included
        {
            get
            {
                return DataObject.Included;
            }
            set
            {
                bool oldVal = DataObject.Included;
                ActionHistoryPath path = GetRootPath();
                History.DoAction(
                                  delegate(ActionState s)
                                  {
                                      PGWOptResponse pc = (PGWOptResponse)GetContextByRootPath(path);
                                      if (pc != null)
                                      {
                                          OutputVariable outMeas = pc.DataObject;
                                          outMeas.Included = value;
                                          OnPropertyChanged(new PropertyChangedArgs(PROPERTY_RESP_INC));
                                          return true;
                                      }
                                      else
                                      {
                                          return false;
                                      }
                                  },
                                  delegate(ActionState s)
                                  {
                                      PGWOptResponse pc = (PGWOptResponse)GetContextByRootPath(path);
                                      if (pc != null)
                                      {
                                          OutputVariable outMeas = pc.DataObject;
                                          outMeas.Included = oldVal;
                                          OnPropertyChanged(new PropertyChangedArgs(PROPERTY_RESP_INC));

                                          return true;
                                      }
                                      else
                                      {
                                          return false;
                                      }
                                  }
                               );
            }
        }


    }
}
