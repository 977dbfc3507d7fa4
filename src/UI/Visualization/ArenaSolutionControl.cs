/*
 * Shows the progress and outcome of an optimization run as a user control. It has a chart of the
 * best objective value per completed simulation, split into a feasible series and an infeasible
 * series, and three read-only grids for the objective, the decision variables and the constraints.
 * OnLoad builds the grids and the chart from the ProblemDefinition, so Problem or loadData should
 * be set before the control loads. The Opt setter registers MyUpdateDisplay and MyUpdateStatus as
 * the Optimization object's callbacks; each display callback plots, refreshes the grid cells from
 * the best and current solutions, and rewrites the status labels. After a run,
 * SetBestSolutionsValue and SetRefineDefaults copy results back into the problem.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.Diagnostics;
using System.Data;
using System.Windows.Forms.DataVisualization.Charting;
using System.Xml.Serialization;
using com.opttek.optquest;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.ADK.UI.Services;

namespace ELDENIA.Arena.UI.Visualization
{
/// <summary>
/// The control serves as the solution view of an optimization editor; the print and activate
/// members of the implemented interfaces do nothing here.
/// </summary>
public class ArenaSolutionControl : ArenaOptControlBase, ControlForm
        , ISolutionForm
        , IResizableForm
        , IPrintable
        , IProblem
    {
    #region Variable Declarations
        #region Constants
        /// <summary>
        /// Column indexes into _ObjGridData: a label column, the formatted objective value and the
        /// feasibility text. UpdateGrids and ClearCurrentValues address its rows 0 and 1 directly,
        /// and these must stay the best row and the current row that CreateObjectiveDataTable adds
        /// in that order.
        /// </summary>
        private const int OBJ_BLANKCOL = 0;
        private const int OBJ_VALUECOL = 1;
        private const int OBJ_STATUS = 2;
        private const int OBJROWBEST = 0;
        private const int OBJROWCURR = 1;

        /// <summary>
        /// Column indexes into _VarGridData. The tag column holds the DecisionVariable object
        /// itself and is hidden in the grid; the refresh helpers read it back to match rows to
        /// model objects.
        /// </summary>
        private const int VAR_NAMECOL = 0;
        private const int VAR_BESTCOL = 1;
        private const int VAR_CURRCOL = 2;
        private const int VAR_TAGCOL = 3;

        /// <summary>
        /// Column indexes into _ConstraintGridData, laid out like the variables table, with the
        /// Constraint object in the hidden tag column.
        /// </summary>
        private const int CON_NAMECOL = 0;
        private const int CON_LINEARCOL = 1;
        private const int CON_STATUSCOL = 2;
        private const int CON_TAGCOL = 3;

        /// <summary>
        /// Up to this many completed iterations every display update is plotted; above it
        /// PlotThisIteration thins the points.
        /// </summary>
        private const int PLOTALL = 1000;
        /// <summary>
        /// Used as a base-ten factor when scaling the X axis, as the smallest X axis maximum, and
        /// as the number of extra replications added in SetRefineDefaults.
        /// </summary>
        private const int NUMTICKS = 10;

        private const string GRIDX_FORMAT = "#";
        private const string GRIDY_FORMAT = "F4";

        private const int LEGENDWIDTH = 90;
        private const int LEGENDHEIGHT = 75;

        /// <summary>
        /// Plot skips an objective value equal to either of these, positive or negative, and
        /// records nothing for it.
        /// </summary>
        public const double INFINITY = 1.00000E+300;
        public const double OQINFINITY = 1.00000E+25;
        #endregion

        #endregion

        #region  Private Types
        /// <summary>
        /// Remembers the value, feasibility and iteration of the last point that Plot drew. Later
        /// calls compare against it to spot a feasibility change or an improvement between
        /// thinned-out iterations, and to redraw the skipped point.
        /// </summary>
        protected class LastPlotPoint
           {
           public double value;
           public bool feasible;
           public int iteration;

           public LastPlotPoint()
           {
           } //LastPlotPoint
        } //LastPlot

        /// <summary>
        /// Recreated by InitPerformanceGraph with iteration -1, meaning no point has been drawn
        /// yet.
        /// </summary>
        private LastPlotPoint _lastPlot;
        #endregion

        #region  Protected Variables
        /// <summary>
        /// Assigned through the Opt property, which also registers this control's callbacks on it.
        /// </summary>
        protected Optimization m_opt;

        /// <summary>
        /// The problem shown by the grids and read by Plot, SetStatus and the best-solution
        /// helpers; most methods dereference it without a null check.
        /// </summary>
        private ProblemDefinition _problem;

        /// <summary>
        /// Created in InitPerformanceGraph, and drawn in green and red. ClearControl checks them
        /// for null because it may run before they exist.
        /// </summary>
        private Series _feasibleSeries;
        private Series _infeasibleSeries;
        private int _feasibleIndex;
        private int _infeasibleIndex;

        /// <summary>
        /// Running minimum and maximum of the plotted objective values. Both are seeded at
        /// iteration 1 and only widened afterwards, and they set the Y axis range.
        /// </summary>
        private double _minObjValue;
        private double _maxObjValue;
        #endregion

        #region Public Types
        private delegate void UpdateDisplay();

        private delegate void UpdateStatus();


        #endregion

        #region Public Variables
        #endregion

        #region Private Variables

        /// <summary>
        /// Each table is the DataSource of its grid, so values written into the rows appear in the
        /// grids.
        /// </summary>
        private DataTable _ObjGridData;
        private DataTable _ConstraintGridData;
        private DataTable _VarGridData;
        /// <summary>
        /// Localized infeasible text cached by InitForm; ObjectiveGrid_CellPainting compares cell
        /// text against it.
        /// </summary>
        private string m_strInfeasible;
        #endregion

        #region  Protected Constructors
        /// <summary>
        /// Captions are read from the application resource reader. The objective caption starts
        /// with the maximize text, and loadData replaces it with the direction of the active
        /// objective.
        /// </summary>
        public ArenaSolutionControl()
        {
            //This call is required by the Windows Form Designer.
            InitializeComponent();

            LblOptStatus.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Running");
            LblTitle.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Optimization");
            ConstraintGridCaption.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaSolutionControl.ConstraintGridCaption.Text");
            VaribleGridCaption.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaSolutionControl.VaribleGridCaption.Text");
            ObjectiveGridCaption.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Maximize");
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only the designer container is disposed here; the DataTables and chart series built
            // at load time are not released by this method.
            if( disposing && components != null )
                components.Dispose();
            base.Dispose( disposing );
        }

        private System.ComponentModel.IContainer components;
        internal Panel GraphPanel;
        internal Label LblAnchor;
        internal ImageList ImageList1;
        internal Label LblOptStatus;
        internal Label LblTitle;
        internal Label StatusLbl;
        internal Panel ObjPanel;
        internal Label BestIterationLbl;
        internal ToolTip ToolTip;
        protected System.Windows.Forms.DataGridView ObjectiveGrid;
        protected System.Windows.Forms.Label ObjectiveGridCaption;
        protected System.Windows.Forms.DataGridView VariablesGrid;
        protected System.Windows.Forms.Label VaribleGridCaption;
        protected System.Windows.Forms.DataGridView ConstraintGrid;
        protected System.Windows.Forms.Label ConstraintGridCaption;
        private System.Windows.Forms.DataVisualization.Charting.Chart statusChart;
        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series2 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Title title1 = new System.Windows.Forms.DataVisualization.Charting.Title();
            this.GraphPanel = new System.Windows.Forms.Panel();
            this.statusChart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.LblAnchor = new System.Windows.Forms.Label();
            this.ImageList1 = new System.Windows.Forms.ImageList(this.components);
            this.LblOptStatus = new System.Windows.Forms.Label();
            this.LblTitle = new System.Windows.Forms.Label();
            this.StatusLbl = new System.Windows.Forms.Label();
            this.ObjPanel = new System.Windows.Forms.Panel();
            this.ConstraintGrid = new System.Windows.Forms.DataGridView();
            this.VariablesGrid = new System.Windows.Forms.DataGridView();
            this.ConstraintGridCaption = new System.Windows.Forms.Label();
            this.VaribleGridCaption = new System.Windows.Forms.Label();
            this.ObjectiveGrid = new System.Windows.Forms.DataGridView();
            this.ObjectiveGridCaption = new System.Windows.Forms.Label();
            this.BestIterationLbl = new System.Windows.Forms.Label();
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.GraphPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusChart)).BeginInit();
            this.ObjPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ConstraintGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.VariablesGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ObjectiveGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // GraphPanel
            // 
            this.GraphPanel.BackColor = System.Drawing.Color.Transparent;
            this.GraphPanel.Controls.Add(this.statusChart);
            this.GraphPanel.Controls.Add(this.LblAnchor);
            this.GraphPanel.Location = new System.Drawing.Point(0, 315);
            this.GraphPanel.Name = "GraphPanel";
            this.GraphPanel.Size = new System.Drawing.Size(721, 317);
            this.GraphPanel.TabIndex = 9;
            // 
            // statusChart
            // 
            chartArea1.AxisX.Title = "Simulation";
            chartArea1.AxisY.Title = "Best Value";
            chartArea1.Name = "ChartArea1";
            this.statusChart.ChartAreas.Add(chartArea1);
            legend1.Name = "Legend1";
            this.statusChart.Legends.Add(legend1);
            this.statusChart.Location = new System.Drawing.Point(11, 6);
            this.statusChart.Name = "statusChart";
            series1.ChartArea = "ChartArea1";
            series1.Legend = "Legend1";
            series1.MarkerBorderWidth = 5;
            series1.Name = "Series1";
            series2.ChartArea = "ChartArea1";
            series2.Legend = "Legend1";
            series2.Name = "Series2";
            this.statusChart.Series.Add(series1);
            this.statusChart.Series.Add(series2);
            this.statusChart.Size = new System.Drawing.Size(701, 300);
            this.statusChart.TabIndex = 2;
            this.statusChart.Text = "chart1";
            title1.Name = "Title1";
            title1.Text = "Objective Values";
            this.statusChart.Titles.Add(title1);
            this.statusChart.MouseClick += new System.Windows.Forms.MouseEventHandler(this.statusChart_MouseClick);
            // 
            // LblAnchor
            // 
            this.LblAnchor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblAnchor.BackColor = System.Drawing.Color.White;
            this.LblAnchor.Location = new System.Drawing.Point(593, 125);
            this.LblAnchor.Name = "LblAnchor";
            this.LblAnchor.Size = new System.Drawing.Size(15, 15);
            this.LblAnchor.TabIndex = 1;
            // 
            // ImageList1
            // 
            this.ImageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ImageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.ImageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // LblOptStatus
            // 
            this.LblOptStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.LblOptStatus.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblOptStatus.Location = new System.Drawing.Point(144, 2);
            this.LblOptStatus.Name = "LblOptStatus";
            this.LblOptStatus.Size = new System.Drawing.Size(551, 16);
            this.LblOptStatus.TabIndex = 24;
            this.LblOptStatus.Text = "Running";
            this.LblOptStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LblTitle
            // 
            this.LblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.LblTitle.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
            this.LblTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LblTitle.Location = new System.Drawing.Point(0, 0);
            this.LblTitle.Name = "LblTitle";
            this.LblTitle.Size = new System.Drawing.Size(721, 24);
            this.LblTitle.TabIndex = 23;
            this.LblTitle.Text = "Optimization";
            // 
            // StatusLbl
            // 
            this.StatusLbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.StatusLbl.Location = new System.Drawing.Point(360, 72);
            this.StatusLbl.Name = "StatusLbl";
            this.StatusLbl.Size = new System.Drawing.Size(344, 40);
            this.StatusLbl.TabIndex = 6;
            // 
            // ObjPanel
            // 
            this.ObjPanel.BackColor = System.Drawing.Color.Transparent;
            this.ObjPanel.Controls.Add(this.ConstraintGrid);
            this.ObjPanel.Controls.Add(this.VariablesGrid);
            this.ObjPanel.Controls.Add(this.ConstraintGridCaption);
            this.ObjPanel.Controls.Add(this.VaribleGridCaption);
            this.ObjPanel.Controls.Add(this.ObjectiveGrid);
            this.ObjPanel.Controls.Add(this.ObjectiveGridCaption);
            this.ObjPanel.Controls.Add(this.LblOptStatus);
            this.ObjPanel.Controls.Add(this.LblTitle);
            this.ObjPanel.Controls.Add(this.BestIterationLbl);
            this.ObjPanel.Controls.Add(this.StatusLbl);
            this.ObjPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ObjPanel.Location = new System.Drawing.Point(0, 0);
            this.ObjPanel.Name = "ObjPanel";
            this.ObjPanel.Size = new System.Drawing.Size(721, 309);
            this.ObjPanel.TabIndex = 5;
            // 
            // ConstraintGrid
            // 
            this.ConstraintGrid.AllowUserToAddRows = false;
            this.ConstraintGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.ConstraintGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ConstraintGrid.Location = new System.Drawing.Point(367, 183);
            this.ConstraintGrid.MultiSelect = false;
            this.ConstraintGrid.Name = "ConstraintGrid";
            this.ConstraintGrid.Size = new System.Drawing.Size(344, 107);
            this.ConstraintGrid.TabIndex = 33;
            this.ConstraintGrid.TabStop = false;
            this.ConstraintGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.ConstraintGrid_CellBeginEdit);
            this.ConstraintGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ConstraintGrid_KeyDown);
            // 
            // VariablesGrid
            // 
            this.VariablesGrid.AllowUserToAddRows = false;
            this.VariablesGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.VariablesGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.VariablesGrid.Location = new System.Drawing.Point(10, 183);
            this.VariablesGrid.MultiSelect = false;
            this.VariablesGrid.Name = "VariablesGrid";
            this.VariablesGrid.Size = new System.Drawing.Size(344, 107);
            this.VariablesGrid.TabIndex = 27;
            this.VariablesGrid.TabStop = false;
            this.VariablesGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.VariablesGrid_CellBeginEdit);
            this.VariablesGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.VariablesGrid_KeyDown);
            // 
            // ConstraintGridCaption
            // 
            this.ConstraintGridCaption.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ConstraintGridCaption.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
            this.ConstraintGridCaption.ForeColor = System.Drawing.Color.White;
            this.ConstraintGridCaption.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ConstraintGridCaption.Location = new System.Drawing.Point(367, 162);
            this.ConstraintGridCaption.Name = "ConstraintGridCaption";
            this.ConstraintGridCaption.Size = new System.Drawing.Size(344, 21);
            this.ConstraintGridCaption.TabIndex = 34;
            this.ConstraintGridCaption.Text = "Constraint Grid Summary";
            this.ConstraintGridCaption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // VaribleGridCaption
            // 
            this.VaribleGridCaption.BackColor = System.Drawing.SystemColors.ControlDark;
            this.VaribleGridCaption.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
            this.VaribleGridCaption.ForeColor = System.Drawing.Color.White;
            this.VaribleGridCaption.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.VaribleGridCaption.Location = new System.Drawing.Point(10, 162);
            this.VaribleGridCaption.Name = "VaribleGridCaption";
            this.VaribleGridCaption.Size = new System.Drawing.Size(344, 21);
            this.VaribleGridCaption.TabIndex = 28;
            this.VaribleGridCaption.Text = "Variables Grid Summary";
            this.VaribleGridCaption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ObjectiveGrid
            // 
            this.ObjectiveGrid.AllowUserToAddRows = false;
            this.ObjectiveGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.ObjectiveGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ObjectiveGrid.Location = new System.Drawing.Point(10, 45);
            this.ObjectiveGrid.MultiSelect = false;
            this.ObjectiveGrid.Name = "ObjectiveGrid";
            this.ObjectiveGrid.Size = new System.Drawing.Size(344, 107);
            this.ObjectiveGrid.TabIndex = 25;
            this.ObjectiveGrid.TabStop = false;
            this.ObjectiveGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.ObjectiveGrid_CellBeginEdit);
            this.ObjectiveGrid.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.ObjectiveGrid_CellPainting);
            this.ObjectiveGrid.CellStyleChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.ObjectiveGrid_CellStyleChanged);
            this.ObjectiveGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ObjectiveGrid_KeyDown);
            // 
            // ObjectiveGridCaption
            // 
            this.ObjectiveGridCaption.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ObjectiveGridCaption.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
            this.ObjectiveGridCaption.ForeColor = System.Drawing.Color.White;
            this.ObjectiveGridCaption.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ObjectiveGridCaption.Location = new System.Drawing.Point(10, 24);
            this.ObjectiveGridCaption.Name = "ObjectiveGridCaption";
            this.ObjectiveGridCaption.Size = new System.Drawing.Size(344, 21);
            this.ObjectiveGridCaption.TabIndex = 26;
            this.ObjectiveGridCaption.Text = "Maximize";
            this.ObjectiveGridCaption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // BestIterationLbl
            // 
            this.BestIterationLbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.BestIterationLbl.Location = new System.Drawing.Point(358, 53);
            this.BestIterationLbl.Name = "BestIterationLbl";
            this.BestIterationLbl.Size = new System.Drawing.Size(353, 16);
            this.BestIterationLbl.TabIndex = 9;
            // 
            // ArenaSolutionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.GraphPanel);
            this.Controls.Add(this.ObjPanel);
            this.Name = "ArenaSolutionControl";
            this.Size = new System.Drawing.Size(721, 635);
            this.GraphPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.statusChart)).EndInit();
            this.ObjPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ConstraintGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.VariablesGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ObjectiveGrid)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Controls
        #endregion

        #region  Protected Methods
        /// <summary>
        /// Clears the chart and replaces the designer's two series with a green feasible series and
        /// a red infeasible series, each seeded with a point at (0, 0). Strings come from the
        /// resource base named by MyStrings, so a derived class that overrides it gets its own
        /// texts.
        /// </summary>
        private void InitPerformanceGraph()
        {
            try
               {
                System.Resources.ResourceManager resMgr = new System.Resources.ResourceManager(this.MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

                _lastPlot = new LastPlotPoint();
                // Plot compares against this iteration when deciding whether a skipped point must
                // be added; -1 is below every real iteration.
                _lastPlot.iteration = -1;

                statusChart.Series.Clear();

                // The formatted constructor name is overwritten by the Name assignment below.
                _feasibleSeries = new Series(
                  string.Format(resMgr.GetString("STR_RECORDSDATA"), 0)
                  );
                // The seed point starts the line at the origin, so the series already holds one
                // point before the first real value arrives.
                _feasibleSeries.Points.AddXY(0, 0);
                _feasibleSeries.ChartType = SeriesChartType.Line;
                _feasibleSeries.BorderColor = Color.FromArgb(180, 26, 59, 105);
                _feasibleSeries.BorderWidth = 3;
                _feasibleSeries.ShadowColor = Color.Black;
                _feasibleSeries.ShadowOffset = 2;
                _feasibleSeries.IsVisibleInLegend = true;
                _feasibleSeries.IsValueShownAsLabel = false;
                _feasibleSeries.Color = Color.Green;
	            // When the problem reports a nonlinear constraint, the green series is labelled
	            // with the feasible text; otherwise it is labelled with the best value text.
	            if (_problem.HasNonLinearConstratint())
	            {
	                _feasibleSeries.Name = resMgr.GetString("STR_FEASIBLE");
	            }
	            else
	            {
	                _feasibleSeries.Name = resMgr.GetString("STR_BESTVALUE");
	            }
                statusChart.Series.Add(_feasibleSeries);

                _infeasibleSeries = new Series();
                _infeasibleSeries.Points.AddXY(0, 0);
                _infeasibleSeries.ChartType = SeriesChartType.Line;

                _infeasibleSeries.Name = resMgr.GetString("STR_INFEASIBLE");
                _infeasibleSeries.BorderColor = Color.FromArgb(180, 26, 59, 105);
                _infeasibleSeries.BorderWidth = 3;
                _infeasibleSeries.ShadowColor = Color.Black;
                _infeasibleSeries.ShadowOffset = 2;
                _infeasibleSeries.IsVisibleInLegend = true;
                _infeasibleSeries.IsValueShownAsLabel = false;
                _infeasibleSeries.Color = Color.Red;
                statusChart.Series.Add(_infeasibleSeries);

            }
            catch (Exception ex)
            {
                // Any failure while building the chart is reported to the user and not rethrown,
                // so loading goes on with whatever was created.
                OptQuestEx.ShowException(ex);
            }
        }

        /// <summary>
        /// Scales the X axis to the completed iteration count. The count is divided by powers of
        /// ten until it is at most 100, and the maximum becomes 10, 20, 50 or 100 times that power.
        /// For 3,500 iterations: factor 10 gives 350, factor 100 gives 35, which falls in the
        /// over-20 band, so the maximum is 5,000 with an interval of 500.
        /// </summary>
        private void LabelGridXAxis()
        {
            try
               {
                int factor = 1;
                int maxIteration = m_opt.GetNumberofCompletedIterations();
                int maxIterTime = maxIteration;
                while (maxIterTime > 100)
                {
                    factor *= NUMTICKS;
                    // Both operands are int, so this is integer division; 3,599 / 100 gives 35.
                    maxIterTime = Convert.ToInt32(maxIteration / factor);
                }
                statusChart.ChartAreas[0].AxisX.Minimum = 0;
                // Bands on the reduced count: over 50 maps to 100, over 20 to 50, over 10 to 20,
                // and anything else, including zero, to 10, each with ten ticks.
                if (maxIterTime > 50)
                {
                    statusChart.ChartAreas[0].AxisX.Maximum = Convert.ToInt32(100 * factor);
                    statusChart.ChartAreas[0].AxisX.Interval = NUMTICKS * factor;
                }
                else if (maxIterTime > 20)
                {
                    statusChart.ChartAreas[0].AxisX.Maximum = Convert.ToInt32(50 * factor);
                    statusChart.ChartAreas[0].AxisX.Interval = 5 * factor;
                }
                else if (maxIterTime > NUMTICKS)
                {
                    statusChart.ChartAreas[0].AxisX.Maximum = Convert.ToInt32(20 * factor);
                    statusChart.ChartAreas[0].AxisX.Interval = 2 * factor;
                }
                else
                {
                    // With 7 completed iterations the factor stays 1, giving a maximum of 10 with
                    // one tick per iteration.
                    statusChart.ChartAreas[0].AxisX.Maximum = Convert.ToInt32(NUMTICKS * factor);
                    statusChart.ChartAreas[0].AxisX.Interval = 1 * factor;
                }
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }

        /// <summary>
        /// Only widens the Y axis. It returns unchanged when both values lie strictly inside the
        /// current minimum and maximum; otherwise it picks a tick increment from the range and
        /// rounds both bounds outward. Example: min 12, max 87 gives range 75 and increment 5;
        /// minimum 5 * (round(1.4) - 1) = 0 and maximum 5 * (round(18.4) + 1) = 95.
        /// </summary>
        private void LabelGridYAxis(double minValue, double maxValue)
        {
            try
               {
                double inc = 0;
                // The comparison is strict, so a value exactly on a bound still triggers a
                // recalculation.
                if (minValue > statusChart.ChartAreas[0].AxisY.Minimum  && maxValue < statusChart.ChartAreas[0].AxisY.Maximum)
                {
                    return;		// No need to change
                }
                double axisMin, axisMax, range;
                // When every value is negative, the axis tops out at 0 and the range is taken from
                // the minimum's magnitude. Example: min -37 gives increment 5 and minimum 5 *
                // round(-8.4) = -40.
                if (maxValue < 0.0)
                {
                    range = Math.Abs(minValue);
                    inc = CalculateIncrement(range);
                    // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                    // neighbour, rather than truncating.
                    axisMin = inc * Convert.ToInt32((minValue - inc) / inc);
                    axisMax = 0.0;
                }
                else
                {
                    range = maxValue - minValue;
                    inc = CalculateIncrement(range);
                    axisMin = inc * (Convert.ToInt32((minValue - inc) / inc) - 1);
                    axisMax = inc * (Convert.ToInt32((maxValue + inc) / inc) + 1);
                }
                statusChart.ChartAreas[0].AxisY.Minimum = axisMin;
                statusChart.ChartAreas[0].AxisY.Maximum = axisMax;
                // Tick marks are hidden here, while the first-point setup draws them at size 10;
                // the interval still follows the chosen increment.
                statusChart.ChartAreas[0].AxisY.MajorTickMark.Size = 0;
                statusChart.ChartAreas[0].AxisY.MajorTickMark.Interval = inc;
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }

        /// <summary>
        /// Sets an initial Y range around the first plotted value. Values between -1 and 1 get a
        /// unit range in steps of 0.1. Larger positive values get a range ten units tall, starting
        /// about five below the value; for example, 12 gives max(0, 7) = 7, then round(6) = 6, so
        /// the axis runs from 6 to 16. Larger negative values run from round(value - 1) up to 0;
        /// for example, -12.3 gives -13 to 0.
        /// </summary>
        private void LabelGridYAxisFirstPoint(double firstValue)
        {
            try
               {
                double increment = 0;
                double axisMin = 0;
                double axisMax = 0;
                if (firstValue < 0)
                {
                    axisMax = 0;
                    if (firstValue >= -1)
                    {
                        increment = 0.1;
                        axisMin = -1.0;
                    }
                    else
                    {
                        increment = 1;
                        axisMin = increment * Convert.ToInt32((firstValue - increment) / increment);
                    }
                }
                else
                {
                    if (firstValue <= 1)
                    {
                        increment = 0.1;
                        axisMin = 0.0;
                    }
                    else
                    {
                        increment = 1;
                        // A value up to 5 clamps the minimum to 0, and the zero check below then
                        // skips the rounding step.
                        axisMin = Math.Max(0, firstValue - 5);
                        if (axisMin != 0)
                        {
                            axisMin = increment * Convert.ToInt32((axisMin - increment) / increment);
                        }
                    }
                    axisMax = axisMin + increment * 10;
                }

                statusChart.ChartAreas[0].AxisY.Minimum = axisMin;
                statusChart.ChartAreas[0].AxisY.Maximum = axisMax;
                statusChart.ChartAreas[0].AxisY.MajorTickMark.Size = 10;
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }

        /// <summary>
        /// Maps a value range to a tick increment. Zero gives 1, and ranges between 0 and 1 go to
        /// CalculateLittleIncrement. Larger ranges are divided by ten until they are at most 375;
        /// an increment from 25 down to 0.1 is then chosen by band and multiplied back by the same
        /// power. Example: 2,400 becomes 240 with factor 10, which is over 150, so 20 * 10 = 200.
        /// </summary>
        private double CalculateIncrement(double range)
        {
            try
               {
                double inc = 0;
                double factor = 1;
                if (range == 0)
                {
                    return 1;
                }
                if (range > 0 && range < 1)
                {
                    inc = CalculateLittleIncrement(range);
                    return inc;
                }
                // The bands below assume the range is at most 375 after scaling; a negative range
                // skips this loop and every band, and ends at 0.1.
                while (range > 375)
                {
                    factor *= 10;
                    range /= 10;
                }
                if (range > 300)
                {
                    inc = 25;
                }
                else if (range > 150)
                {
                    inc = 20;
                }
                else if (range > 75)
                {
                    inc = 10;
                }
                else if (range > 30)
                {
                    inc = 5;
                }
                else if (range > 15)
                {
                    inc = 2;
                }
                else if (range > 5)
                {
                    inc = 1;
                }
                else if (range > 1)
                {
                    inc = 0.5;
                }
                else
                {
                    inc = 0.1;
                }

                inc *= factor;
                return inc;
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
            // Reached only after an exception has been reported, giving an increment of 0.
            return 0.0;
        }


        /// <summary>
        /// Handles ranges below 1. The range is multiplied by ten until it is at least 1, rounded,
        /// matched to 0.5, 0.25, 0.2 or 0.1, and divided by the same power. Example: 0.034 becomes
        /// 3.4 with factor 100, rounds to 3 and gives 0.1 / 100 = 0.001.
        /// </summary>
        private double CalculateLittleIncrement(double range)
        {
            try
               {
                double inc = 0;
                double factor = 1;
                if (range == 0)
                {
                    inc = 1;
                    return inc;
                }
                while (range < 1)
                {
                    factor *= 10;
                    range *= 10;
                }

                // Math.Round rounds halves to even by default, so 4.5 becomes 4 and takes the 0.2
                // band.
                range = Math.Round(range);

                if (range >= 7)
                {
                    inc = 0.5;
                }
                else if (range >= 5)
                {
                    inc = 0.25;
                }
                else if (range >= 4)
                {
                    inc = 0.2;
                }
                else
                {
                    inc = 0.1;
                }
                inc /= factor;

                return inc;
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
            return 0.0;
        }

        /// <summary>
        /// Appends (iteration, bestObj) to the green series; Plot passes the completed iteration
        /// count as X.
        /// </summary>
        protected void PlotFeasible(int iteration, double bestObj)
        {
            try
               {
                int count = _feasibleSeries.Points.Count;
                if (count == 1)
                {
                    _feasibleSeries.Points.AddXY(iteration, bestObj);
                }
                else
                {
                    _feasibleSeries.Points.AddXY(iteration, bestObj);
                }
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }

        /// <summary>
        /// The infeasible series is drawn as points while it is empty and as a line afterwards.
        /// InitPerformanceGraph seeds it with one point, so the count is 0 only after ClearControl
        /// has emptied it.
        /// </summary>
        protected void PlotInFeasible(int iteration, double bestObj)
        {
            try
               {
                int count = _infeasibleSeries.Points.Count;
                _infeasibleSeries.ChartType = count == 0 ? SeriesChartType.Point : SeriesChartType.Line;

                if (iteration == 1)
                {
                    _infeasibleSeries.Points.AddXY(iteration, bestObj);
                }
                else
                {
                    _infeasibleSeries.Points.AddXY(iteration, bestObj);
                }
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }

        /// <summary>
        /// Every iteration up to PLOTALL is plotted. Above it, only multiples of
        /// 10^(floor(log10(iteration)) - 2) are plotted, so 1,000 to 9,999 keep multiples of 10,
        /// and 10,000 to 99,999 keep multiples of 100.
        /// </summary>
        protected bool PlotThisIteration(int iteration)
        {
            double fraction = 0;
            int exp = 0;
            if (iteration <= PLOTALL)
            {
                return true;
            }

            fraction = Math.Log10(iteration);
            exp = Convert.ToInt32(Math.Floor(fraction)) - 2;
            if (exp > 0)
            {

                if (iteration % Convert.ToInt32(Math.Pow(10, exp)) == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Plots the best solution's objective value against the completed iteration count. A
        /// thinned-out iteration is still drawn when the best solution turns feasible after an
        /// infeasible last point, or improves in the active objective's direction over the last
        /// drawn value. Infinite engine values are ignored, the axes are rescaled, and the drawn
        /// point is remembered in _lastPlot.
        /// </summary>
        private void Plot()
        {
            try
               {
                int iteration = 0;
                double value = 0;
                bool feasible = false;
                bool checkX = false;
                bool plotLast = false;

                COptQuestSolution currSolution = m_opt.GetBestSolution();
                value = currSolution.GetObjectiveValue();
                iteration = m_opt.GetNumberofCompletedIterations();
                feasible = currSolution.IsFeasible();

                checkX = this.PlotThisIteration(iteration);
                plotLast = false;
                // Should we plot this iteration?  If not, check for special events
                if (!checkX)
                {
                    // Feasibility is checked before improvement, so a new feasible point is drawn
                    // even if its value is worse than the infeasible one before it.
                    if ((feasible) && (!_lastPlot.feasible))
                    {
                        checkX = true;
                        plotLast = true;
                    }
                    else if (_problem.ActiveObjective().Maximize)
                    {
                        if (value > _lastPlot.value)
                        {
                            checkX = true;
                            plotLast = true;
                        }
                    }
                    else if (value < _lastPlot.value)
                    {
                        checkX = true;
                        plotLast = true;
                    }
                }
                if (!checkX)
                {
                    return;
                }
                // The check comes after the thinning decision, and it returns before _lastPlot is
                // updated, so later comparisons still use the last finite point.
                if ((value == INFINITY) || (value == -INFINITY) || (value == OQINFINITY) || (value == -OQINFINITY))
                {
                    return;
                }

                // Iteration 1 sets the Y range from that single value; later points widen the
                // running minimum and maximum, and LabelGridYAxis only rescales when they leave
                // the current range.
                if (iteration == 1)
                {
                    _minObjValue = value;
                    _maxObjValue = value;
                    LabelGridYAxisFirstPoint(value);
                }
                else
                {
                    if (value < _minObjValue)
                    {
                        _minObjValue = value;
                    }
                    if (value > _maxObjValue)
                    {
                        _maxObjValue = value;
                    }
                    LabelGridYAxis(_minObjValue, _maxObjValue);
                }

                LabelGridXAxis();
                if (iteration > PLOTALL)
                {
                    // Adds the remembered value one iteration before a forced point, so the line
                    // stays flat until the change. Example: last drawn at 2,000 with value 5; a
                    // better value at 2,007 adds (2,006, 5) and then (2,007, new value). The
                    // skipped point goes to the series of the remembered point's feasibility.
                    if (plotLast && (_lastPlot.iteration < iteration - 1))
                    {
                        // Add last skipped point
                        if (_lastPlot.feasible)
                        {
                            PlotFeasible((iteration - 1), _lastPlot.value);
                        }
                        else
                        {
                            PlotInFeasible((iteration - 1), _lastPlot.value);
                        }
                    }
                }

                if (feasible)
                {
                    PlotFeasible(iteration, value);
                }
                else
                {
                    this.PlotInFeasible(iteration, value);
                }

                // Only drawn points are recorded, so the improvement and feasibility checks above
                // compare against what the chart shows.
                _lastPlot.feasible = feasible;
                _lastPlot.iteration = iteration;
                _lastPlot.value = value;
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }

        /// <summary>
        /// Writes the best solution into objective row 0 and the current solution into row 1. It
        /// formats each variable row's best and current values as integers or decimals according to
        /// IsInteger. When the constraint grid is visible, it also sets each constraint's status
        /// for the best solution. Finally it clears the grid selections.
        /// </summary>
        private void UpdateGrids()
        {
            try
               {
                System.Resources.ResourceManager resMgr = new System.Resources.ResourceManager(this.MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
                string feasible = "";
                OQDouble oqVal = null;
                DecisionVariable dv;
                Constraint cn;

                COptQuestSolution currSolution = m_opt.GetCurrentSolution();
                COptQuestSolution bestSolution = m_opt.GetBestSolution();
                DataRow dr;
                if (bestSolution.IsFeasible())
                {
                    feasible = resMgr.GetString("STR_FEASIBLE");
                }
                else
                {
                    feasible = resMgr.GetString("STR_INFEASIBLE");
                }
                // Rows 0 and 1 exist only after CreateObjectiveDataTable has run; before that, the
                // indexer throws and the exception is reported below.
                _ObjGridData.Rows[0][OBJ_STATUS] = feasible;

                if (currSolution.IsFeasible())
                {
                    feasible = resMgr.GetString("STR_FEASIBLE");
                }
                else
                {
                    feasible = resMgr.GetString("STR_INFEASIBLE");
                }
                _ObjGridData.Rows[1][OBJ_STATUS] = feasible;

                OQDouble objVal = new OQDouble((bestSolution.GetObjectiveValue()));
                _ObjGridData.Rows[0][OBJ_VALUECOL] = Convert.ToString((object)objVal);

                objVal = new OQDouble((currSolution.GetObjectiveValue()));
                _ObjGridData.Rows[1][OBJ_VALUECOL] = Convert.ToString((object)objVal);

                for (int index = 0; index < _VarGridData.Rows.Count; index++)
                {
                    dr = _VarGridData.Rows[index];
                    // The hidden tag column supplies the model object behind the row, so values
                    // are looked up by the variable's engine object rather than by its displayed
                    // name.
                    dv = (DecisionVariable)dr[VAR_TAGCOL];
                    OQDouble.DisplayType t;
                    if (dv.IsInteger)
                    {
                        t = OQDouble.DisplayType.DISPLAY_INTEGER;
                    }
                    else
                    {
                        t = OQDouble.DisplayType.DISPLAY_DOUBLE;
                    }

                    oqVal = new OQDouble((bestSolution.GetVariableValue(dv.OptQuestVar)), t);
                    dr[VAR_BESTCOL] = oqVal.ToString();

                    oqVal = new OQDouble((currSolution.GetVariableValue(dv.OptQuestVar)), t);
                    dr[VAR_CURRCOL] = oqVal.ToString();
                }

                // Constraint statuses are refreshed only while the grid is visible, so hidden rows
                // keep their previous text.
                if (this.ConstraintGrid.Visible)
                {
                    for (int index = 0; index < _ConstraintGridData.Rows.Count; index++)
                    {
                        dr = _ConstraintGridData.Rows[index];
                        cn = (Constraint)dr[CON_TAGCOL];
                        if (bestSolution.IsFeasible(cn.OptQuestConstraint))
                        {
                            this.Text = resMgr.GetString("STR_FEASIBLE");
                        }
                        else
                        {
                            this.Text = resMgr.GetString("STR_INFEASIBLE");
                        }
                        dr[CON_STATUSCOL] = this.Text;
                    }
                }
                // The name argument is not used by SelectCurrentRow; the call only clears the
                // current cell of each grid.
                SelectCurrentRow("");
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }

        /// <summary>
        /// Builds the status labels from the optimization state. When the run is complete, it shows
        /// the completion and termination text and the total iterations, and blanks the current
        /// values. While it runs, it shows the current iteration, the replication count when error
        /// control is on, and the best iteration.
        /// </summary>
        protected virtual void SetStatus()
        {
            System.Resources.ResourceManager resMgr = new System.Resources.ResourceManager(this.MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

            int replication;
            int minimumReplication;

            COptQuestSolution currSolution = null;
            COptQuestSolution bestSolution = null;
            try
               {
                if (m_opt.OptimizationState == Optimization.OptState.OPT_COMPLETE)
                {
                    LblOptStatus.Visible = true;
                    LblOptStatus.Text = resMgr.GetString("STR_OPTCOMPLETE");
                    // Termination text is appended only when it is non-empty.
                    if (m_opt.TerminationText != null && m_opt.TerminationText.Length > 0)
                    {
                        LblOptStatus.Text += " " + m_opt.TerminationText;
                    }
                    StatusLbl.Text = resMgr.GetString("STR_TOTALITERATIONS") + m_opt.GetNumberofCompletedIterations().ToString();
                    this.ClearCurrentValues();
                }
                else
                {
                    LblOptStatus.Visible = true;
                    LblOptStatus.Text = resMgr.GetString("STR_OPTRUNNING");
                }

                // These checks follow the complete-or-running branch above, so LblOptStatus is set
                // before StatusLbl in every state.
                if (m_opt.OptimizationState == Optimization.OptState.OPT_DEFINING)
                {
                    StatusLbl.Text = resMgr.GetString("STR_DEFINING");
                    StatusLbl.Visible = true;
                }

                else if (m_opt.OptimizationState == Optimization.OptState.OPT_ENGINITIALIZING)
                {
                    StatusLbl.Text = resMgr.GetString("STR_INITIALIZING");
                }

                else if (m_opt.OptimizationState == Optimization.OptState.OPT_RUNNING)
                {
                    currSolution = m_opt.GetCurrentSolution();
                    bestSolution = m_opt.GetBestSolution();
                    replication = currSolution.GetReplication();
                    minimumReplication = m_opt.GetMinimumReplications();
                    StatusLbl.Text = resMgr.GetString("STR_RUNNINGSIM") + " " + currSolution.GetIteration().ToString() + "\r\n";
                    // Both sides are cast to int, so the enum values are compared by number.
                    if ((int)_problem.Options.ErrorControl != (int)Options.ErrorControlType.NONE)
                    {
                        // Up to the minimum, the line reads as replication n of minimum, such as 2
                        // of 5; beyond it, only n is shown.
                        if (replication <= minimumReplication)
                        {
                            StatusLbl.Text += resMgr.GetString("STR_REPLICATION") + " " + replication.ToString() + " of " + minimumReplication.ToString();
                        }
                        else
                        {
                            StatusLbl.Text += resMgr.GetString("STR_REPLICATION") + " " + replication.ToString();
                        }
                    }

                    // Update Best Solution text if optimization isn't completed
                    if (_problem.Options.RunSuggestedSolutions)
                    {
                        BestIterationLbl.Text = resMgr.GetString("STR_USERSOLUTIONS");
                    }
                    else if (bestSolution != null)
                    {
                        BestIterationLbl.Text = resMgr.GetString("STR_BESTSIMULATION") + " " + bestSolution.GetIteration().ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }

        /// <summary>
        /// Registered as the engine's display callback by the Opt setter. DoEvents between the
        /// steps lets pending window messages run, so the control repaints during a long run. Plot
        /// comes before UpdateGrids, and SetStatus comes last.
        /// </summary>
        public void MyUpdateDisplay()
        {
            Application.DoEvents();
            this.Plot();											// Plot the objectives
            Application.DoEvents();

            this.UpdateGrids();										// Update data grids
            Application.DoEvents();

            this.SetStatus();													// Update the status Message	

            // A stop requested by the user is passed to the engine here, and the flag is reset so
            // the request is handled only once.
            if (m_opt.UserStoppedOpt)
            {
                m_opt.StopOptimization();
                m_opt.UserStoppedOpt = false;
            }
        }

        /// <summary>
        /// Registered as the engine's status callback; it refreshes only the labels, without
        /// plotting or touching the grids.
        /// </summary>
        public void MyUpdateStatus()
        {
            this.SetStatus();
        }

        /// <summary>
        /// Virtual, so a derived form can add its own setup. It caches the infeasible text used by
        /// cell painting and hides the run status label until SetStatus shows it.
        /// </summary>
        protected virtual void InitForm()
        {
            try
               {
                System.Resources.ResourceManager resMgr = new System.Resources.ResourceManager(this.MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
                m_strInfeasible = resMgr.GetString("STR_INFEASIBLE");
                LblOptStatus.Visible = false;
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }

        /// <summary>
        /// Order matters: InitForm must cache the infeasible text before painting, and the grids
        /// and chart read _problem. The parent form is cast to OptimizationEditor for its
        /// ChildSize, so a different parent throws an InvalidCastException here.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            this.InitForm();
            OptimizationEditor editor = (OptimizationEditor)this.ParentForm;
            this.Size = editor.ChildSize;
            this.InitializeGrids();
            this.InitPerformanceGraph();
            this.ResizeForm(editor.ChildSize);
        }
        #endregion

        #region Public Interface

        /// <summary>
        /// Part of the resizable-form interface; only the size is set, and docked and anchored
        /// children follow it.
        /// </summary>
        public void ResizeForm(System.Drawing.Size size)
        {
            this.Size = size;
        }
        #endregion

        #region Private Interface
        /// <summary>
        /// Walks the included decision variables, output variables and constraints, and shows a
        /// message box for each one whose engine object is null.
        /// </summary>
        private void DumpProblem()
        {
            try
               {
                string sAssignLoc;
                foreach (DecisionVariable dv in _problem.DecisionVars)
                {
                    if (dv.Included)
                    {
                        if (dv.OptQuestVar == null)
                        {
                            sAssignLoc = "OptQuestVar is null for variable " + dv.Name;
                            MessageBox.Show(sAssignLoc, "Debug Info from DumpProblem",
                                           MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        else
                        {
                            sAssignLoc = dv.OptQuestVar.GetName();
                        }
                    }
                }
                foreach (OutputVariable ov in _problem.OutputVars)
                {
                    if (ov.Included)
                    {
                        if (ov.OptQuestVar == null)
                        {
                            sAssignLoc = "OptQuestVar is null for output variable " + ov.Name;
                            MessageBox.Show(sAssignLoc, "Debug Info from DumpProblem",
                                           MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        else
                        {
                            sAssignLoc = ((COptQuestVariable)ov.OptQuestVar).GetName();
                        }
                    }

                }
                foreach (Constraint cn in _problem.Constraints)
                {
                    if (cn.Included)
                    {
                        if (cn.OptQuestConstraint == null)
                        {
                            sAssignLoc = "OptQuestConstraint is null for constraint " + cn.Name;
                            MessageBox.Show(sAssignLoc, "Debug Info from DumpProblem",
                                           MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        else
                        {
                            sAssignLoc = cn.OptQuestConstraint.GetName();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }

        /// <summary>
        /// Blanks every column after the label in objective row 1, and the current column of every
        /// variable row. A single space is written, the same placeholder the create methods use for
        /// empty cells.
        /// </summary>
        private void ClearCurrentValues()
        {
            int j;// To count the number of variables, decision or output
            DataRow dr;
            // Clear the current value row in the objective grid
            dr = _ObjGridData.Rows[1];
            for (j = 1; j < _ObjGridData.Columns.Count; j++)
            {
                dr[j] = " ";
            }
            // Clear the current value column in the variables grid
            int i = 0;
            for (i = 0; i < _VarGridData.Rows.Count; i++)
            {
                dr = _VarGridData.Rows[i];
                dr[VAR_CURRCOL] = " ";
            }
        }

        /// <summary>
        /// Builds the three-column objective table and binds it to ObjectiveGrid. Its two rows are
        /// added in best-then-current order to match OBJROWBEST and OBJROWCURR. The value cells
        /// start null until UpdateGrids fills them.
        /// </summary>
        private void CreateObjectiveDataTable()
        {
            try
               {
                System.Resources.ResourceManager resMgr = new System.Resources.ResourceManager(this.MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
                DataColumn dc;
                _ObjGridData = new DataTable("Objective");
                // The label column gets a header of spaces, so its header shows no text.
                dc = new DataColumn("   ", System.Type.GetType("System.String"));
                _ObjGridData.Columns.Add(dc); 
                dc = new DataColumn(resMgr.GetString("STR_OBJVALUE"), System.Type.GetType("System.String"));
                _ObjGridData.Columns.Add(dc);
                dc = new DataColumn(resMgr.GetString("STR_STATUS"), System.Type.GetType("System.String"));
                _ObjGridData.Columns.Add(dc);

                this.ObjectiveGrid.DataSource = this._ObjGridData;

                DataRow dr;
                dr = _ObjGridData.NewRow();
                dr[OBJ_BLANKCOL] = resMgr.GetString("STR_BESTVALUE");
                dr[OBJ_STATUS] = " ";
                _ObjGridData.Rows.Add(dr);
                dr = _ObjGridData.NewRow();
                dr[OBJ_BLANKCOL] = resMgr.GetString("STR_CURRENTVALUE");
                dr[OBJ_STATUS] = " ";
                _ObjGridData.Rows.Add(dr);

                // The grid selects its first row on binding; this clears that highlight.
                if (ObjectiveGrid.Rows.Count > 0)
                {
                    ObjectiveGrid.Rows[0].Selected = false;
                }
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }
        /// <summary>
        /// Builds the variables table and binds it to VariablesGrid, adding one row per included
        /// decision variable in the problem's order, with the variable object in the tag column.
        /// </summary>
        private void CreateVariablesDataTable()
        {
            try
               {
                System.Resources.ResourceManager resMgr = new System.Resources.ResourceManager(this.MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

                DataColumn dc;
                _VarGridData = new DataTable("ProjectList");
                dc = new DataColumn(resMgr.GetString("STR_VARNAME"), System.Type.GetType("System.String"));
                _VarGridData.Columns.Add(dc);
                dc = new DataColumn(resMgr.GetString("STR_BESTVALUE"), System.Type.GetType("System.String"));
                _VarGridData.Columns.Add(dc);
                dc = new DataColumn(resMgr.GetString("STR_CURRENTVALUE"), System.Type.GetType("System.String"));
                _VarGridData.Columns.Add(dc);
                dc = new DataColumn("Internal Tag", System.Type.GetType("System.Object"));
                _VarGridData.Columns.Add(dc);

                VariablesGrid.DataSource = this._VarGridData;
                // The grid creates its columns only once DataSource is set, so hiding the tag
                // column must follow the binding.
                VariablesGrid.Columns[VAR_TAGCOL].Visible = false;

                DataRow dr;
                foreach (DecisionVariable dv in _problem.DecisionVars)
                {
                    if (dv.Included)
                    {
                        dr = _VarGridData.NewRow();
                        dr[VAR_NAMECOL] = dv.Name;
                        dr[VAR_BESTCOL] = " ";
                        dr[VAR_CURRCOL] = " ";
                        dr[VAR_TAGCOL] = dv;
                        _VarGridData.Rows.Add(dr);
                    }
                }
                VaribleGridCaption.Text = resMgr.GetString("STR_VARIABLES");

                if (VariablesGrid.Rows.Count > 0)
                {
                    VariablesGrid.Rows[0].Selected = false;
                }
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }

        /// <summary>
        /// Builds the constraints table and binds it to ConstraintGrid, adding one row per included
        /// constraint, with its linear or nonlinear type and the constraint object in the tag
        /// column.
        /// </summary>
        private void CreateConstraintDataTable()
        {
            try
               {

                System.Resources.ResourceManager resMgr = new System.Resources.ResourceManager(this.MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

                int numConstraints = _problem.ConstraintCount();

                DataColumn dc;
                _ConstraintGridData = new DataTable("Constraint");

                dc = new DataColumn(resMgr.GetString("STR_CONSTRAINTNAME"), System.Type.GetType("System.String"));
                _ConstraintGridData.Columns.Add(dc);
                dc = new DataColumn(resMgr.GetString("STR_TYPE"), System.Type.GetType("System.String"));
                _ConstraintGridData.Columns.Add(dc);
                dc = new DataColumn(resMgr.GetString("STR_STATUS"), System.Type.GetType("System.String"));
                _ConstraintGridData.Columns.Add(dc);
                dc = new DataColumn("Internal Tag", System.Type.GetType("System.Object"));
                _ConstraintGridData.Columns.Add(dc);

                this.ConstraintGrid.DataSource = this._ConstraintGridData;
                ConstraintGrid.Columns[CON_TAGCOL].Visible = false;

                DataRow dr;
                foreach (Constraint cn in _problem.Constraints)
                {
                    if (cn.Included)
                    {
                        dr = _ConstraintGridData.NewRow();
                        dr[CON_NAMECOL] = cn.Name;
                        if (cn.LinearExpression == true)
                        {
                            dr[CON_LINEARCOL] = resMgr.GetString("STR_LINEAR");
                        }
                        else
                        {
                            dr[CON_LINEARCOL] = resMgr.GetString("STR_NONLINEAR");
                        }
                        dr[CON_TAGCOL] = cn;
                        dr[CON_STATUSCOL] = " ";
                        _ConstraintGridData.Rows.Add(dr);
                    }
                }
                ConstraintGridCaption.Text = resMgr.GetString("STR_CONSTRAINTS");

                if (ConstraintGrid.Rows.Count > 0)
                {
                    ConstraintGrid.Rows[0].Selected = false;
                }
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }

        /// <summary>
        /// Creates the objective, constraint and variable tables in that order. Each create method
        /// reports its own errors, so a failure in one does not stop the others.
        /// </summary>
        private void InitializeGrids()
        {
            try
               {
                this.CreateObjectiveDataTable();
                this.CreateConstraintDataTable();
                this.CreateVariablesDataTable();
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }
        #endregion

        #region Public Accessors
        /// <summary>
        /// Plain setter; loadData and RefreshControl assign through it, and the tables are only
        /// rebuilt by OnLoad or the refresh helpers.
        /// </summary>
        public ProblemDefinition Problem
        {
            get
            {
                return this._problem;
            }
            set
            {
                this._problem = (value);
            }
        }
        /// <summary>
        /// Assigning registers MyUpdateDisplay and MyUpdateStatus as the engine's display and
        /// status callbacks. A null value throws when the first callback is assigned.
        /// </summary>
        public Optimization Opt
        {
            get
            {
                return m_opt;
            }
            set
            {

                SolutionForm_UpdateDisplay update = new SolutionForm_UpdateDisplay(MyUpdateDisplay);
                SolutionForm_UpdateStatus status = new SolutionForm_UpdateStatus(MyUpdateStatus);
                m_opt = value;
                m_opt.DisplaySubroutine = update;
                m_opt.StatusSubroutine = status;
            }
        }

        /// <summary>
        /// Registers the same callbacks on the given object without storing it in m_opt, so the
        /// callbacks still read whatever m_opt holds.
        /// </summary>
        public void TestFunction(Optimization val)
        {
            SolutionForm_UpdateDisplay update = new SolutionForm_UpdateDisplay(MyUpdateDisplay);
            SolutionForm_UpdateStatus status = new SolutionForm_UpdateStatus(MyUpdateStatus);
            val.DisplaySubroutine = update;
            val.StatusSubroutine = status;
        }

        /// <summary>
        /// Base name of the resource set used by every ResourceManager in this control; derived
        /// classes can override it to supply their own strings.
        /// </summary>
        protected virtual string MyStrings
        {
            get
            {
                return "ELDENIA.Arena.UI.Localization.VisOptQuest.ArenaSolutionControlStrings";
            }
        }
        #endregion

        #region IProblem implementation
        #endregion

        #region IPrintable implementation
        public void Activate()
        {
            //*** Do nothing
        }

        public virtual void Print()
        {
            //*** Do nothing
            //*** The derived classes should implement the print content
        }
        #endregion

        #region ISolutionForm implementation

        /// <summary>
        /// Removes every point, including the seeds added at load time, so the next infeasible
        /// point is drawn in point style. The axis ranges and _lastPlot are left as they were.
        /// </summary>
        public void ClearControl()
        {
            if (_feasibleSeries != null)
            {
                _feasibleSeries.Points.Clear();
            }
            if (_infeasibleSeries != null)
            {
                _infeasibleSeries.Points.Clear();
            }
        }

        /// <summary>
        /// Rebuilds Problem.BestSolutions from the engine's ranked solutions, asking for ranks 1, 2
        /// and so on. It stops at the first null or after as many entries as completed iterations.
        /// Each entry stores the iteration, the objective rounded to six places, the feasibility
        /// text, the included decision variables and its rank.
        /// </summary>
        public void SetBestSolutionsValue()
        {
            if (m_opt == null)
            {
                return;
            }
            string feasible;

            System.Resources.ResourceManager resMgr = new System.Resources.ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

            try
               {
                this.Problem.BestSolutions.Clear();

                int completeIterations = m_opt.GetNumberofCompletedIterations();
                for (int index = 0; index < completeIterations; index++)
                {
                    COptQuestSolution best = m_opt.GetNthBestSolution(index + 1);
                    if (best == null)
                    {
                        // No more solutions
                        break;
                    }
                    // Otherwise, initialize the next solution
                    BestSolution bs = this.Problem.AddBestSolution();

                    bs.strSimulation = best.GetIteration().ToString();
                    OQDouble oqObj = new OQDouble((best.GetObjectiveValue()));
                    // Rounded to six decimal places before formatting, so a value like 12.3456789
                    // is stored as 12.345679.
                    bs.strObjectValue = oqObj.RoundToNPlaces(6).ToString();

                    if (best.IsFeasible())
                    {
                        feasible = resMgr.GetString("STR_FEASIBLE");
                    }
                    else
                    {
                        feasible = resMgr.GetString("STR_INFEASIBLE");
                    }
                    bs.strStatus = feasible;

                    foreach (DecisionVariable dv in _problem.DecisionVars)
                    {
                        if (dv.Included)
                        {
                            dv.OptVal = best.GetVariableValue(dv.OptQuestVar);
                            bs.m_listDecVar.Add(dv);
                        }
                    }
                    bs.strSolution = (index + 1).ToString();
                }
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }

        /// <summary>
        /// Fills the refine settings from the finished run. The number of best solutions to rerun
        /// and to rank is the smaller of the view limit and the completed iterations; for a view
        /// limit of 5 after 200 iterations, both are 5. The maximum replications are the engine's
        /// maximum plus NUMTICKS, and the probability text is fixed.
        /// </summary>
        public void SetRefineDefaults()
        {
            if (m_opt == null)
            {
                return;
            }
            try
               {
                int runLimit = Math.Min(this.Problem.Options.ViewLimited, m_opt.GetNumberofCompletedIterations());

                this.Problem.RefineSolutions.iNumberofCompletedIterations = m_opt.GetNumberofCompletedIterations();
                this.Problem.RefineSolutions.strBest_RunMore = runLimit.ToString();
                this.Problem.RefineSolutions.strProbability = "95%";
                this.Problem.RefineSolutions.strBest_RunRank = runLimit.ToString();
                this.Problem.RefineSolutions.strMax = (m_opt.GetMaximumReplications() + NUMTICKS).ToString();

                // Calculate indifference zone from best two objectives
                double indifference = DefaultIndifferenceZone();
                // Indifference values below 1 get six decimals and larger ones get two, so 0.0042
                // becomes 0.004200 and 3.5 becomes 3.50.
                if (indifference < 1)
                {
                    this.Problem.RefineSolutions.strIndifference = indifference.ToString("F6");
                }
                else
                {
                    this.Problem.RefineSolutions.strIndifference = indifference.ToString("F2");
                }

            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }

        /// <summary>
        /// Takes 10 percent of the gap between the two best objectives; for 120 and 100 this gives
        /// 2. With equal values it falls back to 1 percent of the best, so 50 and 50 give 0.5. When
        /// neither is positive, when fewer than two solutions exist, or after an error, it returns
        /// 0.00001.
        /// </summary>
        private double DefaultIndifferenceZone()
        {
            try
               {
                double objVal1, objVal2, diff;
                // Get values of the best two solutions
                COptQuestSolution s1 = m_opt.GetNthBestSolution(1);
                COptQuestSolution s2 = m_opt.GetNthBestSolution(2);
                if ((s1 != null) && (s2 != null))
                {
                    objVal1 = s1.GetObjectiveValue();
                    objVal2 = s2.GetObjectiveValue();
                    diff = Math.Abs(objVal1 - objVal2) * 0.10;		// 10% of the difference
                    if (diff > 0)
                        return diff;
                    else
                    {
                        diff = objVal1 * 0.01;							// 1% of the best value
                        if (diff > 0)
                            return diff;
                    }
                }
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
            // return some reasonable but small indifference zone
            return 0.00001;	// For some reason, the engine is not giving me a non-zero indifference value
        }
        #endregion

        #region  Protected Interface
        /// <summary>
        /// Brings the variables table in line with the problem: rows are added for newly included
        /// variables, and rows of excluded ones are removed. Existing rows keep their values.
        /// </summary>
        private void RefreshVariableTable()
        {
            this.AddVariableTable();
            this.RemoveExcludedVariableRows();
            if (VariablesGrid.Rows.Count > 0)
            {
                VariablesGrid.Rows[0].Selected = false;
            }
        }
        /// <summary>
        /// Same as the variable refresh, for the constraints table.
        /// </summary>
        private void RefreshConstrainTable()
        {
            this.AddConstrainTable();
            this.RemoveExcludedConstraintRows();
            if (ConstraintGrid.Rows.Count > 0)
            {
                ConstraintGrid.Rows[0].Selected = false;
            }
        }

        /// <summary>
        /// New rows are appended at the end, so a newly included variable appears after the
        /// existing ones whatever its position in the problem.
        /// </summary>
        private void AddVariableTable()
        {
            DataRow dr;
            foreach (DecisionVariable dv in _problem.DecisionVars)
            {
                // IsVariableRowMissing returns true when the variable has no row yet, so only missing
                // rows are added.
                if (dv.Included && this.IsVariableRowMissing(dv))
                {

                    dr = _VarGridData.NewRow();
                    dr[VAR_NAMECOL] = dv.Name;
                    dr[VAR_BESTCOL] = " ";
                    dr[VAR_CURRCOL] = " ";
                    dr[VAR_TAGCOL] = dv;
                    _VarGridData.Rows.Add(dr);
                }
            }
        }

        /// <summary>
        /// Mirrors AddVariableTable for constraints, filling the type column from LinearExpression.
        /// </summary>
        private void AddConstrainTable()
        {

            DataRow dr;
            System.Resources.ResourceManager resMgr = new System.Resources.ResourceManager(this.MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
            foreach (Constraint cn in _problem.Constraints)
            {
                if (cn.Included && this.IsConstraintRowMissing(cn))
                {
                    dr = _ConstraintGridData.NewRow();
                    dr[CON_NAMECOL] = cn.Name;
                    if (cn.LinearExpression == true)
                    {
                        dr[CON_LINEARCOL] = resMgr.GetString("STR_LINEAR");
                    }
                    else
                    {
                        dr[CON_LINEARCOL] = resMgr.GetString("STR_NONLINEAR");
                    }
                    dr[CON_TAGCOL] = cn;
                    dr[CON_STATUSCOL] = " ";
                    _ConstraintGridData.Rows.Add(dr);
                }
            }
        }
        #endregion

        #region  Private Interface

        /// <summary>
        /// Compares by reference through object casts, so a different instance with equal contents
        /// counts as missing and gets its own row.
        /// </summary>
        private bool IsVariableRowMissing(DecisionVariable dv)
        {
            DecisionVariable tmpDV;
            foreach (DataRow drnew in _VarGridData.Rows)
            {
                tmpDV = ((DecisionVariable)drnew[VAR_TAGCOL]);
                if ((object)tmpDV == (object)dv)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Walks backward so that RemoveAt does not shift rows that have not been visited yet.
        /// </summary>
        private void RemoveExcludedVariableRows()
        {
            if (_VarGridData == null)
            {
                return;
            }

            for (int n = _VarGridData.Rows.Count - 1; n >= 0; n--)
            {
                DecisionVariable tmpDV = ((DecisionVariable)_VarGridData.Rows[n][VAR_TAGCOL]);
                if (tmpDV.Included == false)
                {
                    _VarGridData.Rows.RemoveAt(n);
                }
            }
        }

        /// <summary>
        /// Reference comparison, as in IsVariableRowMissing.
        /// </summary>
        private bool IsConstraintRowMissing(Constraint cn)
        {
            Constraint tmpCn;
            foreach (DataRow drnew in _ConstraintGridData.Rows)
            {
                tmpCn = ((Constraint)drnew[CON_TAGCOL]);
                if ((object)tmpCn == (object)cn)
                {
                    return false;
                }

            }
            return true;
        }

        /// <summary>
        /// Backward walk for the same reason as in RemoveExcludedVariableRows.
        /// </summary>
        private void RemoveExcludedConstraintRows()
        {
            if (_ConstraintGridData == null)
            {
                return;
            }
            for (int n = _ConstraintGridData.Rows.Count - 1; n >= 0; n--)
            {
                Constraint tmpCn = (Constraint)_ConstraintGridData.Rows[n][CON_TAGCOL];
                if (tmpCn.Included == false)
                {
                    _ConstraintGridData.Rows.RemoveAt(n);
                }
            }
        }

        #endregion

        #region IOptSolutionForm override functions
        /// <summary>
        /// Takes the problem when the data is a ProblemDefinition, and otherwise keeps the current
        /// one. It then captions the objective grid with the active objective's direction,
        /// defaulting to maximize when there is no active objective. A null _problem throws here.
        /// </summary>
        public override void loadData(object data)
        {
            // Get data from problem structure
            if (data is ProblemDefinition)
            {
                Problem = (ProblemDefinition)data;
            }
            System.Resources.ResourceManager resMgr = new System.Resources.ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
            string s = resMgr.GetString("STR_MAXIMIZE");
            if (_problem.ActiveObjective() != null)
            {
                if (_problem.ActiveObjective().Maximize)
                {
                    s = resMgr.GetString("STR_MAXIMIZE");
                }
                else
                {
                    s = resMgr.GetString("STR_MINIMIZE");
                }
            }

            ObjectiveGridCaption.Text = s;
        }

        /// <summary>
        /// Acts only when the active editor window is an OptimizationEditor with a problem;
        /// otherwise the grids are left unchanged.
        /// </summary>
        public override void RefreshControl()
        {
            // Reload the model data to the existing parameter and data lists
            EditorWindow edWin = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            // Protect against Active Editor is not the OptimizationDocument Editor 
            if (edWin != null && edWin is OptimizationEditor && ((OptimizationEditor)edWin).OptProblem != null)
            {
                Problem = ((OptimizationEditor)edWin).OptProblem;
                this.RefreshVariableTable();
                this.RefreshConstrainTable();
            }
        }
        #endregion

        #region Control Handle Events


        private void ObjectiveGrid_CellStyleChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// Any objective cell whose text equals the cached infeasible text is painted tomato,
        /// whichever column it is in.
        /// </summary>
        private void ObjectiveGrid_CellPainting(object sender, System.Windows.Forms.DataGridViewCellPaintingEventArgs e)
        {
            if (e.Value != null && string.Compare(e.Value.ToString(), m_strInfeasible) == 0)
            {
                e.CellStyle.BackColor = System.Drawing.Color.Tomato;
                e.CellStyle.ForeColor = System.Drawing.Color.Black;
            }
        }

        /// <summary>
        /// Cancelling every edit keeps the three grids read-only.
        /// </summary>
        private void ObjectiveGrid_CellBeginEdit(object sender, System.Windows.Forms.DataGridViewCellCancelEventArgs e)
        {
            e.Cancel = true;
        }

        private void VariablesGrid_CellBeginEdit(object sender, System.Windows.Forms.DataGridViewCellCancelEventArgs e)
        {
            e.Cancel = true;
        }

        private void ConstraintGrid_CellBeginEdit(object sender, System.Windows.Forms.DataGridViewCellCancelEventArgs e)
        {
            e.Cancel = true;
        }

        #endregion

        /// <summary>
        /// Delete is marked handled only when a row is selected, so the key does nothing there.
        /// </summary>
        private void ObjectiveGrid_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Delete) && (ObjectiveGrid.SelectedRows.Count != 0))
            {
                e.Handled = true;
            }
        }

        private void VariablesGrid_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Delete) && (VariablesGrid.SelectedRows.Count != 0))
            {
                e.Handled = true;
            }
        }

        private void ConstraintGrid_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Delete) && (ConstraintGrid.SelectedRows.Count != 0))
            {
                e.Handled = true;
            }
        }


        /// <summary>
        /// On a click over a data point, the clicked series' tooltip is set to that point's
        /// iteration and value. The tooltip belongs to the whole series, so it shows the last
        /// clicked point until another point is clicked.
        /// </summary>
        private void statusChart_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            HitTestResult result = new HitTestResult();
            result = statusChart.HitTest(e.X, e.Y);
            if (result.Series != null)
                if (result.PointIndex >= 0 && result.PointIndex < result.Series.Points.Count)
                {
                    OQDouble oqX = new OQDouble(result.Series.Points[result.PointIndex].XValue);
                    OQDouble oqY = new OQDouble(result.Series.Points[result.PointIndex].YValues[0]);
                    result.Series.ToolTip = "Iteration "
                    + Convert.ToString(oqX) + " = "
                    + Convert.ToString(oqY);
                }
        }

        /// <summary>
        /// The name argument is ignored; each grid only drops the selection of its first cell and
        /// its current cell, which removes the highlight after a data refresh.
        /// </summary>
        public override void SelectCurrentRow(String sName)
        {
            if(ConstraintGrid.Rows.Count>0)
               {
               ConstraintGrid.Rows[0].Cells[0].Selected = false;
               ConstraintGrid.CurrentCell = null;
               }
            if(VariablesGrid.Rows.Count>0)
               {
               VariablesGrid.Rows[0].Cells[0].Selected = false;
               VariablesGrid.CurrentCell = null;
               }
            if(ObjectiveGrid.Rows.Count>0)
               {
               ObjectiveGrid.Rows[0].Cells[0].Selected = false;
               ObjectiveGrid.CurrentCell = null;
               }
        }

        protected enum GridLines { None, MinorGrid, MajorGrid, Both }

        /// <summary>
        /// Applies the same major and minor grid setting to both axes of the first chart area; any
        /// other value leaves the grid lines unchanged.
        /// </summary>
        protected void SetAxisGridLines(Chart chart, GridLines value)
        {
            Axis axis;

            axis = chart.ChartAreas[0].AxisX;
            switch (value)
            {
                case GridLines.None:
                    axis.MajorGrid.Enabled = false;
                    axis.MinorGrid.Enabled = false;
                    break;
                case GridLines.MinorGrid:
                    axis.MajorGrid.Enabled = false;
                    axis.MinorGrid.Enabled = true;
                    break;
                case GridLines.MajorGrid:
                    axis.MajorGrid.Enabled = true;
                    axis.MinorGrid.Enabled = false;
                    break;
                case GridLines.Both:
                    axis.MajorGrid.Enabled = true;
                    axis.MinorGrid.Enabled = true;
                    break;
            }
            axis = chart.ChartAreas[0].AxisY;
            switch (value)
            {
                case GridLines.None:
                    axis.MajorGrid.Enabled = false;
                    axis.MinorGrid.Enabled = false;
                    break;
                case GridLines.MinorGrid:
                    axis.MajorGrid.Enabled = false;
                    axis.MinorGrid.Enabled = true;
                    break;
                case GridLines.MajorGrid:
                    axis.MajorGrid.Enabled = true;
                    axis.MinorGrid.Enabled = false;
                    break;
                case GridLines.Both:
                    axis.MajorGrid.Enabled = true;
                    axis.MinorGrid.Enabled = true;
                    break;
            }
        }
    }
}
