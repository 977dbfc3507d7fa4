// Stand-in for the host IDE: the shortest program that does the host's part for the plug-in (start, services, model, main window).
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.Logging;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.States;
using ELDENIA.ADK.UI.ToolWindows;
using ELDENIA.Arena.UI.Services.Visualization;
using ELDENIA.Arena.UI.Visualization;
using ELDENIA.Arena.UI.Visualization.ToolWindows;

namespace Shell
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: Shell.exe <model file>");
                return 2;
            }
            Application.EnableVisualStyles();
            Application.Run(Starter.Start(args[0]));
            return 0;
        }
    }

    /// <summary>Starts a session as the host does: services (once per process), the model, the main window.</summary>
    public static class Starter
    {
        private static bool s_started;

        /// <summary>The open main window (null once closed).</summary>
        public static MainForm Current { get; internal set; }
        /// <summary>Shows an error reported through CReports; tests may replace it.</summary>
        public static Action<Exception> ShowError = e => MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

        /// <summary>Loads the model file and returns the main window showing it (not yet shown).</summary>
        public static MainForm Start(string modelPath)
        {
            CServiceManager host = CServiceManager.Instance;
            if (!s_started)
            {
                host.ApplicationResourceAssembly = typeof(OptimizationEditor).Assembly;
                foreach (string key in new[] { "optquestitem", "optimization", "constraint", "objective", "suggestedsolution", "Folder" })
                    GraphicsServiceProvider.Instance.Images.Images.Add(key, new Bitmap(16, 16));
                host.StartServices(typeof(ArenaServiceProvider).Assembly, typeof(OptimizationEditor).Assembly);
                HookHost();
                s_started = true;
            }
            ArenaServiceProvider.Instance.OpenModel(Path.GetFullPath(modelPath));
            CStateServiceProvider.Instance.SetState(new Application_CurrentObject(null, null));
            TaskListToolWindow.Instance.Show(new TaskListItemBase[0], false);
            Current = new MainForm();
            host.Parent = Current;
            CStateServiceProvider.Instance.SetState(new DisableToolbarItem_EditorWndChg());
            return Current;
        }

        // The host's handlers of the plug-in's states and of the stand-in services' requests, routed to the open window.
        private static void HookHost()
        {
            CStateServiceProvider ssp = CStateServiceProvider.Instance;
            EditorWindowsServiceProvider ewsp = EditorWindowsServiceProvider.Instance;
            CReports.ErrorReported += (s, e) => ShowError(e);
            ssp.SubscribeState(s => Current?.OnCurrentObject((Application_CurrentObject)s), typeof(Application_CurrentObject));
            ssp.SubscribeState(s => Current?.Reload(((OptData_ObjectModify)s).Folder), typeof(OptData_ObjectModify));
            ssp.SubscribeState(s => Current?.Reveal(((ToolbarItem_Refresh)s).ObjectID), typeof(ToolbarItem_Refresh));
            ssp.SubscribeState(s => Current?.OnObjectModified(((DataAccess_ObjectModified)s).Value), typeof(DataAccess_ObjectModified));
            ssp.SubscribeState(s => Current?.UpdateMenus(), typeof(Application_DisabledMenuItems));
            ewsp.ActiveEditorWindowChanged += w => Current?.OnActiveEditor(w);
            ewsp.OpenEditor = id => Current?.OpenEditor(ewsp.bcList.FirstOrDefault(b => b.ID == id));
            TaskListToolWindow.Instance.ItemsChanged += activate => Current?.ShowTasks(activate);
            PropertyToolWindow.Instance.ActivateRequested += focus => Current?.Properties.Focus();
            DocumentExplorerToolWindow.Instance.ExportOptQuestRequested += (s, e) => Current?.ExportOptQuest();
            EditorExplorerToolWindow.Instance.ObjectNamesChanged += (s, e) => Current?.RefreshNames();
            ApplicationServiceProvider.Instance.RefreshAction += (s, e) => { Current?.RefreshNames(); Current?.UpdateMenus(); };
            ModeServiceProvider.Instance.PackageModeChanged += (s, e) => Current?.OnPackageMode();
            CHelpServiceProvider.Instance.HelpHandler = topic => { StatusBarServiceProvider.Instance.StatusPanel.Text = "Help: " + topic; return true; };
            StatusBarServiceProvider.Instance.DefaultText = "Ready";
        }
    }
}
