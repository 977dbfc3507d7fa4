/*
 * Shows the problem's decision variables as a folder node, grouped under one child list per
 * simulation category. GetChildren builds a control node for each variable and buckets it by
 * category. It then wraps each bucket in a BCOptSubTreeList, and the object manager registers both
 * the controls and the lists. SelectAll, ClearAll and MarkBCObjsBase change each variable's
 * Included flag through History.DoAction with a matching undo step, and each step posts an
 * OptData_ObjectModify state and marks the node selected. Variables whose IsAllowInclude is false
 * are left alone by SelectAll, ClearAll and every undo step.
 */
using System;
using System.Collections.Generic;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.States;
using ELDENIA.Arena.UI.Visualization;
using ELDENIA.Arena.UI.Visualization.Visualization;

namespace ELDENIA.Arena.Logic {
   [BusinessClass("ELDENIA.Arena.Logic.VDCControlsSubtree")]
   public class BCOptControls : BCOptObjectBase {

      protected ProblemDefinition ProblemDefinitionData {
         get {
            return Data.RelatedDataObject.ProblemDefinition;
         }
      }

      protected OptObjectManager OptObjManager {
         get {
            return Data.RelatedDataObject.OptObjManager;
         }
      }

      protected VDCControlsSubtree Data {
         get {
            return (VDCControlsSubtree)base.Data;
         }
      }

      public BCOptControls(VDCControlsSubtree vdc)
         : this(new DataMemberInfo(vdc)) {
      }

      public BCOptControls(DataMemberInfo data)
         : base(data) {
         this.m_OptType = OptObjectType.OPTCONTROLS;
         base.NodeTreeName = OptQuestSubTreeType.Controls;
      }
      /// <summary>
      /// Groups variables by SimulationVar.Category and returns one list node per category, in the
      /// dictionary's key order. Example: X in A, Y in B and Z in A give two nodes, A holding X and
      /// Z and B holding Y. Returns null when there are no decision variables.
      /// </summary>
      public override BCExplorerBase[] GetChildren() {
         string strCategory;
         Dictionary<string, List<BCExplorerBase>> DecVarDict = new Dictionary<string, List<BCExplorerBase>>();

         foreach (DecisionVariable decVar in ProblemDefinitionData.DecisionVars) {
            strCategory = decVar.SimulationVar.Category;
            if (!DecVarDict.ContainsKey(strCategory)) {
               DecVarDict.Add(strCategory, new List<BCExplorerBase>());
            }
            BCOptControl child = new BCOptControl(decVar);
            child.PGWObject = new PGWOptControl(child, ProblemDefinitionData, true);
            // Three-level name path: subtree name, category, variable name.
            child.AddName(new string[] { Data.Name, strCategory, child.Name });
            // Each control node gets the whole DecisionVars list, not only its category.
            child.bcSubTreeList = ProblemDefinitionData.DecisionVars;
            OptObjManager.AddObject(child);

            DecVarDict[strCategory].Add(child);
         }

         if (DecVarDict.Count > 0) {
            int i = 0;
            BCExplorerBase[] arrChild = new BCExplorerBase[DecVarDict.Count];
            BCOptSubTreeList bcSubTreeList;
            VDCSubTreeList vdcSubTreeList;
            foreach (string key in DecVarDict.Keys) {
               vdcSubTreeList = new VDCSubTreeList(key, DecVarDict[key]);
               bcSubTreeList = new BCOptSubTreeList(vdcSubTreeList);
               // The object type is copied to both the business node and its data list, so both
               // report the controls type.
               bcSubTreeList.GetType = m_OptType;
               vdcSubTreeList.OptObjType = bcSubTreeList.GetType;
               bcSubTreeList.AddName(new string[] { Data.Name, key });
               bcSubTreeList.sName = key;
               bcSubTreeList.sParentName = Data.Name;
               // The pair holds the category key and its child control nodes.
               bcSubTreeList.bcSubTreeList = new KeyValuePair<string, List<ELDENIA.ADK.UI.BusinessClasses.BCExplorerBase>>(key, DecVarDict[key]);
               arrChild[i++] = bcSubTreeList;
               OptObjManager.IsInAddObjectList(bcSubTreeList);
               OptObjManager.AddObject(bcSubTreeList);
            }

            return arrChild;
         }

         return null;
      }

      #region ReadOnly Properties
      public override string ExplorerID {
         get {
            return "EditorExplorerToolWindow";
         }
      }

      public override string Type {
         get {
            return "Folder";
         }
      }

      public override string IconKey {
         get {
            return "Folder";
         }
      }

      protected override object ControlData {
         get {
            return ProblemDefinitionData.DecisionVars;
         }
      }
      #endregion

      /// <summary>
      /// The do step includes each allowed, excluded variable and records allowed ones already
      /// included. The undo step excludes allowed variables not in that record, so it returns to
      /// the earlier state.
      /// </summary>
      public void SelectAll(object sender, EventArgs e) {

         base.GetRootPath();
         List<DecisionVariable> decisionVarOldData = new List<DecisionVariable>();
         History.DoAction(
            (ActionState s) => {
               foreach (DecisionVariable decVar in ProblemDefinitionData.DecisionVars) {
                  if (decVar.IsAllowInclude) {
                     if (!decVar.Included) {
                        decVar.Included = true;
                     }
                     else {
                        decisionVarOldData.Add(decVar);
                     }  //End if
                  }
               }

               OptData_ObjectModify state = new OptData_ObjectModify(this, this.ID, ModificationType.Modify, false);
               CStateServiceProvider.Instance.SetState(state);
               this.Selected = true;
               return true;
            },
            (ActionState s) => {
               foreach (DecisionVariable decVar in ProblemDefinitionData.DecisionVars) {
                  if (!IsDecisionVarIn(decVar, decisionVarOldData) && decVar.IsAllowInclude) {
                     decVar.Included = false;
                  }//End if
               }
               OptData_ObjectModify state = new OptData_ObjectModify(this, this.ID, ModificationType.Modify, false);
               CStateServiceProvider.Instance.SetState(state);
               this.Selected = true;
               return true;
            }
         );
      }

      /// <summary>
      /// Mirror of SelectAll. The do step excludes allowed included variables and records allowed
      /// ones already excluded, and undo re-includes allowed variables not recorded.
      /// </summary>
      public void ClearAll(object sender, EventArgs e) {
         base.GetRootPath();
         List<DecisionVariable> decisionVarOldData = new List<DecisionVariable>();
         History.DoAction(
            (ActionState s) => {
               foreach (DecisionVariable decVar in ProblemDefinitionData.DecisionVars) {
                  if (decVar.IsAllowInclude) {
                     if (decVar.Included) {
                        decVar.Included = false;
                     }
                     else {
                        decisionVarOldData.Add(decVar);
                     }  //End if
                  }
               }

               OptData_ObjectModify state = new OptData_ObjectModify(this, this.ID, ModificationType.Modify, false);
               CStateServiceProvider.Instance.SetState(state);
               this.Selected = true;
               return true;
            },
            (ActionState s) => {
               foreach (DecisionVariable decVar in ProblemDefinitionData.DecisionVars) {
                  if (!IsDecisionVarIn(decVar, decisionVarOldData) && decVar.IsAllowInclude) {
                     decVar.Included = true;
                  }//End if
               }
               OptData_ObjectModify state = new OptData_ObjectModify(this, this.ID, ModificationType.Modify, false);
               CStateServiceProvider.Instance.SetState(state);
               this.Selected = true;
               return true;
            }
         );
      }

      /// <summary>
      /// Linear search comparing with ==, used by the undo steps to skip variables whose flag was
      /// unchanged.
      /// </summary>
      private bool IsDecisionVarIn(DecisionVariable dv, List<DecisionVariable> list) {
         foreach (DecisionVariable dv1 in list) {
            if (dv == dv1)
               return true;
         }
         return false;
      }

      /// <summary>
      /// Returns false for null objs without recording history. The do step sets Included on every
      /// given object and does not check IsAllowInclude. The undo step clears only variables that
      /// allow inclusion and were not included at call time.
      /// </summary>
      public override bool MarkBCObjsBase(List<object> objs) {
         if (objs == null)
            return false;
         base.GetRootPath();
         // Snapshot taken before DoAction so that undo restores the state from before this call.
         List<DecisionVariable> decisionVarOldData = new List<DecisionVariable>();
         foreach (DecisionVariable decVar in ProblemDefinitionData.DecisionVars) {
            if (decVar.Included) {
               decisionVarOldData.Add(decVar);
            }
         }

         bool flag = History.DoAction(
            (ActionState s) => {
               foreach (DecisionVariable decVar in objs) {
                  decVar.Included = true;
               }

               OptData_ObjectModify state = new OptData_ObjectModify(this, this.ID, ModificationType.Modify, false);
               CStateServiceProvider.Instance.SetState(state);
               this.Selected = true;
               return true;
            },
            (ActionState s) => {
               foreach (DecisionVariable decVar in ProblemDefinitionData.DecisionVars) {
                  if (!IsDecisionVarIn(decVar, decisionVarOldData) && decVar.IsAllowInclude) {
                     decVar.Included = false;
                  }
               }

               OptData_ObjectModify state = new OptData_ObjectModify(this, this.ID, ModificationType.Modify, false);
               CStateServiceProvider.Instance.SetState(state);
               this.Selected = true;
               return true;
            }
         );
         return flag;
      }   //End public override bool MarkBCObjsBase
   }
}
