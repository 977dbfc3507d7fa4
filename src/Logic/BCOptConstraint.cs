/*
 * Wraps one optimization constraint as an explorer and property-grid node, reading its values
 * through a typed Data view of the base data. Adding a constraint, toggling whether it is
 * included, deleting it and editing a property each go through History.DoAction with two
 * delegates, the second reversing the first from values captured beforehand. After a change the
 * code checks the active editor window and, when it edits an "Optimization", finds the constraints
 * group node and publishes OptData_ObjectModify, Application_CurrentObject or ToolbarItem_Refresh
 * states through CStateServiceProvider. Drag sources are built from the same constraint as a
 * DataItem.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.ADK.UI.States;
using ELDENIA.DataStore.Engine;
using ELDENIA.Arena3D.Design;

namespace ELDENIA.Arena.Logic
{
    [BusinessClass("ELDENIA.Arena.UI.Visualization.Constraint")]
    public class BCOptConstraint : BCOptObjectBase, ELDENIA.ADK.UI.IDataSourceItem
    {
        #region Member Variables
        /// <summary>
        /// Color picture key. The constructor uses it directly for included constraints and asks
        /// the graphics service for its black-and-white variant otherwise.
        /// </summary>
        public const string ICON_KEY = "optquestitem";
        /// <summary>
        /// Set once in the constructor. Later changes to Included through MarkBCObjBase or the grid
        /// do not update it.
        /// </summary>
        private string m_iconKey;
        /// <summary>
        /// Starts empty and is exposed both as bcSubTreeList and as ControlData.
        /// </summary>
        List<ELDENIA.Arena.UI.Visualization.Constraint> m_list;
        /// <summary>
        /// Backing field for ParentDataInstance. Delete reads ProblemDefinitionData and
        /// OptObjManager through it, so it must be assigned before Delete runs.
        /// </summary>
        public ELDENIA.Arena.Logic.BCOptConstraints m_parent;
        #endregion

        #region Construction/Destruction
        /// <summary>
        /// Wraps the raw constraint in a DataMemberInfo and hands off to the other constructor, so
        /// both paths share the icon and type setup.
        /// </summary>
        public BCOptConstraint(ELDENIA.Arena.UI.Visualization.Constraint c)
            : this(new DataMemberInfo(c))
        {
        }

        public BCOptConstraint(DataMemberInfo data)
            : base(data)
        {
            // The icon reflects Included at construction time: true keeps ICON_KEY, and false
            // gives the black-and-white item's key.
            if (Data.Included == true)
                m_iconKey = BCOptConstraint.ICON_KEY;
            else
                m_iconKey = GraphicsServiceProvider.Instance.GetBWPictureItem(BCOptConstraint.ICON_KEY).Key;
            // Inherited field that tags this node with the constraints category.
            m_OptType = ELDENIA.Arena.UI.Visualization.OptObjectType.OPTCONSTRAINTS;
            m_list = new List<ELDENIA.Arena.UI.Visualization.Constraint>();
        }
        #endregion

        #region Data Model Properties

        /// <summary>
        /// Casts the base data through object to Constraint. If the base holds any other type,
        /// every access throws InvalidCastException.
        /// </summary>
        protected ELDENIA.Arena.UI.Visualization.Constraint Data
        {
            get
            {
                return (ELDENIA.Arena.UI.Visualization.Constraint)(object)base.Data;
            }
        }
        /// <summary>
        /// Reads straight from the constraint, so a rename made by SetConstraintsPropertyValue
        /// shows here with no extra state.
        /// </summary>
        public override string Name
        {
            get { return Data.Name; }
        }
        #endregion

        #region Business Layer Properties
        /// <summary>
        /// Constraints are leaves. This returns null rather than an empty array, so callers must
        /// handle null.
        /// </summary>
        public override BCExplorerBase[] GetChildren()
        {
            return null;
        }
        public override string ExplorerID
        {
            get { return "EditorExplorerToolWindow"; }
        }
        public override string IconKey
        {
            get { return m_iconKey; }
        }
        /// <summary>
        /// Builds new subtree and root objects on every read, from the constraint's Owner cast to
        /// Optimization. An owner of another type throws InvalidCastException.
        /// </summary>
        public override IMember ParentData
        {
            get
            {
                return new VDCConstraintsSubtree(new VDCOptimizationRoot((ELDENIA.Arena3D.Design.Optimization)Data.Owner));
            }
        }
        public List<ELDENIA.Arena.UI.Visualization.Constraint> bcSubTreeList
        {
            get { return m_list; }
            set { m_list = value; }
        }
        /// <summary>
        /// Returns the same list as bcSubTreeList, so assigning a new list through that setter also
        /// changes what ControlData returns.
        /// </summary>
        protected override object ControlData
        {
            get { return m_list; }
        }
        #endregion

        #region addInObject

        /// <summary>
        /// Creates the constraint through the active optimization editor before the action is
        /// recorded, then passes DoAction a do and undo pair that both act on that one object. When
        /// no optimization editor is active, ct stays null and both delegates skip all their work.
        /// </summary>
        static public string ActionAdd(IActionHistoryContext historyContext, string sNewName, int iIndex)
        {
            ActionHistoryPath path = ELDENIA.Arena.UI.Visualization.Visualization.PGWOptConstraint.GetRootPath(iIndex);
            ELDENIA.Arena.UI.Visualization.Constraint ct = null;
            EditorWindow ew = ELDENIA.ADK.UI.Services.EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            if (ew != null)
                if (string.Equals(ew.DataObject.Type, "Optimization"))
                {
                    // The do delegate below checks Constraints by ID before adding. It therefore
                    // works whether or not AddConstraint has already put ct there, and running it
                    // again does not add it twice.
                    ct = ((ELDENIA.Arena.UI.Visualization.OptimizationEditor)ew).OptProblem.AddConstraint();
                }
            string sID = "";

            // ew is captured once, so both delegates act on the window that was active when
            // ActionAdd ran. GetParentConstraints, by contrast, looks up whichever window is
            // active when it is called.
            historyContext.History.DoAction((s) =>
            {
                if (ew != null)
                    if (string.Equals(ew.DataObject.Type, "Optimization"))
                    {
                        bool bFound = false;
                        // Linear search comparing IDs with Equals; bFound stops the loop at the
                        // first match.
                        foreach (ELDENIA.Arena.UI.Visualization.Constraint existing in ((ELDENIA.Arena.UI.Visualization.OptimizationEditor)ew).OptProblem.Constraints)
                            if (existing.ID.Equals(ct.ID))
                            { bFound = true; break; }
                        if (bFound == false)
                            ((ELDENIA.Arena.UI.Visualization.OptimizationEditor)ew).OptProblem.Constraints.Add(ct);

                        // Sets the defaults for the new constraint: not new any more, named
                        // sNewName, included and not linear. These run on every do, so a redo
                        // resets any of these four values changed since then.
                        ct.NewConstraint = false;
                        ct.Name = sNewName;
                        ct.Included = true;
                        ct.LinearExpression = false;

                        // Tells the group node that an item was added to this editor's document.
                        // The notice is skipped when no group node exists.
                        BCOptConstraints pb = GetParentConstraints();
                        if (pb != null)
                        {
                            OptData_ObjectModify opdm = new OptData_ObjectModify(pb, ew.DataObject.ID, ModificationType.Add, false);
                            CStateServiceProvider.Instance.SetState(opdm);
                        }

                        // Asks for a toolbar refresh keyed by the new constraint's ID.
                        ToolbarItem_Refresh tir = new ToolbarItem_Refresh(ct.ID);
                        CStateServiceProvider.Instance.SetState(tir);
                    }
                return true;
            },
            ((s) =>
            {
                // The undo removes the constraint from the object manager and from Constraints,
                // then publishes a Delete notice and selects the group. Any exception is swallowed
                // and the delegate returns false.
                try
                {
                    if (ew != null)
                        if (string.Equals(ew.DataObject.Type, "Optimization"))
                        {
                            ((ELDENIA.Arena.UI.Visualization.OptimizationEditor)ew).OptObjManager.RemoveObject(ct.ID);
                            ((ELDENIA.Arena.UI.Visualization.OptimizationEditor)ew).OptProblem.Constraints.Remove(ct);

                            BCOptConstraints pc = GetParentConstraints();
                            if (pc != null)
                            {
                                OptData_ObjectModify opdm = new OptData_ObjectModify(pc, ew.DataObject.ID, ModificationType.Delete, false);
                                CStateServiceProvider.Instance.SetState(opdm);
                                pc.Selected = true;
                            }

                            // Makes the group node the current object for ew. IgnoreSender(pc) is
                            // set on the state because pc itself is the object being announced.
                            Application_CurrentObject aco1 = new Application_CurrentObject((BCBase)pc, ew);
                            aco1.IgnoreSender(pc);
                            CStateServiceProvider.Instance.SetState(aco1);
                        }
                    return true;
                }
                catch
                {
                }
                return false;
            }));
            return sID;
        }

        /// <summary>
        /// Returns the first BCOptConstraints in the active optimization editor's object list. It
        /// returns null when no window is active, when the window is not an "Optimization", or when
        /// the list holds none.
        /// </summary>
        static private ELDENIA.Arena.Logic.BCOptConstraints GetParentConstraints()
        {
            EditorWindow ew = ELDENIA.ADK.UI.Services.EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            if (ew != null)
                if (string.Equals(ew.DataObject.Type, "Optimization"))
                {
                    foreach (BCOptObjectBase bc in ((ELDENIA.Arena.UI.Visualization.OptimizationEditor)ew).OptObjManager.bcObjList)
                        if (bc is BCOptConstraints)
                        {
                            ELDENIA.Arena.Logic.BCOptConstraints bcConstraints = bc as ELDENIA.Arena.Logic.BCOptConstraints;
                            return bcConstraints;
                        }
                }

            return null;
        }
        #endregion

        #region publicMethods
        /// <summary>
        /// Sets Included to bInclude. The undo writes !bInclude, the opposite of the requested
        /// value, rather than a captured prior value. Both directions re-announce this node as the
        /// current object and send a Modify notice to the group.
        /// </summary>
        public override bool MarkBCObjBase(string sID, bool bInclude)
        {
            EditorWindow ew = ELDENIA.ADK.UI.Services.EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            ActionHistoryPath path = GetRootPath();
            return History.DoAction((s) =>
            {
                // sID is only tested for emptiness. An empty string makes the do delegate return
                // false without touching Included.
                if (!string.Equals(sID, ""))
                {
                    // Do the original action
                    this.Data.Included = bInclude;

                    if (ew != null)
                        if (string.Equals(ew.DataObject.Type, "Optimization"))
                        {
                            Application_CurrentObject aco = new ELDENIA.ADK.UI.States.Application_CurrentObject(this, (ELDENIA.Arena.UI.Visualization.OptimizationEditor)ew);
                            aco.IgnoreSender(this);
                            CStateServiceProvider.Instance.SetState(aco);
                        }

                    // Modify notice for the group, keyed by the editor document's ID.
                    BCOptConstraints pb = GetParentConstraints();
                    if (pb != null)
                    {
                        OptData_ObjectModify opdm = new OptData_ObjectModify(pb, ew.DataObject.ID, ModificationType.Modify, false);
                        CStateServiceProvider.Instance.SetState(opdm);
                    }

                    return true;
                }
                return false;
            },
            ((s) =>
            {
                this.Data.Included = !bInclude;

                if (ew != null)
                    if (string.Equals(ew.DataObject.Type, "Optimization"))
                    {
                        Application_CurrentObject aco = new ELDENIA.ADK.UI.States.Application_CurrentObject(this, (ELDENIA.Arena.UI.Visualization.OptimizationEditor)ew);
                        aco.IgnoreSender(this);
                        CStateServiceProvider.Instance.SetState(aco);
                    }

                BCOptConstraints pb = GetParentConstraints();
                if (pb != null)
                {
                    OptData_ObjectModify opdm = new OptData_ObjectModify(pb, ew.DataObject.ID, ModificationType.Modify, false);
                    CStateServiceProvider.Instance.SetState(opdm);
                }
                return true;
            }));
        } 
        #endregion

        #region Drag&Drop
        /// <summary>
        /// Each constraint keeps its own parent.
        /// </summary>
        public virtual BCOptConstraints ParentDataInstance
        {
            // Plain storage; nothing in this class assigns it, so whoever builds the node must set
            // it.
            set { m_parent = value; }
            get { return m_parent; }
        }

        #region IDataSourceItem Interface Implementation
        /// <summary>
        /// requestedOperation is not used; the data object always wraps the single item from
        /// CreateDataItem.
        /// </summary>
        public System.Windows.Forms.DataObject CreateDataObject(System.Windows.Forms.DragDropEffects requestedOperation)
        {
            return DtoHelper.CreateDataObject(new ELDENIA.ADK.UI.DataItem[] { this.CreateDataItem() });
        }

        public System.Windows.Forms.DragDropEffects GetSourceEffects()
        {
            // Reports Copy only, even though the DataItem itself lists Copy and Move.
            return System.Windows.Forms.DragDropEffects.Copy;
        }

        public event DTOContextChangedEventHandler SourceContextChanged;

        /// <summary>
        /// Packs the constraint into an OptObject_Control with Index 0 and Name "Constraint". It
        /// tags the item with this class's full type name, this node's ID and the optimization
        /// root's ID as owner. The active window is cast straight to OptimizationEditor, so one
        /// must be active when a drag starts.
        /// </summary>
        public virtual DataItem CreateDataItem()
        {
            IControl pData = new ELDENIA.Arena.UI.Visualization.OptObject_Control(this.Data);
            pData.Type = this.GetType().Name;
            pData.Index = 0;
            pData.Name = "Constraint";
            EditorWindow ew = ELDENIA.ADK.UI.Services.EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            // Owner ID comes from the object manager's optimization root, not from Data.Owner.
            string owner = ((ELDENIA.Arena.UI.Visualization.OptimizationEditor)ew).OptObjManager.GetOptimizationRoot().ID;
            DataItem dataItem = new DataItem("Visualization",
                CDataAccessServiceProvider.Instance.DocumentPort.DocumentFullName,
                pData,
                DataItemType.OutlineView,
                this.ID,
                typeof(ELDENIA.Arena.Logic.BCOptConstraint).FullName,
                DragDropEffects.Copy | DragDropEffects.Move, owner
                );
            return dataItem;
        }

        #endregion
        #endregion

        #region Delete
        public override bool IsDeleteEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Captures the constraint in old_data, then removes it through ParentDataInstance from the
        /// problem definition and from the object manager by ID. It sets DirtyStatusHandled and
        /// clears DeleteNotificationList on info. The method returns true whatever DoAction
        /// returns.
        /// </summary>
        public override bool Delete(DeleteInfo info)
        {
            ActionHistoryPath path = GetRootPath();
            ELDENIA.Arena.UI.Visualization.Constraint old_data = null;
            History.DoAction((s) =>
            {
                info.DirtyStatusHandled = true;
                info.DeleteNotificationList = null;

                // Kept for the undo delegate; the undo does nothing while old_data is still null.
                old_data = Data;

                this.ParentDataInstance.ProblemDefinitionData.DeleteLastConstraint(Data);
                this.ParentDataInstance.OptObjManager.RemoveObject(Data.ID);

                EditorWindow ew = ELDENIA.ADK.UI.Services.EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
                if (ew != null)
                    if (string.Equals(ew.DataObject.Type, "Optimization"))
                    {
                        BCOptConstraints pb = GetParentConstraints();
                        if (pb != null)
                        {
                            // A delete is announced to the group as Modify, and the group is then
                            // selected.
                            OptData_ObjectModify opdm = new OptData_ObjectModify(pb, ew.DataObject.ID, ModificationType.Modify, false);
                            CStateServiceProvider.Instance.SetState(opdm);
                            pb.Selected = true;
                        }
                    }
                return true;
            },
            ((s) =>
            {
                // The undo adds the captured object back to the problem definition's Constraints.
                // It then announces an Add to the group and asks for a toolbar refresh keyed by
                // that constraint's ID.
                if (old_data != null)
                {
                    this.ParentDataInstance.ProblemDefinitionData.Constraints.Add(old_data);

                    EditorWindow ew = ELDENIA.ADK.UI.Services.EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
                    if (ew != null)
                        if (string.Equals(ew.DataObject.Type, "Optimization"))
                        {
                            BCOptConstraints pb = GetParentConstraints();
                            if (pb != null)
                            {
                                OptData_ObjectModify opdm = new OptData_ObjectModify(pb, ew.DataObject.ID, ModificationType.Add, false);
                                CStateServiceProvider.Instance.SetState(opdm);
                            }

                            ToolbarItem_Refresh tir = new ToolbarItem_Refresh(old_data.ID);
                            CStateServiceProvider.Instance.SetState(tir);
                        }
                }
                return true;
            }));
            return true;
        }
        #endregion

        #region BCOptObjectBase Property Grid
        /// <summary>
        /// Captures the current value of the named property before the action. For an unknown
        /// ValueName, oldCellContent stays null and SetConstraintsPropertyValue ignores that name
        /// in both directions. bLinearExpression snapshots the flag. Example: the Expression is
        /// edited to "a+b&lt;=4" with LinearExpression true while the flag was false. The do sets
        /// the text and the flag to true, and the undo restores the old text and sets the flag back
        /// to false.
        /// </summary>
        public override bool EditBCobjBaseProperty(string sID, object CellContent, string ValueName, bool LinearExpression)
        {
            object oldCellContent = null;
            if (ValueName == "Name")
                oldCellContent = Data.Name;
            if (ValueName == "Included")
                oldCellContent = Data.Included;
            if (ValueName == "Description")
                oldCellContent = Data.Description;
            if (ValueName == "Expression")
                oldCellContent = Data.Expression;
            EditorWindow ew = ELDENIA.ADK.UI.Services.EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            bool bLinearExpression = Data.LinearExpression;

            ActionHistoryPath path = GetRootPath();
            return History.DoAction((s) =>
            {
                // An empty sID makes the do delegate return false and change nothing.
                if (!string.Equals(sID, ""))
                {
                    // Do the original action
                    SetConstraintsPropertyValue(CellContent, ValueName);
                    // The linear flag follows the expression it describes
                    if (ValueName == "Expression")
                        Data.LinearExpression = LinearExpression;
                    else
                        Data.LinearExpression = bLinearExpression;

                    if (ew != null)
                        if (string.Equals(ew.DataObject.Type, "Optimization"))
                        {
                            Application_CurrentObject aco = new ELDENIA.ADK.UI.States.Application_CurrentObject(this, (ELDENIA.Arena.UI.Visualization.OptimizationEditor)ew);
                            aco.IgnoreSender(this);
                            CStateServiceProvider.Instance.SetState(aco);
                        }

                    // A Name edit sends a Modify notice to the group. Any other property sets
                    // Selected on this node instead.
                    if (ValueName == "Name")
                    {
                        BCOptConstraints pb = GetParentConstraints();
                        if (pb != null)
                        {
                            OptData_ObjectModify opdm = new OptData_ObjectModify(pb, ew.DataObject.ID, ModificationType.Modify, false);
                            CStateServiceProvider.Instance.SetState(opdm);
                        }
                    }
                    else
                        Selected = true;
                    return true;
                }
                return false;
            },
            ((s) =>
            {
                // The undo mirrors the do: it restores the captured value and flag, re-announces
                // this node, then either notifies the group or selects this node.
                SetConstraintsPropertyValue(oldCellContent, ValueName);
                Data.LinearExpression = bLinearExpression;

                if (ew != null)
                    if (string.Equals(ew.DataObject.Type, "Optimization"))
                    {
                        Application_CurrentObject aco = new ELDENIA.ADK.UI.States.Application_CurrentObject(this, (ELDENIA.Arena.UI.Visualization.OptimizationEditor)ew);
                        aco.IgnoreSender(this);
                        CStateServiceProvider.Instance.SetState(aco);
                    }

                if (ValueName == "Name")
                {
                    BCOptConstraints pb = GetParentConstraints();
                    if (pb != null)
                    {
                        OptData_ObjectModify opdm = new OptData_ObjectModify(pb, ew.DataObject.ID, ModificationType.Modify, false);
                        CStateServiceProvider.Instance.SetState(opdm);
                    }
                }
                else
                    Selected = true;
                return true;
            }));
        }

        /// <summary>
        /// Writes CellContent to the property named by ValueName using a direct cast, and ignores
        /// unknown names. A value of the wrong type throws InvalidCastException, and because
        /// Included uses an unboxing cast, a null value for it throws NullReferenceException.
        /// </summary>
        void SetConstraintsPropertyValue(object CellContent, string ValueName)
        {
            if (ValueName == "Name")
                this.Data.Name = (string)CellContent;
            if (ValueName == "Included")
                this.Data.Included = (bool)CellContent;
            if (ValueName == "Description")
                this.Data.Description = (string)CellContent;
            if (ValueName == "Expression")
                this.Data.Expression = (string)CellContent;
            return;
        }
        #endregion
    }//Class
}//Namespace
