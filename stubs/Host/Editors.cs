// Stands in for the host's editor window base class (ELDENIA.ADK.UI.Editors).
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.ADK.UI.Services;

namespace ELDENIA.ADK.UI.Editors
{
    public enum PromptResult { Save }

    public enum EditorChangeAction { UPDATED }

    /// <summary>
    /// A document window editing one data object. It lists itself in the editor-window service while open (and its
    /// object in bcList when no object of that ID is there) and becomes the active editor when activated.
    /// </summary>
    public class EditorWindow : Form
    {
        protected BCBase m_instance;
        private readonly EditorWindowsServiceProvider m_service;
        private bool m_dirty;

        public EditorWindow(EditorWindowsServiceProvider service, BCBase data)
        {
            m_service = service;
            m_instance = data;
            Text = data.Name;
            service.EditorWindows.Add(this);
            var bc = data as BCExplorerBase;
            if (bc != null && !service.bcList.Any(b => b.ID == bc.ID))
                service.bcList.Add(bc);
        }

        public BCBase DataObject { get { return m_instance; } }
        /// <summary>The registration of this editor class (ID "OptQuestEditor" …).</summary>
        public EditorWndAttribute Editor { get { return GetType().GetCustomAttribute<EditorWndAttribute>(true); } }

        public event EventHandler DirtyChanged;

        /// <summary>Unsaved changes in the editor.</summary>
        public bool Dirty
        {
            get { return m_dirty; }
            set
            {
                m_dirty = value;
                RefreshEditorWindowIcon();
                DirtyChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Saves the editor's changes into its data object (called on document save).</summary>
        public void ApplyChanges()
        {
            PromptResult result = PromptResult.Save;
            OnApplyChanges(ref result);
        }

        /// <summary>Hands the host's F1 to the editor (Mono raises HelpRequested on the focused control only); true when a topic opened.</summary>
        public bool RequestHelp()
        {
            var e = new HelpEventArgs(MousePosition);
            OnHelpRequested(e);
            return e.Handled;
        }

        protected virtual void OnApplyChanges(ref PromptResult result)
        {
            if (result == PromptResult.Save)
                Dirty = false;
        }

        protected virtual void RefreshEditorWindowIcon() { SetEditorWindowIcon(); }

        /// <summary>Shows the data object's icon as the window icon, when the graphics service has it.</summary>
        protected void SetEditorWindowIcon()
        {
            var bc = m_instance as BCExplorerBase;
            ImageList images = GraphicsServiceProvider.Instance.Images;
            if (bc != null && bc.IconKey != null && images.Images.ContainsKey(bc.IconKey))
                Icon = Icon.FromHandle(new Bitmap(images.Images[bc.IconKey]).GetHicon());
        }

        protected override void OnActivated(EventArgs e)
        {
            m_service.ActiveEditorWindow = this;
            base.OnActivated(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            m_service.EditorWindows.Remove(this);
            if (m_service.ActiveEditorWindow == this)
                m_service.ActiveEditorWindow = null;
            base.OnClosed(e);
        }
    }
}
