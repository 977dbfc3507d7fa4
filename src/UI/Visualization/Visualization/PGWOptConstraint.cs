/*
 * Wraps one optimization constraint for the property grid and implements IActionHistoryContext
 * over the BCOptConstraint it came from. Name, Description and Included are edited as undoable
 * actions that find a wrapper again through a "Constraint"/index path and then raise
 * OnPropertyChanged. That handler revalidates the constraint when Expression changes, refreshes
 * the active optimization editor's constraints node when Name or Included changes, and otherwise
 * marks the constraint selected. CheckExpression clears NewConstraint, marks an empty expression
 * invalid and nonlinear, and otherwise passes the constraint to problem.ValidateConstraint,
 * showing any exception through OptQuestEx.ShowException.
 */
using System ;
using System.Data ;
using System.ComponentModel;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.BusinessClasses ;
using ELDENIA.ADK.UI.ToolWindows ;
using ELDENIA.Arena.Logic;
using ELDENIA.ADK.UI.States;

namespace ELDENIA.Arena.UI.Visualization.Visualization
{
	[PGWResourceFile("ELDENIA.Arena.UI.Localization.VisOptQuest.DataProperties.PGWOptConstraint")]
	[PropertyWrapperClass("ELDENIA.Arena.Logic.VDCConstraintsSubtree")]
    public class PGWOptConstraint : PGWBase, IActionHistoryContext
	{
        /// <summary>
        /// These values double as descriptor keys and as the names OnPropertyChanged compares
        /// against, so each must equal its property name.
        /// </summary>
        public const string PROPERTY_CONSTRAINT_NAME = "Name";
        public const string PROPERTY_CONSTRAINT_DESCRIPTION = "Description";
        public const string PROPERTY_CONSTRAINT_TYPE = "Type";
        public const string PROPERTY_CONSTRAINT_EXP = "Expression";
        public const string PROPERTY_CONSTRAINT_INCD = "Included";

        protected ELDENIA.ADK.UI.IActionHistoryContext m_historyContext;
        private Constraint constraint;
        private ProblemDefinition m_ProblemDef;

		/// <summary>
		/// bc.Data must be a Constraint or the cast throws. Type is the only read-only descriptor;
		/// the other four are editable.
		/// </summary>
		public PGWOptConstraint(BCOptConstraint bc, ProblemDefinition pd, bool readOnly): 
			base( bc, readOnly )
		{
            constraint = (Constraint)bc.Data;
            m_historyContext = bc;
            m_ProblemDef = pd;

            PropertyDescriptors[PROPERTY_CONSTRAINT_NAME].ReadOnlyFlag = false;
            PropertyDescriptors[PROPERTY_CONSTRAINT_DESCRIPTION].ReadOnlyFlag = false;
            PropertyDescriptors[PROPERTY_CONSTRAINT_TYPE].ReadOnlyFlag = true;
            PropertyDescriptors[PROPERTY_CONSTRAINT_EXP].ReadOnlyFlag = false;
            PropertyDescriptors[PROPERTY_CONSTRAINT_INCD].ReadOnlyFlag = false;
		}

		[Browsable(false)]
		public Constraint DataObject
		{
			get
			{ 
				return constraint; 
			}
		}
		[Browsable(false)]
		public ProblemDefinition problem
		{
			get
			{
				return (m_ProblemDef);
			}
			set
			{
			    m_ProblemDef = value;
			}
		} // problem

        [Browsable(false)]
        public ActionHistory History
        {
            get
            {
                return m_historyContext.History;
            }
        } // History
        [Browsable(false)]
        public bool IsHistoryEnabled
        {
            get
            {
                return m_historyContext.IsHistoryEnabled;
            }
        } // IsHistoryEnabled

        public ActionHistoryPath GetRootPath()
        {
            // Finds this constraint's index in problem.Constraints by ID. For example, a match on
            // the first entry gives "Constraint" → "0". Returns null when there is no match.
            int collectionIndex = 0;

            foreach (Constraint ct in problem.Constraints)
            {
                if (string.Equals(DataObject.ID, ct.ID))
                {
                    return GetRootPath(collectionIndex);
                }

                collectionIndex++;
            }
            return null;
        } // GetRootPath

        [Browsable(false)]
        public static ActionHistoryPath GetRootPath(int collectionIndex)
        {
            // Builds a two-node path: the fixed collection name, then the index as a string.
            ActionHistoryPath rootPath = new ActionHistoryPath("Constraint");
            rootPath.SetNext(new ActionHistoryPath(collectionIndex.ToString()));
            return rootPath;
        } // GetRootPath

        // functions
        [Browsable(false)]
        public virtual object GetContextByRootPath(ActionHistoryPath path, string objName = null)
        {
            // objName is not passed on; null is always sent to the history context.
            return m_historyContext.GetContextByRootPath(path, null);
        } // GetContextByRootPath

        [Browsable(false)]
        protected void CheckExpression()
        {
            // Exceptions from this first block are shown but not rethrown. Control then still
            // reaches the validation block below.
            try
            {
                DataObject.Expression = (Expression);
                DataObject.NewConstraint = (false);
                    
                // An empty expression skips validation: it is marked invalid and nonlinear, and
                // the method returns early.
                if (DataObject.Expression.Length == 0)
                {
                    DataObject.ValidExpression = (false);
                    DataObject.LinearExpression = (false);
                    return;
                }

            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }

            try
            {
                // Errors from OptQuest and from anywhere else are shown the same way and are
                // swallowed, so callers never see them.
                problem.ValidateConstraint(DataObject);
            }
            catch (com.opttek.optquest.COptQuestException ex)
            {
                OptQuestEx.ShowException(ex);
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        } // CheckExpression

        [Browsable(false)]
        protected override void OnPropertyChanged(PropertyChangedArgs args)
        {
            OnRefreshContent();

            // Validation runs only for Expression changes. An Expression change also falls through
            // to the selection branch below, because it is neither Name nor Included.
            if (args.PropertyName == PROPERTY_CONSTRAINT_EXP)
            {
                CheckExpression();
            }
            // Refresh the parent.
            if (args.PropertyName == PROPERTY_CONSTRAINT_NAME || args.PropertyName == PROPERTY_CONSTRAINT_INCD)
            {
                // The parent node is found only through an active optimization editor. If there is
                // none, no refresh is posted.
                BCOptConstraints bcConstraints = GetParentConstraints();
                if(bcConstraints != null)
                {
                    OptData_ObjectModify state = new OptData_ObjectModify(bcConstraints, "", ModificationType.Refresh, false);
                    CStateServiceProvider.Instance.SetState(state);
                }
            }
            else if (m_historyContext != null)
            {
                ((BCOptConstraint)m_historyContext).Selected = true;
            }
        }

        [Browsable(false)]
        private BCOptConstraints GetParentConstraints()
        {
            // Returns the first BCOptConstraints in the editor's object list, or null when no
            // optimization editor is active or none is found.
            EditorWindow activeDoc = EditorWindowsServiceProvider.Instance.ActiveEditorWindow ;
            if (activeDoc != null && string.Equals(activeDoc.DataObject.Type, "Optimization"))
            {
                foreach (BCOptObjectBase bcOpt in ((OptimizationEditor)activeDoc).OptObjManager.bcObjList)
                {
                    if (bcOpt is BCOptConstraints)
                    {
                        return ((BCOptConstraints)bcOpt);
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Deliberately empty, so descriptor-based notifications are ignored here.
        /// UpdatePropertyChanged offers the same signature publicly.
        /// </summary>
        [Browsable(false)]
        protected override void OnPropertyChanged(System.ComponentModel.PropertyDescriptor propertyDescriptor, System.ComponentModel.PropertyDescriptor parentPropertyDescriptor)
        {

        } // OnPropertyChanged

        [Browsable(false)]
        public void UpdatePropertyChanged(System.ComponentModel.PropertyDescriptor propertyDescriptor, System.ComponentModel.PropertyDescriptor parentPropertyDescriptor)
        {
            // Refreshes the content and selects the constraint, but neither validates the
            // expression nor refreshes the parent. Both parameters are unused.
            OnRefreshContent();

            if (this.m_historyContext != null)
            {
                ((BCOptConstraint)m_historyContext).Selected = true;
            }
        } // UpdatePropertyChanged

        private bool CheckUniqueName(string name)
        {
            // The comparison is exact and case-sensitive. It also includes this constraint itself,
            // so setting Name to its current value is reported as a duplicate.
            for (int i = 0; i < m_ProblemDef.Constraints.Count; i++)
            {
                if (m_ProblemDef.Constraints[i].Name == name)
                {
                    return false;
                }
            }
            return true;
        }   // CheckUniqueName

        /////////////////////
        #region Properties
        // Constraint Name
        [Category("Basic")]
		public string Name
		{
			get
			{ 
				return DataObject.Name;
			}
            set
            {
                // Blank or whitespace-only names are ignored without any history entry.
                if (value.Trim() == "")
                {
                    return;
                }
                bool unique = CheckUniqueName(value);
                if (!unique)
                {
                    // A duplicate name shows a localized warning and leaves the name unchanged.
                    string Message = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.NameAlreadyExists");
                    System.Windows.Forms.MessageBox.Show(Message, "WARNING", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return;
                }
                // The old value and the path are captured before DoAction, so undo can restore the
                // old name.
                string oldVal = DataObject.Name;
                ActionHistoryPath rootPath = GetRootPath();
                History.DoAction
                (
                ActionTarget =>
                {
                    // The wrapper is resolved by path when the action runs, and the action returns
                    // false if none is found. The notification is raised on this instance and
                    // triggers the parent refresh.
                    var pc = (PGWOptConstraint)GetContextByRootPath(rootPath);
                    if (pc != null)
                    {
                        Constraint dataObject = pc.DataObject;
                        dataObject.Name = (value);
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONSTRAINT_NAME));
                        return true;
                    }
                    return false;
                }
                ,
                ActionTarget =>
                {
                    // Undo writes back oldVal and triggers the same parent refresh.
                    var pc = (PGWOptConstraint)GetContextByRootPath(rootPath);
                    if (pc != null)
                    {
                        Constraint dataObject = pc.DataObject;
                        dataObject.Name = (oldVal);
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONSTRAINT_NAME));
                        return true;
                    }
                    return false;
                }
                );
            }
		} // Name

        // Constraint Description string
        [Category("Constraint")]
        public string Description
		{
			get
			{
                return DataObject.Description;
			}
            set
            {
                // Any string is accepted, including an empty one. The notification only leads to
                // selection.
                string oldVal = DataObject.Description;
                ActionHistoryPath rootPath = GetRootPath();
                History.DoAction
                (
                ActionTarget =>
                {
                    var pc = (PGWOptConstraint)GetContextByRootPath(rootPath);
                    if (pc != null)
                    {
                        Constraint dataObject = pc.DataObject;
                        dataObject.Description = (value);
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONSTRAINT_DESCRIPTION));
                        return true;
                    }
                    return false;
                }
                ,
                ActionTarget =>
                {
                    // Undo restores the captured description through the resolved wrapper.
                    var pc = (PGWOptConstraint)GetContextByRootPath(rootPath);
                    if (pc != null)
                    {
                        Constraint dataObject = pc.DataObject;
                        dataObject.Description = (oldVal);
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONSTRAINT_DESCRIPTION));
                        return true;
                    }
                    return false;
                }
                );
            }
		} // Description string

        // Expression edited through the expression editor
        [Editor(typeof(OptExpressionEditor), typeof(System.Drawing.Design.UITypeEditor) )]
        [Category("Constraint")]
        public string Expression
		{
			get
			{
                return DataObject.Expression;
			}
            set
            {
                // Assignments are discarded, so the getter always reflects DataObject.Expression.
                return;
            }
		} // Expression

        // Type string
        [Category("Constraint")]
		public string Type
		{
			get
			{
                return DataObject.Type;
			}
            set
            {
                // The assigned value is ignored, and the type is derived from LinearExpression
                // instead: true gives "LINEAR", false gives "NONLINEAR".
                if (DataObject.LinearExpression)
                {
                    DataObject.Type = "LINEAR";
                }
                else
                {
                    DataObject.Type = "NONLINEAR";
                }
            }
		} // Type string

        [Category("Optimization")]
        public bool Included
        {
            get
            {
                return DataObject.Included;
            }
            set
            {
                // A change to Included refreshes the parent constraints node rather than selecting
                // this constraint.
                bool oldVal = DataObject.Included;
                ActionHistoryPath rootPath = GetRootPath();
                History.DoAction
                (
                ActionTarget =>
                {
                    var pc = (PGWOptConstraint)GetContextByRootPath(rootPath);
                    if (pc != null)
                    {
                        Constraint dataObject = pc.DataObject;
                        dataObject.Included = (value);
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONSTRAINT_INCD));
                        return true;
                    }
                    return false;
                }
                ,
                ActionTarget =>
                {
                    // Undo restores oldVal through the resolved wrapper and triggers the same
                    // parent refresh.
                    var pc = (PGWOptConstraint)GetContextByRootPath(rootPath);
                    if (pc != null)
                    {
                        Constraint dataObject = pc.DataObject;
                        dataObject.Included = (oldVal);
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONSTRAINT_INCD));
                        return true;
                    }
                    return false;
                }
                );
            }
        }
        #endregion
	}
}
