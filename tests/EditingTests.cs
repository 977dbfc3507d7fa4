// Editing operations: include, inline edit, delete, select/remove all, add, copy by drag, drop on a grid,
// array elements, undo/redo and the Properties window, each driven through the shell as a user does it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ELDENIA.ADK.UI.Services;
using ELDENIA.Arena.UI.Visualization;
using Xunit;

/// <summary>Grid and tree gestures on the session's optimization editor (mouse and keys go through the controls' own handlers).</summary>
public abstract class EditingTestsBase
{
    protected readonly ShellSession S;

    protected EditingTestsBase(ShellSession session)
    {
        S = session;
        S.Errors.Clear();
        S.Messages.Clear();
        S.Run(() => { S.Form.OpenEditor("Optimization 1"); });
    }

    protected Shell.MainForm F { get { return S.Form; } }
    protected OptimizationEditor Oe { get { return (OptimizationEditor)EditorWindowsServiceProvider.Instance.ActiveEditorWindow; } }
    protected ProblemDefinition P { get { return Oe.OptProblem; } }

    protected static IEnumerable<Control> All(Control c) { return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x))); }

    /// <summary>Selects the node and returns the grid of the panel it shows.</summary>
    protected DataGridView Grid(params string[] node)
    {
        F.SelectNode(F.EditorNode(node));
        return All(Oe.m_CurControl).OfType<DataGridView>().First(g => g.Visible);
    }

    protected static int Row(DataGridView g, string text)
    {
        return g.Rows.Cast<DataGridViewRow>().First(r => r.Cells.Cast<DataGridViewCell>().Any(c => Convert.ToString(c.Value) == text)).Index;
    }

    protected static int Col(DataGridView g, string header) { return g.Columns.Cast<DataGridViewColumn>().First(c => c.HeaderText == header).Index; }

    private static void Raise(Control c, string method, EventArgs e)
    {
        c.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });
    }

    /// <summary>A left click in the middle of the cell.</summary>
    protected static void Click(DataGridView g, int col, int row)
    {
        Rectangle r = g.GetCellDisplayRectangle(col, row, false);
        var e = new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0);
        Raise(g, "OnMouseDown", e);
        Raise(g, "OnMouseUp", e);
        Raise(g, "OnMouseClick", e);
    }

    protected static void Key(Control c, Keys key) { Raise(c, "OnKeyDown", new KeyEventArgs(key)); }

    /// <summary>Clicks the cell, types the text and leaves the cell by clicking another one of the row.</summary>
    protected static void Type(DataGridView g, int col, int row, string text, int leaveCol)
    {
        Click(g, col, row);
        if (!g.IsCurrentCellInEditMode)
            g.BeginEdit(true);
        g.EditingControl.Text = text;
        Click(g, leaveCol, row);
    }

    protected static void SelectRows(DataGridView g, params int[] rows)
    {
        g.ClearSelection();
        foreach (int r in rows)
            g.Rows[r].Selected = true;
    }

    /// <summary>Drags the tree node over the grid and drops it there; returns the effect the grid allowed.</summary>
    protected DragDropEffects DropOnGrid(DataGridView g, TreeNode source)
    {
        DragDropEffects allowed;
        IDataObject data = F.DragData(source, out allowed);
        var e = new DragEventArgs(data, 0, 0, 0, allowed, DragDropEffects.None);
        Raise(g, "OnDragOver", e);
        if (e.Effect != DragDropEffects.None)
            Raise(g, "OnDragDrop", e);
        return e.Effect;
    }

    protected string[] Kids(params string[] node)
    {
        TreeNode n = F.EditorNode(node);
        n.Expand();
        return n.Nodes.Cast<TreeNode>().Select(x => x.Text).ToArray();
    }

    /// <summary>The names of the items of a folder ("Constraints", "Objectives", "Suggested Solutions") in the problem.</summary>
    protected string[] Items(string folder)
    {
        switch (folder)
        {
            case "Constraints": return P.Constraints.Select(c => c.Name).ToArray();
            case "Objectives": return P.Objectives.Select(o => o.Name).ToArray();
            default: return P.SuggestedSolutions.Select(s => s.Name).ToArray();
        }
    }

    /// <summary>Adds an item to the folder by its context menu and returns its name.</summary>
    protected string Add(string folder)
    {
        string[] before = Items(folder);
        Assert.True(F.InvokeContextMenu(F.EditorNode(folder), "Add"));
        return Items(folder).Except(before).Single();
    }

    /// <summary>No error was reported and no exception was shown in a message box.</summary>
    protected void NoFaults()
    {
        Assert.Empty(S.Errors);
        Assert.Equal("", string.Join("\n", S.Messages.Where(m => m.Contains("Exception"))));
    }

    protected bool Undo() { return F.InvokeMenu("Edit/Undo"); }
    protected bool Redo() { return F.InvokeMenu("Edit/Redo"); }

    protected DecisionVariable Var(string name) { return P.DecisionVars.Single(v => v.Name == name); }
    protected OutputVariable Out(string name) { return P.OutputVars.Single(v => v.Name == name); }

    /// <summary>Answers the next element dialog with the indices (or cancels it when null).</summary>
    protected void AnswerElementDialog(params int[] indices)
    {
        S.OnModal = f =>
        {
            if (!(f is ArenaSelectArrayElementForm))
                return false;
            S.OnModal = null;
            if (indices == null)
            {
                f.CancelButton.PerformClick();
                return true;
            }
            NumericUpDown[] nums = f.Controls.OfType<NumericUpDown>().ToArray();
            for (int i = 0; i < indices.Length; i++)
                nums[i].Value = indices[i];
            f.AcceptButton.PerformClick();
            return true;
        };
    }
}

public class EditingTests : EditingTestsBase, IClassFixture<ShellSession>
{
    public EditingTests(ShellSession session) : base(session) { }

    // The include checkbox of the Controls grid includes the variable as one undoable step.
    [Fact]
    public void IncludeCheckboxIncludesAControlAndUndoExcludesIt()
    {
        S.Run(() =>
        {
            DataGridView g = Grid("Controls");
            bool was = Var("Clerk").Included;
            Click(g, 0, Row(g, "Clerk"));
            Assert.Equal(!was, Var("Clerk").Included);
            Assert.Equal(!was, Convert.ToBoolean(Grid("Controls")[0, Row(g, "Clerk")].Value));
            Assert.True(Undo());
            Assert.Equal(was, Var("Clerk").Included);
        });
        NoFaults();
    }

    // Include in the other grids: the click takes effect at once, and one objective stays active: activating
    // another one switches the first off until undo.
    [Fact]
    public void IncludeCheckboxOfConstraintObjectiveAndSuggestedSolutionGridsActsOnTheClick()
    {
        S.Run(() =>
        {
            string c = Add("Constraints"), s = Add("Suggested Solutions"), o1 = Add("Objectives"), o2 = Add("Objectives");
            DataGridView g = Grid("Constraints");
            Click(g, 0, Row(g, c));
            Assert.False(P.Constraints.Single(x => x.Name == c).Included);
            g = Grid("Suggested Solutions");
            Click(g, 0, Row(g, s));
            Assert.False(P.SuggestedSolutions.Single(x => x.Name == s).Included);
            g = Grid("Objectives");
            Click(g, 0, Row(g, o1));
            Click(g, 0, Row(g, o2));
            Assert.Equal(new[] { false, true }, new[] { o1, o2 }.Select(n => P.Objectives.Single(x => x.Name == n).Active));
            Assert.True(Undo());
            Assert.Equal(new[] { true, false }, new[] { o1, o2 }.Select(n => P.Objectives.Single(x => x.Name == n).Active));
        });
        NoFaults();
    }

    // Include, Space over several selected rows: the unchecked rows that may be included are included in one step
    // (a whole array is not), and one undo excludes them again.
    [Fact]
    public void SpaceOverSelectedControlRowsIncludesThemInOneStep()
    {
        S.Run(() =>
        {
            Func<string> state = () => string.Concat(P.DecisionVars.Select(v => v.Included ? '1' : '0'));
            string before = state();
            DataGridView g = Grid("Controls");
            SelectRows(g, Row(g, "Speed"), Row(g, "Machine"), Row(g, "Rate[1..3]"));
            Key(g, Keys.Space);
            Assert.True(Var("Speed").Included && Var("Machine").Included);
            Assert.False(Var("Rate[1..3]").Included);
            Assert.True(Undo());
            Assert.Equal(before, state());
        });
        NoFaults();
    }

    // Typing a new upper bound into the Controls grid sets it; undo puts the old one back.
    [Fact]
    public void InlineEditOfAControlBoundSetsItAndUndoRestoresIt()
    {
        S.Run(() =>
        {
            DataGridView g = Grid("Controls");
            double old = Var("Machine").UpperBound;
            Type(g, Col(g, "Upper Bound"), Row(g, "Machine"), (old + 2).ToString(), Col(g, "Name"));
            Assert.Equal(old + 2, Var("Machine").UpperBound);
            Assert.True(Undo());
            Assert.Equal(old, Var("Machine").UpperBound);
        });
        NoFaults();
    }

    // Cell edit, name cells: a rename reaches the tree; a name another constraint has is refused with a message.
    [Fact]
    public void GridRenameOfAConstraintReachesTheTreeAndADuplicateIsRefused()
    {
        S.Run(() =>
        {
            string a = Add("Constraints"), b = Add("Constraints");
            DataGridView g = Grid("Constraints");
            Type(g, 1, Row(g, b), "Budget", 3);
            Assert.Contains("Budget", Items("Constraints"));
            Assert.Contains("Budget", Kids("Constraints"));
            g = Grid("Constraints");
            Type(g, 1, Row(g, "Budget"), a, 3);
            Assert.Contains("Budget", Items("Constraints"));
            Assert.Single(Items("Constraints"), a);
        });
        Assert.Contains(S.Messages, m => m.Contains("exist"));
        NoFaults();
    }

    // The Delete key removes the selected constraint rows in one step; undo brings both back.
    [Fact]
    public void DeleteKeyRemovesSelectedConstraintRowsAndUndoBringsThemBack()
    {
        S.Run(() =>
        {
            string a = Add("Constraints"), b = Add("Constraints"), c = Add("Constraints");
            DataGridView g = Grid("Constraints");
            SelectRows(g, Row(g, a), Row(g, c));
            Key(g, Keys.Delete);
            Assert.Contains(b, Items("Constraints"));
            Assert.DoesNotContain(a, Items("Constraints"));
            Assert.DoesNotContain(c, Kids("Constraints"));
            Assert.Equal(Items("Constraints").Length, Grid("Constraints").Rows.Count);
            Assert.True(Undo());
            Assert.Subset(new HashSet<string>(Items("Constraints")), new HashSet<string> { a, b, c });
            Assert.Contains(c, Kids("Constraints"));
        });
        NoFaults();
    }

    // The Delete key of the tree (which keeps the focus of a click) removes that constraint, objective or suggested
    // solution (a folder refuses it), and the node then selected shows its panel and properties; undo restores it.
    [Theory]
    [InlineData("Constraints")]
    [InlineData("Objectives")]
    [InlineData("Suggested Solutions")]
    public void ExplorerDeleteRemovesTheItemAndUndoRestoresIt(string folder)
    {
        S.Run(() =>
        {
            string name = Add(folder), other = Add(folder);
            Assert.False(F.DeleteNode(F.EditorNode(folder)));
            F.EditorTree.Focus();
            F.SelectNode(F.EditorNode(folder, name));
            object shown = F.Properties.SelectedObject;
            Assert.True(F.EditorTree.Focused);
            Key(F.EditorTree, Keys.Delete);
            var now = (ELDENIA.ADK.UI.BusinessClasses.BCExplorerRootBase)F.EditorTree.SelectedNode.Tag;
            Assert.Equal(now.ID, ((ELDENIA.ADK.UI.States.Application_CurrentObject)ELDENIA.ADK.UI.Services.CStateServiceProvider.Instance
                .GetState(typeof(ELDENIA.ADK.UI.States.Application_CurrentObject))).Value.ID);
            Assert.NotSame(shown, F.Properties.SelectedObject);
            Assert.Equal(now.PropertyEditor.GetType(), F.Properties.SelectedObject.GetType());
            Assert.DoesNotContain(name, Items(folder));
            Assert.DoesNotContain(name, Kids(folder));
            Assert.Contains(other, Items(folder));
            Assert.True(Undo());
            Assert.Contains(name, Items(folder));
            Assert.Contains(name, Kids(folder));
        });
        NoFaults();
    }

    // Without an edition flag Select All and Remove All are shown but disabled, and nothing changes.
    [Fact]
    public void SelectAllAndRemoveAllAreRefusedWithoutAnEditionFlag()
    {
        const string folder = "Constraints";
        S.Run(() =>
        {
            Add("Constraints");
            Add("Suggested Solutions");
            Func<string> state = () => string.Concat(P.DecisionVars.Select(v => v.Included ? '1' : '0').Concat(P.OutputVars.Select(v => v.Included ? '1' : '0'))
                .Concat(P.Constraints.Select(c => c.Included ? '1' : '0')).Concat(P.SuggestedSolutions.Select(s => s.Included ? '1' : '0')));
            string before = state();
            TreeNode node = F.EditorNode(folder);
            F.SelectNode(node);
            ToolStripItem[] items = F.ContextMenuFor(node).Items.Cast<ToolStripItem>().Where(i => i.Name == "SelectAll" || i.Name == "RemoveAll").ToArray();
            Assert.Equal(2, items.Length);
            Assert.All(items, i => Assert.False(i.Enabled));
            Assert.False(F.InvokeContextMenu(node, "SelectAll"));
            Assert.False(F.InvokeContextMenu(node, "RemoveAll"));
            Assert.Equal(before, state());
        });
        NoFaults();
    }

    // Add on a folder creates a uniquely named, included item shown and selected in the tree; undo removes it.
    [Theory]
    [InlineData("Constraints", "Constraint")]
    [InlineData("Objectives", "Objective")]
    [InlineData("Suggested Solutions", "Suggested Solution")]
    public void AddOnAFolderCreatesAUniquelyNamedItemAndUndoRemovesIt(string folder, string kind)
    {
        S.Run(() =>
        {
            string a = Add(folder), b = Add(folder);
            Assert.StartsWith(kind + " ", a);
            Assert.NotEqual(a, b);
            Assert.Subset(new HashSet<string>(Kids(folder)), new HashSet<string> { a, b });
            Assert.Equal(b, F.EditorTree.SelectedNode.Text); // the new item is selected, its panel and properties shown
            Assert.True(Undo());
            Assert.DoesNotContain(b, Items(folder));
            Assert.DoesNotContain(b, Kids(folder));
            Assert.True(Redo());
            Assert.Contains(b, Kids(folder));
        });
        NoFaults();
    }

    // Dragging an item onto its folder adds a copy under a new name; the dragged item keeps its name
    // (and an active objective stays the active one). Undo removes the copy.
    [Theory]
    [InlineData("Constraints")]
    [InlineData("Objectives")]
    [InlineData("Suggested Solutions")]
    public void DraggingAnItemOntoItsFolderAddsACopyAndKeepsTheSource(string folder)
    {
        S.Run(() =>
        {
            string name = Add(folder);
            if (folder == "Objectives")
            {
                DataGridView g = Grid("Objectives");
                Click(g, 0, Row(g, name));
            }
            string[] before = Items(folder);
            Assert.True(F.DragNode(F.EditorNode(folder, name), F.EditorNode(folder)));
            string copy = Items(folder).Except(before).Single();
            Assert.Contains(name, Items(folder));
            Assert.Subset(new HashSet<string>(Kids(folder)), new HashSet<string> { name, copy });
            if (folder == "Objectives")
                Assert.Equal(new[] { true, false }, new[] { name, copy }.Select(n => P.Objectives.Single(o => o.Name == n).Active));
            Assert.True(Undo());
            Assert.Equal(before, Items(folder));
        });
        NoFaults();
    }

    // A variable or response dragged from the tree onto its grid is included; undo excludes it again.
    [Fact]
    public void DroppingAVariableOrResponseOnItsGridIncludesIt()
    {
        S.Run(() =>
        {
            Assert.Equal(DragDropEffects.Link, DropOnGrid(Grid("Controls"), F.EditorNode("Controls", "Equipment", "Machine (Resource)")));
            Assert.True(Var("Machine").Included);
            Assert.Equal(DragDropEffects.Link, DropOnGrid(Grid("Responses"), F.EditorNode("Responses", "Cost", "Real", "TotalCost (Output)")));
            Assert.True(Out("TotalCost").Included);
            Assert.True(Undo());
            Assert.True(Undo());
            Assert.False(Var("Machine").Included || Out("TotalCost").Included);
        });
        NoFaults();
    }

    // "Add Control From Array" adds the element chosen in the dialog, included, in the tree; choosing it
    // again adds nothing; undo removes it. A response element works the same way.
    [Fact]
    public void AddFromArrayAddsTheChosenElementOnceAndUndoRemovesIt()
    {
        S.Run(() =>
        {
            TreeNode rate = F.EditorNode("Controls", "Data", "Rate[1..3] (Variable)");
            AnswerElementDialog(2);
            Assert.True(F.InvokeContextMenu(rate, "Add Control From Array "));
            Assert.True(Var("Rate[2]").Included);
            Assert.Contains("Rate[2] (Variable)", Kids("Controls", "Data"));
            AnswerElementDialog(2);
            Assert.True(F.InvokeContextMenu(F.EditorNode("Controls", "Data", "Rate[1..3] (Variable)"), "Add Control From Array "));
            Assert.Single(P.DecisionVars, v => v.Name == "Rate[2]");
            AnswerElementDialog(2, 1);
            Assert.True(F.InvokeContextMenu(F.EditorNode("Responses", "Data", "Variable", "UnitCost[1..2,1..2] (Variable)"), "Add Response From Array "));
            Assert.True(Out("UnitCost[2,1]").Included);
            Assert.True(Undo());
            Assert.DoesNotContain(P.OutputVars, v => v.Name == "UnitCost[2,1]");
            Assert.True(Undo());
            Assert.DoesNotContain(P.DecisionVars, v => v.Name == "Rate[2]");
            Assert.DoesNotContain("Rate[2] (Variable)", Kids("Controls", "Data"));
        });
        NoFaults();
    }

    // Add Control From Array, the rules around it: the item is offered only on a whole array, and a cancelled dialog adds nothing.
    [Fact]
    public void AddFromArrayIsOfferedOnlyOnAWholeArrayAndCancelAddsNothing()
    {
        S.Run(() =>
        {
            TreeNode speed = F.EditorNode("Controls", "Controls", "Speed (Variable)");
            F.SelectNode(speed);
            Assert.DoesNotContain(F.ContextMenuFor(speed).Items.Cast<ToolStripItem>(), i => i.Name.StartsWith("Add Control From Array"));
            int n = P.DecisionVars.Count;
            AnswerElementDialog(null);
            Assert.True(F.InvokeContextMenu(F.EditorNode("Controls", "Data", "UnitCost[1..2,1..2] (Variable)"), "Add Control From Array "));
            Assert.Null(S.OnModal);
            Assert.Equal(n, P.DecisionVars.Count);
        });
        NoFaults();
    }

    // Edit/Undo steps back through a sequence of edits of several kinds and Edit/Redo replays it.
    [Fact]
    public void UndoAndRedoStepThroughASequenceOfEdits()
    {
        S.Run(() =>
        {
            Func<string> state = () => string.Join("|", Var("Speed").Included, string.Join(",", Items("Constraints")), Var("Speed").LowerBound);
            string s0 = state();
            DataGridView g = Grid("Controls");
            Click(g, 0, Row(g, "Speed"));
            string s1 = state();
            string c = Add("Constraints");
            string s2 = state();
            g = Grid("Controls");
            Type(g, Col(g, "Lower Bound"), Row(g, "Speed"), "0.95", Col(g, "Name"));
            string s3 = state();
            Assert.Equal(4, new[] { s0, s1, s2, s3 }.Distinct().Count());
            Assert.True(Undo()); Assert.Equal(s2, state());
            Assert.True(Undo()); Assert.Equal(s1, state());
            Assert.True(Undo()); Assert.Equal(s0, state());
            Assert.True(Redo()); Assert.Equal(s1, state());
            Assert.True(Redo()); Assert.Equal(s2, state());
            Assert.True(Redo()); Assert.Equal(s3, state());
            Assert.False(Redo());
            Assert.True(Undo() && Undo() && Undo());
            Assert.Equal(s0, state());
        });
        NoFaults();
    }

    // "Properties" on a node brings the property window forward showing that node's properties.
    [Fact]
    public void PropertiesMenuFocusesThePropertyWindowOnTheNode()
    {
        S.Run(() =>
        {
            string name = Add("Constraints");
            F.EditorTree.Focus();
            Assert.False(F.Properties.ContainsFocus);
            Assert.True(F.InvokeContextMenu(F.EditorNode("Constraints", name), "Properties"));
            Assert.True(F.Properties.ContainsFocus);
            Assert.Equal(name, TypeDescriptorName());
        });
        NoFaults();
    }

    private string TypeDescriptorName()
    {
        return (string)System.ComponentModel.TypeDescriptor.GetProperties(F.Properties.SelectedObject)["Name"].GetValue(F.Properties.SelectedObject);
    }
}

/// <summary>The editing operations on the results of a short run: best solutions pasted or dropped as suggested solutions.</summary>
public class EditingResultsTests : EditingTestsBase, IClassFixture<ShellSession>
{
    public EditingResultsTests(ShellSession session) : base(session) { S.Run(EnsureResults); }

    // Maximize [Served] over Clerk and Machine, five simulations.
    private void EnsureResults()
    {
        if (P.BestSolutions.Count > 0)
            return;
        foreach (string[] node in new[] { new[] { "Controls", "Staff", "Clerk (Resource)" }, new[] { "Controls", "Equipment", "Machine (Resource)" }, new[] { "Responses", "Throughput", "Real", "Served (Counter)" } })
        {
            F.SelectNode(F.EditorNode(node));
            F.SetProperty("Included", true);
        }
        F.SelectNode(F.EditorNode("Objectives", Add("Objectives")));
        S.OnModal = f =>
        {
            Control[] text = f.Controls.Find("ExprTxt", true);
            if (text.Length == 0)
                return false;
            S.OnModal = null;
            text[0].Text = "[Served]";
            f.BeginInvoke(new Action(((Button)f.Controls.Find("BtnOK", true)[0]).PerformClick));
            return true;
        };
        F.EditProperty("Expression");
        F.SetProperty("Included", true);
        F.SelectNode(F.EditorNode());
        F.SetProperty("UseNumberOfSimulations", true);
        F.SetProperty("NumberOfSimulations", 5);
        Assert.True(F.InvokeMenu("Run/Go"));
        Assert.NotEmpty(P.BestSolutions);
    }

    private string[] Best() { return Kids("Best Solutions"); }

    private double[] Values(SuggestedSolution s) { return new[] { "Clerk", "Machine" }.Select(n => s.GetValue(Var(n).VarID)).ToArray(); }

    private double[] Values(BestSolution b)
    {
        var sol = Oe.Opt.GetNthBestSolution(int.Parse(b.strSolution));
        return new[] { "Clerk", "Machine" }.Select(n => sol.GetVariableValue(b.m_listDecVar.Single(v => v.Name == n).OptQuestVar)).ToArray();
    }

    // Copy by drag, best solutions: dragging one onto the Suggested Solutions folder adds it with its values, once; undo
    // removes it and makes it draggable again.
    [Fact]
    public void PastingABestSolutionAddsItOnceAsASuggestedSolution()
    {
        S.Run(() =>
        {
            string node = Best()[0];
            BestSolution best = P.BestSolutions.Single(b => b.Name == node);
            string[] before = Items("Suggested Solutions");
            Assert.True(F.DragNode(F.EditorNode("Best Solutions", node), F.EditorNode("Suggested Solutions")));
            SuggestedSolution pasted = P.SuggestedSolutions.Single(s => !before.Contains(s.Name));
            Assert.Equal("Simulation " + best.strSimulation, pasted.Name);
            Assert.Equal(Values(best), Values(pasted));
            Assert.Contains(pasted.Name, Kids("Suggested Solutions"));
            Assert.False(F.DragNode(F.EditorNode("Best Solutions", node), F.EditorNode("Suggested Solutions")));
            Assert.True(Undo());
            Assert.Equal(before, Items("Suggested Solutions"));
            Assert.True(F.DragNode(F.EditorNode("Best Solutions", node), F.EditorNode("Suggested Solutions")));
            Assert.True(Undo());
        });
        NoFaults();
    }

    // Drop on a grid, best solutions: one dropped on the Suggested Solutions grid becomes an included row of that grid.
    [Fact]
    public void DroppingABestSolutionOnTheSuggestedSolutionsGridAddsARow()
    {
        S.Run(() =>
        {
            string node = Best()[1];
            string name = "Simulation " + P.BestSolutions.Single(b => b.Name == node).strSimulation;
            DataGridView g = Grid("Suggested Solutions");
            Assert.Equal(DragDropEffects.Copy, DropOnGrid(g, F.EditorNode("Best Solutions", node)));
            Assert.True(P.SuggestedSolutions.Single(s => s.Name == name).Included);
            Assert.True(Convert.ToBoolean(g[0, Row(g, name)].Value));
            Assert.True(Undo());
            Assert.DoesNotContain(name, Items("Suggested Solutions"));
            Assert.DoesNotContain(g.Rows.Cast<DataGridViewRow>(), r => Convert.ToString(r.Cells[1].Value) == name);
        });
        NoFaults();
    }

    // Include, best solutions grid: the include checkbox marks the solution at the click.
    [Fact]
    public void IncludeCheckboxOfTheBestSolutionsGridActsOnTheClick()
    {
        S.Run(() =>
        {
            DataGridView g = Grid("Best Solutions");
            BestSolution best = P.BestSolutions.Single(b => b.strSimulation == Convert.ToString(g[Col(g, "Simulation"), 0].Value));
            bool was = best.bInclude;
            Click(g, 0, 0);
            Assert.Equal(!was, best.bInclude);
            Assert.True(Undo());
            Assert.Equal(was, best.bInclude);
        });
        NoFaults();
    }
}
