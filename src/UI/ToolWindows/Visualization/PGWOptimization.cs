/*
 * Exposes an optimization's run settings as a property-grid wrapper over its business object. Each
 * visible property reads the Options of the problem definition found through the editor-window
 * service and writes through undoable History actions. Every getter also recomputes its own
 * descriptor's ReadOnlyFlag, so a setting can be edited only while this optimization's editor
 * window is active and only where the current stop and replication choices allow it. Each change
 * runs OnPropertyChanged, which refreshes the content and publishes an object-modified state,
 * while RefreshProperties recomputes the dependent flags together. Reading DataObject also
 * recounts the included suggested solutions that RunOnlySuggestedSolutions depends on.
 */
using ELDENIA.ADK.UI.BusinessClasses;
using System;
using System.ComponentModel;
using System.Resources;
using ELDENIA.Arena3D.Design;
using ELDENIA.Arena.UI.Visualization;
using ELDENIA.Arena.Logic;
using ELDENIA.ADK.UI.ToolWindows;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.ADK.UI;
using ELDENIA.DataStore.Engine;
using ELDENIA.ADK.UI.States;

namespace ELDENIA.Arena.UI.ToolWindows.Visualization 
{
    [PGWResourceFile("ELDENIA.Arena.UI.Localization.VisOptQuest.PGWOptimization")]
    [PropertyWrapperClass("ELDENIA.Arena3D.Design.Optimization")]
    [PropertyWrapperClass("ELDENIA.Arena.Logic.VDCOptionsSubtree")]
    public class PGWOptimization : PGWBase, IActionHistoryContext 
    {
        /// <summary>
        /// Each string equals the name of a property declared below, and the constructor, the
        /// getters and the change notifications use it to index PropertyDescriptors.
        /// </summary>
        public const string PROPERTY_OPT_NAME = "Name";
        public const string PROPERTY_OPT_SLNLOG = "SolutionsLog";
        public const string PROPERTY_OPT_NUMOFSIM = "NumberOfSimulations";
        public const string PROPERTY_OPT_MSTOP = "ManualStop";
        public const string PROPERTY_OPT_ASTOP = "AutomaticStop";
        public const string PROPERTY_OPT_RUNSUGSLNS = "RunOnlySuggestedSolutions";
        public const string PROPERTY_OPT_TOLERANCE = "Tolerance";
        public const string PROPERTY_OPT_FIXED = "Fixed";
        public const string PROPERTY_OPT_REPLICATIONS = "Replications";
        public const string PROPERTY_OPT_MINREPLICATIONS = "MinimumReplications";
        public const string PROPERTY_OPT_MAXREPLICATIONS = "MaximumReplications";
        public const string PROPERTY_OPT_CONINTPERCENT = "ConfidenceIntervalPercent";
        public const string PROPERTY_OPT_USENUMOFSIM = "UseNumberOfSimulations";
        /// <summary>
        /// Upper bound for the simulation and replication count setters; any value above it, or
        /// below a setter's own lower bound, is dropped without an action or notification.
        /// </summary>
        private const int MAXIMUM = 1000000;
        /// <summary>
        /// Problem definition whose Options back the visible properties; every DataObject read
        /// replaces it when a registered business object has a matching ID.
        /// </summary>
        private ProblemDefinition m_ProblemDef;
        /// <summary>
        /// Number of suggested solutions marked Included at the last DataObject read; while it is
        /// zero, RunOnlySuggestedSolutions stays read-only and reports false.
        /// </summary>
        private int SugSolCount;
        
        /// <summary>
        /// History context supplied by the wrapped business object; History, IsHistoryEnabled and
        /// GetContextByRootPath all forward to it.
        /// </summary>
        protected IActionHistoryContext m_historyContext;

        /// <summary>
        /// The business object is cast to IActionHistoryContext through object, so one that does
        /// not implement the interface makes the constructor throw InvalidCastException. The flags
        /// set here are only starting values that the getters and RefreshProperties overwrite;
        /// run-only-suggested and the minimum and maximum replication counts start read-only.
        /// </summary>
        public PGWOptimization(BCExplorerBase bcObj, bool readOnly) : base(bcObj, readOnly) 
        {
            m_historyContext = (IActionHistoryContext)(object)bcObj;

            PropertyDescriptors[PROPERTY_OPT_NAME].ReadOnlyFlag = false;
            PropertyDescriptors[PROPERTY_OPT_SLNLOG].ReadOnlyFlag = false;
            PropertyDescriptors[PROPERTY_OPT_NUMOFSIM].ReadOnlyFlag = false;
            PropertyDescriptors[PROPERTY_OPT_MSTOP].ReadOnlyFlag = false;
            PropertyDescriptors[PROPERTY_OPT_ASTOP].ReadOnlyFlag = false;
            PropertyDescriptors[PROPERTY_OPT_RUNSUGSLNS].ReadOnlyFlag = true;
            PropertyDescriptors[PROPERTY_OPT_TOLERANCE].ReadOnlyFlag = false;
            PropertyDescriptors[PROPERTY_OPT_FIXED].ReadOnlyFlag = false;
            PropertyDescriptors[PROPERTY_OPT_REPLICATIONS].ReadOnlyFlag = false;
            PropertyDescriptors[PROPERTY_OPT_MINREPLICATIONS].ReadOnlyFlag = true;
            PropertyDescriptors[PROPERTY_OPT_MAXREPLICATIONS].ReadOnlyFlag = true;
            PropertyDescriptors[PROPERTY_OPT_CONINTPERCENT].ReadOnlyFlag = false;
        }

        #region IActionHistoryContext
        [Browsable(false)]
        public ActionHistory History
        {
            get { return m_historyContext.History; }
        }
        [Browsable(false)]
        public bool IsHistoryEnabled
        {
            get { return m_historyContext.IsHistoryEnabled; }
        }
        #endregion 
        
        /// <summary>
        /// Direct access to the cached problem definition; a later DataObject read may replace
        /// whatever is assigned here.
        /// </summary>
        [Browsable(false)]
        public ProblemDefinition problem
        {
            set { m_ProblemDef = value; }
            get { return m_ProblemDef; }
        }

        /// <summary>
        /// Uses collection index 0, so the resulting path is Optimization followed by 0.
        /// </summary>
        [Browsable(false)]
        public ActionHistoryPath GetRootPath()
        {
            Int32 collectionIndex = 0;
            return GetRootPath(collectionIndex);
        }

        /// <summary>
        /// Builds a two-step history path, a root named Optimization whose next element is the
        /// index as text; index 2 gives Optimization then 2.
        /// </summary>
        [Browsable(false)]
        public static ActionHistoryPath GetRootPath(Int32 collectionIndex)
        {
            ActionHistoryPath path = new ActionHistoryPath("Optimization");
            path.SetNext(new ActionHistoryPath(collectionIndex.ToString()));
            return path;
        }

        /// <summary>
        /// Resolves the path through the business object's history context.
        /// </summary>
        [Browsable(false)]
        public virtual Object GetContextByRootPath(ActionHistoryPath path, string objName = null) 
        {
            return m_historyContext.GetContextByRootPath(path, null);
        }

        /// <summary>
        /// Design-layer optimization behind the business object; Name reads and writes it directly,
        /// while every other setting goes through DataObject.
        /// </summary>
        protected ELDENIA.Arena3D.Design.Optimization Data
        {
            get { return (ELDENIA.Arena3D.Design.Optimization)m_BCBaseObject.UnderlyingData; }
        }

        /// <summary>
        /// Runs after each do and undo step. It refreshes the displayed content, then publishes a
        /// DataAccess_ObjectModified state carrying the modification type and property name through
        /// the state service. A Name change also calls the application's refresh action with this
        /// wrapper as sender.
        /// </summary>
        [Browsable(false)]
        protected override void OnPropertyChanged(PropertyChangedArgs args) 
        {
            OnRefreshContent();
            DataAccess_ObjectModified state = new DataAccess_ObjectModified(m_BCBaseObject, args.ModificationType);
            state.ChangedProperty = args.PropertyName;
            ELDENIA.ADK.UI.Services.CStateServiceProvider.Instance.SetState(state);
            if (args.PropertyName == PROPERTY_OPT_NAME) {
                ELDENIA.ADK.UI.Services.ApplicationServiceProvider.Instance.OnRefreshAction(this, null);
            }
        }
        
        /// <summary>
        /// This descriptor-based overload has an empty body; changes in this class are reported
        /// through the PropertyChangedArgs overload instead.
        /// </summary>
        [Browsable(false)]
        protected override void OnPropertyChanged(PropertyDescriptor propertyDescriptor, PropertyDescriptor parentPropertyDescriptor) 
        {
        }

        /// <summary>
        /// Lets outside code report a change: whatever descriptors are passed, it refreshes content
        /// and raises the notification under the SolutionsLog name, which also publishes the
        /// modified state.
        /// </summary>
        [Browsable(false)]
        public void UpdatePropertyChanged(PropertyDescriptor propertyDescriptor, PropertyDescriptor parentPropertyDescriptor)
        {
            OnRefreshContent();
            OnPropertyChanged(new PropertyChangedArgs(PROPERTY_OPT_SLNLOG));
        }

        /// <summary>
        /// The setter replaces Options on the cached problem definition directly, without a history
        /// action.
        /// </summary>
        protected Options DataObject
        {
            set { m_ProblemDef.Options = value; }
            // Finds the registered business object whose ID equals this wrapper's and caches its
            // ProblemdefData, recounts the Included suggested solutions into SugSolCount and
            // returns the Options, or null when no problem definition is cached. The scan repeats
            // on every read, and most getters read this several times.
            get
            {
                EditorWindowsServiceProvider psp = EditorWindowsServiceProvider.Instance;

                foreach (BCExplorerBase var in psp.bcList)
                {
                    if (string.Equals(var.ID, m_BCBaseObject.ID))
                    {
                        BCOptimization optimization = var as BCOptimization; 
                        m_ProblemDef = optimization.ProblemdefData;
                    }
                }

                if (m_ProblemDef != null)
                {
                    // Counts only Included entries: three suggested solutions with two Included
                    // give SugSolCount 2, and an empty list gives 0.
                    Int32 j = 0;
                    for (Int32 i = 0; i < m_ProblemDef.SuggestedSolutions.Count; i++)
                    {
                        if (m_ProblemDef.SuggestedSolutions[i].Included)
                            j++;
                    }
                    SugSolCount = j;
                    return m_ProblemDef.Options;
                }

                return null;
            }
        }

        #region Propiedades Visibles

        [CategoryAttribute("Basic")]
        public string Name 
        {
            get 
            {
                // Name can be edited only while this optimization's editor window is active; every
                // visible getter below starts with the same check.
                if (!IsOptimizationActived())
                {
                    PropertyDescriptors[PROPERTY_OPT_NAME].ReadOnlyFlag = true;
                }
                else
                {
                    PropertyDescriptors[PROPERTY_OPT_NAME].ReadOnlyFlag = false;
                }

                return Data.Name;
            }
            set 
            {
                // Empty or whitespace-only names are ignored and the current name is kept.
                if (value.Trim() == "")
                    return;

                // The old value is captured before the action so the undo step can restore it;
                // every setter below follows this capture-then-DoAction pattern.
                string oldVal = Data.Name;
                ActionHistoryPath root = GetRootPath();
                History.DoAction(
                    s => {
                        Data.Name = value;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_OPT_NAME));
                        return true; },
                    s => {
                        Data.Name = oldVal;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_OPT_NAME));
                        return true; });
            }
        }

        [EditorAttribute(typeof(SolutionLogEditor),
        typeof(System.Drawing.Design.UITypeEditor))]
        [CategoryAttribute("Solutions")]
        public string SolutionsLog 
        {
            get
            {
                if (!IsOptimizationActived())
                {
                    PropertyDescriptors[PROPERTY_OPT_SLNLOG].ReadOnlyFlag = true;
                }
                else
                {
                    PropertyDescriptors[PROPERTY_OPT_SLNLOG].ReadOnlyFlag = false;
                }

                // With no Options available the log path is shown as an empty string.
                if (DataObject != null)
                {
                    return DataObject.SolutionLogFilePath;
                }

                return "";
            }
            // The setter does nothing; the displayed path comes only from
            // Options.SolutionLogFilePath.
            set
            {
            }
        }

        [CategoryAttribute("Stop Options")]
        public bool UseNumberOfSimulations
        {
            get 
            {
                // Also locked while RunOnlySuggestedSolutions is true; ManualStop and
                // AutomaticStop use the same rule.
                if (!IsOptimizationActived() || RunOnlySuggestedSolutions)
                {
                    PropertyDescriptors[PROPERTY_OPT_USENUMOFSIM].ReadOnlyFlag = true;
                }
                else
                {
                    PropertyDescriptors[PROPERTY_OPT_USENUMOFSIM].ReadOnlyFlag = false;
                }

                // Reports false when no Options are available.
                return ((DataObject != null) && (DataObject.IterationCountStop)); 
            }
            set
            {
                bool oldVal = DataObject.IterationCountStop;
                ActionHistoryPath root = GetRootPath();
                History.DoAction(
                    s => {
                        DataObject.IterationCountStop = value;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_OPT_USENUMOFSIM));
                        return true; },
                    s => {
                        DataObject.IterationCountStop = oldVal;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_OPT_USENUMOFSIM));
                        return true; });
            }
        }

        [CategoryAttribute("Stop Options")]
        public int NumberOfSimulations
        {
            get 
            {
                // Editable only when the editor is active, suggested-only runs are off and the
                // simulation-count stop is on; reading those properties here also updates their
                // own flags.
                if (!IsOptimizationActived() || RunOnlySuggestedSolutions || !UseNumberOfSimulations)
                {
                    PropertyDescriptors[PROPERTY_OPT_NUMOFSIM].ReadOnlyFlag = true;
                }
                else
                {
                    PropertyDescriptors[PROPERTY_OPT_NUMOFSIM].ReadOnlyFlag = false;
                }

                return ((DataObject != null) ? DataObject.NumIterations : 0); 
            }
            set
            {
                // Only 1 to 1,000,000 is accepted; for example 0 or 1,000,001 is dropped without
                // an action or notification.
                if ((value < 1) || (value > MAXIMUM))
                {
                    return;
                }
                int oldVal = DataObject.NumIterations;
                ActionHistoryPath root = GetRootPath();
                History.DoAction(
                    s => {
                        DataObject.NumIterations = value;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_OPT_NUMOFSIM));
                        return true; },
                    s => {
                        DataObject.NumIterations = oldVal;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_OPT_NUMOFSIM));
                        return true; });
            }
        }

        [CategoryAttribute("Stop Options")]
        public bool ManualStop
        {
            get 
            {
                if (!IsOptimizationActived() || RunOnlySuggestedSolutions)
                {
                    PropertyDescriptors[PROPERTY_OPT_MSTOP].ReadOnlyFlag = true;
                }
                else
                {
                    PropertyDescriptors[PROPERTY_OPT_MSTOP].ReadOnlyFlag = false;
                }
               
                // With no Options this getter reports true, and AutomaticStop does the same.
                return ((DataObject == null) || (DataObject.ManualStop));
            }
            set
            {
                bool oldVal = DataObject.ManualStop;
                ActionHistoryPath root = GetRootPath();
                History.DoAction(
                    s =>
                    {
                        DataObject.ManualStop = value;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_OPT_MSTOP));
                        return true;
                    },
                    s =>
                    {
                        DataObject.ManualStop = oldVal;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_OPT_MSTOP));
                        return true;
                    });
            }
        }

        [CategoryAttribute("Stop Options")]
        public bool AutomaticStop
        {
            get 
            {
                if (!IsOptimizationActived() || RunOnlySuggestedSolutions)
                {
                    PropertyDescriptors[PROPERTY_OPT_ASTOP].ReadOnlyFlag = true;
                }
                else
                {
                    PropertyDescriptors[PROPERTY_OPT_ASTOP].ReadOnlyFlag = false;
                }

                return ((DataObject == null) || (DataObject.AutoStop)); 
            }
            set
            {
                bool oldVal = DataObject.AutoStop;
                ActionHistoryPath root = GetRootPath();
                History.DoAction(
                    s => {
                        DataObject.AutoStop = value;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_OPT_ASTOP));
                        return true; },
                    s => {
                        DataObject.AutoStop = oldVal;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_OPT_ASTOP));
                        return true; });
            }
        }

        [CategoryAttribute("Stop Options")]
        public bool RunOnlySuggestedSolutions
        {
            get 
            {
                // SugSolCount is filled only by the DataObject getter, so a DataObject read must
                // come before this check for the flag to match the current suggested solutions.
                if (!IsOptimizationActived() || SugSolCount == 0)
                {
                    PropertyDescriptors[PROPERTY_OPT_RUNSUGSLNS].ReadOnlyFlag = true;
                    return false;
                }
                else
                {
                    // A cached problem definition with an empty suggested-solution list also keeps
                    // the property locked and false.
                    if ((m_ProblemDef != null) && m_ProblemDef.SuggestedSolutions.Count > 0)
                    {
                        PropertyDescriptors[PROPERTY_OPT_RUNSUGSLNS].ReadOnlyFlag = false;
                    }
                    else
                    {
                        PropertyDescriptors[PROPERTY_OPT_RUNSUGSLNS].ReadOnlyFlag = true;
                        return false;
                    }
                }

                return ((DataObject != null) && (DataObject.RunSuggestedSolutions)); 
            }
            set
            {
                bool oldVal = DataObject.RunSuggestedSolutions;
                ActionHistoryPath root = GetRootPath();
                History.DoAction(
                    s => {
                        DataObject.RunSuggestedSolutions = value;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_OPT_RUNSUGSLNS));
                        return true; },
                    s => {
                        DataObject.RunSuggestedSolutions = oldVal;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_OPT_RUNSUGSLNS));
                        return true; });
            }
        }

        [CategoryAttribute("Tolerance")]
        public double Tolerance
        {
            get
            {
                if (!IsOptimizationActived())
                {
                    PropertyDescriptors[PROPERTY_OPT_TOLERANCE].ReadOnlyFlag = true;
                }
                else
                {
                    PropertyDescriptors[PROPERTY_OPT_TOLERANCE].ReadOnlyFlag = false;
                }

                if (DataObject != null)
                {
                    return DataObject.Tolerance;
                }

                // Default shown when no Options are available.
                return 0.00001;
            }
            set 
            {
                // Negative tolerances are ignored; zero is accepted.
                if (value < 0)
                {
                    return;
                }
                double oldVal = DataObject.Tolerance;
                ActionHistoryPath root = GetRootPath();
                History.DoAction(
                    s => {
                        DataObject.Tolerance = value;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_OPT_TOLERANCE));
                        return true; },
                    s => {
                        DataObject.Tolerance = oldVal;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_OPT_TOLERANCE));
                        return true; });
            }
        }

        [CategoryAttribute("Replications")]
        public bool Fixed
        {
            get 
            {
                if (!IsOptimizationActived())
                {
                    PropertyDescriptors[PROPERTY_OPT_FIXED].ReadOnlyFlag = true;
                }
                else
                {
                    PropertyDescriptors[PROPERTY_OPT_FIXED].ReadOnlyFlag = false;
                }

                // Each read rewrites Fix from ErrorControl, so Fix is true exactly when
                // ErrorControl is FIXEDREPLICATIONS.
                if (DataObject != null)
                {
                    if (DataObject.ErrorControl == Options.ErrorControlType.FIXEDREPLICATIONS)
                        DataObject.Fix = true;
                    else
                        DataObject.Fix = false;
                    return DataObject.Fix;
                }

                // Without Options the mode is reported as fixed.
                return true;
            }
            set
            {
                bool oldVal = DataObject.Fix;
                ActionHistoryPath root = GetRootPath();
                History.DoAction(
                    s => {
                        // Both the do and undo steps write Fix and ErrorControl together, so the
                        // getter's rewrite from ErrorControl keeps the value just set.
                        DataObject.Fix = value;
                        DataObject.ErrorControl = value ?
                            Options.ErrorControlType.FIXEDREPLICATIONS :
                            Options.ErrorControlType.VARYREPLICATIONS;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_OPT_FIXED));
                        return true; },
                    s => {
                        DataObject.Fix = oldVal;
                        DataObject.ErrorControl = oldVal ?
                            Options.ErrorControlType.FIXEDREPLICATIONS :
                            Options.ErrorControlType.VARYREPLICATIONS;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_OPT_FIXED));
                        return true; });
            }
        }

        [CategoryAttribute("Replications")]
        public int Replications
        {
            get
            {
                if (!IsOptimizationActived())
                {
                    PropertyDescriptors[PROPERTY_OPT_REPLICATIONS].ReadOnlyFlag = true;
                }
                else
                {
                    // The replication count is editable only in fixed mode; the minimum, maximum
                    // and confidence settings below take the opposite flag.
                    PropertyDescriptors[PROPERTY_OPT_REPLICATIONS].ReadOnlyFlag = !Fixed;
                }

                // 3 is shown when no Options are available.
                return ((DataObject != null) ? DataObject.NumFixedReplications : 3);
            }
            set 
            {
                if ((value < 1) || (value > MAXIMUM))
                {
                    return;
                }

                int oldVal = DataObject.NumFixedReplications;
                ActionHistoryPath root = GetRootPath();
                History.DoAction(
                    s => {
                        DataObject.NumFixedReplications = value;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_OPT_REPLICATIONS));
                        return true; },
                    s => {
                        DataObject.NumFixedReplications = oldVal;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_OPT_REPLICATIONS));
                        return true; });
            }
        }

        [CategoryAttribute("Replications")]
        public int MinimumReplications
        {
            get 
            {
                if (!IsOptimizationActived())
                {
                    PropertyDescriptors[PROPERTY_OPT_MINREPLICATIONS].ReadOnlyFlag = true;
                }
                else
                {
                    PropertyDescriptors[PROPERTY_OPT_MINREPLICATIONS].ReadOnlyFlag = Fixed;
                }

                return ((DataObject != null) ? DataObject.NumMinimumReplications : 3);
            }
            set
            {
                // A minimum below 2 is ignored.
                if ((value < 2) || (value > MAXIMUM))
                {
                    return;
                }

                int oldVal = DataObject.NumMinimumReplications;
                ActionHistoryPath root = GetRootPath();
                History.DoAction(
                    s => {
                        DataObject.NumMinimumReplications = value;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_OPT_MINREPLICATIONS));
                        return true; },
                    s => {
                        DataObject.NumMinimumReplications = oldVal;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_OPT_MINREPLICATIONS));
                        return true; });
            }
        }

        [CategoryAttribute("Replications")]
        public int MaximumReplications
        {
            get 
            {
                if (!IsOptimizationActived())
                {
                    PropertyDescriptors[PROPERTY_OPT_MAXREPLICATIONS].ReadOnlyFlag = true;
                }
                else
                {
                    PropertyDescriptors[PROPERTY_OPT_MAXREPLICATIONS].ReadOnlyFlag = Fixed;
                }

                // 6 is shown as the maximum when no Options are available.
                return ((DataObject != null) ? DataObject.NumMaximumReplications : (3 + 3));
            }
            set
            {
                // A maximum below 5 is ignored: 4 is dropped while 5 is stored.
                if ((value < (3 + 2)) || (value > MAXIMUM))
                {
                    return;
                }

                int oldVal = DataObject.NumMaximumReplications;
                ActionHistoryPath root = GetRootPath();
                History.DoAction(
                    s => {
                        DataObject.NumMaximumReplications = value;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_OPT_MAXREPLICATIONS));
                        return true; },
                    s => {
                        DataObject.NumMaximumReplications = oldVal;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_OPT_MAXREPLICATIONS));
                        return true; });
            }
        }

        [CategoryAttribute("Replications")]
        public double ConfidenceIntervalPercent
        {
            get 
            {
                if (!IsOptimizationActived())
                {
                    PropertyDescriptors[PROPERTY_OPT_CONINTPERCENT].ReadOnlyFlag = true;
                }
                else
                {
                    PropertyDescriptors[PROPERTY_OPT_CONINTPERCENT].ReadOnlyFlag = Fixed;
                }

                // Stored as a fraction and shown as a percent, so a stored 0.05 displays as 5.
                return ((DataObject != null) ? (DataObject.ConfidenctErrorPct*100) : 1.0);
            }
            set
            {
                // The two resource managers supply the localized property name and message for the
                // out-of-range error.
                double oldVal = DataObject.ConfidenctErrorPct;
                System.Resources.ResourceManager arenaRm = new ResourceManager("ELDENIA.Arena.UI.Localization.VisOptQuest.ArenaStrings", CServiceManager.Instance.ApplicationResourceAssembly);
                ResourceManager RMgr = new ResourceManager("ELDENIA.Arena.UI.Localization.VisOptQuest.PGWOptimization", CServiceManager.Instance.ApplicationResourceAssembly);
                // Outside 1 to 100 the setter throws ArgumentOutOfRangeException, while the count
                // setters silently ignore bad values.
                if ((value > 100) || (value < 1))
                {
                    string pName = RMgr.GetString(PROPERTY_OPT_CONINTPERCENT);
                    string msgText = string.Format(arenaRm.GetString("STR_OPT_CONFPERCENT"), 1, 100);
                    throw new ArgumentOutOfRangeException(pName, msgText);
                }
                ActionHistoryPath root = GetRootPath();
                History.DoAction(
                    s => {
                        // The percent is rounded to a whole number with midpoints away from zero
                        // and then divided by 100, so 2.5 becomes 3 and is stored as 0.03. The
                        // undo step restores the stored fraction captured before the change.
                        double val = Math.Round(value, MidpointRounding.AwayFromZero);
                        DataObject.ConfidenctErrorPct = val/100;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_OPT_CONINTPERCENT));
                        return true; },
                    s => {
                        DataObject.ConfidenctErrorPct = oldVal;
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_OPT_CONINTPERCENT));
                        return true; });
            }
        }

        [Browsable(false)]
        protected override void RefreshProperties()
        {
            // When the editor is inactive, the replication flags keep whatever their getters last
            // set.
            if (IsOptimizationActived())
            {
                PropertyDescriptors[PROPERTY_OPT_REPLICATIONS].ReadOnlyFlag = !Fixed;
                PropertyDescriptors[PROPERTY_OPT_MINREPLICATIONS].ReadOnlyFlag = Fixed;
                PropertyDescriptors[PROPERTY_OPT_MAXREPLICATIONS].ReadOnlyFlag = Fixed;
                PropertyDescriptors[PROPERTY_OPT_CONINTPERCENT].ReadOnlyFlag = Fixed;
            }

            if (!IsOptimizationActived() || RunOnlySuggestedSolutions)
            {
                PropertyDescriptors[PROPERTY_OPT_ASTOP].ReadOnlyFlag = true;
                PropertyDescriptors[PROPERTY_OPT_MSTOP].ReadOnlyFlag = true;
                PropertyDescriptors[PROPERTY_OPT_USENUMOFSIM].ReadOnlyFlag = true;
            }
            else 
            {
                PropertyDescriptors[PROPERTY_OPT_ASTOP].ReadOnlyFlag = false;
                PropertyDescriptors[PROPERTY_OPT_MSTOP].ReadOnlyFlag = false;
                PropertyDescriptors[PROPERTY_OPT_USENUMOFSIM].ReadOnlyFlag = false;
            }

            if (!IsOptimizationActived() || RunOnlySuggestedSolutions || !UseNumberOfSimulations)
            {
                PropertyDescriptors[PROPERTY_OPT_NUMOFSIM].ReadOnlyFlag = true;
            }
            else
            {
                PropertyDescriptors[PROPERTY_OPT_NUMOFSIM].ReadOnlyFlag = false;
            }
            
            base.RefreshProperties();
        }

        [Browsable(false)]
        private bool IsOptimizationActived() 
        {
            bool ret = false;

            ELDENIA.ADK.UI.Editors.EditorWindow editorW = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;

            if (editorW == null)
            {
                ret = false;
            }
            else
            {
                if (editorW.DataObject.ID != m_BCBaseObject.ID)
                    ret = false;
                else
                    ret = true;
            }

            return ret;
        }

        #endregion
    }
}
