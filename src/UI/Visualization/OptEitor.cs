/*
 * Property-grid editors here open modal dialogs to edit constraint and objective expression text
 * and to pick a solution log file path, and a static helper converts problem definitions and
 * config settings to and from XML. Each editor first looks up the active editor window and goes on
 * only when it is an OptimizationEditor holding a non-null OptProblem. An accepted change is
 * handed to the property editor's ActionHistory as a pair of lambdas: one applies the new value,
 * revalidates where needed and raises a property-changed notice, and the other puts the old value
 * back. OptFile wraps XmlSerializer for files, strings and the config path, and reports XML it
 * cannot match to the console.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

using ELDENIA.Arena.UI.Visualization;
using ELDENIA.Arena.UI.Visualization.Visualization;
using ELDENIA.Arena.UI.ToolWindows.Visualization;

using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.ADK.UI.Services;


namespace ELDENIA.Arena.UI.Visualization
{

    /// <summary>
    /// Editor for a constraint's expression string. EditValue drives the flow and calls two
    /// protected virtual hooks, one that builds the dialog and one that applies its result, so a
    /// subclass can swap both the dialog and the target type.
    /// </summary>
    public class OptExpressionEditor : System.Drawing.Design.UITypeEditor
    {

        /// <summary>
        /// Read-only properties get no editor button (None); every other property opens a modal
        /// dialog through EditValue.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            if (context.PropertyDescriptor.IsReadOnly)
            {
                return UITypeEditorEditStyle.None;
            }
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Returns the incoming value unchanged when there is no editor service or no dialog can be
        /// built; otherwise it shows the dialog and lets ProcessShowDialogResult choose what to
        /// return.
        /// </summary>
        public override Object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService wfSvc = null;

            if (provider != null)
            {

                // The property grid uses this service to host the dialog modally; without it
                // nothing is shown.
                wfSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            }

            if (wfSvc != null)
            {
                // propEditor is context.Instance itself, or null when the instance is not an
                // IPropertyEditor; the later casts in the history lambdas depend on this identity.
                IPropertyEditor propEditor = context.Instance as IPropertyEditor;

                // The base hook builds an OptExpression dialog; OptObjectiveEitor overrides it to
                // build an OptObjectiveExpression.
                IUITypeEditorDlg udlg = GetUITypeEditorDlgInstance(propEditor, value);

                if (udlg != null)
                {
                    // previousState holds the same reference as value; it is passed on, but
                    // neither processing method shown here reads it.
                    object previousState = value;
                    // The cast means every dialog returned by the hook must also derive from Form.
                    DialogResult dlgResult = wfSvc.ShowDialog((Form)udlg);
                    value = ProcessShowDialogResult(context, propEditor, value, previousState, udlg, dlgResult);
                }

            }

            return value;

        } // EditValue

        /// <summary>
        /// Returns null, so no dialog appears, unless the active window is an OptimizationEditor
        /// with a problem and the value is a string. For example, a null value fails the string
        /// check and the property stays as it was.
        /// </summary>
        protected virtual IUITypeEditorDlg GetUITypeEditorDlgInstance(IPropertyEditor propEditor, object value)
        {
            EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            if (ew != null && ew is OptimizationEditor)
            {
                ProblemDefinition problem = ((OptimizationEditor)ew).OptProblem;
                if (problem != null && value is string)
                {
                    OptExpression exprDLg = new OptExpression(propEditor, (string)value, problem);

                    return exprDLg;
                }
            }
            return null;
        }

        /// <summary>
        /// On OK with a dirty dialog, the edit goes to ActionHistory.DoAction as two lambdas: the
        /// first applies dlg.Value and the second restores previousValue. returnValue is captured
        /// by those lambdas, so this method returns the dialog's value only if DoAction runs the
        /// first lambda before it returns. A clean OK, a cancel, or a propEditor without history
        /// all return previousValue.
        /// </summary>
        protected virtual object ProcessShowDialogResult(System.ComponentModel.ITypeDescriptorContext context, IPropertyEditor propEditor, object previousValue, object previousState, IUITypeEditorDlg dlg, DialogResult dialogResult)
        {
            object returnValue = previousValue;

            // The flags are read before the dialog opens, so undo can put back the flags that
            // matched the old text.
            bool LinearExpression = false, ValidExpression = false;
            // For any other instance both flags stay false, but undo writes them only under the
            // same type check, so those defaults are never stored.
            if (context.Instance is PGWOptConstraint)
            {
                PGWOptConstraint new_element = context.Instance as PGWOptConstraint;
                LinearExpression = new_element.DataObject.LinearExpression;
                ValidExpression = new_element.DataObject.ValidExpression;
            }
            if (dialogResult == DialogResult.OK)
            {

                // IsDirty false means the text did not change, so no history entry is made.
                if (dlg.IsDirty && propEditor is IActionHistoryContext)
                {
                    // Undo 지원하도록..?
                    IActionHistoryContext context2 = (IActionHistoryContext)propEditor;
                    ActionHistory actionHistory = context2.History;
                    // Both lambdas ignore their argument and return true.
                    actionHistory.DoAction(
                        s =>
                        {
                            returnValue = dlg.Value;

                            if (context.Instance is PGWOptConstraint)
                            {
                                PGWOptConstraint element = context.Instance as PGWOptConstraint;
                                // The string cast matches the string check that gated the dialog
                                // in GetUITypeEditorDlgInstance.
                                element.DataObject.Expression = (string)dlg.Value;
                                // OK also closes on an invalid text (the dialog has shown the error),
                                // so the stored text is validated: this sets its valid and linear flags.
                                try { element.problem.ValidateConstraint(element.DataObject); } catch (Exception) { }
                                // propEditor is the same object as context.Instance, so this cast
                                // agrees with the type check above.
                                if (propEditor != null)
                                    ((PGWOptConstraint)propEditor).UpdatePropertyChanged(context.PropertyDescriptor, null);
                            }
                            return true;
                        },
                        s =>
                        {
                            // Undo puts back the old text and its flags, so they stay matched.
                            returnValue = previousValue;

                            if (context.Instance is PGWOptConstraint)
                            {
                                PGWOptConstraint element = context.Instance as PGWOptConstraint;
                                // returnValue now holds the pre-edit text, so the expression and
                                // the saved flags go back together.
                                element.DataObject.Expression = (string)returnValue;
                                element.DataObject.LinearExpression = LinearExpression;
                                element.DataObject.ValidExpression = ValidExpression;
                                if (propEditor != null)
                                    ((PGWOptConstraint)propEditor).UpdatePropertyChanged(context.PropertyDescriptor, null);
                            }
                            return true;
                        });

                }
            }
            else // canceled or failed
            {
                // Cancel or any other result that is not OK keeps the original value.
                returnValue = previousValue;
            }

            return returnValue;
        }

    }

    /// <summary>
    /// Follows the OptExpressionEditor flow for objectives: it builds an OptObjectiveExpression
    /// dialog, targets PGWOptObjective, and revalidates with ValidateObjective instead of
    /// ValidateConstraint.
    /// </summary>
    public class OptObjectiveEitor : OptExpressionEditor
    {
        protected override IUITypeEditorDlg GetUITypeEditorDlgInstance(IPropertyEditor propEditor, object value)
        {
            EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            if (ew != null && ew is OptimizationEditor)
            {
                ProblemDefinition problem = ((OptimizationEditor)ew).OptProblem;
                if (problem != null && value is string)
                {
                    OptObjectiveExpression exprDLg = new OptObjectiveExpression(propEditor, (string)value, problem);

                    return exprDLg;
                }
            }
            return null;
        }

        /// <summary>
        /// As in the base class, the flags are read before the result is checked, so undo can
        /// restore the pair that matched the old text.
        /// </summary>
        protected override object ProcessShowDialogResult(System.ComponentModel.ITypeDescriptorContext context, IPropertyEditor propEditor, object previousValue, object previousState, IUITypeEditorDlg dlg, DialogResult dialogResult)
        {
            object returnValue = previousValue;

            bool LinearExpression = false, ValidExpression = false;
            if (context.Instance is PGWOptObjective)
            {
                PGWOptObjective new_element = context.Instance as PGWOptObjective;
                LinearExpression = new_element.DataObject.LinearExpression;
                ValidExpression = new_element.DataObject.ValidExpression;
            }
            if (dialogResult == DialogResult.OK)
            {

                if (dlg.IsDirty && propEditor is IActionHistoryContext)
                {
                    // Undo 지원하도록..?
                    IActionHistoryContext context2 = (IActionHistoryContext)propEditor;
                    ActionHistory actionHistory = context2.History;
                    actionHistory.DoAction(
                        s =>
                        {
                            returnValue = dlg.Value;

                            if (context.Instance is PGWOptObjective)
                            {
                                PGWOptObjective element = context.Instance as PGWOptObjective;
                                element.DataObject.Expression = (string)dlg.Value;
                                // As for constraints: the stored text sets its own valid and linear flags.
                                try { element.problem.ValidateObjective(element.DataObject); } catch (Exception) { }
                                if (propEditor != null)
                                    ((PGWOptObjective)propEditor).UpdatePropertyChanged(context.PropertyDescriptor, null);
                            }
                            return true;
                        },
                        s =>
                        {
                            // Undo restores the text and the flags that were saved before the
                            // dialog, whatever the dialog left in them.
                            returnValue = previousValue;

                            if (context.Instance is PGWOptObjective)
                            {
                                PGWOptObjective element = context.Instance as PGWOptObjective;
                                element.DataObject.Expression = (string)returnValue;
                                element.DataObject.LinearExpression = LinearExpression;
                                element.DataObject.ValidExpression = ValidExpression;
                                if (propEditor != null)
                                    ((PGWOptObjective)propEditor).UpdatePropertyChanged(context.PropertyDescriptor, null);
                            }
                            return true;
                        });

                }
            }
            else // canceled or failed
            {
                returnValue = previousValue;
            }

            return returnValue;
        }

    }

    /// <summary>
    /// Edits the solution log path with a standard save-file dialog rather than a custom form. The
    /// chosen path goes straight into the problem's Options inside an undoable action, not through
    /// the grid's return value.
    /// </summary>
    public class SolutionLogEditor : System.Drawing.Design.UITypeEditor
    {

        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            if (context.PropertyDescriptor.IsReadOnly)
            {
                return UITypeEditorEditStyle.None;
            }
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Always returns the incoming value. The new path reaches the problem only when the first
        /// history lambda writes Options.SolutionLogFilePath.
        /// </summary>
        public override Object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            SaveFileDialog saveDlg = new SaveFileDialog();
            object previousValue = value;

            // The filter offers .log files first, with all files as a fallback.
            saveDlg.Filter = "log files (*.log)|*.log|All files (*.*)|*.*";

            try
            {
                EditorWindow ew = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
                if (ew != null && ew is OptimizationEditor)
                {
                    ProblemDefinition problem = ((OptimizationEditor)ew).OptProblem;
                    if (problem != null)
                    {
                        // The same stored path seeds both the file name and the starting directory
                        // of the dialog.
                        saveDlg.FileName = problem.Options.SolutionLogFilePath;
                        saveDlg.InitialDirectory = problem.Options.SolutionLogFilePath;
                        if (saveDlg.ShowDialog() == DialogResult.OK)
                        {
                            IPropertyEditor propEditor = context.Instance as IPropertyEditor;
                            // Without history support, a path chosen with OK is not stored
                            // anywhere.
                            if (propEditor is ELDENIA.ADK.UI.IActionHistoryContext)
                            {
                                // Undo 지원하도록..?
                                ELDENIA.ADK.UI.IActionHistoryContext context2 = (ELDENIA.ADK.UI.IActionHistoryContext)propEditor;
                                ELDENIA.ADK.UI.ActionHistory actionHistory = context2.History;
                                actionHistory.DoAction(
                                    s =>
                                    {
                                        // The path is written only when the grid instance is a
                                        // PGWOptimization; otherwise the lambda changes nothing
                                        // and still returns true.
                                        if (context.Instance is PGWOptimization)
                                        {
                                            problem.Options.SolutionLogFilePath = saveDlg.FileName;
                                            if (propEditor != null)
                                                ((PGWOptimization)propEditor).UpdatePropertyChanged(context.PropertyDescriptor, null);
                                        }
                                        return true;
                                    },
                                    s =>
                                    {
                                        if (context.Instance is PGWOptimization)
                                        {
                                            // Undo restores the path text that the grid passed in
                                            // when editing began.
                                            problem.Options.SolutionLogFilePath = previousValue.ToString();
                                            if (propEditor != null)
                                                ((PGWOptimization)propEditor).UpdatePropertyChanged(context.PropertyDescriptor, null);
                                        }
                                        return true;
                                    });

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the lookup, the dialog or the history is shown to the user
                // and stops here; the original value is still returned.
                OptQuestEx.ShowException(ex);
            }
            return value;
        }

    }

    /// <summary>
    /// Static helpers only; the private constructor blocks instances. Each method creates its own
    /// XmlSerializer for ProblemDefinition, ProblemDefinition[] or ConfigSettings.
    /// </summary>
    public class OptFile
    {
        private OptFile() { }

        /// <summary>
        /// The readers attach this handler so that unmatched elements are written to the console;
        /// XmlSerializer skips them and goes on deserializing.
        /// </summary>
        protected static void serializer_UnknownNode(object sender, XmlNodeEventArgs e)
        {
            Console.WriteLine("Unknown Node:" + e.Name + "\t" + e.Text);
        }
        /// <summary>
        /// Same reporting as for unknown nodes, applied to attributes that have no matching member.
        /// </summary>
        protected static void serializer_UnknownAttribute(object sender, XmlAttributeEventArgs e)
        {
            System.Xml.XmlAttribute attr = e.Attr;
            Console.WriteLine("Unknown attribute " +
                attr.Name + "='" + attr.Value + "'");
        }

        /// <summary>
        /// opt is a file path, not XML text. For XML text use ReadStrOptToProblem.
        /// </summary>
        public static void ReadOptFile(string opt, ref ProblemDefinition problem)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ProblemDefinition));
            serializer.UnknownNode += new XmlNodeEventHandler(serializer_UnknownNode);
            serializer.UnknownAttribute += new XmlAttributeEventHandler(serializer_UnknownAttribute);
            try
            {
                // FileMode.Open fails when the file does not exist; that exception reaches the
                // caller, and problem is left as it was.
                FileStream fs = new FileStream(opt, FileMode.Open);
                problem = (ProblemDefinition)serializer.Deserialize(fs);
                fs.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Same as ReadOptFile, but the XML comes from the text in strOptData, for example the
        /// output of ModifyStringToProblem.
        /// </summary>
        public static void ReadStrOptToProblem(string strOptData, ref ProblemDefinition problem)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ProblemDefinition));
            serializer.UnknownNode += new XmlNodeEventHandler(serializer_UnknownNode);
            serializer.UnknownAttribute += new XmlAttributeEventHandler(serializer_UnknownAttribute);
            try
            {
                StringReader sr = new StringReader(strOptData);
                problem = (ProblemDefinition)serializer.Deserialize(sr);
                sr.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Loads settings from ConfigSettings.ConfigFilePath into config. A missing directory is
        /// created along with an empty file, and config is left untouched; other open failures are
        /// shown, leave fs null and skip deserialization.
        /// </summary>
        public static void ReadConfigFile(ref ConfigSettings config)
        {
            String fileName = null;
            FileStream fs = null;

            fileName = ConfigSettings.ConfigFilePath;

            XmlSerializer serializer = new XmlSerializer(typeof(ConfigSettings));
            serializer.UnknownNode += new XmlNodeEventHandler(serializer_UnknownNode);
            serializer.UnknownAttribute += new XmlAttributeEventHandler(serializer_UnknownAttribute);

            try
            {
                fs = new FileStream(fileName, FileMode.Open);
            }
            catch (DirectoryNotFoundException)
            {
                Directory.CreateDirectory(ConfigSettings.ConfigFileDirectory);
                // OpenOrCreate leaves an empty file, which is closed at once because there is
                // nothing in it to read.
                fs = new FileStream(fileName, FileMode.OpenOrCreate);
                fs.Close();
                return;
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }

            try
            {
                // fs is null only when the open failed with something other than
                // DirectoryNotFoundException.
                if (fs != null)
                {
                    // An empty or malformed file makes Deserialize throw; the error is shown and
                    // config keeps its earlier value.
                    config = (ConfigSettings)serializer.Deserialize(fs);
                    fs.Close();
                }
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
                fs.Close();
            }
        }

        /// <summary>
        /// Serializes to memory; StringWriter still returns its accumulated text from ToString
        /// after Close. Errors are shown and also passed to the caller.
        /// </summary>
        public static String WriteOptString(ProblemDefinition problem)
        {
            StringWriter tw = new StringWriter();
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ProblemDefinition));
                serializer.Serialize(tw, problem);
                tw.Close();
                return tw.ToString();
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
                throw ex;
            }
        }

        public static void WriteOptFile(String filePath, ProblemDefinition problem)
        {
            // The StreamWriter creates or overwrites filePath before serialization starts.
            StreamWriter tw = new StreamWriter(filePath);
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ProblemDefinition));
                serializer.Serialize(tw, problem);
                tw.Close();
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Unlike the problem writers, this shows failures but does not rethrow them, so callers
        /// are not told that the save failed.
        /// </summary>
        public static void WriteConfigFile(ConfigSettings config)
        {
            String fileName = null;

            fileName = ConfigSettings.ConfigFilePath;

            StreamWriter tw = new StreamWriter(fileName);
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ConfigSettings));
                serializer.Serialize(tw, config);
                tw.Close();
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }
        }

        /// <summary>
        /// Decides from the first line only: true when it contains "xml version", as an XML
        /// declaration does. Any read error is shown and reported as false.
        /// </summary>
        public static bool IsXMLFormat(String filePath)
        {
            bool bXmlFormat = false;

            try
            {
                StreamReader tr = new StreamReader(filePath);
                String firstLine = null;
                firstLine = tr.ReadLine();
                if (firstLine.IndexOf("xml version") >= 0)
                {
                    bXmlFormat = true;
                }
                tr.Close();
                return bXmlFormat;
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
                return false;
            }
        }


        /// <summary>
        /// Writes all the given problems as one XML document whose root is an array; errors are
        /// shown and rethrown.
        /// </summary>
        public static void WriteXmlFile(String filePath, ProblemDefinition[] problems)
        {
            try
            {
                StreamWriter tw = new StreamWriter(filePath);
                XmlSerializer serializer = new XmlSerializer(typeof(ProblemDefinition[]));
                serializer.Serialize(tw, problems);
                tw.Close();
            }
            catch (Exception ex)
            {
                OptQuestEx.ShowException(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Drops the XML declaration by cutting one character before the first "ProblemDefinition",
        /// which is the '&lt;' of the root element. For example, "&lt;?xml ...?&gt;" followed by
        /// "&lt;ProblemDefinition ...&gt;" becomes "&lt;ProblemDefinition ...&gt;".
        /// </summary>
        public static String ModifyStringFromProblem(ProblemDefinition problem)
        {
            String str = WriteOptString(problem);
            str = str.Substring(str.IndexOf("ProblemDefinition") - 1);

            return str;
        }
        /// <summary>
        /// The reverse of ModifyStringFromProblem: it puts a declaration back in front, giving the
        /// text the form ReadStrOptToProblem reads.
        /// </summary>
        public static String ModifyStringToProblem(String strOptData)
        {
            String str = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + strOptData;

            return str;
        }
    }
}
