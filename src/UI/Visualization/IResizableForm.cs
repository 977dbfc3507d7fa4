/*
 * Contract for forms that adjust their own size when they are given a child's Size.
 */
namespace ELDENIA.Arena.UI.Visualization
{
    using System.Drawing;

    public interface IResizableForm
    {
        void ResizeForm(Size childSize);
    }
}
