// Stands in for the host's tool windows (property window, document and editor explorers, task list) without their UI (ELDENIA.ADK.UI.ToolWindows).
using System;
using System.Collections.Generic;
using System.Linq;
using ELDENIA.ADK.UI.Logging;
using ELDENIA.ADK.UI.Navigation;

namespace ELDENIA.ADK.UI.ToolWindows
{
    /// <summary>A tool window of the host; the shell gives it its UI through the events.</summary>
    public class ToolWindow
    {
        public ToolWindow(string id) { ID = id; }
        public string ID { get; }

        /// <summary>Raised when the window must be shown (argument: take the focus).</summary>
        public event Action<bool> ActivateRequested;
        public void ActivateTool(bool focus) { ActivateRequested?.Invoke(focus); }
    }

    public class ToolWindowCollection
    {
        private readonly Dictionary<string, ToolWindow> m_windows = new Dictionary<string, ToolWindow>();

        public void Add(ToolWindow window) { m_windows[window.ID] = window; }
        public bool IsToolAccessible(string id) { return id != null && m_windows.ContainsKey(id); }
        public ToolWindow this[string id] { get { ToolWindow w; return id != null && m_windows.TryGetValue(id, out w) ? w : null; } }
    }

    public class ToolWindowsServiceProvider
    {
        private static ToolWindowsServiceProvider s_instance;
        public static ToolWindowsServiceProvider Instance { get { return s_instance ?? (s_instance = new ToolWindowsServiceProvider()); } }

        private ToolWindowsServiceProvider()
        {
            ToolWindows.Add(PropertyToolWindow.Instance);
            ToolWindows.Add(DocumentExplorerToolWindow.Instance);
            ToolWindows.Add(TaskListToolWindow.Instance);
            ToolWindows.Add(ELDENIA.Arena.UI.Visualization.ToolWindows.EditorExplorerToolWindow.Instance);
        }

        public ToolWindowCollection ToolWindows { get; } = new ToolWindowCollection();
        public ToolWindow this[string id] { get { return ToolWindows[id]; } }
    }

    /// <summary>Shows the current object's property wrapper.</summary>
    public class PropertyToolWindow : ToolWindow
    {
        public static PropertyToolWindow Instance { get; } = new PropertyToolWindow();
        private PropertyToolWindow() : base("PropertyToolWindow") { }
    }

    /// <summary>The tree of the model document's objects (the optimizations).</summary>
    public class DocumentExplorerToolWindow : ToolWindow
    {
        public static DocumentExplorerToolWindow Instance { get; } = new DocumentExplorerToolWindow();
        private DocumentExplorerToolWindow() : base("DocumentExplorerToolWindow") { }

        /// <summary>Raised by the "Export OptQuest" command; the shell exports the selected optimizations.</summary>
        public event EventHandler ExportOptQuestRequested;
        public void ExportOptQuest(object sender, EventArgs e) { ExportOptQuestRequested?.Invoke(sender, e); }
    }

    /// <summary>Lists the errors and warnings of the last validation; an item navigates to its object.</summary>
    public class TaskListToolWindow : ToolWindow
    {
        public static TaskListToolWindow Instance { get; } = new TaskListToolWindow();
        private TaskListToolWindow() : base("TaskListToolWindow") { }

        public List<TaskListItemBase> Items { get; private set; } = new List<TaskListItemBase>();
        /// <summary>Raised when Items changed (argument: bring the list forward).</summary>
        public event Action<bool> ItemsChanged;

        public void Show(IEnumerable<TaskListItemBase> items, bool activate)
        {
            Items = items.ToList();
            ItemsChanged?.Invoke(activate);
        }

        public bool Navigate(TaskListItemBase item)
        {
            return item.Navigation != null && NavigationServiceProvider.Instance.NavigateObject(item.Navigation);
        }
    }
}

namespace ELDENIA.Arena.UI.Visualization.ToolWindows
{
    /// <summary>The tree of the active editor's objects (built from the node's GetContextRoot()).</summary>
    public class EditorExplorerToolWindow : ELDENIA.ADK.UI.ToolWindows.ToolWindow
    {
        public static EditorExplorerToolWindow Instance { get; } = new EditorExplorerToolWindow();
        private EditorExplorerToolWindow() : base("EditorExplorerToolWindow") { }

        /// <summary>Raised when the node names must be re-read.</summary>
        public event EventHandler ObjectNamesChanged;
        public void EditObjectName() { ObjectNamesChanged?.Invoke(this, EventArgs.Empty); }
    }
}
