// Stands in for the host's registration attributes and the registries built from them (ELDENIA.ADK.UI.Registration).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.ADK.UI.Services;

namespace ELDENIA.ADK.UI.Registration
{
    public enum ServiceStartup { ATStartup }

    [AttributeUsage(AttributeTargets.Class)]
    public class ServiceProviderAttribute : Attribute
    {
        public ServiceProviderAttribute(ServiceStartup startup) : this(startup, null) { }
        public ServiceProviderAttribute(ServiceStartup startup, string[] dependencies)
        {
            Startup = startup;
            Dependencies = dependencies ?? new string[0];
        }
        public ServiceStartup Startup { get; }
        /// <summary>Class names of the providers that must be created first.</summary>
        public string[] Dependencies { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class EditorWndAttribute : Attribute
    {
        public EditorWndAttribute(string id, string dataType) { ID = id; DataType = dataType; }
        public string ID { get; }
        public string DataType { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BusinessClassAttribute : Attribute
    {
        public BusinessClassAttribute(string dataType) { DataType = dataType; }
        public string DataType { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class PropertyWrapperClassAttribute : Attribute
    {
        public PropertyWrapperClassAttribute(string dataType) { DataType = dataType; }
        public string DataType { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class PGWResourceFileAttribute : Attribute
    {
        public PGWResourceFileAttribute(string baseName) { BaseName = baseName; }
        public string BaseName { get; }
    }

    /// <summary>Common data of a service method offered as a menu item.</summary>
    public abstract class ServiceProviderMethodAttribute : Attribute
    {
        protected ServiceProviderMethodAttribute(string id, string text, int order, string icon, string description, Shortcut shortcut,
            string enabledExpression, string visibleExpression, string checkedExpression)
        {
            ID = id; Text = text; Order = order; Icon = icon; Description = description; Shortcut = shortcut;
            EnabledExpression = enabledExpression; VisibleExpression = visibleExpression; CheckedExpression = checkedExpression;
        }
        /// <summary>Item id; for main-menu items the menu path ("Run/Refine").</summary>
        public string ID { get; }
        public string Text { get; }
        public int Order { get; }
        public string Icon { get; }
        public string Description { get; }
        public Shortcut Shortcut { get; }
        public string EnabledExpression { get; }
        public string VisibleExpression { get; }
        public string CheckedExpression { get; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenuItemServiceProviderMethodAttribute : ServiceProviderMethodAttribute
    {
        public ContextMenuItemServiceProviderMethodAttribute(string id, string text, int order, string icon, string description, Shortcut shortcut, string[] targetTypes)
            : this(id, text, order, icon, description, shortcut, null, null, null, targetTypes) { }
        public ContextMenuItemServiceProviderMethodAttribute(string id, string text, int order, string icon, string description, Shortcut shortcut,
            string enabledExpression, string visibleExpression, string checkedExpression, string[] targetTypes)
            : base(id, text, order, icon, description, shortcut, enabledExpression, visibleExpression, checkedExpression)
        {
            TargetTypes = targetTypes ?? new string[0];
        }
        /// <summary>Full type names of the data objects whose context menu shows the item.</summary>
        public string[] TargetTypes { get; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class MenuItemServiceProviderMethodAttribute : ServiceProviderMethodAttribute
    {
        public MenuItemServiceProviderMethodAttribute(string menuPath, string text, int order, string icon, string description, Shortcut shortcut,
            string enabledExpression, string visibleExpression, string checkedExpression)
            : base(menuPath, text, order, icon, description, shortcut, enabledExpression, visibleExpression, checkedExpression) { }
    }

    /// <summary>Data a drag carries for a control definition (implemented by the plug-in).</summary>
    public interface IControl
    {
        string Type { get; set; }
        int Index { get; set; }
        string Name { get; set; }
        string[] Expressions { get; set; }
        string PropertyBag { get; set; }
    }

    /// <summary>A service method registered as a context-menu or main-menu item.</summary>
    public class ServiceMethodItem
    {
        public ServiceMethodItem(ServiceProviderMethodAttribute attribute, MethodInfo method)
        {
            Attribute = attribute;
            Method = method;
        }
        public ServiceProviderMethodAttribute Attribute { get; }
        public MethodInfo Method { get; }
        public object Service { get { return CServiceManager.Instance.Services[Method.DeclaringType]; } }
        public bool IsEnabled { get { return Registry.Evaluate(Attribute.EnabledExpression); } }
        public bool IsVisible { get { return Registry.Evaluate(Attribute.VisibleExpression); } }

        public bool AppliesTo(string dataType)
        {
            var cm = Attribute as ContextMenuItemServiceProviderMethodAttribute;
            return cm != null && cm.TargetTypes.Contains(dataType);
        }

        public void Invoke(object sender, EventArgs e) { Method.Invoke(Service, new object[] { sender, e }); }
    }

    /// <summary>
    /// Registries filled from the assemblies given to CServiceManager.StartServices: data type full name to business
    /// class, property wrappers and editor window, and the service methods offered as menu items.
    /// </summary>
    public static class Registry
    {
        private static readonly Dictionary<string, Type> s_businessClasses = new Dictionary<string, Type>();
        private static readonly Dictionary<string, List<Type>> s_wrappers = new Dictionary<string, List<Type>>();
        private static readonly Dictionary<string, Type> s_editors = new Dictionary<string, Type>();

        public static List<ServiceMethodItem> ContextMenuItems { get; } = new List<ServiceMethodItem>();
        public static List<ServiceMethodItem> MenuItems { get; } = new List<ServiceMethodItem>();

        public static void Scan(params Assembly[] assemblies)
        {
            foreach (Type t in assemblies.SelectMany(a => a.GetTypes()))
            {
                foreach (var a in t.GetCustomAttributes<BusinessClassAttribute>(false))
                    s_businessClasses[a.DataType] = t;
                foreach (var a in t.GetCustomAttributes<PropertyWrapperClassAttribute>(false))
                {
                    if (!s_wrappers.ContainsKey(a.DataType))
                        s_wrappers[a.DataType] = new List<Type>();
                    s_wrappers[a.DataType].Add(t);
                }
                foreach (var a in t.GetCustomAttributes<EditorWndAttribute>(false))
                    s_editors[a.DataType] = t;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    foreach (var a in m.GetCustomAttributes<ContextMenuItemServiceProviderMethodAttribute>(false))
                        ContextMenuItems.Add(new ServiceMethodItem(a, m));
                    foreach (var a in m.GetCustomAttributes<MenuItemServiceProviderMethodAttribute>(false))
                        MenuItems.Add(new ServiceMethodItem(a, m));
                }
            }
            ContextMenuItems.Sort((x, y) => x.Attribute.Order.CompareTo(y.Attribute.Order));
            MenuItems.Sort((x, y) => x.Attribute.Order.CompareTo(y.Attribute.Order));
        }

        public static Type GetBusinessClass(string dataType)
        {
            Type t;
            return s_businessClasses.TryGetValue(dataType, out t) ? t : null;
        }

        public static IList<Type> GetPropertyWrappers(string dataType)
        {
            List<Type> list;
            return s_wrappers.TryGetValue(dataType, out list) ? list : new List<Type>();
        }

        public static Type GetEditorWindow(string dataType)
        {
            Type t;
            return s_editors.TryGetValue(dataType, out t) ? t : null;
        }

        /// <summary>Context-menu items for a data object of the given full type name.</summary>
        public static IEnumerable<ServiceMethodItem> GetContextMenuItems(string dataType)
        {
            return ContextMenuItems.Where(i => i.AppliesTo(dataType));
        }

        /// <summary>Builds the business class registered for the data object's type, or null.</summary>
        public static BCExplorerBase CreateBusinessClass(ELDENIA.DataStore.Engine.IMember data)
        {
            Type t = GetBusinessClass(data.GetType().FullName);
            return t == null ? null : (BCExplorerBase)Activator.CreateInstance(t, new DataMemberInfo(data));
        }

        /// <summary>Builds the editor window registered for the business class's data type, or null.</summary>
        public static EditorWindow CreateEditorWindow(BCBase bc)
        {
            Type t = GetEditorWindow(bc.UnderlyingData.GetType().FullName);
            return t == null ? null : (EditorWindow)Activator.CreateInstance(t, EditorWindowsServiceProvider.Instance, bc);
        }

        /// <summary>
        /// Builds the first registered wrapper whose constructor takes the business class first; bool parameters get
        /// true (read-only), others null. Null when none fits.
        /// </summary>
        public static IPropertyEditor CreatePropertyEditor(BCBase bc)
        {
            foreach (Type t in GetPropertyWrappers(bc.UnderlyingData.GetType().FullName))
                foreach (ConstructorInfo c in t.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                {
                    ParameterInfo[] ps = c.GetParameters();
                    if (ps.Length == 0 || !ps[0].ParameterType.IsInstanceOfType(bc))
                        continue;
                    object[] args = ps.Select(p => p.ParameterType == typeof(bool) ? (object)true : null).ToArray();
                    args[0] = bc;
                    return (IPropertyEditor)c.Invoke(args);
                }
            return null;
        }

        /// <summary>Evaluates "[!]service.Class.Method": a public bool method of the registered service; blank is true.</summary>
        public static bool Evaluate(string expression)
        {
            string expr = (expression ?? "").Trim();
            if (expr.Length == 0)
                return true;
            bool negate = expr.StartsWith("!");
            string[] parts = expr.TrimStart('!').Trim().Split('.');
            if (parts.Length != 3 || parts[0] != "service")
                throw new FormatException("Bad service expression: " + expression);
            object service = CServiceManager.Instance.Services.Values.FirstOrDefault(s => s.GetType().Name == parts[1]);
            if (service == null)
                throw new InvalidOperationException("No service " + parts[1]);
            bool value = (bool)service.GetType().GetMethod(parts[2], BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null).Invoke(service, null);
            return negate ? !value : value;
        }
    }
}
