/*
 * Presents one optimization decision variable in a property grid and turns each edit into an
 * undoable action. The constructor takes the DecisionVariable from the business object's Data and
 * keeps that business object as the action history context. It also sets the starting read-only
 * flags. Each history-backed setter checks its input and captures the old value. It then builds a
 * history path from the variable's index in the problem's DecisionVars list and hands a do
 * delegate and an undo delegate to History.DoAction. Those delegates find the wrapper again by
 * that path, write the value and raise OnPropertyChanged, which refreshes the view and posts
 * selection and state changes. Reading Type and calling RefreshProperties reapply the read-only
 * and hidden flags that depend on the variable's type.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using ELDENIA.ADK.UI.ToolWindows;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.ADK.UI.States;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.Arena.Logic;

namespace ELDENIA.Arena.UI.Visualization.Visualization
{
	/// <summary>
	/// This class is the property wrapper for the optimization controls.
	/// </summary>
	[PGWResourceFileAttribute("ELDENIA.Arena.UI.Localization.VisOptQuest.DataProperties.PGWOptControl")]
	[PropertyWrapperClass("ELDENIA.Arena.Logic.VDCControlsSubtree")]
	public class PGWOptControl : PGWBase, IActionHistoryContext
	{
		// Property control names.
		public const string PROPERTY_CONTROL_NAME = "Name";
		/// <summary>
		/// Each string equals the name of a property declared below and is used as the key into
		/// base.PropertyDescriptors.
		/// </summary>
		public const string PROPERTY_CONTROL_DESCRIPTION = "Description";
		public const string PROPERTY_CONTROL_TYPE = "Type";
		public const string PROPERTY_CONTROL_LBOUND = "LowerBound";
		public const string PROPERTY_CONTROL_SVALUE = "SuggestedValue";
		public const string PROPERTY_CONTROL_UBOUND = "UpperBound";
		public const string PROPERTY_CONTROL_STEP = "Step";
		public const string PROPERTY_CONTROL_INC = "Included";

        // Action history context.
        protected IActionHistoryContext m_historyContext;

        /// <summary>
        /// The variable that every property reads and writes. It is taken once from bc.Data in the
        /// constructor and never reassigned in this class.
        /// </summary>
        private DecisionVariable dv;
		/// <summary>
		/// The problem whose DecisionVars list GetRootPath searches. It must be non-null before any
		/// history-backed setter runs, because GetRootPath reads its list directly.
		/// </summary>
		private ProblemDefinition m_ProblemDef;

		/// <summary>
		/// Creates the PGWOptControl.
		/// </summary>
		/// <param name="bc">Contains the control information.</param>
		/// <param name="readOnly">Property window current mode (read-only or read-write).</param>
		public PGWOptControl(BCOptControl bc, ProblemDefinition pd, Boolean readOnly)
			: base(bc, readOnly)
		{
            // The cast throws InvalidCastException if bc.Data holds another type, so the business
            // object must carry a DecisionVariable.
            dv = (DecisionVariable)bc.Data;

            // The business object doubles as the history context. History, IsHistoryEnabled and
            // GetContextByRootPath all forward to it, and OnPropertyChanged casts it back to
            // BCOptControl.
            m_historyContext = bc;
			m_ProblemDef = pd;

			//Updates the read-only flag.
			base.PropertyDescriptors[PROPERTY_CONTROL_NAME].ReadOnlyFlag = true;
			// Only Name starts locked. The Type getter and RefreshProperties later lock or hide
			// further descriptors depending on the variable's type.
			base.PropertyDescriptors[PROPERTY_CONTROL_DESCRIPTION].ReadOnlyFlag = false;
			base.PropertyDescriptors[PROPERTY_CONTROL_TYPE].ReadOnlyFlag = false;
			base.PropertyDescriptors[PROPERTY_CONTROL_LBOUND].ReadOnlyFlag = false;
			base.PropertyDescriptors[PROPERTY_CONTROL_SVALUE].ReadOnlyFlag = false;
			base.PropertyDescriptors[PROPERTY_CONTROL_UBOUND].ReadOnlyFlag = false;
			base.PropertyDescriptors[PROPERTY_CONTROL_STEP].ReadOnlyFlag = false;
			base.PropertyDescriptors[PROPERTY_CONTROL_INC].ReadOnlyFlag = false;
		}

		//Gets a reference to the control data object.
		[Browsable(false)]
		public DecisionVariable DataObject
		{
			get { return dv; }
		}

        #region IActionHistoryContext Members and Methods
        /// <summary>
        /// Both history members forward to the business object, so the actions recorded by the
        /// setters go into the ActionHistory it returns.
        /// </summary>
        [Browsable(false)]
        public ActionHistory History
        {
            get { return m_historyContext.History; }
        }

        [Browsable(false)]
        public Boolean IsHistoryEnabled
        {
            get { return m_historyContext.IsHistoryEnabled; }
        }

        /// <summary>
        /// GetRootPath reads this property on every edit, so assigning another problem changes
        /// which index later paths carry.
        /// </summary>
        [Browsable(false)]
        public ProblemDefinition problem
        {
            get { return m_ProblemDef; }
            set { m_ProblemDef = value; }
        }

        /// <summary>
        /// Scans DecisionVars in order and returns the path for the first entry whose ID equals
        /// this variable's ID. String.Equals is used, so two null IDs also match. If no entry
        /// matches, the result is null and the setters pass that null path into their delegates.
        /// For example, with the variable at index 2 the result is the path Control followed by 2.
        /// </summary>
        [Browsable(false)]
        public ActionHistoryPath GetRootPath()
        {
            Int32 index = 0;
            DecisionVariable dv;

            for (index = 0; index < problem.DecisionVars.Count; index++)
            {
                dv = problem.DecisionVars[index];

                if (String.Equals(this.DataObject.ID, dv.ID))
                {
                    return GetRootPath(index);
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a two-step path: a Control segment followed by the collection index as text. For
        /// example, index 0 gives Control then 0. Being static, it can build a path for any index
        /// without a wrapper instance.
        /// </summary>
        [Browsable(false)]
        public static ActionHistoryPath GetRootPath(int collectionIndex)
        {
            //Set action path for the root 
            ActionHistoryPath path = new ActionHistoryPath("Control");
            path.SetNext(new ActionHistoryPath(collectionIndex.ToString()));

            return path;
        }

        /// <summary>
        /// Ignores objName and always passes null to the business object. The setters' delegates
        /// cast the result to PGWOptControl, so a resolved object of another type makes that cast
        /// throw. A null result makes the delegate return false.
        /// </summary>
        [Browsable(false)]
        public virtual Object GetContextByRootPath(ActionHistoryPath path, String objName = null)
        {
            return m_historyContext.GetContextByRootPath(path, null);
        }
        #endregion

        //Called when a property is changed.
		[Browsable(false)]
		protected override void OnPropertyChanged(PropertyChangedArgs args)
		{
            OnRefreshContent();       // for case, when changes contains only in view (but not in state),
                                      // so, other OnRefreshContents functions will not be called

			if (this.m_historyContext != null)
			{
				// Toggling Included also posts a modify state for the parent controls collection,
				// with an empty name and ModificationType.DoNotChange. When the control has no
				// parent collection, nothing is posted.
				if (args.PropertyName == PROPERTY_CONTROL_INC)
				{
					BCOptControls conts = ((BCOptControl)m_historyContext).GetParentControls();
					if (conts != null)
					{
						OptData_ObjectModify os = new OptData_ObjectModify(conts, "", ModificationType.DoNotChange, false);
						CStateServiceProvider.Instance.SetState(os);
					}
				}

				// The active editor is cast to OptimizationEditor below. When no optimization
				// editor is active, the variable list step is skipped.
				EditorWindow edWw = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
				OptimizationEditor optEd = edWw as OptimizationEditor;

				// The row is selected and modified in the list only when the list control is
				// current and holds this control's ID. In every other case the business object is
				// marked Selected instead.
				if (optEd != null && optEd.m_CurControl != null && optEd.m_CurControl is ArenaVariableListControl && (((BCOptControl)m_historyContext).IsVariableInControl(((BCOptControl)m_historyContext).ID)))
				{
					((ArenaVariableListControl)optEd.m_CurControl).SelectCurrentRowAndModify(((BCOptControl)m_historyContext).ID);
				}
				else if (m_historyContext != null)
				{
					((BCOptControl)m_historyContext).Selected = true;
				}

				// Announces this control as the current object of the optimization editor, with
				// this wrapper marked as a sender to ignore for the new state. The test is on the
				// editor's data type text, and the cast that follows expects that window to be an
				// OptimizationEditor.
				if (edWw != null && (String.Equals(edWw.DataObject.Type, "Optimization")))
				{
					Application_CurrentObject newObj = new Application_CurrentObject((BCOptControl)m_historyContext, (OptimizationEditor)edWw);
					newObj.IgnoreSender(this);
					CStateServiceProvider.Instance.SetState(newObj);
				}
			}
		}

		/// <summary>
		/// Method called for propertyGridEx to get the possible values when an expandable class is stored in a property.
		/// </summary>
		/// <param name="propertyDescriptor">The property descriptor for the current object.</param>
		/// <param name="parentPropertyDescriptor">The parent property descriptor of the current object.</param>
		[Browsable(false)]
		protected override void OnPropertyChanged(System.ComponentModel.PropertyDescriptor propertyDescriptor, System.ComponentModel.PropertyDescriptor parentPropertyDescriptor)
		{
		}

		//The class properties.
		#region Properties
		/// <summary>
		/// Control Name. 
		/// </summary>
		[Category("Basic")]
		public String Name
		{
			// Writes go straight to the variable without an action history entry, so a rename is
			// not undoable here. The constructor also marks this descriptor read-only.
			get
			{
                return this.DataObject.Name;
			}
			set
			{
                this.DataObject.Name = value;
			}
		}

		/// <summary>
		/// Control description. 
		/// </summary>
		[Category("Control")]
		public String Description
		{
			get { return DataObject.Description; }
			set
			{
                // The old value is captured before DoAction so that undo can restore it. Both
                // delegates look up the wrapper by path when they run rather than using dv, so
                // they act on whatever object the history context maps to that index at undo or
                // redo time.
                string oldVal = this.DataObject.Description;
                ActionHistoryPath path = GetRootPath();

                History.DoAction(
                    delegate(ActionState s)
                    {
                        PGWOptControl bc1 = (PGWOptControl)this.GetContextByRootPath(path, null);

                        if (bc1 != null)
                        {
                            DecisionVariable dv = bc1.DataObject;

                            dv.Description = value;
                            // The notification goes through this wrapper rather than bc1, so the
                            // refresh and the state posts use this instance's history context.
                            OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONTROL_DESCRIPTION));

                            return true;
                        }

                        return false;
                    },
                    delegate(ActionState s)
                    {
                        PGWOptControl bc1 = (PGWOptControl)this.GetContextByRootPath(path, null);

                        if (bc1 != null)
                        {
                            DecisionVariable data = bc1.DataObject;

                            data.Description = oldVal;
                            OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONTROL_DESCRIPTION));

                            return true;
                        }

                        return false;

                    }
                );
			}
		}

		/// <summary>
		/// Control Type. 
		/// </summary>
		[Category("Control")]
		public DecisionVariable.VariableTypeDisplay Type
		{
			get
			{
                // Reading Type has side effects: every read rewrites descriptor flags. For an
                // Array control, every listed property including Included is locked, and Type is
                // also hidden.
                if (DataObject.TypeAsString == "Array")
                {
                    base.PropertyDescriptors[PROPERTY_CONTROL_DESCRIPTION].ReadOnlyFlag = true;
                    base.PropertyDescriptors[PROPERTY_CONTROL_TYPE].ReadOnlyFlag = true;
                    base.PropertyDescriptors[PROPERTY_CONTROL_TYPE].HideFlag = true;
                    base.PropertyDescriptors[PROPERTY_CONTROL_LBOUND].ReadOnlyFlag = true;
                    base.PropertyDescriptors[PROPERTY_CONTROL_SVALUE].ReadOnlyFlag = true;
                    base.PropertyDescriptors[PROPERTY_CONTROL_UBOUND].ReadOnlyFlag = true;
                    base.PropertyDescriptors[PROPERTY_CONTROL_STEP].ReadOnlyFlag = true;
                    base.PropertyDescriptors[PROPERTY_CONTROL_INC].ReadOnlyFlag = true;
                }

                // The flag update below runs only when the stored type text equals the enum
                // value's name. Binary locks both bounds and other types unlock them. Discrete
                // shows an editable Step, Integer shows Step locked, and any other type hides
                // Step.
                if (DataObject.TypeAsString == DataObject.TypeDisplay.ToString())
			    {
                    if (this.DataObject.TypeDisplay.Equals(DecisionVariable.VariableTypeDisplay.Binary))
                        {
                            base.PropertyDescriptors[PROPERTY_CONTROL_LBOUND].ReadOnlyFlag = true;
                            base.PropertyDescriptors[PROPERTY_CONTROL_UBOUND].ReadOnlyFlag = true;
                        }
                    else
				        {
                            base.PropertyDescriptors[PROPERTY_CONTROL_LBOUND].ReadOnlyFlag = false;
                            base.PropertyDescriptors[PROPERTY_CONTROL_UBOUND].ReadOnlyFlag = false;
                        }

                        switch (DataObject.TypeDisplay)
                        {
                            case DecisionVariable.VariableTypeDisplay.Discrete:
                                base.PropertyDescriptors[PROPERTY_CONTROL_STEP].HideFlag = false;
                                base.PropertyDescriptors[PROPERTY_CONTROL_STEP].ReadOnlyFlag = false;
                                break;
                            case DecisionVariable.VariableTypeDisplay.Integer:
                                base.PropertyDescriptors[PROPERTY_CONTROL_STEP].HideFlag = false;
                                base.PropertyDescriptors[PROPERTY_CONTROL_STEP].ReadOnlyFlag = true;
                                break;
                            default:
                                base.PropertyDescriptors[PROPERTY_CONTROL_STEP].HideFlag = true;
                                break;
                        }
                }
                return (DataObject.TypeDisplay);
			}
            
			set
			{
                    // A bound or suggested value with a fractional part gets an error message when
                    // switching to Integer. The test looks for "." in the invariant double
                    // formatting.
                    if (value.ToString() == "Integer")
                    {
                            double lb = DataObject.LowerBound;
                            double sv = DataObject.SuggestedValue;
                            double ub = DataObject.UpperBound;
                            // Invariant formatting makes the separator a dot in every locale.
                            // Example: bounds 0 and 10 with a suggested value of 2.5 format as 0,
                            // 10 and 2.5, and the dot in 2.5 raises the message. The message only
                            // warns; the setter goes on and records the type change either way.
                            if ((lb.ToString(CultureInfo.InvariantCulture).Contains(".")) || (sv.ToString(CultureInfo.InvariantCulture).Contains(".")) || (ub.ToString(CultureInfo.InvariantCulture).Contains(".")))
                            {
                                string errMsg = CServiceManager.Instance.ApplicationResourceReader.GetString("", "PGWOptControl.IntegerError");
                                MessageBox.Show(errMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                             
                            }
                    }

                    // All five values the do delegate may change are captured here. A single undo
                    // therefore restores type, step and the three values together, even when the
                    // do branch touched only some of them.
                    double OldStep = DataObject.DiscreteStepSize;
                    double OldLBound = DataObject.LowerBound;
                    double OldSVal = DataObject.SuggestedValue;
                    double OldUBound = DataObject.UpperBound;
                    DecisionVariable.VariableTypeDisplay oldVal = this.DataObject.TypeDisplay;
                    ActionHistoryPath path = GetRootPath();

                    History.DoAction(
                        delegate(ActionState s)
                        {
                            PGWOptControl bc1 = (PGWOptControl)this.GetContextByRootPath(path, null);

                            if (bc1 != null)
                            {
                                DecisionVariable data = bc1.DataObject;

                                data.TypeDisplay = value;

                                // Integer forces step 1. Binary forces step 0 with bounds 0 to 1
                                // and a suggested value of 1. Continuous forces step 0. Any other
                                // type, such as Discrete, changes only TypeDisplay. Each write is
                                // followed by its own notification so each affected descriptor
                                // refreshes.
                                if (value.ToString() == "Integer")
                                {
                                    data.DiscreteStepSize = 1;
                                    OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONTROL_STEP));

                                }
                                else if (value.ToString() == "Binary")
                                {
                                    data.DiscreteStepSize = 0;
                                    OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONTROL_STEP));

                                    data.LowerBound =  0;
                                    OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONTROL_LBOUND));

                                    data.SuggestedValue = 1;
                                    OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONTROL_SVALUE));

                                    data.UpperBound = 1;
                                    OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONTROL_UBOUND));


                                }
                                else if (value.ToString() == "Continuous")
                                {
                                    data.DiscreteStepSize = 0;
                                    OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONTROL_STEP));
                                }

                                // The Type notification comes after the dependent values have been
                                // written, so the refresh it triggers sees them already changed.
                                OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONTROL_TYPE));
                                return true;
                            }

                            return false;
                        },
                        delegate(ActionState s)
                        {
                            PGWOptControl bc1 = (PGWOptControl)this.GetContextByRootPath(path, null);

                            if (bc1 != null)
                            {
                                DecisionVariable data = bc1.DataObject;

                                data.TypeDisplay = oldVal;
                                data.DiscreteStepSize = OldStep;
                                data.LowerBound = OldLBound;
                                data.SuggestedValue = OldSVal;
                                data.UpperBound = OldUBound;

                                // Undo raises all five notifications whatever the old type was,
                                // because any of those values may have been overwritten by the do
                                // branch.
                                OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONTROL_STEP));
                                OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONTROL_TYPE));
                                OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONTROL_LBOUND));
                                OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONTROL_SVALUE));
                                OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONTROL_UBOUND));

                                return true;
                            }

                            return false;

                        }
                    );

			}
		}

		/// <summary>
		/// Control Lower Bound.
		/// </summary>
		[Category("Control")]
		public double LowerBound
		{
			get { return DataObject.LowerBound; }
			set
				{
					// The new lower bound is checked against the current suggested value, upper
					// bound and step. A failed check shows a message and sets Valid to false, but
					// the value is still recorded as an undoable action. Valid is set before the
					// action runs and is not touched by undo.
					Boolean valid = DataObject.CheckBounds(value, DataObject.SuggestedValue, DataObject.UpperBound, DataObject.DiscreteStepSize);

					if (!valid)
					{
                        string errMsg = CServiceManager.Instance.ApplicationResourceReader.GetString("", "PGWOptControl.LowBoundError");
                        MessageBox.Show(errMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						DataObject.Valid = false;
					}
					else
					{
						DataObject.Valid = true;
					}

                    double oldVal = this.DataObject.LowerBound;
                    ActionHistoryPath path = GetRootPath();

                    History.DoAction(
                        delegate(ActionState s)
                        {
                            PGWOptControl bc1 = (PGWOptControl)this.GetContextByRootPath(path, null);

                            if (bc1 != null)
                            {
                                DecisionVariable data = bc1.DataObject;

                                data.LowerBound = value;
                                OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONTROL_LBOUND));

                                return true;
                            }

                            return false;
                        },
                        delegate(ActionState s)
                        {
                            PGWOptControl bc1 = (PGWOptControl)this.GetContextByRootPath(path, null);

                            if (bc1 != null)
                            {
                                DecisionVariable data = bc1.DataObject;

                                data.LowerBound = oldVal;
                                OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONTROL_LBOUND));
                                
                                return true;
                            }

                            return false;

                        }
                    );
				}
		}

		/// <summary>
		/// Control Suggested Value. 
		/// </summary>
		[Category("Control")]
		public double SuggestedValue
		{
			get { return DataObject.SuggestedValue; }
			set
			{
				// For Binary only 0 and 1 are accepted. Any other value, for example 0.5, shows a
				// message and returns before a history entry is made, so nothing changes.
				if (DataObject.TypeDisplay.Equals(DecisionVariable.VariableTypeDisplay.Binary) && value != 0 && value != 1)
				{
                    string errMsg = CServiceManager.Instance.ApplicationResourceReader.GetString("", "PGWOptControl.InputZeroOne");
                    MessageBox.Show(errMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				// A value that passes the Binary test is checked with the current bounds and step.
				// A failure shows two resource messages joined by a line break and marks the
				// variable invalid, and the value is applied anyway.
				Boolean valid = this.DataObject.CheckBounds(DataObject.LowerBound, value, DataObject.UpperBound, DataObject.DiscreteStepSize);

				if (!valid)
				{
                    String msg1 = CServiceManager.Instance.ApplicationResourceReader.GetString("", "PGWOptControl.BoundMsg1");
                    String msg2 = CServiceManager.Instance.ApplicationResourceReader.GetString("", "PGWOptControl.BoundMsg2");
                    MessageBox.Show(msg1 + "\r\n" + msg2, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					DataObject.Valid = false;
				}
				else
				{
					DataObject.Valid = true;
				}

                double oldVal = this.DataObject.SuggestedValue;
                ActionHistoryPath path = GetRootPath();

                History.DoAction(
                    delegate(ActionState s)
                    {
                        PGWOptControl bc1 = (PGWOptControl)this.GetContextByRootPath(path, null);

                        if (bc1 != null)
                        {
                            DecisionVariable data = bc1.DataObject;

                            data.SuggestedValue = value;
                            OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONTROL_SVALUE));

                            return true;
                        }

                        return false;
                    },
                    delegate(ActionState s)
                    {
                        PGWOptControl bc1 = (PGWOptControl)this.GetContextByRootPath(path, null);

                        if (bc1 != null)
                        {
                            DecisionVariable data = bc1.DataObject;

                            data.SuggestedValue = oldVal;
                            OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONTROL_SVALUE));

                            return true;
                        }

                        return false;

                    }
                );
			}
		}
			
		/// <summary>
		/// Control Upper Bound.
		/// </summary>
		[Category("Control")]
		public double UpperBound
		{
			get { return DataObject.UpperBound; }
			set
			{
				// Follows the same pattern as LowerBound, with the new value in the upper position
				// of CheckBounds. The failure message reads the same resource key as the lower
				// bound.
				Boolean valid = DataObject.CheckBounds(DataObject.LowerBound, DataObject.SuggestedValue, value, DataObject.DiscreteStepSize);

				if (!valid)
				{
                    string errMsg = CServiceManager.Instance.ApplicationResourceReader.GetString("", "PGWOptControl.LowBoundError");
                    MessageBox.Show(errMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					DataObject.Valid = false;
				}
				else
				{
					DataObject.Valid = true;
				}

                double oldVal = this.DataObject.UpperBound;
                ActionHistoryPath path = GetRootPath();

                History.DoAction(
                    delegate(ActionState s)
                    {
                        PGWOptControl bc1 = (PGWOptControl)this.GetContextByRootPath(path, null);

                        if (bc1 != null)
                        {
                            DecisionVariable data = bc1.DataObject;

                            data.UpperBound = value;
                            OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONTROL_UBOUND));

                            return true;
                        }

                        return false;
                    },
                    delegate(ActionState s)
                    {
                        PGWOptControl bc1 = (PGWOptControl)this.GetContextByRootPath(path, null);

                        if (bc1 != null)
                        {
                            DecisionVariable data = bc1.DataObject;

                            data.UpperBound = oldVal;
                            OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONTROL_UBOUND));

                            return true;
                        }

                        return false;

                    }
                );
			}
		}

		/// <summary>
		/// Control Discrete Step Value. 
		/// </summary>
		[Category("Control")]
		public double Step
		{
			get { return DataObject.DiscreteStepSize; }
			set
			{
				// Checks the new step together with the current three values. On failure only the
				// second bound message is shown, Valid is cleared and the step is still applied.
				Boolean valid = this.DataObject.CheckBounds(DataObject.LowerBound, DataObject.SuggestedValue, DataObject.UpperBound, value);

				if (!valid)
				{
                    String msg2 = CServiceManager.Instance.ApplicationResourceReader.GetString("", "PGWOptControl.BoundMsg2");
                    MessageBox.Show(msg2, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					DataObject.Valid = false;
				}
				else
				{
					DataObject.Valid = true;
				}

                double oldVal = this.DataObject.DiscreteStepSize;
                ActionHistoryPath path = GetRootPath();

                History.DoAction(
                    delegate(ActionState s)
                    {
                        PGWOptControl bc1 = (PGWOptControl)this.GetContextByRootPath(path, null);

                        if (bc1 != null)
                        {
                            DecisionVariable data = bc1.DataObject;

                            data.DiscreteStepSize = value;
                            OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONTROL_STEP));

                            return true;
                        }

                        return false;
                    },
                    delegate(ActionState s)
                    {
                        PGWOptControl bc1 = (PGWOptControl)this.GetContextByRootPath(path, null);

                        if (bc1 != null)
                        {
                            DecisionVariable data = bc1.DataObject;

                            data.DiscreteStepSize = oldVal;
                            OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONTROL_STEP));

                            return true;
                        }

                        return false;

                    }
                );
			}
		}

		/// <summary>
		/// Control Included in Optimization state. 
		/// </summary>
		[Category("Optimization")]
		public Boolean Included
		{
			get { return DataObject.Included; }
			set 
			{

                // No validation is done here. The do and undo notifications both carry the
                // Included name, so each of them also posts the parent collection modify state in
                // OnPropertyChanged.
                bool oldVal = this.DataObject.Included;
                ActionHistoryPath path = GetRootPath();

                History.DoAction(
                    delegate(ActionState s)
                    {
                        PGWOptControl bc1 = (PGWOptControl)this.GetContextByRootPath(path, null);

                        if (bc1 != null)
                        {
                            DecisionVariable dv = bc1.DataObject;

                            dv.Included = value;
                            OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONTROL_INC));

                            return true;
                        }

                        return false;
                    },
                    delegate(ActionState s)
                    {
                        PGWOptControl bc1 = (PGWOptControl)this.GetContextByRootPath(path, null);

                        if (bc1 != null)
                        {
                            DecisionVariable dv = bc1.DataObject;

                            dv.Included = oldVal;
                            OnPropertyChanged(new PropertyChangedArgs(PROPERTY_CONTROL_INC));

                            return true;
                        }

                        return false;
                    }
                );
			}
		}

		/// <summary>
		/// Control Category. 
		/// </summary>
		[Category("Control")]
		public String Category
		{
            // Category and Element have no setter; both read from the linked simulation variable
            // each time they are shown.
            get { return DataObject.SimulationVar.Category; }
		}

		/// <summary>
		/// Control Element. 
		/// </summary>
		[Category("Control")]
		public String Element
		{
            get { return DataObject.SimulationVar.ControlTypeAsText; }
		}
		#endregion

		//Refreshes the properties.
		[Browsable(false)]
		protected override void RefreshProperties()
		{
			// Each read of Type runs its getter, so the getter's flag updates happen before this
			// switch and again at the Binary test below. The switch repeats the getter's Step rule
			// for every type, including types whose text form did not match the enum name.
			switch (Type)
			{
				case DecisionVariable.VariableTypeDisplay.Discrete:
					base.PropertyDescriptors[PROPERTY_CONTROL_STEP].HideFlag = false;
					base.PropertyDescriptors[PROPERTY_CONTROL_STEP].ReadOnlyFlag = false;
					break;
				case DecisionVariable.VariableTypeDisplay.Integer:
					base.PropertyDescriptors[PROPERTY_CONTROL_STEP].HideFlag = false;
					base.PropertyDescriptors[PROPERTY_CONTROL_STEP].ReadOnlyFlag = true;
					break;
				default:
					base.PropertyDescriptors[PROPERTY_CONTROL_STEP].HideFlag = true;
					break;
			}

			// Included is not listed in the Array branch, but the Type reads above have already
			// locked it for Array controls. Types that are neither Binary nor Array get both
			// bounds unlocked.
			if (Type.Equals(DecisionVariable.VariableTypeDisplay.Binary))
			{
				base.PropertyDescriptors[PROPERTY_CONTROL_UBOUND].ReadOnlyFlag = true;
				base.PropertyDescriptors[PROPERTY_CONTROL_LBOUND].ReadOnlyFlag = true;
			}
            // Array controls are read-only
            else if (DataObject.TypeAsString == "Array")
            {
                base.PropertyDescriptors[PROPERTY_CONTROL_DESCRIPTION].ReadOnlyFlag = true;
                base.PropertyDescriptors[PROPERTY_CONTROL_TYPE].ReadOnlyFlag = true;
                base.PropertyDescriptors[PROPERTY_CONTROL_TYPE].HideFlag = true;
                base.PropertyDescriptors[PROPERTY_CONTROL_LBOUND].ReadOnlyFlag = true;
                base.PropertyDescriptors[PROPERTY_CONTROL_SVALUE].ReadOnlyFlag = true;
                base.PropertyDescriptors[PROPERTY_CONTROL_UBOUND].ReadOnlyFlag = true;
                base.PropertyDescriptors[PROPERTY_CONTROL_STEP].ReadOnlyFlag = true;
            }
            else {
                base.PropertyDescriptors[PROPERTY_CONTROL_LBOUND].ReadOnlyFlag = false;
                base.PropertyDescriptors[PROPERTY_CONTROL_UBOUND].ReadOnlyFlag = false;
            }

			base.RefreshProperties();
		}
    }
}
