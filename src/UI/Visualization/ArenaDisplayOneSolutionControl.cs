/*
 * Shows one ranked solution of an optimization run in four read-only grids: objective, decision
 * variables, output responses and constraints. The constructor or loadData stores the problem, the
 * engine object and the rank. OnLoad then calls InitForm, which fetches the solution by rank. Each
 * Create method builds a DataTable, fills it from the problem's included items and binds it to its
 * grid. The column-index properties must match the order in which the Create methods add columns,
 * because cell writes, hidden tag columns and paint handlers all address cells by those indexes.
 * While the objective table is still null, the resize methods do nothing, so they wait for
 * InitForm.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using com.opttek.optquest;
using ELDENIA.ADK.UI;

namespace ELDENIA.Arena.UI.Visualization
{
	/// <summary>
	/// Every grid's CellBeginEdit handler cancels the edit, so the grids only display data. Each
	/// row's model object is kept in a hidden "Internal Tag" column.
	/// </summary>
	public class ArenaDisplayOneSolutionControl : ArenaOptControlBase , ControlForm , IDisplayOneSolutionForm , IResizableForm , IPrintable
	{
		/// <summary>
		/// Source of the displayed solution; InitForm asks it for the solution at rank
		/// m_solutionNumber.
		/// </summary>
		protected Optimization m_opt;
		protected ProblemDefinition m_problem;
		/// <summary>
		/// Rank passed to GetNthBestSolution. The label shows the solution's iteration instead, so
		/// the two numbers can differ.
		/// </summary>
		protected Int32 m_solutionNumber;
		protected String m_MyStrings;
		/// <summary>
		/// Besides holding the objective row, this field is tested for null by ResizeGrids and
		/// PositionSplitters to tell whether InitForm has built the tables yet.
		/// </summary>
		protected DataTable m_ObjGridData;
		protected DataTable m_VarGridData;
		protected DataTable m_OutputGridData;
		protected DataTable m_ConstraintGridData;
		/// <summary>
		/// Re-entrancy flag. PositionSplitters sets it while it works, and ResizeGrids returns at
		/// once while it is set.
		/// </summary>
		protected bool m_resizingGrid;

		private System.ComponentModel.IContainer components;
		internal Panel Panel1;
		internal Label LblSolutionNum;
		internal Panel Panel2;
		internal Button BtnClose;
		private DataGridView ObjectiveGrid;
		protected Label label1;
		private DataGridView VarListGrid;
		protected Label ObjectiveGridCaption;
		private DataGridView OutputListGrid;
		protected Label label2;
		protected Label label3;
		private DataGridView ConstraintListGrid;
		internal Splitter Splitter1;
		internal Splitter Splitter2;
		internal Panel Panel3;

		/// <summary>
		/// Only sets the localized captions and stores the arguments. No solution data is read
		/// until OnLoad runs InitForm.
		/// </summary>
		public ArenaDisplayOneSolutionControl ( ProblemDefinition problem , int solution , Optimization opt )
		{
			InitializeComponent();
			
			//Set up the strings in the user interface
			BtnClose.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("" , "General.Close");
			label3.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("" , "ArenaDisplayOneSolutionControl.label3.Text");
			label2.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("" , "ArenaDisplayOneSolutionControl.label2.Text");
			label1.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("" , "ArenaDisplayOneSolutionControl.label1.Text");
			ObjectiveGridCaption.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("" , "ArenaDisplayOneSolutionControl.Text");
			
			m_opt = opt;
			m_problem = problem;
			m_solutionNumber = solution;
		}

		/// <summary>
		/// Resource base name used by every ResourceManager in this control for column headers and
		/// status words. A subclass can override it to supply a different string set.
		/// </summary>
		protected virtual String MyStrings
		{
			get
			{
				return "ELDENIA.Arena.UI.Localization.VisOptQuest.ArenaDisplayOneSolutionControlStrings";
			}
		}
		
		public Int32 SolutionNumber
		{
			get
			{
				return this.m_solutionNumber;
			}
		}

		//These values are the locations of the different columns in the grid.
		protected virtual Int32 ObjectiveValueColumn
		{
			get
			{
				return 0;
			}
		}
		
		/// <summary>
		/// Objective columns follow the order of Columns.Add in CreateObjectiveDataTable: value 0,
		/// status 1, replications 2, confidence 3 and the RepTermination column 4.
		/// </summary>
		protected virtual Int32 ObjectiveStatusColumn
		{
			get
			{
				return 1;
			}
		}
		
		protected virtual Int32 ObjectiveRepsColumn
		{
			get
			{
				return 2;
			}
		}
		
		protected virtual Int32 ObjectiveConfidenceColumn
		{
			get
			{
				return 3;
			}
		}
		
		protected virtual Int32 ObjectiveReasonColumn
		{
			get
			{
				return 4;
			}
		}
		
		/// <summary>
		/// Variable columns follow CreateVariablesDataTable: name, type, lower bound, solution,
		/// upper bound, then the tag column at 5, which is hidden after binding.
		/// </summary>
		protected virtual Int32 VariableNameColumn
		{
			get
			{
				return 0;
			}
		}
		
		protected virtual Int32 VariableTypeColumn
		{
			get
			{
				return 1;
			}
		}
		
		protected virtual Int32 VariableLowBoundColumn
		{
			get
			{
				return 2;
			}
		}
		
		protected virtual Int32 VariableSolutionColumn
		{
			get
			{
				return 3;
			}
		}
		
		protected virtual Int32 VariableHighBoundColumn
		{
			get
			{
				return 4;
			}
		}
		
		protected virtual Int32 VariableTagColumn
		{
			get
			{
				return 5;
			}
		}
		
		/// <summary>
		/// Output columns follow CreateOutputVariablesDataTable: name 0, value 1, hidden tag 2.
		/// </summary>
		protected virtual Int32 OutputNameColumn
		{
			get
			{
				return 0;
			}
		}
		
		protected virtual Int32 OutputValueColumn
		{
			get
			{
				return 1;
			}
		}
		
		protected virtual Int32 OutputTagColumn
		{
			get
			{
				return 2;
			}
		}
		
		/// <summary>
		/// Constraint columns follow CreateConstraintsDataTable: name, type, status, left side,
		/// operator, right side, then the hidden tag at 6. An override that reorders columns must
		/// override these indexes to match.
		/// </summary>
		protected virtual Int32 ConstraintNameColumn
		{
			get
			{
				return 0;
			}
		}
		
		protected virtual Int32 ConstraintTypeColumn
		{
			get
			{
				return 1;
			}
		}
		
		protected virtual Int32 ConstraintStatusColumn
		{
			get
			{
				return 2;
			}
		}
		
		protected virtual Int32 ConstraintLHSColumn
		{
			get
			{
				return 3;
			}
		}
		
		protected virtual Int32 ConstraintOpColumn
		{
			get
			{
				return 4;
			}
		}
		
		protected virtual Int32 ConstraintRHSColumn
		{
			get
			{
				return 5;
			}
		}
		
		protected virtual Int32 ConstraintTagColumn
		{
			get
			{
				return 6;
			}
		}

		/// <summary>
		/// The size is set first so that PositionSplitters reads the new Height.
		/// </summary>
		public void ResizeForm ( System.Drawing.Size size )
		{
			this.Size = size;
			this.PositionSplitters();
			this.ResizeGrids();
		}
		
		/// <summary>
		/// Returns at once before InitForm has built the objective table, or while
		/// PositionSplitters holds the flag.
		/// </summary>
		private void ResizeGrids()
		{
			if ( m_ObjGridData == null )
			{
				return;
			}
				
			if ( m_resizingGrid )
			{
				return;
			}
			
			m_resizingGrid = true;
			
			bool constraintsAreVisible = ConstraintListGrid.Visible;
			m_resizingGrid = false;
		}

		/// <summary>
		/// Computes the vertical space left for the grids, with both splitters disabled while it
		/// works. It returns early when the tables are not built or the space is negative.
		/// </summary>
		protected void PositionSplitters()
		{
			Int32 ButtonMargin = 0; //Space to be left below the bottom of the data grids
			Int32 panel1TopMargin = 0; //Space to leave above data grids
			Int32 panel1LowMargin = 0;
			Int32 panel2LowMargin = 0;
			Int32 usableHeight = 0;
			Int32 availableHeight = 0;
			
			// The finally block also runs on both early returns, so the splitters are re-enabled
			// and the flag is cleared on every path, including after an exception.
			try
			{
				m_resizingGrid = true;
				
				if ( m_ObjGridData == null )
				{
					return;
				}
				
				this.Splitter1.Enabled = false;
				this.Splitter2.Enabled = false;

				// With the designer layout, ConstraintListGrid.Top is 243 and BtnClose.Height is
				// 23, which gives 243 + 23 + 8 = 274.
				panel1LowMargin = ConstraintListGrid.Top + BtnClose.Height + 8;
				panel1TopMargin = panel1LowMargin;
				
				//Calculate the vertical space available for all the grids
				usableHeight = this.Height - BtnClose.Height - 8;
				availableHeight = usableHeight - ButtonMargin - panel1TopMargin - panel2LowMargin;
				// For a control 652 high: usable = 652 - 23 - 8 = 621, and available = 621 - 274 =
				// 347. Any height below 305 makes available negative and ends the method here.
				if ( availableHeight < 0 )
				{
					return;
				}
			}
			catch ( Exception e )
			{
				OptQuestEx.ShowException(e);
			}
			finally
			{
				this.Splitter1.Enabled = true;
				this.Splitter2.Enabled = true;
				m_resizingGrid = false;
			}
		}

		/// <summary>
		/// Columns are added in the order the Output*Column indexes expect. The table is filled
		/// before it is bound, so the grid builds its columns from a complete table.
		/// </summary>
		protected virtual void CreateOutputVariablesDataTable ( com.opttek.optquest.COptQuestSolution nthSol )
		{
			DataColumn aDataColumn = null;
			ResourceManager aResourceManager = null;
			
			try
			{
				aResourceManager = new ResourceManager(this.MyStrings , CServiceManager.Instance.ApplicationResourceAssembly);
				this.m_OutputGridData = new DataTable("OutputVariableList");

				aDataColumn = new DataColumn(aResourceManager.GetString("STR_OUTPUTNAME") , Type.GetType("System.String"));
				this.m_OutputGridData.Columns.Add(aDataColumn);                
				aDataColumn = new DataColumn(aResourceManager.GetString("STR_OUTPUTVALUE") , Type.GetType("System.Double"));
				this.m_OutputGridData.Columns.Add(aDataColumn);                

				aDataColumn = new DataColumn("Internal Tag" , Type.GetType("System.Object"));
				this.m_OutputGridData.Columns.Add(aDataColumn);
				
				this.FillOutputVariableTable ( nthSol );

				this.OutputListGrid.DataSource = this.m_OutputGridData;
				// Hiding by index works only after the DataSource assignment has generated the
				// grid columns.
				this.OutputListGrid.Columns[OutputTagColumn].Visible = false;
			}
			catch ( Exception ex )
			{
				OptQuestEx.ShowException ( ex );
			}
		}

		/// <summary>
		/// Adds one row per included decision variable to m_VarGridData, which
		/// CreateVariablesDataTable must have created first. If a variable has no engine handle,
		/// the method stops there: rows already added stay, and later variables are skipped. The
		/// Debug.Assert fires only in debug builds.
		/// </summary>
		protected void FillVariableTable ( com.opttek.optquest.COptQuestSolution nthSol )
		{
			try
			{
				//We have already run the solution once and are ready to display the results.
				foreach( DecisionVariable nthDV in m_problem.DecisionVars )
				{
					if ( nthDV.Included == true )
					{
						//Get the value
						if ( nthDV.OptQuestVar == null )
						{
							Debug.Assert(false,"nthDV.OptQuestVar == null");
							return;
						}

						
						DataRow row = null;
						row = this.m_VarGridData.NewRow();
						
						//Name
						row[VariableNameColumn] = nthDV.Name;
						
						//Type
						row[VariableTypeColumn] = nthDV.TypeAsText;
					
						//Lower Bound
						OQDouble varBound = null;
						OQDouble.DisplayType bounddisplay = OQDouble.DisplayType.DISPLAY_INTEGER;
					
						// One display type, chosen from IsInteger, formats the lower bound, the
						// solution value and the upper bound alike. For an integer variable
						// bounded 0 to 10, all three cells use the integer form.
						if ( nthDV.IsInteger == true )
						{
							bounddisplay = OQDouble.DisplayType.DISPLAY_INTEGER;
						}
						else
						{
							bounddisplay = OQDouble.DisplayType.DISPLAY_DOUBLE;
						}
						
						varBound = new OQDouble(nthDV.LowerBound , bounddisplay);
						row[VariableLowBoundColumn] = varBound.ToString();
						
						//Solution
						varBound = new OQDouble(nthSol.GetVariableValue(nthDV.OptQuestVar) , bounddisplay);
						row[VariableSolutionColumn] = varBound.ToString();
						
						//Upper Bound
						varBound = new OQDouble(nthDV.UpperBound , bounddisplay);
						row[VariableHighBoundColumn] = varBound.ToString();
					
					
						// Links the row to its model object without showing it, since the tag
						// column is hidden after binding.
						row[VariableTagColumn] = nthDV;
						
						this.m_VarGridData.Rows.Add(row);	
					}
				}
			}
			catch ( Exception ex )
			{
				OptQuestEx.ShowException ( ex );
			}
		}

		/// <summary>
		/// Works like FillVariableTable for included output variables. A missing engine handle
		/// stops the loop in the same way. The values are formatted by OQDouble's default display.
		/// </summary>
		protected virtual void FillOutputVariableTable ( com.opttek.optquest.COptQuestSolution nthSol )
		{
			try
			{
				// We have already run the solution once and are ready to display the results.
				foreach( OutputVariable nthOV in m_problem.OutputVars )
				{
					if ( nthOV.Included == true )
					{
						// Get the value
						if ( nthOV.OptQuestVar == null )
						{
							Debug.Assert(false,"nthOV.OptQuestVar == null");
							return;
						}
						
						DataRow row = null;
						row = this.m_OutputGridData.NewRow();
					
						//Name
						row[OutputNameColumn] = nthOV.Name;
					
						//Value
						OQDouble varVal = null;
						
						// The stored handle is cast to COptQuestVariable before the solution is
						// asked for its value.
						varVal = new OQDouble(nthSol.GetVariableValue((COptQuestVariable)nthOV.OptQuestVar));
						row[OutputValueColumn] = varVal.ToString();
						
						//Tag with associated output variable
						row[OutputTagColumn] = nthOV;
						
						m_OutputGridData.Rows.Add(row);
					}
				}
			}
			catch ( Exception ex )
			{
				OptQuestEx.ShowException ( ex );
			}
		}

	   /// <summary>
	   /// Requires at least one constraint in the problem; InitForm calls this only when
	   /// ConstraintCount is above zero. Columns are added in the order of the Constraint*Column
	   /// indexes.
	   /// </summary>
	   protected virtual void CreateConstraintsDataTable ( com.opttek.optquest.COptQuestSolution nthSol )
		{
			DataColumn aDataColumn;
			ResourceManager aResourceManager = null;

			try
			{
				aResourceManager = new ResourceManager(MyStrings , CServiceManager.Instance.ApplicationResourceAssembly);
				
				m_ConstraintGridData = new DataTable("ConstraintList");
				aDataColumn = new DataColumn(aResourceManager.GetString("STR_CONNAME") , Type.GetType("System.String"));
				m_ConstraintGridData.Columns.Add(aDataColumn);
				aDataColumn = new DataColumn(aResourceManager.GetString("STR_TYPE") , Type.GetType("System.String"));
				m_ConstraintGridData.Columns.Add(aDataColumn);
				aDataColumn = new DataColumn(aResourceManager.GetString("STR_STATUS") , Type.GetType("System.String"));
				m_ConstraintGridData.Columns.Add(aDataColumn);
				aDataColumn = new DataColumn(aResourceManager.GetString("STR_LEFTSIDE") , Type.GetType("System.String"));
				m_ConstraintGridData.Columns.Add(aDataColumn);
				aDataColumn = new DataColumn(aResourceManager.GetString("STR_OPERATOR") , Type.GetType("System.String"));
				m_ConstraintGridData.Columns.Add(aDataColumn);
				aDataColumn = new DataColumn(aResourceManager.GetString("STR_RIGHTSIDE") , Type.GetType("System.String"));
				m_ConstraintGridData.Columns.Add(aDataColumn);
				aDataColumn = new DataColumn("Internal Tag" , Type.GetType("System.Object"));
				m_ConstraintGridData.Columns.Add(aDataColumn);

				this.FillConstraintTable ( nthSol );
				
				ConstraintListGrid.DataSource = m_ConstraintGridData;
				ConstraintListGrid.Columns[ConstraintTagColumn].Visible = false;
			}
			catch ( Exception ex )
			{
				OptQuestEx.ShowException ( ex );
			}
		}

		/// <summary>
		/// Adds rows for each included constraint that has an engine handle. Type shows linear or
		/// nonlinear, and status shows whether this solution satisfies that constraint.
		/// </summary>
		protected void FillConstraintTable ( com.opttek.optquest.COptQuestSolution nthSol )
		{
			Constraint nthCon = null;
            ResourceManager aResourceManager = null;
			OQDouble aVal = null;
			OQDouble anotherVal = null;
			String opStr = null;
			Int32 numClauses = 0;
			Int32 i = 0;

			try
			{
				aResourceManager = new ResourceManager(this.MyStrings , CServiceManager.Instance.ApplicationResourceAssembly);
				foreach( Constraint nthConstraint in m_problem.Constraints )
				{
					nthCon = nthConstraint;
					// A constraint added after the run has no engine handle and no part in its solutions.
					if ( nthCon.Included == true && nthCon.OptQuestConstraint != null )
					{
						DataRow row = null;
						row = m_ConstraintGridData.NewRow();
					
						//Name
						row[ConstraintNameColumn] = nthCon.Name;
					
						//IsLinear
						if ( nthCon.OptQuestConstraint.IsLinear() == true )
						{
							row[ConstraintTypeColumn] = aResourceManager.GetString("STR_LINEAR");
						}
						else
						{
							row[ConstraintTypeColumn] = aResourceManager.GetString("STR_NONLINEAR");
						}
					
						//IsFeasible
						if ( nthSol.IsFeasible(nthCon.OptQuestConstraint) == true )
						{
							row[ConstraintStatusColumn] = aResourceManager.GetString("STR_FEASIBLE");
						}
						else
						{
							row[ConstraintStatusColumn] = aResourceManager.GetString("STR_INFEASIBLE");
						}
					
						//Clauses
						numClauses = nthCon.OptQuestConstraint.GetNumberOfClauses();
						// Clauses are numbered from 1 to GetNumberOfClauses, and each clause's
						// left side, operator and right side come from the solution by that index.
						for ( i = 1 ; i <= numClauses ; i++ )
						{
							aVal = new OQDouble(nthSol.GetConstraintLHS(nthCon.OptQuestConstraint , i));
							anotherVal = new OQDouble(nthSol.GetConstraintRHS(nthCon.OptQuestConstraint , i));
							opStr = nthCon.OptQuestConstraint.GetOperatorString(i);
                        
							row[ConstraintLHSColumn] = aVal.ToString();
							row[ConstraintOpColumn] = opStr;
							row[ConstraintRHSColumn] = anotherVal.ToString();
                        
							row[ConstraintTagColumn] = nthCon;
							this.m_ConstraintGridData.Rows.Add(row);
                        
							//Print in and-or and blanks lines
							if ( (nthCon.OptQuestConstraint.IsAndClauses() == true) || (nthCon.OptQuestConstraint.IsOrClauses() == true) )
							{
								// For AND or OR constraints, a fresh row is prepared after each
								// clause for the next clause to fill. Its name is blank for AND or
								// an indented OR label, with blank type and status. For a
								// two-clause OR constraint this gives the named row with clause 1,
								// then an "OR" row with clause 2.
								row = m_ConstraintGridData.NewRow();
								if ( nthCon.OptQuestConstraint.IsAndClauses() == true )
								{
									row[ConstraintNameColumn] = " ";
								}
								else
								{
									row[ConstraintNameColumn] = "     " + aResourceManager.GetString("STR_OR");
								}
								row[ConstraintTypeColumn] = " ";
								row[ConstraintStatusColumn] = " ";
							}
						}
					}
				}
			}
			catch ( COptQuestException e )
			{
				// Engine exceptions go to their own reporter. The general handler below catches
				// everything else.
				OptQuestEx.ShowOQExException ( e );
			}
			catch ( Exception ex )
			{
				OptQuestEx.ShowException ( ex );
			}
		}

		/// <summary>
		/// Asks three Yes/No questions in turn, about variables, outputs and constraints, using
		/// localized text.
		/// </summary>
		public void Print()
		{
			try
			{
				OptimizationEditor anOptimizationEditor = (OptimizationEditor)this.ParentForm;
				ResourceManager aResourceManager = new ResourceManager(this.MyStrings , CServiceManager.Instance.ApplicationResourceAssembly);
				DialogResult yesOrNo;
				
				yesOrNo = MessageBox.Show(aResourceManager.GetString("STR_PRINTVARS") , aResourceManager.GetString("STR_PRINT") , MessageBoxButtons.YesNo , MessageBoxIcon.Question);
				yesOrNo = MessageBox.Show(aResourceManager.GetString("STR_PRINTOUTPUTS") , aResourceManager.GetString("STR_PRINT") , MessageBoxButtons.YesNo , MessageBoxIcon.Question);
				yesOrNo = MessageBox.Show(aResourceManager.GetString("STR_PRINTCONSTRAINTS") , aResourceManager.GetString("STR_PRINT") , MessageBoxButtons.YesNo , MessageBoxIcon.Question);
			}
			catch ( Exception e )
			{
				OptQuestEx.ShowException ( e );
			}
		}

		private void BtnClose_Click ( object sender , EventArgs e )
		{
			try
			{
				// The parent form must be an OptimizationEditor. A different parent makes the cast
				// throw, and the handler shows the exception.
				OptimizationEditor anEditor = (OptimizationEditor)this.ParentForm;
				
				anEditor.EndDisplayOneSolution();
			}
			catch ( Exception ex )
			{
				OptQuestEx.ShowException ( ex );
			}
		}

		public void Activate()
		{
		}

		/// <summary>
		/// Has no try block, so a parent form that is not an OptimizationEditor makes the cast
		/// throw out of OnLoad. InitForm runs before resizing, so the resize methods find the
		/// tables built.
		/// </summary>
		protected override void OnLoad ( EventArgs e )
		{
			InitForm();
			
			OptimizationEditor aEditor = (OptimizationEditor)this.ParentForm;
			
			ResizeForm(aEditor.ChildSize);
			ResizeGrids();
		}

		/// <summary>
		/// The objective table is built first, which also marks the control as built for the resize
		/// methods. Each Create method replaces its table and rebinds its grid, so calling InitForm
		/// again refreshes the whole display.
		/// </summary>
		protected virtual void InitForm()
		{
			try
			{
				ResourceManager aResourceManager = new ResourceManager(this.MyStrings , CServiceManager.Instance.ApplicationResourceAssembly);
				
				//Get the solution values...
				COptQuestSolution nthSol = m_opt.GetNthBestSolution(this.SolutionNumber);
			
				//Show the solution number
				LblSolutionNum.Text = aResourceManager.GetString("STR_SIMNUM") + " " + nthSol.GetIteration().ToString();
			
				//Create the data table for the objective...
				this.CreateObjectiveDataTable(nthSol);
			
				//Create the data table for the variables...
				this.CreateVariablesDataTable(nthSol);

				//Create the data table for the output variables, if any exist.
				this.CreateOutputVariablesDataTable(nthSol);
				
				//Hide constraints if we have none.
				if ( m_problem.ConstraintCount() > 0 )
				{
					//Create the data table for the constraints
					CreateConstraintsDataTable(nthSol);
				}
				else
				{
					//Hide constraint controls.
					ConstraintListGrid.Visible = false;
					// Without constraints the constraint grid and its splitter are hidden, and no
					// constraint table is built.
					Splitter2.Visible = false;
				}
			}
			catch ( Exception ex )
			{
				OptQuestEx.ShowException(ex);
			}
		}

		/// <summary>
		/// Builds a single row for the objective: value, overall feasibility, replications,
		/// confidence and a termination-reason column.
		/// </summary>
		protected virtual void CreateObjectiveDataTable ( com.opttek.optquest.COptQuestSolution nthSol )
		{
			DataColumn aDataColumn = null;
			DataRow row;
			ResourceManager aResourceManager = null;

			try
			{
				aResourceManager = new ResourceManager(this.MyStrings , CServiceManager.Instance.ApplicationResourceAssembly);
				
				m_ObjGridData = new DataTable("Objective");
				aDataColumn = new DataColumn(aResourceManager.GetString("STR_OBJECTIVE") , Type.GetType("System.String"));
				m_ObjGridData.Columns.Add(aDataColumn);
                aDataColumn = new DataColumn(aResourceManager.GetString("STR_STATUS"), Type.GetType("System.String"));
				m_ObjGridData.Columns.Add(aDataColumn);
                aDataColumn = new DataColumn(aResourceManager.GetString("STR_REPLICATIONS"), Type.GetType("System.Int32"));
				m_ObjGridData.Columns.Add(aDataColumn);
                aDataColumn = new DataColumn(aResourceManager.GetString("STR_CONFIDENCE"), Type.GetType("System.String"));
				m_ObjGridData.Columns.Add(aDataColumn);
				aDataColumn = new DataColumn("RepTermination" , Type.GetType("System.Int32"));
				m_ObjGridData.Columns.Add(aDataColumn);
				
				row = m_ObjGridData.NewRow();
				
				//Find the one active objective for the solution and display its value
				OQDouble aVal = null;
				Objective anObjective = m_problem.ActiveObjective();
				// The value comes from the solution itself, not from the problem's active
				// objective.
				aVal = new OQDouble(nthSol.GetObjectiveValue());
				row[ObjectiveValueColumn] = aVal.ToString();
				
				//Display feasibility
                if (nthSol.IsFeasible() == false)
                {
                    row[ObjectiveStatusColumn] = aResourceManager.GetString("STR_INFEASIBLE");
                }
                else
                {
                    row[ObjectiveStatusColumn] = aResourceManager.GetString("STR_FEASIBLE");
                }
				
				//Display replications
				row[ObjectiveRepsColumn] = nthSol.GetReplication().ToString();
					
				// Display confidence info
				if ( ( m_problem.Options.ErrorControl == Options.ErrorControlType.VARYREPLICATIONS ) && ( m_problem.Options.bFixModify == false ) )
                {
					// Confidence and reason are filled only under VARYREPLICATIONS with bFixModify
					// false. Otherwise the cells stay empty.
					if ( nthSol.SolutionMetConfidence() == true )
					{
						row[ObjectiveConfidenceColumn] = aResourceManager.GetString("STR_MET");
					}
					else
					{
						row[ObjectiveConfidenceColumn] = aResourceManager.GetString("STR_NOTMET");
					}
						
					row[ObjectiveReasonColumn] = nthSol.GetReplicationTerminationReason();
				}
				
				this.m_ObjGridData.Rows.Add(row);	
				
				this.ObjectiveGrid.DataSource = this.m_ObjGridData;
				
				// The termination-reason column is always hidden. It is kept only as data.
				this.ObjectiveGrid.Columns[ObjectiveReasonColumn].Visible = false;
				
				// Visibility of the reps and confidence columns depends on ErrorControl alone.
				// With VARYREPLICATIONS and bFixModify true, the columns show but the confidence
				// cell is empty.
				if ( m_problem.Options.ErrorControl != Options.ErrorControlType.VARYREPLICATIONS )
				{
					this.ObjectiveGrid.Columns[ObjectiveConfidenceColumn].Visible = false;
					this.ObjectiveGrid.Columns[ObjectiveRepsColumn].Visible = false;
				}
				else
				{
					this.ObjectiveGrid.Columns[ObjectiveConfidenceColumn].Visible = true;
					this.ObjectiveGrid.Columns[ObjectiveRepsColumn].Visible = true;
				}
			}
			catch ( Exception ex )
			{
				OptQuestEx.ShowException ( ex );
			}
		}

		protected virtual void CreateVariablesDataTable ( com.opttek.optquest.COptQuestSolution nthSol )
		{
			DataColumn aDataColumn = null;
			ResourceManager aResourceManager = null;

			try
			{
				// Variable columns are all strings, because FillVariableTable stores formatted
				// text for the bounds and the solution.
				aResourceManager = new ResourceManager(this.MyStrings , CServiceManager.Instance.ApplicationResourceAssembly);

				this.m_VarGridData = new DataTable("VariableList");
				aDataColumn = new DataColumn(aResourceManager.GetString("STR_VARNAME") , Type.GetType("System.String"));
				this.m_VarGridData.Columns.Add(aDataColumn);                
				aDataColumn = new DataColumn(aResourceManager.GetString("STR_TYPE") , Type.GetType("System.String"));
				this.m_VarGridData.Columns.Add(aDataColumn);                
				aDataColumn = new DataColumn(aResourceManager.GetString("STR_LOWBOUND") , Type.GetType("System.String"));
				this.m_VarGridData.Columns.Add(aDataColumn);                
				aDataColumn = new DataColumn(aResourceManager.GetString("STR_SOLUTION") , Type.GetType("System.String"));
				this.m_VarGridData.Columns.Add(aDataColumn);                
				aDataColumn = new DataColumn(aResourceManager.GetString("STR_HIGHBOUND") , Type.GetType("System.String"));
				this.m_VarGridData.Columns.Add(aDataColumn);                
				
				aDataColumn = new DataColumn("Internal Tag" , Type.GetType("System.Object"));
				this.m_VarGridData.Columns.Add(aDataColumn);
				
				this.FillVariableTable ( nthSol );
				
				VarListGrid.DataSource = m_VarGridData;
				VarListGrid.Columns[VariableTagColumn].Visible = false;
			}
			catch ( Exception ex )
			{
				OptQuestEx.ShowException(ex);
			}
		}

		/// <summary>
		/// Non-Int32 data leaves the rank unchanged. The problem and engine are replaced only when
		/// the active editor is an OptimizationEditor; otherwise the previous values stay.
		/// </summary>
		public override void loadData(Object data)
		{
			if (data is Int32)
			{
				this.m_solutionNumber = (Int32)data;
			}
			
            ELDENIA.ADK.UI.Editors.EditorWindow anEditor = ELDENIA.ADK.UI.Services.EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
			if (anEditor is OptimizationEditor)
			{
				this.m_problem = ( (OptimizationEditor)anEditor).OptProblem;
				this.m_opt = ( (OptimizationEditor)anEditor).Opt;
			}
		}
		
		/// <summary>
		/// Rebuilds all four tables from the current problem, engine and rank.
		/// </summary>
		public override void RefreshControl()
		{
			this.InitForm();
		}

		/// <summary>
		/// Cancelling here keeps the objective grid read-only. The other three grids use identical
		/// handlers.
		/// </summary>
		private void ObjectiveGrid_CellBeginEdit ( object sender , DataGridViewCellCancelEventArgs e )
		{
			e.Cancel = true;
		}

		private void VarListGrid_CellBeginEdit ( object sender , DataGridViewCellCancelEventArgs e )
		{
			e.Cancel = true;
		}

		private void OutputListGrid_CellBeginEdit ( object sender , DataGridViewCellCancelEventArgs e )
		{
			e.Cancel = true;
		}

		private void ConstraintListGrid_CellBeginEdit ( object sender , DataGridViewCellCancelEventArgs e )
		{
			e.Cancel = true;
		}

		private void ObjectiveGrid_CellPainting ( object sender , DataGridViewCellPaintingEventArgs e )
		{
		    try
			{
				String aStatus = null;
				ResourceManager aResourceManager = new ResourceManager(this.MyStrings , CServiceManager.Instance.ApplicationResourceAssembly);
				
				//First, ignore calls to prep headers.
				if ( ( e.ColumnIndex < 0 ) || ( e.RowIndex < 0 ) )
				{
					return;
				}
				// Do not change background color of confidence column.
				if ( e.ColumnIndex != ObjectiveConfidenceColumn )
				{
					// Every cell of an infeasible row except the confidence cell turns tomato. The
					// test compares the status text with the localized infeasible string, so both
					// must come from the same resource set.
					aStatus = Convert.ToString(this.ObjectiveGrid.Rows[e.RowIndex].Cells[ObjectiveStatusColumn].Value);

					// Infeasible
					if ( String.Compare(aStatus , aResourceManager.GetString("STR_INFEASIBLE")) == 0 )
					{
						e.CellStyle.BackColor = Color.Tomato;
						e.CellStyle.ForeColor = Color.Black;
					}
				}
			}
			catch ( Exception ex )
			{
				OptQuestEx.ShowException ( ex );
			}
		}

		private void ConstraintListGrid_CellPainting ( object sender , DataGridViewCellPaintingEventArgs e )
		{
			try
			{
				String aStatus = null;
				ResourceManager aResourceManager = new ResourceManager(this.MyStrings , CServiceManager.Instance.ApplicationResourceAssembly);
				
				// Only status cells of data rows are checked; headers have a negative row index.
				if ( ( e.ColumnIndex != ConstraintStatusColumn ) || ( e.RowIndex < 0 ) )
				{
					return;
				}
				aStatus = Convert.ToString(this.ConstraintListGrid.Rows[e.RowIndex].Cells[ConstraintStatusColumn].Value);
				 
				// Infeasible
				if ( String.Compare(aStatus , aResourceManager.GetString("STR_INFEASIBLE")) == 0 )
				{
					e.CellStyle.BackColor = Color.Tomato;
					e.CellStyle.ForeColor = Color.Black;
				}
			}
			catch ( Exception ex )
			{
				OptQuestEx.ShowException ( ex );
			}
		}

		/// <summary>
		/// Deselects cell (0,0) and clears the current cell of each non-empty grid, so no grid
		/// keeps a visible selection.
		/// </summary>
		public override void SelectCurrentRow(String sName)
		{
			//Unselect ALL rows and the current cell, if any, so that
			// all the attention is focused on the current button that
			// was cycled to.
			if ( this.ConstraintListGrid.Rows.Count > 0 )
			{
				this.ConstraintListGrid.Rows[0].Cells[0].Selected = false;
				this.ConstraintListGrid.CurrentCell = null;
			}

			if ( this.OutputListGrid.Rows.Count > 0 )
			{
				this.OutputListGrid.Rows[0].Cells[0].Selected = false;
				this.OutputListGrid.CurrentCell = null;
			}
			
			if ( this.ObjectiveGrid.Rows.Count > 0 )
			{
				this.ObjectiveGrid.Rows[0].Cells[0].Selected = false;
				this.ObjectiveGrid.CurrentCell = null;
			}
			
			if ( this.VarListGrid.Rows.Count > 0 )
			{
				this.VarListGrid.Rows[0].Cells[0].Selected = false;
				this.VarListGrid.CurrentCell = null;
			}

		}

		/// <summary>
		/// Disposes the designer component container, then lets the base class release the child
		/// controls.
		/// </summary>
		protected override void Dispose ( bool disposing )
		{
			if ( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out the objective and variable grids in the top row of Panel1 and the output and
		/// constraint grids below them. The splitters, Panel3 and Panel2 (which holds BtnClose)
		/// start hidden.
		/// </summary>
		private void InitializeComponent()
		{
			this.Splitter2 = new Splitter();
			this.Splitter1 = new Splitter();
			this.Panel3 = new Panel();
			this.Panel2 = new Panel();
			this.BtnClose = new Button();
			this.Panel1 = new Panel();
			this.ConstraintListGrid = new DataGridView();
			this.label3 = new Label();
			this.OutputListGrid = new DataGridView();
			this.label2 = new Label();
			this.label1 = new Label();
			this.VarListGrid = new DataGridView();
			this.ObjectiveGridCaption = new Label();
			this.ObjectiveGrid = new DataGridView();
			this.LblSolutionNum = new Label();
			this.Panel2.SuspendLayout();
			this.Panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.ConstraintListGrid).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.OutputListGrid).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.VarListGrid).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.ObjectiveGrid).BeginInit();
			this.SuspendLayout();
			// 
			// Splitter2
			// 
			this.Splitter2.BackColor = SystemColors.ControlDark;
			this.Splitter2.BorderStyle = BorderStyle.Fixed3D;
			this.Splitter2.Dock = DockStyle.Bottom;
			this.Splitter2.ImeMode = ImeMode.NoControl;
			this.Splitter2.Location = new Point(0 , 787);
			this.Splitter2.Name = "Splitter2";
			this.Splitter2.Size = new Size(853 , 3);
			this.Splitter2.TabIndex = 7;
			this.Splitter2.TabStop = false;
			this.Splitter2.Visible = false;
			// 
			// Splitter1
			// 
			this.Splitter1.BackColor = SystemColors.ControlDark;
			this.Splitter1.BorderStyle = BorderStyle.Fixed3D;
			this.Splitter1.Dock = DockStyle.Top;
			this.Splitter1.ImeMode = ImeMode.NoControl;
			this.Splitter1.Location = new Point(0 , 0);
			this.Splitter1.Name = "Splitter1";
			this.Splitter1.Size = new Size(853 , 3);
			this.Splitter1.TabIndex = 6;
			this.Splitter1.TabStop = false;
			this.Splitter1.Visible = false;
			// 
			// Panel3
			// 
			this.Panel3.BackColor = Color.Transparent;
			this.Panel3.Location = new Point(0 , 426);
			this.Panel3.Name = "Panel3";
			this.Panel3.Size = new Size(853 , 6);
			this.Panel3.TabIndex = 5;
			this.Panel3.Visible = false;
			// 
			// Panel2
			// 
			this.Panel2.BackColor = Color.Transparent;
			this.Panel2.Controls.Add(this.BtnClose);
			this.Panel2.Location = new Point(0 , 432);
			this.Panel2.Name = "Panel2";
			this.Panel2.Size = new Size(853 , 355);
			this.Panel2.TabIndex = 3;
			this.Panel2.Visible = false;
			// 
			// BtnClose
			// 
			this.BtnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.BtnClose.ImeMode = ImeMode.NoControl;
			this.BtnClose.Location = new Point(254 , 194);
			this.BtnClose.Name = "BtnClose";
			this.BtnClose.Size = new Size(75 , 23);
			this.BtnClose.TabIndex = 1;
			this.BtnClose.Text = "Close";
			this.BtnClose.Click += new EventHandler(this.BtnClose_Click);
			// 
			// Panel1
			// 
			this.Panel1.BackColor = Color.Transparent;
			this.Panel1.Controls.Add(this.ConstraintListGrid);
			this.Panel1.Controls.Add(this.label3);
			this.Panel1.Controls.Add(this.OutputListGrid);
			this.Panel1.Controls.Add(this.label2);
			this.Panel1.Controls.Add(this.label1);
			this.Panel1.Controls.Add(this.VarListGrid);
			this.Panel1.Controls.Add(this.ObjectiveGridCaption);
			this.Panel1.Controls.Add(this.ObjectiveGrid);
			this.Panel1.Controls.Add(this.LblSolutionNum);
			this.Panel1.Location = new Point(0 , 0);
			this.Panel1.Name = "Panel1";
			this.Panel1.Size = new Size(737 , 426);
			this.Panel1.TabIndex = 1;
			// 
			// ConstraintListGrid
			// 
			this.ConstraintListGrid.AllowUserToAddRows = false;
			this.ConstraintListGrid.BackgroundColor = SystemColors.Window;
			this.ConstraintListGrid.BorderStyle = BorderStyle.Fixed3D;
			this.ConstraintListGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.ConstraintListGrid.Location = new Point(379 , 243);
			this.ConstraintListGrid.Name = "ConstraintListGrid";
			this.ConstraintListGrid.Size = new Size(344 , 150);
			this.ConstraintListGrid.TabIndex = 28;
			this.ConstraintListGrid.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.ConstraintListGrid_CellBeginEdit);
			this.ConstraintListGrid.CellPainting += new DataGridViewCellPaintingEventHandler(this.ConstraintListGrid_CellPainting);
			// 
			// label3
			// 
			this.label3.BackColor = SystemColors.ControlDark;
			this.label3.Font = new Font("Tahoma" , 9.75f , FontStyle.Bold);
			this.label3.ForeColor = Color.White;
			this.label3.ImeMode = ImeMode.NoControl;
			this.label3.Location = new Point(379 , 222);
			this.label3.Name = "label3";
			this.label3.Size = new Size(344 , 21);
			this.label3.TabIndex = 27;
			this.label3.Text = "Constraint Summary";
			this.label3.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// OutputListGrid
			// 
			this.OutputListGrid.AllowUserToAddRows = false;
			this.OutputListGrid.BackgroundColor = SystemColors.Window;
			this.OutputListGrid.BorderStyle = BorderStyle.Fixed3D;
			this.OutputListGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.OutputListGrid.Location = new Point(14 , 242);
			this.OutputListGrid.Name = "OutputListGrid";
			this.OutputListGrid.Size = new Size(344 , 150);
			this.OutputListGrid.TabIndex = 28;
			this.OutputListGrid.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.OutputListGrid_CellBeginEdit);
			// 
			// label2
			// 
			this.label2.BackColor = SystemColors.ControlDark;
			this.label2.Font = new Font("Tahoma" , 9.75f , FontStyle.Bold);
			this.label2.ForeColor = Color.White;
			this.label2.ImeMode = ImeMode.NoControl;
			this.label2.Location = new Point(14 , 221);
			this.label2.Name = "label2";
			this.label2.Size = new Size(344 , 21);
			this.label2.TabIndex = 27;
			this.label2.Text = "Response Summary";
			this.label2.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// label1
			// 
			this.label1.BackColor = SystemColors.ControlDark;
			this.label1.Font = new Font("Tahoma" , 9.75f , FontStyle.Bold);
			this.label1.ForeColor = Color.White;
			this.label1.ImeMode = ImeMode.NoControl;
	        this.label1.Location = new Point(379, 37);
			this.label1.Name = "label1";
			this.label1.Size = new Size(344 , 21);
			this.label1.TabIndex = 29;
			this.label1.Text = "Control Summary";
			this.label1.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// VarListGrid
			// 
			this.VarListGrid.AllowUserToAddRows = false;
			this.VarListGrid.AllowUserToOrderColumns = true;
			this.VarListGrid.BackgroundColor = SystemColors.Window;
			this.VarListGrid.BorderStyle = BorderStyle.Fixed3D;
			this.VarListGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.VarListGrid.Location = new Point(379 , 58);
			this.VarListGrid.Name = "VarListGrid";
			this.VarListGrid.Size = new Size(344 , 150);
			this.VarListGrid.TabIndex = 28;
			this.VarListGrid.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.VarListGrid_CellBeginEdit);
			// 
			// ObjectiveGridCaption
			// 
	        this.ObjectiveGridCaption.BackColor = SystemColors.ControlDark;
			this.ObjectiveGridCaption.Font = new Font("Tahoma" , 9.75f , FontStyle.Bold);
			this.ObjectiveGridCaption.ForeColor = Color.White;
			this.ObjectiveGridCaption.ImeMode = ImeMode.NoControl;
			this.ObjectiveGridCaption.Location = new Point(14 , 37);
	        this.ObjectiveGridCaption.Name = "ObjectiveGridCaption";
			this.ObjectiveGridCaption.Size = new Size(344 , 21);
			this.ObjectiveGridCaption.TabIndex = 27;
			this.ObjectiveGridCaption.Text = "Objective Summary";
			this.ObjectiveGridCaption.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// ObjectiveGrid
			// 
			this.ObjectiveGrid.AllowUserToAddRows = false;
			this.ObjectiveGrid.AllowUserToOrderColumns = true;
			this.ObjectiveGrid.BackgroundColor = SystemColors.Window;
			this.ObjectiveGrid.BorderStyle = BorderStyle.Fixed3D;
			this.ObjectiveGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.ObjectiveGrid.Location = new Point(14 , 58);
			this.ObjectiveGrid.Name = "ObjectiveGrid";
			this.ObjectiveGrid.Size = new Size(344 , 150);
			this.ObjectiveGrid.TabIndex = 14;
			this.ObjectiveGrid.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.ObjectiveGrid_CellBeginEdit);
			this.ObjectiveGrid.CellPainting += new DataGridViewCellPaintingEventHandler(this.ObjectiveGrid_CellPainting);
			// 
			// LblSolutionNum
			// 
			this.LblSolutionNum.BackColor = Color.Transparent;
			this.LblSolutionNum.Font = new Font("Tahoma" , 9.75f , FontStyle.Bold);
			this.LblSolutionNum.ImeMode = ImeMode.NoControl;
			this.LblSolutionNum.Location = new Point(14 , 8);
			this.LblSolutionNum.Name = "LblSolutionNum";
			this.LblSolutionNum.Size = new Size(182 , 16);
			this.LblSolutionNum.TabIndex = 11;
			this.LblSolutionNum.Text = "Solution  xxx";
			// 
			// ArenaDisplayOneSolutionControl
			// 
			this.AutoScaleDimensions = new SizeF(6f , 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.AutoScroll = true;
			this.Controls.Add(this.Splitter2);
			this.Controls.Add(this.Splitter1);
			this.Controls.Add(this.Panel3);
			this.Controls.Add(this.Panel2);
			this.Controls.Add(this.Panel1);
			this.Name = "ArenaDisplayOneSolutionControl";
			this.Size = new Size(652 , 652);
			this.Panel2.ResumeLayout(false);
			this.Panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.ConstraintListGrid).EndInit();
			((System.ComponentModel.ISupportInitialize)this.OutputListGrid).EndInit();
			((System.ComponentModel.ISupportInitialize)this.VarListGrid).EndInit();
			((System.ComponentModel.ISupportInitialize)this.ObjectiveGrid).EndInit();
			this.ResumeLayout(false);

		}
		
	}
}
