/*
 * Contract for a resizable constraint editor: EditConstraint loads a constraint with its problem,
 * and SaveEditorChanges returns a DialogResult.
 */
using System.Windows.Forms;

namespace ELDENIA.Arena.UI.Visualization
{
    public interface IConstraintForm : IResizableForm
    {
        DialogResult SaveEditorChanges();
        void EditConstraint(Constraint con, ProblemDefinition prob);
    }
}
