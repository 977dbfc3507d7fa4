/*
 * Edits one optimization objective inside the constraint-editing control, loading its name,
 * description, expression and maximize/minimize direction into the form. EditObjective must run
 * first, since it sets the objective and problem that the later steps read. CheckExpression
 * validates the text as typed against a temporary copy, while Save writes the fields back into the
 * stored objective and then validates that objective with Check. CancelEdit and SaveEditorChanges
 * delete a still-new objective from the parent OptimizationEditor when it is abandoned.
 */
using com.opttek.optquest;
using System;
using System.Resources;
using System.Windows.Forms;

namespace ELDENIA.Arena.UI.Visualization {
	internal class ArenaObjectiveEditor : ArenaConstraintControl, IObjectiveEditor, IResizableForm {
		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="ArenaObjectiveEditor"/> class.
		/// </summary>
		public ArenaObjectiveEditor() {
		}
		#endregion
		#region Protected Members

		/// <summary>
		/// Objective under edit; it stays unchanged until Save copies the form fields into it.
		/// </summary>
		protected Objective m_objective;

		/// <summary>
		/// Sets the localized captions of the <see cref="TreeView"/> nodes and buttons used
		/// </summary>
		protected override void InitForm() {
			try {
				ResourceManager resMan =
					new ResourceManager(MyStrings, ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceAssembly);

				string s = resMan.GetString("STR_VARIABLENODE");
				TreeView1.Nodes[0].Text = s;

				s = resMan.GetString("STR_OUTPUTNODE");
				TreeView1.Nodes[1].Text = s;

				s = resMan.GetString("STR_SUMALLVARS");
				SumAllBtn.Text = s;

				// The direction radio buttons take the place of the relational buttons, which are
				// hidden below.
				MaximizeBtn.Visible = true;
				MinimizeBtn.Visible = true;

				BtnLE.Visible = false;
				BtnEq.Visible = false;
				BtnGE.Visible = false;
			} catch (Exception e) {
				OptQuestEx.ShowException(e);
			}
		}

		/// <summary>
		/// Sets <paramref name="obj"/> as active <see cref="Objective"/>, clears active
		/// <see cref="Constraint"/>
		/// </summary>
		/// <param name="obj">Objective being edited</param>
		/// <param name="problem">Related <see cref="ProblemDefinition"/>
		/// object</param>
		public void EditObjective(Objective obj, ProblemDefinition problem) {
			try {
				// OK starts enabled only for a new objective, so an unchanged existing one is not
				// offered for saving.
				BtnOK.Enabled = obj.NewObjective;
				if (obj.Expression.Length == 0) {
					BtnCheckExp.Enabled = false;
				}
				// Set before any field is filled, and cleared in the finally block so that a
				// failure cannot leave text-change handling switched off.
				m_ignoreTextChangeEvent = true;
				m_objective = obj;
				// Clearing the constraint leaves the objective as the only item under edit.
				m_constraint = null;
				m_problem = problem;

				LoadVariableTree();
				LoadOutputVariableTree();

				ConstraintName = obj.Name;
				Description = obj.Description;
				Expression = obj.Expression;
				if (obj.Maximize == true) {
					MaximizeBtn.Checked = true;
				} else {
					MinimizeBtn.Checked = true;
				}
				CheckExpression();
				int nextpos = ExprTxt.Text.Length;
				// Places the caret after the loaded expression, for example at 7 for "x1 + x2", so
				// typing appends to it.
				ExprTxt.SelectionStart = nextpos;
			} catch (Exception e) {
				OptQuestEx.ShowException(e);
			} finally {
				m_ignoreTextChangeEvent = false;
			}
		}

		protected override void Check() {
			// An empty expression is marked invalid and nonlinear without calling the validator.
			if (m_objective.Expression.Length == 0) {
				m_objective.ValidExpression = false;
				m_objective.LinearExpression = false;
			} else {
				Cursor = Cursors.WaitCursor;
				try {
					m_problem.ValidateObjective(m_objective);
					// An empty message clears any error icon left from an earlier failed check.
					ErrProvider.SetError(ExprTxt, "");
				} catch (COptQuestException oe) {
					ErrProvider.SetError(ExprTxt, oe.Description());
				} catch (Exception e) {
					OptQuestEx.ShowException(e);
				} finally {
					Cursor = Cursors.Default;
				}
			}
		}

		protected override void CheckExpression() {
			Objective obj = null;
			OptimizationEditor optEditor = null;

			// Nothing is validated while the parent reports an optimization in progress.
			optEditor = (OptimizationEditor)ParentForm;
			if (optEditor.OptInProgress == true) {
				return;
			}
			try {
				// Validation runs on a fresh Objective built from the form, so m_objective is not
				// changed by typing.
				obj = new Objective();
				obj.Name = ConstraintName;
				obj.Description = Description;
				obj.Expression = Expression;
				obj.Maximize = MaximizeBtn.Checked;
				obj.NewObjective = false;
				if (obj.Expression.Length == 0) {
					obj.ValidExpression = false;
					obj.LinearExpression = false;
					return;
				}
			} catch (Exception e) {
				OptQuestEx.ShowException(e);
			}
			Cursor = Cursors.WaitCursor;
			try {
				m_problem.ValidateObjective(obj);
				ErrProvider.SetError(ExprTxt, "");
			} catch (COptQuestException oe) {
				ErrProvider.SetError(ExprTxt, oe.Description());
			} catch (Exception e) {
				OptQuestEx.ShowException(e);
			} finally {
				Cursor = Cursors.Default;
			}
		}

		protected override void Save() {
			m_objective.Name = ConstraintName;
			m_objective.Description = Description;
			m_objective.Expression = Expression;
			m_objective.Maximize = MaximizeBtn.Checked;
			m_objective.NewObjective = false;
			// Validates the stored objective after the copy, so its validity flags match the saved
			// expression.
			Check();
		}

		protected override void CancelEdit() {
			OptimizationEditor optEditor = null;

			BtnOK.Enabled = false;
			optEditor = (OptimizationEditor)ParentForm;
			// A new objective that is cancelled is removed, while an existing one only ends
			// editing.
			if (m_objective.NewObjective == true) {
				optEditor.DeleteObjective(m_objective);
			} else {
				optEditor.EndEdit();
			}
		}
		#endregion
		#region Event Handlers
		public override DialogResult SaveEditorChanges() {
			ResourceManager resMan = null;
			DialogResult result = DialogResult.None;
			OptimizationEditor optEditor = null;

			try {
				// With OK disabled, No is returned without asking the user.
				if (!BtnOK.Enabled) {
					return DialogResult.No;
				}
				resMan = new ResourceManager(MyStrings, ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceAssembly);
				result = MessageBox.Show(resMan.GetString("STR_CONFIRMSAVE"), Application.ProductName,
								MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (result == DialogResult.Yes) {
					Save();
				} else if (result == DialogResult.No && m_objective.NewObjective == true) {
					optEditor = (OptimizationEditor)ParentForm;
					optEditor.DeleteObjective(m_objective);
				}
				return result;
			} catch(Exception ex) {
				OptQuestEx.ShowException(ex);
			}
			return result;
		}

		private void ObjectiveEditor_Activated(object sender, EventArgs e) {
			// Syncs both radio buttons from the stored objective each time the control is
			// activated.
			MaximizeBtn.Checked = m_objective.Maximize;
			MinimizeBtn.Checked = !m_objective.Maximize;
		}

		public override void Activate() {
			base.Activate();
			ObjectiveEditor_Activated(this, EventArgs.Empty);
		}
		#endregion
	}
}
