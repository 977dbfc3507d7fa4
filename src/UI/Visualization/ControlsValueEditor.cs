/*
 * Supplies a modal property-grid editor for the Controls string of a PGWOptSuggestedSolution.
 * EditValue gets the Windows Forms editor service and asks GetUITypeEditorDlgInstance for a
 * SuggestedSolutionsControlsEditor. That dialog is built from the solution's data object and the
 * problem of the active OptimizationEditor. EditValue shows it and hands the result to
 * ProcessShowDialogResult, which writes the dialog's string into the instance's Controls and
 * reports the check state through UpdatePropertyChanged. The value returned to the grid stays the
 * incoming one, and both helpers are virtual so a subclass can replace the dialog or the result
 * handling.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.ADK.UI.Services;

namespace ELDENIA.Arena.UI.Visualization
{
    public class ControlsValueEditor : UITypeEditor
    {
        /// <summary>
        /// Read-only properties get no edit button in the grid; all others open a modal dialog.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context.PropertyDescriptor.IsReadOnly)
            {
                return UITypeEditorEditStyle.None;
            }
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService edSvc = null;

            if (provider != null)
            {
                edSvc = provider.GetService(typeof(IWindowsFormsEditorService))
                     as IWindowsFormsEditorService;
            }

            // Without the editor service, or for an instance that is not a
            // PGWOptSuggestedSolution, no dialog is built and the value comes back untouched.
            if (edSvc != null)
            {
                IPropertyEditor propEditor = context.Instance as IPropertyEditor;
                IUITypeEditorDlg dialog = null;
                if (context.Instance is Visualization.PGWOptSuggestedSolution)
                {
                    SuggestedSolution sol = (context.Instance as Visualization.PGWOptSuggestedSolution).DataObject;
                    dialog = GetUITypeEditorDlgInstance(propEditor, sol, value);
                }
                if (dialog != null)
                {
                    object previousState = value;
                    value = ProcessShowDialogResult(context, propEditor, value, previousState, dialog, edSvc.ShowDialog(dialog as Form)); 
                }
            }

            return value;
        }

        protected virtual IUITypeEditorDlg GetUITypeEditorDlgInstance(IPropertyEditor propEditor, SuggestedSolution solution, object value)
        {
            // A dialog is built only when the active window is an OptimizationEditor with a
            // problem, the edited value is a string and the solution is non-null; any other case
            // yields null.
            EditorWindow editorWindow = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            if ((editorWindow != null) && (editorWindow is OptimizationEditor))
            {
                ProblemDefinition problem = (editorWindow as OptimizationEditor).OptProblem;
                if ((problem != null) && (value is string) && (solution != null))
                {
                    return new SuggestedSolutionsControlsEditor(propEditor, solution, problem);
                }
            }
            return null;
        }

        protected virtual object ProcessShowDialogResult(ITypeDescriptorContext context, IPropertyEditor propEditor, object previousValue, object previousState, IUITypeEditorDlg dlg, DialogResult dialogResult)
        {
            object retObj = previousValue;

            // Both OK and Cancel lead to the write-back below, and any other result leaves the
            // object alone; in every branch retObj is the incoming value.
            if ((dialogResult == DialogResult.OK)
                || (dialogResult == DialogResult.Cancel))
            {
                if (context.Instance is Visualization.PGWOptSuggestedSolution)
                {
                    Visualization.PGWOptSuggestedSolution sol = (context.Instance as Visualization.PGWOptSuggestedSolution);
                    sol.Controls = dlg.Value as string;
                    if (dlg is SuggestedSolutionsControlsEditor)
                    {
                        // The cast relies on propEditor being the same object as context.Instance,
                        // which is how EditValue obtained it.
                        if (propEditor != null)
                            (propEditor as Visualization.PGWOptSuggestedSolution).UpdatePropertyChanged(context.PropertyDescriptor, null, (dlg as SuggestedSolutionsControlsEditor).IsCheck);
                    }                    
                 }
            }
            else
                retObj = previousValue;
            return retObj;
        }
    }



}
