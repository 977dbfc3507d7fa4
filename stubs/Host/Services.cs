// Stands in for the host's UI services: editor windows, graphics, status bar, package mode, help, refresh and data access (ELDENIA.ADK.UI.Services).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.ADK.UI.Logging;
using ELDENIA.ADK.UI.Navigation;

namespace ELDENIA.ADK.UI.Services
{
    /// <summary>The open editor windows, the active one, and the document explorer's business objects.</summary>
    public class EditorWindowsServiceProvider : INavigationService
    {
        private static EditorWindowsServiceProvider s_instance;
        public static EditorWindowsServiceProvider Instance { get { return s_instance ?? (s_instance = new EditorWindowsServiceProvider()); } }

        private EditorWindow m_active;

        public string ID { get { return GetType().Name; } }
        public List<EditorWindow> EditorWindows { get; } = new List<EditorWindow>();
        /// <summary>Business objects of the document explorer; editors are opened over these instances.</summary>
        public List<BCExplorerBase> bcList { get; } = new List<BCExplorerBase>();
        /// <summary>Opens (or activates) the editor of the data object with the given ID; set by the shell.</summary>
        public Func<string, EditorWindow> OpenEditor { get; set; }

        public event Action<EditorWindow> ActiveEditorWindowChanged;

        public EditorWindow ActiveEditorWindow
        {
            get { return m_active; }
            set
            {
                if (m_active == value)
                    return;
                m_active = value;
                ActiveEditorWindowChanged?.Invoke(value);
            }
        }

        public NavigationServicePriority Priority { get { return NavigationServicePriority.Normal; } }
        public INavigationService ParentService { get { return NavigationServiceProvider.Instance; } }
        public NavigationInfo CreateNavigationInfo(object targetObject) { return null; }

        /// <summary>Makes the editor of the segment's data object the active one, opening it through OpenEditor if needed.</summary>
        public bool NavigateObject(NavigationInfo navigationInfo)
        {
            string id = navigationInfo.NavigationPath.DataObjectID;
            EditorWindow ew = EditorWindows.FirstOrDefault(w => w.DataObject != null && w.DataObject.ID == id);
            if (ew == null && OpenEditor != null)
                ew = OpenEditor(id);
            if (ew == null)
                return false;
            ActiveEditorWindow = ew;
            ew.Activate();
            return true;
        }
    }

    public class PictureItem
    {
        public PictureItem(string key) { Key = key; }
        public string Key { get; }
    }

    /// <summary>The icons of the application, by key.</summary>
    public class GraphicsServiceProvider
    {
        private static GraphicsServiceProvider s_instance;
        public static GraphicsServiceProvider Instance { get { return s_instance ?? (s_instance = new GraphicsServiceProvider()); } }

        public ImageList Images { get; } = new ImageList();

        public int GetPictureIndex(string key) { return Images.Images.IndexOfKey(key); }

        /// <summary>The greyed variant of an icon, made from the coloured one on first use.</summary>
        public PictureItem GetBWPictureItem(string key)
        {
            string bwKey = key + ".bw";
            if (!Images.Images.ContainsKey(bwKey) && Images.Images.ContainsKey(key))
                Images.Images.Add(bwKey, ToolStripRenderer.CreateDisabledImage(Images.Images[key]));
            return new PictureItem(bwKey);
        }
    }

    public class ApplicationServiceProvider
    {
        private static ApplicationServiceProvider s_instance;
        public static ApplicationServiceProvider Instance { get { return s_instance ?? (s_instance = new ApplicationServiceProvider()); } }

        /// <summary>Raised when views must refresh their objects and actions (names, menus).</summary>
        public event EventHandler RefreshAction;
        public void OnRefreshAction(object sender, EventArgs e) { RefreshAction?.Invoke(sender, e ?? EventArgs.Empty); }
    }

    public class StatusBarServiceProvider
    {
        private static StatusBarServiceProvider s_instance;
        public static StatusBarServiceProvider Instance { get { return s_instance ?? (s_instance = new StatusBarServiceProvider()); } }

        /// <summary>The main status text; the shell puts it on its status strip.</summary>
        public ToolStripStatusLabel StatusPanel { get; } = new ToolStripStatusLabel();
        public string DefaultText { get; set; } = "";
        public void ResetStatus() { StatusPanel.Text = DefaultText; }
    }

    /// <summary>The package mode: "Edit", or "Simulate" while a run locks editing.</summary>
    public class ModeServiceProvider
    {
        private static ModeServiceProvider s_instance;
        public static ModeServiceProvider Instance { get { return s_instance ?? (s_instance = new ModeServiceProvider()); } }

        public string PackageMode { get; private set; } = "Edit";
        public event EventHandler PackageModeChanged;

        public void SetPackageMode(string mode)
        {
            PackageMode = mode;
            PackageModeChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class CHelpServiceProvider
    {
        private static CHelpServiceProvider s_instance;
        public static CHelpServiceProvider Instance { get { return s_instance ?? (s_instance = new CHelpServiceProvider()); } }

        /// <summary>Opens a help topic and tells whether it was shown; set by the shell (no help without it).</summary>
        public Func<string, bool> HelpHandler { get; set; }
        public bool OpenContextHelp(string topic) { return HelpHandler != null && HelpHandler(topic); }
    }

    public enum DocumentEditMode { Edit, ReadOnly }

    /// <summary>The open document as the data-access service sees it; the starter sets its fields.</summary>
    public class DataAccessPort
    {
        /// <summary>Business class of the document root (the simulation's BCVisualization).</summary>
        public object DocumentRoot { get; set; }
        public string DocumentFullName { get; set; }
        public bool IsLoaded { get { return DocumentRoot != null; } }
        public DocumentEditMode DocumentEditMode { get; set; }
    }

    public class CDataAccessServiceProvider
    {
        private static CDataAccessServiceProvider s_instance;
        public static CDataAccessServiceProvider Instance { get { return s_instance ?? (s_instance = new CDataAccessServiceProvider()); } }

        public DataAccessPort DocumentPort { get; } = new DataAccessPort();
    }
}

namespace ELDENIA.ADK.UI.Services.DependencyProviders
{
    public enum ProjectValidationScope { Project, Model }

    /// <summary>Implemented by editors that check their part of the project before a run.</summary>
    public interface IProjectValidation
    {
        bool ValidateDesign(ProjectValidationScope scope, ref List<TaskListItemBase> items);
        bool ValidateRuntime(ref List<TaskListItemBase> items);
    }
}
