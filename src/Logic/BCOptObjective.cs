/*
 * Wraps one optimization objective as an explorer node that can be renamed, edited, switched on,
 * deleted and dragged. Add, mark, edit and delete each register a redo and an undo delegate with
 * the action history, and each delegate repeats the same steps for the way it runs. These steps
 * read the active editor window and act only when its data object type is "Optimization". After
 * changing the objective, they post state objects through CStateServiceProvider so the parent
 * objectives node and the current-object view refresh. GetParentObjects and
 * AnotherObjectiveInclude look up their objects in the active editor each time they run and keep
 * no state of their own.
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

using ELDENIA.Arena3D.Design;

using ELDENIA.Arena.UI.Visualization;

namespace ELDENIA.Arena.Logic
{
  [BusinessClass("ELDENIA.Arena.UI.Visualization.Objective")]
  public class BCOptObjective : BCOptObjectBase, IDataSourceItem
  {
    /// <summary>
    /// Key of the coloured icon; inactive objectives use the black-and-white variant looked up from
    /// this key.
    /// </summary>
    public const string ICON_KEY = "optquestitem";
    /// <summary>
    /// Chosen once in the constructor, so later changes to Active inside this class do not change
    /// the icon.
    /// </summary>
    private string m_iconKey;
    /// <summary>
    /// Backs both bcSubTreeList and ControlData, so replacing it through the setter also changes
    /// what ControlData returns.
    /// </summary>
    private List<Objective> m_list;
    /// <summary>
    /// Read and written only through ParentDataInstance; Delete needs it to be set before it runs.
    /// </summary>
    protected BCOptObjectives m_parent;

    /// <summary>
    /// Wraps the objective in a DataMemberInfo and continues with the main constructor.
    /// </summary>
    public BCOptObjective(Objective o) : this(new DataMemberInfo(o)) { }

    #region Constructors
    public BCOptObjective(DataMemberInfo data) : base(data)
    {
      // Provide icon.
      if (Data.Active)
      {
        m_iconKey = ICON_KEY;
      }
      else
      {
        // Use black and white icon
        m_iconKey = GraphicsServiceProvider.Instance.GetBWPictureItem(ICON_KEY).Key;
      }

      // Tags this node as an objective for code that switches on OptObjectType.
      m_OptType = OptObjectType.OPTOBJECTIVES;
      m_list = new List<Objective>();
    }
    #endregion

    #region Properties
    /// <summary>
    /// Casts base.Data through object, which allows a cast between types the compiler cannot relate
    /// directly.
    /// </summary>
    protected Objective Data
    {
      get { return (Objective)(object)base.Data; }
    }

    public override string Name
    {
      get { return Data.Name; }
    }

    /// <summary>
    /// Null children make this node a leaf in the explorer tree.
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
    /// Gets or Sets the bcSubTreeList object list.
    /// </summary>
    public List<Objective> bcSubTreeList { get { return m_list; } set { m_list = value; } }

    /// <summary>
    /// Hands the content control the same list object that bcSubTreeList exposes.
    /// </summary>
    protected override object ControlData
    {
      get { return m_list; }
    }
    #endregion

    #region Actions

    /// <summary>
    /// Creates the objective at once if the active editor is an optimization editor, then registers
    /// the redo and undo steps. The method returns an empty string in every case.
    /// </summary>
    public static string ActionAdd(IActionHistoryContext historyContext, string sNewName, int iIndex)
    {
      String sData = "";

      ELDENIA.Arena.UI.Visualization.Visualization.PGWOptConstraint.GetRootPath(iIndex);
      Objective newObj = null;

      // The editor window is captured here, so both delegates use this window even if another
      // window is active when they run.
      var editorWindow = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;

      if ((editorWindow != null) && (string.Equals(editorWindow.DataObject.Type, "Optimization")))
      {
        newObj = (editorWindow as OptimizationEditor).OptProblem.AddObjective();
      }

      // Create action.
      historyContext.History.DoAction(
         // Redo action code.
         delegate(ActionState state)
         {
           // The redo step runs on the first do and again after each undo.
           if ((editorWindow != null) && (string.Equals(editorWindow.DataObject.Type, "Optimization")))
           {
             bool bAddObjective = false;
             // Scans by ID, so a redo after an undo puts newObj back only when no objective with
             // that ID is already in the list.
             foreach (var eachObject in (editorWindow as OptimizationEditor).OptProblem.Objectives)
             {
               if (eachObject.ID.Equals(newObj.ID))
               {
                 bAddObjective = true;
                 break;
               }
             }
             if (!bAddObjective)
             {
               (editorWindow as OptimizationEditor).OptProblem.Objectives.Add(newObj);
             }

             // Each redo resets the new objective to these defaults: it is named sNewName, it is
             // inactive and it is not marked as a linear expression.
             newObj.NewObjective = false;
             newObj.Name = sNewName;
             newObj.Active = false;
             newObj.LinearExpression = false;

             // Posts an Insert modification so the parent objectives node picks up the new child.
             var objectives = GetParentObjects();
             if (objectives != null)
             {
               var state1 = new OptData_ObjectModify(objectives, editorWindow.DataObject.ID, ModificationType.Insert);
               CStateServiceProvider.Instance.SetState(state1);
             }

             // Asks the toolbar to refresh for the new objective's ID.
             ToolbarItem_Refresh refreshState = new ToolbarItem_Refresh(newObj.ID);
             CStateServiceProvider.Instance.SetState(refreshState);
           }
           return true;
         },
         // Undo action code.
         delegate(ActionState state)
         {
           // Any exception thrown while undoing makes this delegate return false instead of true.
           try
           {
             if ((editorWindow != null) && (string.Equals(editorWindow.DataObject.Type, "Optimization")))
             {
               // Deregister value items
               (editorWindow as OptimizationEditor).OptObjManager.RemoveObject(newObj.ID);
               (editorWindow as OptimizationEditor).OptProblem.Objectives.Remove(newObj);

               // The parent node is selected after the removal so the selection moves off the
               // removed objective.
               var val = GetParentObjects();
               if (val != null)
               {
                 OptData_ObjectModify state1 = new OptData_ObjectModify(val, editorWindow.DataObject.ID, ModificationType.Remove);
                 CStateServiceProvider.Instance.SetState(state1);
                 val.Selected = true;
               }

               Application_CurrentObject appEditorCurrObjRefresh = new Application_CurrentObject(val, editorWindow as OptimizationEditor);
               appEditorCurrObjRefresh.IgnoreSender(val);
               CStateServiceProvider.Instance.SetState(appEditorCurrObjRefresh);
             }
             return true;
           }
           catch
           {

           }

           return false;

         }
         ); 
      // Always the empty string set at the start of the method.
      return sData;
    }

    /// <summary>
    /// Returns the first BCOptObjectives in the active optimization editor's object manager. It
    /// returns null when there is none or when the active window is not an optimization editor.
    /// </summary>
    private static BCOptObjectives GetParentObjects()
    {
      var editorD = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
      if ((editorD != null) && (string.Equals(editorD.DataObject.Type, "Optimization")))
      {
        foreach (var element in (editorD as OptimizationEditor).OptObjManager.bcObjList)
        {
          if (element is BCOptObjectives)
          {
            var val = element as BCOptObjectives;
            return val;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Mark method is called from the content pane to set the state of the Active
    /// property in the business class object.
    /// </summary>
    /// <param name="sID"></param>
    /// <param name="bInclude"></param>
    /// <returns></returns>
    public override bool MarkBCObjBase(string sID, bool bInclude)
    {
      // The window, the other active objective and its flag are all captured before the action, so
      // the undo step restores what was true when the call was made.
      var val = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;

      // Only the first other active objective found is captured.
      Objective anotherActiveObj = AnotherObjectiveInclude();
      bool bActiveFlag = false;
      if (anotherActiveObj != null)
      {
        bActiveFlag = anotherActiveObj.Active;
      }

      string sData = string.Concat(GetRootPath());

      bool result = History.DoAction(
        //Redo delegate method.
        delegate
        {
          // With an empty sID, redo changes nothing and returns false.
          if (!string.Equals(sID, ""))
          {
            Data.Active = bInclude;

            // For example, with A active and this objective B marked with bInclude true, redo
            // makes B active and A inactive. Undo then makes B inactive and A active again.
            if (bInclude)
            {
              if (bActiveFlag)
              {
                anotherActiveObj.Active = false;
              }
            }

            if ((val != null) && (string.Equals(val.DataObject.Type, "Optimization")))
            {
              Application_CurrentObject appEditorCurrObj = new Application_CurrentObject(this, val as OptimizationEditor);
              appEditorCurrObj.IgnoreSender(this as BCBase);
              CStateServiceProvider.Instance.SetState(appEditorCurrObj);
            }

            var objectives = GetParentObjects();
            if (objectives != null)
            {
              var state = new OptData_ObjectModify(objectives, val.DataObject.ID, ModificationType.Remove);
              CStateServiceProvider.Instance.SetState(state);
            }

            return true;
          }
          return false;
        },
        //Undo delegate method
        delegate
        {
          // Undo sets the flag to the opposite of bInclude rather than to its earlier value.
          Data.Active = !bInclude;
          if (bInclude)
          {
            if (bActiveFlag)
            {
              anotherActiveObj.Active = true;
            }
          }

          if ((val != null) && (string.Equals(val.DataObject.Type, "Optimization")))
          {
            Application_CurrentObject appEditorCurrObj = new Application_CurrentObject(this, val as OptimizationEditor);
            appEditorCurrObj.IgnoreSender(this as BCBase);
            CStateServiceProvider.Instance.SetState(appEditorCurrObj);
          }

          var objectives = GetParentObjects();
          if (objectives != null)
          {
            var state = new OptData_ObjectModify(objectives, val.DataObject.ID, ModificationType.Remove);
            CStateServiceProvider.Instance.SetState(state);
          }

          return true;
        }
      );
      return result;
    }

    /// <summary>
    /// The edit function is called from the content pane to modify the properties of the object.
    /// </summary>
    /// <param name="sID"></param>
    /// <param name="CellContent"></param>
    /// <param name="ValueName"></param>
    /// <returns></returns>
    public override bool EditBCobjBaseProperty(string sID, Object CellContent, string ValueName, Boolean LinearExpression)
    {
      // Keeps the current value of the edited property so undo can write it back. For any
      // ValueName other than the four listed, oldCellContent stays null.
      EditorWindow editorD = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
      Object oldCellContent = null;
      if (ValueName == "Name") oldCellContent = Data.Name;
      if (ValueName == "Expression") oldCellContent = Data.Expression;
      if (ValueName == "Description") oldCellContent = Data.Description;
      if (ValueName == "Goal") oldCellContent = Data.Goal;

      // The linear-expression flag as it was before the edit; undo restores it.
      bool bLinearExpression = Data.LinearExpression;

      string sData = string.Concat(GetRootPath());

      bool result = History.DoAction(
         //Redo delegate method.
         delegate
         {
           // With an empty sID, redo does not apply the edit and returns false.
           if (!string.Equals(sID, ""))
           {
             // Set data into business class object reference.
             SetControlPropertyValue(CellContent, ValueName);

             if (ValueName == "Expression")
               Data.LinearExpression = LinearExpression;
             else
               Data.LinearExpression = bLinearExpression;

             Data.LinearExpression = LinearExpression;

             if ((editorD != null) && (string.Equals(editorD.DataObject.Type, "Optimization")))
             {
               Application_CurrentObject appEditorCurrObj = new Application_CurrentObject(this, editorD as OptimizationEditor);
               appEditorCurrObj.IgnoreSender(this as BCBase);
               CStateServiceProvider.Instance.SetState(appEditorCurrObj);
             }

             // A rename tells the parent objectives node to update its list; every other property
             // edit selects this node instead.
             if (ValueName == "Name")
             {
               var objectives = GetParentObjects();
               if (objectives != null)
               {
                 var state = new OptData_ObjectModify(objectives, editorD.DataObject.ID, ModificationType.Modify);
                 CStateServiceProvider.Instance.SetState(state);
               }
             }
             else
             {
               Selected = true;
             }

             return true;
           }
           return false;
         },
         //Undo delegate method
         delegate
         {
           // Set data into business class object reference.
           SetControlPropertyValue(oldCellContent, ValueName);
           // Undo writes back both the old property value and the old linear-expression flag.
           Data.LinearExpression = bLinearExpression;

           if ((editorD != null) && (string.Equals(editorD.DataObject.Type, "Optimization")))
           {
             Application_CurrentObject appEditorCurrObj = new Application_CurrentObject(this, editorD as OptimizationEditor);
             appEditorCurrObj.IgnoreSender(this as BCBase);
             CStateServiceProvider.Instance.SetState(appEditorCurrObj);
           }

           if (ValueName == "Name")
           {
             var objectives = GetParentObjects();
             if (objectives != null)
             {
               var state = new OptData_ObjectModify(objectives, editorD.DataObject.ID, ModificationType.Modify);
               CStateServiceProvider.Instance.SetState(state);
             }
           }
           else
           {
             Selected = true;
           }
           return true;
         }
       );
      return result;
    }

    /// <summary>
    /// This function is called from actionHistory, to change the properties of the business
    /// class objects.
    /// </summary>
    /// <param name="CellContent"></param>
    /// <param name="ValueName"></param>
    private void SetControlPropertyValue(Object CellContent, string ValueName)
    {
      // Names this method does not know leave the objective unchanged. Name, Expression and
      // Description cast CellContent to string, so a value of another type throws
      // InvalidCastException.
      if (ValueName == "Name")
        Data.Name = (string)CellContent;

      if (ValueName == "Expression")
        Data.Expression = (string)CellContent;

      if (ValueName == "Description")
        Data.Description = (string)CellContent;

      if (ValueName == "Goal")
      {
        // A string goal is compared to "Maximize" with case-sensitive ordinal equality. Any other
        // string, such as "maximize", sets Minimize.
        if (CellContent is string)
        {
          if (CellContent.Equals("Maximize"))
          {
            Data.Goal = Objective.GoalType.Maximize;
          }
          else
          {
            Data.Goal = Objective.GoalType.Minimize;
          }
        }
        // A GoalType value is copied across, and anything other than Maximize becomes Minimize. A
        // value of any other type leaves Goal unchanged.
        if (CellContent is Objective.GoalType)
        {
          if ((Objective.GoalType)CellContent == Objective.GoalType.Maximize)
          {
            Data.Goal = Objective.GoalType.Maximize;
          }
          else
          {
            Data.Goal = Objective.GoalType.Minimize;
          }
        } 
      }
   }
   /// <summary>
   /// Each instance keeps its own parent.
   /// </summary>
   public BCOptObjectives ParentDataInstance
   {
     get { return m_parent; }
     set { m_parent = value; }
   }


   /// <summary>
   /// Returns the first active objective in the active optimization editor whose ID differs from
   /// this one's, or null if there is none.
   /// </summary>
   private Objective AnotherObjectiveInclude()
   {
     EditorWindow editorD = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;

     if ((editorD != null) && (string.Equals(editorD.DataObject.Type, "Optimization")))
     {
       foreach (Objective eachObj in (editorD as OptimizationEditor).OptProblem.Objectives)
       {
         if (!eachObj.ID.Equals(Data.ID))
         {
           if (eachObj.Active)
           {
             return eachObj;
           }
         }
       }
     }
     return null;
   }

    #endregion

    #region IDataSourceItem Members

    /// <summary>
    /// Create a DataObject.
    /// </summary>
    /// <param name="requestedOperation">The requested operation type.</param>
    /// <returns>An IDataObject.</returns>
    public DataObject CreateDataObject(DragDropEffects requestedOperation)
    {
      // Packs a single data item for this objective into a drag-and-drop data object.
      return DtoHelper.CreateDataObject(new DataItem[] { CreateDataItem() });
    }

    /// <summary>
    /// Gets the supported drop actions for the source.
    /// </summary>
    /// <returns>The supported drop DragDropEffects by this source.</returns>
    public DragDropEffects GetSourceEffects()
    {
      // Reports Copy as the only effect, although CreateDataItem lists Copy and Move as allowed.
      return DragDropEffects.Copy;
    }

    /// <summary>
    /// Backing delegate for SourceContextChanged.
    /// </summary>
    private DTOContextChangedEventHandler dp;
    public event DTOContextChangedEventHandler SourceContextChanged
    {
      add
      {
        // Lock-free add: builds the combined delegate and swaps it in only if dp still holds the
        // value read. If another thread changed dp in the meantime, the loop rereads it and tries
        // again. The remove accessor works the same way with Delegate.Remove.
        DTOContextChangedEventHandler dTOContextChangedEventHandler = dp;
        DTOContextChangedEventHandler dTOContextChangedEventHandler2;
        do
        {
          dTOContextChangedEventHandler2 = dTOContextChangedEventHandler;
          DTOContextChangedEventHandler value2 = (DTOContextChangedEventHandler)System.Delegate.Combine(dTOContextChangedEventHandler2, value);
          dTOContextChangedEventHandler = System.Threading.Interlocked.CompareExchange(ref dp, value2, dTOContextChangedEventHandler2);
        }
        while (dTOContextChangedEventHandler != dTOContextChangedEventHandler2);
      }
      remove
      {
        DTOContextChangedEventHandler dTOContextChangedEventHandler = dp;
        DTOContextChangedEventHandler dTOContextChangedEventHandler2;
        do
        {
          dTOContextChangedEventHandler2 = dTOContextChangedEventHandler;
          DTOContextChangedEventHandler value2 = (DTOContextChangedEventHandler)System.Delegate.Remove(dTOContextChangedEventHandler2, value);
          dTOContextChangedEventHandler = System.Threading.Interlocked.CompareExchange(ref dp, value2, dTOContextChangedEventHandler2);
        }
        while (dTOContextChangedEventHandler != dTOContextChangedEventHandler2);
      }
    }

    /// <summary>
    /// Describes this objective for drag and drop. The item carries the control data, this node's
    /// ID and type name, and the ID of the optimization root.
    /// </summary>
    public virtual DataItem CreateDataItem()
    {
      IControl data = new OptObject_Control(Data);  //Using OptObject_Control class for ObjectiveParameters also.


      // The runtime type name is used, so a subclass reports its own name.
      data.Type = this.GetType().Name;
      data.Index = 0; //OBJECTIVEPARAMETERS
      data.Name = "Objective"; //OBJECTIVEPARAMETERS
      var view2 = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
      // Expects the active window to be an OptimizationEditor.
      string rootID = ((view2 as OptimizationEditor).OptObjManager.GetOptimizationRoot() as BCBase).ID;

      DataItem dataItem = new DataItem("Visualization",
        (CDataAccessServiceProvider.Instance.DocumentPort as DataAccessPort).DocumentFullName,
        data,
        DataItemType.Unknown,
        this.ID,
        typeof(BCOptObjective).FullName,
        DragDropEffects.Copy | DragDropEffects.Move, rootID); // rootID set to OptimizationRoot
      return dataItem;
    }

    public override bool IsDeleteEnabled
    {
      get { return true; }
    }

    /// <summary>
    /// Removes the objective from the problem definition and from the object manager through
    /// ParentDataInstance. The method returns true however the action turns out.
    /// </summary>
    public override bool Delete(DeleteInfo info)
    {
      ActionHistoryPath sRoot = GetRootPath();

      Objective old_data = null;
      History.DoAction(
          delegate(ActionState state)
          {
            // Tells the caller that the dirty status has been handled here and that there is no
            // list of objects to notify.
            info.DirtyStatusHandled = true;
            info.DeleteNotificationList = null;

            // Set only when redo runs, so undo puts the objective back only after a removal has
            // actually happened.
            old_data = Data;
            //Remove this from the parent
            ParentDataInstance.ProblemDefinitionData.DeleteObjective(Data);
            //De-register Plugin
            ParentDataInstance.OptObjManager.RemoveObject(Data.ID);

            var view = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            if ((view != null) && (string.Equals(view.DataObject.Type, "Optimization")))
            {
              var val = GetParentObjects();
              if (val != null)
              {
                OptData_ObjectModify state1 = new OptData_ObjectModify(val, view.DataObject.ID, ModificationType.Remove);
                CStateServiceProvider.Instance.SetState(state1);
                val.Selected = true;
              }

            }

            return true;
          },
          delegate(ActionState state)
          {
            // Undo adds the same objective instance back to the problem's objectives list.
            if (old_data != null)
            {
              //Add back to the list
              ParentDataInstance.ProblemDefinitionData.Objectives.Add(old_data);

              var view = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
              if ((view != null) && (string.Equals(view.DataObject.Type, "Optimization")))
              {
                var bcParent = GetParentObjects();
                if (bcParent != null)
                {
                  OptData_ObjectModify state1 = new OptData_ObjectModify(bcParent, view.DataObject.ID, ModificationType.Remove);
                  CStateServiceProvider.Instance.SetState(state1);

                }
                // Asks the toolbar to refresh for the restored objective's ID.
                ToolbarItem_Refresh appToolbarItem = new ToolbarItem_Refresh(old_data.ID);
                CStateServiceProvider.Instance.SetState(appToolbarItem);
              }

            }
            return true;
          });
      return true;
    }
    #endregion

  }
}
