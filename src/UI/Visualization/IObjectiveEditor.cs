/*
 * Contract for a resizable editor that is handed an objective together with the problem definition
 * it belongs to.
 */
using System.Windows.Forms;

namespace ELDENIA.Arena.UI.Visualization
{
    public interface IObjectiveEditor : IResizableForm
    {
        void EditObjective(Objective objective, ProblemDefinition prob);
    }
}
