// Stands in for the simulation runtime's SIMAN object: symbol table, control setters and output getters of a model.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Arena
{
    public class SIMAN
    {
        // One symbol per resource, variable element (row by row) and output, numbered from 1 in file order.
        private readonly List<ModelItem> m_item = new List<ModelItem>();
        private readonly List<int> m_element = new List<int>();
        private double[] m_initial, m_current, m_stat;
        private readonly DataTable m_calc = new DataTable();

        internal SIMAN(List<ModelItem> items, string replicationLength)
        {
            foreach (ModelItem item in items)
                for (int k = 0; k < item.Size; k++)
                {
                    m_item.Add(item);
                    m_element.Add(k);
                }
            double length;
            RunEndTime = double.TryParse(replicationLength, NumberStyles.Float, CultureInfo.InvariantCulture, out length) ? length : 1.0E20;
            InitializeStatisticsBetweenReplications = true;
            Initialize();
        }

        public double RunEndTime { get; set; }
        public bool InitializeStatisticsBetweenReplications { get; set; }
        public int RunMaximumReplications { get; set; }
        internal int SymbolCount { get { return m_item.Count; } }

        /// <summary>Symbol of a scalar (0, 0), a 1-D element (i, 0) or a 2-D element (i, j); names ignore case.</summary>
        public int SymbolNumber(string name, int i1, int i2)
        {
            int sym = Find(name, i1, i2);
            if (sym < 0)
                throw new ArgumentException("No symbol " + name + "[" + i1 + "," + i2 + "]");
            return sym + 1;
        }

        public void SetInitialResourceCapacityFractional(int sym, double v) { m_initial[Check(sym, "Resource")] = v; }
        public void SetResourceCapacityFractional(int sym, double v) { m_current[Check(sym, "Resource")] = v; }
        public void SetInitialVariableArrayValue(int sym, double v) { m_initial[Check(sym, "Variable")] = v; }
        public void SetVariableArrayValue(int sym, double v) { m_current[Check(sym, "Variable")] = v; }
        public double GetVariableArrayVal(int sym) { return m_current[Check(sym, "Variable")]; }
        public double CounterValue(int sym) { return m_stat[Check(sym, "Counter")]; }
        public double TallyAverage(int sym) { return m_stat[Check(sym, "Tally")]; }
        public double DStatAverage(int sym) { return m_stat[Check(sym, "DStat")]; }
        public double CStatAverage(int sym) { return m_stat[Check(sym, "CStat")]; }
        public double OutputStatisticValue(int sym) { return m_stat[Check(sym, "Output")]; }

        /// <summary>Back to the model's own values, statistics cleared (StartOver).</summary>
        internal void Initialize()
        {
            int n = m_item.Count;
            m_initial = new double[n];
            m_current = new double[n];
            m_stat = new double[n];
            for (int k = 0; k < n; k++)
                if (m_item[k].Formula == null)
                    m_initial[k] = m_current[k] = m_item[k].Values[m_element[k]];
        }

        /// <summary>
        /// One replication: controls start from their initial values, each output is its formula plus
        /// Noise * U(-1, 1) drawn in file order from the stream seeded by the replication number.
        /// </summary>
        internal void Replicate(int stream, int replication)
        {
            Array.Copy(m_initial, m_current, m_current.Length);
            Random random = new Random(stream);
            for (int k = 0; k < m_item.Count; k++)
            {
                ModelItem item = m_item[k];
                if (item.Formula == null)
                    continue;
                // Each output is read off its formula over the current control values plus uniform
                // noise, with no simulated time; RunEndTime is not read in this stub, unlike the
                // simulation runtime, where statistics come from running the model's logic up to
                // the end of each replication.
                double v = Evaluate(item.Formula) + item.Noise * (2 * random.NextDouble() - 1);
                if (InitializeStatisticsBetweenReplications || replication == 1)
                    m_stat[k] = v;
                else
                    m_stat[k] = item.Kind == "Counter" ? m_stat[k] + v : m_stat[k] + (v - m_stat[k]) / replication;
            }
        }

        private double Evaluate(string formula)
        {
            string expr = Regex.Replace(formula, @"\b([A-Za-z_]\w*)(?:\[\s*(\d+)\s*(?:,\s*(\d+)\s*)?\])?", m =>
            {
                int sym = Find(m.Groups[1].Value, m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0, m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 0);
                return sym < 0 || m_item[sym].Formula != null ? m.Value : "(" + m_current[sym].ToString("0.#################", CultureInfo.InvariantCulture) + ")";
            });
            return Convert.ToDouble(m_calc.Compute(expr, ""), CultureInfo.InvariantCulture);
        }

        private int Find(string name, int i1, int i2)
        {
            for (int k = 0; k < m_item.Count; k++)
            {
                ModelItem item = m_item[k];
                if (!string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase))
                    continue;
                int element = item.Dim1 == 0 ? (i1 == 0 && i2 == 0 ? 0 : -1)
                    : i1 < 1 || i1 > item.Dim1 ? -1
                    : item.Dim2 == 0 ? (i2 == 0 ? i1 - 1 : -1)
                    : i2 < 1 || i2 > item.Dim2 ? -1 : (i1 - 1) * item.Dim2 + i2 - 1;
                return element < 0 ? -1 : k + element;
            }
            return -1;
        }

        private int Check(int sym, string kind)
        {
            if (sym < 1 || sym > m_item.Count || m_item[sym - 1].Kind != kind)
                throw new ArgumentException("Symbol " + sym + (sym >= 1 && sym <= m_item.Count ? " (" + m_item[sym - 1].Kind + " " + m_item[sym - 1].Name + ")" : "") + " is not of kind " + kind);
            return sym - 1;
        }
    }
}
