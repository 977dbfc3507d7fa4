/*
 * Contract for a resizable, printable constraint list that is bound to a problem through IProblem
 * and can add, update and delete single constraints.
 */
namespace ELDENIA.Arena.UI.Visualization
{
    public interface IConstraintListForm : IResizableForm, IPrintable, IIncludes, IProblem
    {
        void AddConstraintToList(Constraint obj);
        void UpdateConstraintInList(Constraint obj);
        void DeleteConstraint(Constraint obj);
    }
}
