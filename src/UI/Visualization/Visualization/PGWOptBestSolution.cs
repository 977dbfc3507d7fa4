/*
 * Wraps one best-solution record (the BestSolution held by a BCBestSolution) as a property-grid
 * object that shows its name, inclusion flag, simulation, status, objective value, confidence and
 * replication count. The constructor leaves only Included editable in the grid, and that edit goes
 * through the history context as an undoable action. Each action finds a wrapper again through a
 * "BestSolution"/index path and then raises OnPropertyChanged. That handler marks the parent
 * collection dirty, selects the row, and publishes the record as the current object. Confidence
 * and Replications read live OptQuest data from the Optimization of the active optimization
 * editor, and fall back to the last one cached when no such editor is active.
 */
using System ;
using System.ComponentModel ;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.ToolWindows;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.ADK.UI.States;
using ELDENIA.Arena.Logic;

namespace ELDENIA.Arena.UI.Visualization.Visualization
{
	[PGWResourceFile("ELDENIA.Arena.UI.Localization.VisOptQuest.DataProperties.PGWOptBestSolution")]
	[PropertyWrapperClass("ELDENIA.Arena.Logic.VDCBSolutionsSubtree")]
    public class PGWOptBestSolution : PGWBase
	{
		/// <summary>
		/// bc.Data must be a BestSolution or the cast throws. The same bc serves as the undo/redo
		/// context and as the source of the parent collection. m_Opt starts null, so COptQ returns
		/// null until an optimization editor has been seen active.
		/// </summary>
		public PGWOptBestSolution(BCBestSolution bc, ProblemDefinition pd, bool readOnly): 
			base(bc, readOnly)
		{
            bs = (BestSolution)bc.Data;
            m_historyContext = bc;
            m_ProblemDef = pd;
            m_Opt = null;

            // Descriptors are keyed by the property names held in the constants below, so a
            // renamed property must keep its constant in step. Only Included
            // (PROPERTY_BSOUTION_SELECT) is left editable.
            PropertyDescriptors[PROPERTY_BSOUTION_NAME].ReadOnlyFlag = true;
            PropertyDescriptors[PROPERTY_BSOUTION_SELECT].ReadOnlyFlag = false;
            PropertyDescriptors[PROPERTY_BSOUTION_SIMU].ReadOnlyFlag = true;
            PropertyDescriptors[PROPERTY_BSOUTION_STATUS].ReadOnlyFlag = true;
            PropertyDescriptors[PROPERTY_BSOUTION_OBJVAL].ReadOnlyFlag = true;
            PropertyDescriptors[PROPERTY_BSOUTION_CONF].ReadOnlyFlag = true;
            PropertyDescriptors[PROPERTY_BSOUTION_REPL].ReadOnlyFlag = true;
		}

        [Browsable(false)]
        public com.opttek.optquest.COptQuestSolution COptQ
        {
            // Parses strSolution as an integer rank for GetNthBestSolution, so a non-numeric
            // string makes int.Parse throw FormatException. Nothing is cached: every read asks the
            // optimization again, and Confidence and Replications can each trigger several reads.
            get
            { 
                if(Opt != null)
                {
                    com.opttek.optquest.COptQuestSolution v = Opt.GetNthBestSolution(int.Parse(bs.strSolution));
                    return v;
                }
                return null;
            }
        }

        [Browsable(false)]
        public BestSolution DataObject
        {
            get
            {
                return bs;
            }
        }

        [Browsable(false)]
        private Optimization Opt
        {
            // Reading this has a side effect. When an editor of type "Optimization" is active, its
            // Opt is stored in m_Opt; otherwise the last stored value is returned, which may be
            // null or may come from an editor that is no longer active. The cast assumes that any
            // editor of that data type is an OptimizationEditor.
            get
            {
                EditorWindow activeDoc = EditorWindowsServiceProvider.Instance.ActiveEditorWindow ;
                if (activeDoc != null && string.Equals(activeDoc.DataObject.Type, "Optimization"))
                {
                    return m_Opt = ((OptimizationEditor)activeDoc).Opt;
                }
                return m_Opt;
            }
        }

        [Browsable(false)]
        public ActionHistory History
        {
            get
            {
                return m_historyContext.History;
            }
        } // History
        [Browsable(false)]
        public bool IsHistoryEnabled
        {
            get
            {
                return m_historyContext.IsHistoryEnabled;
            }
        } // IsHistoryEnabled
        [Browsable(false)]
        public ProblemDefinition problem
        {
            get
            {
                return m_ProblemDef;
            }
            set
            {
                m_ProblemDef = value;
            }
        }

        [Browsable(false)]
        public ActionHistoryPath GetRootPath()
        {
            // Finds this record's position in problem.BestSolutions by comparing IDs. For example,
            // a match on the third entry gives the path "BestSolution" → "2". Returns null when
            // there is no match. The undo actions keep this path rather than the object, so the
            // history can locate a wrapper again later.
            int collectionIndex = 0;
            foreach (BestSolution bs in problem.BestSolutions)
            {
                if (string.Equals(DataObject.ID, bs.ID))
                {
                    return GetRootPath(collectionIndex);
                }

                collectionIndex++;
            }
            return null;
        } // GetRootPath

        [Browsable(false)]
        public static ActionHistoryPath GetRootPath(int collectionIndex)
        {
            // Builds a two-node path: the fixed collection name, then the index as a string.
            ActionHistoryPath rootPath = new ActionHistoryPath("BestSolution");
            rootPath.SetNext(new ActionHistoryPath(collectionIndex.ToString()));
            return rootPath;
        } // GetRootPath

        // functions
        [Browsable(false)]
        public virtual object GetContextByRootPath(ActionHistoryPath path)
        {
            // Always passes null as the second argument. The Included actions cast the result to
            // PGWOptBestSolution.
            return m_historyContext.GetContextByRootPath(path, null);
        } // GetContextByRootPath

        [Browsable(false)]
        protected override void OnPropertyChanged(PropertyChangedArgs args)
        {
            // The content is refreshed first; the parent collection is then marked dirty, then the
            // row is selected, then the current object is published.
            OnRefreshContent();

            // Mark the parent dirty.
            if (m_historyContext != null)
            {
                // This cast holds because the constructor stores a BCBestSolution in
                // m_historyContext.
                BCBestSolutions bcSolutions = ((BCBestSolution)m_historyContext).GetParentBestSolutions();
              
                if (bcSolutions != null)
                {
                    OptData_ObjectModify state = new OptData_ObjectModify(bcSolutions, "", ModificationType.DirtySet, false);
                    CStateServiceProvider.Instance.SetState(state);
                }

                {
                    // activeDoc is type-checked before it is cast, so this block also runs when
                    // no optimization editor is active.
                    EditorWindow activeDoc = EditorWindowsServiceProvider.Instance.ActiveEditorWindow ;
                    // In the post-optimization view, the matching row is selected by its
                    // simulation string. In any other case, the business object is flagged as
                    // selected instead.
                    if(activeDoc is OptimizationEditor && ((OptimizationEditor)activeDoc).m_CurControl != null && ((OptimizationEditor)activeDoc).m_CurControl is ArenaPostOptimizationControl)
                    {
                        ((ArenaPostOptimizationControl)((OptimizationEditor)activeDoc).m_CurControl).SelectCurrentRowAndModify(this.bs.strSimulation);
                    }
                    else
                    {
                        ((BCBestSolution)m_historyContext).Selected = true;
                    }

                    // The current-object state is only published when an "Optimization" editor is
                    // active. IgnoreSender marks this wrapper as the sender to skip.
                    if (activeDoc != null && string.Equals(activeDoc.DataObject.Type, "Optimization"))
                    {
                        Application_CurrentObject arg = new Application_CurrentObject((BCBestSolution)m_historyContext, (OptimizationEditor)activeDoc);
                        arg.IgnoreSender(this);
                        CStateServiceProvider.Instance.SetState(arg);
                    }
                }
            }          
        } // OnPropertyChanged

        /// <summary>
        /// Deliberately empty, so descriptor-based notifications do nothing here; all refresh work
        /// goes through the PropertyChangedArgs overload.
        /// </summary>
        [Browsable(false)]
        protected override void OnPropertyChanged(System.ComponentModel.PropertyDescriptor propertyDescriptor, System.ComponentModel.PropertyDescriptor parentPropertyDescriptor)
        {
        } // OnPropertyChanged

        /////////////////////
        #region Properties
        // 
        [Category("Basic")]
		public string Name
		{
			// Reads and writes the record directly, with no history entry. The grid cannot set
			// Name because its descriptor is read-only.
			get
			{ 
				return DataObject.Name;
			}
			set
			{
                DataObject.Name = value;
			}
		} // Name

        [Category("Optimization")]
        public bool Included
        {
            get
            {
                return DataObject.bInclude;
            }
            set
            {
                // The old value and the path are captured before DoAction, so the undo closure can
                // restore oldVal later.
                bool oldVal = DataObject.bInclude;
                ActionHistoryPath rootPath = GetRootPath();
                History.DoAction
                (
                ActionTarget => 
                {
                    // The wrapper is resolved by path when the action runs, and the action returns
                    // false if none is found. The data of the resolved wrapper is changed, but the
                    // notification is raised on this instance.
                    var pc = (PGWOptBestSolution)GetContextByRootPath(rootPath);
                    if (pc != null)
                    {
                        BestSolution dataObject = pc.DataObject;
                        dataObject.bInclude = (value);
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_BSOUTION_SELECT));
                        return true;
                    }
                    return false;
                }
                , 
                ActionTarget => 
                {
                    // Undo mirrors the do action, writing oldVal instead of value.
                    var pc = (PGWOptBestSolution)GetContextByRootPath(rootPath);
                    if (pc != null)
                    {
                        BestSolution dataObject = pc.DataObject;
                        dataObject.bInclude = (oldVal);
                        OnPropertyChanged(new PropertyChangedArgs(PROPERTY_BSOUTION_SELECT));
                        return true;
                    }
                    return false;
                }
                );
            }
        }

        [Category("Best Solution")]
        public string Simulation
        {
            get
            {
                // Like Name, the setter writes straight to the record with no history entry, and
                // the grid descriptor is read-only.
                return DataObject.strSimulation;
            }
            set
            {
                {
                    DataObject.strSimulation = value;
                }
            }
        } // Simulation number

        [Category("Best Solution")]
        public string Status
        {
            get
            {
                // Read-only: there is no setter, only the stored status string.
                return DataObject.strStatus;
            }
        } // Status feasible

        [Category("Best Solution")]
        public string ObjectiveValue
        {
            get
            {
                // The setter writes straight to the record with no history entry; the grid
                // descriptor is read-only.
                return DataObject.strObjectValue;
            }
            set
            {
                {
                    DataObject.strObjectValue = value;
                }
            }
        } // Optimal objective value

        [Category("Best Solution")]
        public string Confidence
        {
            get
            {
                // Prefers the active optimization editor's problem over the stored one. Reading
                // this property also sets the hide flags of Confidence and Replications, as
                // RefreshProperties does.
                ProblemDefinition pd = m_ProblemDef;
                EditorWindow activeDoc = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
                if (activeDoc != null && string.Equals(activeDoc.DataObject.Type, "Optimization"))
                {
                    pd = ((OptimizationEditor)activeDoc).OptProblem;
                }
                // pd falls back to the stored problem definition when no optimization editor is
                // active.
                if (pd.Options.Fix)
                {
                    PropertyDescriptors[PROPERTY_BSOUTION_CONF].HideFlag = true;                
                    PropertyDescriptors[PROPERTY_BSOUTION_REPL].HideFlag = true;
                }
                else
                {
                    PropertyDescriptors[PROPERTY_BSOUTION_CONF].HideFlag = false;
                    PropertyDescriptors[PROPERTY_BSOUTION_REPL].HideFlag = false;
                }
                // A solution is only reported as "Met" or "Not met" when error control varies
                // replications and bFixModify is false. Every other case, including a null COptQ,
                // yields an empty string.
                if (pd.Options.ErrorControl == Options.ErrorControlType.VARYREPLICATIONS && !pd.Options.bFixModify)
                {
                    if (COptQ == null)
                    {
                        return "";
                    }
                    return COptQ.SolutionMetConfidence() ? "Met" : "Not met";
                }
                return "";
            }
        } // Confidence Met

        [Category("Best Solution")]
        public int Replications
        {
            get
            {
                // Falls back to 1 when there is no solution, no optimization, or replications are
                // switched off. Only in the remaining case is the solution's own replication count
                // returned.
                if (COptQ == null || Opt == null)
                {
                    return 1;
                }

                if (Opt.GetUseReplications() == false)
                    return 1; 

                return COptQ.GetReplication();
            }
        }

        [Browsable(false)]
        protected override void RefreshProperties()
        {
            // The hide flags are set before base.RefreshProperties, so the base refresh runs with
            // them already in place.
            ProblemDefinition pd = m_ProblemDef;
            EditorWindow activeDoc = EditorWindowsServiceProvider.Instance.ActiveEditorWindow ;
            if (activeDoc != null && string.Equals(activeDoc.DataObject.Type, "Optimization"))
            {
                pd = ((OptimizationEditor)activeDoc).OptProblem;
            }
            // Like Confidence, this falls back to the stored problem definition.
            if (pd.Options.Fix)
            {
                PropertyDescriptors[PROPERTY_BSOUTION_CONF].HideFlag = true;
                PropertyDescriptors[PROPERTY_BSOUTION_REPL].HideFlag = true;
            }
            else
            {
                PropertyDescriptors[PROPERTY_BSOUTION_CONF].HideFlag = false;
                PropertyDescriptors[PROPERTY_BSOUTION_REPL].HideFlag = false;
            }

            base.RefreshProperties();    
        }
        #endregion

        // data members
        protected ELDENIA.ADK.UI.IActionHistoryContext m_historyContext;
        /// <summary>
        /// This holds the record from bc.Data. The loop variable in GetRootPath reuses the name bs
        /// inside that loop.
        /// </summary>
        private BestSolution bs;
        private ProblemDefinition m_ProblemDef;
        /// <summary>
        /// This cache is written only by the Opt getter.
        /// </summary>
        private Optimization m_Opt;

        /// <summary>
        /// Each value must equal its property name, because these strings are used as descriptor
        /// keys.
        /// </summary>
        public const string PROPERTY_BSOUTION_NAME = "Name";
        public const string PROPERTY_BSOUTION_SELECT = "Included";
        public const string PROPERTY_BSOUTION_SIMU = "Simulation";
        public const string PROPERTY_BSOUTION_STATUS = "Status";
        public const string PROPERTY_BSOUTION_OBJVAL = "ObjectiveValue";
        public const string PROPERTY_BSOUTION_CONF = "Confidence";
        public const string PROPERTY_BSOUTION_REPL = "Replications";
	}

}
