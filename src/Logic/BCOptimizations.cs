/*
 * Represents the optimizations folder node of the optimization tree, a leaf with no children. It
 * records the run mode from the object manager at construction. Through GetType it maps that mode
 * and the problem definition's refine setting to the object type the node reports.
 */
using System;
using System.Windows;
using Arena;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.ADK.UI;
using System.Windows.Forms;
using ELDENIA.Arena.UI.Visualization;

namespace ELDENIA.Arena.Logic
{
    [BusinessClass("ELDENIA.Arena.Logic.VDCOptimizationSubtree")]
    public class BCOptimizations : BCOptObjectBase
    {
        private OptRunMode m_OptRunMode;

        public BCOptimizations(VDCOptimizationSubtree vdc) : this(new DataMemberInfo(vdc))
        {
        }

        public BCOptimizations(DataMemberInfo data) : base(data)
        {
            // The run mode is read only once, here; later changes must go through OptRunModeType,
            // which GetType reads on every call.
            m_OptRunMode = OptObjManager.GetOptRunModeType;
            NodeTreeName = OptQuestSubTreeType.Optimization;
        }

        protected ProblemDefinition ProblemDefinitionData
        {
            get { return Data.RelatedDataObject.ProblemDefinition; }
        }

        protected OptObjectManager OptObjManager
        {
            get { return Data.RelatedDataObject.OptObjManager; }
        }

        protected new VDCOptimizationSubtree Data
        {
            get { return (VDCOptimizationSubtree)base.Data; }
        }
        
        public override BCExplorerBase[] GetChildren()
        {
            // Returns null rather than an empty array, since this node has no child nodes.
            return null;
        }

        public override string ExplorerID
        {
            get { return "EditorExplorerToolWindow"; }
        }
        public override string Type
        {
            get
            {
                return "Folder";
            }
        }
        public override string IconKey
        {
            get { return "Folder"; }
        }

        public const string ICON_KEY = "optquestitem";
        protected override object ControlData
        {
            get { return ProblemDefinitionData; }
        }

        public OptRunMode OptRunModeType
        {
            get { return m_OptRunMode; }
            set { m_OptRunMode = value; }
        }

        public override OptObjectType GetType
        {
            get
            {
                // Example: OPTRUN or OPTNO gives OPTOPTIMIZATIONS, and OPTREFINE with
                // RUNRANKANDSELECT gives OPTRANKANDSELECT. Any other mode, or a refine type that
                // matches none of the three checks, leaves m_OptType at its previous value.
                if (OptRunModeType == OptRunMode.OPTRUN || OptRunModeType == OptRunMode.OPTNO)
                    m_OptType = OptObjectType.OPTOPTIMIZATIONS;
                if (OptRunModeType == OptRunMode.OPTREFINE)
                {
                    if (ProblemDefinitionData.RefineSolutions.RefineType == RefineAdvancedOpt.NO_ADVANCEDOPT)
                        GetType = OptObjectType.OPTOPTIMIZATIONS;
                    if (ProblemDefinitionData.RefineSolutions.RefineType == RefineAdvancedOpt.RUNMOREREPILICATIOS)
                        GetType = OptObjectType.OPTREPLICATIONS;
                    if (ProblemDefinitionData.RefineSolutions.RefineType == RefineAdvancedOpt.RUNRANKANDSELECT)
                        GetType = OptObjectType.OPTRANKANDSELECT;
                }
                return m_OptType;
            }
            set { m_OptType = value; }
        }
    }
}
