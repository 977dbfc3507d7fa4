// Stands in for the host's data-store interfaces, the model document objects and the edition flags (ELDENIA.DataStore.Engine, ELDENIA.Arena3D.Design, ELDENIA.Edgtr).
using System;
using System.Collections.Generic;
using System.Security;

namespace ELDENIA
{
    /// <summary>Edition flags of the host. The stand-in has no edition licence: every flag is false and nothing sets them.</summary>
    public class Edgtr
    {
        public static Edgtr Inst { get; } = new Edgtr();
        public bool Bed { get; }
        public bool Red { get; }
        public bool Niedu { get; }
        public bool Sedu { get; }
        public bool Nied { get; }
    }
}

namespace ELDENIA.DataStore.Engine
{
    /// <summary>A data object of the model document.</summary>
    public interface IMember
    {
        string ID { get; }
        string Name { get; set; }
        object Owner { get; }
        object Root { get; }
        bool IsUsed { get; }
        string[] IsUsedBy { get; }
        void Remove();
    }
}

namespace ELDENIA.Arena3D.Design
{
    using ELDENIA.DataStore.Engine;

    /// <summary>The model document: holds the optimizations defined on the model.</summary>
    public class Visualization : IMember
    {
        public Visualization(string id, string name) { ID = id; Name = name; }

        public string ID { get; }
        public string Name { get; set; }
        public object Owner { get { return null; } }
        public object Root { get { return this; } }
        public bool IsUsed { get { return false; } }
        public string[] IsUsedBy { get { return new string[0]; } }
        public void Remove() { }

        public List<Optimization> Optimizations { get; } = new List<Optimization>();

        /// <summary>Adds a new optimization; a null id gets a fresh unique one.</summary>
        public Optimization AddOptimization(string id, string name)
        {
            var opt = new Optimization(this, id ?? Guid.NewGuid().ToString("N"), name);
            Optimizations.Add(opt);
            return opt;
        }
    }

    /// <summary>An optimization of the model document; OptQuestData holds its problem XML.</summary>
    public class Optimization : IMember
    {
        internal Optimization(Visualization root, string id, string name) { Root = root; ID = id; Name = name; }

        public string ID { get; }
        public string Name { get; set; }
        public string OptQuestData { get; set; }
        public object Root { get; }
        public object Owner { get { return Root; } }
        public bool IsUsed { get { return false; } }
        public string[] IsUsedBy { get { return new string[0]; } }

        public void Remove() { ((Visualization)Root).Optimizations.Remove(this); }

        /// <summary>The optimization as text for a drag or clipboard transfer.</summary>
        public string CreateXferString()
        {
            return string.Format("<Optimization ID=\"{0}\" Name=\"{1}\">{2}</Optimization>",
                SecurityElement.Escape(ID), SecurityElement.Escape(Name), SecurityElement.Escape(OptQuestData ?? ""));
        }
    }
}
