// Property grids and dialogs: each is driven through the shell's property grid and its "..." dialogs on the sample model.
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Services;
using ELDENIA.Arena.UI.Visualization;
using Xunit;

/// <summary>
/// Base class for the property-grid tests, built on the shared ShellSession. Its helpers select
/// editor nodes, set property rows as text, answer modal dialogs and build a sample optimization
/// problem. xUnit disposes each test-class instance after its test, so Dispose runs once per test.
/// </summary>
public abstract class PropertyTestBase : IDisposable
{
    /// <summary>
    /// With IClassFixture, one session serves every test of a class, so model state such as the
    /// problem built by Problem() carries from one test to the next.
    /// </summary>
    protected readonly ShellSession S;
    protected PropertyTestBase(ShellSession s) { S = s; }

    /// <summary>A test also fails on an error the shell reported meanwhile.</summary>
    public void Dispose()
    {
        // The errors are copied and cleared before the assert, so the next test in the same
        // session starts with an empty list even when this one fails.
        Exception[] errors = S.Errors.ToArray();
        S.Errors.Clear();
        Assert.Empty(errors);
    }
    protected Shell.MainForm F { get { return S.Form; } }
    /// <summary>
    /// The `as` cast yields null when the active editor window is not an OptimizationEditor, for
    /// example after File/Close, which OptimizationSettingsAreReadOnlyWhileItsEditorIsNotOpen
    /// relies on.
    /// </summary>
    protected OptimizationEditor Editor { get { return EditorWindowsServiceProvider.Instance.ActiveEditorWindow as OptimizationEditor; } }

    /// <summary>Opens the optimization's editor and selects the node at the path (none: the root).</summary>
    protected void Sel(params string[] path)
    {
        // The editor for the first document node is opened before the path lookup, so EditorNode
        // searches a tree that exists. The cast throws if that node's Tag is not a BCExplorerBase.
        F.OpenEditor((BCExplorerBase)F.DocumentTree.Nodes[0].Tag);
        TreeNode node = F.EditorNode(path);
        // Failing here gives a clear failure instead of passing null to SelectNode.
        Assert.NotNull(node);
        F.SelectNode(node);
    }

    /// <summary>Adds an item to the folder by its context menu and selects it; returns its name.</summary>
    protected string Add(string folder)
    {
        // The folder is selected first so that the context menu acts on the open editor.
        Sel(folder);
        Assert.True(F.InvokeContextMenu(F.EditorNode(folder), "Add"));
        // The new item is taken to be the folder's last child, so this relies on Add appending at
        // the end. After two Adds on Constraints, the second call returns the second name.
        TreeNode node = F.EditorNode(folder);
        node.Expand();
        F.SelectNode(node.Nodes[node.Nodes.Count - 1]);
        return node.Nodes[node.Nodes.Count - 1].Text;
    }

    /// <summary>
    /// Row returns null for a hidden row, so this throws NullReferenceException; only call it for
    /// rows known to be shown.
    /// </summary>
    protected object Val(string row) { return Row(row).Item1; }

    /// <summary>Whether the row is read-only as the grid shows it (null: hidden).</summary>
    protected bool? ReadOnly(string row) { Tuple<object, bool> r = Row(row); return r == null ? (bool?)null : r.Item2; }

    // The grid reads every value, then paints each row's read-only state.
    private Tuple<object, bool> Row(string name)
    {
        object o = F.Properties.SelectedObject;
        PropertyDescriptor[] rows = TypeDescriptor.GetProperties(o).Cast<PropertyDescriptor>().ToArray();
        // Every value is read before IsReadOnly is queried, in the grid's order. Any effect a
        // getter has on a later row's read-only state is therefore seen here too.
        object[] values = rows.Select(p => p.GetValue(o)).ToArray();
        // Rows are matched by descriptor Name, e.g. "NumberOfSimulations", not by display text. A
        // name that is not found gives index -1 and so a null result.
        int i = Array.FindIndex(rows, p => p.Name == name);
        return i < 0 ? null : Tuple.Create(values[i], rows[i].IsReadOnly);
    }

    /// <summary>
    /// Results keep the argument order, with null for hidden rows. ReadOnly("Replications",
    /// "MinimumReplications") after Fixed=False gives { true, false }.
    /// </summary>
    protected bool?[] ReadOnly(params string[] rows) { return rows.Select(ReadOnly).ToArray(); }

    /// <summary>
    /// Values are always passed as text, e.g. "True", "0.001" or "Minimize", and the shell's
    /// SetProperty turns them into the row's value.
    /// </summary>
    protected void Set(string row, string text) { F.SetProperty(row, text); }

    protected void Undo(int times = 1)
    {
        // Each step is one Edit/Undo menu call, and the test fails if the call reports false.
        // Undo(9) reverts nine separate property sets.
        for (int i = 0; i < times; i++)
            Assert.True(F.InvokeMenu("Edit/Undo"));
    }

    /// <summary>The message-box texts shown while the action ran.</summary>
    protected string[] Shown(Action action)
    {
        // The current count is recorded so only the boxes added by the action are returned.
        // Earlier messages are kept, not cleared.
        int n = S.Messages.Count;
        action();
        return S.Messages.Skip(n).ToArray();
    }

    /// <summary>Opens the row's "..." dialog (of type T) and answers it with act, run from the dialog's own message loop.</summary>
    protected void Edit<T>(string row, Action<T> act) where T : Form
    {
        // done records that a dialog of type T appeared. error carries an exception out of the
        // dialog's loop to the test.
        bool done = false;
        Exception error = null;
        // The session calls OnModal for each modal form. Forms of another type are declined by
        // returning false.
        S.OnModal = f =>
        {
            if (!(f is T))
                return false;
            // act is queued with BeginInvoke so it runs inside the dialog's own message loop once
            // the dialog is up. Later modals of type T are still claimed but not acted on again.
            if (!done)
                f.BeginInvoke((Action)(() => { try { act((T)f); } catch (Exception e) { error = e; f.Close(); } }));
            done = true;
            return true;
        };
        // The handler is removed in finally so a later call or test is not handed this one.
        try { F.EditProperty(row); }
        finally { S.OnModal = null; }
        // done is false when EditProperty never showed a T, e.g. the row has no "..." dialog.
        Assert.True(done);
        // The wrapped exception keeps the original as InnerException, so its stack trace is not
        // lost.
        if (error != null)
            throw new Exception("dialog: " + error.Message, error);
    }

    /// <summary>
    /// Controls.Find with true searches all nested children. First throws InvalidOperationException
    /// when no control of type T has the name.
    /// </summary>
    protected static T Find<T>(Control c, string name) where T : Control { return c.Controls.Find(name, true).OfType<T>().First(); }

    protected static void Click(Control c, string name) { Find<Button>(c, name).PerformClick(); }

    /// <summary>Types the expression into the row's expression dialog, optionally clicks Check Expression, then OK.</summary>
    protected void Expression(string text, bool check = false)
    {
        // OptExpression is the dialog behind the Expression row. Clicking BtnCheckExp produces the
        // box, e.g. "The expression is valid.", that callers collect with Shown, and BtnOK commits
        // the text.
        Edit<OptExpression>("Expression", d =>
        {
            Find<TextBox>(d, "ExprTxt").Text = text;
            if (check)
                Click(d, "BtnCheckExp");
            Click(d, "BtnOK");
        });
    }

    /// <summary>Maximize [Served] subject to [TotalCost] &lt;= 145 over Clerk, Machine and Speed (set up once per session).</summary>
    protected void Problem()
    {
        // Sel() with no path opens the editor and selects the root.
        Sel();
        // An active objective marks the problem as already built, so later calls in the same
        // session return here. If a test left no objective active, a second constraint and
        // objective would be added.
        if (Editor.OptProblem.Objectives.Any(o => o.Active))
            return;
        // Each path names a control or response node. Its Included row is set, which is what makes
        // the constraint and objective expressions refer to them.
        foreach (string[] path in new[] { new[] { "Controls", "Staff", "Clerk (Resource)" }, new[] { "Controls", "Equipment", "Machine (Resource)" },
            new[] { "Controls", "Controls", "Speed (Variable)" }, new[] { "Responses", "Throughput", "Real", "Served (Counter)" }, new[] { "Responses", "Cost", "Real", "TotalCost (Output)" } })
        {
            Sel(path);
            Set("Included", "True");
        }
        Add("Constraints");
        Expression("[TotalCost] <= 145");
        // Including the objective makes it active, which is the state the guard above checks.
        Add("Objectives");
        Expression("[Served]");
        Set("Included", "True");
    }

    /// <summary>Runs the optimization from Run/Go, stopped by the simulation-count rule.</summary>
    protected void RunOptimization(int simulations)
    {
        Problem();
        Sel();
        // NumberOfSimulations stays read-only until UseNumberOfSimulations is True, so the order
        // of these two sets matters.
        Set("UseNumberOfSimulations", "True");
        Set("NumberOfSimulations", simulations.ToString());
        // Run/Go runs the optimization. The error check right after it catches any error the shell
        // reported during the run.
        Assert.True(F.InvokeMenu("Run/Go"));
        Assert.Empty(S.Errors);
    }

    protected TreeNode[] BestSolutions()
    {
        // The folder is expanded and its children are returned in tree order; callers take element
        // 0 as the first best solution.
        TreeNode folder = F.EditorNode("Best Solutions");
        folder.Expand();
        return folder.Nodes.Cast<TreeNode>().ToArray();
    }
}

/// <summary>Optimization settings, control properties, response include.</summary>
public class PropertyTests : PropertyTestBase, IClassFixture<ShellSession>
{
    public PropertyTests(ShellSession s) : base(s) { }

    /// <summary>
    /// The root grid's settings. NumberOfSimulations unlocks with UseNumberOfSimulations, and
    /// Fixed=False locks Replications while unlocking the minimum, maximum and confidence rows.
    /// Renaming shows in both trees.
    /// </summary>
    [Fact]
    public void OptimizationSettingsAreSetOnTheRootGridAndUndone()
    {
        S.Run(() =>
        {
            Sel();
            Options o = Editor.OptProblem.Options;
            Assert.Equal(true, ReadOnly("NumberOfSimulations"));
            Set("Name", "Staffing");
            Set("UseNumberOfSimulations", "True");
            Assert.Equal(false, ReadOnly("NumberOfSimulations"));
            Set("NumberOfSimulations", "7");
            Set("AutomaticStop", "True");
            Set("Tolerance", "0.001");
            Set("Fixed", "False");
            Assert.Equal(new bool?[] { true, false, false, false }, ReadOnly("Replications", "MinimumReplications", "MaximumReplications", "ConfidenceIntervalPercent"));
            Set("MinimumReplications", "3");
            Set("MaximumReplications", "8");
            Set("ConfidenceIntervalPercent", "2.5");
            // 2.5 percent is shown back as 3.0 and stored as the fraction 0.03 in
            // ConfidenctErrorPct, as the next assert checks.
            Assert.Equal(3.0, Val("ConfidenceIntervalPercent"));
            Assert.Equal(new object[] { true, 7, true, 0.001, Options.ErrorControlType.VARYREPLICATIONS, 3, 8, 0.03 },
                new object[] { o.IterationCountStop, o.NumIterations, o.AutoStop, o.Tolerance, o.ErrorControl, o.NumMinimumReplications, o.NumMaximumReplications, o.ConfidenctErrorPct });
            // The new name appears both on the document tree's root and on the editor tree's root.
            Assert.Equal(new[] { "Staffing", "Staffing" }, new[] { F.DocumentTree.Nodes[0].Text, F.EditorTree.Nodes[0].Text });

            // Nine undo steps, one per Set above: Name, UseNumberOfSimulations,
            // NumberOfSimulations, AutomaticStop, Tolerance, Fixed, the two replication limits and
            // the confidence percent.
            Undo(9);
            Assert.Equal(new object[] { false, 100, false, 1e-5, Options.ErrorControlType.FIXEDREPLICATIONS, 2, 10, 0.1 },
                new object[] { o.IterationCountStop, o.NumIterations, o.AutoStop, o.Tolerance, o.ErrorControl, o.NumMinimumReplications, o.NumMaximumReplications, o.ConfidenctErrorPct });
            Assert.Equal("Optimization 1", F.DocumentTree.Nodes[0].Text);
        });
    }

    /// <summary>
    /// Out-of-range settings: each edit in the list is silently ignored, while the two confidence
    /// percents throw with ArgumentOutOfRangeException inside.
    /// </summary>
    [Fact]
    public void OptimizationSettingsIgnoreValuesOutOfRange()
    {
        S.Run(() =>
        {
            Sel();
            Options o = Editor.OptProblem.Options;
            // Name is read through the grid; the rest come straight from Options, so a grid that
            // showed a change the model ignored would still fail.
            Func<object[]> values = () => new object[] { Val("Name"), o.NumIterations, o.Tolerance, o.NumFixedReplications, o.NumMinimumReplications, o.NumMaximumReplications, o.ConfidenctErrorPct };
            object[] before = values();
            foreach (var edit in new[] { Tuple.Create("Name", " "), Tuple.Create("NumberOfSimulations", "0"), Tuple.Create("NumberOfSimulations", "1000001"),
                Tuple.Create("Tolerance", "-1"), Tuple.Create("Replications", "0"), Tuple.Create("MinimumReplications", "1"), Tuple.Create("MaximumReplications", "4") })
                Set(edit.Item1, edit.Item2);
            // The Set call wraps the refusal, so the type is checked on InnerException.
            foreach (string percent in new[] { "101", "0.5" })
                Assert.IsType<ArgumentOutOfRangeException>(Assert.ThrowsAny<Exception>(() => Set("ConfidenceIntervalPercent", percent)).InnerException);
            Assert.Equal(before, values());
        });
    }

    /// <summary>
    /// RunOnlySuggestedSolutions is read-only until the problem has a suggested solution. Once it
    /// is set, all four stop-rule rows lock.
    /// </summary>
    [Fact]
    public void RunOnlySuggestedSolutionsNeedsAnIncludedSuggestedSolutionAndLocksTheStopRules()
    {
        S.Run(() =>
        {
            Sel();
            Assert.Equal(new object[] { false, true }, new object[] { Val("RunOnlySuggestedSolutions"), ReadOnly("RunOnlySuggestedSolutions") });
            // Add leaves the new solution selected, so Sel() goes back to the root grid.
            Add("Suggested Solutions");
            Sel();
            Assert.Equal(false, ReadOnly("RunOnlySuggestedSolutions"));
            Set("RunOnlySuggestedSolutions", "True");
            Assert.Equal(new bool?[] { true, true, true, true }, ReadOnly("UseNumberOfSimulations", "NumberOfSimulations", "ManualStop", "AutomaticStop"));
            // Two steps undo the setting and the Add, leaving no suggested solution and the row
            // read-only again.
            Undo(2);
            Sel();
            Assert.Equal(new object[] { false, true }, new object[] { Val("RunOnlySuggestedSolutions"), ReadOnly("RunOnlySuggestedSolutions") });
            Assert.Equal(false, ReadOnly("ManualStop"));
        });
    }

    /// <summary>
    /// Closing the editor leaves the optimization's properties visible from the document tree, but
    /// every row read-only. Reopening with Sel unlocks Name.
    /// </summary>
    [Fact]
    public void OptimizationSettingsAreReadOnlyWhileItsEditorIsNotOpen()
    {
        S.Run(() =>
        {
            Sel();
            Assert.True(F.InvokeMenu("File/Close"));
            Assert.Null(Editor);
            F.SelectNode(F.DocumentTree.Nodes[0]);
            Assert.Equal("Optimization 1", Val("Name"));
            Assert.All(TypeDescriptor.GetProperties(F.Properties.SelectedObject).Cast<PropertyDescriptor>(), p => Assert.True(p.IsReadOnly, p.Name));
            Sel();
            Assert.Equal(false, ReadOnly("Name"));
        });
    }

    /// <summary>
    /// Control rows: Integer pins Step to 1 and locks it, Continuous hides Step, and Binary forces
    /// 0, 1 and 1 and locks both bounds. An array control shows no Type row and locks the rest.
    /// </summary>
    [Fact]
    public void ControlPropertiesSetIncludeBoundsAndTypeAndLockArrays()
    {
        S.Run(() =>
        {
            Sel("Controls", "Staff", "Clerk (Resource)");
            Set("Included", "True");
            Set("LowerBound", "1");
            Set("UpperBound", "5");
            Set("SuggestedValue", "2");
            // The model object is read directly to confirm that the grid's text reached it.
            DecisionVariable clerk = Editor.OptProblem.DecisionVars.Single(d => d.Name == "Clerk");
            Assert.Equal(new object[] { true, 1.0, 2.0, 5.0, true }, new object[] { clerk.Included, clerk.LowerBound, clerk.SuggestedValue, clerk.UpperBound, clerk.Valid });
            Set("Type", "Integer");
            Assert.Equal(new object[] { 1.0, true }, new object[] { Val("Step"), ReadOnly("Step") });
            Set("Type", "Continuous");
            Assert.Null(ReadOnly("Step"));
            Set("Type", "Binary");
            Assert.Equal(new object[] { 0.0, 1.0, 1.0, true, true }, new object[] { Val("LowerBound"), Val("SuggestedValue"), Val("UpperBound"), ReadOnly("LowerBound"), ReadOnly("UpperBound") });
            // One undo reverts the Binary change together with its forced values, restoring
            // Continuous with 1, 2 and 5.
            Undo();
            Assert.Equal(new object[] { DecisionVariable.VariableTypeDisplay.Continuous, 1.0, 2.0, 5.0 }, new object[] { Val("Type"), Val("LowerBound"), Val("SuggestedValue"), Val("UpperBound") });

            Sel("Controls", "Data", "Rate[1..3] (Variable)");
            Assert.Null(ReadOnly("Type"));
            Assert.Equal(new bool?[] { true, true, true, true, true }, ReadOnly("Description", "LowerBound", "SuggestedValue", "UpperBound", "Included"));
        });
    }

    /// <summary>
    /// Rule breaks are reported in a box, not refused, except for Binary: the value is kept and
    /// Valid turns false until a later edit makes it hold.
    /// </summary>
    [Fact]
    public void ControlValuesOutsideTheirBoundsOrTypeAreReported()
    {
        S.Run(() =>
        {
            Sel("Controls", "Equipment", "Machine (Resource)");
            DecisionVariable machine = Editor.OptProblem.DecisionVars.Single(d => d.Name == "Machine");
            // A lower bound of 2.5 lies above the suggested value of 2, so the first rule fails.
            Assert.Equal(new[] { "The bounds must satisfy: lower bound <= suggested value <= upper bound." }, Shown(() => Set("LowerBound", "2.5")));
            Assert.False(machine.Valid);
            Set("LowerBound", "1");
            Assert.True(machine.Valid);
            // 9 lies above the upper bound, so both rules are reported in one box joined by CR LF.
            Assert.Equal(new[] { "The suggested value must lie between the lower and upper bounds.\r\nFor a discrete control, the value less the lower bound must be a multiple of the step." },
                Shown(() => Set("SuggestedValue", "9")));
            Set("SuggestedValue", "2");
            // Step 0.7 fails the multiple rule: suggested value 2 minus lower bound 1 is 1, which
            // is not a multiple of 0.7.
            Assert.Equal(new[] { "For a discrete control, the value less the lower bound must be a multiple of the step." }, Shown(() => Set("Step", "0.7")));
            Set("Step", "1");
            Set("Type", "Binary");
            Assert.Equal(new[] { "A binary control takes only the value 0 or 1." }, Shown(() => Set("SuggestedValue", "0.5")));
            // Under Binary the 0.5 is refused and the suggested value stays 1.
            Assert.Equal(1.0, machine.SuggestedValue);

            Sel("Controls", "Controls", "Speed (Variable)");
            Assert.Equal(new[] { "An integer control needs whole-number bounds and suggested value." }, Shown(() => Set("Type", "Integer")));
            // The same where the decimal separator is a comma.
            Set("Type", "Continuous");
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Under de-DE the comma is the decimal separator, so the whole-number check must not
            // depend on how numbers are written. The finally restores the culture for later tests
            // on this thread.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(new[] { "An integer control needs whole-number bounds and suggested value." }, Shown(() => Set("Type", "Integer")));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        });
    }

    /// <summary>
    /// An included response is offered in the expression dialog's symbol tree. Clicking it writes
    /// "[Served]" into the text box without shown boxes or clipboard data.
    /// </summary>
    [Fact]
    public void ResponseIncludeOffersItInTheExpressionDialog()
    {
        S.Run(() =>
        {
            Sel("Responses", "Throughput", "Real", "Served (Counter)");
            Assert.Equal(new bool?[] { false, true }, ReadOnly("Included", "Name"));
            Set("Included", "True");
            Assert.True(Editor.OptProblem.OutputVars.Single(v => v.Name == "Served").Included);
            Add("Constraints");
            string[] offered = null;
            string typed = null;
            // A click on the symbol inserts it through the clipboard; an empty clipboard is left so, with no box shown.
            Assert.Empty(Shown(() => Edit<OptExpression>("Expression", d =>
            {
                // After ExpandAll, node 1's children are the offered symbols; the first is
                // clicked.
                TreeView tree = Find<TreeView>(d, "TreeView1");
                tree.ExpandAll();
                offered = tree.Nodes[1].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                System.Drawing.Rectangle r = tree.Nodes[1].Nodes[0].Bounds;
                // OnMouseDown is protected, so it is called by reflection with a click count of 2.
                // The point sits 2 pixels in from the node's left edge at its vertical middle: a
                // node at Y 20 of height 16 gets Y 28.
                typeof(Control).GetMethod("OnMouseDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(tree, new object[] { new MouseEventArgs(MouseButtons.Left, 2, r.X + 2, r.Y + r.Height / 2, 0) });
                typed = Find<TextBox>(d, "ExprTxt").Text;
                // The clipboard must hold no data object after the insert.
                Assert.Null(Clipboard.GetDataObject());
                // Cancel leaves the constraint's expression unchanged.
                Click(d, "BtnCancel");
            })));
            Assert.Contains(offered, t => t.StartsWith("Served"));
            Assert.Equal("[Served]", typed);
            // Two steps undo the constraint's Add and the response's include.
            Undo(2);
            Assert.False(Editor.OptProblem.OutputVars.Single(v => v.Name == "Served").Included);
        });
    }
}

/// <summary>Constraint and objective properties with their expression dialogs.</summary>
public class ExpressionPropertyTests : PropertyTestBase, IClassFixture<ShellSession>
{
    public ExpressionPropertyTests(ShellSession s) : base(s) { }

    /// <summary>
    /// Renaming a constraint renames its tree node. A checked valid expression is classed LINEAR,
    /// and one undo step clears the expression.
    /// </summary>
    [Fact]
    public void ConstraintIsNamedAndItsExpressionCheckedAndSetInTheDialog()
    {
        S.Run(() =>
        {
            Problem();
            Add("Constraints");
            Set("Name", "Budget");
            Set("Description", "cost cap");
            Assert.Equal(new[] { "The expression is valid." }, Shown(() => Expression("[TotalCost] <= 145", check: true)));
            Assert.Equal(new object[] { "Budget", "cost cap", "[TotalCost] <= 145", "LINEAR" }, new[] { Val("Name"), Val("Description"), Val("Expression"), Val("Type") });
            Assert.NotNull(F.EditorNode("Constraints", "Budget"));
            Assert.True(Editor.OptProblem.Constraints.Single(c => c.Name == "Budget").ValidExpression);
            // Check plus OK count as one undo step, which restores the empty expression.
            Undo();
            Assert.Equal("", Val("Expression"));
        });
    }

    /// <summary>
    /// A duplicate name brings a box, while a blank name is ignored without one. An invalid
    /// expression is stored anyway, marked invalid and NONLINEAR, until undone.
    /// </summary>
    [Fact]
    public void ConstraintNeedsAUniqueNameAndAValidExpression()
    {
        S.Run(() =>
        {
            Problem();
            string first = Add("Constraints");
            Add("Constraints");
            // Add left the second constraint selected, so this is its name.
            object name = Val("Name");
            Assert.Equal(new[] { "An item with this name already exists." }, Shown(() => Set("Name", first)));
            Set("Name", "  ");
            Assert.Equal(name, Val("Name"));
            Constraint c = Editor.OptProblem.Constraints.Single(x => x.Name == (string)name);
            bool valid = c.ValidExpression;
            string[] shown = Shown(() => Expression("[Nope] <= 1", check: true));
            // The check and OK of an invalid expression bring two boxes in all, neither of them
            // the valid one.
            Assert.Equal(2, shown.Length);
            Assert.DoesNotContain("The expression is valid.", shown);
            Assert.Equal(new object[] { "[Nope] <= 1", false, "NONLINEAR" }, new[] { c.Expression, c.ValidExpression, Val("Type") });
            Undo();
            Assert.Equal(new object[] { "", valid }, new object[] { c.Expression, c.ValidExpression });
        });
    }

    /// <summary>
    /// On an objective the class shows in the Linear row, not Type. Undo restores the expression
    /// together with both flags.
    /// </summary>
    [Fact]
    public void ObjectiveExpressionIsValidatedAndItsUndoRestoresTheFlags()
    {
        S.Run(() =>
        {
            Problem();
            string name = Add("Objectives");
            Expression("[Served]");
            Objective o = Editor.OptProblem.Objectives.Single(x => x.Name == name);
            Assert.Equal(new object[] { true, "LINEAR" }, new[] { o.ValidExpression, Val("Linear") });
            Assert.Equal(2, Shown(() => Expression("[Nope] * 2", check: true)).Length);
            Assert.Equal(new object[] { "[Nope] * 2", false, "NONLINEAR" }, new[] { o.Expression, o.ValidExpression, Val("Linear") });
            Undo();
            Assert.Equal(new object[] { "[Served]", true, "LINEAR" }, new[] { o.Expression, o.ValidExpression, Val("Linear") });
        });
    }

    /// <summary>
    /// Including a second objective asks for confirmation and moves the active flag. A cancelled
    /// prompt leaves everything as it was and adds no undo step.
    /// </summary>
    [Fact]
    public void OnlyOneObjectiveIsIncludedAtATime()
    {
        S.Run(() =>
        {
            Problem();
            string a = Add("Objectives");
            Expression("[Served]");
            Set("Goal", "Minimize");
            Set("Included", "True");
            string b = Add("Objectives");
            Expression("[TotalCost]");
            Assert.Equal(new[] { "Only one objective can be included. Include this one and exclude the others?" }, Shown(() => Set("Included", "True")));
            Func<string[]> active = () => Editor.OptProblem.Objectives.Where(o => o.Active).Select(o => o.Name).ToArray();
            Assert.Equal(new[] { b }, active());
            Objective first = Editor.OptProblem.Objectives.Single(o => o.Name == a);
            Assert.Equal(new object[] { "[Served]", Objective.GoalType.Minimize }, new object[] { first.Expression, first.Goal });

            Sel("Objectives", a);
            // The handler clicks Cancel on any modal that has one among its top-level controls,
            // and declines modals that do not.
            S.OnModal = f => { Button cancel = f.Controls.OfType<Button>().FirstOrDefault(x => x.Text == "Cancel"); cancel?.PerformClick(); return cancel != null; };
            try { Set("Included", "True"); }
            finally { S.OnModal = null; }
            Assert.Equal(new[] { b }, active());
            // Because the cancel added no step, this undoes b's include and so restores a.
            Undo();
            Assert.Equal(new[] { a }, active());
        });
    }
}

/// <summary>Suggested solution values through the controls dialog and its Check Solution.</summary>
public class SuggestedSolutionPropertyTests : PropertyTestBase, IClassFixture<ShellSession>
{
    public SuggestedSolutionPropertyTests(ShellSession s) : base(s) { }

    // Edits the value cells of the controls dialog as the user types them (its tag column is not shown).
    private static void Values(Control dialog, params Tuple<string, string>[] values)
    {
        // The controls dialog's grid must not show its tag column.
        DataGridView grid = Find<DataGridView>(dialog, "SolutionGrid");
        Assert.DoesNotContain("Internal Tag", grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.HeaderText));
        foreach (Tuple<string, string> v in values)
        {
            // A row is found by the prefix of its first cell, so "Clerk" must match only one row
            // or Single throws. Column 1 holds the value.
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => ((string)r.Cells[0].Value).StartsWith(v.Item1)).Cells[1];
            // BeginEdit returns false on a read-only cell, failing the test there.
            Assert.True(grid.BeginEdit(true));
            grid.EditingControl.Text = v.Item2;
            // EndEdit commits the typed text to the cell as a user's Enter would.
            Assert.True(grid.EndEdit());
        }
    }

    /// <summary>
    /// Opens the solution's Controls dialog, types the values, clicks Check Solution and then OK,
    /// and returns the boxes shown.
    /// </summary>
    private string[] CheckSolution(string name, params Tuple<string, string>[] values)
    {
        Sel("Suggested Solutions", name);
        return Shown(() => Edit<SuggestedSolutionsControlsEditor>("Controls", d => { Values(d, values); Click(d, "BtnCheck"); Click(d, "BtnOK"); }));
    }

    /// <summary>
    /// A check before any simulation cannot tell feasibility, so the status is Undetermined, yet OK
    /// still stores 4 and 1.
    /// </summary>
    [Fact]
    public void SuggestedSolutionValuesAreSetAndCheckedInTheControlsDialog()
    {
        S.Run(() =>
        {
            Problem();
            string name = Add("Suggested Solutions");
            Assert.Equal(new[] { "Feasibility depends on responses and is known only after a simulation." }, CheckSolution(name, Tuple.Create("Clerk", "4"), Tuple.Create("Machine", "1")));
            Assert.Equal("Undetermined", Val("Status"));
            SuggestedSolution sol = Editor.OptProblem.SuggestedSolutions.Single(s => s.Name == name);
            Assert.Equal(new[] { 4.0, 1.0 }, new[] { "Clerk", "Machine" }.Select(n => sol.GetValue(Editor.OptProblem.DecisionVars.Single(d => d.Name == n).VarID)));
        });
    }

    [Fact]
    public void SuggestedSolutionCheckReportsInfeasibleAndOutOfBoundsValuesAndCancelKeepsThem()
    {
        S.Run(() =>
        {
            Problem();
            Add("Constraints");
            Expression("[Clerk] + [Machine] <= 6");
            string name = Add("Suggested Solutions");
            // Clerk 4 plus Machine 3 is 7, over the constraint's 6.
            Assert.Equal(new[] { "The solution violates at least one constraint." }, CheckSolution(name, Tuple.Create("Clerk", "4"), Tuple.Create("Machine", "3")));
            Assert.Equal("Infeasible", Val("Status"));
            // Machine keeps its 3 from the last check; Clerk 9 lies outside its bounds.
            Assert.Equal(new[] { "A value lies outside the bounds of its control." }, CheckSolution(name, Tuple.Create("Clerk", "9")));
            Assert.Equal("Bad Value", Val("Status"));
            // Cancel discards the typed 2, so the stored value stays 9.
            Edit<SuggestedSolutionsControlsEditor>("Controls", d => { Values(d, Tuple.Create("Clerk", "2")); Click(d, "BtnCancel"); });
            DecisionVariable clerk = Editor.OptProblem.DecisionVars.Single(d => d.Name == "Clerk");
            Assert.Equal(9.0, Editor.OptProblem.SuggestedSolutions.Single(x => x.Name == name).GetValue(clerk.VarID));
        });
    }
}

/// <summary>Best solutions, refine settings, solution log (on a finished run).</summary>
public class RunPropertyTests : PropertyTestBase, IClassFixture<ShellSession>
{
    public RunPropertyTests(ShellSession s) : base(s) { }

    /// <summary>
    /// After a 5-simulation run, the first best solution is Feasible with a plausible objective
    /// value. Confidence is hidden under fixed replications, and Included can be set and undone.
    /// </summary>
    [Fact]
    public void BestSolutionRowShowsItsResultAndIsIncluded()
    {
        S.Run(() =>
        {
            RunOptimization(5);
            F.SelectNode(BestSolutions()[0]);
            Assert.Equal("Feasible", Val("Status"));
            // The value arrives as text and is parsed with the current culture.
            Assert.InRange(double.Parse((string)Val("ObjectiveValue")), 300, 570);
            Assert.Null(ReadOnly("Confidence"));
            Assert.Equal(false, ReadOnly("Included"));
            Set("Included", "True");
            // The model entry is found by the node's text, looked up afresh after each change.
            Assert.True(Editor.OptProblem.BestSolutions.Single(b => b.Name == BestSolutions()[0].Text).bInclude);
            Undo();
            Assert.False(Editor.OptProblem.BestSolutions.Single(b => b.Name == BestSolutions()[0].Text).bInclude);
        });
    }

    /// <summary>
    /// With Fixed=False a best solution shows Confidence and Replications, the latter within the
    /// default limits 2 to 10. Turning Fixed back on hides Replications.
    /// </summary>
    [Fact]
    public void BestSolutionShowsConfidenceAndReplicationsOnlyForVaryingReplications()
    {
        S.Run(() =>
        {
            Problem();
            Sel();
            Set("Fixed", "False");
            RunOptimization(4);
            F.SelectNode(BestSolutions()[0]);
            Assert.Contains((string)Val("Confidence"), new[] { "Met", "Not met" });
            Assert.InRange((int)Val("Replications"), 2, 10);
            Sel();
            Set("Fixed", "True");
            F.SelectNode(BestSolutions()[0]);
            Assert.Null(ReadOnly("Replications"));
        });
    }

    /// <summary>
    /// ViewLimited caps the listed solutions, and More Solutions runs NumberSolutions further
    /// iterations. Zero and negative values are ignored.
    /// </summary>
    [Fact]
    public void BestSolutionsFolderLimitsTheListAndSizesMoreSolutions()
    {
        S.Run(() =>
        {
            RunOptimization(5);
            Sel("Best Solutions");
            Set("ViewLimited", "4");
            Assert.Equal(4, BestSolutions().Length);
            Set("ViewLimited", "0");
            Assert.Equal(4, Val("ViewLimited"));
            Set("NumberSolutions", "3");
            Set("NumberSolutions", "-1");
            Assert.Equal(3, Val("NumberSolutions"));
            int done = Editor.Opt.GetNumberofCompletedIterations();
            Assert.True(F.InvokeContextMenu(F.EditorNode("Best Solutions"), "More Solutions"));
            Assert.Equal(done + 3, Editor.Opt.GetNumberofCompletedIterations());
            Sel("Best Solutions");
            // The test expects the ignored edits and More Solutions to add no undo steps, so two
            // undos return both rows to 25.
            Undo(2);
            Assert.Equal(new object[] { 25, 25 }, new[] { Val("ViewLimited"), Val("NumberSolutions") });
        });
    }

    /// <summary>
    /// The refine Type unlocks the settings its method uses, swaps the editor's current control and
    /// enables the OptRefine context item except under NoAdvanced.
    /// </summary>
    [Fact]
    public void RefineTypeUnlocksItsSettingsAndSetsTheRunMode()
    {
        S.Run(() =>
        {
            RunOptimization(3);
            Sel("Optimization");
            string[] rows = { "AdditionalReplications", "NumberOfBestSolutions", "MaximumReplications", "IndifferenceZone", "Probability" };
            // The item is looked up by its Name through the collection's string indexer.
            Func<bool> refine = () => F.ContextMenuFor(F.EditorNode("Optimization")).Items["OptRefine"].Enabled;
            Assert.Equal(false, ReadOnly("Type"));
            Assert.False(refine());
            Set("Type", "RunMoreReplications");
            Assert.Equal(new bool?[] { false, false, true, true, true }, ReadOnly(rows));
            Assert.IsType<ArenaAddReplicationsControl>(Editor.m_CurControl);
            Assert.True(refine());
            Set("Type", "RunRankAndSelect");
            Assert.Equal(new bool?[] { true, false, false, false, false }, ReadOnly(rows));
            Assert.IsType<ArenaRankAndSelectControl>(Editor.m_CurControl);
            Set("Type", "NoAdvanced");
            Assert.Equal(new bool?[] { true, true, true, true, true }, ReadOnly(rows));
            Assert.IsType<ArenaSolutionControl>(Editor.m_CurControl);
            Assert.False(refine());
        });
    }

    /// <summary>
    /// In rank-and-select mode, each out-of-range refine edit is ignored. NumberOfBestSolutions
    /// takes 5 and 6 but not 4 or 11.
    /// </summary>
    [Fact]
    public void RefineSettingsIgnoreValuesOutOfRange()
    {
        S.Run(() =>
        {
            RunOptimization(10);
            Sel("Optimization");
            Set("Type", "RunRankAndSelect");
            Set("NumberOfBestSolutions", "5");
            Func<object[]> values = () => new[] { Val("AdditionalReplications"), Val("NumberOfBestSolutions"), Val("MaximumReplications"), Val("IndifferenceZone") };
            object[] before = values();
            foreach (var edit in new[] { Tuple.Create("NumberOfBestSolutions", "4"), Tuple.Create("NumberOfBestSolutions", "11"), Tuple.Create("AdditionalReplications", "0"),
                Tuple.Create("AdditionalReplications", "501"), Tuple.Create("MaximumReplications", "501"), Tuple.Create("IndifferenceZone", "0") })
                Set(edit.Item1, edit.Item2);
            Assert.Equal(before, values());
            Set("NumberOfBestSolutions", "6");
            Assert.Equal(6, Val("NumberOfBestSolutions"));
            // The type is set back to NoAdvanced so later tests in the shared session start in
            // that mode.
            Set("Type", "NoAdvanced");
        });
    }

    [Fact]
    public void SolutionLogPathIsChosenInTheSaveDialogAndWrittenByTheRun()
    {
        // The "N" format gives 32 hex digits with no hyphens, so each run gets its own log file.
        string log = Path.Combine(Path.GetTempPath(), "props-" + Guid.NewGuid().ToString("N") + ".log");
        try
        {
            S.Run(() =>
            {
                Problem();
                Sel();
                object old = Val("SolutionsLog");
                // The default log lies in the Personal folder as OptimizationLog.txt.
                Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "OptimizationLog.txt"), old);
                // Cancel in the save dialog must leave the path unchanged.
                Edit<Form>("SolutionsLog", d => d.Controls.OfType<Button>().Single(b => b.Text == "Cancel").PerformClick());
                Assert.Equal(old, Val("SolutionsLog"));
                Edit<Form>("SolutionsLog", d =>
                {
                    // The editable combo box holds the file name text, which Save then takes.
                    d.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = log;
                    d.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
                });
                Assert.Equal(log, Val("SolutionsLog"));
                RunOptimization(3);
                // The run writes the log and a CSV of the same name beside it.
                Assert.Contains("3", File.ReadAllText(log));
                Assert.True(File.Exists(Path.ChangeExtension(log, ".csv")));
                Sel();
                // Three steps undo the two simulation-count sets made by RunOptimization and the
                // log path set.
                Undo(3);
                Assert.Equal(old, Val("SolutionsLog"));
            });
        }
        finally
        {
            // File.Delete raises no error for a file that does not exist, so the cleanup also
            // works when the test failed before writing.
            File.Delete(log);
            File.Delete(Path.ChangeExtension(log, ".csv"));
        }
    }
}
