// Stands in for the host's navigation services, task-list items and validation log (ELDENIA.ADK.UI.Navigation, .Logging, ValidationHelper).
using System.Collections.Generic;
using System.Linq;
using ELDENIA.ADK.UI.Logging;
using ELDENIA.ADK.UI.Navigation;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.ToolWindows;

namespace ELDENIA.ADK.UI.Navigation
{
    public enum NavigationServicePriority { Normal, ARENABCDETAILED3 }
    public enum NavigationFailureRule { Default, None }
    public enum NavigationAttributeType { DataObjectID, ID }

    public interface INavigationService
    {
        string ID { get; }
        NavigationServicePriority Priority { get; }
        bool NavigateObject(NavigationInfo navigationInfo);
        NavigationInfo CreateNavigationInfo(object targetObject);
        INavigationService ParentService { get; }
    }

    public class NavigationAttribute
    {
        public NavigationAttribute(NavigationAttributeType type, string value) { Type = type; Value = value; }
        public NavigationAttributeType Type { get; }
        public string Value { get; }
    }

    /// <summary>One step of a navigation: the service (by ID; null = the active editor) and the target's attributes.</summary>
    public class NavigationSegment
    {
        public NavigationSegment(string serviceID, NavigationAttribute[] attributes) { ServiceID = serviceID; Attributes = attributes ?? new NavigationAttribute[0]; }
        public string ServiceID { get; }
        public NavigationAttribute[] Attributes { get; }
        public string DataObjectID
        {
            get { return Attributes.Where(a => a.Type == NavigationAttributeType.DataObjectID).Select(a => a.Value).FirstOrDefault(); }
        }
    }

    public class NavigationInfo
    {
        public NavigationInfo(NavigationSegment[] segments, NavigationFailureRule failureRule) { Segments = segments; FailureRule = failureRule; }
        public NavigationSegment[] Segments { get; }
        public NavigationFailureRule FailureRule { get; }
        public int Position { get; set; }
        /// <summary>The segment being delivered.</summary>
        public NavigationSegment NavigationPath { get { return Segments[Position]; } }
    }

    /// <summary>Registry of navigation services; delivers each segment of a navigation to its service in turn.</summary>
    public class NavigationServiceProvider : INavigationService
    {
        private static NavigationServiceProvider s_instance;
        public static NavigationServiceProvider Instance { get { return s_instance ?? (s_instance = new NavigationServiceProvider()); } }

        private readonly List<INavigationService> m_services = new List<INavigationService> { EditorWindowsServiceProvider.Instance };

        public string ID { get { return GetType().Name; } }
        public NavigationServicePriority Priority { get { return NavigationServicePriority.Normal; } }
        public INavigationService ParentService { get { return null; } }
        public NavigationInfo CreateNavigationInfo(object targetObject) { return null; }

        public void Register(INavigationService service) { m_services.Add(service); }

        /// <summary>Delivers the segments in order; a segment without service ID goes to the active editor window.</summary>
        public bool NavigateObject(NavigationInfo navigationInfo)
        {
            bool done = false;
            for (int i = 0; i < navigationInfo.Segments.Length; i++)
            {
                navigationInfo.Position = i;
                string serviceID = navigationInfo.NavigationPath.ServiceID;
                INavigationService service = serviceID == null
                    ? EditorWindowsServiceProvider.Instance.ActiveEditorWindow as INavigationService
                    : m_services.FirstOrDefault(s => s.ID == serviceID);
                if (service == null)
                    return false;
                done = service.NavigateObject(navigationInfo);
                if (!done && i < navigationInfo.Segments.Length - 1)
                    return false;
            }
            return done;
        }
    }
}

namespace ELDENIA.ADK.UI.Logging
{
    public enum TaskListItemType { Error, Warning }

    /// <summary>An entry of the task list; Navigation leads to the object concerned (may be null).</summary>
    public class TaskListItemBase
    {
        public TaskListItemBase(TaskListItemType type, string message, NavigationInfo navigation)
        {
            Type = type; Message = message; Navigation = navigation;
        }
        public TaskListItemType Type { get; }
        public string Message { get; }
        public NavigationInfo Navigation { get; }
        public override string ToString() { return Type + ": " + Message; }
    }
}

namespace ELDENIA.ADK.UI
{
    /// <summary>The validation log: errors and warnings of the last validation, shown in the task list.</summary>
    public static class ValidationHelper
    {
        public static List<TaskListItemBase> LogItems = new List<TaskListItemBase>();
        public static int CounterOfErrors { get; private set; }
        public static int CounterOfWarnings { get; private set; }

        public static void BeforeValidationInit()
        {
            LogItems = new List<TaskListItemBase>();
            CounterOfErrors = 0;
            CounterOfWarnings = 0;
        }

        public static TaskListItemBase CreateError(NavigationInfo navigation, string message)
        {
            CounterOfErrors++;
            return Log(new TaskListItemBase(TaskListItemType.Error, message, navigation));
        }

        /// <summary>A warning whose text is the host string of the code, formatted with args.</summary>
        public static TaskListItemBase CreateWarning(NavigationInfo navigation, string code, string[] args)
        {
            CounterOfWarnings++;
            string text = CServiceManager.Instance.ApplicationResourceReader.GetString("", code);
            return Log(new TaskListItemBase(TaskListItemType.Warning, args == null ? text : string.Format(text, (object[])args), navigation));
        }

        /// <summary>Shows the logged items in the task list; the list is brought forward when there are errors.</summary>
        public static void ShowLogItemsInTaskList(bool hasErrors)
        {
            TaskListToolWindow.Instance.Show(LogItems.Distinct(), hasErrors);
        }

        private static TaskListItemBase Log(TaskListItemBase item)
        {
            LogItems.Add(item);
            return item;
        }
    }
}
