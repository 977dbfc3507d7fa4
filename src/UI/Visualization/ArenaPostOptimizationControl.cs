/*
 * Displays the best solutions of an optimization run in a grid and lets the user select, save,
 * reuse or apply them. OnLoad calls InitForm to set the status label and the spin-box limits. It
 * then calls CreateSolutionsDataTable, which builds the columns of m_GridData, has FillTable pull
 * the N best solutions from m_opt, and binds the table to SolListGrid. The checkbox in the select
 * column mirrors the include flag of the matching BestSolution in m_problem, and changes are
 * passed to the parent OptimizationEditor, which several handlers cast ParentForm to. The buttons
 * write the checked rows to a text file, add them as suggested solutions, write one solution into
 * the model or request more iterations.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using ELDENIA.ADK.UI;

namespace ELDENIA.Arena.UI.Visualization
{
	/// <summary>
	/// Summary description for ArenaPostOptimization.
	/// </summary>
    public class ArenaPostOptimizationControl : ELDENIA.Arena.UI.Visualization.ArenaOptControlBase, ControlForm, IPostOptimizationForm, IResizableForm, IPrintable
    {

		/// <summary>
		/// Stores the optimization and problem read by InitForm, FillTable and the button handlers,
		/// and creates the list that CreateSolutionsDataTable fills with the variable columns.
		/// </summary>
		public ArenaPostOptimizationControl(ProblemDefinition problem, Optimization opt)
		{
			// InitializeComponent must run before Localize, because Localize writes text into the
			// controls it creates.
			InitializeComponent();
			Localize();

			m_opt = opt;
			m_problem = problem;

			m_colHdrs = new List<DecisionVariable>();


		}

        /// <summary>
        /// m_opt and m_problem stay unset here until loadData copies them from the active editor
        /// window.
        /// </summary>
        public ArenaPostOptimizationControl()
        {
            InitializeComponent();
            Localize();
        }


		/// <summary>
		/// Replaces the designer texts of labels, group boxes and buttons with strings from the
		/// application resource reader.
		/// </summary>
		private void Localize()
		{

			ObjListGridCaption.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.BestSolutions");

			LblOptimal.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaPostOptimizationControl.LblOptimal.Text"); // "Optimal solution found";
			Label1.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.BestSolutions");

			GrpAdvanced.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Advanced");
			BtnRefineSolutions.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.RefineSolutions");
			BtnMoreSolutions.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.MoreSolutions");

			BtnSelectAll.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.SelectAll");

			GrpSelected.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.SaveSolutions");
			BtnSaveAsSugg.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaPostOptimizationControl.BtnSaveAsSugg.Text");
			BtnFileSave.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaPostOptimizationControl.BtnFileSave.Text");

			GrpNumSolutions.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.ViewSolutions");
			BtnRefresh.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Refresh");


			BtnClearAll.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.ClearAll");
			BtnSolutionDetails.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.View");
			BtnUpdateModel.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaPostOptimizationControl.BtnUpdateModel.Text");

		} // Localize


		#region Declarations

		/// <summary>
		/// Starting value that InitForm puts into NumIterations, so BtnMoreSolutions requests 25
		/// further iterations unless the user changes it.
		/// </summary>
		private const int NUMROWS = 25;
		private Optimization m_opt; // The underlying object that this editor is for.
		/// <summary>
		/// Its DecisionVars give the variable columns, its Options choose which columns show, and
		/// its BestSolutions hold the include flag for each iteration.
		/// </summary>
		private ProblemDefinition m_problem;
		/// <summary>
		/// Bound to SolListGrid; CreateSolutionsDataTable rebuilds it, FillTable adds its rows, and
		/// the handlers read the select and solution columns from it.
		/// </summary>
		protected DataTable m_GridData;
		/// <summary>
		/// Included decision variables in the same order as their columns, starting at index 7; the
		/// file export and AddToSuggestedSolutions loop over it to read values from a solution.
		/// </summary>
		protected List<DecisionVariable> m_colHdrs;

		/// <summary>
		/// Base name of the string table used by every ResourceManager built in this class; virtual
		/// so a subclass can supply its own table.
		/// </summary>
		protected virtual string MyStrings
		{
			get
			{
				return "ELDENIA.Arena.UI.Localization.VisOptQuest.ArenaPostOptimizationControlStrings";
			}
		}

		/// <summary>
		/// Column indexes, shared by m_GridData and SolListGrid, that follow the order in which
		/// CreateSolutionsDataTable adds columns. Some handlers compare with the literal 0, so the
		/// select column must stay first.
		/// </summary>
		protected virtual int SelectColumn { get { return 0; } }

		protected virtual int IterationColumn { get { return 1; } }
		protected virtual int ObjectiveColumn { get { return 2; } }
		protected virtual int StatusColumn { get { return 3; } }
		protected virtual int ConfidenceColumn { get { return 4; } }
		protected virtual int ReplicationColumn { get { return 5; } }
		protected virtual int SolutionColumn { get { return 6; } }

        #endregion

		/// <summary>
		/// Space between the grid top and the button panel, less an 8-pixel margin; with Panel1 at
		/// y 486 and the grid top at 45 it gives 433.
		/// </summary>
		protected virtual int MaxGridHeight
		{
			get
			{
				return Panel1.Location.Y - SolListGrid.Top - 8;
			}
		}

		/// <summary>
		/// Control width less the grid's left edge and an 8-pixel margin; with the designer width
		/// of 908 and the grid at x 0 it gives 900.
		/// </summary>
		protected virtual int MaxGridWidth
		{
			get
			{
				return (this.Width - SolListGrid.Left - 8);
			}
		}

		/// <summary>
		/// Turns off both the button and its iteration count; InitForm calls it when no further
		/// iterations make sense.
		/// </summary>
		public void DisableMoreSolutions()
		{
			BtnMoreSolutions.Enabled = false;
			NumIterations.Enabled = false;
		}


		/// <summary>
		/// Creates a data table with columns that correspond to the headers in the Solutions list.
		/// </summary>

		protected virtual void CreateSolutionsDataTable(string strSimulation = "")
		{

			// strSimulation is an iteration number as text; when it is empty no row is left
			// selected, otherwise the row with that iteration is selected after binding.
			DataColumn column = null;
			System.Resources.ResourceManager ResMgr = null;


			try {

				// The localized header strings also serve as the DataColumn names, so the rows are
				// written by index, not by these names.
				ResMgr = new System.Resources.ResourceManager(this.MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

				// Create a new DataTable.

				m_GridData = new DataTable("SolutionsList");

				// Create first column.

				column = new DataColumn(ResMgr.GetString("STR_SELECT"), Type.GetType("System.Boolean"));
				m_GridData.Columns.Add(column);

				// Create second column.

				column = new DataColumn(ResMgr.GetString("STR_SIMULATION"), Type.GetType("System.Int32"));
				m_GridData.Columns.Add(column);

				// Create third column.

				column = new DataColumn(ResMgr.GetString("STR_OBJVALUE"), Type.GetType("System.Double"));
				m_GridData.Columns.Add(column);

				// 4

				column = new DataColumn(ResMgr.GetString("STR_STATUS"), Type.GetType("System.String"));
				m_GridData.Columns.Add(column);

				// 5

				column = new DataColumn(ResMgr.GetString("STR_CONFIDENCE"), Type.GetType("System.String"));
				m_GridData.Columns.Add(column);

				// 6

				column = new DataColumn(ResMgr.GetString("STR_REPLICATIONS"), Type.GetType("System.Int32"));
				m_GridData.Columns.Add(column);

				// 7 The solution row in the table.

				column = new DataColumn(ResMgr.GetString("STR_SOLUTIONS"), Type.GetType("System.Int32"));
				m_GridData.Columns.Add(column);


				// Decision variables.

				m_colHdrs.Clear();
				// Only variables with Included set get a column, named after the variable, and
				// they enter m_colHdrs in the same order. FillTable writes these cells by d.Name,
				// so a name shared with another column makes DataTable.Columns.Add throw.
				foreach (DecisionVariable d in m_problem.DecisionVars) {
					if (d.Included) {
						column = new DataColumn(d.Name, Type.GetType("System.String"));
						m_GridData.Columns.Add(column);

						m_colHdrs.Add(d);
					} // End include

				} // Variables




				// The rows are filled before binding. SolListGrid only has columns after the
				// DataSource assignment, so the visibility settings below have to come after it.
				FillTable();




				// From here on the grid's columns follow m_GridData's column order, which is why
				// the same index properties serve both.
				SolListGrid.DataSource = m_GridData;

				// Confidence and replication counts are shown only when error control varies the
				// number of replications.
				if (m_problem.Options.ErrorControl != Options.ErrorControlType.VARYREPLICATIONS) {
					SolListGrid.Columns[this.ConfidenceColumn].Visible = false;
					SolListGrid.Columns[this.ReplicationColumn].Visible = false;
				} else {
					SolListGrid.Columns[this.ConfidenceColumn].Visible = true;
					SolListGrid.Columns[this.ReplicationColumn].Visible = true;
				}



				// With no name, the selection that binding may put on the first row is cleared.
				// With a name, GetRowIndex falls back to row 0 when the iteration is not found,
				// and the current cell moves to the first column of that row.
				if (SolListGrid.Rows.Count > 0) {
					if (strSimulation.Equals("")) {
						SolListGrid.Rows[0].Selected = false;

					} else {
						int index = GetRowIndex(strSimulation);
						SolListGrid.Rows[index].Selected = true;
						SolListGrid.CurrentCell = SolListGrid[0, index];
					}


				} // Rows[0]



				// Holds the 1-based rank passed to GetNthBestSolution; it is hidden but still read
				// by the save, view and model-update handlers.
				SolListGrid.Columns[this.SolutionColumn].Visible = false;

				//
				//  sorting...

				if (SolListGrid.Columns.Count != 0)
					SolListGrid.Columns[0].SortMode = DataGridViewColumnSortMode.Automatic;

				// Header alignment...
				for (int i = 0; i < SolListGrid.Columns.Count; i++) {
					SetHeaderAlignment(SolListGrid.Columns[i]);
				}

				return;
			} catch (Exception ex) {
				// An exception is reported to the user, and the grid keeps whatever was built
				// before the failure.
				OptQuestEx.ShowException(ex);
			}
		}



		/// <summary>
		/// Fills the data table, which is the data source for the Solutions list on the window.
		/// </summary>
		private void FillTable()
		{

			// Rows are appended, not replaced, so callers clear m_GridData first (BtnRefresh
			// clears Rows; the refresh methods clear the table).
			if (m_opt == null)
				return;


			string s = null;
			System.Resources.ResourceManager ResMgr = new System.Resources.ResourceManager(this.MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

			try {

				SolListGrid.Text = ResMgr.GetString("STR_BESTSOLUTIONS");


				// One row per rank from 1 to NumSolutions.Value; with a value of 25 it fetches
				// GetNthBestSolution(1) through (25). InitForm caps NumSolutions.Maximum at the
				// completed iteration count.
				for (int i = 0; i < Convert.ToInt32(NumSolutions.Value); i++) {
					DataRow row = null;


					row = m_GridData.NewRow();

					com.opttek.optquest.COptQuestSolution soln = m_opt.GetNthBestSolution(i + 1);
					row[this.SolutionColumn] = i + 1;
					row[this.IterationColumn] = soln.GetIteration();

					// check if this solution is already stored in problem.
					BestSolution b = GetBestSolutionFromProblem(soln.GetIteration().ToString());
					// The checkbox takes bInclude from the BestSolution whose strSimulation equals
					// the iteration number as text; rows with no match start unchecked.
					if (b != null) {
						row[this.SelectColumn] = b.bInclude;
					} else {
						row[this.SelectColumn] = false;
					}


					// Without replications the column shows 1; the string is converted when stored
					// in the Int32 column.
					if (!(m_opt.GetUseReplications())) {
						row[this.ReplicationColumn] = "1";
					} else {
						row[this.ReplicationColumn] = soln.GetReplication();
					}

					// Confidence text is set only when replications vary and bFixModify is false;
					// otherwise the cell stays DBNull, which the painting handler reads as an
					// empty string.
					if (m_problem.Options.ErrorControl == Options.ErrorControlType.VARYREPLICATIONS
						&& !m_problem.Options.bFixModify) {

						if (soln.SolutionMetConfidence()) {
							row[this.ConfidenceColumn] = ResMgr.GetString("STR_METCONFIDENCE");
						} else {
							row[this.ConfidenceColumn] = ResMgr.GetString("STR_NOTMETCONFIDENCE");
						}

					}

					// The objective is rounded to 6 decimal places for display; the file export
					// fetches the unrounded value again from the optimizer.
					OQDouble odoubleValue = new OQDouble(soln.GetObjectiveValue());
					row[this.ObjectiveColumn] = odoubleValue.RoundToNPlaces(6);

					if (soln.IsFeasible()) {
						s = ResMgr.GetString("STR_FEASIBLE");
					} else {
						s = ResMgr.GetString("STR_INFEASIBLE");
					}

					row[this.StatusColumn] = s;


					// Integer variables are formatted as integers and all others as doubles, and
					// the cells hold the text. A variable with no OptQuestVar leaves its cell
					// DBNull.
					OQDouble.DisplayType st;
					OQDouble tempdoubleValue;

					foreach (DecisionVariable d in m_problem.DecisionVars) {
						if (d.Included) {

							if (d.IsInteger) {
								st = OQDouble.DisplayType.DISPLAY_INTEGER;
							} else {
								st = OQDouble.DisplayType.DISPLAY_DOUBLE;
							}

							if (d.OptQuestVar != null) {
								tempdoubleValue = new OQDouble(soln.GetVariableValue(d.OptQuestVar), st);
								row[d.Name] = tempdoubleValue.ToString();
							}

						}
					}



					m_GridData.Rows.Add(row);

				} // For each solution.

				ResizeGrid();

				return;

			} catch (Exception ex) {
				OptQuestEx.ShowException(ex);
				return;
			}

		} // fill table


		#region IResizableForm Members

		/// <summary>
		/// Called by OnLoad with the parent editor's child size.
		/// </summary>
		public void ResizeForm(Size size)
		{
			this.Size = size;
			ResizeGrid();
		}

		#endregion


		/// <summary>
		/// InitForm must run first because it sets NumSolutions.Value, which FillTable reads for
		/// the row count. ParentForm is cast to OptimizationEditor for the final sizing.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			InitForm();
			CreateSolutionsDataTable("");     // This fill the grids

			OptimizationEditor editor = this.ParentForm as OptimizationEditor;
			ResizeForm(editor.ChildSize);

		}


		/// <summary>
		/// Initializes the window after the form loads.  Called from OnLoad.
		/// </summary>
		protected virtual void InitForm()
		{
			// Without an optimization the designer defaults stay, for example NumSolutions at 25.
			if (m_opt == null)
				return;

			int i = 0;

			try {
				System.Resources.ResourceManager ResMgr = new System.Resources.ResourceManager(this.MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

				// The label text is chosen in this order: optimal solution found, then a run of
				// suggested solutions only, then an automatic stop with its termination text;
				// otherwise the label is hidden. In a suggested-only run, Add to Suggested is
				// disabled too.
				if (m_opt.OptimalSolutionFound) {

					DisableMoreSolutions();

					LblOptimal.Text = ResMgr.GetString("STR_OPTIMAL");
					LblOptimal.Visible = true;

				} else if (m_problem.Options.RunSuggestedSolutions) {

					DisableMoreSolutions();                 // Quick run
					BtnSaveAsSugg.Enabled = false;
					LblOptimal.Text = ResMgr.GetString("STR_USERSOLUTIONS");
					LblOptimal.Visible = true;

				} else if (m_opt.OptimizationAutoStopped) {

					LblOptimal.Text = m_opt.TerminationText;
					LblOptimal.Visible = true;

				} else {

					LblOptimal.Visible = false;

				}

				// When the simulation interface supports neither extra replications nor rank
				// selection, the refine button is hidden and the group shrinks by its height plus
				// 15 pixels: 30 + 15 = 45, so 112 becomes 67.
				if (SimulationIF.SupportsAdditionalReplications == false && SimulationIF.SupportsRankSelect == false) {
					BtnRefineSolutions.Visible = false;
					GrpAdvanced.Height -= (BtnRefineSolutions.Height + 15);
				}

				//  Solutions

				NumSolutions.Maximum = m_opt.GetNumberofCompletedIterations();

				// Shows the smaller of the ViewLimited option and the completed iterations; a
				// limit of 25 with 12 completed iterations gives 12 rows.
				i = Math.Min(m_problem.Options.ViewLimited, m_opt.GetNumberofCompletedIterations());
				NumSolutions.Value = i;

				// Resets the iteration request each time the form is initialized, discarding any
				// earlier user entry.
				NumIterations.Value = NUMROWS;

				// After solutions have been refined, no further iterations can be requested.
				if (m_opt.RefinedSolutions) {
					NumIterations.Enabled = false;
					BtnMoreSolutions.Enabled = false;
				}


				// Processes pending window messages so the label and button changes repaint before
				// the grid is rebuilt.
				Application.DoEvents();
				return;
			} catch (Exception ex) {
				OptQuestEx.ShowException(ex);
				return;
			}
		}



		private void ResizeGrid()
		{
		} // Resize Grid

		#region Buttons



		/// <summary>
		/// Only the bound table is changed here; the loop itself makes no MarkincludedColumn call
		/// to the editor.
		/// </summary>
		private void BtnClearAll_Click_1(object sender, EventArgs e)
		{
			try {
				for (int i = 0; i < m_GridData.Rows.Count; i++) {
					m_GridData.Rows[i][SelectColumn] = false;
				}
			} catch (Exception ex) {
				OptQuestEx.ShowException(ex);
			}
		} // BtnClearAll_Click

		/// <summary>
		/// At least one checked row is required. The chosen path is kept in m_problem.ResultsFile,
		/// so the next save starts from it; the first default is the current directory plus a
		/// default file name from the resources.
		/// </summary>
		private void BtnFileSave_Click(object sender, EventArgs e)
		{
			if (m_opt == null)
				return;

			System.IO.StreamWriter objStreamWriter;
			string s = "";
			int index = 0;
			double x = 0D;


			System.Resources.ResourceManager ResMgr = new System.Resources.ResourceManager(this.MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

			if (!OneSelected())
				return;

			if (m_problem.ResultsFile == null)
				m_problem.ResultsFile = System.IO.Directory.GetCurrentDirectory() + "\\" + ResMgr.GetString("STR_DEFAULTRESULTSFILE");

			SaveFileDialog saveToFileDialog = new SaveFileDialog();
			saveToFileDialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
			saveToFileDialog.FileName = m_problem.ResultsFile;

			try {
				// open the custom file dialog
				saveToFileDialog.InitialDirectory = m_problem.ResultsFile;
				// Cancelling the dialog returns before the file is opened, so nothing is written.
				if (saveToFileDialog.ShowDialog() == DialogResult.OK) {
					// file to save  
					m_problem.ResultsFile = saveToFileDialog.FileName;
				} else {
					return;
				}

				// open results file

				objStreamWriter = new System.IO.StreamWriter(m_problem.ResultsFile, false);

				// The file is overwritten (append is false). It starts with the model name, the
				// current local time and a blank line.
				objStreamWriter.WriteLine(m_problem.ModelName);
				objStreamWriter.WriteLine(DateTime.Now.ToString());
				objStreamWriter.WriteLine("  ");
				objStreamWriter.Flush();

				// For each checked row the rank re-fetches the solution. The block is the
				// objective line with Feasible or Infeasible, a replications and standard
				// deviation line when replications vary, one "name:  value" line per included
				// variable, and a blank line.
				foreach (System.Data.DataRow row in m_GridData.Rows) {
					if (Convert.ToBoolean(row[SelectColumn])) {
						index = Convert.ToInt32(row[SolutionColumn]);

						com.opttek.optquest.COptQuestSolution soln = m_opt.GetNthBestSolution(index);

						x = soln.GetObjectiveValue();
						s = m_problem.ActiveObjective().Name + ":  " + x.ToString();

						if (soln.IsFeasible()) {
							s = s + "  " + ResMgr.GetString("STR_FEASIBLE");
						} else {
							s = s + "  " + ResMgr.GetString("STR_INFEASIBLE");
						}
						objStreamWriter.WriteLine(s);

						if (m_problem.Options.ErrorControl == Options.ErrorControlType.VARYREPLICATIONS) {
							s = "Number of replications: " + Convert.ToString(soln.GetReplication());
							s = s + "   Std Dev = " + Convert.ToString(soln.GetReplicationStandardDeviation());
							objStreamWriter.WriteLine(s);
						}

						foreach (DecisionVariable d in m_colHdrs) {
							x = soln.GetVariableValue(d.OptQuestVar);
							objStreamWriter.WriteLine(d.Name + ":  " + x.ToString());
						}
						objStreamWriter.WriteLine("  ");
						objStreamWriter.Flush();

					} // value is true.
				} // For each row




				objStreamWriter.Close();

				return;
			} catch (Exception ex) {
				OptQuestEx.ShowException(ex);
			}
		} // BtnFileSave_Click

		/// <summary>
		/// Returns true at the first checked row. With none checked it shows an error box and
		/// returns false; after an exception it reports it and returns true, so the caller carries
		/// on.
		/// </summary>
		private bool OneSelected()
		{
			System.Resources.ResourceManager ResMgr = null;

			try {
				ResMgr = new System.Resources.ResourceManager(this.MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

				foreach (System.Data.DataRow row in m_GridData.Rows) {
					if (Convert.ToBoolean(row[SelectColumn])) {
						return true;
					} // value is true.
				} // Each solution


				System.Windows.Forms.MessageBox.Show(ResMgr.GetString("STR_SELECTONE"), ResMgr.GetString("STR_ERROR"),
					System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);

				return false;
			} catch (Exception ex) {
				OptQuestEx.ShowException(ex);
				return true;
			}
		}

		/// <summary>
		/// After a Yes/No confirmation, each checked row is added in table order; a No answer
		/// returns without changes.
		/// </summary>
		private void BtnSaveAsSugg_Click(object sender, EventArgs e)
		{
			try {

				System.Resources.ResourceManager ResMgr = new System.Resources.ResourceManager(this.MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

				if (!OneSelected())
					return;

				if (MessageBox.Show(ResMgr.GetString("STR_SAVEASSUGGSOL"), ResMgr.GetString("STR_SAVEASSUGGCAPTION"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
					return;


				foreach (DataRow row in m_GridData.Rows) {
					if (Convert.ToBoolean(row[SelectColumn])) {
						AddToSuggestedSolutions(row);
					} // value is true.
				} // Each solution of results.
			    return;
            } catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
		} // BtnSaveAsSugg_Click


		/// <summary>
		/// This adds previous solutions to the current suggested solutions added in the editor.
		/// </summary>
		/// <param name="row"></param>
		/// <remarks></remarks>
		private void AddToSuggestedSolutions(DataRow row)
		{

			// Without an optimization no suggested solution is created.
			if (m_opt == null)
				return;

			int iIter = 0;

			try {
				SuggestedSolution solxNew = null;

				System.Resources.ResourceManager ResMgr = new System.Resources.ResourceManager(this.MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

				// The new suggested solution is added to the problem first and filled in, so that
				// DuplicateSolution can compare a complete solution against the others.
				solxNew = m_problem.AddSuggestedSolution();


				// The name is the localized simulation label plus the iteration, for example the
				// label followed by " 17" for iteration 17.
				iIter = Convert.ToInt32(row[this.IterationColumn]);
				solxNew.Name = ResMgr.GetString("STR_SIMULATION") + " " + iIter.ToString();

				com.opttek.optquest.COptQuestSolution soln = m_opt.GetNthBestSolution(Convert.ToInt32(row[this.SolutionColumn]));
				solxNew.Valid = true;

				if (soln.IsFeasible()) {
					solxNew.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.FEASIBLE;
				} else {
					solxNew.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.INFEASIBLE;
				}

				// decision variables.

				foreach (DecisionVariable dvar in m_colHdrs) {
					solxNew.SetValue(dvar, soln.GetVariableValue(dvar.OptQuestVar));
				}


				// A duplicate is removed from the problem again; only a new solution is passed on
				// to the editor.
				if (m_problem.DuplicateSolution(solxNew)) {
					m_problem.DeleteSuggestedSolution(solxNew);
				} else {
					OptimizationEditor editor = this.ParentForm as OptimizationEditor;
					editor.AddSuggestedSolutionFromOptimization(solxNew);

				}

				return;
			} catch (Exception ex) {
				OptQuestEx.ShowException(ex);
				return;
			}
		} // AddToSuggestedSolutions


		/// <summary>
		/// Clears only the rows, so the columns built earlier stay, and refills them using the
		/// current NumSolutions value.
		/// </summary>
		private void BtnRefresh_Click(object sender, EventArgs e)
		{
			m_GridData.Rows.Clear();
			FillTable();
		}

		private void BtnSolutionDetails_Click(object sender, EventArgs e) // Handles BtnSolutionDetails.Click
		{
			if (m_opt == null)
				return;

			try {
				OptimizationEditor EditorForm = this.ParentForm as OptimizationEditor;
				int index = 0;

				// Uses the hidden rank of the current row. With no current row the access throws,
				// and the catch reports it.
				index = Convert.ToInt32(SolListGrid.CurrentRow.Cells[SolutionColumn].Value);

				EditorForm.AddOneSolutionDetailNode(index, m_opt);

				return;
			} catch (Exception ex) {
				OptQuestEx.ShowException(ex);
				return;
			}
		} // BtnSolutionDetails_Click


		private void SolListGrid_BeforeColEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			if (e.ColumnIndex != SelectColumn) {
				e.Cancel = true;
			}

		} // SolListGrid_BeforeColEdit

		#region Printable


		public void Print()
		{

			try {
				Form myparent = this.ParentForm;


			} catch (Exception ex) {
				OptQuestEx.ShowException(ex);
			}

		}

		#endregion

		/// <summary>
		/// We need to know which rows are constraint feasible.
		/// </summary>
		private void SolListGrid_FetchCellStyle(object sender, DataGridViewCellPaintingEventArgs e)
		{
			try {

				string s = "";
				System.Resources.ResourceManager ResMgr = new System.Resources.ResourceManager(this.MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);


				// A row or column index of -1 is a header cell, which is left unstyled.
				if (e.RowIndex == -1 || e.ColumnIndex == -1)
					return;

				// The status cell turns tomato-red when its text equals the localized infeasible
				// string. Every other cell of a row whose confidence text equals the not-met
				// string turns yellow. Both compare against the same resource strings that
				// FillTable wrote.
				if (e.ColumnIndex == StatusColumn) {
					s = Convert.ToString(SolListGrid.Rows[e.RowIndex].Cells[StatusColumn].Value);
					if (String.Compare(s, ResMgr.GetString("STR_INFEASIBLE")) == 0) {
						e.CellStyle.BackColor = Color.Tomato;
						e.CellStyle.ForeColor = Color.Black;
					}

				} else {
					s = Convert.ToString(SolListGrid.Rows[e.RowIndex].Cells[ConfidenceColumn].Value);
					if (String.Compare(s, ResMgr.GetString("STR_NOTMETCONFIDENCE")) == 0) {
						e.CellStyle.BackColor = Color.Yellow;
						e.CellStyle.ForeColor = Color.Black;
					}

				} // check msg was filled.

			} catch (Exception ex) {
				OptQuestEx.ShowException(ex);
			}

		} // SolListGrid_FetchCellStyle


		/// <summary>
		/// Takes the rank and iteration of the current row; confirming with OK writes that ranked
		/// solution into the model through m_opt.
		/// </summary>
		private void BtnUpdateModel_Click(object sender, EventArgs e)
		{
			if (m_opt == null)
				return;

			int index = 0;
			int iIter = 0;

			try {
				System.Resources.ResourceManager ResMgr = new System.Resources.ResourceManager(this.MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

				index = Convert.ToInt32(SolListGrid.CurrentRow.Cells[SolutionColumn].Value);
				iIter = Convert.ToInt32(SolListGrid.CurrentRow.Cells[IterationColumn].Value);

				string msg = "";
				// The prompt is the resource text with the iteration number appended directly.
				msg = ResMgr.GetString("STR_UPDATEMODEL") + iIter.ToString();

				if (MessageBox.Show(msg, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK) {
					m_opt.WriteNthSolutionToModel(index);
				}

			} catch (Exception ex) {
				OptQuestEx.ShowException(ex);
			}
		} // BtnUpdateModel_Click


		/// <summary>
		/// Clears the rows, re-initializes the controls and rebuilds the whole table, including the
		/// variable columns, with no row selected.
		/// </summary>
		public void RefreshBestSolutions()
		{
			m_GridData.Clear();
			InitForm();
			CreateSolutionsDataTable("");
		}


		/// <summary>
		/// Like Clear All, this writes only to the bound table.
		/// </summary>
		private void BtnSelectAll_Click(object sender, EventArgs e)
		{
			try {
				for (int i = 0; i < m_GridData.Rows.Count; i++) {
					m_GridData.Rows[i][SelectColumn] = true;
				}
			} catch (Exception ex) {
				OptQuestEx.ShowException(ex);
			}
		} // BtnSelectAll_Click


		/// <summary>
		/// Requests as many iterations as NumIterations shows, which the designer limits to between
		/// 5 and 100000.
		/// </summary>
		private void BtnMoreSolutions_Click(object sender, EventArgs e)
		{
			try {
				OptimizationEditor editor = this.ParentForm as OptimizationEditor;
				editor.RunMoreIterations(Convert.ToInt32(NumIterations.Value));
			} catch (Exception ex) {
				OptQuestEx.ShowException(ex);
			}
		} // BtnMoreSolutions_Click


		private void BtnRefineSolutions_Click(object sender, EventArgs e)
		{
			Form myparent = this.ParentForm;
		} // BtnRefineSolutions_Click


		private void SolListGrid_ColResize(object sender, DataGridViewColumnEventArgs e)
		{
			ResizeGridHeight();
		}


		protected void ResizeGridHeight()
		{
		}


		public virtual void Activate()
		{

		}

		#endregion

		/// <summary>
		/// The data argument is not read. The problem and optimization come from the active editor
		/// window when its data object's type name is "Optimization"; otherwise both fields keep
		/// their values.
		/// </summary>
		public override void loadData(object data)
		{
			ELDENIA.ADK.UI.Editors.EditorWindow window = ELDENIA.ADK.UI.Services.EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
			if (window != null && window.DataObject.Type.ToString().Equals("Optimization")) {
				m_problem = ((OptimizationEditor)window).OptProblem;
				m_opt = ((OptimizationEditor)window).Opt;
			}

		}

		/// <summary>
		/// Refresh/reload best solutions from Optimization 
		/// </summary>
		public override void RefreshControl()
		{
			// Same sequence as RefreshBestSolutions: clear, re-initialize, rebuild with no
			// selection.
			m_GridData.Clear();
			InitForm();              // Clear and init
			CreateSolutionsDataTable(); // This fills the grids

		}

		private void SolListGrid_RowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
		}

		/// <summary>
		/// Method checks if the best solution in the data table has a corresponding info in problem.BestSolution
		/// </summary>
		/// <param name="sSolution"></param>
		/// <returns></returns>
		private BestSolution GetBestSolutionFromProblem(string sSolution)
		{
			// A linear search that uses exact, case-sensitive string equality on strSimulation.
			// Callers pass the iteration number as text, such as "17". It returns the first match,
			// and null when none matches or when there is no problem.
			if (m_problem == null)
				return null;

			foreach (BestSolution beSol in m_problem.BestSolutions) {
				if (string.Equals(sSolution, beSol.strSimulation)) {
					return beSol;
				}
			}

			return null;

		}

		/// <summary>
		/// Select the row corresponding to the solution sName
		/// </summary>
		/// <param name="sName"></param>
		/// <remarks></remarks>
		public override void SelectCurrentRow(string sName)
		{
			// A null or empty name clears both the first-row selection and the current cell.
			if (sName == null || sName.Equals("")) {
				if (SolListGrid.Rows.Count > 0) {
					SolListGrid.Rows[0].Selected = false;
					SolListGrid.CurrentCell = null;
				}
				return;
			}

			// Matches the hidden rank column, not the iteration. Reading each row through
			// DataBoundItem follows the grid's displayed order, so index i is the grid row even
			// after sorting.
			for (int i = 0; i <= m_GridData.Rows.Count - 1; i++) {
				DataRowView rowView = (DataRowView)SolListGrid.Rows[i].DataBoundItem;
				DataRow row = rowView.Row;

				if (Convert.ToString(row[SolutionColumn]) == sName)
				{
					SolListGrid.Rows[i].Selected = true;
					SolListGrid.CurrentCell = SolListGrid[0, i];
					return;
				}

			} // For each row in the grid
		}

        // Mono marks no cell dirty on a checkbox click, so the click itself sends the include box; the
        // grid is refilled, so the pending cell edit is cancelled, not committed into it.
        private void SolListGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only checkbox clicks in data rows are handled; a header click has a RowIndex of -1.
            if (e.ColumnIndex != SelectColumn || e.RowIndex < 0)
                return;
            // EditedFormattedValue holds the state the checkbox shows after the click, before any
            // commit.
            bool bIncluded = Convert.ToBoolean(SolListGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].EditedFormattedValue);
            SolListGrid.CancelEdit();
            BestSolution bestSol = GetBestSolutionFromProblem(SolListGrid.Rows[e.RowIndex].Cells[IterationColumn].Value.ToString());
            // The editor is called only when a BestSolution exists and its flag differs; checking
            // a row whose bInclude is already true does nothing.
            if (bestSol != null && bestSol.bInclude != bIncluded)
                ((OptimizationEditor)this.ParentForm).MarkincludedColumn(bestSol, bIncluded);
        }

        private void SolListGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Remembers the clicked solution's strSolution, so that ColumnHeaderMouseClick can
            // reselect it after sorting, and has the editor select the matching object.
            if (m_GridData.Rows.Count > 0)
            {
                string strSol = SolListGrid.CurrentRow.Cells[IterationColumn].Value.ToString();
                BestSolution bestSol = GetBestSolutionFromProblem(strSol);

                if (bestSol != null)
                {
                    m_strCurRowName = bestSol.strSolution;
                    OptimizationEditor ot = (OptimizationEditor)this.ParentForm;
                    ot.SelectObjectInRow(bestSol);
                }
            }
        }


		private void SolListGrid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{

			// Every edit outside the select column is cancelled, so the solution data in the grid
			// is read-only.
			if (e.ColumnIndex != SelectColumn)

				e.Cancel = true;
		} // SolListGrid_CellBeginEdit

		private void SolListGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			try {
				// Only changes in the first column matter; the new checkbox state is sent to the
				// editor when the row has a matching BestSolution.
				if (e.ColumnIndex != 0) {
					return;
				}

				DataGridViewCell curCell = SolListGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];

				bool bIncluded = Convert.ToBoolean(curCell.EditedFormattedValue);

				string strSol = SolListGrid.CurrentRow.Cells[IterationColumn].Value.ToString();
				BestSolution bestSol = GetBestSolutionFromProblem(strSol);

				if (bestSol != null) {
					OptimizationEditor ot = (OptimizationEditor)this.ParentForm;
					ot.MarkincludedColumn(bestSol, bIncluded);

				}

				return;
			} catch (Exception ex) {
				OptQuestEx.ShowException(ex);
				return;
			}

		}   // SolListGrid_CellValueChanged


		private void SolListGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			// A checkbox change raises CellValueChanged only after it is committed; committing on
			// the dirty signal makes it fire at once instead of when the cell loses focus.
			if (SolListGrid.IsCurrentCellDirty) {
				SolListGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
			}

		} // SolListGrid_CurrentCellDirtyStateChanged

		private void SolListGrid_KeyDown(object sender, KeyEventArgs e)
		{

			// Delete is swallowed while rows are selected, so the key does not act on them.
			if (e.KeyCode == Keys.Delete && SolListGrid.SelectedRows.Count != 0) {
				e.Handled = true;
				return;
			}

			// With no selected rows only a current cell in the first column counts. The inverse of
			// its state is sent because the key would toggle it, and Handled stops the grid from
			// toggling it as well.
			if (e.KeyCode == Keys.Space) {

				if (SolListGrid.SelectedRows.Count == 0) {
					if (SolListGrid.CurrentCell.ColumnIndex != 0) {
						return;
					}

					bool bIncluded = Convert.ToBoolean(SolListGrid.CurrentCell.EditedFormattedValue);


					string strSol = SolListGrid.CurrentRow.Cells[IterationColumn].Value.ToString();
					BestSolution bestSol = GetBestSolutionFromProblem(strSol);

					if (bestSol != null) {
						OptimizationEditor Ot = (OptimizationEditor)this.ParentForm;
						e.Handled = true;
						Ot.MarkincludedColumn(bestSol, (!bIncluded)); // Its the opposite: if included we want to unhide or put false.
					}
					return;

				} else {
					/// Selected rows
					if (SolListGrid.RowCount == 0) {
						return;
					}

					// Collects the BestSolution, which may be null, of each unchecked selected
					// row; checked rows are left out. Three selected rows with one checked give a
					// list of two.
					List<object> isSelected = new List<object>();
					for (int i = 0; i < SolListGrid.SelectedRows.Count; i++) {
						string strSol = SolListGrid.SelectedRows[i].Cells[IterationColumn].Value.ToString();
						BestSolution bestSol = GetBestSolutionFromProblem(strSol);
						object best = bestSol;
						bool bSelected = Convert.ToBoolean(SolListGrid.SelectedRows[i].Cells[0].EditedFormattedValue);

						if (bSelected==false) {  // We just add this when unchecked and we will set to true them ALL
							isSelected.Add(best);
						}

					}


					OptimizationEditor ot = (OptimizationEditor)this.ParentForm;
					e.Handled = true;
					ot.MarkincludedColumns(isSelected);

				}

				return;

			}


			if (SolListGrid.RowCount == 0) {
				return;
			}

			// Down and Up tell the editor to select the solution of the row the arrow moves to;
			// nothing happens at the last or the first row. Handled stays false, so the grid still
			// moves its current cell.
			if (e.KeyCode == Keys.Down) {
				OptimizationEditor ot = (OptimizationEditor)this.ParentForm;
				int i = SolListGrid.CurrentCell.RowIndex;
				if ((i + 1) < SolListGrid.RowCount) {

					BestSolution bestSol = GetBestSolutionFromProblem(SolListGrid.Rows[i + 1].Cells[IterationColumn].Value.ToString());
					if (bestSol != null)
						ot.SelectObjectInRow(bestSol);
				} else {
					return;
				}
			}


			if (e.KeyCode == Keys.Up) {
				OptimizationEditor ot = (OptimizationEditor)this.ParentForm;
				int i = SolListGrid.CurrentCell.RowIndex;
				if ((i - 1) >= 0) {

					BestSolution bestSol = GetBestSolutionFromProblem(SolListGrid.Rows[i - 1].Cells[IterationColumn].Value.ToString());
					if (bestSol != null)
						ot.SelectObjectInRow(bestSol);
				}
			}



		} // SolListGrid_KeyDown

		/// <summary>
		/// A header click sorts the grid; the row remembered from the last cell click is then found
		/// again by its name. An empty name skips this.
		/// </summary>
		private void SolListGrid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (m_GridData.Rows.Count > 0) {
				if (m_strCurRowName.Equals("")) {
					return;
				}
				SelectCurrentRow(m_strCurRowName);
			}

		} // SolListGrid_ColumnHeaderMouseClick

		/// <summary>
		/// Rebuilds the grid and selects the row corresponding to the simulation strSimulation
		/// </summary>
		/// <param name="strSimulation"></param>
		/// <remarks></remarks>
		public void SelectCurrentRowAndModify(string strSimulation)
		{
			// No current cell may point into the rows cleared here (rebinding would leave it, out of range).
			SolListGrid.CurrentCell = null;
			// Clears the rows, re-initializes the controls and rebuilds the table, selecting the
			// row whose iteration equals strSimulation.
			m_GridData.Clear();

			InitForm();                                 // Clear and init
			CreateSolutionsDataTable(strSimulation);           // This fills the grids


		}

		/// <summary>
		/// Matches the iteration column text and returns 0 for null or when no row matches. It
		/// indexes table rows, which equal grid rows right after binding and before any sorting.
		/// </summary>
		private int GetRowIndex(string strSimulation)
		{
			int iRow = 0;

			if (strSimulation == null)
				return iRow;

			DataRow row;
			string strSolution;

			for (int i = 0; i <= m_GridData.Rows.Count - 1; i++) {
				row = m_GridData.Rows[i];

				strSolution = Convert.ToString(row[IterationColumn]);

				if (strSolution == strSimulation) {

					return i;

				}

			} // For each row in the grid


			return iRow;
		}

		/// <summary>
		/// Disposes the designer container, when there is one, before the base control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.Panel2 = new System.Windows.Forms.Panel();
            this.SolListGrid = new System.Windows.Forms.DataGridView();
            this.ObjListGridCaption = new System.Windows.Forms.Label();
            this.LblOptimal = new System.Windows.Forms.Label();
            this.Label1 = new System.Windows.Forms.Label();
            this.Panel1 = new System.Windows.Forms.Panel();
            this.GrpAdvanced = new System.Windows.Forms.GroupBox();
            this.NumIterations = new System.Windows.Forms.NumericUpDown();
            this.BtnRefineSolutions = new System.Windows.Forms.Button();
            this.BtnMoreSolutions = new System.Windows.Forms.Button();
            this.BtnSelectAll = new System.Windows.Forms.Button();
            this.GrpSelected = new System.Windows.Forms.GroupBox();
            this.BtnSaveAsSugg = new System.Windows.Forms.Button();
            this.BtnFileSave = new System.Windows.Forms.Button();
            this.GrpNumSolutions = new System.Windows.Forms.GroupBox();
            this.BtnRefresh = new System.Windows.Forms.Button();
            this.NumSolutions = new System.Windows.Forms.NumericUpDown();
            this.BtnClearAll = new System.Windows.Forms.Button();
            this.BtnSolutionDetails = new System.Windows.Forms.Button();
            this.BtnUpdateModel = new System.Windows.Forms.Button();
            this.Panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SolListGrid)).BeginInit();
            this.Panel1.SuspendLayout();
            this.GrpAdvanced.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NumIterations)).BeginInit();
            this.GrpSelected.SuspendLayout();
            this.GrpNumSolutions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NumSolutions)).BeginInit();
            this.SuspendLayout();
            // 
            // Panel2
            // 
            this.Panel2.BackColor = System.Drawing.Color.Transparent;
            this.Panel2.Controls.Add(this.SolListGrid);
            this.Panel2.Controls.Add(this.ObjListGridCaption);
            this.Panel2.Controls.Add(this.LblOptimal);
            this.Panel2.Controls.Add(this.Label1);
            this.Panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Panel2.Location = new System.Drawing.Point(0, 0);
            this.Panel2.Name = "Panel2";
            this.Panel2.Size = new System.Drawing.Size(908, 486);
            this.Panel2.TabIndex = 5;
            // 
            // SolListGrid
            // 
            this.SolListGrid.AllowUserToAddRows = false;
            this.SolListGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.SolListGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.SolListGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.SolListGrid.DefaultCellStyle = dataGridViewCellStyle1;
            this.SolListGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SolListGrid.Location = new System.Drawing.Point(0, 45);
            this.SolListGrid.Name = "SolListGrid";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.SolListGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.SolListGrid.Size = new System.Drawing.Size(908, 441);
            this.SolListGrid.TabIndex = 28;
            this.SolListGrid.TabStop = false;
            this.SolListGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.SolListGrid_CellBeginEdit);
            this.SolListGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.SolListGrid_CellClick);
            this.SolListGrid.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.SolListGrid_FetchCellStyle);
            this.SolListGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.SolListGrid_CellValueChanged);
            this.SolListGrid.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.SolListGrid_ColumnHeaderMouseClick);
            this.SolListGrid.CurrentCellDirtyStateChanged += new System.EventHandler(this.SolListGrid_CurrentCellDirtyStateChanged);
            this.SolListGrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.SolListGrid_CellContentClick);
            this.SolListGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SolListGrid_KeyDown);
            // 
            // ObjListGridCaption
            // 
            this.ObjListGridCaption.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ObjListGridCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.ObjListGridCaption.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
            this.ObjListGridCaption.ForeColor = System.Drawing.Color.White;
            this.ObjListGridCaption.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ObjListGridCaption.Location = new System.Drawing.Point(0, 24);
            this.ObjListGridCaption.Name = "ObjListGridCaption";
            this.ObjListGridCaption.Size = new System.Drawing.Size(908, 21);
            this.ObjListGridCaption.TabIndex = 27;
            this.ObjListGridCaption.Text = "Best Solutions";
            this.ObjListGridCaption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LblOptimal
            // 
            this.LblOptimal.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblOptimal.Location = new System.Drawing.Point(144, 3);
            this.LblOptimal.Name = "LblOptimal";
            this.LblOptimal.Size = new System.Drawing.Size(746, 16);
            this.LblOptimal.TabIndex = 8;
            this.LblOptimal.Text = "Optimal solution found";
            this.LblOptimal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Label1
            // 
            this.Label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.Label1.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
            this.Label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Label1.Location = new System.Drawing.Point(0, 0);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(908, 24);
            this.Label1.TabIndex = 6;
            this.Label1.Text = "Best Solutions";
            // 
            // Panel1
            // 
            this.Panel1.BackColor = System.Drawing.Color.Transparent;
            this.Panel1.Controls.Add(this.GrpAdvanced);
            this.Panel1.Controls.Add(this.BtnSelectAll);
            this.Panel1.Controls.Add(this.GrpSelected);
            this.Panel1.Controls.Add(this.GrpNumSolutions);
            this.Panel1.Controls.Add(this.BtnClearAll);
            this.Panel1.Controls.Add(this.BtnSolutionDetails);
            this.Panel1.Controls.Add(this.BtnUpdateModel);
            this.Panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.Panel1.Location = new System.Drawing.Point(0, 486);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(908, 180);
            this.Panel1.TabIndex = 4;
            // 
            // GrpAdvanced
            // 
            this.GrpAdvanced.BackColor = System.Drawing.Color.Transparent;
            this.GrpAdvanced.Controls.Add(this.NumIterations);
            this.GrpAdvanced.Controls.Add(this.BtnRefineSolutions);
            this.GrpAdvanced.Controls.Add(this.BtnMoreSolutions);
            this.GrpAdvanced.Location = new System.Drawing.Point(112, 8);
            this.GrpAdvanced.Name = "GrpAdvanced";
            this.GrpAdvanced.Size = new System.Drawing.Size(176, 112);
            this.GrpAdvanced.TabIndex = 49;
            this.GrpAdvanced.TabStop = false;
            this.GrpAdvanced.Text = "Advanced";
            // 
            // NumIterations
            // 
            this.NumIterations.Location = new System.Drawing.Point(112, 24);
            this.NumIterations.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.NumIterations.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.NumIterations.Name = "NumIterations";
            this.NumIterations.Size = new System.Drawing.Size(48, 20);
            this.NumIterations.TabIndex = 0;
            this.NumIterations.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.NumIterations.ThousandsSeparator = true;
            this.NumIterations.Value = new decimal(new int[] {
            25,
            0,
            0,
            0});
            // 
            // BtnRefineSolutions
            // 
            this.BtnRefineSolutions.BackColor = System.Drawing.SystemColors.Control;
            this.BtnRefineSolutions.Location = new System.Drawing.Point(8, 64);
            this.BtnRefineSolutions.Name = "BtnRefineSolutions";
            this.BtnRefineSolutions.Size = new System.Drawing.Size(96, 30);
            this.BtnRefineSolutions.TabIndex = 2;
            this.BtnRefineSolutions.Text = "Refine Solutions";
            this.BtnRefineSolutions.UseVisualStyleBackColor = false;
            this.BtnRefineSolutions.Click += new System.EventHandler(this.BtnRefineSolutions_Click);
            // 
            // BtnMoreSolutions
            // 
            this.BtnMoreSolutions.BackColor = System.Drawing.SystemColors.Control;
            this.BtnMoreSolutions.Location = new System.Drawing.Point(8, 24);
            this.BtnMoreSolutions.Name = "BtnMoreSolutions";
            this.BtnMoreSolutions.Size = new System.Drawing.Size(96, 30);
            this.BtnMoreSolutions.TabIndex = 1;
            this.BtnMoreSolutions.Text = "More Solutions";
            this.BtnMoreSolutions.UseVisualStyleBackColor = false;
            this.BtnMoreSolutions.Click += new System.EventHandler(this.BtnMoreSolutions_Click);
            // 
            // BtnSelectAll
            // 
            this.BtnSelectAll.BackColor = System.Drawing.SystemColors.Control;
            this.BtnSelectAll.Location = new System.Drawing.Point(8, 136);
            this.BtnSelectAll.Name = "BtnSelectAll";
            this.BtnSelectAll.Size = new System.Drawing.Size(75, 30);
            this.BtnSelectAll.TabIndex = 0;
            this.BtnSelectAll.Text = "Select All";
            this.BtnSelectAll.UseVisualStyleBackColor = false;
            this.BtnSelectAll.Click += new System.EventHandler(this.BtnSelectAll_Click);
            // 
            // GrpSelected
            // 
            this.GrpSelected.Controls.Add(this.BtnSaveAsSugg);
            this.GrpSelected.Controls.Add(this.BtnFileSave);
            this.GrpSelected.Location = new System.Drawing.Point(296, 8);
            this.GrpSelected.Name = "GrpSelected";
            this.GrpSelected.Size = new System.Drawing.Size(144, 112);
            this.GrpSelected.TabIndex = 45;
            this.GrpSelected.TabStop = false;
            this.GrpSelected.Text = "Save Solutions";
            // 
            // BtnSaveAsSugg
            // 
            this.BtnSaveAsSugg.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnSaveAsSugg.BackColor = System.Drawing.SystemColors.Control;
            this.BtnSaveAsSugg.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnSaveAsSugg.Location = new System.Drawing.Point(8, 29);
            this.BtnSaveAsSugg.Name = "BtnSaveAsSugg";
            this.BtnSaveAsSugg.Size = new System.Drawing.Size(120, 30);
            this.BtnSaveAsSugg.TabIndex = 0;
            this.BtnSaveAsSugg.Text = "Add to Suggested";
            this.BtnSaveAsSugg.UseVisualStyleBackColor = false;
            this.BtnSaveAsSugg.Click += new System.EventHandler(this.BtnSaveAsSugg_Click);
            // 
            // BtnFileSave
            // 
            this.BtnFileSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnFileSave.BackColor = System.Drawing.SystemColors.Control;
            this.BtnFileSave.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnFileSave.Location = new System.Drawing.Point(8, 69);
            this.BtnFileSave.Name = "BtnFileSave";
            this.BtnFileSave.Size = new System.Drawing.Size(120, 30);
            this.BtnFileSave.TabIndex = 1;
            this.BtnFileSave.Text = "Write to File";
            this.BtnFileSave.UseVisualStyleBackColor = false;
            this.BtnFileSave.Click += new System.EventHandler(this.BtnFileSave_Click);
            // 
            // GrpNumSolutions
            // 
            this.GrpNumSolutions.Controls.Add(this.BtnRefresh);
            this.GrpNumSolutions.Controls.Add(this.NumSolutions);
            this.GrpNumSolutions.Location = new System.Drawing.Point(8, 8);
            this.GrpNumSolutions.Name = "GrpNumSolutions";
            this.GrpNumSolutions.Size = new System.Drawing.Size(96, 112);
            this.GrpNumSolutions.TabIndex = 44;
            this.GrpNumSolutions.TabStop = false;
            this.GrpNumSolutions.Text = "View Solutions";
            // 
            // BtnRefresh
            // 
            this.BtnRefresh.BackColor = System.Drawing.SystemColors.Control;
            this.BtnRefresh.Location = new System.Drawing.Point(8, 64);
            this.BtnRefresh.Name = "BtnRefresh";
            this.BtnRefresh.Size = new System.Drawing.Size(75, 30);
            this.BtnRefresh.TabIndex = 1;
            this.BtnRefresh.Text = "Refresh";
            this.BtnRefresh.UseVisualStyleBackColor = false;
            this.BtnRefresh.Click += new System.EventHandler(this.BtnRefresh_Click);
            // 
            // NumSolutions
            // 
            this.NumSolutions.Location = new System.Drawing.Point(24, 24);
            this.NumSolutions.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.NumSolutions.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.NumSolutions.Name = "NumSolutions";
            this.NumSolutions.Size = new System.Drawing.Size(48, 20);
            this.NumSolutions.TabIndex = 0;
            this.NumSolutions.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.NumSolutions.ThousandsSeparator = true;
            this.NumSolutions.Value = new decimal(new int[] {
            25,
            0,
            0,
            0});
            // 
            // BtnClearAll
            // 
            this.BtnClearAll.BackColor = System.Drawing.SystemColors.Control;
            this.BtnClearAll.Location = new System.Drawing.Point(96, 136);
            this.BtnClearAll.Name = "BtnClearAll";
            this.BtnClearAll.Size = new System.Drawing.Size(75, 30);
            this.BtnClearAll.TabIndex = 1;
            this.BtnClearAll.Text = "Clear All";
            this.BtnClearAll.UseVisualStyleBackColor = false;
            this.BtnClearAll.Click += new System.EventHandler(this.BtnClearAll_Click_1);
            // 
            // BtnSolutionDetails
            // 
            this.BtnSolutionDetails.BackColor = System.Drawing.SystemColors.Control;
            this.BtnSolutionDetails.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnSolutionDetails.Location = new System.Drawing.Point(192, 136);
            this.BtnSolutionDetails.Name = "BtnSolutionDetails";
            this.BtnSolutionDetails.Size = new System.Drawing.Size(75, 30);
            this.BtnSolutionDetails.TabIndex = 2;
            this.BtnSolutionDetails.Text = "View";
            this.BtnSolutionDetails.UseVisualStyleBackColor = false;
            this.BtnSolutionDetails.Click += new System.EventHandler(this.BtnSolutionDetails_Click);
            // 
            // BtnUpdateModel
            // 
            this.BtnUpdateModel.BackColor = System.Drawing.SystemColors.Control;
            this.BtnUpdateModel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnUpdateModel.Location = new System.Drawing.Point(304, 136);
            this.BtnUpdateModel.Name = "BtnUpdateModel";
            this.BtnUpdateModel.Size = new System.Drawing.Size(120, 30);
            this.BtnUpdateModel.TabIndex = 3;
            this.BtnUpdateModel.Text = "Write to model";
            this.BtnUpdateModel.UseVisualStyleBackColor = false;
            this.BtnUpdateModel.Click += new System.EventHandler(this.BtnUpdateModel_Click);
            // 
            // ArenaPostOptimizationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Panel2);
            this.Controls.Add(this.Panel1);
            this.Name = "ArenaPostOptimizationControl";
            this.Size = new System.Drawing.Size(908, 666);
            this.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SolListGrid)).EndInit();
            this.Panel1.ResumeLayout(false);
            this.GrpAdvanced.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.NumIterations)).EndInit();
            this.GrpSelected.ResumeLayout(false);
            this.GrpNumSolutions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.NumSolutions)).EndInit();
            this.ResumeLayout(false);

        }

		/// <summary>
		/// Designer-created controls; internal so other classes in the assembly can reach them,
		/// while the grid and its caption are protected for subclasses.
		/// </summary>
		internal Panel Panel1;
		internal GroupBox GrpAdvanced;
		internal NumericUpDown NumIterations;
		internal Button BtnRefineSolutions;
		internal Button BtnMoreSolutions;
		internal Button BtnSelectAll;
		internal GroupBox GrpSelected;
		internal Button BtnSaveAsSugg;
		internal Button BtnFileSave;
		internal GroupBox GrpNumSolutions;
		internal Button BtnRefresh;
		internal NumericUpDown NumSolutions;
		internal Button BtnClearAll;
		internal Button BtnSolutionDetails;
		internal Button BtnUpdateModel;
		internal Panel Panel2;
        internal Label LblOptimal;
        internal Label Label1;
		protected Label ObjListGridCaption;
		protected DataGridView SolListGrid;






		#endregion


		/// <summary>
		/// InitializeComponent never assigns it, so it stays null and Dispose skips it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;




	} // End the class
}
