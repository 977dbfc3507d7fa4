/*
 * Declares parameterless display and status delegates, plus a resizable, printable form bound to a
 * problem that holds an Optimization.
 */
namespace ELDENIA.Arena.UI.Visualization
{
    public delegate void SolutionForm_UpdateDisplay();
    public delegate void SolutionForm_UpdateStatus();

    public interface ISolutionForm : IResizableForm, IPrintable, IProblem
    {
        Optimization Opt { get; set; }

    }
}
