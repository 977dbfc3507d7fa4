/*
 * Represents the refine solutions folder node of the optimization tree, a leaf with no children.
 * It exposes the problem definition and the object manager through its subtree data's related data
 * object.
 */
using System;
using System.Windows;
using Arena;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Registration;
using System.Windows.Forms;
using System.Drawing.Design;

namespace ELDENIA.Arena.Logic
{
    [BusinessClass("ELDENIA.Arena.Logic.VDCRSolutionsSubtree")]
    public class BCRefineSolutions : BCOptObjectBase
    {
        private string m_iconKey;
        public BCRefineSolutions(VDCRSolutionsSubtree vdc) : this(new DataMemberInfo(vdc))
        {
        }

        /// <summary>
        /// Unlike the options and optimizations nodes, this constructor sets neither the object
        /// type nor the tree name, so both stay as the base class leaves them.
        /// </summary>
        public BCRefineSolutions(DataMemberInfo data) : base(data)
        {
        }

        protected ELDENIA.Arena.UI.Visualization.ProblemDefinition ProblemDefinitionData
        {
            get { return Data.RelatedDataObject.ProblemDefinition; }
        }

        protected ELDENIA.Arena.UI.Visualization.OptObjectManager OptObjManager
        {
            get { return Data.RelatedDataObject.OptObjManager; }
        }

        protected new VDCRSolutionsSubtree Data
        {
            get { return (VDCRSolutionsSubtree)base.Data; }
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
            get { return "Folder"; }
        }

        public override string IconKey
        {
            get { return "Folder"; }
        }

        public const string ICON_KEY = "optquestitem";
    }
}
