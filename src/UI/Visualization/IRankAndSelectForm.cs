/*
 * Declares a parameterless display-update delegate and a resizable, printable form that is told
 * when rank and select completes.
 */
namespace ELDENIA.Arena.UI.Visualization
{
    public delegate void RankAndSelectForm_UpdateDisplay();

    public interface IRankAndSelectForm : IResizableForm, IPrintable
    {
        void RankAndSelectComplete();
    }
}
