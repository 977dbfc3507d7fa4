// Save into the model, cache problem strings, design check, task-list navigation and the menu predicates of the service.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ELDENIA.Arena.UI.Visualization;
using Shell;
using Xunit;

/// <summary>
/// Each test builds its own Session in a using block, so every test starts its own shell on its own
/// model file and closes it at the end.
/// </summary>
public class PersistenceTests
{
    /// <summary>A fresh session on the sample model, with extra optimizations (empty problems) when named.</summary>
    private sealed class Session : IDisposable
    {
        /// <summary>
        /// S owns the shell, the model file path and the Errors list the tests check. F starts as
        /// S.Form and is replaced by each Reopen.
        /// </summary>
        public readonly ShellSession S = new ShellSession();
        public MainForm F;

        public Session(params string[] extra)
        {
            F = S.Form;
            // With no extra names, the model file is left as it is and the shell's own window is
            // used.
            if (extra.Length == 0)
                return;
            // Each extra name becomes an Optimization element with empty text, so the optimization
            // has no stored problem. Its ID is the name without spaces, for example "Optimization
            // 2" gives "Optimization2".
            XDocument doc = XDocument.Load(S.ModelPath);
            foreach (string name in extra)
                doc.Root.Add(new XElement("Optimization", new XAttribute("ID", name.Replace(" ", "")), new XAttribute("Name", name), ""));
            // The file is saved before Reopen so that the restarted shell reads the added
            // optimizations.
            doc.Save(S.ModelPath);
            Reopen();
        }

        /// <summary>Closes the window and starts the shell again on the model file.</summary>
        public void Reopen() { F = S.Run(() => { F.Close(); MainForm g = Starter.Start(S.ModelPath); g.Show(); return g; }); }

        /// <summary>
        /// F is read when the delegate runs inside S.Run, so both overloads act on the window
        /// Reopen last put in F.
        /// </summary>
        public T Run<T>(Func<MainForm, T> f) { return S.Run(() => f(F)); }
        public void Run(Action<MainForm> a) { S.Run(() => a(F)); }

        /// <summary>
        /// Reads the model file from disk, not the form, so it shows only what the last save wrote.
        /// Single throws when the name is absent or appears twice.
        /// </summary>
        public string Stored(string name)
        {
            return XDocument.Load(S.ModelPath).Root.Elements("Optimization").Single(e => (string)e.Attribute("Name") == name).Value;
        }

        /// <summary>
        /// The node is selected first so that the property grid shows its object, which SetProperty
        /// then edits. With no path the property goes to the optimization's root node, as the
        /// snapshot row "Optimization 1.NumberOfSimulations=7" shows.
        /// </summary>
        public void Set(string property, string value, params string[] path) { Run(f => { f.SelectNode(f.EditorNode(path)); f.SetProperty(property, value); }); }

        public object Get(string property, params string[] path)
        {
            // Reads through TypeDescriptor, so the value comes back as the grid's object. Callers
            // compare it with a boxed bool.
            return Run(f => { f.SelectNode(f.EditorNode(path)); return TypeDescriptor.GetProperties(f.Properties.SelectedObject)[property].GetValue(f.Properties.SelectedObject); });
        }

        /// <summary>
        /// Fails the test whenever InvokeContextMenu reports false for the folder's Add item.
        /// </summary>
        public void Add(string folder) { Assert.True(Run(f => f.InvokeContextMenu(f.EditorNode(folder), "Add"))); }

        /// <summary>Types the text into the node's expression dialog and clicks OK.</summary>
        public void Expression(string text, params string[] path)
        {
            // The node is selected before the text is entered, so the dialog opened by
            // SetExpression edits that node's expression.
            Run(f => f.SelectNode(f.EditorNode(path)));
            S.SetExpression(text);
        }

        /// <summary>
        /// Returns each task-list item as text, for example "Error: No controls are included.". An
        /// empty array means Check listed nothing.
        /// </summary>
        public string[] Check() { return Run(f => { Assert.True(f.InvokeMenu("Run/Check")); return f.TaskList.Items.Cast<object>().Select(i => i.ToString()).ToArray(); }); }

        public void Dispose()
        {
            // After Reopen, F is no longer S.Form, so that window is closed here before S is
            // disposed.
            if (F != S.Form)
                S.Run(() => F.Close());
            S.Dispose();
        }
    }

    private static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
    {
        // Pre-order and depth first: each node comes before its children. Two snapshots of the
        // same tree therefore list their rows in the same order and can be compared position by
        // position.
        return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
    }

    // Every editor-tree node with the rows of its property grid, as "path.Property=value".
    private static List<string> Snapshot(Session s)
    {
        return s.Run(f =>
        {
            // The whole tree is expanded before the walk. ToList fixes the node list before the
            // loop starts selecting nodes.
            f.EditorTree.Nodes[0].ExpandAll();
            var rows = new List<string>();
            foreach (TreeNode n in All(f.EditorTree.Nodes).ToList())
            {
                f.SelectNode(n);
                object o = f.Properties.SelectedObject;
                // Nodes that put no object in the grid add no rows. Each property gives a row such
                // as "Optimization 1\Controls\Staff\Clerk (Resource).LowerBound=1", using the
                // tree's backslash-separated FullPath.
                if (o != null)
                    rows.AddRange(TypeDescriptor.GetProperties(o).Cast<PropertyDescriptor>().Select(p => n.FullPath + "." + p.Name + "=" + p.GetValue(o)));
            }
            return rows;
        });
    }

    /// <summary>
    /// The selected tab's Tag holds its OptimizationEditor. The cast throws if the tab carries
    /// anything else.
    /// </summary>
    private static OptimizationEditor ActiveEditor(MainForm f) { return (OptimizationEditor)f.Editors.SelectedTab.Tag; }

    private static string[] Menu(MainForm f, params string[] path)
    {
        TreeNode node = f.EditorNode(path);
        f.SelectNode(node);
        // Each item becomes its trimmed Name, with " (off)" appended when it is disabled, for
        // example "OptRefine (off)".
        return f.ContextMenuFor(node).Items.Cast<ToolStripItem>().Select(i => i.Name.Trim() + (i.Enabled ? "" : " (off)")).ToArray();
    }

    [Fact]
    public void SaveWritesTheProblemIntoTheModelAndReopeningBringsItBack()
    {
        using (var s = new Session())
        {
            s.Run(f => f.OpenEditor("Optimization 1"));
            s.Set("Included", "True", "Controls", "Staff", "Clerk (Resource)");
            s.Set("LowerBound", "1", "Controls", "Staff", "Clerk (Resource)");
            s.Set("Included", "True", "Responses", "Throughput", "Real", "Served (Counter)");
            s.Set("Included", "True", "Responses", "Cost", "Real", "TotalCost (Output)");
            // The three adds create "Constraint 1", "Objective 1" and a suggested solution. The
            // Expression and Set calls that follow rely on the first two names.
            s.Add("Constraints");
            s.Add("Objectives");
            s.Add("Suggested Solutions");
            s.Expression("[TotalCost] <= 145", "Constraints", "Constraint 1");
            s.Expression("[Served]", "Objectives", "Objective 1");
            s.Set("Included", "True", "Objectives", "Objective 1");
            s.Set("Goal", "Minimize", "Objectives", "Objective 1");
            // These three options have no path, so they are set on the optimization's root node.
            s.Set("UseNumberOfSimulations", "True");
            s.Set("NumberOfSimulations", "7");
            s.Set("Replications", "3");
            // The snapshot is taken before saving, so it records the editor's state rather than
            // anything read back from the file.
            List<string> before = Snapshot(s);
            Assert.True(s.Run(f => f.InvokeMenu("File/Save")));
            // Stored unescapes the element once and returns problem XML. Inside that XML the
            // expression keeps its own escaping, so "<=" appears as "&lt;=".
            Assert.Contains("[TotalCost] &lt;= 145", s.Stored("Optimization 1"));

            // Reopen restarts from the saved file, so the second snapshot matches only if saving
            // and loading keep every property shown in the grids.
            s.Reopen();
            s.Run(f => f.OpenEditor("Optimization 1"));
            List<string> after = Snapshot(s);
            // These checks show that the edits took effect, so the equality below is not comparing
            // two untouched problems.
            Assert.Contains(@"Optimization 1\Controls\Staff\Clerk (Resource).LowerBound=1", before);
            Assert.Contains(@"Optimization 1\Objectives\Objective 1.Goal=Minimize", before);
            Assert.Contains("Optimization 1.NumberOfSimulations=7", before);
            Assert.Equal(before, after);
            Assert.Empty(s.S.Errors);
        }
    }

    [Fact]
    public void UndoAndRedoAcrossTheSavePointMarkTheEditorDirtyAndClean()
    {
        using (var s = new Session())
        {
            s.Run(f => f.OpenEditor("Optimization 1"));
            // Each menu command maps to "refused" when InvokeMenu returns false. Otherwise it maps
            // to "dirty" or "clean" by whether the tab title ends in " *".
            Func<string, string> menu = path => s.Run(f => f.InvokeMenu(path) ? (f.Editors.SelectedTab.Text.EndsWith(" *") ? "dirty" : "clean") : "refused");
            s.Set("Included", "True", "Controls", "Staff", "Clerk (Resource)");
            s.Set("Included", "True", "Controls", "Equipment", "Machine (Resource)");
            // Trace: after two edits, Save gives clean. Undo leaves the save point (dirty) and
            // Redo returns to it (clean). Two Undos give dirty, dirty. Save at that earlier point
            // makes it the save point (clean). Redo moves away (dirty), and Undo comes back
            // (clean).
            Assert.Equal(new[] { "clean", "dirty", "clean", "dirty", "dirty", "clean", "dirty", "clean" },
                new[] { "File/Save", "Edit/Undo", "Edit/Redo", "Edit/Undo", "Edit/Undo", "File/Save", "Edit/Redo", "Edit/Undo" }.Select(menu).ToArray());
        }
    }

    [Fact]
    public void SaveCachesTheProblemOfAnEditorClosedBefore()
    {
        using (var s = new Session("Optimization 2"))
        {
            // Optimization 2 is edited and its editor closed. The save that follows runs with only
            // Optimization 1 open, and the test expects it to write the closed editor's change as
            // well.
            s.Run(f => f.OpenEditor("Optimization 2"));
            s.Set("Included", "True", "Controls", "Staff", "Clerk (Resource)");
            Assert.True(s.Run(f => f.InvokeMenu("File/Close")));
            s.Run(f => f.OpenEditor("Optimization 1"));
            Assert.True(s.Run(f => f.InvokeMenu("File/Save")));

            s.Reopen();
            s.Run(f => f.OpenEditor("Optimization 2"));
            // The value is read after Reopen, so it comes from the file rather than from the
            // closed editor.
            Assert.Equal(true, s.Get("Included", "Controls", "Staff", "Clerk (Resource)"));
            Assert.Empty(s.S.Errors);
        }
    }

    [Fact]
    public void SaveKeepsTheStoredProblemOfAnOptimizationNeverOpened()
    {
        using (var s = new Session("Optimization 2"))
        {
            s.Run(f => f.OpenEditor("Optimization 1"));
            Assert.True(s.Run(f => f.InvokeMenu("File/Save")));
            // Optimization 2 was never opened, so its empty text from Session stays empty.
            // Optimization 1 was open during the save and gets a ProblemDefinition document.
            Assert.Equal("", s.Stored("Optimization 2"));
            Assert.StartsWith("<ProblemDefinition", s.Stored("Optimization 1"));

            s.Reopen();
            // An empty stored problem still opens an editor, with Clerk not included.
            Assert.NotNull(s.Run(f => f.OpenEditor("Optimization 2")));
            Assert.Equal(false, s.Get("Included", "Controls", "Staff", "Clerk (Resource)"));
            Assert.Empty(s.S.Errors);
        }
    }

    [Fact]
    public void CheckListsTheDesignErrorsInTheTaskList()
    {
        using (var s = new Session())
        {
            s.Run(f => f.OpenEditor("Optimization 1"));
            // On the untouched problem Check lists exactly these two errors, in this order.
            Assert.Equal(new[] { "Error: No controls are included.", "Error: No objective is included." }, s.Check());

            // This is enough to clear both errors: one included control, plus an included
            // objective whose expression uses the included response Served.
            s.Set("Included", "True", "Controls", "Staff", "Clerk (Resource)");
            s.Set("Included", "True", "Responses", "Throughput", "Real", "Served (Counter)");
            s.Add("Objectives");
            s.Expression("[Served]", "Objectives", "Objective 1");
            s.Set("Included", "True", "Objectives", "Objective 1");
            Assert.Empty(s.Check());
            // After the check, the status panel of the shared status bar service reports the
            // counts.
            Assert.Equal("Check: 0 error(s), 0 warning(s)", s.Run(f => ELDENIA.ADK.UI.Services.StatusBarServiceProvider.Instance.StatusPanel.Text));
        }
    }

    [Fact]
    public void CheckFollowsTheExpressionsEnteredInTheDialogs()
    {
        const string badConstraint = "Error: One or more constraints are not valid.", badObjective = "Error: The objective is not valid.";
        using (var s = new Session())
        {
            s.Run(f => f.OpenEditor("Optimization 1"));
            s.Set("Included", "True", "Controls", "Staff", "Clerk (Resource)");
            s.Set("Included", "True", "Responses", "Cost", "Real", "TotalCost (Output)");
            s.Add("Constraints");
            s.Add("Objectives");
            s.Set("Included", "True", "Objectives", "Objective 1");
            // The constraint text is cut off. The objective names Served while Served is not yet
            // an included response. The test expects both to be reported.
            s.Expression("[TotalCost] <=", "Constraints", "Constraint 1");
            s.Expression("[Served]", "Objectives", "Objective 1");
            string[] tasks = s.Check();
            Assert.Contains(badConstraint, tasks);
            Assert.Contains(badObjective, tasks);

            // Served is included before the objective is entered again, and the constraint is
            // completed, so the next Check is expected to be empty.
            s.Set("Included", "True", "Responses", "Throughput", "Real", "Served (Counter)");
            s.Expression("[TotalCost] <= 145", "Constraints", "Constraint 1");
            s.Expression("2 * [Served]", "Objectives", "Objective 1");
            Assert.Empty(s.Check());
            // After the check, the constraint's Type reads LINEAR for "[TotalCost] <= 145".
            Assert.Equal("LINEAR", s.Get("Type", "Constraints", "Constraint 1").ToString());
        }
    }

    [Fact]
    public void TaskItemOpensItsEditorAndSelectsItsFolder()
    {
        using (var s = new Session("Optimization 2"))
        {
            // Both editors open on untouched problems, and Check then lists four items.
            s.Run(f => { f.OpenEditor("Optimization 1"); f.OpenEditor("Optimization 2"); });
            Assert.Equal(4, s.Check().Length);
            Func<int, string> navigate = i => s.Run(f =>
            {
                f.NavigateTask(i);
                // Returns root text, selected node text and the type of the editor's current
                // control, for example "Optimization 1/Objectives/ArenaObjectiveListControl".
                return f.EditorTree.Nodes[0].Text + "/" + f.EditorTree.SelectedNode.Text + "/" + ActiveEditor(f).m_CurControl.GetType().Name;
            });
            Assert.Equal("Optimization 1/Objectives/ArenaObjectiveListControl", navigate(1));
            // The editor that item 1 just activated is closed. Item 0 must open it again and
            // select Controls, which leaves two tabs.
            Assert.True(s.Run(f => f.InvokeMenu("File/Close")));
            Assert.Equal("Optimization 1/Controls/ArenaVariableListControl", navigate(0));
            Assert.Equal(2, s.Run(f => f.Editors.TabCount));
            Assert.Empty(s.S.Errors);
        }
    }

    [Fact]
    public void ContextMenusFollowTheServicePredicates()
    {
        using (var s = new Session())
        {
            s.Run(f => f.OpenEditor("Optimization 1"));
            // Array elements can be added from an array only (IsArrayVisible).
            Assert.Contains("Add Control From Array", s.Run(f => Menu(f, "Controls", "Data", "Rate[1..3] (Variable)")));
            Assert.DoesNotContain("Add Control From Array", s.Run(f => Menu(f, "Controls", "Staff", "Clerk (Resource)")));
            Assert.Contains("Add Response From Array", s.Run(f => Menu(f, "Responses", "Data", "Variable", "UnitCost[1..2,1..2] (Variable)")));
            // Select All shows on folders and response lists, not on control categories (IsVisible); the demo licence disables it (IsEditable).
            Assert.Contains("SelectAll (off)", s.Run(f => Menu(f, "Controls")));
            Assert.Contains("SelectAll (off)", s.Run(f => Menu(f, "Responses", "Cost", "Real")));
            Assert.DoesNotContain(s.Run(f => Menu(f, "Controls", "Staff")), i => i.StartsWith("SelectAll"));
            // Before a run: Run is offered, Refine is disabled (IsRefineEnalbe) and More Solutions is hidden (IsMoreSolutionsVisible).
            Assert.Equal(new[] { "OptRun", "OptRefine (off)" }, s.Run(f => Menu(f, "Optimization")).Take(2));
            Assert.DoesNotContain("More Solutions", s.Run(f => Menu(f, "Best Solutions")));
            // The main menu also refuses Run/Refine before any run.
            Assert.False(s.Run(f => f.InvokeMenu("Run/Refine")));
            Assert.Empty(s.S.Errors);
        }
    }
}
