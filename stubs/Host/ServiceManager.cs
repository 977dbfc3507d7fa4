// Stands in for the host application's service manager, resource reader and error reporting (ELDENIA.ADK.UI).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using ELDENIA.ADK.UI.Navigation;
using ELDENIA.ADK.UI.Registration;

namespace ELDENIA.ADK.UI
{
    public interface IPackageService
    {
        string ID { get; }
        void Initialize();
        void Dispose();
    }

    public class CServiceManager
    {
        private static CServiceManager s_instance;
        public static CServiceManager Instance { get { return s_instance ?? (s_instance = new CServiceManager()); } }

        public Dictionary<Type, object> Services { get; } = new Dictionary<Type, object>();
        /// <summary>The assembly holding the plug-in's string tables.</summary>
        public Assembly ApplicationResourceAssembly { get; set; }
        public ApplicationResourceReader ApplicationResourceReader { get; } = new ApplicationResourceReader();
        /// <summary>The main window; a window-less control until the shell sets its form.</summary>
        public Control Parent { get; set; } = new Control();

        /// <summary>
        /// Fills the registries from the assemblies, then creates every [ServiceProvider] class in them, each after the
        /// providers its attribute names; registers it under its type (and as a navigation service) and initializes it.
        /// </summary>
        public void StartServices(params Assembly[] assemblies)
        {
            Registry.Scan(assemblies);
            var pending = assemblies.SelectMany(a => a.GetTypes())
                .Where(t => t.IsClass && !t.IsAbstract && t.IsDefined(typeof(ServiceProviderAttribute), false)).ToList();
            var started = new HashSet<string>(Services.Keys.Select(t => t.Name));
            while (pending.Count > 0)
            {
                Type next = pending.FirstOrDefault(t => t.GetCustomAttribute<ServiceProviderAttribute>().Dependencies.All(started.Contains));
                if (next == null)
                    throw new InvalidOperationException("Service providers with missing or circular dependencies: " + string.Join(", ", pending.Select(t => t.Name)));
                pending.Remove(next);
                object service = Activator.CreateInstance(next);
                Services[next] = service;
                started.Add(next.Name);
                if (service is INavigationService)
                    NavigationServiceProvider.Instance.Register((INavigationService)service);
                if (service is IPackageService)
                    ((IPackageService)service).Initialize();
            }
        }
    }

    /// <summary>Reads the host's own string table; an unknown key reads as itself.</summary>
    public class ApplicationResourceReader
    {
        private readonly ResourceManager m_resources = new ResourceManager("ELDENIA.ADK.UI.ApplicationStrings", typeof(ApplicationResourceReader).Assembly);

        public string GetString(string section, string key)
        {
            try { return m_resources.GetString(key) ?? key; }
            catch (MissingManifestResourceException) { return key; }
        }
    }

    public static class CReports
    {
        /// <summary>Raised for every reported error; the shell shows it.</summary>
        public static event Action<object, Exception> ErrorReported;

        public static void ReportError(Exception e) { ReportError(null, e); }

        public static void ReportError(object sender, Exception e)
        {
            Trace.WriteLine(e.ToString());
            ErrorReported?.Invoke(sender, e);
        }
    }
}
