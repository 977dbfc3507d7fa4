/*
 * Acts as the document explorer node for an optimization object, giving rename, delete,
 * drag-source and context-root behavior. It also holds per-run state that other code sets and
 * reads: problem definition, run-complete and run-close flags, import file and object manager.
 * GetContextRoot builds a new optimization root over the same data on each call. Rename, delete
 * and drag-copy all depend on IsEditable.
 */
using System;
using System.Windows.Forms;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.ADK.UI.Services;
using ELDENIA.Arena.UI.Visualization;
using ToolWindow = ELDENIA.Arena.UI.ToolWindows.Visualization;
using ELDENIA.Arena.UI.Services.Visualization;

namespace ELDENIA.Arena.Logic {

   //Data Behavior Object for the Optimization node
   [BusinessClass("ELDENIA.Arena3D.Design.Optimization")]
   public class BCOptimization : BCOptObjectBase, IDataSourceItem {
      /// <summary>
      /// Returned by IconKey.
      /// </summary>
      public const string ICON_KEY = "optimization";
      private ProblemDefinition m_ProdefData;
      private bool m_bRunComplete = false;
      private bool m_bRunClose;
      private OptObjectManager m_OptObjMan;
      public BCOptimization(ELDENIA.Arena3D.Design.Optimization obj)
         : this(new DataMemberInfo(obj)) {
      }

      public BCOptimization(DataMemberInfo data)
         : base(data) {
      }

      /// <summary>
      /// Hides the base Data with a cast to the optimization design type.
      /// </summary>
      new public ELDENIA.Arena3D.Design.Optimization Data {
         get {
            return (ELDENIA.Arena3D.Design.Optimization)base.Data;
         }
      }

      /// <summary>
      /// No children in the document explorer; the optimization tree is reached through
      /// GetContextRoot.
      /// </summary>
      public override BCExplorerBase[] GetChildren() {
         return null;
      }

      //Get the root of the Optimization tree (not the node)
      public override ELDENIA.ADK.UI.BusinessClasses.BCExplorerRootBase GetContextRoot() {
         // A new root is built on every call, and it registers itself with its own OptObjManager,
         // not with m_OptObjMan.
         BCOptimizationRoot opt = new BCOptimizationRoot(new VDCOptimizationRoot(Data));
         opt.PGWObject = new ToolWindow.PGWOptimization(this, true);
         opt.OptObjManager.AddObject(opt);
         return opt;
      }

      #region ReadOnly Properties
      public override string ExplorerID {
         get {
            return "DocumentExplorerToolWindow";
         }
      }

      public override string IconKey {
         get {
            return ICON_KEY;
         }
      }

      public override bool IsRenameEnabled {
         get {
            return IsStatusValid && IsEditable;
         }
      }

      /// <summary>
      /// A blank or whitespace-only name is ignored but still reported as success. Otherwise the
      /// name is assigned and read back into info.NewName, so the caller sees what Data stored.
      /// </summary>
      public override bool Rename(RenameInfo info) {
         if (info.NewName.Trim().Equals(""))
            return true;

         Data.Name = info.NewName;
         info.NewName = Data.Name;
         return true;
      }

      public override bool IsDeleteEnabled {
         get {
            return IsStatusValid && IsEditable;
         }
      }

      /// <summary>
      /// Removes the data, reports this node as deleted, and asks for a refresh of a new
      /// visualization node built over Data.Root, which must cast to Visualization.
      /// </summary>
      public override bool Delete(DeleteInfo info) {
         Data.Remove();
         info.DeleteNotificationList = new BCObjectBase[] { this };
         info.RefreshList = new BCExplorerBase[] { new BCVisualization((ELDENIA.Arena3D.Design.Visualization)Data.Root) };
         return true;
      }

      public override string HelpTopic {
         get {
            return "Using_OptQuest_An_overview.htm";
         }
      }

      /// <summary>
      /// All three must hold: the document edit mode allows edits, the simulation is stopped, and
      /// Edgtr.Inst.Niedu is true.
      /// </summary>
      protected virtual bool IsEditable {
         get {
            return this.GetEditMode(CDataAccessServiceProvider.Instance.DocumentPort.DocumentEditMode) == EditMode.AllowEdit &&
               ArenaServiceProvider.Instance.IsSimulationStopped() &&
               Edgtr.Inst.Niedu;
         }
      }

      #endregion

      /// <summary>
      /// Each read stamps the current object name into strOptName, so a rename shows up there; a
      /// null definition is returned as null.
      /// </summary>
      public ProblemDefinition ProblemdefData {
         get {
            if (m_ProdefData != null)
               m_ProdefData.strOptName = Data.Name;
            return m_ProdefData;
         }
         set {
            m_ProdefData = value;
         }
      }

      public bool bRunComplete {
         get {
            return m_bRunComplete;
         }
         set {
            m_bRunComplete = value;
         }
      }

      public bool bRunClose {
         get {
            return this.m_bRunClose;
         }
         set {
            this.m_bRunClose = value;
         }
      }

      //Path of an .opt file the editor imports on open; "" loads from the model
      public string strFileName { get; set; } = "";

      public bool bImport { get; set; }

      /// <summary>
      /// Null until other code assigns it.
      /// </summary>
      public OptObjectManager OptObjManager {
         get {
            return m_OptObjMan;
         }
         set {
            m_OptObjMan = value;
         }
      }

      #region IDataSourceItem Members

      /// <summary>
      /// Packs this object as a model-object data item carrying its ID and transfer string.
      /// </summary>
      public DataItem CreateDataItem() {
         DataItem di = DtoHelper.CreateDataItem(this);
         di.DataType = DataItemType.ModelObject;
         di.DataID = Data.ID;
         di.Data = Data.CreateXferString();
         return di;
      }

      /// <summary>
      /// Offers copy only while the object is editable.
      /// </summary>
      public DragDropEffects GetSourceEffects() {
         return IsEditable ? DragDropEffects.Copy : DragDropEffects.None;
      }

      #endregion
   }
}
