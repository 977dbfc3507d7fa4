// The list panels that are not run panels: the Controls, Responses, Constraints, Objectives and
// Suggested Solutions grids, driven by clicks, typing, keys and drops as a user does.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ELDENIA.Arena.UI.Visualization;
using Xunit;

public class PanelTests : EditorTestBase
{
    public PanelTests(ShellSession session) : base(session) { }

    /// <summary>The back colour each visible cell of the row is painted with.</summary>
    private static Color[] Colours(DataGridView g, int row)
    {
        var colours = new Dictionary<int, Color>();
        DataGridViewCellPaintingEventHandler h = (s, e) => { if (e.RowIndex == row && e.ColumnIndex >= 0) colours[e.ColumnIndex] = e.CellStyle.BackColor; };
        g.CellPainting += h;
        g.Invalidate();
        g.Update();
        g.CellPainting -= h;
        return g.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => colours[c.Index]).ToArray();
    }

    // Controls grid: the include box and the inline edits of bounds, suggested value, step, description and type
    // change the variable, each as one step that can be undone.
    [Fact]
    public void ControlsGridIncludesAndEditsAVariableUndoably()
    {
        Ui(() =>
        {
            Fresh();
            DataGridView g = Show("Controls");
            DecisionVariable clerk = Var("Clerk");
            bool included = clerk.Included;
            Func<int> row = () => Row(g, "Clerk", 2);
            Click(g, 0, row());
            Assert.Equal(!included, clerk.Included);
            Type(g, Col(g, "Lower Bound"), row(), "1");
            Type(g, Col(g, "Upper Bound"), row(), "5");
            Type(g, Col(g, "Step"), row(), "2");
            Type(g, Col(g, "Description"), row(), "Staff size");
            g.CurrentCell = g[Col(g, "Type"), row()];
            All(Editor.m_CurControl).OfType<ComboBox>().Single().SelectedIndex = 3;
            Assert.Equal(new object[] { 1.0, 3.0, 5.0, 2.0, "Staff size", "Integer" },
                new object[] { clerk.LowerBound, clerk.SuggestedValue, clerk.UpperBound, clerk.DiscreteStepSize, clerk.Description, clerk.TypeAsString });
            Assert.Equal(!included + ",Staff,Clerk,Resource,Integer,1,3,5,2,Staff size", Rows(g)[row()]);
            for (int i = 0; i < 6; i++)
                Assert.True(Undo());
            Assert.Equal(new object[] { included, 2.0, 3.0, 4.0, 1.0, "", "Discrete" },
                new object[] { clerk.Included, clerk.LowerBound, clerk.SuggestedValue, clerk.UpperBound, clerk.DiscreteStepSize, clerk.Description, clerk.TypeAsString });
            Assert.Equal(included + ",Staff,Clerk,Resource,Discrete,2,3,4,1,", Rows(g)[row()]);
            Assert.True(S.Errors.Count == 0, string.Join("\n", S.Errors));
        });
    }

    // Controls grid rules: a suggested value off bounds is reported and paints its row yellow (but the include box);
    // an integer bound with a fraction is refused; a whole array can neither be included nor edited, its box greyed.
    [Fact]
    public void ControlsGridFlagsOrRefusesValuesThatBreakTheRules()
    {
        Ui(() =>
        {
            Fresh();
            DataGridView g = Show("Controls");
            DecisionVariable machine = Var("Machine"), rate = Var("Rate[1..3]");
            S.Messages.Clear();
            Type(g, Col(g, "Suggested Value"), Row(g, "Machine", 2), "9");
            Assert.Single(S.Messages);
            Assert.False(machine.Valid);
            Color[] colours = Colours(g, Row(g, "Machine", 2));
            Assert.NotEqual(Color.Yellow, colours[0]);
            Assert.All(colours.Skip(1), c => Assert.Equal(Color.Yellow, c));
            Assert.True(Undo());
            Assert.True(machine.Valid);
            Assert.All(Colours(g, Row(g, "Machine", 2)), c => Assert.NotEqual(Color.Yellow, c));

            g.CurrentCell = g[Col(g, "Type"), Row(g, "Machine", 2)];
            All(Editor.m_CurControl).OfType<ComboBox>().Single().SelectedIndex = 3;
            S.Messages.Clear();
            Type(g, Col(g, "Lower Bound"), Row(g, "Machine", 2), "1.5");
            Assert.Single(S.Messages);
            Assert.Equal(1.0, machine.LowerBound);
            Assert.Equal("1", Convert.ToString(g[Col(g, "Lower Bound"), Row(g, "Machine", 2)].Value));
            Assert.True(Undo());
            Assert.Equal("Discrete", machine.TypeAsString);

            // The same rule where the decimal separator is a comma: Speed's fractional bounds keep it invalid as an integer.
            DecisionVariable speed = Var("Speed");
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                S.Messages.Clear();
                g.CurrentCell = g[Col(g, "Type"), Row(g, "Speed", 2)];
                All(Editor.m_CurControl).OfType<ComboBox>().Single().SelectedIndex = 3;
                Assert.Single(S.Messages);
                Assert.False(speed.Valid);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.True(Undo());
            Assert.Equal("Continuous", speed.TypeAsString);

            int r = Row(g, "Rate[1..3]", 2);
            Click(g, 0, r);
            Assert.False(rate.Included);
            Assert.Equal(Color.LightGray, Colours(g, r)[0]);
            g.CurrentCell = g[Col(g, "Lower Bound"), r];
            Assert.False(g.BeginEdit(true));
        });
    }

    // Controls grid: a variable dragged from the tree onto the grid is included (undoably); an included one or a
    // whole array is not accepted.
    [Fact]
    public void DraggingAVariableOntoTheControlsGridIncludesIt()
    {
        Ui(() =>
        {
            Fresh();
            DataGridView g = Show("Controls");
            DecisionVariable speed = Var("Speed");
            if (speed.Included)
                Click(g, 0, Row(g, "Speed", 2));
            Assert.Equal(DragDropEffects.Link, DragOnto(g, "Controls", "Controls", "Speed (Variable)"));
            Assert.True(speed.Included);
            Assert.StartsWith("True,", Rows(g)[Row(g, "Speed", 2)]);
            Assert.Equal(DragDropEffects.None, DragOnto(g, "Controls", "Controls", "Speed (Variable)"));
            Assert.Equal(DragDropEffects.None, DragOnto(g, "Controls", "Data", "Rate[1..3] (Variable)"));
            Assert.True(Undo());
            Assert.False(speed.Included);
        });
    }

    // Responses grid: the include box includes a response undoably (no error boxes under Mono); a category, a data
    // type and a single response each filter the grid and hide the columns that became constant.
    [Fact]
    public void ResponsesGridIncludesAndFiltersByTheSelectedNode()
    {
        Ui(() =>
        {
            Fresh();
            DataGridView g = Show("Responses");
            OutputVariable served = Output("Served");
            bool included = served.Included;
            Click(g, 0, Row(g, "Served", 3));
            Assert.Equal(!included, served.Included);
            Assert.Equal(!included, Convert.ToBoolean(g[0, Row(g, "Served", 3)].Value));
            Click(g, 0, Row(g, "Served", 3));
            Assert.Equal(included, served.Included);
            Assert.True(Undo());
            Assert.True(Undo());
            Assert.Equal(included, served.Included);
            Assert.Empty(S.Errors);
            Assert.DoesNotContain(S.Messages, m => m.Contains("NullReference"));

            g = Show("Responses", "Service");
            Assert.Equal(new[] { "False,Real,QueueLength,Discrete-Change", "False,Real,Utilization,Continuous-Change", "False,Real,WaitTime,Tally" }, Rows(g));
            g = Show("Responses", "Service", "Real");
            Assert.Equal(new[] { "QueueLength", "Utilization", "WaitTime" }, Rows(g).Select(r => r.Split(',')[1]));
            g = Show("Responses", "Service", "Real", "WaitTime (Tally)");
            Assert.Equal(new[] { "False,WaitTime,Tally" }, Rows(g));

            g = Show("Responses");
            Click(g, 0, Row(g, "Rate[1..3]", 3));
            Assert.False(Output("Rate[1..3]").Included);
        });
    }

    // Constraints grid: include, rename and description edits go to the constraint and can be undone; a blank or a
    // duplicate name is refused.
    [Fact]
    public void ConstraintsGridEditsAConstraintUndoably()
    {
        Ui(() =>
        {
            Fresh();
            F.OpenEditor("Optimization 1");
            Constraint first = Add("Constraints", p => p.Constraints), second = Add("Constraints", p => p.Constraints);
            DataGridView g = Show("Constraints");
            string name = first.Name;
            Click(g, 0, Row(g, name, 1));
            Assert.False(first.Included);
            Assert.True(Undo());
            Click(g, 0, Row(g, name, 1));
            Assert.False(first.Included);
            Type(g, 1, Row(g, name, 1), "Budget");
            Assert.Equal("Budget", first.Name);
            Assert.Contains("Budget", Children("Constraints"));
            Type(g, 3, Row(g, "Budget", 1), "cost cap");
            Assert.Equal("cost cap", first.Description);
            S.Messages.Clear();
            Type(g, 1, Row(g, "Budget", 1), second.Name);
            Assert.Single(S.Messages);
            Type(g, 1, Row(g, "Budget", 1), " ");
            Assert.Equal("Budget", first.Name);
            Assert.Equal("Budget", Convert.ToString(g[1, Row(g, "Budget", 1)].Value));
            for (int i = 0; i < 3; i++)
                Assert.True(Undo());
            Assert.Equal(new object[] { name, "", true }, new object[] { first.Name, first.Description, first.Included });
            Assert.StartsWith("True," + name, Rows(g)[Row(g, name, 1)]);
            Assert.True(Undo());
            Assert.True(Undo());
        });
    }

    // Objectives grid: the include box makes one objective the active one (the other is cleared); rename and goal
    // edits can be undone.
    [Fact]
    public void ObjectivesGridKeepsOneActiveObjectiveUndoably()
    {
        Ui(() =>
        {
            Fresh();
            F.OpenEditor("Optimization 1");
            Objective a = Add("Objectives", p => p.Objectives), b = Add("Objectives", p => p.Objectives);
            DataGridView g = Show("Objectives");
            Click(g, 0, Row(g, a.Name, 1));
            Assert.True(a.Active);
            Click(g, 0, Row(g, b.Name, 1));
            Assert.Equal(new[] { false, true }, new[] { a.Active, b.Active });
            Assert.Equal(new[] { "False", "True" }, new[] { a, b }.Select(o => Rows(g)[Row(g, o.Name, 1)].Split(',')[0]));
            string name = b.Name;
            Type(g, 1, Row(g, name, 1), "Throughput");
            Assert.Equal("Throughput", b.Name);
            Assert.True(Undo());
            Assert.Equal(name, b.Name);
            Assert.True(Undo());
            Assert.Equal(new[] { true, false }, new[] { a.Active, b.Active });
            Assert.True(Undo());
            Assert.False(a.Active);
            Assert.True(Undo());
            Assert.True(Undo());
        });
    }

    // Suggested solutions grid: include, rename and value edits change the solution; a value off bounds shows
    // "Bad Value" in a yellow status; Delete removes the row; all can be undone.
    [Fact]
    public void SuggestedSolutionsGridEditsChecksAndDeletesASolution()
    {
        Ui(() =>
        {
            Fresh();
            DataGridView g = Show("Controls");
            foreach (string v in new[] { "Clerk", "Machine" })
                if (!Var(v).Included)
                    Click(g, 0, Row(g, v, 2));
            SuggestedSolution sol = Add("Suggested Solutions", p => p.SuggestedSolutions);
            g = Show("Suggested Solutions");
            string name = sol.Name;
            Func<int> row = () => Row(g, sol.Name, 1);
            Click(g, 0, row());
            Assert.False(sol.Included);
            Type(g, 1, row(), "Lean");
            Assert.Equal("Lean", sol.Name);
            Type(g, Col(g, "Clerk"), row(), "4");
            Assert.Equal(4, sol.GetValue(Var("Clerk").VarID));
            Assert.Equal("False,Lean,Feasible,4,2", Rows(g)[row()]);
            S.Messages.Clear();
            Type(g, Col(g, "Clerk"), row(), "9");
            Assert.NotEmpty(S.Messages);
            Assert.Equal("False,Lean,Bad Value,9,2", Rows(g)[row()]);
            Assert.Equal(Color.Yellow, Colours(g, row())[2]);
            Assert.Equal(Color.Yellow, Colours(g, row())[3]);
            Assert.True(Undo());
            Assert.Equal("False,Lean,Feasible,4,2", Rows(g)[row()]);

            g.ClearSelection();
            g.Rows[row()].Selected = true;
            Key(g, Keys.Delete);
            Assert.DoesNotContain(sol, Problem.SuggestedSolutions);
            Assert.DoesNotContain("Lean", Rows(g).Select(r => r.Split(',')[1]));
            Assert.True(Undo());
            Assert.Contains(sol, Problem.SuggestedSolutions);
            for (int i = 0; i < 4; i++)
                Assert.True(Undo());
            Assert.Equal(new object[] { name, true, 3.0 }, new object[] { sol.Name, sol.Included, sol.GetValue(Var("Clerk").VarID) });
            Assert.True(Undo());
            Assert.DoesNotContain(S.Messages, m => m.Contains("Exception"));
        });
    }
}
