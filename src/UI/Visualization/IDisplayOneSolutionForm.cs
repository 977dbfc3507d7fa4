namespace ELDENIA.Arena.UI.Visualization
{
    /// <summary>
    /// Screen showing one solution in detail; it can be resized inside a host and printed.
    /// </summary>
    public interface IDisplayOneSolutionForm : IResizableForm, IPrintable
    {
    }
}
