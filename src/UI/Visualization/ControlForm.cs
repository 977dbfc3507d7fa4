/*
 * Declares a minimal contract for forms that can be brought to the front through a single Activate
 * call that takes no arguments and returns nothing.
 */
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.ADK.UI.ToolWindows;
using ELDENIA.ADK.UI.VirtualDataClasses;
using ELDENIA.Arena.Logic;
using ELDENIA.Arena3D.Design;

namespace ELDENIA.Arena.UI.Visualization
{
    public interface ControlForm 
    {
        void Activate();
    }
}
