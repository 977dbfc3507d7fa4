/*
 * Serves the optimization part of the Arena visualization UI. It gathers model objects for the
 * expression builder, decides which optimization context-menu and Run-menu commands are editable,
 * visible or disabled, and drives optimization and refine runs. A run follows a fixed sequence:
 * SetStateChangeEditorAndTree puts the UI into simulate mode, the BCOptimization's OptObjManager
 * is called under a wait cursor, a success state is published, ResetStateChangeEditorAndTree
 * restores edit mode, and DisabaleToolbarItem recomputes the Run commands. Most context-menu
 * handlers read the Application_CurrentObject state and forward the click by reflection to a
 * method of the same purpose on the selected object. The singletons cached in the constructor,
 * chiefly the state service, are how these methods share UI state.
 */
using Arena;
namespace ELDENIA.Arena.UI.Visualization.Services
{
    using System;
    using System.Windows.Forms;
    using System.Reflection;
    using System.Collections.Generic;
    using ELDENIA.ADK.UI;
    using ELDENIA.ADK.UI.Services;
    using ELDENIA.ADK.UI.Navigation;
    using ELDENIA.ADK.UI.ToolWindows;
    using ELDENIA.ADK.UI.Editors;
    using ELDENIA.ADK.UI.BusinessClasses;
    using ELDENIA.ADK.UI.States;
    using ELDENIA.ADK.UI.Registration;
    using ELDENIA.Arena.SimanDataProvider;
    using ELDENIA.Arena.Logic;
    using ELDENIA.Arena.UI.Services.Visualization;
    using ELDENIA.Arena.UI.Visualization.States;
    using ELDENIA.Arena.UI.Visualization.ExpressionBuilderLib;
	
	/// <summary>
	/// Registered through ServiceProvider with ATStartup and the Arena service provider's name. The
	/// same instance is reached through the static Instance property, and the menu attributes below
	/// name its predicate methods with strings such as
	/// "service.OptimizationServiceProvider.IsEditable".
	/// </summary>
	[ServiceProvider(ServiceStartup.ATStartup, new string[] { "ArenaServiceProvider" })]
	public class OptimizationServiceProvider: IPackageService, INavigationService
	{
        #region declaration
        // Status-bar text that SetStateChangeEditorAndTree shows during a fastforward run;
        // STATUS_REFINING is shown for refine mode instead.
        const string STATUS_RUNNING = "Optimizing...";
        const string STATUS_REFINING = "Refining...";

        // Singletons cached once in the constructor: m_asp supplies model objects, run mode and
        // simulation status; m_stateService publishes and reads UI state; m_ewsp reports which
        // editor window is active.
        private ELDENIA.Arena.UI.Services.Visualization.ArenaServiceProvider m_asp;
        private CStateServiceProvider m_stateService;
        private EditorWindowsServiceProvider m_ewsp;
        
        // Besides caching the singletons, subscribes ToolbarItemState_EditorWndChg, so each
        // DisableToolbarItem_EditorWndChg state published later recomputes the disabled Run
        // commands for the newly active editor.
        public OptimizationServiceProvider()
        {
            m_asp = ArenaServiceProvider.Instance;
            m_stateService = CStateServiceProvider.Instance;
            m_ewsp = EditorWindowsServiceProvider.Instance;
            m_stateService.SubscribeState(ToolbarItemState_EditorWndChg, typeof(DisableToolbarItem_EditorWndChg));
        }
        
        // Initialize and Dispose are empty: setup happens in the constructor and nothing is
        // released here.
        public void Initialize() { }

        public void Dispose() { }
        #endregion

        #region implementation

        // Returns the runtime type name, so a derived class would report its own name rather than
        // OptimizationServiceProvider.
        public string ID
        {
           get { return GetType().Name; }
        }

        // Looks the service up in the service manager's table keyed by this type; the cast throws
        // InvalidCastException if that entry holds an object of another type.
        public static OptimizationServiceProvider Instance
        {
            get { return (OptimizationServiceProvider)CServiceManager.Instance.Services[typeof(OptimizationServiceProvider)]; }
        }

        // Context-menu "Properties" entry for the listed optimization tree nodes and items; it
        // activates the property tool window and leaves the current selection unchanged.
        [ContextMenuItemServiceProviderMethodAttribute("Properties", "&Properties", 90000, "Properties", "Displays object's properties", Shortcut.None, new String[] {
                "ELDENIA.Arena3D.Design.Optimization", 
                "ELDENIA.Arena.Logic.VDCControlsSubtree", 
                "ELDENIA.Arena.Logic.VDCSubTreeList", 
                "ELDENIA.Arena.Logic.VDCConstraintsSubtree", 
                "ELDENIA.Arena.Logic.VDCResponsesSubtree", 
                "ELDENIA.Arena.Logic.VDCObjectivesSubtree",
                "ELDENIA.Arena.Logic.VDCSSolutionsSubtree",
                "ELDENIA.Arena.Logic.VDCSubTreeListGroup",
                "ELDENIA.Arena.UI.Visualization.Objective",
                "ELDENIA.Arena.UI.Visualization.Constraint",
                "ELDENIA.Arena.UI.Visualization.SuggestedSolution",
                "ELDENIA.Arena.Logic.VDCOptimizationSubtree",
                "ELDENIA.Arena.Logic.VDCBSolutionsSubtree",
                "ELDENIA.Arena.UI.Visualization.BestSolution"
        })]
        public void FocusPropertiesToolWindow(object sender, EventArgs e)
        {
            PropertyToolWindow.Instance.ActivateTool(true);
        }

        /// <summary>
        /// This method is the interface for other modules to get data for expression builder.
        /// </summary>
        public List<OptQuestInfo> GetOptQuestInfo()
        {
            // Builds a flat list of OptQuestInfo entries for the expression builder: one pass per
            // requested SIMAN object kind, then a pass over expression-builder symbols that adds
            // only names not already present. In each SIMAN pass an empty category becomes "None".
            List<OptQuestInfo> OptQuestInfoList = new List<OptQuestInfo>();
            List<List<string[]>> listSimanObjInfo;
            object[] simanObjectNames;
            // Each inner array names an object space followed by the fields requested for it. By
            // the indices read below, column 0 of a returned row is the object name and column k
            // is the k-th requested field, so inserting or reordering a field shifts every index
            // used in the matching loop.
            simanObjectNames = new object[]{      
                new object[]{SimanDataProvider.SimanObjectSpace.VaryingResource,    // variable resource
                              "Category Type",      
                              "Capacity or Schedule", 
                              "Integer or Sched Id"
                              },
                new object[]{   SimanDataProvider.SimanObjectSpace.Variable,   // variable INTEGER,REAL, BOOLEAN
                              "Category Type",
                              "Clear Option",
                              "1-D Array Index",
                              "2-D Array Index",
                              "Data Type",
                              "Initial Values"   
                              },
                new object[]{   SimanDataProvider.SimanObjectSpace.Level,   // LEVEL
                              "Name",
                              "Data Type",
                              "Category",
                              "Process ID",
                  },
                new object[]{   SimanDataProvider.SimanObjectSpace.Statistic,   // STATISTIC
                              "Name",
                              "Data Type",
                              "Category",
                              "Process ID"
                   },
                new object[]{   SimanDataProvider.SimanObjectSpace.CONTINUOUS,   // CONTINUOUS
                              "Data Type",
                              "Category",
                              "Process ID"   
                  },
                new object[]{   SimanDataProvider.SimanObjectSpace.TALLY,   // TALLY
                              "Data Type",
                              "Category",
                              "Process ID"  
                  },
                new object[]{  SimanDataProvider.SimanObjectSpace.COUNTER,   // COUNTER
                              "Name",
                              "Data Type",
                              "Category",
                              "Process ID"  
                  }
            };
            // The loops below read this result by position, so position n must hold the rows for
            // entry n of simanObjectNames; for example, position 4 answers the CONTINUOUS request,
            // and its items get Type "Output".
            listSimanObjInfo = m_asp.GetSimanObjectsList(simanObjectNames);
            // An ArgumentOutOfRangeException, such as reading position 6 of a result that holds
            // fewer lists, is reported, and the entries built so far are still returned.
            try
            {
                // A result with no lists at all yields an empty list, and the symbol pass is not
                // reached either.
                if (listSimanObjInfo.Count == 0)
                    return OptQuestInfoList;

                // VARYING RESOURCE
                foreach (string[] listResource in listSimanObjInfo[0])
                {
                    // The initial value stays 0 unless the "Capacity or Schedule" field decodes to
                    // "Capacity"; then the integer field is parsed. For example, "Capacity" with
                    // "3" gives 3.0, while a schedule-based resource or an unparsable number gives
                    // 0, because TryParse writes 0 on failure.
                    double initvalue = 0.0;
                    if (Utility.XMLToData(listResource[2]) == "Capacity")
                    {
                        Double.TryParse(Utility.XMLToData(listResource[3]), out initvalue);
                    }
                    string category = Utility.XMLToData(listResource[1]);
                    if (category == "")
                    {
                        category = "None";
                    }
                    OptQuestInfo item = new OptQuestInfo();
                    // The resource name is taken raw from column 0, while every other field passes
                    // through Utility.XMLToData.
                    item.Name = listResource[0];
                    item.Category = category;
                    item.InitialValue = initvalue;
                    item.Type = "Resource";
                    item.DataType = "Variable";
                    OptQuestInfoList.Add(item);           
                }

                // VARIABLE
                foreach (string[] listVariable in listSimanObjInfo[1])
                {
                    // Variables whose category is "Exclude" produce no entries. Every other
                    // variable produces two entries with the same name: a "VariableControl" and a
                    // "VariableResponse".
                    string category = Utility.XMLToData(listVariable[1]);
                    if (category == "")
                    {
                        category = "None";
                    }
                    if (!(category=="Exclude"))
                    {
                        int numDim;
                        Tuple<int, int> xDim, yDim;
                        string dataType;
                        double initvalue;
                        // numDim is computed from both index fields together. Each Tuple from
                        // XMLToDimension gives the lower (Item1) and upper (Item2) bound of one
                        // dimension.
                        numDim = Utility.XMLToIndices(listVariable[3],listVariable[4]);
                        xDim = Utility.XMLToDimension(listVariable[3]);
                        yDim = Utility.XMLToDimension(listVariable[4]);
                        dataType = Utility.XMLToData(listVariable[5]);
                        initvalue = 0.0;
                        // Only scalar Real variables get an initial value. The first element of
                        // the first row of initial values is read: "Infinite" maps to positive
                        // infinity, and a missing or unparsable value leaves 0.0. Arrays and
                        // non-Real types keep 0.0.
                        if (numDim == 0 && dataType == "Real")
                        {
                            var initValues = Utility.XMLToInitValues(listVariable[6]);
                            if (initValues.Length > 0 && initValues[0].Length > 0)
                            {
                                if (initValues[0][0] == "Infinite")
                                {
                                    initvalue = double.PositiveInfinity;
                                }
                                else
                                {
                                    double.TryParse(initValues[0][0], out initvalue);
                                }
                            }                         
                        }
                        // Add to CONTROLLABLE

                            OptQuestInfo item = new OptQuestInfo();
                            // The control entry carries InitialValue. The response entry below
                            // copies the name, category, bounds and data type, but leaves
                            // InitialValue at its default.
                            item.Name = listVariable[0];
                            item.Category = category;
                            item.NumDimensions = numDim;
                            item.Dim1LowerLimit = xDim.Item1;
                            item.Dim1UpperLimit = xDim.Item2;
                            item.Dim2LowerLimit = yDim.Item1;
                            item.Dim2UpperLimit = yDim.Item2;
                            item.InitialValue = initvalue;
                            item.Type = "VariableControl";
                            item.DataType = dataType;
                            OptQuestInfoList.Add(item);

                            // Add to RESPONSE
                            item = new OptQuestInfo();
                            // The response entry is a new OptQuestInfo because the list stores
                            // references; setting fields on the control entry's object instead
                            // would rewrite the control entry already added.
                            item.Name = listVariable[0];
                            item.Category = category;
                            item.NumDimensions = numDim;
                            item.Dim1LowerLimit = xDim.Item1;
                            item.Dim1UpperLimit = xDim.Item2;
                            item.Dim2LowerLimit = yDim.Item1;
                            item.Dim2UpperLimit = yDim.Item2;
                            item.Type = "VariableResponse";
                            item.DataType = dataType;
                            OptQuestInfoList.Add(item);
                    }
                }

                // DSTAT
                foreach (string[] listDstat in listSimanObjInfo[2])
                {
                    // Level rows include a requested Name field, so the name comes from column 1
                    // and the category from column 3, unlike the resource rows, which use column
                    // 0. These items get Type "DStat".
                    string category = Utility.XMLToData(listDstat[3]);
                    if (category == "")
                    {
                        category = "None";
                    }
                    OptQuestInfo item = new OptQuestInfo();
                    item.Name = Utility.XMLToData(listDstat[1]);
                    item.DataType = Utility.XMLToData(listDstat[2]);
                    item.Category = category;
                    item.ProcessID = Utility.XMLToData(listDstat[4]);
                    item.Type = "DStat";
                    OptQuestInfoList.Add(item);
                }

                // CSTAT
                foreach (string[] listSimpleStat in listSimanObjInfo[3])
                {
                    // Statistic rows have the same layout as level rows (Name at 1, Data Type at
                    // 2, Category at 3, Process ID at 4) and become "CStat" items.
                    string category = Utility.XMLToData(listSimpleStat[3]);
                    if (category == "")
                    {
                        category = "None";
                    }
                    OptQuestInfo item = new OptQuestInfo();
                    item.Name = Utility.XMLToData(listSimpleStat[1]);
                    item.DataType = Utility.XMLToData(listSimpleStat[2]);
                    item.Category = category;
                    item.ProcessID = Utility.XMLToData(listSimpleStat[4]);
                    item.Type = "CStat";
                    OptQuestInfoList.Add(item);
                }

                // Output
                foreach (string[] listTally in listSimanObjInfo[4])
                {
                    // Position 4 answers the CONTINUOUS request, which has no Name field. The name
                    // is therefore column 0 and the category column 2, and the items get Type
                    // "Output".
                    string category = Utility.XMLToData(listTally[2]);
                    if (category == "")
                    {
                        category = "None";
                    }
                    OptQuestInfo item = new OptQuestInfo();
                    item.Name = listTally[0];
                    item.DataType = Utility.XMLToData(listTally[1]);
                    item.Category = category;
                    item.ProcessID = Utility.XMLToData(listTally[3]);
                    item.Type = "Output";
                    OptQuestInfoList.Add(item);
                }

                // Tally
                foreach (string[] listCounter in listSimanObjInfo[5])
                {
                    // Position 5 answers the TALLY request, laid out like CONTINUOUS, and its
                    // items get Type "Tally".
                    string category = Utility.XMLToData(listCounter[2]);
                    if (category == "")
                    {
                        category = "None";
                    }
                    OptQuestInfo item = new OptQuestInfo();
                    item.Name = listCounter[0];
                    item.DataType = Utility.XMLToData(listCounter[1]);
                    item.Category = category;
                    item.ProcessID = Utility.XMLToData(listCounter[3]);
                    item.Type = "Tally";
                    OptQuestInfoList.Add(item);
                }

                // Counter
                foreach (string[] listLevel in listSimanObjInfo[6])
                {
                    // Position 6 answers the COUNTER request, which does include a Name field, so
                    // the columns shift by one as in the level pass. These items get Type
                    // "Counter".
                    string category = Utility.XMLToData(listLevel[3]);
                    if (category == "")
                    {
                        category = "None";
                    }
                    OptQuestInfo item = new OptQuestInfo();
                    item.Name = Utility.XMLToData(listLevel[1]);
                    item.DataType = Utility.XMLToData(listLevel[2]);
                    item.Category = category;
                    item.ProcessID = Utility.XMLToData(listLevel[4]);
                    item.Type = "Counter";
                    OptQuestInfoList.Add(item);
                }

                //Utility variables
                foreach (ExprnBldrSymbol sym in m_asp.GetExpressionSymbols().Variables)
                {
                    // Symbols whose SemanticType is None are skipped. Others are added only when
                    // no entry built so far has the same Name, so a name already listed, whether
                    // from SIMAN or from an earlier symbol, is not added twice. Find scans the
                    // whole list for each symbol.
                    if (sym.SemanticType != SemanticType.None)
                    {
                        OptQuestInfo item = OptQuestInfoList.Find(info => info.Name == sym.Expression);
                        if (item == null)
                        {
                            // A null category becomes "None", and a null process ID or data type
                            // becomes an empty string. The Type string is the name of the
                            // SemanticType enum member.
                            string category = (sym.Category == null) ? "None" : sym.Category;
                            string processId = (sym.ProcessID == null) ? String.Empty : sym.ProcessID;
                            string dataType = (sym.DataTypeName == null) ? String.Empty : sym.DataTypeName;

                            OptQuestInfoList.Add(new OptQuestInfo()
                                                 {
                                                     Name = sym.Expression,
                                                     Type = sym.SemanticType.ToString(),
                                                     Category = category,
                                                     ProcessID = processId,
                                                     DataType = dataType
                                                 });
                        }
                    }
                }


            }
            catch (ArgumentOutOfRangeException exn)
            {
                // This exception is reported rather than rethrown, so callers still receive the
                // list, possibly partial; other exception types propagate to the caller.
                CReports.ReportError(exn);
            }

            return OptQuestInfoList;
        }

        /// <summary>
        /// This method returns the servive whether it is editable or not.
        /// </summary>
        /// <returns>True or False</returns>
        public bool IsEditable()
        {
            // Editable only while the simulation is stopped and at least one of the two Edgtr.Inst
            // flags is set; otherwise the result is false, whatever is selected.
            bool editable = false; 
            if (ArenaServiceProvider.Instance.IsSimulationStopped())
            {
                if (Edgtr.Inst.Sedu || Edgtr.Inst.Nied)
                {
                    // For best-solutions, suggested-solutions and constraints subtrees, editing
                    // requires GetChildren to return non-null. Any other selected object, and a
                    // missing current-object state, counts as editable.
                    Application_CurrentObject objState = m_stateService.GetState("Application_CurrentObject") as Application_CurrentObject;
                    
                    if (objState != null && objState.Value is BCOptObjectBase &&
                        objState.ObjectType == "VDCBSolutionsSubtree")
                    {
                        // Each branch casts Value to the class that matches its ObjectType string,
                        // so the ObjectType and the concrete class of Value are expected to agree.
                        BCBestSolutions bsolutions = (BCBestSolutions)objState.Value;
                        if (bsolutions.GetChildren() != null)
                        {
                            editable = true;
                        }
                    }
                    else if (objState != null && objState.Value is BCOptObjectBase &&
                        objState.ObjectType == "VDCSSolutionsSubtree")
                    {
                        BCOptSuggestedSolutions ssolutions = (BCOptSuggestedSolutions)objState.Value;
                        if (ssolutions.GetChildren() != null)
                        {
                            editable = true;
                        }
                    }
                    else if (objState != null && objState.Value is BCOptObjectBase &&
                        objState.ObjectType == "VDCConstraintsSubtree")
                    {
                        BCOptConstraints constraints = (BCOptConstraints)objState.Value;
                        if (constraints.GetChildren() != null)
                        {
                            editable = true;
                        }
                    }
                    else
                    {
                        editable = true;
                    }
                }
            }
            return editable;
        }

        /// <summary>
        /// Update Status Bar
        /// Display Optimizing... when Optimizing; Refining... when refining
        /// </summary>
        /// <param name="text"></param>
        private void SetStatusText(string text)
        {
            // Null or empty text restores the default status instead of showing an empty panel;
            // ResetStateChangeEditorAndTree relies on this by passing null.
            if (String.IsNullOrEmpty(text))
            {
                StatusBarServiceProvider.Instance.ResetStatus();
                return;
            }
            // Non-empty text is written directly into the status panel, replacing whatever it
            // showed.
            StatusBarServiceProvider.Instance.StatusPanel.Text = text;
        }

        private void DisableMenuItems()
        {
            // Commands disabled for the length of a run: file commands, clipboard, undo/redo,
            // delete, options and the other Run commands. Application_DisabledMenuItems.Reset in
            // ResetStateChangeEditorAndTree lifts them again.
            Application_DisabledMenuItems.Set(new String[] { 
                "File/NewDocument",
                "File/Open",
                "File/Save",
                "File/SaveAs",
                "File/RecentDocuments",
                "Edit/Cut",
                "Edit/Copy",
                "Edit/Paste",
                "View/Refresh",
                "Edit/Undo",
                "Edit/Redo",
                "Edit/Delete",
                "Tools/Options",
                "Run/Step",
                "Run/FastForward",
                "Run/Pause"
            });
        }

        /// <summary>
        /// Disable option like Run->Refine before optimization has been completed. User shouldn't be able to click on refine
        /// before a solution has been obtained because refine uses simulation history
        /// </summary>
        private void DisabaleToolbarItem(bool bOpt, bool bRunComplete)
        {
            // With bOpt true, the result depends on the active OptimizationEditor's data. No
            // problem definition disables FastForward, Step and Refine. A completed run whose
            // refine type is not NO_ADVANCEDOPT disables only FastForward and Step, leaving Refine
            // available. Any other case disables all three.
            if (bOpt)
            {
                EditorWindow activeewin = m_ewsp.ActiveEditorWindow;
                ProblemDefinition problemdefData = null;

                // If the active window is not an OptimizationEditor, no Set call is made and the
                // disabled set stays as it was.
                if (activeewin is OptimizationEditor)
                {
                    BCOptimization vdcOpt = activeewin.DataObject as BCOptimization;
                    problemdefData = vdcOpt.ProblemdefData;
                    
                    //Disable Optimization refine
                    if (problemdefData == null)
                    {
                        Application_DisabledMenuItems.Set(new String[] {
                                                                        "Run/FastForward",
                                                                        "Run/Step",
                                                                        "Run/Refine"
                    });
                        return;
                    }
                    else if (vdcOpt.bRunComplete &&
                            problemdefData != null && 
                            problemdefData.RefineSolutions.RefineType != RefineAdvancedOpt.NO_ADVANCEDOPT)
                    {
                        Application_DisabledMenuItems.Set(new String[] {
                                                                        "Run/FastForward", 
                                                                        "Run/Step"                                                           
                    });
                        return;                
                    }            
                    else
                    {
                        Application_DisabledMenuItems.Set(new String[] {
                                                                        "Run/FastForward",
                                                                        "Run/Step",
                                                                        "Run/Refine"
                    });
                        return;
                    }
                }
            }
            else
            {
                // Outside an optimization editor only Refine is disabled, which leaves FastForward
                // and Step available there.
                Application_DisabledMenuItems.Set(new String[] {
                                                                "Run/Refine"
                });
            }
        }

        /// <summary>
        /// Indicate whether it is enable to set Refine
        /// </summary>
        /// <returns></returns>
        public bool IsRefineEnalbe()
        {
            // Applies the same test as the middle branch of DisabaleToolbarItem: true only for an
            // OptimizationEditor with a BCOptimization whose run is complete and whose refine type
            // is not NO_ADVANCEDOPT. The OptRefine context-menu attribute names this method.
            EditorWindow activeewin = m_ewsp.ActiveEditorWindow;
            if (activeewin != null && activeewin is OptimizationEditor)
            {
                BCOptimization vdcOpt = activeewin.DataObject as BCOptimization;
                ProblemDefinition problemdefData = (vdcOpt != null) ? vdcOpt.ProblemdefData : null;
                
                if (vdcOpt != null &&
                    vdcOpt.bRunComplete &&
                    problemdefData != null &&
                    problemdefData.RefineSolutions.RefineType != RefineAdvancedOpt.NO_ADVANCEDOPT)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// This method returns the servive whether it is visible or not.
        /// </summary>
        /// <returns>True or False</returns>
        public bool IsVisible()
        {
            // Only VDCSubTreeList nodes can hide commands. Such a node shows them when its ID
            // starts with "ListResources" or "ListUser Specified", or when its GetType member
            // equals OPTRESPONSES. Any other selection, or no current-object state, shows them;
            // for example, a subtree list with ID "ListResources1" returns true.
            bool editable = false;
            Application_CurrentObject objState = m_stateService.GetState("Application_CurrentObject") as Application_CurrentObject;
            // SubTree for controls, responses and Objective subtrees
            if (objState != null && (objState.Value is BCOptObjectBase) &&
                objState.ObjectType == "VDCSubTreeList")
            {
                String id = objState.Value.ID;
                if (id.StartsWith("ListResources") ||
                    id.StartsWith("ListUser Specified"))
                {
                    editable = true;
                }
                BCOptObjectBase vobj = (BCOptObjectBase)objState.Value;
                // GetType here is a member of BCOptObjectBase compared with OptObjectType values,
                // not the Object.GetType() method.
                if (vobj.GetType.Equals(OptObjectType.OPTRESPONSES))
                {// It is for test on responses subtree
                    editable = true;
                }
            }
            else
            {
                editable = true;
            }
            return editable;
        }

        /// <summary>
        /// This function is invoked to indicate whether start a refine or optimization
        /// </summary>
        /// <returns></returns>
        public bool IsOptQuestRefine()
        {
            // True in refine, fastforward, animate and step modes. The Run/Refine menu attribute
            // references this method with a leading "!", so the condition it supplies holds only
            // when none of these modes is active.
            if (ArenaServiceProvider.Instance.GetRunMode() == RunMode.refine ||
                ArenaServiceProvider.Instance.GetRunMode() == RunMode.fastforward ||
                ArenaServiceProvider.Instance.GetRunMode() == RunMode.animate ||
                ArenaServiceProvider.Instance.GetRunMode() == RunMode.step)//Run the Optquest
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// This method invoked before optimization run begin
        /// </summary>
        public void BeforeRunningStateChange()
        {
            // Public hook that performs the same transition StartSimulation makes, always in
            // fastforward mode.
            SetStateChangeEditorAndTree(RunMode.fastforward); 
        }

        /// <summary>
        /// This method invoked after optimization complete
        /// </summary>
        public void AfterRunningStateChange()
        {           
            // Edit mode is restored first. Then, only when the active editor holds an
            // "Optimization" object, the disabled Run commands are recomputed for it; running
            // DisabaleToolbarItem before the reset would let Reset clear what it had just set.
            ResetStateChangeEditorAndTree();

            //to disable menu item Run/FastForward after optimization run complete
            EditorWindow activeewin = m_ewsp.ActiveEditorWindow;
            if (activeewin == null || !string.Equals(activeewin.DataObject.Type, "Optimization"))
            {
                return;
            }
            BCOptimization vdcOpt = activeewin.DataObject as BCOptimization;
            // The first argument is true here, since the early return above excludes other types.
            DisabaleToolbarItem(string.Equals(activeewin.DataObject.Type, "Optimization"), vdcOpt.bRunComplete);
        }

        /// <summary>
        /// This method will be called when optimization run
        /// </summary>
        /// <param name="RunMode"></param>
        private void SetStateChangeEditorAndTree(RunMode RunMode)
        {
            // The simulation-mode state is published before menus and package mode change. Only
            // fastforward and refine change the status text; other modes leave it as it is.
            m_stateService.SetState(new Visualization_SimulationMode(RunMode));

            if (RunMode == RunMode.fastforward)
                SetStatusText(STATUS_RUNNING);

            if (RunMode == RunMode.refine)
                SetStatusText(STATUS_REFINING);

            // The package switches to "Simulate" mode; ResetStateChangeEditorAndTree switches it
            // back to "Edit".
            DisableMenuItems();
            ModeServiceProvider.Instance.SetPackageMode("Simulate");
        }

        /// <summary>
        /// This method will be called after optimization complete
        /// </summary>
        private void ResetStateChangeEditorAndTree()
        {
            // Undoes SetStateChangeEditorAndTree step by step: clears the disabled commands,
            // returns to "Edit", restores the default status by passing null, and publishes
            // RunMode.reset. Callers use it after success, on the early exit in StartSimulation,
            // and in their catch blocks.
            Application_DisabledMenuItems.Reset();
            ModeServiceProvider.Instance.SetPackageMode("Edit");
            SetStatusText(null);
            m_stateService.SetState(new Visualization_SimulationMode(RunMode.reset));
        }
       
        
        // Select All entry for the listed subtree nodes, gated by IsEditable and IsVisible through
        // their service paths.
        [ContextMenuItemServiceProviderMethodAttribute("SelectAll", "Select All", 100,null, "Select all", Shortcut.None,
            "service.OptimizationServiceProvider.IsEditable",
            "service.OptimizationServiceProvider.IsVisible", null, new String[] {
                "ELDENIA.Arena.Logic.VDCControlsSubtree",
                "ELDENIA.Arena.Logic.VDCConstraintsSubtree",
                "ELDENIA.Arena.Logic.VDCResponsesSubtree",
                "ELDENIA.Arena.Logic.VDCSubTreeList",
                "ELDENIA.Arena.Logic.VDCSubTreeListGroup",
                "ELDENIA.Arena.Logic.VDCBSolutionsSubtree",
                "ELDENIA.Arena.Logic.VDCSSolutionsSubtree"
            })]
        public void SelectAll(object sender, EventArgs e)
        {
            // Forwards to a method named "SelectAll" on the selected object's runtime class,
            // public or not, passing the original sender and event args. If that class has no such
            // method, InvokeMember throws MissingMethodException, which propagates to the caller.
            Application_CurrentObject objState = m_stateService.GetState("Application_CurrentObject") as Application_CurrentObject;

            if (!objState.IsNone && objState.Value is BCOptObjectBase)
            {
                BCExplorerBase activeBc = (BCExplorerBase)objState.Value;
                if (activeBc != null)
                {
                    activeBc.GetType().InvokeMember("SelectAll", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod, null,
                        activeBc, new object[] { sender, e });
                }
            }
        }

        [ContextMenuItemServiceProviderMethodAttribute("RemoveAll", "Remove All", 200,null, "Remove all", Shortcut.None,
            "service.OptimizationServiceProvider.IsEditable",
            "service.OptimizationServiceProvider.IsVisible", null, new String[] {                
                "ELDENIA.Arena.Logic.VDCControlsSubtree",
                "ELDENIA.Arena.Logic.VDCConstraintsSubtree",
                "ELDENIA.Arena.Logic.VDCResponsesSubtree",
                "ELDENIA.Arena.Logic.VDCSubTreeList",
                "ELDENIA.Arena.Logic.VDCSubTreeListGroup",
                "ELDENIA.Arena.Logic.VDCBSolutionsSubtree",
                "ELDENIA.Arena.Logic.VDCSSolutionsSubtree"
            })]
        public void RemoveAll(object sender, EventArgs e)
        {
            // Uses the same reflective dispatch as SelectAll, but calls "ClearAll" and looks up
            // the state by type instead of by name.
            Application_CurrentObject objState = m_stateService.GetState(typeof(Application_CurrentObject)) as Application_CurrentObject;

            if (!objState.IsNone && objState.Value is BCOptObjectBase)
            {
                BCExplorerBase activeBc = (BCExplorerBase)objState.Value;
                if (activeBc != null)
                {
                    activeBc.GetType().InvokeMember("ClearAll", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod, null,
                        activeBc, new object[] { sender, e });
                }
            }
        }

        // Unlike SelectAll and RemoveAll, the Add attribute names no editable or visible predicate
        // methods.
        [ContextMenuItemServiceProviderMethodAttribute("Add", "Add", 200,null, "Add", Shortcut.None,
            "", "", null, new String[] {                               
                "ELDENIA.Arena.Logic.VDCConstraintsSubtree",
                "ELDENIA.Arena.Logic.VDCObjectivesSubtree",
                "ELDENIA.Arena.Logic.VDCSSolutionsSubtree"
            })]
        public void Add(object sender, EventArgs e)
        {
            // Forwards to the selected object's "Add" method by reflection, only when the
            // selection is a BCOptObjectBase.
            Application_CurrentObject objState = m_stateService.GetState(typeof(Application_CurrentObject)) as Application_CurrentObject;

            if (!objState.IsNone && objState.Value is BCOptObjectBase)
            {
                BCExplorerBase activeBc = (BCExplorerBase)objState.Value;
                if (activeBc != null)
                {
                    activeBc.GetType().InvokeMember("Add", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod, null,
                        activeBc, new object[] { sender, e });
                }
            }
        }

        // Run entry on the optimization subtree node. This entry and
        // StartSimulationWithMenuHandler both lead to StartSimulation.
        [ContextMenuItemServiceProviderMethodAttribute("OptRun", "Run", 300, null, "Run", Shortcut.None,
            "",
            "", null, new String[] {
                "ELDENIA.Arena.Logic.VDCOptimizationSubtree"
            })]
        public void OptRun(object sender, EventArgs e)
        {
            this.StartSimulation();
        }

        // Refine entry, tied to IsRefineEnalbe through its attribute, leading to the same
        // StartRefine as the Run/Refine menu.
        [ContextMenuItemServiceProviderMethodAttribute("OptRefine", "Refine", 310,null, "Refine", Shortcut.None,
            "service.OptimizationServiceProvider.IsRefineEnalbe",
            "", null, new String[] { // to be applicable for the several context menus type.
                "ELDENIA.Arena.Logic.VDCOptimizationSubtree"
            })]
        public void OptRefine(object sender, EventArgs e)
        {
            this.StartRefine();
        }

        /// <summary>
        /// Export the Optimization Solutions to csv
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [ContextMenuItemServiceProviderMethodAttribute("ExportOptQuest", "Export &OptQuest", 160, "optimization", "Export Solutions", Shortcut.None,
            "",
            "", null, new String[] { // to be applicable for the several context menus type.
                "ELDENIA.Arena.Logic.VDCOptimizations",
                "ELDENIA.Arena3D.Design.Optimization"
            }
        )]
        public void ExportOptQuest(object sender, EventArgs e)
        {
            // Finds the tool window registered under the selected object's ExplorerID and calls
            // its "ExportOptQuest" method by reflection, passing this service as sender and a new
            // EventArgs. Nothing happens if that tool is not accessible or not found. The selected
            // object is expected to be a BCExplorerBase.
            Application_CurrentObject objState = m_stateService.GetState(typeof(Application_CurrentObject)) as Application_CurrentObject;
            if (!objState.IsNone)
            {
                String treeName = (objState.Value as BCExplorerBase).ExplorerID;
                if (ToolWindowsServiceProvider.Instance.ToolWindows.IsToolAccessible(treeName))
                {
                    ToolWindow wndBCToolWindow = ToolWindowsServiceProvider.Instance[treeName];
                    if (wndBCToolWindow != null)
                    {
                        wndBCToolWindow.GetType().InvokeMember("ExportOptQuest", BindingFlags.InvokeMethod, null,
                        wndBCToolWindow, new object[] { this, new EventArgs() });
                    }
                }
            }
        }

        // Menu entry point for starting a run; the work is done in StartSimulation.
        public void StartSimulationWithMenuHandler(object sender, EventArgs e)
        {
            StartSimulation(); 
        }
        
        private void StartSimulation()
        {
            try
            {
                // Prepares ValidationHelper before the run; its CounterOfErrors and
                // CounterOfWarnings are read after the run to decide what to show.
                ValidationHelper.BeforeValidationInit();

                // The editor and tree enter simulate mode before the check for the active editor.
                // If that check returns early, the state is reset before returning.
                SetStateChangeEditorAndTree(RunMode.fastforward);
                EditorWindow activeewin = m_ewsp.ActiveEditorWindow;

                if (activeewin == null || !string.Equals(activeewin.DataObject.Type, "Optimization"))
                {
                    ResetStateChangeEditorAndTree();
                    return;
                }
              
                // The document root must be a BCVisualization. Its Arena model, when present, is
                // activated before the run.
                BCVisualization doc = (BCVisualization)CDataAccessServiceProvider.Instance.DocumentPort.DocumentRoot;
                // Ensure that the model has focus
                IModel model = doc.ArenaModel;
                if (model != null)
                    model.Activate();

                BCOptimization vdcOpt = activeewin.DataObject as BCOptimization;
                // The wait cursor brackets each blocking OptObjManager call. This first call, on
                // the Optimization subtree with OPTRUN, is the run itself; a later call on
                // BestSolutions uses OPTNO.
                CServiceManager.Instance.Parent.Cursor = Cursors.WaitCursor;
                vdcOpt.OptObjManager.GetNodeCtrlID(OptQuestSubTreeType.Optimization, OptRunMode.OPTRUN);
                CServiceManager.Instance.Parent.Cursor = Cursors.Default;

                // sendout an state for successful run
                OptStateRunSucce newOptStateRunSucce = new OptStateRunSucce(vdcOpt, false);//false indicate run completely
                // OptStateRunSucce is published after the run call returns and before best
                // solutions are requested.
                m_stateService.SetState(newOptStateRunSucce);

                CServiceManager.Instance.Parent.Cursor = Cursors.WaitCursor;
                vdcOpt.OptObjManager.GetNodeCtrlID(OptQuestSubTreeType.BestSolutions, OptRunMode.OPTNO);
                CServiceManager.Instance.Parent.Cursor = Cursors.Default;

                // Edit mode is restored before validation results are shown and the Run commands
                // recomputed, so Reset does not clear the entries DisabaleToolbarItem sets.
                ResetStateChangeEditorAndTree();

                if (ValidationHelper.CounterOfErrors > 0 || ValidationHelper.CounterOfWarnings > 0)
                {
                    // Passes true when at least one error exists and false when there are only
                    // warnings; with neither, nothing is shown.
                    ValidationHelper.ShowLogItemsInTaskList(ValidationHelper.CounterOfErrors > 0 ? true : false);
                }

                //disable optimization
                DisabaleToolbarItem(string.Equals(activeewin.DataObject.Type, "Optimization"), vdcOpt.bRunComplete);
            }
            catch (Exception excep)
            {
                // Any failure is reported, the optimization object is told to stop through the
                // state service, and the UI returns to edit mode.
                CReports.ReportError(excep);
                m_stateService.OnOptObjectStop();
                ResetStateChangeEditorAndTree();

            }
        }

        public void StopSimulationWithMenuHandler(object sender, EventArgs e)
        {
            try
            {
                // Stops through the state service and then restores edit mode; a failure is
                // reported and not rethrown.
                m_stateService.OnOptObjectStop();
                ResetStateChangeEditorAndTree();
            }
            catch (Exception exp)
            {
                CReports.ReportError(exp);
            }
        }

        // Run/Refine menu command, conditioned on the negated IsOptQuestRefine; it leads to the
        // same StartRefine as the context-menu Refine.
        [MenuItemServiceProviderMethodAttribute("Run/Refine", "&Refine", 6350,
            "RefineOptimization", "Refine Optimization solutions", System.Windows.Forms.Shortcut.None,
            "!service.OptimizationServiceProvider.IsOptQuestRefine ",
           null, null //initial the state
        )]
        public void RefineOptimizationWithMenuHandler(object sender, EventArgs e)
        {
            this.StartRefine();
        }

        private void StartRefine()
        {
            try
            {
                ValidationHelper.BeforeValidationInit();

                // Both early exits, no optimization editor or a run not yet complete, come before
                // SetStateChangeEditorAndTree, so neither path needs a reset.
                EditorWindow activeewin = m_ewsp.ActiveEditorWindow;
                if (activeewin == null || !string.Equals(activeewin.DataObject.Type, "Optimization"))
                {
                    return;
                }
                BCOptimization vdcOpt = activeewin.DataObject as BCOptimization;

                if (!vdcOpt.bRunComplete)
                {
                    return;
                }

                SetStateChangeEditorAndTree(RunMode.refine);
                CServiceManager.Instance.Parent.Cursor = Cursors.WaitCursor;
                // The returned node control id decides the outcome: the refine-success state is
                // published only when the id is non-empty.
                string nodectrlId = vdcOpt.OptObjManager.GetNodeCtrlID(OptQuestSubTreeType.Optimization, OptRunMode.OPTREFINE);
                CServiceManager.Instance.Parent.Cursor = Cursors.Default;
                if (!string.Equals(nodectrlId, ""))
                {
                    // sendout refine state for successful refine
                    OptStateRefineSucce newOptStateRefineSucce = new OptStateRefineSucce(vdcOpt, false);//false indicate run completely
                    m_stateService.SetState(newOptStateRefineSucce);
                }

                // After the reset, RefreshBCSolutions is called on the optimization's object
                // manager. Validation results and Run commands are then handled as in
                // StartSimulation.
                ResetStateChangeEditorAndTree();

                vdcOpt.OptObjManager.RefreshBCSolutions();

                if (ValidationHelper.CounterOfErrors > 0 || ValidationHelper.CounterOfWarnings > 0)
                {
                    ValidationHelper.ShowLogItemsInTaskList(ValidationHelper.CounterOfErrors > 0 ? true : false);
                }

                //disable optimization
                DisabaleToolbarItem(string.Equals(activeewin.DataObject.Type, "Optimization"), vdcOpt.bRunComplete);
            }
            catch (Exception excep)
            {
                CReports.ReportError(excep);
                m_stateService.OnOptObjectStop();
                ResetStateChangeEditorAndTree();

            }
        }

        /// <summary>
        /// Update state when editor window changed
        /// </summary>
        /// <param name="state"></param>
        private void ToolbarItemState_EditorWndChg(StateBase state)
        {
            // Reacts only to DisableToolbarItem_EditorWndChg states; any other state passed in is
            // ignored.
            DisableToolbarItem_EditorWndChg eWindowCurrState = state as DisableToolbarItem_EditorWndChg;

            if (eWindowCurrState != null)
            {
                EditorWindow activeewin = m_ewsp.ActiveEditorWindow;

                // A missing window, a missing data object or a type other than "Optimization"
                // leaves only Refine disabled. Otherwise DisabaleToolbarItem evaluates the active
                // optimization editor.
                if (activeewin == null || activeewin.DataObject == null ||
                    !string.Equals(activeewin.DataObject.Type, "Optimization"))
                {
                    DisabaleToolbarItem(false/*not optimization*/, false/*not important*/);
                    return;
                }

                DisabaleToolbarItem(true/*optimization*/, true/*not important*/);
            }

        }
        
        /// <summary>
        /// Invoke the export of the selected object to export the selected results
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [ContextMenuItemServiceProviderMethodAttribute("Export", "Export", 330, null, "Export", Shortcut.None,
            "service.OptimizationServiceProvider.IsEditable",
            "service.OptimizationServiceProvider.IsVisible", null, new String[] {                
                "ELDENIA.Arena.Logic.VDCBSolutionsSubtree",
                "ELDENIA.Arena.UI.Visualization.BestSolution"
            })]
        public void Export(object sender, EventArgs e)
        {
            // Dispatches to the selected object's "Export" method by reflection. Unlike SelectAll,
            // failures here, including a missing method, are caught and reported; an exception
            // thrown inside the target arrives wrapped in TargetInvocationException.
            try
            {
                Application_CurrentObject objState = m_stateService.GetState(typeof(Application_CurrentObject)) as Application_CurrentObject;

                if (!objState.IsNone)
                {
                    BCExplorerBase activeBc = (BCExplorerBase)objState.Value;
                    if (activeBc != null)
                    {
                        activeBc.GetType().InvokeMember("Export", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod, null,
                            activeBc, new object[] { sender, e });
                    }
                }
            }
            catch (Exception exp)
            {
                CReports.ReportError(exp);
            }
        }

        [ContextMenuItemServiceProviderMethodAttribute("Add Control From Array ", "Add Control From Array", 100,null, "", Shortcut.None,
            "", "service.OptimizationServiceProvider.IsArrayVisible", null, new String[] {
                "ELDENIA.Arena.UI.Visualization.DecisionVariable"
            })]
        public void AddControlFromArray(object sender, EventArgs e)
        {
            // Follows the same pattern, calling "AddControlFromArray" on a selected
            // DecisionVariable; visibility comes from IsArrayVisible through the attribute.
            try
            {
                Application_CurrentObject objState = m_stateService.GetState(typeof(Application_CurrentObject)) as Application_CurrentObject;

                if (!objState.IsNone)
                {
                    BCExplorerBase activeBc = (BCExplorerBase)objState.Value;
                    if (activeBc != null)
                    {
                        activeBc.GetType().InvokeMember("AddControlFromArray", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod, null,
                            activeBc, new object[] { sender, e });
                    }
                }
            }
            catch (Exception exp)
            {
                CReports.ReportError(exp);
            }
        }

        [ContextMenuItemServiceProviderMethodAttribute("Add Response From Array ", "Add Response From Array", 100,null, "", Shortcut.None,
            "", "service.OptimizationServiceProvider.IsArrayVisible", null, new String[] {
                "ELDENIA.Arena.UI.Visualization.OutputVariable"
            })]
        public void AddResponseFromArray(object sender, EventArgs e)
        {
            try
            {
                // Follows the same pattern for "AddResponseFromArray" on a selected
                // OutputVariable.
                Application_CurrentObject objState = m_stateService.GetState(typeof(Application_CurrentObject)) as Application_CurrentObject;

                if (!objState.IsNone)
                {
                    BCExplorerBase activeBc = (BCExplorerBase)objState.Value;
                    if (activeBc != null)
                    {
                        activeBc.GetType().InvokeMember("AddResponseFromArray", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod, null,
                            activeBc, new object[] { sender, e });
                    }
                }
            }
            catch (Exception exp)
            {
                CReports.ReportError(exp);
            }
        }

        /// <summary>
        /// Request more solutions for the current best solutions
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [ContextMenuItemServiceProviderMethodAttribute("More Solutions", "More Solutions", 100, null, "service.OptimizationServiceProvider.IsMoreSolutionsVisible", Shortcut.None,
          "", "service.OptimizationServiceProvider.IsMoreSolutionsVisible", null, new String[] {
                "ELDENIA.Arena.Logic.VDCBSolutionsSubtree" //under the current state for best solutions
            })]
        public void MoreSolutionsForRunning(object sender, EventArgs e)
        {
            // Calls "MoreSolutions" on the selected best-solutions node; IsMoreSolutionsVisible
            // decides whether the entry is shown.
            try
            {
                Application_CurrentObject objState = m_stateService.GetState(typeof(Application_CurrentObject)) as Application_CurrentObject;

                if (!objState.IsNone)
                {
                    BCExplorerBase activeBc = (BCExplorerBase)objState.Value;
                    if (activeBc != null)
                    {
                        activeBc.GetType().InvokeMember("MoreSolutions", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod, null,
                            activeBc, new object[] { sender, e });
                    }
                }
            }
            catch (Exception exp)
            {
                CReports.ReportError(exp);
            }
        }

        /// <summary>
        /// is Array visible or not
        /// </summary>
        /// <returns>True or False</returns>
        public bool IsArrayVisible()
        {
            // Each time it runs, this check also publishes an ArrayObjectState built from the
            // selection and the active optimization's ID, and returns that state's bIsArrayItem
            // flag. Without a current object or an active OptimizationEditor, it returns false and
            // publishes nothing.
            Application_CurrentObject objState = m_stateService.GetState(typeof(Application_CurrentObject)) as Application_CurrentObject;
            if (!objState.IsNone)
            {
                BCExplorerBase activeBc = (BCExplorerBase)objState.Value;
                EditorWindow CurWindow = m_ewsp.ActiveEditorWindow;
                if (CurWindow != null && CurWindow is OptimizationEditor)
                {
                    BCOptimization vdcOpt = CurWindow.DataObject as BCOptimization;
                    ArrayObjectState state = new ArrayObjectState(activeBc, vdcOpt.ID, false);
                    m_stateService.SetState(state);

                    return state.bIsArrayItem;
                }
            }
            return false;
        }

        public bool IsMoreSolutionsVisible()
        {
            // Outside an OptimizationEditor the entry is shown. Inside one it is shown only when
            // Opt exists and OptimalSolutionFound is false; once the optimum is found, or when Opt
            // is null, the entry is hidden.
            EditorWindow CurWindow = m_ewsp.ActiveEditorWindow;
            if (CurWindow is OptimizationEditor)
            {
                OptimizationEditor optEditor = CurWindow as OptimizationEditor;
                return (optEditor.Opt != null && !optEditor.Opt.OptimalSolutionFound)? true:false;
            }

            return true;

        }


        #endregion 
        #region INavigationService Members
        public NavigationServicePriority Priority
        {
            // Fixed priority reported to the navigation service.
            get { return NavigationServicePriority.ARENABCDETAILED3; }
        }

        public bool NavigateObject(NavigationInfo navigationInfo)
        {
            // This service handles no navigation: NavigateObject always returns false and
            // CreateNavigationInfo always returns null.
            bool retValue = false;

            return retValue;
        }

        public NavigationInfo CreateNavigationInfo(object targetObject)
        {
            return null;
        }
        #endregion

        // The parent navigation service is the shared NavigationServiceProvider instance.
        public INavigationService ParentService
        {
            get { return NavigationServiceProvider.Instance; }
        }
    }

}
