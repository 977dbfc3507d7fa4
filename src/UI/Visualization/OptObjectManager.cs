using System;
using System.Collections.Generic;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.States;
using ELDENIA.Arena.Logic;
using ELDENIA.DataStore.Engine;

namespace ELDENIA.Arena.UI.Visualization
{
    /// <summary>
    /// Registry of the tree nodes of one optimization editor. Folders and leaves are rebuilt on every
    /// GetChildren call, so a node replaces the registered one with the same ID, and each node's
    /// SelectedChanged is passed on as SelectedObjectChanged.
    /// </summary>
    public class OptObjectManager
    {
        private EditorWindowsServiceProvider m_ewsp;
        private BCOptimization m_bcOpt;
        private List<BCOptObjectBase> m_bcObjList;
        private List<string> m_liRaising;
        private OptRunMode m_OptRunMode;

        /// <summary>
        /// Raised when a registered node's selection state changes.
        /// </summary>
        public event Action<BCOptObjectBase> SelectedObjectChanged;

        public OptObjectManager(EditorWindowsServiceProvider ewsp, BCOptimization data)
        {
            m_ewsp = ewsp;
            m_bcOpt = data;
            m_bcObjList = new List<BCOptObjectBase>();
            m_liRaising = new List<string>();
            m_OptRunMode = OptRunMode.OPTNO;
        }

        public List<BCOptObjectBase> bcObjList
        {
            get { return m_bcObjList; }
        }

        /// <summary>
        /// The run mode last passed to GetNodeCtrlID; a new Optimization folder starts in it.
        /// </summary>
        public OptRunMode GetOptRunModeType
        {
            get { return m_OptRunMode; }
        }

        #region Registry
        /// <summary>
        /// Registers the node in place of the one with the same ID. A replaced node stays subscribed,
        /// so a node still shown by an explorer keeps reporting its selection.
        /// </summary>
        public void AddObject(BCOptObjectBase obj)
        {
            int i = m_bcObjList.FindIndex(o => o.ID == obj.ID);
            if (i >= 0)
                m_bcObjList[i] = obj;
            else
                m_bcObjList.Add(obj);
            obj.SelectedChanged -= OnSelectedChanged;
            obj.SelectedChanged += OnSelectedChanged;
        }

        public void AddObjects(List<BCOptObjectBase> objs)
        {
            foreach (BCOptObjectBase obj in objs)
                AddObject(obj);
        }

        public bool IsInAddObjectList(BCOptObjectBase obj)
        {
            return Contains(obj.ID);
        }

        public void RemoveObject(string sID)
        {
            m_bcObjList.RemoveAll(o => o.ID == sID);
        }

        public bool Contains(string sID)
        {
            return m_bcObjList.Exists(o => o.ID == sID);
        }

        public BCOptObjectBase GetBClass(string sID)
        {
            return m_bcObjList.Find(o => o.ID == sID);
        }

        public void RemoveBestSolutionFromManager()
        {
            m_bcObjList.RemoveAll(o => o is BCBestSolution);
        }

        /// <summary>
        /// The optimization root. When no explorer has built it yet and this is the active editor's
        /// registry, it is built here (it registers itself).
        /// </summary>
        public BCOptObjectBase GetOptimizationRoot()
        {
            BCOptObjectBase root = m_bcObjList.Find(o => o is BCOptimizationRoot);
            OptimizationEditor oe = m_ewsp.ActiveEditorWindow as OptimizationEditor;
            if (root == null && oe != null && oe.OptObjManager == this)
            {
                m_bcOpt.GetContextRoot();
                root = m_bcObjList.Find(o => o is BCOptimizationRoot);
            }
            return root;
        }

        /// <summary>
        /// The node of a grid row's data object (DecisionVariable, OutputVariable, Constraint,
        /// Objective, SuggestedSolution or BestSolution), matched by ID. When its folder was never
        /// expanded, the folder's children are built first; null when there is none.
        /// </summary>
        public BCOptObjectBase SelectBCObjct(object data)
        {
            IMember member = data as IMember;
            if (member == null)
                return null;
            BCOptObjectBase bc = GetBClass(member.ID);
            OptQuestSubTreeType type = data is DecisionVariable ? OptQuestSubTreeType.Controls
                : data is OutputVariable ? OptQuestSubTreeType.Responses
                : data is Constraint ? OptQuestSubTreeType.Constraints
                : data is Objective ? OptQuestSubTreeType.Objectives
                : data is SuggestedSolution ? OptQuestSubTreeType.SuggestedSolutions
                : data is BestSolution ? OptQuestSubTreeType.BestSolutions
                : OptQuestSubTreeType.NoNode;
            if (bc == null && type != OptQuestSubTreeType.NoNode)
            {
                BCOptObjectBase folder = FindNode(type);
                if (folder != null)
                {
                    folder.GetChildren();
                    bc = GetBClass(member.ID);
                }
            }
            return bc;
        }
        #endregion

        #region Folder selection
        /// <summary>
        /// Makes the folder of the given kind (OptRoot: the root) current: for Optimization the run
        /// mode decides its panel; the Best Solutions folder is refreshed first. Selecting it loads its
        /// panel, and posting it as the current object moves the explorer and the property window.
        /// Returns its ID, or "" when there is no such folder.
        /// </summary>
        public string GetNodeCtrlID(OptQuestSubTreeType type, OptRunMode mode)
        {
            m_OptRunMode = mode;
            BCOptObjectBase node = FindNode(type);
            if (node == null)
                return "";
            if (node is BCOptimizations)
                ((BCOptimizations)node).OptRunModeType = mode;
            if (node is BCBestSolutions)
                RefreshBCSolutions();
            node.Selected = true;
            Application_CurrentObject aco = new Application_CurrentObject(node, m_ewsp.ActiveEditorWindow);
            aco.IgnoreSender(node);
            CStateServiceProvider.Instance.SetState(aco);
            return node.ID;
        }

        /// <summary>
        /// Looks up the folder of the given kind without selecting it (the root's folders are built
        /// when needed); node is null only when there is no root.
        /// </summary>
        public void GetNodeCtrlID(OptQuestSubTreeType type, ref BCOptObjectBase node, OptRunMode mode)
        {
            node = FindNode(type);
        }

        private BCOptObjectBase FindNode(OptQuestSubTreeType type)
        {
            BCOptObjectBase root = GetOptimizationRoot();
            if (root == null || type == OptQuestSubTreeType.OptRoot)
                return root;
            BCOptObjectBase node = m_bcObjList.Find(o => o.NodeTreeName == type);
            if (node == null)
            {
                root.GetChildren();
                node = m_bcObjList.Find(o => o.NodeTreeName == type);
            }
            return node;
        }

        /// <summary>
        /// Tells the explorers to reload the Best Solutions folder (after a run, a refine or more
        /// solutions).
        /// </summary>
        public void RefreshBCSolutions()
        {
            BCOptObjectBase bs = m_bcObjList.Find(o => o is BCBestSolutions);
            if (bs != null)
                CStateServiceProvider.Instance.SetState(new OptData_ObjectModify(bs, bs.ID, ModificationType.Refresh, false));
        }
        #endregion

        /// <summary>
        /// A node selected again while its own change is being handled (the editor reselects the
        /// root on the root's first selection) is not passed on a second time.
        /// </summary>
        private void OnSelectedChanged(BCOptObjectBase obj)
        {
            if (SelectedObjectChanged == null || m_liRaising.Contains(obj.ID))
                return;
            m_liRaising.Add(obj.ID);
            try
            {
                SelectedObjectChanged(obj);
            }
            finally
            {
                m_liRaising.Remove(obj.ID);
            }
        }

        public void Dispose()
        {
            foreach (BCOptObjectBase obj in m_bcObjList)
                obj.SelectedChanged -= OnSelectedChanged;
            m_bcObjList.Clear();
            SelectedObjectChanged = null;
        }
    }
}
