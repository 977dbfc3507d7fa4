using System.Collections.Generic;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.VirtualDataClasses;
using ELDENIA.Arena.UI.Visualization;

namespace ELDENIA.Arena.Logic
{
    /// <summary>
    /// Tree-node data for one folder under an optimization root. The folders are rebuilt on every
    /// GetChildren call, so the ID is derived from the root's ID, e.g. "X_OPTIMIZATION_ROOT" gives
    /// "X_OPTIMIZATION_ROOT_CONTROLS", and stays the same across rebuilds.
    /// </summary>
    public abstract class VDCOptSubtree : VirtualDataClass
    {
        private string m_strName;

        protected VDCOptSubtree(VDCOptimizationRoot root, string strKey, string strName)
            : base(root)
        {
            m_strName = strName;
            m_ID = string.Format("{0}_{1}", root.ID, strKey);
            m_IsValid = true;
        }

        /// <summary>
        /// The folder label; it is also the first element of every child's name path.
        /// </summary>
        public override string Name
        {
            get { return m_strName; }
        }

        public new VDCOptimizationRoot RelatedDataObject
        {
            get { return base.RelatedDataObject as VDCOptimizationRoot; }
        }
    }

    public class VDCControlsSubtree : VDCOptSubtree
    {
        public VDCControlsSubtree(VDCOptimizationRoot root) : base(root, "CONTROLS", "Controls") { }
    }

    public class VDCResponsesSubtree : VDCOptSubtree
    {
        public VDCResponsesSubtree(VDCOptimizationRoot root) : base(root, "RESPONSES", "Responses") { }
    }

    public class VDCConstraintsSubtree : VDCOptSubtree
    {
        public VDCConstraintsSubtree(VDCOptimizationRoot root) : base(root, "CONSTRAINTS", "Constraints") { }
    }

    public class VDCObjectivesSubtree : VDCOptSubtree
    {
        public VDCObjectivesSubtree(VDCOptimizationRoot root) : base(root, "OBJECTIVES", "Objectives") { }
    }

    public class VDCSSolutionsSubtree : VDCOptSubtree
    {
        public VDCSSolutionsSubtree(VDCOptimizationRoot root) : base(root, "SUGGESTED_SOLUTIONS", "Suggested Solutions") { }
    }

    public class VDCOptimizationSubtree : VDCOptSubtree
    {
        public VDCOptimizationSubtree(VDCOptimizationRoot root) : base(root, "OPTIMIZATION", "Optimization") { }
    }

    public class VDCBSolutionsSubtree : VDCOptSubtree
    {
        public VDCBSolutionsSubtree(VDCOptimizationRoot root) : base(root, "BEST_SOLUTIONS", "Best Solutions") { }
    }

    public class VDCOptionsSubtree : VDCOptSubtree
    {
        public VDCOptionsSubtree(VDCOptimizationRoot root) : base(root, "OPTIONS", "Options") { }
    }

    public class VDCRSolutionsSubtree : VDCOptSubtree
    {
        public VDCRSolutionsSubtree(VDCOptimizationRoot root) : base(root, "REFINE_SOLUTIONS", "Refine Solutions") { }
    }

    /// <summary>
    /// Response category node (category, then data type). The ID is the Responses folder's ID plus
    /// the category, e.g. "X_OPTIMIZATION_ROOT_RESPONSES_Resources".
    /// </summary>
    public class VDCSubTreeListGroup : VDCOptSubtree
    {
        public VDCSubTreeListGroup(VDCOptimizationRoot root, string key) : base(root, "RESPONSES_" + key, key) { }
    }

    /// <summary>
    /// Category sub-folder of the controls (by category) or of a response category (by data type),
    /// named by its key. The ID starts with "List" + key, which the menu predicates test (e.g.
    /// "ListResources"); the first child's ID follows to keep it unique and stable, e.g.
    /// "ListResources_OPT_DV_42".
    /// </summary>
    public class VDCSubTreeList : VirtualDataClass
    {
        public VDCSubTreeList(string key, List<BCExplorerBase> children)
            : base(children)
        {
            m_Name = key;
            m_ID = string.Format("List{0}_{1}", key, children.Count > 0 ? children[0].ID : "");
            m_IsValid = true;
        }

        public OptObjectType OptObjType
        { get; set; }
    }
}
