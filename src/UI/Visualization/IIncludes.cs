/*
 * Contract for forms that provide UpdateIncludes, which returns a bool to its caller.
 */
namespace ELDENIA.Arena.UI.Visualization
{
    public interface IIncludes
    {

        bool UpdateIncludes();
    }
}
