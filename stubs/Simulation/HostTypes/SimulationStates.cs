// Stands in for the host's expression-builder symbols and the simulation-mode state (ELDENIA.Arena.UI.Visualization.ExpressionBuilderLib, .States).
using System.Collections.Generic;
using ELDENIA.ADK.UI.States;
using ELDENIA.Arena.SimanDataProvider;

namespace ELDENIA.Arena.UI.Visualization.ExpressionBuilderLib
{
    public enum SemanticType { None }

    public class ExprnBldrSymbol
    {
        public SemanticType SemanticType { get; set; }
        public string Expression { get; set; }
        public string Category { get; set; }
        public string ProcessID { get; set; }
        public string DataTypeName { get; set; }
    }

    /// <summary>Expression-builder symbols beyond the SIMAN objects; the stand-in's model file has none.</summary>
    public class ExprnBldrSymbols
    {
        public List<ExprnBldrSymbol> Variables { get; } = new List<ExprnBldrSymbol>();
    }
}

namespace ELDENIA.Arena.UI.Visualization.States
{
    /// <summary>Posted when the simulation enters a run mode (reset: back to editing); ArenaServiceProvider follows it.</summary>
    public class Visualization_SimulationMode : StateBase
    {
        public Visualization_SimulationMode(RunMode mode) { Mode = mode; }
        public RunMode Mode { get; private set; }
    }
}
