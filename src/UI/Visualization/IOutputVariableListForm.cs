/*
 * Contract for a printable, resizable form that holds output variables and also carries
 * UpdateIncludes through IIncludes.
 */
namespace ELDENIA.Arena.UI.Visualization
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    public interface IOutputVariableListForm : IPrintable, IResizableForm, IIncludes
    {
        void AddOutputVariableToList(OutputVariable obj);

        /// <summary>
        /// The whole list can be read or replaced, while AddOutputVariableToList puts in one entry
        /// at a time.
        /// </summary>
        List<OutputVariable> OutputVariables { get; set; }
    }
}
