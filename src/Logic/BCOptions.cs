/*
 * Represents the options folder node of the optimization tree, a leaf folder with no children that
 * carries OPTNULL as its object type.
 */
using System;
using System.Windows;
using Arena;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.Arena.UI.Visualization;
using System.Windows.Forms;
using System.Drawing.Design;

namespace ELDENIA.Arena.Logic
{
    [BusinessClass("ELDENIA.Arena.Logic.VDCOptionsSubtree")]
    public class BCOptions : BCOptObjectBase
    {
        public BCOptions(VDCOptionsSubtree vdc) : this(new DataMemberInfo(vdc))
        {
        }

        public BCOptions(DataMemberInfo data) : base(data)
        {
            // The object type is set to OPTNULL only here, at construction; nothing in this class
            // changes it afterwards.
            m_OptType = OptObjectType.OPTNULL;
        }

        protected ProblemDefinition ProblemDefinitionData
        {
            get { return Data.RelatedDataObject.ProblemDefinition; }
        }

        protected new VDCOptionsSubtree Data
        {
            // Typed view of the base Data; the cast throws if the node wraps a different data
            // type.
            get { return (VDCOptionsSubtree)base.Data; }
        }
        
        public override BCExplorerBase[] GetChildren()
        {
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
