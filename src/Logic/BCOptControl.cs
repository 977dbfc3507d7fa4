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
    /// Explorer leaf for one decision variable (a control). Its panel is the controls grid, with the
    /// row of this variable selected by name.
    /// </summary>
    [BusinessClass("ELDENIA.Arena.UI.Visualization.DecisionVariable")]
    public class BCOptControl : BCOptObjectBase, IDataSourceItem
    {
        public const string ICON_KEY = "optquestitem";
        private List<DecisionVariable> m_list;

        public BCOptControl(DecisionVariable dv)
            : this(new DataMemberInfo(dv))
        {
        }

        public BCOptControl(DataMemberInfo data)
            : base(data)
        {
            m_OptType = OptObjectType.OPTCONTROLS;
            m_list = new List<DecisionVariable>();
        }

        public new DecisionVariable Data
        {
            get { return (DecisionVariable)base.Data; }
        }

        /// <summary>
        /// "Name (type)", e.g. "Resource 1 (Resource)". The editor cuts it one character before "("
        /// to find the grid row, so the part before " (" is the variable name.
        /// </summary>
        public override string Name
        {
            get { return Data.Name + " (" + Data.SimulationVar.ControlTypeAsText + ")"; }
        }

        public override string ExplorerID
        {
            get { return "EditorExplorerToolWindow"; }
        }

        /// <summary>
        /// Coloured while included, black-and-white otherwise; read live so a refreshed node follows
        /// the Included flag.
        /// </summary>
        public override string IconKey
        {
            get { return Data.Included ? ICON_KEY : GraphicsServiceProvider.Instance.GetBWPictureItem(ICON_KEY).Key; }
        }

        public List<DecisionVariable> bcSubTreeList
        {
            get { return m_list; }
            set { m_list = value; }
        }

        protected override object ControlData
        {
            get { return m_list; }
        }

        /// <summary>
        /// The first Controls folder registered in the active optimization editor, or null.
        /// </summary>
        public BCOptControls GetParentControls()
        {
            OptimizationEditor oe = EditorWindowsServiceProvider.Instance.ActiveEditorWindow as OptimizationEditor;
            if (oe != null)
                foreach (BCOptObjectBase bc in oe.OptObjManager.bcObjList)
                    if (bc is BCOptControls)
                        return (BCOptControls)bc;
            return null;
        }

        /// <summary>
        /// True when the controls grid now shown in the active editor lists the variable with this ID.
        /// </summary>
        public bool IsVariableInControl(string sID)
        {
            OptimizationEditor oe = EditorWindowsServiceProvider.Instance.ActiveEditorWindow as OptimizationEditor;
            ArenaVariableListControl ctl = oe == null ? null : oe.m_CurControl as ArenaVariableListControl;
            return ctl != null && ctl.Variables != null && ctl.Variables.Exists(dv => dv.ID == sID);
        }

        #region Include and edit
        /// <summary>
        /// Includes or excludes the variable as one undoable step; a variable that cannot be included
        /// is left alone.
        /// </summary>
        public override bool MarkBCObjBase(string sID, bool bInclude)
        {
            if (string.Equals(sID, "") || !Data.IsAllowInclude)
                return false;
            bool bOld = Data.Included;
            return History.DoAction(
                (ActionState s) => { Data.Included = bInclude; RefreshViews(true); return true; },
                (ActionState s) => { Data.Included = bOld; RefreshViews(true); return true; });
        }

        /// <summary>
        /// Applies a grid cell edit (LowerBound, SuggestedValue, UpperBound, StepSize, Description, or
        /// Type with the type name as text) as one undoable step. The first run comes from the grid
        /// while it leaves the cell, so the grid is not rebuilt then; undo and redo rebuild it. A type
        /// is picked in a drop-down over its cell, not typed into it, so its row is rebuilt at once.
        /// </summary>
        public override bool EditBCobjBaseProperty(string sID, object CellContent, string ValueName, bool LinearExpression = false)
        {
            object oldValue = GetPropertyValue(ValueName);
            if (string.Equals(sID, "") || oldValue == null)
                return false;
            bool bFirst = true;
            return History.DoAction(
                (ActionState s) => { SetPropertyValue(ValueName, CellContent); RefreshViews(!bFirst || ValueName == "Type"); bFirst = false; return true; },
                (ActionState s) => { SetPropertyValue(ValueName, oldValue); RefreshViews(true); return true; });
        }

        private object GetPropertyValue(string ValueName)
        {
            switch (ValueName)
            {
                case "LowerBound": return Data.LowerBound;
                case "SuggestedValue": return Data.SuggestedValue;
                case "UpperBound": return Data.UpperBound;
                case "StepSize": return Data.DiscreteStepSize;
                case "Description": return Data.Description;
                case "Type": return Data.TypeDisplay.ToString();
            }
            return null;
        }

        private void SetPropertyValue(string ValueName, object value)
        {
            switch (ValueName)
            {
                case "LowerBound": Data.LowerBound = Convert.ToDouble(value); break;
                case "SuggestedValue": Data.SuggestedValue = Convert.ToDouble(value); break;
                case "UpperBound": Data.UpperBound = Convert.ToDouble(value); break;
                case "StepSize": Data.DiscreteStepSize = Convert.ToDouble(value); break;
                case "Description": Data.Description = Convert.ToString(value); break;
                // The type arrives as its name ("Integer", "Binary" ...), which TypeAsString takes.
                case "Type": Data.TypeAsString = Convert.ToString(value); break;
            }
        }

        /// <summary>
        /// Includes a variable dropped on the grid, undoably.
        /// </summary>
        public override void ActionAdd(IActionHistoryContext historyContext, int iIndex)
        {
            if (!Data.IsAllowInclude)
                return;
            bool bOld = Data.Included;
            historyContext.History.DoAction(
                (ActionState s) => { Data.Included = true; RefreshViews(true); return true; },
                (ActionState s) => { Data.Included = bOld; RefreshViews(true); return true; });
        }

        /// <summary>
        /// Refreshes the Controls folder in the tree and this node in the property window; with
        /// bPanel also the grid (its row) or, when the grid does not show the variable, this node's panel.
        /// </summary>
        private void RefreshViews(bool bPanel)
        {
            OptimizationEditor oe = EditorWindowsServiceProvider.Instance.ActiveEditorWindow as OptimizationEditor;
            if (oe == null)
                return;
            BCOptControls pc = GetParentControls();
            if (pc != null)
                CStateServiceProvider.Instance.SetState(new OptData_ObjectModify(pc, oe.DataObject.ID, ModificationType.Modify, false));
            if (bPanel)
            {
                if (IsVariableInControl(ID))
                    ((ArenaVariableListControl)oe.m_CurControl).SelectCurrentRowAndModify(ID);
                else
                    Selected = true;
            }
            Application_CurrentObject aco = new Application_CurrentObject(this, oe);
            aco.IgnoreSender(this);
            CStateServiceProvider.Instance.SetState(aco);
        }
        #endregion

        /// <summary>
        /// Context menu "Add Control From Array" on a whole array: asks for the element indices, adds
        /// the element (or finds the one already there) and shows it in the Controls folder. A new
        /// element is added as one undoable step.
        /// </summary>
        public void AddControlFromArray(object sender, EventArgs e)
        {
            OptimizationEditor oe = EditorWindowsServiceProvider.Instance.ActiveEditorWindow as OptimizationEditor;
            int iIndex1, iIndex2;
            if (oe == null || !oe.OutputArenaSelectArrayElementFormValue(Data, out iIndex1, out iIndex2))
                return;
            List<DecisionVariable> vars = oe.OptProblem.DecisionVars;
            int nOld = vars.Count;
            DecisionVariable dvNew = oe.AddArrayElement(Data, iIndex1, iIndex2) as DecisionVariable;
            BCOptControls pc = GetParentControls();
            if (dvNew == null || pc == null)
                return;
            Action<string> show = sID =>
            {
                CStateServiceProvider.Instance.SetState(new OptData_ObjectModify(pc, oe.DataObject.ID, ModificationType.Add, false));
                pc.Selected = true;
                CStateServiceProvider.Instance.SetState(new ToolbarItem_Refresh(sID));
            };
            if (vars.Count == nOld)
                show(dvNew.ID);
            else
                History.DoAction(
                    (ActionState s) => { if (!vars.Contains(dvNew)) vars.Add(dvNew); show(dvNew.ID); return true; },
                    (ActionState s) => { oe.OptProblem.DeleteVariable(dvNew); oe.OptObjManager.RemoveObject(dvNew.ID); show(ID); return true; });
        }

        #region IDataSourceItem Members
        /// <summary>
        /// A variable that can be included may be dragged onto the grid, which links it.
        /// </summary>
        public DragDropEffects GetSourceEffects()
        {
            return Data.IsAllowInclude ? DragDropEffects.Copy | DragDropEffects.Link : DragDropEffects.None;
        }

        /// <summary>
        /// The drop target reads only the class name and the ID; the payload carries no record.
        /// </summary>
        public DataItem CreateDataItem()
        {
            IControl pData = new OptObject_Control();
            pData.Type = GetType().Name;
            pData.Index = 0;
            pData.Name = "Control";
            string sRootID = ((OptimizationEditor)EditorWindowsServiceProvider.Instance.ActiveEditorWindow).OptObjManager.GetOptimizationRoot().ID;
            return new DataItem("Visualization", CDataAccessServiceProvider.Instance.DocumentPort.DocumentFullName, pData,
                DataItemType.InProgram, ID, UnderlyingData.GetType().FullName, GetSourceEffects(), sRootID);
        }
        #endregion
    }
}
