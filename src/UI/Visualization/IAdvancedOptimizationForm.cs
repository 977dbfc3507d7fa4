/*
 * Contract for a resizable form whose RunAdvanced call starts an advanced optimization run.
 */
namespace ELDENIA.Arena.UI.Visualization
{
    public interface IAdvancedOptimizationForm : IResizableForm
    {
        void RunAdvanced();
    }
}
