/*
 * Exposes the refine settings of a ProblemDefinition's RefineSolutions object as editable fields
 * in a property grid. Each setter that passes its checks stores the old value and records a
 * do/undo pair in the ActionHistory of the BCOptimizations business object. Each pair finds its
 * target through the fixed path RefineSolutions/0 at the moment it runs. Applying either half
 * calls OnPropertyChanged, which works out from the chosen refine Type which fields are editable,
 * sets the optimization run mode and publishes the current-object state. The getters of the
 * dependent fields also reset their own read-only flag on every read, using their own rule based
 * on Type.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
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
    /// <summary>
    /// Wraps one BCOptimizations together with a ProblemDefinition: the business object supplies
    /// history, selection and run mode, and the problem definition supplies the RefineSolutions
    /// data.
    /// </summary>
    [PropertyWrapperClass("ELDENIA.Arena.Logic.VDCOptimizationSubtree")]
    [PGWResourceFile("ELDENIA.Arena.UI.Localization.VisOptQuest.DataProperties.PGWOptOptimization")]
    public class PGWOptOptimization : PGWBase, IActionHistoryContext
    {
        #region private members

        /// <summary>
        /// Keys into PropertyDescriptors and names used in change notifications; each string equals
        /// the name of the public property it refers to, so a rename must change both.
        /// </summary>
        public const string PROPERTY_REFINE_TYPE = "Type";
        public const string PROPERTY_ADDITIONAL_REPLICATIONS = "AdditionalReplications";
        public const string PROPERTY_NUMBER_OF_BESTSOLUTIONS = "NumberOfBestSolutions";
        public const string PROPERTY_MAXIMUM_REPLOCATIONS = "MaximumReplications";
        public const string PROPERTY_INDIFFERENCE_ZONE = "IndifferenceZone";
        public const string PROPERTY_PROBABILITY = "Probability";

        /// <summary>
        /// Hides the base member of the same name; holds the BCOptimizations passed to the
        /// constructor and is cast back to that type in OnPropertyChanged to set run mode and
        /// selection.
        /// </summary>
        protected new IActionHistoryContext m_historyContext;
        /// <summary>
        /// Source of DataObject; it can be replaced through the problem property, after which every
        /// getter and setter works on the new definition's RefineSolutions.
        /// </summary>
        private ProblemDefinition m_ProblemDef;
        #endregion
        #region contructor

        /// <summary>
        /// Stores the business object as history context before anything reads History, then opens
        /// all six fields for editing; the getters and OnPropertyChanged narrow this by Type
        /// afterwards.
        /// </summary>
        public PGWOptOptimization(BCOptimizations bc, ProblemDefinition pd, bool readOnly)
            : base(bc, readOnly)
        {

            m_historyContext = bc;
            m_ProblemDef = pd;
            PropertyDescriptors[PROPERTY_REFINE_TYPE].ReadOnlyFlag = false;
            PropertyDescriptors[PROPERTY_ADDITIONAL_REPLICATIONS].ReadOnlyFlag = false;
            PropertyDescriptors[PROPERTY_NUMBER_OF_BESTSOLUTIONS].ReadOnlyFlag = false;
            PropertyDescriptors[PROPERTY_MAXIMUM_REPLOCATIONS].ReadOnlyFlag = false;
            PropertyDescriptors[PROPERTY_INDIFFERENCE_ZONE].ReadOnlyFlag = false;
            PropertyDescriptors[PROPERTY_PROBABILITY].ReadOnlyFlag = false;
        }
        #endregion
        #region RefineSolutions

        /// <summary>
        /// Not cached: every access goes through m_ProblemDef, so it reflects whichever problem
        /// definition is current.
        /// </summary>
        [Browsable(false)]
        public RefineSolutions DataObject
        {
            get
            {
                return m_ProblemDef.RefineSolutions;
            }
        }
        #endregion 

        #region IActionHistoryContext Members

        /// <summary>
        /// Forwarded to the business object; every setter below pushes its do/undo pair onto this
        /// history.
        /// </summary>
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
        /// The wrapper edits the single RefineSolutions object of its problem definition, so the
        /// collection index is fixed at 0.
        /// </summary>
        public ActionHistoryPath GetRootPath()
        {
            int collectionIndex = 0;
            ActionHistoryPath path = GetRootPath(collectionIndex);
            return path;
        }

        /// <summary>
        /// Builds a two-node path, e.g. index 0 gives the node RefineSolutions followed by the node
        /// "0"; the history uses it to find the context again each time an action is done or
        /// undone.
        /// </summary>
        [Browsable(false)]
        public static ActionHistoryPath GetRootPath(int collectionIndex)
        {
            ActionHistoryPath path = new ActionHistoryPath("RefineSolutions");
            path.SetNext(new ActionHistoryPath(collectionIndex.ToString()));

            return path;
        }

        /// <summary>
        /// objName is not passed on; only the path goes to the business object, whose result the
        /// setters cast to PGWOptOptimization and treat null as target gone.
        /// </summary>
        [Browsable(false)]
        public virtual object GetContextByRootPath(ActionHistoryPath path, string objName = null)
        {
            return ((IActionHistoryContext)m_historyContext).GetContextByRootPath(path);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Chooses the refine mode that decides which other fields are editable; any
        /// RefineAdvancedOptDisplay value is stored without a check.
        /// </summary>
        [Category("Refine")]
        public RefineAdvancedOptDisplay Type
        {
            get
            {
                return DataObject.RefineType2;
            }
            set
            {
                // Captured before DoAction so the undo delegate can restore it; the path is fixed
                // now too, and both delegates resolve their target through it when they run
                // instead of using this instance.
                RefineAdvancedOptDisplay oldVal = DataObject.RefineType2;
                ActionHistoryPath path = GetRootPath();
                // DoAction takes a do delegate and an undo delegate; each returns false when the
                // path no longer resolves to a wrapper and true after writing the value.
                History.DoAction(
                                  delegate(ActionState s)
                                  {
                                      PGWOptOptimization pc = (PGWOptOptimization)GetContextByRootPath(path);
                                      if (pc != null)
                                      {
                                          RefineSolutions refine = pc.DataObject;
                                          refine.RefineType2 = value;
                                          // Raised on this wrapper, which recomputes editability
                                          // and run mode from the new Type; the
                                          // editor-window-change toolbar state is published
                                          // afterwards.
                                          OnPropertyChanged(new PropertyChangedArgs(PROPERTY_REFINE_TYPE));
                                          CStateServiceProvider.Instance.SetState(new DisableToolbarItem_EditorWndChg());
                                          return true;
                                      }
                                      else
                                      {
                                          return false;
                                      }
                                  },
                                  delegate(ActionState s)
                                  {
                                      PGWOptOptimization pc = (PGWOptOptimization)GetContextByRootPath(path);
                                      if (pc != null)
                                      {
                                          RefineSolutions refine = pc.DataObject;
                                          // Undo writes back the captured old Type and repeats the
                                          // same notification and toolbar state, so editability
                                          // follows the restored mode.
                                          refine.RefineType2 = oldVal;
                                          OnPropertyChanged(new PropertyChangedArgs(PROPERTY_REFINE_TYPE));
                                          CStateServiceProvider.Instance.SetState(new DisableToolbarItem_EditorWndChg());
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
        /// <summary>
        /// Editable only while Type is RunMoreReplications; the getter sets this flag itself each
        /// time the grid reads the value.
        /// </summary>
        [Category("Refine")]
        public int AdditionalReplications
        {
            get
            {
                if (Type.Equals(RefineAdvancedOptDisplay.RunMoreReplications))
                    PropertyDescriptors[PROPERTY_ADDITIONAL_REPLICATIONS].ReadOnlyFlag = false;
                else
                    PropertyDescriptors[PROPERTY_ADDITIONAL_REPLICATIONS].ReadOnlyFlag = true;

                return DataObject.intAdditional;

            }
            set
            {
                // Values below 1 or above 500 are dropped silently: nothing is stored and no
                // history entry is made, so 0 or 501 leave the old count in place.
                if (value < 1 || value > 500)
                {
                    return;
                }
                int oldVal = DataObject.intAdditional;
                ActionHistoryPath path = GetRootPath();

                History.DoAction(
                                  delegate(ActionState s)
                                  {
                                      PGWOptOptimization pc = (PGWOptOptimization)GetContextByRootPath(path);
                                      if (pc != null)
                                      {
                                          RefineSolutions refine = pc.DataObject;
                                          refine.intAdditional = value;
                                          OnPropertyChanged(new PropertyChangedArgs(PROPERTY_ADDITIONAL_REPLICATIONS));
                                          CStateServiceProvider.Instance.SetState(new DisableToolbarItem_EditorWndChg());
                                          return true;
                                      }
                                      else
                                      {
                                          return false;
                                      }
                                  },
                                  delegate(ActionState s)
                                  {
                                      PGWOptOptimization pc = (PGWOptOptimization)GetContextByRootPath(path);
                                      if (pc != null)
                                      {
                                          RefineSolutions refine = pc.DataObject;
                                          // Undo restores the old count and notifies, but does not
                                          // publish the toolbar state that the do step publishes.
                                          refine.intAdditional = oldVal;
                                          OnPropertyChanged(new PropertyChangedArgs(PROPERTY_ADDITIONAL_REPLICATIONS));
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

        [Category("Refine")]
        public int NumberOfBestSolutions
        {
            get
            {
                // Editable in both refine modes, RunMoreReplications and RunRankAndSelect, and
                // read-only for any other Type.
                if (Type.Equals(RefineAdvancedOptDisplay.RunMoreReplications) || Type.Equals(RefineAdvancedOptDisplay.RunRankAndSelect))
                    PropertyDescriptors[PROPERTY_NUMBER_OF_BESTSOLUTIONS].ReadOnlyFlag = false;
                else
                    PropertyDescriptors[PROPERTY_NUMBER_OF_BESTSOLUTIONS].ReadOnlyFlag = true;

                return DataObject.intBest_RunRank;
            }
            set
            {
                // The allowed range depends on Type: RunMoreReplications allows 1 to 1,000,000,
                // RunRankAndSelect allows 5 to 500, and any other Type skips the range check.
                if (Type == RefineAdvancedOptDisplay.RunMoreReplications)
                {
                    if (value < 1 || value > 1000000)
                    {
                        return;
                    }
                }
                if (Type == RefineAdvancedOptDisplay.RunRankAndSelect)
                {
                    if (value < 5 || value > 500)
                    {
                        return;
                    }
                }
                
                // Once iterations have been completed, the count may not exceed them, while zero
                // completed iterations means no cap. Example: Type RunRankAndSelect with 40
                // completed iterations; 50 passes the 5–500 range but is rejected here, and 30 is
                // accepted.
                if (DataObject.iNumberofCompletedIterations != 0)
                {
                    if (value > DataObject.iNumberofCompletedIterations)
                        return;
                }
                    

                // Same do/undo scheme as Type, writing intBest_RunRank; undo skips the toolbar
                // state.
                int oldVal = DataObject.intBest_RunRank;
                ActionHistoryPath path = GetRootPath();

                History.DoAction(
                                  delegate(ActionState s)
                                  {
                                      PGWOptOptimization pc = (PGWOptOptimization)GetContextByRootPath(path);
                                      if (pc != null)
                                      {
                                          RefineSolutions refine = pc.DataObject;
                                          refine.intBest_RunRank = value;
                                          OnPropertyChanged(new PropertyChangedArgs(PROPERTY_NUMBER_OF_BESTSOLUTIONS));
                                          CStateServiceProvider.Instance.SetState(new DisableToolbarItem_EditorWndChg());
                                          return true;
                                      }
                                      else
                                      {
                                          return false;
                                      }
                                  },
                                  delegate(ActionState s)
                                  {
                                      PGWOptOptimization pc = (PGWOptOptimization)GetContextByRootPath(path);
                                      if (pc != null)
                                      {
                                          RefineSolutions refine = pc.DataObject;
                                          refine.intBest_RunRank = oldVal;
                                          OnPropertyChanged(new PropertyChangedArgs(PROPERTY_NUMBER_OF_BESTSOLUTIONS));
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
        [Category("Refine")]
        public int MaximumReplications
        {
            get
            {
                // Editable only while Type is RunRankAndSelect.
                if (Type.Equals(RefineAdvancedOptDisplay.RunRankAndSelect))
                    PropertyDescriptors[PROPERTY_MAXIMUM_REPLOCATIONS].ReadOnlyFlag = false;
                else
                    PropertyDescriptors[PROPERTY_MAXIMUM_REPLOCATIONS].ReadOnlyFlag = true;

                return DataObject.intMax;
            }
            set
            {
                // Same 1–500 bound as AdditionalReplications, checked whatever the Type; a
                // rejected value makes no history entry.
                if (value < 1 || value > 500)
                {
                    return;
                }
                int oldVal = DataObject.intMax;
                ActionHistoryPath path = GetRootPath();

                History.DoAction(
                                  delegate(ActionState s)
                                  {
                                      PGWOptOptimization pc = (PGWOptOptimization)GetContextByRootPath(path);
                                      if (pc != null)
                                      {
                                          RefineSolutions refine = pc.DataObject;
                                          refine.intMax = value;
                                          OnPropertyChanged(new PropertyChangedArgs(PROPERTY_MAXIMUM_REPLOCATIONS));
                                          CStateServiceProvider.Instance.SetState(new DisableToolbarItem_EditorWndChg());
                                          return true;
                                      }
                                      else
                                      {
                                          return false;
                                      }
                                  },
                                  delegate(ActionState s)
                                  {
                                      PGWOptOptimization pc = (PGWOptOptimization)GetContextByRootPath(path);
                                      if (pc != null)
                                      {
                                          RefineSolutions refine = pc.DataObject;
                                          refine.intMax = oldVal;
                                          OnPropertyChanged(new PropertyChangedArgs(PROPERTY_MAXIMUM_REPLOCATIONS));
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
        [Category("Refine")]
        public double IndifferenceZone
        {
            get
            {
                // Editable only while Type is RunRankAndSelect.
                if (Type.Equals(RefineAdvancedOptDisplay.RunRankAndSelect))
                    PropertyDescriptors[PROPERTY_INDIFFERENCE_ZONE].ReadOnlyFlag = false;
                else
                    PropertyDescriptors[PROPERTY_INDIFFERENCE_ZONE].ReadOnlyFlag = true;

                return DataObject.dblIndifference;
            }
            set
            {
                // Only a lower bound: values under 0.00001, including zero and negatives, are
                // ignored, and there is no upper limit.
                if (value < 0.00001)
                {
                    return;
                }
                double oldVal = DataObject.dblIndifference;
                ActionHistoryPath path = GetRootPath();

                History.DoAction(
                                  delegate(ActionState s)
                                  {
                                      PGWOptOptimization pc = (PGWOptOptimization)GetContextByRootPath(path);
                                      if (pc != null)
                                      {
                                          RefineSolutions refine = pc.DataObject;
                                          refine.dblIndifference = value;
                                          OnPropertyChanged(new PropertyChangedArgs(PROPERTY_INDIFFERENCE_ZONE));
                                          CStateServiceProvider.Instance.SetState(new DisableToolbarItem_EditorWndChg());
                                          return true;
                                      }
                                      else
                                      {
                                          return false;
                                      }
                                  },
                                  delegate(ActionState s)
                                  {
                                      PGWOptOptimization pc = (PGWOptOptimization)GetContextByRootPath(path);
                                      if (pc != null)
                                      {
                                          RefineSolutions refine = pc.DataObject;
                                          refine.dblIndifference = oldVal;
                                          OnPropertyChanged(new PropertyChangedArgs(PROPERTY_INDIFFERENCE_ZONE));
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
        /// <summary>
        /// The grid offers only the six listed Probability members through CustomEnumConverter,
        /// with display texts from the named resource; the setter itself makes no check.
        /// </summary>
        [Category("Refine"), TypeConverter(typeof(CustomEnumConverter))]
        [TypeConverterItems(new object[] { Probability.PCT80, Probability.PCT90, Probability.PCT95, Probability.PCT98, Probability.PCT99, Probability.PCT999 })]
        [TypeConverterResource("ELDENIA.Arena.UI.Localization.VisOptQuest.DataClasses.ProbabilityEnumValues", typeof(PGWOptOptimization))]
        public Probability Probability
        {
            get
            {
                // Read-only unless Type is RunRankAndSelect, while OnPropertyChanged makes it
                // editable for any non-refine Type; whichever of the two runs last sets the flag.
                if (Type.Equals(RefineAdvancedOptDisplay.RunRankAndSelect))
                    PropertyDescriptors[PROPERTY_PROBABILITY].ReadOnlyFlag = false;
                else
                    PropertyDescriptors[PROPERTY_PROBABILITY].ReadOnlyFlag = true;

                return DataObject.EnumProbability;
            }
            set
            {
                Probability oldVal = DataObject.EnumProbability;
                ActionHistoryPath path = GetRootPath();

                History.DoAction(
                                  delegate(ActionState s)
                                  {
                                      PGWOptOptimization pc = (PGWOptOptimization)GetContextByRootPath(path);
                                      if (pc != null)
                                      {
                                          RefineSolutions refine = pc.DataObject;
                                          refine.EnumProbability = value;
                                          OnPropertyChanged(new PropertyChangedArgs(PROPERTY_PROBABILITY));
                                          CStateServiceProvider.Instance.SetState(new DisableToolbarItem_EditorWndChg());
                                          return true;
                                      }
                                      else
                                      {
                                          return false;
                                      }
                                  },
                                  delegate(ActionState s)
                                  {
                                      PGWOptOptimization pc = (PGWOptOptimization)GetContextByRootPath(path);
                                      if (pc != null)
                                      {
                                          RefineSolutions refine = pc.DataObject;
                                          refine.EnumProbability = oldVal;
                                          OnPropertyChanged(new PropertyChangedArgs(PROPERTY_PROBABILITY));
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

        /// <summary>
        /// Each do and undo step of the setters calls this. It refreshes the content first, then
        /// sets all five dependent flags together from Type and sets the run mode:
        /// RunMoreReplications leaves the additional and best counts editable in refine mode,
        /// RunRankAndSelect leaves all but the additional count editable in refine mode, and any
        /// other Type leaves only Probability editable with the plain optimization run mode.
        /// </summary>
        [Browsable(false)]
        protected override void OnPropertyChanged(PropertyChangedArgs args)
        {
            OnRefreshContent();
            switch (Type)
            {
                case RefineAdvancedOptDisplay.RunMoreReplications:
                    PropertyDescriptors[PROPERTY_ADDITIONAL_REPLICATIONS].ReadOnlyFlag = false;
                    PropertyDescriptors[PROPERTY_NUMBER_OF_BESTSOLUTIONS].ReadOnlyFlag = false;
                    PropertyDescriptors[PROPERTY_MAXIMUM_REPLOCATIONS].ReadOnlyFlag = true;
                    PropertyDescriptors[PROPERTY_INDIFFERENCE_ZONE].ReadOnlyFlag = true;
                    PropertyDescriptors[PROPERTY_PROBABILITY].ReadOnlyFlag = true;
                    ((BCOptimizations)m_historyContext).OptRunModeType = OptRunMode.OPTREFINE;
                    break;
                case RefineAdvancedOptDisplay.RunRankAndSelect:
                    PropertyDescriptors[PROPERTY_ADDITIONAL_REPLICATIONS].ReadOnlyFlag = true;
                    PropertyDescriptors[PROPERTY_NUMBER_OF_BESTSOLUTIONS].ReadOnlyFlag = false;
                    PropertyDescriptors[PROPERTY_MAXIMUM_REPLOCATIONS].ReadOnlyFlag = false;
                    PropertyDescriptors[PROPERTY_INDIFFERENCE_ZONE].ReadOnlyFlag = false;
                    PropertyDescriptors[PROPERTY_PROBABILITY].ReadOnlyFlag = false;
                    ((BCOptimizations)m_historyContext).OptRunModeType = OptRunMode.OPTREFINE;
                    break;
                default:
                    PropertyDescriptors[PROPERTY_ADDITIONAL_REPLICATIONS].ReadOnlyFlag = true;
                    PropertyDescriptors[PROPERTY_NUMBER_OF_BESTSOLUTIONS].ReadOnlyFlag = true;
                    PropertyDescriptors[PROPERTY_MAXIMUM_REPLOCATIONS].ReadOnlyFlag = true;
                    PropertyDescriptors[PROPERTY_INDIFFERENCE_ZONE].ReadOnlyFlag = true;
                    PropertyDescriptors[PROPERTY_PROBABILITY].ReadOnlyFlag = false;
                    ((BCOptimizations)m_historyContext).OptRunModeType = OptRunMode.OPTRUN;
                    break;
            }

            // Marks the business object selected and, when the active editor holds an Optimization
            // document, publishes it as the current object, with this wrapper set as the sender
            // the state ignores.
            if (m_historyContext != null)
            {
                ((BCOptimizations)m_historyContext).Selected = true;
                EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
                if (ew != null && String.Equals(ew.DataObject.Type, "Optimization"))
                {
                    var state = new Application_CurrentObject(m_historyContext as BCBase, ew as OptimizationEditor);
                    state.IgnoreSender(this);
                    CStateServiceProvider.Instance.SetState(state);
                }
            }
        }

        /// <summary>
        /// Empty override: descriptor-level change callbacks do nothing here, and this class reacts
        /// through the PropertyChangedArgs overload instead.
        /// </summary>
        [Browsable(false)]
        protected override void OnPropertyChanged(PropertyDescriptor propertyDescriptor, PropertyDescriptor parentPropertyDescriptor)
        {

        }
        /// <summary>
        /// Type is editable only while the active editor is an OptimizationEditor with a non-null
        /// Opt; the flag is set first, then the base refresh runs.
        /// </summary>
        [Browsable(false)]
        protected override void RefreshProperties()
        {
            EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            if (ew is OptimizationEditor && ((OptimizationEditor)ew).Opt != null)
            {
                PropertyDescriptors[PROPERTY_REFINE_TYPE].ReadOnlyFlag = false;
            }
            else
            {
                PropertyDescriptors[PROPERTY_REFINE_TYPE].ReadOnlyFlag = true;
            }
            base.RefreshProperties();

        }
        #endregion //Public Properties

    }
}
