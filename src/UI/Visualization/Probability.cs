/*
 * Six probability levels named by percentage, in order from PCT80 up to PCT999.
 */
using System.Windows.Forms;

namespace ELDENIA.Arena.UI.Visualization
{
    public enum Probability
    {
        PCT80,
        PCT90,
        PCT95,
        PCT98,
        PCT99,
        PCT999
    }
}
