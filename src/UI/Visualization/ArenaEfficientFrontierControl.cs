using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using com.opttek.optquest;

using ELDENIA.ADK.UI;
using ELDENIA.Arena.UI.Visualization;

using System.Resources;

namespace ELDENIA.Arena.UI.Visualization
{
	/// <summary>
	/// Display the efficient frontier of the problem.
	/// </summary>
    public class ArenaEfficientFrontierControl : System.Windows.Forms.UserControl, ControlForm, IEfficientFrontierForm
	{
		/// <summary>
		/// Column positions in the objective grid.
		/// </summary>
		private const int OBJ_BOUNDCOL = 0;
		private const int OBJ_OBJVALUECOL = 1;
		private const int OBJ_CONVALUECOL = 2;
		private const int OBJ_STATUSCOL = 3;
		private const int OBJ_ITERATIONCOL = 4;
		private const int PLOTALL = 1000;
		private const int NUMTICKS = 10;
		private const string GRIDX_FORMAT = "F4";
		private const string GRIDY_FORMAT = "F4";
		private const int LEGENDWIDTH = 90;
		private const int LEGENDHEIGHT = 75;

        protected Optimization m_opt;
		private ProblemDefinition _problem;
		private List<COptQuestSolution> m_efSolution;
		private List<double> m_bound;
		private int m_maxBounds;
		private Series _EFFeasibleSeries;
		private Series _EFInfeasibleSeries;
		private DataTable _ObjGridData;
		private System.ComponentModel.IContainer components;
		internal System.Windows.Forms.Panel ObjPanel;
		internal System.Windows.Forms.Label LblCurrIteration;
		internal System.Windows.Forms.Label LblConstraint;
		internal System.Windows.Forms.Label LblTitle;
		private DataGridView ObjectiveGrid;
		protected System.Windows.Forms.Label BestSolutionCaption;
		private Chart EFGraph;
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="problem"></param>
		/// <param name="opt"></param>
        public ArenaEfficientFrontierControl(ProblemDefinition problem, Optimization opt)
		{
			InitializeComponent();

            LblCurrIteration.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Iteration");
            LblConstraint.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaEfficientFrontierControl.LblConstraint.Text");
            LblTitle.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaEfficientFrontierControl.LblTitle.Text");
            BestSolutionCaption.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.BestSolution");

			m_opt = opt;
			_problem = problem;
			_EFFeasibleSeries = null;
			_EFInfeasibleSeries = null;
			m_efSolution = new System.Collections.Generic.List<COptQuestSolution>();
			m_bound = new System.Collections.Generic.List<double>();
			// The step count caps how many frontier entries are read and displayed.
			m_maxBounds = _problem.VaryingBoundsConstraint.GetNumberOfSteps();
		}

		
		/// <summary>
		/// The tool should override this funcion to return the localized
		/// string resource file for the tool.  
		/// </summary>
		protected virtual string MyStrings 
		{
			get 
			{
				return "ELDENIA.Arena.UI.Localization.VisOptQuest.ArenaEfficientFrontierControlStrings";
			}
		}

		/// <summary>
		/// Set all the form fields
		/// </summary>
		public void SetDisplays()
		{
			EfficientFrontierForm_UpdateEF updateTable = new EfficientFrontierForm_UpdateEF(MyUpdateEF);
			EfficientFrontierForm_UpdateEFByIteration updateTableByIteration = new EfficientFrontierForm_UpdateEFByIteration(MyUpdateEFByIteration);

			// From here on the optimization calls MyUpdateEF to refresh this panel.
			m_opt.UpdateEF = updateTable;
			m_opt.UpdateEFByIteration = updateTableByIteration;
		}
		
		/// <summary>
		/// Initializes the form.
		/// </summary>
		protected virtual void InitForm()
		{
			ResourceManager _StrRes = default(ResourceManager);
			
			// Replaces the constraint caption set in the constructor with the varying constraint's
			// equation.
			try {
                _StrRes = new System.Resources.ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
				
				//form text
				LblConstraint.Text = _problem.VaryingBoundsConstraint.GetEquation();
				
			} catch (Exception ex) {
				OptQuestEx.ShowException(ex);
			}
			
		}
		
		/// <summary>
		/// Create the objective grid.
		/// </summary>
		private void InitializeEFGrid()
		{
			DataColumn _DataCol = null;
			ResourceManager _StrRes = new System.Resources.ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
			try {
				
				_ObjGridData = new DataTable("EFObjective");
				
				//the columns
				_DataCol = new DataColumn(_StrRes.GetString("STR_BOUND"), Type.GetType("System.String"));
				// Columns must be added in the order of the OBJ_*COL constants, since CreateGrid
				// writes cells by those indexes.
				_ObjGridData.Columns.Add(_DataCol);
				
				//objective value
				_DataCol = new DataColumn(_StrRes.GetString("STR_BESTOBJVALUE"), Type.GetType("System.String"));
				_ObjGridData.Columns.Add(_DataCol);
				
				//constraint value
                _DataCol = new DataColumn(_StrRes.GetString("STR_BESTCONVALUE"), Type.GetType("System.String"));
				_ObjGridData.Columns.Add(_DataCol);
				
				//status
                _DataCol = new DataColumn(_StrRes.GetString("STR_STATUS"), Type.GetType("System.String"));
				_ObjGridData.Columns.Add(_DataCol);
				
				//iteration
                _DataCol = new DataColumn(_StrRes.GetString("STR_ITERATION"), Type.GetType("System.Int32"));
				_ObjGridData.Columns.Add(_DataCol);

                ObjectiveGrid.DataSource = _ObjGridData;
			} catch (Exception ex) {
                OptQuestEx.ShowException(ex);
			}
		}

		/// <summary>
		/// Code to format the chart for objective and constraint values
		/// </summary>
		private void InitEfficientFrontierGraph()
		{
            ResourceManager _StrRes = null;

			try {
                _StrRes = new System.Resources.ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

				// Clearing drops the two designer series, so the chart holds only the feasible and
				// infeasible series created here.
				EFGraph.Series.Clear();
				
				// feasible
                _EFFeasibleSeries = new Series(_StrRes.GetString("STR_FEASIBLE"));

				_EFFeasibleSeries.Points.AddXY(0, 0);
				//ChartType Property - the format of the graph points
				//Normally this is set to one of the following - Point,Line,StepLine,FastLine,Bar,StackedBar,StackedBar100,Column,StackedColumn,StackedColumn100,Area,
				// SplineArea,StackedArea,StackedArea100,Pie,Doughnut,     Stock,CandleStick,Range,SplineRange,RangeBar,RangeColumn,Radar,Polar,ErrorBar,BoxPlot,Renko,ThreeLineBreak,Kagi,PointAndFigure,Funnel,Pyramid
				_EFFeasibleSeries.ChartType = SeriesChartType.Line;

				//Border Color
				_EFFeasibleSeries.BorderColor = Color.FromArgb(180, 26, 59, 105);

				//BorderWidth
				_EFFeasibleSeries.BorderWidth = 3;
				
				//shadow cast
				_EFFeasibleSeries.ShadowColor = Color.Black;
				_EFFeasibleSeries.ShadowOffset = 2;
				
				//ShowInLegend Property - show the series in the chart legend
				_EFFeasibleSeries.IsVisibleInLegend = true;
				
				//Whether the label value will display
				_EFFeasibleSeries.IsValueShownAsLabel = false;

				//marker color
				_EFFeasibleSeries.Color = Color.Green;
				
				//Name the series and add series to the chart series collection
                _EFFeasibleSeries.Name = _StrRes.GetString("STR_FEASIBLE");
				EFGraph.Series.Add(_EFFeasibleSeries);
				
				//create a graph if there are no points for objective values
				
				// infeasible
				_EFInfeasibleSeries = new Series();
				
				//try to put a point in to start the graph
				_EFInfeasibleSeries.Points.AddXY(0, 0);
				
				//ChartType Property - the format of the graph points
				//Normally this is set to one of the following - Point,Line,StepLine,FastLine,Bar,StackedBar,StackedBar100,Column,StackedColumn,StackedColumn100,Area,
				// SplineArea,StackedArea,StackedArea100,Pie,Doughnut,     Stock,CandleStick,Range,SplineRange,RangeBar,RangeColumn,Radar,Polar,ErrorBar,BoxPlot,Renko,ThreeLineBreak,Kagi,PointAndFigure,Funnel,Pyramid
				_EFInfeasibleSeries.ChartType = SeriesChartType.Line;
				
				//Name the series and add series to the chart series collection
                _EFInfeasibleSeries.Name = _StrRes.GetString("STR_INFEASIBLE");
				
				//circle or other shape border
				_EFInfeasibleSeries.BorderColor = Color.FromArgb(180, 26, 59, 105);
				
				//BorderWidth
				_EFInfeasibleSeries.BorderWidth = 3;
				
				//shadow cast
				_EFInfeasibleSeries.ShadowColor = Color.Black;
				_EFInfeasibleSeries.ShadowOffset = 2;
				
				//ShowInLegend Property - show the series in the chart legend
				_EFInfeasibleSeries.IsVisibleInLegend = true;
				
				//Whether the label value will display
				_EFInfeasibleSeries.IsValueShownAsLabel = false;
				
				//marker color
				_EFInfeasibleSeries.Color = Color.Red;
				
				EFGraph.Series.Add(_EFInfeasibleSeries);

			} catch (Exception ex) {
				OptQuestEx.ShowException(ex);
			}
		}
		
		/// <summary>
		/// Calculate and label the x axis.
		/// This must be called everytime a graph is plotted, but before plotting the data.
		/// </summary>
		private void LabelGridXAxis()
		{
			
			double _minValue = 0;
			double _maxValue = 0;
			double _label = 0;
			double _range = 0;
			double _previousValue = 0;
			
			try {
				// if there is only one datapoint, then set the range to 1, and
				// the scale to contain the data point
				if (m_bound.Count == 1) 
				{
					// A single bound gets an interval equal to its own magnitude, or 1 when it is
					// zero. A bound of -3 gives minimum -3, maximum 0 and interval 3; a bound of 0
					// gives 0 to 1.
					_label = m_bound[0];
					_range = Math.Abs(_label);
					if (_range == 0)
					{
						_range = 1;
					}
					
					// set the minimum to the label if it's less than zero
					EFGraph.ChartAreas[0].AxisX.Minimum = Math.Min(0, _label);
					
					// set the maximum to the label plus the range
					EFGraph.ChartAreas[0].AxisX.Maximum = _label + _range;
					
					// set the interval to the range
					EFGraph.ChartAreas[0].AxisX.Interval = _range;
					return;
				}
				
				// calculate the minimum, maximum, and any ranges
				for (int i = 0; i <= m_bound.Count - 1; i++)
				{
					_label = m_bound[i];
					
					if (i == 0)
					{
						_minValue = _label;
						_maxValue = _label;
						_previousValue = _label;
					}
					else
					{
						_minValue = Math.Min(_minValue, _label);
						_maxValue = Math.Max(_maxValue, _label);
						
						if (i == 1)
						{
							// The interval is the smallest gap between neighbouring entries in
							// list order, not in sorted order. For bounds 10, 20, 25 the gaps are
							// 10 and 5, giving minimum 5, maximum 30 and interval 5.
							_range = Math.Abs(_label - _previousValue);
						}
						else
						{
							// pick the minimum range
							_range = Math.Min(_range, Math.Abs(_label - _previousValue));
						}
						
						_previousValue = _label;
						
					}
				}
				
				// avoid dividing by zero
				if (_range == 0)
				{
					// With no bounds, or with two equal neighbouring bounds, the range stays zero
					// and the axis keeps its previous settings. Past this point the minimum is
					// below zero only when the smallest bound is negative.
					return;
				}
				
				// set the minimum to the label
				EFGraph.ChartAreas[0].AxisX.Minimum = (_minValue < 0) ? _minValue - _range : Math.Max(0, _minValue - _range);
				
				// set the maximum to the label
				EFGraph.ChartAreas[0].AxisX.Maximum = _maxValue + _range;
				
				// set the range between labels
				EFGraph.ChartAreas[0].AxisX.Interval = _range;
				
			} catch (Exception ex) {
				OptQuestEx.ShowException(ex);
			}
		}
		
		/// <summary>
		/// Calculate and label the y axis
		/// </summary>
		/// <param name="minValue"></param>
		/// <param name="maxValue"></param>
		/// <remarks></remarks>
		private void LabelGridYAxis(double minValue, double maxValue)
		{
			try {
                double _increment = 0;
                double _range = 0;
                double _topNumber = 0;
				
				// With all values negative the range is the magnitude of minValue, so -40 to -10
				// gives 40 rather than 30.
				if (maxValue < 0) 
				{
					// if the values are negative, then set 
					// set range to the absolute value
					_range = Math.Abs(minValue);
				}
				else 
				{
					_range = maxValue - minValue;
				}

                _increment = CalculateIncrement(_range);

                if (maxValue < 0)
                {
                    _topNumber = _increment * Convert.ToInt32((minValue - _increment) / _increment);
                    EFGraph.ChartAreas[0].AxisY.Maximum = 0;
                }
                else
                {
                    _topNumber = _increment * (Convert.ToInt32((minValue - _increment) / _increment) - 1);

                    //don't let the minimum be less than zero
                    if (_topNumber < 0 & minValue >= 0)
                    {
                        _topNumber = 0;
                    }

                    EFGraph.ChartAreas[0].AxisY.Maximum = _increment * Convert.ToInt32((maxValue + _increment) / _increment);
                }

                EFGraph.ChartAreas[0].AxisY.Minimum = _topNumber;
                EFGraph.ChartAreas[0].AxisY.Interval = _increment;
			}
			catch(Exception ex)
			{
				OptQuestEx.ShowException(ex);
			}
		}

        /// <summary>
        /// go through options of increments
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private double CalculateIncrement(double range)
        {
            try
            {

                // A negative range fails every test below and falls to the last branch, giving
                // 0.1. Any exception returns 0.
                double _increment = 0;
                double _power = 1;

                //avoid dividing by zero
                if (range == 0)
                {
                    return 1;
                }

                //create a little tick mark if the range is only a fraction
                if (range > 0 & range < 1)
                {
                    _increment = CalculateLittleIncrement(range);
                    return _increment;
                }

                // breakdown ranges to where values aren't large enough to provide enough ticks
                while (range > 375)
                {
                    // Large ranges are divided by ten until they are at most 375, and the chosen
                    // step is then scaled back up. A range of 4200 becomes 42 with a factor of
                    // 100, which picks 5 and returns 500.
                    _power *= 10;
                    range /= 10;
                }

                //scale the range size to an increment

                if (range > 300)
                {
                    _increment = 25;
                }
                else if (range > 150)
                {
                    _increment = 20;
                }
                else if (range > 75)
                {
                    _increment = 10;
                }
                else if (range > 30)
                {
                    _increment = 5;
                }
                else if (range > 15)
                {
                    _increment = 2;
                }
                else if (range > 5)
                {
                    _increment = 1;
                }
                else if (range > 1)
                {
                    _increment = 0.5;
                }
                else
                {
                    _increment = 0.1;
                }

                _increment *= _power;

                return _increment;

            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }

            return 0;
        }

        /// <summary>
        /// create a multiplier and range based on _range being less than 1
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private double CalculateLittleIncrement(double range)
        {
            try
            {

                double _increment = 0;
                double _power = 1;

                //if the range is zero, then return 1, but this shouldn't happen
                if (range == 0)
                {
                    _increment = 1;
                    return _increment;
                }

                // The only caller passes a range between 0 and 1; the range must be positive for
                // this loop to end. A range of 0.037 becomes 3.7 with a factor of 100, rounds to
                // 4, picks 0.2 and returns 0.002.
                while (range < 1)
                {
                    _power *= 10;
                    range *= 10;
                }

                range = Math.Round(range);

                if (range >= 7)
                {
                    _increment = 0.5;
                }
                else if (range >= 5)
                {
                    _increment = 0.25;
                }
                else if (range >= 4)
                {
                    _increment = 0.2;
                }
                else
                {
                    _increment = 0.1;
                }

                _increment /= _power;

                return _increment;



            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
            return 0;
        }
		
		/// <summary>
		/// Called by the optimization to update the efficient frontier
		/// </summary>
        public void MyUpdateEF()
        {
            ResourceManager _StrRes = new System.Resources.ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
            int _i = 0;
            COptQuestSolution _solution = null;
            double _bound;

            // Capped at the number of steps of the varying bound, so no more rows or points are
            // shown than there are steps.
            _i = Math.Min(m_opt.GetNumberEfficientFrontier(), m_maxBounds);

            _solution = m_opt.GetBestSolution();

            _bound = _solution.GetConstraintRHS(_problem.VaryingBoundsConstraint);

            //Since we don't restart on each step, we will always
            //get always the number we already have.

            //We only want to add the point if we 'exceed' the highest water mark
            //for number of solutions
            if (_i > m_efSolution.Count)
            {
                // m_efSolution.Count still holds the size from the previous update here, since the
                // list is cleared only below. A bound is added only when the capped frontier count
                // has grown past that size. The bound recorded is the constraint right-hand side
                // of the best solution at that moment.
                m_bound.Add(_bound);
            }

            //clear the old solutions, and get the new ones
            int _j = 0;

            // CreateGrid and RePlot read m_bound by the same index as m_efSolution, so each bound
            // pairs with the frontier entry at the same position.
            m_efSolution.Clear();

            for (_j = 1; _j <= _i; _j++)
            {
                // Frontier entries are numbered from 1, so list position k holds entry k + 1.
                _solution = m_opt.GetNthEfficientFrontier(_j);
                m_efSolution.Add(_solution);
            }

            //update the table with the current iteration
            LblCurrIteration.Text = _StrRes.GetString("STR_ITERATION") + " " + m_opt.GetNumberofCompletedIterations().ToString();

            //if the variables grid has not been created, then create it
            if (ReferenceEquals(_ObjGridData, null))
            {
                InitializeEFGrid();
            }

            //if the graph hasn't been created, then create it
            if (ReferenceEquals(_EFFeasibleSeries, null))
            {
                InitEfficientFrontierGraph();
            }

            //fill the grids
            CreateGrid();
            // Each update runs inside the optimization callback, so DoEvents lets the grid and
            // chart repaint and lets pending clicks be handled while the run continues.
            Application.DoEvents();

            //update the chart
            RePlot();
            Application.DoEvents();

            //If the user clicked the STOP button, then stop the optimization.
            if (m_opt.UserStoppedOpt)
            {
                // The stop request is checked only after DoEvents has handled pending input, so a
                // request raised during this callback is acted on before control returns to the
                // optimization. The flag is cleared afterwards so the stop is not issued again on
                // a later update.
                m_opt.StopOptimization();
                m_opt.UserStoppedOpt = false;
            }
        }

		/// <summary>
		/// This event is called everytime 'n' iterations are completed
		/// </summary>
        public void MyUpdateEFByIteration()
        {
            ResourceManager _StrRes = new System.Resources.ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
        }

		/// <summary>
		/// Replot the efficient frontier if there are new solutions
		/// </summary>
		protected void RePlot()
		{
			
			double _max = 0;
			double _min = 0;
			int _index = 0;
			int _numSolutions = 0;
			COptQuestSolution _solution = null;
			
			try {
				
				_numSolutions = Math.Min(m_opt.GetNumberEfficientFrontier(), m_maxBounds);

				//calculate the max and min of the objective
				
				
				//if there's only one solution immediately start the axis to contain the value
				if (_numSolutions <= 1)
				{
					// With one solution the axis is sized from that value alone, since there is no
					// spread to measure.
					_solution = m_efSolution[_index];
					LabelGridYAxisFirstPoint(_solution.GetObjectiveValue());
				}
				else
				{
					//else calculate the best axis
					for (_index = 0; _index <= _numSolutions - 1; _index++)
					{
						_solution = m_efSolution[_index];

						//if this is a invalid objective number, then don't add it to the graph
                        double _objectiveValue = 0;
						_objectiveValue = _solution.GetObjectiveValue();

						// Objective values of exactly plus or minus 1e300 or 1e25 are left out of
						// the axis range only. The plotting loop below still plots every solution.
						if (!(_objectiveValue == 1e+300 | _objectiveValue == -1e+300 | _objectiveValue == 1e+25 | _objectiveValue == -1e+25)) 
						{
							if (_index == 0)
							{
								_max = _objectiveValue;
								_min = _objectiveValue;
							}
							else
							{
								_max = Math.Max(_objectiveValue, _max);
								_min = Math.Min(_objectiveValue, _min);
							}
						}
					}
					
					LabelGridYAxis(_min, _max);
				}
				
				//plot the feasible and infeasible points
				LabelGridXAxis();
				
				_EFFeasibleSeries.Points.Clear();
				_EFFeasibleSeries.Points.AddXY(0, 0);
				_EFInfeasibleSeries.Points.Clear();
				_EFInfeasibleSeries.Points.AddXY(0, 0);
				
				int _feasibleCount = 0;
				int _infeasibleCount = 0;
				bool _lastPointIsInfeasible = false;
				
				for (_index = 0; _index <= _numSolutions - 1; _index++)
				{
					// Feasibility is looked up by 1-based entry number, hence _index + 1.
					_solution = m_efSolution[_index];
					//if the solution is feasble, then plot them
					if (m_opt.IsNthEfficientFrontierFeasible(_index + 1))
					{
						//if the last point is infeasible, forcef a draw to prevent overwritting the proper X axis
						if (_lastPointIsInfeasible)
						{
							// When a feasible point follows an infeasible one, that feasible point
							// is also added to the infeasible series so the red line runs up to
							// it. For statuses F, I, F the feasible series gets entries 0 and 2
							// and the infeasible series gets entries 1 and 2, after their (0,0)
							// start points.
							PlotInFeasible(_solution.GetObjectiveValue(), m_bound[_index], _infeasibleCount);
							_lastPointIsInfeasible = false;
							_infeasibleCount += 1;
						}
						
						PlotFeasible(_solution.GetObjectiveValue(), m_bound[_index], _feasibleCount);
						_feasibleCount += 1;
						
					}
					else
					{
						//else plot the infeasible solution
						_lastPointIsInfeasible = true;
						PlotInFeasible(_solution.GetObjectiveValue(), m_bound[_index], _infeasibleCount);
						_infeasibleCount += 1;
					}
				}
			} catch (Exception ex) {
				OptQuestEx.ShowException(ex);
			}
		}
		
		/// <summary>
		/// Override the fom's onload method, called when the form is finished loading
		/// </summary>
		/// <param name="e"></param>
		/// <remarks></remarks>
		protected override void OnLoad(System.EventArgs e)
		{
			try {
				InitForm();

                // The control must sit on an OptimizationEditor. With any other parent the cast
                // throws, the grid, chart and sizing below are skipped, and the error is shown.
                OptimizationEditor parentform = (OptimizationEditor) this.ParentForm;

                this.Size = parentform.ChildSize;

				// The grid and chart are created here or in MyUpdateEF, whichever runs first. Both
				// places test for null, so each is built only once.
				if (ReferenceEquals(_ObjGridData, null))
				{
					InitializeEFGrid();
				}
				
				//if the graph hasn't been created, then create it
				if (ReferenceEquals(_EFFeasibleSeries, null))
				{
					InitEfficientFrontierGraph();
				}
				
				//resize to give correct spacing
				ResizeForm(parentform.ChildSize);
			} catch (Exception ex) {
				OptQuestEx.ShowException(ex);
			}
		}
		
		/// <summary>
		/// Respond to a resizing of the form
		/// </summary>
		/// <param name="size"></param>
		/// <remarks></remarks>
		public void ResizeForm(System.Drawing.Size size)
		{
            this.Size = size;
			ResizeGrid();
		}
		
		/// <summary>
		/// resize the objective grid
		/// </summary>
		/// <remarks></remarks>
		private void ResizeGrid()
		{
			// Keeps the iteration label NUMTICKS (10) pixels to the right of the grid. With the
			// designer's grid at left 19 and width 210, the label sits at 239.
			LblCurrIteration.Left = ObjectiveGrid.Left + ObjectiveGrid.Width + NUMTICKS;
		}
		
		/// <summary>
		/// Resizes the chart/graph
		/// </summary>
		/// <param name="chart"></param>
		/// <remarks></remarks>
		private void ResizeGraph(System.Windows.Forms.DataVisualization.Charting.Chart chart)
		{
			
			
		}
		
		/// <summary>
		/// Label the y axis of a graph where the first value is a single number
		/// The use of this routine is different from the standard y axis routine in that
		/// we only have a first bottommost value, not a top/bottom set.  Because
		/// of the nature of the Efficient Frontier, we can assume that the graph
		/// will only go to the right and up, so the range is determinable small.
		/// </summary>
		/// <param name="firstValue"></param>
		/// <remarks></remarks>
		private void LabelGridYAxisFirstPoint(double firstValue)
		{
			
			try {
				
				double _increment = 0;
				double _minValue = 0;
				double _maxValue = 0;
				
				if (firstValue < 0) 
				{
					_maxValue = 0;
					
					if (firstValue >= -1) 
					{
						_increment = 0.1;
						_minValue = -1;
					} 
					else 
					{
						_increment = 1;
						// Convert.ToInt32 rounds to nearest, with halves going to the even number,
						// rather than truncating. A first value of -3.6 gives -4.6, which rounds
						// to -5, so the axis runs from -5 to 0.
						_minValue = _increment * Convert.ToInt32((firstValue - _increment) / _increment);
					}
				}
				else 
				{
					//avoid dividing by zero
					if (firstValue <= 1) 
					{
						_increment = 0.1;
						_minValue = 0;
					} 
					else 
					{
						_increment = 1;
						_minValue = Math.Max(0, firstValue - 5);
						if (_minValue != 0) 
						{
							// For a first value of 12.3 the start is 7.3, and 6.3 rounds to 6, so
							// the axis runs from 6 to 16.
							_minValue = _increment * Convert.ToInt32((_minValue - _increment) / _increment);
						}
					}
					
					// Positive first values always get ten increments above the minimum: 0 to 1
					// for values up to 1, and a span of 10 otherwise.
					_maxValue = _minValue + _increment * 10;
				}
				
				//set the axis for the graph
				EFGraph.ChartAreas[0].AxisY.Minimum = _minValue;
				EFGraph.ChartAreas[0].AxisY.Maximum = _maxValue;
				
				//change the major tick size
				EFGraph.ChartAreas[0].AxisY.MajorTickMark.Size = NUMTICKS;
				
				
			} catch (Exception ex) {
				OptQuestEx.ShowException(ex);
			}
		}
		
		/// <summary>
		/// create the efficient frontier grids
		/// </summary>
		/// <remarks></remarks>
		private void CreateGrid()
		{
			
			ResourceManager _StrRes = null;
			DataRow _row = null;
			string _feasibleStr = null;
			
			try {

                _StrRes = new System.Resources.ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
				
				int _index = 0;				
				COptQuestSolution _solution = null;
				int _maxIndex = m_efSolution.Count;
				
				// The table is rebuilt in full from m_efSolution on each update, so its rows
				// always match the current frontier.
				_ObjGridData.Clear();
				
				for (_index = 0; _index <= _maxIndex - 1; _index++)
				{
					_solution = m_efSolution[_index];
					
					_row = _ObjGridData.NewRow();
					_ObjGridData.Rows.Add(_row);
					
					//bound the currently being evaluated constraint
					_row[OBJ_BOUNDCOL] = m_bound[_index].ToString();
					
					//objective value
					_row[OBJ_OBJVALUECOL] = _solution.GetObjectiveValue().ToString();
					
					
					if (m_opt.IsNthEfficientFrontierFeasible(_index + 1))
					{
						//feasible
						_feasibleStr = _StrRes.GetString("STR_FEASIBLE");
					}
					else
					{
						//infeasible
						_feasibleStr = _StrRes.GetString("STR_INFEASIBLE");
					}

                    //status
                    _row[OBJ_STATUSCOL] = _feasibleStr;

                    //iteration
                    _row[OBJ_ITERATIONCOL] = _solution.GetIteration().ToString();

					OQDouble _constraintVal = new OQDouble(_solution.GetConstraintLHS(_problem.VaryingBoundsConstraint, 0));
					
					// constraint
                    _row[OBJ_CONVALUECOL] = _constraintVal.ToString();
				}

				ResizeGrid();
				
			} catch (COptQuestException ox) {
				OptQuestEx.ShowOQExException(ox);
			} catch (Exception ex) {
				OptQuestEx.ShowException(ex);
			}
		}
		
		/// <summary>
		/// The user has dragged the objective grid, resize the graph
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <remarks></remarks>
		private void ObjSplitter_LocationChanged(object sender, System.EventArgs e)
		{
			ResizeGrid();
		}
		
		/// <summary>
		/// Plot the feasible solutions
		/// </summary>
		/// <param name="objective"></param>
		/// <param name="seriesIndex"></param>
		/// <remarks></remarks>
		protected void PlotFeasible(double objective, double bound, int seriesIndex)
		{
			try {
				
				//send the feasible data points to the list
				_EFFeasibleSeries.Points.AddXY(bound, objective);
				
			} catch (Exception ex) {
				OptQuestEx.ShowException(ex);
			}
		}
		
		/// <summary>
		/// Plot the infeasible solutions
		/// </summary>
		/// <param name="objective"></param>
		/// <param name="seriesIndex"></param>
		/// <remarks></remarks>
		protected void PlotInFeasible(double objective, double bound, int seriesIndex)
		{
			try {
				
				//send the infeasible data points to the list
				_EFInfeasibleSeries.Points.AddXY(bound, objective);
				
			} catch (Exception ex) {
				OptQuestEx.ShowException(ex);
			}
		}

        /// <summary>
        /// The tool should override this when the window is activated.
        /// </summary>
        public virtual void Activate()
        {

        }
    	
    	#region "Windows Form Designer generated code "
    	
    	[System.Diagnostics.DebuggerNonUserCode()]
    	protected override void Dispose(bool disposing)
    	{
    		if (disposing && ReferenceEquals(components, null) == false) {
    			components.Dispose();
    		}
    		base.Dispose(disposing);
    	}
    	
    	//NOTE: The following procedure is required by the Windows Form Designer
    	//It can be modified using the Windows Form Designer.
    	//Do not modify it using the code editor.
    	[System.Diagnostics.DebuggerStepThrough()]
    	private void InitializeComponent()
    	{
    		ChartArea _ChartArea1 = new ChartArea();
    		Legend _Legend1 = new Legend();
    		Series _Series1 = new Series();
    		Series _Series2 = new Series();
    		this.ObjPanel = new System.Windows.Forms.Panel();
    		this.LblCurrIteration = new System.Windows.Forms.Label();
    		this.LblConstraint = new System.Windows.Forms.Label();
    		this.LblTitle = new System.Windows.Forms.Label();
    		this.ObjectiveGrid = new System.Windows.Forms.DataGridView();
    		this.BestSolutionCaption = new System.Windows.Forms.Label();
    		this.EFGraph = new System.Windows.Forms.DataVisualization.Charting.Chart();
    		this.ObjPanel.SuspendLayout();
    		((System.ComponentModel.ISupportInitialize)(this.ObjectiveGrid)).BeginInit();
    		((System.ComponentModel.ISupportInitialize)(this.EFGraph)).BeginInit();
    		this.SuspendLayout();
    		//
    		//ObjPanel
    		//
    		this.ObjPanel.Controls.Add(this.BestSolutionCaption);
    		this.ObjPanel.Controls.Add(this.ObjectiveGrid);
    		this.ObjPanel.Controls.Add(this.LblCurrIteration);
    		this.ObjPanel.Controls.Add(this.LblConstraint);
    		this.ObjPanel.Controls.Add(this.LblTitle);
    		this.ObjPanel.Dock = DockStyle.Top;
    		this.ObjPanel.Location = new Point(0, 0);
    		this.ObjPanel.Name = "ObjPanel";
    		this.ObjPanel.Size = new Size(570, 242);
    		this.ObjPanel.TabIndex = 1;
    		//
    		//LblCurrIteration
    		//
    		this.LblCurrIteration.Location = new Point(328, 96);
    		this.LblCurrIteration.Name = "LblCurrIteration";
    		this.LblCurrIteration.Size = new Size(80, 16);
    		this.LblCurrIteration.TabIndex = 26;
    		this.LblCurrIteration.Text = "Iteration";
    		//
    		//LblConstraint
    		//
    		this.LblConstraint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
    		this.LblConstraint.Location = new Point(16, 48);
    		this.LblConstraint.Name = "LblConstraint";
    		this.LblConstraint.Size = new Size(536, 32);
    		this.LblConstraint.TabIndex = 25;
    		this.LblConstraint.Text = "Constraint expression";
    		//
    		//LblTitle
    		//
    		this.LblTitle.Font = new Font("Tahoma", 9.75f, FontStyle.Bold);
    		this.LblTitle.ImeMode = ImeMode.NoControl;
    		this.LblTitle.Location = new Point(8, 8);
    		this.LblTitle.Name = "LblTitle";
    		this.LblTitle.Size = new Size(136, 24);
    		this.LblTitle.TabIndex = 24;
    		this.LblTitle.Text = "Efficient Frontier";
    		//
    		//ObjectiveGrid
    		//
    		this.ObjectiveGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
    		this.ObjectiveGrid.Location = new Point(19, 103);
    		this.ObjectiveGrid.Name = "ObjectiveGrid";
    		this.ObjectiveGrid.Size = new Size(210, 122);
    		this.ObjectiveGrid.TabIndex = 27;
    		//
    		//BestSolutionCaption
    		//
    		this.BestSolutionCaption.BackColor = SystemColors.ControlDark;
    		this.BestSolutionCaption.Font = new Font("Tahoma", 9.75f, FontStyle.Bold);
    		this.BestSolutionCaption.ForeColor = Color.White;
    		this.BestSolutionCaption.ImeMode = ImeMode.NoControl;
    		this.BestSolutionCaption.Location = new Point(17, 82);
    		this.BestSolutionCaption.Name = "BestSolutionCaption";
    		this.BestSolutionCaption.Size = new Size(213, 21);
    		this.BestSolutionCaption.TabIndex = 28;
    		this.BestSolutionCaption.Text = "Best Solution";
    		this.BestSolutionCaption.TextAlign = ContentAlignment.MiddleCenter;
    		//
    		//EFGraph
    		//
    		_ChartArea1.Name = "ChartArea1";
    		this.EFGraph.ChartAreas.Add(_ChartArea1);
    		_Legend1.Name = "Legend1";
    		this.EFGraph.Legends.Add(_Legend1);
    		this.EFGraph.Location = new Point(0, 248);
    		this.EFGraph.Name = "EFGraph";
    		_Series1.ChartArea = "ChartArea1";
    		_Series1.Legend = "Legend1";
    		_Series1.MarkerBorderWidth = 5;
    		_Series1.Name = "Series1";
    		_Series2.ChartArea = "ChartArea1";
    		_Series2.Legend = "Legend1";
    		_Series2.Name = "Series2";
    		this.EFGraph.Series.Add(_Series1);
    		this.EFGraph.Series.Add(_Series2);
    		this.EFGraph.Size = new Size(570, 263);
    		this.EFGraph.TabIndex = 3;
    		this.EFGraph.Text = "chart1";
    		//
    		//EfficientFrontierControl
    		//
    		this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
    		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    		this.Controls.Add(this.EFGraph);
    		this.Controls.Add(this.ObjPanel);
    		this.Name = "EfficientFrontierControl";
    		this.Size = new Size(570, 514);
    		this.ObjPanel.ResumeLayout(false);
    		((System.ComponentModel.ISupportInitialize)(this.ObjectiveGrid)).EndInit();
    		((System.ComponentModel.ISupportInitialize)(this.EFGraph)).EndInit();
    		this.ResumeLayout(false);
    
    	}
    	#endregion
    }
    
}
