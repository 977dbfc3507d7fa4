/*
 * Contract for a resizable, printable objective list that is bound to a problem through IProblem
 * and can add, update and delete single objectives.
 */
namespace ELDENIA.Arena.UI.Visualization
{
    public interface IObjectiveListForm : IResizableForm, IPrintable, IIncludes, IProblem
    {
        void AddObjectiveToList(Objective obj);
        void UpdateObjectiveInList(Objective obj);
        void DeleteObjective(Objective obj);
    }
}
