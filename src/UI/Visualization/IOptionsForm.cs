/*
 * Contract for a resizable options form that exposes its Options object through OptOptions and
 * stores changes when SaveOptions is called.
 */
namespace ELDENIA.Arena.UI.Visualization
{
    using ELDENIA.Arena;
    using System.Windows.Forms;

    public interface IOptionsForm : IResizableForm
    {
        void SaveOptions();

        Options OptOptions { get; set; }
    }
}
