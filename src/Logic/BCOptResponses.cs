/*
 * Builds the Responses folder of the optimization tree. GetChildren wraps each output variable of
 * the current problem definition in a leaf and registers it with the object manager. It then
 * groups the leaves by category and data type into category nodes, whose own GetChildren makes one
 * list node per data type. Select All, Clear All and multi-row marking all go through
 * BCOptSubTreeList.IncludeItems, so each is a single undoable step on this node.
 */
using System;
using System.Collections.Generic;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.Arena.UI.Visualization;
using ELDENIA.Arena.UI.Visualization.Visualization;

namespace ELDENIA.Arena.Logic
{
    /// <summary>
    /// Responses folder. Its children group the output variables by category, then by data type.
    /// </summary>
    [BusinessClass("ELDENIA.Arena.Logic.VDCResponsesSubtree")]
    public class BCOptResponses : BCOptObjectBase
    {
        public BCOptResponses(VDCResponsesSubtree vdc)
            : this(new DataMemberInfo(vdc))
        {
        }

        public BCOptResponses(DataMemberInfo data)
            : base(data)
        {
            m_OptType = OptObjectType.OPTRESPONSES;
            NodeTreeName = OptQuestSubTreeType.Responses;
        }

        /// <summary>
        /// Read through the root on every access, so a rebuild always sees the current output
        /// variables.
        /// </summary>
        protected ProblemDefinition ProblemDefinitionData
        {
            get { return Data.RelatedDataObject.ProblemDefinition; }
        }

        protected OptObjectManager OptObjManager
        {
            get { return Data.RelatedDataObject.OptObjManager; }
        }

        public new VDCResponsesSubtree Data
        {
            get { return (VDCResponsesSubtree)base.Data; }
        }

        /// <summary>
        /// Builds one leaf per output variable and registers it, then one category node per
        /// SimulationOutput.Category holding the leaves by SimulationOutput.DataType, in the order
        /// first met. Returns null when there are no output variables.
        /// </summary>
        public override BCExplorerBase[] GetChildren()
        {
            Dictionary<string, Dictionary<string, List<BCExplorerBase>>> categories =
                new Dictionary<string, Dictionary<string, List<BCExplorerBase>>>();
            foreach (OutputVariable ov in ProblemDefinitionData.OutputVars)
            {
                string strCategory = ov.SimulationOutput.Category;
                string strDataType = ov.SimulationOutput.DataType;
                // Each leaf gets a property-grid object and the name path [folder, category, data
                // type, leaf name], e.g. ["Responses", category, "Tally", "Queue 1.WaitTime
                // (Tally)"].
                BCOptResponse child = new BCOptResponse(ov);
                child.PGWObject = new PGWOptResponse(child, ProblemDefinitionData, true);
                child.AddName(new string[] { Data.Name, strCategory, strDataType, child.Name });
                // Registering the leaf lets later lookups by ID, such as RemoveObject after an
                // undo, find it.
                OptObjManager.AddObject(child);

                // A bucket is created the first time its category or data type is seen, so
                // repeated keys share one bucket.
                if (!categories.ContainsKey(strCategory))
                    categories.Add(strCategory, new Dictionary<string, List<BCExplorerBase>>());
                if (!categories[strCategory].ContainsKey(strDataType))
                    categories[strCategory].Add(strDataType, new List<BCExplorerBase>());
                categories[strCategory][strDataType].Add(child);
            }

            List<BCExplorerBase> children = new List<BCExplorerBase>();
            foreach (KeyValuePair<string, Dictionary<string, List<BCExplorerBase>>> category in categories)
            {
                // The group's ID is the Responses folder's ID plus the category, so it stays the
                // same across rebuilds.
                BCOptSubTreeListGroup group = new BCOptSubTreeListGroup(new VDCSubTreeListGroup(Data.RelatedDataObject, category.Key));
                group.AddName(new string[] { Data.Name, category.Key });
                // The group keeps the whole category entry; its own GetChildren turns each data
                // type into a list node.
                group.bcSubTreeList = category;
                OptObjManager.AddObject(group);
                children.Add(group);
            }
            // Null rather than an empty array when the problem has no output variables.
            return children.Count > 0 ? children.ToArray() : null;
        }

        public override string ExplorerID
        {
            get { return "EditorExplorerToolWindow"; }
        }

        public override string Type
        {
            get { return "Folder"; }
        }

        public override string IconKey
        {
            get { return "Folder"; }
        }

        protected override object ControlData
        {
            // The folder's panel is the grid over all output variables, unfiltered.
            get { return ProblemDefinitionData.OutputVars; }
        }

        public void SelectAll(object sender, EventArgs e)
        {
            // IncludeItems skips variables that disallow inclusion or already hold the target
            // flag, so undo restores only those it changed.
            BCOptSubTreeList.IncludeItems(this, ProblemDefinitionData.OutputVars, true);
        }

        public void ClearAll(object sender, EventArgs e)
        {
            BCOptSubTreeList.IncludeItems(this, ProblemDefinitionData.OutputVars, false);
        }

        /// <summary>
        /// Includes the given output variables (rows marked together in the grid), undoably.
        /// </summary>
        public override bool MarkBCObjsBase(List<object> objs)
        {
            // A null selection is rejected before anything is put on the history.
            if (objs == null)
                return false;
            return BCOptSubTreeList.IncludeItems(this, objs, true);
        }
    }
}
