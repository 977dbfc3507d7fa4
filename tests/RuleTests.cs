// Rules the jobs rest on: the engine driven through Optimization, expression and bounds validation, stop rules,
// replications and refinement, the .opt and stored-text round trips, and undo of the editing operations.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.opttek.optquest;
using ELDENIA.Arena.UI.Visualization;
using Xunit;

/// <summary>
/// The class fixture shares one ShellSession among all tests here. Every test body runs through
/// S.Run.
/// </summary>
public class RuleTests : IClassFixture<ShellSession>
{
    private readonly ShellSession S;

    public RuleTests(ShellSession session) { S = session; }

    // A new problem on the session's model, loaded as the editor loads a new one, with Clerk, Machine, Speed, Served and
    // TotalCost included and a run that stops after the given number of simulations.
    private static ProblemDefinition NewProblem(out SimulationIF sim, int iterations = 60)
    {
        var p = new ProblemDefinition();
        // Connect, Init and LoadModelData run in this order before the loops below, which include
        // controls and responses found in the problem afterwards.
        sim = new SimulationIF(p);
        sim.Connect();
        sim.Init();
        sim.LoadModelData();
        // Every other control and response is set to excluded, so runs search only Clerk, Machine
        // and Speed.
        foreach (DecisionVariable v in p.DecisionVars) v.Included = v.Name == "Clerk" || v.Name == "Machine" || v.Name == "Speed";
        foreach (OutputVariable o in p.OutputVars) o.Included = o.Name == "Served" || o.Name == "TotalCost";
        p.Options.ManualStop = false;
        // An iterations value of 0 or less turns the count stop off; the auto and suggested stop
        // rows pass 0. NumIterations still receives the value.
        p.Options.IterationCountStop = iterations > 0;
        p.Options.NumIterations = iterations;
        // Every problem made here logs to the same fixed file in the temp folder.
        p.Options.SolutionLogFilePath = Path.Combine(Path.GetTempPath(), "rules-run.log");
        return p;
    }

    /// <summary>
    /// Adds at most one constraint and exactly one objective. A null constraint adds none, and
    /// maximize sets the objective's direction.
    /// </summary>
    internal static void Define(ProblemDefinition p, string constraint, string objective, bool maximize)
    {
        if (constraint != null)
            p.AddConstraint().Expression = constraint;
        Objective o = p.AddObjective();
        o.Expression = objective;
        o.Maximize = maximize;
    }

    private static Optimization Optimize(ProblemDefinition p, SimulationIF sim)
    {
        var opt = new Optimization(p, sim);
        // Setup comes before Run. The method returns once Run has returned, and callers read
        // results from the returned object.
        opt.Setup();
        opt.Run();
        return opt;
    }

    // The value of a control or response (by name) in an engine solution.
    private static double V(ProblemDefinition p, COptQuestSolution s, string name)
    {
        // Controls are searched first. Only when no control has the name does the lookup go to the
        // responses.
        COptQuestVariable v = p.FindVariableByName(name)?.OptQuestVar ?? p.FindOutputVariableByName(name).OptQuestVar;
        return s.GetVariableValue(v);
    }

    // Sets every kind of item a user defines: control settings, constraints, objectives, suggested solutions, options.
    internal static void Fill(ProblemDefinition p)
    {
        // Unlike NewProblem, Machine is left out here.
        foreach (DecisionVariable v in p.DecisionVars) v.Included = v.Name == "Clerk" || v.Name == "Speed";
        foreach (OutputVariable r in p.OutputVars) r.Included = r.Name == "Served" || r.Name == "TotalCost";
        DecisionVariable clerk = p.FindVariableByName("Clerk"), speed = p.FindVariableByName("Speed");
        // Clerk runs from 1 to 7 in steps of 2, giving settings 1, 3, 5 and 7. Its suggested value
        // 5 is one of them.
        clerk.LowerBound = 1; clerk.UpperBound = 7; clerk.DiscreteStepSize = 2; clerk.SuggestedValue = 5; clerk.Description = "staff";
        speed.Type = DecisionVariable.VariableType.VARCONTINUOUS; speed.LowerBound = 0.8; speed.UpperBound = 1.25; speed.SuggestedValue = 0.95;
        Constraint c = p.AddConstraint(); c.Name = "Budget"; c.Expression = "[TotalCost] <= 145"; c.Description = "cost cap";
        // Floor uses range bounds and is excluded, Cost is inactive, and Small is excluded. A
        // round trip that loses one of these flags shows up in Describe.
        c = p.AddConstraint(); c.Name = "Floor"; c.Expression = "[Served] >= range(400, 500, 3)"; c.Included = false;
        Objective o = p.AddObjective(); o.Name = "Throughput"; o.Expression = "[Served]"; o.Maximize = true; o.Description = "more";
        o = p.AddObjective(); o.Name = "Cost"; o.Expression = "[TotalCost]"; o.Maximize = false; o.Active = false;
        // SetValue takes the control object. Describe later matches each value back to a control
        // name by VarID.
        SuggestedSolution s = p.AddSuggestedSolution(); s.Name = "Big"; s.SetValue(clerk, 7); s.SetValue(speed, 1.2);
        s = p.AddSuggestedSolution(); s.Name = "Small"; s.SetValue(clerk, 1); s.SetValue(speed, 0.85); s.Included = false;
        Options op = p.Options;
        // Every option that Describe prints is assigned here.
        op.ManualStop = false; op.AutoStop = true; op.IterationCountStop = true; op.NumIterations = 77; op.Tolerance = 0.25;
        op.ErrorControl = Options.ErrorControlType.VARYREPLICATIONS; op.NumFixedReplications = 4; op.NumMinimumReplications = 3;
        op.NumMaximumReplications = 9; op.ConfidenceLevelPercent = Options.ConfidenceLevelType.PCT99; op.ConfidenctErrorPct = 0.07;
        op.RunSuggestedSolutions = true; op.SolutionLogFilePath = Path.Combine(Path.GetTempPath(), "rules-fill.log");
    }

    // What a user defined in a problem, one line per item (suggested values by control name).
    internal static string Describe(ProblemDefinition p, bool solutionValues = true)
    {
        var lines = new List<string>();
        // Within each kind, lines are sorted by name, so the order in which items were added or
        // read back does not matter.
        foreach (DecisionVariable v in p.DecisionVars.OrderBy(v => v.Name))
            lines.Add(string.Join("|", "control", v.Name, v.Type, v.LowerBound, v.UpperBound, v.DiscreteStepSize, v.SuggestedValue, v.Included, v.Description));
        foreach (OutputVariable o in p.OutputVars.OrderBy(o => o.Name))
            lines.Add(string.Join("|", "response", o.Name, o.Included));
        foreach (Constraint c in p.Constraints.OrderBy(c => c.Name))
            lines.Add(string.Join("|", "constraint", c.Name, c.Expression, c.Description, c.Included));
        foreach (Objective o in p.Objectives.OrderBy(o => o.Name))
            lines.Add(string.Join("|", "objective", o.Name, o.Expression, o.Description, o.Maximize, o.Active));
        // With solutionValues false, the Where drops every value and keeps only the name and the
        // Included flag. A VarID that matches no control gives a value text starting with "=".
        foreach (SuggestedSolution s in p.SuggestedSolutions.OrderBy(s => s.Name))
            lines.Add(string.Join("|", "solution", s.Name, s.Included, string.Join(";", s.SuggestedValues.Where(v => solutionValues)
                .Select(v => p.DecisionVars.FirstOrDefault(d => d.VarID == v.VarID)?.Name + "=" + v.Value).OrderBy(t => t))));
        Options op = p.Options;
        lines.Add(string.Join("|", "options", op.ManualStop, op.AutoStop, op.IterationCountStop, op.NumIterations, op.Tolerance, op.ErrorControl,
            op.NumFixedReplications, op.NumMinimumReplications, op.NumMaximumReplications, op.ConfidenceLevelPercent, op.ConfidenctErrorPct,
            op.RunSuggestedSolutions, op.SolutionLogFilePath));
        // Joined with newlines, so a failing Assert.Equal points at the line that differs.
        return string.Join("\n", lines);
    }

    internal static List<COptQuestSolution> Ranked(Optimization opt)
    {
        var list = new List<COptQuestSolution>();
        // The list's count plus one is the next rank requested: 1, 2, 3 and so on, until
        // GetNthBestSolution returns null. With n ranks available the list ends with n entries.
        for (COptQuestSolution s; (s = opt.GetNthBestSolution(list.Count + 1)) != null;)
            list.Add(s);
        return list;
    }

    #region (a) The engine through Optimization finds the known best
    [Theory]
    [InlineData(true, Options.ErrorControlType.FIXEDREPLICATIONS)]
    [InlineData(false, Options.ErrorControlType.VARYREPLICATIONS)]
    public void OptimizationFindsTheKnownBestReplicatedByTheOptions(bool maximize, Options.ErrorControlType reps)
    {
        S.Run(() =>
        {
            SimulationIF sim;
            // The run stops after 100 simulations.
            ProblemDefinition p = NewProblem(out sim, 100);
            // Maximize: Clerk 4, Machine 1, Speed 1.1 (Served 560). Minimize: Clerk 3, Machine 1 (TotalCost 110, Served >= 445 for Speed >= 0.95).
            Define(p, maximize ? "[TotalCost] <= 145" : "[Served] >= 445", maximize ? "[Served]" : "[TotalCost]", maximize);
            // The fixed count 3 is for FIXEDREPLICATIONS rows. The range 2 to 10 and the error
            // percentage are for VARYREPLICATIONS rows, as the counts checked below show.
            p.Options.ErrorControl = reps;
            p.Options.NumFixedReplications = 3;
            p.Options.NumMinimumReplications = 2;
            p.Options.NumMaximumReplications = 10;
            p.Options.ConfidenctErrorPct = 0.003;
            Optimization opt = Optimize(p, sim);
            // Everything below is read from opt after the simulation is disposed.
            sim.Dispose();

            COptQuestSolution best = opt.GetBestSolution();
            Assert.True(best.IsFeasible());
            Assert.Equal(maximize ? 4 : 3, V(p, best, "Clerk"));
            Assert.Equal(1, V(p, best, "Machine"));
            // Speed is checked only when maximizing. When minimizing, any Speed of at least 0.95
            // meets the constraint.
            if (maximize)
                Assert.Equal(1.1, V(p, best, "Speed"), 6);
            Assert.InRange(V(p, best, "Served"), maximize ? 559 : 445, maximize ? 561 : 470);
            Assert.InRange(V(p, best, "TotalCost"), (maximize ? 140 : 110) - 0.5, (maximize ? 140 : 110) + 0.5);

            // The run stops at the simulation count. Fixed: every simulation has the fixed count; varying: between the minimum and the maximum.
            List<COptQuestSolution> ranked = Ranked(opt);
            // Each of the 100 simulations gives one ranked solution.
            Assert.Equal(100, ranked.Count);
            int[] counts = ranked.Select(s => s.GetReplication()).ToArray();
            // The total is the sum over all solutions. With fixed replications this is 100 × 3 =
            // 300.
            Assert.Equal(counts.Sum(), opt.TotalReplicationsRun);
            if (reps == Options.ErrorControlType.FIXEDREPLICATIONS)
                Assert.All(counts, n => Assert.Equal(3, n));
            else
            {
                Assert.All(counts, n => Assert.InRange(n, 2, 10));
                // A varying run must use more than one replication count, not one count within the
                // range for every solution.
                Assert.True(counts.Distinct().Count() > 1, "replications did not vary: " + string.Join(",", counts));
            }
        });
    }

    [Fact]
    public void AnInvalidObjectiveStopsTheRunWithTheEngineDescription()
    {
        S.Run(() =>
        {
            SimulationIF sim;
            ProblemDefinition p = NewProblem(out sim);
            // [Waiting] is not among the responses NewProblem includes.
            Define(p, "[TotalCost] <= 145", "[Served] + [Waiting]", true);
            var opt = new Optimization(p, sim);
            opt.Setup();
            // Setup succeeds, and the fault surfaces only when Run throws.
            var e = Assert.Throws<COptQuestException>(() => opt.Run());
            sim.Dispose();
            Assert.Contains("[Waiting]", e.Description());
            // After the failure the state reads complete and there is no best solution.
            Assert.Equal(Optimization.OptState.OPT_COMPLETE, opt.OptimizationState);
            Assert.Null(opt.GetBestSolution());
        });
    }
    #endregion
    #region (b) Expression and bounds validation
    [Theory]
    [InlineData(true, "[TotalCost] <= 145", true, true, null)]
    [InlineData(true, "[Clerk] * [Machine] <= 10", true, false, null)]
    [InlineData(true, "[Served] >= range(400, 500, 5)", true, true, null)]
    [InlineData(true, "[WaitTime] <= 30", false, false, "[WaitTime]")]
    [InlineData(true, "[Clerk] <= (1 +", false, false, "[Clerk] <= (1 +")]
    [InlineData(false, "[Served]", true, true, null)]
    [InlineData(false, "[Served] >= 3", false, false, "[Served] >= 3")]
    public void ExpressionChecksGiveValidityLinearityAndTheFault(bool constraint, string text, bool valid, bool linear, string fault)
    {
        S.Run(() =>
        {
            SimulationIF sim;
            ProblemDefinition p = NewProblem(out sim);
            // Validation runs on the loaded problem alone, so the simulation is disposed at once.
            sim.Dispose();
            // The constraint starts excluded, and the last assertion checks that validation leaves
            // it that way.
            var c = new Constraint { Expression = text, Included = false };
            var o = new Objective { Expression = text };
            // Both items are built from the same text, but each row validates only one of them.
            // For example, "[Clerk] * [Machine] <= 10" is valid but not linear.
            Action check = () => { if (constraint) p.ValidateConstraint(c); else p.ValidateObjective(o); };
            var items = new List<ELDENIA.ADK.UI.Logging.TaskListItemBase>();
            // For a valid row, the throwing form must not throw.
            if (valid)
                check();
            else
            {
                Assert.Contains(fault, Assert.Throws<COptQuestException>(check).Description());
                // The ref overload reports into the task-list items, and the test expects it not
                // to throw where the other form did.
                if (constraint) p.ValidateConstraint(c, ref items); else p.ValidateObjective(o, ref items);
                Assert.Contains(items, i => i.Message.Contains(fault));
            }
            Assert.Equal(valid, constraint ? c.ValidExpression : o.ValidExpression);
            Assert.Equal(linear, constraint ? c.LinearExpression : o.LinearExpression);
            // VaryingBounds is read from the constraint on every row and must be true only for
            // text containing "range(".
            Assert.Equal(text.Contains("range("), c.VaryingBounds);
            Assert.False(c.Included);
        });
    }
    // A control's bounds check (property grid and controls grid) and a suggested solution's check of the same value.
    [Theory]
    [InlineData(DecisionVariable.VariableType.VARDISCRETE, 0, 3.3, 5, 1.1, true, true)]
    [InlineData(DecisionVariable.VariableType.VARDISCRETE, 1, 4, 9, 2, false, false)]
    [InlineData(DecisionVariable.VariableType.VARDISCRETE, 0, 0.75, 1, 0.1, false, false)]
    [InlineData(DecisionVariable.VariableType.VARINTEGER, 1, 2.5, 5, 1, true, false)]
    [InlineData(DecisionVariable.VariableType.VARCONTINUOUS, 0, 0.75, 1, 0, true, true)]
    [InlineData(DecisionVariable.VariableType.VARCONTINUOUS, 0, 1.5, 1, 0, false, false)]
    [InlineData(DecisionVariable.VariableType.VARCONTINUOUS, 5, 5, 4, 0, false, false)]
    [InlineData(DecisionVariable.VariableType.VARBINARY, 0, 0.5, 1, 0, true, false)]
    public void BoundsAndStepRulesOfControlsAndSuggestedSolutions(DecisionVariable.VariableType type, double lb, double value, double ub, double step, bool control, bool solution)
    {
        S.Run(() =>
        {
            SimulationIF sim;
            ProblemDefinition p = NewProblem(out sim);
            sim.Dispose();
            DecisionVariable clerk = p.FindVariableByName("Clerk");
            clerk.Type = type;
            clerk.LowerBound = lb;
            clerk.UpperBound = ub;
            clerk.DiscreteStepSize = step;
            // CheckBounds takes the values as arguments. Clerk's fields are set too, so the
            // suggested-solution check below sees the same type, bounds and step. Examples: 3.3
            // lies on 0 + 3 × 1.1, so it passes. 4 lies off 1, 3, 5, 7, 9, so it fails. 2.5 passes
            // the integer control check but fails the solution check. A lower bound of 5 above the
            // upper bound of 4 fails.
            Assert.Equal(control, clerk.CheckBounds(lb, value, ub, step));
            SuggestedSolution sol = p.AddSuggestedSolution();
            sol.SetValue(clerk, value);
            sol.SetValue(p.FindVariableByName("Machine"), 2);
            Assert.Equal(solution, sol.ValidBounds());
            // In every row Valid and ValidBounds agree.
            Assert.Equal(solution, sol.Valid);
        });
    }
    // Whole-number display (step column of the controls grid, values in the result grids) only when bound and step are whole.
    [Theory]
    [InlineData(2, 1, true, "1")]
    [InlineData(2, 1.5, false, "1.500000")]
    [InlineData(2.7, 1, false, "1.000000")]
    public void DiscreteStepShowsWholeOnlyForWholeBoundAndStep(double lb, double step, bool whole, string text)
    {
        S.Run(() =>
        {
            SimulationIF sim;
            ProblemDefinition p = NewProblem(out sim);
            sim.Dispose();
            DecisionVariable clerk = p.FindVariableByName("Clerk");
            clerk.LowerBound = lb;
            clerk.DiscreteStepSize = step;
            // A lower bound of 2 with step 1 is whole and shows "1". Step 1.5 shows six decimals,
            // "1.500000". A lower bound of 2.7 is not whole even with step 1.
            Assert.Equal(whole, clerk.IsInteger);
            Assert.Equal(text, clerk.DiscreteStepSizeAsText);
        });
    }
    #endregion
    #region (c) Stop rules
    // count: the simulation count; auto: no improvement; space: every point of a finite space tried; suggested: only the included suggested solutions.
    [Theory]
    [InlineData("count", 12, 1)]
    [InlineData("auto", 0, 4)]
    [InlineData("space", 500, 3)]
    [InlineData("suggested", 0, 1)]
    public void StopRulesEndTheRunWithTheirReason(string rule, int iterations, int reason)
    {
        S.Run(() =>
        {
            SimulationIF sim;
            // count uses 12 simulations and space uses 500. auto and suggested pass 0, which turns
            // the count stop off in NewProblem.
            ProblemDefinition p = NewProblem(out sim, iterations);
            Define(p, "[TotalCost] <= 145", "[Served]", true);
            p.Options.AutoStop = rule == "auto";
            // Without Speed only Clerk and Machine remain, and the test expects 9 distinct pairs
            // to be tried.
            if (rule == "space")
                p.FindVariableByName("Speed").Included = false;
            // Each pair is a Clerk and Machine setting, and Speed is set to 1 in every suggested
            // solution.
            var sols = new List<double[]> { new double[] { 2, 3 }, new double[] { 4, 2 }, new double[] { 3, 1 } };
            if (rule == "suggested")
            {
                p.Options.RunSuggestedSolutions = true;
                foreach (double[] v in sols)
                {
                    SuggestedSolution sol = p.AddSuggestedSolution();
                    sol.SetValue(p.FindVariableByName("Clerk"), v[0]);
                    sol.SetValue(p.FindVariableByName("Machine"), v[1]);
                    sol.SetValue(p.FindVariableByName("Speed"), 1);
                }
                // The second solution (4, 2) is excluded and also dropped from the expected list,
                // which leaves "2,3" and "3,1".
                p.SuggestedSolutions[1].Included = false;
                sols.RemoveAt(1);
            }
            Optimization opt = Optimize(p, sim);
            sim.Dispose();
            // Each solution tried becomes "Clerk,Machine", sorted as text, for example "2,3".
            string[] tried = Ranked(opt).Select(s => V(p, s, "Clerk") + "," + V(p, s, "Machine")).OrderBy(t => t).ToArray();
            Assert.Equal(reason, opt.GetTerminationReason());
            Assert.Equal(rule == "auto", opt.OptimizationAutoStopped);
            Assert.Equal(rule == "space", opt.OptimalSolutionFound);
            // Only the auto row gets a termination text, taken from the STR_AUTOSTOP resource.
            // Every other row expects an empty text.
            Assert.Equal(rule == "auto" ? new System.Resources.ResourceManager("ELDENIA.Arena.UI.Localization.VisOptQuest.OptimizationStrings",
                typeof(Optimization).Assembly).GetString("STR_AUTOSTOP") : "", opt.TerminationText);
            if (rule == "count")
                Assert.Equal(12, opt.GetNumberofCompletedIterations());
            if (rule == "auto")
                Assert.InRange(opt.GetNumberofCompletedIterations(), 101, 1000);
            if (rule == "space")
                Assert.Equal(9, tried.Distinct().Count());
            if (rule == "suggested")
                Assert.Equal(sols.Select(v => v[0] + "," + v[1]).Concat(new[] { "3,2" }).OrderBy(t => t), tried); // with the controls' suggested values
        });
    }
    // More replications of the n best, rank and select, then more simulations: the counts handed on, the known best, the search going on.
    [Fact]
    public void RefinementReplicatesAndRanksTheBestThenTheSearchGoesOn()
    {
        S.Run(() =>
        {
            SimulationIF sim;
            ProblemDefinition p = NewProblem(out sim, 30);
            Define(p, "[TotalCost] <= 145", "[Served]", true);
            // 30 simulations with 2 replications each make 60 replications.
            p.Options.NumFixedReplications = 2;
            Optimization opt = Optimize(p, sim);
            List<COptQuestSolution> before = Ranked(opt);
            // The message count is recorded so the last assertion can show that refinement and the
            // extra simulations add no session messages.
            int messages = S.Messages.Count;

            // 3 more replications for the 4 best add 4 × 3 = 12, for 72 in total. Those four then
            // have 2 + 3 = 5 replications each, and the rest keep 2.
            opt.RunMoreReplications(3, 4);
            Assert.True(opt.RefinedSolutions);
            Assert.Equal(60 + 12, opt.TotalReplicationsRun);
            Assert.All(before.Take(4), s => Assert.Equal(5, s.GetReplication()));
            Assert.All(before.Skip(4), s => Assert.Equal(2, s.GetReplication()));

            opt.RunRankAndSelect(0.5, 0.95, 8, 5);
            COptQuestSolution best = opt.GetBestSolution();
            // After rank and select, the best is Clerk 4 and Machine 1, the same as the maximize
            // row of the first theory.
            Assert.Equal(new double[] { 4, 1 }, new[] { V(p, best, "Clerk"), V(p, best, "Machine") });
            Assert.InRange(V(p, best, "Speed"), 1.05, 1.1);

            // 10 more simulations on top of 30 give 40 completed, each with its own iteration
            // number. The simulation is disposed only after this.
            opt.RunMoreIterations(10);
            sim.Dispose();
            Assert.Equal(40, opt.GetNumberofCompletedIterations());
            Assert.Equal(40, Ranked(opt).Select(s => s.GetIteration()).Distinct().Count());
            Assert.Equal(Optimization.OptState.OPT_COMPLETE, opt.OptimizationState);
            Assert.Equal(messages, S.Messages.Count);
        });
    }
    #endregion
    #region (d) The .opt and model round trips
    // An .opt file (as export writes it) and the model's stored text read back to the same problem.
    [Fact]
    public void OptFileAndStoredTextKeepTheProblem()
    {
        S.Run(() =>
        {
            SimulationIF sim;
            ProblemDefinition p = NewProblem(out sim);
            sim.Dispose();
            Fill(p);
            // A new GUID in the name keeps each run's file apart.
            string file = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid().ToString("N") + ".opt");
            OptFile.WriteOptFile(file, p);
            ProblemDefinition fromFile = null, fromText = null;
            OptFile.ReadOptFile(file, ref fromFile);
            File.Delete(file);
            // The problem goes to text and then to the problem form of that text, and is read back
            // into fromText.
            OptFile.ReadStrOptToProblem(OptFile.ModifyStringToProblem(OptFile.ModifyStringFromProblem(p)), ref fromText);
            // Describe with solution values compares every field Fill set, for both the file copy
            // and the text copy.
            Assert.Equal(Describe(p), Describe(fromFile));
            Assert.Equal(Describe(p), Describe(fromText));
        });
    }
    #endregion
    #region (e) Undo of the editing operations
    // A run of different operations (property edits of a control, a response, a constraint, the options; adds and a delete
    // from the tree) is undone step by step back to the start and redone to the end, problem and tree alike.
    [Fact]
    public void EditingOperationsUndoAndRedoStepByStep()
    {
        S.Run(() =>
        {
            Shell.MainForm f = S.Form;
            // p is the editor's live problem, so state reflects edits made through the form.
            ProblemDefinition p = ((OptimizationEditor)f.OpenEditor("Optimization 1")).OptProblem;
            // Showing a solution in its grid fills its values from the controls, so they are left out here.
            Func<string> state = () => Describe(p, false) + "\n" + string.Join(",", new[] { "Constraints", "Objectives", "Suggested Solutions" }
                .SelectMany(n => { System.Windows.Forms.TreeNode t = f.EditorNode(n); t.Expand(); return t.Nodes.Cast<System.Windows.Forms.TreeNode>().Select(x => x.Text).OrderBy(x => x); }));
            // Order matters. The UpperBound step edits Clerk, which the first step selected. The
            // Description step edits the constraint that the step before it added. The last step
            // sets AutomaticStop on the root node. Toggles negate the current value, so each step
            // changes the state whatever it started as.
            var steps = new List<Action>
            {
                () => { f.SelectNode(f.EditorNode("Controls", "Staff", "Clerk (Resource)")); f.SetProperty("Included", !p.FindVariableByName("Clerk").Included); },
                () => f.SetProperty("UpperBound", 6.0),
                () => { f.SelectNode(f.EditorNode("Responses", "Cost", "Real", "TotalCost (Output)")); f.SetProperty("Included", !p.FindOutputVariableByName("TotalCost").Included); },
                () => Assert.True(f.InvokeContextMenu(f.EditorNode("Constraints"), "Add")),
                () => { f.SelectNode(f.EditorNode("Constraints").Nodes[0]); f.SetProperty("Description", "cap"); },
                () => Assert.True(f.InvokeContextMenu(f.EditorNode("Objectives"), "Add")),
                () => Assert.True(f.InvokeContextMenu(f.EditorNode("Suggested Solutions"), "Add")),
                () => Assert.True(f.DeleteNode(f.EditorNode("Objectives").Nodes[0])),
                () => { f.SelectNode(f.EditorNode()); f.SetProperty("AutomaticStop", !p.Options.AutoStop); },
            };
            // states[i] is the state after i steps; states[0] is the state before any step.
            var states = new List<string> { state() };
            foreach (Action step in steps)
            {
                step();
                states.Add(state());
                // Every step must change the state, or the undo and redo checks below could pass
                // without doing anything.
                Assert.NotEqual(states[states.Count - 2], states[states.Count - 1]);
            }
            for (int i = steps.Count - 1; i >= 0; i--)
            {
                Assert.True(f.InvokeMenu("Edit/Undo"));
                // Undo number steps.Count − i must bring back states[i]. On failure the message
                // prints both states in full.
                Assert.True(states[i] == state(), "undo " + i + "\n" + states[i] + "\n----\n" + state());
            }
            for (int i = 1; i <= steps.Count; i++)
            {
                // Redo number i must bring back states[i].
                Assert.True(f.InvokeMenu("Edit/Redo"));
                Assert.True(states[i] == state(), "redo " + i + "\n" + states[i] + "\n----\n" + state());
            }
            // From the fully redone state, one undo per step must return to the start. The return
            // values of these undos are not checked.
            steps.ForEach(step => f.InvokeMenu("Edit/Undo"));
            Assert.Equal(states[0], state());
        });
    }
    #endregion
}
