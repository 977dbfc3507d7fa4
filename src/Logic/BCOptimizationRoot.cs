/*
 * Builds the top node of the optimization tree in the editor explorer and its seven fixed child
 * nodes. The constructor takes the problem definition, object manager and optimization data from
 * the active OptimizationEditor and stores them on the root data object. GetChildren then builds
 * each subtree from that same data object and registers the new nodes with the object manager. The
 * root also supplies the node's toolbox group, icon, explorer ID and help topic.
 */
using System;
using System.Collections.Generic;
using Arena;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.ADK.UI.ToolWindows;
using System.Windows;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.ADK.UI.Services;
using ELDENIA.Arena.UI.Visualization;
namespace ELDENIA.Arena.Logic
{
    [BusinessClass("ELDENIA.Arena.Logic.VDCOptimizationRoot")]
    public class BCOptimizationRoot : BCOptObjectBase
    {
        
        #region Constructors
        public BCOptimizationRoot(VDCOptimizationRoot obj) : this(new DataMemberInfo(obj))
        {
        }

        public BCOptimizationRoot(DataMemberInfo data)
            : base(data)
        {
            NodeTreeName = OptQuestSubTreeType.OptRoot;
            // Construction throws unless the active editor window's runtime type is exactly
            // OptimizationEditor; the full-name compare is case-sensitive, and a type derived from
            // it would not match.
            EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            if (ew == null || !(string.Compare("ELDENIA.Arena.UI.Visualization.OptimizationEditor", ew.GetType().FullName) == 0))
                throw new Exception("Failed to obtain reference to OptTek ProblemDefinition instance");
            // The check above guarantees this cast succeeds, so editor is not null here.
            OptimizationEditor editor = ew as OptimizationEditor;
            ProblemDefinition problemdef = editor.OptProblem;
            // All three references are stored before any child exists, because GetChildren hands
            // this same Data to every subtree it builds.
            Data.SetProblemDefinitionReference(problemdef);
            OptObjectManager objmanager = editor.OptObjManager;
            Data.SetOptObjectReference(objmanager);
            Optimization mainOptData = editor.OptData;
            Data.SetOptDataReference(mainOptData);
        }
        #endregion

        #region Public
        /// <summary>
        /// Gets the OptimizationEditor Manager Object
        /// </summary>
        public OptObjectManager OptObjManager
        {
            get
            {
                return Data.OptObjManager;
            }
        }
        /// <summary>
        /// Gets the Data Object
        /// </summary>
        public new VDCOptimizationRoot Data
        {
            // Hides the base Data with a typed view; the cast throws InvalidCastException if the
            // node was built around some other data type.
            get { return (VDCOptimizationRoot)base.Data; }
        }

        /// <summary>
        /// Gets the optimization definition data.
        /// </summary>
        /// <value>The optimization definition data.</value>
        public ProblemDefinition ProblemDefinitionData
        {
            get
            {
                return Data.ProblemDefinition;
            }
        }

        

        #endregion
        #region Overrides
        public override BCExplorerBase[] GetChildren()
        {
            // exlist is what the method returns and opttypelist is what the object manager
            // registers. Both get the same nodes in the same order: controls, responses,
            // constraints, objectives, suggested solutions, optimizations and best solutions.
            List<BCExplorerBase> exlist = new List<BCExplorerBase>();
            List<BCOptObjectBase> opttypelist = new List<BCOptObjectBase>();
            BCOptControls bcc = new BCOptControls(new VDCControlsSubtree(Data));
            // Each node's name comes from its own subtree data's Name, wrapped in a one-element
            // array.
            bcc.AddName(new string[] { bcc.Data.Name });
            exlist.Add(bcc);
            opttypelist.Add(bcc);

            BCOptResponses bcrsp = new BCOptResponses(new VDCResponsesSubtree(Data));
            bcrsp.AddName(new string[] { bcrsp.Data.Name });
            exlist.Add(bcrsp);
            opttypelist.Add(bcrsp);

            BCOptConstraints bcc1 = new BCOptConstraints(new VDCConstraintsSubtree(Data));
            bcc1.AddName(new string[] { bcc1.Data.Name });
            exlist.Add(bcc1);
            opttypelist.Add(bcc1);

            BCOptObjectives bco = new BCOptObjectives(new VDCObjectivesSubtree(Data));
            bco.AddName(new string[] { bco.Data.Name });
            exlist.Add(bco);
            opttypelist.Add(bco);

            BCOptSuggestedSolutions bcss = new BCOptSuggestedSolutions(new VDCSSolutionsSubtree(Data));
            bcss.AddName(new string[] { bcss.Data.Name });
            exlist.Add(bcss);
            opttypelist.Add(bcss);

            BCOptimizations bcols = new BCOptimizations(new VDCOptimizationSubtree(Data));
            bcols.AddName(new string[] { bcols.Data.Name });
            // Only the optimizations and best solutions nodes get a PGWObject, each built with the
            // shared problem definition.
            bcols.PGWObject = new ELDENIA.Arena.UI.Visualization.Visualization.PGWOptOptimization(bcols, ProblemDefinitionData, true);
            exlist.Add(bcols);
            opttypelist.Add(bcols);

            BCBestSolutions bcbs = new BCBestSolutions(new VDCBSolutionsSubtree(Data));
            bcbs.AddName(new string[] { bcbs.Data.Name });
            bcbs.PGWObject = new ELDENIA.Arena.UI.Visualization.Visualization.PGWOptBestSolutions(bcbs, ProblemDefinitionData, true);
            exlist.Add(bcbs);
            opttypelist.Add(bcbs);

            //add objects to opt object list
            OptObjManager.AddObjects(opttypelist);
            // Each call creates new node instances, so AddObjects above receives a fresh set every
            // time children are requested.
            return exlist.ToArray();
        }

        public override string ExplorerID
        {
            get { return "EditorExplorerToolWindow"; }
        }

        public override string IconKey
        {
            get { return "optimization"; }
        }

        public override ToolboxGroup[] GetToolboxGroups()
        {
            // The toolbox group is offered only when Edgtr.Inst.Niedu is true; otherwise the
            // method returns null and the node has no toolbox items.
            if(Edgtr.Inst.Niedu){
                GraphicsServiceProvider gsp = GraphicsServiceProvider.Instance;
                ToolboxGroup tbg = new ToolboxGroup("OptQuest Optimization");
                // Each item's image index comes from the graphics service by picture key, and its
                // ToolboxType carries the same label as its display text.
                tbg.Items.Add(new ToolboxItem("Constraint", gsp.GetPictureIndex("constraint"), new ToolboxType("Constraint")));
                tbg.Items.Add(new ToolboxItem("Objective", gsp.GetPictureIndex("objective"), new ToolboxType("Objective")));
                tbg.Items.Add(new ToolboxItem("Suggested Solution", gsp.GetPictureIndex("suggestedsolution"), new ToolboxType("Suggested Solution")));
                tbg.Expanded = true;

                return new ToolboxGroup[] { tbg };
            }

            return null;
        }

        public override bool DoesNeedTips()
        {
            return true;
        }

        public override string HelpTopic
        {
            get { return "Using_OptQuest_An_overview.htm"; }
        }

        #endregion
    }
}
