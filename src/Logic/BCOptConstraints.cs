/*
 * Acts as the constraints folder node of an optimization problem in the explorer tree. It builds
 * one child node per constraint and runs add, delete, include-all, exclude-all, mark and drag-drop
 * copy as undoable actions. Each edit goes through History.DoAction with a do delegate and an undo
 * delegate. Both change ProblemDefinitionData.Constraints or the Included flags, then publish
 * state objects through CStateServiceProvider so editors refresh and the selection moves. The undo
 * delegates read values filled by the do delegate or captured before it (untouched-constraint
 * lists, the clone, the chosen name), so the do step must run first.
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
using ELDENIA.Arena.UI.Visualization.Visualization;
using ELDENIA.DataStore.Engine;

namespace ELDENIA.Arena.Logic
{
  [BusinessClass("ELDENIA.Arena.Logic.VDCConstraintsSubtree")]
  public class BCOptConstraints : BCOptObjectBase, IDataTargetItem
  {
    /// <summary>
    /// Wraps the subtree in a DataMemberInfo and chains to the other constructor, so both entry
    /// points set the same object type and tree name.
    /// </summary>
    public BCOptConstraints(VDCConstraintsSubtree vdc) : this(new DataMemberInfo(vdc))
    {
    }

    public BCOptConstraints(DataMemberInfo data) : base(data)
    {
      m_OptType = OptObjectType.OPTCONSTRAINTS;
      NodeTreeName = OptQuestSubTreeType.Constraints;
    }

    /// <summary>
    /// Read through Data.RelatedDataObject on every access; nothing is cached here, so it always
    /// reflects the current related object.
    /// </summary>
    internal ProblemDefinition ProblemDefinitionData
    {
      get { return Data.RelatedDataObject.ProblemDefinition; }
    }

    internal OptObjectManager OptObjManager
    {
      get { return Data.RelatedDataObject.OptObjManager; }
    }

    /// <summary>
    /// Hides the base Data with a typed view; the cast throws InvalidCastException if the base data
    /// is not a VDCConstraintsSubtree.
    /// </summary>
    protected new VDCConstraintsSubtree Data
    {
      get { return (VDCConstraintsSubtree)base.Data; }
    }

    /// <summary>
    /// Creates fresh BCOptConstraint nodes on every call and registers each one with OptObjManager.
    /// For constraints A and B under a folder named F, the children get the name paths {F, A} and
    /// {F, B}. Each child receives the live Constraints collection as bcSubTreeList.
    /// </summary>
    public override BCExplorerBase[] GetChildren()
    {
      List<BCExplorerBase> bcColl = new List<BCExplorerBase>();
      foreach (Constraint cons in ProblemDefinitionData.Constraints)
      {
        var bc = new BCOptConstraint(cons);
        bc.PGWObject = new PGWOptConstraint(bc, ProblemDefinitionData, true);
        bc.AddName(new string[] { Data.Name, bc.Name });
        bc.bcSubTreeList = ProblemDefinitionData.Constraints;
        OptObjManager.AddObject(bc);

        bcColl.Add(bc);
        bc.ParentDataInstance = this;
      }
      // An empty constraint list yields null, not an empty array.
      return bcColl.Count > 0 ? bcColl.ToArray() : null;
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

    public override void Dispose()
    {
    }

    protected override object ControlData
    {
      get { return ProblemDefinitionData.Constraints; }
    }

    /// <summary>
    /// The active editor window is read once, before DoAction, so later undo and redo runs publish
    /// to that same window. The objs items are copied into a new list, so the delegates work from
    /// the items as they were at call time.
    /// </summary>
    public override bool DeleteBCItems(object[] objs)
    {
      EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
      ActionHistoryPath rootPath = GetRootPath();
      List<object> list = new List<object>(objs);
      bool rslt = History.DoAction(s =>
                 {
                   foreach (object bc in list)
                   {
                     ProblemDefinitionData.DeleteConstraint(bc as ELDENIA.Arena.UI.Visualization.Constraint);
                   }
                   if (ew != null && ew.DataObject.Type.Equals("Optimization"))
                   {
                     Application_CurrentObject bcCO = new Application_CurrentObject(this, ew as OptimizationEditor);
                     bcCO.IgnoreSender(this);
                     CStateServiceProvider.Instance.SetState(bcCO);

                     var smd = new OptData_ObjectModify(this, ew.DataObject.ID, ModificationType.Modify, false);
                     CStateServiceProvider.Instance.SetState(smd);

                     Selected = true;
                   }
                   return true;
                 }
                 , s =>
                 {
                   // Undo puts the deleted constraints back and publishes a Modify state. It then
                   // re-selects the node for the first deleted constraint, if one can be found.
                   foreach (object bc in list)
                   {
                     ProblemDefinitionData.Constraints.Add(bc as ELDENIA.Arena.UI.Visualization.Constraint);
                   }
                   if (ew != null && ew.DataObject.Type.Equals("Optimization"))
                   {
                     var smd = new OptData_ObjectModify(this, ew.DataObject.ID, ModificationType.Modify, false);
                     CStateServiceProvider.Instance.SetState(smd);
                   }
                   // Re-select the subtree objective object
                   BCOptConstraint bc2 = FindObjectiveObject(list.ToArray());
                   if (ew != null && ew.DataObject.Type.Equals("Optimization") && bc2 != null)
                   {
                     Application_CurrentObject ao1 = new Application_CurrentObject(bc2, ew as OptimizationEditor);
                     ao1.IgnoreSender(this);
                     CStateServiceProvider.Instance.SetState(ao1);

                     bc2.Selected = true;
                   }

                   return true;
                 });
      return rslt;
    }

    /// <summary>
    /// Only objs[0] is examined, so objs must hold at least one item or indexing throws. The method
    /// returns null when that item is not a Constraint, or when no registered BCOptConstraint has
    /// the same ID.
    /// </summary>
    private BCOptConstraint FindObjectiveObject(object[] objs)
    {
      ELDENIA.Arena.UI.Visualization.Constraint bc = objs[0] as ELDENIA.Arena.UI.Visualization.Constraint;
      if (bc != null)
      {
        foreach (BCOptObjectBase bcObj in OptObjManager.bcObjList)
        {
          if (bcObj is BCOptConstraint && bcObj.ID.Equals(bc.ID))
          {
            BCOptConstraint b4 = bcObj as BCOptConstraint;
            return b4;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Handles a drop that carries the DtoHelper format. A Move only clears the clipboard. A Copy
    /// clones the dragged constraint record, but only when the drag came from the same optimization
    /// root.
    /// </summary>
    public void TransferData(TransferDataDTArgs tda)
    {
      IDataObject data = tda.Data;
      if (data.GetDataPresent(DtoHelper.FormatName))
      {
        DataItem[] dragInfo = DtoHelper.DataItemsFromDataObject(data);
        if (dragInfo != null && dragInfo.Length > 0)
        {
          switch (tda.TransferType)
          {
            case DragDropEffects.Move:
              Clipboard.Clear();
              break;
            case DragDropEffects.Copy:
              // Drags from another optimization root are ignored without any message.
              string rootid = OptObjManager.GetOptimizationRoot().ID;
              if (!dragInfo[0].OptimizationRootID.Equals(rootid))
                return;

              OptObject_Control dataCtl = dragInfo[0].Data as OptObject_Control;
              if (dataCtl.AddConRecord != null)
              {
                ActionHistoryPath rootPath = GetRootPath();
                ELDENIA.Arena.UI.Visualization.Constraint old_data = null;
                // The do delegate stores the clone in old_data. Undo then deletes exactly that
                // clone and removes its manager entry by ID, leaving the dragged source alone.
                History.DoAction(s =>
                    {
                      ELDENIA.Arena.UI.Visualization.Constraint bc = dataCtl.AddConRecord;
                      // The clone (named uniquely by CloneConstraint) is the object remembered for
                      // undo; the dragged record keeps its name.
                      ELDENIA.Arena.UI.Visualization.Constraint bc2 = ProblemDefinitionData.CloneConstraint(bc);
                      old_data = bc2;

                      EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
                      if (ew != null && ew.DataObject.Type.Equals("Optimization"))
                      {
                        var smd = new OptData_ObjectModify(this, ew.DataObject.ID, ModificationType.Add, false);
                        CStateServiceProvider.Instance.SetState(smd);

                        var refsh = new ToolbarItem_Refresh(old_data.ID);
                        CStateServiceProvider.Instance.SetState(refsh);
                      }
                      return true;
                    }
                    , s =>
                    {
                      // If the do step never ran, old_data is null and undo changes nothing, but
                      // it still reports success.
                      if (old_data != null)
                      {
                        ProblemDefinitionData.DeleteConstraint(old_data);
                        OptObjManager.RemoveObject(old_data.ID);
                        EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
                        if (ew != null && ew.DataObject.Type.Equals("Optimization"))
                        {
                          var smd = new OptData_ObjectModify(this, ew.DataObject.ID, ModificationType.Modify, false);
                          CStateServiceProvider.Instance.SetState(smd);

                          Selected = true;
                        }
                      }
                      return true;
                    });
              }
              break;
          }
        }
      }
    }

    /// <summary>
    /// Offers Copy or Move only when the first dragged item is a BCOptConstraint, is not this node
    /// itself (its DataID differs from ID), and comes from the same optimization root. Every other
    /// case returns None. Later items in the drag are not checked.
    /// </summary>
    public DragDropEffects GetTargetEffects(IDataObject data)
    {
      DragDropEffects rslt = DragDropEffects.None;
      if (data.GetDataPresent(DtoHelper.FormatName))
      {
        DataItem[] dragInfo = DtoHelper.DataItemsFromDataObject(data);
        if (dragInfo != null && dragInfo.Length > 0)
        {
          if (dragInfo[0].FullClassName == typeof(BCOptConstraint).FullName && dragInfo[0].DataID != ID)
          {
            string rootid = OptObjManager.GetOptimizationRoot().ID;
            if (!dragInfo[0].OptimizationRootID.Equals(rootid))
              rslt = DragDropEffects.None;
            else
              rslt |= DragDropEffects.Copy | DragDropEffects.Move;
          }
        }
      }
      return rslt;
    }

    /// <summary>
    /// Do includes every excluded constraint and records the ones that were already included. Undo
    /// clears Included on every constraint not in that record. Example: A is included and B
    /// excluded. Do records [A] and sets B; undo clears B and leaves A included.
    /// </summary>
    public virtual void SelectAll(object sender, EventArgs e)
    {
      ActionHistoryPath rootPath = GetRootPath();
      var constraintVarOldData = new List<Constraint>();
      History.DoAction(s =>
               {
                 foreach (Constraint constraintVar in ProblemDefinitionData.Constraints)
                 {
                   if (!constraintVar.Included)
                   {
                     constraintVar.Included = true;
                   }
                   else
                   {
                     // On a redo after an undo, already-included constraints are added to the list
                     // again. The duplicates are harmless because IsConstraintVarIn only tests
                     // membership.
                     constraintVarOldData.Add(constraintVar);
                   }
                 }

                 var smd = new OptData_ObjectModify(this, ID, ModificationType.Modify);
                 CStateServiceProvider.Instance.SetState(smd);

                 Selected = true;
                 return true;
               },
      s =>
      {
        // Undo walks the current collection, not a snapshot, so any constraint missing from the
        // record ends up excluded.
        foreach (Constraint constraintVar in ProblemDefinitionData.Constraints)
        {
          if (!IsConstraintVarIn(constraintVar, constraintVarOldData))
          {
            constraintVar.Included = false;
          }
        }
        var smd = new OptData_ObjectModify(this, ID, ModificationType.Modify);
        CStateServiceProvider.Instance.SetState(smd);

        Selected = true;
        return true;
      });
    }

    /// <summary>
    /// Mirrors SelectAll. Do excludes every included constraint and records those already excluded;
    /// undo re-includes every constraint not in that record.
    /// </summary>
    public void ClearAll(object sender, EventArgs e)
    {
      ActionHistoryPath rootPath = GetRootPath();
      var constraintVarOldData = new List<Constraint>();
      History.DoAction(s =>
               {
                 foreach (Constraint constraintVar in ProblemDefinitionData.Constraints)
                 {
                   if (constraintVar.Included)
                   {
                     constraintVar.Included = false;
                   }
                   else
                   {
                     constraintVarOldData.Add(constraintVar);
                   }
                 }
                 var smd = new OptData_ObjectModify(this, ID, ModificationType.Modify);
                 CStateServiceProvider.Instance.SetState(smd);

                 Selected = true;
                 return true;
               },
      s =>
      {
        foreach (Constraint constraintVar in ProblemDefinitionData.Constraints)
        {
          if (!IsConstraintVarIn(constraintVar, constraintVarOldData))
          {
            constraintVar.Included = true;
          }
        }
        var smd = new OptData_ObjectModify(this, ID, ModificationType.Modify);
        CStateServiceProvider.Instance.SetState(smd);


        Selected = true;
        return true;
      });
    }

    /// <summary>
    /// AddConstraint is called once, outside DoAction, so every redo reuses the same ct object and
    /// ID. That keeps later history steps that refer to the ID valid.
    /// </summary>
    public void Add(object sender, EventArgs e)
    {
      ActionHistoryPath rootPath = GetRootPath();
      Constraint ct = null;
      string sNewName = "";
      EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
      ct = ProblemDefinitionData.AddConstraint();
      History.DoAction(s =>
               {
                 // When the active window is not an optimization editor, the do step leaves ct
                 // untouched: it is neither named nor published.
                 if (ew != null && ew.DataObject.Type.Equals("Optimization"))
                 {

                   bool bArralyInCol = false;
                   // The ID check adds ct only if it is not already present, so the first run and
                   // a redo after undo both leave a single entry.
                   foreach (Constraint cvar in ProblemDefinitionData.Constraints)
                   {
                     if (cvar.ID.Equals(ct.ID))
                     {
                       bArralyInCol = true;
                       break;
                     }
                   }

                   if (!bArralyInCol)
                   {
                     ProblemDefinitionData.Constraints.Add(ct);
                   }

                   // The name is worked out on the first run only; a redo keeps it (the re-added
                   // constraint would otherwise find its own name taken).
                   if (sNewName.Length == 0)
                     sNewName = ProblemDefinitionData.GetUniqueName("Constraint", 1, "Constraint");

                   // A redo sets the same name, Included and LinearExpression values again on the
                   // reused object.
                   ct.NewConstraint = false;
                   ct.Name = sNewName;
                   ct.Included = true;

                   ct.LinearExpression = false;

                   var smd = new OptData_ObjectModify(this, ID, ModificationType.Add, false);
                   CStateServiceProvider.Instance.SetState(smd);

                   var refsh = new ToolbarItem_Refresh(ct.ID);
                   CStateServiceProvider.Instance.SetState(refsh);
                 }
                 return true;
               },
      s =>
      {
        // Any exception during undo is swallowed, and undo then reports false to History.
        try
        {
          if (ew != null && ew.DataObject.Type.Equals("Optimization"))
          {
            (ew as OptimizationEditor).OptObjManager.RemoveObject(ct.ID);
            // The constraint is removed from the editor's object manager by ID and from the
            // collection, and then the folder itself becomes the current object.
            ProblemDefinitionData.Constraints.Remove(ct);

            var smd = new OptData_ObjectModify(this, ID, ModificationType.Modify, false);
            CStateServiceProvider.Instance.SetState(smd);
            Selected = true;

            Application_CurrentObject ao1 = new Application_CurrentObject(this, ew as OptimizationEditor);
            ao1.IgnoreSender(this);
            CStateServiceProvider.Instance.SetState(ao1);
          }
          return true;
        }
        catch { }
        return false;
      });
    }

    /// <summary>
    /// Linear scan using the == operator; unless Constraint overloads it, this compares references.
    /// Undo loops therefore cost constraints × recorded items.
    /// </summary>
    private bool IsConstraintVarIn(Constraint dv, List<Constraint> list)
    {
      foreach (Constraint dvNew in list)
      {
        if (dv == dvNew)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Null objs returns false without recording a history step.
    /// </summary>
    public override bool MarkBCObjsBase(List<object> objs)
    {
      if (objs == null)
        return false;

      ActionHistoryPath rootPath = GetRootPath();
      var OldData = new List<ELDENIA.Arena.UI.Visualization.Constraint>();
      // The set of included constraints is snapshotted before DoAction, so every redo and undo
      // compares against the state before the first run.
      foreach (ELDENIA.Arena.UI.Visualization.Constraint cvar in ProblemDefinitionData.Constraints)
      {
        if (cvar.Included)
          OldData.Add(cvar);
      }
      {
        bool rslt = History.DoAction(s =>
       {
         // Each item is cast to Constraint by the foreach, so a non-Constraint item throws
         // InvalidCastException before any state is published.
         foreach (ELDENIA.Arena.UI.Visualization.Constraint cons in objs)
         {
           cons.Included = true;
         }

         var smd = new OptData_ObjectModify(this, ID, ModificationType.Modify);
         CStateServiceProvider.Instance.SetState(smd);
         Selected = true;
         return true;
       },
         s =>
         {
           // Undo excludes every constraint that was not in the snapshot, including ones that were
           // not in objs.
           foreach (ELDENIA.Arena.UI.Visualization.Constraint cons in ProblemDefinitionData.Constraints)
           {
             if (!IsConstraintVarIn(cons, OldData))
             {
               cons.Included = false;
             }
           }

           var smd = new OptData_ObjectModify(this, ID, ModificationType.Modify);
           CStateServiceProvider.Instance.SetState(smd);
           Selected = true;

           return true;
         });
        return rslt;
      }
    }
  }
}
