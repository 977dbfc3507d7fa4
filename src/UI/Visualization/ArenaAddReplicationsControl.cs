/*
 * Lists the best optimization solutions that are being re-run with extra replications, and updates
 * their rows as results arrive. loadData takes the optimization from the active
 * OptimizationEditor, registers MyUpdateDisplay as its replication display callback, and sets how
 * many solutions to list. OnLoad then builds and binds a table with one row per ranked solution,
 * each keyed by the solution's iteration in a hidden tag column. Each callback finds that row by
 * the current solution's iteration and writes the new replication count, objective and confidence.
 * ReplicationsComplete marks the end of the run in the status label.
 */
#region Using directives

using System;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using com.opttek.optquest;

#endregion

namespace ELDENIA.Arena.UI.Visualization
{
   public class ArenaAddReplicationsControl : ArenaOptControlBase, ControlForm, IAddReplicationsForm, IResizableForm, IPrintable
   {
      /// <summary>
      /// Optimization whose solutions are shown; set by the constructor and replaced by loadData
      /// with the active editor's Opt.
      /// </summary>
      private ELDENIA.Arena.UI.Visualization.Optimization m_opt;
      private System.ComponentModel.IContainer components;
      private System.Windows.Forms.Panel panel1;
      internal System.Windows.Forms.Label LblStatus;
      internal System.Windows.Forms.Label LblTitle;
      private System.Windows.Forms.Panel panel2;
      protected System.Windows.Forms.Label ReplicationSummary;
      private System.Windows.Forms.Panel panel3;
      protected System.Windows.Forms.DataGridView ReplicationGrid;
      /// <summary>
      /// Table bound to ReplicationGrid; rebuilt by each CreateReplicationsDataTable call rather
      /// than reused.
      /// </summary>
      protected System.Data.DataTable m_GridData;

      public ArenaAddReplicationsControl(ELDENIA.Arena.UI.Visualization.Optimization opt)
      {
         // This call is required by the Windows.Forms Designer.
         InitializeComponent();

         // Localized texts replace the designer's default label captions.
         LblStatus.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Running");
         LblTitle.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaAddReplicationsControl.LblTitle.Text");
         ReplicationSummary.Text = ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaAddReplicationsControl.ReplicationSummary.Text");

         m_opt = opt;
      }


      private void ReplicationGrid_FetchCellStyle(object sender, System.Windows.Forms.DataGridViewCellPaintingEventArgs e)
      {
         try
         {
            string CellSolution;
            ResourceManager LocRM = new ResourceManager(MyStrings, ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceAssembly);

            if (e.ColumnIndex == StatusColumn)
            {
               CellSolution = System.Convert.ToString(ReplicationGrid.CurrentRow.Cells[StatusColumn].Value);
               if (string.Compare(CellSolution, LocRM.GetString("STR_INFEASIBLE")) == 0)
               {
                  e.CellStyle.BackColor = Color.Tomato;
                  e.CellStyle.ForeColor = Color.Black;
               }
            }
            else if (m_opt.GetObjective().GetReplicationConfidenceType() > 0)
            {
               CellSolution = System.Convert.ToString(ReplicationGrid.CurrentRow.Cells[ConfidenceColumn].Value);
               if (string.Compare(CellSolution, LocRM.GetString("STR_NOTMETCONFIDENCE")) == 0)
               {
                  e.CellStyle.BackColor = Color.Yellow;
                  e.CellStyle.ForeColor = Color.Black;
               }
            }
         }
         catch (Exception ex)
         {
            OptQuestEx.ShowException(ex);
         }
      }

      protected virtual string MyStrings
      {
         get
         {
            return "ELDENIA.Arena.UI.Localization.VisOptQuest.ArenaAddReplicationsControlStrings";
         }
      }

      /// <summary>
      /// Column indexes are used both on DataRow cells and on grid columns, so they are valid only
      /// while CreateReplicationsDataTable adds its columns in this same order, 0 to 6.
      /// </summary>
      protected int SimulationColumn
      {
         get
         {
            return 0;
         }
      }

      protected int OriginalObjectiveColumn
      {
         get
         {
            return 1;
         }
      }

      protected int NewObjectiveColumn
      {
         get
         {
            return 2;
         }
      }

      protected int ReplicationCountColumn
      {
         get
         {
            return 3;
         }
      }

      protected int StatusColumn
      {
         get
         {
            return 4;
         }
      }

      protected int ConfidenceColumn
      {
         get
         {
            return 5;
         }
      }

      /// <summary>
      /// The tag column holds the solution's iteration and is hidden. FindSolutionInGrid and
      /// SelectRow use it as the row key, so a solution from iteration 42 gets 42 here, and later
      /// updates for iteration 42 land on that row.
      /// </summary>
      protected int TagColumn
      {
         get
         {
            return 6;
         }
      }

      /// <summary>
      /// Column headers come from the localized strings, except the tag column, which has a fixed
      /// name.
      /// </summary>
      protected virtual void CreateReplicationsDataTable()
      {
         try
         {
            DataColumn dCol;
            ResourceManager LocRM = new ResourceManager(MyStrings, ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceAssembly);

            m_GridData = new System.Data.DataTable("AdditionalReplications");

            dCol = new System.Data.DataColumn(LocRM.GetString("STR_SIMULATION"), Type.GetType("System.Int32"));
            m_GridData.Columns.Add(dCol);

            dCol = new System.Data.DataColumn(LocRM.GetString("STR_ORIGOBJECTIVE"), Type.GetType("System.String"));
            m_GridData.Columns.Add(dCol);

            dCol = new System.Data.DataColumn(LocRM.GetString("STR_OBJECTIVE"), Type.GetType("System.String"));
            m_GridData.Columns.Add(dCol);

            dCol = new System.Data.DataColumn(LocRM.GetString("STR_REPLICATIONS"), Type.GetType("System.String"));
            m_GridData.Columns.Add(dCol);

            dCol = new System.Data.DataColumn(LocRM.GetString("STR_STATUS"), Type.GetType("System.String"));
            m_GridData.Columns.Add(dCol);

            dCol = new System.Data.DataColumn(LocRM.GetString("STR_CONFIDENCE"), Type.GetType("System.String"));
            m_GridData.Columns.Add(dCol);

            dCol = new System.Data.DataColumn("Internal Tag", Type.GetType("System.Int32"));
            m_GridData.Columns.Add(dCol);

            // Binding before FillTable makes each added row appear in the grid as it is added.
            ReplicationGrid.DataSource = m_GridData;

            FillTable();

            // Clears the default selection of the first row, so no row looks chosen until an
            // update selects one.
            if (ReplicationGrid.Rows.Count > 0)
            {
               ReplicationGrid.Rows[0].Selected = false;
            }

            ReplicationGrid.Columns[TagColumn].Visible = false;

            // Confidence type 0 hides the confidence column. FillTable and MyUpdateDisplay write
            // confidence text only when the type is above 0.
            if (m_opt.GetObjective().GetReplicationConfidenceType() == 0)
            {
               ReplicationGrid.Columns[ConfidenceColumn].Visible = false;
            }
         }
         catch (Exception ex)
         {
            OptQuestEx.ShowException(ex);
         }
      }

      /// <summary>
      /// Asks for ranks 1 to ReplicationSolutionCount via GetNthBestSolution(i + 1) and returns at
      /// the first null solution. For example, with a count of 5 and only 3 solutions, rows 1 to 3
      /// are added and ResizeGrid is not reached.
      /// </summary>
      private void FillTable()
      {
         int i;
         string strStatus;

         ResourceManager LocRM = new ResourceManager(MyStrings, ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceAssembly);

         try
         {
            for (i = 0; i <= m_opt.ReplicationSolutionCount - 1; i++)
            {
               int iteration;
               var QuestSol = default(com.opttek.optquest.COptQuestSolution);
               DataRow newRow = m_GridData.NewRow();

               QuestSol = m_opt.GetNthBestSolution(i + 1);
               if (QuestSol != null)
               {
                  iteration = QuestSol.GetIteration();
                  newRow[SimulationColumn] = iteration;

                  // The original objective is stored as text formatted by OQDouble.
                  OQDouble newObj = new OQDouble(QuestSol.GetObjectiveValue());
                  newRow[OriginalObjectiveColumn] = newObj.ToString();

                  if (QuestSol.IsFeasible())
                  {
                     strStatus = LocRM.GetString("STR_FEASIBLE");
                  }
                  else
                  {
                     strStatus = LocRM.GetString("STR_INFEASIBLE");
                  }
                  newRow[StatusColumn] = strStatus;

                  // The new objective stays blank until MyUpdateDisplay writes the replicated
                  // value.
                  newRow[NewObjectiveColumn] = " ";
                  newRow[ReplicationCountColumn] = QuestSol.GetReplication();
                  if (m_opt.GetObjective().GetReplicationConfidenceType() > 0)
                  {
                     if (QuestSol.SolutionMetConfidence())
                     {
                        newRow[ConfidenceColumn] = LocRM.GetString("STR_METCONFIDENCE");
                     }
                     else
                     {
                        newRow[ConfidenceColumn] = LocRM.GetString("STR_NOTMETCONFIDENCE");
                     }
                  }

                  // Same value as the simulation column, but this copy is the hidden lookup key.
                  newRow[TagColumn] = QuestSol.GetIteration();

                  m_GridData.Rows.Add(newRow);
               }
               else
               {
                  return;
               }
            }
            ResizeGrid();
         }
         catch (Exception ex)
         {
            OptQuestEx.ShowException(ex);
         }
      }

      /// <summary>
      /// Called from OnLoad with the editor's child size.
      /// </summary>
      public void ResizeForm(System.Drawing.Size size)
      {
         this.Size = size;

         ResizeGrid();
      }

      private void ResizeGrid()
      {
      }

      public virtual void InitForm()
      {
         try
         {
            ResourceManager LocRM = new ResourceManager(MyStrings, ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceAssembly);

            LblStatus.Text = LocRM.GetString("STR_RUNNING");
         }
         catch (Exception ex)
         {
            OptQuestEx.ShowException(ex);
         }
      }

      /// <summary>
      /// ParentForm must be an OptimizationEditor, or the cast throws InvalidCastException. The
      /// table is built before sizing, so the grid already holds its rows when resized.
      /// </summary>
      protected override void OnLoad(System.EventArgs e)
      {
         CreateReplicationsDataTable();

         OptimizationEditor ParentAddReplication = (OptimizationEditor)(object)(ParentForm);

         ResizeForm(ParentAddReplication.ChildSize);
      }


      /// <summary>
      /// Runs as the optimization's replication display callback registered in loadData. It looks
      /// up the current solution's row by iteration and selects it, then fills in the replication
      /// count and raw objective value. Unlike the original column, this value is not formatted
      /// through OQDouble.
      /// </summary>
      private void MyUpdateDisplay()
      {
         int iteration, rep;
         DataRow newRow;
         ResourceManager LocRM = new ResourceManager(MyStrings, ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceAssembly);
         COptQuestSolution CurrentSolution = null;

         try
         {
            CurrentSolution = m_opt.GetCurrentSolution();
            iteration = CurrentSolution.GetIteration();
            newRow = FindSolutionInGrid(iteration);
            SelectRow(iteration);

            rep = CurrentSolution.GetReplication();
            newRow[ReplicationCountColumn] = rep;
            newRow[NewObjectiveColumn] =  CurrentSolution.GetObjectiveValue()   ;

            // Lets the grid repaint and user input be processed while the optimization keeps
            // calling back.
            Application.DoEvents();

            if (m_opt.GetObjective().GetReplicationConfidenceType() > 0)
            {
               if (CurrentSolution.SolutionMetConfidence())
               {
                  newRow[ConfidenceColumn] = LocRM.GetString("STR_METCONFIDENCE");
               }
               else
               {
                  newRow[ConfidenceColumn] = LocRM.GetString("STR_NOTMETCONFIDENCE");
               }
            }

            // Resetting the flag after stopping keeps one user stop request from being acted on
            // again in later callbacks.
            if (m_opt.UserStoppedOpt)
            {
               m_opt.StopOptimization();
               m_opt.UserStoppedOpt = false;
            }
         }
         catch (COptQuestException e)
         {
            OptQuestEx.ShowOQExException(e);
         }
         catch (Exception ex)
         {
            OptQuestEx.ShowException(ex);
         }
      }

      /// <summary>
      /// Scans the rows linearly, comparing the tag column as a long, and returns null when no row
      /// carries that iteration.
      /// </summary>
      private System.Data.DataRow FindSolutionInGrid(long iteration)
      {
         {
            DataRow gridrow;

            int i;
            for (i = 0; i <= m_GridData.Rows.Count - 1; i++)
            {
               gridrow = m_GridData.Rows[i];
               long gridtag = System.Convert.ToInt64(gridrow[TagColumn]);
               if (gridtag == iteration)
               {
                  return gridrow;
               }
            }
         }
         return null;
      }

      /// <summary>
      /// Called when the extra replications finish, replacing the running status text.
      /// </summary>
      public void ReplicationsComplete()
      {
         ResourceManager LocRM = new ResourceManager(MyStrings, ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceAssembly);

         LblStatus.Text = LocRM.GetString("STR_COMPLETE");
      }

      /// <summary>
      /// Uses the table index i as the grid row index, so it relies on the grid showing rows in
      /// table order. Setting CurrentCell to column 0 moves the grid's focus to that row.
      /// </summary>
      protected void SelectRow(int iteration)
      {
         try
         {
            int i;
            for (i = 0; i <= m_GridData.Rows.Count - 1; i++)
            {
               var row = m_GridData.Rows[i];
               int Value = System.Convert.ToInt32(row[TagColumn]);
               if (Value == iteration)
               {
                  ReplicationGrid.Rows[i].Selected = true;
                  ReplicationGrid.CurrentCell = ReplicationGrid[0, i];
                  return;
               }
            }
         }
         catch (Exception ex)
         {
            OptQuestEx.ShowException(ex);
         }
      }

      #region "Printing functions - IPrintable"
      public void Print()
      {
         try
         {
            var frmEditor = (OptimizationEditor)(object)ParentForm;
         }
         catch (Exception ex)
         {
            OptQuestEx.ShowException(ex);
         }
      }
      #endregion
      #region "IActivateable Interface"
      public void Activate()
      {
      }
      #endregion "IActivateable Interface"

      #region "Methods overridden from ArenaSolutionControlBase"
      /// <summary>
      /// Acts only when the active editor is an OptimizationEditor. The null check registers
      /// MyUpdateDisplay only if no display handler is already set, so an existing one is kept.
      /// </summary>
      public override void loadData(Object data)
      {
         ELDENIA.ADK.UI.Editors.EditorWindow editor = ELDENIA.ADK.UI.Services.EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
         if (editor is OptimizationEditor)
         {
            m_opt = ((OptimizationEditor)(editor)).Opt;
            ProblemDefinition problem = ((OptimizationEditor)(editor)).OptProblem;
            if (m_opt.ReplicationDisplaySubroutine == null)
            {
               AddReplicationsForm_UpdateDisplay myUpdateDisplayHandler = new AddReplicationsForm_UpdateDisplay(MyUpdateDisplay);
               m_opt.ReplicationDisplaySubroutine = myUpdateDisplayHandler;
            }
            // strBest_RunMore is a string; non-numeric text makes Convert.ToInt32 throw
            // FormatException. This count bounds the ranks FillTable requests.
            m_opt.ReplicationSolutionCount = System.Convert.ToInt32(problem.RefineSolutions.strBest_RunMore);
         }
      }

      /// <summary>
      /// Rebuilds the rows only in results run mode. In other modes the grid keeps its current
      /// contents.
      /// </summary>
      public override void RefreshControl()
      {
         if (ELDENIA.Arena.UI.Services.Visualization.ArenaServiceProvider.Instance.GetRunMode() == SimanDataProvider.RunMode.runModeRESULTS)
         {
            m_GridData.Clear();
            CreateReplicationsDataTable();
         }
      }
      #endregion

      /// <summary>
      /// Cancelling every edit keeps the grid read-only while still allowing selection.
      /// </summary>
      private void ReplicationGrid_CellBeginEdit(System.Object eventSender, System.Windows.Forms.DataGridViewCellCancelEventArgs eventArgs)
      {
         eventArgs.Cancel = true;
      }

      /// <summary>
      /// Ignores sName and clears the selection of the first cell and the current cell, leaving no
      /// row highlighted.
      /// </summary>
      public override void SelectCurrentRow(string sName)
      {
         if (ReplicationGrid.Rows.Count > 0)
         {
            ReplicationGrid.Rows[0].Cells[0].Selected = false;
            ReplicationGrid.CurrentCell = null;
         }
      }

      /// <summary>
      /// Disposes designer components only on explicit disposal, then lets the base class release
      /// the rest.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            if ((components != null))
            {
               components.Dispose();
            }
         }
         base.Dispose(disposing);
      }

      #region " Windows Form Designer generated code "

      /// <summary>
      /// The Location values stack panel1 at the top (0), panel2 at 36 and panel3 at 61. The grid
      /// fills panel3, and its CellBeginEdit handler is the only grid event wired here.
      /// </summary>
      private void InitializeComponent()
      {
         panel1 = new System.Windows.Forms.Panel();
         LblStatus = new System.Windows.Forms.Label();
         LblTitle = new System.Windows.Forms.Label();
         panel2 = new System.Windows.Forms.Panel();
         ReplicationSummary = new System.Windows.Forms.Label();
         panel3 = new System.Windows.Forms.Panel();
         ReplicationGrid = new System.Windows.Forms.DataGridView();
         panel1.SuspendLayout();
         panel2.SuspendLayout();
         panel3.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)ReplicationGrid).BeginInit();
         SuspendLayout();
         //
         //panel1
         //
         panel1.Controls.Add(LblStatus);
         panel1.Controls.Add(LblTitle);
         panel1.Dock = System.Windows.Forms.DockStyle.Top;
         panel1.Location = new System.Drawing.Point(0, 0);
         panel1.Name = "panel1";
         panel1.Size = new System.Drawing.Size(450, 36);
         panel1.TabIndex = 19;

         LblStatus.Dock = System.Windows.Forms.DockStyle.Left;
         LblStatus.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.LblStatus.Location = new System.Drawing.Point(184, 0);
         this.LblStatus.Name = "LblStatus";
         this.LblStatus.Size = new System.Drawing.Size(154, 36);
         this.LblStatus.TabIndex = 18;
         this.LblStatus.Text = "Running";
         this.LblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

         this.LblTitle.BackColor = System.Drawing.Color.Transparent;
         this.LblTitle.Dock = System.Windows.Forms.DockStyle.Left;
         this.LblTitle.Font = new System.Drawing.Font("Tahoma", 9.75f, System.Drawing.FontStyle.Bold);
         this.LblTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.LblTitle.Location = new System.Drawing.Point(0, 0);
         this.LblTitle.Name = "LblTitle";
         this.LblTitle.Size = new System.Drawing.Size(184, 36);
         this.LblTitle.TabIndex = 17;
         this.LblTitle.Text = "Additional Replications";
         this.LblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         //
         //panel2
         //
         panel2.Controls.Add(ReplicationSummary);
         panel2.Dock = System.Windows.Forms.DockStyle.Top;
         panel2.Location = new System.Drawing.Point(0, 36);
         panel2.Name = "panel2";
         panel2.Size = new System.Drawing.Size(450, 25);
         panel2.TabIndex = 20;

         this.ReplicationSummary.BackColor = System.Drawing.SystemColors.ControlDark;
         this.ReplicationSummary.Dock = System.Windows.Forms.DockStyle.Top;
         this.ReplicationSummary.Font = new System.Drawing.Font("Tahoma", 9.75f, System.Drawing.FontStyle.Bold);
         this.ReplicationSummary.ForeColor = System.Drawing.Color.White;
         this.ReplicationSummary.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.ReplicationSummary.Location = new System.Drawing.Point(0, 0);
         this.ReplicationSummary.Name = "ReplicationSummary";
         this.ReplicationSummary.Size = new System.Drawing.Size(450, 22);
         this.ReplicationSummary.TabIndex = 19;
         this.ReplicationSummary.Text = "Replication Summary";
         this.ReplicationSummary.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
         //
         //panel3
         //
         panel3.Controls.Add(ReplicationGrid);
         panel3.Dock = System.Windows.Forms.DockStyle.Top;
         panel3.Location = new System.Drawing.Point(0, 61);
         panel3.Name = "panel3";
         panel3.Size = new System.Drawing.Size(450, 317);
         panel3.TabIndex = 21;
         //
         //ReplicationGrid
         //
         ReplicationGrid.AllowUserToAddRows = false;
         ReplicationGrid.BackgroundColor = System.Drawing.SystemColors.Window;
         ReplicationGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         ReplicationGrid.Dock = System.Windows.Forms.DockStyle.Fill;
         ReplicationGrid.Location = new System.Drawing.Point(0, 0);
         ReplicationGrid.MultiSelect = false;
         ReplicationGrid.Name = "ReplicationGrid";
         ReplicationGrid.Size = new System.Drawing.Size(450, 317);
         ReplicationGrid.TabIndex = 18;
         ReplicationGrid.TabStop = false;
         ReplicationGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(ReplicationGrid_CellBeginEdit);
         //
         //ArenaAddReplicationsControl
         //
         this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(panel3);
         this.Controls.Add(panel2);
         this.Controls.Add(panel1);
         this.Name = "ArenaAddReplicationsControl";
         this.Size = new System.Drawing.Size(450, 520);
         panel1.ResumeLayout(false);
         panel2.ResumeLayout(false);
         panel3.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)ReplicationGrid).EndInit();
         this.ResumeLayout(false);
      }
      #endregion

   }
}
