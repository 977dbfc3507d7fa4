/*
 * Hosts one optimization problem for a BCOptimization data object inside an editor window. The
 * constructor subscribes to state-service messages and builds the undo history and a simulation
 * interface. It then fills m_ProblemDefn from a file path, from the object's stored OptQuestData
 * text, or as a new problem, and writes the result back as text. Run, refine and stop requests
 * arrive as state messages and drive m_opt, an Optimization built over m_ProblemDefn and m_simIF,
 * while child list controls in Controls show progress and best solutions. Validation, navigation
 * and undo contexts all read the same m_ProblemDefn and the node tree held by m_optObjManager.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.BusinessClasses;
using System.Diagnostics;
using ELDENIA.ADK.UI.States;
using ELDENIA.Arena.UI.Visualization;
using ELDENIA.Arena.Logic;
using System.ComponentModel;
using ELDENIA.Arena.UI.Services.Visualization;
using ELDENIA.Arena.UI.Visualization.ToolWindows;
using ELDENIA.ADK.UI.Logging;
using ELDENIA.ADK.UI.Services.DependencyProviders;
using ELDENIA.Arena.SimanDataProvider;
using ELDENIA.ADK.UI.Navigation;
using com.opttek.optquest;
using System.IO;
using System.Drawing;
using System.Resources;

namespace ELDENIA.Arena.UI.Visualization
{
    /// <summary>
    /// Registers this class with the ADK editor registration attribute under the two given keys, so
    /// the framework can create this window for matching data objects.
    /// </summary>
    [ELDENIA.ADK.UI.Registration.EditorWndAttribute("OptQuestEditor", "ELDENIA.Arena3D.Design.Optimization")]
    public class OptimizationEditor : EditorWindow, IActionHistoryContext, IArenaOptimizationEditor, IProjectValidation, INavigationService
    {


        #region Controls Factory

        /// <summary>
        /// Keeps one child control per OptObjectType, so that switching between nodes reuses the
        /// same control instance instead of building a new one. A type with no case in the switch
        /// yields null, and null is never cached.
        /// </summary>
        public class ControlFactory
        {
            /// <summary>
            /// Keys are OptObjectType values, boxed to object. Values are the ArenaOptControlBase
            /// instances built by getControl. The dictionary only grows; controls are never removed
            /// or rebuilt.
            /// </summary>
            private Dictionary<object, object> ControlDictionary = null;

            public ControlFactory()
            {
                ControlDictionary = new Dictionary<object, object>();
            }

            /// <summary>
            /// Returns the cached control for controlType and creates and caches it on the first
            /// request. New controls are built with empty strings or nulls and get their content
            /// through loadData. When data is non-null, it is loaded on every call, cached or not,
            /// so a reused control always shows the object passed last.
            /// </summary>
            public ArenaOptControlBase getControl(OptObjectType controlType, object data)
            {
                ArenaOptControlBase control = null;
                // ContainsKey guards the indexer, which would throw KeyNotFoundException for a
                // type not yet cached.
                if (ControlDictionary.ContainsKey(controlType))
                {
                    control = (ArenaOptControlBase)ControlDictionary[controlType];
                }

                if (control == null)
                {
                    switch (controlType)
                    {
                        case OptObjectType.OPTCONTROLS:
                            control = new ArenaVariableListControl("");
                            break;
                        case OptObjectType.OPTRESPONSES:
                            control = new ArenaOutputVariableListControl("", "");
                            break;
                        case OptObjectType.OPTCONSTRAINTS:
                            control = new ArenaConstraintListControl();
                            break;
                        case OptObjectType.OPTOBJECTIVES:
                            control = new ArenaObjectiveListControl();
                            break;
                        case OptObjectType.OPTOPTIMIZATIONS:
                            control = new ArenaSolutionControl();
                            break;
                        case OptObjectType.OPTRANKANDSELECT:
                            control = new ArenaRankAndSelectControl(null);
                            break;
                        case OptObjectType.OPTREPLICATIONS:
                            control = new ArenaAddReplicationsControl(null);
                            break;
                        case OptObjectType.OPTBESTSOLUTION:
                            control = new ArenaDisplayOneSolutionControl(null, -1, null);
                            break;
                        case OptObjectType.OPTBESTSOLUTIONS:
                            // With both arguments null, the casts pick the constructor overload
                            // that takes a ProblemDefinition and an Optimization.
                            control = new ArenaPostOptimizationControl((ProblemDefinition)null, (Optimization)null);
                            break;
                        case OptObjectType.OPTSUGSOLUTIONS:
                            control = new ArenaSuggestedSolutionsControl();
                            break;
                    }

                    // Only real controls are stored. An unmatched type therefore goes through the
                    // switch again on each call and keeps returning null.
                    if (control != null)
                    {
                        ControlDictionary.Add(controlType, control);
                    }
                }

                // Loading happens after caching, so a loadData exception leaves the control in the
                // cache but returns nothing to the caller.
                if (data != null && control != null) control.loadData(data);
                return control;
            }
        }

        #endregion

        #region Class Variables and Properties


        /// <summary>
        /// The data object type handled by this editor.
        /// </summary>
        public const string EditorWindowID = "Optimization";

        /// <summary>
        /// File path shown in the window title. It holds the STR_NEWFILENAME resource text for a
        /// new, unsaved problem, which SaveOptFile checks to decide between Save and Save As.
        /// </summary>
        protected string m_CurrentFile;
        /// <summary>
        /// The problem being edited. LoadOptData, LoadProblemFromData and NewOptFile each replace
        /// it with a new ProblemDefinition. m_simIF, m_opt, validation and the undo contexts all
        /// read from it.
        /// </summary>
        protected ProblemDefinition m_ProblemDefn;
        /// <summary>
        /// Optimization for the current problem. It stays null until OptObjectRun creates one, and
        /// loads or a failed validation set it back to null. OptInProgress and StopOptimization
        /// read it.
        /// </summary>
        protected Optimization m_opt;

        /// <summary>
        /// Simulation interface, created once in InitLoad. Each load points its ProblemDefn
        /// property at the new problem before calling Init.
        /// </summary>
        protected SimulationIF m_simIF;
        /// <summary>
        /// Undo and redo list for this window. m_history_Updated compares its LastDoneIndex with
        /// m_historyApplyChangesIndex to set Dirty.
        /// </summary>
        private ActionHistory m_history;
        private CDataAccessServiceProvider m_dsp;  // Document Service Object This is used to validate a Design.
        private ArenaServiceProvider m_asp; // Arena Service Provider Object, used to get/set info in ArenaEditor
        /// <summary>
        /// True until the first selection of the optimization root node.
        /// OptObjectManager_SelectedObjectChanged then opens the initial nodes once and clears the
        /// flag.
        /// </summary>
        private bool m_bFirstLoad;

        /// <summary>
        /// Row key that OptObjectManager_SelectedObjectChanged passes to the active control's
        /// SelectCurrentRow. CurrentItemName sets it.
        /// </summary>
        private string m_strCurrentItemName;

        /// <summary>
        /// The control passed to LoadControl most recently.
        /// </summary>
        public Control m_CurControl;

        /// <summary>
        /// Holds a reference to the currently opened child editor.
        /// </summary>
        protected Control m_currentEditor;

        /// <summary>
        /// Updated only by ResizeForms, and only when the window has no Parent.
        /// </summary>
        protected Size m_childSize;

        protected object m_currentEditorObject;

        /// <summary>
        /// The loading form shown while a problem loads. It is hidden and set to null after a
        /// successful load, and LoadProblemFromData takes its status delegate from it.
        /// </summary>
        protected LoadingFileForm m_LoadFileForm;
        protected IVariableForm m_VariableEditor;
        protected IConstraintForm m_ConstraintEditor;
        protected IObjectiveEditor m_ObjectiveEditor;
        protected ISolutionEditorForm m_SolutionEditor;

        /// <summary>
        /// Data object this editor edits. Its OptQuestData string is the saved form of
        /// m_ProblemDefn, and its ID is used to filter state messages meant for other optimization
        /// editors.
        /// </summary>
        protected BCOptimization m_Data;

        /// <summary>
        /// Tree of BC objects for this problem. Selection, marking, editing, deletion, validation
        /// targets and navigation all look up nodes through it.
        /// </summary>
        private OptObjectManager m_optObjManager;

        /// <summary>
        /// Singleton state service. Every subscription made in the constructor is removed in
        /// Dispose.
        /// </summary>
        private CStateServiceProvider SSP;

        /// <summary>
        /// Per-window cache of child controls, exposed through GetControl.
        /// </summary>
        private ControlFactory m_ControlFactory;

        /// <summary>
        /// Designer container. InitializeComponent adds nothing to it, so it stays null unless set
        /// elsewhere.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// Sets up in a fixed order: state subscriptions, the form, history, service singletons and
        /// the object manager come first. InitLoad then creates the simulation interface, and only
        /// after that is the problem loaded, because the load methods call into m_simIF. A
        /// successfully loaded problem is attached to m_Data and serialized back into OptQuestData;
        /// a failed load clears m_Data.bImport instead.
        /// </summary>
        public OptimizationEditor(EditorWindowsServiceProvider ewsp, BCOptimization data)
            : base(ewsp, data)
        {
            // Debug output stays off while the problem loads. NewOptFile and LoadProblemFromData
            // turn it on again once a load succeeds.
            OptQuestEx.ShowDebug = false;
            m_Data = data;

            m_ControlFactory = new ControlFactory();
            // Subscribe to become stateservice to node select. 
            SSP = CStateServiceProvider.Instance;
            // Each handler here is paired with an UnsubscribeState call in Dispose that uses the
            // same key, type or string. A new subscription needs a matching removal there.
            SSP.SubscribeState(OptNodeSelect_ObjectChange, typeof(StateNodeOpt));
            SSP.SubscribeState(OptList_ObjectSave, typeof(StateOptList));
            SSP.SubscribeState(OptState_ObjcectRun, typeof(OptStateRunSucce));
            SSP.SubscribeState(OptState_ObjcectRefine, typeof(OptStateRefineSucce));
            SSP.OptObjectStop += OptState_ObjcecStop;
            // Mark columns include status.
            SSP.SubscribeState(OnOptToolbox_OptItem, "OptToolbox_OptItem");
            // to detect the Object is cellCollection or not.
            SSP.SubscribeState(ObjectIsArray_Update, "ArrayObjectState");

           
            InitializeComponent();

            // We initialize a new ActionHistory for this window...
            m_history = new ActionHistory();
            // The handler keeps Dirty in line with the undo position. Dispose removes it again.
            m_history.Updated += new Action<ActionHistory, ActionHistoryUpdateType>(m_history_Updated);

            m_asp = ArenaServiceProvider.Instance;

            m_dsp = CDataAccessServiceProvider.Instance;

            m_opt = null;
            m_simIF = null;

            m_bFirstLoad = true;
 
            m_CurControl = null;

            // The manager gets the same service provider and data object as the window, so its
            // node IDs belong to this optimization.
            m_optObjManager = new OptObjectManager(ewsp, data);
          
            // This class handles all of the Selection Changed code from the treeView's that work with OptObjectManager
            //
            m_optObjManager.SelectedObjectChanged += OptObjectManager_SelectedObjectChanged;
            // InitLoad must run before any load branch below, because LoadProblemFromData and
            // NewOptFile call Init and LoadModelData on m_simIF.
            InitLoad();

            // Chooses the source. A non-empty strFileName is read as a file path (bPath true). An
            // empty name with blank OptQuestData starts a new problem. Otherwise the stored text
            // is converted by ModifyStringToProblem and parsed as text (bPath false).
            if (!string.Equals(data.strFileName, ""))
            {
                LoadOptData(data.strFileName, true);

            }
            // check it is the new Optimization
            else if (string.IsNullOrWhiteSpace(m_Data.Data.OptQuestData))
            {
                NewOptFile();
            }
            else
            {
                // The stored string is passed through ModifyStringToProblem before parsing;
                // OnApplyChanges and the export handlers store text produced by
                // ModifyStringFromProblem.
                string opt = OptFile.ModifyStringToProblem(m_Data.Data.OptQuestData);
                LoadOptData(opt, false);
            }

            // LoadFailed is set by a read error, by SimulationIF Init, or by StopFileLoad, and it
            // decides whether the problem is published to m_Data.
            if (!m_ProblemDefn.LoadFailed)
            {
                // Publishing the problem and manager on m_Data lets the state handlers of other
                // editors reach this problem through the data object, for example in
                // OptNodeSelect_ObjectChange.
                m_Data.ProblemdefData = m_ProblemDefn;
                m_Data.OptObjManager = this.OptObjManager;
                // Writes the loaded problem back as text, so OptQuestData matches what this editor
                // holds from the start.
                m_Data.Data.OptQuestData = OptFile.ModifyStringFromProblem(m_ProblemDefn);
            }
            else
                m_Data.bImport = false;

        }




        #region Resource Manager
        /// <summary>
        /// Only when disposing is true, removes every subscription made in the constructor with the
        /// same handler and key, so the singleton state service keeps no reference to a closed
        /// editor. The object manager is unhooked from the selection handler before it is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                if (OptObjManager != null)
                {
                    OptObjManager.SelectedObjectChanged -= OptObjectManager_SelectedObjectChanged;
                    OptObjManager.Dispose();
                }

                SSP.UnsubscribeState(OptNodeSelect_ObjectChange, typeof(StateNodeOpt));
               
                SSP.UnsubscribeState(OptList_ObjectSave, typeof(StateOptList));

                SSP.UnsubscribeState(OptState_ObjcectRun, typeof(OptStateRunSucce));
                SSP.UnsubscribeState(OptState_ObjcectRefine, typeof(OptStateRefineSucce));
                SSP.OptObjectStop -= OptState_ObjcecStop;

                SSP.UnsubscribeState(OnOptToolbox_OptItem, "OptToolbox_OptItem");
                SSP.UnsubscribeState(ObjectIsArray_Update, "ArrayObjectState");

                if (m_history != null)
                {
                    // Removal with a new delegate works because delegate equality compares the
                    // target object and method, not the instance.
                    m_history.Updated -= new Action<ActionHistory, ActionHistoryUpdateType>(m_history_Updated);
                    m_history = null;
                }
            }

            base.Dispose(disposing);
        }



        #endregion

        /// <summary>
        /// Maps the active child control's type to a help topic file and asks the help service to
        /// open it. When no type matches, or the service reports failure, it falls back to
        /// m_instance.HelpTopic when that is set. The base handler runs in every case.
        /// </summary>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {

            if (this.ActiveControl != null)
            {
                string helpTopic = null;
                // The first matching type in this chain wins, so the order of the checks matters
                // for any control that matches more than one of them.
                if (base.ActiveControl is ArenaVariableListControl)
                    helpTopic = "Controls.htm";

                else if (base.ActiveControl is ArenaConstraintListControl)
                    helpTopic = "Constraints_window.htm";

                else if (base.ActiveControl is ArenaPostOptimizationControl)
                    helpTopic = "Best_Solutions.htm";

                else if (base.ActiveControl is ArenaObjectiveListControl)
                    helpTopic = "Objectives_Summary.htm";

                else if (base.ActiveControl is ArenaSolutionControl)
                    helpTopic = "Optimization_Progress.htm";

                else if (base.ActiveControl is ArenaOutputVariableListControl)
                    helpTopic = "Responses.htm";

                else if (base.ActiveControl is ArenaSuggestedSolutionsControl)
                    helpTopic = "Suggested_solutions_window.htm";

                // Handled takes the help service's return value, so a failed open lets the
                // fallback below try again.
                if (helpTopic != null)
                {
                    hevent.Handled = CHelpServiceProvider.Instance.OpenContextHelp(helpTopic);
                }
                
            } 
            
         
            // Runs for a missing active control, a control type with no topic, or a failed open.
            if (!hevent.Handled && m_instance != null && m_instance.HelpTopic != null)
            {
                hevent.Handled = CHelpServiceProvider.Instance.OpenContextHelp(m_instance.HelpTopic);
            }

            base.OnHelpRequested(hevent);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The current problem. It is replaced on every load, so callers should not keep the
        /// reference across loads.
        /// </summary>
        public ProblemDefinition OptProblem
        {
            get { return m_ProblemDefn; }
        }

        /// <summary>
        /// Gets the OptObjectManager of this editor
        /// </summary>
        public OptObjectManager OptObjManager
        {
            get { return m_optObjManager; }
        }



        /// <summary>
        /// Sets the Opt member variable for this editor
        /// </summary>
        public Optimization Opt
        {
            // Opt and OptData expose the same field; Opt can also replace it from outside the
            // editor.
            get { return m_opt; }
            set { m_opt = value; }
        }

        /// <summary>
        /// Gets the Optmizaion of the editor.
        /// </summary>
        public Optimization OptData
        {
            get { return m_opt; }
        }

        /// <summary>
        /// Delegates to this window's ControlFactory, so each window has its own control instances.
        /// </summary>
        public ArenaOptControlBase GetControl(OptObjectType controlType, object data)
        {

            return m_ControlFactory.getControl(controlType, data);
        }

        /// <summary>
        /// Base name of the localized string set that every ResourceManager in this class loads
        /// from the application resource assembly. It is virtual, so a subclass can supply another
        /// set.
        /// </summary>
        protected virtual string MyStrings
        {
            get { return "ELDENIA.Arena.UI.Localization.VisOptQuest.OptimizationEditorStrings"; }
        }

        /// <summary>
        /// Reflects only the size recorded by ResizeForms when the window had no Parent.
        /// </summary>
        public System.Drawing.Size ChildSize
        {
            get { return m_childSize; }
        }

        public string CurrentFile
        {
            get { return m_CurrentFile; }
            set { m_CurrentFile = value; }
        }

        /// <summary>
        /// False when no Optimization has been created yet, so callers can test it before any run.
        /// </summary>
        public bool OptInProgress
        {
            get
            {
                if (m_opt == null) return false;
                else
                    return m_opt.OptimizationRunning;
            }
        }

        #endregion

        #region Initialization and Cleanup

        /// <summary>
        /// When another process with this process's name is running, shows a message and returns
        /// before m_simIF is created. Otherwise reads the config file, fills the recent-file list,
        /// restores the window state and creates and connects the simulation interface. Exceptions
        /// are reported, not rethrown.
        /// </summary>
        protected void InitLoad()
        {
            ResourceManager resources = null;

            try
            {
                if (ApplicationIsRunning())
                {
                    resources = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
                    MessageBox.Show(resources.GetString("STR_APPRUNNING"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                ConfigSettings data = new ConfigSettings();
                OptFile.ReadConfigFile(ref data);

                // Entries are added from RecentFile4 down to RecentFile1. OnClosing writes the
                // four values back from RecentFileClass into the config.
                RecentFileClass.Add(data.RecentFile4);
                RecentFileClass.Add(data.RecentFile3);
                RecentFileClass.Add(data.RecentFile2);
                RecentFileClass.Add(data.RecentFile1);

                // If was maximized last time, then reopen maximized.
                //

                if (data.WindowMaximized)
                {
                    this.WindowState = FormWindowState.Maximized;
                }
                else
                {
                    // A saved width of zero or less means no usable bounds, and the designer size
                    // is kept.
                    if (data.WindowBounds.Width > 0)
                        this.DesktopBounds = data.WindowBounds;
                }

                // Init Simulation Interface Object
                // 

                m_simIF = new SimulationIF(m_ProblemDefn);
                // SimulationIF is created with whatever m_ProblemDefn holds at this point. The
                // load methods then assign the new problem through its ProblemDefn property before
                // calling Init.
                m_simIF.Connect();
            }
            catch (Exception error)
            {
                OptQuestEx.ShowException(error);
            }
        }

        /// <summary>
        /// Returns true when any process with the same name as this one has a different Id. Errors
        /// from the process query are reported, and the method then returns false.
        /// </summary>
        protected bool ApplicationIsRunning()
        {
            try
            {
                Process currProcess = Process.GetCurrentProcess();
                Process[] appInstances = Process.GetProcessesByName(currProcess.ProcessName);

                //just check if there is a process running with the current processname
                //excluding the current process
                foreach (Process p in appInstances)
                {
                    // The current process appears in its own name list, so the Id comparison is
                    // what excludes it.
                    if (p.Id != currProcess.Id) return true;
                }
            }
            catch (Exception error)
            {
                OptQuestEx.ShowException(error);
            }
            return false;
        }

        /// <summary>
        /// Has an empty body. DisplayProblem calls it after sorting the problem.
        /// </summary>
        protected void InitEditors()
        {

        }


        #endregion

        #region Resize Event Handlers

        /// <summary>
        /// Runs ResizeForms after the base has applied the new size.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            ResizeForms();
        }

        /// <summary>
        /// Skips minimized windows. With a Parent, it sizes the client area to the parent's and
        /// returns without touching m_childSize; without one, it records the current client size in
        /// m_childSize.
        /// </summary>
        protected virtual void ResizeForms()
        {
            if (WindowState == FormWindowState.Minimized)
                return;

            if (Parent != null)
            {
                ClientSize = Parent.ClientSize;
                return;
            }

            // Fall back in case Parent was null for whatever reason.
            //
            m_childSize = ClientSize;
        }

        #endregion

        #region IOptimizationEditor implementation

        /// <summary>
        /// Empty IArenaOptimizationEditor members, down to EditVariable: calls through the
        /// interface have no effect in this editor.
        /// </summary>
        public void EnableRefineSolutionsMenuAndToolbar(bool value)
        {
            // Do Nothing
        }

        public void AddOneSolutionDetailNode(int solution, Optimization opt)
        {
            // Do Nothing
        }

        /// <summary>
        /// Shows an editor for the given list of variables.
        /// </summary>
        /// <param name="varList">The list of variables to edit.</param>
        public void EditVariableList(List<DecisionVariable> varList)
        {
        }



        /// <summary>
        /// Ends editing for the currently active editor.
        /// </summary>
        public void EndEdit()
        {
            // Do Nothing
        }

        public void EndDisplayOneSolution()
        {
            // Do Nothing
        }

        public void AddNewConstraint()
        {

        }

        public void EditConstraint(Constraint con)
        {

        }

        public void DeleteConstraint(Constraint con)
        {

        }

        public void AddNewObjective()
        {

        }

        public void EditObjective(Objective obj)
        {

        }

        public void DeleteObjective(Objective obj)
        {

        }


        public void AddNewSuggestedSolution()
        {

        }

        public void AddSuggestedSolutionFromOptimization(SuggestedSolution solution)
        {

        }

        public void EditSuggestedSolution(SuggestedSolution sol)
        {

        }

        public void DeleteSuggestedSolution(SuggestedSolution solution)
        {

        }

        public void EditVariable(DecisionVariable var)
        {

        }



        /// <summary>
        /// This method is called when the "RunMoreIterations" button is pressed.
        /// </summary>
        /// <param name="numIterations">The number of iterations to add to the original optimization.</param>
        public void RunMoreIterations(int numIterations)
        {
            // Needs an m_opt from an earlier run. The call is blocking, and any exception,
            // including a null m_opt, is reported through OptQuestEx.
            try
            {
                // The progress panel gets back the callbacks a refine cleared; after the run the
                // best solutions are listed again, as after a run or a refine.
                foreach (Control ctrl in Controls)
                    if (ctrl is ArenaSolutionControl)
                        ((ArenaSolutionControl)ctrl).Opt = m_opt;
                // Runs the extra iterations on the existing Optimization, so earlier results stay
                // part of the same run.
                m_opt.RunMoreIterations(numIterations);
                foreach (Control ctrl in Controls)
                    if (ctrl is ArenaSolutionControl)
                    {
                        // Old best-solution entries are removed from the object manager before
                        // each solution control reads the best solutions again.
                        OptObjManager.RemoveBestSolutionFromManager();
                        ((ArenaSolutionControl)ctrl).SetBestSolutionsValue();
                    }
            }
            catch (Exception error)
            {
                OptQuestEx.ShowException(error);
            }
        }

        /// <summary>
        /// This method is called when the "RunMoreReplications" button is pressed.
        /// </summary>
        /// <param name="numReplications">The number of replications to add.</param>
        /// <param name="numSolutions">The number of solultions to generate.</param>
        public void RunMoreReplications(int numReplications, int numSolutions)
        {
            // Clears the display, status and rank-and-select callbacks on m_opt, so only the
            // replications path reports during this run. Each replications control is reset before
            // the blocking call and told when it has finished. Afterwards the post-optimization
            // and solution controls refresh their best-solution lists. Exceptions are reported,
            // not rethrown.
            try
            {
                m_opt.DisplaySubroutine = null;
                m_opt.StatusSubroutine = null;
                m_opt.RankAndSelectDisplaySubroutine = null;
                // The solution count is set on m_opt before the run, as well as being passed to
                // RunMoreReplications.
                m_opt.ReplicationSolutionCount = numSolutions;
                foreach (Control ctrl in Controls)
                {
                    if (ctrl is ArenaAddReplicationsControl)
                    {

                        ((ArenaAddReplicationsControl)ctrl).InitForm();
                    }
                }

                // Blocks until the replications finish. The completion loop below runs only if no
                // exception is thrown.
                m_opt.RunMoreReplications(numReplications, numSolutions);

                foreach (Control ctrl in Controls)
                {
                    if (ctrl is ArenaAddReplicationsControl)
                    {
                        ((ArenaAddReplicationsControl)ctrl).ReplicationsComplete();
                    }
                    if (ctrl is ArenaPostOptimizationControl)
                    {
                        ((ArenaPostOptimizationControl)ctrl).RefreshBestSolutions();
                    }
                    if (ctrl is ArenaSolutionControl)
                    {
                        ((ArenaSolutionControl)ctrl).SetBestSolutionsValue();
                    }
                }
            }
            catch (Exception error)
            {
                OptQuestEx.ShowException(error);
            }
        }

        /// <summary>
        /// This method is faciliate the call of the rank and select method.
        /// </summary>
        public void RunRankAndSelect(double IZone, double probability, int maxReplications, int numSolutions)
        {
            // Mirrors RunMoreReplications, except that it clears ReplicationDisplaySubroutine
            // instead of the rank-and-select callback. Each rank-and-select control is reset
            // before the run, and the same best-solution refreshes follow it.
            try
            {
                m_opt.DisplaySubroutine = null;
                m_opt.StatusSubroutine = null;
                m_opt.ReplicationDisplaySubroutine = null;

                // The number of solutions is stored on m_opt before the run starts.
                m_opt.RankSelectSolutionCount = numSolutions;

                foreach (Control ctrl in Controls)
                {
                    if (ctrl is ArenaRankAndSelectControl)
                    {
                        // reinit the form
                        ((ArenaRankAndSelectControl)ctrl).InitForm();
                    }
                }

                // IZone and probability go to the engine as given. RunRefineAdvanced passes the
                // probability as a fraction, for example 0.95.
                m_opt.RunRankAndSelect(IZone, probability, maxReplications, numSolutions);

                foreach (Control ctrl in Controls)
                {
                    if (ctrl is ArenaRankAndSelectControl)
                    {
                        //show the "close" button
                        ((ArenaRankAndSelectControl)ctrl).RankAndSelectComplete();

                    }
                    if (ctrl is ArenaPostOptimizationControl)
                    {
                        ((ArenaPostOptimizationControl)ctrl).RefreshBestSolutions();

                    }
                    if (ctrl is ArenaSolutionControl)
                    {
                        ((ArenaSolutionControl)ctrl).SetBestSolutionsValue();
                    }
                }
            }
            catch (Exception error)
            {
                OptQuestEx.ShowException(error);
            }

        }

        /// <summary>
        /// Part of the refine process.  This method determines which refine method was chosen,
        /// and grabs the applicable data from he ProblemDefinition to be used in the refine methods.
        /// </summary>
        private void RunRefineAdvanced()
        {
            // Reads the refine settings, which are stored as strings on
            // ProblemDefinition.RefineSolutions, converts them and starts the chosen refine. Only
            // the two listed refine types do anything; any other value falls through the switch.
            // Conversion errors are reported, with OptQuest exceptions shown through their own
            // reporter.
            try
            {
                RefineAdvancedOpt refineType = m_ProblemDefn.RefineSolutions.RefineType;

                switch (refineType)
                {
                    case RefineAdvancedOpt.RUNMOREREPILICATIOS:
                        {
                            // Convert.ToInt32 throws FormatException for text that is not a
                            // number, and the general catch below reports it.
                            int additional = Convert.ToInt32(m_ProblemDefn.RefineSolutions.strAdditional);
                            int quantity = Convert.ToInt32(m_ProblemDefn.RefineSolutions.strBest_RunMore);

                            this.RunMoreReplications(additional, quantity);
                            break;
                        }
                    case RefineAdvancedOpt.RUNRANKANDSELECT:
                        {
                            double indifference = Convert.ToDouble(m_ProblemDefn.RefineSolutions.strIndifference);
                            // The probability text must contain a percent sign; only the part
                            // before it is used. Without a sign, IndexOf returns -1 and Substring
                            // throws.
                            string probablility = m_ProblemDefn.RefineSolutions.strProbability.Substring(
                                                    0, m_ProblemDefn.RefineSolutions.strProbability.IndexOf("%"));
                            // For "95%" the substring is "95", which becomes 95.0 and then 0.95
                            // after dividing by 100.
                            double Probability = Convert.ToDouble(probablility) / 100;

                            int maximum = Convert.ToInt32(m_ProblemDefn.RefineSolutions.strMax);
                            int solutions = Convert.ToInt32(m_ProblemDefn.RefineSolutions.strBest_RunRank);

                            this.RunRankAndSelect(indifference, Probability, maximum, solutions);

                            break;
                        }
                }
            }
            catch (COptQuestException oqe)
            {
                OptQuestEx.ShowOQExException(oqe);
            }
            catch (Exception error)
            {
                OptQuestEx.ShowException(error);
            }
        }


        #endregion

        #region Child Editor Methods

        /// <summary>
        /// Always sets the icon through SetEditorWindowIcon.
        /// </summary>
        protected override void RefreshEditorWindowIcon()
        {
           
            SetEditorWindowIcon();
        }


        /// <summary>
        /// Called whenever we need to change the currently visible control on this editor window.
        /// If the control passed in is already loaded (is found in this control's Controls collection)
        /// then it is just set visible.
        /// If the control is not yet loadded, then it is added to the Controls collection.
        /// In all cases, the current control is set to Visible.
        /// </summary>
        /// <param name="control">A control to use as the form to display data in, and allow editing on.  Is generaly a child editor control.</param>
        public void LoadControl(Control control)
        {
            // A control already in Controls is refreshed instead of added again. Adding it raises
            // ControlAdded, whose handler hides the child's buttons, so that hiding happens once
            // per control.
            bool fFound = Controls.Contains(control);

            if (!fFound)
            {
                Controls.Add(control);
            }
            else
            {
                if (control is ArenaOptControlBase)
                    ((ArenaOptControlBase)control).RefreshControl();
            }

            // The control is docked to fill the window and shown before ResizeForms runs.
            control.Dock = DockStyle.Fill;

            control.Visible = true;

            // ResizeForms runs before BringToFront. BringToFront moves the control to index 0 of
            // Controls, which is why SaveEditorChanges, SaveIncludeChanges, PrintGrids and
            // OptObjectRun treat Controls[0] as the current control.
            ResizeForms();
            control.BringToFront();
            ((ControlForm)control).Activate();

            // Every control passed in must derive from ControlForm, because the Activate call
            // above casts to it and throws otherwise.
            this.ActiveControl = control;
            
            // Kept on m_CurControl as well as ActiveControl.
            m_CurControl = control;
        }

        /// <summary>
        /// Given a row index from a DataGridView, Select an object for that row to tell the other stateobjects about this object
        /// </summary>
        /// <param name="obj"></param>

        public void SelectObjectInRow(object obj)
        {
            // Maps a grid row's object to its BC node. An object with no node returns quietly.
            // Otherwise an Application_CurrentObject state is published twice, each time with a
            // new object marked with IgnoreSender(this).
            try
            {
                BCBase oseObj = OptObjManager.SelectBCObjct(obj);
                // An object with no node in the manager publishes nothing.
                if (oseObj == null) return; 

                for (int i = 0; i < 2; i++)
                {
                    Application_CurrentObject cuobj = new Application_CurrentObject(oseObj, this);
                    cuobj.IgnoreSender(this);
                    SSP.SetState(cuobj);
                }
            }
            catch (Exception error)
            {
                OptQuestEx.ShowException(error);
            }
        }



        // get the current object name when change the selectbluewedge value
        // if gridview'column hearder includ the value, must keep the value.
        private string CurrentItemName(BCOptObjectBase objbc)
        {
            // Builds the row key for the active grid. For controls and responses it is the name up
            // to the character before the first "(": for "Quantity (Resource)" IndexOf gives 9 and
            // Substring(0, 8) gives "Quantity". Such names must contain "(" after at least one
            // character. Constraints, objectives and suggested solutions use the full name.
            string strvariablename = "";
            if (objbc as BCOptControl != null || objbc as BCOptResponse != null)
            {
                strvariablename = objbc.Name.Substring(0, objbc.Name.IndexOf("(") - 1);
                m_strCurrentItemName = strvariablename;
            }
            if ((objbc as BCOptConstraint != null) || (objbc as BCOptObjective != null) || (objbc as BCOptSuggestedSolution != null))
            {
                strvariablename = objbc.Name;
                m_strCurrentItemName = strvariablename;
            }
            if (objbc as BCBestSolution != null)
            {
                m_strCurrentItemName = (objbc as BCBestSolution).iSolution.ToString();
            }

            return m_strCurrentItemName = strvariablename;
        }

        #endregion

        #region Public Methods

        // Mark the data in the datagrid.
        public void MarkincludedColumn(object obj, bool bInclude)
        {
            // Finds the BC node for one grid object and marks it as included or excluded by its
            // own ID. Objects with no node are ignored.
            BCOptObjectBase objbc = OptObjManager.SelectBCObjct(obj);
            if (objbc == null) return;

            objbc.MarkBCObjBase(objbc.ID, bInclude);

        }

        public void MarkincludedColumns(List<object> objs)
        {
            // An empty list returns first, because objs[0] below decides which collection node is
            // used.
            if (objs.Count == 0) return;

            BCOptObjectBase objbc = null;
            // Find the Bcoptimization that is the current editor.
            EditorWindow editorOpt = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;

            // Acts only when the active editor window is an optimization editor, and uses that
            // window's manager, not necessarily this one.
            if (editorOpt != null && string.Equals(editorOpt.DataObject.Type, EditorWindowID))
            {
                // Get BCOptControls ,depend on the object type.
                foreach (BCOptObjectBase objbase in ((OptimizationEditor)editorOpt).OptObjManager.bcObjList)
                {
                    // The type of the first object picks the collection node: variables,
                    // constraints, responses, suggested solutions or best solutions. The first
                    // match ends the search. A list that starts with any other type leaves objbc
                    // null and returns.
                    if (objs[0] is DecisionVariable && objbase is BCOptControls)
                    {
                        objbc = objbase;
                        break;
                    }
                    if (objs[0] is Constraint && objbase is BCOptConstraints)
                    {
                        objbc = objbase;
                        break;
                    }
                    if (objs[0] is OutputVariable && objbase is BCOptResponses)
                    {
                        objbc = objbase;
                        break;
                    }
                    if (objs[0] is SuggestedSolution && objbase is BCOptSuggestedSolutions)
                    {
                        objbc = objbase;
                        break;
                    }
                    if (objs[0] is BestSolution && objbase is BCBestSolutions)
                    {
                        objbc = objbase;
                        break;
                    }

                }
                if (objbc == null) return;

                // The whole list is passed to the collection node found for its first element.
                objbc.MarkBCObjsBase(objs);
            }

        }

        /// <summary>
        /// Creates or finds one array-element variable or response for the given indices. It
        /// returns null for a non-array source, for any other object type, or after a reported
        /// error. For a duplicate selection it returns the element already in the problem.
        /// </summary>
        public object AddArrayElement(object obj, int iIndex1, int iIndex2)
        {

            try
            {

                if (obj is DecisionVariable)
                {
                    DecisionVariable var = obj as DecisionVariable;
                    // Array elements can only be created from a variable whose ArrayType is
                    // ARRAY (a whole array). For any other type the method returns null and nothing is added.
                    if (var.SimulationVar.ArrayType != SimulationVariable.ArenaVarElementType.ARRAY)
                    {
                        return null;
                    }

                    // AddArrayElementVariable is an explicit interface implementation, so it can
                    // only be called through an IArenaOptimizationEditor reference.
                    IArenaOptimizationEditor iss = this;
                    DecisionVariable varNew= iss.AddArrayElementVariable(var, iIndex1, iIndex2);
                    return varNew;
                   
                }
                if (obj is OutputVariable)
                {
                    OutputVariable var = obj as OutputVariable;
                    // Same rule for responses: only a source whose ArrayType is ARRAY can produce
                    // elements.
                    if (var.SimulationOutput.ArrayType != SimulationOutput.ArenaOutElementType.ARRAY)
                    {
                        return null;
                    }

                    IArenaOptimizationEditor iss = this;
                    OutputVariable varNew = iss.AddArrayElementOutputVariable(var, iIndex1, iIndex2);
                    return varNew;
                }

              
            
            }
            catch (Exception error)
            {
                OptQuestEx.ShowException(error);
            }
            return null;
           
        }

        /// <summary>
        /// Returns the first BCOptControls node in the manager's list, or null when there is none.
        /// </summary>
        private BCOptControls GetParentControls()
        {
            // Get BCOptControls ,depend on the object type.
            foreach (BCOptObjectBase objbc in OptObjManager.bcObjList)
            {
                if (objbc is BCOptControls)
                {
                    return objbc as BCOptControls;
                }
            }
            return null;

        }

        /// <summary>
        /// Returns the first BCOptResponses node in the manager's list, or null when there is none.
        /// </summary>
        private BCOptResponses GetParentResponses()
        {
            // Get BCOptResponses ,depend on the object type.
            foreach (BCOptObjectBase objbc in OptObjManager.bcObjList)
            {
                if (objbc is BCOptResponses)
                {
                    return objbc as BCOptResponses;
                }
            }
            return null;

        }

        /// <summary>
        /// Shows the element-selection dialog modally. It returns true with the chosen indices on
        /// OK, and false with both indices set to -1 otherwise.
        /// </summary>
        public bool OutputArenaSelectArrayElementFormValue(object obj, out int iIndex1, out int iIndex2)
        {
  
            iIndex1 = iIndex2 = -1;
            ArenaSelectArrayElementForm form = null;

            form = new ArenaSelectArrayElementForm(obj);

            if (form.ShowDialog() == DialogResult.OK)
            {
                iIndex1 = form.Dimension1; // eg. dim1 = 1,2,.. Array.length-1
                iIndex2 = form.Dimension2; // ei. dim2 = 1,2,... Array.length-1 

                return true;
            }
            form.Close();

            return false;

        }

        // update the change BCOptObject root class for BCOptControl BCOptResponse etc.
        public void EditGridCellContent(object obj, object CellContent, string ValueName, bool LinearExpression = false)
        {
            // Routes a grid cell edit to the BC node of the row object, identified by its own ID.
            // LinearExpression is passed through unchanged. Objects with no node are ignored.
            BCOptObjectBase objbc = OptObjManager.SelectBCObjct(obj);
            if (objbc == null) return;

            objbc.EditBCobjBaseProperty(objbc.ID, CellContent, ValueName, LinearExpression);
        }

        /// <summary>
        /// The sType text must match "Constraint", "Objective" or "Suggested Solution" exactly,
        /// with the same case. All selected rows go to the first collection node of that kind. Any
        /// other text deletes nothing.
        /// </summary>
        public void DeleteSelectRows(object[] objs, string sType)
        {
            if (sType.Equals("Constraint"))
            {
                foreach (BCOptObjectBase objbc in OptObjManager.bcObjList)
                {
                    if (objbc is BCOptConstraints)
                    {
                        objbc.DeleteBCItems(objs);
                        break;
                    }

                }
                return;
            }

            if (sType.Equals("Objective"))
            {
                foreach (BCOptObjectBase objbc in OptObjManager.bcObjList)
                {
                    if (objbc is BCOptObjectives)
                    {
                        objbc.DeleteBCItems(objs);
                        break;
                    }

                }
                return;
            }
            if (sType.Equals("Suggested Solution"))
            {
                foreach (BCOptObjectBase objbc in OptObjManager.bcObjList)
                {
                    if (objbc is BCOptSuggestedSolutions)
                    {
                        objbc.DeleteBCItems(objs);
                        break;
                    }

                }
                return;
            }
            return;
        }
        #endregion

        #region Menu And Button Methods
        /// <summary>
        /// Save any changes in the current editor before applying changes or closeing the file.
        /// </summary>
        /// <returns></returns>
        protected DialogResult SaveEditorChanges(bool closeForm = true)
        {
            // Asks the current child control, Controls[0], to commit its pending edits, after
            // include flags have been saved. With no child controls it returns Ignore without
            // saving. The result stays Yes for an options form or an unknown control, and Cancel
            // tells callers to stop closing or loading.
            Form activeChild = this.ActiveMdiChild;
            if (Controls.Count == 0)
            { return DialogResult.Ignore; }
            // Controls[0] is the control LoadControl last brought to front.
            Control activeControl = Controls[0];
            DialogResult res = DialogResult.Yes;
            // Include checkboxes are saved before the form's own changes.
            SaveIncludeChanges();
            if (activeControl is IVariableForm)
            {
                res = ((IVariableForm)activeControl).SaveEditorChanges();
            }
            else if (activeControl is IConstraintForm)
            { res = ((IConstraintForm)activeControl).SaveEditorChanges(); }
            else if (activeControl is IOptionsForm)
            { ((IOptionsForm)activeControl).SaveOptions(); }
            else if (activeControl is ISolutionEditorForm)
            { res = ((ISolutionEditorForm)activeControl).SaveEditorChanges(); }
            if (res == DialogResult.Cancel) { return res; }
         
            return res;
        }

        /// <summary>
        /// Commits include checkbox changes from the current list control. Controls must not be
        /// empty, because Controls[0] is read without a check; SaveEditorChanges checks this before
        /// calling. The problem is validated again only when variable or response includes changed.
        /// </summary>
        public void SaveIncludeChanges()
        {
            bool bUpdate = false;
            bool bUpdateout = false;
            Form activeChild = this.ActiveMdiChild;
            Control activeControl = Controls[0];
            if (activeControl is VariableListControl)
            {
                // Both flags come from UpdateIncludes. The other list kinds update their includes
                // without a revalidation.
                bUpdate=((VariableListControl)activeControl).UpdateIncludes();
               
            }

            else if (activeControl is IOutputVariableListForm)
                bUpdateout = ((IOutputVariableListForm)activeControl).UpdateIncludes();

            else if (activeControl is IConstraintListForm)
                ((IConstraintListForm)activeControl).UpdateIncludes();

            else if (activeControl is IObjectiveListForm)
                ((IObjectiveListForm)activeControl).UpdateIncludes();

            else if (activeControl is ISuggestedSolutionsForm)
                ((ISuggestedSolutionsForm)activeControl).UpdateIncludes();

            if (bUpdate || bUpdateout)
            {
                // Counters are reset before validation, and the task list opens only when errors
                // or warnings were counted. The argument passed to it is true when at least one
                // error exists.
                ValidationHelper.BeforeValidationInit();
                m_ProblemDefn.ValidateProblem();
                if (ValidationHelper.CounterOfErrors > 0 || ValidationHelper.CounterOfWarnings > 0)
                    ValidationHelper.ShowLogItemsInTaskList(ValidationHelper.CounterOfErrors > 0 );
            }
        }
        /// <summary>
        /// Sets UserStoppedOpt on the running Optimization. When nothing is running, there is
        /// nothing to stop and the call does nothing.
        /// </summary>
        public void StopOptimization()
        {
            if (OptInProgress)
            {
                m_opt.UserStoppedOpt = true;
            }
        }
        /// <summary>
        /// Checks three option rules in order and returns false at the first failure. Each failure
        /// adds one error pointing at the optimization root node. An exception adds an error
        /// without navigation and still returns true.
        /// </summary>
        private bool CheckOptions(Options _options)
        {
            try{
                ResourceManager resources = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

            // Error code 109 fix. 
                if (!_options.IterationCountStop && 
                    !_options.RunSuggestedSolutions && 
                    !_options.ManualStop && !_options.AutoStop)
                {
                    BCOptObjectBase objbc =null;
                    // GetNodeCtrlID fills objbc with the root node, whose ID GetNavigationInfo
                    // needs for the error entry.
                    this.m_optObjManager.GetNodeCtrlID(OptQuestSubTreeType.OptRoot, ref objbc, OptRunMode.OPTNO);
                    ValidationHelper.LogItems.Add(ValidationHelper.CreateError(GetNavigationInfo(objbc.ID), resources.GetString("STR_STOPERROR")));

                    return false;
                }

                // Minimum and maximum replications must differ when the count varies: a minimum of
                // 5 with a maximum of 5 fails because the test uses >=.
                if (_options.ErrorControl == Options.ErrorControlType.VARYREPLICATIONS &&
                    _options.NumMinimumReplications >= _options.NumMaximumReplications)
                {
                    BCOptObjectBase objbc2 =null;
                    this.m_optObjManager.GetNodeCtrlID(OptQuestSubTreeType.OptRoot, ref objbc2, OptRunMode.OPTNO);
                    // Report logs.
                    ValidationHelper.LogItems.Add(ValidationHelper.CreateError(GetNavigationInfo(objbc2.ID), resources.GetString("STR_MAXREPSERROR")));
                    return false;
                }

                if (!string.IsNullOrWhiteSpace(_options.SolutionLogFilePath))
                {
                    // The directory part of the log path must exist. For "logs\sol.csv" it checks
                    // "logs"; a bare file name gives an empty directory string, which
                    // Directory.Exists reports as missing.
                    if (!Directory.Exists(Path.GetDirectoryName(_options.SolutionLogFilePath)))
                    {
                        BCOptObjectBase objbc3 =null;
                        this.m_optObjManager.GetNodeCtrlID(OptQuestSubTreeType.OptRoot, ref objbc3, OptRunMode.OPTNO);
                        ValidationHelper.LogItems.Add(ValidationHelper.CreateError(GetNavigationInfo(objbc3.ID), resources.GetString("STR_LOGFILE_DIRERROR")));
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                // Errors thrown while checking are logged without navigation, and the method still
                // returns true.
                ValidationHelper.LogItems.Add(ValidationHelper.CreateError((NavigationInfo)null, e.Message));
            }
            return true;
        }

        /// <summary>
        /// Runs ValidateDesign with Model scope and appends its items to the shared
        /// ValidationHelper.LogItems. When it throws, the exception is reported and the result
        /// stays true.
        /// </summary>
        protected bool ValidProblem()
        {
            bool IsValidProblem = true;
            try
            {
                IsValidProblem = ValidateDesign(ProjectValidationScope.Model, ref ValidationHelper.LogItems);
            }
            catch (Exception error)
            {
                OptQuestEx.ShowException(error);
            }

            return IsValidProblem;
        }

        /// <summary>
        /// Starts an empty problem. It refuses while an optimization runs and stops if the editor's
        /// pending changes are cancelled. It offers to save the current file, then creates a new
        /// problem and loads model data through m_simIF behind the loading form. On success it
        /// shows the problem and applies changes; on failure it clears the modified flag.
        /// </summary>
        protected void NewOptFile()
        {
            try
            {
                ResourceManager resources = null;

                resources = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

                //run when optimaztion not in progress, 
                if (OptInProgress)
                {
                    MessageBox.Show(resources.GetString("STR_OPTINPROGRESS"), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // m_opt is discarded before pending changes are saved, so no earlier run result
                // carries over into the new problem.
                m_opt = null;

                if (SaveEditorChanges() == DialogResult.Cancel)
                { return; }

                SaveOptFileChanges();

                m_ProblemDefn = new ProblemDefinition();

                CurrentFile = resources.GetString("STR_NEWFILENAME");

                // Calls System.Windows.Forms.Application.DoEvents() at an interval
                // in order to smoothly animate a "loading" MessageForm.
                DateTime now = DateTime.Now;
                // The loading form stays up for at least two seconds from this point: when the
                // model loads in 0.5 seconds, the loop below pumps messages for about 1.5 seconds
                // more.
                DateTime later = now.AddSeconds(2);
                DateTime later2;

                m_LoadFileForm = new LoadingFileForm(CurrentFile);
                LoadControl(m_LoadFileForm);

                // Lets the loading form paint before the blocking Init call.
                Application.DoEvents();

                // The simulation interface has to point at the new problem before Init, which may
                // set LoadFailed on it.
                m_simIF.ProblemDefn = m_ProblemDefn;
                m_simIF.Init();
                if (!m_ProblemDefn.LoadFailed)
                {
                    m_simIF.LoadModelData();

                    later2 = DateTime.Now;
                    while (later2 < later)
                    {
                        Application.DoEvents();
                        later2 = DateTime.Now;
                    }

                    if (!m_ProblemDefn.LoadFailed)
                    {
                        DisplayProblem();

                        // Clean those forms out before returning.
                        m_LoadFileForm.Hide();
                        m_LoadFileForm = null;

                        Text = Application.ProductName;
                        Text = Text + "  [" + CurrentFile + "]";

                        // Commits the new problem through the base class, which calls
                        // OnApplyChanges and stores the problem text on m_Data.
                        ApplyChanges();
                        OptQuestEx.ShowDebug = true;
                    }
                    else
                    {
                        m_ProblemDefn.ClearModifiedStatus();
                    }
                }
            }
            catch (Exception error)
            {
                OptQuestEx.ShowException(error);
            }
        }

       

        /// <summary>
        /// Has an empty body.
        /// </summary>
        public void StartupComplete()
        {

        }

        /// <summary>
        /// Saves pending editor and file changes first, then loads a chosen .opt file. The path and
        /// title change only when the load succeeds. Afterwards an editor-change state marks this
        /// tab as updated, whether or not the load succeeded.
        /// </summary>
        protected void SelectOptFile()
        {
            if (SaveEditorChanges() == DialogResult.Cancel)
            {
                return;
            }

            // Runs after SaveEditorChanges, so edits not yet committed are included in the save
            // prompt.
            SaveOptFileChanges();

            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = "opt files (*.opt)|*.opt|All files (*.*)|*.*";

            try
            {
                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The dialog path is read as a file, with bPath true.
                    LoadOptData(fileDialog.FileName, true);
                    if (!m_ProblemDefn.LoadFailed)
                    {
                        CurrentFile = fileDialog.FileName;
                        Text = Application.ProductName + "  [" + CurrentFile + "]";
                    }

                    // Update the dirty status of this toolwindow tab.
                    CStateServiceProvider.Instance.SetState(new EditorWindows_LastEditorChange(Editor.ID, DataObject, EditorChangeAction.UPDATED));

                }
            }
            catch (Exception error)
            {
                OptQuestEx.ShowException(error);
            }
        }

        /// <summary>
        /// Loads a problem from a path (bPath true) or from problem text (bPath false) behind the
        /// loading form. It keeps the form visible for at least two seconds, and on success sorts
        /// and shows the problem and refreshes the title. CurrentFile is not changed here.
        /// </summary>
        protected void LoadOptData(string opt, bool bPath)
        {
            try
            {
                // The previous run is dropped, because its Optimization belongs to the old
                // problem.
                m_opt = null;
                m_ProblemDefn = new ProblemDefinition();

                // Calls System.Windows.Forms.Application.DoEvents() at an interval
                // in order to smoothly animate a "loading" MessageForm.
                DateTime now = DateTime.Now;
                DateTime later = now.AddSeconds(2);
                DateTime later2;

                m_LoadFileForm = new LoadingFileForm(string.Empty);
                // LoadControl shows the form, and LoadProblemFromData takes its status delegate to
                // report progress.
                LoadControl(m_LoadFileForm);  // A "Loading File" form

                Application.DoEvents();

                // Replaces m_ProblemDefn again with the problem it reads.
                LoadProblemFromData(opt, bPath);

                later2 = DateTime.Now;
                // Pumps messages until two seconds have passed since the start, so quick loads
                // still show the form.
                while (later2 < later)
                {
                    Application.DoEvents();
                    later2 = DateTime.Now;
                }

                // On a failed load the loading form stays in Controls.
                if (!m_ProblemDefn.LoadFailed)
                {
                    DisplayProblem();

                    //Clean those forms out before returning.
                    m_LoadFileForm.Hide();
                    m_LoadFileForm = null;

                    ResourceManager resources = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
                    Text = Application.ProductName + "  [" + CurrentFile + "]";
                }
            }
            catch (Exception error)
            {
                OptQuestEx.ShowException(error);
            }
        }



        /// <summary>
        /// Offers a save only when a non-empty problem is marked modified. On Yes it shows a save
        /// dialog prefilled with m_CurrentFile and writes the file; cancelling the dialog abandons
        /// the save. A failed write is shown as a message, and the modified flag stays set, so the
        /// prompt can appear again.
        /// </summary>
        protected void SaveOptFileChanges()
        {
            // First we check if we should save the optimizationEditor:
            if (m_ProblemDefn != null && !m_ProblemDefn.IsEmpty)
            {
                if (!m_ProblemDefn.Modified)
                {
                    return;
                }

                ResourceManager resources = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

                // Prompt the user to save the file.
                if (MessageBox.Show(resources.GetString("STR_SAVE"),
                    Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) {
                    SaveFileDialog fileDialog = new SaveFileDialog();
                    DialogResult result = DialogResult.None;

                    fileDialog.Filter = "opt files (*.opt)|*.opt|All files (*.*)|*.*";
                    fileDialog.FileName = m_CurrentFile;

                    result = fileDialog.ShowDialog();
                    // Cancel returns without saving, and the caller goes on with its load or new
                    // file anyway.
                    if (result == DialogResult.Cancel) { return; }
                    else if (result == DialogResult.OK)
                    {
                        try
                        {
                            OptFile.WriteOptFile(fileDialog.FileName, m_ProblemDefn);
                            m_ProblemDefn.ClearModifiedStatus();                            
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(resources.GetString("STR_FILEWRITEERR") + "\r\n" + e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get the DataObject.
        /// </summary>
        public new BCOptObjectBase DataObject
        {
            // The new modifier hides the base property only for references typed as
            // OptimizationEditor. The cast throws when the base data object is not a
            // BCOptObjectBase.
            get { return (BCOptObjectBase)base.DataObject; }
        }

        public ActionHistory History
        {
            get { return m_history; }
        }

        #region IActionHistoryContext Members

        /// <summary>
        /// The undo root is this window's data object ID, and GetContextByRootPath resolves the
        /// steps below it.
        /// </summary>
        public ActionHistoryPath GetRootPath()
        {
            return new ActionHistoryPath(DataObject.ID);
        }

        /// <summary>
        /// Turns an undo path into a property-grid object. The first step names the collection and
        /// the next step is an index: "Constraint" then "2" builds a new BCOptConstraint over
        /// Constraints[2] and returns its PGW object. It returns null for a missing next step, an
        /// index that is not a number, an index at or past the end, or an unknown name.
        /// </summary>
        public object GetContextByRootPath(ActionHistoryPath path, string name = null)
        {
            BCOptObjectBase retVal = null;
            string pathName = path.Path;
            if(path.Next != null)
            {
                string pathValue = path.Next.Path;

                int index = 0;
                try
                {
                    // Any conversion failure returns null from the catch, even for
                    // RefineSolutions, whose branch does not use the index.
                    index = Convert.ToInt32(path.Next.Path);
                }
                catch
                {
                    return null;
                }
                // Negative indices are clamped: "-3" becomes 0 and resolves to the first item.
                index = Math.Max(0, index);
               
               
                switch (pathName)
                {
                    case "Control":
                        if (index < m_ProblemDefn.DecisionVars.Count)
                        {
                            DecisionVariable var = m_ProblemDefn.DecisionVars[index];
                            BCOptControl orgObj = new BCOptControl(var);

                            orgObj.PGWObject = new ELDENIA.Arena.UI.Visualization.Visualization.PGWOptControl(orgObj, m_ProblemDefn, true);

                            retVal = orgObj;
                        }
                        break;
                    case "Response":
                        if (index < m_ProblemDefn.OutputVars.Count)
                        {
                            OutputVariable var = m_ProblemDefn.OutputVars[index];
                            BCOptResponse orgObj = new BCOptResponse(var);

                            orgObj.PGWObject = new ELDENIA.Arena.UI.Visualization.Visualization.PGWOptResponse(orgObj, m_ProblemDefn, true);

                            retVal = orgObj;
                        }
                        break;
                    case "Constraint":
                        if (index < m_ProblemDefn.Constraints.Count)
                        {
                            Constraint var = m_ProblemDefn.Constraints[index];
                            BCOptConstraint orgObj = new BCOptConstraint(var);

                            orgObj.PGWObject = new ELDENIA.Arena.UI.Visualization.Visualization.PGWOptConstraint(orgObj, m_ProblemDefn, true);

                            retVal = orgObj;
                        }
                        break;
                    case "Objective":
                        if (index < m_ProblemDefn.Objectives.Count)
                        {
                            Objective var = m_ProblemDefn.Objectives[index];
                            BCOptObjective orgObj = new BCOptObjective(var);

                            orgObj.PGWObject = new ELDENIA.Arena.UI.Visualization.Visualization.PGWOptObjective(orgObj, m_ProblemDefn, true);

                            retVal = orgObj;
                        }
                        break;
                    case "Suggested Solution":
                        if (index < m_ProblemDefn.SuggestedSolutions.Count)
                        {
                            SuggestedSolution var = m_ProblemDefn.SuggestedSolutions[index];
                            BCOptSuggestedSolution orgObj = new BCOptSuggestedSolution(var);

                            orgObj.PGWObject = new ELDENIA.Arena.UI.Visualization.Visualization.PGWOptSuggestedSolution(orgObj, m_ProblemDefn, true);

                            retVal = orgObj;
                        }
                        break;
                    case "BestSolution":
                        if (index < m_ProblemDefn.BestSolutions.Count)
                        {
                            BestSolution var = m_ProblemDefn.BestSolutions[index];
                            BCBestSolution orgObj = new BCBestSolution(var);

                            orgObj.PGWObject = new ELDENIA.Arena.UI.Visualization.Visualization.PGWOptBestSolution(orgObj, m_ProblemDefn, true);

                            retVal = orgObj;
                        }
                        break;
                    case "RefineSolutions":
                        {
                            // Refine settings have no list; a new subtree object is built over the
                            // root data on each call.
                            VDCOptimizationRoot _rootData = (VDCOptimizationRoot)OptObjManager.GetOptimizationRoot().Data;
                            BCOptimizations orgObj = new BCOptimizations(new VDCOptimizationSubtree(_rootData));

                            orgObj.PGWObject = new ELDENIA.Arena.UI.Visualization.Visualization.PGWOptOptimization(orgObj, m_ProblemDefn, true);

                            retVal = orgObj;
                        }
                        break;

                    case OptimizationEditor.EditorWindowID:
                        {
                            // The editor case finds this window's own BCOptimization in the
                            // service's list by equality and returns its property-grid object.
                            var opts = EditorWindowsServiceProvider.Instance.bcList;
                            foreach (var opt in opts)
                            {
                                if (opt.Equals(m_Data))
                                {
                                    BCOptimization orgObj = opt as BCOptimization;

                                    orgObj.PGWObject = new ELDENIA.Arena.UI.ToolWindows.Visualization.PGWOptimization(orgObj, true);

                                    retVal = orgObj;
                                    break;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            // Each branch has attached a PGWObject, so the PGW object is returned, not the BC
            // object.
            if (null != retVal) return retVal.PGWObject;
            return null;
          
        }

        #endregion

        #region Action History Handles

        /// <summary>
        /// This indicates whether this action history is enabled...
        /// </summary>
        public bool IsHistoryEnabled
        {
            // Undo is available only while a document is loaded and the simulation is stopped.
            get 
            {
                return m_dsp.DocumentPort.IsLoaded && m_asp.IsSimulationStopped();
            }
        }

        /// <summary>
        /// Event called when the ActionHistory is updated, to enable the undo/redo buttons
        /// </summary>
        /// <param name="sender">Object firing event.</param>
        /// <param name="updateType">UpdateType of event.</param>
        void m_history_Updated(ActionHistory sender, ActionHistoryUpdateType updateType)
        {
            // Keeps Dirty in line with the saved point. After an undo or redo, the window is clean
            // only when LastDoneIndex equals the index recorded at the last save. With a save at
            // index 3, an undo reaches 2 and sets Dirty, and a redo back to 3 clears it. A clear
            // that drops the saved index resets it to -1.
            switch (updateType)
            {
                case ActionHistoryUpdateType.CLEAR:
                    {
                        // After a clear, a saved index beyond the last entry can no longer be
                        // reached, so -1 marks that no saved point exists.
                        if (m_historyApplyChangesIndex > m_history.Count - 1)
                            m_historyApplyChangesIndex = -1;
                    }
                    break;
                case ActionHistoryUpdateType.UNDO:
                case ActionHistoryUpdateType.REDO:
                    {
                        if (m_historyApplyChangesIndex == History.LastDoneIndex)
                        {
                            if (Dirty)
                                Dirty = false;
                        }
                        else
                        {
                            if (!Dirty)
                                Dirty = true;
                        }
                    }
                    break;
                default:
                    break; // do nothing...
            }

        }

        /// <summary>
        /// -1 means no save has been recorded since the history was created or cleared.
        /// </summary>
        private int m_historyApplyChangesIndex = -1;

        /// <summary>
        /// Only a Save result serializes the problem into OptQuestData and records the current undo
        /// position as the saved point. The base handler runs for every result.
        /// </summary>
        protected override void OnApplyChanges(ref PromptResult result)
        {
            if (result == PromptResult.Save)
            {
                m_Data.Data.OptQuestData = OptFile.ModifyStringFromProblem(m_ProblemDefn);
                m_historyApplyChangesIndex = History.LastDoneIndex;
            }
            // Calls parent method...
            base.OnApplyChanges(ref result);
        }

        #endregion

        #endregion

        /// <summary>
        /// Fills a new problem from a file or text. Best solutions are always dropped, even when
        /// reading fails. Only after a successful read does it connect the simulation, update the
        /// problem from the model and validate older-format files. The task list is shown when
        /// anything was logged, and the outer finally clears the modified flag, so a fresh load
        /// never starts out dirty.
        /// </summary>
        protected void LoadProblemFromData(string opt, bool bPath)
        {
            LoadingFileForm.UpdateStatus status = null;

            try
            {


                ResourceManager resources = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

                // We initialize a new ProblemDefinition for this editor window.
                m_ProblemDefn = new ProblemDefinition();
                // The status delegate comes from the loading form. Callers show that form first.
                if (m_LoadFileForm != null)
                {
                    status = m_LoadFileForm.StatusDisplay;
                }
                status(resources.GetString("STR_READING"));
                try
                {
                    if (bPath)
                        OptFile.ReadOptFile(opt, ref m_ProblemDefn);
                    else
                        OptFile.ReadStrOptToProblem(opt, ref m_ProblemDefn);
                }
                catch (Exception)
                {
                    MessageBox.Show(resources.GetString("STR_FILEREADERR"), "",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // A read failure is shown as a message box. LoadFailed then blocks the model
                    // steps below and the publishing done by the callers.
                    m_ProblemDefn.LoadFailed = true;
                }
                finally
                {
                    // We remove the best solution from the problem that is loaded from opt file.
                    if (m_ProblemDefn.BestSolutions.Count > 0)
                        m_ProblemDefn.BestSolutions.Clear();
                }
                // Counters are reset before the model checks, so the task-list test below counts
                // only messages from this load.
                ValidationHelper.BeforeValidationInit();
                if (!m_ProblemDefn.LoadFailed)
                {
                    status(resources.GetString("STR_CHECKINGMODEL"));
                    Application.DoEvents();

                    m_simIF.ProblemDefn = m_ProblemDefn;
                    m_simIF.Init();

                    // Init may set LoadFailed. The early return still passes through the outer
                    // finally.
                    if (m_ProblemDefn.LoadFailed)
                    {
                        return;
                    }
                    // Runs only after a successful Init. The problem is updated from the current
                    // model.
                    m_simIF.UpdateProblemFromModel();

                    Application.DoEvents();
                    
                    // Only problems flagged as VB6OptFile are validated during the load.
                    if (!m_ProblemDefn.LoadFailed && m_ProblemDefn.VB6OptFile)
                    {
                        m_ProblemDefn.ValidateProblem();
                    }

                    // Debug output, off since the constructor, is turned on after a successful
                    // read.
                    OptQuestEx.ShowDebug = true;
                }
                if (ValidationHelper.CounterOfErrors > 0 || ValidationHelper.CounterOfWarnings > 0)
                    ValidationHelper.ShowLogItemsInTaskList(ValidationHelper.CounterOfErrors > 0);

            }
            catch (Exception error)
            {
                OptQuestEx.ShowException(error);
            }
            finally
            {
                m_ProblemDefn.ClearModifiedStatus();
            }
        }
        

        /// <summary>
        /// Sets LoadFailed, which the load methods check after Init and before the model update, so
        /// later load steps are skipped.
        /// </summary>
        public void StopFileLoad()
        {
            m_ProblemDefn.LoadFailed = true;
        }

        /// <summary>
        /// From the given that define an optimization,
        /// set up and display the correct information
        /// in the nodes and proper editor window.
        /// </summary>
        protected void DisplayProblem()
        {
            // Sorts the variables, responses, constraints, objectives and suggested solutions by
            // name. It then prepares the suggested solutions, after the sort, and pumps messages
            // so controls can redraw. Errors are reported, not rethrown.
            try
            {
                m_ProblemDefn.SortVariablesByName();
                m_ProblemDefn.SortOutputVariablesByName();
                m_ProblemDefn.SortConstraintsByName();
                m_ProblemDefn.SortObjectivesByName();
                m_ProblemDefn.SortSuggestedSolutionsByName();
                m_ProblemDefn.InitSuggestedSolutions();

                InitEditors();

                // Allows controls to catch up with the desired
                // drawings.
                Application.DoEvents();
            }
            catch (Exception error)
            {
                OptQuestEx.ShowException(error);
            }
        }

        /// <summary>
        /// Commits the editor's changes, then writes to m_CurrentFile. A file still named with the
        /// new-file text goes to Save As instead. A failed write is shown and the modified flag
        /// stays set.
        /// </summary>
        protected void SaveOptFile()
        {
            SaveEditorChanges(false);
            ResourceManager resources = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
            // Compares the path with the same STR_NEWFILENAME text that NewOptFile assigns.
            if (m_CurrentFile == resources.GetString("STR_NEWFILENAME"))
            {
                SaveOptFileAs();
            }
            else
            {
                try
                {
                    OptFile.WriteOptFile(m_CurrentFile, m_ProblemDefn);
                    m_ProblemDefn.ClearModifiedStatus();                    
                }
                catch (Exception e)
                {
                    MessageBox.Show(resources.GetString("STR_FILEWRITEERR") + "\r\n" + e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Commits the editor's changes and asks for a path, prefilled with the new-file name. The
        /// chosen path becomes CurrentFile and the title even when the write then fails. Dialog
        /// errors are reported through OptQuestEx.
        /// </summary>
        protected void SaveOptFileAs()
        {
            SaveEditorChanges(false);
            ResourceManager resources = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

            SaveFileDialog fileDialog = new SaveFileDialog();

            fileDialog.Filter = "opt files (*.opt)|*.opt|All files (*.*)|*.*";
            fileDialog.FileName = resources.GetString("STR_NEWFILENAME");

            try
            {
                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    CurrentFile = fileDialog.FileName;

                    try
                    {
                        Application.DoEvents();

                        // Messages are pumped before the write so the closed dialog can repaint.
                        OptFile.WriteOptFile(CurrentFile, m_ProblemDefn);
                        m_ProblemDefn.ClearModifiedStatus();

                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(resources.GetString("STR_FILEWRITEERR") + "\r\n" + e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    Text = Application.ProductName + "  [" + CurrentFile + "]";
                }
            }
            catch (Exception error)
            {
                OptQuestEx.ShowException(error);
            }
        }

        /// <summary>
        /// Check if the editor is closed, if true, close edior cannot complete.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // bRunClose is a one-shot flag. When set, this close is cancelled and the flag
            // cleared. While an optimization runs, the close is refused and the flag is set on
            // every other optimization editor, so their closes in the same pass are cancelled
            // once. Otherwise pending edits are committed and window and recent-file settings are
            // saved.
            if (m_Data.bRunClose)
            {
                e.Cancel = true;
                m_Data.bRunClose = false;
                return;
            }

            // base.OnClosing runs, and bRunComplete is cleared, before the checks below, even when
            // one of them then cancels the close.
            base.OnClosing(e);

            // Close this opt and reset the run complete flag.
            m_Data.bRunComplete = false; 

            ConfigSettings data = new ConfigSettings();
            ResourceManager resources = null;

            try
            {
                resources = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);


                if (OptInProgress)
                {
                    MessageBox.Show(resources.GetString("STR_EXITERROR"), resources.GetString("STR_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                    // Every optimization editor whose ID differs from the active editor's gets
                    // bRunClose set.
                    for (int i = 0; i < EditorWindowsServiceProvider.Instance.EditorWindows.Count; ++i)
                    {
                        EditorWindow ew = EditorWindowsServiceProvider.Instance.EditorWindows[i];
                        EditorWindow ewActive = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;

                        if (ew is OptimizationEditor && !ew.DataObject.ID.Equals(ewActive.DataObject.ID))
                        {
                            BCOptimization boe = ew.DataObject as BCOptimization;
                            boe.bRunClose = true;
                        }
                    }
                    return; // User is trying to exit before an opt run is complete, issue warning and ask again... 
                }
                else
                {


                    // SaveEditorChanges must be called first because the changes
                    // made in the editor are not recorded until the user hits
                    // Update or OK.  So if Save Changes is called before SaveEditorChanges
                    // changes will not be correctly prompted to be saved.
                   
                    if (SaveEditorChanges() == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }

                    //Save off status information and recent files for next time app is opened.
                    if (WindowState == FormWindowState.Maximized)
                    {
                        data.WindowMaximized = true;
                    }
                    else
                    {
                        data.WindowBounds = DesktopBounds;
                    }


                    data.RecentFile1 = RecentFileClass.RecentFile1;
                    data.RecentFile2 = RecentFileClass.RecentFile2;
                    data.RecentFile3 = RecentFileClass.RecentFile3;
                    data.RecentFile4 = RecentFileClass.RecentFile4;

                    // The config is written on every close that gets this far, so settings from
                    // the last window closed are kept.
                    OptFile.WriteConfigFile(data);

                    // If the task is open, close it.
                    if (this.IsArenaInTaskManager() && m_simIF != null)
                        m_simIF.Dispose();
                }
            }
            catch (Exception error)
            {
                OptQuestEx.ShowException(error);
            }
        }


        #region Process query functions

        /// <summary>
        /// Scans all processes and returns true at the first one named "Arena" or with this
        /// process's Id.
        /// </summary>
        private bool IsArenaInTaskManager()
        {
            foreach (System.Diagnostics.Process p in System.Diagnostics.Process.GetProcesses())
            {
                String processname = p.ProcessName;
                // The simulation runs in the process named Arena or, as here, inside this one.
                if (processname.Equals("Arena") || p.Id == System.Diagnostics.Process.GetCurrentProcess().Id)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion


        #region Menu Events

        /// <summary>
        /// Prints the grid of the current control, Controls[0], by matching its type against the
        /// printable form interfaces in order. An unknown type shows a message instead. It returns
        /// early when there is no problem or no active MDI child.
        /// </summary>
        private void PrintGrids()
        {
            if (m_ProblemDefn == null) { return; }

            ResourceManager resources = null;
            Application.DoEvents();

            Form activeChild = this.ActiveMdiChild;
            Control activeControl = Controls[0];
            // The wait cursor is set before the MDI-child check and reset only at the end.
            this.Cursor = Cursors.WaitCursor;
            if (activeChild == null) { return; }

            if (activeControl is VariableListControl)
                ((VariableListControl)activeControl).Print();
            else if (activeControl is IOutputVariableListForm)
                ((IOutputVariableListForm)activeControl).Print();
            else if (activeControl is IConstraintListForm)
                ((IConstraintListForm)activeControl).Print();
            else if (activeControl is IObjectiveListForm)
                ((IObjectiveListForm)activeControl).Print();
            else if (activeControl is ISuggestedSolutionsForm)
                ((ISuggestedSolutionsForm)activeControl).Print();
            else if (activeControl is ISolutionForm)
                ((ISolutionForm)activeControl).Print();
            else if (activeControl is IPostOptimizationForm)
                ((IPostOptimizationForm)activeControl).Print();
            else if (activeControl is IDisplayOneSolutionForm)
                ((IDisplayOneSolutionForm)activeControl).Print();
            else if (activeControl is IAddReplicationsForm)
                ((IAddReplicationsForm)activeControl).Print();
            else if (activeControl is IRankAndSelectForm)
                ((IRankAndSelectForm)activeControl).Print();
            else
            {
                resources = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

                MessageBox.Show(resources.GetString("STR_NOPRINT"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Copies first and then clears the source: a grid cell is set to an empty string through
        /// GridPaste, and any other control has its Text cleared.
        /// </summary>
        private void Cut()
        {
            try
            {
                Copy();
                Form activeChild = this.ActiveMdiChild;
                if (activeChild.ActiveControl is System.Windows.Forms.DataGridView)
                {
                    GridPaste("");
                }
                else
                {
                    activeChild.ActiveControl.Text = "";
                }
            }
            catch (Exception error)
            {
                OptQuestEx.ShowException(error);
            }
        }

        /// <summary>
        /// Copies the current grid cell, or else the focused control's text. Empty text is not put
        /// on the clipboard.
        /// </summary>
        private void Copy()
        {
            try
            {
                string source = null;
                Form activeChild = this.ActiveMdiChild;
                if (activeChild.ActiveControl is System.Windows.Forms.DataGridView)
                {
                    GridCopy();
                    return;
                }
                source = activeChild.ActiveControl.Text;
                if (source.Length > 0)
                {
                    Clipboard.SetDataObject(source);
                }
            }
            catch (Exception error)
            {
                OptQuestEx.ShowException(error);
            }
        }

        /// <summary>
        /// Copies the value of the current cell. A grid with no current cell throws, and the
        /// exception is reported.
        /// </summary>
        private void GridCopy()
        {
            Form activeChild = this.ActiveMdiChild;

            try
            {
                DataGridView grid = (DataGridView)activeChild.ActiveControl;
                int cellRow = grid.CurrentCell.RowIndex;
                int cellCol = grid.CurrentCell.ColumnIndex;

                // Negative indices for the current cell are skipped.
                if (cellRow >= 0 && cellCol >= 0)
                {
                    Clipboard.SetDataObject(grid.Rows[cellRow].Cells[cellCol].Value);
                }
            }
            catch (Exception error)
            {
                OptQuestEx.ShowException(error);
            }
        }

        /// <summary>
        /// Pastes only text-format clipboard data, into the current grid cell or the focused
        /// control's Text. Other formats are ignored.
        /// </summary>
        private void Paste()
        {
            try
            {
                Form activeChild = this.ActiveMdiChild;
                System.Windows.Forms.IDataObject pasteObject = Clipboard.GetDataObject();

                if (pasteObject.GetDataPresent(System.Windows.Forms.DataFormats.Text))
                {
                    string source = System.Convert.ToString(pasteObject.GetData(System.Windows.Forms.DataFormats.Text));
                    if (activeChild.ActiveControl is System.Windows.Forms.DataGridView)
                    {
                        GridPaste(source);
                    }
                    else
                    {
                        activeChild.ActiveControl.Text = source;
                    }
                }
            }
            catch (Exception error)
            {
                OptQuestEx.ShowException(error);
            }

        }

        /// <summary>
        /// Writes the text into the current cell of the active child's grid. Cut reuses it with an
        /// empty string.
        /// </summary>
        private void GridPaste(string theText)
        {
            Form activeChild = this.ActiveMdiChild;

            try
            {
                DataGridView grid = (DataGridView)activeChild.ActiveControl;
                int cellRow = grid.CurrentCell.RowIndex;
                int cellCol = grid.CurrentCell.ColumnIndex;

                if (cellRow >= 0 && cellCol >= 0)
                {
                    grid.Rows[cellRow].Cells[cellCol].Value = theText;
                }
            }
            catch (Exception error)
            {
                OptQuestEx.ShowException(error);
            }
        }

        #endregion

        #region OptObjectManager Events

        /// <summary>
        /// The first root selection opens the Controls node and then the root node, hands the
        /// manager to m_Data and clears m_bFirstLoad. Later selections move the active grid to the
        /// matching row. They refresh the explorer names too, except while the model is animating
        /// or stepping.
        /// </summary>
        private void OptObjectManager_SelectedObjectChanged(ELDENIA.Arena.Logic.BCOptObjectBase obj)
        {
            if (obj is BCOptimizationRoot && m_bFirstLoad)
            {
                // Both calls happen only once per window, because m_bFirstLoad is cleared right
                // after.
                OptObjManager.GetNodeCtrlID(OptQuestSubTreeType.Controls, OptRunMode.OPTNO);
                OptObjManager.GetNodeCtrlID(OptQuestSubTreeType.OptRoot, OptRunMode.OPTNO);

                m_Data.OptObjManager = OptObjManager;
                m_bFirstLoad = false;
            }
            else
            {
                string strname = CurrentItemName(obj);
                if (this.ActiveControl is ArenaOptControlBase)
                    (this.ActiveControl as ArenaOptControlBase).SelectCurrentRow(m_strCurrentItemName);

                RunMode taskMode = ELDENIA.Arena.UI.Services.Visualization.ArenaServiceProvider.Instance.GetRunMode();
                // While animation runs or steps, the explorer is left as it is, but the grid row
                // has already been selected above.
                if (taskMode == RunMode.RUN_ACTXGRAPHICS_ANIMATING || taskMode == RunMode.STEP_ACTXGRAPHICS)
                    return;

                EditorExplorerToolWindow etw = EditorExplorerToolWindow.Instance;
                // When editor is selected, refresh the object names in the explorer
                if (etw != null)
                {
                    etw.EditObjectName();
                }
            }
        }

        #endregion

        #region StateService Events
        /// <summary>
        /// Defines the behavior of the editor when the user selects a
        /// new branch in the tree view, and the corresponding editor or explorer
        /// needs updated.
        /// </summary>
        /// <param name="State">An object containing information about the change.</param>
        private void OptNodeSelect_ObjectChange(StateBase State)
        {
            // Handles three requests from the tree. An export to a file writes all listed
            // optimizations to XML. Any other export writes the one whose ID matches sID as an
            // .opt file. A non-export copies the problem from the object whose ID equals sFileName
            // to the one whose ID equals sID. Errors go to CReports.
            try
            {
                StateNodeOpt state = State as StateNodeOpt;

                if (state != null)
                {
                    string sFileName = state.sFile;
                    string sID = state.sID;
                    BCExplorerBase[] bClass = state.bcList;
                    bool bFile = state.bFile;
                    bool bExport = state.bExport;

                    if (bExport)
                    {
                        if (bFile)
                        {
                            List<ProblemDefinition> prDefList = new List<ProblemDefinition>();
                            foreach (BCExplorerBase bcex in bClass)
                            {
                                BCOptimization bcOpt = bcex as BCOptimization;
                                // An optimization whose editor is open has a ProblemdefData. One
                                // without it is parsed from its stored text, and blank text leaves
                                // pd null in the list.
                                ProblemDefinition pd = bcOpt.ProblemdefData;
                                // An optimization whose editor was not opened has only its stored text.
                                if (pd == null && !string.IsNullOrWhiteSpace(bcOpt.Data.OptQuestData))
                                    OptFile.ReadStrOptToProblem(bcOpt.Data.OptQuestData, ref pd);
                                prDefList.Add(pd);
                            }
                            // Writes every collected problem into the one XML file named in the
                            // state.
                            OptFile.WriteXmlFile(sFileName, prDefList.ToArray());
                            prDefList.Clear();
                        }
                        // write *.opt
                        else
                        {
                            // Only the item whose ID equals sID is written, to the path in
                            // sFileName.
                            foreach (BCExplorerBase bcex in bClass)
                            {
                                if (sID.Equals(bcex.ID))
                                {
                                    BCOptimization bc = bcex as BCOptimization;
                                    Application.DoEvents();
                                    ProblemDefinition pd = bc.ProblemdefData;
                                    // An optimization whose editor was not opened has only its stored text.
                                    if (pd == null && !string.IsNullOrWhiteSpace(bc.Data.OptQuestData))
                                        OptFile.ReadStrOptToProblem(bc.Data.OptQuestData, ref pd);
                                    OptFile.WriteOptFile(sFileName, pd);
                                    pd.ClearModifiedStatus();
                                }
                            }

                        }

                    }
                    else
                    {
                        // In copy mode sFileName carries the source object's ID, not a path.
                        BCExplorerBase bc1 = null;
                        BCExplorerBase bc2 = null;
                        foreach (BCExplorerBase bcex in bClass)
                        {
                            if (sFileName.Equals(bcex.ID))
                            {
                                bc1 = bcex;
                                break;
                            }
                        }
                        foreach (BCExplorerBase bcex in bClass)
                        {
                            if (sID.Equals(bcex.ID))
                            {
                                bc2 = bcex;
                                break;
                            }
                        }

                        BCOptimization bcopt1 = bc1 as BCOptimization;
                        BCOptimization bcopt2 = bc2 as BCOptimization;

                        // The target shares the source's ProblemDefinition instance, and its
                        // stored text is refreshed from it when it is present.
                        bcopt2.ProblemdefData = bcopt1.ProblemdefData;
                        if (bcopt2.ProblemdefData != null)
                            bcopt2.Data.OptQuestData = OptFile.ModifyStringFromProblem(bcopt2.ProblemdefData);
                    }

                }
            }
            catch (Exception error)
            {
                CReports.ReportError(this, error);
            }
        }

        /// <summary>
        /// Called when user have click save in the treeview, cache the list data into basecalss.
        /// 
        /// </summary>
        /// <param name="State">An object containing information about the change.</param>
        private void OptList_ObjectSave(StateBase State)
        {
            // Refreshes the stored OptQuestData text of each listed optimization from its open
            // problem. An empty list returns at once, and entries that are not BCOptimization are
            // skipped.
            try
            {
                StateOptList state = State as StateOptList;

                // can export all,a class or one node in treeview.
                List<BCExplorerBase> bClass = new List<BCExplorerBase>(state.bcList);
                // no selected any opt in treeview.
                if (bClass.Count == 0)
                    return;
                //update cached.
                foreach (BCExplorerBase bcex in bClass)
                {
                    BCOptimization bcopt = bcex as BCOptimization;
                    // Only the cached string on each data object is refreshed here. Nothing is
                    // written to disk. An optimization whose editor was never opened keeps its string.
                    if (bcopt != null && bcopt.ProblemdefData != null)
                        bcopt.Data.OptQuestData = OptFile.ModifyStringFromProblem(bcopt.ProblemdefData);
                }
            }
            catch (Exception error)
            {
                CReports.ReportError(this, error);
            }
        }

        /// <summary>
        /// Called when the run opt use runmenu executed.
        /// initiate TreeView's Opt Receives State of selected object from tree.
        /// It start opt at property window start.
        /// </summary>
        /// <param name="State">An object containing information about the change.</param>
        private void OptState_ObjcectRun(StateBase State)
        {
            // Get state value
            OptStateRunSucce RunOpt = State as OptStateRunSucce;
            // Every optimization editor gets this state. Editors whose data ID differs return at
            // once, as does a demo-version check that fails.
            BCOptimization bcOpt = RunOpt.bcOpt as BCOptimization;

            // Check if it's for this editor
            if (!bcOpt.Data.ID.Equals(m_Data.Data.ID))
                return;
            // Check demo version.
            if (!m_simIF.CheckDemoVer(ref ValidationHelper.LogItems))
                return;
            // bComplete lives on the shared state object, so after one editor has handled the run,
            // later handlers skip it.
            if (!RunOpt.bComplete)
            {
                // Both IDs already match here, so OptObjectRun returns true and the state is
                // marked complete.
                bool bRunOpt = OptObjectRun(bcOpt.Data.ID, m_Data.Data.ID);

                if (bRunOpt)
                {
                    RunOpt.bComplete = true;
                    // if have not run any opt
                    if (m_opt == null)
                        return;
                    // judge if run complete , finish,
                    if (m_opt.OptimizationState == Optimization.OptState.OPT_COMPLETE && m_ProblemDefn.BestSolutions.Count > 0)
                    {
                        // A completed run with best solutions marks the data object as complete.
                        // bFixModify is set to true only for fixed replications and to false
                        // otherwise.
                        bcOpt.bRunComplete = true;
                        // need to refresh Samples if regenerate samples,once go to result page,can not change next time.
                        if (m_ProblemDefn.Options.ErrorControl ==
                            Options.ErrorControlType.FIXEDREPLICATIONS)
                        {
                            m_ProblemDefn.Options.bFixModify = true;
                        }
                        else
                        {
                            m_ProblemDefn.Options.bFixModify = false;
                        }
                    }
                }
            }





        }

        /// <summary>
        /// Forwards the service's stop event to StopOptimization, which does nothing when no run is
        /// in progress.
        /// </summary>
        private void OptState_ObjcecStop(object sender, EventArgs e)
        {
            StopOptimization();
        }
        /// <summary>
        /// Called when the run opt use refine executed.
        /// initiate TreeView's Opt Receives State of selected object from tree.
        /// </summary>
        /// <param name="State">An object containing information about the change.</param>
        private void OptState_ObjcectRefine(StateBase State)
        {
            // Get state value
            OptStateRefineSucce RunOpt = State as OptStateRefineSucce;
            // Every editor gets the request. OptObjectRefine compares the IDs, and a match marks
            // the shared state complete so later editors skip it.
            BCOptimization bcOpt = RunOpt.bcOpt as BCOptimization;

            if (!RunOpt.bComplete)
            {
                bool bRefine = OptObjectRefine(bcOpt.Data.ID, m_Data.Data.ID);

                if (bRefine)
                    RunOpt.bComplete = true;
            }


        }

        /// <summary>
        /// Runs the optimization when the request is for this editor.
        /// </summary>
        private bool OptObjectRun(string strSrcID, string strCurID)
        {


            // Check if it's for this editor
            if (strSrcID.Equals(strCurID))
            {
                // Get State Value.
                ResourceManager resources = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

                //run when optimaztion not in progress, 
                try
                {
                    // Returns true whenever the IDs match, including each early exit, so the
                    // caller always marks the request as handled; it returns false only for
                    // another editor's request. A missing problem, a run in progress or a declined
                    // rerun ends the call.
                    if (m_ProblemDefn == null) return true;

                    if (m_opt != null)
                    {
                        if (m_opt.OptimizationRunning)
                        {
                            MessageBox.Show(resources.GetString("STR_OPTINPROGRESS"), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return true;
                        }

                        if (m_opt.Optimized)
                        {
                            if (MessageBox.Show(resources.GetString("STR_RERUNOPT"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                return true;
                        }
                    }
                    // ValidateProblem runs before the design and option checks, whose error and
                    // warning counts the message below reports.
                    m_ProblemDefn.ValidateProblem();
                    if (!ValidProblem() || !CheckOptions(m_ProblemDefn.Options))
                    {
                        MessageBox.Show(String.Format(resources.GetString("STR_ERRORANDWARNING"), ValidationHelper.CounterOfErrors, ValidationHelper.CounterOfWarnings), resources.GetString("STR_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // A failed validation discards the previous Optimization and its best
                        // solutions, and clears the completion flag on m_Data.
                        if (m_opt != null)
                        {
                            m_opt = null;
                            if (m_ProblemDefn.BestSolutions.Count > 0)
                            {
                                m_ProblemDefn.BestSolutions.Clear();
                                OptObjManager.RemoveBestSolutionFromManager();
                            }
                            m_Data.bRunComplete = false;
                        }
                        return true;
                    }

                    // The old run's log file is closed before m_opt is replaced.
                    if (m_opt != null) m_opt.CloseLogFile();
                    m_opt = new Optimization(m_ProblemDefn, m_simIF);

                    // Setup can log errors. They are checked through the error counter, not an
                    // exception.
                    m_opt.Setup();

                    if (ValidationHelper.CounterOfErrors > 0)
                    {
                        MessageBox.Show(String.Format(resources.GetString("STR_ERRORANDWARNING"), ValidationHelper.CounterOfErrors, ValidationHelper.CounterOfWarnings), resources.GetString("STR_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        if (m_opt != null)
                        {
                            m_opt = null;
                            if (m_ProblemDefn.BestSolutions.Count > 0)
                            {
                                m_ProblemDefn.BestSolutions.Clear();
                                OptObjManager.RemoveBestSolutionFromManager();
                            }
                            m_Data.bRunComplete = false;
                        }
                        return true;
                    }

                    // Only the first child is checked, the control LoadControl last brought to
                    // front. If it is not a solution control, the loop breaks and nothing is
                    // updated.
                    foreach (Control ctrl in Controls)
                    {
                        if (!(ctrl is ArenaSolutionControl))
                            break;

                        ((ArenaSolutionControl)ctrl).Opt = m_opt;
                        ((ArenaSolutionControl)ctrl).ClearControl();
                        break;
                    }

                    // When the simulation interface cannot run optimizations, the state is reset
                    // to OPT_NOSTATE and the run is skipped.
                    if (!m_simIF.SupprotRunOpt)
                    {
                        m_opt.OptimizationState = Optimization.OptState.OPT_NOSTATE;
                        return true;
                    }

                    // Runs to completion on this thread, and the best solutions are refreshed
                    // below.
                    m_opt.Run();
                }

                catch (COptQuestException oqe)
                {
                    MessageBox.Show(oqe.Description(), resources.GetString("STR_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception error)
                {
                    OptQuestEx.ShowException(error);
                }

                // Runs after the run or a caught exception. The first child, when it is a solution
                // control, has its best-solution list rebuilt and its refine defaults set.
                foreach (Control ctrl in Controls)
                {
                    if (!(ctrl is ArenaSolutionControl))
                        break;

                    OptObjManager.RemoveBestSolutionFromManager();
                    ((ArenaSolutionControl)ctrl).SetBestSolutionsValue();
                    ((ArenaSolutionControl)ctrl).SetRefineDefaults();
                    break;
                }



                return true;
            }
            return false;
        }

        /// <summary>
        /// Called when the run opt use refine executed.
        /// initiate TreeView's Opt Receives State of selected object from tree.
        /// </summary>
        private bool OptObjectRefine(string strSrcID, string strCurID)
        {

            // Check if it's for this editor
            if (!strSrcID.Equals(strCurID))
                return false;

            // Refine reads its settings from the problem and reports its own errors, so a matching
            // request always counts as handled.
            RunRefineAdvanced();
            return true;
        }

        public void OptimizationWindow_Dragdrop(string strClassName, string strID)
        {
            // strClassName is a full type name, and strID is the dragged item's ID. The item's
            // position in its list is passed on: dropping the third variable gives dvCount 2. No
            // history, or no matching node, adds nothing, and unknown class names are ignored.
            try
            {
                switch (strClassName)
                {

                    case "ELDENIA.Arena.UI.Visualization.DecisionVariable":
                        int dvCount = 0;
                        foreach (DecisionVariable dv in m_ProblemDefn.DecisionVars)
                        {
                            // Get the actual Var
                            if (!strID.Equals(dv.ID))
                            {
                                dvCount++;
                                continue;
                            }
                            BCOptObjectBase bcod = OptObjManager.SelectBCObjct(dv);

                            if (History == null || bcod == null)
                                break;

                            bcod.ActionAdd(this, dvCount);
                            break;
                        }
                        break;
                    case "ELDENIA.Arena.UI.Visualization.OutputVariable":
                        int ovCount = 0;
                        foreach (OutputVariable ov in m_ProblemDefn.OutputVars)
                        {
                            // Get the actual Var
                            if (!strID.Equals(ov.ID))
                            {
                                ovCount++;
                                continue;
                            }
                            BCOptObjectBase bcod = OptObjManager.SelectBCObjct(ov);

                            if (History == null || bcod == null)
                                break;

                            bcod.ActionAdd(this, ovCount);
                            break;
                        }
                        break;
                    case "ELDENIA.Arena.UI.Visualization.BestSolution":
                        int bsCount = 0;
                        foreach (BestSolution bs in m_ProblemDefn.BestSolutions)
                        {
                            // Get the actual Var
                            if (!strID.Equals(bs.ID))
                            {
                                bsCount++;
                                continue;
                            }

                            if (History == null)
                                break;

                            // A dropped best solution is added as a suggested solution through a
                            // static helper, not through a BC node of its own.
                            BCOptSuggestedSolution.DragBestSolutionAdd(this, bs, bsCount);
                            break;
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception error)
            {
                OptQuestEx.ShowException(error);
            }
        }
        #endregion

        #region StateVariable Event

        private void OnOptToolbox_OptItem(StateBase oState)
        {
            // Handles a toolbox add only for this editor's optimization. It picks a unique default
            // name for the kind, appends the item at the end of its list and returns the new
            // item's result in sNewID for the sender. Unknown item kinds do nothing.
            OptToolbox_OptItem bcState = oState as OptToolbox_OptItem;
            if (bcState != null)
            {
                BCOptimization _optObj = bcState.Value as BCOptimization;
                // Other optimization editors receive the same state and return here.
                if (_optObj.ID != m_Data.ID) return;
                string strItem = bcState.sItem;
                // in ProblemDefnition calss has default varname is "Variable 1", so we must change the way in OptToolBox calss, add name in bcState.

                switch (strItem)
                {

                    case "Constraint":
                        {
                            // GetUniqueName gets the item kind as its base name, so a constraint
                            // gets a unique name built from "Constraint".
                            string strcName = m_ProblemDefn.GetUniqueName(strItem, 1, "Constraint");
                            string successFlag = BCOptConstraint.ActionAdd(this, strcName, m_ProblemDefn.Constraints.Count);
                            bcState.sNewID = successFlag;
                            break;
                        }
                    case "Objective":
                        {
                            string strcName = m_ProblemDefn.GetUniqueName(strItem, 1, "Objective");
                            string successIndex = BCOptObjective.ActionAdd(this, strcName, m_ProblemDefn.Objectives.Count);
                            bcState.sNewID = successIndex;
                            break;
                        }
                    case "Suggested Solution":
                        {
                            string strcName = m_ProblemDefn.GetUniqueName(strItem, 1, "Suggested Solution");
                            string successIndex = BCOptSuggestedSolution.ActionAdd(this, strcName, m_ProblemDefn.SuggestedSolutions.Count);
                            bcState.sNewID = successIndex;
                            break;
                        }
                    default:
                        break;
                }
                return;
            }
        }
        /// <summary>
        /// Called when user select postopt, run opt and other new function Control,
        /// Use the flag to set button enable.
        /// </summary>
        /// <param name="State">An object containing information about the change.</param>
        private void ObjectIsArray_Update(StateBase oState)
        {
            // Answers a query from the tool windows. For this editor's controls and responses, it
            // sets bIsArrayItem when the underlying simulation variable or output does not allow
            // inclusion. The flag is never cleared here.
            ArrayObjectState state = oState as ArrayObjectState;
            // fix bug 196
            if (oState != null)
            {         
                // States for another optimization are left to their own editor.
                if (!state.sOptID.Equals(m_Data.ID))
                    return;
                // if the object is arrayvariable.
                BCOptObjectBase objbc = state.Value as BCOptObjectBase;
                if (objbc != null)
                {
                    // if the object is control and it is arrayvariable.
                    if (objbc is BCOptControl)
                    {
                        BCOptControl bcCtrl = objbc as BCOptControl;
                        DecisionVariable temp = (DecisionVariable)bcCtrl.Data;
                        if (!(temp.SimulationVar).AllowInclude)
                        {
                            state.bIsArrayItem = true;
                        }

                    }
                    // if the object is response and it is arrayvariable.
                    if (objbc is BCOptResponse)
                    {
                        BCOptResponse bcCtrl = objbc as BCOptResponse;

                        OutputVariable temp = (OutputVariable)bcCtrl.Data;
                        if (!(temp.SimulationOutput).AllowInclude)
                        {
                            state.bIsArrayItem = true;
                        }

                    }
                }
            }
        }



        #endregion

        #region variable or output variable Array Operator
        DecisionVariable IArenaOptimizationEditor.AddArrayElementVariable(DecisionVariable theVar, int index1, int index2)
        {
            try
            {
                // Copies the array variable, points the copy at one element, gives it a time-based
                // VarID and a display name, and includes it. When an equal array element already
                // exists, the copy is deleted and the existing one returned, so each element
                // appears once. Errors are reported and return null.
                DecisionVariable newVar = m_ProblemDefn.CopyVariable(theVar);
                newVar.VarID = System.DateTime.Now.Ticks;
                newVar.SimulationVar.Dim1 = index1; // eg. dim1 = 1,2,.. Array.length-1
                newVar.SimulationVar.Dim2 = index2;// ei. dim2 = 1,2,... Array.length-1 
                newVar.SimulationVar.ArrayType = SimulationVariable.ArenaVarElementType.ARRAYELEMENT;
                // The symbol number is recalculated after the indices and the element type are
                // set.
                newVar.SimulationVar.CalculateSymbolNumber();

                newVar.Name = newVar.SimulationVar.DisplayName;
                newVar.Included = true;

                // delete duplicate array element selections
                foreach (var var in m_ProblemDefn.DecisionVars)
                {
                    // The identity check skips the copy itself, which CopyVariable has already
                    // placed in DecisionVars.
                    if (var != newVar && var.SimulationVar.ArrayType == SimulationVariable.ArenaVarElementType.ARRAYELEMENT &&
                        var.SimulationVar.Equals(newVar.SimulationVar))
                    {
                        // The break right after the delete ends the enumeration, because
                        // continuing over the modified list would throw.
                        m_ProblemDefn.DeleteVariable(newVar);
                        newVar = var;
                        break;
                    }
                }

                return newVar;
            }
            catch (Exception error)
            {
                OptQuestEx.ShowException(error);
            }
            return null;
        }

        OutputVariable IArenaOptimizationEditor.AddArrayElementOutputVariable(OutputVariable theVar, int index1, int index2)
        {
            try
            {
                // Same flow as for variables, without a new ID or a symbol recalculation: the copy
                // becomes one element, is named and included, and is swapped for an existing equal
                // element when one is found.
                OutputVariable newoutputVar = m_ProblemDefn.CopyOutputVariable(theVar);

                newoutputVar.SimulationOutput.Dim1 = index1; // eg. dim1 = 1,2,.. Array.length-1
                newoutputVar.SimulationOutput.Dim2 = index2;// ei. dim2 = 1,2,... Array.length-1 
                newoutputVar.SimulationOutput.ArrayType = SimulationOutput.ArenaOutElementType.ARRAYELEMENT;
                newoutputVar.Name = newoutputVar.SimulationOutput.DisplayName;
                newoutputVar.Included = true;

                // delete duplicate array element selections
                foreach (var var in m_ProblemDefn.OutputVars)
                {
                    if (var != newoutputVar && var.SimulationOutput.ArrayType == SimulationOutput.ArenaOutElementType.ARRAYELEMENT &&
                        var.SimulationOutput.Equals(newoutputVar.SimulationOutput))
                    {
                        // The break after the delete stops enumeration of OutputVars, which has
                        // just changed.
                        m_ProblemDefn.DeleteOutputVariable(newoutputVar);
                        newoutputVar = var;
                        break;
                    }
                }

                return newoutputVar;
            }
            catch (Exception error)
            {
                OptQuestEx.ShowException(error);
            }
            return null;
        }
        #endregion



        #region IProjectValidation implementation
        /// <summary>
        /// Checks the problem for both Project and Model scope. Every failed rule adds one error
        /// pointing at the relevant subtree node and clears the result, and all rules run instead
        /// of stopping at the first. Any other scope returns true without checks.
        /// </summary>
        public bool ValidateDesign(ProjectValidationScope scope, ref List<TaskListItemBase> items)
        {
            Boolean bIsValid = true;
            ResourceManager resources = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);


            // Project.Scope.Model always check Optimization Editor.
            // Project.Scope.Project check it only when it's opened. 
            if (scope == ProjectValidationScope.Project
                || scope == ProjectValidationScope.Model)
            {
                // Check the Optimization.
                // Check if there is at least one variable defined in this optimization
                if (m_ProblemDefn.VariableCount() == 0)
                {

                    BCOptObjectBase objbc =null;
                    this.m_optObjManager.GetNodeCtrlID(OptQuestSubTreeType.Controls, ref objbc, OptRunMode.OPTNO);
                    items.Add(ValidationHelper.CreateError(GetNavigationInfo(objbc.ID),
                        resources.GetString("STR_NOVARIABLES")));
                    bIsValid = false;
                }
                else
                {
                    if (!m_ProblemDefn.ValidVariables())
                    {
                        BCOptObjectBase objbc1 = null;
                        this.m_optObjManager.GetNodeCtrlID(OptQuestSubTreeType.Controls, ref objbc1, OptRunMode.OPTNO);
                        items.Add(ValidationHelper.CreateError(GetNavigationInfo(objbc1.ID),
                            resources.GetString("STR_BADVARIABLE")));
                        bIsValid = false;
                    }

                    // fix error code 117
                    if (m_ProblemDefn.AllFixedValueVariables())
                    {
                        BCOptObjectBase objbc1 = null;
                        this.m_optObjManager.GetNodeCtrlID(OptQuestSubTreeType.Controls, ref objbc1, OptRunMode.OPTNO);
                        items.Add(ValidationHelper.CreateError(GetNavigationInfo(objbc1.ID),
                            resources.GetString("STR_NOSOLUTION")));
                        bIsValid = false;
                    }
                }

                if (!m_ProblemDefn.ValidConstraints())
                {
                    BCOptObjectBase objbc2 = null;
                    this.m_optObjManager.GetNodeCtrlID(OptQuestSubTreeType.Constraints, ref objbc2, OptRunMode.OPTNO);
                    items.Add(ValidationHelper.CreateError(GetNavigationInfo(objbc2.ID),
                        resources.GetString("STR_BADCONSTRAINT")));
                    bIsValid = false;
                }

                // A missing objective and an invalid objective are reported as separate cases;
                // only one of the two can appear.
                if (m_ProblemDefn.ActiveObjective() == null)
                {
                    BCOptObjectBase objbc3 = null;
                    this.m_optObjManager.GetNodeCtrlID(OptQuestSubTreeType.Objectives, ref objbc3, OptRunMode.OPTNO);
                    items.Add(ValidationHelper.CreateError(GetNavigationInfo(objbc3.ID),
                        resources.GetString("STR_NOOBJECTIVE")));
                    bIsValid = false;
                }
                else if (!m_ProblemDefn.ValidObjective())
                {
                    BCOptObjectBase objbc3 = null;
                    this.m_optObjManager.GetNodeCtrlID(OptQuestSubTreeType.Objectives, ref objbc3, OptRunMode.OPTNO);
                    items.Add(ValidationHelper.CreateError(GetNavigationInfo(objbc3.ID),
                        resources.GetString("STR_BADOBJECTIVE")));
                    bIsValid = false;
                }

                if (!m_ProblemDefn.ValidOptions())
                {
                    
                    BCOptObjectBase objbc5 = null;
                    // The options error is added only when the root is a BCOptimizationRoot, but
                    // the problem counts as invalid either way.
                    objbc5= this.m_optObjManager.GetOptimizationRoot();
                    if (objbc5 is BCOptimizationRoot)
                    {
                        items.Add(ValidationHelper.CreateError(GetNavigationInfo(objbc5.ID),
                       resources.GetString("STR_BADOPTIONS")));
                    }
                    bIsValid = false;
                }

                if (!m_ProblemDefn.ValidUserSolutions())
                {
                    BCOptObjectBase objbc5 = null;
                    this.m_optObjManager.GetNodeCtrlID(OptQuestSubTreeType.SuggestedSolutions, ref objbc5, OptRunMode.OPTNO);
                    items.Add(ValidationHelper.CreateError(GetNavigationInfo(objbc5.ID),
                       resources.GetString("STR_BADUSERSOLUTION")));
                    bIsValid = false;
                }

                // Error code 118 fix, we need chech the user solution to conform the bondes of decision variables.
                if (!m_ProblemDefn.FeasibleUserSolutions(ref items))
                {
                    BCOptObjectBase objbc5 = null;
                    this.m_optObjManager.GetNodeCtrlID(OptQuestSubTreeType.SuggestedSolutions, ref objbc5, OptRunMode.OPTNO);
                    items.Add(ValidationHelper.CreateError(GetNavigationInfo(objbc5.ID),
                       resources.GetString("STR_BADUSERSOLUTION")));
                    bIsValid = false;
                }

                //Error code 156
                if (m_ProblemDefn.VaryingBoundsConstraint != null && !m_ProblemDefn.Options.IterationCountStop)
                {
                    BCOptObjectBase objbc6 = null;
                    this.m_optObjManager.GetNodeCtrlID(OptQuestSubTreeType.Constraints, ref objbc6, OptRunMode.OPTNO);
                    items.Add(ValidationHelper.CreateError(GetNavigationInfo(objbc6.ID),
                        resources.GetString("STR_ERRVARBOUNDS")));
                    bIsValid = false;
                }
            }

            return bIsValid;
        }


        /// <summary>
        /// Always returns true; only design checks exist for optimizations.
        /// </summary>
        public bool ValidateRuntime(ref List<TaskListItemBase> items)
        {
            // No runtime check for optimization.
            return true;
        }

        /// <summary>
        /// Builds a two-step path: the editor service with this optimization's ID, then the node
        /// with the given ID. Navigating an error first opens this editor and then selects the
        /// node.
        /// </summary>
        private NavigationInfo GetNavigationInfo(string dataObjectID)
        {
            return new NavigationInfo(new NavigationSegment[] 
                    {
                        new NavigationSegment(EditorWindowsServiceProvider.Instance.ID,
                            new NavigationAttribute[] { new NavigationAttribute(NavigationAttributeType.DataObjectID, m_Data.ID) }),
                        new NavigationSegment(null, 
                            new NavigationAttribute[] { new NavigationAttribute(NavigationAttributeType.DataObjectID, dataObjectID) })
                    }, NavigationFailureRule.Default);
        }

        #endregion

        #region INavigationService implementation
        /// <summary>
        /// Registers at normal priority with the navigation service.
        /// </summary>
        public NavigationServicePriority Priority
        {
            get { return NavigationServicePriority.Normal; }
        }

        /// <summary>
        /// For an ID held by this manager, opens the matching subtree node, or publishes the root
        /// as the current object and refreshes. IDs this manager does not hold are ignored. The
        /// result stays false in every branch.
        /// </summary>
        public bool NavigateObject(NavigationInfo navigationInfo)
        {
            bool returnValue = false;

            if (m_optObjManager.Contains(navigationInfo.NavigationPath.DataObjectID) == true)
            {
                // Get the data object for selecting the explor link.
                BCOptObjectBase boItem = m_optObjManager.GetBClass(navigationInfo.NavigationPath.DataObjectID);
                if (boItem is BCOptControls)
                {
                    m_optObjManager.GetNodeCtrlID(OptQuestSubTreeType.Controls, OptRunMode.OPTNO);
                }
                else if (boItem is BCOptConstraints)
                {
                    m_optObjManager.GetNodeCtrlID(OptQuestSubTreeType.Constraints, OptRunMode.OPTNO);
                }
                else if (boItem is BCOptObjectives)
                {
                    m_optObjManager.GetNodeCtrlID(OptQuestSubTreeType.Objectives, OptRunMode.OPTNO);
                }
                else if (boItem is BCOptSuggestedSolutions)
                {
                    m_optObjManager.GetNodeCtrlID(OptQuestSubTreeType.SuggestedSolutions, OptRunMode.OPTNO);
                }
                else if (boItem is BCBestSolutions)
                {
                    m_optObjManager.GetNodeCtrlID(OptQuestSubTreeType.BestSolutions, OptRunMode.OPTNO);
                }
                else if (boItem is BCOptions)
                {
                    m_optObjManager.GetNodeCtrlID(OptQuestSubTreeType.Options, OptRunMode.OPTNO);
                }
                else if (boItem is BCOptimizationRoot)
                {
                    // The root has no subtree node to open, so it is published as the current
                    // object and a refresh is requested.
                    Application_CurrentObject appCurObj = new Application_CurrentObject(boItem, this);
                    appCurObj.IgnoreSender(this);
                    CStateServiceProvider.Instance.SetState(appCurObj);
                    ApplicationServiceProvider.Instance.OnRefreshAction(this, null);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Returns null for every target object.
        /// </summary>
        public NavigationInfo CreateNavigationInfo(object targetObject)
        {
            return null;
        }

        /// <summary>
        /// The ID is the runtime type name, "OptimizationEditor" for this class.
        /// </summary>
        public string ID
        {
            get { return this.GetType().Name; }
        }

        /// <summary>
        /// Hangs this service under the navigation service singleton.
        /// </summary>
        public ELDENIA.ADK.UI.Navigation.INavigationService ParentService
        {
            get { return NavigationServiceProvider.Instance; }

        }


        #endregion

        /// <summary>
        /// Get rid of the Button in each subform.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OptimizationEditor_ControlAdded(object sender, ControlEventArgs e)
        {
            // Hides the buttons of each child control added to this window, one or two levels
            // deep. Direct buttons are hidden. In a panel, its buttons are hidden and every group
            // box that held a button is hidden whole. A panel that held a button but no grid is
            // hidden too.
            foreach (Control item in e.Control.Controls)
            {
                // The flags are declared inside the loop, so each direct child starts with them
                // false.
                bool bGetRoot = false,
                    bIsGroup = false,
                    bDatagridView = false;
                if (item is Panel)
                {
                    foreach (Control child in item.Controls)
                    {
                        if (child is Button)
                        {
                            child.Hide();
                            bGetRoot = true;
                        }
                        // "Controls(Decision variables)" subroot node.
                        else if (child is GroupBox)
                        {
                            // Hide button.
                            foreach (Control grandson in child.Controls)
                            {
                                if (grandson is Button)
                                {
                                    grandson.Hide();
                                    bIsGroup = true;
                                }
                            }
                            if (bIsGroup)
                            {
                                child.Hide();
                                bIsGroup = false;
                            }

                        }
                        else if (child is DataGridView)
                        {
                            bDatagridView = true;
                        }

                    }
                    // A panel keeps showing when it holds a grid, even after its buttons are
                    // hidden.
                    if (bGetRoot && !bDatagridView)
                    {
                        item.Hide();
                        bGetRoot = false;
                    }
                }
                else if (item is Button)
                {
                    // Buttons that sit directly on the added control are hidden as well.
                    item.Hide();
                }
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer setup. It sets the scaling, size and title, and wires ControlAdded, so that
        /// controls added by LoadControl have their buttons hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // OptimizationEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(612, 559);
            this.Name = "OptimizationEditor";
            this.Text = "Optimization Editor";
            this.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.OptimizationEditor_ControlAdded);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
