/*
 * Builds an optimization expression as text from the included decision and output variables of a
 * ProblemDefinition. The variables are listed in a tree, and keypad buttons, tree clicks and the
 * sum-all button all insert text at the caret through InsertTextInExpression. CheckExpression
 * wraps the text in a Constraint and runs ProblemDefinition.ValidateConstraint, recording the
 * linearity flag and any error text on ErrProvider. Both the check and OK handlers read their
 * verdict back from ErrProvider after calling CheckExpression. Construction runs InitForm before
 * EditObject, which stores the problem, fills the tree and validates the starting text; callers
 * read Value and IsDirty afterwards.
 */
namespace ELDENIA.Arena.UI.Visualization
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Text;
    using System.Resources;
    using com.opttek.optquest;
    using ELDENIA.ADK.UI;
    using ELDENIA.ADK.UI.Services;
    using ELDENIA.ADK.UI.Editors;
    using ELDENIA.ADK.UI.BusinessClasses;
    /// <summary>
    /// Summary description for OptExpression.
    /// </summary>
    public class OptExpression : System.Windows.Forms.Form, IUITypeEditorDlg, IPropertyEditorProvider
    {
        #region Constants
        /// <summary>
        /// Indices into TreeView1.Nodes for the two root nodes built in InitializeComponent. The
        /// tree is Sorted, so the roots are ordered by text: "Controls" sorts before "Responses",
        /// giving 0 and 1, and renaming either root can swap them.
        /// </summary>
        protected const int VARIABLENODE=0;
        protected const int OUTPUTSNODE=1;
        #endregion
        #region Data Variables
        /// <summary>
        /// Set only in EditObject; the tree loaders, SumAllBtn_Click and CheckExpression all read
        /// it, so none of them can do useful work before EditObject runs.
        /// </summary>
        protected ProblemDefinition m_problem;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        internal System.Windows.Forms.Panel Panel2;
        internal System.Windows.Forms.Button BtnDtoR;
        internal System.Windows.Forms.Button BtnRtoD;
        internal System.Windows.Forms.Button BtnGE;
        internal System.Windows.Forms.Button BtnEq;
        internal System.Windows.Forms.Button BtnLE;
        internal System.Windows.Forms.Button BtnAtan2;
        internal System.Windows.Forms.Button BtnAtan;
        internal System.Windows.Forms.Button BtnAcos;
        internal System.Windows.Forms.Button BtnAsin;
        internal System.Windows.Forms.Button BtnTanh;
        internal System.Windows.Forms.Button BtnCosh;
        internal System.Windows.Forms.Button BtnSinh;
        internal System.Windows.Forms.Button BtnTan;
        internal System.Windows.Forms.Button BtnCos;
        internal System.Windows.Forms.Button BtnSin;
        internal System.Windows.Forms.Button BtnCeil;
        internal System.Windows.Forms.Button BtnE;
        internal System.Windows.Forms.Button BtnFloor;
        internal System.Windows.Forms.Button BtnMod;
        internal System.Windows.Forms.Button BtnRand;
        internal System.Windows.Forms.Button BtnPi;
        internal System.Windows.Forms.Button BtnMax;
        internal System.Windows.Forms.Button BtnAbs;
        internal System.Windows.Forms.Button BtnExp;
        internal System.Windows.Forms.Button BtnPow;
        internal System.Windows.Forms.Button BtnMin;
        internal System.Windows.Forms.Button BtnLog10;
        internal System.Windows.Forms.Button BtnLog;
        internal System.Windows.Forms.Button BtnSqrt;
        internal System.Windows.Forms.Button BtnDiv;
        internal System.Windows.Forms.Button BtnMult;
        internal System.Windows.Forms.Button BtnMinus;
        internal System.Windows.Forms.Button BtnPlus;
        internal System.Windows.Forms.Button SumAllBtn;
        internal System.Windows.Forms.Panel panel3;
        internal System.Windows.Forms.Button BtnCancel;
        internal System.Windows.Forms.Button BtnOK;
        internal System.Windows.Forms.TextBox ExprTxt;
        internal System.Windows.Forms.Label ExpLbl;
        internal System.Windows.Forms.Button BtnCheckExp;
        internal System.Windows.Forms.RadioButton MaximizeBtn;
        internal System.Windows.Forms.RadioButton MinimizeBtn;
        internal System.Windows.Forms.TreeView TreeView1;
        internal System.Windows.Forms.ErrorProvider ErrProvider;

        /// <summary>
        /// True when the text on OK differed from m_OriginalExpression after trimming; reported
        /// through IsDirty.
        /// </summary>
        private bool m_dirty=false;
        protected IPropertyEditor m_context;
        protected string m_OriginalExpression = "";
        /// <summary>
        /// Backs bLinearExpression; CheckExpression copies it from Constraint.LinearExpression
        /// after a successful validation and clears it for an empty expression.
        /// </summary>
        private bool m_bLinearExpression = false;
        #endregion
        #region Constructor and Finalizer
        /// <summary>
        /// Replaces the designer captions with localized strings, then stores the editor context
        /// and starting expression. It hands off to EditObject only after InitForm has set up the
        /// visible buttons.
        /// </summary>
        public OptExpression(IPropertyEditor context, string sExpression, ProblemDefinition problem):base()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            this.SumAllBtn.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "OptExpression.SumAllBtn.Text");
            this.BtnCancel.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Cancel");
            this.BtnOK.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Ok");
            this.ExpLbl.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Expression");
            this.BtnCheckExp.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "OptExpression.BtnCheckExp.Text");
            this.MaximizeBtn.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Maximize");
            this.MinimizeBtn.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Minimize");
      
      // Cleared before InitForm and EditObject; EditObject writes the real starting text later,
      // which fires ExprTxt_TextChanged.
      ExprTxt.Text = "";
            InitForm();
            m_context = context;
            m_OriginalExpression=sExpression;
            m_dirty = false;
            bLinearExpression = false;
            EditObject(sExpression,problem);
        }

        // Keeping this constructor for compatibility.
        // Objective function building is currently using this constructor
        public OptExpression(string sExpression, ProblemDefinition problem)
        {
            // This path loads no localized captions and never sets m_context, so Properties
            // returns null for dialogs built this way.
            InitializeComponent();

            ExprTxt.Text = "";
            InitForm();
            m_OriginalExpression=sExpression;
            m_dirty = false;
            bLinearExpression = false;
            EditObject(sExpression,problem);
        }
        // Override this if you want your own strings.
        virtual protected string MyStrings
        {
            // Base name of the resource set that BtnCheckExp_Click and BtnOK_Click open with a
            // ResourceManager for their message box texts; subclasses can return a different base
            // name.
            get { return "ELDENIA.Arena.UI.Localization.VisOptQuest.OptExpressionStrings"; }
        }

        /// <summary>
        /// Reads and writes ExprTxt directly, so setting it raises TextChanged and re-evaluates
        /// whether BtnCheckExp is enabled.
        /// </summary>
        protected string Expression
        {
            get
            {
                return ExprTxt.Text;
            }
            set
            {
                ExprTxt.Text=value;
            }
        }
        #endregion
        #region Load and Check Methods
        /// <summary>
        /// Rebuilds the Controls branch from m_problem.DecisionVars, adding only variables with
        /// Included set and tagging each node with its variable so TreeView1_MouseDown can recover
        /// it. Clearing first keeps repeated calls from duplicating nodes, and any failure goes to
        /// OptQuestEx.ShowException instead of being thrown.
        /// </summary>
        protected void LoadVariableTree()
        {
            try
            {
                TreeNode listNode = this.TreeView1.Nodes[VARIABLENODE];       
                listNode.Nodes.Clear();

                TreeNode node=null;
                foreach(DecisionVariable var in m_problem.DecisionVars)
                {
                    if (var.Included)
                    {
                        node=new TreeNode(var.NodeLabel);
                        node.Tag=var;
                        listNode.Nodes.Add(node);
                    }
                }
                this.TreeView1.Nodes[VARIABLENODE].Expand();
            }
            catch (Exception e)
            {
                OptQuestEx.ShowException(e);
            }
        }
        /// <summary>
        /// Same as LoadVariableTree, but for the Responses branch and m_problem.OutputVars.
        /// </summary>
        protected void LoadOutputVariableTree()
        {
            try
            {
                TreeNode listNode = this.TreeView1.Nodes[OUTPUTSNODE];       
                listNode.Nodes.Clear();

                TreeNode node=null;
                foreach(OutputVariable var in m_problem.OutputVars)
                {
                    if (var.Included)
                    {
                        node=new TreeNode(var.NodeLabel);
                        node.Tag=var;
                        listNode.Nodes.Add(node);
                    }
                }
                this.TreeView1.Nodes[OUTPUTSNODE].Expand();
            }
            catch (Exception e)
            {
                OptQuestEx.ShowException(e);
            }
        }
        #endregion
        /// <summary>
        /// Pads the caption with a space on both sides, so clicking + after "[x]" gives "[x] + ".
        /// </summary>
        private void KeyPadBtn_Click(object sender, System.EventArgs e)
        {
            Button btn = (Button) sender;
            this.InsertTextInExpression(" " + btn.Text + " ");
        }


        /// <summary>
        /// Inserts the function name and an opening parenthesis only, so sqrt gives " sqrt(" and
        /// the user must type the arguments and the closing parenthesis.
        /// </summary>
        private void KeyPadFunctionBtn_Click(object sender, System.EventArgs e)
        {
            Button btn = (Button) sender;
            this.InsertTextInExpression( " " + btn.Text + "(");
        }

        /// <summary>
        /// Validates the current text and updates bLinearExpression and ErrProvider; results are
        /// passed on only through that state, not returned.
        /// </summary>
        protected virtual void CheckExpression()
        {
            //////////////////////////////////////////
            // Skip checking the expression when optimization is in progress.
            EditorWindow activeEditor = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            // While the active editor is an OptimizationEditor with a run in progress, nothing is
            // validated, and ErrProvider and bLinearExpression keep their previous values.
            if (activeEditor != null && activeEditor is OptimizationEditor 
                && ((OptimizationEditor)activeEditor).OptInProgress)
            {
                return ;
            }
            //////////////////////////////////////////
            Constraint cons = new Constraint();

            try
            {
                cons.Expression=Expression;
                cons.NewConstraint = false;

                // An empty expression is marked invalid and non-linear without calling
                // ValidateConstraint, and ErrProvider is left as it was.
                if (cons.Expression.Length == 0)
                {
                    cons.ValidExpression=false;
                    cons.LinearExpression=false;
                    bLinearExpression = cons.LinearExpression;
                    return;
                }
            }
            catch (Exception e)
            {
                OptQuestEx.ShowException(e);
            }

            // The finally block restores the default cursor on every exit path, including the
            // early return after an unexpected exception.
            this.Cursor=Cursors.WaitCursor;
            try
            {
                try
                {
                    m_problem.ValidateConstraint(cons);
                    bLinearExpression = cons.LinearExpression;
                    // remove error messages
                    ErrProvider.SetError(this.ExprTxt, "");
                
                }
                catch (COptQuestException ex)
                {
                    // Validation failures from the OptQuest library become the error text beside
                    // ExprTxt, which the button handlers then read back. bLinearExpression keeps
                    // its old value in this case because the assignment above is skipped.
                    ErrProvider.SetError(this.ExprTxt, ex.Description());
                }
                catch (Exception e)
                {
                    OptQuestEx.ShowException(e);
					return;
                }
            }
            finally
            {
                this.Cursor=Cursors.Default;
            }
        }

        /// <summary>
        /// Virtual so subclasses can show a different set of controls; this version hides the
        /// Maximize and Minimize radio buttons and shows the &lt;=, = and &gt;= keypad buttons.
        /// </summary>
        protected virtual void InitForm()
        {
            try
            {
                MaximizeBtn.Visible = false;
                MinimizeBtn.Visible = false;
                BtnLE.Visible = true;
                BtnEq.Visible = true;
                BtnGE.Visible = true;
            }
            catch (Exception e)
            {
                OptQuestEx.ShowException(e);
            }
        }

        /// <summary>
        /// Order matters here: m_problem must be set before the tree loaders run, and the text must
        /// be in ExprTxt before CheckExpression validates it.
        /// </summary>
        protected virtual void EditObject(string sExpression, ProblemDefinition problem)
        {
            try
            {
                // Only disables BtnCheckExp for an empty start; a non-empty start enables it
                // through ExprTxt_TextChanged when Expression is set below.
                if (sExpression.Length==0)
                    BtnCheckExp.Enabled=false;

                m_problem = problem;
                LoadVariableTree();
                LoadOutputVariableTree();

                // update the expression box
                Expression = sExpression;

                // determine of expression is linear
                CheckExpression();

                // position expression caret at the end (if any it contains)

                int end=this.ExprTxt.Text.Length;
                // Focuses ExprTxt with the caret after the last character, for example position 7
                // for "[a] + 1", so typing continues at the end.
                if (end>0)
                {
                    this.ActiveControl=this.ExprTxt;
                    this.ExprTxt.SelectionStart=end;
                }

                return;
            }
            catch (Exception e)
            {
                OptQuestEx.ShowException(e);
            }
        }

        /// <summary>
        /// Inserts text at the caret by placing it on the clipboard and calling Paste, so any
        /// selected text in ExprTxt is replaced. SetDataObject with copy set to true retries up to
        /// 10 times, 100 ms apart, if the clipboard is busy.
        /// </summary>
        private void InsertTextInExpression(String text)
        {
            object o=new object();
            try
            {
                // The caret is captured before pasting so it can be moved to just after the
                // insert; a caret at 4 with " + " inserted ends at 7.
                int pos=ExprTxt.SelectionStart;
                // The current clipboard contents are kept so they can be put back after the paste.
                o  = Clipboard.GetDataObject();   // Save clipboard

                Clipboard.SetDataObject(text,true,10,100);

                ExprTxt.Paste();
                ExprTxt.SelectionStart = pos + text.Length;
                this.ActiveControl=ExprTxt;

                // Restore old clipboard; an empty one (null under Mono) is emptied again.
                if (o == null) Clipboard.Clear(); else Clipboard.SetDataObject(o);
            }
            catch (Exception e)
            {
                // Any clipboard or paste failure ends here with a message box instead of
                // propagating to the caller.
                String message1 = "other application are using Clipboard.";
                System.Windows.Forms.MessageBox.Show(e.Message + ", " + message1, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Wired to TreeView1.KeyDown but does nothing, so selecting a tree node with the keyboard
        /// inserts no text.
        /// </summary>
        private void TreeView1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
        }
        /// <summary>
        /// A left click on a variable node inserts its BracketedName at the caret, while clicks on
        /// the two root nodes or on empty space do nothing. Membership in Nodes[0] or Nodes[1]
        /// decides whether the Tag is cast to DecisionVariable or OutputVariable, and any exception
        /// is swallowed silently.
        /// </summary>
        private void TreeView1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    TreeNode selectedNode = this.TreeView1.GetNodeAt(e.X,e.Y);
                    if (selectedNode != null)
                    {
                        if (selectedNode == this.TreeView1.Nodes[0] || selectedNode == this.TreeView1.Nodes[1])
                            return;

                        if(this.TreeView1.Nodes[0].Nodes.Contains(selectedNode))
                        {
                            DecisionVariable dv = (DecisionVariable)selectedNode.Tag;
                            InsertTextInExpression(dv.BracketedName);
                        }
                        else if (this.TreeView1.Nodes[1].Nodes.Contains(selectedNode))
                        {
                            OutputVariable ov = (OutputVariable)selectedNode.Tag;
                            InsertTextInExpression(ov.BracketedName);
                        }
                    }
                }
                return;
            }
            catch (System.Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Builds one term per included decision variable, joined by " + ": variables a and b
        /// produce "1 * [a] + 1 * [b]". With none included, an empty string is inserted.
        /// </summary>
        private void SumAllBtn_Click(object sender, System.EventArgs e)
        {
            try
            {
                StringBuilder buf = new StringBuilder();
                bool first=true;
                foreach (DecisionVariable var in m_problem.DecisionVars)
                {
                    if (var.Included)
                    {
                        if (!first)
                            buf.Append(" + ");

                        buf.Append("1 * [" + var.Name + "]");
                        first=false;
                    }
                }

                this.InsertTextInExpression(buf.ToString());
                return;
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }

        /// <summary>
        /// Reads the verdict from ErrProvider after CheckExpression, and blank or whitespace-only
        /// error text counts as valid. If CheckExpression returned early, the text read is whatever
        /// an earlier check left.
        /// </summary>
        private void BtnCheckExp_Click(object sender, System.EventArgs e)
        {
            CheckExpression();
            ResourceManager rm = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
            string error = ErrProvider.GetError(this.ExprTxt);
            error = error.Trim();
            if (error.Length == 0)
            {
                MessageBox.Show(rm.GetString("STR_VALIDEXP"), rm.GetString("STR_VALIDEXPHDR"), 
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                MessageBox.Show(error,rm.GetString("STR_INVALIDEXP"),
                    MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Compares trimmed texts to set m_dirty, so "[a]+1 " against "[a]+1" is not a change. An
        /// invalid expression is reported but does not block OK: DialogResult is set to OK either
        /// way, which closes a modally shown form.
        /// </summary>
        private void BtnOK_Click(object sender, System.EventArgs e)
        {
            if (!String.Equals(m_OriginalExpression.Trim(),ExprTxt.Text.Trim()))
                m_dirty = true;
            else
                m_dirty = false;
            
            CheckExpression();
            ResourceManager rm = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
            string error = ErrProvider.GetError(this.ExprTxt);
            error = error.Trim();
            if (error.Length > 0)
                // it is an invalid expression to be ignored if ok button is hit
                MessageBox.Show(error,rm.GetString("STR_INVALIDEXP"),
                    MessageBoxButtons.OK,MessageBoxIcon.Error);

            this.DialogResult = DialogResult.OK;
}

        /// <summary>
        /// BtnCancel also carries DialogResult.Cancel from the designer, so a modal caller sees
        /// Cancel.
        /// </summary>
        private void BtnCancel_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void MaximizeBtn_CheckedChanged(object sender, System.EventArgs e)
        {
        }

        #region IPropertyEditorProvider Members
        /// <summary>
        /// Editor context from the three-argument constructor; null when the two-argument
        /// constructor was used.
        /// </summary>
        public IPropertyEditor Properties
        {
            get { return m_context; }
        }
        #endregion
        #region IUITypeEditorDlg Members

        public bool IsDirty
        {
            get { return m_dirty; }
        }

        /// <summary>
        /// Returns the raw text, whether or not it passed validation.
        /// </summary>
        public object Value
        {
            get { return ExprTxt.Text; }
        }

        /// <summary>
        /// Required by IUITypeEditorDlg; this dialog has no item selection to apply.
        /// </summary>
        public void SetSelectedItem(string itemTag)
        {
            // Do nothing
        }
        #endregion

        /// <summary>
        /// A multiline box holding only a line break still counts as empty here, which keeps Check
        /// Expression disabled.
        /// </summary>
        private void ExprTxt_TextChanged(object sender, System.EventArgs e)
        {
            if (ExprTxt.Text.Length > 0 && !ExprTxt.Text.Equals("\r\n"))
                BtnCheckExp.Enabled=true;
            else
                BtnCheckExp.Enabled = false;
        }

        /// <summary>
        /// Whether the last successful validation found the expression linear; false after
        /// construction and for an empty expression.
        /// </summary>
        public bool bLinearExpression
        {
            get { return m_bLinearExpression; }
            set { m_bLinearExpression = value; }
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The designer container, which owns ErrProvider, is released only on an explicit
            // dispose.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Controls");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Responses");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ELDENIA.Arena.UI.Visualization.OptExpression));
            this.panel1 = new System.Windows.Forms.Panel();
            this.Panel2 = new System.Windows.Forms.Panel();
            this.TreeView1 = new System.Windows.Forms.TreeView();
            this.BtnDtoR = new System.Windows.Forms.Button();
            this.BtnRtoD = new System.Windows.Forms.Button();
            this.BtnGE = new System.Windows.Forms.Button();
            this.BtnEq = new System.Windows.Forms.Button();
            this.BtnLE = new System.Windows.Forms.Button();
            this.BtnAtan2 = new System.Windows.Forms.Button();
            this.BtnAtan = new System.Windows.Forms.Button();
            this.BtnAcos = new System.Windows.Forms.Button();
            this.BtnAsin = new System.Windows.Forms.Button();
            this.BtnTanh = new System.Windows.Forms.Button();
            this.BtnCosh = new System.Windows.Forms.Button();
            this.BtnSinh = new System.Windows.Forms.Button();
            this.BtnTan = new System.Windows.Forms.Button();
            this.BtnCos = new System.Windows.Forms.Button();
            this.BtnSin = new System.Windows.Forms.Button();
            this.BtnCeil = new System.Windows.Forms.Button();
            this.BtnE = new System.Windows.Forms.Button();
            this.BtnFloor = new System.Windows.Forms.Button();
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
            this.panel3 = new System.Windows.Forms.Panel();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.BtnOK = new System.Windows.Forms.Button();
            this.ExprTxt = new System.Windows.Forms.TextBox();
            this.ExpLbl = new System.Windows.Forms.Label();
            this.BtnCheckExp = new System.Windows.Forms.Button();
            this.MaximizeBtn = new System.Windows.Forms.RadioButton();
            this.MinimizeBtn = new System.Windows.Forms.RadioButton();
            this.ErrProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.panel1.SuspendLayout();
            this.Panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ErrProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.Panel2);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(585, 464);
            this.panel1.TabIndex = 0;
            // 
            // Panel2
            // 
            this.Panel2.BackColor = System.Drawing.Color.Transparent;
            this.Panel2.Controls.Add(this.TreeView1);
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
            this.Panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Panel2.Location = new System.Drawing.Point(0, 0);
            this.Panel2.Name = "Panel2";
            this.Panel2.Size = new System.Drawing.Size(585, 333);
            this.Panel2.TabIndex = 11;
            // 
            // TreeView1
            // 
            this.TreeView1.Dock = System.Windows.Forms.DockStyle.Left;
            this.TreeView1.Indent = 19;
            this.TreeView1.ItemHeight = 16;
            this.TreeView1.Location = new System.Drawing.Point(0, 0);
            this.TreeView1.Name = "TreeView1";
            treeNode1.Name = "";
            treeNode1.Text = "Controls";
            treeNode2.Name = "";
            treeNode2.Text = "Responses";
            this.TreeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
                                                                                  treeNode1,
                                                                                  treeNode2});
            this.TreeView1.Size = new System.Drawing.Size(429, 333);
            this.TreeView1.Sorted = true;
            this.TreeView1.TabIndex = 70;
            this.TreeView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TreeView1_KeyDown);
            this.TreeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TreeView1_MouseDown);
            // 
            // BtnDtoR
            // 
            this.BtnDtoR.BackColor = System.Drawing.SystemColors.Control;
            this.BtnDtoR.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnDtoR.Location = new System.Drawing.Point(446, 250);
            this.BtnDtoR.Name = "BtnDtoR";
            this.BtnDtoR.Size = new System.Drawing.Size(40, 24);
            this.BtnDtoR.TabIndex = 69;
            this.BtnDtoR.Text = "DtoR";
            this.BtnDtoR.UseVisualStyleBackColor = false;
            this.BtnDtoR.Click += new System.EventHandler(this.KeyPadFunctionBtn_Click);
            // 
            // BtnRtoD
            // 
            this.BtnRtoD.BackColor = System.Drawing.SystemColors.Control;
            this.BtnRtoD.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnRtoD.Location = new System.Drawing.Point(490, 250);
            this.BtnRtoD.Name = "BtnRtoD";
            this.BtnRtoD.Size = new System.Drawing.Size(40, 24);
            this.BtnRtoD.TabIndex = 68;
            this.BtnRtoD.Text = "RtoD";
            this.BtnRtoD.UseVisualStyleBackColor = false;
            this.BtnRtoD.Click += new System.EventHandler(this.KeyPadFunctionBtn_Click);
            // 
            // BtnGE
            // 
            this.BtnGE.BackColor = System.Drawing.SystemColors.Control;
            this.BtnGE.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnGE.Location = new System.Drawing.Point(534, 275);
            this.BtnGE.Name = "BtnGE";
            this.BtnGE.Size = new System.Drawing.Size(40, 24);
            this.BtnGE.TabIndex = 67;
            this.BtnGE.Text = ">=";
            this.BtnGE.UseVisualStyleBackColor = false;
            this.BtnGE.Click += new System.EventHandler(this.KeyPadBtn_Click);
            // 
            // BtnEq
            // 
            this.BtnEq.BackColor = System.Drawing.SystemColors.Control;
            this.BtnEq.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnEq.Location = new System.Drawing.Point(490, 275);
            this.BtnEq.Name = "BtnEq";
            this.BtnEq.Size = new System.Drawing.Size(40, 24);
            this.BtnEq.TabIndex = 66;
            this.BtnEq.Text = "=";
            this.BtnEq.UseVisualStyleBackColor = false;
            this.BtnEq.Click += new System.EventHandler(this.KeyPadBtn_Click);
            // 
            // BtnLE
            // 
            this.BtnLE.BackColor = System.Drawing.SystemColors.Control;
            this.BtnLE.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnLE.Location = new System.Drawing.Point(446, 275);
            this.BtnLE.Name = "BtnLE";
            this.BtnLE.Size = new System.Drawing.Size(40, 24);
            this.BtnLE.TabIndex = 65;
            this.BtnLE.Text = "<=";
            this.BtnLE.UseVisualStyleBackColor = false;
            this.BtnLE.Click += new System.EventHandler(this.KeyPadBtn_Click);
            // 
            // BtnAtan2
            // 
            this.BtnAtan2.BackColor = System.Drawing.SystemColors.Control;
            this.BtnAtan2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnAtan2.Location = new System.Drawing.Point(534, 250);
            this.BtnAtan2.Name = "BtnAtan2";
            this.BtnAtan2.Size = new System.Drawing.Size(40, 24);
            this.BtnAtan2.TabIndex = 64;
            this.BtnAtan2.Text = "atan2";
            this.BtnAtan2.UseVisualStyleBackColor = false;
            this.BtnAtan2.Click += new System.EventHandler(this.KeyPadFunctionBtn_Click);
            // 
            // BtnAtan
            // 
            this.BtnAtan.BackColor = System.Drawing.SystemColors.Control;
            this.BtnAtan.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnAtan.Location = new System.Drawing.Point(534, 224);
            this.BtnAtan.Name = "BtnAtan";
            this.BtnAtan.Size = new System.Drawing.Size(40, 24);
            this.BtnAtan.TabIndex = 63;
            this.BtnAtan.Text = "atan";
            this.BtnAtan.UseVisualStyleBackColor = false;
            this.BtnAtan.Click += new System.EventHandler(this.KeyPadFunctionBtn_Click);
            // 
            // BtnAcos
            // 
            this.BtnAcos.BackColor = System.Drawing.SystemColors.Control;
            this.BtnAcos.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnAcos.Location = new System.Drawing.Point(490, 224);
            this.BtnAcos.Name = "BtnAcos";
            this.BtnAcos.Size = new System.Drawing.Size(40, 24);
            this.BtnAcos.TabIndex = 62;
            this.BtnAcos.Text = "acos";
            this.BtnAcos.UseVisualStyleBackColor = false;
            this.BtnAcos.Click += new System.EventHandler(this.KeyPadFunctionBtn_Click);
            // 
            // BtnAsin
            // 
            this.BtnAsin.BackColor = System.Drawing.SystemColors.Control;
            this.BtnAsin.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnAsin.Location = new System.Drawing.Point(446, 224);
            this.BtnAsin.Name = "BtnAsin";
            this.BtnAsin.Size = new System.Drawing.Size(40, 24);
            this.BtnAsin.TabIndex = 61;
            this.BtnAsin.Text = "asin";
            this.BtnAsin.UseVisualStyleBackColor = false;
            this.BtnAsin.Click += new System.EventHandler(this.KeyPadFunctionBtn_Click);
            // 
            // BtnTanh
            // 
            this.BtnTanh.BackColor = System.Drawing.SystemColors.Control;
            this.BtnTanh.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnTanh.Location = new System.Drawing.Point(534, 198);
            this.BtnTanh.Name = "BtnTanh";
            this.BtnTanh.Size = new System.Drawing.Size(40, 24);
            this.BtnTanh.TabIndex = 60;
            this.BtnTanh.Text = "tanh";
            this.BtnTanh.UseVisualStyleBackColor = false;
            this.BtnTanh.Click += new System.EventHandler(this.KeyPadFunctionBtn_Click);
            // 
            // BtnCosh
            // 
            this.BtnCosh.BackColor = System.Drawing.SystemColors.Control;
            this.BtnCosh.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnCosh.Location = new System.Drawing.Point(490, 198);
            this.BtnCosh.Name = "BtnCosh";
            this.BtnCosh.Size = new System.Drawing.Size(40, 24);
            this.BtnCosh.TabIndex = 59;
            this.BtnCosh.Text = "cosh";
            this.BtnCosh.UseVisualStyleBackColor = false;
            this.BtnCosh.Click += new System.EventHandler(this.KeyPadFunctionBtn_Click);
            // 
            // BtnSinh
            // 
            this.BtnSinh.BackColor = System.Drawing.SystemColors.Control;
            this.BtnSinh.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnSinh.Location = new System.Drawing.Point(446, 198);
            this.BtnSinh.Name = "BtnSinh";
            this.BtnSinh.Size = new System.Drawing.Size(40, 24);
            this.BtnSinh.TabIndex = 58;
            this.BtnSinh.Text = "sinh";
            this.BtnSinh.UseVisualStyleBackColor = false;
            this.BtnSinh.Click += new System.EventHandler(this.KeyPadFunctionBtn_Click);
            // 
            // BtnTan
            // 
            this.BtnTan.BackColor = System.Drawing.SystemColors.Control;
            this.BtnTan.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnTan.Location = new System.Drawing.Point(534, 172);
            this.BtnTan.Name = "BtnTan";
            this.BtnTan.Size = new System.Drawing.Size(40, 24);
            this.BtnTan.TabIndex = 57;
            this.BtnTan.Text = "tan";
            this.BtnTan.UseVisualStyleBackColor = false;
            this.BtnTan.Click += new System.EventHandler(this.KeyPadFunctionBtn_Click);
            // 
            // BtnCos
            // 
            this.BtnCos.BackColor = System.Drawing.SystemColors.Control;
            this.BtnCos.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnCos.Location = new System.Drawing.Point(490, 172);
            this.BtnCos.Name = "BtnCos";
            this.BtnCos.Size = new System.Drawing.Size(40, 24);
            this.BtnCos.TabIndex = 56;
            this.BtnCos.Text = "cos";
            this.BtnCos.UseVisualStyleBackColor = false;
            this.BtnCos.Click += new System.EventHandler(this.KeyPadFunctionBtn_Click);
            // 
            // BtnSin
            // 
            this.BtnSin.BackColor = System.Drawing.SystemColors.Control;
            this.BtnSin.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnSin.Location = new System.Drawing.Point(446, 172);
            this.BtnSin.Name = "BtnSin";
            this.BtnSin.Size = new System.Drawing.Size(40, 24);
            this.BtnSin.TabIndex = 55;
            this.BtnSin.Text = "sin";
            this.BtnSin.UseVisualStyleBackColor = false;
            this.BtnSin.Click += new System.EventHandler(this.KeyPadFunctionBtn_Click);
            // 
            // BtnCeil
            // 
            this.BtnCeil.BackColor = System.Drawing.SystemColors.Control;
            this.BtnCeil.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnCeil.Location = new System.Drawing.Point(534, 141);
            this.BtnCeil.Name = "BtnCeil";
            this.BtnCeil.Size = new System.Drawing.Size(40, 24);
            this.BtnCeil.TabIndex = 54;
            this.BtnCeil.Text = "ceil";
            this.BtnCeil.UseVisualStyleBackColor = false;
            this.BtnCeil.Click += new System.EventHandler(this.KeyPadFunctionBtn_Click);
            // 
            // BtnE
            // 
            this.BtnE.BackColor = System.Drawing.SystemColors.Control;
            this.BtnE.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnE.Location = new System.Drawing.Point(446, 141);
            this.BtnE.Name = "BtnE";
            this.BtnE.Size = new System.Drawing.Size(40, 24);
            this.BtnE.TabIndex = 53;
            this.BtnE.Text = "e";
            this.BtnE.UseVisualStyleBackColor = false;
            this.BtnE.Click += new System.EventHandler(this.KeyPadBtn_Click);
            // 
            // BtnFloor
            // 
            this.BtnFloor.BackColor = System.Drawing.SystemColors.Control;
            this.BtnFloor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnFloor.Location = new System.Drawing.Point(534, 113);
            this.BtnFloor.Name = "BtnFloor";
            this.BtnFloor.Size = new System.Drawing.Size(40, 24);
            this.BtnFloor.TabIndex = 52;
            this.BtnFloor.Text = "floor";
            this.BtnFloor.UseVisualStyleBackColor = false;
            this.BtnFloor.Click += new System.EventHandler(this.KeyPadFunctionBtn_Click);
            // 
            // BtnMod
            // 
            this.BtnMod.BackColor = System.Drawing.SystemColors.Control;
            this.BtnMod.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnMod.Location = new System.Drawing.Point(490, 141);
            this.BtnMod.Name = "BtnMod";
            this.BtnMod.Size = new System.Drawing.Size(40, 24);
            this.BtnMod.TabIndex = 51;
            this.BtnMod.Text = "fmod";
            this.BtnMod.UseVisualStyleBackColor = false;
            this.BtnMod.Click += new System.EventHandler(this.KeyPadFunctionBtn_Click);
            // 
            // BtnRand
            // 
            this.BtnRand.BackColor = System.Drawing.SystemColors.Control;
            this.BtnRand.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnRand.Location = new System.Drawing.Point(490, 113);
            this.BtnRand.Name = "BtnRand";
            this.BtnRand.Size = new System.Drawing.Size(40, 24);
            this.BtnRand.TabIndex = 50;
            this.BtnRand.Text = "rand";
            this.BtnRand.UseVisualStyleBackColor = false;
            this.BtnRand.Click += new System.EventHandler(this.KeyPadFunctionBtn_Click);
            // 
            // BtnPi
            // 
            this.BtnPi.BackColor = System.Drawing.SystemColors.Control;
            this.BtnPi.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnPi.Location = new System.Drawing.Point(446, 113);
            this.BtnPi.Name = "BtnPi";
            this.BtnPi.Size = new System.Drawing.Size(40, 24);
            this.BtnPi.TabIndex = 49;
            this.BtnPi.Text = "pi";
            this.BtnPi.UseVisualStyleBackColor = false;
            this.BtnPi.Click += new System.EventHandler(this.KeyPadBtn_Click);
            // 
            // BtnMax
            // 
            this.BtnMax.BackColor = System.Drawing.SystemColors.Control;
            this.BtnMax.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnMax.Location = new System.Drawing.Point(534, 33);
            this.BtnMax.Name = "BtnMax";
            this.BtnMax.Size = new System.Drawing.Size(40, 24);
            this.BtnMax.TabIndex = 48;
            this.BtnMax.Text = "max";
            this.BtnMax.UseVisualStyleBackColor = false;
            this.BtnMax.Click += new System.EventHandler(this.KeyPadFunctionBtn_Click);
            // 
            // BtnAbs
            // 
            this.BtnAbs.BackColor = System.Drawing.SystemColors.Control;
            this.BtnAbs.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnAbs.Location = new System.Drawing.Point(534, 87);
            this.BtnAbs.Name = "BtnAbs";
            this.BtnAbs.Size = new System.Drawing.Size(40, 24);
            this.BtnAbs.TabIndex = 47;
            this.BtnAbs.Text = "abs";
            this.BtnAbs.UseVisualStyleBackColor = false;
            this.BtnAbs.Click += new System.EventHandler(this.KeyPadFunctionBtn_Click);
            // 
            // BtnExp
            // 
            this.BtnExp.BackColor = System.Drawing.SystemColors.Control;
            this.BtnExp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnExp.Location = new System.Drawing.Point(490, 87);
            this.BtnExp.Name = "BtnExp";
            this.BtnExp.Size = new System.Drawing.Size(40, 24);
            this.BtnExp.TabIndex = 46;
            this.BtnExp.Text = "exp";
            this.BtnExp.UseVisualStyleBackColor = false;
            this.BtnExp.Click += new System.EventHandler(this.KeyPadFunctionBtn_Click);
            // 
            // BtnPow
            // 
            this.BtnPow.BackColor = System.Drawing.SystemColors.Control;
            this.BtnPow.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnPow.Location = new System.Drawing.Point(446, 87);
            this.BtnPow.Name = "BtnPow";
            this.BtnPow.Size = new System.Drawing.Size(40, 24);
            this.BtnPow.TabIndex = 45;
            this.BtnPow.Text = "pow";
            this.BtnPow.UseVisualStyleBackColor = false;
            this.BtnPow.Click += new System.EventHandler(this.KeyPadFunctionBtn_Click);
            // 
            // BtnMin
            // 
            this.BtnMin.BackColor = System.Drawing.SystemColors.Control;
            this.BtnMin.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnMin.Location = new System.Drawing.Point(534, 7);
            this.BtnMin.Name = "BtnMin";
            this.BtnMin.Size = new System.Drawing.Size(40, 24);
            this.BtnMin.TabIndex = 44;
            this.BtnMin.Text = "min";
            this.BtnMin.UseVisualStyleBackColor = false;
            this.BtnMin.Click += new System.EventHandler(this.KeyPadFunctionBtn_Click);
            // 
            // BtnLog10
            // 
            this.BtnLog10.BackColor = System.Drawing.SystemColors.Control;
            this.BtnLog10.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnLog10.Location = new System.Drawing.Point(534, 59);
            this.BtnLog10.Name = "BtnLog10";
            this.BtnLog10.Size = new System.Drawing.Size(40, 24);
            this.BtnLog10.TabIndex = 43;
            this.BtnLog10.Text = "log10";
            this.BtnLog10.UseVisualStyleBackColor = false;
            this.BtnLog10.Click += new System.EventHandler(this.KeyPadFunctionBtn_Click);
            // 
            // BtnLog
            // 
            this.BtnLog.BackColor = System.Drawing.SystemColors.Control;
            this.BtnLog.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnLog.Location = new System.Drawing.Point(490, 59);
            this.BtnLog.Name = "BtnLog";
            this.BtnLog.Size = new System.Drawing.Size(40, 24);
            this.BtnLog.TabIndex = 42;
            this.BtnLog.Text = "log";
            this.BtnLog.UseVisualStyleBackColor = false;
            this.BtnLog.Click += new System.EventHandler(this.KeyPadFunctionBtn_Click);
            // 
            // BtnSqrt
            // 
            this.BtnSqrt.BackColor = System.Drawing.SystemColors.Control;
            this.BtnSqrt.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnSqrt.Location = new System.Drawing.Point(446, 59);
            this.BtnSqrt.Name = "BtnSqrt";
            this.BtnSqrt.Size = new System.Drawing.Size(40, 24);
            this.BtnSqrt.TabIndex = 41;
            this.BtnSqrt.Text = "sqrt";
            this.BtnSqrt.UseVisualStyleBackColor = false;
            this.BtnSqrt.Click += new System.EventHandler(this.KeyPadFunctionBtn_Click);
            // 
            // BtnDiv
            // 
            this.BtnDiv.BackColor = System.Drawing.SystemColors.Control;
            this.BtnDiv.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnDiv.Location = new System.Drawing.Point(490, 33);
            this.BtnDiv.Name = "BtnDiv";
            this.BtnDiv.Size = new System.Drawing.Size(40, 24);
            this.BtnDiv.TabIndex = 40;
            this.BtnDiv.Text = "/";
            this.BtnDiv.UseVisualStyleBackColor = false;
            this.BtnDiv.Click += new System.EventHandler(this.KeyPadBtn_Click);
            // 
            // BtnMult
            // 
            this.BtnMult.BackColor = System.Drawing.SystemColors.Control;
            this.BtnMult.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnMult.Location = new System.Drawing.Point(490, 7);
            this.BtnMult.Name = "BtnMult";
            this.BtnMult.Size = new System.Drawing.Size(40, 24);
            this.BtnMult.TabIndex = 39;
            this.BtnMult.Text = "*";
            this.BtnMult.UseVisualStyleBackColor = false;
            this.BtnMult.Click += new System.EventHandler(this.KeyPadBtn_Click);
            // 
            // BtnMinus
            // 
            this.BtnMinus.BackColor = System.Drawing.SystemColors.Control;
            this.BtnMinus.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnMinus.Location = new System.Drawing.Point(446, 33);
            this.BtnMinus.Name = "BtnMinus";
            this.BtnMinus.Size = new System.Drawing.Size(40, 24);
            this.BtnMinus.TabIndex = 38;
            this.BtnMinus.Text = "-";
            this.BtnMinus.UseVisualStyleBackColor = false;
            this.BtnMinus.Click += new System.EventHandler(this.KeyPadBtn_Click);
            // 
            // BtnPlus
            // 
            this.BtnPlus.BackColor = System.Drawing.SystemColors.Control;
            this.BtnPlus.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnPlus.Location = new System.Drawing.Point(446, 7);
            this.BtnPlus.Name = "BtnPlus";
            this.BtnPlus.Size = new System.Drawing.Size(40, 24);
            this.BtnPlus.TabIndex = 37;
            this.BtnPlus.Text = "+";
            this.BtnPlus.UseVisualStyleBackColor = false;
            this.BtnPlus.Click += new System.EventHandler(this.KeyPadBtn_Click);
            // 
            // SumAllBtn
            // 
            this.SumAllBtn.BackColor = System.Drawing.SystemColors.Control;
            this.SumAllBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.SumAllBtn.Location = new System.Drawing.Point(446, 301);
            this.SumAllBtn.Name = "SumAllBtn";
            this.SumAllBtn.Size = new System.Drawing.Size(128, 24);
            this.SumAllBtn.TabIndex = 4;
            this.SumAllBtn.Text = "Sum All Controls";
            this.SumAllBtn.UseVisualStyleBackColor = false;
            this.SumAllBtn.Click += new System.EventHandler(this.SumAllBtn_Click);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.Transparent;
            this.panel3.Controls.Add(this.BtnCancel);
            this.panel3.Controls.Add(this.BtnOK);
            this.panel3.Controls.Add(this.ExprTxt);
            this.panel3.Controls.Add(this.ExpLbl);
            this.panel3.Controls.Add(this.BtnCheckExp);
            this.panel3.Controls.Add(this.MaximizeBtn);
            this.panel3.Controls.Add(this.MinimizeBtn);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 333);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(585, 131);
            this.panel3.TabIndex = 10;
            // 
            // BtnCancel
            // 
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnCancel.Location = new System.Drawing.Point(494, 98);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(75, 25);
            this.BtnCancel.TabIndex = 40;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = false;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // BtnOK
            // 
            this.BtnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnOK.BackColor = System.Drawing.SystemColors.Control;
            this.BtnOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnOK.Location = new System.Drawing.Point(406, 98);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(75, 25);
            this.BtnOK.TabIndex = 39;
            this.BtnOK.Text = "OK";
            this.BtnOK.UseVisualStyleBackColor = false;
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // ExprTxt
            // 
            this.ExprTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.ExprTxt.Location = new System.Drawing.Point(16, 29);
            this.ExprTxt.Multiline = true;
            this.ExprTxt.Name = "ExprTxt";
            this.ExprTxt.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.ExprTxt.Size = new System.Drawing.Size(557, 26);
            this.ExprTxt.TabIndex = 3;
            this.ExprTxt.TextChanged += new System.EventHandler(this.ExprTxt_TextChanged);
            // 
            // ExpLbl
            // 
            this.ExpLbl.BackColor = System.Drawing.Color.Transparent;
            this.ExpLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ExpLbl.Location = new System.Drawing.Point(13, 10);
            this.ExpLbl.Name = "ExpLbl";
            this.ExpLbl.Size = new System.Drawing.Size(80, 16);
            this.ExpLbl.TabIndex = 16;
            this.ExpLbl.Text = "Expression";
            // 
            // BtnCheckExp
            // 
            this.BtnCheckExp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnCheckExp.BackColor = System.Drawing.SystemColors.Control;
            this.BtnCheckExp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnCheckExp.Location = new System.Drawing.Point(16, 98);
            this.BtnCheckExp.Name = "BtnCheckExp";
            this.BtnCheckExp.Size = new System.Drawing.Size(112, 25);
            this.BtnCheckExp.TabIndex = 4;
            this.BtnCheckExp.Text = "Check Expression";
            this.BtnCheckExp.UseVisualStyleBackColor = false;
            this.BtnCheckExp.Click += new System.EventHandler(this.BtnCheckExp_Click);
            // 
            // MaximizeBtn
            // 
            this.MaximizeBtn.BackColor = System.Drawing.Color.Transparent;
            this.MaximizeBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.MaximizeBtn.Location = new System.Drawing.Point(18, 64);
            this.MaximizeBtn.Name = "MaximizeBtn";
            this.MaximizeBtn.Size = new System.Drawing.Size(72, 24);
            this.MaximizeBtn.TabIndex = 37;
            this.MaximizeBtn.Text = "Maximize";
            this.MaximizeBtn.UseVisualStyleBackColor = false;
            this.MaximizeBtn.CheckedChanged += new System.EventHandler(this.MaximizeBtn_CheckedChanged);
            // 
            // MinimizeBtn
            // 
            this.MinimizeBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.MinimizeBtn.Location = new System.Drawing.Point(115, 64);
            this.MinimizeBtn.Name = "MinimizeBtn";
            this.MinimizeBtn.Size = new System.Drawing.Size(72, 24);
            this.MinimizeBtn.TabIndex = 38;
            this.MinimizeBtn.Text = "Minimize";
            this.MinimizeBtn.CheckedChanged += new System.EventHandler(this.MaximizeBtn_CheckedChanged);
            // 
            // ErrProvider
            // 
            this.ErrProvider.ContainerControl = this;
            this.ErrProvider.DataMember = "";
            this.ErrProvider.Icon = ((System.Drawing.Icon)(resources.GetObject("ErrProvider.Icon")));
            // 
            // OptExpression
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(585, 464);
            this.Controls.Add(this.panel1);
            this.Name = "OptExpression";
            this.Text = "OptExpression";
            this.panel1.ResumeLayout(false);
            this.Panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ErrProvider)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
