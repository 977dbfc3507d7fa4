using System;
using System.Collections.Generic;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.States;
using ELDENIA.Arena.UI.Visualization;

namespace ELDENIA.Arena.Logic
{
    /// <summary>
    /// Category sub-folder of Controls (one category) or of a response category (one data type).
    /// Its children are the leaves it was built with; its panel is the grid filtered to them.
    /// </summary>
    [BusinessClass("ELDENIA.Arena.Logic.VDCSubTreeList")]
    public class BCOptSubTreeList : BCOptObjectBase
    {
        public BCOptSubTreeList(VDCSubTreeList vdc)
            : this(new DataMemberInfo(vdc))
        {
        }

        public BCOptSubTreeList(DataMemberInfo data)
            : base(data)
        {
        }

        public string sName
        { get; set; }

        public string sParentName
        { get; set; }

        public KeyValuePair<string, List<BCExplorerBase>> bcSubTreeList
        { get; set; }

        public override BCExplorerBase[] GetChildren()
        {
            return bcSubTreeList.Value == null ? null : bcSubTreeList.Value.ToArray();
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
            get { return bcSubTreeList; }
        }

        public void SelectAll(object sender, EventArgs e)
        {
            IncludeItems(this, DataOf(bcSubTreeList.Value), true);
        }

        public void ClearAll(object sender, EventArgs e)
        {
            IncludeItems(this, DataOf(bcSubTreeList.Value), false);
        }

        /// <summary>
        /// The data objects (DecisionVariable or OutputVariable) of the given leaves.
        /// </summary>
        internal static List<object> DataOf(IEnumerable<BCExplorerBase> leaves)
        {
            List<object> items = new List<object>();
            foreach (BCExplorerBase bc in leaves)
                items.Add(bc.Data);
            return items;
        }

        /// <summary>
        /// Includes or excludes the given decision or output variables as one undoable step on node's
        /// history. Only the variables that allow inclusion and whose flag changes are touched, so undo
        /// restores exactly those. The node is refreshed in the tree and reselected to reload its panel.
        /// </summary>
        internal static bool IncludeItems(BCOptObjectBase node, IEnumerable<object> items, bool bInclude)
        {
            List<object> changed = new List<object>();
            foreach (object o in items)
            {
                DecisionVariable dv = o as DecisionVariable;
                OutputVariable ov = o as OutputVariable;
                if ((dv != null && dv.IsAllowInclude && dv.Included != bInclude) ||
                    (ov != null && ov.AllowInclude && ov.Included != bInclude))
                    changed.Add(o);
            }
            Func<bool, bool> apply = (bool bValue) =>
            {
                foreach (object o in changed)
                {
                    if (o is DecisionVariable)
                        ((DecisionVariable)o).Included = bValue;
                    else
                        ((OutputVariable)o).Included = bValue;
                }
                CStateServiceProvider.Instance.SetState(new OptData_ObjectModify(node, node.ID, ModificationType.Modify, false));
                node.Selected = true;
                return true;
            };
            return node.History.DoAction((ActionState s) => apply(bInclude), (ActionState s) => apply(!bInclude));
        }
    }

    /// <summary>
    /// Response category node: its children are one BCOptSubTreeList per data type of the category.
    /// Its panel is the responses grid filtered to the category.
    /// </summary>
    [BusinessClass("ELDENIA.Arena.Logic.VDCSubTreeListGroup")]
    public class BCOptSubTreeListGroup : BCOptObjectBase
    {
        public BCOptSubTreeListGroup(VDCSubTreeListGroup vdc)
            : this(new DataMemberInfo(vdc))
        {
        }

        public BCOptSubTreeListGroup(DataMemberInfo data)
            : base(data)
        {
            m_OptType = OptObjectType.OPTRESPONSES;
        }

        protected new VDCSubTreeListGroup Data
        {
            get { return (VDCSubTreeListGroup)base.Data; }
        }

        /// <summary>
        /// Category, then the responses of each data type in it.
        /// </summary>
        public KeyValuePair<string, Dictionary<string, List<BCExplorerBase>>> bcSubTreeList
        { get; set; }

        public override BCExplorerBase[] GetChildren()
        {
            List<BCExplorerBase> children = new List<BCExplorerBase>();
            foreach (KeyValuePair<string, List<BCExplorerBase>> dataType in bcSubTreeList.Value)
            {
                VDCSubTreeList vdc = new VDCSubTreeList(dataType.Key, dataType.Value);
                BCOptSubTreeList bc = new BCOptSubTreeList(vdc);
                bc.GetType = m_OptType;
                vdc.OptObjType = m_OptType;
                List<string> names = new List<string>(m_liNames);
                names.Add(dataType.Key);
                bc.AddName(names.ToArray());
                bc.sName = dataType.Key;
                bc.sParentName = Data.Name;
                bc.bcSubTreeList = dataType;
                Data.RelatedDataObject.OptObjManager.AddObject(bc);
                children.Add(bc);
            }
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
            get { return bcSubTreeList; }
        }

        public void SelectAll(object sender, EventArgs e)
        {
            BCOptSubTreeList.IncludeItems(this, AllItems(), true);
        }

        public void ClearAll(object sender, EventArgs e)
        {
            BCOptSubTreeList.IncludeItems(this, AllItems(), false);
        }

        private List<object> AllItems()
        {
            List<object> items = new List<object>();
            foreach (List<BCExplorerBase> leaves in bcSubTreeList.Value.Values)
                items.AddRange(BCOptSubTreeList.DataOf(leaves));
            return items;
        }
    }
}
