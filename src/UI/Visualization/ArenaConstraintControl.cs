/*
 * A WinForms user control for editing one optimization constraint: its name, its description, and
 * an expression built by typing, clicking keypad buttons or clicking variables in a tree.
 * EditConstraint binds a Constraint and a ProblemDefinition, fills the two variable trees and the
 * text fields, and validates the expression. Keypad and tree clicks splice text into the
 * expression box through the clipboard. Validation calls ProblemDefinition.ValidateConstraint on a
 * temporary copy (CheckExpression) or on the bound constraint after Save (Check), and errors
 * appear on the ErrorProvider beside the expression box. The control casts ParentForm to
 * OptimizationEditor for sizing, progress checks, ending an edit and deleting unsaved new
 * constraints.
 */
using ELDENIA.ADK.UI;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace ELDENIA.Arena.UI.Visualization
{
	public class ArenaConstraintControl : UserControl, ControlForm, IConstraintForm, IResizableForm
	{
		/// <summary>
		/// Root positions in TreeView1: the tree methods use the literals Nodes[0] for decision
		/// variables and Nodes[1] for simulation outputs.
		/// </summary>
		protected const int VARIABLENODE = 0;
		protected const int OUTPUTSNODE = 1;
		protected Constraint m_constraint;
		protected ProblemDefinition m_problem;
		/// <summary>
		/// While true, text changes made by code do not enable the OK button; the constructor and
		/// EditConstraint set it around their own field updates.
		/// </summary>
		protected bool m_ignoreTextChangeEvent;
		private System.ComponentModel.IContainer components;
		internal Button BtnDtoR;
		internal ToolTip ToolTip;
		internal Button BtnRtoD;
		internal Button BtnGE;
		internal TreeView TreeView1;
		internal Button BtnEq;
		internal Button BtnLE;
		internal Button BtnAtan2;
		internal Button BtnAtan;
		internal Button BtnAcos;
		internal Panel Panel3;
		internal ErrorProvider ErrProvider;
		internal Panel Panel2;
		internal Button BtnAsin;
		internal Button BtnTanh;
		internal Button BtnCosh;
		internal Button BtnSinh;
		internal Button BtnTan;
		internal Button BtnCos;
		internal Button BtnSin;
		internal Button BtnCeil;
		internal Button BtnE;
		internal Button BtnFloor;
		internal Button BtnMod;
		internal Button BtnRand;
		internal Button BtnPi;
		internal Button BtnMax;
		internal Button BtnAbs;
		internal Button BtnExp;
		internal Button BtnPow;
		internal Button BtnMin;
		internal Button BtnLog10;
		internal Button BtnLog;
		internal Button BtnSqrt;
		internal Button BtnDiv;
		internal Button BtnMult;
		internal Button BtnMinus;
		internal Button BtnPlus;
		internal Button SumAllBtn;
		internal Panel Panel1;
		internal Button BtnCancel;
		internal Button BtnOK;
		internal TextBox ExprTxt;
		internal Label ExpLbl;
		internal Button BtnCheckExp;
		internal TextBox DescrText;
		internal Label DescrLbl;
		internal TextBox NameText;
		internal Label NameLbl;
		internal RadioButton MaximizeBtn;
		internal RadioButton MinimizeBtn;
		internal ImageList ImageList1;
		/// <summary>
		/// Base name of the resource set that the ResourceManager calls read the STR_ strings from;
		/// subclasses can override it to read another set.
		/// </summary>
		protected virtual string MyStrings => "ELDENIA.Arena.UI.Localization.VisOptQuest.ArenaConstraintControlStrings";
		/// <summary>
		/// Disposes the designer container, which owns the ErrorProvider, ImageList and ToolTip,
		/// before the base class disposes the child controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Called from OnLoad with the host editor's ChildSize, so this control matches the
		/// editor's child area.
		/// </summary>
		public void ResizeForm(System.Drawing.Size size)
		{
			Size = size;
		}
		public ArenaConstraintControl()
		{
			// Held true through InitializeComponent and the relabelling, so TextChanged events
			// raised during setup leave OK as it is.
			m_ignoreTextChangeEvent = true;
			InitializeComponent();
			// These tooltips replace the English ones set in InitializeComponent, because that
			// call has already run.
			ToolTip.SetToolTip(BtnDtoR, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnDtoR.Tooltip"));
			ToolTip.SetToolTip(BtnRtoD, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnRtoD.Tooltip"));
			ToolTip.SetToolTip(BtnGE, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnGE.Tooltip"));
			ToolTip.SetToolTip(BtnEq, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnEq.Tooltip"));
			ToolTip.SetToolTip(BtnLE, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnLE.Tooltip"));
			ToolTip.SetToolTip(BtnAtan2, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnAtan2.Tooltip"));
			ToolTip.SetToolTip(BtnAtan, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnAtan.Tooltip"));
			ToolTip.SetToolTip(BtnAcos, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnAcos.Tooltip"));
			ToolTip.SetToolTip(BtnAsin, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnAsin.Tooltip"));
			ToolTip.SetToolTip(BtnTanh, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnTanh.Tooltip"));
			ToolTip.SetToolTip(BtnCosh, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnCosh.Tooltip"));
			MinimizeBtn.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Minimize");
			ToolTip.SetToolTip(BtnSinh, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnSinh.Tooltip"));
			ToolTip.SetToolTip(BtnCos, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnCos.Tooltip"));
			ToolTip.SetToolTip(BtnTan, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnTan.Tooltip"));
			MaximizeBtn.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Maximize");
			ToolTip.SetToolTip(BtnSin, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnSin.Tooltip"));
			ToolTip.SetToolTip(BtnCeil, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnCeil.Tooltip"));
			ToolTip.SetToolTip(BtnE, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnE.Tooltip"));
			ToolTip.SetToolTip(BtnFloor, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnFloor.Tooltip"));
			ToolTip.SetToolTip(BtnMod, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnMod.Tooltip"));
			ToolTip.SetToolTip(BtnRand, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnRand.Tooltip"));
			ToolTip.SetToolTip(BtnPi, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnPi.Tooltip"));
			ToolTip.SetToolTip(BtnMax, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnMax.Tooltip"));
			ToolTip.SetToolTip(BtnAbs, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnAbs.Tooltip"));
			ToolTip.SetToolTip(BtnExp, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnExp.Tooltip"));
			ToolTip.SetToolTip(BtnPow, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnPow.Tooltip"));
			ToolTip.SetToolTip(BtnMin, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnMin.Tooltip"));
			ToolTip.SetToolTip(BtnLog10, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnLog10.Tooltip"));
			ToolTip.SetToolTip(BtnLog, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnLog.Tooltip"));
			ToolTip.SetToolTip(BtnSqrt, CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnSqrt.Tooltip"));
			BtnCancel.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Cancel");
			BtnOK.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Ok");
			ExpLbl.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Expression");
			BtnCheckExp.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaConstraintControl.BtnCheckExp.Text");
			DescrLbl.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Description");
			NameLbl.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Name");
			m_ignoreTextChangeEvent = false;
		}
		private void TreeView1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}
		/// <summary>
		/// Shared by operator and constant buttons; the button caption is padded on both sides,
		/// e.g. "+" inserts " + " at the caret.
		/// </summary>
		private void KeyPadBtn_Click(object sender, System.EventArgs e)
		{
			Button btn = (Button)sender;
			InsertTextInExpression(" " + btn.Text + " ");
		}
		/// <summary>
		/// Shared by function buttons; inserts the caption with an open parenthesis and no closing
		/// one, e.g. "sqrt" inserts " sqrt(" and the user types the argument and ")".
		/// </summary>
		private void KeyPadFunctionBtn_Click(object sender, System.EventArgs e)
		{
			Button btn = (Button)sender;
			InsertTextInExpression(" " + btn.Text + "(");
		}
		/// <summary>
		/// Builds a sum over every included decision variable, each with coefficient 1; with A and
		/// B included and C excluded it inserts "1 * [A] + 1 * [B]". If no variable is included, an
		/// empty string is inserted.
		/// </summary>
		private void SumAllBtn_Click(object sender, System.EventArgs e)
		{
			try
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				bool first = true;
				foreach (DecisionVariable var in m_problem.DecisionVars)
				{
					if (var.Included)
					{
						if (!first)
						{
							sb.Append(" + ");
						}
						sb.Append("1 * [" + var.Name + "]");
						first = false;
					}
				}
				InsertTextInExpression(sb.ToString());
			}
			catch (Exception ex)
			{
				OptQuestEx.ShowException(ex);
			}
		}
		/// <summary>
		/// CheckExpression writes its result into the ErrorProvider, and this reads it back: blank
		/// text after Trim counts as valid. When an optimization is in progress, CheckExpression
		/// returns early, so the message reflects the error state already on the expression box.
		/// </summary>
		private void BtnCheckExp_Click(object sender, System.EventArgs e)
		{
			CheckExpression();
			System.Resources.ResourceManager resManager = new System.Resources.ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
			string message = ErrProvider.GetError(ExprTxt);
			message = message.Trim();
			if (message.Length == 0)
			{
				MessageBox.Show(resManager.GetString("STR_VALIDEXP"), resManager.GetString("STR_VALIDEXPHDR"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			else
			{
				MessageBox.Show(message, resManager.GetString("STR_INVALIDEXP"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
		/// <summary>
		/// Save stores the fields and validates them. OK is then disabled and the host ends the
		/// edit. If any step throws, the exception dialog is shown and the remaining steps are
		/// skipped.
		/// </summary>
		private void BtnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				Save();
				BtnOK.Enabled = false;
				OptimizationEditor optEditor = (OptimizationEditor)ParentForm;
				optEditor.EndEdit();
			}
			catch (Exception ex)
			{
				OptQuestEx.ShowException(ex);
			}
		}
		private void BtnCancel_Click(object sender, System.EventArgs e)
		{
			CancelEdit();
		}
		/// <summary>
		/// Handles both Name and Description changes; user edits enable OK, while changes made by
		/// code under the ignore flag do not.
		/// </summary>
		private void MyTextChangedEvent(object sender, System.EventArgs e)
		{
			if (!m_ignoreTextChangeEvent)
			{
				BtnOK.Enabled = true;
				AddToUndoStack();
			}
		}
		/// <summary>
		/// Check Expression is only enabled while the expression box has text.
		/// </summary>
		private void ExprTxt_TextChanged(object sender, System.EventArgs e)
		{
			if (ExprTxt.Text.Length > 0)
			{
				BtnCheckExp.Enabled = true;
			}
			else
			{
				BtnCheckExp.Enabled = false;
			}
			AddToUndoStack();
		}
		private void MaximizeBtn_CheckedChanged(object sender, System.EventArgs e)
		{
			AddToUndoStack();
		}
		/// <summary>
		/// InitForm runs before the resize, and both need the control already placed on its
		/// OptimizationEditor parent.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			InitForm();
			OptimizationEditor optEditor = (OptimizationEditor)ParentForm;
			ResizeForm(optEditor.ChildSize);
		}
		/// <summary>
		/// Sets localized tree and button captions and configures a constraint layout: the
		/// objective Maximize/Minimize radios are hidden and the &lt;=, = and &gt;= buttons are
		/// shown. Subclasses can override it to change this layout.
		/// </summary>
		protected virtual void InitForm()
		{
			try
			{
				System.Resources.ResourceManager resManager = new System.Resources.ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
				TreeView1.Nodes[0].Text = resManager.GetString("STR_VARIABLENODE");
				TreeView1.Nodes[1].Text = resManager.GetString("STR_OUTPUTNODE");
				SumAllBtn.Text = resManager.GetString("STR_SUMALLVARS");
				MaximizeBtn.Visible = false;
				MinimizeBtn.Visible = false;
				BtnLE.Visible = true;
				BtnEq.Visible = true;
				BtnGE.Visible = true;
			}
			catch (Exception ex)
			{
				OptQuestEx.ShowException(ex);
			}
		}
		/// <summary>
		/// Rebuilds the children of root 0 from the included decision variables. Each node's Tag
		/// holds its variable, which TreeView1_MouseDown reads back; the tree is Sorted, so
		/// children appear by label.
		/// </summary>
		protected void LoadVariableTree()
		{
			try
			{
				TreeNode rootNode = TreeView1.Nodes[0];
				rootNode.Nodes.Clear();
				TreeNode node;
				foreach (DecisionVariable var in m_problem.DecisionVars)
				{
					if (var.Included)
					{
						node = new TreeNode(var.NodeLabel);
						node.Tag = var;
						rootNode.Nodes.Add(node);
					}
				}
				TreeView1.Nodes[0].Expand();
			}
			catch (Exception ex)
			{
				OptQuestEx.ShowException(ex);
			}
		}
		/// <summary>
		/// Same as LoadVariableTree, for included output variables under root 1.
		/// </summary>
		protected void LoadOutputVariableTree()
		{
			try
			{
				TreeNode rootNode = TreeView1.Nodes[1];
				rootNode.Nodes.Clear();
				TreeNode node;
				foreach (OutputVariable var in m_problem.OutputVars)
				{
					if (var.Included)
					{
						node = new TreeNode(var.NodeLabel);
						node.Tag = var;
						rootNode.Nodes.Add(node);
					}
				}
				TreeView1.Nodes[1].Expand();
			}
			catch (Exception ex)
			{
				OptQuestEx.ShowException(ex);
			}
		}
		/// <summary>
		/// Reading the name also validates it: a blank name sets the STR_BLANKFIELD error on
		/// NameText and a non-blank one clears it, but the text is returned either way.
		/// </summary>
		protected string ConstraintName
		{
			get
			{
				if (NameText.Text.Length == 0)
				{
					System.Resources.ResourceManager resManager = new System.Resources.ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
					ErrProvider.SetError(NameText, resManager.GetString("STR_BLANKFIELD"));
				}
				else
				{
					ErrProvider.SetError(NameText, "");
				}
				return NameText.Text;
			}
			set
			{
				NameText.Text = value;
			}
		}
		protected string Description
		{
			get
			{
				return DescrText.Text;
			}
			set
			{
				DescrText.Text = value;
			}
		}
		protected string Expression
		{
			get
			{
				return ExprTxt.Text;
			}
			set
			{
				ExprTxt.Text = value;
			}
		}
		/// <summary>
		/// Binds the control to a constraint. OK starts enabled only for a new constraint, so a new
		/// one can be accepted unchanged. The ignore flag is set before the fields are filled and
		/// cleared in finally, even on failure, so loading does not count as a user edit.
		/// </summary>
		public void EditConstraint(Constraint constraint, ProblemDefinition problem)
		{
			try
			{
				BtnOK.Enabled = constraint.NewConstraint;
				if (constraint.Expression.Length == 0)
				{
					BtnCheckExp.Enabled = false;
				}
				m_ignoreTextChangeEvent = true;
				m_constraint = constraint;
				m_problem = problem;
				LoadVariableTree();
				LoadOutputVariableTree();
				ConstraintName = constraint.Name;
				Description = constraint.Description;
				Expression = constraint.Expression;
				CheckExpression();
				// With an existing expression, focus goes to its end for appending, e.g. length 12
				// puts the caret at 12; otherwise the name box gets focus.
				int exprlen = ExprTxt.Text.Length;
				if (exprlen > 0)
				{
					ActiveControl = ExprTxt;
					ExprTxt.SelectionStart = exprlen;
				}
				else
				{
					ActiveControl = NameText;
					NameText.Focus();
				}
			}
			catch (Exception ex)
			{
				OptQuestEx.ShowException(ex);
			}
			finally
			{
				m_ignoreTextChangeEvent = false;
			}
		}
		/// <summary>
		/// Copies the UI fields into the bound constraint and marks it no longer new, then
		/// validates the stored copy. A blank name is still stored, and the getter flags it.
		/// </summary>
		protected virtual void Save()
		{
			m_constraint.Name = ConstraintName;
			m_constraint.Description = Description;
			m_constraint.Expression = Expression;
			m_constraint.NewConstraint = false;
			Check();
		}
		/// <summary>
		/// Inserts text at the caret by swapping it through the clipboard and calling Paste, so it
		/// replaces any selection. The caret then moves past the insert, e.g. caret 5 plus " + " (3
		/// chars) gives 8. The previous clipboard object is put back afterwards. Failures are
		/// reported through CReports rather than shown in a dialog.
		/// </summary>
		private void InsertTextInExpression(string text)
		{
			object dataObject = new object();
			try
			{
				int selstart = ExprTxt.SelectionStart;
				dataObject = Clipboard.GetDataObject();
				Clipboard.SetDataObject(text);
				ExprTxt.Paste();
				ExprTxt.SelectionStart = selstart + text.Length;
				ActiveControl = ExprTxt;
				Clipboard.SetDataObject(dataObject);
			}
			catch (Exception ex)
			{
				dataObject.ToString();
				CReports.ReportError(ex);
			}
		}
		/// <summary>
		/// Validates the bound constraint rather than the UI text. Nothing is checked while the
		/// editor reports an optimization in progress. An empty expression is marked invalid and
		/// nonlinear without calling the validator.
		/// </summary>
		protected virtual void Check()
		{
			OptimizationEditor optEditor = (OptimizationEditor)ParentForm;
			if (optEditor.OptInProgress)
			{
				return;
			}
			if (m_constraint.Expression.Length == 0)
			{
				m_constraint.ValidExpression = false;
				m_constraint.LinearExpression = false;
				return;
			}
			Cursor = Cursors.WaitCursor;
			try
			{
				m_problem.ValidateConstraint(m_constraint);
				ErrProvider.SetError(ExprTxt, "");
			}
			catch (com.opttek.optquest.COptQuestException ex)
			{
				ErrProvider.SetError(ExprTxt, ex.Description());
			}
			catch (Exception ex2)
			{
				OptQuestEx.ShowException(ex2);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}
		/// <summary>
		/// Like Check, but validates a temporary Constraint built from the current fields, so the
		/// bound constraint is left unchanged until Save. An empty expression returns before any
		/// validation, leaving the ErrorProvider as it was.
		/// </summary>
		protected virtual void CheckExpression()
		{
			OptimizationEditor optEditor = (OptimizationEditor)ParentForm;
			if (optEditor.OptInProgress)
			{
				return;
			}
			Constraint tempConstraint = new Constraint();
			try
			{
				tempConstraint.Name = ConstraintName;
				tempConstraint.Description = Description;
				tempConstraint.Expression = Expression;
				tempConstraint.NewConstraint = false;
				if (tempConstraint.Expression.Length == 0)
				{
					tempConstraint.ValidExpression = false;
					tempConstraint.LinearExpression = false;
					return;
				}
			}
			catch (Exception ex)
			{
				OptQuestEx.ShowException(ex);
			}
			Cursor = Cursors.WaitCursor;
			try
			{
				m_problem.ValidateConstraint(tempConstraint);
				ErrProvider.SetError(ExprTxt, "");
			}
			catch (com.opttek.optquest.COptQuestException ex2)
			{
				ErrProvider.SetError(ExprTxt, ex2.Description());
			}
			catch (Exception ex3)
			{
				OptQuestEx.ShowException(ex3);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}
		/// <summary>
		/// Enables OK only while the ignore flag is clear, then sets the flag; EditConstraint's
		/// finally block is the code here that clears it again.
		/// </summary>
		protected void AddToUndoStack()
		{
			if (!m_ignoreTextChangeEvent)
			{
				BtnOK.Enabled = true;
			}
			OptimizationEditor optEditor = (OptimizationEditor)ParentForm;
			m_ignoreTextChangeEvent = true;
		}
		/// <summary>
		/// A constraint that is still new was never saved, so cancelling asks the editor to delete
		/// it; an existing constraint only ends the edit.
		/// </summary>
		protected virtual void CancelEdit()
		{
			BtnOK.Enabled = false;
			OptimizationEditor optEditor = (OptimizationEditor)ParentForm;
			if (m_constraint.NewConstraint)
			{
				optEditor.DeleteConstraint(m_constraint);
			}
			else
			{
				optEditor.EndEdit();
			}
		}
		/// <summary>
		/// An enabled OK button is what marks unsaved changes; without them this returns No at
		/// once. Yes saves, No discards and deletes an unsaved new constraint, and Cancel is
		/// returned so the caller can abort. If an exception occurs, the answer obtained so far is
		/// returned.
		/// </summary>
		public virtual DialogResult SaveEditorChanges()
		{
			System.Resources.ResourceManager resManager;
			DialogResult result = DialogResult.No;
			try
			{
				if (!BtnOK.Enabled)
				{
					return DialogResult.No;
				}
				resManager = new System.Resources.ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
				result = MessageBox.Show(resManager.GetString("STR_CONFIRMSAVE"), Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (result == DialogResult.Yes)
				{
					Save();
				}
				else if (result == DialogResult.No && m_constraint.NewConstraint)
				{
					OptimizationEditor optEditor = (OptimizationEditor)ParentForm;
					optEditor.DeleteConstraint(m_constraint);
				}
				return result;
			}
			catch (Exception ex)
			{
				OptQuestEx.ShowException(ex);
			}
			return result;
		}
		public virtual void Activate()
		{
		}
		/// <summary>
		/// A left click on a child node inserts that variable's BracketedName into the expression.
		/// Clicks on empty space or on either root node do nothing. The node's parent decides
		/// whether its Tag is read as a DecisionVariable or an OutputVariable.
		/// </summary>
		private void TreeView1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				if (e.Button != MouseButtons.Left)
				{
					return;
				}
				TreeNode selNode = TreeView1.GetNodeAt(e.X, e.Y);
				if (selNode == null || selNode == TreeView1.Nodes[0] || selNode == TreeView1.Nodes[1])
				{
					return;
				}
				if (TreeView1.Nodes[0].Nodes.Contains(selNode))
				{
					DecisionVariable var = (DecisionVariable)selNode.Tag;
					InsertTextInExpression(var.BracketedName);
				}
				else if (TreeView1.Nodes[1].Nodes.Contains(selNode))
				{
					OutputVariable var2 = (OutputVariable)selNode.Tag;
					InsertTextInExpression(var2.BracketedName);
				}
			}
			catch (Exception ex)
			{
				OptQuestEx.ShowException(ex);
			}
		}
		/// <summary>
		/// Designer layout: the tree fills the left side, the keypad panel docks right, and the
		/// name, description and expression panel docks bottom. Operators and constants are wired
		/// to KeyPadBtn_Click and functions to KeyPadFunctionBtn_Click.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.TreeNode treeNode = new System.Windows.Forms.TreeNode("Decision Variables");
			System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Simulation Outputs");
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ELDENIA.Arena.UI.Visualization.ArenaConstraintControl));
			this.BtnDtoR = new System.Windows.Forms.Button();
			this.BtnRtoD = new System.Windows.Forms.Button();
			this.BtnGE = new System.Windows.Forms.Button();
			this.TreeView1 = new System.Windows.Forms.TreeView();
			this.BtnEq = new System.Windows.Forms.Button();
			this.BtnLE = new System.Windows.Forms.Button();
			this.BtnAtan2 = new System.Windows.Forms.Button();
			this.BtnAtan = new System.Windows.Forms.Button();
			this.BtnAcos = new System.Windows.Forms.Button();
			this.Panel3 = new System.Windows.Forms.Panel();
			this.ErrProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.BtnAsin = new System.Windows.Forms.Button();
			this.BtnTanh = new System.Windows.Forms.Button();
			this.BtnCosh = new System.Windows.Forms.Button();
			this.MinimizeBtn = new System.Windows.Forms.RadioButton();
			this.BtnSinh = new System.Windows.Forms.Button();
			this.BtnTan = new System.Windows.Forms.Button();
			this.BtnCos = new System.Windows.Forms.Button();
			this.MaximizeBtn = new System.Windows.Forms.RadioButton();
			this.BtnSin = new System.Windows.Forms.Button();
			this.BtnCeil = new System.Windows.Forms.Button();
			this.BtnE = new System.Windows.Forms.Button();
			this.BtnFloor = new System.Windows.Forms.Button();
			this.Panel2 = new System.Windows.Forms.Panel();
			this.BtnMod = new System.Windows.Forms.Button();
			this.BtnRand = new System.Windows.Forms.Button();
			this.BtnPi = new System.Windows.Forms.Button();
			this.BtnMax = new System.Windows.Forms.Button();
			this.BtnAbs = new System.Windows.Forms.Button();
			this.BtnExp = new System.Windows.Forms.Button();
			this.BtnPow = new System.Windows.Forms.Button();
			this.BtnMin = new System.Windows.Forms.Button();
			this.BtnLog10 = new System.Windows.Forms.Button();
			this.BtnLog = new System.Windows.Forms.Button();
			this.BtnSqrt = new System.Windows.Forms.Button();
			this.BtnDiv = new System.Windows.Forms.Button();
			this.BtnMult = new System.Windows.Forms.Button();
			this.BtnMinus = new System.Windows.Forms.Button();
			this.BtnPlus = new System.Windows.Forms.Button();
			this.SumAllBtn = new System.Windows.Forms.Button();
			this.Panel1 = new System.Windows.Forms.Panel();
			this.BtnCancel = new System.Windows.Forms.Button();
			this.BtnOK = new System.Windows.Forms.Button();
			this.ExprTxt = new System.Windows.Forms.TextBox();
			this.ExpLbl = new System.Windows.Forms.Label();
			this.BtnCheckExp = new System.Windows.Forms.Button();
			this.DescrText = new System.Windows.Forms.TextBox();
			this.DescrLbl = new System.Windows.Forms.Label();
			this.NameText = new System.Windows.Forms.TextBox();
			this.NameLbl = new System.Windows.Forms.Label();
			this.ImageList1 = new System.Windows.Forms.ImageList(this.components);
			this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.Panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.ErrProvider).BeginInit();
			this.Panel2.SuspendLayout();
			this.Panel1.SuspendLayout();
			base.SuspendLayout();
			this.BtnDtoR.BackColor = System.Drawing.SystemColors.Control;
			this.BtnDtoR.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnDtoR.Location = new System.Drawing.Point(40, 232);
			this.BtnDtoR.Name = "BtnDtoR";
			this.BtnDtoR.Size = new System.Drawing.Size(40, 24);
			this.BtnDtoR.TabIndex = 69;
			this.BtnDtoR.Text = "DtoR";
			this.ToolTip.SetToolTip(this.BtnDtoR, "DtoR(x)  Converts degrees to radians.");
			this.BtnDtoR.UseVisualStyleBackColor = false;
			this.BtnDtoR.Click += new System.EventHandler(KeyPadFunctionBtn_Click);
			this.BtnRtoD.BackColor = System.Drawing.SystemColors.Control;
			this.BtnRtoD.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnRtoD.Location = new System.Drawing.Point(80, 232);
			this.BtnRtoD.Name = "BtnRtoD";
			this.BtnRtoD.Size = new System.Drawing.Size(40, 24);
			this.BtnRtoD.TabIndex = 68;
			this.BtnRtoD.Text = "RtoD";
			this.ToolTip.SetToolTip(this.BtnRtoD, "RtoD(x)  Converts radians to degrees.");
			this.BtnRtoD.UseVisualStyleBackColor = false;
			this.BtnRtoD.Click += new System.EventHandler(KeyPadFunctionBtn_Click);
			this.BtnGE.BackColor = System.Drawing.SystemColors.Control;
			this.BtnGE.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnGE.Location = new System.Drawing.Point(120, 264);
			this.BtnGE.Name = "BtnGE";
			this.BtnGE.Size = new System.Drawing.Size(40, 24);
			this.BtnGE.TabIndex = 67;
			this.BtnGE.Text = ">=";
			this.ToolTip.SetToolTip(this.BtnGE, "Greater than or equal to.");
			this.BtnGE.UseVisualStyleBackColor = false;
			this.BtnGE.Click += new System.EventHandler(KeyPadBtn_Click);
			this.TreeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TreeView1.Indent = 19;
			this.TreeView1.ItemHeight = 16;
			this.TreeView1.Location = new System.Drawing.Point(0, 0);
			this.TreeView1.Name = "TreeView1";
			treeNode.Name = "";
			treeNode.Text = "Decision Variables";
			treeNode2.Name = "";
			treeNode2.Text = "Simulation Outputs";
			this.TreeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[2]
			{
				treeNode,
				treeNode2
			});
			this.TreeView1.Size = new System.Drawing.Size(260, 352);
			this.TreeView1.Sorted = true;
			this.TreeView1.TabIndex = 3;
			this.TreeView1.KeyDown += new System.Windows.Forms.KeyEventHandler(TreeView1_KeyDown);
			this.TreeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(TreeView1_MouseDown);
			this.BtnEq.BackColor = System.Drawing.SystemColors.Control;
			this.BtnEq.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnEq.Location = new System.Drawing.Point(80, 264);
			this.BtnEq.Name = "BtnEq";
			this.BtnEq.Size = new System.Drawing.Size(40, 24);
			this.BtnEq.TabIndex = 66;
			this.BtnEq.Text = "=";
			this.ToolTip.SetToolTip(this.BtnEq, "Equal to");
			this.BtnEq.UseVisualStyleBackColor = false;
			this.BtnEq.Click += new System.EventHandler(KeyPadBtn_Click);
			this.BtnLE.BackColor = System.Drawing.SystemColors.Control;
			this.BtnLE.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnLE.Location = new System.Drawing.Point(40, 264);
			this.BtnLE.Name = "BtnLE";
			this.BtnLE.Size = new System.Drawing.Size(40, 24);
			this.BtnLE.TabIndex = 65;
			this.BtnLE.Text = "<=";
			this.ToolTip.SetToolTip(this.BtnLE, "Less than or equal to.");
			this.BtnLE.UseVisualStyleBackColor = false;
			this.BtnLE.Click += new System.EventHandler(KeyPadBtn_Click);
			this.BtnAtan2.BackColor = System.Drawing.SystemColors.Control;
			this.BtnAtan2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnAtan2.Location = new System.Drawing.Point(120, 232);
			this.BtnAtan2.Name = "BtnAtan2";
			this.BtnAtan2.Size = new System.Drawing.Size(40, 24);
			this.BtnAtan2.TabIndex = 64;
			this.BtnAtan2.Text = "atan2";
			this.ToolTip.SetToolTip(this.BtnAtan2, "atan2(x,y)  Returns the arctangent of y/x in the range –π to π radians.  If both parameters of atan2 are 0, the function returns 0. ");
			this.BtnAtan2.UseVisualStyleBackColor = false;
			this.BtnAtan2.Click += new System.EventHandler(KeyPadFunctionBtn_Click);
			this.BtnAtan.BackColor = System.Drawing.SystemColors.Control;
			this.BtnAtan.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnAtan.Location = new System.Drawing.Point(120, 208);
			this.BtnAtan.Name = "BtnAtan";
			this.BtnAtan.Size = new System.Drawing.Size(40, 24);
			this.BtnAtan.TabIndex = 63;
			this.BtnAtan.Text = "atan";
			this.ToolTip.SetToolTip(this.BtnAtan, "atan(x)  Returns the arctangent of x in the range of –π/2 to π/2 radians.  If x is 0, atan returns 0.");
			this.BtnAtan.UseVisualStyleBackColor = false;
			this.BtnAtan.Click += new System.EventHandler(KeyPadFunctionBtn_Click);
			this.BtnAcos.BackColor = System.Drawing.SystemColors.Control;
			this.BtnAcos.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnAcos.Location = new System.Drawing.Point(80, 208);
			this.BtnAcos.Name = "BtnAcos";
			this.BtnAcos.Size = new System.Drawing.Size(40, 24);
			this.BtnAcos.TabIndex = 62;
			this.BtnAcos.Text = "acos";
			this.ToolTip.SetToolTip(this.BtnAcos, "acos(x) where x is between -1 and 1.  Returns the arccosine of x in the range 0 to n radians. ");
			this.BtnAcos.UseVisualStyleBackColor = false;
			this.BtnAcos.Click += new System.EventHandler(KeyPadFunctionBtn_Click);
			this.Panel3.BackColor = System.Drawing.Color.Transparent;
			this.Panel3.Controls.Add(this.TreeView1);
			this.Panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Panel3.Location = new System.Drawing.Point(0, 0);
			this.Panel3.Name = "Panel3";
			this.Panel3.Size = new System.Drawing.Size(260, 352);
			this.Panel3.TabIndex = 8;
			this.ErrProvider.ContainerControl = this;
			this.ErrProvider.DataMember = "";
			this.ErrProvider.Icon = (System.Drawing.Icon)resources.GetObject("ErrProvider.Icon");
			this.BtnAsin.BackColor = System.Drawing.SystemColors.Control;
			this.BtnAsin.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnAsin.Location = new System.Drawing.Point(40, 208);
			this.BtnAsin.Name = "BtnAsin";
			this.BtnAsin.Size = new System.Drawing.Size(40, 24);
			this.BtnAsin.TabIndex = 61;
			this.BtnAsin.Text = "asin";
			this.ToolTip.SetToolTip(this.BtnAsin, "asin(x) where x is between -1 and 1.   Returns the arcsine of x in the range –n/2 to n/2 radians. ");
			this.BtnAsin.UseVisualStyleBackColor = false;
			this.BtnAsin.Click += new System.EventHandler(KeyPadFunctionBtn_Click);
			this.BtnTanh.BackColor = System.Drawing.SystemColors.Control;
			this.BtnTanh.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnTanh.Location = new System.Drawing.Point(120, 184);
			this.BtnTanh.Name = "BtnTanh";
			this.BtnTanh.Size = new System.Drawing.Size(40, 24);
			this.BtnTanh.TabIndex = 60;
			this.BtnTanh.Text = "tanh";
			this.ToolTip.SetToolTip(this.BtnTanh, "tanh(x)  Returns the hyperbolic tangent of x, an angle in radians.");
			this.BtnTanh.UseVisualStyleBackColor = false;
			this.BtnTanh.Click += new System.EventHandler(KeyPadFunctionBtn_Click);
			this.BtnCosh.BackColor = System.Drawing.SystemColors.Control;
			this.BtnCosh.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnCosh.Location = new System.Drawing.Point(80, 184);
			this.BtnCosh.Name = "BtnCosh";
			this.BtnCosh.Size = new System.Drawing.Size(40, 24);
			this.BtnCosh.TabIndex = 59;
			this.BtnCosh.Text = "cosh";
			this.ToolTip.SetToolTip(this.BtnCosh, "cosh(x)  Returns the hyperbolic cosine of x, an angle in radians.");
			this.BtnCosh.UseVisualStyleBackColor = false;
			this.BtnCosh.Click += new System.EventHandler(KeyPadFunctionBtn_Click);
			this.MinimizeBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.MinimizeBtn.Location = new System.Drawing.Point(104, 96);
			this.MinimizeBtn.Name = "MinimizeBtn";
			this.MinimizeBtn.Size = new System.Drawing.Size(72, 24);
			this.MinimizeBtn.TabIndex = 38;
			this.MinimizeBtn.Text = "Minimize";
			this.MinimizeBtn.CheckedChanged += new System.EventHandler(MaximizeBtn_CheckedChanged);
			this.BtnSinh.BackColor = System.Drawing.SystemColors.Control;
			this.BtnSinh.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnSinh.Location = new System.Drawing.Point(40, 184);
			this.BtnSinh.Name = "BtnSinh";
			this.BtnSinh.Size = new System.Drawing.Size(40, 24);
			this.BtnSinh.TabIndex = 58;
			this.BtnSinh.Text = "sinh";
			this.ToolTip.SetToolTip(this.BtnSinh, "sinh(x)  Returns the hyperbolic sine of x, an angle in radians.");
			this.BtnSinh.UseVisualStyleBackColor = false;
			this.BtnSinh.Click += new System.EventHandler(KeyPadFunctionBtn_Click);
			this.BtnTan.BackColor = System.Drawing.SystemColors.Control;
			this.BtnTan.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnTan.Location = new System.Drawing.Point(120, 160);
			this.BtnTan.Name = "BtnTan";
			this.BtnTan.Size = new System.Drawing.Size(40, 24);
			this.BtnTan.TabIndex = 57;
			this.BtnTan.Text = "tan";
			this.ToolTip.SetToolTip(this.BtnTan, "tan(x)  Returns the tangent of x, an angle in radians.");
			this.BtnTan.UseVisualStyleBackColor = false;
			this.BtnTan.Click += new System.EventHandler(KeyPadFunctionBtn_Click);
			this.BtnCos.BackColor = System.Drawing.SystemColors.Control;
			this.BtnCos.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnCos.Location = new System.Drawing.Point(80, 160);
			this.BtnCos.Name = "BtnCos";
			this.BtnCos.Size = new System.Drawing.Size(40, 24);
			this.BtnCos.TabIndex = 56;
			this.BtnCos.Text = "cos";
			this.ToolTip.SetToolTip(this.BtnCos, "cos(x)  Returns the cosine of x, an angle in radians.");
			this.BtnCos.UseVisualStyleBackColor = false;
			this.BtnCos.Click += new System.EventHandler(KeyPadFunctionBtn_Click);
			this.MaximizeBtn.BackColor = System.Drawing.Color.Transparent;
			this.MaximizeBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.MaximizeBtn.Location = new System.Drawing.Point(8, 96);
			this.MaximizeBtn.Name = "MaximizeBtn";
			this.MaximizeBtn.Size = new System.Drawing.Size(72, 24);
			this.MaximizeBtn.TabIndex = 37;
			this.MaximizeBtn.Text = "Maximize";
			this.MaximizeBtn.UseVisualStyleBackColor = false;
			this.MaximizeBtn.CheckedChanged += new System.EventHandler(MaximizeBtn_CheckedChanged);
			this.BtnSin.BackColor = System.Drawing.SystemColors.Control;
			this.BtnSin.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnSin.Location = new System.Drawing.Point(40, 160);
			this.BtnSin.Name = "BtnSin";
			this.BtnSin.Size = new System.Drawing.Size(40, 24);
			this.BtnSin.TabIndex = 55;
			this.BtnSin.Text = "sin";
			this.ToolTip.SetToolTip(this.BtnSin, "sin(x)  Returns the sine of x, an angle in radians.");
			this.BtnSin.UseVisualStyleBackColor = false;
			this.BtnSin.Click += new System.EventHandler(KeyPadFunctionBtn_Click);
			this.BtnCeil.BackColor = System.Drawing.SystemColors.Control;
			this.BtnCeil.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnCeil.Location = new System.Drawing.Point(120, 128);
			this.BtnCeil.Name = "BtnCeil";
			this.BtnCeil.Size = new System.Drawing.Size(40, 24);
			this.BtnCeil.TabIndex = 54;
			this.BtnCeil.Text = "ceil";
			this.ToolTip.SetToolTip(this.BtnCeil, "ceil(x)  Returns the smallest whole number greater than or equal to the specified number.");
			this.BtnCeil.UseVisualStyleBackColor = false;
			this.BtnCeil.Click += new System.EventHandler(KeyPadFunctionBtn_Click);
			this.BtnE.BackColor = System.Drawing.SystemColors.Control;
			this.BtnE.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnE.Location = new System.Drawing.Point(40, 128);
			this.BtnE.Name = "BtnE";
			this.BtnE.Size = new System.Drawing.Size(40, 24);
			this.BtnE.TabIndex = 53;
			this.BtnE.Text = "e";
			this.ToolTip.SetToolTip(this.BtnE, "Mathematical constant e,  approximately equal to 2.718.");
			this.BtnE.UseVisualStyleBackColor = false;
			this.BtnE.Click += new System.EventHandler(KeyPadBtn_Click);
			this.BtnFloor.BackColor = System.Drawing.SystemColors.Control;
			this.BtnFloor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnFloor.Location = new System.Drawing.Point(120, 104);
			this.BtnFloor.Name = "BtnFloor";
			this.BtnFloor.Size = new System.Drawing.Size(40, 24);
			this.BtnFloor.TabIndex = 52;
			this.BtnFloor.Text = "floor";
			this.ToolTip.SetToolTip(this.BtnFloor, "floor(x)  Returns the largest whole number less than or equal to the specified number.");
			this.BtnFloor.UseVisualStyleBackColor = false;
			this.BtnFloor.Click += new System.EventHandler(KeyPadFunctionBtn_Click);
			this.Panel2.BackColor = System.Drawing.Color.Transparent;
			this.Panel2.Controls.Add(this.BtnDtoR);
			this.Panel2.Controls.Add(this.BtnRtoD);
			this.Panel2.Controls.Add(this.BtnGE);
			this.Panel2.Controls.Add(this.BtnEq);
			this.Panel2.Controls.Add(this.BtnLE);
			this.Panel2.Controls.Add(this.BtnAtan2);
			this.Panel2.Controls.Add(this.BtnAtan);
			this.Panel2.Controls.Add(this.BtnAcos);
			this.Panel2.Controls.Add(this.BtnAsin);
			this.Panel2.Controls.Add(this.BtnTanh);
			this.Panel2.Controls.Add(this.BtnCosh);
			this.Panel2.Controls.Add(this.BtnSinh);
			this.Panel2.Controls.Add(this.BtnTan);
			this.Panel2.Controls.Add(this.BtnCos);
			this.Panel2.Controls.Add(this.BtnSin);
			this.Panel2.Controls.Add(this.BtnCeil);
			this.Panel2.Controls.Add(this.BtnE);
			this.Panel2.Controls.Add(this.BtnFloor);
			this.Panel2.Controls.Add(this.BtnMod);
			this.Panel2.Controls.Add(this.BtnRand);
			this.Panel2.Controls.Add(this.BtnPi);
			this.Panel2.Controls.Add(this.BtnMax);
			this.Panel2.Controls.Add(this.BtnAbs);
			this.Panel2.Controls.Add(this.BtnExp);
			this.Panel2.Controls.Add(this.BtnPow);
			this.Panel2.Controls.Add(this.BtnMin);
			this.Panel2.Controls.Add(this.BtnLog10);
			this.Panel2.Controls.Add(this.BtnLog);
			this.Panel2.Controls.Add(this.BtnSqrt);
			this.Panel2.Controls.Add(this.BtnDiv);
			this.Panel2.Controls.Add(this.BtnMult);
			this.Panel2.Controls.Add(this.BtnMinus);
			this.Panel2.Controls.Add(this.BtnPlus);
			this.Panel2.Controls.Add(this.SumAllBtn);
			this.Panel2.Dock = System.Windows.Forms.DockStyle.Right;
			this.Panel2.Location = new System.Drawing.Point(260, 0);
			this.Panel2.Name = "Panel2";
			this.Panel2.Size = new System.Drawing.Size(200, 352);
			this.Panel2.TabIndex = 7;
			this.BtnMod.BackColor = System.Drawing.SystemColors.Control;
			this.BtnMod.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnMod.Location = new System.Drawing.Point(80, 128);
			this.BtnMod.Name = "BtnMod";
			this.BtnMod.Size = new System.Drawing.Size(40, 24);
			this.BtnMod.TabIndex = 51;
			this.BtnMod.Text = "fmod";
			this.ToolTip.SetToolTip(this.BtnMod, "fmod(x,y)  Returns the remainder of x / y.");
			this.BtnMod.UseVisualStyleBackColor = false;
			this.BtnMod.Click += new System.EventHandler(KeyPadFunctionBtn_Click);
			this.BtnRand.BackColor = System.Drawing.SystemColors.Control;
			this.BtnRand.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnRand.Location = new System.Drawing.Point(80, 104);
			this.BtnRand.Name = "BtnRand";
			this.BtnRand.Size = new System.Drawing.Size(40, 24);
			this.BtnRand.TabIndex = 50;
			this.BtnRand.Text = "rand";
			this.ToolTip.SetToolTip(this.BtnRand, "rand()  Returns a random number between 0 and 1, inclusive.");
			this.BtnRand.UseVisualStyleBackColor = false;
			this.BtnRand.Click += new System.EventHandler(KeyPadFunctionBtn_Click);
			this.BtnPi.BackColor = System.Drawing.SystemColors.Control;
			this.BtnPi.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnPi.Location = new System.Drawing.Point(40, 104);
			this.BtnPi.Name = "BtnPi";
			this.BtnPi.Size = new System.Drawing.Size(40, 24);
			this.BtnPi.TabIndex = 49;
			this.BtnPi.Text = "pi";
			this.ToolTip.SetToolTip(this.BtnPi, "Mathematical constant pi, approximately equal to 3.14159.");
			this.BtnPi.UseVisualStyleBackColor = false;
			this.BtnPi.Click += new System.EventHandler(KeyPadBtn_Click);
			this.BtnMax.BackColor = System.Drawing.SystemColors.Control;
			this.BtnMax.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnMax.Location = new System.Drawing.Point(120, 32);
			this.BtnMax.Name = "BtnMax";
			this.BtnMax.Size = new System.Drawing.Size(40, 24);
			this.BtnMax.TabIndex = 48;
			this.BtnMax.Text = "max";
			this.ToolTip.SetToolTip(this.BtnMax, "max(x,y)  Returns the larger of two numbers.");
			this.BtnMax.UseVisualStyleBackColor = false;
			this.BtnMax.Click += new System.EventHandler(KeyPadFunctionBtn_Click);
			this.BtnAbs.BackColor = System.Drawing.SystemColors.Control;
			this.BtnAbs.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnAbs.Location = new System.Drawing.Point(120, 80);
			this.BtnAbs.Name = "BtnAbs";
			this.BtnAbs.Size = new System.Drawing.Size(40, 24);
			this.BtnAbs.TabIndex = 47;
			this.BtnAbs.Text = "abs";
			this.ToolTip.SetToolTip(this.BtnAbs, "abs(x) Returns the absolute value of a specified number.");
			this.BtnAbs.UseVisualStyleBackColor = false;
			this.BtnAbs.Click += new System.EventHandler(KeyPadFunctionBtn_Click);
			this.BtnExp.BackColor = System.Drawing.SystemColors.Control;
			this.BtnExp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnExp.Location = new System.Drawing.Point(80, 80);
			this.BtnExp.Name = "BtnExp";
			this.BtnExp.Size = new System.Drawing.Size(40, 24);
			this.BtnExp.TabIndex = 46;
			this.BtnExp.Text = "exp";
			this.ToolTip.SetToolTip(this.BtnExp, "exp(x) Returns e raised to the specified power");
			this.BtnExp.UseVisualStyleBackColor = false;
			this.BtnExp.Click += new System.EventHandler(KeyPadFunctionBtn_Click);
			this.BtnPow.BackColor = System.Drawing.SystemColors.Control;
			this.BtnPow.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnPow.Location = new System.Drawing.Point(40, 80);
			this.BtnPow.Name = "BtnPow";
			this.BtnPow.Size = new System.Drawing.Size(40, 24);
			this.BtnPow.TabIndex = 45;
			this.BtnPow.Text = "pow";
			this.ToolTip.SetToolTip(this.BtnPow, "pow(x,y) Returns a specified number raised to the specified power.");
			this.BtnPow.UseVisualStyleBackColor = false;
			this.BtnPow.Click += new System.EventHandler(KeyPadFunctionBtn_Click);
			this.BtnMin.BackColor = System.Drawing.SystemColors.Control;
			this.BtnMin.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnMin.Location = new System.Drawing.Point(120, 8);
			this.BtnMin.Name = "BtnMin";
			this.BtnMin.Size = new System.Drawing.Size(40, 24);
			this.BtnMin.TabIndex = 44;
			this.BtnMin.Text = "min";
			this.ToolTip.SetToolTip(this.BtnMin, "min(x,y) Returns the smaller of two numbers.");
			this.BtnMin.UseVisualStyleBackColor = false;
			this.BtnMin.Click += new System.EventHandler(KeyPadFunctionBtn_Click);
			this.BtnLog10.BackColor = System.Drawing.SystemColors.Control;
			this.BtnLog10.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnLog10.Location = new System.Drawing.Point(120, 56);
			this.BtnLog10.Name = "BtnLog10";
			this.BtnLog10.Size = new System.Drawing.Size(40, 24);
			this.BtnLog10.TabIndex = 43;
			this.BtnLog10.Text = "log10";
			this.ToolTip.SetToolTip(this.BtnLog10, "log10(x) Returns the base 10 logarithm of a specified number.");
			this.BtnLog10.UseVisualStyleBackColor = false;
			this.BtnLog10.Click += new System.EventHandler(KeyPadFunctionBtn_Click);
			this.BtnLog.BackColor = System.Drawing.SystemColors.Control;
			this.BtnLog.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnLog.Location = new System.Drawing.Point(80, 56);
			this.BtnLog.Name = "BtnLog";
			this.BtnLog.Size = new System.Drawing.Size(40, 24);
			this.BtnLog.TabIndex = 42;
			this.BtnLog.Text = "log";
			this.ToolTip.SetToolTip(this.BtnLog, "log(x) Returns the logarithm of a specified number.");
			this.BtnLog.UseVisualStyleBackColor = false;
			this.BtnLog.Click += new System.EventHandler(KeyPadFunctionBtn_Click);
			this.BtnSqrt.BackColor = System.Drawing.SystemColors.Control;
			this.BtnSqrt.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnSqrt.Location = new System.Drawing.Point(40, 56);
			this.BtnSqrt.Name = "BtnSqrt";
			this.BtnSqrt.Size = new System.Drawing.Size(40, 24);
			this.BtnSqrt.TabIndex = 41;
			this.BtnSqrt.Text = "sqrt";
			this.ToolTip.SetToolTip(this.BtnSqrt, "sqrt(x) Returns the square root of a number.");
			this.BtnSqrt.UseVisualStyleBackColor = false;
			this.BtnSqrt.Click += new System.EventHandler(KeyPadFunctionBtn_Click);
			this.BtnDiv.BackColor = System.Drawing.SystemColors.Control;
			this.BtnDiv.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnDiv.Location = new System.Drawing.Point(80, 32);
			this.BtnDiv.Name = "BtnDiv";
			this.BtnDiv.Size = new System.Drawing.Size(40, 24);
			this.BtnDiv.TabIndex = 40;
			this.BtnDiv.Text = "/";
			this.ToolTip.SetToolTip(this.BtnDiv, "x / y");
			this.BtnDiv.UseVisualStyleBackColor = false;
			this.BtnDiv.Click += new System.EventHandler(KeyPadBtn_Click);
			this.BtnMult.BackColor = System.Drawing.SystemColors.Control;
			this.BtnMult.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnMult.Location = new System.Drawing.Point(80, 8);
			this.BtnMult.Name = "BtnMult";
			this.BtnMult.Size = new System.Drawing.Size(40, 24);
			this.BtnMult.TabIndex = 39;
			this.BtnMult.Text = "*";
			this.ToolTip.SetToolTip(this.BtnMult, "x * y");
			this.BtnMult.UseVisualStyleBackColor = false;
			this.BtnMult.Click += new System.EventHandler(KeyPadBtn_Click);
			this.BtnMinus.BackColor = System.Drawing.SystemColors.Control;
			this.BtnMinus.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnMinus.Location = new System.Drawing.Point(40, 32);
			this.BtnMinus.Name = "BtnMinus";
			this.BtnMinus.Size = new System.Drawing.Size(40, 24);
			this.BtnMinus.TabIndex = 38;
			this.BtnMinus.Text = "-";
			this.ToolTip.SetToolTip(this.BtnMinus, "x - y");
			this.BtnMinus.UseVisualStyleBackColor = false;
			this.BtnMinus.Click += new System.EventHandler(KeyPadBtn_Click);
			this.BtnPlus.BackColor = System.Drawing.SystemColors.Control;
			this.BtnPlus.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnPlus.Location = new System.Drawing.Point(40, 8);
			this.BtnPlus.Name = "BtnPlus";
			this.BtnPlus.Size = new System.Drawing.Size(40, 24);
			this.BtnPlus.TabIndex = 37;
			this.BtnPlus.Text = "+";
			this.ToolTip.SetToolTip(this.BtnPlus, "x + y  ");
			this.BtnPlus.UseVisualStyleBackColor = false;
			this.BtnPlus.Click += new System.EventHandler(KeyPadBtn_Click);
			this.SumAllBtn.BackColor = System.Drawing.SystemColors.Control;
			this.SumAllBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.SumAllBtn.Location = new System.Drawing.Point(40, 296);
			this.SumAllBtn.Name = "SumAllBtn";
			this.SumAllBtn.Size = new System.Drawing.Size(120, 24);
			this.SumAllBtn.TabIndex = 4;
			this.SumAllBtn.Text = "Sum All Variables";
			this.SumAllBtn.UseVisualStyleBackColor = false;
			this.SumAllBtn.Click += new System.EventHandler(SumAllBtn_Click);
			this.Panel1.BackColor = System.Drawing.Color.Transparent;
			this.Panel1.Controls.Add(this.BtnCancel);
			this.Panel1.Controls.Add(this.BtnOK);
			this.Panel1.Controls.Add(this.ExprTxt);
			this.Panel1.Controls.Add(this.ExpLbl);
			this.Panel1.Controls.Add(this.BtnCheckExp);
			this.Panel1.Controls.Add(this.DescrText);
			this.Panel1.Controls.Add(this.DescrLbl);
			this.Panel1.Controls.Add(this.NameText);
			this.Panel1.Controls.Add(this.NameLbl);
			this.Panel1.Controls.Add(this.MaximizeBtn);
			this.Panel1.Controls.Add(this.MinimizeBtn);
			this.Panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.Panel1.Location = new System.Drawing.Point(0, 352);
			this.Panel1.Name = "Panel1";
			this.Panel1.Size = new System.Drawing.Size(460, 168);
			this.Panel1.TabIndex = 6;
			this.BtnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.BtnCancel.BackColor = System.Drawing.SystemColors.Control;
			this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.BtnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnCancel.Location = new System.Drawing.Point(360, 128);
			this.BtnCancel.Name = "BtnCancel";
			this.BtnCancel.Size = new System.Drawing.Size(75, 25);
			this.BtnCancel.TabIndex = 40;
			this.BtnCancel.Text = "Cancel";
			this.BtnCancel.UseVisualStyleBackColor = false;
			this.BtnCancel.Click += new System.EventHandler(BtnCancel_Click);
			this.BtnOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.BtnOK.BackColor = System.Drawing.SystemColors.Control;
			this.BtnOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnOK.Location = new System.Drawing.Point(272, 128);
			this.BtnOK.Name = "BtnOK";
			this.BtnOK.Size = new System.Drawing.Size(75, 25);
			this.BtnOK.TabIndex = 39;
			this.BtnOK.Text = "OK";
			this.BtnOK.UseVisualStyleBackColor = false;
			this.BtnOK.Click += new System.EventHandler(BtnOK_Click);
			this.ExprTxt.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.ExprTxt.Location = new System.Drawing.Point(8, 64);
			this.ExprTxt.Multiline = true;
			this.ExprTxt.Name = "ExprTxt";
			this.ExprTxt.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.ExprTxt.Size = new System.Drawing.Size(432, 32);
			this.ExprTxt.TabIndex = 3;
			this.ExprTxt.TextChanged += new System.EventHandler(ExprTxt_TextChanged);
			this.ExpLbl.BackColor = System.Drawing.Color.Transparent;
			this.ExpLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.ExpLbl.Location = new System.Drawing.Point(15, 48);
			this.ExpLbl.Name = "ExpLbl";
			this.ExpLbl.Size = new System.Drawing.Size(80, 16);
			this.ExpLbl.TabIndex = 16;
			this.ExpLbl.Text = "Expression";
			this.BtnCheckExp.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.BtnCheckExp.BackColor = System.Drawing.SystemColors.Control;
			this.BtnCheckExp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.BtnCheckExp.Location = new System.Drawing.Point(8, 128);
			this.BtnCheckExp.Name = "BtnCheckExp";
			this.BtnCheckExp.Size = new System.Drawing.Size(112, 25);
			this.BtnCheckExp.TabIndex = 4;
			this.BtnCheckExp.Text = "Check Expression";
			this.BtnCheckExp.UseVisualStyleBackColor = false;
			this.BtnCheckExp.Click += new System.EventHandler(BtnCheckExp_Click);
			this.DescrText.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.DescrText.Location = new System.Drawing.Point(160, 24);
			this.DescrText.Name = "DescrText";
			this.DescrText.Size = new System.Drawing.Size(280, 20);
			this.DescrText.TabIndex = 2;
			this.DescrText.TextChanged += new System.EventHandler(MyTextChangedEvent);
			this.DescrLbl.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.DescrLbl.BackColor = System.Drawing.Color.Transparent;
			this.DescrLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.DescrLbl.Location = new System.Drawing.Point(168, 8);
			this.DescrLbl.Name = "DescrLbl";
			this.DescrLbl.Size = new System.Drawing.Size(64, 16);
			this.DescrLbl.TabIndex = 13;
			this.DescrLbl.Text = "Description";
			this.NameText.Location = new System.Drawing.Point(7, 24);
			this.NameText.Name = "NameText";
			this.NameText.Size = new System.Drawing.Size(145, 20);
			this.NameText.TabIndex = 1;
			this.NameText.TextChanged += new System.EventHandler(MyTextChangedEvent);
			this.NameLbl.BackColor = System.Drawing.Color.Transparent;
			this.NameLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.NameLbl.Location = new System.Drawing.Point(15, 8);
			this.NameLbl.Name = "NameLbl";
			this.NameLbl.Size = new System.Drawing.Size(40, 16);
			this.NameLbl.TabIndex = 11;
			this.NameLbl.Text = "Name";
			this.ImageList1.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("ImageList1.ImageStream");
			this.ImageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.ImageList1.Images.SetKeyName(0, "");
			this.ImageList1.Images.SetKeyName(1, "");
			this.ImageList1.Images.SetKeyName(2, "");
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(this.Panel3);
			base.Controls.Add(this.Panel2);
			base.Controls.Add(this.Panel1);
			base.Name = "ArenaConstraintControl";
			base.Size = new System.Drawing.Size(460, 520);
			this.Panel3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.ErrProvider).EndInit();
			this.Panel2.ResumeLayout(false);
			this.Panel1.ResumeLayout(false);
			this.Panel1.PerformLayout();
			base.ResumeLayout(false);
		}
	}
}
