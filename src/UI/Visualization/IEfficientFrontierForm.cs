/*
 * Declares two parameterless void delegate types for the efficient frontier, plus a contract whose
 * only member is SetDisplays.
 */
namespace ELDENIA.Arena.UI.Visualization
{
    public delegate void EfficientFrontierForm_UpdateEF();
    public delegate void EfficientFrontierForm_UpdateEFByIteration();

    public interface IEfficientFrontierForm
    {
        void SetDisplays();
    }
}
