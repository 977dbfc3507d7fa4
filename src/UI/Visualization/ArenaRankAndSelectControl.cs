/*
 * Shows the results of a rank-and-select optimization run in a read-only grid. It also holds a
 * small static list of recent file paths. On load, the control builds a seven-column DataTable
 * with localized headers, binds it to the grid, and adds one row for each of the optimizer's
 * Nth-best solutions. loadData takes the Optimization from the active optimization editor,
 * registers MyUpdateDisplay as its display callback and sets how many solutions to rank. Each
 * callback finds the current solution's row by its iteration number, kept in a hidden tag column,
 * and updates its replications, objective and status. RankAndSelectComplete marks the end of the
 * run. RecentFileClass keeps file paths newest first and drops older entries that differ only in
 * letter case.
 */
#region UsingDirectives
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using ELDENIA.Arena.UI.Services.Visualization;
using ELDENIA.ADK.UI.Editors;
using System.Linq;
using com.opttek.optquest;

#endregion

namespace ELDENIA.Arena.UI.Visualization
{
	public class ArenaRankAndSelectControl : ArenaOptControlBase, ControlForm, IRankAndSelectForm, IResizableForm, IPrintable
	{

		#region Private Member Vars
		protected DataGridView RankSelectGrid;
		/// <summary>
		/// Source of ranked solutions and of the stop flag. It is set by the constructor and
		/// replaced by loadData when the active editor is an optimization editor.
		/// </summary>
		protected Optimization m_opt;
		protected int m_count;
		/// <summary>
		/// Backing table for the grid. Rows follow rank order from FillTable and are found by their
		/// hidden tag value, not by position.
		/// </summary>
		protected DataTable m_GridData;
		private delegate void UpdateDisplay(); 
		#endregion

		private System.ComponentModel.IContainer components;

		#region Public Methods

		public ArenaRankAndSelectControl(Optimization opt)
		{
			InitializeComponent();

			RankAndSelectGridCaption.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaRankAndSelectControl.RankAndSelectGridCaption.Text");

			LblStatus.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Running");

			LabelTitle.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaRankAndSelectControl.LabelTitle.Text");

			m_opt = opt;
			m_count = 0;
		}
		#endregion

		#region Protected Methods

		/// <summary>
		/// Resource base name for the headers and status texts. Every method here builds its own
		/// ResourceManager from it.
		/// </summary>
		protected virtual string MyStrings
		{
			get { return "ELDENIA.Arena.UI.Localization.VisOptQuest.ArenaRankAndSelectControlStrings"; }
		}

		/// <summary>
		/// These column indexes must match the order in which CreateRankSelectDataTable adds
		/// columns: 0 simulation, 1 status, 2 feasibility, 3 original objective, 4 current
		/// objective, 5 replications, 6 tag.
		/// </summary>
		protected virtual int SimulationColumn
		{
			get { return 0; }
		}

		protected virtual int StatusColumn
		{
			get { return 1; }
		}

		protected virtual int FeasibilityColumn
		{
			get { return 2; }
		}

		protected virtual int OriginalObjectiveColumn
		{
			get { return 3; }
		}

		protected virtual int CurrentObjectiveColumn
		{
			get { return 4; }
		}

		protected virtual int ReplicationCountColumn
		{
			get { return 5; }
		}

		protected virtual int TagColumn
		{
			get { return 6; }
		}

		/// <summary>
		/// Builds a new table, binds it and fills it. It then clears the highlight on the first row
		/// and hides the tag column. Headers are localized, so all later code indexes columns by
		/// position. Any exception is shown to the user and not rethrown.
		/// </summary>
		protected virtual void CreateRankSelectDataTable()
		{
			DataColumn column = null;
			System.Resources.ResourceManager localResourceManager = null;

			try
			{
                localResourceManager = new System.Resources.ResourceManager(MyStrings, ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceAssembly);

				m_GridData = new DataTable("AdditionalReplications");

				column = new DataColumn(localResourceManager.GetString("STR_SIMULATION"), Type.GetType("System.Int32"));
				m_GridData.Columns.Add(column);

				column = new DataColumn(localResourceManager.GetString("STR_STATUS"), Type.GetType("System.String"));
				m_GridData.Columns.Add(column);

				column = new DataColumn(localResourceManager.GetString("STR_FEASIBILITY"), Type.GetType("System.String"));
				m_GridData.Columns.Add(column);

				column = new DataColumn(localResourceManager.GetString("STR_ORIGOBJECTIVE"), Type.GetType("System.String"));
				m_GridData.Columns.Add(column);

				column = new DataColumn(localResourceManager.GetString("STR_OBJECTIVE"), Type.GetType("System.String"));
				m_GridData.Columns.Add(column);

				column = new DataColumn(localResourceManager.GetString("STR_REPLICATIONS"), Type.GetType("System.String"));
				m_GridData.Columns.Add(column);

				// Holds the solution's iteration number. FindSolutionInGrid, SelectRow and
				// UpdateStatus match rows on it, so it must stay in the table even though it is
				// hidden.
				column = new DataColumn("Internal Tag", Type.GetType("System.Int32"));
				m_GridData.Columns.Add(column);

				// The grid's columns are generated from the table when it becomes the data source,
				// so hiding the tag column has to come after this.
				RankSelectGrid.DataSource = m_GridData;
				FillTable();
				// Clears the first row's highlight so no row looks current until SelectRow marks
				// the solution being replicated.
				if (RankSelectGrid.Rows.Count > 0)
				{
					RankSelectGrid.Rows[0].Selected = false;
				}

				RankSelectGrid.Columns[TagColumn].Visible = false;
			}
			catch (Exception exception)
			{
				OptQuestEx.ShowException(exception);
			}
		}


		/// <summary>
		/// Asks the optimizer for the 1st, 2nd, ... best solution up to RankSelectSolutionCount and
		/// adds a row for each. When a rank returns null it stops at once and skips ResizeGrid. For
		/// example, with a count of 5 and 3 solutions available, the table gets 3 rows.
		/// </summary>
		protected virtual void FillTable()
		{
			int i;
            System.Resources.ResourceManager localResourceManager = new System.Resources.ResourceManager(MyStrings, ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceAssembly);

			try
			{
				for (i = 0; i <= m_opt.RankSelectSolutionCount - 1; i++)
				{
					COptQuestSolution oSol;
                    DataRow gridRow = m_GridData.NewRow();

					oSol = m_opt.GetNthBestSolution(i + 1);

					if (oSol == null)
					{
						return;
					}

					gridRow[SimulationColumn] = oSol.GetIteration();

					// Original and current objective start with the same formatted value. Only the
					// current one is rewritten later, by MyUpdateDisplay.
					OQDouble objVal = new OQDouble(oSol.GetObjectiveValue(), OQDouble.DisplayType.DISPLAY_DOUBLE);
					gridRow[OriginalObjectiveColumn] = objVal.ToString();

					if (oSol.IsFeasible())
					{
						gridRow[FeasibilityColumn] = localResourceManager.GetString("STR_FEASIBLE");
					}
					else
					{
						gridRow[FeasibilityColumn] = localResourceManager.GetString("STR_INFEASIBLE");
					}

					// A status text is set for only two reason codes. For any other code the
					// status cell stays empty until UpdateStatus sees a recognized code.
					int reason = m_opt.GetSolutionReplicationTerminationReason(oSol.GetIteration());

					if (reason == 4)
					{
						gridRow[StatusColumn] = localResourceManager.GetString("STR_ELIMINATED");
					}
					else if (reason == 5)
					{
						gridRow[StatusColumn] = localResourceManager.GetString("STR_INPLAY");
					}

					gridRow[CurrentObjectiveColumn] = objVal.ToString();
					gridRow[ReplicationCountColumn] = oSol.GetReplication();
					// The iteration number also serves as the row key.
					gridRow[TagColumn] = oSol.GetIteration();

					m_GridData.Rows.Add(gridRow);
				}

				ResizeGrid();
			}
			catch (Exception exception)
			{
				OptQuestEx.ShowException(exception);
			}
		} // FillTable
		#endregion

		#region Implemented Interface IResizableForm

		/// <summary>
		/// Applies the size handed down by the parent editor, then lets subclasses lay out the grid
		/// again.
		/// </summary>
		public void ResizeForm(Size size)
		{
			this.Size = size;
			ResizeGrid();
		}

		/// <summary>
		/// Called after FillTable adds rows and after ResizeForm. It does nothing here, so grid
		/// layout changes belong in an override.
		/// </summary>
		protected virtual void ResizeGrid()
		{
        }

		/// <summary>
		/// Puts the status label back to the localized running text.
		/// </summary>
		public virtual void InitForm()
		{
			try
			{
                System.Resources.ResourceManager localResourceManager = new System.Resources.ResourceManager(MyStrings, ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceAssembly);

				LblStatus.Text = localResourceManager.GetString("STR_RUNNING");
			}
			catch (Exception exception)
			{
				ELDENIA.Arena.UI.Visualization.OptQuestEx.ShowException(exception);
			}
		}
		#endregion

		#region Implemented Interface IRankAndSelectForm

		/// <summary>
		/// Runs as the optimization's RankAndSelectDisplaySubroutine, registered in loadData. It
		/// highlights the current solution's row, writes its replication count and current
		/// objective, and then refreshes every row's status. If the iteration has no row, it
		/// returns before the status refresh and before checking the user-stop flag.
		/// </summary>
		public void MyUpdateDisplay()
		{
			System.Resources.ResourceManager localResourceManager = new System.Resources.ResourceManager(MyStrings, ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceAssembly);

			COptQuestSolution solution = m_opt.GetCurrentSolution();

			Int32 replication;
			Int32 iteration;

			try
			{
				iteration = solution.GetIteration();
				replication = solution.GetReplication();

				SelectRow(iteration);

				DataRow gridRow = FindSolutionInGrid(iteration);

				if (gridRow == null)
				{
					return;
				}

				gridRow[ReplicationCountColumn] = replication;
				OQDouble objVal = new OQDouble(solution.GetObjectiveValue(), OQDouble.DisplayType.DISPLAY_DOUBLE);
				gridRow[CurrentObjectiveColumn] = objVal.ToString();

				// Processes pending window messages so the edited row repaints and input can be
				// handled before the stop flag is read below.
				Application.DoEvents();

				UpdateStatus(false);


				// Acts on a user stop, then clears the flag so the next callback does not stop
				// again.
				if (m_opt.UserStoppedOpt)
				{
					m_opt.StopOptimization();
					m_opt.UserStoppedOpt = false;
				}

			}
			catch (COptQuestException exception)
			{
				OptQuestEx.ShowOQExException(exception);
			}
			catch (Exception exception)
			{
                OptQuestEx.ShowException(exception);
			}
		} //UpdateDisplay

		/// <summary>
		/// Linear search on the tag column that returns the first matching row, or null. Values are
		/// compared as Int64, so an Int32 cell value matches the long argument.
		/// </summary>
		protected DataRow FindSolutionInGrid(Int64 iteration)
		{
			DataRow row;

			for (Int32 i = 0; i <= m_GridData.Rows.Count - 1; i++)
			{
				row = m_GridData.Rows[i];

				if (Convert.ToInt64(row[TagColumn]) == iteration)
				{
					return row;
				}
			}

			return null;
		}


		/// <summary>
		/// Shows the complete text, then runs one last status refresh over all rows.
		/// </summary>
		public void RankAndSelectComplete()
		{
			System.Resources.ResourceManager localResourceManager = new System.Resources.ResourceManager(MyStrings, ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceAssembly);

			LblStatus.Text = localResourceManager.GetString("STR_COMPLETE");
			UpdateStatus(true);
		}

		#endregion

		#region Other Methods

		/// <summary>
		/// Builds and fills the grid when the control first loads, then sizes it to the editor's
		/// child area. ParentForm is cast to OptimizationEditor, so any other host throws
		/// InvalidCastException here.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			CreateRankSelectDataTable();
			OptimizationEditor editor = (OptimizationEditor)this.ParentForm;
			ResizeForm(editor.ChildSize);
		}

		/// <summary>
		/// For each row, asks the optimizer for the termination reason of the row's tag and
		/// rewrites the status for the two recognized codes. Cells with other codes keep their
		/// earlier text. It then clears the current cell.
		/// </summary>
		protected void UpdateStatus(bool complete)
		{
			try
			{
				int i;

				DataRow gridRow;
				int iteration;
				int reason;

                System.Resources.ResourceManager localResourceManager = new System.Resources.ResourceManager(MyStrings, ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceAssembly);

				for (i = 0; i <= m_GridData.Rows.Count - 1; i++)
				{
					gridRow = m_GridData.Rows[i];

					iteration = Convert.ToInt32(gridRow[TagColumn]);

					reason = m_opt.GetSolutionReplicationTerminationReason(iteration);

					if (reason == 4)
					{
						gridRow[StatusColumn] = localResourceManager.GetString("STR_ELIMINATED");
					}
					else if (reason == 5)
					{
						gridRow[StatusColumn] = localResourceManager.GetString("STR_INPLAY");
					}
				}

				SelectCurrentRow("");

			}
			catch (COptQuestException exception)
			{
				OptQuestEx.ShowOQExException(exception);
			}
			catch (Exception exception)
			{
				OptQuestEx.ShowException(exception);
			}
		} // UpdateStatus

		/// <summary>
		/// A match at index i in m_GridData selects grid row i. This relies on the grid showing
		/// table rows in table order. Setting CurrentCell also scrolls that row into view.
		/// </summary>
		protected void SelectRow(int iteration)
		{
			try
			{
				int i;
				DataRow gridRow;

				for (i = 0; i <= m_GridData.Rows.Count - 1; i++)
				{
					gridRow = m_GridData.Rows[i];
					if (Convert.ToInt32(gridRow[TagColumn]) == iteration)
					{
						RankSelectGrid.Rows[i].Selected = true;
						RankSelectGrid.CurrentCell = RankSelectGrid[0, i];
						return;
					}
				}
			}
			catch (Exception exception)
			{
				OptQuestEx.ShowException(exception);
			}
		} // SelectRow
		#endregion

		/// <summary>
		/// Paints a cell light grey with black text when the status of the grid's current row
		/// equals the localized eliminated text. The status is read from CurrentRow and stored in
		/// this control's Text.
		/// </summary>
		private void RankSelectGrid_FetchRowStyle(object sender, DataGridViewCellPaintingEventArgs e)
		{
			try
			{
                System.Resources.ResourceManager localResourceManager = new System.Resources.ResourceManager(MyStrings, ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceAssembly);

				this.Text = Convert.ToString(RankSelectGrid.CurrentRow.Cells[StatusColumn].Value);

				if (String.Compare(this.Text, localResourceManager.GetString("STR_ELIMINATED")) == 0)
				{
					e.CellStyle.BackColor = System.Drawing.Color.LightGray;
					e.CellStyle.ForeColor = System.Drawing.Color.Black;
				}

			}
			catch (Exception exception)
			{
				OptQuestEx.ShowException(exception);
			}

		}

		public void Print()
		{
			try
			{
				OptimizationEditor editor = (OptimizationEditor)(this.ParentForm);
			}
			catch (Exception exception)
			{
				OptQuestEx.ShowException(exception);
			}

		}

		public void Activate()
		{
		}

		/// <summary>
		/// Does nothing unless the active editor window is an optimization editor. It keeps any
		/// display callback already registered. It sets the rank count from the problem's
		/// strBest_RunRank text, where non-numeric text makes Convert.ToInt32 throw
		/// FormatException.
		/// </summary>
		public override void loadData(object data)
		{

			ADK.UI.Editors.EditorWindow activeChild = ELDENIA.ADK.UI.Services.EditorWindowsServiceProvider.Instance.ActiveEditorWindow;

			if (activeChild is OptimizationEditor)
			{
				m_opt = ((OptimizationEditor)activeChild).Opt;
				ProblemDefinition optProblem = ((OptimizationEditor)activeChild).OptProblem;

				if (m_opt.RankAndSelectDisplaySubroutine == null)
				{
					RankAndSelectForm_UpdateDisplay updateDisplay = new RankAndSelectForm_UpdateDisplay(this.MyUpdateDisplay);
					m_opt.RankAndSelectDisplaySubroutine = updateDisplay;
				}

				m_opt.RankSelectSolutionCount = Convert.ToInt32(optProblem.RefineSolutions.strBest_RunRank);
			}
		}

		/// <summary>
		/// Only in the rank-and-select run mode: empties the current table, then builds and fills a
		/// new one from the optimizer.
		/// </summary>
		public override void RefreshControl()
		{
			if (ELDENIA.Arena.UI.Services.Visualization.ArenaServiceProvider.Instance.GetRunMode() == ELDENIA.Arena.SimanDataProvider.RunMode.RUNMODE_OPTRANK)
			{
				this.m_GridData.Clear();
				CreateRankSelectDataTable();
			}
		}

		/// <summary>
		/// Cancels every edit, so users cannot change cells.
		/// </summary>
		private void RankSelectGrid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			e.Cancel = true;
		}

		/// <summary>
		/// Clears the first cell's selection and the current cell so no cell shows as current.
		/// </summary>
		public override void SelectCurrentRow(string sName)
		{
			if (RankSelectGrid.Rows.Count > 0)
			{
				RankSelectGrid.Rows[0].Cells[0].Selected = false;
				RankSelectGrid.CurrentCell = null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Three top-docked panels stack title and status, caption, then grid. They are added in
		/// reverse because WinForms docks the last added control first, which places panel1 at the
		/// top.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel2 = new System.Windows.Forms.Panel();
			this.RankAndSelectGridCaption = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.LblStatus = new System.Windows.Forms.Label();
			this.LabelTitle = new System.Windows.Forms.Label();
			this.panel3 = new System.Windows.Forms.Panel();
			this.RankSelectGrid = new System.Windows.Forms.DataGridView();
			this.panel2.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.RankSelectGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.RankAndSelectGridCaption);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 30);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(500, 23);
			this.panel2.TabIndex = 20;
			// 
			// RankAndSelectGridCaption
			// 
			this.RankAndSelectGridCaption.BackColor = System.Drawing.SystemColors.ControlDark;
			this.RankAndSelectGridCaption.Dock = System.Windows.Forms.DockStyle.Top;
			this.RankAndSelectGridCaption.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
			this.RankAndSelectGridCaption.ForeColor = System.Drawing.Color.White;
			this.RankAndSelectGridCaption.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.RankAndSelectGridCaption.Location = new System.Drawing.Point(0, 0);
			this.RankAndSelectGridCaption.Name = "RankAndSelectGridCaption";
			this.RankAndSelectGridCaption.Size = new System.Drawing.Size(500, 22);
			this.RankAndSelectGridCaption.TabIndex = 24;
			this.RankAndSelectGridCaption.Text = "Rank and Select Summary";
			this.RankAndSelectGridCaption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.LblStatus);
			this.panel1.Controls.Add(this.LabelTitle);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(500, 30);
			this.panel1.TabIndex = 18;
			// 
			// LblStatus
			// 
			this.LblStatus.Dock = System.Windows.Forms.DockStyle.Left;
			this.LblStatus.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.LblStatus.Location = new System.Drawing.Point(184, 0);
			this.LblStatus.Name = "LblStatus";
			this.LblStatus.Size = new System.Drawing.Size(186, 30);
			this.LblStatus.TabIndex = 17;
			this.LblStatus.Text = "Running";
			this.LblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelTitle
			// 
			this.LabelTitle.BackColor = System.Drawing.Color.Transparent;
			this.LabelTitle.Dock = System.Windows.Forms.DockStyle.Left;
			this.LabelTitle.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
			this.LabelTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.LabelTitle.Location = new System.Drawing.Point(0, 0);
			this.LabelTitle.Name = "LabelTitle";
			this.LabelTitle.Size = new System.Drawing.Size(184, 30);
			this.LabelTitle.TabIndex = 16;
			this.LabelTitle.Text = "Rank and Select";
			this.LabelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.RankSelectGrid);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel3.Location = new System.Drawing.Point(0, 53);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(500, 269);
			this.panel3.TabIndex = 22;
			// 
			// RankSelectGrid
			// 
			this.RankSelectGrid.AllowUserToAddRows = false;
			this.RankSelectGrid.BackgroundColor = System.Drawing.SystemColors.Window;
			this.RankSelectGrid.Dock = System.Windows.Forms.DockStyle.Top;
			this.RankSelectGrid.Location = new System.Drawing.Point(0, 0);
			this.RankSelectGrid.MultiSelect = false;
			this.RankSelectGrid.Name = "RankSelectGrid";
			this.RankSelectGrid.Size = new System.Drawing.Size(500, 267);
			this.RankSelectGrid.TabIndex = 19;
			this.RankSelectGrid.TabStop = false;
			this.RankSelectGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.RankSelectGrid_CellBeginEdit);
			// 
			// ArenaRankAndSelectControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Name = "ArenaRankAndSelectControl";
			this.Size = new System.Drawing.Size(500, 374);
			this.panel2.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.RankSelectGrid)).EndInit();
			this.ResumeLayout(false);

		}

		private System.Windows.Forms.Panel panel2;
		protected System.Windows.Forms.Label RankAndSelectGridCaption;
		private System.Windows.Forms.Panel panel1;
		internal System.Windows.Forms.Label LblStatus;
		internal System.Windows.Forms.Label LabelTitle;
		private System.Windows.Forms.Panel panel3;
	}

	#region Arena Supporting classes

	/// <summary>
	/// Process-wide list of recent file paths, newest first. Add writes to it and the RecentFileN
	/// and FileCount getters read it.
	/// </summary>
	public class RecentFileClass
	{
		/// <summary>
		/// Created by the first Add. Until then every getter treats the list as empty.
		/// </summary>
		private static System.Collections.ArrayList _RecentFile;

		/// <summary>
		/// Each RecentFileN getter returns entry N-1, or an empty string when the list is shorter.
		/// For example, with two files RecentFile3 returns an empty string.
		/// </summary>
		public static string RecentFile1
		{
			get
			{
				if (_RecentFile == null)//'if the array is null, return nothing
					return "";
				else if (_RecentFile.Count < 1)
					return "";

				return _RecentFile[0].ToString();
			}
		}

		public static string RecentFile2
		{
			get
			{
				if (_RecentFile == null)//'if the array is null, return nothing
					return "";
				else if (_RecentFile.Count < 2)
					return "";

				return _RecentFile[1].ToString();
			}
		}

		public static string RecentFile3
		{
			get
			{
				if (_RecentFile == null)//'if the array is null, return nothing
					return "";
				else if (_RecentFile.Count < 3)
					return "";

				return _RecentFile[2].ToString();
			}
		}

		public static string RecentFile4
		{
			get
			{

				if (_RecentFile == null)//'if the array is null, return nothing
					return "";
				else if (_RecentFile.Count < 4)
					return "";

				return _RecentFile[3].ToString();
			}
		}

		public static int FileCount
		{
			get
			{
				if (_RecentFile == null)//'if the array is null, return nothing
					return 0;

				return _RecentFile.Count;
			}
		}

		/// <summary>
		/// List of recent files that is displayed on start form.  Files are held from newest to oldest.
		///   Any newly opened models will be added ot the beginning with older (repeat) instances of the
		///   same model name are removed.
		/// </summary>
		/// <remarks>
		///   Conversion notes:  this is converted from a seemingly simple VB module class to provide static
		///   classwide access.  Since things are simple, converted static VB function calls (e.g.,
		///   AddRecent()) to C# class calls (RecentFiles.Add()).
		///</remarks>
		public static void Add(string filePath)
		{
			// Needs a non-null path. An empty path leaves the list unchanged.
			if (filePath.Length == 0)
				return;

			if (_RecentFile == null)
				_RecentFile = new System.Collections.ArrayList();

			_RecentFile.Insert(0, filePath);//'add the new string in position 0 of the table/array list

			//' start at Item(1), since I have, just put a new file name in Item(0) and
			//' I don't wish to remove just the added name at this time

			string target;
			string afile;
			int cnt;
			int j;

			// Both sides are upper-cased, so a path that differs only in letter case counts as the
			// same file.
			target = filePath.ToUpper();
			cnt = _RecentFile.Count - 1;
			j = 0;

			try
			{
				// Starts at 1 to skip the new entry and stops after the first older duplicate,
				// which also avoids shifted indexes after RemoveAt. For example, [B, A, C] plus
				// Add(A) becomes [A, B, A, C], then [A, B, C].
				for (j = 1; j <= cnt; j++)
				{
					afile = _RecentFile[j].ToString();
					afile = afile.ToUpper();
					if (String.Compare(target, afile) == 0)
					{
						_RecentFile.RemoveAt(j);
						break;
					}
				}
			}
			catch (Exception exception)
			{
				OptQuestEx.ShowException(exception);
			}

		}//'End AddRecentFile

	
	}
	#endregion

}
