/*
 * Hosts the "refine solutions" panel of an optimization editor, where the user picks no
 * refinement, extra replications on the best solutions, or a rank-and-select run. On load, the
 * panel disables every input, fills defaults from the completed optimization, and sizes itself to
 * the parent editor's child area. Toggling a radio button re-enables only that mode's inputs and
 * tells the parent editor whether its refine menu and toolbar apply. The run button hands the
 * parsed values to the parent editor, and the panel is disabled for the duration of that call.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ELDENIA.Arena.UI.Visualization
{
	public class ArenaAdvancedOptimizationControl : System.Windows.Forms.UserControl, ControlForm, IAdvancedOptimizationForm, IResizableForm
	{
		/// <summary>
		/// Caps the default "best solutions" counts and is the designer's starting value for both
		/// solution-count spinners.
		/// </summary>
		private const int NUMROWS = 25;

		/// <summary>
		/// Source of the completed-iteration count, replication maximum and ranked solutions used
		/// for defaults; set by the constructor and must be non-null before OnLoad.
		/// </summary>
		protected Optimization m_opt;

		private ProblemDefinition _problem;

		protected System.Data.DataTable m_GridData;

		private System.ComponentModel.IContainer components;

		internal System.Windows.Forms.Button BtnRunAdv;

		internal System.Windows.Forms.Label LblRSBest;

		internal System.Windows.Forms.NumericUpDown NumRSSolCount;

		internal System.Windows.Forms.Label LblRSRun;

		internal System.Windows.Forms.NumericUpDown NumRSReps;

		internal System.Windows.Forms.Label LblRSReps;

		internal System.Windows.Forms.Label LblRepBest;

		internal System.Windows.Forms.NumericUpDown NumRepSolutions;

		internal System.Windows.Forms.Label LblRepRun;

		internal System.Windows.Forms.Label Label1;

		internal System.Windows.Forms.ComboBox ComboProb;

		internal System.Windows.Forms.Label LblProb;

		internal System.Windows.Forms.Label LblIZone;

		internal System.Windows.Forms.RadioButton RadioRankSelect;

		internal System.Windows.Forms.NumericUpDown NumMaxReps;

		internal System.Windows.Forms.Label LblAddReps;

		internal System.Windows.Forms.RadioButton RadioReplications;

		internal System.Windows.Forms.RadioButton RadioNone;

		private System.Windows.Forms.TextBox IZone;

		/// <summary>
		/// Builds the designer layout first so the controls exist, then replaces their designer
		/// captions with localized strings from the application resource reader.
		/// </summary>
		public ArenaAdvancedOptimizationControl(ProblemDefinition problem, Optimization opt)
		{
			this.InitializeComponent();
			this.BtnRunAdv.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaAdvancedOptimizationControl.BtnRunAdv.Text");
			this.LblRSBest.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaAdvancedOptimizationControl.BestSolutions");
			this.LblRSRun.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaAdvancedOptimizationControl.LblRSRun.Text");
			this.LblRSReps.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaAdvancedOptimizationControl.LblRSReps.Text");
			this.LblRepBest.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaAdvancedOptimizationControl.BestSolutions");
			this.LblRepRun.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Run");
			this.Label1.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaAdvancedOptimizationControl.LblRepRun.Text");
			this.LblProb.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Probability");
			this.LblIZone.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaAdvancedOptimizationControl.LblIZone.Text");
			this.RadioRankSelect.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaAdvancedOptimizationControl.RadioRankSelect.Text");
			this.LblAddReps.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaAdvancedOptimizationControl.LblAddReps.Text");
			this.RadioReplications.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaAdvancedOptimizationControl.RadioReplications.Text");
			this.RadioNone.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaAdvancedOptimizationControl.RadioNone.Text");
			this.m_opt = opt;
			this._problem = problem;
		}

		/// <summary>
		/// Virtual, so a subclass can point to a different resource name.
		/// </summary>
		protected virtual string MyStrings
		{
			get
			{
				return "ELDENIA.Arena.UI.Localization.VisOptQuest.ArenaAdvancedOptimizationControlStrings";
			}
		}

		public void ResizeForm(System.Drawing.Size size)
		{
			base.Size = size;
		}

		/// <summary>
		/// Virtual hook run first in OnLoad; the base version starts with all mode inputs disabled,
		/// because RadioNone is checked initially.
		/// </summary>
		protected virtual void InitForm()
		{
			try
			{
				this.DisableControls();
			}
			catch (System.Exception exception)
			{
				OptQuestEx.ShowException(exception);
			}
		}

		/// <summary>
		/// Values that cannot be set are reported through OptQuestEx rather than thrown. Solution
		/// counts are min(25, completed iterations), raised to each spinner's minimum. For example,
		/// 3 iterations gives 1 on NumRepSolutions and 5 on NumRSSolCount. Index 2 selects "95%".
		/// </summary>
		protected void SetDefaults()
		{
			try
			{
				int numberofCompletedIterations = System.Math.Min(25, this.m_opt.GetNumberofCompletedIterations());
				this.NumRepSolutions.Value = System.Math.Max(this.NumRepSolutions.Minimum, numberofCompletedIterations);
				this.ComboProb.SelectedIndex = 2;
				this.NumRSSolCount.Value = System.Math.Max(this.NumRSSolCount.Minimum, numberofCompletedIterations);
				this.NumRSReps.Value = this.m_opt.GetMaximumReplications() + 10;
				// Small zones get six decimals so they do not round to zero. For example, 0.5
				// prints as "0.500000" and 2 prints as "2.00".
				double num = this.DefaultIndifferenceZone();
				if (num < 1.0)
				{
					this.IZone.Text = num.ToString("F6");
				}
				else
				{
					this.IZone.Text = num.ToString("F2");
				}
			}
			catch (System.Exception exception)
			{
				OptQuestEx.ShowException(exception);
			}
		}

		/// <summary>
		/// Takes 10% of the gap between the two best objectives. Best 120 and second 100 give 2.0.
		/// If the two are equal, it uses 1% of the best objective, so 50 gives 0.5. A non-positive
		/// result or an exception falls through to 1E-05.
		/// </summary>
		protected virtual double DefaultIndifferenceZone()
		{
			try
			{
				double objectiveValue = this.m_opt.GetNthBestSolution(1).GetObjectiveValue();
				double objectiveValue2 = this.m_opt.GetNthBestSolution(2).GetObjectiveValue();
				double num = System.Math.Abs(objectiveValue - objectiveValue2) * 0.1;
				if (num > 0.0)
				{
					return num;
				}
				num = objectiveValue * 0.01;
				if (num > 0.0)
				{
					return num;
				}
			}
			catch (System.Exception exception)
			{
				OptQuestEx.ShowException(exception);
			}
			return 1E-05;
		}

		/// <summary>
		/// Leaves the radio buttons untouched so the user can still switch modes.
		/// </summary>
		protected void DisableControls()
		{
			this.NumMaxReps.Enabled = false;
			this.NumRepSolutions.Enabled = false;
			this.NumRSReps.Enabled = false;
			this.NumRSSolCount.Enabled = false;
			this.IZone.Enabled = false;
			this.ComboProb.Enabled = false;
			this.BtnRunAdv.Enabled = false;
		}

		/// <summary>
		/// Defaults are applied after InitForm, so the inputs are filled but stay disabled until a
		/// radio button is toggled.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			this.InitForm();
			this.SetDefaults();
			OptimizationEditor optimizationEditor = (OptimizationEditor)this.ParentForm;
			this.ResizeForm(optimizationEditor.ChildSize);
		}

		/// <summary>
		/// Each of the three radio buttons calls this handler, so it runs for both the button being
		/// cleared and the one being checked. It disables everything first, and the checked
		/// button's branch then enables its own group.
		/// </summary>
		private void Radio_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				OptimizationEditor optimizationEditor = (OptimizationEditor)this.ParentForm;
				// Returns early while the panel is not hosted in a form.
				if (optimizationEditor == null)
				{
					return;
				}
				this.DisableControls();
				if (this.RadioNone.Checked)
				{
					optimizationEditor.EnableRefineSolutionsMenuAndToolbar(false);
				}
				else if (this.RadioReplications.Checked)
				{
					this.NumMaxReps.Enabled = true;
					this.NumRepSolutions.Enabled = true;
					this.BtnRunAdv.Enabled = true;
					optimizationEditor.EnableRefineSolutionsMenuAndToolbar(true);
				}
				else if (this.RadioRankSelect.Checked)
				{
					this.NumRSReps.Enabled = true;
					this.NumRSSolCount.Enabled = true;
					this.IZone.Enabled = true;
					this.ComboProb.Enabled = true;
					this.BtnRunAdv.Enabled = true;
					optimizationEditor.EnableRefineSolutionsMenuAndToolbar(true);
				}
			}
			catch (System.Exception exception)
			{
				OptQuestEx.ShowException(exception);
			}
		}

		private void BtnRunAdv_Click(object sender, System.EventArgs e)
		{
			this.RunAdvanced();
		}

		/// <summary>
		/// Public so the parent editor can start a run without the button. Only the checked mode
		/// runs; with RadioNone nothing happens.
		/// </summary>
		public void RunAdvanced()
		{
			try
			{
				try
				{
					if (this.RadioReplications.Checked)
					{
						// Blocks further input while the parent editor runs; the finally block
						// re-enables the panel whatever the outcome.
						this.Enabled = false;
						OptimizationEditor optimizationEditor = (OptimizationEditor)this.ParentForm;
						optimizationEditor.RunMoreReplications(System.Convert.ToInt32(this.NumMaxReps.Text), (int)this.NumRepSolutions.Value);
					}
					else if (this.RadioRankSelect.Checked)
					{
						// The indifference zone is parsed with the current culture, which is why
						// IZone accepts both '.' and ','.
						double indifferenceZone = System.Convert.ToDouble(this.IZone.Text);
						double probability = 0.0;
						// Takes the text before '%' and parses it invariantly. For example,
						// "99.9%" becomes 99.9 and then 0.999. Text without '%' makes IndexOf
						// return -1 and Substring throw; that exception is shown by the generic
						// handler.
						string s = this.ComboProb.Text.Substring(0, this.ComboProb.Text.IndexOf("%"));
						probability = System.Convert.ToDouble(s, System.Globalization.CultureInfo.InvariantCulture) / 100.0;
						this.Enabled = false;
						OptimizationEditor optimizationEditor2 = (OptimizationEditor)this.ParentForm;
						optimizationEditor2.RunRankAndSelect(indifferenceZone, probability, System.Convert.ToInt32(this.NumRSReps.Text), System.Convert.ToInt32(this.NumRSSolCount.Text));
					}
				}
				catch (com.opttek.optquest.COptQuestException ex)
				{
					OptQuestEx.ShowOQExException(ex);
				}
				catch (System.Exception exception)
				{
					OptQuestEx.ShowException(exception);
				}
			}
			finally
			{
				this.Enabled = true;
			}
		}

		/// <summary>
		/// Lets digit keystrokes through and marks any other keystroke handled, which discards it;
		/// the other spinner handlers follow the same rule.
		/// </summary>
		private void NumMaxReps_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (System.Char.IsDigit(e.KeyChar))
			{
				return;
			}
			e.Handled = true;
		}

		private void NumRepSolutions_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (System.Char.IsDigit(e.KeyChar))
			{
				return;
			}
			e.Handled = true;
		}

		private void NumRSReps_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (System.Char.IsDigit(e.KeyChar))
			{
				return;
			}
			e.Handled = true;
		}

		private void NumRSSolCount_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (System.Char.IsDigit(e.KeyChar))
			{
				return;
			}
			e.Handled = true;
		}

		/// <summary>
		/// Also admits '.' and ',' as decimal separators for the zone value.
		/// </summary>
		private void IZone_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (System.Char.IsDigit(e.KeyChar) || e.KeyChar == '.' || e.KeyChar == ',')
			{
				return;
			}
			e.Handled = true;
		}

		/// <summary>
		/// Empty virtual hook from the hosting interfaces; subclasses may override it.
		/// </summary>
		public virtual void Activate()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. Ranges: both rank-and-select spinners accept 5–500, NumRepSolutions
		/// accepts 1–1,000,000 and NumMaxReps accepts 1–500. RadioNone starts checked.
		/// </summary>
		private void InitializeComponent()
		{
			this.BtnRunAdv = new System.Windows.Forms.Button();
			this.LblRSBest = new System.Windows.Forms.Label();
			this.NumRSSolCount = new System.Windows.Forms.NumericUpDown();
			this.LblRSRun = new System.Windows.Forms.Label();
			this.NumRSReps = new System.Windows.Forms.NumericUpDown();
			this.LblRSReps = new System.Windows.Forms.Label();
			this.LblRepBest = new System.Windows.Forms.Label();
			this.NumRepSolutions = new System.Windows.Forms.NumericUpDown();
			this.LblRepRun = new System.Windows.Forms.Label();
			this.Label1 = new System.Windows.Forms.Label();
			this.ComboProb = new System.Windows.Forms.ComboBox();
			this.LblProb = new System.Windows.Forms.Label();
			this.LblIZone = new System.Windows.Forms.Label();
			this.RadioRankSelect = new System.Windows.Forms.RadioButton();
			this.NumMaxReps = new System.Windows.Forms.NumericUpDown();
			this.LblAddReps = new System.Windows.Forms.Label();
			this.RadioReplications = new System.Windows.Forms.RadioButton();
			this.RadioNone = new System.Windows.Forms.RadioButton();
			this.IZone = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.NumRSSolCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.NumRSReps)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.NumRepSolutions)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.NumMaxReps)).BeginInit();
			base.SuspendLayout();
			this.BtnRunAdv.Location = new System.Drawing.Point(143, 288);
			this.BtnRunAdv.Name = "BtnRunAdv";
			this.BtnRunAdv.Size = new System.Drawing.Size(104, 32);
			this.BtnRunAdv.TabIndex = 66;
			this.BtnRunAdv.Text = "Refine Solutions";
			this.BtnRunAdv.UseVisualStyleBackColor = false;
			this.BtnRunAdv.Click += new System.EventHandler(this.BtnRunAdv_Click);
			this.LblRSBest.Location = new System.Drawing.Point(343, 200);
			this.LblRSBest.Name = "LblRSBest";
			this.LblRSBest.Size = new System.Drawing.Size(93, 16);
			this.LblRSBest.TabIndex = 75;
			this.LblRSBest.Text = "best solutions.";
			this.NumRSSolCount.Location = new System.Drawing.Point(295, 200);
			this.NumRSSolCount.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
			this.NumRSSolCount.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
			this.NumRSSolCount.Name = "NumRSSolCount";
			this.NumRSSolCount.Size = new System.Drawing.Size(45, 20);
			this.NumRSSolCount.TabIndex = 64;
			this.NumRSSolCount.ThousandsSeparator = true;
			this.NumRSSolCount.Value = new decimal(new int[] { NUMROWS, 0, 0, 0 });
			this.NumRSSolCount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumRSSolCount_KeyPress);
			this.LblRSRun.AccessibleDescription = "";
			this.LblRSRun.Location = new System.Drawing.Point(39, 200);
			this.LblRSRun.Name = "LblRSRun";
			this.LblRSRun.Size = new System.Drawing.Size(104, 16);
			this.LblRSRun.TabIndex = 74;
			this.LblRSRun.Text = "Run a maximum of ";
			this.NumRSReps.Location = new System.Drawing.Point(143, 200);
			this.NumRSReps.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
			this.NumRSReps.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
			this.NumRSReps.Name = "NumRSReps";
			this.NumRSReps.Size = new System.Drawing.Size(45, 20);
			this.NumRSReps.TabIndex = 63;
			this.NumRSReps.ThousandsSeparator = true;
			this.NumRSReps.Value = new decimal(new int[] { 20, 0, 0, 0 });
			this.NumRSReps.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumRSReps_KeyPress);
			this.LblRSReps.Location = new System.Drawing.Point(191, 200);
			this.LblRSReps.Name = "LblRSReps";
			this.LblRSReps.Size = new System.Drawing.Size(104, 16);
			this.LblRSReps.TabIndex = 73;
			this.LblRSReps.Text = " replications on the";
			this.LblRepBest.Location = new System.Drawing.Point(311, 120);
			this.LblRepBest.Name = "LblRepBest";
			this.LblRepBest.Size = new System.Drawing.Size(100, 16);
			this.LblRepBest.TabIndex = 72;
			this.LblRepBest.Text = "best solutions.";
			this.NumRepSolutions.Location = new System.Drawing.Point(255, 120);
			this.NumRepSolutions.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
			this.NumRepSolutions.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.NumRepSolutions.Name = "NumRepSolutions";
			this.NumRepSolutions.Size = new System.Drawing.Size(48, 20);
			this.NumRepSolutions.TabIndex = 61;
			this.NumRepSolutions.ThousandsSeparator = true;
			this.NumRepSolutions.Value = new decimal(new int[] { NUMROWS, 0, 0, 0 });
			this.NumRepSolutions.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumRepSolutions_KeyPress);
			this.LblRepRun.AccessibleDescription = "";
			this.LblRepRun.Location = new System.Drawing.Point(31, 120);
			this.LblRepRun.Name = "LblRepRun";
			this.LblRepRun.Size = new System.Drawing.Size(32, 16);
			this.LblRepRun.TabIndex = 71;
			this.LblRepRun.Text = "Run";
			this.Label1.Location = new System.Drawing.Point(15, 8);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(168, 24);
			this.Label1.TabIndex = 70;
			this.Label1.Text = "Refine Solutions";
			this.ComboProb.AllowDrop = true;
			this.ComboProb.ItemHeight = 13;
			this.ComboProb.Items.AddRange(new object[]
			{
				"80%",
				"90%",
				"95%",
				"98%",
				"99%",
				"99.9%"
			});
			this.ComboProb.Location = new System.Drawing.Point(287, 232);
			this.ComboProb.Name = "ComboProb";
			this.ComboProb.Size = new System.Drawing.Size(64, 21);
			this.ComboProb.TabIndex = 65;
			this.LblProb.Location = new System.Drawing.Point(207, 232);
			this.LblProb.Name = "LblProb";
			this.LblProb.Size = new System.Drawing.Size(72, 16);
			this.LblProb.TabIndex = 69;
			this.LblProb.Text = "Probability";
			this.LblIZone.Location = new System.Drawing.Point(39, 232);
			this.LblIZone.Name = "LblIZone";
			this.LblIZone.Size = new System.Drawing.Size(96, 16);
			this.LblIZone.TabIndex = 68;
			this.LblIZone.Text = "Indifference Zone";
			this.RadioRankSelect.Location = new System.Drawing.Point(15, 168);
			this.RadioRankSelect.Name = "RadioRankSelect";
			this.RadioRankSelect.Size = new System.Drawing.Size(160, 24);
			this.RadioRankSelect.TabIndex = 62;
			this.RadioRankSelect.Text = "Run Rank and Select";
			this.RadioRankSelect.UseVisualStyleBackColor = false;
			this.RadioRankSelect.CheckedChanged += new System.EventHandler(this.Radio_CheckedChanged);
			this.NumMaxReps.Location = new System.Drawing.Point(63, 120);
			this.NumMaxReps.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
			this.NumMaxReps.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.NumMaxReps.Name = "NumMaxReps";
			this.NumMaxReps.Size = new System.Drawing.Size(48, 20);
			this.NumMaxReps.TabIndex = 60;
			this.NumMaxReps.ThousandsSeparator = true;
			this.NumMaxReps.Value = new decimal(new int[] { 5, 0, 0, 0 });
			this.NumMaxReps.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumMaxReps_KeyPress);
			this.LblAddReps.Location = new System.Drawing.Point(111, 120);
			this.LblAddReps.Name = "LblAddReps";
			this.LblAddReps.Size = new System.Drawing.Size(152, 16);
			this.LblAddReps.TabIndex = 67;
			this.LblAddReps.Text = "additional replications on the";
			this.RadioReplications.Location = new System.Drawing.Point(15, 88);
			this.RadioReplications.Name = "RadioReplications";
			this.RadioReplications.Size = new System.Drawing.Size(160, 24);
			this.RadioReplications.TabIndex = 59;
			this.RadioReplications.Text = "Run more replications";
			this.RadioReplications.UseVisualStyleBackColor = false;
			this.RadioReplications.CheckedChanged += new System.EventHandler(this.Radio_CheckedChanged);
			this.RadioNone.Checked = true;
			this.RadioNone.Location = new System.Drawing.Point(15, 40);
			this.RadioNone.Name = "RadioNone";
			this.RadioNone.Size = new System.Drawing.Size(160, 24);
			this.RadioNone.TabIndex = 58;
			this.RadioNone.TabStop = true;
			this.RadioNone.Text = "No Advanced Optimization";
			this.RadioNone.UseVisualStyleBackColor = false;
			this.RadioNone.CheckedChanged += new System.EventHandler(this.Radio_CheckedChanged);
			this.IZone.Font = new System.Drawing.Font("Tahoma", 8.25f);
			this.IZone.Location = new System.Drawing.Point(142, 232);
			this.IZone.Name = "IZone";
			this.IZone.Size = new System.Drawing.Size(59, 21);
			this.IZone.TabIndex = 76;
			this.IZone.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.IZone_KeyPress);
			base.Controls.Add(this.IZone);
			base.Controls.Add(this.BtnRunAdv);
			base.Controls.Add(this.LblRSBest);
			base.Controls.Add(this.NumRSSolCount);
			base.Controls.Add(this.LblRSRun);
			base.Controls.Add(this.NumRSReps);
			base.Controls.Add(this.LblRSReps);
			base.Controls.Add(this.LblRepBest);
			base.Controls.Add(this.NumRepSolutions);
			base.Controls.Add(this.LblRepRun);
			base.Controls.Add(this.Label1);
			base.Controls.Add(this.ComboProb);
			base.Controls.Add(this.LblProb);
			base.Controls.Add(this.LblIZone);
			base.Controls.Add(this.RadioRankSelect);
			base.Controls.Add(this.NumMaxReps);
			base.Controls.Add(this.LblAddReps);
			base.Controls.Add(this.RadioReplications);
			base.Controls.Add(this.RadioNone);
			base.Name = "ArenaAdvancedOptimizationControl";
			base.Size = new System.Drawing.Size(450, 500);
			((System.ComponentModel.ISupportInitialize)(this.NumRSSolCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.NumRSReps)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.NumRepSolutions)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.NumMaxReps)).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
