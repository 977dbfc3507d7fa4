/*
 * Runs a simulation-based optimization by subclassing COptQuestOptimization. It turns the
 * ProblemDefinition's included decision variables, output variables, constraints and active
 * objective into engine objects, and the engine then calls back into Evaluate, MonitorStatus and
 * EfficientFrontier. Evaluate pushes each candidate's values into the SimulationIF, runs one
 * replication and reads the output values back, while MonitorStatus writes a log block and fires
 * the form delegates. The expected order is: construct, set the delegates, call Setup, then Run;
 * after that, RunMoreIterations, RunMoreReplications or RunRankAndSelect extend the same engine
 * state. The Check and Validate methods build the same engine objects only to test expressions and
 * suggested solutions, and record the results on the problem's objects or in validation item
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using com.opttek.optquest;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.Logging;
using System.Resources;
using Microsoft.Win32;

namespace ELDENIA.Arena.UI.Visualization
{
    /// <summary>
    /// Engine subclass: while Optimize, OptimizeAdditional or RankAndSelect runs, the engine calls
    /// the overridden Evaluate, MonitorStatus and EfficientFrontier defined below.
    /// </summary>
    public class Optimization : COptQuestOptimization
    {
        // Note that the maximum Arena variable is used because COptQuest does not support
        // a value of infinity.  This variable can be used for an objective value for
        // problems that result in an infinite replication average.
        public const double INFINITY = 1.0E+300;
        public const double OQINFINITY = 1.0E+25;
        /// <summary>
        /// Lifecycle read by OptimizationRunning and the termination properties. NOSTATE lasts
        /// until Init, DEFINING while the model is built, ENGINITIALIZING from the start of Run,
        /// RUNNING from the first Evaluate, and COMPLETE after any run ends or Setup fails.
        /// </summary>
        public enum OptState
        {
            OPT_NOSTATE = 0,
            OPT_DEFINING = 1,
            OPT_ENGINITIALIZING = 2,
            OPT_RUNNING = 3,
            OPT_COMPLETE = 4
        }

        private SimulationIF _simIF;
        private ProblemDefinition _problem;
        private OptState _optState;
        /// <summary>
        /// Iteration of the candidate whose inputs were last pushed to the simulation in the
        /// refinement modes. The value -1 matches no iteration, so the first call after a reset
        /// always counts as a new candidate.
        /// </summary>
        private long _lastIteration;
        /// <summary>
        /// Solution count given to the last RunMoreReplications call, exposed through
        /// ReplicationSolutionCount.
        /// </summary>
        private int _numReplicationSolutions;
        private int _numRankSelectSolutions;
        /// <summary>
        /// Set to true by RunMoreReplications and RunRankAndSelect before they run, and never
        /// cleared in this class.
        /// </summary>
        private bool _refinedSolutions;

        // Delegates to display stuff in a Win Form during
        // CheckStatus, Optimization and Efficient Frontier
        private SolutionForm_UpdateDisplay _DisplayStuff;
        private SolutionForm_UpdateStatus _UpdateStatus;
        private EfficientFrontierForm_UpdateEF _UpdateEF;
        private EfficientFrontierForm_UpdateEFByIteration _UpdateEFByIteration;
        /// <summary>
        /// Called from MonitorStatus in place of the normal display while the engine is in
        /// additional-replications mode.
        /// </summary>
        private AddReplicationsForm_UpdateDisplay _DisplayReplications;
        /// <summary>
        /// Called from MonitorStatus in place of the normal display while the engine is in
        /// rank-and-select mode.
        /// </summary>
        private RankAndSelectForm_UpdateDisplay _DisplayRankAndSelect;


        private bool _userStoppedOpt;
        /// <summary>
        /// Solution log writer. It is null when no log is open: Init sets it back to null when
        /// opening fails, and CloseLogFile sets it to null after closing. Callers test it before
        /// writing.
        /// </summary>
        private StreamWriter _logWriter;
        /// <summary>
        /// Engine termination code, stored by OptimizeComplete. OptimalSolutionFound and
        /// OptimizationAutoStopped read it only once the state is COMPLETE.
        /// </summary>
        private long _terminationReason;
        /// <summary>
        /// Holds an engine exception's description, a resource string for codes 5 and 4, or an
        /// empty string after any other finish.
        /// </summary>
        private string _terminationText;
        /// <summary>
        /// Start and end times plus summary for the latest Run or RunMoreIterations; each of those
        /// calls builds a new one.
        /// </summary>
        private OptSummary m_OptSummary;
        /// <summary>
        /// Counts Evaluate calls since the last Init, whatever mode the engine is in.
        /// </summary>
        private int _totalReplications;
        /// <summary>
        /// Static, so one count is shared by every instance; Evaluate adds 1 on each call.
        /// </summary>
        private static int _GCCount;

        /// <summary>
        /// simIF may be left out by callers that only validate. Setup, Evaluate, the refinement
        /// evaluators, RunMoreIterations and WriteNthSolutionToModel all dereference _simIF, so it
        /// must be set before any of those run.
        /// </summary>
        public Optimization(ProblemDefinition theProblem, SimulationIF simIF = null)
        {
            // Save reference to the problem definition
            _problem = theProblem;

            _simIF = simIF;
            _optState = OptState.OPT_NOSTATE;
            _lastIteration = -1;

            // Set the license ID for OptQuest
            SetLicenseID(SimulationIF.OptQuestLicense);

            // Solution form delegates
            _DisplayStuff = null;
            _UpdateStatus = null;
            _DisplayReplications = null;
            _DisplayRankAndSelect = null;
            _userStoppedOpt = false;
            _refinedSolutions = false;
            _logWriter = null;
            m_OptSummary = null;

            // Because the field is static, constructing any new Optimization also resets the count
            // seen by instances that already exist.
            _GCCount = 0;



        }

        /// <summary>
        /// True during DEFINING, ENGINITIALIZING and RUNNING; NOSTATE and COMPLETE count as idle.
        /// The single | evaluates both comparisons but gives the same answer as ||.
        /// </summary>
        public bool OptimizationRunning
        {
            get
            {
                if (_optState == OptState.OPT_NOSTATE | _optState == OptState.OPT_COMPLETE)
                {
                    return false;
                }

                else
                {
                    return true;
                }

            }

        }

        /// <summary>
        /// The public setter lets outside code change what OptimizationRunning and the termination
        /// properties report.
        /// </summary>
        public OptState OptimizationState
        {
            get
            {
                return _optState;
            }
            set
            {
                _optState = value;
            }
        }


        /// <summary>
        /// Lets callers tell whether results include replications added by a refinement step.
        /// </summary>
        public bool RefinedSolutions
        {
            get
            {
                return _refinedSolutions;
            }
        }

        /// <summary>
        /// True once no run is active and the engine reports a completed-iteration count of 0 or
        /// more; a count of -1 keeps it false even when the state is idle.
        /// </summary>
        public bool Optimized
        {
            get
            {
                if (OptimizationRunning == false && GetNumberofCompletedIterations() > -1)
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
        /// Only stored and handed back here.
        /// </summary>
        public bool UserStoppedOpt
        {
            get
            {
                return _userStoppedOpt;
            }

            set
            {
                _userStoppedOpt = value;
            }
        }

        /// <summary>
        /// Null until an engine exception or OptimizeComplete sets it.
        /// </summary>
        public string TerminationText
        {
            get
            {
                return _terminationText;
            }

        }

        /// <summary>
        /// Base name of the string table that is opened, together with the application's resource
        /// assembly, to build simulation-error and termination messages. A subclass may override it
        /// to point at another table.
        /// </summary>
        protected virtual string MyStrings
        {
            get
            {
                return "ELDENIA.Arena.UI.Localization.VisOptQuest.OptimizationStrings";
            }
        }

        //Solution Form Delegate
        public SolutionForm_UpdateDisplay DisplaySubroutine
        {
            get
            {
                return _DisplayStuff;
            }

            set
            {
                _DisplayStuff = value;
            }
        }


        //Solution Form Status Delegate
        public SolutionForm_UpdateStatus StatusSubroutine
        {
            get
            {
                return _UpdateStatus;
            }

            set
            {
                _UpdateStatus = value;
            }
        }

        //Efficient Frontier Form Delegate
        public EfficientFrontierForm_UpdateEF UpdateEF
        {
            get
            {
                return _UpdateEF;
            }
            set
            {
                _UpdateEF = value;
            }
        }

        //Efficient Frontier Form Delegate
        public EfficientFrontierForm_UpdateEFByIteration UpdateEFByIteration
        {
            get
            {
                return _UpdateEFByIteration;
            }
            set
            {
                _UpdateEFByIteration = value;
            }

        }


        //Additional Replications Form Delegate
        public AddReplicationsForm_UpdateDisplay ReplicationDisplaySubroutine
        {
            get
            {
                return _DisplayReplications;
            }

            set
            {
                _DisplayReplications = value;
            }
        }

        //Rank and Selection Form Delegate
        public RankAndSelectForm_UpdateDisplay RankAndSelectDisplaySubroutine
        {
            get
            {
                return _DisplayRankAndSelect;
            }

            set
            {
                _DisplayRankAndSelect = value;
            }
        }


        /// <summary>
        /// Always false before a run completes. After that, codes 5 and 3 both count as optimal; 5
        /// is also the code that OptimizeComplete labels with STR_OPTSOLUTION.
        /// </summary>
        public bool OptimalSolutionFound
        {
            get
            {
                if (_optState != OptState.OPT_COMPLETE)
                {
                    return false;
                }


                if (_terminationReason == 5 | _terminationReason == 3)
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
        /// True only when the completed run ended with code 4, the code that OptimizeComplete
        /// labels with STR_AUTOSTOP.
        /// </summary>
        public bool OptimizationAutoStopped
        {
            get
            {
                if (_optState != OptState.OPT_COMPLETE)
                {
                    return false;
                }


                if (_terminationReason == 4)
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
        /// Set by RunMoreReplications; the public setter also lets callers store a count without
        /// running anything.
        /// </summary>
        public int ReplicationSolutionCount
        {
            get
            {
                return _numReplicationSolutions;
            }
            set
            {
                _numReplicationSolutions = value;
            }
        }

        public int RankSelectSolutionCount
        {
            get
            {
                return _numRankSelectSolutions;
            }
            set
            {
                _numRankSelectSolutions = value;
            }
        }

        /// <summary>
        /// Includes refinement replications, because Evaluate raises the counter before it checks
        /// which mode it is in.
        /// </summary>
        public int TotalReplicationsRun
        {
            get
            {
                return _totalReplications;
            }
        }

        /// <summary>
        /// A second call finds null and does nothing. Run calls this after printing the summary.
        /// </summary>
        public void CloseLogFile()
        {
            if (_logWriter != null)
            {
                _logWriter.Close();
                _logWriter = null;
            }
        }



        /// <summary>
        /// Builds the complete engine model from _problem and opens the solution log; only Setup
        /// calls it. SuggestSolution has to follow DefineVariables, because it skips every variable
        /// whose OptQuestVar is still null. SetOptions receives the objective before AddObjective
        /// registers it, so the replication confidence is already set on it.
        /// </summary>
        private void Init()
        {
            COptQuestStringObjective objective;
            try
            {
                // Reset so that TotalReplicationsRun reflects only the run being set up.
                _totalReplications = 0;
                _optState = OptState.OPT_DEFINING;
                // The status delegate sees DEFINING while the model is being built.
                if (_UpdateStatus != null)
                {
                    _UpdateStatus();
                }

                //Add the decision variables
                DefineVariables(_problem.DecisionVars);

                //Add the Output variables
                DefineOutputVariables(_problem.OutputVars);

                // Add the suggested solutions
                SuggestSolution();

                // Add the constraints
                DefineConstraints(_problem.Constraints);

                // Add the objective
                Objective activeObjective = _problem.ActiveObjective();
                // The active objective is read again below for its Maximize flag and for the log
                // header, so ActiveObjective is expected to return the same objective on each
                // call.
                objective = new COptQuestStringObjective();
                objective.SetEquation(activeObjective.Expression);
                if (_problem.ActiveObjective().Maximize)
                {
                    objective.SetMaximize();
                }

                else
                {
                    objective.SetMinimize();
                }

                // Set the optquest options
                SetOptions(objective);
                this.AddObjective(objective);

                // Open the log file
                try
                {
                    string logLine = null;
                    // Opened with append set to false, so a log left by an earlier run is
                    // overwritten. If opening fails, the error goes to ValidationHelper.LogItems
                    // and the run continues without a log, because every writer checks _logWriter
                    // for null.
                    _logWriter = new StreamWriter(_problem.Options.SolutionLogFilePath, false);
                    _logWriter.WriteLine(_problem.ModelName);
                    _logWriter.WriteLine(DateTime.Now.ToString());
                    logLine = "Objective:  " + _problem.ActiveObjective().Name + ": " + _problem.ActiveObjective().Expression;
                    _logWriter.WriteLine(logLine);
                    _logWriter.WriteLine("  ");
                    _logWriter.Flush();
                    // Derives the CSV path with GetCSVPath, for example C:\runs\model.log gives
                    // C:\runs\model.csv, and passes it to the base class's LogSolutions.
                    LogSolutions(GetCSVPath(_problem.Options.SolutionLogFilePath));
                }

                catch (Exception ex)
                {
                    _logWriter = null;
                    ValidationHelper.LogItems.Add(ValidationHelper.CreateError(null, ex.Message));
                }



            }

            catch (COptQuestException ex)
            {
                throw ex;
            }

            catch (Exception ex)
            {
                throw ex;
            }

        }






        /// <summary>
        /// Swaps the file extension for .csv, or appends .csv when there is no extension:
        /// report.txt gives report.csv, and a name with no dot such as results gives results.csv.
        /// FileInfo throws on an empty path; in Init that exception is caught by the log-file
        /// catch.
        /// </summary>
        private string GetCSVPath(string fullPath)
        {
            FileInfo info = default(FileInfo);
            string csvPath = null;

            info = new FileInfo(fullPath);
            string ext = null;
            ext = info.Extension;
            if (ext.Length == 0)
            {
                csvPath = fullPath + ".csv";
            }

            else
            {
                csvPath = fullPath.Replace(ext, ".csv");
            }

            return csvPath;

        }


        /// <summary>
        /// Creates one engine variable for each included decision variable, chosen by its Type,
        /// stores it in OptQuestVar and registers it with AddVariable. Any exception is added to
        /// ValidationHelper.LogItems when that list exists, and it ends the loop, so later
        /// variables keep their previous OptQuestVar. The finally pumps the Windows message queue
        /// so the UI keeps responding.
        /// </summary>
        private void DefineVariables(List<DecisionVariable> varList)
        {
            try
            {
                foreach (DecisionVariable currentVar in varList)
                {
                    if (currentVar.Included)
                    {
                        // A Type outside these four cases leaves OptQuestVar unchanged, and that
                        // value is still passed to AddVariable below.
                        switch (currentVar.Type)
                        {
                            case DecisionVariable.VariableType.VARBINARY:

                                currentVar.OptQuestVar = new COptQuestBinaryVariable(currentVar.BracketedName);
                                break;

                            case DecisionVariable.VariableType.VARCONTINUOUS:
                                currentVar.OptQuestVar = new COptQuestContinuousVariable(currentVar.BracketedName, currentVar.LowerBound, currentVar.UpperBound);
                                break;

                            case DecisionVariable.VariableType.VARDISCRETE:
                                currentVar.OptQuestVar = new COptQuestDiscreteVariable(currentVar.BracketedName, currentVar.LowerBound, currentVar.UpperBound, currentVar.DiscreteStepSize);
                                break;

                            case DecisionVariable.VariableType.VARINTEGER:
                                // Convert.ToInt32 rounds to the nearest integer with ties going to
                                // even, so bounds of 2.5 and 7.5 become 2 and 8. A bound outside
                                // the Int32 range throws OverflowException, which the general
                                // catch logs.
                                currentVar.OptQuestVar = new COptQuestIntegerVariable(currentVar.BracketedName, System.Convert.ToInt32(currentVar.LowerBound), System.Convert.ToInt32(currentVar.UpperBound));
                                break;
                        }

                        this.AddVariable(currentVar.OptQuestVar);
                    }
                }

            }

            catch (COptQuestException ex)
            {
                if (ValidationHelper.LogItems != null)
                {
                    ValidationHelper.LogItems.Add(ValidationHelper.CreateError(null, ex.Message));
                }
            }

            catch (Exception ex)
            {
                if (ValidationHelper.LogItems != null)
                {
                    ValidationHelper.LogItems.Add(ValidationHelper.CreateError(null, ex.Message));
                }
            }

            finally
            {
                Application.DoEvents();
            }


        }

        /// <summary>
        /// Builds the same variables as DefineVariables but has no catch blocks, so every exception
        /// reaches the caller. CheckUserSolutions(ref items) catches only COptQuestException around
        /// this call, so any other exception type leaves that method.
        /// </summary>
        private void ModifyVariables(List<DecisionVariable> varList)
        {
            try
            {
                foreach (DecisionVariable currentVar in varList)
                {
                    if (currentVar.Included)
                    {
                        switch (currentVar.Type)
                        {
                            case DecisionVariable.VariableType.VARBINARY:

                                currentVar.OptQuestVar = new COptQuestBinaryVariable(currentVar.BracketedName);
                                break;

                            case DecisionVariable.VariableType.VARCONTINUOUS:
                                currentVar.OptQuestVar = new COptQuestContinuousVariable(currentVar.BracketedName, currentVar.LowerBound, currentVar.UpperBound);
                                break;

                            case DecisionVariable.VariableType.VARDISCRETE:
                                currentVar.OptQuestVar = new COptQuestDiscreteVariable(currentVar.BracketedName, currentVar.LowerBound, currentVar.UpperBound, currentVar.DiscreteStepSize);
                                break;

                            case DecisionVariable.VariableType.VARINTEGER:
                                currentVar.OptQuestVar = new COptQuestIntegerVariable(currentVar.BracketedName, System.Convert.ToInt32(currentVar.LowerBound), System.Convert.ToInt32(currentVar.UpperBound));
                                break;
                        }

                        this.AddVariable(currentVar.OptQuestVar);
                    }
                }

            }


            finally
            {
                Application.DoEvents();
            }

        }

        /// <summary>
        /// Queues starting points with the engine. The first solution takes each included
        /// variable's SuggestedValue. Each included SuggestedSolution then adds one more solution
        /// from its listed values. A variable that is excluded or has no engine object is skipped,
        /// so a solution may set only some variables. Any exception is shown, and the solutions
        /// after it are not queued.
        /// </summary>
        private void SuggestSolution()
        {
            try
            {
                COptQuestSolution oqSol = CreateSolution();
                foreach (DecisionVariable var in _problem.DecisionVars)
                {
                    if (var.Included & var.OptQuestVar != null)
                    {
                        oqSol.SetVariableValue(var.OptQuestVar, var.SuggestedValue);
                    }
                }
                this.AddSuggestedSolution(oqSol);

                foreach (SuggestedSolution sol in _problem.SuggestedSolutions)
                {
                    // CreateSolution runs for every entry, but only included entries are passed to
                    // AddSuggestedSolution.
                    oqSol = CreateSolution();
                    if (sol.Included)
                    {
                        foreach (SuggestedValue value in sol.SuggestedValues)
                        {
                            DecisionVariable dv;
                            // If GetVarByID returns null, reading Included throws; the catch below
                            // then shows the error and ends the loop.
                            dv = sol.GetVarByID(value.VarID);
                            if (dv.Included & dv.OptQuestVar != null)
                            {
                                oqSol.SetVariableValue(dv.OptQuestVar, value.Value);
                            }
                        }
                        this.AddSuggestedSolution(oqSol);
                    }
                }

            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }

            finally
            {
                Application.DoEvents();
            }
        }



        /// <summary>
        /// Registers each included output variable as a COptQuestUserControlledVariable under its
        /// bracketed name, and stores it in OptQuestVar. Errors go to ValidationHelper.LogItems
        /// when that list exists and end the loop. The general catch pumps messages once more
        /// before the finally does.
        /// </summary>
        private void DefineOutputVariables(List<OutputVariable> varList)
        {
            try
            {
                foreach (OutputVariable currentVar in varList)
                {
                    if (currentVar.Included)
                    {
                        currentVar.OptQuestVar = new COptQuestUserControlledVariable(currentVar.BracketedName);
                        this.AddVariable(currentVar.OptQuestVar);
                    }
                }

            }

            catch (COptQuestException ex)
            {
                if (ValidationHelper.LogItems != null)
                {
                    ValidationHelper.LogItems.Add(ValidationHelper.CreateError(null, ex.Message));
                }
            }

            catch (Exception ex)
            {
                if (ValidationHelper.LogItems != null)
                {
                    ValidationHelper.LogItems.Add(ValidationHelper.CreateError(null, ex.Message));
                }
                Application.DoEvents();


            }

            finally
            {
                Application.DoEvents();
            }


        }

        /// <summary>
        /// Same work as DefineOutputVariables but without catch blocks, so exceptions reach the
        /// caller; CheckUserSolutions(ref items) handles only COptQuestException there.
        /// </summary>
        private void ModefyOutputVariables(List<OutputVariable> varList)
        {
            try
            {
                foreach (OutputVariable currentVar in varList)
                {
                    if (currentVar.Included)
                    {
                        currentVar.OptQuestVar = new COptQuestUserControlledVariable(currentVar.BracketedName);
                        this.AddVariable(currentVar.OptQuestVar);
                    }
                }

            }


            finally
            {
                Application.DoEvents();
            }


        }

        /// <summary>
        /// Turns each included constraint into a COptQuestStringConstraint, registers it, then has
        /// the engine check the expression. VaryingBoundsConstraint is cleared first and then holds
        /// the last constraint whose IsVariable returns true, so when two constraints qualify the
        /// second wins. A COptQuestException marks the constraint invalid and is rethrown to the
        /// outer empty catch, which ends the loop without a message, so later constraints are not
        /// defined. Any other exception marks the constraint invalid, is shown, and the loop goes
        /// on.
        /// </summary>
        private void DefineConstraints(List<Constraint> constraintList)
        {
            try
            {
                _problem.VaryingBoundsConstraint = null;
                foreach (Constraint currentConstraint in constraintList)
                {
                    if (currentConstraint.Included)
                    {
                        try
                        {
                            currentConstraint.OptQuestConstraint = new COptQuestStringConstraint(currentConstraint.Name, currentConstraint.Expression);
                            // AddConstraint runs before CheckExpression, so a constraint whose
                            // expression then fails the check has already been registered.
                            this.AddConstraint(currentConstraint.OptQuestConstraint);
                            currentConstraint.OptQuestConstraint.CheckExpression();
                            if (currentConstraint.OptQuestConstraint.IsVariable())
                            {
                                _problem.VaryingBoundsConstraint = currentConstraint.OptQuestConstraint;
                            }
                        }

                        catch (COptQuestException ex)
                        {
                            currentConstraint.ValidExpression = false;
                            currentConstraint.LinearExpression = false;
                            throw ex;
                        }

                        catch (Exception ex)
                        {
                            currentConstraint.ValidExpression = false;
                            currentConstraint.LinearExpression = false;
                            OptQuestEx.ShowException(ex);
                        }

                    }

                }
            }

            catch (COptQuestException)
            {
            }

            catch (Exception ex)
            {
                if (ValidationHelper.LogItems != null)
                {
                    ValidationHelper.LogItems.Add(ValidationHelper.CreateError(null, ex.Message));
                }
            }

            finally
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Same construction as DefineConstraints, but each failure only marks that constraint
        /// invalid and non-linear, and the loop moves on to the next one. Nothing is shown or
        /// logged, and ValidExpression is never set to true here.
        /// </summary>
        private void ModifyConstraints(List<Constraint> constraintList)
        {
            _problem.VaryingBoundsConstraint = null;
            foreach (Constraint currentConstraint in constraintList)
            {
                if (currentConstraint.Included)
                {
                    try
                    {
                        currentConstraint.OptQuestConstraint = new COptQuestStringConstraint(currentConstraint.Name, currentConstraint.Expression);
                        this.AddConstraint(currentConstraint.OptQuestConstraint);
                        currentConstraint.OptQuestConstraint.CheckExpression();
                        if (currentConstraint.OptQuestConstraint.IsVariable())
                        {
                            _problem.VaryingBoundsConstraint = currentConstraint.OptQuestConstraint;
                        }
                    }

                    catch (COptQuestException)
                    {
                        currentConstraint.ValidExpression = false;
                        currentConstraint.LinearExpression = false;
                    }

                    catch (Exception)
                    {
                        currentConstraint.ValidExpression = false;
                        currentConstraint.LinearExpression = false;
                    }

                }

            }


        }


        /// <summary>
        /// Checks one constraint against freshly defined variables. The constraint is forced to
        /// Included so that DefineConstraints processes it, and the finally restores the caller's
        /// flag whether or not the check throws. It is marked valid, and its linearity and varying
        /// bounds are read, only after CheckOptimization returns. Any exception marks it invalid
        /// and non-linear and is rethrown.
        /// </summary>
        public void CheckConstraint(Constraint constraint)
        {
            bool saveIncluded = false;
            List<Constraint> constraintList = new List<Constraint>();

            constraintList.Add(constraint);
            saveIncluded = constraint.Included;
            constraint.Included = true;
            try
            {
                DefineVariables(_problem.DecisionVars);
                DefineOutputVariables(_problem.OutputVars);
                DefineConstraints(constraintList);
                CheckOptimization();
                constraint.ValidExpression = true;
                constraint.LinearExpression = constraint.OptQuestConstraint.IsLinear();
                constraint.VaryingBounds = constraint.OptQuestConstraint.IsVariable();
            }


            catch (COptQuestException ex)
            {
                constraint.ValidExpression = false;
                constraint.LinearExpression = false;
                throw ex;
            }

            catch (Exception ex)
            {
                constraint.ValidExpression = false;
                constraint.LinearExpression = false;
                throw ex;
            }

            finally
            {
                constraint.Included = saveIncluded;
            }



        }

        /// <summary>
        /// Same check, but failures are added to items when items is not null, instead of being
        /// rethrown.
        /// </summary>
        public void CheckConstraint(Constraint constraint, ref List<TaskListItemBase> items)
        {
            bool saveIncluded = false;
            List<Constraint> constraintList = new List<Constraint>();

            constraintList.Add(constraint);
            saveIncluded = constraint.Included;
            constraint.Included = true;
            try
            {
                DefineVariables(_problem.DecisionVars);
                DefineOutputVariables(_problem.OutputVars);
                DefineConstraints(constraintList);
                CheckOptimization();
                constraint.ValidExpression = true;
                constraint.LinearExpression = constraint.OptQuestConstraint.IsLinear();
                constraint.VaryingBounds = constraint.OptQuestConstraint.IsVariable();
            }


            catch (COptQuestException ex)
            {
                constraint.ValidExpression = false;
                constraint.LinearExpression = false;
                if (items != null)
                {
                    items.Add(ValidationHelper.CreateError(null, ex.Message));
                }
            }

            catch (Exception ex)
            {
                constraint.ValidExpression = false;
                constraint.LinearExpression = false;
                if (items != null)
                {
                    items.Add(ValidationHelper.CreateError(null, ex.Message));
                }
            }

            finally
            {
                constraint.Included = saveIncluded;
            }
        }

        /// <summary>
        /// Defines the variables, builds a new objective from the expression and its direction,
        /// registers it and runs CheckOptimization. The objective is marked valid and its linearity
        /// stored only if all of that succeeds. Failures mark it invalid and non-linear and are
        /// rethrown. No constraints are defined here.
        /// </summary>
        public void CheckObjective(Objective objective)
        {
            COptQuestStringObjective OQObjective = null;
            try
            {
                DefineVariables(_problem.DecisionVars);
                DefineOutputVariables(_problem.OutputVars);
                OQObjective = new COptQuestStringObjective();
                OQObjective.SetEquation(objective.Expression);
                if (objective.Maximize)
                {
                    OQObjective.SetMaximize();
                }

                else
                {
                    OQObjective.SetMinimize();
                }
                this.AddObjective(OQObjective);
                CheckOptimization();
                objective.ValidExpression = true;
                objective.LinearExpression = OQObjective.IsLinear();

            }

            catch (COptQuestException ex)
            {
                objective.ValidExpression = false;
                objective.LinearExpression = false;
                throw ex;

            }

            catch (Exception ex)
            {
                objective.ValidExpression = false;
                objective.LinearExpression = false;
                throw ex;

            }

        }


        /// <summary>
        /// Same check, but failures are recorded in items when it is given, instead of being
        /// thrown.
        /// </summary>
        public void CheckObjective(Objective objective, ref List<TaskListItemBase> items)
        {
            COptQuestStringObjective OQObjective = null;
            try
            {
                DefineVariables(_problem.DecisionVars);
                DefineOutputVariables(_problem.OutputVars);
                OQObjective = new COptQuestStringObjective();
                OQObjective.SetEquation(objective.Expression);
                if (objective.Maximize)
                {
                    OQObjective.SetMaximize();
                }

                else
                {
                    OQObjective.SetMinimize();
                }
                this.AddObjective(OQObjective);
                CheckOptimization();
                objective.ValidExpression = true;
                objective.LinearExpression = OQObjective.IsLinear();

            }

            catch (COptQuestException ex)
            {
                objective.ValidExpression = false;
                objective.LinearExpression = false;
                if (items != null)
                {
                    items.Add(ValidationHelper.CreateError(null, ex.Message));
                }
            }

            catch (Exception ex)
            {
                objective.ValidExpression = false;
                objective.LinearExpression = false;
                if (items != null)
                {
                    items.Add(ValidationHelper.CreateError(null, ex.Message));
                }

            }

        }


        /// <summary>
        /// Defines the full model and runs CheckOptimization, showing any engine exception, then
        /// checks each included suggested solution in turn. The first block catches only
        /// COptQuestException, so any other exception from it leaves the method before any solution
        /// is checked.
        /// </summary>
        public void CheckUserSolutions()
        {
            try
            {
                DefineVariables(_problem.DecisionVars);
                DefineOutputVariables(_problem.OutputVars);
                DefineConstraints(_problem.Constraints);
                CheckOptimization();
            }

            catch (COptQuestException ex)
            {
                OptQuestEx.ShowOQExException(ex);
            }


            try
            {
                foreach (SuggestedSolution sol in _problem.SuggestedSolutions)
                {
                    // If it is included then check it
                    if (sol.Included)
                    {
                        try
                        {
                            CheckSuggestedSolution(sol);
                        }

                        catch (COptQuestException ex)
                        {
                            // A failed check resets the status to NOTCHECKED unless the solution
                            // was already found INFEASIBLE, so an infeasible verdict is kept.
                            if ((sol.ConstraintFeasible != SuggestedSolution.ConstraintFeasibleType.INFEASIBLE))
                            {
                                sol.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.NOTCHECKED;
                            }
                            OptQuestEx.ShowOQExException(ex);
                        }

                        catch (Exception ex)
                        {
                            if ((sol.ConstraintFeasible != SuggestedSolution.ConstraintFeasibleType.INFEASIBLE))
                            {
                                sol.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.NOTCHECKED;
                            }

                            OptQuestEx.ShowException(ex);
                        }



                    }
                }

            }

            catch (COptQuestException ex)
            {
                OptQuestEx.ShowOQExException(ex);
            }

            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }

        }


        /// <summary>
        /// List-based variant. Because it uses ModifyVariables, ModefyOutputVariables and
        /// ModifyConstraints, one bad constraint does not stop the others from being defined. Every
        /// error goes into items, which must not be null because it is not checked here.
        /// </summary>
        public void CheckUserSolutions(ref List<TaskListItemBase> items)
        {

            try
            {

                ModifyVariables(_problem.DecisionVars);
                ModefyOutputVariables(_problem.OutputVars);
                ModifyConstraints(_problem.Constraints);
                CheckOptimization();
            }

            catch (COptQuestException ex)
            {
                // Only engine exceptions are collected here; other exception types from the three
                // Modify calls leave the method.
                items.Add(ValidationHelper.CreateError(null, ex.Message));
            }


            try
            {
                foreach (SuggestedSolution sol in _problem.SuggestedSolutions)
                {
                    // If it is included then check it
                    if (sol.Included)
                    {
                        try
                        {
                            CheckSuggestedSolution(sol, ref items);
                        }

                        catch (COptQuestException ex)
                        {
                            if ((sol.ConstraintFeasible != SuggestedSolution.ConstraintFeasibleType.INFEASIBLE))
                            {
                                sol.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.NOTCHECKED;
                            }
                            // The same NOTCHECKED rule as in CheckUserSolutions applies, with the
                            // message collected instead of shown.
                            items.Add(ValidationHelper.CreateError(null, ex.Message));
                        }

                        catch (Exception ex)
                        {
                            if ((sol.ConstraintFeasible != SuggestedSolution.ConstraintFeasibleType.INFEASIBLE))
                            {
                                sol.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.NOTCHECKED;
                            }

                            items.Add(ValidationHelper.CreateError(null, ex.Message));

                        }



                    }
                }

            }

            catch (COptQuestException ex)
            {
                items.Add(ValidationHelper.CreateError(null, ex.Message));
            }

            catch (Exception ex)
            {
                items.Add(ValidationHelper.CreateError(null, ex.Message));
            }

        }

        /// <summary>
        /// Checks a single solution whether or not it is included, after defining the full model.
        /// Engine exceptions during setup and every exception from the check are discarded, so the
        /// only result is the ConstraintFeasible value left on sol.
        /// </summary>
        public void CheckUserSolution(SuggestedSolution sol)
        {

            try
            {
                DefineVariables(_problem.DecisionVars);
                DefineOutputVariables(_problem.OutputVars);
                DefineConstraints(_problem.Constraints);
                CheckOptimization();
                CheckOptimization();
            }

            catch (COptQuestException)
            {
            }


            try
            {
                // If it is included then check it
                CheckSuggestedSolution(sol);
            }

            catch (Exception)
            {
            }



        }

        /// <summary>
        /// Setup and check errors go into items when it is not null. The check itself uses the
        /// overload without items, so errors raised inside that check go to
        /// ValidationHelper.LogItems.
        /// </summary>
        public void CheckUserSolution(SuggestedSolution sol, ref List<TaskListItemBase> items)
        {

            try
            {
                DefineVariables(_problem.DecisionVars);
                DefineOutputVariables(_problem.OutputVars);
                DefineConstraints(_problem.Constraints);
                CheckOptimization();
                CheckOptimization();
            }

            catch (COptQuestException ex)
            {
                if (items != null)
                {
                    items.Add(ValidationHelper.CreateError(null, ex.Message));
                }
            }


            try
            {
                // If it is included then check it
                CheckSuggestedSolution(sol);
            }

            catch (Exception ex)
            {
                if (items != null)
                {
                    items.Add(ValidationHelper.CreateError(null, ex.Message));
                }
            }



        }





        /// <summary>
        /// Sets sol.ConstraintFeasible from the values alone, before any simulation. Invalid values
        /// give INFEASIBLE, and any included constraint with an invalid expression gives
        /// BADCONSTRAINT, both before the engine is used. Otherwise the values are queued as a
        /// suggested solution and each included, valid constraint is tested: one that uses output
        /// variables makes the result UNDETERMINED, and one the values break makes it INFEASIBLE
        /// and ends the check. Errors go into items, which must not be null.
        /// </summary>
        protected void CheckSuggestedSolution(SuggestedSolution sol, ref List<TaskListItemBase> items)
        {
            bool satisfied = false;
            SuggestedSolution.ConstraintFeasibleType feasible = SuggestedSolution.ConstraintFeasibleType.FEASIBLE;
            try
            {
                // if the value of one if the values can't be parsed 
                // we need to let the client know....call back
                if (!sol.Valid)
                {
                    // INFEASIBLE is reported here without any constraint being evaluated.
                    sol.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.INFEASIBLE;
                    return;
                }

                foreach (Constraint con in _problem.Constraints)
                {
                    if (con.Included && !con.ValidExpression)
                    {
                        // One bad included constraint is enough to give BADCONSTRAINT, even if the
                        // solution would satisfy every other constraint.
                        sol.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.BADCONSTRAINT;
                        return;
                    }
                }


                // Only values for included variables that have engine objects are set, so a
                // DefineVariables call must have run first or the solution is empty.
                COptQuestSolution oqSol = CreateSolution();
                foreach (SuggestedValue value in sol.SuggestedValues)
                {
                    DecisionVariable dv;
                    dv = sol.GetVarByID(value.VarID);
                    if (dv.Included & dv.OptQuestVar != null)
                    {
                        oqSol.SetVariableValue(dv.OptQuestVar, value.Value);
                    }
                }
                this.AddSuggestedSolution(oqSol);
                // The verdict starts at FEASIBLE and can only get worse. Once the local value is
                // UNDETERMINED it stays that way, but a later broken constraint still gives
                // INFEASIBLE: a constraint A that uses outputs followed by a broken constraint B
                // yields UNDETERMINED, then INFEASIBLE and a return.
                feasible = SuggestedSolution.ConstraintFeasibleType.FEASIBLE;
                sol.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.FEASIBLE;
                // Check the constraints
                foreach (Constraint constraint in _problem.Constraints)
                {
                    if (constraint.Included && constraint.ValidExpression)
                    {
                        try
                        {
                            //If the constraints contain output variables, we can't check it
                            if (constraint.OptQuestConstraint.HasUserVariables())
                            {
                                feasible = SuggestedSolution.ConstraintFeasibleType.UNDETERMINED;
                            }
                            else
                            {
                                // OptQuestConstraint is not null-checked in this overload. A null
                                // one throws NullReferenceException, which the general catch below
                                // records before the loop continues.
                                satisfied = oqSol.IsFeasible(constraint.OptQuestConstraint);
                                if (!satisfied)
                                {
                                    feasible = SuggestedSolution.ConstraintFeasibleType.INFEASIBLE;
                                }
                            }


                            if (feasible == SuggestedSolution.ConstraintFeasibleType.INFEASIBLE)
                            {
                                sol.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.INFEASIBLE;
                                return;
                            }

                            if (feasible == SuggestedSolution.ConstraintFeasibleType.UNDETERMINED)
                            {
                                sol.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.UNDETERMINED;
                            }

                        }

                        catch (COptQuestException ex)
                        {
                            // An engine error stops the whole scan and leaves UNDETERMINED, even
                            // when every earlier constraint passed.
                            sol.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.UNDETERMINED;
                            items.Add(ValidationHelper.CreateError(null, ex.Message));
                            break;
                        }

                        catch (Exception ex)
                        {
                            items.Add(ValidationHelper.CreateError(null, ex.Message));

                        }

                    }
                }


            }

            catch (Exception ex)
            {
                items.Add(ValidationHelper.CreateError(null, ex.Message));
            }


        }

        /// <summary>
        /// Same logic as the overload with items, but errors go to ValidationHelper.LogItems when
        /// that list exists, and a constraint without an engine object is skipped instead of
        /// throwing.
        /// </summary>
        protected void CheckSuggestedSolution(SuggestedSolution sol)
        {
            bool satisfied = false;
            SuggestedSolution.ConstraintFeasibleType feasible = SuggestedSolution.ConstraintFeasibleType.FEASIBLE;
            try
            {
                // if the value of one if the values can't be parsed 
                // we need to let the client know....call back
                if (!sol.Valid)
                {
                    sol.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.INFEASIBLE;
                    return;
                }

                foreach (Constraint con in _problem.Constraints)
                {
                    if (con.Included && !con.ValidExpression)
                    {
                        sol.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.BADCONSTRAINT;
                        return;
                    }
                }


                COptQuestSolution oqSol = CreateSolution();
                foreach (SuggestedValue value in sol.SuggestedValues)
                {
                    DecisionVariable dv;
                    dv = sol.GetVarByID(value.VarID);
                    if (dv.Included & dv.OptQuestVar != null)
                    {
                        oqSol.SetVariableValue(dv.OptQuestVar, value.Value);
                    }
                }
                this.AddSuggestedSolution(oqSol);
                feasible = SuggestedSolution.ConstraintFeasibleType.FEASIBLE;
                sol.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.FEASIBLE;
                // Check the constraints
                foreach (Constraint constraint in _problem.Constraints)
                {
                    if (constraint.Included && constraint.ValidExpression)
                    {
                        try
                        {
                            if (constraint.OptQuestConstraint != null)
                            {
                                //If the constraints contain output variables, we can't check it
                                if (constraint.OptQuestConstraint.HasUserVariables())
                                {
                                    feasible = SuggestedSolution.ConstraintFeasibleType.UNDETERMINED;
                                }
                                else
                                {
                                    satisfied = oqSol.IsFeasible(constraint.OptQuestConstraint);
                                    if (!satisfied)
                                    {
                                        feasible = SuggestedSolution.ConstraintFeasibleType.INFEASIBLE;
                                    }
                                }

                            }

                            if (feasible == SuggestedSolution.ConstraintFeasibleType.INFEASIBLE)
                            {
                                sol.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.INFEASIBLE;
                                return;
                            }

                            if (feasible == SuggestedSolution.ConstraintFeasibleType.UNDETERMINED)
                            {
                                sol.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.UNDETERMINED;
                            }

                        }

                        catch (COptQuestException ex)
                        {
                            sol.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.UNDETERMINED;
                            if (ValidationHelper.LogItems != null)
                            {
                                ValidationHelper.LogItems.Add(ValidationHelper.CreateError(null, ex.Message));
                            }
                            // Ends the scan at the first engine error, as in the overload with
                            // items.
                            break;

                        }

                        catch (Exception ex)
                        {
                            if (ValidationHelper.LogItems != null)
                            {
                                ValidationHelper.LogItems.Add(ValidationHelper.CreateError(null, ex.Message));
                            }

                        }

                    }
                }


            }

            catch (Exception ex)
            {
                if (ValidationHelper.LogItems != null)
                {
                    ValidationHelper.LogItems.Add(ValidationHelper.CreateError(null, ex.Message));
                }
            }


        }




        /// <summary>
        /// Applies the stop rules, objective precision and infeasibility index, then sets up
        /// replications from ErrorControl. NONE turns replications off. FIXEDREPLICATIONS sets the
        /// minimum and maximum to the same count, so with NumFixedReplications of 5 every solution
        /// gets exactly 5. VARYREPLICATIONS gives the objective the confidence level and error
        /// percent, and lets the count range between the minimum and maximum. Engine exceptions are
        /// rethrown; others are only shown, so Init continues.
        /// </summary>
        protected void SetOptions(COptQuestObjective OQObjective)
        {
            try
            {

                SetStopOptions();
                SetObjPrecision(_problem.Options.Tolerance);
                SetUseInfeasibilityIndex(true);

                switch (_problem.Options.ErrorControl)
                {
                    case Options.ErrorControlType.NONE:
                        this.SetUseReplications(false);
                        break;

                    case Options.ErrorControlType.FIXEDREPLICATIONS:
                        this.SetUseReplications(true);
                        OQObjective.SetReplicationConfidence(0, 1, 1.0);
                        SetMinimumReplications(_problem.Options.NumFixedReplications);
                        SetMaximumReplications(_problem.Options.NumFixedReplications);
                        break;

                    case Options.ErrorControlType.VARYREPLICATIONS:
                        this.SetUseReplications(true);
                        // The cast to int drops any fraction of the confidence level, so 95.9
                        // becomes 95.
                        OQObjective.SetReplicationConfidence(2, (int)_problem.Options.ConfidenceLevelPercent, (double)_problem.Options.ConfidenctErrorPct);
                        SetMinimumReplications(_problem.Options.NumMinimumReplications);
                        SetMaximumReplications(_problem.Options.NumMaximumReplications);
                        break;
                }
            }


            catch (COptQuestException ex)
            {
                throw ex;
            }

            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }

        }

        /// <summary>
        /// Running only the suggested solutions overrides every other stop rule. The iteration
        /// limit becomes the number of suggested solutions, and the method returns before auto or
        /// manual stop can be set.
        /// </summary>
        protected void SetStopOptions()
        {

            int dbSize = 0;
            try
            {

                if (_problem.Options.RunSuggestedSolutions)
                {
                    // SuggestSolution queues the controls' suggested values before the user's solutions.
                    SetMaximumIterations(_problem.NumUserSolutions + 1);
                    return;
                }

                // AutoStop, ManualStop and IterationCountStop are checked independently, so any
                // combination can be active at once.
                if (_problem.Options.AutoStop)
                {
                    SetAutoStop(true);
                }

                if (_problem.Options.ManualStop)
                {
                    SetUserControlledStop(true);
                }


                if (_problem.Options.IterationCountStop)
                {
                    this.SetMaximumIterations(_problem.Options.NumIterations);
                    dbSize = this.GetDataBaseSize();
                    // The database is enlarged to the iteration limit plus 1000 when it is
                    // smaller, and never shrunk: 5000 iterations with a size of 3000 set the size
                    // to 6000, while a size of 8000 is left alone.
                    if (_problem.Options.NumIterations + 1000 > dbSize)
                    {
                        this.SetDataBaseSize(_problem.Options.NumIterations + 1000);
                    }
                }
            }

            catch (COptQuestException ex)
            {
                throw ex;
            }

            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }

        }

        /// <summary>
        /// Builds a temporary model to check every included constraint, the active objective and
        /// every included suggested solution, and stores validity and linearity on them. It returns
        /// at once when there are no constraints, no objectives and no user solutions. Definition
        /// errors are logged and checking continues, and errors from the two CheckOptimization
        /// calls are ignored. Errors in the later checks are logged and rethrown, and the finally
        /// still clears the engine references.
        /// </summary>
        public void ValidateProblem()
        {
            COptQuestStringObjective OQObjective = new COptQuestStringObjective();
            // ActiveObjective may return null; each use below checks for that before reading the
            // expression.
            Objective activeObjective = _problem.ActiveObjective();

            try
            {
                if (_problem.ConstraintCount() == 0 && _problem.Objectives.Count == 0 && _problem.NumUserSolutions == 0)
                {
                    return;
                }

                try
                {
                    //Add the decision variables
                    DefineVariables(_problem.DecisionVars);

                    //Add the Output variables
                    DefineOutputVariables(_problem.OutputVars);

                    // Add the constraints
                    DefineConstraints(_problem.Constraints);

                }

                catch (COptQuestException ex)
                {
                    if (ValidationHelper.LogItems != null)
                    {
                        ValidationHelper.LogItems.Add(ValidationHelper.CreateError(null, ex.Message));
                    }
                }

                //If there is an objective expression, then add it.
                if (activeObjective != null && !activeObjective.Expression.Equals(""))
                {
                    OQObjective.SetEquation(activeObjective.Expression);
                    if (_problem.ActiveObjective().Maximize)
                    {
                        OQObjective.SetMaximize();
                    }

                    else
                    {
                        OQObjective.SetMinimize();
                    }
                    this.AddObjective(OQObjective);
                }

                try
                {
                    CheckOptimization();
                    CheckOptimization();
                }

                catch
                {
                }


            }

            catch (COptQuestException ex)
            {
                if (ValidationHelper.LogItems != null)
                {
                    ValidationHelper.LogItems.Add(ValidationHelper.CreateError(null, ex.Message));
                }
            }

            try
            {
                // Check the constraints
                foreach (Constraint constraint in _problem.Constraints)
                {
                    if (constraint.Included)
                    {
                        try
                        {
                            // Each included constraint is checked again through its stored engine
                            // object. One that DefineConstraints never reached has a null object;
                            // it throws NullReferenceException, which is reported and marks the
                            // constraint invalid.
                            constraint.OptQuestConstraint.CheckExpression();
                            constraint.ValidExpression = true;
                            constraint.LinearExpression = constraint.OptQuestConstraint.IsLinear();
                        }

                        catch (COptQuestException)
                        {
                            constraint.ValidExpression = false;
                            constraint.LinearExpression = false;
                        }

                        catch (Exception ex)
                        {
                            constraint.ValidExpression = false;
                            constraint.LinearExpression = false;
                            CReports.ReportError(ex);
                        }

                    }

                    Application.DoEvents();

                }

                try
                {
                    // Check the objective
                    if (activeObjective != null && !activeObjective.Expression.Equals(""))
                    {
                        OQObjective.CheckExpression();
                        activeObjective.ValidExpression = true;
                        activeObjective.LinearExpression = OQObjective.IsLinear();
                    }
                }

                catch (COptQuestException)
                {
                    activeObjective.ValidExpression = false;
                    activeObjective.LinearExpression = false;
                }

                catch (Exception ex)
                {
                    activeObjective.ValidExpression = false;
                    activeObjective.LinearExpression = false;
                    CReports.ReportError(ex);
                }

                Application.DoEvents();

                // check any suggested solutions
                foreach (SuggestedSolution sol in _problem.SuggestedSolutions)
                {
                    // If it is included then check it
                    if (sol.Included)
                    {
                        // This runs after the constraint flags above are refreshed, because
                        // CheckSuggestedSolution returns BADCONSTRAINT for any included constraint
                        // marked invalid.
                        CheckSuggestedSolution(sol);
                    }
                }

            }

            catch (COptQuestException ex)
            {
                if (ValidationHelper.LogItems != null)
                {
                    ValidationHelper.LogItems.Add(ValidationHelper.CreateError(null, ex.Message));
                }
                throw ex;
            }

            catch (Exception ex)
            {
                if (ValidationHelper.LogItems != null)
                {
                    ValidationHelper.LogItems.Add(ValidationHelper.CreateError(null, ex.Message));
                }
                throw ex;
            }

            finally
            {
                // Clear the OQvar variables from each of the variables
                // we do not want to carry the previous optimization solutions
                foreach (DecisionVariable var in _problem.DecisionVars)
                {
                    if (var.Included)
                    {
                        var.OptQuestVar = null;
                    }
                }

                foreach (OutputVariable var in _problem.OutputVars)
                {
                    if (var.Included)
                    {
                        var.OptQuestVar = null;
                    }
                }

                foreach (Constraint cst in _problem.Constraints)
                {
                    // Constraint references are cleared for every constraint, included or not,
                    // while variable references are cleared only for included variables.
                    cst.OptQuestConstraint = null;
                }

            }

        }

        /// <summary>
        /// Engine callback after each evaluation. In additional-replications or rank-and-select
        /// mode it calls that form's delegate and returns; if the matching delegate is null it
        /// falls through to the normal path. On the normal path with replications on, the log and
        /// display update only on a solution's last replication, and other replications only
        /// refresh the status. With ErrorControl NONE, every call logs and updates the display.
        /// </summary>
        public override void MonitorStatus(COptQuestSolution currSol)
        {
            Application.DoEvents();

            if (IsAdditionalReplicationsMode())
            {
                if (_DisplayReplications != null)
                {
                    _DisplayReplications();
                    return;
                }
            }

            else if (IsRankAndSelectionMode() && _DisplayRankAndSelect != null)
            {
                _DisplayRankAndSelect();
                return;
            }




            if (_problem.Options.ErrorControl != Options.ErrorControlType.NONE)
            {

                // With 3 replications per solution, the first two calls only update the status and
                // the third writes the log block and refreshes the display.
                if (IsLastReplication())
                {
                    if (_logWriter != null)
                    {
                        UpdateLogFile();
                    }
                    if (_DisplayStuff != null)
                    {
                        _DisplayStuff();
                    }
                }

                else
                {
                    if (_UpdateStatus != null)
                    {
                        _UpdateStatus();
                    }
                }


            }

            else
            {
                if (_logWriter != null)
                {
                    UpdateLogFile();
                }
                if (_DisplayStuff != null)
                {
                    _DisplayStuff();
                }
            }

            Application.DoEvents();


        }

        /// <summary>
        /// Copies the included decision-variable values of the nBest-th best solution into the
        /// simulation model through _simIF. GetNthBestSolution runs outside the try, so its
        /// exceptions reach the caller; an error while writing is shown and stops the remaining
        /// writes.
        /// </summary>
        public void WriteNthSolutionToModel(int nBest)
        {
            COptQuestSolution oqSol = null;
            oqSol = this.GetNthBestSolution(nBest);

            try
            {
                foreach (DecisionVariable var in _problem.DecisionVars)
                {
                    if (var.Included & var.OptQuestVar != null)
                    {
                        _simIF.WriteValueToModel(var.SimulationVar, oqSol.GetVariableValue(var.OptQuestVar));
                    }
                }
            }

            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }

        /// <summary>
        /// Forwards each efficient-frontier callback to the form delegate when one is set; the
        /// solution argument is not passed on.
        /// </summary>
        public override void EfficientFrontier(COptQuestSolution efSolution)
        {
            if (_UpdateEF != null)
            {
                _UpdateEF();
            }
        }

        /// <summary>
        /// Engine callback that evaluates one replication of a candidate. The counters rise first,
        /// so refinement replications are counted too, and the refinement modes are then handed to
        /// their own evaluators. Otherwise, with replications on, inputs are pushed only on a
        /// candidate's replication 1, and with replications off on every call; iteration 1 also
        /// calls InitforMoreReplications(0). The simulation then runs the engine's replication
        /// number and the outputs are read back.
        /// </summary>
        public override void Evaluate(COptQuestSolution currSol)
        {
            try
            {
                _GCCount += 1;
                _totalReplications += 1;
                // The state becomes RUNNING at the first evaluation, not when Run starts.
                _optState = OptState.OPT_RUNNING;

                if (IsAdditionalReplicationsMode())
                {
                    EvaluateMoreReplications(currSol);
                    return;
                }

                //check for rank and selection mode
                if (IsRankAndSelectionMode())
                {
                    EvaluateRankAndSelect(currSol);
                    return;
                }

                if (_UpdateStatus != null)
                {
                    _UpdateStatus();
                }

                Application.DoEvents();

                if (!(_problem.Options.ErrorControl == Options.ErrorControlType.NONE))
                {

                    // Replications 2 and above reuse the inputs set on replication 1, so a
                    // candidate evaluated 3 times has its values written once.
                    if (currSol.GetReplication() == 1)
                    {
                        if (currSol.GetIteration() == 1)
                        {
                            _simIF.InitforMoreReplications(0);
                        }
                        _simIF.SetVariableValues(currSol);
                    }

                }


                else
                {

                    if (currSol.GetIteration() == 1)
                    {
                        _simIF.InitforMoreReplications(0);
                    }
                    _simIF.SetVariableValues(currSol);
                }


                // The engine's replication number is passed straight to the simulation, so
                // replication 2 of a candidate runs as replication 2.
                _simIF.RunSimulation(currSol.GetReplication());
                if (!_simIF.SimulationError)
                {
                    _simIF.GetOutputVariableValues(currSol);
                }

                else
                {
                    // The thrown exception carries the base class's evaluate-error code and the
                    // STR_SIMULATIONERROR text from the MyStrings table; the catch below rethrows
                    // it to the engine.
                    ResourceManager manager = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
                    COptQuestException e = null;
                    e = new COptQuestException(GetEvaluateException(), manager.GetString("STR_SIMULATIONERROR"));
                    throw e;
                }

                Application.DoEvents();
            }

            catch (COptQuestException ex)
            {
                throw ex;
            }

            catch (Exception ex)
            {
                // Other exceptions are shown and swallowed, so the callback returns normally to
                // the engine.
                OptQuestEx.ShowException(ex);
            }

        }


        /// <summary>
        /// Evaluates one added replication of an existing candidate. _lastIteration detects the
        /// first call for each candidate; only then are its inputs pushed and
        /// InitforMoreReplications called with replication - 1. A candidate receiving replication 6
        /// therefore passes 5, and its later replications just run. A simulation error throws the
        /// same localized COptQuestException as Evaluate.
        /// </summary>
        protected void EvaluateMoreReplications(COptQuestSolution currSol)
        {
            int iteration = 0;
            int replication = 0;

            Application.DoEvents();
            iteration = currSol.GetIteration();
            replication = currSol.GetReplication();

            if (iteration != _lastIteration)
            {
                _lastIteration = iteration;
                _simIF.SetVariableValues(currSol);
                _simIF.InitforMoreReplications(replication - 1);
            }


            _simIF.RunSimulation(replication);

            if (!_simIF.SimulationError)
            {

                _simIF.GetOutputVariableValues(currSol);
            }

            else
            {
                ResourceManager manager = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
                COptQuestException e = null;
                e = new COptQuestException(GetEvaluateException(), manager.GetString("STR_SIMULATIONERROR"));
                throw e;
            }

            Application.DoEvents();

        }

        /// <summary>
        /// Appends one line with the current solution's iteration, replication and objective value
        /// to Trace.log in the user's temp folder. The file is opened and closed on each call;
        /// errors are reported and ignored.
        /// </summary>
        private void Trace()
        {
            try
            {
                string logfile = null;
                COptQuestSolution currSol = GetCurrentSolution();
                logfile = System.IO.Path.GetTempPath() + "Trace.log";
                StreamWriter logWriter = new StreamWriter(logfile, true);
                string line = null;
                line = "Iteration = " + currSol.GetIteration().ToString() + "  Replication = " + currSol.GetReplication().ToString() + "  Obj Value = " + currSol.GetObjectiveValue().ToString();
                logWriter.WriteLine(line);
                logWriter.Close();
            }

            catch (Exception ex)
            {
                CReports.ReportError(ex);
            }
        }

        /// <summary>
        /// Writes to the same Trace.log, one line per decision variable, included or not.
        /// </summary>
        private void TraceDecVars(COptQuestSolution currSol)
        {
            try
            {
                string logfile = null;
                logfile = System.IO.Path.GetTempPath() + "Trace.log";
                StreamWriter logWriter = new StreamWriter(logfile, true);
                string line = null;
                line = "Solution for iteration = " + currSol.GetIteration().ToString();
                logWriter.WriteLine(line);
                foreach (DecisionVariable dv in _problem.DecisionVars)
                {
                    line = dv.Name + " = " + currSol.GetVariableValue(dv.OptQuestVar).ToString();
                    logWriter.WriteLine(line);
                }
                logWriter.Close();

            }

            catch (Exception ex)
            {
                CReports.ReportError(ex);
            }
        }


        /// <summary>
        /// Same flow as EvaluateMoreReplications, used for rank-and-select. RunRankAndSelect resets
        /// _lastIteration, so the first candidate always has its inputs pushed.
        /// </summary>
        protected void EvaluateRankAndSelect(COptQuestSolution currSol)
        {
            int iteration = 0;
            int replication = 0;

            Application.DoEvents();
            iteration = currSol.GetIteration();
            replication = currSol.GetReplication();

            if (iteration != _lastIteration)
            {
                _lastIteration = iteration;
                _simIF.SetVariableValues(currSol);
                _simIF.InitforMoreReplications(replication - 1);
            }


            _simIF.RunSimulation(replication);

            if (!_simIF.SimulationError)
            {

                _simIF.GetOutputVariableValues(currSol);
            }

            else
            {
                ResourceManager manager = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
                COptQuestException e = null;
                e = new COptQuestException(GetEvaluateException(), manager.GetString("STR_SIMULATIONERROR"));
                throw e;
            }

            Application.DoEvents();

        }


        /// <summary>
        /// Appends one block for the current solution: iteration, a NEW BEST marker, time,
        /// replication details that depend on ErrorControl, included variable and output values,
        /// the objective against the best, and each included constraint's feasibility. _logWriter
        /// is used without a null check, so callers test it first. Errors are shown, not thrown.
        /// </summary>
        protected void UpdateLogFile()
        {
            string logLine = null;
            string feasible = null;

            try
            {
                COptQuestSolution currSol = this.GetCurrentSolution();
                COptQuestSolution bestSol = this.GetBestSolution();
                logLine = "Simulation: " + currSol.GetIteration().ToString();
                // The marker appears when the best solution has the same iteration number as the
                // current one, that is, when this iteration produced the best so far.
                if (bestSol.GetIteration() == currSol.GetIteration())
                {
                    logLine += "   ****NEW BEST SOLUTION****";
                }
                _logWriter.WriteLine(logLine);
                _logWriter.WriteLine(DateTime.Now.ToString());
                if (_problem.Options.ErrorControl != Options.ErrorControlType.NONE)
                {
                    logLine = "Number of Replications: " + currSol.GetReplication().ToString();
                    _logWriter.WriteLine(logLine);
                }

                // Standard deviation and replication termination reason are logged only when the
                // replication count varies.
                if (_problem.Options.ErrorControl == Options.ErrorControlType.VARYREPLICATIONS)
                {
                    logLine = "Std Dev = " + currSol.GetReplicationStandardDeviation().ToString();
                    logLine = logLine + "  Termination Reason = " + currSol.GetReplicationTerminationReasonString();
                    _logWriter.WriteLine(logLine);
                }

                _logWriter.WriteLine("  ");
                _logWriter.WriteLine("Values of Decision Variables");
                foreach (DecisionVariable var in _problem.DecisionVars)
                {
                    if (var.Included)
                    {
                        logLine = var.Name + ":  " + currSol.GetVariableValue(var.OptQuestVar).ToString();
                        _logWriter.WriteLine(logLine);
                    }
                }

                _logWriter.WriteLine("  ");
                _logWriter.WriteLine("Values of Output Variables");
                foreach (OutputVariable var in _problem.OutputVars)
                {
                    if (var.Included)
                    {
                        logLine = var.Name + ":  " + currSol.GetVariableValue(var.OptQuestVar).ToString();
                        _logWriter.WriteLine(logLine);
                    }
                }

                _logWriter.WriteLine("  ");
                Objective activeObjective = _problem.ActiveObjective();
                if (activeObjective != null)
                {
                    // The first value is the current solution's; Best and the Infeasible flag
                    // describe the best solution.
                    logLine = activeObjective.Name + ":  " + currSol.GetObjectiveValue().ToString() + "(Best = " + bestSol.GetObjectiveValue().ToString();
                    if (!IsBestFeasible())
                    {
                        logLine += "  Infeasible";
                    }
                    logLine += ")";
                    _logWriter.WriteLine(logLine);
                }


                foreach (Constraint c in _problem.Constraints)
                {
                    if (c.Included)
                    {
                        logLine = c.Name + ":  ";
                        // Feasibility is reported for the best solution, not the current one, and
                        // the Linear or NonLinear label comes from the flag set during validation.
                        if (bestSol.IsFeasible(c.OptQuestConstraint))
                        {
                            feasible = "feasible";
                        }

                        else
                        {
                            feasible = "infeasible";
                        }
                        if (c.LinearExpression)
                        {
                            logLine += "Linear ";
                        }

                        else
                        {
                            logLine += "NonLinear ";
                        }
                        logLine += feasible;
                        _logWriter.WriteLine(logLine);
                    }
                }

                _logWriter.WriteLine("  ");
                _logWriter.WriteLine("  ");
                _logWriter.Flush();
            }

            catch (COptQuestException ex)
            {
                OptQuestEx.ShowOQExException(ex);
            }

            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }


        /// <summary>
        /// Writes the current replication's output values, and returns quietly when no log is open.
        /// </summary>
        protected void WriteOutputValuesToLog()
        {

            string logLine = null;
            try
            {
                if (_logWriter == null)
                {
                    return;
                }

                COptQuestSolution currSol = this.GetCurrentSolution();
                logLine = "Output Variables at Replication: " + currSol.GetReplication().ToString();
                _logWriter.WriteLine(logLine);
                foreach (OutputVariable var in _problem.OutputVars)
                {
                    if (var.Included)
                    {
                        logLine = var.Name + ":  " + currSol.GetVariableValue(var.OptQuestVar).ToString();
                        _logWriter.WriteLine(logLine);
                    }
                }

                _logWriter.WriteLine("  ");
            }

            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }


        }

        /// <summary>
        /// Must run before Run: it builds the engine model and the log through Init, then prepares
        /// the simulation. On failure the state becomes COMPLETE, so OptimizationRunning reads
        /// false, and an engine error's description is kept as TerminationText before the exception
        /// is rethrown.
        /// </summary>
        public void Setup()
        {
            try
            {
                //Initialize the Optimization
                Init();
                _simIF.SimulationInit();
            }

            catch (COptQuestException ex)
            {
                _terminationText = ex.Description();
                _optState = OptState.OPT_COMPLETE;

                throw ex;
            }

            catch (Exception ex)
            {
                _optState = OptState.OPT_COMPLETE;
                throw ex;
            }

        }

        /// <summary>
        /// Primary execution procedure
        /// </summary>
        /// <remarks></remarks>
        public void Run()
        {
            try
            {
                // ENGINITIALIZING lasts until the first Evaluate sets RUNNING.
                _optState = OptState.OPT_ENGINITIALIZING;
                if (_UpdateStatus != null)
                {
                    _UpdateStatus();
                }


                // Instatiate an OptSummary class
                m_OptSummary = new OptSummary(this);

                // Record the start time
                m_OptSummary.SetOptStartTime();

                // Perform the optimization
                Optimize();
            }

            catch (COptQuestException ex)
            {
                _terminationText = ex.Description();
                throw ex;
            }

            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
                throw ex;
            }

            finally
            {
                // Record the end time
                m_OptSummary.SetOptEndTime();
                // OptimizeComplete runs even after an exception, so the status delegate called
                // next always sees COMPLETE and the final termination text.
                OptimizeComplete();
                if (_UpdateStatus != null)
                {
                    _UpdateStatus();
                }
                if (_logWriter != null)
                {
                    // Write optimization results to log file
                    m_OptSummary.PrintSummary(_logWriter);
                    // Closing here means that a later RunMoreIterations finds _logWriter null and
                    // prints no summary.
                    CloseLogFile();
                }
            }
        }

        /// <summary>
        /// Reads the engine's termination code and turns it into text: code 5 gives the
        /// STR_OPTSOLUTION resource, code 4 gives STR_AUTOSTOP, and any other code leaves the text
        /// empty. The resource manager is created before the try, so an error there reaches the
        /// caller.
        /// </summary>
        private void OptimizeComplete()
        {
            ResourceManager manager = new ResourceManager(MyStrings, ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceAssembly);
            try
            {
                _optState = OptState.OPT_COMPLETE;
                _terminationReason = GetTerminationReason();
                _terminationText = "";
                if (_terminationReason == 5)
                {
                    _terminationText = manager.GetString("STR_OPTSOLUTION");
                }

                else if (_terminationReason == 4)
                {
                    _terminationText = manager.GetString("STR_AUTOSTOP");

                }

            }

            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }

        /// <summary>
        /// Continues the engine for numIterations more iterations, with a fresh OptSummary. Errors
        /// are shown and not rethrown. The finally sets COMPLETE even when OptimizeComplete was
        /// skipped, and in that case the previous termination code stays in place.
        /// </summary>
        public void RunMoreIterations(int numIterations)
        {
            try
            {
                // The state is set to RUNNING at once here, unlike Run, which waits for the first
                // Evaluate.
                _optState = OptState.OPT_RUNNING;
                if (_UpdateStatus != null)
                {
                    _UpdateStatus();
                }

                SetAdditionalIterations(numIterations);

                // Instatiate an OptSummary class
                m_OptSummary = new OptSummary(this);

                // Record the start time
                m_OptSummary.SetOptStartTime();

                // New candidates start from the run's first stream, whatever offset a refine left.
                _simIF.InitforMoreReplications(0);
                // Perform the optimization
                OptimizeAdditional();
                // Runs only when OptimizeAdditional returns without throwing; otherwise
                // TerminationText keeps its earlier value.
                OptimizeComplete();


            }

            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }

            finally
            {

                _optState = OptState.OPT_COMPLETE;
                if (_UpdateStatus != null)
                {
                    _UpdateStatus();
                }

                // Record the end time
                m_OptSummary.SetOptEndTime();
                if (_logWriter != null)
                {
                    // Write optimization results to log file
                    m_OptSummary.PrintSummary(_logWriter);

                }
            }
        }

        /// <summary>
        /// Adds numReps replications for numSolutions solutions through OptimizeAdditional. While
        /// the engine reports additional-replications mode, Evaluate routes each call to
        /// EvaluateMoreReplications and MonitorStatus to the replication form's delegate. Errors
        /// are shown, not thrown, and no OptSummary is created.
        /// </summary>
        public void RunMoreReplications(int numReps, int numSolutions)
        {
            try
            {
                _numReplicationSolutions = numSolutions;
                _optState = OptState.OPT_RUNNING;
                // Reset so the first replication evaluated is treated as a new candidate and has
                // its inputs pushed.
                _lastIteration = -1;

                if (_UpdateStatus != null)
                {
                    _UpdateStatus();
                }

                SetAdditionalReplications(numReps);
                SetAdditionalReplicationsSolutions(numSolutions);
                // Set before running, so it stays true even if the refinement fails.
                _refinedSolutions = true;

                OptimizeAdditional();
                OptimizeComplete();

            }

            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }

            finally
            {
                _optState = OptState.OPT_COMPLETE;
                if (_UpdateStatus != null)
                {
                    _UpdateStatus();
                }
            }

        }

        /// <summary>
        /// Sets the engine's rank-and-select parameters and runs RankAndSelect. numReps becomes the
        /// engine's maximum replications, overwriting any maximum set by SetOptions. Engine and
        /// other errors are shown, not thrown, and the finally sets COMPLETE.
        /// </summary>
        public void RunRankAndSelect(double IZone, double probability, int numReps, int numSolutions)
        {
            try
            {
                _numRankSelectSolutions = numSolutions;
                _optState = OptState.OPT_RUNNING;
                _lastIteration = -1;

                if (_UpdateStatus != null)
                {
                    _UpdateStatus();
                }

                // The indifference zone and the probability of correct selection are passed
                // through as given; no range check is made here.
                SetMaximumReplications(numReps);
                SetRankAndSelectionSolutions(numSolutions);
                SetRankAndSelectionCorrectProbability(probability);
                SetRankAndSelectionIndifferenceZone(IZone);

                _refinedSolutions = true;

                RankAndSelect();
                OptimizeComplete();

            }

            catch (COptQuestException ex)
            {
                OptQuestEx.ShowOQExException(ex);
            }

            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }

            finally
            {
                _optState = OptState.OPT_COMPLETE;
                if (_UpdateStatus != null)
                {
                    _UpdateStatus();
                }
            }

        }
    }
}
