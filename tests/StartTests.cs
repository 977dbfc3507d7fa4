// The start: the window opens on the sample model and lists its optimization.
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class StartTests : IClassFixture<ShellSession>
{
    private readonly ShellSession m_session;

    public StartTests(ShellSession session) { m_session = session; }

    [Fact]
    public void WindowOpensOnTheSampleModelAndListsItsOptimization()
    {
        Assert.True(m_session.Run(() => m_session.Form.Visible));
        Assert.Equal(new[] { "Optimization 1" }, m_session.Run(() => m_session.Form.DocumentTree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray()));
        Assert.Empty(m_session.Errors);
    }
}
