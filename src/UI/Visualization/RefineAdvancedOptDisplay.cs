/*
 * Two enums that list the same three choices in the same order: no advanced option, more
 * replications, or rank and select.
 */
using System.Windows.Forms;

namespace ELDENIA.Arena.UI.Visualization
{
    public enum RefineAdvancedOptDisplay
    {
        NoAdvanced,
        RunMoreReplications,
        RunRankAndSelect
    }

    /// <summary>
    /// Keeps the choices of RefineAdvancedOptDisplay in the same order but with constant-style
    /// names.
    /// </summary>
    public enum RefineAdvancedOpt
    {
        NO_ADVANCEDOPT,
        RUNMOREREPILICATIOS,
        RUNRANKANDSELECT
    }
}
