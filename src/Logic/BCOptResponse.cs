using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.States;
using ELDENIA.Arena.UI.Visualization;

namespace ELDENIA.Arena.Logic
{
    /// <summary>
    /// Explorer leaf for one output variable (a response). Its panel is the responses grid filtered
    /// to its category and data type, then to its name.
    /// </summary>
    [BusinessClass("ELDENIA.Arena.UI.Visualization.OutputVariable")]
    public class BCOptResponse : BCOptObjectBase, IDataSourceItem
    {
        public const string ICON_KEY = "optquestitem";

        public BCOptResponse(OutputVariable ov)
            : this(new DataMemberInfo(ov))
        {
        }

        public BCOptResponse(DataMemberInfo data)
            : base(data)
        {
            m_OptType = OptObjectType.OPTRESPONSES;
        }

        public new OutputVariable Data
        {
            get { return (OutputVariable)base.Data; }
        }

        /// <summary>
        /// "Name (response type)", e.g. "Queue 1.WaitTime (Tally)". The text before " (" is the grid
        /// filter applied when the node is selected.
        /// </summary>
        public override string Name
        {
            get { return Data.Name + " (" + Data.SimulationOutput.ResponseTypeAsText + ")"; }
        }

        public override string ExplorerID
        {
            get { return "EditorExplorerToolWindow"; }
        }

        public override string IconKey
        {
            get { return Data.Included ? ICON_KEY : GraphicsServiceProvider.Instance.GetBWPictureItem(ICON_KEY).Key; }
        }

        /// <summary>
        /// The response category (first tree level under Responses).
        /// </summary>
        public string sFirstName
        {
            get { return Data.SimulationOutput.Category; }
        }

        /// <summary>
        /// The response data type (second tree level).
        /// </summary>
        public string sSecdName
        {
            get { return Data.SimulationOutput.DataType; }
        }

        protected override object ControlData
        {
            get { return this; }
        }

        private BCOptResponses GetParentResponses()
        {
            OptimizationEditor oe = EditorWindowsServiceProvider.Instance.ActiveEditorWindow as OptimizationEditor;
            if (oe != null)
                foreach (BCOptObjectBase bc in oe.OptObjManager.bcObjList)
                    if (bc is BCOptResponses)
                        return (BCOptResponses)bc;
            return null;
        }

        /// <summary>
        /// Includes or excludes the response as one undoable step; a whole array is left alone.
        /// </summary>
        public override bool MarkBCObjBase(string sID, bool bInclude)
        {
            if (string.Equals(sID, "") || !Data.AllowInclude)
                return false;
            bool bOld = Data.Included;
            return History.DoAction(
                (ActionState s) => { Data.Included = bInclude; RefreshViews(); return true; },
                (ActionState s) => { Data.Included = bOld; RefreshViews(); return true; });
        }

        /// <summary>
        /// Includes a response dropped on the grid, undoably.
        /// </summary>
        public override void ActionAdd(IActionHistoryContext historyContext, int iIndex)
        {
            if (!Data.AllowInclude)
                return;
            bool bOld = Data.Included;
            historyContext.History.DoAction(
                (ActionState s) => { Data.Included = true; RefreshViews(); return true; },
                (ActionState s) => { Data.Included = bOld; RefreshViews(); return true; });
        }

        /// <summary>
        /// Refreshes the Responses folder, the grid row (or this node's panel when the grid does not
        /// list the response) and this node in the property window.
        /// </summary>
        private void RefreshViews()
        {
            OptimizationEditor oe = EditorWindowsServiceProvider.Instance.ActiveEditorWindow as OptimizationEditor;
            if (oe == null)
                return;
            BCOptResponses pr = GetParentResponses();
            if (pr != null)
                CStateServiceProvider.Instance.SetState(new OptData_ObjectModify(pr, oe.DataObject.ID, ModificationType.Modify, false));
            ArenaOutputVariableListControl ctl = oe.m_CurControl as ArenaOutputVariableListControl;
            if (ctl != null && ctl.IsOutputInControl(ID))
                ctl.SelectCurrentRowAndModify(ID);
            else
                Selected = true;
            Application_CurrentObject aco = new Application_CurrentObject(this, oe);
            aco.IgnoreSender(this);
            CStateServiceProvider.Instance.SetState(aco);
        }

        /// <summary>
        /// Context menu "Add Response From Array" on a whole array: asks for the element indices, adds
        /// the element (or finds the one already there) and shows it in the Responses folder. A new
        /// element is added as one undoable step.
        /// </summary>
        public void AddResponseFromArray(object sender, EventArgs e)
        {
            OptimizationEditor oe = EditorWindowsServiceProvider.Instance.ActiveEditorWindow as OptimizationEditor;
            int iIndex1, iIndex2;
            if (oe == null || !oe.OutputArenaSelectArrayElementFormValue(Data, out iIndex1, out iIndex2))
                return;
            List<OutputVariable> outs = oe.OptProblem.OutputVars;
            int nOld = outs.Count;
            OutputVariable ovNew = oe.AddArrayElement(Data, iIndex1, iIndex2) as OutputVariable;
            BCOptResponses pr = GetParentResponses();
            if (ovNew == null || pr == null)
                return;
            Action<string> show = sID =>
            {
                CStateServiceProvider.Instance.SetState(new OptData_ObjectModify(pr, oe.DataObject.ID, ModificationType.Add, false));
                pr.Selected = true;
                CStateServiceProvider.Instance.SetState(new ToolbarItem_Refresh(sID));
            };
            if (outs.Count == nOld)
                show(ovNew.ID);
            else
                History.DoAction(
                    (ActionState s) => { if (!outs.Contains(ovNew)) outs.Add(ovNew); show(ovNew.ID); return true; },
                    (ActionState s) => { oe.OptProblem.DeleteOutputVariable(ovNew); oe.OptObjManager.RemoveObject(ovNew.ID); show(ID); return true; });
        }

        #region IDataSourceItem Members
        public DragDropEffects GetSourceEffects()
        {
            return Data.AllowInclude ? DragDropEffects.Copy | DragDropEffects.Link : DragDropEffects.None;
        }

        /// <summary>
        /// The drop target reads only the class name and the ID; the payload carries no record.
        /// </summary>
        public DataItem CreateDataItem()
        {
            IControl pData = new OptObject_Control();
            pData.Type = GetType().Name;
            pData.Index = 0;
            pData.Name = "Response";
            string sRootID = ((OptimizationEditor)EditorWindowsServiceProvider.Instance.ActiveEditorWindow).OptObjManager.GetOptimizationRoot().ID;
            return new DataItem("Visualization", CDataAccessServiceProvider.Instance.DocumentPort.DocumentFullName, pData,
                DataItemType.InProgram, ID, UnderlyingData.GetType().FullName, GetSourceEffects(), sRootID);
        }
        #endregion
    }
}
