// Stands in for the host's simulation data provider: run modes, SIMAN object spaces and the cell codec of GetSimanObjectsList (ELDENIA.Arena.SimanDataProvider).
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace ELDENIA.Arena.SimanDataProvider
{
    /// <summary>Simulation run mode; reset is the stopped (editing) mode.</summary>
    public enum RunMode { reset, refine, fastforward, animate, step, RUN_ACTXGRAPHICS_ANIMATING, STEP_ACTXGRAPHICS, RUNMODE_OPTRANK, runModeRESULTS }

    /// <summary>Object spaces of GetSimanObjectsList; the model item kind of each is in ArenaServiceProvider.</summary>
    public enum SimanObjectSpace { VaryingResource, Variable, Level, Statistic, CONTINUOUS, TALLY, COUNTER }

    /// <summary>
    /// Cells of GetSimanObjectsList rows: data &lt;c&gt;text&lt;/c&gt;; dimension &lt;c lower="1" upper="n"/&gt;
    /// (&lt;c/&gt; when absent); initial values &lt;c&gt;&lt;r&gt;&lt;v&gt;1&lt;/v&gt;…&lt;/r&gt;…&lt;/c&gt;, one r per row.
    /// </summary>
    public static class Utility
    {
        public static string XMLToData(string cell)
        {
            return XElement.Parse(cell).Value;
        }

        /// <summary>(lower, upper) index limits; (-1, -1) when the dimension is absent.</summary>
        public static Tuple<int, int> XMLToDimension(string cell)
        {
            XElement c = XElement.Parse(cell);
            return Tuple.Create((int?)c.Attribute("lower") ?? -1, (int?)c.Attribute("upper") ?? -1);
        }

        /// <summary>Number of dimensions (0, 1 or 2) given by the two dimension cells.</summary>
        public static int XMLToIndices(string dim1, string dim2)
        {
            return (XMLToDimension(dim1).Item2 < 0 ? 0 : 1) + (XMLToDimension(dim2).Item2 < 0 ? 0 : 1);
        }

        public static string[][] XMLToInitValues(string cell)
        {
            return XElement.Parse(cell).Elements("r").Select(r => r.Elements("v").Select(v => v.Value).ToArray()).ToArray();
        }

        internal static string DataToXML(string text)
        {
            return new XElement("c", text ?? "").ToString();
        }

        internal static string DimensionToXML(int size)
        {
            return (size > 0 ? new XElement("c", new XAttribute("lower", 1), new XAttribute("upper", size)) : new XElement("c")).ToString();
        }

        internal static string InitValuesToXML(double[] values, int columns)
        {
            return new XElement("c", Enumerable.Range(0, values.Length / columns).Select(i => new XElement("r",
                values.Skip(i * columns).Take(columns).Select(v => new XElement("v", v.ToString("R", CultureInfo.InvariantCulture)))))).ToString();
        }
    }
}
