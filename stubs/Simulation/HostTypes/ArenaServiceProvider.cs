// Stands in for the host's simulation service and the model document's business class (ELDENIA.Arena.UI.Services.Visualization).
using System.Collections.Generic;
using System.Linq;
using Arena;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.ADK.UI.Services;
using ELDENIA.Arena.SimanDataProvider;
using ELDENIA.Arena.UI.Visualization.ExpressionBuilderLib;
using ELDENIA.Arena.UI.Visualization.States;
using ELDENIA.Arena3D.Design;
using DesignVisualization = ELDENIA.Arena3D.Design.Visualization;

namespace ELDENIA.Arena.UI.Services.Visualization
{
    [ServiceProvider(ServiceStartup.ATStartup)]
    public class ArenaServiceProvider
    {
        // Model item kind held by each SimanObjectSpace, in the enum's order.
        private static readonly string[] s_kinds = { "Resource", "Variable", "DStat", "CStat", "Output", "Tally", "Counter" };
        private RunMode m_runMode = RunMode.reset;

        public ArenaServiceProvider()
        {
            CStateServiceProvider.Instance.SubscribeState(s => m_runMode = ((Visualization_SimulationMode)s).Mode, typeof(Visualization_SimulationMode));
        }

        public static ArenaServiceProvider Instance
        {
            get { return (ArenaServiceProvider)CServiceManager.Instance.Services[typeof(ArenaServiceProvider)]; }
        }

        public ArenaObject Application { get; } = new ArenaObject();
        /// <summary>The open model and its document (null before OpenModel).</summary>
        public Model Model { get; private set; }
        public DesignVisualization Document { get; private set; }

        public bool IsSimulationStopped() { return m_runMode == RunMode.reset; }
        public RunMode GetRunMode() { return m_runMode; }
        public ExprnBldrSymbols GetExpressionSymbols() { return new ExprnBldrSymbols(); }

        /// <summary>Opens a model file as the application's model and as the document (its optimizations included).</summary>
        public Model OpenModel(string path)
        {
            Model = Application.OpenModel(path);
            Document = new DesignVisualization(Model.Name, Model.Name);
            foreach (string[] o in Model.Optimizations)
                Document.AddOptimization(o[0], o[1]).OptQuestData = o[2];
            CDataAccessServiceProvider.Instance.DocumentPort.DocumentRoot = new BCVisualization(Document);
            CDataAccessServiceProvider.Instance.DocumentPort.DocumentFullName = Model.FullName;
            return Model;
        }

        /// <summary>Writes the model file back with the document's optimizations and their OptQuestData.</summary>
        public void SaveModel()
        {
            Model.Optimizations.Clear();
            foreach (Optimization o in Document.Optimizations)
                Model.Optimizations.Add(new string[] { o.ID, o.Name, o.OptQuestData });
            Model.Save();
        }

        /// <summary>
        /// Per request row {SimanObjectSpace, column names…} the open model's items of that space, in file order:
        /// [0] the name, then one cell (see Utility) per requested column.
        /// </summary>
        public List<List<string[]>> GetSimanObjectsList(object[] requests)
        {
            List<List<string[]>> result = new List<List<string[]>>();
            if (Model == null)
                return result;
            foreach (object[] request in requests)
            {
                string kind = s_kinds[(int)(SimanObjectSpace)request[0]];
                result.Add(Model.Items.Where(i => i.Kind == kind)
                    .Select(i => new string[] { i.Name }.Concat(request.Skip(1).Select(c => Cell(i, (string)c))).ToArray()).ToList());
            }
            return result;
        }

        private static string Cell(ModelItem item, string column)
        {
            switch (column)
            {
                case "Name": return Utility.DataToXML(item.Name);
                case "Category": case "Category Type": return Utility.DataToXML(item.Category);
                case "Data Type": return Utility.DataToXML(item.DataType);
                case "Capacity or Schedule": return Utility.DataToXML("Capacity");
                case "Integer or Sched Id": return Utility.DataToXML(item.Values[0].ToString("R", System.Globalization.CultureInfo.InvariantCulture));
                case "1-D Array Index": return Utility.DimensionToXML(item.Dim1);
                case "2-D Array Index": return Utility.DimensionToXML(item.Dim2);
                case "Initial Values": return Utility.InitValuesToXML(item.Values, item.Dim2 > 0 ? item.Dim2 : System.Math.Max(item.Dim1, 1));
                default: return Utility.DataToXML(""); // Clear Option, Process ID: not in the model file
            }
        }
    }

    /// <summary>The model document's business class; its children are the optimizations' business classes.</summary>
    [BusinessClass("ELDENIA.Arena3D.Design.Visualization")]
    public class BCVisualization : BCExplorerBase
    {
        public BCVisualization(DesignVisualization visualization) : base(new DataMemberInfo(visualization)) { }
        public BCVisualization(DataMemberInfo data) : base(data) { }

        public IModel ArenaModel
        {
            get { return ArenaServiceProvider.Instance.Document == Data ? ArenaServiceProvider.Instance.Model : null; }
        }

        public override BCExplorerBase[] GetChildren()
        {
            return ((DesignVisualization)Data).Optimizations.Select(o => Registry.CreateBusinessClass(o)).Where(bc => bc != null).ToArray();
        }
    }
}
