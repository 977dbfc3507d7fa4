/*
 * Contract for an editor that, given a decision variable or an output variable and two indices,
 * returns a variable for one element of it.
 */
namespace ELDENIA.Arena.UI.Visualization
{
    public interface IArenaOptimizationEditor
    {
        DecisionVariable AddArrayElementVariable(DecisionVariable var, int dim1, int dim2);

        OutputVariable AddArrayElementOutputVariable(OutputVariable theVar, int index1, int index2);
    }
}
