/*
 * Declares a parameterless void callback type for updating a display.
 */
using System.Windows.Forms;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.Arena.Logic;


namespace ELDENIA.Arena.UI.Visualization 
{
    public delegate void AddReplicationsForm_UpdateDisplay();
}
