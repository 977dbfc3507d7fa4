/*
 * Drives an Arena simulation model for an OptQuest optimization. It reads the model's controls and
 * responses into a ProblemDefinition, writes each trial solution into the model, runs replications
 * and stores the outputs back into the solution. Connect attaches to the Arena application and
 * records the demo state. Init then takes the active model, waits until it is ready, saves its
 * display settings and reads the replication length. SimulationInit must follow so symbol numbers
 * are resolved before SetVariableValues, RunSimulation and GetOutputVariableValues run for each
 * solution. Runs advance through Arena status notifications that set flags the wait loops poll
 * while pumping Windows messages.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using com.opttek.optquest;
using System.Collections.Specialized;
using ELDENIA.Arena.SimanDataProvider;
using Arena;

using ELDENIA.Arena.UI.Services.Visualization;
using ELDENIA.ADK.UI.Logging;
using ELDENIA.ADK.UI;
using ELDENIA.Arena.UI.Visualization.Services;
using ELDENIA.ADK.UI.Navigation;
using ELDENIA.ADK.UI.Services;


namespace ELDENIA.Arena.UI.Visualization
{
    /// <summary>
    /// One instance holds one Arena connection and at most one model at a time; _problem is the
    /// definition that loads, updates and value transfers work on.
    /// </summary>
    public class SimulationIF : IDisposable
    {

        /// <summary>
        /// Taken from the application's ActiveModel in Init; many methods dereference it without a
        /// null check, so a successful Init must come first.
        /// </summary>
        private IModel _oModel = null;
        /// <summary>
        /// Set by Connect or Init from ArenaServiceProvider; while it is non-null,
        /// m_oArena_StatusNotification is subscribed to its StatusNotification event.
        /// </summary>
        public ArenaObject m_oArena = null;
        private IModelPI m_modelLogic;
        private ProblemDefinition _problem;
        private int _versionNumber;
        private string _ModelName;
        private bool _ArenaActivated;
        /// <summary>
        /// Set through StopOpt; the wait loops in RunSimulation and ArenaStartOver end when it is
        /// true, and Init clears it.
        /// </summary>
        private bool _ArenaStop;
        private bool _DemoVersion;
        /// <summary>
        /// Raised by failed value transfers, SIMAN errors reported through notifications and failed
        /// restarts; RunSimulation stops waiting when it is set, and only Init clears it.
        /// </summary>
        private bool _ArenaError;
        /// <summary>
        /// Makes the SIMAN warning box appear at most once for the life of the instance.
        /// </summary>
        private bool _SimanWarning;
        /// <summary>
        /// The three _Event flags are cleared by the code that starts an action and set by
        /// m_oArena_StatusNotification when Arena reports it, while the starter polls them.
        /// </summary>
        private bool _EventStartOver;
        private bool _EventReplicationComplete;
        private bool _EventStepDone;
        /// <summary>
        /// Display settings saved by Init before it forces quiet mode and windowed running;
        /// ResetSimulation writes them back to the model.
        /// </summary>
        private bool _DefaultQuietMode;
        private bool _DefaultBatchMode;
        private bool _DefaultPause;
        private bool _DefaultRunInFullScreen;
        /// <summary>
        /// Read from SIMAN.RunEndTime in Init and written back to RunEndTime by SimulationInit,
        /// RunSimulation and InitforMoreReplications.
        /// </summary>
        private double _ArenaLengthofReplication;

        private ArenaInformation _ArenaInformation;

        // Simulation Events
        private const int DISPID_EventFire = 1;
        private const int DISPID_Open = 2;
        private const int DISPID_Save = 3;
        private const int DISPID_RunBegin = 10;
        private const int DISPID_RunBeginSimulation = 11;
        private const int DISPID_RunBeginReplication = 12;
        private const int DISPID_RunEndReplication = 13;
        private const int DISPID_RunEndSimulation = 14;
        private const int DISPID_RunEnd = 15;
        private const int DISPID_Step = 20;
        private const int DISPID_Pause = 21;
        private const int DISPID_Resume = 22;
        private const int DISPID_FastForward = 23;
        private const int DISPID_Restart = 24;
        private const int DISPID_Break = 25;
        private const int DISPID_Keystroke = 30;
        private const int DISPID_Observation = 31;
        private const int DISPID_Event = 34;
        private const int DISPID_Read = 35;
        private const int DISPID_Write = 36;
        private const int DISPID_Close = 37;
        private const int DISPID_ClearStats = 38;
        private const int DISPID_UserEq = 39;
        private const int DISPID_UserFn = 40;
        private const int DISPID_UserRule = 41;
        private const int DISPID_UserInteg = 42;
        private const int DISPID_UserIntegInit = 43;
        private const int DISPID_SimanError = 44;
        private const int DISPID_RTInit = 50;
        private const int DISPID_RTSend = 51;
        private const int DISPID_RTReceive = 52;
        private const int DISPID_RTTerm = 53;
        private const int DISPID_InitMaxTimeAdvance = 54;
        private const int DISPID_GetMaxTimeAdvance = 55;
        /// <summary>
        /// Base name of the localized strings; every ResourceManager here is built from it and the
        /// application resource assembly.
        /// </summary>
        private const string MYSTRINGS = "ELDENIA.Arena.UI.Localization.VisOptQuest.ArenaStrings";
        //-----------------------------------------------------------------------
        //  Constructor and Dispose
        //-----------------------------------------------------------------------
        public SimulationIF(ProblemDefinition problem)
        {
            // Only the problem is stored; no connection to Arena exists until Connect or Init
            // runs.
            _problem = problem;
            _oModel = null;
            m_oArena = null;
            _ArenaActivated = false;
            _ArenaStop = false;
            _ArenaError = false;
            _SimanWarning = false;
        }

        #region IDisposable Members

        public void Dispose()
        {
            // ResetSimulation rethrows its exceptions, so when it fails Dispose stops here before
            // unsubscribing and clearing m_oArena.
            RestoreOriginalValues();
            ResetSimulation();
            if (m_oArena != null)
            {
                // Unsubscribing stops the Arena application from calling this instance's handler
                // after disposal.
                m_oArena.StatusNotification -= m_oArena_StatusNotification;
                m_oArena = null;
            }
        }

        #endregion

        //-----------------------------------------------------------------------
        //  Properties
        //-----------------------------------------------------------------------
        public static int OptQuestLicense
        {
            // Returns the constant 0; the other static capability properties likewise return fixed
            // values.
            get { return 0; }
        }

        public bool DemoVersion
        {
            get { return _DemoVersion; }
        }

        public static bool ManualNodeRefresh
        {
            get { return false; }
        }

        /// <summary>
        /// Setting true ends the pending waits in RunSimulation and ArenaStartOver on their next
        /// check and makes SupprotRunOpt false.
        /// </summary>
        public bool StopOpt
        {
            set { _ArenaStop = value; }
            get { return _ArenaStop; }
        }

        public bool SimulationError
        {
            // True after a SIMAN error, a failed value transfer or a failed restart; it stays set
            // until the next Init.
            get { return _ArenaError; }
        }

        public string ModelName
        {
            // Holds the model's FullName once Init has reached it; null before that.
            get { return _ModelName; }
        }

        public static bool SupportsErrorControl
        {
            get { return true; }
        }

        public static bool SupportsRankSelect
        {
            get { return true; }
        }

        public static bool SupportsAdditionalReplications
        {
            get { return true; }
        }

        public bool SupprotRunOpt
        {
            // True while no stop has been requested. ArenaStartOver and
            // SimulationInit stop early when this is false.
            get
            {
                if (!_ArenaStop)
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
        /// Replacing the problem sends every later load, update and value transfer to the new
        /// definition.
        /// </summary>
        public ProblemDefinition ProblemDefn
        {
            set { _problem = value; }
            get { return _problem; }
        }

        // Load variables and outputs from model
        public void LoadModelData()
        {
            try
            {
                // Fills _problem and then ends the model run, so _oModel must already be set by
                // Init; errors are shown, not rethrown.
                ArenaLoadModelData(_problem);
                _oModel.End();
            }
            catch (Exception e)
            {
                OptQuestEx.ShowException(e);
            }
        }

        public void ArenaLoadModelData(ProblemDefinition prob)
        {
            try
            {
                DecisionVariable decVal;
                OutputVariable outVal;

                // Controls and responses come from the OptQuest information supplied by the
                // optimization service, not from _oModel; each becomes an excluded entry in prob.
                ArenaInformation arenaInfo = new ArenaInformation();
                arenaInfo.ReadOptQuestInfo(OptimizationServiceProvider.Instance.GetOptQuestInfo());


                // prob is named after the connected model, which is null if Init has not reached
                // that point.
                prob.ModelName = ModelName;

                // An empty control list only warns; loading goes on so that responses can still be
                // read.
                if (arenaInfo.SimulationVariables.Count == 0)
                {
                    System.Resources.ResourceManager rm = new System.Resources.ResourceManager(MYSTRINGS, CServiceManager.Instance.ApplicationResourceAssembly);
                    MessageBox.Show(rm.GetString("STR_NOCONTROLS"), rm.GetString("STR_WARNING"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                foreach (SimulationVariable sVar in arenaInfo.SimulationVariables)
                {
                    // Controls with an empty Category are skipped and never become decision
                    // variables.
                    if (!(sVar.Category.Equals("")))
                    {
                        decVal = prob.AddVariable();
                        decVal.SimulationVar = sVar;
                        decVal.Included = false;
                        decVal.Name = sVar.DisplayName;
                        if (sVar.ControlType == SimulationVariable.SimulationVariableType.RESOURCE)
                        {
                            decVal.Type = DecisionVariable.VariableType.VARDISCRETE;
                            decVal.DiscreteStepSize = 1;

                            // Resources get integer steps of 1 around the current value: 5 gives
                            // bounds 4 to 6, while 1 fails the test (1 - 1 is 0) and gives 1 to 2,
                            // as does 0 with bounds 0 to 1.
                            if (sVar.CurrentValue - 1 > 0)
                            {
                                decVal.LowerBound = sVar.CurrentValue - 1;
                            }
                            else
                            {
                                decVal.LowerBound = sVar.CurrentValue;
                            }

                            decVal.UpperBound = sVar.CurrentValue + 1;
                            decVal.SuggestedValue = sVar.CurrentValue;
                        }
                        else
                        {
                            decVal.Type = DecisionVariable.VariableType.VARCONTINUOUS;
                            decVal.Name = sVar.DisplayName;
                            decVal.SuggestedValue = sVar.CurrentValue;
                            // The sign test keeps the lower bound below the upper: 10 gives 9 to
                            // 11, -10 gives -11 to -9, and 0 gives both bounds 0.
                            if (sVar.CurrentValue >= 0)
                            {
                                decVal.LowerBound = 0.9 * sVar.CurrentValue;
                                decVal.UpperBound = 1.1 * sVar.CurrentValue;
                            }
                            else
                            {
                                decVal.LowerBound = 1.1 * sVar.CurrentValue;
                                decVal.UpperBound = 0.9 * sVar.CurrentValue;
                            }
                        }
                        // Messages are pumped after each variable, and loading stops as soon as
                        // the held _problem is marked LoadFailed, whichever instance prob is.
                        System.Windows.Forms.Application.DoEvents();
                        if (_problem.LoadFailed)
                        {
                            return;
                        }
                    }
                }

                foreach (SimulationOutput sOut in arenaInfo.SimulationOutputs)
                {
                    // Responses follow the same rule: only those with a non-empty Category become
                    // output variables.
                    if (!(sOut.Category.Equals("")))
                    {
                        outVal = prob.AddOutputVariable();
                        outVal.SimulationOutput = sOut;
                        outVal.Included = false;
                        outVal.Name = sOut.DisplayName;
                        System.Windows.Forms.Application.DoEvents();
                        if (_problem.LoadFailed)
                        {
                            return;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                OptQuestEx.ShowException(e);
            }
        }

        public void UpdateProblemFromModel()
        {
            try
            {
                // A fresh definition is loaded from the model and then used to match, rename,
                // remove and append entries of _problem.
                ProblemDefinition model = new ProblemDefinition();
                ArenaLoadModelData(model);
                if (_problem.LoadFailed)
                {
                    return;
                }
                model.ModelName = this.ModelName;
                // Both branches set the name to ModelName; with the case-insensitive compare, a
                // stored name that differs only in letter case, such as Line against LINE, keeps
                // its spelling unless the problem came from a VB6 file.
                if (_problem.VB6OptFile)
                {
                    _problem.ModelName = ModelName;
                }
                else if (String.Compare(ModelName, _problem.ModelName, true) != 0)
                {
                    _problem.ModelName = ModelName;
                }
                System.Windows.Forms.Application.DoEvents();
                // Variables are reconciled before outputs; answering No to the missing-controls
                // prompt sets LoadFailed, which skips the output step.
                UpdateVariablesFromModel(model);

                if (_problem.LoadFailed)
                {
                    return;
                }
                UpdateOutputVariablesFromModel(model);
            }
            catch (Exception e)
            {
                OptQuestEx.ShowException(e);
            }
        }

        // Set control values from a given solution
        public void SetVariableValues(COptQuestSolution currSol)
        {
            int symNum = 0;
            double outVal = 0;
            OQDouble roundVal;
            try
            {
               // The model is restarted before any value is written, so each solution starts on a
               // fresh run.
               ArenaStartOver();
               foreach (DecisionVariable currVar in _problem.DecisionVars)
               {
                   if (currVar.Included)
                    {
                        // SymbolNumber must have been resolved by GetSymbolNumber in
                        // SimulationInit.
                        symNum = currVar.SimulationVar.SymbolNumber;
                        // The OptQuest value is passed through OQDouble.RoundToNPlaces(4) before
                        // it reaches the model.
                        roundVal = new OQDouble(currSol.GetVariableValue(currVar.OptQuestVar));
                        outVal = roundVal.RoundToNPlaces(4);
                        // Resources and variables each get both their initial and their current
                        // value; controls of any other type are left unchanged.
                        if (currVar.SimulationVar.ControlType == SimulationVariable.SimulationVariableType.RESOURCE)
                        {
                            _oModel.SIMAN.SetInitialResourceCapacityFractional(symNum, outVal);
                            _oModel.SIMAN.SetResourceCapacityFractional(symNum, outVal);
                        }
                        else if (currVar.SimulationVar.ControlType == SimulationVariable.SimulationVariableType.VARIABLE)
                        {
                            _oModel.SIMAN.SetInitialVariableArrayValue(symNum, outVal);
                            _oModel.SIMAN.SetVariableArrayValue(symNum, outVal);
                        }
                    }
               }
            }
            catch (COptQuestException oqe)
            {
                // OptQuest exceptions are shown and rethrown without touching _ArenaError; any
                // other exception sets it before being rethrown.
                OptQuestEx.ShowOQExException(oqe);
                throw oqe;
            }
            catch (Exception e)
            {
                OptQuestEx.ShowException(e);
                _ArenaError = true;
                throw e;
            }
        }

        // Get output variable values from a solution
        public void GetOutputVariableValues(COptQuestSolution currSol)
        {
            int symNum = 0;
            double retVal = 0;
            try
            {
                // Call after a replication has finished; each included output is read from the
                // model's current statistics and stored in currSol.
                foreach (OutputVariable currVar in _problem.OutputVars)
                {
                    if (currVar.Included)
                    {
                        symNum = currVar.SimulationOutput.SymbolNumber;
                        // Each response type maps to its own SIMAN query; a type not among the
                        // cases leaves retVal at the value read for the previous output.
                        switch (currVar.SimulationOutput.ResponseType)
                        {
                            case SimulationOutput.SimulationOutputType.COUNTER:
                                retVal = _oModel.SIMAN.CounterValue(symNum);
                                break;
                            case SimulationOutput.SimulationOutputType.CSTAT:
                                retVal = _oModel.SIMAN.CStatAverage(symNum);
                                break;
                            case SimulationOutput.SimulationOutputType.DSTAT:
                                retVal = _oModel.SIMAN.DStatAverage(symNum);
                                break;
                            case SimulationOutput.SimulationOutputType.OUTPUT:
                                retVal = _oModel.SIMAN.OutputStatisticValue(symNum);
                                break;
                            case SimulationOutput.SimulationOutputType.TALLY:
                                retVal = _oModel.SIMAN.TallyAverage(symNum);
                                break;
                            case SimulationOutput.SimulationOutputType.VARIABLE:
                                retVal = _oModel.SIMAN.GetVariableArrayVal(symNum);
                                break;
                            case SimulationOutput.SimulationOutputType.UNKNOWN:
                                // This exception is caught by the general handler below, which
                                // shows it, sets _ArenaError and rethrows.
                                throw new Exception("SimIF.GetOutputVariableValues(): Bad output var type");
                        }
                        currSol.SetVariableValue(currVar.OptQuestVar, retVal);
                    }
                }
            }
            catch (COptQuestException oqe)
            {
                OptQuestEx.ShowOQExException(oqe);
                throw oqe;
            }
            catch (Exception e)
            {
                OptQuestEx.ShowException(e);
                _ArenaError = true;
                throw e;
            }
        }

        // Run one simulation (replication) and wait for completion
        public void RunSimulation(int replication)
        {
            try
            {
                // Only the first replication sets the run end time and per-replication statistics
                // reset; later calls reuse those settings.
                if (replication == 1)
                {
                    _oModel.SIMAN.RunEndTime = _ArenaLengthofReplication;
                    _oModel.SIMAN.InitializeStatisticsBetweenReplications = true;
                }
                // For example replication 3 raises the maximum replication count to 5 before the
                // fast-forward run.
                _oModel.SIMAN.RunMaximumReplications = replication + 2;
                // Cleared before Go so that a completion flag left from an earlier replication
                // cannot end this wait.
                _EventReplicationComplete = false;
                _oModel.Go(smGoType.FastForward);
                int i = 0;
                while (true)
                {
                    i = 0;
                    // DISPID_RunBegin is 10, so each pass pumps eleven messages (i from 0 through
                    // 10) before the flags are checked.
                    while (i <= DISPID_RunBegin)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        i = i + 1;
                    }
                    // Apart from exceptions, the loop ends only on a stop request, an error, or a
                    // replication end, which the handler signals for DISPID_RunEndReplication or
                    // DISPID_Break.
                    if (_ArenaStop | _ArenaError)
                    {
                        break;
                    }
                    if ( _EventReplicationComplete)
                    {
                        break;
                    }
                }

            }

            catch (Exception e)
            {
                OptQuestEx.ShowException(e);
                throw e;
            }
        }
        public void InitforMoreReplications(int completedReplications)
        {
            try
            {
                // Continues a solution after completedReplications earlier runs, reapplying the
                // end time and statistics reset that RunSimulation sets only for replication 1.
                _oModel.SIMAN.RunEndTime = _ArenaLengthofReplication;
                _oModel.SIMAN.InitializeStatisticsBetweenReplications = true;
                _oModel.PreviousReplications = completedReplications;

            }
            catch (Exception e)
            {
                OptQuestEx.ShowException(e);
                throw e;
            }
        }

        public void Connect()
        {
            try
            {
                // An existing connection is reused as it is; errors in this method are shown, not
                // rethrown.
                if (m_oArena != null)
                {
                    return;
                }
                System.Resources.ResourceManager rm = new System.Resources.ResourceManager(MYSTRINGS, CServiceManager.Instance.ApplicationResourceAssembly);
                m_oArena = ArenaServiceProvider.Instance.Application;
                m_oArena.StatusNotification += m_oArena_StatusNotification;
                // _DemoVersion is assigned only here, so the demo checks in Init rely on Connect
                // having run.
                _DemoVersion = !m_oArena.HasOptQuestLicense;
            }
            catch (Exception e)
            {
                OptQuestEx.ShowException(e);
            }
        }

        #region Script Validation

        /// <summary>
        /// Starts a fresh validation pass, adds an STR_DEMOLIMITS error that navigates to ObjId,
        /// and opens the task list when the pass holds errors or warnings.
        /// </summary>
        protected void ShowDemoVerErrorTaskListLogItems(string ObjId,ref List<TaskListItemBase> items)
        {
            System.Resources.ResourceManager rm = new System.Resources.ResourceManager(MYSTRINGS, CServiceManager.Instance.ApplicationResourceAssembly);
            ValidationHelper.BeforeValidationInit();
            items.Add(ValidationHelper.CreateError(this.GetNavigationInfo(ObjId), rm.GetString("STR_DEMOLIMITS")));
            if (ValidationHelper.CounterOfErrors > 0 || ValidationHelper.CounterOfWarnings > 0)
            {
                ValidationHelper.ShowLogItemsInTaskList(ValidationHelper.CounterOfErrors > 0);
            }
        }

        /// <summary>
        /// Builds a two-step path: the editor window found by its service ID with the attribute
        /// m_Data.ID, then the data object with dataObjectID, using NavigationFailureRule.None.
        /// </summary>
        NavigationInfo GetNavigationInfo(string dataObjectID)
        {
            return new NavigationInfo(new NavigationSegment[] { 
                new NavigationSegment(EditorWindowsServiceProvider.Instance.ID, 
                        new NavigationAttribute[] {
                            new NavigationAttribute(NavigationAttributeType.ID, "m_Data.ID")}),
                new NavigationSegment(null, new NavigationAttribute[] {new NavigationAttribute(NavigationAttributeType.ID, dataObjectID)})},
                NavigationFailureRule.None);
        }

        /// <summary>
        /// Returns false only for a demo whose model exceeds the demo limits, after an error box,
        /// setting LoadFailed and adding an error item. A demo within limits gets a warning item
        /// and true, a licensed copy true with nothing added, and _oModel is read only in the demo
        /// case.
        /// </summary>
        public bool CheckDemoVer(ref List<TaskListItemBase> items)
        {
            if (_DemoVersion)
            {
                System.Resources.ResourceManager rm = new System.Resources.ResourceManager(MYSTRINGS, CServiceManager.Instance.ApplicationResourceAssembly);
                if (_oModel.AreDemoLimitsExceeded)
                {
                    MessageBox.Show(rm.GetString("STR_DEMO"), rm.GetString("STR_ERROR"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    _problem.LoadFailed = true;
                    items.Add(ValidationHelper.CreateError(null, rm.GetString("STR_DEMOLIMITS")));

                    return false;
                }
                else
                {
                    items.Add(ValidationHelper.CreateWarning(null, "W_OPTQUEST_DEMOVERSION", (string[])null));
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Adds the demo-version warning, keyed W_OPTQUEST_DEMOVERSION and without navigation info,
        /// to items.
        /// </summary>
        void ShowDemoWarning(string ObjId, ref List<TaskListItemBase> items)
        {
            bool BlLocalError = false;
            if (items == null)
            {
                ValidationHelper.BeforeValidationInit();
                BlLocalError = true;
            }
            System.Resources.ResourceManager rm = new System.Resources.ResourceManager(MYSTRINGS, CServiceManager.Instance.ApplicationResourceAssembly);
            items.Add(ValidationHelper.CreateWarning(null, "W_OPTQUEST_DEMOVERSION", (string[])null));

            if (BlLocalError)
            {
                if (ValidationHelper.CounterOfErrors > 0 || ValidationHelper.CounterOfWarnings > 0)
                {
                    ValidationHelper.ShowLogItemsInTaskList(ValidationHelper.CounterOfErrors > 0);
                }
            }
        }

        #endregion

        /// <summary>
        /// Each failure that stops Init shows a message and, except the invalid-license case, sets
        /// LoadFailed, so callers should test _problem.LoadFailed afterwards.
        /// </summary>
        public void Init()
        {
            System.Resources.ResourceManager rm = new System.Resources.ResourceManager(MYSTRINGS, CServiceManager.Instance.ApplicationResourceAssembly);
            try
            {
                // Init attaches to Arena itself when Connect has not run, but then _DemoVersion
                // keeps its default of false.
                if (m_oArena == null)
                {
                    m_oArena = ArenaServiceProvider.Instance.Application;
                    m_oArena.StatusNotification += m_oArena_StatusNotification;
                }
                if (m_oArena.Models.Count == 0)
                {
                    MessageBox.Show(rm.GetString("STR_NOARENAMODEL"), rm.GetString("STR_ERROR"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    _problem.LoadFailed = true;
                    return;
                }
                // A model held from an earlier Init is reset first so its saved settings go back
                // before a model is taken again; failures here are reported and do not stop Init.
                if (!(_oModel == null))
                {
                    try
                    {
                        RestoreOriginalValues();
                        ResetSimulation();
                        _oModel = null;
                    }
                    catch (Exception e)
                    {
                        CReports.ReportError(e);
                    }
                }

                // Only the first model found outside smStateInit is handled: Yes ends it, No fails
                // the load, and either answer ends the scan.
                foreach (IModel thisModel in m_oArena.Models)
                {
                    if (thisModel.State != smStateType.smStateInit)
                    {
                        if (MessageBox.Show(thisModel.Name + rm.GetString("STR_MODELRUNNING"), rm.GetString("STR_ERROR"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                        {
                            thisModel.End();
                            System.Windows.Forms.Application.DoEvents();
                            break;
                        }
                        else
                        {
                            _problem.LoadFailed = true;
                            break;
                        }
                    }
                }
                if (_problem.LoadFailed)
                {
                    return;
                }
                System.Windows.Forms.Application.DoEvents();
                m_oArena.EventFilter(smEventFilterOption.smEventFilterRemove, DISPID_EventFire);
                _oModel = m_oArena.ActiveModel;

                try
                {
                    // This is the first write to the model; if it throws, the invalid-license
                    // message is shown and Init returns without setting LoadFailed.
                    _oModel.PreviousReplications = 0;
                }
                catch (Exception e)
                {
                    MessageBox.Show(rm.GetString("STR_INVALIDLICENSE"), rm.GetString("STR_ERROR"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    CReports.ReportError(e);
                    return;
                }
                m_modelLogic = _oModel.ModelLogic;

                if (_DemoVersion)
                {

                    if (_oModel.AreDemoLimitsExceeded)
                    {
                        MessageBox.Show(rm.GetString("STR_DEMO"), rm.GetString("STR_ERROR"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        _problem.LoadFailed = true;
                        ShowDemoVerErrorTaskListLogItems(_problem.strOptName, ref ValidationHelper.LogItems);
                        return;
                    }
                    else
                    {
                        ShowDemoWarning(_problem.strOptName, ref ValidationHelper.LogItems);
                    }
                }

                // The state is polled while messages are pumped; once it leaves initializing or
                // running-without-graphics, anything other than smStateReady counts as a model
                // error.
                _oModel.StartOver();
                while (_oModel.State == smStateType.smStateInitializing || _oModel.State == smStateType.smStateRunningNoGraphics)
                {
                    System.Windows.Forms.Application.DoEvents();
                }

                if (_oModel.State != smStateType.smStateReady)
                {
                    MessageBox.Show(_oModel.Name + rm.GetString("STR_MODELERRORS"), rm.GetString("STR_ERROR"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    _problem.LoadFailed = true;
                    return;
                }
                _versionNumber = m_oArena.Version;
                _ModelName = _oModel.FullName;
                System.Windows.Forms.Application.DoEvents();
                
                // Save some defaults and change others to comply with controller
                _DefaultQuietMode = _oModel.QuietMode;
                _DefaultBatchMode = _oModel.BatchMode;
                _DefaultPause = _oModel.PauseBetweenReplications;
                _DefaultRunInFullScreen = _oModel.RunInFullScreenMode;
                _oModel.QuietMode = true;
                _oModel.RunInFullScreenMode = false;

                // Initialize some things
                _ArenaStop = false;
                _ArenaError = false;
                if (_problem.LoadFailed)
                {
                    return;
                }
                if (!Double.TryParse(_oModel.ReplicationLength, out _ArenaLengthofReplication))
                {
                    _ArenaLengthofReplication = 1.0E20;
                }
                // _ArenaLengthofReplication ends up holding SIMAN.RunEndTime, and a value of
                // 1.0E20 or more stops the load with the STR_INFINITEREPLICATION message.
                _ArenaLengthofReplication = _oModel.SIMAN.RunEndTime;
                if (_ArenaLengthofReplication >= 1.0E20)
                {
                    MessageBox.Show(rm.GetString("STR_INFINITEREPLICATION"), rm.GetString("STR_ERROR"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    _problem.LoadFailed = true;
                    return;
                }

            }
            catch (Exception e)
            {
                // An unexpected failure is shown twice, as the exception and as a connect-error
                // box, and marks the load failed.
                OptQuestEx.ShowException(e);
                MessageBox.Show(rm.GetString("STR_CONNECTERROR"), rm.GetString("STR_ERROR"),MessageBoxButtons.OK,MessageBoxIcon.Error);
                _problem.LoadFailed = true;
            }
        }

        public void ResetSimulation()
        {
            try
            {
                // ArenaEnd steps a ready model first; then End stops it, the settings saved in
                // Init are written back and PreviousReplications returns to 0, with exceptions
                // shown and rethrown.
                ArenaEnd();
                if (_oModel != null)
                {
                    _oModel.End();

                    // Restore to the default settings
                    _oModel.QuietMode = _DefaultQuietMode;
                    _oModel.BatchMode = _DefaultBatchMode;
                    _oModel.PauseBetweenReplications = _DefaultPause;
                    _oModel.RunInFullScreenMode = _DefaultRunInFullScreen;
                    _oModel.PreviousReplications = 0;
                }
            }
            catch (Exception e)
            {
                OptQuestEx.ShowException(e);
                throw e;
            }
        }

        public void RestoreOriginalValues()
        {
        }

        private void ArenaStartOver()
        {
            try
            {
                int i = 0;
                // Cleared before the restart; the handler sets it again when the DISPID_ClearStats
                // notification arrives.
                _EventStartOver = false;
                _oModel.End();
                _oModel.StartOver();
                if (!(SupprotRunOpt))
                {
                    return;
                }
                while (!_EventStartOver)
                {
                    if (_ArenaStop)
                    {
                        return;
                    }
                    // Messages are pumped in batches of 100 between checks; the wait ends only on
                    // that notification, a stop request or LoadFailed.
                    for (i = 1; i <= 100; i++)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }
                    if (_problem.LoadFailed)
                    {
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                // Failures set _ArenaError and are shown but not rethrown, so callers go on;
                // SimulationInit then checks SupprotRunOpt, which tests only _ArenaStop.
                _ArenaError = true;
                OptQuestEx.ShowException(e);
            }
        }

        private void m_oArena_StatusNotification(int nType, int nInfo, string sText)
        {
            try
            {
                // Only notifications of type 100 are handled, and nInfo picks the event; values
                // not listed in the switch are ignored.
                if (nType == 100)
                {
                    switch (nInfo)
                    {
                        // Run-begin events fall through to a shared break and change nothing.
                        case DISPID_RunBegin:

                        case DISPID_RunBeginSimulation:

                        case DISPID_RunBeginReplication:
                            break;

                        case DISPID_RunEndReplication:
                            _EventReplicationComplete = true;
                            break;

                        case DISPID_Step:
                            _EventStepDone = true;
                            break;

                        // A break ends the RunSimulation wait as if the replication had completed
                        // and turns quiet mode off on the model.
                        case DISPID_Break:
                            _oModel.QuietMode = false;
                            _EventReplicationComplete = true;
                            break;

                        case DISPID_ClearStats:
                            _EventStartOver = true;
                            break;

                        case DISPID_SimanError:
                            // The notification gives no message type, so this call always passes
                            // msgType 0 and reports an error.
                            ModelLogic_SimanError(string.Empty, 0, 0);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                _ArenaError = true;
                OptQuestEx.ShowException(e);
            }
        }

        private void ModelLogic_SimanError(string routineName, int msgType, int msgNum)
        {
            try
            {
                System.Resources.ResourceManager rm = new System.Resources.ResourceManager(MYSTRINGS, CServiceManager.Instance.ApplicationResourceAssembly);
                // msgType 0 shows an error box and sets _ArenaError; msgType 1 shows the warning
                // box once per instance; other values do nothing.
                if (msgType == 0)
                {
                    System.Windows.Forms.MessageBox.Show(rm.GetString("STR_SIMANERROR"), rm.GetString("STR_ERROR"));
                    _ArenaError = true;
                }
                else if (msgType == 1 && _SimanWarning == false)
                {
                    _SimanWarning = true;
                    System.Windows.Forms.MessageBox.Show(rm.GetString("STR_SIMANWARNING"), rm.GetString("STR_WARNING"));
                }
            }
            catch (Exception e)
            {
                _ArenaError = true;
                OptQuestEx.ShowException(e);
            }
        }

        private void UpdateVariablesFromModel(ProblemDefinition model)
        {
            StringCollection missingVars = new StringCollection();
            List<DecisionVariable> removeVars = new List<DecisionVariable>();
            DecisionVariable modVar;
            try
            {
                // Existing variables are matched against the fresh model by SimulationVar; a match
                // takes the model's name and copies its SimulationVar data.
                foreach (DecisionVariable currVar in _problem.DecisionVars)
                {
                    modVar = model.FindVariable(currVar.SimulationVar);
                    if (modVar == null)
                    {
                        // An unmatched array element is kept while its whole array still exists in
                        // the model; every other unmatched variable is removed.
                        if (currVar.SimulationVar.ArrayType == SimulationVariable.ArenaVarElementType.ARRAYELEMENT)
                        {
                            if (!(ArrayExists(model, currVar.SimulationVar)))
                            {

                                // Removals are collected and applied after the loop, so the
                                // collection being enumerated is not changed during enumeration.
                                removeVars.Add(currVar);
                                if (currVar.Included)
                                {
                                    // Only included variables are listed to the user; excluded
                                    // ones are removed without notice.
                                    missingVars.Add(currVar.Name);
                                }
                            }
                        }
                        else
                        {

                            removeVars.Add(currVar);
                            if (currVar.Included)
                            {
                                missingVars.Add(currVar.Name);
                            }
                        }
                    }
                    else
                    {
                        currVar.Name = modVar.Name;
                        currVar.SimulationVar.Copy(modVar.SimulationVar);

                    }
                }

                foreach (DecisionVariable currVar in removeVars)
                {
                    _problem.DeleteVariable(currVar);
                }

                if (missingVars.Count > 0)
                {
                    int i = 0;
                    System.Resources.ResourceManager rm = new System.Resources.ResourceManager(MYSTRINGS, CServiceManager.Instance.ApplicationResourceAssembly);
                    string message = null;
                    message = rm.GetString("STR_MISSINGCONTROL") + "\r\n";
                    // With 25 missing names, for example, the message holds the heading, the
                    // STR_FIRST20 line and the first 20 names, then the STR_CONTINUE question.
                    if (missingVars.Count > 20)
                    {
                        message = message + rm.GetString("STR_FIRST20") + "\r\n";
                    }
                    foreach (string entry in missingVars)
                    {
                        message = message + "     " + entry + "\r\n";
                        i++;
                        if (i >= 20)
                        {
                            break;
                        }
                    }
                    message += rm.GetString("STR_CONTINUE");
                    // No sets LoadFailed and returns before new variables are copied; Yes keeps
                    // the removals and continues.
                    if (MessageBox.Show(message, rm.GetString("STR_ERROR"),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.No)
                    {
                        _problem.LoadFailed = true;
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                // Errors in the first pass are shown, and the copy pass below still runs.
                OptQuestEx.ShowException(e);
            }
            DecisionVariable copyVar;
            try
            {
                // Variables present in the model but absent from _problem are appended through
                // CopyVariable, matched by SimulationVar as above.
                foreach (DecisionVariable currVar in model.DecisionVars)
                {
                    copyVar = _problem.FindVariable(currVar.SimulationVar);
                    if (copyVar == null)
                    {
                        copyVar = _problem.CopyVariable(currVar);
                    }
                }
            }
            catch (Exception e)
            {
                OptQuestEx.ShowException(e);
            }
        }

        /// <summary>
        /// True when model holds a whole-array variable with the element's ControlName and
        /// ControlType and the same Category. An element with an empty Category takes the Category
        /// of the first such array as a side effect. Errors are shown and give false.
        /// </summary>
        public bool ArrayExists(ProblemDefinition model, SimulationVariable arrayElement)
        {
            try
            {
                foreach (DecisionVariable currVar in model.DecisionVars)
                {
                    if (currVar.SimulationVar.ArrayType == SimulationVariable.ArenaVarElementType.ARRAY && currVar.SimulationVar.ControlName == arrayElement.ControlName && currVar.SimulationVar.ControlType == arrayElement.ControlType)
                    {
                        if (arrayElement.Category.Length == 0)
                        {
                            arrayElement.Category = currVar.SimulationVar.Category;
                            return true;
                        }
                        else if (currVar.SimulationVar.Category == arrayElement.Category)
                            return true;
                    }
                }
                return false;
            }
            catch (Exception e)
            {
                OptQuestEx.ShowException(e);
                return false;
            }
        }

        private void UpdateOutputVariablesFromModel(ProblemDefinition model)
        {
            StringCollection missingVars = new StringCollection();
            List<OutputVariable> removeVars = new List<OutputVariable>();
            OutputVariable modVar;
            try
            {
                // Same reconciliation as for decision variables, with outputs matched by
                // SimulationOutput in this pass.
                foreach (OutputVariable currVar in _problem.OutputVars)
                {
                    modVar = model.FindOutput(currVar.SimulationOutput);
                    if (modVar == null)
                    {
                        // As with decision variables, a missing array element is kept when its
                        // whole array still exists; any other missing output is removed.
                        if (currVar.SimulationOutput.ArrayType != SimulationOutput.ArenaOutElementType.ARRAYELEMENT || !(ArrayExists(model, currVar.SimulationOutput)))
                        {
                            removeVars.Add(currVar);
                            if (currVar.Included)
                            {
                                missingVars.Add(currVar.Name);
                            }
                        }
                    }
                    else
                    {
                        currVar.Name = modVar.Name;
                        currVar.SimulationOutput.Copy(modVar.SimulationOutput);

                    }
                }

                foreach (OutputVariable currVar in removeVars)
                {
                    _problem.DeleteOutputVariable(currVar);
                }
                if (missingVars.Count > 0)
                {
                    int i = 0;
                    System.Resources.ResourceManager rm = new System.Resources.ResourceManager(MYSTRINGS, CServiceManager.Instance.ApplicationResourceAssembly);
                    string message = null;
                    // The heading key here is STR_MISSINGRESOURCE; the limit of 20 listed names is
                    // the same as in the decision-variable prompt.
                    message = rm.GetString("STR_MISSINGRESOURCE") + "\r\n";
                    if (missingVars.Count > 20)
                    {
                        message = message + rm.GetString("STR_FIRST20") + "\r\n";
                    }
                    foreach (string entry in missingVars)
                    {
                        message = message + "     " + entry + "\r\n";
                        i++;
                        if (i >= 20)
                        {
                            break;
                        }
                    }
                    message += rm.GetString("STR_CONTINUE");
                    if (MessageBox.Show(message, rm.GetString("STR_ERROR"),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.No)
                    {
                        _problem.LoadFailed = true;
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                OptQuestEx.ShowException(e);
            }
            OutputVariable copyVar;
            try
            {
                foreach (OutputVariable currVar in model.OutputVars)
                {
                    // The first pass has already given matched outputs the model's names, so this
                    // lookup by name finds them and only new outputs are copied.
                    copyVar = _problem.FindOutputVariableByName(currVar.Name);
                    if (copyVar == null)
                    {
                        copyVar = _problem.CopyOutputVariable(currVar);
                    }
                }
            }
            catch (Exception e)
            {
                OptQuestEx.ShowException(e);
            }
        }

        /// <summary>
        /// Same test as the SimulationVariable overload, comparing ResponseName and ResponseType
        /// instead.
        /// </summary>
        public bool ArrayExists(ProblemDefinition model, SimulationOutput arrayElement)
        {
            try
            {
                foreach (OutputVariable currVar in model.OutputVars)
                {
                    if (currVar.SimulationOutput.ArrayType == SimulationOutput.ArenaOutElementType.ARRAY && currVar.SimulationOutput.ResponseName == arrayElement.ResponseName && currVar.SimulationOutput.ResponseType == arrayElement.ResponseType)
                    {
                        if (arrayElement.Category.Length == 0)
                        {
                            arrayElement.Category = currVar.SimulationOutput.Category;
                            return true;
                        }
                        else if (currVar.SimulationOutput.Category == arrayElement.Category)
                            return true;
                    }
                }
                return false;
            }
            catch (Exception e)
            {
                OptQuestEx.ShowException(e);
                return false;
            }
        }

        private void ArenaEnd()
        {
            int i = 0;
            try
            {
                if (_oModel == null)
                {
                    return;
                }

                // A busy model is left alone; a ready model is stepped once and waited on for up
                // to 10000 message pumps until DISPID_Step sets _EventStepDone; the ending, ended,
                // starting, checking and error states return at once.
                smStateType SimState = _oModel.State;

                if (SimState == smStateType.smStateBusy)
                {
                    return;
                }
                else if (SimState == smStateType.smStateReady)
                {
                    _EventStepDone = false;
                    _oModel.Step();
                    for (i = 1; i <= 10000; i++)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        if (_EventStepDone)
                        {
                            return;
                        }
                    }
                }
                else if (SimState == smStateType.smStateRunEnding | SimState == smStateType.smStateRunEnded | SimState == smStateType.smStateRunFailed | SimState == smStateType.smStateEnded | SimState == smStateType.smStateStarting | SimState == smStateType.smStateStartError | SimState == smStateType.smStateChecking | SimState == smStateType.smStateInitError)
                {
                    return;
                }
            }
            catch (Exception exc)
            {
                // Errors are reported and swallowed so that ResetSimulation can still end the
                // model.
                CReports.ReportError(exc);
            }
        }

        public void WriteValueToModel(SimulationVariable simVar, double value)
        {
            // does nothing
        }

        public void SimulationInit()
        {
            try
            {
                {
                    // Quiet and batch mode are set before the restart, and the saved defaults are
                    // restored later by ResetSimulation.
                    _oModel.QuietMode = true;
                    _oModel.BatchMode = true;
                    ArenaStartOver();
                    // Returns early when a stop was requested during the restart.
                    if (!(SupprotRunOpt))
                    {
                        return;
                    }
                    _oModel.PauseBetweenReplications = true;

                    // The run starts with a maximum of 2 replications and the saved end time;
                    // RunSimulation raises the maximum for each later replication.
                    _oModel.SIMAN.RunMaximumReplications = 2;
                    _oModel.SIMAN.RunEndTime = _ArenaLengthofReplication;
                    foreach (DecisionVariable decVar in _problem.DecisionVars)
                    {
                        if (decVar.Included)
                        {
                            // Resolving symbol numbers here gives SetVariableValues and
                            // GetOutputVariableValues the handles they pass to SIMAN.
                            GetSymbolNumber(decVar.SimulationVar);
                        }
                    }
                    foreach (OutputVariable outVar in _problem.OutputVars)
                    {
                        if (outVar.Included)
                        {
                            GetSymbolNumber(outVar.SimulationOutput);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                OptQuestEx.ShowException(e);
                System.Resources.ResourceManager rm = new System.Resources.ResourceManager(MYSTRINGS, CServiceManager.Instance.ApplicationResourceAssembly);
                MessageBox.Show(rm.GetString("STR_INITRUNERR"), rm.GetString("STR_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // After the exception and the STR_INITRUNERR box are shown, the exception is
                // rethrown to the caller.
                throw e;
            }
        }
        public void GetSymbolNumber(SimulationVariable simVar)
        {
            int variableHandle = 0;
            try
            {
                // A Dim of -1 marks an unused index: both -1 gives a lookup with indices 0 and 0,
                // only Dim2 -1 passes Dim1, otherwise both are passed; Dim1 3 with Dim2 -1 calls
                // SymbolNumber(name, 3, 0).
                if (simVar.Dim1 == -1 && simVar.Dim2 == -1)
                {
                    variableHandle = _oModel.SIMAN.SymbolNumber(simVar.ControlName, 0, 0);
                }
                else if (simVar.Dim2 == -1)
                {
                    variableHandle = _oModel.SIMAN.SymbolNumber(simVar.ControlName, simVar.Dim1, 0);
                }
                else
                {
                    variableHandle = _oModel.SIMAN.SymbolNumber(simVar.ControlName, simVar.Dim1, simVar.Dim2);
                }
                simVar.SymbolNumber = variableHandle;
            }
            catch (Exception e)
            {
                // On failure the error is shown and SymbolNumber keeps its previous value.
                OptQuestEx.ShowException(e);
            }
        }

        public void GetSymbolNumber(SimulationOutput outVar)
        {
            int variableHandle = 0;
            try
            {
                // Output counterpart, looking up by ResponseName with the same -1 rules for unused
                // indices.
                if (outVar.Dim1 == -1 && outVar.Dim2 == -1)
                {
                    variableHandle = _oModel.SIMAN.SymbolNumber(outVar.ResponseName, 0, 0);
                }
                else if (outVar.Dim2 == -1)
                {
                    variableHandle = _oModel.SIMAN.SymbolNumber(outVar.ResponseName, outVar.Dim1, 0);
                }
                else
                {
                    variableHandle = _oModel.SIMAN.SymbolNumber(outVar.ResponseName, outVar.Dim1, outVar.Dim2);
                }
                outVar.SymbolNumber = variableHandle;
            }
            catch (Exception e)
            {
                OptQuestEx.ShowException(e);
            }
        }
    }
}
