/*
 * Contract for anything that holds a ProblemDefinition that callers can both read and replace.
 */
namespace ELDENIA.Arena.UI.Visualization
{
    public interface IProblem
    {
        ProblemDefinition Problem { get; set; }
    }
}
