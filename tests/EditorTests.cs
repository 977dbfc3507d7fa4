// Document, editor and tree: the optimization node, opening the editor, its tree, selection, tree/grid sync,
// grid row to current object, toolbox, F1 help and the close guard; the shared helpers of EditorTests and PanelTests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.States;
using ELDENIA.Arena.Logic;
using ELDENIA.Arena.UI.Visualization;
using Shell;
using Xunit;

/// <summary>The editor of "Optimization 1" in a shell session, driven as a user does (tree clicks, grid clicks, typing, menus).</summary>
public abstract class EditorTestBase : IClassFixture<ShellSession>
{
    protected readonly ShellSession S;

    protected EditorTestBase(ShellSession session) { S = session; }

    protected MainForm F { get { return S.Form; } }
    protected T Ui<T>(Func<T> f) { return S.Run(f); }
    protected void Ui(Action a) { S.Run(a); }
    protected OptimizationEditor Editor { get { return (OptimizationEditor)F.OpenEditor("Optimization 1"); } }
    protected ProblemDefinition Problem { get { return Editor.OptProblem; } }
    protected DecisionVariable Var(string name) { return Problem.DecisionVars.Single(v => v.Name == name); }
    protected OutputVariable Output(string name) { return Problem.OutputVars.Single(v => v.Name == name); }

    protected static IEnumerable<Control> All(Control c)
    {
        return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
    }

    /// <summary>Clicks the node (expanding the path to it) and returns the grid of the panel it shows.</summary>
    protected DataGridView Show(params string[] path)
    {
        OptimizationEditor ew = Editor;
        F.SelectNode(F.EditorNode(path));
        return All(ew.m_CurControl).OfType<DataGridView>().First(g => g.Visible);
    }

    protected BCOptimization Document { get { return (BCOptimization)EditorWindowsServiceProvider.Instance.bcList.Single(); } }

    protected void CloseEditor()
    {
        if (EditorWindowsServiceProvider.Instance.EditorWindows.Count > 0)
            Assert.True(F.InvokeMenu("File/Close"));
    }

    /// <summary>Reopens the editor on a new problem from the model (its stored problem cleared).</summary>
    protected void Fresh()
    {
        CloseEditor();
        Document.Data.OptQuestData = "";
        F.OpenEditor("Optimization 1");
        S.Messages.Clear();
        S.Errors.Clear();
    }

    /// <summary>The shown text of the visible cells of each row.</summary>
    protected static string[] Rows(DataGridView g)
    {
        return g.Rows.Cast<DataGridViewRow>().Select(r => string.Join(",", r.Cells.Cast<DataGridViewCell>()
            .Where(c => c.OwningColumn.Visible).Select(c => Convert.ToString(c.Value)))).ToArray();
    }

    protected static int Row(DataGridView g, string name, int column)
    {
        return g.Rows.Cast<DataGridViewRow>().First(r => Convert.ToString(r.Cells[column].Value) == name).Index;
    }

    protected static int Col(DataGridView g, string header)
    {
        return g.Columns.Cast<DataGridViewColumn>().First(c => c.HeaderText == header).Index;
    }

    private static void Mouse(Control c, string method, int x, int y)
    {
        c.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(MouseEventArgs) }, null)
            .Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
    }

    /// <summary>A left click in the middle of the cell, as the mouse does it.</summary>
    protected static void Click(DataGridView g, int col, int row)
    {
        var r = g.GetCellDisplayRectangle(col, row, false);
        foreach (string m in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
            Mouse(g, m, r.X + r.Width / 2, r.Y + r.Height / 2);
        Application.DoEvents();
    }

    /// <summary>Types the text into the cell and leaves it for another cell of the same row.</summary>
    protected static void Type(DataGridView g, int col, int row, string text)
    {
        int leaveTo = col == 1 ? 0 : 1;
        g.CurrentCell = g[col, row];
        if (!g.IsCurrentCellInEditMode)
            g.BeginEdit(true);
        g.EditingControl.Text = text;
        g.CurrentCell = g[leaveTo, row];
        Application.DoEvents();
    }

    protected static void Key(Control c, Keys key)
    {
        c.GetType().GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { new KeyEventArgs(key) });
        Application.DoEvents();
    }

    /// <summary>Drags the node over the control and drops it there when the control accepts it; the effect shown.</summary>
    protected DragDropEffects DragOnto(Control target, params string[] node)
    {
        DragDropEffects allowed;
        IDataObject data = F.DragData(F.EditorNode(node), out allowed);
        if (data == null)
            return DragDropEffects.None;
        var e = new DragEventArgs(data, 0, 10, 10, allowed, DragDropEffects.None);
        target.GetType().GetMethod("OnDragOver", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, new object[] { e });
        if (e.Effect != DragDropEffects.None)
            target.GetType().GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, new object[] { e });
        Application.DoEvents();
        return e.Effect;
    }

    protected BCBase Current
    {
        get { return ((Application_CurrentObject)CStateServiceProvider.Instance.GetState(typeof(Application_CurrentObject))).Value; }
    }

    protected object Property(string name)
    {
        return System.ComponentModel.TypeDescriptor.GetProperties(F.Properties.SelectedObject)[name].GetValue(F.Properties.SelectedObject);
    }

    protected string[] Children(params string[] path)
    {
        TreeNode n = F.EditorNode(path);
        n.Collapse();
        n.Expand();
        return n.Nodes.Cast<TreeNode>().Select(x => x.Text).ToArray();
    }

    protected bool Undo() { return F.InvokeMenu("Edit/Undo"); }

    /// <summary>Adds an item to the folder by its context menu Add; returns it.</summary>
    protected T Add<T>(string folder, Func<ProblemDefinition, List<T>> list)
    {
        Assert.True(F.InvokeContextMenu(F.EditorNode(folder), "Add"));
        return list(Problem).Last();
    }

    /// <summary>Builds the sample problem when the editor has no active objective: controls and responses included,
    /// maximize [Served] subject to [TotalCost] &lt;= 145, a stop after the given number of simulations.</summary>
    protected void EnsureProblem(int simulations)
    {
        if (!Ui(() => Problem.Objectives.Any(o => o.Active && o.Expression == "[Served]")))
        {
            Ui(() =>
            {
                foreach (string[] p in new[] { new[] { "Controls", "Staff", "Clerk (Resource)" }, new[] { "Controls", "Equipment", "Machine (Resource)" },
                    new[] { "Controls", "Controls", "Speed (Variable)" }, new[] { "Responses", "Throughput", "Real", "Served (Counter)" }, new[] { "Responses", "Cost", "Real", "TotalCost (Output)" } })
                {
                    F.SelectNode(F.EditorNode(p));
                    F.SetProperty("Included", true);
                }
                Objective obj = Add("Objectives", p => p.Objectives);
                F.SelectNode(F.EditorNode("Objectives", obj.Name));
            });
            S.SetExpression("[Served]");
            Ui(() =>
            {
                F.SetProperty("Goal", "Maximize");
                F.SetProperty("Included", true);
                Constraint c = Add("Constraints", p => p.Constraints);
                F.SelectNode(F.EditorNode("Constraints", c.Name));
            });
            S.SetExpression("[TotalCost] <= 145");
        }
        Ui(() =>
        {
            F.SelectNode(F.EditorNode());
            F.SetProperty("UseNumberOfSimulations", true);
            F.SetProperty("NumberOfSimulations", simulations);
        });
    }
}

public class EditorTests : EditorTestBase
{
    public EditorTests(ShellSession session) : base(session) { }

    // Without the edition flag the node can be neither renamed, deleted nor dragged; its rename rule itself keeps
    // a blank name out.
    [Fact]
    public void OptimizationNodeIsNotRenamedDeletedOrDraggedWithoutTheEdition()
    {
        Ui(() =>
        {
            TreeNode node = F.DocumentTree.Nodes[0];
            ContextMenuStrip menu = F.ContextMenuFor(node);
            Assert.False(menu.Items["Rename"].Enabled);
            Assert.False(menu.Items["Delete"].Enabled);
            Assert.False(F.DeleteNode(node));
            DragDropEffects effects;
            Assert.Null(F.DragData(node, out effects));
            Assert.Equal(new[] { "Optimization 1" }, F.DocumentTree.Nodes.Cast<TreeNode>().Select(n => n.Text));

            var bc = (BCOptimization)node.Tag;
            Assert.True(bc.Rename(new RenameInfo { NewName = "  " }));
            Assert.Equal("Optimization 1", bc.Data.Name);
        });
    }

    // An optimization without a stored problem opens a new one from the model; once saved, the next opening
    // reads the stored string.
    [Fact]
    public void EditorOpensANewProblemFromTheModelAndLaterTheStoredOne()
    {
        Ui(() =>
        {
            Fresh();
            OptimizationEditor first = Editor;
            Assert.Equal(new[] { "Clerk", "Machine", "Rate[1..3]", "Speed", "UnitCost[1..2,1..2]" }, Problem.DecisionVars.Select(v => v.Name));
            Assert.Equal(new[] { 2.0, 3, 4 }, new[] { Var("Clerk").LowerBound, Var("Clerk").SuggestedValue, Var("Clerk").UpperBound });
            Assert.Equal(8, Problem.OutputVars.Count);
            Assert.False(Problem.DecisionVars.Any(v => v.Included));
            Assert.NotEmpty(Document.Data.OptQuestData);

            DataGridView g = Show("Controls");
            Click(g, 0, Row(g, "Clerk", 2));
            Assert.True(F.InvokeMenu("File/Save"));
            Assert.True(F.InvokeMenu("File/Close"));
            Assert.NotSame(first, Editor);
            Assert.True(Var("Clerk").Included);
            Assert.False(Var("Machine").Included);
        });
    }

    // The tree lists every folder; controls are grouped by category, responses by category and data type.
    [Fact]
    public void EditorTreeShowsEveryFolderWithItsItemsByCategory()
    {
        Ui(() =>
        {
            F.OpenEditor("Optimization 1");
            Assert.Equal("Optimization 1", F.EditorNode().Text);
            Assert.Equal(new[] { "Controls", "Responses", "Constraints", "Objectives", "Suggested Solutions", "Optimization", "Best Solutions" }, Children());
            Assert.Equal(new[] { "Staff", "Equipment", "Data", "Controls" }, Children("Controls"));
            Assert.Equal(new[] { "Rate[1..3] (Variable)", "UnitCost[1..2,1..2] (Variable)" }, Children("Controls", "Data"));
            Assert.Equal(new[] { "Controls", "Cost", "Data", "Service", "Throughput" }, Children("Responses"));
            Assert.Equal(new[] { "Real" }, Children("Responses", "Service"));
            Assert.Equal(new[] { "QueueLength (Discrete-Change)", "Utilization (Continuous-Change)", "WaitTime (Tally)" }, Children("Responses", "Service", "Real"));
            Constraint c = Add("Constraints", p => p.Constraints);
            Assert.Contains(c.Name, Children("Constraints"));
            Assert.True(Undo());
            Assert.DoesNotContain(c.Name, Children("Constraints"));
        });
    }

    // Every folder and item of the tree, once clicked, shows the panel of its kind and its own properties (an
    // item its name), without errors; the root shows its properties (its first click opened Controls).
    [Fact]
    public void EveryNodeOfTheTreeShowsItsPanelAndProperties()
    {
        var panels = new Dictionary<Type, Type>
        {
            { typeof(BCOptControls), typeof(ArenaVariableListControl) },
            { typeof(BCOptControl), typeof(ArenaVariableListControl) }, { typeof(BCOptResponses), typeof(ArenaOutputVariableListControl) },
            { typeof(BCOptSubTreeListGroup), typeof(ArenaOutputVariableListControl) }, { typeof(BCOptResponse), typeof(ArenaOutputVariableListControl) },
            { typeof(BCOptConstraints), typeof(ArenaConstraintListControl) }, { typeof(BCOptConstraint), typeof(ArenaConstraintListControl) },
            { typeof(BCOptObjectives), typeof(ArenaObjectiveListControl) }, { typeof(BCOptObjective), typeof(ArenaObjectiveListControl) },
            { typeof(BCOptSuggestedSolutions), typeof(ArenaSuggestedSolutionsControl) }, { typeof(BCOptSuggestedSolution), typeof(ArenaSuggestedSolutionsControl) },
            { typeof(BCOptimizations), typeof(ArenaSolutionControl) }, { typeof(BCBestSolutions), typeof(ArenaPostOptimizationControl) },
        };
        Ui(() =>
        {
            Fresh();
            int added = new[] { "Constraints", "Objectives", "Suggested Solutions" }.Count(f => F.InvokeContextMenu(F.EditorNode(f), "Add"));
            S.Messages.Clear();
            S.Errors.Clear();
            F.SelectNode(F.EditorNode());
            Assert.Same(((BCExplorerRootBase)F.EditorNode().Tag).PropertyEditor, F.Properties.SelectedObject);
            var pending = new Stack<TreeNode>(F.EditorNode().Nodes.Cast<TreeNode>());
            var shown = new List<string>();
            while (pending.Count > 0)
            {
                TreeNode node = pending.Pop();
                F.SelectNode(node);
                var bc = (BCExplorerRootBase)node.Tag;
                Type panel = bc is BCOptSubTreeList ? (node.FullPath.Contains("Responses") ? typeof(ArenaOutputVariableListControl) : typeof(ArenaVariableListControl)) : panels[bc.GetType()];
                Assert.IsType(panel, Editor.m_CurControl);
                Assert.True(Editor.m_CurControl.Visible, node.FullPath);
                Assert.Same(bc.PropertyEditor, F.Properties.SelectedObject);
                if (node.Parent.Parent != null && bc.GetChildren() == null)
                    Assert.Equal(node.Text.Split(new[] { " (" }, StringSplitOptions.None)[0], Property("Name"));
                Assert.True(S.Messages.Count == 0, node.FullPath + ": " + string.Join("\n", S.Messages));
                shown.Add(node.Text);
                node.Expand();
                foreach (TreeNode child in node.Nodes)
                    pending.Push(child);
            }
            Assert.Subset(new HashSet<string>(shown), new HashSet<string> { "Constraints", "Staff", "Clerk (Resource)", "Service", "Real", "WaitTime (Tally)", "Best Solutions" });
            Assert.True(shown.Count >= 37, shown.Count.ToString());
            Assert.Empty(S.Errors);
            for (int i = 0; i < added; i++)
                Assert.True(Undo());
        });
    }

    // Tree selection after a run: a constraint added since still lets a best solution show its detail, listing the run's
    // constraints only.
    [Fact]
    public void ABestSolutionShowsItsDetailAfterAConstraintWasAdded()
    {
        EnsureProblem(2);
        Ui(() =>
        {
            Assert.True(F.InvokeMenu("Run/Go"));
            Constraint added = Add("Constraints", p => p.Constraints);
            S.Messages.Clear();
            F.SelectNode(F.EditorNode("Best Solutions", Children("Best Solutions").First()));
            Assert.IsType<ArenaDisplayOneSolutionControl>(Editor.m_CurControl);
            Assert.Empty(S.Messages);
            DataGridView constraints = All(Editor.m_CurControl).OfType<DataGridView>().Single(g => g.Name == "ConstraintListGrid");
            string[] names = constraints.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[0].Value)).ToArray();
            Assert.NotEmpty(names);
            Assert.DoesNotContain(added.Name, names);
            Assert.True(Undo());
        });
    }

    // The first root selection opens Controls; an item selected in the tree selects its row; a name changed in a
    // grid is shown by the tree.
    [Fact]
    public void TreeAndGridFollowEachOther()
    {
        Ui(() =>
        {
            CloseEditor();
            F.OpenEditor("Optimization 1");
            Assert.IsType<ArenaVariableListControl>(Editor.m_CurControl);
            Assert.Equal("Optimization 1", F.EditorTree.SelectedNode.Text);

            F.SelectNode(F.EditorNode("Controls", "Equipment", "Machine (Resource)"));
            DataGridView g = All(Editor.m_CurControl).OfType<DataGridView>().First();
            Assert.Equal("Machine", g.CurrentRow.Cells[2].Value);

            Constraint c = Add("Constraints", p => p.Constraints);
            g = Show("Constraints");
            Type(g, 1, Row(g, c.Name, 1), "Budget");
            Assert.Equal("Budget", c.Name);
            Assert.Contains("Budget", Children("Constraints"));
            Assert.True(Undo());
            Assert.Contains(c.Name, Children("Constraints"));
            Assert.True(Undo());
        });
    }

    // A click on a grid row makes its object the current one: the property window and the tree follow.
    [Fact]
    public void ClickingAGridRowMakesItsObjectCurrent()
    {
        Ui(() =>
        {
            F.OpenEditor("Optimization 1");
            F.EditorNode("Controls", "Staff", "Clerk (Resource)");
            DataGridView g = Show("Controls");
            Click(g, 2, Row(g, "Clerk", 2));
            Assert.IsType<BCOptControl>(Current);
            Assert.Equal("Clerk", Property("Name"));
            Assert.Equal("Clerk (Resource)", F.EditorTree.SelectedNode.Text);

            g = Show("Responses");
            Click(g, 3, Row(g, "WaitTime", 3));
            Assert.IsType<BCOptResponse>(Current);
            Assert.Equal("WaitTime", Property("Name"));
        });
    }

    // Grid row to current object with the keyboard: Up and Down make the neighbouring row's object current in the order shown, also after
    // a header sort.
    [Fact]
    public void UpAndDownFollowTheRowsAsShownAfterASort()
    {
        Ui(() =>
        {
            Fresh();
            DataGridView g = Show("Controls");
            Click(g, 0, Row(g, "Speed", 2));
            g.Sort(g.Columns[0], System.ComponentModel.ListSortDirection.Descending);
            g.CurrentCell = g[2, 0];
            Key(g, Keys.Down);
            Assert.Equal(g[2, 1].Value, Property("Name"));
            g.CurrentCell = g[2, 2];
            Key(g, Keys.Up);
            Assert.Equal(g[2, 1].Value, Property("Name"));

            Add("Suggested Solutions", p => p.SuggestedSolutions);
            Add("Suggested Solutions", p => p.SuggestedSolutions);
            g = Show("Suggested Solutions");
            g.Sort(g.Columns[1], System.ComponentModel.ListSortDirection.Descending);
            g.CurrentCell = g[1, 0];
            Key(g, Keys.Down);
            Assert.Equal(g[1, 1].Value, Property("Name"));
        });
    }

    // Without the edition flag the toolbox lists nothing, and asking for its items adds nothing.
    [Fact]
    public void ToolboxStaysEmptyBehindTheEditionFlag()
    {
        Ui(() =>
        {
            F.OpenEditor("Optimization 1");
            Assert.Empty(F.Toolbox.Items);
            Func<int> count = () => Problem.Constraints.Count + Problem.Objectives.Count + Problem.SuggestedSolutions.Count
                + Children("Constraints").Length + Children("Objectives").Length + Children("Suggested Solutions").Length;
            int before = count();
            foreach (string item in new[] { "Constraint", "Objective", "Suggested Solution" })
                Assert.Equal("", F.UseToolboxItem(item));
            Assert.Equal(before, count());
        });
    }

    // F1 opens the help topic of the shown panel; with no panel active, the optimization's overview.
    [Theory]
    [InlineData("Controls", "Controls.htm")]
    [InlineData("Responses", "Responses.htm")]
    [InlineData("Constraints", "Constraints_window.htm")]
    [InlineData("Objectives", "Objectives_Summary.htm")]
    [InlineData("Suggested Solutions", "Suggested_solutions_window.htm")]
    [InlineData("Optimization", "Optimization_Progress.htm")]
    [InlineData("Best Solutions", "Best_Solutions.htm")]
    public void F1OpensTheHelpTopicOfTheShownPanel(string folder, string topic)
    {
        Ui(() =>
        {
            F.OpenEditor("Optimization 1");
            F.SelectNode(F.EditorNode(folder));
            Assert.Equal("Help: " + topic, F1());
        });
    }

    // Clicks into the panel's grid (or the panel) and presses F1: the key message goes to the focused control.
    private string F1()
    {
        Control c = All(Editor.m_CurControl).OfType<DataGridView>().FirstOrDefault(g => g.Visible) ?? Editor.m_CurControl;
        c.Focus();
        Message m = Message.Create(c.Handle, 0x100, (IntPtr)Keys.F1, IntPtr.Zero);
        Assert.True(c.PreProcessMessage(ref m));
        return StatusBarServiceProvider.Instance.StatusPanel.Text;
    }

    // A panel without a topic of its own (one best solution) falls back to the optimization's overview.
    [Fact]
    public void F1OnAPanelWithoutATopicOpensTheOverview()
    {
        EnsureProblem(2);
        Ui(() =>
        {
            Assert.True(F.InvokeMenu("Run/Go"));
            string best = Children("Best Solutions").First();
            F.SelectNode(F.EditorNode("Best Solutions", best));
            Assert.IsType<ArenaDisplayOneSolutionControl>(Editor.m_CurControl);
            Assert.Equal("Help: Using_OptQuest_An_overview.htm", F1());
        });
    }

    // Closing is refused while a run is in progress; otherwise the editor closes and writes its window settings.
    [Fact]
    public void ClosingIsRefusedDuringARunAndOtherwiseWritesTheSettings()
    {
        EnsureProblem(1000);
        var tried = new List<bool>();
        Ui(() =>
        {
            var timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                tried.Add(Editor.OptInProgress);
                tried.Add(F.InvokeMenu("File/Close"));
                tried.Add(EditorWindowsServiceProvider.Instance.EditorWindows.Contains(Editor));
                F.InvokeMenu("Run/End");
            };
            timer.Start();
            S.Messages.Clear();
            Assert.True(F.InvokeMenu("Run/Go"));
        });
        Assert.Equal(new[] { true, true, true }, tried);
        Assert.Contains("An optimization is running. Stop it before closing.", S.Messages);
        string config = ConfigSettings.ConfigFilePath;
        DateTime before = File.Exists(config) ? File.GetLastWriteTimeUtc(config) : DateTime.MinValue;
        Ui(() => Assert.True(F.InvokeMenu("File/Close")));
        Assert.Empty(EditorWindowsServiceProvider.Instance.EditorWindows);
        Assert.True(File.GetLastWriteTimeUtc(config) > before);
    }

    // The editor's load rule: a stored problem that cannot be read is reported and left as it was in the model.
    [Fact]
    public void AStoredProblemThatCannotBeReadIsReportedAndKept()
    {
        Ui(() =>
        {
            // A stored response that the model no longer has is reported and dropped.
            Fresh();
            F.SelectNode(F.EditorNode("Responses", "Cost", "Real", "TotalCost (Output)"));
            F.SetProperty("Included", true);
            Assert.True(F.InvokeMenu("File/Save"));
            CloseEditor();
            Document.Data.OptQuestData = Document.Data.OptQuestData.Replace(">TotalCost<", ">Gone<");
            F.OpenEditor("Optimization 1");
            Assert.Contains(S.Messages, m => m.StartsWith("These responses are no longer in the model:") && m.Contains("Gone"));
            Assert.DoesNotContain(Problem.OutputVars, v => v.Name == "Gone");

            CloseEditor();
            BCOptimization bc = Document;
            bc.Data.OptQuestData = "<broken";
            S.Messages.Clear();
            F.OpenEditor("Optimization 1");
            Assert.Contains("The optimization file could not be read.", S.Messages);
            Assert.Equal("<broken", bc.Data.OptQuestData);
            Assert.True(Problem.LoadFailed);
            Assert.True(F.InvokeMenu("File/Close"));
            bc.Data.OptQuestData = "";
        });
    }
}
