using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Resources;

using ELDENIA.ADK.UI;

namespace ELDENIA.Arena.UI.Visualization
{
	///********************************************************************************************
	/// <summary>
	/// Arena OptQuest SuggestedSolutionEditorForm UI Control.  This contains the
	/// UI and event-handling for the Suggested Solution Editor portion of the Arena OptQuest UI.
	/// That portion of the OptQuest UI is displayed to the user after the user
	/// selects a specific SuggestedSolution in the Suggested Solution Explorer (the
	/// "Suggested Solution Maintenance" UI subcomponent of OptQuest); i.e., the Suggested Solution Editor
	/// allows the user to edit the values of an existing SuggestedSolution in the
	/// Suggested Solution Explorer, or add a new SuggestedSolution; also contains
	/// some UI elements that allow the user to check (manually) the feasibility of
	/// a SuggestedSolution.
	/// </summary>
	///********************************************************************************************
	public class ArenaSolutionEditorControl : ArenaOptControlBase, ControlForm, ISolutionEditorForm, IResizableForm
	{
        #region Declarations
		protected string				m_MyStrings;
		protected SuggestedSolution		m_Solution;
		protected ProblemDefinition		m_Problem;
		protected bool					m_Modified;
		protected DataTable				m_GridData;
		protected bool					m_ignoreTextChangeEvent;
		private System.ComponentModel.IContainer components;
		internal System.Windows.Forms.Panel Panel1;
		internal System.Windows.Forms.Button BtnCancel;
		internal System.Windows.Forms.Button BtnOK;
		internal System.Windows.Forms.Button BtnCheck;
		internal System.Windows.Forms.Panel Panel2;
		internal System.Windows.Forms.Button Button1;
		internal System.Windows.Forms.TextBox NameText;
		internal System.Windows.Forms.Label NameLbl;
		internal System.Windows.Forms.Label LabelSolution;
		private System.Windows.Forms.DataGridView SolutionGrid;
        #endregion
		///********************************************************************************************
		/// <summary>
		/// Constructor of the Suggested Solution Editor UI
		/// </summary>
		///********************************************************************************************
		public ArenaSolutionEditorControl() 
		{
			//Call to the IDE generated method
			InitializeComponent() ;

			//Initialize the buttons
			BtnCancel.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("","General.Cancel");
			BtnOK.Text	   = CServiceManager.Instance.ApplicationResourceReader.GetString("","General.Ok");
			BtnCheck.Text  = CServiceManager.Instance.ApplicationResourceReader.GetString("","ArenaSolutionEditorControl.BtnCheck.Text");
			NameLbl.Text    = CServiceManager.Instance.ApplicationResourceReader.GetString("","General.NameLabel");
			LabelSolution.Text  = CServiceManager.Instance.ApplicationResourceReader.GetString("","ArenaSolutionEditorControl.LabelSolution.Text");
			//Initialize class level variables
			m_ignoreTextChangeEvent	= true;
			m_Solution				= null ;
			m_GridData				= null ;
			m_Problem				= null ;
			m_Modified				= false ;

			CreateDataTable() ;
		
			return;
		} //end of SolutionEditorControl Constructor

		///*****************************************************************************
		/// <summary>
		/// Column index of Name column
		/// </summary>
		///*****************************************************************************
		protected int NameColumn 
		{
			// Each index must match the position of its column as added in CreateDataTable.
			get { return 0; }
		}

		///*****************************************************************************
		/// <summary>
		/// Column index of Value column
		/// </summary>
		///*****************************************************************************
		protected int ValueColumn 
		{
			get { return 1; }
		}

		///*****************************************************************************
		/// <summary>
		/// Column index of type column
		/// </summary>
		///*****************************************************************************
		protected int TypeColumn 
		{
			get { return 2; }
		}

		///*****************************************************************************
		/// <summary>
		/// Column index of lower bound column
		/// </summary>
		///*****************************************************************************
		protected int LowBoundColumn 
		{
			get { return 3; }
		}

		///*****************************************************************************
		/// <summary>
		/// Column index of high bound column
		/// </summary>
		///*****************************************************************************
		protected int HighBoundColumn 
		{
			get { return 4; }
		}

		///*****************************************************************************
		/// <summary>
		/// Column index of step size column
		/// </summary>
		///*****************************************************************************
		protected int StepSizeColumn 
		{
			get { return 5; }
		}

		///*****************************************************************************
		/// <summary>
		/// Column index of internal tag column
		/// </summary>
		///*****************************************************************************
		protected int TagColumn 
		{
			get { return 6; }
		}

		///****************************************************************************
		/// <summary>
		/// Localization string
		/// </summary>
		///****************************************************************************
		protected string MyStrings
		{
			get {return "ELDENIA.Arena.UI.Localization.VisOptQuest.ArenaSolutionEditorControlStrings"; }
		} 
		
		///**********************************************************************************************
		/// <summary>
		/// Creates the DataTable from which the DataGrid takes its data.
		/// </summary>
		///**********************************************************************************************
		protected virtual void CreateDataTable()
		{
			System.Data.DataColumn		objCol		= null ;
			System.Resources.ResourceManager	objSMgr	= null ;

			try 
			{
				objSMgr = new System.Resources.ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly) ;

				m_GridData = new DataTable("SuggestionsList") ;

				//Create column to hold the DvName
				objCol = new DataColumn(objSMgr.GetString("STR_NAME"), Type.GetType("System.String")) ;
				// Columns must be added in the order given by NameColumn through TagColumn. Rows
				// and the grid read cells by those indexes.
				m_GridData.Columns.Add(objCol) ;

				//Create column to hold the Value
				objCol = new DataColumn(objSMgr.GetString("STR_VALUE"), Type.GetType("System.Double")) ;
				m_GridData.Columns.Add(objCol) ;

				//Create column to hold the VarType
				objCol = new DataColumn(objSMgr.GetString("STR_TYPE"), Type.GetType("System.String")) ;
				m_GridData.Columns.Add(objCol) ;

				//Create column to hold the LowerBound
				objCol = new DataColumn(objSMgr.GetString("STR_LOWBOUND"), Type.GetType("System.Double")) ;
				m_GridData.Columns.Add(objCol) ;

				//Create column to hold the UpperBound
				objCol = new DataColumn(objSMgr.GetString("STR_HIGHBOUND"), Type.GetType("System.Double")) ;
				m_GridData.Columns.Add(objCol) ;

				//Create column to hold the Step Size
				objCol = new DataColumn(objSMgr.GetString("STR_STEP"), Type.GetType("System.String")) ;
				m_GridData.Columns.Add(objCol) ;
			    
				//Create column to hold internal tag for the DecVar object
				objCol = new DataColumn("Internal Tag", Type.GetType("System.Object")) ;
				// Holds the DecisionVariable for each row so Save and Check can map a value back
				// to its variable. The grid hides it, so its name is not localized.
				m_GridData.Columns.Add(objCol) ;

				//Set the DataSource on the Data Grid
				SolutionGrid.DataSource = m_GridData ;

				//Hide the tag column
				SolutionGrid.Columns[this.TagColumn].Visible = false ;
			}
			catch (System.Exception ex)
			{
				OptQuestEx.ShowException(ex);
			}
			
			return ;

		} // CreateDataTable
		
		///**********************************************************************************************
		/// <summary>
		/// Resizes the editor display according to the size specified by the caller.
		/// </summary>
		/// <param name="size">Size to fit into.</param>
		///**********************************************************************************************
		public void ResizeForm(Size size)
		{
			this.Size = size ;
			ResizeGrid();
		} //end of ResizeForm UI event

		///**********************************************************************************************
		/// <summary>
		/// Resize Grid due to Gride resize event
		/// </summary>
		///**********************************************************************************************
		private void ResizeGrid() 
		{
		}

		///**********************************************************************************************
		/// <summary>
		/// Public entry point for editing a new SuggestedSolution.
		/// </summary>
		/// <param name="solution">The SuggestedSolution to edit.</param>
		/// <param name="problem">The current problem definition.</param>
		///**********************************************************************************************
		public void EditSolution(SuggestedSolution solution, ProblemDefinition problem) 
		{
			DataRow	objRow      = null ;

			try 
			{
				// Set before the name and grid are filled, so the TextChanged and CellValueChanged
				// events those assignments raise are not taken as user edits.
				m_ignoreTextChangeEvent = true ;
				m_Modified              = false ;

				m_Solution	 = solution ;
				m_Problem	 = problem ;

				//We disable the OK button to stop the one wise guy that would click Apply before then thinking he was finished...
				BtnOK.Enabled = solution.NewSolution ;

				NameText.Text = m_Solution.Name ;

				//Clear the old data
				m_GridData.Rows.Clear() ;

				//Setup the data source for the grid
				foreach(DecisionVariable objDVar in m_Problem.DecisionVars)
				{
					// Only included decision variables get a row, so Save sets values only for
					// those.
					if (objDVar.Included)
					{
						//Create a new row
						objRow = m_GridData.NewRow() ;

						//Create a new row to add to the grid
						objRow[NameColumn]		= objDVar.NodeLabel ;
						objRow[TypeColumn]		= objDVar.TypeAsText ;
						objRow[LowBoundColumn]	= objDVar.LowerBound ;
						objRow[HighBoundColumn] = objDVar.UpperBound ;
						objRow[StepSizeColumn]	= objDVar.DiscreteStepSizeAsText ;
						// Every field except Value is read-only (see SolutionGrid_BeforeColEdit),
						// so Value is the only field the user can change.
						objRow[ValueColumn]		= m_Solution.GetValue(objDVar.VarID) ;
						objRow[TagColumn]		= objDVar ;

						//Add the row
						m_GridData.Rows.Add(objRow) ;
					}
				}

				//Set the default size
				ResizeGrid() ;

				// From here on, name and grid changes count as user edits and enable OK.
				m_ignoreTextChangeEvent = false ;
						
			}
			catch (System.Exception ex)
			{
				OptQuestEx.ShowException(ex);
			}
			
			return ;
		} //end of EditSolution

		///**********************************************************************************************
		/// <summary>
		/// Saves the current SuggestedSolution.
		/// </summary>
		///**********************************************************************************************
		protected void Save() 
		{
		    double			objDVarValue	= 0 ;
		    DecisionVariable objDecVar		= null ;
		    DataRow			objDataRow		= null ;

			try 
			{
				m_Solution.Valid			= true ;
				// Cleared before the check, so a later CancelEdit ends the edit and no longer
				// deletes this solution.
				m_Solution.NewSolution		= false ;
				m_Solution.Name				= NameText.Text;
				// A solution that is already included stays included, and any edit during this
				// session also includes it.
				m_Solution.Included			= m_Solution.Included || m_Modified ;

				foreach (DataRow objData in m_GridData.Rows)
				{
					objDataRow  = objData ;
					objDecVar   = (DecisionVariable)objDataRow[TagColumn] ;
					// The Value column is typed Double, so each cell is converted back into the
					// variable's value here.
					objDVarValue   = Convert.ToDouble(objDataRow[ValueColumn]);
					m_Solution.SetValue(objDecVar, objDVarValue) ;
				}

				//Check suggested solution to see if it is feasible
				CheckSolution(m_Solution);
				
			}
			catch (System.Exception ex)
			{
				OptQuestEx.ShowException(ex);
			}
			
			return ;
		} //end of Save

		///**********************************************************************************************
		/// <summary>
		/// Format the in-place edit box
		/// </summary>
		///**********************************************************************************************
		private void SolutionGrid_FetchCellStyle(object sender, DataGridViewCellPaintingEventArgs e)
		{
		} //end of SolutionGrid_FetchCellStyle

		///**********************************************************************************************
		/// <summary>
		/// Add the data to the undo stack
		/// </summary>
		///**********************************************************************************************
		private void SolutionGrid_Change(object sender, System.EventArgs e)
		{
			if (!m_ignoreTextChangeEvent)
				AddToUndoStack() ;

		}//end of SolutionGrid_Change

		///**********************************************************************************************
		/// <summary>
		/// User has hit OK, Save changes and return to the SolutionList
		/// </summary>
		///**********************************************************************************************
		private void BtnOK_Click(object sender, System.EventArgs e)
		{
			// This control must be hosted on an OptimizationEditor. The cast is outside the try,
			// so any other parent form makes it throw out of the handler.
			OptimizationEditor objOptEditor = (OptimizationEditor) this.ParentForm ;

			try 
			{
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor ;

				// Disabled before saving so a second click cannot run Save twice. It also makes
				// SaveEditorChanges treat the editor as unchanged.
				BtnOK.Enabled = false ;

				Save() ;

				objOptEditor.EndEdit() ;
			}
			catch (System.Exception ex)
			{
				OptQuestEx.ShowException(ex);
			}
			finally
			{
				this.Cursor = System.Windows.Forms.Cursors.Default ;
			}
						
			return ;
		} //end of BtnOK_Click UI event

		///**********************************************************************************************
		/// <summary>
		/// Click on the Cancel button on the Data Grid
		/// </summary>
		///**********************************************************************************************
		private void BtnCancel_Click(object sender, System.EventArgs e)
		{
			//Call the virtual method that does the work
			CancelEdit() ;
		} // BtnCancel_Click
		
		///**********************************************************************************************
		/// <summary>
		/// Cancel editing the solution, and make sure no changes are saved.
		/// </summary>
		///**********************************************************************************************
		protected virtual void CancelEdit()
		{
			BtnOK.Enabled = false ;
			
			OptimizationEditor objQFEditor = (OptimizationEditor) this.ParentForm ;


			// A new solution is removed from the editor. For an existing one, the grid edits are
			// dropped because only Save copies them into m_Solution.
			if (m_Solution.NewSolution)
			{
				//Discard the new solution
				objQFEditor.DeleteSuggestedSolution(m_Solution) ;
			}
			else
			{
				//End editing the existing solution
				objQFEditor.EndEdit() ;
			}
		} //end of CancelEdit

		///**********************************************************************************************
		/// <summary>
		/// Determines if the SuggestedSolution solution is feasible
		/// </summary>
		/// <param name="theSolution">Solution that is to be checked</param>
		///**********************************************************************************************
		protected void CheckSolution(SuggestedSolution theSolution)
		{
			try 
			{
				//Check if the problem has valid bounds
				if (theSolution.ValidBounds())
				{
					//Determine if solution is valid and feasible
					if (m_Problem.Constraints.Count > 0)
					{
						m_Problem.ValidateUserSolution(theSolution) ;
					}
					else
					{
						theSolution.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.FEASIBLE ;
					}
				}
			}
			catch (System.Exception ex)
			{
				OptQuestEx.ShowException(ex);
			}
			
			return ;
		} //end of CheckSolution

		///**********************************************************************************************
		/// <summary>
		/// Determines if the SuggestedSolution solution is feasible
		/// </summary>
		///**********************************************************************************************
		private void BtnCheck_Click(object sender, System.EventArgs e)
		{
            double				objDVarValue	= 0 ;
			DecisionVariable	objDecVar		= null ;
			DataRow				objDataRow		= null ;
			SuggestedSolution	objProSol		= null ;
			ResourceManager		objSMsgr;

			try 
			{
				objSMsgr = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly) ;

				//Set the status cursor
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor ;

				//Disable interface elements
				BtnCheck.Enabled = false ;
				BtnOK.Enabled = false ;
				BtnCancel.Enabled = false ;

				//Create temporary solution
				objProSol = new SuggestedSolution(m_Problem.DecisionVars) ;

				//Get data from screen
				objProSol.Valid			= true ;
				objProSol.Name			= NameText.Text ;

				//Data in the grid
				foreach (DataRow objData in m_GridData.Rows)
				{
					objDataRow  = objData ;
					objDecVar   = (DecisionVariable)objDataRow[TagColumn] ;
					objDVarValue   = Convert.ToDouble(objDataRow[ValueColumn]);
					objProSol.SetValue(objDecVar, objDVarValue) ;
				}
				
				//Check solution
				CheckSolution(objProSol) ;
				
				// Valid was set true above, so this message appears only if the check cleared it.
				if (!objProSol.Valid)
				{
					MessageBox.Show(objSMsgr.GetString("STR_BADBOUNDS"), objSMsgr.GetString("STR_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else if (objProSol.ConstraintFeasible == SuggestedSolution.ConstraintFeasibleType.FEASIBLE)
				{
					MessageBox.Show(objSMsgr.GetString("STR_VALID"), objSMsgr.GetString("STR_VALIDHDR"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else if (objProSol.ConstraintFeasible == SuggestedSolution.ConstraintFeasibleType.INFEASIBLE)
				{
					MessageBox.Show(objSMsgr.GetString("STR_INFEASIBLE"), objSMsgr.GetString("STR_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else if (objProSol.ConstraintFeasible == SuggestedSolution.ConstraintFeasibleType.UNDETERMINED)
				{
					MessageBox.Show(objSMsgr.GetString("STR_UNDETERMINED"), objSMsgr.GetString("STR_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}									
			}
			catch (System.Exception ex)
			{
				OptQuestEx.ShowException(ex);
			}
			finally
			{
				//Reset the cursor
				this.Cursor = System.Windows.Forms.Cursors.Default ;

				//Enable Buttons
				BtnCheck.Enabled = true ;
				// The same rule EditSolution and AddToUndoStack follow: OK is available only for a
				// new solution or after a change.
				BtnOK.Enabled = m_Modified || m_Solution.NewSolution ;
				BtnCancel.Enabled = true ;
			}
						
			return ;
		} //end of BtnCheck_Click UI event

		///**********************************************************************************************
		/// <summary>
		/// Prevent changing columns
		/// </summary>
		///**********************************************************************************************
		private void SolutionGrid_BeforeColEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			// Only the Value column can be edited. Name, type, bounds and step are taken from the
			// decision variable.
			if (e.ColumnIndex != ValueColumn)
			{
				e.Cancel = true ;
			}

		} //end of SolutionGrid_BeforeColEdit

		///**********************************************************************************************
		/// <summary>
		/// Resize Solution Editor
		/// </summary>
		///**********************************************************************************************
		private void SolutionEditorForm_Load(object sender, System.EventArgs e)
		{
			OptimizationEditor	objForm	  = (OptimizationEditor) this.ParentForm ;

			//Resize the form
			ResizeForm(objForm.ChildSize);
		}//end of SolutionEditorForm_Load

		///**********************************************************************************************
		/// <summary>
		/// Don't allow the user to enter letters in the grid of the suggestion edit.
		/// Ignore invalid character.
		/// </summary>
		///**********************************************************************************************
		private void SolutionGrid_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			try 
			{
				// Lets through only digits, signs and both '.' and ',' as separators. Every other
				// key is marked handled and dropped before it reaches the cell.
				if (char.IsDigit(e.KeyChar)
					|| (e.KeyChar == '-')
					|| (e.KeyChar == '+')
					|| (e.KeyChar == '.')
					|| (e.KeyChar == ','))
				{
					// Every accepted key counts as a change and enables OK, even if the value ends
					// up the same.
					AddToUndoStack() ;
				}
				else
				{
					//Swallow the key
					e.Handled = true ;
				}
			}
			catch (System.Exception ex)
			{
				OptQuestEx.ShowException(ex);
			}
			
			return ;
		} //end of SolutionGrid_KeyPress

		///**********************************************************************************************
		/// <summary>
		/// Update data grid
		/// </summary>
		///**********************************************************************************************
		private void NameText_TextChanged(object sender, System.EventArgs e)
		{
			try 
			{
				//Don't bother adding change info to undo stack when programatically changed
				//Do this so that if user changes control with out changing the solution
				//and then hits undo, a new solution will not be displayed.
				if (m_ignoreTextChangeEvent)
					return ;

				// OK is enabled before AddToUndoStack, which enables it again only while the flag
				// is clear.
				BtnOK.Enabled = true ;

				AddToUndoStack() ;
			}
			catch (System.Exception ex)
			{
				OptQuestEx.ShowException(ex);
			}
						
		} //end of NameText_TextChanged

		///**********************************************************************************************
		/// <summary>
		/// Adds current data to the undo stack
		/// </summary>
		///**********************************************************************************************
		protected void AddToUndoStack()
		{
			if (!m_ignoreTextChangeEvent)
			{
				m_Modified				= true ;
				BtnOK.Enabled			= true ;

				//Get parent form from parent container
				OptimizationEditor objFormDisp = (OptimizationEditor) this.ParentForm ;

				// Once a change has been recorded the flag is set, so later grid and name change
				// events are ignored until EditSolution clears it again; m_Modified is already
				// true, so nothing is lost.
				m_ignoreTextChangeEvent = true ;
			}
		} //end of AddToUndoStack
	
		///****************************************************************************************
		/// <summary>
		/// Prompt the user to see if the changes made to the current problem should be
		/// saved.  Returns the user's response.
		/// </summary>
		///****************************************************************************************
        public System.Windows.Forms.DialogResult SaveEditorChanges()
		{
			ResourceManager		objSMsgr = null ;
			DialogResult		objReply = DialogResult.None ;

			try 
			{
				//If there are no changes, we're done here...
				if (!BtnOK.Enabled)
					return DialogResult.No ;

				// BtnOK.Enabled acts as the dirty flag: it returns No with no prompt when OK is
				// disabled. On Yes the solution is saved here; No and Cancel come back to the
				// caller unchanged.
				objSMsgr = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly) ;

				objReply = MessageBox.Show(objSMsgr.GetString("STR_CONFIRMSAVE"), 
					Application.ProductName, MessageBoxButtons.YesNoCancel,
					MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

				if (objReply == DialogResult.Yes)
				{
					Save() ;
				}

				return objReply ;
			}
			catch (System.Exception ex)
			{
				OptQuestEx.ShowException(ex);
			}
			
			return objReply ;

		} //end of SaveEditorChanges

		///**********************************************************************************************
		/// <summary>
		/// Set focus to name text if created new solution or
		/// to the grid if editing existing solution
		/// </summary>
		///**********************************************************************************************
		private void SolutionEditorForm_Activated(object sender, System.EventArgs e)
		{
			// Needs m_Solution, so EditSolution must run before activation.
			if (m_Solution.NewSolution)
			{
				this.ActiveControl = NameText ;
			}
			else
			{
				this.ActiveControl = SolutionGrid ;
			}
		} //end of SolutionEditorForm_Activated

		///**********************************************************************************************
		/// <summary>
		/// Activate the control
		/// </summary>
		///**********************************************************************************************
		public virtual void Activate()
		{
			// Runs the same focus logic as the Activated event for callers that activate the
			// control directly.
			SolutionEditorForm_Activated(this, System.EventArgs.Empty) ;
		} //end of Activate
        
        public override void loadData(object data)
        {
            
        }
        
        public override void RefreshControl()
        {
            
        }

        protected override void Dispose(bool disposing)
        {
            // components is disposed only when disposing is true and it was created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Panel1 = new System.Windows.Forms.Panel();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.BtnOK = new System.Windows.Forms.Button();
            this.BtnCheck = new System.Windows.Forms.Button();
            this.Panel2 = new System.Windows.Forms.Panel();
            this.SolutionGrid = new System.Windows.Forms.DataGridView();
            this.Button1 = new System.Windows.Forms.Button();
            this.NameText = new System.Windows.Forms.TextBox();
            this.NameLbl = new System.Windows.Forms.Label();
            this.LabelSolution = new System.Windows.Forms.Label();
            this.Panel1.SuspendLayout();
            this.Panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SolutionGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // Panel1
            // 
            this.Panel1.Controls.Add(this.BtnCancel);
            this.Panel1.Controls.Add(this.BtnOK);
            this.Panel1.Controls.Add(this.BtnCheck);
            this.Panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.Panel1.Location = new System.Drawing.Point(0, 433);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(520, 56);
            this.Panel1.TabIndex = 1;
            // 
            // BtnCancel
            // 
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnCancel.Location = new System.Drawing.Point(430, 16);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(75, 25);
            this.BtnCancel.TabIndex = 2;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = false;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // BtnOK
            // 
            this.BtnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnOK.BackColor = System.Drawing.SystemColors.Control;
            this.BtnOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnOK.Location = new System.Drawing.Point(342, 16);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(75, 25);
            this.BtnOK.TabIndex = 1;
            this.BtnOK.Text = "OK";
            this.BtnOK.UseVisualStyleBackColor = false;
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // BtnCheck
            // 
            this.BtnCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnCheck.BackColor = System.Drawing.SystemColors.Control;
            this.BtnCheck.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnCheck.Location = new System.Drawing.Point(24, 16);
            this.BtnCheck.Name = "BtnCheck";
            this.BtnCheck.Size = new System.Drawing.Size(112, 25);
            this.BtnCheck.TabIndex = 0;
            this.BtnCheck.Text = "Check Solution";
            this.BtnCheck.UseVisualStyleBackColor = false;
            this.BtnCheck.Click += new System.EventHandler(this.BtnCheck_Click);
            // 
            // Panel2
            // 
            this.Panel2.Controls.Add(this.SolutionGrid);
            this.Panel2.Controls.Add(this.Button1);
            this.Panel2.Controls.Add(this.NameText);
            this.Panel2.Controls.Add(this.NameLbl);
            this.Panel2.Controls.Add(this.LabelSolution);
            this.Panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Panel2.Location = new System.Drawing.Point(0, 0);
            this.Panel2.Name = "Panel2";
            this.Panel2.Size = new System.Drawing.Size(520, 433);
            this.Panel2.TabIndex = 2;
            // 
            // SolutionGrid
            // 
            this.SolutionGrid.AllowUserToOrderColumns = true;
            this.SolutionGrid.AllowUserToAddRows = false;
            this.SolutionGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.SolutionGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.SolutionGrid.Location = new System.Drawing.Point(16, 64);
            this.SolutionGrid.Name = "SolutionGrid";
            this.SolutionGrid.Size = new System.Drawing.Size(384, 164);
            this.SolutionGrid.TabIndex = 15;
            this.SolutionGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.SolutionGrid_BeforeColEdit);
            this.SolutionGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.SolutionGrid_Change);
            // 
            // Button1
            // 
            this.Button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Button1.Location = new System.Drawing.Point(430, 399);
            this.Button1.Name = "Button1";
            this.Button1.Size = new System.Drawing.Size(75, 23);
            this.Button1.TabIndex = 4;
            this.Button1.Text = "Button1";
            this.Button1.Visible = false;
            // 
            // NameText
            // 
            this.NameText.Location = new System.Drawing.Point(88, 32);
            this.NameText.Name = "NameText";
            this.NameText.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.NameText.Size = new System.Drawing.Size(312, 20);
            this.NameText.TabIndex = 0;
            this.NameText.TextChanged += new System.EventHandler(this.NameText_TextChanged);
            // 
            // NameLbl
            // 
            this.NameLbl.BackColor = System.Drawing.Color.Transparent;
            this.NameLbl.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.NameLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.NameLbl.Location = new System.Drawing.Point(16, 32);
            this.NameLbl.Name = "NameLbl";
            this.NameLbl.Size = new System.Drawing.Size(112, 16);
            this.NameLbl.TabIndex = 2;
            this.NameLbl.Text = "Name:";
            // 
            // LabelSolution
            // 
            this.LabelSolution.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelSolution.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LabelSolution.Location = new System.Drawing.Point(8, 8);
            this.LabelSolution.Name = "LabelSolution";
            this.LabelSolution.Size = new System.Drawing.Size(224, 24);
            this.LabelSolution.TabIndex = 3;
            this.LabelSolution.Text = "Edit Suggested Solution";
            // 
            // SolutionEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Panel2);
            this.Controls.Add(this.Panel1);
            this.Name = "SolutionEditorControl";
            this.Size = new System.Drawing.Size(520, 489);
            this.Panel1.ResumeLayout(false);
            this.Panel2.ResumeLayout(false);
            this.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SolutionGrid)).EndInit();
            this.ResumeLayout(false);
        }
	} //end of SolutionEditorForm
} //end of namespace ELDENIA.Arena.UI.Visualization
