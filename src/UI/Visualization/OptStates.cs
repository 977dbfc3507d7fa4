using System.Collections.Generic;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.States;
using ELDENIA.Arena.Logic;

namespace ELDENIA.Arena.UI.Visualization
{
    /// <summary>
    /// Copy or export request for optimizations. With bExport, sFile is the target path (bFile:
    /// one XML file of all problems in bcList); otherwise sID names the source optimization.
    /// </summary>
    public class StateNodeOpt : StateBase
    {
        public string sFile { get; set; }
        public string sID { get; set; }
        public BCExplorerBase[] bcList { get; set; }
        public bool bFile { get; set; }
        public bool bExport { get; set; }
    }

    /// <summary>
    /// Request to save the problems of the listed optimizations into their model objects.
    /// </summary>
    public class StateOptList : StateBase
    {
        public IEnumerable<BCExplorerBase> bcList { get; set; }
    }

    /// <summary>
    /// Request to run the optimization; the editor sets bComplete once it has handled it.
    /// </summary>
    public class OptStateRunSucce : StateBase
    {
        public OptStateRunSucce(BCOptimization bcOpt, bool bComplete)
        {
            this.bcOpt = bcOpt;
            this.bComplete = bComplete;
        }

        public BCOptimization bcOpt { get; private set; }
        public bool bComplete { get; set; }
    }

    /// <summary>
    /// Request to refine the last run; the editor sets bComplete once it has handled it.
    /// </summary>
    public class OptStateRefineSucce : StateBase
    {
        public OptStateRefineSucce(BCOptimization bcOpt, bool bComplete)
        {
            this.bcOpt = bcOpt;
            this.bComplete = bComplete;
        }

        public BCOptimization bcOpt { get; private set; }
        public bool bComplete { get; set; }
    }

    /// <summary>
    /// Toolbox item dropped on an optimization: sItem is "Constraint", "Objective" or "Suggested
    /// Solution"; the editor puts what the add returns in sNewID.
    /// </summary>
    public class OptToolbox_OptItem : StateBase
    {
        public object Value { get; set; }
        public string sItem { get; set; }
        public string sNewID { get; set; }
    }

    /// <summary>
    /// Asks the editor of optimization sOptID whether Value is a whole array; the editor sets
    /// bIsArrayItem during SetState.
    /// </summary>
    public class ArrayObjectState : StateBase
    {
        public ArrayObjectState(BCExplorerBase value, string sOptID, bool bIsArrayItem)
        {
            Value = value;
            this.sOptID = sOptID;
            this.bIsArrayItem = bIsArrayItem;
        }

        public BCExplorerBase Value { get; private set; }
        public string sOptID { get; private set; }
        public bool bIsArrayItem { get; set; }
    }

    /// <summary>
    /// Posted when the editor window or its run state changes, so the menus and toolbar are reset.
    /// </summary>
    public class DisableToolbarItem_EditorWndChg : StateBase
    {
    }
}
