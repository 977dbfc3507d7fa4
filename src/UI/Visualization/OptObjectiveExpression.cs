/*
 * Edits an optimization objective's expression in a dialog built on OptExpression, with the
 * maximize/minimize and comparison buttons hidden at init. EditObject stores the problem, loads
 * both variable trees, sets the text, checks the maximize or minimize button from a matching
 * existing objective, then validates. CheckExpression builds a temporary Objective from the
 * current text and asks the problem to validate it, showing any OptQuest error beside the text
 * box.
 */
using System;
using com.opttek.optquest;
using ELDENIA.ADK.UI.Editors;

namespace ELDENIA.Arena.UI.Visualization
{
	public class OptObjectiveExpression : OptExpression
	{
		public OptObjectiveExpression(ELDENIA.ADK.UI.BusinessClasses.IPropertyEditor context, string sExpression, ProblemDefinition problem) : base(context, sExpression, problem)
		{
		}
		public OptObjectiveExpression(string sExpression, ProblemDefinition problem) : base(sExpression, problem)
		{
		}
		protected override void InitForm()
		{
			try {
				MaximizeBtn.Visible = false;
				MinimizeBtn.Visible = false;
				BtnLE.Visible = false;
				BtnEq.Visible = false;
				BtnGE.Visible = false;
			} catch (Exception ex) {
				OptQuestEx.ShowException(ex);
			}
		}
		protected override void EditObject(string sExpression, ProblemDefinition problem)
		{
			try {
				if (sExpression.Length == 0) {
					BtnCheckExp.Enabled = false;
				}
				m_problem = problem;
				LoadVariableTree();
				LoadOutputVariableTree();
				this.Expression = sExpression;
				// Matches by trimmed text, so " a+b " finds "a+b". The first match wins. Returns
				// null when there is no problem or no match, leaving both buttons unchanged.
				Objective obj = GetCurrentObjective(sExpression);
				if ((obj != null)) {
					if (obj.Maximize) {
						MaximizeBtn.Checked = true;
					} else {
						MinimizeBtn.Checked = true;
					}
				}
				CheckExpression();
				// Puts the caret after the last character of the expression.
				int pos = ExprTxt.Text.Length;
				ExprTxt.SelectionStart = pos;
			} catch (Exception ex) {
				OptQuestEx.ShowException(ex);
			}
		}
		
		private Objective GetCurrentObjective(string sExpression)
		{
			Objective objResult = null;
			if ((m_problem == null)) {
				return objResult;
			}
			foreach (Objective obj in m_problem.Objectives) {
				if (System.String.Equals(obj.Expression.Trim(), sExpression.Trim())) {
					return obj;
				}
			}
			return objResult;
		}
		protected override void CheckExpression()
		{
			Objective newObj = null;
			ELDENIA.ADK.UI.Editors.EditorWindow _window = ELDENIA.ADK.UI.Services.EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
			// Skips validation while the active editor is an OptimizationEditor with an
			// optimization running.
			if(_window != null && _window is OptimizationEditor && ((OptimizationEditor)_window).OptInProgress)
			{				
				return;
			}
			try {
				newObj = new Objective();
				newObj.Expression = this.Expression;
				newObj.Maximize = MaximizeBtn.Checked;
				newObj.NewObjective = false;
				// Empty text is marked invalid and nonlinear and returns before ValidateObjective
				// is reached.
				if ((newObj.Expression.Length == 0)) {
					newObj.ValidExpression = false;
					newObj.LinearExpression = false;
					this.bLinearExpression = newObj.LinearExpression;
					return;
				}
			} catch (Exception ex) {
				OptQuestEx.ShowException(ex);
			}
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			try {
				try {
					m_problem.ValidateObjective(newObj);
					this.bLinearExpression = newObj.LinearExpression;
					// An empty string clears the error icon. A COptQuestException shows its
					// description there instead.
					ErrProvider.SetError(this.ExprTxt, "");
				} catch (COptQuestException optEx) {
					ErrProvider.SetError(this.ExprTxt, optEx.Description());
				} catch (Exception ex) {
					OptQuestEx.ShowException(ex);
				}
			} finally {
				// Runs in finally so the wait cursor is reset even when validation throws.
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}
		}
	}
}
