/*
 * Wraps one SuggestedSolution of an optimization problem as an explorer and grid item, and runs
 * every change to it through the action history so it can be undone. Each change is a do/undo
 * delegate pair passed to DoAction. Each pair edits the problem's SuggestedSolutions list or the
 * solution's fields, then posts state messages (object modify, current object, toolbar refresh) to
 * CStateServiceProvider so the parent collection view reloads. The active editor window is read
 * once when an action is built and is captured by its delegates. The parent collection node is
 * looked up again, in whichever editor is active, each time a delegate runs. The class also serves
 * as a drag source by packing its solution into a DataItem.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using com.opttek.optquest;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.States;
using ELDENIA.Arena.UI.Visualization;
using ELDENIA.DataStore.Engine;
using ELDENIA.Arena3D.Design;

namespace ELDENIA.Arena.Logic
{
    [BusinessClass("ELDENIA.Arena.UI.Visualization.SuggestedSolution")]
    public class BCOptSuggestedSolution : BCOptObjectBase, IDataSourceItem
    {

        /// <summary>
        /// Base icon key for an included solution; excluded solutions get the black-and-white
        /// variant of this picture item.
        /// </summary>
        public const string ICON_KEY = "optquestitem";

        /// <summary>
        /// Chosen once in the constructor from the Included flag, so a later change to Included
        /// through MarkBCObjBase does not change the icon this instance reports.
        /// </summary>
        private String m_iconKey;
        /// <summary>
        /// Backing store for ParentDataInstance; Delete reads the problem definition and object
        /// manager through it, so it must be set before Delete runs.
        /// </summary>
        public BCOptSuggestedSolutions m_parent; 

        /// <summary>
        /// Convenience constructor that wraps the model object in a DataMemberInfo and defers to
        /// the main constructor.
        /// </summary>
        public BCOptSuggestedSolution(SuggestedSolution ss)
            : this(new DataMemberInfo(ss))
        {
        }

        public BCOptSuggestedSolution(DataMemberInfo data)
            : base(data)
        {
            // Included is compared with true, so any other value, including false, takes the
            // black-and-white icon branch.
            if (Data.Included == true)
            {
                m_iconKey = ICON_KEY;
            }
            else
            {
                m_iconKey = GraphicsServiceProvider.Instance.GetBWPictureItem(ICON_KEY).Key;
            }
            m_OptType = OptObjectType.OPTSUGSOLUTIONS;
            
        }

        /// <summary>
        /// Typed view of the base data; the cast assumes the DataMemberInfo given to the
        /// constructor wrapped a SuggestedSolution.
        /// </summary>
        protected SuggestedSolution Data
        {
            get { return (SuggestedSolution)base.Data; }
        }

        public override string Name
        {
            get { return Data.Name; }
        }

        /// <summary>
        /// A suggested solution is a leaf in the explorer tree, reported by returning null rather
        /// than an empty array.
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

        protected override object ControlData
        {
            get { return Data; }
        }

        /// <summary>
        /// Creates a new suggested solution named sNewName in the active optimization editor as one
        /// undoable action. The model object is created once, before DoAction, and both delegates
        /// close over that same instance, so redo after undo re-inserts the identical object and ID
        /// rather than creating a new one. If the active editor is not an optimization editor, sg
        /// stays null and both delegates skip all work.
        /// </summary>
        public static string ActionAdd(IActionHistoryContext historyContext, String sNewName, int iIndex )
        {            
            ActionHistoryPath sPath;
            sPath = ELDENIA.Arena.UI.Visualization.Visualization.PGWOptSuggestedSolution.GetRootPath(iIndex);
             SuggestedSolution sg = null;
            string sNewName2 = "";
           

            EditorWindow activeEw = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
           

            if (activeEw != null && (string.Equals(activeEw.DataObject.Type, "Optimization")))
            {
                // Created outside the do delegate so that each replay of the action reuses this
                // object.
                sg = ((OptimizationEditor)activeEw).OptProblem.AddSuggestedSolution();
            }
            
            historyContext.History.DoAction(
                delegate(ActionState s)
                {
                    if (activeEw != null && (string.Equals(activeEw.DataObject.Type, "Optimization")))
                    {
                        Boolean bFoundmm = false;
                        // Adds sg only when no entry with its ID is present. This keeps the first
                        // do from adding it twice if AddSuggestedSolution already listed it, and
                        // lets redo put it back after undo removed it.
                        foreach (SuggestedSolution existing in ((OptimizationEditor)activeEw).OptProblem.SuggestedSolutions)
                        {
                            if (existing.ID.Equals(sg.ID))
                            {
                                bFoundmm = true;
                                break;
                            }
                        }
                        if (bFoundmm == false)
                        {
                            ((OptimizationEditor)activeEw).OptProblem.SuggestedSolutions.Add(sg);
                        }
                        // The do step finalises the new entry: it clears NewSolution, applies the
                        // requested name and includes it in the optimization.
                        sg.NewSolution = false;
                        sg.Name = sNewName;
                        sg.Included = true;
                        BCOptSuggestedSolutions parentBCobj = GetParentSuggestedSolutions();
                         if (parentBCobj != null)
                            {                              
                                // A Create notification on the collection node makes its grid
                                // reload; this is skipped when no collection node exists in the
                                // currently active editor.
                                OptData_ObjectModify msg1 = new OptData_ObjectModify(parentBCobj, activeEw.DataObject.ID, ModificationType.Create);
                                CStateServiceProvider.Instance.SetState(msg1);                              
                            }
                        ToolbarItem_Refresh msg = new ToolbarItem_Refresh(sg.ID);
                        CStateServiceProvider.Instance.SetState(msg);    
                    }
                    return true;
                },
            delegate(ActionState s)
            {
                // Any exception during undo is swallowed, and the undo then reports failure by
                // returning false instead of true.
                try
                {

                    //remove class from drom tree
                    if (activeEw != null && (string.Equals(activeEw.DataObject.Type, "Optimization")))
                    {
                        ((OptimizationEditor)activeEw).OptObjManager.RemoveObject(sg.ID);
                        ((OptimizationEditor)activeEw).OptProblem.SuggestedSolutions.Remove(sg);
                        // Undo removes the solution from both the object manager and the problem
                        // list, then posts a Delete notification and selects the collection node.
                        BCOptSuggestedSolutions parentBCobj = GetParentSuggestedSolutions();
                        if (parentBCobj != null)
                        {
                            OptData_ObjectModify msg1 = new OptData_ObjectModify(parentBCobj, activeEw.DataObject.ID, ModificationType.Delete);

                            CStateServiceProvider.Instance.SetState(msg1);
                            parentBCobj.Selected = true;
                        }

                        // Makes the collection node the current object; IgnoreSender keeps the
                        // node from handling its own message. This runs even when parentBCobj is
                        // null.
                        Application_CurrentObject msg = new Application_CurrentObject(parentBCobj,
                                        (EditorWindow)(OptimizationEditor)activeEw);
                        msg.IgnoreSender(parentBCobj);
                        CStateServiceProvider.Instance.SetState(msg);
                    }

                    return true;
                }
                catch
                {
                }
                return false;
            });
            return sNewName2;
        }

        /// <summary>
        /// Returns the first BCOptSuggestedSolutions in the active optimization editor's object
        /// list, or null when no editor is active, it is not an optimization editor, or the list
        /// has no such node.
        /// </summary>
        private static BCOptSuggestedSolutions GetParentSuggestedSolutions()
        {
            EditorWindow activeEw = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            if (activeEw != null && (string.Equals(activeEw.DataObject.Type, "Optimization")))
            {
                foreach (BCOptObjectBase obj in ((OptimizationEditor)activeEw).OptObjManager.bcObjList)
                {
                    if (obj is BCOptSuggestedSolutions)
                    {
                        BCOptSuggestedSolutions objSuggestedSolution = obj as BCOptSuggestedSolutions;
                        return objSuggestedSolution;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same search as GetParentSuggestedSolutions, but for the first BCBestSolutions node.
        /// </summary>
        public static BCBestSolutions GetParentBestSolutions()
        {
            EditorWindow activeEw = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            if (activeEw != null && (string.Equals(activeEw.DataObject.Type, "Optimization")))
            {
                foreach (BCOptObjectBase obj in ((OptimizationEditor)activeEw).OptObjManager.bcObjList)
                {
                    if (obj is BCBestSolutions)
                    {
                        BCBestSolutions objBestSolution = obj as BCBestSolutions;
                        return objBestSolution;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Turns a dropped BestSolution into a new suggested solution as one undoable action. It
        /// copies the best solution's decision variable values from the optimizer's result list,
        /// and toggles bs.bDargDrop: cleared on do, set again on undo.
        /// </summary>
        public static String DragBestSolutionAdd(IActionHistoryContext historyContext, BestSolution bs, int iIndex)
        {
             ActionHistoryPath sPath;
            sPath = ELDENIA.Arena.UI.Visualization.Visualization.PGWOptSuggestedSolution.GetRootPath(iIndex);
             SuggestedSolution sg = null;
            string sNewName2 = ""; 
            
            EditorWindow activeEw = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            if (activeEw != null && (string.Equals(activeEw.DataObject.Type, "Optimization")))
            {
                // As in ActionAdd, created once so that redo reuses the same object and ID.
                sg = ((OptimizationEditor)activeEw).OptProblem.AddSuggestedSolution();
            }
            historyContext.History.DoAction(
                delegate(ActionState s)
                {
                    if (activeEw != null && (string.Equals(activeEw.DataObject.Type, "Optimization")))
                    {
                        // Duplicate guard by ID, identical to ActionAdd, so redo re-adds the
                        // object removed by undo.
                        Boolean bFoundmm = false;
                        foreach (SuggestedSolution existing in ((OptimizationEditor)activeEw).OptProblem.SuggestedSolutions)
                        {
                            if (existing.ID.Equals(sg.ID))
                            {
                                bFoundmm = true;
                                break;
                            }
                        }
                        if (bFoundmm == false)
                        {
                            ((OptimizationEditor)activeEw).OptProblem.SuggestedSolutions.Add(sg);
                        }

                        bs.bDargDrop = false;
                        sg.Included = true;
                        sg.Valid = true;
                        // Example: a best solution whose strSimulation is "4" produces the name
                        // "Simulation 4".
                        sg.Name = "Simulation " + bs.strSimulation;
                        // Keeps the source best solution's ID so Delete can later find it and set
                        // its bDargDrop flag again.
                        sg.BestSolutionID = bs.ID;
                        // The comparison is exact and case-sensitive: only the status "Feasible"
                        // maps to FEASIBLE, and every other status, including a different casing,
                        // maps to INFEASIBLE.
                        if (bs.strStatus.Equals("Feasible"))
                        {
                            sg.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.FEASIBLE;
                        }
                        else
                        {
                            sg.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.INFEASIBLE;
                        }
                        // strSolution is parsed as the rank passed to GetNthBestSolution. A
                        // non-numeric value makes int.Parse throw inside the do delegate, and
                        // nothing here catches it.
                        COptQuestSolution solution =
                                ((OptimizationEditor)activeEw).Opt.GetNthBestSolution(int.Parse(bs.strSolution));
                        // With no matching optimizer result, the do step ends here. The new entry
                        // stays listed with its name and flags but no copied values, and no
                        // refresh messages are posted.
                        if (solution == null)
                        {
                            return true;
                        }
                        // Copies each listed decision variable's value from the optimizer result
                        // into the suggested solution, keyed by the variable's OptQuest handle.
                        foreach (DecisionVariable dec in bs.m_listDecVar)
                        {
                            sg.SetValue(dec, solution.GetVariableValue(dec.OptQuestVar));

                        }

                        BCOptSuggestedSolutions parentBCobj = GetParentSuggestedSolutions();
                        if (parentBCobj != null)
                        {
                            OptData_ObjectModify msg1 = new OptData_ObjectModify(parentBCobj, activeEw.DataObject.ID, ModificationType.Create);
                            CStateServiceProvider.Instance.SetState(msg1);
                            // The grid the solution was dropped on is reloaded, as undo does.
                            parentBCobj.Selected = true;
                        }
                        
                        
                        ToolbarItem_Refresh msg = new ToolbarItem_Refresh(sg.ID);
                        CStateServiceProvider.Instance.SetState(msg);
                    }
                    return true;
                },
            delegate(ActionState s)
            {
                try
                {
                    // Restored first, so the flag is set back even if the removal below throws and
                    // the undo returns false.
                    bs.bDargDrop = true;
                    if (activeEw != null && (string.Equals(activeEw.DataObject.Type, "Optimization")))
                    {
                        ((OptimizationEditor)activeEw).OptObjManager.RemoveObject(sg.ID);
                        ((OptimizationEditor)activeEw).OptProblem.SuggestedSolutions.Remove(sg);
                        BCOptSuggestedSolutions parentBCobj = GetParentSuggestedSolutions();
                        if (parentBCobj != null)
                        {
                            OptData_ObjectModify msg1 = new OptData_ObjectModify(parentBCobj, activeEw.DataObject.ID, ModificationType.Delete);
                            CStateServiceProvider.Instance.SetState(msg1);
                            parentBCobj.Selected = true;
                        }
                    }

                    return true;
                }
                catch
                {
                }
                return false;
            });
            return sNewName2;
        }

        /// <summary>
        /// Sets the solution's Included flag as an undoable action. An empty sID makes the do step
        /// return false without changing anything. The result is whatever DoAction returns.
        /// </summary>
        public override bool MarkBCObjBase(string sID, bool bInclude)
         {
             EditorWindow activeEw = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;

             ActionHistoryPath sPath = GetRootPath(); ;
             bool retval =
                History.DoAction(
                    delegate(ActionState s)
                    {

                        // Only the empty string is rejected here. A null sID is not equal to "",
                        // so it passes this test.
                        if (!(String.Equals(sID, "")))
                        {
                            Data.Included = bInclude;
                            if (activeEw != null && (string.Equals(activeEw.DataObject.Type, "Optimization")))
                            {
                                // Re-posting this object as current lets views bound to it refresh
                                // the changed flag; IgnoreSender stops this object from receiving
                                // its own message.
                                Application_CurrentObject msg = new Application_CurrentObject(this,
                                    (EditorWindow)(OptimizationEditor)activeEw);
                                msg.IgnoreSender(this);
                                CStateServiceProvider.Instance.SetState(msg);
                            }

                            BCOptSuggestedSolutions parentBCobj = GetParentSuggestedSolutions();
                            if (parentBCobj != null)
                            {
                                OptData_ObjectModify msg1 = new OptData_ObjectModify(parentBCobj, activeEw.DataObject.ID, ModificationType.Modify);
                                CStateServiceProvider.Instance.SetState(msg1);
                            }

                            return true;
                        }
                        return false;
                    },
                    delegate(ActionState s)
                    {
                        // Undo writes the negation of bInclude rather than a value saved before
                        // the do step.
                        Data.Included = !bInclude;

                        if (activeEw != null && (string.Equals(activeEw.DataObject.Type, "Optimization")))
                        {
                            Application_CurrentObject msg = new Application_CurrentObject(this,
                                (EditorWindow)(OptimizationEditor)activeEw);
                            msg.IgnoreSender(this);
                            CStateServiceProvider.Instance.SetState(msg);
                        }

                        BCOptSuggestedSolutions parentBCobj = GetParentSuggestedSolutions();
                        if (parentBCobj != null)
                        {
                            OptData_ObjectModify msg1 = new OptData_ObjectModify(parentBCobj, activeEw.DataObject.ID, ModificationType.Modify);
                            CStateServiceProvider.Instance.SetState(msg1);
                        }
                        return true;
                    }
                );

             return retval;
         }

        /// <summary>
        /// Sets the solution's name or one decision variable's value from a grid cell as an
        /// undoable action. The old value is captured before DoAction, and undo writes it back
        /// through the same SetControlPropertyValue path. ValueName "SSolutionName" selects the
        /// name. Any other ValueName is matched against decision variable names.
        /// </summary>
        public override bool EditBCobjBaseProperty(string sID, object CellContent, string ValueName, bool LinearExpression=false)
        {
            object oldCellContent = null;

            if (ValueName == "SSolutionName")
            {
                oldCellContent = Data.Name;
            }
            else
            {                 
                oldCellContent = setOldContentValue(ValueName);
            }
            EditorWindow activeEw = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;

            ActionHistoryPath sPath = GetRootPath();

            bool retval =
               History.DoAction(
                   delegate(ActionState s)
                   {

                       // As in MarkBCObjBase, an empty sID makes the do step a no-op that returns
                       // false.
                       if (!(String.Equals(sID, "")))
                       {
                           SetControlPropertyValue(CellContent, ValueName);

                           if (activeEw != null && (string.Equals(activeEw.DataObject.Type, "Optimization")))
                           {
                               Application_CurrentObject msg1 = new Application_CurrentObject(this,
                                  (EditorWindow)(OptimizationEditor)activeEw);
                               msg1.IgnoreSender(this);
                               CStateServiceProvider.Instance.SetState(msg1);
                           }

                           BCOptSuggestedSolutions parentBCobj = GetParentSuggestedSolutions();
                           if (parentBCobj != null)
                           {
                               OptData_ObjectModify msg = new OptData_ObjectModify(parentBCobj, activeEw.DataObject.ID, ModificationType.Modify);
                               CStateServiceProvider.Instance.SetState(msg);
                           }

                           return true;
                       }
                       return false;
                   },
                   delegate(ActionState s)
                   {
                       SetControlPropertyValue(oldCellContent, ValueName);

                       if (activeEw != null && (string.Equals(activeEw.DataObject.Type, "Optimization")))
                       {
                           Application_CurrentObject msg = new Application_CurrentObject(this,
                               (EditorWindow)(OptimizationEditor)activeEw);
                           msg.IgnoreSender(this);
                           CStateServiceProvider.Instance.SetState(msg);
                       }

                       BCOptSuggestedSolutions parentBCobj = GetParentSuggestedSolutions();
                       if (parentBCobj != null)
                       {
                           OptData_ObjectModify msg1 = new OptData_ObjectModify(parentBCobj, activeEw.DataObject.ID, ModificationType.Modify);
                           CStateServiceProvider.Instance.SetState(msg1);
                       }
                       return true;
                   }
               );

            return retval;
        }

        /// <summary>
        /// Finds the current value for a grid column. It matches the decision variable by name,
        /// then its suggested value by VarID. If several entries match, the last one wins, and null
        /// is returned when none do.
        /// </summary>
        private object setOldContentValue(string ValueName)
        {
            object oldCellContent = null; 
            if (ValueName == "SSolutionName")
            {
                oldCellContent = Data.Name;
            }
            else
            {
              foreach (DecisionVariable objI in Data.DecVars)
              {
                  if (string.Equals(objI.Name, ValueName))
                  {
                      foreach (SuggestedValue objJ in Data.SuggestedValues)
                      {
                          if (objJ.VarID == objI.VarID )
                          {
                              oldCellContent = objJ.Value; ;
                          }
                      }
                  }
              }
            }

              return oldCellContent;
        }

        private void SetControlPropertyValue(Object CellContent, string ValueName)
        {
            if (ValueName == "SSolutionName")
            {
                Data.Name = (string)CellContent;
            }
            else
            {
                foreach (DecisionVariable objI in Data.DecVars)
                {
                    if (string.Equals(objI.Name, ValueName))
                    {
                        Data.SetValue(objI, Convert.ToDouble(CellContent));
                    }
                }
            }

        }

        #region IDataSourceItem 
        /// <summary>
        /// Each suggested solution keeps its own parent.
        /// </summary>
        public BCOptSuggestedSolutions ParentDataInstance
        {
            // Also reachable directly through the public m_parent field, so both paths share one
            // value.
            set { m_parent = value; }
            get { return m_parent; }
        }
        /// <summary>
        /// Creates the drag drop object for the drag drop operation.
        /// </summary>
        /// <param name="requestedOperation"></param>
        /// <returns></returns>
        public DataObject CreateDataObject(DragDropEffects requestedOperation)
        {
            // Packs a single DataItem describing this solution, whatever drag operation was
            // requested.
            return
               DtoHelper.CreateDataObject(
                   new DataItem[]
                {
                   CreateDataItem()
                });
        }

        /// <summary>
        /// Gets the source effects associated with this instance.
        /// </summary>
        /// <returns></returns>
        public DragDropEffects GetSourceEffects()
        {
            // Only Copy is offered as the source effect, although the DataItem built below lists
            // Move and Copy.
            return DragDropEffects.Copy;
        }

        /// <summary>
        /// Event is called when the drag drop context has changed.
        /// </summary>
        public event DTOContextChangedEventHandler SourceContextChanged;

        /// <summary>
        /// Creates a data item for a drag drop operation.
        /// </summary>
        /// <returns></returns>
        public virtual DataItem CreateDataItem()
        {
            // get the control associated with this instance.
            IControl ctrl = new OptObject_Control(Data);
            // Uses the runtime type name, so a subclass reports its own name here.
            ctrl.Type = this.GetType().Name;
            ctrl.Index = 0;
            ctrl.Name = "SuggestedSolution";
            EditorWindow activeEw = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            // The active editor is cast to OptimizationEditor without a check, so building a drag
            // item requires an active optimization editor. The optimization root ID travels with
            // the item.
            String sRootIDX = ((OptimizationEditor)activeEw).OptObjManager.GetOptimizationRoot().ID;
            DataItem retVal =
                new DataItem("Visualization",
                             ((DataAccessPort)CDataAccessServiceProvider.Instance.DocumentPort).DocumentFullName,
                             ctrl,
                             DataItemType.InstanceDefinition,
                             this.ID,
                             typeof(BCOptSuggestedSolution).FullName,
                             DragDropEffects.Move | DragDropEffects.Copy,
                               sRootIDX
                    );

            return retVal;
        }
        #endregion
        #region Delete
        public override bool IsDeleteEnabled { get { return true;}}
        /// <summary>
        /// Removes this solution from its problem as an undoable action and always returns true,
        /// whatever DoAction reports.
        /// </summary>
        public override bool Delete(DeleteInfo info)
        {
            ActionHistoryPath sPath = GetRootPath();
            SuggestedSolution old_data = null;
            History.DoAction(
                        delegate(ActionState s)
                        {
                            // Marks the dirty state and delete notifications as handled here, so
                            // the caller does not process them again.
                            info.DirtyStatusHandled = true;
                            info.DeleteNotificationList = null;
                            // Saved before removal so undo can put the same object back.
                            old_data = this.Data;
                            this.ParentDataInstance.ProblemDefinitionData.DeleteSuggestedSolution(Data);
                            this.ParentDataInstance.OptObjManager.RemoveObject(Data.ID);

                            // Sets bDargDrop again on the best solution this entry was created
                            // from, the one that DragBestSolutionAdd cleared.
                            foreach (BestSolution bse in ParentDataInstance.ProblemDefinitionData.BestSolutions)
                            {
                                if (String.Equals(Data.BestSolutionID, bse.ID))
                                {
                                    bse.bDargDrop = true;
                                }
                            }

                            EditorWindow activeEw = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;

                            if (activeEw != null && (string.Equals(activeEw.DataObject.Type, "Optimization")))
                            {
                                BCOptSuggestedSolutions parentBCobj = GetParentSuggestedSolutions();
                                if (parentBCobj != null)
                                {
                                    OptData_ObjectModify msg1 = new OptData_ObjectModify(parentBCobj, activeEw.DataObject.ID, ModificationType.Modify);
                                    CStateServiceProvider.Instance.SetState(msg1);
                                    parentBCobj.Selected = true;
                                }
                            }
                            
                            return true;
                        },
            delegate(ActionState s)
            {
                if (old_data != null)
                {
                    // Undo appends the saved object to the end of SuggestedSolutions. It does not
                    // re-register it with the object manager or clear the best solution's
                    // bDargDrop flag again.
                    ParentDataInstance.ProblemDefinitionData.SuggestedSolutions.Add(old_data);

                    EditorWindow activeEw = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;

                    if (activeEw != null && (string.Equals(activeEw.DataObject.Type, "Optimization")))
                    {
                        BCOptSuggestedSolutions parentBCobj = GetParentSuggestedSolutions();
                        if (parentBCobj != null)
                        {
                            OptData_ObjectModify msg1 = new OptData_ObjectModify(parentBCobj, activeEw.DataObject.ID, ModificationType.Modify);
                            CStateServiceProvider.Instance.SetState(msg1);
                        }

                        // Refreshes the toolbar for the restored solution's ID, as the add actions
                        // do after creating one.
                        ToolbarItem_Refresh msg = new ToolbarItem_Refresh(old_data.ID);
                        CStateServiceProvider.Instance.SetState(msg);
                    }
                }

                return true;
            });

            return true;
        }
        #endregion
    }
}
