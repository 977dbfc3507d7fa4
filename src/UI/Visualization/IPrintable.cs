/*
 * Contract for any form or view that can be printed with a single parameterless Print call.
 */
namespace ELDENIA.Arena.UI.Visualization
{
    public interface IPrintable
    {
        void Print();
    }
}
