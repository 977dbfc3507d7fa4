using System.Reflection;
using Xunit;

public class BuildTests
{
    [Fact]
    public void PluginAssemblyLoads()
    {
        Assert.Equal("OptimizationPlugin", Assembly.Load("OptimizationPlugin").GetName().Name);
    }
}
