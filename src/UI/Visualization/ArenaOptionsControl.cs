/*
 * Shows and edits the stop, replication and solution-log settings held in an Options object,
 * inside a host form of type OptimizationEditor. The Options instance must be assigned through
 * OptOptions before the control loads. OnLoad copies it into the controls, replaces some captions
 * with strings from the MyStrings resource set, and sizes the control to the parent's ChildSize.
 * CheckOptions marks bad input with the ErrorProvider and sets Options.Valid; it runs on
 * activation and when the replication or log-file fields lose focus. SaveOptions writes the
 * control values back into the same Options object, and the Optimize button calls it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Resources;

namespace ELDENIA.Arena.UI.Visualization{
    public class ArenaOptionsControl:UserControl, ControlForm, IOptionsForm, IResizableForm{

        /// <summary>
        /// Options object shared by EditOptions (which reads it), CheckOptions (which sets Valid)
        /// and SaveOptions (which writes it); it stays null until OptOptions is assigned.
        /// </summary>
        private Options _options;
        #region " Windows Form Designer generated code "
        public ArenaOptionsControl(){
            InitializeComponent();
            // Captions are first taken from the application resource reader; on load, InitForm
            // replaces six of them with strings from the MyStrings resource set.
            LabelTitle.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString(string.Empty, "General.Options");
            ChkSuggestedSols.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString(string.Empty, "ArenaOptionsControl.ChkSuggestedSols.Text");
            LblTolerance.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString(string.Empty, "General.Tolerance");
            LblToleranceDescr.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString(string.Empty, "ArenaOptionsControl.LblToleranceDescr.Text");
            GroupPrecision.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString(string.Empty, "ArenaOptionsControl.GroupPrecision.Text");
            LBLCIPct.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString(string.Empty, "ArenaOptionsControl.LBLCIPct.Text");
            LblMaxReps.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString(string.Empty, "ArenaOptionsControl.LblMaxReps.Text");
            LblMinReps.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString(string.Empty, "ArenaOptionsControl.LblMinReps.Text");
            RadioVaryReps.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString(string.Empty, "ArenaOptionsControl.RadioVaryReps.Text");
            RadioFixedReps.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString(string.Empty, "ArenaOptionsControl.RadioFixedReps.Text");
            ChkAutomaticStop.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString(string.Empty, "ArenaOptionsControl.ChkAutomaticStop.Text");
            BtnOptimize.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString(string.Empty, "General.Optimize");
            ChkNumIterations.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString(string.Empty, "ArenaOptionsControl.ChkNumIterations.Text");
            ChkManualStop.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString(string.Empty, "ArenaOptionsControl.ChkManualStop.Text");
            BtnBrowse.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString(string.Empty, "General.BrowseButton");
            LblLogFile.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString(string.Empty, "ArenaOptionsControl.LblLogFile.Text");
            GroupTolerance.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString(string.Empty, "General.Tolerance");
            GroupStopOpts.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString(string.Empty, "ArenaOptionsControl.GroupStopOpts.Text");



        }
        public virtual void Activate(){
            // Runs the same refresh as OptionsForm_Activated, so the host can update the
            // suggested-solutions checkbox and the error marks whenever it shows this control.
            OptionsForm_Activated(this, EventArgs.Empty);
        }
        //UserControl overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing){
            if (disposing){
                if (!(components == null)){
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.
        //Do not modify it using the code editor.
        internal Label LabelTitle;
        internal CheckBox ChkSuggestedSols;
        internal Label LblTolerance;
        internal NumericUpDown NumIterations;
        internal Label LblToleranceDescr;
        internal GroupBox GroupPrecision;
        internal NumericUpDown NumCIPct;
        internal NumericUpDown NumMaxReps;
        internal NumericUpDown NumMinReps;
        internal NumericUpDown NumFixedReps;
        internal Label LBLCIPct;
        internal Label LblMaxReps;
        internal Label LblMinReps;
        internal RadioButton RadioVaryReps;
        internal RadioButton RadioFixedReps;
        internal CheckBox ChkAutomaticStop;
        internal Button BtnOptimize;
        internal CheckBox ChkNumIterations;
        internal CheckBox ChkManualStop;
        internal Button BtnBrowse;
        internal ToolTip ToolTip1;
        internal ErrorProvider ErrProvider;
        internal TextBox TextSolutionsFile;
        internal Label LblLogFile;
        internal GroupBox GroupTolerance;
        internal GroupBox GroupStopOpts;
        private NumericEditBox numericEditBox1;
        /// <summary>
        /// Sets the defaults seen before EditOptions runs: 100 iterations (range 1 to 1,000,000),
        /// fixed mode with 3 replications, minimum 3 and maximum 6 replications, a confidence
        /// percent of 10, and the iteration-count stop checked.
        /// </summary>
        private void InitializeComponent(){
            this.components = new System.ComponentModel.Container();
            this.LabelTitle = new System.Windows.Forms.Label();
            this.ChkSuggestedSols = new System.Windows.Forms.CheckBox();
            this.LblTolerance = new System.Windows.Forms.Label();
            this.NumIterations = new System.Windows.Forms.NumericUpDown();
            this.LblToleranceDescr = new System.Windows.Forms.Label();
            this.GroupPrecision = new System.Windows.Forms.GroupBox();
            this.NumCIPct = new System.Windows.Forms.NumericUpDown();
            this.NumMaxReps = new System.Windows.Forms.NumericUpDown();
            this.NumMinReps = new System.Windows.Forms.NumericUpDown();
            this.NumFixedReps = new System.Windows.Forms.NumericUpDown();
            this.LBLCIPct = new System.Windows.Forms.Label();
            this.LblMaxReps = new System.Windows.Forms.Label();
            this.LblMinReps = new System.Windows.Forms.Label();
            this.RadioVaryReps = new System.Windows.Forms.RadioButton();
            this.RadioFixedReps = new System.Windows.Forms.RadioButton();
            this.ChkAutomaticStop = new System.Windows.Forms.CheckBox();
            this.BtnOptimize = new System.Windows.Forms.Button();
            this.ChkNumIterations = new System.Windows.Forms.CheckBox();
            this.ChkManualStop = new System.Windows.Forms.CheckBox();
            this.BtnBrowse = new System.Windows.Forms.Button();
            this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.ErrProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.TextSolutionsFile = new System.Windows.Forms.TextBox();
            this.LblLogFile = new System.Windows.Forms.Label();
            this.GroupTolerance = new System.Windows.Forms.GroupBox();
            this.numericEditBox1 = new NumericEditBox(this.components);
            this.GroupStopOpts = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.NumIterations)).BeginInit();
            this.GroupPrecision.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NumCIPct)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumMaxReps)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumMinReps)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumFixedReps)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ErrProvider)).BeginInit();
            this.GroupTolerance.SuspendLayout();
            this.GroupStopOpts.SuspendLayout();
            this.SuspendLayout();
            // 
            // LabelTitle
            // 
            this.LabelTitle.BackColor = System.Drawing.Color.Transparent;
            this.LabelTitle.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
            this.LabelTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LabelTitle.Location = new System.Drawing.Point(8, 7);
            this.LabelTitle.Name = "LabelTitle";
            this.LabelTitle.Size = new System.Drawing.Size(280, 24);
            this.LabelTitle.TabIndex = 30;
            this.LabelTitle.Text = "Options";
            // 
            // ChkSuggestedSols
            // 
            this.ChkSuggestedSols.Location = new System.Drawing.Point(32, 96);
            this.ChkSuggestedSols.Name = "ChkSuggestedSols";
            this.ChkSuggestedSols.Size = new System.Drawing.Size(208, 24);
            this.ChkSuggestedSols.TabIndex = 10;
            this.ChkSuggestedSols.Text = "Run only suggested solutions";
            // 
            // LblTolerance
            // 
            this.LblTolerance.BackColor = System.Drawing.Color.Transparent;
            this.LblTolerance.Location = new System.Drawing.Point(32, 48);
            this.LblTolerance.Name = "LblTolerance";
            this.LblTolerance.Size = new System.Drawing.Size(64, 24);
            this.LblTolerance.TabIndex = 8;
            this.LblTolerance.Text = "Tolerance";
            // 
            // NumIterations
            // 
            this.NumIterations.Location = new System.Drawing.Point(176, 24);
            this.NumIterations.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.NumIterations.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.NumIterations.Name = "NumIterations";
            this.NumIterations.Size = new System.Drawing.Size(64, 20);
            this.NumIterations.TabIndex = 9;
            this.NumIterations.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.NumIterations.ThousandsSeparator = true;
            this.NumIterations.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // LblToleranceDescr
            // 
            this.LblToleranceDescr.BackColor = System.Drawing.Color.Transparent;
            this.LblToleranceDescr.Location = new System.Drawing.Point(16, 24);
            this.LblToleranceDescr.Name = "LblToleranceDescr";
            this.LblToleranceDescr.Size = new System.Drawing.Size(368, 24);
            this.LblToleranceDescr.TabIndex = 7;
            this.LblToleranceDescr.Text = "The tolerance value is used to determine when two solutions are equal.";
            // 
            // GroupPrecision
            // 
            this.GroupPrecision.BackColor = System.Drawing.Color.Transparent;
            this.GroupPrecision.Controls.Add(this.NumCIPct);
            this.GroupPrecision.Controls.Add(this.NumMaxReps);
            this.GroupPrecision.Controls.Add(this.NumMinReps);
            this.GroupPrecision.Controls.Add(this.NumFixedReps);
            this.GroupPrecision.Controls.Add(this.LBLCIPct);
            this.GroupPrecision.Controls.Add(this.LblMaxReps);
            this.GroupPrecision.Controls.Add(this.LblMinReps);
            this.GroupPrecision.Controls.Add(this.RadioVaryReps);
            this.GroupPrecision.Controls.Add(this.RadioFixedReps);
            this.GroupPrecision.Location = new System.Drawing.Point(13, 263);
            this.GroupPrecision.Name = "GroupPrecision";
            this.GroupPrecision.Size = new System.Drawing.Size(432, 160);
            this.GroupPrecision.TabIndex = 28;
            this.GroupPrecision.TabStop = false;
            this.GroupPrecision.Text = "Replications per Simulation";
            // 
            // NumCIPct
            // 
            this.NumCIPct.Location = new System.Drawing.Point(288, 128);
            this.NumCIPct.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.NumCIPct.Name = "NumCIPct";
            this.NumCIPct.Size = new System.Drawing.Size(60, 20);
            this.NumCIPct.TabIndex = 22;
            this.NumCIPct.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.NumCIPct.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // NumMaxReps
            // 
            this.NumMaxReps.Location = new System.Drawing.Point(172, 104);
            this.NumMaxReps.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.NumMaxReps.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.NumMaxReps.Name = "NumMaxReps";
            this.NumMaxReps.Size = new System.Drawing.Size(60, 20);
            this.NumMaxReps.TabIndex = 21;
            this.NumMaxReps.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.NumMaxReps.ThousandsSeparator = true;
            this.NumMaxReps.Value = new decimal(new int[] {
            6,
            0,
            0,
            0});
            // 
            // NumMinReps
            // 
            this.NumMinReps.Location = new System.Drawing.Point(172, 72);
            this.NumMinReps.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.NumMinReps.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.NumMinReps.Name = "NumMinReps";
            this.NumMinReps.Size = new System.Drawing.Size(60, 20);
            this.NumMinReps.TabIndex = 20;
            this.NumMinReps.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.NumMinReps.ThousandsSeparator = true;
            this.NumMinReps.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // NumFixedReps
            // 
            this.NumFixedReps.Location = new System.Drawing.Point(224, 24);
            this.NumFixedReps.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.NumFixedReps.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.NumFixedReps.Name = "NumFixedReps";
            this.NumFixedReps.Size = new System.Drawing.Size(64, 20);
            this.NumFixedReps.TabIndex = 19;
            this.NumFixedReps.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.NumFixedReps.ThousandsSeparator = true;
            this.NumFixedReps.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // LBLCIPct
            // 
            this.LBLCIPct.Location = new System.Drawing.Point(56, 128);
            this.LBLCIPct.Name = "LBLCIPct";
            this.LBLCIPct.Size = new System.Drawing.Size(232, 23);
            this.LBLCIPct.TabIndex = 14;
            this.LBLCIPct.Text = "Percent of mean for a 95% confidence level";
            this.LBLCIPct.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LblMaxReps
            // 
            this.LblMaxReps.Location = new System.Drawing.Point(56, 104);
            this.LblMaxReps.Name = "LblMaxReps";
            this.LblMaxReps.Size = new System.Drawing.Size(120, 23);
            this.LblMaxReps.TabIndex = 8;
            this.LblMaxReps.Text = "Maximum Replications";
            this.LblMaxReps.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LblMinReps
            // 
            this.LblMinReps.Location = new System.Drawing.Point(56, 72);
            this.LblMinReps.Name = "LblMinReps";
            this.LblMinReps.Size = new System.Drawing.Size(120, 23);
            this.LblMinReps.TabIndex = 6;
            this.LblMinReps.Text = "Minimum Replications";
            this.LblMinReps.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // RadioVaryReps
            // 
            this.RadioVaryReps.Location = new System.Drawing.Point(32, 48);
            this.RadioVaryReps.Name = "RadioVaryReps";
            this.RadioVaryReps.Size = new System.Drawing.Size(216, 24);
            this.RadioVaryReps.TabIndex = 4;
            this.RadioVaryReps.Text = "Vary the number of replications";
            // 
            // RadioFixedReps
            // 
            this.RadioFixedReps.Checked = true;
            this.RadioFixedReps.Location = new System.Drawing.Point(32, 24);
            this.RadioFixedReps.Name = "RadioFixedReps";
            this.RadioFixedReps.Size = new System.Drawing.Size(216, 24);
            this.RadioFixedReps.TabIndex = 3;
            this.RadioFixedReps.TabStop = true;
            this.RadioFixedReps.Text = "Use a fixed number of replications";
            // 
            // ChkAutomaticStop
            // 
            this.ChkAutomaticStop.Location = new System.Drawing.Point(32, 72);
            this.ChkAutomaticStop.Name = "ChkAutomaticStop";
            this.ChkAutomaticStop.Size = new System.Drawing.Size(128, 24);
            this.ChkAutomaticStop.TabIndex = 6;
            this.ChkAutomaticStop.Text = "Automatic Stop";
            // 
            // BtnOptimize
            // 
            this.BtnOptimize.BackColor = System.Drawing.SystemColors.Control;
            this.BtnOptimize.Location = new System.Drawing.Point(184, 463);
            this.BtnOptimize.Name = "BtnOptimize";
            this.BtnOptimize.Size = new System.Drawing.Size(75, 30);
            this.BtnOptimize.TabIndex = 29;
            this.BtnOptimize.Text = "Optimize";
            this.BtnOptimize.UseVisualStyleBackColor = false;
            this.BtnOptimize.Click += new System.EventHandler(this.BtnOptimize_Click);
            // 
            // ChkNumIterations
            // 
            this.ChkNumIterations.Checked = true;
            this.ChkNumIterations.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkNumIterations.Location = new System.Drawing.Point(32, 24);
            this.ChkNumIterations.Name = "ChkNumIterations";
            this.ChkNumIterations.Size = new System.Drawing.Size(168, 24);
            this.ChkNumIterations.TabIndex = 4;
            this.ChkNumIterations.Text = "Number of simulations";
            // 
            // ChkManualStop
            // 
            this.ChkManualStop.Location = new System.Drawing.Point(32, 48);
            this.ChkManualStop.Name = "ChkManualStop";
            this.ChkManualStop.Size = new System.Drawing.Size(128, 24);
            this.ChkManualStop.TabIndex = 5;
            this.ChkManualStop.Text = "Manual Stop";
            // 
            // BtnBrowse
            // 
            this.BtnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.BtnBrowse.BackColor = System.Drawing.SystemColors.Control;
            this.BtnBrowse.Location = new System.Drawing.Point(370, 431);
            this.BtnBrowse.Name = "BtnBrowse";
            this.BtnBrowse.Size = new System.Drawing.Size(75, 23);
            this.BtnBrowse.TabIndex = 27;
            this.BtnBrowse.Text = "Browse...";
            this.BtnBrowse.UseVisualStyleBackColor = false;
            this.BtnBrowse.Click += new System.EventHandler(this.BtnBrowse_Click);
            // 
            // ErrProvider
            // 
            this.ErrProvider.ContainerControl = this;
            // 
            // TextSolutionsFile
            // 
            this.TextSolutionsFile.Location = new System.Drawing.Point(112, 431);
            this.TextSolutionsFile.Name = "TextSolutionsFile";
            this.TextSolutionsFile.Size = new System.Drawing.Size(162, 20);
            this.TextSolutionsFile.TabIndex = 26;
            // 
            // LblLogFile
            // 
            this.LblLogFile.BackColor = System.Drawing.Color.Transparent;
            this.LblLogFile.Location = new System.Drawing.Point(24, 431);
            this.LblLogFile.Name = "LblLogFile";
            this.LblLogFile.Size = new System.Drawing.Size(72, 16);
            this.LblLogFile.TabIndex = 25;
            this.LblLogFile.Text = "Solutions Log";
            this.LblLogFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // GroupTolerance
            // 
            this.GroupTolerance.BackColor = System.Drawing.Color.Transparent;
            this.GroupTolerance.Controls.Add(this.numericEditBox1);
            this.GroupTolerance.Controls.Add(this.LblTolerance);
            this.GroupTolerance.Controls.Add(this.LblToleranceDescr);
            this.GroupTolerance.Location = new System.Drawing.Point(13, 175);
            this.GroupTolerance.Name = "GroupTolerance";
            this.GroupTolerance.Size = new System.Drawing.Size(432, 80);
            this.GroupTolerance.TabIndex = 24;
            this.GroupTolerance.TabStop = false;
            this.GroupTolerance.Text = "Tolerance";
            // 
            // numericEditBox1
            // 
            this.numericEditBox1.Location = new System.Drawing.Point(99, 45);
            this.numericEditBox1.Name = "numericEditBox1";
            this.numericEditBox1.Size = new System.Drawing.Size(100, 20);
            this.numericEditBox1.TabIndex = 31;
            // 
            // GroupStopOpts
            // 
            this.GroupStopOpts.BackColor = System.Drawing.Color.Transparent;
            this.GroupStopOpts.Controls.Add(this.ChkSuggestedSols);
            this.GroupStopOpts.Controls.Add(this.NumIterations);
            this.GroupStopOpts.Controls.Add(this.ChkAutomaticStop);
            this.GroupStopOpts.Controls.Add(this.ChkManualStop);
            this.GroupStopOpts.Controls.Add(this.ChkNumIterations);
            this.GroupStopOpts.Location = new System.Drawing.Point(13, 39);
            this.GroupStopOpts.Name = "GroupStopOpts";
            this.GroupStopOpts.Size = new System.Drawing.Size(432, 130);
            this.GroupStopOpts.TabIndex = 23;
            this.GroupStopOpts.TabStop = false;
            this.GroupStopOpts.Text = "Stop Options";
            // 
            // ArenaOptionsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.LabelTitle);
            this.Controls.Add(this.GroupPrecision);
            this.Controls.Add(this.BtnOptimize);
            this.Controls.Add(this.BtnBrowse);
            this.Controls.Add(this.TextSolutionsFile);
            this.Controls.Add(this.LblLogFile);
            this.Controls.Add(this.GroupTolerance);
            this.Controls.Add(this.GroupStopOpts);
            this.Name = "OptionsControl";
            this.Size = new System.Drawing.Size(467, 496);
            ((System.ComponentModel.ISupportInitialize)(this.NumIterations)).EndInit();
            this.GroupPrecision.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.NumCIPct)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumMaxReps)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumMinReps)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumFixedReps)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ErrProvider)).EndInit();
            this.GroupTolerance.ResumeLayout(false);
            this.GroupTolerance.PerformLayout();
            this.GroupStopOpts.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Protected Properties

        /// <summary>
        /// Base name of the resource set that InitForm and CheckOptions read through a
        /// ResourceManager; an override changes the source of those strings.
        /// </summary>
        protected virtual string MyStrings{
            get { return "ELDENIA.Arena.UI.Localization.VisOptQuest.ArenaOptionsControlStrings"; }
        }
        #endregion

        #region "ArenaOptionsControl_OnLoad"

        /// <summary>
        /// Reads the spinner's decimal value as an int. The spinner's range of 1 to 1,000,000 keeps
        /// the value within int.
        /// </summary>
        public int Iterations {
            get{
                int functionReturnValue = 0;
                functionReturnValue = Convert.ToInt32(NumIterations.Value);
                return functionReturnValue;
            }
            set{
                // Assigning a value outside the spinner's Minimum and Maximum makes NumericUpDown
                // throw ArgumentOutOfRangeException.
                NumIterations.Value = value;
            }
        }

        public Options OptOptions {
            get { return _options; }
            set { _options = value; }
        }

        /// <summary>
        /// EditOptions must run before InitForm and the resize, and it needs _options to be set
        /// already. Otherwise the null access is caught inside EditOptions and shown.
        /// </summary>
        protected override void OnLoad(System.EventArgs e){
            EditOptions();
            InitForm();
            // The explicit cast throws if the parent form is some other type; if there is no
            // parent form, o is null and reading ChildSize throws.
            OptimizationEditor o = (OptimizationEditor)(this.ParentForm);
            // call interface ResizeForm
            ResizeForm(o.ChildSize);
        }

        protected virtual void InitForm(){

            try{
                ResourceManager MyResourceManager = new ResourceManager(MyStrings, ADK.UI.CServiceManager.Instance.ApplicationResourceAssembly);

                ChkNumIterations.Text = MyResourceManager.GetString("STR_NUMITERATIONS");
                GroupPrecision.Text = MyResourceManager.GetString("STR_REPSPERITERATION");
                RadioFixedReps.Text = MyResourceManager.GetString("STR_FIXEDREPLICATIONS");
                RadioVaryReps.Text = MyResourceManager.GetString("STR_VARYREPLICATIONS");
                LblMinReps.Text = MyResourceManager.GetString("STR_MINREPLICATIONS");
                LblMaxReps.Text = MyResourceManager.GetString("STR_MAXREPLICATIONS");

            } catch (Exception ex){
                OptQuestEx.ShowException(ex);
            }
        }

        public void ResizeForm(Size size){
            this.Size = size;
        }

        #endregion

        #region "Utility Methods"

        /// <summary>
        /// Copies _options into the controls. Any exception stops the copy at that point, so the
        /// later controls keep their designer defaults.
        /// </summary>
        protected void EditOptions(){
            try{
                // stop options
                ChkAutomaticStop.Checked = _options.AutoStop;
                ChkManualStop.Checked = _options.ManualStop;

                ChkNumIterations.Checked = _options.IterationCountStop;
                // A stored count outside 1 to 1,000,000 throws here, which skips every assignment
                // after it.
                NumIterations.Value = _options.NumIterations;
                // The count spinner is editable only while the iteration-count stop is checked.
                NumIterations.Enabled = ChkNumIterations.Checked;

                //precision options
                ChkSuggestedSols.Checked = _options.RunSuggestedSolutions;

                TextSolutionsFile.Text = _options.SolutionLogFilePath;

                // Only one set of replication fields is loaded: the minimum, maximum and percent
                // in vary mode, or the fixed count in any other mode.
                if (_options.ErrorControl == Options.ErrorControlType.VARYREPLICATIONS){
                    RadioVaryReps.Checked = true;

                    NumMinReps.Value = _options.NumMinimumReplications;
                    NumMaxReps.Value = _options.NumMaximumReplications;

                    // Stored as a fraction and shown as a percent. For example, 0.1 becomes 10.
                    // Convert.ToInt32 rounds half to even, so 0.125 gives 12.5, which becomes 12.
                    NumCIPct.Value = Convert.ToInt32(_options.ConfidenctErrorPct * 100);
                } else{
                    RadioFixedReps.Checked = true;
                    NumFixedReps.Value = _options.NumFixedReplications;
                }

            } catch (Exception ex){
                OptQuestEx.ShowException(ex);
            }
        }

        /// <summary>
        /// Checks the current control values without changing them. Each rule that fails puts its
        /// message on a specific control and clears Options.Valid.
        /// </summary>
        protected void CheckOptions(){

            try{
                ResourceManager MyResourceManager = new ResourceManager(MyStrings, ADK.UI.CServiceManager.Instance.ApplicationResourceAssembly);

                // The three error marks are cleared first, so a problem the user has already
                // corrected stops showing after this pass.
                ErrProvider.SetError(ChkManualStop, "");
                ErrProvider.SetError(NumMaxReps, "");
                ErrProvider.SetError(LblLogFile, "");

                // Valid starts true and only ever turns false during the pass, so several failing
                // rules all leave it false.
                _options.Valid = true;
                // check at least one stop option is selected....
                if ((!ChkNumIterations.Checked) && (!ChkAutomaticStop.Checked) && (!ChkManualStop.Checked) && !ChkSuggestedSols.Checked){
                    ErrProvider.SetError(ChkManualStop, MyResourceManager.GetString("STR_STOPERROR"));
                    _options.Valid = false;
                }

                if (RadioVaryReps.Checked){
                    // The minimum must be strictly below the maximum. For example, 5 and 5 fails,
                    // while 3 and 6 passes. The rule is checked only in vary mode.
                    if (NumMinReps.Value >= NumMaxReps.Value){
                        ErrProvider.SetError(NumMaxReps, MyResourceManager.GetString("STR_MAXREPSERROR"));
                        _options.Valid = false;
                    }
                }

                // An empty or whitespace-only path skips the rule. Otherwise, the directory part
                // of the path must already exist.
                if (!String.IsNullOrWhiteSpace(TextSolutionsFile.Text)){
                    if (!Directory.Exists(Path.GetDirectoryName(TextSolutionsFile.Text))){
                        ErrProvider.SetError(LblLogFile, MyResourceManager.GetString("STR_DIRERROR"));
                        _options.Valid = false;
                    }
                }
            } catch (Exception ex){
                OptQuestEx.ShowException(ex);
            }
        }

        /// <summary>
        /// Returns without doing anything when no Options object is assigned. Otherwise it
        /// validates and then copies the control values back into the object.
        /// </summary>
        public virtual void SaveOptions(){
            if (_options == null) return;

            CheckOptions();

            _options.NumIterations = Iterations;
            _options.IterationCountStop = ChkNumIterations.Checked;
            _options.ManualStop = ChkManualStop.Checked;
            _options.AutoStop = ChkAutomaticStop.Checked;
            _options.RunSuggestedSolutions = ChkSuggestedSols.Checked;

            _options.SolutionLogFilePath = TextSolutionsFile.Text;

            // Save precision options
            if (SimulationIF.SupportsErrorControl == false){
                _options.ErrorControl = Options.ErrorControlType.NONE;
                _options.NumFixedReplications = Convert.ToInt32(NumFixedReps.Value);
                return;
            }

            if (RadioVaryReps.Checked){
                _options.ErrorControl = Options.ErrorControlType.VARYREPLICATIONS;
                _options.NumMinimumReplications = Convert.ToInt32(NumMinReps.Value);
                _options.NumMaximumReplications = Convert.ToInt32(NumMaxReps.Value);
                // Decimal division turns the percent back into a fraction. For example, 10 becomes
                // 0.1 and 100 becomes 1.0.
                _options.ConfidenctErrorPct = Convert.ToDouble(NumCIPct.Value / 100);
            } else{
                _options.ErrorControl = Options.ErrorControlType.FIXEDREPLICATIONS;
                _options.NumFixedReplications = Convert.ToInt32(NumFixedReps.Value);
            }
        }

        #endregion

        #region "Control Changed Events"

        /// <summary>
        /// The fixed count is editable only in fixed mode; the minimum, maximum and percent are
        /// editable only in vary mode.
        /// </summary>
        private void Replications_CheckedChanged(System.Object sender, System.EventArgs e){
            NumFixedReps.Enabled = RadioFixedReps.Checked;
            NumMinReps.Enabled = RadioVaryReps.Checked;
            NumMaxReps.Enabled = RadioVaryReps.Checked;
            NumCIPct.Enabled = RadioVaryReps.Checked;
        }

        /// <summary>
        /// Checking this box satisfies the stop rule, so the stop error mark is cleared right away
        /// instead of waiting for CheckOptions.
        /// </summary>
        private void ChkNumIterations_CheckedChanged(System.Object sender, System.EventArgs e){
            NumIterations.Enabled = ChkNumIterations.Checked;
            if (ChkNumIterations.Checked){
                ErrProvider.SetError(ChkManualStop, "");
            }
        }

        /// <summary>
        /// Turns the three groups, the log path field and both buttons on or off together.
        /// </summary>
        private void EnableControls(bool enable){
            GroupStopOpts.Enabled = enable;
            GroupTolerance.Enabled = enable;
            GroupPrecision.Enabled = enable;
            TextSolutionsFile.Enabled = enable;
            BtnBrowse.Enabled = enable;
            BtnOptimize.Enabled = enable;
        }

        /// <summary>
        /// Re-validates when focus leaves the field, so the minimum-versus-maximum mark updates as
        /// soon as the user moves away.
        /// </summary>
        private void NumMinReps_Leave(System.Object sender, System.EventArgs e){
            CheckOptions();
        }

        private void NumMaxReps_Leave(System.Object sender, System.EventArgs e){
            CheckOptions();
        }

        private void TextSolutionsFile_Leave(System.Object sender, System.EventArgs e){
            CheckOptions();
        }

        #endregion

        #region "Event Handlers"

        /// <summary>
        /// While suggested solutions are selected, the other stop choices are locked. The count
        /// spinner follows the enabled state of its checkbox, not whether it is checked.
        /// </summary>
        private void ChkSuggestedSols_CheckedChanged(System.Object sender, System.EventArgs e){
            ChkAutomaticStop.Enabled = !ChkSuggestedSols.Checked;
            ChkManualStop.Enabled = !ChkSuggestedSols.Checked;
            ChkNumIterations.Enabled = !ChkSuggestedSols.Checked;
            NumIterations.Enabled = ChkNumIterations.Enabled;
            if (ChkSuggestedSols.Checked){
                ErrProvider.SetError(ChkManualStop, "");
            }
        }

        private void OptionsForm_Activated(System.Object sender, System.EventArgs e){
            OptimizationEditor o = (OptimizationEditor)(this.ParentForm);
            // With no user solutions, the option is unchecked and disabled. With n solutions, for
            // example 3, the caption becomes "Run only suggested solutions (3)".
            int n = o.OptProblem.NumUserSolutions;
            if (n == 0){
                ChkSuggestedSols.Checked = false;
                ChkSuggestedSols.Enabled = false;
            } else{
                ChkSuggestedSols.Enabled = true;
                ChkSuggestedSols.Text = "Run only suggested solutions (" + n + ")";
            }
            // Re-validates because the suggested-solutions checkbox may have just been unchecked,
            // which can leave no stop choice selected.
            CheckOptions();
            this.Refresh();
        }

        private void ChkAutomaticStop_CheckedChanged(System.Object sender, EventArgs e){
            if (ChkAutomaticStop.Checked){
                ErrProvider.SetError(ChkManualStop, "");
            }
        }

        private void ChkManualStop_CheckedChanged(System.Object sender, System.EventArgs e){
            if (ChkManualStop.Checked){
                ErrProvider.SetError(ChkManualStop, "");
            }
        }

        /// <summary>
        /// Opens a save dialog that starts from the current path. If the user confirms, the chosen
        /// path replaces the text and the log-file error mark is cleared.
        /// </summary>
        private void BtnBrowse_Click(System.Object sender, System.EventArgs e){
            SaveFileDialog Browse = new SaveFileDialog();
            Browse.Filter = "log files (*.log)|*.log|All files (*.*)|*.*";
            Browse.FileName = TextSolutionsFile.Text;
            try{

                // The full current path text, not just its directory part, is used as the starting
                // folder; any exception from the dialog goes to OptQuestEx.ShowException.
                Browse.InitialDirectory = TextSolutionsFile.Text;

                if (Browse.ShowDialog() == DialogResult.OK){
                    TextSolutionsFile.Text = Browse.FileName;
                    ErrProvider.SetError(LblLogFile, "");
                }
            } catch (Exception ex){
                OptQuestEx.ShowException(ex);
            }
        }

        /// <summary>
        /// Saves the options with the controls disabled. The finally block re-enables them, so the
        /// form ends up enabled whether SaveOptions succeeds or throws.
        /// </summary>
        private void BtnOptimize_Click(System.Object sender, System.EventArgs e){ // we need a reference to our parent
            OptimizationEditor o = (OptimizationEditor)(this.ParentForm);

            try{
                SaveOptions();
                EnableControls(false);

            } catch (Exception ex){
                OptQuestEx.ShowException(ex);
            } finally{
                EnableControls(true);
            }
        }
        #endregion
    }
}
