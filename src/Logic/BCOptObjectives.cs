/*
 * Shows an optimization problem's objectives as a folder node in an explorer tree, and changes
 * that list through undoable actions. GetChildren rebuilds one child node per objective on every
 * call and registers each one with the shared object manager, which the undo paths later search by
 * ID. Deleting, copying by drop and adding each run through History.DoAction with a do step and an
 * undo step. When the active editor is an optimization editor, those steps also publish state
 * objects and move the selection. GetTargetEffects decides whether a drop is accepted, and
 * TransferData then carries it out.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.States;
using ELDENIA.Arena.UI.Visualization;

namespace ELDENIA.Arena.Logic
{
    /// <summary>
    /// The data class is named here as a plain string, so renaming or moving VDCObjectivesSubtree
    /// does not update this literal.
    /// </summary>
    [BusinessClass("ELDENIA.Arena.Logic.VDCObjectivesSubtree")]
    public class BCOptObjectives : BCOptObjectBase, IDataTargetItem
    {
        /// <summary>
        /// Wraps the subtree in a DataMemberInfo and hands it to the main constructor, so both
        /// constructors end with the same setup.
        /// </summary>
        public BCOptObjectives( VDCObjectivesSubtree vdc ): this( new DataMemberInfo(vdc) )
        {
        }
        /// <summary>
        /// The type tag and subtree name mark this node as the Objectives folder rather than
        /// another optimization subtree.
        /// </summary>
        public BCOptObjectives( DataMemberInfo data ): base( data )
        {
            m_OptType = OptObjectType.OPTOBJECTIVES;
            NodeTreeName = OptQuestSubTreeType.Objectives;
        }

        /// <summary>
        /// The problem definition is read through the related data object on every access and is
        /// never cached, so it always reflects that object's current problem.
        /// </summary>
        internal ProblemDefinition ProblemDefinitionData
        {
            get { return Data.RelatedDataObject.ProblemDefinition; }
        }

        /// <summary>
        /// This is the same manager that GetChildren registers nodes in and that
        /// FindObjectiveObject and the undo paths search.
        /// </summary>
        internal OptObjectManager OptObjManager
        {
            get
            {
                return Data.RelatedDataObject.OptObjManager;
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException if the base data is not a VDCObjectivesSubtree.
        /// </summary>
        protected VDCObjectivesSubtree Data
        {
            get { return (VDCObjectivesSubtree) base.Data; }
        }

        /// <summary>
        /// Creates new nodes on every call and adds each one to OptObjManager. For example, with
        /// two objectives in a folder named "Objectives", this returns two nodes whose names are
        /// built from the pair {"Objectives", objective name}.
        /// </summary>
        public override BCExplorerBase[] GetChildren()
        {
            List<BCExplorerBase> items = new List<BCExplorerBase>();
            BCOptObjective result;
            foreach (Objective Obj in ProblemDefinitionData.Objectives)
            {
                result = new BCOptObjective(Obj);
                // Each child gets its own PGWOptObjective, bound to the same shared problem
                // definition.
                result.PGWObject = new ELDENIA.Arena.UI.Visualization.Visualization.PGWOptObjective( result, ProblemDefinitionData, true );
                result.AddName(new string[] { Data.Name, result.Name });
                // Each child shares the live Objectives collection rather than a copy of it.
                result.bcSubTreeList = ProblemDefinitionData.Objectives;
                OptObjManager.AddObject( result );

                items.Add(result);
                result.ParentDataInstance = this;
            }
            // An empty objective list yields null, not an empty array, so callers must check for
            // null.
            return items.Count > 0 ? items.ToArray() : null;
        }

        public override string ExplorerID
        {
            get
            {
                return "EditorExplorerToolWindow";
            }
        }

        public override string Type
        {
            get { return "Folder"; }
        }

        public override string IconKey
        {
            get { return "Folder"; }
        }

        public override void Dispose()
        {

        }

        /// <summary>
        /// Exposes the live Objectives collection itself, not a snapshot.
        /// </summary>
        protected override object ControlData
        {
            get { return ProblemDefinitionData.Objectives; }
        }

        /// <summary>
        /// The editor window is captured once at call time, so both the do step and the undo step
        /// act on that window even if another window becomes active later. The return value is
        /// whatever History.DoAction reports.
        /// </summary>
        public override bool DeleteBCItems(object[] objs)
        {
            EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            ActionHistoryPath path = GetRootPath();
            // Copying the array into a list gives both lambdas the same snapshot of items, even if
            // the caller later reuses its array.
            List<object> objs2 = new List<object>(objs);

            bool success = History.DoAction(
                s =>
                {
                    foreach (object bc in objs2)
                    {
                        Objective Obj = bc as Objective;
                        ProblemDefinitionData.DeleteObjective(Obj);
                    }

                    // State notifications and selection changes only happen when the captured
                    // window is an optimization editor; the data change above happens either way.
                    if (ew != null && string.Equals(ew.DataObject.Type, "Optimization"))
                    {
                        Application_CurrentObject asv = new Application_CurrentObject(this, (OptimizationEditor)ew);
                        asv.IgnoreSender(this);
                        CStateServiceProvider.Instance.SetState(asv);
                        OptData_ObjectModify bs = new OptData_ObjectModify(this, ID, ModificationType.Delete, false);
                        CStateServiceProvider.Instance.SetState(bs);
                        Selected = true;
                    }

                    return true;
                },
                s =>
                {
                    // Undo re-adds each deleted objective with Objectives.Add rather than
                    // inserting it at its former index.
                    foreach (object bc in objs2)
                    {
                        Objective Obj = bc as Objective;
                        ProblemDefinitionData.Objectives.Add(Obj);
                    }
                    if (ew != null && string.Equals(ew.DataObject.Type, "Optimization"))
                    {
                        OptData_ObjectModify bs = new OptData_ObjectModify(this, ID, ModificationType.Delete, false);
                        CStateServiceProvider.Instance.SetState(bs);
                    }

                    // Only the first restored item is looked up, and the selection moves back to
                    // its registered node if one is found.
                    BCOptObjective AAobjective = FindObjectiveObject(objs2.ToArray());
                    if (ew != null && string.Equals(ew.DataObject.Type, "Optimization") && AAobjective != null)
                    {
                        Application_CurrentObject asv = new Application_CurrentObject(AAobjective, (OptimizationEditor)ew);
                        asv.IgnoreSender(this);
                        CStateServiceProvider.Instance.SetState(asv);
                        AAobjective.Selected = true;
                    }
                    return true;
                }
            );

            return success;
        }

        /// <summary>
        /// Only objs[0] is examined, so objs must be non-empty. Returns null if that item is not an
        /// Objective or if no registered BCOptObjective has the same ID.
        /// </summary>
        private BCOptObjective FindObjectiveObject(object[] objs)
        {
            Objective bc1 = objs[0] as Objective;

            if (bc1 != null)
            {
                foreach (BCOptObjectBase bcbase in OptObjManager.bcObjList)
                {  
                    if (bcbase is BCOptObjective)
                    {
                        if (bcbase.ID.Equals(bc1.ID))
                        {
                            BCOptObjective objective = bcbase as BCOptObjective;
                            return objective;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first BCOptimizationRoot in the manager's list, or null if the list holds
        /// none.
        /// </summary>
        private BCOptimizationRoot FindObjective()
        {
            foreach ( BCOptObjectBase bcbase in OptObjManager.bcObjList)
            {  
                if ( bcbase is BCOptimizationRoot )
                {
                    BCOptimizationRoot a = bcbase as BCOptimizationRoot;
                    return a;
                }
            }
            return null;
        }

        /// <summary>
        /// Acts only on data in the application's own clipboard format. A copy is applied only when
        /// its source belongs to the same optimization root as this folder. A move only clears the
        /// clipboard.
        /// </summary>
        public void TransferData(TransferDataDTArgs tda)
        {
            IDataObject data = tda.Data;

            if (data.GetDataPresent(DtoHelper.FormatName))
            {
                // if the data object came from within the application
                DataItem[] dat = DtoHelper.DataItemsFromDataObject(data);
                if (dat != null && dat.Length > 0)
                {
                    switch (tda.TransferType)
                    {
                        case DragDropEffects.Copy:
                            string rootId = OptObjManager.GetOptimizationRoot().ID;
                            // Drops whose optimization root ID differs from the current root are
                            // ignored without any change.
                            if (!String.Equals(dat[0].OptimizationRootID, rootId))
                            {
                                return;
                            }
                            OptObject_Control objCtl = dat[0].Data as OptObject_Control;
                            if (objCtl.AddObjRecord != null)
                            {
                                ActionHistoryPath path = GetRootPath();
                                Objective old_data = null;
                                History.DoAction(
                                    s =>
                                    {
                                        // The clone (named uniquely by CloneObjective) is switched
                                        // off, so one objective stays active; undo deletes it.
                                        Objective obj = objCtl.AddObjRecord;
                                        Objective n_obj = ProblemDefinitionData.CloneObjective(obj);
                                        n_obj.Active = false;
                                        // The clone is kept in old_data so the undo step can
                                        // delete exactly that object.
                                        old_data = n_obj;

                                        EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;

                                        if (ew != null && string.Equals(ew.DataObject.Type, "Optimization"))
                                        {
                                            // Both notifications go out only when the active
                                            // editor is an optimization editor; the clone is added
                                            // to the problem regardless.
                                            OptData_ObjectModify bs1 = new OptData_ObjectModify(this, ew.DataObject.ID, ModificationType.Delete, false);
                                            CStateServiceProvider.Instance.SetState(bs1);
                                            ToolbarItem_Refresh bs = new ToolbarItem_Refresh(old_data.ID);
                                            CStateServiceProvider.Instance.SetState(bs);
                                        }
                                        return true;
                                    },
                                    s =>
                                    {
                                        // The guard skips undo when the do step never produced a
                                        // clone.
                                        if (old_data != null)
                                        {
                                            ProblemDefinitionData.DeleteObjective(old_data);
                                            // Removes the clone both from the problem and from the
                                            // manager's node list by ID, so a stale node is not
                                            // found later.
                                            OptObjManager.RemoveObject(old_data.ID);

                                            EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
                                            if (ew != null && string.Equals(ew.DataObject.Type, "Optimization"))
                                            {
                                                OptData_ObjectModify bs = new OptData_ObjectModify(this, ew.DataObject.ID, ModificationType.Delete, false);
                                                CStateServiceProvider.Instance.SetState(bs);
                                                Selected = true;
                                            }
                                        }
                                        return true;
                                    }
                                );
                            }
                            break;
                        // If the user has performed a move between windows then the source window
                        // may want to remove the dragged item from the clipboard. (The Clipboard 
                        // object manages this automatically when copying or cutting)
                        case DragDropEffects.Move:

                            Clipboard.Clear();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Accepts a drop only when the first item is a BCOptObjective, is not this node's own ID,
        /// and comes from the current optimization root. For example, an objective dragged from the
        /// same problem yields Copy|Move, while one from another root yields None.
        /// </summary>
        public DragDropEffects GetTargetEffects(IDataObject data)
        {
            DragDropEffects result = DragDropEffects.None;
            if (data.GetDataPresent(DtoHelper.FormatName))
            {

                // if the data object came from within the application
                DataItem[] dat = DtoHelper.DataItemsFromDataObject(data);
                if( dat != null && dat.Length > 0 )
                {
                    if (dat[0].FullClassName == typeof(BCOptObjective).FullName && dat[0].DataID != this.ID)
                    {
                        string rootId = OptObjManager.GetOptimizationRoot().ID;
                        if (!String.Equals(dat[0].OptimizationRootID, rootId))
                        {
                            result = DragDropEffects.None;
                        }
                        else
                        {
                            // Because result starts as None, OR-ing here gives exactly Copy|Move.
                            result |= DragDropEffects.Copy | DragDropEffects.Move;
                        }
                    }
                }
            }
            return result;
        }
        


        /// <summary>
        /// The objective is created by the editor's problem before the history action runs, so the
        /// do and undo steps share one object. If no optimization editor is active, ob stays null
        /// and both steps do nothing.
        /// </summary>
        public void Add(object sender, EventArgs e)
        {
            ActionHistoryPath path = GetRootPath();

            Objective ob = null;
            string sNewName = "";
            EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow; 
            if (ew != null && string.Equals(ew.DataObject.Type, "Optimization"))
            {
                ob = ((OptimizationEditor)ew).OptProblem.AddObjective();
            }
            History.DoAction(
                s =>
                {

                    if (ew != null && string.Equals(ew.DataObject.Type, "Optimization"))
                    {
                        Boolean bFound = false; // true if this data object already exists.
                        // The ID check keeps the objective from being added twice when the problem
                        // definition already holds it.
                        foreach (Objective existing in ProblemDefinitionData.Objectives)
                        {
                            if (existing.ID.Equals(ob.ID))
                            {
                                bFound = true;//Already added.
                                break;
                            }
                        }
                        if (!bFound)
                        {
                            ProblemDefinitionData.Objectives.Add(ob);
                        }
                        // Names are made unique against the editor's problem, e.g. a new
                        // "Objective" entry that does not clash with existing objective names,
                        // on the first run only: a redo keeps the name.
                        if (sNewName.Length == 0)
                            sNewName = ( ( OptimizationEditor ) ew ).OptProblem.GetUniqueName( "Objective", 1, "Objective" );
                        // A newly added objective starts inactive and marked as not linear, under
                        // the unique name chosen above.
                        ob.NewObjective = false;
                        ob.Name = sNewName;
                        ob.Active = false;
                        ob.LinearExpression = false;

                        OptData_ObjectModify bs = new OptData_ObjectModify(this, ID, ModificationType.Add, false);
                        CStateServiceProvider.Instance.SetState(bs);
                        ToolbarItem_Refresh vr = new ToolbarItem_Refresh(ob.ID);
                        CStateServiceProvider.Instance.SetState(vr);
                    }
                    return true;
                },
                s =>
                {
                    // Undo removes the objective from the editor's manager and problem lists. Any
                    // exception is swallowed, and the step then returns false.
                    try
                    {
                        if (ew != null && string.Equals(ew.DataObject.Type, "Optimization"))
                        {
                            ((OptimizationEditor)ew).OptObjManager.RemoveObject(ob.ID);
                            ((OptimizationEditor)ew).OptProblem.Objectives.Remove(ob);

                            OptData_ObjectModify bs = new OptData_ObjectModify(this, ID, ModificationType.Delete, false);
                            CStateServiceProvider.Instance.SetState(bs);
                            Selected = true;
                            Application_CurrentObject asv = new Application_CurrentObject(this, (OptimizationEditor)ew);
                            asv.IgnoreSender(this);
                            CStateServiceProvider.Instance.SetState(asv);
                        }
                        return true;
                    }
                    catch
                    {
                    }
                    return false;
                }
            );

    }
    }
}
