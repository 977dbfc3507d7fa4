/*
 * Contract for a resizable, printable list of suggested solutions bound to a problem, with calls
 * to add, update in the list, delete, or update one solution.
 */
namespace ELDENIA.Arena.UI.Visualization
{
    public interface ISuggestedSolutionsForm : IResizableForm, IPrintable, IIncludes, IProblem
    {
        void AddSolutionToList(SuggestedSolution obj);
        void UpdateSolutionInList(SuggestedSolution obj);
        void DeleteSuggestedSolution(SuggestedSolution obj);
        void UpdateSolution(SuggestedSolution solution);
    }
}
