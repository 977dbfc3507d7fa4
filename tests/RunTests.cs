// Run, stop, refine, more solutions, exports, run menu and solution logs and the run panels.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using ELDENIA.ADK.UI.Services;
using ELDENIA.Arena.UI.Services.Visualization;
using ELDENIA.Arena.UI.Visualization;
using Shell;
using Xunit;

/// <summary>Drives the sample problem (maximize [Served] subject to [TotalCost] &lt;= 145) through the shell.</summary>
public abstract class RunTestBase
{
    protected readonly ShellSession S;

    protected RunTestBase(ShellSession session) { S = session; }

    protected MainForm F { get { return S.Form; } }
    protected T Ui<T>(Func<T> f) { return S.Run(f); }
    protected void Ui(Action a) { S.Run(a); }
    /// <summary>
    /// Casts the Tag of the selected editor tab. With no tab selected, SelectedTab is null and this
    /// throws; a tab whose Tag is not an OptimizationEditor throws InvalidCastException.
    /// </summary>
    protected OptimizationEditor Editor { get { return (OptimizationEditor)F.Editors.SelectedTab.Tag; } }
    /// <summary>
    /// The panel the editor shows for the selected tree node. The queries below search only this
    /// panel, so a test must select the right node before reading labels, charts or grids.
    /// </summary>
    protected Control Panel { get { return Editor.m_CurControl; } }

    /// <summary>
    /// Yields every descendant of c depth first, each control before its own children, but never c
    /// itself. For a panel holding a group box that holds a label, the order is group box, then
    /// label. The sequence is lazy, so it is walked afresh each time it is enumerated.
    /// </summary>
    protected static IEnumerable<Control> All(Control c)
    {
        return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
    }

    /// <summary>
    /// Single throws when the panel has no label of that name or more than one, so a missing or
    /// duplicated label fails the test there.
    /// </summary>
    protected string Label(string name) { return Ui(() => All(Panel).OfType<Label>().Single(l => l.Name == name).Text); }

    /// <summary>
    /// The points are copied into a list inside Ui, so the caller works on a snapshot and not on
    /// the live series.
    /// </summary>
    protected List<DataPoint> BestLine() { return Ui(() => All(Panel).OfType<Chart>().Single().Series[0].Points.ToList()); }

    /// <summary>The named grid of the shown panel: one dictionary (header → shown text) per row.</summary>
    protected List<Dictionary<string, string>> Grid(string name)
    {
        // FormattedValue gives the text as the grid shows it, so a Speed of 1.1 comes back as
        // "1.100000". Convert.ToString turns a null cell into an empty string. ToDictionary throws
        // if two columns share a header text.
        return Ui(() =>
        {
            DataGridView g = All(Panel).OfType<DataGridView>().Single(x => x.Name == name);
            return g.Rows.Cast<DataGridViewRow>().Select(r => g.Columns.Cast<DataGridViewColumn>()
                .ToDictionary(c => c.HeaderText, c => Convert.ToString(r.Cells[c.Index].FormattedValue))).ToList();
        });
    }

    /// <summary>
    /// The invariant culture makes "1.100000" parse as 1.1 whatever the machine's regional settings
    /// are.
    /// </summary>
    protected static double D(string s) { return double.Parse(s, CultureInfo.InvariantCulture); }

    protected string[] Children(params string[] path)
    {
        return Ui(() =>
        {
            TreeNode n = F.EditorNode(path);
            // The node is collapsed and expanded again before its children are read, so the
            // returned texts reflect a fresh expansion of the node.
            n.Collapse();
            n.Expand();
            return n.Nodes.Cast<TreeNode>().Select(x => x.Text).ToArray();
        });
    }

    protected bool MenuEnabled(string path)
    {
        return Ui(() =>
        {
            // The menus are refreshed first, so Enabled and Available reflect the current editor
            // and run state rather than the state at the last refresh.
            F.UpdateMenus();
            // The path has the form "Top/Item". The top-level text must match exactly, while "&"
            // mnemonic markers are stripped from the item text, so "Run/Go" finds "&Go" under
            // "Run". A path with no slash throws on p[1], and an unknown name throws from First.
            string[] p = path.Split('/');
            ToolStripItem item = F.MainMenuStrip.Items.Cast<ToolStripMenuItem>().First(m => m.Text == p[0])
                .DropDownItems.Cast<ToolStripItem>().First(m => m.Text.Replace("&", "") == p[1]);
            // An item counts as enabled only when it is both enabled and available.
            return item.Enabled && item.Available;
        });
    }

    private TreeNode First(string folder)
    {
        // Expands the folder and returns its first child. An empty folder throws
        // ArgumentOutOfRangeException on Nodes[0].
        TreeNode node = F.EditorNode(folder);
        node.Expand();
        return node.Nodes[0];
    }

    /// <summary>Opens the editor and, when it has no objective yet, builds the sample problem as a user does.</summary>
    protected void EnsureProblem()
    {
        // Only the Objectives folder is checked. If any objective exists, the problem counts as
        // already built and nothing else is touched, which lets every test call this on a shared
        // session.
        if (Ui(() => { F.OpenEditor("Optimization 1"); return F.EditorNode("Objectives").Nodes.Count > 0; }))
            return;
        Ui(() =>
        {
            // Tree paths of the three controls and the two responses that the problem uses. Each
            // one is selected and marked Included through the property grid.
            foreach (string[] p in new[] { new[] { "Controls", "Staff", "Clerk (Resource)" }, new[] { "Controls", "Equipment", "Machine (Resource)" },
                new[] { "Controls", "Controls", "Speed (Variable)" }, new[] { "Responses", "Throughput", "Real", "Served (Counter)" }, new[] { "Responses", "Cost", "Real", "TotalCost (Output)" } })
            {
                F.SelectNode(F.EditorNode(p));
                F.SetProperty("Included", true);
            }
            // Adds an objective and selects it, so the expression, Goal and Included settings
            // below apply to that objective.
            Assert.True(F.InvokeContextMenu(F.EditorNode("Objectives"), "Add"));
            F.SelectNode(First("Objectives"));
        });
        S.SetExpression("[Served]");
        Ui(() =>
        {
            F.SetProperty("Goal", "Maximize");
            F.SetProperty("Included", true);
            // The constraint is added and selected the same way, so the next expression goes to
            // the constraint.
            Assert.True(F.InvokeContextMenu(F.EditorNode("Constraints"), "Add"));
            F.SelectNode(First("Constraints"));
        });
        S.SetExpression("[TotalCost] <= 145");
    }

    protected void SetRoot(string name, object value)
    {
        // EditorNode with no path is the root node, so this sets a problem-wide option on the
        // root's properties.
        Ui(() => { F.SelectNode(F.EditorNode()); F.SetProperty(name, value); });
    }

    /// <summary>Runs the problem for the given number of simulations (Run/Go, or the Optimization folder's context Run).</summary>
    protected void Go(int simulations, bool context = false)
    {
        // The problem is built first, and the run stops after the given count because the
        // simulation-count stop rule is switched on. Tests read results right after Go returns,
        // and the timers in some tests tick while it is still running.
        EnsureProblem();
        SetRoot("UseNumberOfSimulations", true);
        SetRoot("NumberOfSimulations", simulations);
        Assert.True(Ui(() => context ? F.InvokeContextMenu(F.EditorNode("Optimization"), "OptRun") : F.InvokeMenu("Run/Go")));
    }

    protected void Refine(string type, bool context, params object[] settings)
    {
        Ui(() =>
        {
            F.SelectNode(F.EditorNode("Optimization"));
            F.SetProperty("Type", type);
            // Settings come as alternating name and value pairs. ("AdditionalReplications", 2,
            // "NumberOfBestSolutions", 5) sets two properties. Type is set before them, and an odd
            // count throws on settings[i + 1].
            for (int i = 0; i < settings.Length; i += 2)
                F.SetProperty((string)settings[i], settings[i + 1]);
            Assert.True(context ? F.InvokeContextMenu(F.EditorNode("Optimization"), "OptRefine") : F.InvokeMenu("Run/Refine"));
        });
    }

    /// <summary>The Best Solutions panel's grid.</summary>
    protected List<Dictionary<string, string>> BestGrid()
    {
        // Selecting Best Solutions makes its list panel the current panel, so the grid search
        // finds SolListGrid.
        Ui(() => F.SelectNode(F.EditorNode("Best Solutions")));
        return Grid("SolListGrid");
    }

    protected void NoErrors()
    {
        // Besides the session's error list, any message containing "Exception" also fails the
        // test.
        Assert.Empty(S.Errors);
        Assert.DoesNotContain(S.Messages, m => m.Contains("Exception"));
    }
}

public class RunTests : RunTestBase, IClassFixture<ShellSession>
{
    public RunTests(ShellSession session) : base(session) { }

    // Run/Go and the best solutions grid: the run ends, the ranked list starts with the known best.
    [Fact]
    public void RunGoListsRankedDistinctSolutionsWithTheKnownBestFirst()
    {
        Go(100);
        // After the run ends the package is back in Edit mode.
        Assert.Equal("Edit", Ui(() => ModeServiceProvider.Instance.PackageMode));
        // 100 simulations leave 25 nodes under Best Solutions. The Run/End test likewise expects
        // at most 25.
        Assert.Equal(25, Children("Best Solutions").Length);
        List<Dictionary<string, string>> rows = BestGrid();
        Assert.Equal(new[] { "4", "1", "1.100000", "Feasible" }, new[] { rows[0]["Clerk"], rows[0]["Machine"], rows[0]["Speed"], rows[0]["Status"] });
        Assert.Equal("Simulation " + rows[0]["Simulation"], Children("Best Solutions")[0]);
        // The feasible rows must come first, followed only by infeasible ones, and the feasible
        // objective values must fall from top to bottom.
        List<double> feasible = rows.TakeWhile(r => r["Status"] == "Feasible").Select(r => D(r["Objective Value"])).ToList();
        Assert.True(rows.Skip(feasible.Count).All(r => r["Status"] == "Infeasible"));
        Assert.Equal(feasible.OrderByDescending(v => v), feasible);
        // The key joins Clerk, Machine and Speed, and the count of distinct keys must equal the
        // row count, meaning no solution is listed twice.
        Assert.Equal(rows.Count, rows.Select(r => r["Clerk"] + r["Machine"] + r["Speed"]).Distinct().Count());
        NoErrors();
    }

    // Progress panel (ArenaSolutionControl), run from the Optimization folder's context menu: the best-value line grows during the run.
    [Fact]
    public void ContextRunShowsTheBestValueLineGrowing()
    {
        var seen = new List<int>();
        // The timer is created through Ui. A Windows Forms timer raises Tick on the thread that
        // runs its message loop, so the handler can read the panel while the run is in progress.
        var timer = Ui(() => new Timer { Interval = 20 });
        timer.Tick += (s, e) =>
        {
            // A sample counts only while the progress panel is shown and its status reads "Running
            // simulation", so point counts taken before or after the run are ignored.
            if (Panel is ArenaSolutionControl && All(Panel).OfType<Label>().Single(l => l.Name == "StatusLbl").Text.StartsWith("Running simulation"))
                seen.Add(All(Panel).OfType<Chart>().Single().Series[0].Points.Count);
        };
        Ui(timer.Start);
        // The finally block stops the timer even when Go fails, so no ticks reach later tests in
        // the shared session.
        try { Go(40, context: true); }
        finally { Ui(timer.Stop); }
        // At least three distinct point counts, in non-decreasing order, show the line growing
        // during the run rather than appearing all at once at the end.
        Assert.True(seen.Distinct().Count() >= 3, string.Join(",", seen));
        Assert.Equal(seen.OrderBy(n => n), seen);
        Ui(() => F.SelectNode(F.EditorNode("Optimization")));
        List<DataPoint> line = BestLine();
        // There is one point per simulation, with x running from 1 to 40.
        Assert.Equal(Enumerable.Range(1, 40).Select(i => (double)i), line.Select(p => p.XValue));
        // The y values never fall, because each point is the best objective found so far for a
        // maximized objective.
        Assert.Equal(line.Select(p => p.YValues[0]).OrderBy(v => v), line.Select(p => p.YValues[0]));
        Assert.Equal("Optimization complete.", Label("LblOptStatus"));
        Assert.Equal("Simulations run: 40", Label("StatusLbl"));
        // The last best value must match the objective grid's first row to five decimal places.
        Assert.Equal(line.Last().YValues[0], D(Grid("ObjectiveGrid")[0]["Objective Value"]), 5);
        NoErrors();
    }

    // Run/End and the run menu during a run: Run/End from the progress callback stops the run.
    [Fact]
    public void RunEndStopsTheRunningOptimization()
    {
        EnsureProblem();
        string menus = null;
        var timer = Ui(() => new Timer { Interval = 20 });
        timer.Tick += (s, e) =>
        {
            // The handler waits until the run is shown as running with at least 5 points, so
            // Run/End lands in the middle of a 400-simulation run.
            if (!(Panel is ArenaSolutionControl) || !All(Panel).OfType<Label>().Single(l => l.Name == "StatusLbl").Text.StartsWith("Running simulation")
                || All(Panel).OfType<Chart>().Single().Series[0].Points.Count < 5) return;
            // The timer is stopped before the menus are read, so the handler cannot fire again
            // while Run/End is being handled.
            timer.Stop();
            // The expected "False,True,False" means that during a run Go is disabled, End is
            // enabled and File/Save is disabled. If the condition is never met, menus stays null
            // and the assertion below fails.
            menus = string.Join(",", new[] { "Run/Go", "Run/End", "File/Save" }.Select(MenuEnabled));
            Assert.True(F.InvokeMenu("Run/End"));
        };
        Ui(timer.Start);
        try { Go(400); }
        finally { Ui(timer.Stop); }
        Assert.Equal("False,True,False", menus);
        Ui(() => F.SelectNode(F.EditorNode("Optimization")));
        // The status text reads "Simulations run: N". With N between 5 and 399, the run stopped
        // after the handler fired and before its full count of 400.
        int run = int.Parse(Label("StatusLbl").Replace("Simulations run: ", ""));
        Assert.InRange(run, 5, 399);
        Assert.Equal("Optimization complete.", Label("LblOptStatus"));
        // The list holds up to 25 solutions, so a run stopped after 12 simulations shows 12 nodes.
        Assert.Equal(Math.Min(run, 25), Children("Best Solutions").Length);
        Assert.Equal(new[] { true, false }, new[] { MenuEnabled("Run/Go"), MenuEnabled("Run/End") });
        NoErrors();
    }

    // Refine from the context menu and the add-replications panel: the settings of the Optimization folder are used.
    [Fact]
    public void ContextRefineAddsReplicationsToTheBestSolutions()
    {
        Go(20);
        Refine("RunMoreReplications", true, "AdditionalReplications", 2, "NumberOfBestSolutions", 5);
        Assert.IsType<ArenaAddReplicationsControl>(Ui(() => Panel));
        List<Dictionary<string, string>> rows = Grid("ReplicationGrid");
        // Only refined rows have an objective shown. A null cell reads as "" through Grid, so
        // trimming separates the refined rows from the rest.
        List<Dictionary<string, string>> refined = rows.Where(r => r["Objective"].Trim() != "").ToList();
        // The refined rows must be exactly the first five, the NumberOfBestSolutions just set.
        Assert.Equal(rows.Take(5), refined);
        // Each refined row has 1 replication from the run plus the 2 added, which makes 3. The
        // rows after them keep 1.
        Assert.All(refined, r => Assert.Equal("3", r["Replications"]));
        Assert.All(rows.Skip(5), r => Assert.Equal("1", r["Replications"]));
        Assert.Equal("Complete", Label("LblStatus"));
        List<Dictionary<string, string>> best = BestGrid();
        // The simulation identifiers are compared as sorted sets, so the two grids may list them
        // in any order.
        Assert.Equal(refined.Select(r => r["Simulation"]).OrderBy(x => x), best.Where(r => r["Replications"] == "3").Select(r => r["Simulation"]).OrderBy(x => x));
        NoErrors();
    }

    // Refine from Run/Refine and the rank-and-select panel: only the best stays in play.
    [Fact]
    public void RunRefineRanksAndSelectsTheBest()
    {
        Go(20);
        Refine("RunRankAndSelect", false, "NumberOfBestSolutions", 6, "MaximumReplications", 8);
        Assert.IsType<ArenaRankAndSelectControl>(Ui(() => Panel));
        // Only rows marked In Play or Eliminated are kept, because other rows of the grid are not
        // part of the ranking. The failure message dumps the whole grid.
        List<Dictionary<string, string>> rows = Grid("RankSelectGrid").Where(r => r["Status"] == "In Play" || r["Status"] == "Eliminated").ToList();
        Assert.True(rows.Count == 6, string.Join("\n", Grid("RankSelectGrid").Select(r => string.Join("|", r.Values))));
        Assert.Equal(1, rows.Count(r => r["Status"] == "In Play"));
        Dictionary<string, string> winner = rows.Single(r => r["Status"] == "In Play");
        // The single row left in play must have the highest objective among the six ranked rows.
        Assert.Equal(rows.Max(r => D(r["Objective"])), D(winner["Objective"]));
        Assert.All(rows, r => Assert.InRange(int.Parse(r["Replications"]), 1, 8));
        // After the refine, the winner heads the Best Solutions list.
        Assert.Equal(winner["Simulation"], BestGrid()[0]["Simulation"]);
        NoErrors();
    }

    // More Solutions after a refine continues the search, shows it on the progress panel and lists the new solutions.
    [Fact]
    public void MoreSolutionsContinuesTheSearchOnTheRunsStreams()
    {
        Go(20);
        Refine("RunRankAndSelect", false, "NumberOfBestSolutions", 5, "MaximumReplications", 8);
        // NumberSolutions on the Best Solutions node sets how many further simulations More
        // Solutions runs. With 20 from Go, the total becomes 25.
        Ui(() => { F.SelectNode(F.EditorNode("Best Solutions")); F.SetProperty("NumberSolutions", 5); });
        Assert.True(Ui(() => F.InvokeContextMenu(F.EditorNode("Best Solutions"), "More Solutions")));
        Ui(() => F.SelectNode(F.EditorNode("Optimization")));
        Assert.Equal("Simulations run: 25", Label("StatusLbl"));
        Assert.Equal(25, BestLine().Count);
        // At least one listed solution must come from the new simulations, numbered above 20.
        Assert.Contains(Children("Best Solutions"), n => int.Parse(n.Replace("Simulation ", "")) > 20);
        // One replication on the run's first stream: Served - (100 Clerk + 50 Machine + 100 Speed) is the same noise for all.
        var single = BestGrid().Where(r => r["Replications"] == "1")
            .Select(r => Math.Round(D(r["Objective Value"]) - 100 * D(r["Clerk"]) - 50 * D(r["Machine"]) - 100 * Math.Round(D(r["Speed"]), 4), 4)).Distinct();
        Assert.Single(single);
        Assert.Equal("Edit", Ui(() => ModeServiceProvider.Instance.PackageMode));
        NoErrors();
    }

    // Exporting best solutions needs an edition flag; the menu item is there and refused.
    [Fact]
    public void ExportOfBestSolutionsIsRefusedWithoutTheEdition()
    {
        Go(10);
        Ui(() =>
        {
            // Both the folder node and its first solution node are checked.
            foreach (TreeNode node in new[] { F.EditorNode("Best Solutions"), F.EditorNode("Best Solutions", Children("Best Solutions")[0]) })
            {
                // The Export item must be present on the context menu but disabled, and invoking
                // it must return false.
                Assert.Contains(F.ContextMenuFor(node).Items.Cast<ToolStripItem>(), i => i.Name == "Export" && !i.Enabled);
                Assert.False(F.InvokeContextMenu(node, "Export"));
            }
        });
        // A refused export leaves the problem with no results file.
        Assert.Null(Ui(() => Editor.OptProblem.ResultsFile));
    }

    // Best solutions grid: the Select box includes a solution (undoable), a row click selects its node.
    [Fact]
    public void BestSolutionsGridIncludesAndSelectsSolutions()
    {
        Go(10);
        BestGrid();
        Ui(() =>
        {
            DataGridView g = All(Panel).OfType<DataGridView>().Single(x => x.Name == "SolListGrid");
            // Column 1 holds the simulation identifier, and column 0 holds the Select check box.
            string sim = Convert.ToString(g.Rows[1].Cells[1].Value);
            // The check box cell is made current before its value changes, so the change goes
            // through the grid like a user's edit.
            g.CurrentCell = g.Rows[1].Cells[0];
            g.Rows[1].Cells[0].Value = true;
            Assert.True(Editor.OptProblem.BestSolutions.Single(b => b.strSimulation == sim).bInclude);
            // Undo must clear the inclusion that the check box set.
            Assert.True(F.InvokeMenu("Edit/Undo"));
            Assert.False(Editor.OptProblem.BestSolutions.Single(b => b.strSimulation == sim).bInclude);
            F.SelectNode(F.EditorNode("Best Solutions"));
            // The grid is looked up again after the node is reselected, instead of reusing the
            // earlier reference.
            g = All(Panel).OfType<DataGridView>().Single(x => x.Name == "SolListGrid");
            g.CurrentCell = g.Rows[2].Cells[1];
            // OnCellClick is protected, so it is called by reflection with column 1 and row 2 to
            // simulate a click on that row.
            typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(g, new object[] { new DataGridViewCellEventArgs(1, 2) });
            Assert.Equal("Simulation " + g.Rows[2].Cells[1].Value, F.EditorTree.SelectedNode.Text);
            // The property grid must then show the best-solution object of the clicked row.
            Assert.Equal("PGWOptBestSolution", F.Properties.SelectedObject.GetType().Name);
        });
        NoErrors();
    }

    // One best solution's detail (ArenaDisplayOneSolutionControl): controls, responses, constraint and objective of the first.
    [Fact]
    public void BestSolutionNodeShowsItsDetail()
    {
        Go(30);
        Dictionary<string, string> best = BestGrid()[0];
        Ui(() => F.SelectNode(F.EditorNode("Best Solutions", Children("Best Solutions")[0])));
        Assert.IsType<ArenaDisplayOneSolutionControl>(Ui(() => Panel));
        Dictionary<string, string> values = Grid("VarListGrid").ToDictionary(r => r["Control"], r => r["Value"]);
        // The detail panel's Speed is reformatted with F6, so it compares as text with the list's
        // "1.100000" form.
        Assert.Equal(new[] { best["Clerk"], best["Machine"], best["Speed"] }, new[] { values["Clerk"], values["Machine"], D(values["Speed"]).ToString("F6", CultureInfo.InvariantCulture) });
        Dictionary<string, string> outputs = Grid("OutputListGrid").ToDictionary(r => r["Response"], r => r["Value"]);
        // The objective is [Served], so the Served response must equal the objective value to five
        // decimal places.
        Assert.Equal(D(best["Objective Value"]), D(outputs["Served"]), 5);
        Dictionary<string, string> c = Grid("ConstraintListGrid").Single();
        Assert.Equal(new[] { "Feasible", "<=" }, new[] { c["Status"], c["Operator"] });
        // The constraint's left side is [TotalCost], so it must equal the TotalCost response.
        Assert.Equal(D(outputs["TotalCost"]), D(c["Left Side"]), 5);
        Assert.True(D(c["Left Side"]) <= D(c["Right Side"]));
        // The objective grid shows the same text as the list's Objective Value for the best
        // solution.
        Assert.Equal(new[] { best["Objective Value"], "Feasible" }, new[] { Grid("ObjectiveGrid")[0]["Objective"], Grid("ObjectiveGrid")[0]["Status"] });
        NoErrors();
    }

    // The Run menu follows the active editor, the run and the refine settings; reopening the editor asks nothing.
    [Fact]
    public void RunMenuFollowsTheEditorAndTheRefineSettings()
    {
        Go(10);
        // Type NoAdvanced means no refine method is chosen, so Run/Refine must be disabled even
        // after a finished run.
        Ui(() => { F.SelectNode(F.EditorNode("Optimization")); F.SetProperty("Type", "NoAdvanced"); });
        Assert.Equal(new[] { true, false, false }, new[] { MenuEnabled("Run/Go"), MenuEnabled("Run/End"), MenuEnabled("Run/Refine") });
        Ui(() => F.SetProperty("Type", "RunMoreReplications"));
        Assert.True(MenuEnabled("Run/Refine"));
        // With the editor closed, the Run menu has no active problem and every entry must be
        // disabled.
        Assert.True(Ui(() => F.InvokeMenu("File/Close")));
        Assert.Equal(new[] { false, false, false }, new[] { MenuEnabled("Run/Go"), MenuEnabled("Run/End"), MenuEnabled("Run/Refine") });
        // Messages are cleared first, so any prompt or message raised while reopening the editor
        // would fail the empty check below.
        S.Messages.Clear();
        Ui(() => F.OpenEditor("Optimization 1"));
        Assert.Empty(S.Messages);
        Assert.Equal(new[] { true, false }, new[] { MenuEnabled("Run/Go"), MenuEnabled("Run/Refine") });
        NoErrors();
    }

    // The text log records every simulation and a summary; the engine's CSV log has one row per simulation.
    [Fact]
    public void SolutionLogsRecordEverySimulation()
    {
        EnsureProblem();
        // The default log path is OptimizationLog.txt in the user's Personal folder.
        Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "OptimizationLog.txt"), Ui(() => Editor.OptProblem.Options.SolutionLogFilePath));
        // A GUID in "N" format, 32 hex digits with no hyphens, makes the temporary log name
        // unique. The CSV log takes the same name with a .csv extension.
        string log = Path.Combine(Path.GetTempPath(), "runlog-" + Guid.NewGuid().ToString("N") + ".log"), csv = Path.ChangeExtension(log, ".csv");
        bool typed = false;
        S.OnModal = f =>
        {
            // Only forms nested in CommonDialog are handled here. Returning false leaves every
            // other modal form unhandled by this callback.
            if (f.GetType().DeclaringType != typeof(CommonDialog)) return false;
            if (!typed)
            {
                typed = true;
                // The path is typed into the dialog's editable combo box.
                All(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = log;
                // The Save click goes through BeginInvoke, so it runs after this handler returns
                // and the dialog can close normally.
                f.BeginInvoke((Action)All(f).OfType<Button>().First(b => b.Text == "Save").PerformClick);
            }
            // The typed flag makes sure the path is typed and Save is clicked only once, even if
            // the callback is raised again.
            return true;
        };
        try { Ui(() => { F.SelectNode(F.EditorNode()); F.EditProperty("SolutionsLog"); }); }
        finally { S.OnModal = null; }
        Assert.Equal(log, Ui(() => Editor.OptProblem.Options.SolutionLogFilePath));
        try
        {
            Go(8);
            string[] text = File.ReadAllLines(log);
            Assert.Equal("Objective:  Objective 1: [Served]", text[2]);
            // The text log numbers its simulations 1 to 8 in order. The new-best marker is
            // stripped before comparing.
            Assert.Equal(Enumerable.Range(1, 8).Select(i => "Simulation: " + i), text.Where(l => l.StartsWith("Simulation: ")).Select(l => l.Replace("   ****NEW BEST SOLUTION****", "")));
            Assert.Contains("Optimization Summary", text);
            Assert.Contains(text, l => l.StartsWith("Best solution generated at simulation ") && l.EndsWith(" of 8 total simulations."));
            string[] rows = File.ReadAllLines(csv);
            Assert.StartsWith("Iteration,Replications,\"[Clerk]\",\"[Machine]\",\"[Speed]\",", rows[0]);
            Assert.Contains("\"[Served]\"", rows[0]);
            Assert.EndsWith(",Objective,Feasible", rows[0]);
            // Each CSV row is cut just after its second comma. "3,1,4,..." becomes "3,1,", so row
            // i must carry iteration i with 1 replication.
            Assert.Equal(Enumerable.Range(1, 8).Select(i => i + ",1,"), rows.Skip(1).Select(r => r.Substring(0, r.IndexOf(',', r.IndexOf(',') + 1) + 1)));
        }
        finally
        {
            File.Delete(log);
            File.Delete(csv);
        }
        NoErrors();
    }

    // Stop rule "run only suggested solutions": each included suggested solution is evaluated, and nothing else is searched.
    [Fact]
    public void RunOnlySuggestedSolutionsEvaluatesEachOfThem()
    {
        Go(10);
        List<string> points = BestGrid().Take(2).Select(r => r["Clerk"] + "/" + r["Machine"] + "/" + r["Speed"]).ToList();
        string[] best = Children("Best Solutions");
        Ui(() =>
        {
            // Dragging a best-solution node onto Suggested Solutions copies it there. Both drags
            // must be accepted.
            Assert.True(F.DragNode(F.EditorNode("Best Solutions", best[0]), F.EditorNode("Suggested Solutions")));
            Assert.True(F.DragNode(F.EditorNode("Best Solutions", best[1]), F.EditorNode("Suggested Solutions")));
        });
        string[] suggested = Children("Suggested Solutions");
        // include(true) marks every suggested solution Included and switches on the root option
        // RunOnlySuggestedSolutions. include(false) undoes both, so the shared session is
        // restored.
        Action<bool> include = on => Ui(() =>
        {
            foreach (string n in suggested) { F.SelectNode(F.EditorNode("Suggested Solutions", n)); F.SetProperty("Included", on); }
            F.SelectNode(F.EditorNode());
            F.SetProperty("RunOnlySuggestedSolutions", on);
        });
        include(true);
        try
        {
            Assert.True(Ui(() => F.InvokeMenu("Run/Go")));
            Ui(() => F.SelectNode(F.EditorNode("Optimization")));
            // Three simulations run: the two suggested points plus the point 3/2/1.000000.
            Assert.Equal("Simulations run: 3", Label("StatusLbl"));
            List<string> run = BestGrid().Select(r => r["Clerk"] + "/" + r["Machine"] + "/" + r["Speed"]).ToList();
            Assert.Equal(3, run.Count);
            Assert.Contains("3/2/1.000000", run);
            // Both suggested points must appear among the evaluated solutions.
            Assert.All(points, p => Assert.Contains(p, run));
        }
        finally { include(false); }
        NoErrors();
    }

    // Run-time checks: an invalid problem or option set refuses the run and drops the earlier results.
    [Theory]
    [InlineData("objective", "No objective is included.")]
    [InlineData("stop", "Choose at least one way to stop the optimization.")]
    [InlineData("replications", "The minimum number of replications must be less than the maximum.")]
    public void InvalidRunIsRefusedAndDropsTheResults(string fault, string task)
    {
        Go(5);
        // RunMoreReplications makes Refine available after the successful run. The assertion below
        // checks this before the fault is introduced.
        Ui(() => { F.SelectNode(F.EditorNode("Optimization")); F.SetProperty("Type", "RunMoreReplications"); });
        Assert.True(MenuEnabled("Run/Refine"));
        // set(false) introduces the fault: the objective excluded, both stop rules off, or a
        // maximum of 5 replications below a minimum of 8 with Fixed off. set(true) switches back
        // the flags that set(false) turned off.
        Action<bool> set = ok =>
        {
            if (fault == "objective") Ui(() => { F.SelectNode(F.EditorNode("Objectives", "Objective 1")); F.SetProperty("Included", ok); });
            if (fault == "stop") { SetRoot("UseNumberOfSimulations", ok); SetRoot("ManualStop", ok); }
            if (fault == "replications") { SetRoot("Fixed", ok); SetRoot("MaximumReplications", 5); SetRoot("MinimumReplications", 8); }
        };
        set(false);
        S.Messages.Clear();
        try
        {
            // The menu call itself succeeds. The refusal shows up as an "error(s)" message and a
            // task-list entry containing the expected text.
            Assert.True(Ui(() => F.InvokeMenu("Run/Go")));
            Assert.Contains(S.Messages, m => m.Contains("error(s)"));
            Assert.Contains(Ui(() => F.TaskList.Items.Cast<object>().Select(o => o.ToString()).ToList()), t => t.Contains(task));
            // The refused run drops the earlier results, so the list is empty and Refine is
            // disabled again.
            Assert.Empty(Children("Best Solutions"));
            Assert.False(MenuEnabled("Run/Refine"));
            Assert.Equal("Edit", Ui(() => ModeServiceProvider.Instance.PackageMode));
        }
        finally { set(true); }
    }

    // Replications: every solution gets the fixed count, or between the minimum and the maximum; replication k of every solution uses the same stream.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void SolutionsGetTheReplicationsOfTheOptions(bool fixedCount)
    {
        EnsureProblem();
        SetRoot("Fixed", fixedCount);
        // The fixed case asks for 3 replications. The variable case allows between 2 and 5.
        SetRoot(fixedCount ? "Replications" : "MaximumReplications", fixedCount ? 3 : 5);
        SetRoot("MinimumReplications", 2);
        try
        {
            Go(6);
            List<Dictionary<string, string>> rows = BestGrid();
            Assert.Equal(6, rows.Count);
            Assert.All(rows, r => Assert.InRange(int.Parse(r["Replications"]), fixedCount ? 3 : 2, fixedCount ? 3 : 5));
            // Rows are grouped by replication count, and each group must share one noise value,
            // computed as in the More Solutions test. Two solutions with 3 replications each use
            // the same streams, so they get the same noise.
            var noise = rows.GroupBy(r => r["Replications"]).Select(g => g.Select(r => Math.Round(D(r["Objective Value"]) - 100 * D(r["Clerk"]) - 50 * D(r["Machine"]) - 100 * Math.Round(D(r["Speed"]), 4), 4)).Distinct().Count());
            Assert.All(noise, n => Assert.Equal(1, n));
        }
        finally
        {
            // The class fixture shares one session across the class's tests, so the options go
            // back to a fixed single replication for the tests that follow.
            SetRoot("Fixed", true);
            SetRoot("Replications", 1);
        }
        NoErrors();
    }
}

// Export OptQuest on the document explorer writes one problem (.opt), also with no editor open (the shell opens the
// selected one's) or one only stored in the model, or all problems (.xml); copying a problem needs an edition flag.
public class ExportProblemTests : RunTestBase, IClassFixture<TwoOptimizationsSession>
{
    public ExportProblemTests(TwoOptimizationsSession session) : base(session) { }

    [Fact]
    public void ExportOptQuestWritesOneProblemOrAllProblems()
    {
        // Temporary file names. stored appends "2.opt" to the first name, and xml swaps the
        // extension for .xml.
        string opt = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".opt"), stored = opt + "2.opt", xml = Path.ChangeExtension(opt, ".xml");
        try
        {
            Ui(() =>
            {
                TreeNode[] docs = F.DocumentTree.Nodes.Cast<TreeNode>().ToArray();
                // No editor window is open before the exports.
                Assert.Empty(EditorWindowsServiceProvider.Instance.EditorWindows);
                // Dropping one problem onto the other must be refused.
                Assert.False(F.DragNode(docs[0], docs[1]));
                foreach (var export in new[] { Tuple.Create(docs[0], opt), Tuple.Create(docs[1], stored), Tuple.Create(docs[1], xml) })
                {
                    // The export asks for its target through AskExportFile, so each pass returns
                    // that pass's path.
                    F.AskExportFile = () => export.Item2;
                    Assert.True(F.InvokeContextMenu(export.Item1, "ExportOptQuest"));
                }
                // After the three exports exactly one editor is open, and it shows the first
                // problem. The second problem was exported without an editor being opened for it.
                Assert.Same(docs[0].Tag, EditorWindowsServiceProvider.Instance.EditorWindows.Single().DataObject);
            });
            foreach (string file in new[] { opt, stored })
            {
                ProblemDefinition one = null;
                // ReadOptFile fills the problem through its ref argument.
                OptFile.ReadOptFile(file, ref one);
                Assert.Equal(file == opt ? "Optimization 1" : "Optimization 2", one.strOptName);
                Assert.Equal("[Served]", one.ActiveObjective().Expression);
                Assert.Equal(new[] { "[TotalCost] <= 145" }, one.Constraints.Select(c => c.Expression));
                Assert.Equal(new[] { "Clerk", "Machine", "Speed" }, one.DecisionVars.Where(v => v.Included).Select(v => v.Name));
            }
            ProblemDefinition[] all;
            using (var f = File.OpenRead(xml))
                all = (ProblemDefinition[])new System.Xml.Serialization.XmlSerializer(typeof(ProblemDefinition[])).Deserialize(f);
            // Null entries map to a null name, so a missing problem fails this comparison instead
            // of throwing.
            Assert.Equal(new[] { "Optimization 1", "Optimization 2" }, all.Select(p => p == null ? null : p.strOptName));
            Assert.All(all, p => Assert.Equal("[Served]", p.ActiveObjective().Expression));
        }
        finally
        {
            foreach (string file in new[] { opt, stored, xml })
                File.Delete(file);
        }
        NoErrors();
    }
}

// File/Import opens an exported .opt file as a new optimization of the model; a file that is not a problem is reported.
public class ImportProblemTests : RunTestBase, IClassFixture<ShellSession>
{
    public ImportProblemTests(ShellSession session) : base(session) { }

    [Fact]
    public void ImportOpensAnExportedProblemAsANewOptimization()
    {
        EnsureProblem();
        string opt = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".opt"), bad = Path.ChangeExtension(opt, ".txt");
        // A text file that is not a problem, used for the failing import.
        File.WriteAllText(bad, "not a problem");
        try
        {
            ProblemDefinition exported = Ui(() =>
            {
                F.AskExportFile = () => opt;
                Assert.True(F.InvokeContextMenu(F.DocumentTree.Nodes[0], "ExportOptQuest"));
                F.AskImportFile = () => opt;
                Assert.True(F.InvokeMenu("File/Import..."));
                // The first optimization editor holds the problem that was exported.
                return EditorWindowsServiceProvider.Instance.EditorWindows.OfType<OptimizationEditor>().First().OptProblem;
            });
            Ui(() =>
            {
                Assert.Equal(new[] { "Optimization 1", "Optimization 2" }, F.DocumentTree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                ProblemDefinition imported = Editor.OptProblem;
                // The import must create a new problem object, shown by a new document node.
                Assert.NotSame(exported, imported);
                Assert.Same(F.DocumentTree.Nodes[1].Tag, Editor.DataObject);
                // The shape string joins the included controls with their bounds, the included
                // responses, the constraints and the objectives with their active flags. Matching
                // shapes mean the import kept the problem's definition.
                Func<ProblemDefinition, string> shape = p => string.Join("|", p.DecisionVars.Where(v => v.Included).Select(v => v.Name + ":" + v.LowerBound + "-" + v.UpperBound))
                    + "|" + string.Join("|", p.OutputVars.Where(v => v.Included).Select(v => v.Name))
                    + "|" + string.Join("|", p.Constraints.Select(c => c.Name + ":" + c.Expression))
                    + "|" + string.Join("|", p.Objectives.Select(o => o.Name + ":" + o.Expression + ":" + o.Active));
                Assert.Equal(shape(exported), shape(imported));
                Assert.Equal(new[] { "[TotalCost] <= 145" }, Children("Constraints").Select(c => imported.Constraints.Single(x => x.Name == c).Expression));
                S.Messages.Clear();
                F.AskImportFile = () => bad;
                Assert.True(F.InvokeMenu("File/Import..."));
                Assert.Contains("The optimization file could not be read.", S.Messages);
                // A failed read leaves the active editor's problem marked LoadFailed.
                Assert.True(Editor.OptProblem.LoadFailed);
                // A failed import leaves bImport false on the editor's data object.
                Assert.False(((ELDENIA.Arena.Logic.BCOptimization)Editor.DataObject).bImport);
            });
        }
        finally
        {
            File.Delete(opt);
            File.Delete(bad);
        }
    }
}
