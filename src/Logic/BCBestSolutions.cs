/*
 * Shows the best solutions stored in the problem definition as a folder node in an explorer tree,
 * with one child node per solution up to a view limit. SelectAll, ClearAll and MarkBCObjsBase
 * change each solution's bInclude flag. Each of them passes History.DoAction a do lambda and a
 * matching undo lambda, and both lambdas post an OptData_ObjectModify state and mark this node
 * selected. Export writes the included solutions to a text file picked in a save dialog, reading
 * their values through OptData from the active optimization editor. MoreSolutions asks that editor
 * for more iterations, with running-state notifications before and after the call.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Resources;
using com.opttek.optquest;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.States;
using ELDENIA.Arena.UI.Visualization;
using ELDENIA.Arena.UI.Visualization.Services;
using ELDENIA.Arena.UI.Visualization.Visualization;
using ELDENIA.Arena.UI.Services.Visualization;

namespace ELDENIA.Arena.Logic {

   /// <summary>
   /// The attribute names the same data class that the Data property casts base.Data to.
   /// </summary>
   [BusinessClass("ELDENIA.Arena.Logic.VDCBSolutionsSubtree")]
   public class BCBestSolutions : BCOptObjectBase {
      public const string ICON_KEY = "optquestitem";
      private string m_iconKey;

      /// <summary>
      /// Read through the subtree data on every call rather than cached, so handlers always see the
      /// problem definition the data object currently holds.
      /// </summary>
      internal ProblemDefinition ProblemDefinitionData {
         get {
            return Data.RelatedDataObject.ProblemDefinition;
         }
      }

      protected OptObjectManager OptObjManager {
         get {
            return Data.RelatedDataObject.OptObjManager;
         }
      }

      /// <summary>
      /// Hides the base Data with a typed cast; it throws InvalidCastException if this node was
      /// built over a different data class.
      /// </summary>
      protected VDCBSolutionsSubtree Data {
         get {
            return (VDCBSolutionsSubtree)base.Data;
         }
      }

      public BCBestSolutions(VDCBSolutionsSubtree vdc)
         : this(new DataMemberInfo(vdc)) {
      }

      /// <summary>
      /// Tags the node as the best-solutions subtree; m_OptType is a field inherited from the base
      /// class.
      /// </summary>
      public BCBestSolutions(DataMemberInfo data)
         : base(data) {
         this.m_OptType = OptObjectType.OPTBESTSOLUTIONS;
         base.NodeTreeName = OptQuestSubTreeType.BestSolutions;
      }

      /// <summary>
      /// Builds new child nodes in BestSolutions order, numbering them from 1, and registers each
      /// with the object manager. It stops after the child whose number equals Options.ViewLimited.
      /// With 10 solutions and ViewLimited 3, children 1 to 3 are built. If ViewLimited is 0 or
      /// larger than the count, the counter never matches and every solution is listed. Returns
      /// null, not an empty array, when there are no solutions.
      /// </summary>
      public override BCExplorerBase[] GetChildren() {
         List<BCExplorerBase> children = new List<BCExplorerBase>();
         int solutionNum = 1;
         foreach (BestSolution bs in ProblemDefinitionData.BestSolutions) {
            BCBestSolution child = new BCBestSolution(bs);
            child.PGWObject = new PGWOptBestSolution(child, ProblemDefinitionData, true);
            // The child's name path is this subtree's name followed by the solution's own name.
            child.AddName(new string[] { Data.Name, child.Name });
            child.iSolution = solutionNum;
            OptObjManager.AddObject(child);

            children.Add(child);
            child.ParentData = this;
            // The limit is checked after the child has been added, so the solution numbered
            // ViewLimited is still shown.
            if (solutionNum == ProblemDefinitionData.Options.ViewLimited)
               break;
            else
               solutionNum++;
         }

         if (children.Count > 0) 
            return children.ToArray();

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
            return ProblemDefinitionData;
         }
      }

      /// <summary>
      /// Non-null only while the active editor window is an OptimizationEditor; Export calls
      /// GetNthBestSolution on the result directly.
      /// </summary>
      internal Optimization OptData {
         get {
            EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            if (ew is OptimizationEditor)
               return ((OptimizationEditor)ew).OptData;
            return null;
         }
      }
      #endregion

      /// <summary>
      /// Resource base name used by Export and OneSelected for localized strings; being virtual, a
      /// subclass can point it at another string table.
      /// </summary>
      protected virtual string MyStrings {
         get {
            return "ELDENIA.Arena.UI.Localization.VisOptQuest.ArenaPostOptimizationControlStrings";
         }
      }

      /// <summary>
      /// Writes a header of model name, current time and a blank line. Each included solution then
      /// gets an objective line with a feasibility word, an optional replication line, one line per
      /// decision variable, and a blank separator. Any exception is shown through
      /// OptQuestEx.ShowException instead of being thrown.
      /// </summary>
      private void Export(object sender, EventArgs e) {
         StreamWriter sw;
         string line = "";
         int iSolNum = 0;
         double fVal = 0;

         ResourceManager rm = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
         int bestCount = 0;
         // No dialog appears unless at least one solution is included; OneSelected shows the error
         // message itself.
         if (!OneSelected())
            return;
         // When no results path is stored yet, the default is the current directory joined with a
         // localized file name.
         if (ProblemDefinitionData.ResultsFile == null)
            ProblemDefinitionData.ResultsFile =
              System.IO.Directory.GetCurrentDirectory() + "\\" + rm.GetString("STR_DEFAULTRESULTSFILE");
         SaveFileDialog saveFileDialog = new SaveFileDialog();
         saveFileDialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
         saveFileDialog.FileName = ProblemDefinitionData.ResultsFile;
         try {
            saveFileDialog.InitialDirectory = ProblemDefinitionData.ResultsFile;
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
               return;
            // The confirmed path is stored back, so the next export opens on the same file.
            ProblemDefinitionData.ResultsFile = saveFileDialog.FileName;
            // The file is written only when the dialog was confirmed.
            sw = new StreamWriter(ProblemDefinitionData.ResultsFile, false);
            sw.WriteLine(this.ProblemDefinitionData.ModelName);
            sw.WriteLine(DateTime.Now.ToString());
            sw.WriteLine("  ");
            sw.Flush();

            COptQuestSolution cbs;
            foreach (BestSolution bestSol in ProblemDefinitionData.BestSolutions) {
               // Counted before the include check, so the number passed to GetNthBestSolution is
               // the solution's position among all solutions. If only the second and fourth are
               // included, it is called with 2 and then 4.
               bestCount++;
               if (bestSol.bInclude) {
                  iSolNum = bestCount;
                  cbs = OptData.GetNthBestSolution(iSolNum);
                  // A solution the optimizer data cannot return is skipped and writes no block.
                  if (cbs != null) {
                     fVal = cbs.GetObjectiveValue();
                     line = ProblemDefinitionData.ActiveObjective().Name + ":  " + fVal.ToString();
                     if (cbs.IsFeasible())
                        line += "  " + rm.GetString("STR_FEASIBLE");
                     else
                        line += "  " + rm.GetString("STR_INFEASIBLE");
                     sw.WriteLine(line);
                     // Replication count and standard deviation are written only when error
                     // control varies replications.
                     if (ProblemDefinitionData.Options.ErrorControl == Options.ErrorControlType.VARYREPLICATIONS) {
                        line = "Number of replications: " + Convert.ToString(cbs.GetReplication());
                        line = line + "   Std Dev = " + Convert.ToString(cbs.GetReplicationStandardDeviation());
                        sw.WriteLine(line);
                     }
                     // Values are read for each decision variable of this solution through its
                     // OptQuestVar, in m_listDecVar order.
                     foreach (DecisionVariable decVar in bestSol.m_listDecVar) {
                        fVal = cbs.GetVariableValue(decVar.OptQuestVar);
                        sw.WriteLine(decVar.Name + ":  " + fVal.ToString());
                     }
                     sw.WriteLine("  ");
                     sw.Flush();
                  } //End if GetNthBestSolution(i) != null
               } //End if bestSol.bInclude
            } //End foreach BestSolution bestSol
            sw.Close();
         } catch (Exception ex) {
            OptQuestEx.ShowException(ex);
         }
      }

      /// <summary>
      /// Returns true at the first included solution. Otherwise it shows a localized error box and
      /// returns false. If an exception occurs, it is shown and the method returns true, so Export
      /// goes on.
      /// </summary>
      private bool OneSelected() {

         try {
            ResourceManager rm = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
            foreach (BestSolution bestSol in ProblemDefinitionData.BestSolutions)
               if (bestSol.bInclude) {
                  return true;
               }  //End if
            MessageBox.Show(rm.GetString("STR_SELECTONE"), rm.GetString("STR_ERROR"), MessageBoxButtons.OK,
            MessageBoxIcon.Hand);
            return false;
         } catch (Exception ex) {
            OptQuestEx.ShowException(ex);
         }  //End try
         return true;
      }

      /// <summary>
      /// The do step includes every excluded solution and records those that were already included.
      /// The undo step excludes every solution not in that record. Example: with A included and B,
      /// C excluded, do includes B and C and records A; undo excludes B and C and leaves A
      /// included.
      /// </summary>
      public void SelectAll(object sender, EventArgs e) {
         base.GetRootPath();
         // Shared by both lambdas: filled by the do step and read by the undo step.
         List<BestSolution> bestSolOldData = new List<BestSolution>();
         History.DoAction(
            (ActionState s) => {
               foreach (BestSolution bestSal in ProblemDefinitionData.BestSolutions) {
                  if (!bestSal.bInclude) {
                     bestSal.bInclude = true;
                  }
                  else {
                     bestSolOldData.Add(bestSal);
                  }  //End if
               }

               OptData_ObjectModify state = new OptData_ObjectModify(this, this.ID, ModificationType.Modify, false);
               CStateServiceProvider.Instance.SetState(state);
               this.Selected = true;
               return true;
            },
            (ActionState s) => {
               foreach (BestSolution bestSal in ProblemDefinitionData.BestSolutions) {
                  if (!IsBSolutionVarIn(bestSal, bestSolOldData)) {
                     bestSal.bInclude = false;
                  }
               }
               OptData_ObjectModify state = new OptData_ObjectModify(this, this.ID, ModificationType.Modify, false);
               CStateServiceProvider.Instance.SetState(state);
               this.Selected = true;
               return true;
            }
         );
      }

      /// <summary>
      /// Mirror of SelectAll. The do step excludes included solutions and records those already
      /// excluded, and undo re-includes every solution not recorded.
      /// </summary>
      public void ClearAll(object sender, EventArgs e) {
         base.GetRootPath();
         List<BestSolution> bestSolOldData = new List<BestSolution>();
         History.DoAction(
            (ActionState s) => {
               foreach (BestSolution bestSal in ProblemDefinitionData.BestSolutions) {
                  if (bestSal.bInclude) {
                     bestSal.bInclude = false;
                  }
                  else {
                     bestSolOldData.Add(bestSal);
                  }  //End if
               }

               OptData_ObjectModify state = new OptData_ObjectModify(this, this.ID, ModificationType.Modify, false);
               CStateServiceProvider.Instance.SetState(state);
               this.Selected = true;
               return true;
            },
            (ActionState s) => {
               foreach (BestSolution bestSal in ProblemDefinitionData.BestSolutions) {
                  if (!IsBSolutionVarIn(bestSal, bestSolOldData)) {
                     bestSal.bInclude = true;
                  }
               }
               OptData_ObjectModify state = new OptData_ObjectModify(this, this.ID, ModificationType.Modify, false);
               CStateServiceProvider.Instance.SetState(state);
               this.Selected = true;
               return true;
            }
         );
      }

      /// <summary>
      /// Linear search comparing with ==, used by the undo steps to tell which solutions to leave
      /// alone.
      /// </summary>
      private bool IsBSolutionVarIn(BestSolution dv, List<BestSolution> list) {
         foreach (BestSolution dv1 in list) {
            if (dv == dv1)
               return true;
         }
         return false;
      }

      /// <summary>
      /// Order of calls: running-state notification, optimization node set to OPTRUN, NumSolutions
      /// more iterations on the active OptimizationEditor, best-solutions node set to OPTNO,
      /// closing notification. The state calls still run when no optimization editor is active.
      /// </summary>
      private void MoreSolutions(object sender, EventArgs e) {
         OptimizationServiceProvider.Instance.BeforeRunningStateChange();
         OptObjManager.GetNodeCtrlID(OptQuestSubTreeType.Optimization, OptRunMode.OPTRUN);

         EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
         if (ew is OptimizationEditor) {
            OptimizationEditor optWin = ew as OptimizationEditor;
            optWin.RunMoreIterations(ProblemDefinitionData.Options.NumSolutions);
         }
         OptObjManager.GetNodeCtrlID(OptQuestSubTreeType.BestSolutions, OptRunMode.OPTNO);
         OptimizationServiceProvider.Instance.AfterRunningStateChange();
      }

      /// <summary>
      /// Returns false without recording history when objs is null; otherwise returns DoAction's
      /// result. The do step includes each given object, and any element that is not a BestSolution
      /// fails the foreach cast. The undo step excludes every solution that was not included at
      /// call time.
      /// </summary>
      public override bool MarkBCObjsBase(List<object> objs) {
         if (objs == null)
            return false;
         base.GetRootPath();
         // The snapshot is taken now, before DoAction, so undo restores the state from before this
         // call.
         List<BestSolution> OldData = new List<BestSolution>();
         foreach (BestSolution bestSol in ProblemDefinitionData.BestSolutions) {
            if (bestSol.bInclude)
               OldData.Add(bestSol);
         }

         bool flag = History.DoAction(
       (ActionState s) => {
          foreach (BestSolution bestSol in objs) {
             bestSol.bInclude = true;
          }

          OptData_ObjectModify state = new OptData_ObjectModify(this, this.ID, ModificationType.Modify, false);
          CStateServiceProvider.Instance.SetState(state);
          this.Selected = true;
          return true;
       },
       (ActionState s) => {
          foreach (BestSolution bestSol in ProblemDefinitionData.BestSolutions) {
             if (!IsBSolutionVarIn(bestSol, OldData)) {
                bestSol.bInclude = false;
             }
          }

          OptData_ObjectModify state = new OptData_ObjectModify(this, this.ID, ModificationType.Modify, false);
          CStateServiceProvider.Instance.SetState(state);
          this.Selected = true;
          return true;
       }
   );
         return flag;
      }
   } //End Class BCBestSolutions : BCOptObjectBase
} //End Namespace ELDENIA.Arena.Logic
