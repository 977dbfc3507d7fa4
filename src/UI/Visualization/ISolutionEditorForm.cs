/*
 * Contract for a resizable suggested-solution editor: EditSolution loads a solution with its
 * problem, and SaveEditorChanges returns a DialogResult.
 */
using System.Windows.Forms;

namespace ELDENIA.Arena.UI.Visualization
{
    public interface ISolutionEditorForm : IResizableForm
    {
        DialogResult SaveEditorChanges();
        void EditSolution(SuggestedSolution suggSol, ProblemDefinition prob);
    }
}
