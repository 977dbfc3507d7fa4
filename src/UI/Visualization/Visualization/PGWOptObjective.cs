/*
 * Exposes one optimization objective in a property grid, with each edit recorded as an undoable
 * action. The wrapper holds the underlying Objective, the BCOptObjective that supplies the action
 * history, and the ProblemDefinition holding all objectives. Each editable setter saves the old
 * value and gives History.DoAction a do delegate and an undo delegate. Each delegate finds the
 * target through a root path ("Objective" plus the objective's index), writes the field and raises
 * OnPropertyChanged. That handler refreshes the grid, revalidates expressions, and either posts a
 * modify state for the objectives list or marks the business object selected.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;

using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.ADK.UI.ToolWindows;
using ELDENIA.ADK.UI.States;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.Arena.Logic;
using com.opttek.optquest;

namespace ELDENIA.Arena.UI.Visualization.Visualization
{
    #region PGWOptObjective

    /// <summary>
    /// Property-grid wrapper for a single objective, tied to VDCObjectivesSubtree and to a
    /// localized resource file; it also serves as an IActionHistoryContext by passing history calls
    /// through to its business object.
    /// </summary>
    [PGWResourceFile("ELDENIA.Arena.UI.Localization.VisOptQuest.DataProperties.PGWOptObjective")]
    [PropertyWrapperClass("ELDENIA.Arena.Logic.VDCObjectivesSubtree")]
    public class PGWOptObjective : PGWBase, IActionHistoryContext
    {
        #region Public constants

        /// Names of objective properties.
        public const string PROPERTY_OBJECTIVE_NAME = "Name";
        public const string PROPERTY_OBJECTIVE_DESCRIPTION = "Description";
        public const string PROPERTY_OBJECTIVE_EXP = "Expression";
        public const string PROPERTY_OBJECTIVE_GOAL = "Goal";
        public const string PROPERTY_OBJECTIVE_LINEAR = "Linear";
        /// <summary>
        /// Used as the change name for the Included property, which reads and writes
        /// Objective.Active, so the string differs from the property name.
        /// </summary>
        public const string PROPERTY_OBJECTIVE_SELECT = "Included";

        #endregion

        #region Private data members

        // Objective items.
        private Objective objective;
        /// <summary>
        /// The business object passed to the constructor; History, IsHistoryEnabled and
        /// GetContextByRootPath pass through to it, and the change handlers cast it back to
        /// BCOptObjective.
        /// </summary>
        protected IActionHistoryContext m_historyContext;
        /// <summary>
        /// Problem whose Objectives list gives index positions for root paths, name uniqueness
        /// checks and the single-active rule in CanSelect.
        /// </summary>
        private ProblemDefinition m_ProblemDef;

        #endregion

        #region Construction

        /// <summary>
        /// Parameterized constructor.
        /// </summary>
        /// <param name="bc">The objective business object whose properties are wrapped
        /// by this PGWOptObjective instance.</param>
        /// <param name="pd">The problem definition the objective belongs to.</param>
        /// <param name="readOnly">Indicates whether the target
        /// objective is read only.</param>
        public PGWOptObjective(BCOptObjective bc, ProblemDefinition pd,
                                bool readOnly) : base(bc, readOnly)
        {

            // Save reference to the objective more conveniently.
            objective = (Objective)bc.Data;
            // The same business object is stored as both the wrapped object and the history
            // context, so undo and redo run against that object's history.
            m_historyContext = bc;
            m_ProblemDef = pd;
            // Change the ReadOnlyFlag for the properties that are not
            // read only.
            PropertyDescriptors[PROPERTY_OBJECTIVE_NAME].ReadOnlyFlag = false;
            PropertyDescriptors[PROPERTY_OBJECTIVE_DESCRIPTION].ReadOnlyFlag = false;
            PropertyDescriptors[PROPERTY_OBJECTIVE_EXP].ReadOnlyFlag = false;
            PropertyDescriptors[PROPERTY_OBJECTIVE_GOAL].ReadOnlyFlag = false;
            // Linear is set read only even when the wrapper as a whole is editable, so the grid
            // never offers it for direct input.
            PropertyDescriptors[PROPERTY_OBJECTIVE_LINEAR].ReadOnlyFlag = true;
            PropertyDescriptors[PROPERTY_OBJECTIVE_SELECT].ReadOnlyFlag = false;
        }
        #endregion
        #region props
        /// <summary>
        /// Returns objective object.
        /// </summary>
        [Browsable(false)]
        public Objective DataObject
        {
            get
            {
                return this.objective;
            }
        }
        [Browsable(false)]
        public ActionHistory History
        {
            get { return m_historyContext.History; }
        }

        [Browsable(false)]
        public bool IsHistoryEnabled
        {
            get { return m_historyContext.IsHistoryEnabled; }
        }
        /// <summary>
        /// Exposed so the lookups below and the undo delegates read whichever problem definition is
        /// current, not only the one given at construction.
        /// </summary>
        [Browsable(false)]
        public ProblemDefinition problem
        {
            get { return m_ProblemDef; }
            set
            {
                m_ProblemDef = value;
                return;
            }
        }

        /// <summary>
        /// Same search as GetRootPath() but for any objective ID; e.g. if the ID is the third entry
        /// in problem.Objectives the result is Objective → "2", and an unknown ID yields null.
        /// </summary>
        [Browsable(false)]
        public ActionHistoryPath GetRootPatha(string objID)
        {
            int colIndex = 0;
            foreach (Objective item in problem.Objectives)
            {
                if (String.Equals(objID, item.ID)) return GetRootPath(colIndex);
                ++colIndex;
            }
            return null;
        }
        #endregion
        #region methods
        /// <summary>
        /// Finds this objective's position by ID in problem.Objectives and builds its path from
        /// that index; it returns null if the ID is absent, and an objective that moves in the list
        /// gets a different path.
        /// </summary>
        [Browsable(false)]
        public ActionHistoryPath GetRootPath()
        {
            int colIndex = 0;
            foreach (Objective item in problem.Objectives)
            {
                if (String.Equals(this.DataObject.ID, item.ID)) return GetRootPath(colIndex);
                ++colIndex;
            }
            return null;
        }

        /// <summary>
        /// Builds a two-node path, "Objective" followed by the index as text; e.g. index 0 gives
        /// Objective → "0". Undo delegates resolve this path later instead of holding a wrapper
        /// reference.
        /// </summary>
        [Browsable(false)]
        public static ActionHistoryPath GetRootPath(int collectionIndex)
        {
            ActionHistoryPath path = new ActionHistoryPath("Objective");
            path.SetNext(new ActionHistoryPath(collectionIndex.ToString()));
            return path;
        }



        /// <summary>
        /// The objName argument is ignored; null is always passed to the business object's lookup,
        /// which returns the wrapper the undo delegates cast to PGWOptObjective.
        /// </summary>
        [Browsable(false)]
        public virtual object GetContextByRootPath(ActionHistoryPath path, string objName = null)
        {
            return m_historyContext.GetContextByRootPath(path, null);
        }
        /// <summary>
        /// Writes the current expression back to the objective, clears its NewObjective flag, then
        /// asks the problem to validate it; every exception is shown to the user through OptQuestEx
        /// and none escapes.
        /// </summary>
        [Browsable(false)]
        protected void CheckExpression()
        {
            try
            {
                this.DataObject.Expression = Expression;
                this.DataObject.NewObjective = false;
                // An empty expression is marked invalid and non-linear and skips validation; if an
                // exception occurs in this first block the method still goes on to validation.
                if (this.DataObject.Expression.Length == 0)
                {
                    this.DataObject.ValidExpression = false;
                    this.DataObject.LinearExpression = false;
                    return;
                }
            }
            catch (Exception e)
            {
                OptQuestEx.ShowException(e);
            }
            
            // COptQuestException and other exceptions are handled the same way here, both shown as
            // a message rather than rethrown.
            try
            {

                problem.ValidateObjective(this.DataObject);
            }
             catch (COptQuestException e)
	        {
                OptQuestEx.ShowException(e);
	        }

            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }

        /// <summary>
        /// This virtual function is called whenever any objective 
        /// property is changed. The derived class should override this
        /// function if it would like to take any action right after an 
        /// objective property has been changed.
        /// </summary>
        [Browsable(false)]
        protected override void OnPropertyChanged(PropertyChangedArgs args)
        {
            // The refresh runs before any other step, so the grid shows the new value even if
            // validation below then shows an error.
            OnRefreshContent();
            // Only changes named Expression trigger validation; name, description, goal, linear
            // and included changes do not touch the expression flags.
            if(args.PropertyName == PROPERTY_OBJECTIVE_EXP)
                CheckExpression();
            // Name and Included changes affect the objectives list, so a modify state is posted
            // for the parent collection; every other property instead marks this objective's
            // business object as selected.
            if (args.PropertyName == PROPERTY_OBJECTIVE_NAME ||
                args.PropertyName == PROPERTY_OBJECTIVE_SELECT)
            {
                BCOptObjectives objectives = GetParentObjects();
                if (objectives != null)
                {
                    // The state is only posted when an optimization editor is active and holds a
                    // BCOptObjectives; otherwise the list is not notified.
                    OptData_ObjectModify state = new OptData_ObjectModify(objectives, "", ModificationType.Change, false);
                    CStateServiceProvider.Instance.SetState(state);
                }
            }
            else
            {
                if (this.m_historyContext != null)
                {
                    ((BCOptObjective)this.m_historyContext).Selected = true;
                }
            }
        }

        /// <summary>
        /// Searches the active editor for its objectives collection; the editor must report type
        /// "Optimization" before it is cast to OptimizationEditor.
        /// </summary>
        [Browsable(false)]
        private BCOptObjectives GetParentObjects()
        {
            EditorWindow activeEditor = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            if (activeEditor != null && String.Equals(activeEditor.DataObject.Type, "Optimization"))
            {
                // Returns the first BCOptObjectives in the editor's object list and null if there
                // is none.
                foreach (BCOptObjectBase bc in ((OptimizationEditor)activeEditor).OptObjManager.bcObjList)
                {
                    if (bc is BCOptObjectives)
                    {
                        return bc as BCOptObjectives;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// This virtual function is called whenever any objective 
        /// property is changed. The derived class should override this
        /// function if it would like to take any action right after an 
        /// objective property has been changed.
        /// </summary>
        [Browsable(false)]
        protected override void OnPropertyChanged(PropertyDescriptor propertyDescriptor, PropertyDescriptor parentPropertyDescriptor)
        {
            
        }

        /// <summary>
        /// Public hook that refreshes the display and marks the business object selected without
        /// posting any state, matching the non-name branch of OnPropertyChanged.
        /// </summary>
        [Browsable(false)]
        public void UpdatePropertyChanged(PropertyDescriptor propertyDescriptor, PropertyDescriptor parentPropertyDescriptor)
        {
            OnRefreshContent();
            if (this.m_historyContext != null)
            {
                ((BCOptObjective)this.m_historyContext).Selected = true;
            }
        }
        /// <summary>
        /// Compares the candidate against every objective's Name with exact, case-sensitive
        /// equality, including this objective's own current name, so assigning the name it already
        /// has also returns false.
        /// </summary>
        private bool CheckUniqueName(string name)
        {
            for (int i = 0; i < m_ProblemDef.Objectives.Count; i++)
                if (m_ProblemDef.Objectives[i].Name == name)
                {
                    return false;
       
                }
            return true;
        }
        #endregion
        #region Properties
        /// <summary>
        /// This property holds the name of the objective.
        /// </summary>
        [Category("Basic")]       
        public string Name
        {
            get
            {
                return this.DataObject.Name;
            }
                set
                {
                   
                    // Empty or whitespace-only names are ignored without a message, leaving the
                    // old name in place.
                    if (value.Trim() == "")
                        return;

                    // A duplicate name shows a localized warning and returns before any history
                    // action is recorded, so nothing is added to undo.
                    bool b = CheckUniqueName(value); 
                   if (b == false)
                   {
                       string message = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.NameAlreadyExists");
                       System.Windows.Forms.MessageBox.Show(message, "WARNING", System.Windows.Forms.MessageBoxButtons.OK,
                                 System.Windows.Forms.MessageBoxIcon.Warning);
                       return;
                   }
                    // The old name and the path are captured now, so undo restores the name in
                    // effect at the time of this edit even after later changes.
                    string oldVal = this.DataObject.Name;
                    ActionHistoryPath path = this.GetRootPath();
                    // Both delegates look up the wrapper again by path and return false when it
                    // cannot be found, and true after writing the value and raising the Name
                    // change.
                    this.History.DoAction(
                      (ActionState s) =>
                      {
                          // The change event is raised on this instance, not on the wrapper just
                          // found; the name change then posts a modify state for the objectives
                          // list.
                          PGWOptObjective pgwObjective = (PGWOptObjective)this.GetContextByRootPath(path);
                          if (pgwObjective != null)
                          {
                              Objective o = pgwObjective.DataObject;
                              o.Name = value;
                              OnPropertyChanged(new PropertyChangedArgs(PGWOptObjective.PROPERTY_OBJECTIVE_NAME));
                              return true;
                          }
                          return false;
                      },
                      (ActionState s) =>
                      {
                          PGWOptObjective pgwObjective = (PGWOptObjective)this.GetContextByRootPath(path);
                          if (pgwObjective != null)
                          {
                              Objective o = pgwObjective.DataObject;
                              o.Name = oldVal;
                              OnPropertyChanged(new PropertyChangedArgs(PGWOptObjective.PROPERTY_OBJECTIVE_NAME));
                              return true;
                          }
                          return false;
                      }
                  );
                }
            
        }

        /// <summary>
        /// This property holds the description of the objective.
        /// </summary>
        [Category("Objective")]
        public string Description
        {
            get
            {
                return this.DataObject.Description;
            }
            set
            {
                // Same do/undo pattern as Name, without any validation; a Description change takes
                // the else branch of OnPropertyChanged and only marks the business object
                // selected.
                string oldVal = this.DataObject.Description;
                ActionHistoryPath path = this.GetRootPath();
                this.History.DoAction(
                  (ActionState s) =>
                  {
                      PGWOptObjective pgwObjective = (PGWOptObjective)this.GetContextByRootPath(path);
                      if (pgwObjective != null)
                      {
                          Objective o = pgwObjective.DataObject;
                          o.Description = value;
                          OnPropertyChanged(new PropertyChangedArgs(PGWOptObjective.PROPERTY_OBJECTIVE_DESCRIPTION));
                          return true;
                      }
                      return false;
                  },
                  (ActionState s) =>
                  {
                      PGWOptObjective pgwObjective = (PGWOptObjective)this.GetContextByRootPath(path);
                      if (pgwObjective != null)
                      {
                          Objective o = pgwObjective.DataObject;
                          o.Description = oldVal;
                          OnPropertyChanged(new PropertyChangedArgs(PGWOptObjective.PROPERTY_OBJECTIVE_DESCRIPTION));
                          return true;
                      }
                      return false;
                  }
              );
            }
        }

        /// <summary>
        /// This property returns the expression of the objective,
        /// which is edited through the objective editor.
        /// </summary>
        [Editor(typeof(OptObjectiveEitor), typeof(UITypeEditor))]
        [Category("Objective")]
        public string Expression
        {
            get
            {
                return this.DataObject.Expression;
            }
            set
            {
            }
        }

        /// <summary>
        /// This property holds the goal of the objective.
        /// </summary>
        [Category("Objective")]
        public Objective.GoalType Goal
        {
            get
            {
                return this.DataObject.Goal;
            }
            // Goal uses the same pattern; the new goal value is written as given, and undo
            // restores the value captured here.
            set
            {
                Objective.GoalType oldVal = this.DataObject.Goal;
                ActionHistoryPath path = this.GetRootPath();
                this.History.DoAction(
                  (ActionState s) =>
                  {
                      PGWOptObjective pgwObjective = (PGWOptObjective)this.GetContextByRootPath(path);
                      if (pgwObjective != null)
                      {
                          Objective o = pgwObjective.DataObject;
                          o.Goal = value;
                          OnPropertyChanged(new PropertyChangedArgs(PGWOptObjective.PROPERTY_OBJECTIVE_GOAL));
                          return true;
                      }
                      return false;
                  },
                  (ActionState s) =>
                  {
                      PGWOptObjective pgwObjective = (PGWOptObjective)this.GetContextByRootPath(path);
                      if (pgwObjective != null)
                      {
                          Objective o = pgwObjective.DataObject;
                          o.Goal = oldVal;
                          OnPropertyChanged(new PropertyChangedArgs(PGWOptObjective.PROPERTY_OBJECTIVE_GOAL));
                          return true;
                      }
                      return false;
                  }
              );
            }
        }

        /// <summary>
        /// This property indicates whether the objective is linear.
        /// </summary>
        [Category("Objective")]
        public string Linear
        {
            get
            {
                return this.DataObject.Linear;
            }
            // Can be set through code even though its grid descriptor is read only; undo restores
            // the captured string.
            set
            {
                string oldVal = this.DataObject.Linear;
                ActionHistoryPath path = this.GetRootPath();
                this.History.DoAction(
                  (ActionState s) =>
                  {
                      PGWOptObjective pgwObjective = (PGWOptObjective)this.GetContextByRootPath(path);
                      if (pgwObjective != null)
                      {
                          Objective o = pgwObjective.DataObject;
                          o.Linear = value;
                          OnPropertyChanged(new PropertyChangedArgs(PGWOptObjective.PROPERTY_OBJECTIVE_LINEAR));
                          return true;
                      }
                      return false;
                  },
                  (ActionState s) =>
                  {
                      PGWOptObjective pgwObjective = (PGWOptObjective)this.GetContextByRootPath(path);
                      if (pgwObjective != null)
                      {
                          Objective o = pgwObjective.DataObject;
                          o.Linear = oldVal;
                          OnPropertyChanged(new PropertyChangedArgs(PGWOptObjective.PROPERTY_OBJECTIVE_LINEAR));
                          return true;
                      }
                      return false;
                  }
              );
            }
        }     
        /// <summary>
        /// This property indicates whether the objective
        /// should be included in the optimization.
        /// </summary>
        [Category("Optimization")]      
        public bool Included
        {
            get
            {
                return this.DataObject.Active;
            }
            set
            {
                // CanSelect is false when this objective is inactive and another is active; the
                // user must then confirm with OK, and Cancel leaves every objective unchanged with
                // nothing recorded.
                if (this.CanSelect() == false)
                {
                    string message = CServiceManager.Instance.ApplicationResourceReader.GetString("", "PGWOptObjective.OnlyOneObjectiveAllowed");
                    System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(message, "Warning", System.Windows.Forms.MessageBoxButtons.OKCancel,
                        System.Windows.Forms.MessageBoxIcon.Warning);
                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        // Captured before any objective is changed, so undo can put this objective
                        // back exactly as it was.
                        bool oldVal = this.DataObject.Active;
                        ActionHistoryPath path = this.GetRootPath();
                        // Filled by the do delegate with the ID of the last objective it turns
                        // off; undo reactivates only the objective with that ID.
                        string oldActiveId = "";
                        this.History.DoAction(
                          (ActionState s) =>
                          {
                              // Walks every objective in the problem, resolving each through its
                              // own path, and turns off every active objective whose name differs
                              // from this one.
                              for (int i = 0; i < problem.Objectives.Count; ++i)
                              {
                                  string id = problem.Objectives[i].ID;
                                  ActionHistoryPath path1 = GetRootPatha(id);
                                  PGWOptObjective pgwObjective1 = (PGWOptObjective)GetContextByRootPath(path1);
                                  Objective o1 = pgwObjective1.DataObject;
                                  // Objectives are told apart here by Name rather than ID; each
                                  // deactivation raises its own Included change, so the list is
                                  // notified once per objective turned off.
                                  if (o1.Name != this.Name && o1.Active)
                                  {
                                      oldActiveId = o1.ID;
                                      o1.Active = false;
                                      OnPropertyChanged(new PropertyChangedArgs(PGWOptObjective.PROPERTY_OBJECTIVE_SELECT));
                                  }
                              }
                              // Only after the others are off is this objective set to the
                              // requested value, so at most one objective stays active when the
                              // value is true.
                              PGWOptObjective pgwObjective = (PGWOptObjective)this.GetContextByRootPath(path);
                              if (pgwObjective != null)
                              {
                                  Objective o = pgwObjective.DataObject;
                                  o.Active = value;
                                  OnPropertyChanged(new PropertyChangedArgs(PGWOptObjective.PROPERTY_OBJECTIVE_SELECT));
                                  return true;
                              }
                              return false;
                          },
                          (ActionState s) =>
                          {

                              // Undo first turns the previously active objective back on, then
                              // restores this objective's own old flag, reversing the order of the
                              // do step.
                              for (int i = 0; i < problem.Objectives.Count; ++i)
                              {
                                  string id = problem.Objectives[i].ID;
                                  ActionHistoryPath path1 = GetRootPatha(id);
                                  PGWOptObjective pgwObjective1 = (PGWOptObjective)GetContextByRootPath(path1);
                                  Objective o1 = pgwObjective1.DataObject;

                                  // The !o1.Active test skips an objective that is already active
                                  // again, so it is not switched or announced twice.
                                  if (o1.ID == oldActiveId && !o1.Active)
                                  {
                                      o1.Active = true;
                                      OnPropertyChanged(new PropertyChangedArgs(PGWOptObjective.PROPERTY_OBJECTIVE_SELECT));
                                  }
                              }
                              PGWOptObjective pgwObjective = (PGWOptObjective)this.GetContextByRootPath(path);
                              if (pgwObjective != null)
                              {
                                  Objective o = pgwObjective.DataObject;
                                  o.Active = oldVal;
                                  OnPropertyChanged(new PropertyChangedArgs(PGWOptObjective.PROPERTY_OBJECTIVE_SELECT));
                                  return true;
                              }
                              return false;
                          }
                      );

                        
                    }
                }
                else
                {
                    // No other objective is active, or this one is already active, so only this
                    // objective's flag changes and no other is touched on undo.
                    bool oldVal = this.DataObject.Active;
                    ActionHistoryPath path = this.GetRootPath();
                    this.History.DoAction(
                      (ActionState s) =>
                      {
                          PGWOptObjective pgwObjective = (PGWOptObjective)this.GetContextByRootPath(path);
                          if (pgwObjective != null)
                          {
                              Objective o = pgwObjective.DataObject;
                              o.Active = value;
                              OnPropertyChanged(new PropertyChangedArgs(PGWOptObjective.PROPERTY_OBJECTIVE_SELECT));
                              return true;
                          }
                          return false;
                      },
                      (ActionState s) =>
                      {
                          PGWOptObjective pgwObjective = (PGWOptObjective)this.GetContextByRootPath(path);
                          if (pgwObjective != null)
                          {
                              Objective o = pgwObjective.DataObject;
                              o.Active = oldVal;
                              OnPropertyChanged(new PropertyChangedArgs(PGWOptObjective.PROPERTY_OBJECTIVE_SELECT));
                              return true;
                          }
                          return false;
                      }
                  );
                }
            }
        }
        /// <summary>
        /// Decides whether turning this objective on needs no conflict prompt; it returns true when
        /// the objective is already active, when there is no objectives list, or when no other
        /// objective is active.
        /// </summary>
        [Browsable(false)]
        protected  bool  CanSelect()
        {
              // Other objectives are told apart by Name, so an objective with the same name as
              // this one never blocks selection; e.g. with objectives A (active) and B (inactive),
              // calling this on B returns false.
              if (this.problem.Objectives != null && this.DataObject.Active == false)
              {
                  
                  foreach (Objective o in this.problem.Objectives)
                  {
                      if (o.Name != this.Name && o.Active == true)
                      {
                          return false;
                      }
                  }
              }
              return true;
        }

            #endregion
    }

    #endregion PGWOptObjective
}
