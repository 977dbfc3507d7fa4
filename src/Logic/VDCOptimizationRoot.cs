/*
 * Wraps a design-layer Optimization as a virtual data node with a derived ID, always marked valid,
 * and takes its display name from the wrapped object. Its problem definition, object manager and
 * visualization data start null and are filled later through the internal setters. The enum lists
 * the kinds of subtree node used under an optimization root.
 */
using ELDENIA.ADK.UI.VirtualDataClasses;
using ELDENIA.Arena3D.Design;
using ELDENIA.Arena.UI.Visualization;
using ELDENIA.ADK.UI.ToolWindows;
using ELDENIA.ADK.UI;

namespace ELDENIA.Arena.Logic
{
    public class VDCOptimizationRoot : VirtualDataClass
    {
        #region Miembros

        public ProblemDefinition ProblemDefinition
        { get; private set; }

        public OptObjectManager OptObjManager
        { get; private set; }

        public ELDENIA.Arena.UI.Visualization.Optimization OptData
        { get; private set; }

        #endregion

        #region Constructor

        public VDCOptimizationRoot(ELDENIA.Arena3D.Design.Optimization optimization)
            : base(optimization)
        {
            ProblemDefinition = null;
            // The ID is built from the optimization's own ID, so an optimization with ID Opt1
            // yields Opt1_OPTIMIZATION_ROOT.
            m_ID = string.Format("{0}_OPTIMIZATION_ROOT", optimization.ID);
            m_IsValid = true;
        }

        #endregion
        
        #region Metodos

        public override string Name
        {
            get 
            {
                return RelatedDataObject.Name;
            }
        }

        public ELDENIA.Arena3D.Design.Optimization RelatedDataObject
        {
            get { return base.RelatedDataObject as ELDENIA.Arena3D.Design.Optimization; }
        }

        /// <summary>
        /// These setters only store references, and nothing here checks for null; the properties
        /// stay null until they are called.
        /// </summary>
        internal void SetProblemDefinitionReference(ProblemDefinition pd)
        {
            this.ProblemDefinition = pd;
        }

        internal void SetOptObjectReference(OptObjectManager pd)
        {
            this.OptObjManager = pd;
        }

        internal void SetOptDataReference(ELDENIA.Arena.UI.Visualization.Optimization od)
        {
            this.OptData = od;
        } 

        #endregion
    }
}

namespace ELDENIA.Arena.Logic
{
    public enum OptQuestSubTreeType
    {
        Controls,
        Responses,
        Constraints,
        Objectives,
        SuggestedSolutions,
        Optimization,
        BestSolutions,
        Options,
        RefineSolutions,
        NoNode,
        OptRoot
    }
}
