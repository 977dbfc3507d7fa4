/*
 * Three run modes, meaning run, refine, or none, given as OPTRUN, OPTREFINE and OPTNO.
 */
using System.Windows.Forms;

namespace ELDENIA.Arena.UI.Visualization
{
    public enum OptRunMode
    {
        OPTRUN,
        OPTREFINE,
        OPTNO
    }
}
