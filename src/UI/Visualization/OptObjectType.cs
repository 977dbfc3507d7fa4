/*
 * Names the kinds of optimization objects the UI deals with, from controls and responses to
 * replications and rank and select.
 */
using System.Windows.Forms;

namespace ELDENIA.Arena.UI.Visualization
{
    public enum OptObjectType
    {
        OPTCONTROLS,
        OPTRESPONSES,
        OPTCONSTRAINTS,
        OPTOBJECTIVES,
        OPTSUGSOLUTIONS,
        OPTSUGSOLUTION,
        OPTBESTSOLUTIONS,
        OPTBESTSOLUTION,
        OPTOPTIMIZATIONS,
        OPTREPLICATIONS,
        OPTRANKANDSELECT,
        /// <summary>
        /// OPTNULL is the last member and comes after the eleven object kinds.
        /// </summary>
        OPTNULL
    }
}
