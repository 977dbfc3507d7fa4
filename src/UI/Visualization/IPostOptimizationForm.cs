/*
 * Contract for a resizable, printable results form that can stop offering more solutions and can
 * refresh its best solutions.
 */
namespace ELDENIA.Arena.UI.Visualization
{
    public interface IPostOptimizationForm : IResizableForm, IPrintable
    {
        void DisableMoreSolutions();
        void RefreshBestSolutions();
    }
}
