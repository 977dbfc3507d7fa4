// Stands in for the host's state service and the application states the plug-in posts and reads (ELDENIA.ADK.UI.States, CStateServiceProvider).
using System;
using System.Collections.Generic;
using System.Linq;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.ADK.UI.States;

namespace ELDENIA.ADK.UI
{
    public enum ModificationType { Modify, Add, Delete, Insert, Remove, Create, Change, DoNotChange, DirtySet, Refresh, PropertyChanged }
}

namespace ELDENIA.ADK.UI.States
{
    /// <summary>A state posted through CStateServiceProvider.</summary>
    public class StateBase
    {
        private readonly List<object> m_ignored = new List<object>();

        /// <summary>Handlers of this object do not receive the state.</summary>
        public void IgnoreSender(object sender) { m_ignored.Add(sender); }
        public bool IsIgnored(object receiver) { return receiver != null && m_ignored.Contains(receiver); }
    }

    /// <summary>The selected object; IsNone when nothing is selected.</summary>
    public class Application_CurrentObject : StateBase
    {
        public Application_CurrentObject(BCBase value, object sender) { Value = value; Sender = sender; }
        public BCBase Value { get; }
        public object Sender { get; }
        public bool IsNone { get { return Value == null; } }
        /// <summary>Short class name of the selected object's data object.</summary>
        public string ObjectType { get { return Value == null ? null : Value.UnderlyingData.GetType().Name; } }
    }

    /// <summary>Menu paths the host menus must disable; Set and Reset post the new list.</summary>
    public class Application_DisabledMenuItems : StateBase
    {
        private Application_DisabledMenuItems(string[] menuItems) { MenuItems = menuItems; }
        public string[] MenuItems { get; }

        public static string[] Current { get; private set; } = new string[0];
        public static bool IsDisabled(string menuPath) { return Current.Contains(menuPath); }

        public static void Set(string[] menuItems) { Post(menuItems); }
        public static void Reset() { Post(new string[0]); }

        private static void Post(string[] menuItems)
        {
            Current = menuItems;
            ELDENIA.ADK.UI.Services.CStateServiceProvider.Instance.SetState(new Application_DisabledMenuItems(menuItems));
        }
    }

    public class Application_FocusedControl : StateBase
    {
        public Application_FocusedControl(object control) { Control = control; }
        public object Control { get; }
    }

    /// <summary>The children of Folder changed: explorers reload them.</summary>
    public class OptData_ObjectModify : StateBase
    {
        public OptData_ObjectModify(BCBase folder, string objectID, ModificationType modification, bool flag = false)
        {
            Folder = folder; ObjectID = objectID; ModificationType = modification; Flag = flag;
        }
        public BCBase Folder { get; }
        public string ObjectID { get; }
        public ModificationType ModificationType { get; }
        public bool Flag { get; }
    }

    /// <summary>An object was added: explorers may select it.</summary>
    public class ToolbarItem_Refresh : StateBase
    {
        public ToolbarItem_Refresh(string objectID) { ObjectID = objectID; }
        public string ObjectID { get; }
    }

    /// <summary>A document object changed: its node is refreshed and the document marked dirty.</summary>
    public class DataAccess_ObjectModified : StateBase
    {
        public DataAccess_ObjectModified(BCBase value, ModificationType modification) { Value = value; ModificationType = modification; }
        public BCBase Value { get; }
        public ModificationType ModificationType { get; }
        public string ChangedProperty { get; set; }
    }

    public class EditorWindows_LastEditorChange : StateBase
    {
        public EditorWindows_LastEditorChange(string editorID, object dataObject, EditorChangeAction action)
        {
            EditorID = editorID; DataObject = dataObject; Action = action;
        }
        public string EditorID { get; }
        public object DataObject { get; }
        public EditorChangeAction Action { get; }
    }
}

namespace ELDENIA.ADK.UI.Services
{
    /// <summary>
    /// Delivers posted states synchronously to the handlers subscribed by type (the state's type or a base) or by
    /// short type name, skipping handlers of the objects the state ignores; keeps the last state of each type.
    /// </summary>
    public class CStateServiceProvider
    {
        private static CStateServiceProvider s_instance;
        public static CStateServiceProvider Instance { get { return s_instance ?? (s_instance = new CStateServiceProvider()); } }

        private readonly List<KeyValuePair<object, Action<StateBase>>> m_handlers = new List<KeyValuePair<object, Action<StateBase>>>();
        private readonly Dictionary<Type, StateBase> m_current = new Dictionary<Type, StateBase>
        {
            { typeof(Application_CurrentObject), new Application_CurrentObject(null, null) }
        };

        public event EventHandler OptObjectStop;
        public void OnOptObjectStop() { OptObjectStop?.Invoke(this, EventArgs.Empty); }

        public void SubscribeState(Action<StateBase> handler, Type stateType) { Subscribe(stateType, handler); }
        public void SubscribeState(Action<StateBase> handler, string stateName) { Subscribe(stateName, handler); }
        public void UnsubscribeState(Action<StateBase> handler, Type stateType) { Unsubscribe(stateType, handler); }
        public void UnsubscribeState(Action<StateBase> handler, string stateName) { Unsubscribe(stateName, handler); }

        private void Subscribe(object key, Action<StateBase> handler)
        {
            m_handlers.Add(new KeyValuePair<object, Action<StateBase>>(key, handler));
        }

        private void Unsubscribe(object key, Action<StateBase> handler)
        {
            int i = m_handlers.FindIndex(h => h.Key.Equals(key) && h.Value.Equals(handler));
            if (i >= 0)
                m_handlers.RemoveAt(i);
        }

        public void SetState(StateBase state)
        {
            m_current[state.GetType()] = state;
            foreach (var h in m_handlers.ToArray())
            {
                bool match = h.Key is Type ? ((Type)h.Key).IsInstanceOfType(state) : (string)h.Key == state.GetType().Name;
                if (match && !state.IsIgnored(h.Value.Target) && m_handlers.Contains(h))
                    h.Value(state);
            }
        }

        public StateBase GetState(Type stateType)
        {
            StateBase s;
            return m_current.TryGetValue(stateType, out s) ? s : null;
        }

        public StateBase GetState(string stateName)
        {
            return m_current.Where(p => p.Key.Name == stateName).Select(p => p.Value).FirstOrDefault();
        }
    }
}
