/*
 * Contract for a resizable, printable form that is told through ReplicationsComplete when added
 * replications have finished.
 */
namespace ELDENIA.Arena.UI.Visualization
{
    public interface IAddReplicationsForm : IResizableForm, IPrintable
    {
        void ReplicationsComplete();
    }
}
