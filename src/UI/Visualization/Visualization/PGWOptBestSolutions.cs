/*
 * Wraps the best-solutions collection node for the property grid, showing the node name and two
 * settings, ViewLimited and NumSolutions, that are stored in the problem definition's Options.
 * Both settings are edited as undoable actions on the history context. Each action writes Options
 * directly, posts a refresh state for the node when the problem already has best solutions, and
 * raises OnPropertyChanged. That handler refreshes the content and marks the node selected.
 */
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.ToolWindows;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.ADK.UI.BusinessClasses;
using System.ComponentModel;
using ELDENIA.ADK.UI.Services;
using ELDENIA.Arena.Logic;
using ELDENIA.ADK.UI.States;

namespace ELDENIA.Arena.UI.Visualization.Visualization
{
	[PGWResourceFile("ELDENIA.Arena.UI.Localization.VisOptQuest.DataProperties.PGWOptBestSolutions")]
    [PropertyWrapperClass("ELDENIA.Arena.Logic.VDCBSolutionsSubtree")]
    public class PGWOptBestSolutions : PGWBase
	{
        /// <summary>
        /// This is the fallback for both ViewLimited and NumberSolutions when Options is null.
        /// </summary>
        private const int IVIEWLIMITED = 25;
        public const string PROPERTY_BESTSOLUTIOINS_NAME = "Name";
        public const string PROPERTY_BESTSOLUTIOINS_VIEWLIMITED = "ViewLimited";
        public const string PROPERTY_BESTSOLUTIONS_NUMBERSOLUTION = "NumberSolutions";

        protected ELDENIA.ADK.UI.IActionHistoryContext m_historyContext;
        private ProblemDefinition m_ProblemDef;
		
		/// <summary>
		/// bc is both the base object and the history context. Name is read-only, and the two
		/// numeric settings are editable.
		/// </summary>
		public PGWOptBestSolutions(BCBestSolutions bc, ProblemDefinition pd, bool readOnly)
            : base(bc, readOnly)
		{
            m_historyContext = bc;
            m_ProblemDef = pd;

            PropertyDescriptors[PROPERTY_BESTSOLUTIOINS_NAME].ReadOnlyFlag = true;
            PropertyDescriptors[PROPERTY_BESTSOLUTIOINS_VIEWLIMITED].ReadOnlyFlag = false;
            PropertyDescriptors[PROPERTY_BESTSOLUTIONS_NUMBERSOLUTION].ReadOnlyFlag = false;
		}

        [Browsable(false)]
        public ActionHistory History
        {
            get
            {
                return m_historyContext.History;
            }
        } // History
        [Browsable(false)]
        public bool IsHistoryEnabled
        {
            get
            {
                return m_historyContext.IsHistoryEnabled;
            }
        } // IsHistoryEnabled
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

        [Browsable(false)]
        public ActionHistoryPath GetRootPath()
        {
            // Always uses index 0, so the result is "BestSolution" → "0". This has the same shape
            // as the single-solution wrapper's path for the first entry.
            int collectionIndex = 0;
            return GetRootPath(collectionIndex);
        } // GetRootPath

        [Browsable(false)]
        public static ActionHistoryPath GetRootPath(int collectionIndex)
        {
            ActionHistoryPath rootPath = new ActionHistoryPath("BestSolution");
            rootPath.SetNext(new ActionHistoryPath(collectionIndex.ToString()));
            return rootPath;
        } // GetRootPath

        // functions
        [Browsable(false)]
        public virtual object GetContextByRootPath(ActionHistoryPath path)
        {
            // Delegates to the history context, always passing null as the second argument.
            return m_historyContext.GetContextByRootPath(path, null);
        } // GetContextByRootPath

        protected override void OnPropertyChanged(PropertyChangedArgs args)
        {
            // Unlike the single-solution wrapper, this sets no dirty state; it only refreshes the
            // content and flags the node as selected.
            OnRefreshContent();

            if (m_historyContext != null)
            {

                ((BCBestSolutions)m_historyContext).Selected = true;
            }
        }

        /// <summary>
        /// Deliberately empty, so descriptor-based notifications are ignored and only the
        /// PropertyChangedArgs overload does work.
        /// </summary>
        [Browsable(false)]
        protected override void OnPropertyChanged(System.ComponentModel.PropertyDescriptor propertyDescriptor, System.ComponentModel.PropertyDescriptor parentPropertyDescriptor)
        {
        } // OnPropertyChanged

        [Browsable(false)]
        public Options DataObject
        {
            get
            {
                // Options is read through m_ProblemDef on every access, so a problem assigned
                // through the problem setter takes effect at once. A null m_ProblemDef throws
                // here.
                return m_ProblemDef.Options;
            }
        }
        /////////////////////
        #region Properties
        // 
        [Category("Basic")]
		public string Name
		{
			get
			{
                // The name comes from the base business object, which is assumed to be a
                // BCExplorerBase.
                return ((BCExplorerBase)m_BCBaseObject).Name;
			}
		} // Name

        [Category("Best Solution")]
        public int ViewLimited
        {
            get
            {
                // A null Options falls back to 25.
                if (DataObject == null)
                {
                    return IVIEWLIMITED;
                }
                return DataObject.ViewLimited;
            }
            set
            {
                // Zero or negative values are dropped without any history entry. For example,
                // setting 0 leaves the current value unchanged.
                if (value <= 0)
                {
                    return;
                }
                // The old value is captured before the action runs, so undo can restore it.
                int oldVal = DataObject.ViewLimited;
                ActionHistoryPath rootPath = GetRootPath();
                History.DoAction
                (
                ActionTarget =>
                {
                    DataObject.ViewLimited = value;

                    // A refresh state is posted only when there are solutions to redraw.
                    if (m_ProblemDef.BestSolutions.Count > 0)
                    {
                        OptData_ObjectModify te = new OptData_ObjectModify((BCBestSolutions)m_historyContext, "", ModificationType.Refresh, false);
                        CStateServiceProvider.Instance.SetState(te);
                    }

                    OnPropertyChanged(new PropertyChangedArgs(PROPERTY_BESTSOLUTIOINS_VIEWLIMITED));
                    return true;
                }
                ,
                ActionTarget =>
                {
                    // Undo restores the captured value and follows the same refresh and
                    // notification steps.
                    DataObject.ViewLimited = oldVal;
                    if (m_ProblemDef.BestSolutions.Count > 0)
                    {
                        OptData_ObjectModify te = new OptData_ObjectModify((BCBestSolutions)m_historyContext, "", ModificationType.Refresh, false);
                        CStateServiceProvider.Instance.SetState(te);
                    }
                    OnPropertyChanged(new PropertyChangedArgs(PROPERTY_BESTSOLUTIOINS_VIEWLIMITED));
                    return true;
                }
                );
            }
        }

        [Category("Best Solution")]
        public int NumberSolutions
        {
            get
            {
                // With no Options this falls back to 25, the same constant that ViewLimited uses.
                if (DataObject == null)
                {
                    return IVIEWLIMITED;
                }
                return DataObject.NumSolutions;
            }
            set
            {
                // Zero or negative counts are ignored silently, with no history entry.
                if (value <= 0)
                {
                    return;
                }
                // The old value is captured before DoAction, so undo can restore it.
                int oldVal = DataObject.NumSolutions;
                ActionHistoryPath rootPath = GetRootPath();
                History.DoAction
                (
                ActionTarget =>
                {
                    DataObject.NumSolutions = value;    
                    
                    // As with ViewLimited, the refresh state is posted only when the problem
                    // already has best solutions.
                    if (m_ProblemDef.BestSolutions.Count > 0)
                    {
                        OptData_ObjectModify te = new OptData_ObjectModify((BCBestSolutions)m_historyContext, "", ModificationType.Refresh, false);
                        CStateServiceProvider.Instance.SetState(te);
                    }
                    OnPropertyChanged(new PropertyChangedArgs(PROPERTY_BESTSOLUTIONS_NUMBERSOLUTION));
                    return true;
                }
                ,
                ActionTarget =>
                {
                    // Undo writes back the captured count, then refreshes and notifies in the same
                    // way as the do action.
                    DataObject.NumSolutions = oldVal;
                    if (m_ProblemDef.BestSolutions.Count > 0)
                    {
                        OptData_ObjectModify te = new OptData_ObjectModify((BCBestSolutions)m_historyContext, "", ModificationType.Refresh, false);
                        CStateServiceProvider.Instance.SetState(te);
                    }
                    OnPropertyChanged(new PropertyChangedArgs(PROPERTY_BESTSOLUTIONS_NUMBERSOLUTION));
                    return true;
                }
                );
            }
        }

        #endregion
	}

}
