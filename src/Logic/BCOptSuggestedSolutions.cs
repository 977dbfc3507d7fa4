/*
 * Acts as the explorer-tree folder node for an optimization's suggested solutions and runs every
 * edit to that list as an undoable action. GetChildren builds a child node for each
 * SuggestedSolution in the problem definition and registers each child with the object manager.
 * Add, delete, select-all, clear-all, mark and drag-drop paste each pass a do delegate and an undo
 * delegate to History.DoAction. Both delegates post state objects through CStateServiceProvider so
 * other views refresh. The problem definition and object manager come from the subtree's related
 * data object, while the editor window is looked up from the active editor, at call time or inside
 * the delegates.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.DataStore.Engine;
using System.Windows.Forms;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.Arena.UI;
using ELDENIA.Arena.UI.Visualization;


using ELDENIA.Arena.UI.Visualization.Visualization;

namespace ELDENIA.Arena.Logic
{
    [BusinessClass("ELDENIA.Arena.Logic.VDCSSolutionsSubtree")]
    public class BCOptSuggestedSolutions : BCOptObjectBase, IDataTargetItem
    {
         #region Initialization/ERM LifeCycle
        /// <summary>
        /// Wraps the subtree in a DataMemberInfo and hands it to the main constructor, so both
        /// entry points end up with the same base setup.
        /// </summary>
        public BCOptSuggestedSolutions(VDCSSolutionsSubtree vdc) : this(new DataMemberInfo(vdc)) { }
        public BCOptSuggestedSolutions(DataMemberInfo data)
            : base(data)
        {
            // These two values tell the base class which kind of optimization object and which
            // subtree this node stands for.
            m_OptType = OptObjectType.OPTSUGSOLUTIONS;
            NodeTreeName = OptQuestSubTreeType.SuggestedSolutions;
        }

        /// <summary>
        /// Read through on every access rather than cached, so the node always sees the related
        /// data object's current problem definition; its SuggestedSolutions list is what every
        /// method here reads and changes.
        /// </summary>
        internal ProblemDefinition ProblemDefinitionData
        {
            get { return Data.RelatedDataObject.ProblemDefinition; }
        }

        /// <summary>
        /// The manager that holds the business objects built for this optimization: GetChildren
        /// adds to it, FindObjectiveObject searches it and the paste undo paths remove from it by
        /// ID.
        /// </summary>
        internal OptObjectManager OptObjManager
        {
            get { return Data.RelatedDataObject.OptObjManager; }
        }



        #endregion

        #region Properties
        /// <summary>
        /// Hides the base Data with a typed view; the cast throws InvalidCastException if the base
        /// data is not a VDCSSolutionsSubtree.
        /// </summary>
        protected new VDCSSolutionsSubtree Data
        {
            get { return (VDCSSolutionsSubtree)base.Data; }
        }


        /// <summary>
        /// Resolved from whichever editor is active at the moment of the read, and null whenever
        /// that editor is not an OptimizationEditor; PasteFromBestSolution reads the solver results
        /// through it.
        /// </summary>
        internal Optimization OptData
        {
            get
            {
                EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
                if (ew is OptimizationEditor)
                {
                    Optimization opt = ((OptimizationEditor)ew).OptData;
                    return opt;
                }
                return null;
            }
        }
        /// <summary>
        /// Resource base name used to build the ResourceManager for the duplicate-name message in
        /// TransferData; virtual, so a subclass can point at another string table.
        /// </summary>
        protected virtual string MyStrings
        {
            get
            {
                return "ELDENIA.Arena.UI.Localization.VisOptQuest.ArenaSuggestedSolutionsControlStrings";
            }
        }
        #endregion
        #region Methods

        #region Bus Class and Tree
        /// <summary>
        /// Builds a fresh node for each suggested solution on every call, gives it a property-grid
        /// wrapper tied to the problem definition, names it with a two-part path of folder name and
        /// solution name, registers it with the object manager and links it back to this folder as
        /// its parent.
        /// </summary>
        public override BCExplorerBase[] GetChildren()
        {
            List<BCExplorerBase> bcchildren = new List<BCExplorerBase>();

            BCOptObjectBase bco;
            BCOptSuggestedSolution bcObj;
            foreach (SuggestedSolution ss in this.ProblemDefinitionData.SuggestedSolutions)
            {
                bcObj = new BCOptSuggestedSolution(ss);
                bcObj.PGWObject = new PGWOptSuggestedSolution(bcObj, this.ProblemDefinitionData, true);
                bco = bcObj as BCOptObjectBase;
                // The name path is the folder's name followed by the child's own name, e.g. a
                // folder "Suggested Solutions" and child "Suggested Solution 1" give the two
                // entries in that order.
                bco.AddName(new string[] { this.Data.Name, bco.Name });
                this.OptObjManager.AddObject(bcObj);

                bcchildren.Add(bcObj);
                bcObj.ParentDataInstance = this;
            }
            // Returns null rather than an empty array when the problem definition holds no
            // suggested solutions.
            if (bcchildren.Count > 0)
            {
                return bcchildren.ToArray();
            }
            else
            {
                return null;
            }
            
        }

        /// <summary>
        /// This node is shown in the editor explorer tool window as a folder, with the folder icon.
        /// </summary>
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
            get
            {
                return "Folder";
            }
        }
        /// <summary>
        /// Holds no resources of its own, so there is nothing to release.
        /// </summary>
        public override void Dispose()
        {
        }

        /// <summary>
        /// The problem definition is the data object handed to this node's control, not the subtree
        /// itself.
        /// </summary>
        protected override object ControlData
        {
            get
            {
                
                return this.ProblemDefinitionData;
            }
        }
        /// <summary>
        /// Each element of objs is treated as a SuggestedSolution. The active editor window is
        /// captured once here, so the do and undo delegates, and any later redo, act on that
        /// window. The list copy keeps the item set fixed for the delegates. Undo appends the
        /// solutions back to the end of the list and then makes the node of the first restored item
        /// current and selected.
        /// </summary>
        public override bool DeleteBCItems(object[] objs)
        {
            EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;

            ActionHistoryPath rootPath = GetRootPath();

            // List<T>(IEnumerable) copies the elements, so later changes to the caller's array do
            // not change which items undo restores.
            List<object> list= new List<object>(objs);

            bool bdelete = this.History.DoAction
                (
                delegate(ActionState s)
                {
                    foreach (object item in list)
                    {
                        SuggestedSolution sg = item as SuggestedSolution;
                        
                        this.ProblemDefinitionData.DeleteSuggestedSolution(sg);
                    }

                    // The window's data type string is checked before the cast to
                    // OptimizationEditor; with any other editor, or none, only the deletion itself
                    // happens.
                    if (ew != null && ew.DataObject.Type.Equals("Optimization"))
                    {
                        // After a delete the folder becomes the application's current object,
                        // since the deleted items no longer have nodes to select.
                        ELDENIA.ADK.UI.States.Application_CurrentObject appobj = new ELDENIA.ADK.UI.States.Application_CurrentObject(this, (OptimizationEditor)ew);


                        appobj.IgnoreSender(this);
                        CStateServiceProvider.Instance.SetState(appobj);

                        ELDENIA.ADK.UI.States.OptData_ObjectModify objData = new ELDENIA.ADK.UI.States.OptData_ObjectModify(this, this.ID, ModificationType.Modify, false);
                        CStateServiceProvider.Instance.SetState(objData);

                        this.Selected = true; 
                    }
              
                    return true;
                },


                delegate(ActionState s)
                {
                   // Solutions are restored with List.Add, so they go to the end of the list, in
                   // the order they were deleted.
                   foreach (object bc in list)
                    {
                        SuggestedSolution sg = bc as SuggestedSolution;
                        this.ProblemDefinitionData.SuggestedSolutions.Add(sg);
                    }

                    if (ew != null && ew.DataObject.Type.Equals("Optimization"))
                    {
                        ELDENIA.ADK.UI.States.OptData_ObjectModify objData = new ELDENIA.ADK.UI.States.OptData_ObjectModify(this, this.ID, ModificationType.Modify, false);
                        CStateServiceProvider.Instance.SetState(objData);
                    }

                    // Only the first restored solution's node is looked up, and it is found among
                    // the objects already in the manager, not rebuilt here.
                    BCOptSuggestedSolution obj = FindObjectiveObject(list.ToArray());

                    if (ew != null && ew.DataObject.Type.Equals("Optimization") && obj!=null)
                    {
                        ELDENIA.ADK.UI.States.Application_CurrentObject appobj = new ELDENIA.ADK.UI.States.Application_CurrentObject(obj, (OptimizationEditor)ew);

                        appobj.IgnoreSender(this);
                        CStateServiceProvider.Instance.SetState(appobj);

                        obj.Selected = true;
                    }
                    
                    return true;
                }
                );
            return bdelete;
        }

        

        /// <summary>
        /// Reads objs[0] only, so the array must hold at least one element. Returns the first
        /// BCOptSuggestedSolution in the manager whose ID equals that solution's ID, or null when
        /// objs[0] is not a SuggestedSolution or no node matches. Example: restoring [A, B]
        /// searches for A's node only.
        /// </summary>
        private BCOptSuggestedSolution FindObjectiveObject(object[] objs)
        {
            SuggestedSolution s = objs[0] as SuggestedSolution;
            if (s != null)
            {
                BCOptObjectBase bco;
                foreach (BCOptObjectBase bc in this.OptObjManager.bcObjList)
                {
                    if (bc is BCOptSuggestedSolution)
                    {
                        if (bc.ID.Equals(s.ID))
                        {
                            bco = bc as BCOptSuggestedSolution;
                            return bco as BCOptSuggestedSolution;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Drop handler for this folder. Move only clears the clipboard and changes no data. Copy
        /// first rejects items from a different optimization root, then pastes in one of two ways:
        /// a dragged suggested solution is cloned, and a dragged best solution becomes a new
        /// suggested solution filled with the solver's values. Both ways record an undoable action.
        /// </summary>
        public void TransferData(TransferDataDTArgs tda)
        {
            IDataObject iData = tda.Data;

            if (iData.GetDataPresent(DtoHelper.FormatName))
            {

                DataItem[] items = DtoHelper.DataItemsFromDataObject(iData);
                if (items != null && items.Length > 0)
                {
                    switch (tda.TransferType)
                    {
                        case DragDropEffects.Move:
                                Clipboard.Clear();
                                break;
                        case DragDropEffects.Copy:
                                // Items whose optimization root ID differs from this
                                // optimization's root are ignored, so data never crosses between
                                // optimizations.
                                String sVarOptRootID = ((BCBase)this.OptObjManager.GetOptimizationRoot()).ID;
                                if (!items[0].OptimizationRootID.Equals(sVarOptRootID))
                                {
                                    return;
                                }
                                
                                // The dragged item's data is cast to OptObject_Control;
                                // AddSugRecord is checked first, so a control carrying both
                                // records is pasted as a suggested solution.
                                OptObject_Control control = items[0].Data as OptObject_Control;
                                if (control.AddSugRecord != null)
                                {
                                    ActionHistoryPath rootPath = GetRootPath();

                                    SuggestedSolution old_data = null;
                                    History.DoAction
                                        (
                                        delegate(ActionState s)
                                        {
                                            SuggestedSolution ss = control.AddSugRecord;
                                            // old_data keeps the clone (named uniquely by
                                            // CloneSuggestedSolution), and the clone is what undo
                                            // deletes; the dragged record keeps its name.
                                            SuggestedSolution old = this.ProblemDefinitionData.CloneSuggestedSolution(ss);

                                            old_data = old;

                                            EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
                                            if (ew != null && ew.DataObject.Type.Equals("Optimization"))
                                            {
                                                ELDENIA.ADK.UI.States.OptData_ObjectModify objData = new ELDENIA.ADK.UI.States.OptData_ObjectModify(this, ew.DataObject.ID, ModificationType.Modify, false);
                                                CStateServiceProvider.Instance.SetState(objData);
                                                // The refresh state is keyed to the clone's ID so
                                                // the toolbar refreshes for the new object.
                                                ELDENIA.ADK.UI.States.ToolbarItem_Refresh refreshstate = new ELDENIA.ADK.UI.States.ToolbarItem_Refresh(old_data.ID);
                                                CStateServiceProvider.Instance.SetState(refreshstate);
                                                
                                            }
                                            return true;
                                        },

                                        delegate(ActionState s)
                                        {
                                            // old_data stays null if the do delegate never ran, in
                                            // which case undo changes nothing.
                                            if (old_data != null)
                                            {
                                                this.ProblemDefinitionData.DeleteSuggestedSolution(old_data);
                                                // The clone's business object is removed from the
                                                // manager along with the data, so no node stays
                                                // registered for a deleted solution.
                                                OptObjManager.RemoveObject(old_data.ID);

                                                EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
                                                if (ew != null && ew.DataObject.Type.Equals("Optimization"))
                                                {
                                                    ELDENIA.ADK.UI.States.OptData_ObjectModify objData = new ELDENIA.ADK.UI.States.OptData_ObjectModify(this, ew.DataObject.ID, ModificationType.Modify, false);
                                                    CStateServiceProvider.Instance.SetState(objData);

                                                    this.Selected = true; 
                                                }
                                            }
                                            return true;
                                        }
                                        );
                                }
                                else if (control.AddBestSolRecord != null)
                                {
                                    BestSolution bss = control.AddBestSolRecord;
                                    // The best solution's name is compared with the existing
                                    // suggested solution names before any history entry is made;
                                    // on a match a localized message is shown and the drop ends
                                    // with no change.
                                    if (HaveSameName(bss.Name))
                                    {
                                        System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
                                        MessageBox.Show(resourceManager.GetString("STR_SAMENAME"), resourceManager.GetString("STR_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                        return;
                                    }
                                    ActionHistoryPath rootPath = GetRootPath();

                                    SuggestedSolution old_data = null;
                                    History.DoAction
                                        (
                                        delegate(ActionState s)
                                        {
                                            // The best solution is looked up again by ID in the
                                            // problem definition, so the paste works on the
                                            // instance held there rather than on the dragged
                                            // record.
                                            BestSolution bs=null;
                                            foreach (BestSolution bst in ProblemDefinitionData.BestSolutions)
                                            {
                                                if (string.Equals(bss.ID, bst.ID))
                                                {
                                                    bs = bst;
                                                    break;
                                                }
                                            }

                                            old_data = PasteFromBestSolution(bs);
                                            // A false result from the do delegate is returned to
                                            // DoAction when no solver result was found for the
                                            // best solution.
                                            if (old_data == null)
                                            {
                                                return false;
                                            }

                                            EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
                                            if (ew != null && ew.DataObject.Type.Equals("Optimization"))
                                            {
                                                ELDENIA.ADK.UI.States.OptData_ObjectModify objData = new ELDENIA.ADK.UI.States.OptData_ObjectModify(this, ew.DataObject.ID, ModificationType.Modify, false);
                                                CStateServiceProvider.Instance.SetState(objData);

                                                ELDENIA.ADK.UI.States.ToolbarItem_Refresh refreshstate = new ELDENIA.ADK.UI.States.ToolbarItem_Refresh(old_data.ID);
                                                CStateServiceProvider.Instance.SetState(refreshstate);
                                            }

                                            return true;
                                        },

                                        delegate(ActionState s)
                                        {
                                            if (old_data != null)
                                            {
                                                this.ProblemDefinitionData.DeleteSuggestedSolution(old_data);
                                                OptObjManager.RemoveObject(old_data.ID);

                                                // Undo sets bDargDrop back to true on the matching
                                                // best solution, reversing the false that
                                                // PasteFromBestSolution set.
                                                foreach (BestSolution bst in ProblemDefinitionData.BestSolutions)
                                                {
                                                    if (string.Equals(bss.ID, bst.ID))
                                                    {
                                                        bst.bDargDrop = true;
                                                        break;
                                                    }
                                                }
                                                EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
                                                if (ew != null && ew.DataObject.Type.Equals("Optimization"))
                                                {
                                                    ELDENIA.ADK.UI.States.OptData_ObjectModify objData = new ELDENIA.ADK.UI.States.OptData_ObjectModify(this, ew.DataObject.ID, ModificationType.Modify, false);
                                                    CStateServiceProvider.Instance.SetState(objData);

                                                    this.Selected = true; 
                                                }
                                            }
                                            return true;
                                        }
                                        );
                                }
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Exact, case-sensitive comparison: "Run" and "run" do not match. Stops at the first
        /// suggested solution whose name equals the given one.
        /// </summary>
        private bool HaveSameName(string name)
        {
            bool bHave = false;
            foreach (SuggestedSolution ss in ProblemDefinitionData.SuggestedSolutions)
            {
                if (string.Equals(name, ss.Name))
                {
                    bHave = true;
                    break;
                }
            }
            return bHave;
        }
        /// <summary>
        /// Offers Copy and Move only when the first dragged item is a suggested solution node or a
        /// best solution, is not this folder itself, has not already been pasted here, and comes
        /// from the same optimization root. Any other case gives None. Only items[0] is inspected.
        /// </summary>
        public DragDropEffects GetTargetEffects(IDataObject data)
        {
            DragDropEffects effect = DragDropEffects.None;
            if (data.GetDataPresent(DtoHelper.FormatName))
            {
                DataItem[] items = DtoHelper.DataItemsFromDataObject(data);
                if (items != null && items.Length > 0)
                {
                    if (items[0].FullClassName == typeof(BCOptSuggestedSolution).FullName || items[0].FullClassName == "ELDENIA.Arena.UI.Visualization.BestSolution")
                    {
                        // IsCanDragDropToSugSol refuses a best solution whose ID is already stored
                        // as some suggested solution's BestSolutionID, so the same best solution
                        // cannot be pasted twice.
                        if (items[0].DataID != this.ID && IsCanDragDropToSugSol(items[0].DataID))
                        {
                            String sVarOptRootID = ((BCBase)this.OptObjManager.GetOptimizationRoot()).ID;
                            if (!items[0].OptimizationRootID.Equals(sVarOptRootID))
                            {
                                effect = DragDropEffects.None;
                            }
                            else
                            {
                                // effect starts as None, so the OR leaves exactly Copy | Move.
                                effect |= DragDropEffects.Copy | DragDropEffects.Move;
                            }
                        }

                    }
                }
            }
            return effect;
        }
        /// <summary>
        /// The new solution is created before the history entry, so the do delegate and every redo
        /// work on the same instance. Undo removes both its business object and the solution from
        /// the editor's problem, then reselects this folder. An exception in undo is swallowed and
        /// makes undo return false.
        /// </summary>
        public void Add(object sender, EventArgs e)
        {
            ActionHistoryPath rootPath = GetRootPath();

            SuggestedSolution sg = null;
            string sNewName = "";
            EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            if (ew != null && ew.DataObject.Type.Equals("Optimization"))
            {
                // sg stays null when the active editor is not an optimization editor; the do
                // delegate repeats the same test and then does nothing.
                sg = ((OptimizationEditor)ew).OptProblem.AddSuggestedSolution();
            }
           

            this.History.DoAction
            (
            delegate(ActionState s)
            {
                if (ew != null && ew.DataObject.Type.Equals("Optimization"))
                {
                    // sg is added only if no entry with its ID is already in the list, so a redo
                    // after undo inserts it once and never adds a second copy.
                    bool isexit = false;
                    foreach (SuggestedSolution tempsg in ProblemDefinitionData.SuggestedSolutions)
                    {
                        if (tempsg.ID.Equals(sg.ID))
                        {
                            isexit = true;
                            break;
                        }
                    }
                    if (!isexit)
                    {
                        ProblemDefinitionData.SuggestedSolutions.Add(sg);
                    }

                    // The name is worked out on the first do only; a redo keeps it (the re-added
                    // solution would otherwise find its own name taken).
                    if (sNewName.Length == 0)
                        sNewName = ((OptimizationEditor)ew).OptProblem.GetUniqueName("Suggested Solution", 1, "Suggested Solution");
                    // Each do marks the solution as no longer new and includes it.
                    sg.NewSolution = false;
                    sg.Name = sNewName;
                    sg.Included = true;

                    // The Add modification type, unlike the Modify used elsewhere in this class,
                    // reports that a new object appeared.
                    ELDENIA.ADK.UI.States.OptData_ObjectModify objData = new ELDENIA.ADK.UI.States.OptData_ObjectModify(this, ew.DataObject.ID, ModificationType.Add, false);
                    CStateServiceProvider.Instance.SetState(objData);

                    ELDENIA.ADK.UI.States.ToolbarItem_Refresh refreshstate = new ELDENIA.ADK.UI.States.ToolbarItem_Refresh(sg.ID);
                    CStateServiceProvider.Instance.SetState(refreshstate);
                }
              
                return true;
            },

            delegate(ActionState s)
            {
                try
                {

                    if (ew != null && ew.DataObject.Type.Equals("Optimization"))
                    {
                        ((OptimizationEditor)ew).OptObjManager.RemoveObject(sg.ID);
                        ((OptimizationEditor)ew).OptProblem.SuggestedSolutions.Remove(sg);

                        ELDENIA.ADK.UI.States.OptData_ObjectModify objData = new ELDENIA.ADK.UI.States.OptData_ObjectModify(this, ew.DataObject.ID, ModificationType.Modify, false);
                        CStateServiceProvider.Instance.SetState(objData);

                        this.Selected = true;
                        
                        ELDENIA.ADK.UI.States.Application_CurrentObject appobj = new ELDENIA.ADK.UI.States.Application_CurrentObject(this, (OptimizationEditor)ew);

                        appobj.IgnoreSender(this);
                        CStateServiceProvider.Instance.SetState(appobj);
                    }
                    return true;
                }
                catch { }
                return false;
            }
            );
        }
        /// <summary>
        /// Do includes every excluded solution and remembers the ones that were already included.
        /// Undo excludes any solution not remembered. Example: A included and B excluded; do
        /// includes both and records [A]; undo excludes B and leaves A included. A redo records A
        /// again, which is harmless because only membership is checked.
        /// </summary>
        public void SelectAll(object sender, EventArgs e)
        {
            ActionHistoryPath rootPath = GetRootPath();
            List<SuggestedSolution> varOldData = new List<SuggestedSolution>();
            this.History.DoAction
            (
            delegate(ActionState s)
            {
                foreach (SuggestedSolution va in ProblemDefinitionData.SuggestedSolutions)
                {
                    if (!(va.Included))
                    {
                        va.Included = true;
                    }
                    else
                    {
                        varOldData.Add(va);
                    }
                }
                ELDENIA.ADK.UI.States.OptData_ObjectModify objData = new ELDENIA.ADK.UI.States.OptData_ObjectModify(this, this.ID, ModificationType.Modify, false);
                CStateServiceProvider.Instance.SetState(objData);

                this.Selected = true;
                return true;
            },

            delegate(ActionState s)
            {
                foreach (SuggestedSolution va in this.ProblemDefinitionData.SuggestedSolutions)
                {
                    if (!IsSSolutionVarIn(va, varOldData))
                    {
                        va.Included = false;
                    }
                }
                ELDENIA.ADK.UI.States.OptData_ObjectModify objData = new ELDENIA.ADK.UI.States.OptData_ObjectModify(this, this.ID, ModificationType.Modify, false);
                CStateServiceProvider.Instance.SetState(objData);

                this.Selected = true;
                return true;
            }
            );
        }
        /// <summary>
        /// Mirror of SelectAll: do excludes every included solution and remembers those that were
        /// already excluded, and undo includes every solution that was not remembered.
        /// </summary>
        public void ClearAll(object sender, EventArgs e)
        {
            ActionHistoryPath rootPath = GetRootPath();
            List<SuggestedSolution> varOldData = new List<SuggestedSolution>();
            this.History.DoAction
            (
            delegate(ActionState s)
            {
                foreach (SuggestedSolution va in ProblemDefinitionData.SuggestedSolutions)
                {
                    if  (va.Included)
                    {
                        va.Included = false;
                    }
                    else
                    {
                        varOldData.Add(va);
                    }
                }
                ELDENIA.ADK.UI.States.OptData_ObjectModify objData = new ELDENIA.ADK.UI.States.OptData_ObjectModify(this, this.ID, ModificationType.Modify, false);
                CStateServiceProvider.Instance.SetState(objData);

                this.Selected = true;
                return true;
            },

            delegate(ActionState s)
            {
                foreach (SuggestedSolution va in this.ProblemDefinitionData.SuggestedSolutions)
                {
                    if (!IsSSolutionVarIn(va, varOldData))
                    {
                        va.Included = true;
                    }
                }
                ELDENIA.ADK.UI.States.OptData_ObjectModify objData = new ELDENIA.ADK.UI.States.OptData_ObjectModify(this, this.ID, ModificationType.Modify, false);
                CStateServiceProvider.Instance.SetState(objData);

                this.Selected = true;
                return true;
            }
            );
        }
        /// <summary>
        /// Compares object references, not IDs, so only the very same SuggestedSolution instances
        /// recorded earlier count as members.
        /// </summary>
        private bool IsSSolutionVarIn(SuggestedSolution dv, List<SuggestedSolution> list)
        {
            foreach (SuggestedSolution dv1 in list)
            {
                if ((object)dv == (object)dv1)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Adds a new suggested solution to the problem definition and fills it from a best
        /// solution. It starts excluded and valid, and is named "Simulation " plus the simulation
        /// label, e.g. "12" gives "Simulation 12". Feasibility is FEASIBLE only when the status is
        /// exactly "Feasible". Values are copied from the solver's nth best solution, one for each
        /// decision variable listed in the best solution. It returns null when the solver has no
        /// such solution.
        /// </summary>
        private SuggestedSolution PasteFromBestSolution(BestSolution bs)
        {
            SuggestedSolution sg = null;
            BCOptSuggestedSolution newobj = null;

            // Clearing bDargDrop here is what the undo path in TransferData sets back to true.
            bs.bDargDrop = false;
            sg = this.ProblemDefinitionData.AddSuggestedSolution();
          
            sg.Included = false;
            sg.Valid = true;
            sg.Name = "Simulation " + bs.strSimulation;
            if (bs.strStatus.Equals("Feasible"))
            {
                sg.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.FEASIBLE;
            }
            else
            {
                sg.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.INFEASIBLE;
            }
            // The solution index is parsed from a string; int.Parse throws FormatException if the
            // text is not an integer.
            com.opttek.optquest.COptQuestSolution solution = this.OptData.GetNthBestSolution(int.Parse(bs.strSolution));
            if (solution == null)
                return null;

            foreach (DecisionVariable dv in bs.m_listDecVar)
            {
                sg.SetValue(dv, solution.GetVariableValue(dv.OptQuestVar));
            }

           

            // Storing the source ID is what IsCanDragDropToSugSol checks to refuse a second paste
            // of the same best solution.
            sg.BestSolutionID = bs.ID;

            // A node is built for the new solution and selected, so the pasted item becomes the
            // selection.
            newobj = new BCOptSuggestedSolution(sg);
            String uniqueID = newobj.ID;

            if (newobj != null)
            {
                newobj.Selected = true;
            }  
            return sg;
        }
        /// <summary>
        /// Returns false as soon as any suggested solution records sID as its source best solution,
        /// and true otherwise, including when the list is empty.
        /// </summary>
        private bool IsCanDragDropToSugSol(string sID)
        {
            foreach (SuggestedSolution sg in ProblemDefinitionData.SuggestedSolutions)
            {
                if (sg.BestSolutionID.Equals(sID))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the first best-solutions folder registered with the active optimization editor's
        /// object manager, or null when there is none or the active editor is not an optimization
        /// editor.
        /// </summary>
        public BCBestSolutions GetParentBestSolutions()
        {
            EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            if (ew != null && ew.DataObject.Type.Equals("Optimization"))
            {
                foreach (BCOptObjectBase bc in ((OptimizationEditor)ew).OptObjManager.bcObjList)
                {
                    if (bc is BCBestSolutions)
                    {
                        return bc as BCBestSolutions;
                    }
                }
            }
            return null;

        }

        /// <summary>
        /// Returns false without recording history when objs is null. The set of included solutions
        /// is captured once, before the action is recorded. Do includes every object in objs; each
        /// element is cast to SuggestedSolution, and any other type throws InvalidCastException.
        /// Undo excludes every solution that was not included before. Example: A was included and
        /// objs is [B]; undo excludes B only.
        /// </summary>
        public override bool MarkBCObjsBase(List<object> objs)
        {
            if (objs == null)
            {
                return false;
            }

            ActionHistoryPath rootPath = GetRootPath();
            List<SuggestedSolution> OldData = new List<SuggestedSolution>();
            foreach (SuggestedSolution va in ProblemDefinitionData.SuggestedSolutions)
            {
                if (va.Included)
                {
                    OldData.Add(va);
                }
            }
            bool bmarksol = History.DoAction
            (
            delegate(ActionState s)
            {
                foreach (SuggestedSolution va in objs)
                {
                    va.Included = true;
                }
                ELDENIA.ADK.UI.States.OptData_ObjectModify objData = new ELDENIA.ADK.UI.States.OptData_ObjectModify(this, this.ID, ModificationType.Modify, false);
                CStateServiceProvider.Instance.SetState(objData);

                this.Selected = true;
                return true;
            },

            delegate(ActionState s)
            {
                foreach (SuggestedSolution va in ProblemDefinitionData.SuggestedSolutions)
                {
                    if (!IsSSolutionVarIn(va, OldData))
                    {
                        va.Included = false;
                    }
                }
                ELDENIA.ADK.UI.States.OptData_ObjectModify objData = new ELDENIA.ADK.UI.States.OptData_ObjectModify(this, this.ID, ModificationType.Modify, false);
                CStateServiceProvider.Instance.SetState(objData);

                this.Selected = true;
                return true;
            }
            );
            return bmarksol;
        }
        #endregion

        #endregion
    }
}
