/*
 * Base for optimization explorer nodes, holding the type, subtree and path-name data that
 * subclasses fill in. Its Selected setter is the main path from a tree click to the editor. It
 * sets the flag, asks the active OptimizationEditor for a control that matches the node's type and
 * ControlData, and loads that control. It then raises SelectedChanged and, for the optimization
 * node, publishes the root as the current object. History, root paths and context lookup are
 * forwarded to the active editor when it is an optimization editor. The Mark, Edit and Delete
 * members return false here, so they do nothing unless a subclass overrides them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.ADK.UI.RenderClasses;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.States;
using ELDENIA.ADK.UI.ToolWindows;
using ELDENIA.Arena.UI.Visualization;
using ELDENIA.DataStore.Engine;

namespace ELDENIA.Arena.Logic
{
    /// <summary>
    /// Undo and redo support comes from IActionHistoryContext, but the history itself is owned by
    /// the active OptimizationEditor, not by the node.
    /// </summary>
    public abstract class BCOptObjectBase : BCExplorerRootBase, IActionHistoryContext, IDisposable
    {
        protected bool m_isSelected;
        protected CDataAccessServiceProvider m_DataService;
        protected OptObjectType m_OptType;
        protected string m_strID;

        /// <summary>
        /// Path segments added through AddName and joined by sNodePath.
        /// </summary>
        protected List<string> m_liNames;
        protected OptQuestSubTreeType m_OptSubTree;

        /// <summary>
        /// Subclasses override this to tell GetControl which control to show; by default it is an
        /// automatic property.
        /// </summary>
        protected virtual object ControlData { get; set; }

        /// <summary>
        /// A notification function that is executed
        /// when the selection state of this object changes.
        /// </summary>
        public event Action<BCOptObjectBase> SelectedChanged;

        /// <summary>
        /// Starts every node as OPTNULL with no subtree and no path names until a subclass or
        /// caller sets them.
        /// </summary>
        public BCOptObjectBase(DataMemberInfo data)
            : base(data)
        {
            m_DataService = CDataAccessServiceProvider.Instance;
            m_OptType = OptObjectType.OPTNULL;

            m_liNames = new List<string>();
            m_OptSubTree = OptQuestSubTreeType.NoNode;
        }

        #region BCOptObjectBase Members

        /// <summary>
        /// A property that shares its name with object.GetType; using it without parentheses, as
        /// Selected does, gives the OptObjectType.
        /// </summary>
        public virtual OptObjectType GetType
        {
            get { return m_OptType; }
            set { m_OptType = value; }
        }

        public override BCExplorerBase[] GetChildren()
        {
            return null;
        }

        /// <summary>
        /// Each call creates a new RCOptObject render class for this node.
        /// </summary>
        public override RCBase GetRenderClass(object sender, IconDisplayFormat iconFormat, bool updateImmediately)
        {
            return new RCOptObject(this, iconFormat, updateImmediately, sender);
        }


        public virtual bool Selected
        {
            get { return m_isSelected; }

            set
            {
                // The flag is stored before any editor work, and it is stored even when the value
                // is false, as deselection still runs the loading steps below.
                m_isSelected = value;

                EditorWindow pActiveEditor = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
                if (pActiveEditor is OptimizationEditor)
                {
                    // The control is chosen from the OptObjectType and ControlData together; a
                    // null result means nothing new is loaded.
                    ArenaOptControlBase pControl = 
                        ((OptimizationEditor)pActiveEditor).GetControl(GetType, ControlData);
                    
                    if (pControl != null)
                        ((OptimizationEditor)pActiveEditor).LoadControl(pControl);

                    // For a response node, the grid is refreshed with the name text before " (".
                    // For example, "Cost (min)" has "(" at index 5, so its first four characters
                    // "Cost" are used. This needs a "(" with at least one character in front of it
                    // and a loaded ArenaOutputVariableListControl.
                    if (this is BCOptResponse)
                    {
                        string strName = ((BCOptResponse)this).Name;
                        strName = strName.Substring(0, (strName.IndexOf("(") - 1));
                        ((ArenaOutputVariableListControl)pControl).RefreshGrid(strName);
                    }
                }
                
                // Listeners hear about the change only after the control has been loaded.
                if (this.SelectedChanged != null)
                    this.SelectedChanged(this);

                // Selecting the optimization node makes the optimization root the current object,
                // and this node is ignored as sender of that state.
                if (this is BCOptimization)
                {
                    BCOptObjectBase pParent = OptRoot;
                    if (pParent != null && this.OptRoot is BCOptimizationRoot && pActiveEditor is OptimizationEditor)
                    {
                        Application_CurrentObject stateSelected =
                            new Application_CurrentObject(pParent, pActiveEditor);
                        stateSelected.IgnoreSender(this);
                        CStateServiceProvider.Instance.SetState(stateSelected);
                    }
                }
            }
        }

        public virtual void Dispose()
        {
        }
        #endregion
        #region IActionHistoryContext Members

        /// <summary>
        /// This and the other history members return null or false when the active window is not an
        /// optimization editor.
        /// </summary>
        public ActionHistory History 
        {
            get
            { 
                EditorWindow pParent = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
                if (pParent.DataObject.Type.ToString() == "Optimization") 
                {
                    OptimizationEditor pOptPane = pParent as OptimizationEditor;
                    return pOptPane.History;
                }else
                {
                    return null;
                }
            } 
        }
        /// <summary>
        /// Retrieves a path from the history context's root to this context.
        /// </summary>
        public ActionHistoryPath GetRootPath()
        {
            EditorWindow pParent = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            if (pParent.DataObject.Type.ToString() == "Optimization")
            {
                OptimizationEditor pOptPane = pParent as OptimizationEditor;
                return pOptPane.GetRootPath();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Retrieves an context corresponding to a root-relative context
        /// within the context hierarchy, and optionally
        /// isolating your search to only contexts with
        /// a given context object name.
        /// </summary>
        /// <param name="path">The root-relative context path</param>
        /// <param name="objName">The desired context object name to isolate
        /// your search to only contexts with a given object name</param>
        public Object GetContextByRootPath(ActionHistoryPath path, string objName = null)
        {
            EditorWindow pParent = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
            if (pParent.DataObject.Type.ToString() == "Optimization")
            {
                OptimizationEditor pOptPane = pParent as OptimizationEditor;
                // The objName argument is not forwarded; the editor is always queried with null.
                return pOptPane.GetContextByRootPath(path, null);
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Gets whether this context allows
        /// modification of the curent object's state
        /// </summary>
        public bool IsHistoryEnabled
        {
            get
            {
                EditorWindow pParent = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
                if (pParent.DataObject.Type.ToString() == "Optimization")
                {
                    OptimizationEditor pOptPane = pParent as OptimizationEditor;
                    return  pOptPane.IsHistoryEnabled;
                }
                else
                {
                    return false;
                }
            }
        }
        #endregion

        #region oldDataManager
        /// <summary>
        /// This and the next two members do nothing: the setter ignores its argument and both
        /// getters return null.
        /// </summary>
        public void SetOptObjectManagerReference(OptObjectManager OptObjectManager)
        {

        }

        public OptObjectManager GetOptObjectManager()
        {
            return null;
        }        

        public BCOptObjectBase AddToSceneObjectManager(BCOptObjectBase obj)
        {
            return null;
        }
        #endregion

        #region PropertyEditor

        /// <summary>
        /// Cached property editor, built on first access to PGWObject.
        /// </summary>
        private PGWBase m_pgw = null;

        public override IPropertyEditor PropertyEditor
        {
            get { return this.PGWObject; }
        }

        public PGWBase PGWObject
        {
            get 
            { 
                if (m_pgw == null)
                {
                    // Created once from the base class's property editor; the read-only flag is
                    // set only on this first creation.
                    m_pgw = (PGWBase)base.PropertyEditor;
                    PGWBase pPGW = (PGWBase)m_pgw;
                    // Read-only when either Edgtr.Inst.Bed or Edgtr.Inst.Red is true.
                    pPGW.IsReadOnly = Edgtr.Inst.Bed || Edgtr.Inst.Red;
                }

                return m_pgw; 
            }
            // Replacing the cache this way skips the read-only setup, and assigning null makes the
            // next read rebuild it.
            set{ this.m_pgw = value;}
        }
        #endregion

        #region New Optimization Configuration Codes

        public virtual OptQuestSubTreeType NodeTreeName
        {
            get
            {
                return this.m_OptSubTree;
            }
            set
            {
                this.m_OptSubTree = value;
            }
        }

        /// <summary>
        /// Joins the names with a trailing slash each, so ["Controls", "Workers"] gives
        /// "Controls/Workers/", and no names give an empty string.
        /// </summary>
        public virtual string sNodePath 
        { 
            get
            {
                string sCurPath = "";

                foreach (string name in this.m_liNames)
                {
                    sCurPath = sCurPath + name + "/";
                }
                return sCurPath;
            }
        }

        /// <summary>
        /// Appends in order; repeated calls extend the path and duplicates are kept.
        /// </summary>
        public virtual void AddName(string[] sNames)
        {
            foreach (string name in sNames)
            {
                this.m_liNames.Add(name);
            }
        }

        public virtual bool MarkBCObjBase(string sID, bool bInclude)
        {
            return false;
        }

        public virtual bool MarkBCObjsBase(List<object> objs)
        {
            return false;
        }

        public virtual bool EditBCobjBaseProperty(string sID, Object CellContent, string ValueName, Boolean LinearExpression = false)
        {
            return false;
        }

        /// <summary>
        /// The first BCOptimizationRoot in the active optimization editor's object list, or null
        /// when there is none or the active editor is not an optimization editor.
        /// </summary>
        protected BCOptObjectBase OptRoot
        {
            get
            {
                object objRoot = null;
                EditorWindow pParent = EditorWindowsServiceProvider.Instance.ActiveEditorWindow;
                if (pParent != null && pParent.DataObject.Type.ToString() == "Optimization")
                {
                    OptimizationEditor pOptPane = pParent as OptimizationEditor;
                    foreach (BCOptObjectBase obj in pOptPane.OptObjManager.bcObjList)
                    {
                        if (obj is BCOptimizationRoot)
                        {
                            objRoot = obj;
                            break;
                        }
                    }
                }
                return (BCOptObjectBase)objRoot;
            }
        }

        /// <summary>
        /// Delete the items of treenode
        /// </summary>
        public virtual bool DeleteBCItems(object[] objs)
        {
            // Deletion is not supported by this class; a subclass must override it.
            return false;
        }
        /// <summary>
        /// Empty hook; subclasses override it to add themselves at an index within a history
        /// context.
        /// </summary>
        public virtual void ActionAdd(IActionHistoryContext historyContext, int iIndex) { }
        #endregion
    }
}
