/*
 * Contract for a resizable decision-variable editor that can work on a whole list or on a single
 * variable.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace ELDENIA.Arena.UI.Visualization
{
    public interface IVariableForm : IResizableForm
    {
        void EditVariableList(List<DecisionVariable> varList);
        /// <summary>
        /// Returns a DialogResult so that callers can act on how saving the edits ended.
        /// </summary>
        DialogResult SaveEditorChanges();
        void EditVariable(DecisionVariable var);
    }
}
