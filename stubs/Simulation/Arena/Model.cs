// Stands in for the simulation runtime's model (IModel, IModelPI); reads and writes the stand-in's XML model file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Arena
{
    public interface IModelPI { }

    public interface IModel
    {
        smStateType State { get; }
        string Name { get; }
        string FullName { get; }
        bool QuietMode { get; set; }
        bool BatchMode { get; set; }
        bool PauseBetweenReplications { get; set; }
        bool RunInFullScreenMode { get; set; }
        string ReplicationLength { get; }
        int PreviousReplications { get; set; }
        IModelPI ModelLogic { get; }
        bool AreDemoLimitsExceeded { get; }
        SIMAN SIMAN { get; }
        void StartOver();
        void End();
        void Step();
        void Go(smGoType type);
        void Activate();
    }

    /// <summary>
    /// A model file: root &lt;Model Name ReplicationLength&gt; holding &lt;Resource&gt;, &lt;Variable&gt;,
    /// &lt;Counter&gt;, &lt;Tally&gt;, &lt;DStat&gt;, &lt;CStat&gt;, &lt;Output&gt; items (ModelItem) and
    /// &lt;Optimization ID Name&gt;stored problem text&lt;/Optimization&gt;.
    /// </summary>
    public class Model : IModel, IModelPI
    {
        /// <summary>Most symbols (resources, variable elements, outputs) a model may have in demo mode.</summary>
        public const int DemoLimit = 50;

        private readonly ArenaObject m_app;
        private readonly XDocument m_doc;
        private int m_repsSinceStartOver;

        public Model(ArenaObject app, string path)
        {
            m_app = app;
            FullName = Path.GetFullPath(path);
            m_doc = XDocument.Load(FullName);
            Name = (string)m_doc.Root.Attribute("Name");
            ReplicationLength = (string)m_doc.Root.Attribute("ReplicationLength");
            foreach (XElement e in m_doc.Root.Elements())
            {
                if (e.Name == "Optimization")
                    Optimizations.Add(new string[] { (string)e.Attribute("ID"), (string)e.Attribute("Name"), e.Value });
                else
                    Items.Add(new ModelItem(e));
            }
            SIMAN = new SIMAN(Items, ReplicationLength);
        }

        public List<ModelItem> Items { get; } = new List<ModelItem>();
        /// <summary>The model's optimizations as {ID, Name, stored problem text}; written back by Save.</summary>
        public List<string[]> Optimizations { get; } = new List<string[]>();
        public smStateType State { get; private set; } = smStateType.smStateInit;
        public string Name { get; private set; }
        public string FullName { get; private set; }
        public bool QuietMode { get; set; }
        public bool BatchMode { get; set; }
        public bool PauseBetweenReplications { get; set; }
        public bool RunInFullScreenMode { get; set; }
        public string ReplicationLength { get; private set; }
        /// <summary>Replications already done: the next replication uses stream PreviousReplications + replications since StartOver + 1.</summary>
        public int PreviousReplications { get; set; }
        public IModelPI ModelLogic { get { return this; } }
        public bool AreDemoLimitsExceeded { get { return SIMAN.SymbolCount > DemoLimit; } }
        public SIMAN SIMAN { get; private set; }

        public void StartOver()
        {
            SIMAN.Initialize();
            m_repsSinceStartOver = 0;
            State = smStateType.smStateReady;
            m_app.Notify(38);
        }

        public void End()
        {
            State = smStateType.smStateInit;
        }

        public void Step()
        {
            m_app.Notify(20);
        }

        /// <summary>Runs exactly one replication with the current control values.</summary>
        public void Go(smGoType type)
        {
            if (State == smStateType.smStateInit)
                StartOver();
            m_repsSinceStartOver++;
            SIMAN.Replicate(PreviousReplications + m_repsSinceStartOver, m_repsSinceStartOver);
            m_app.Notify(13);
        }

        public void Activate()
        {
            m_app.ActiveModel = this;
        }

        public void Save()
        {
            m_doc.Root.Elements("Optimization").Remove();
            foreach (string[] o in Optimizations)
                m_doc.Root.Add(new XElement("Optimization", new XAttribute("ID", o[0] ?? ""), new XAttribute("Name", o[1] ?? ""), o[2] ?? ""));
            m_doc.Save(FullName);
        }
    }

    /// <summary>
    /// One model item; the element name is its Kind. Attributes: Name, Category; Resource: Capacity;
    /// Variable: DataType (default Real), Dim1/Dim2 (sizes, indices from 1), Values (space separated, row by row);
    /// outputs: DataType, Formula (over resource and variable names, elements as Name[i] or Name[i,j]),
    /// Noise (half-width of a uniform random term drawn per replication).
    /// </summary>
    public class ModelItem
    {
        public ModelItem(XElement e)
        {
            Kind = e.Name.LocalName;
            Name = (string)e.Attribute("Name");
            Category = (string)e.Attribute("Category") ?? "";
            DataType = (string)e.Attribute("DataType") ?? "Real";
            Dim1 = (int?)e.Attribute("Dim1") ?? 0;
            Dim2 = (int?)e.Attribute("Dim2") ?? 0;
            Formula = (string)e.Attribute("Formula");
            Noise = (double?)e.Attribute("Noise") ?? 0;
            string values = (string)(e.Attribute("Values") ?? e.Attribute("Capacity")) ?? "";
            Values = values.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            if (Formula == null && Values.Length != Size)
                throw new InvalidDataException(Kind + " " + Name + " needs " + Size + " value(s)");
        }

        public string Kind { get; private set; }
        public string Name { get; private set; }
        public string Category { get; private set; }
        public string DataType { get; private set; }
        public int Dim1 { get; private set; }
        public int Dim2 { get; private set; }
        public double[] Values { get; private set; }
        public string Formula { get; private set; }
        public double Noise { get; private set; }
        public int Size { get { return Formula != null ? 1 : Math.Max(Dim1, 1) * Math.Max(Dim2, 1); } }
    }
}
