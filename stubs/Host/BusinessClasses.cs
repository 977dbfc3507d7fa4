// Stands in for the host's explorer model: business classes, virtual data classes, render classes and toolbox items (ELDENIA.ADK.UI.BusinessClasses and neighbours).
using System.Collections.Generic;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.ADK.UI.RenderClasses;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.States;
using ELDENIA.ADK.UI.ToolWindows;
using ELDENIA.DataStore.Engine;

namespace ELDENIA.ADK.UI.BusinessClasses
{
    public enum EditMode { AllowEdit, ReadOnly }

    public enum IconDisplayFormat { Small, Large }

    /// <summary>Handle of a property wrapper shown in the property window.</summary>
    public interface IPropertyEditor { }

    public interface IPropertyEditorProvider
    {
        IPropertyEditor Properties { get; }
    }

    /// <summary>A dialog (a Form) opened by a property-grid editor.</summary>
    public interface IUITypeEditorDlg
    {
        bool IsDirty { get; }
        object Value { get; }
        void SetSelectedItem(string itemTag);
    }

    /// <summary>The data object a business class is bound to (an IMember or a VirtualDataClass).</summary>
    public class DataMemberInfo
    {
        public DataMemberInfo(IMember data) { Data = data; }
        public IMember Data { get; }
    }

    public class RenameInfo
    {
        public string NewName { get; set; }
    }

    public class DeleteInfo
    {
        /// <summary>Business objects the explorer drops after the delete.</summary>
        public BCObjectBase[] DeleteNotificationList { get; set; }
        /// <summary>Nodes whose children the explorer reloads after the delete.</summary>
        public BCExplorerBase[] RefreshList { get; set; }
        public bool DirtyStatusHandled { get; set; }
    }

    /// <summary>Business class: the behaviour of one data object.</summary>
    public class BCBase
    {
        private readonly IMember m_data;

        public BCBase(DataMemberInfo data) { m_data = data.Data; }

        public IMember Data { get { return m_data; } }
        public object UnderlyingData { get { return m_data; } }
        public virtual string ID { get { return m_data.ID; } }
        public virtual string Name { get { return m_data.Name; } }
        /// <summary>Short class name of the data object ("Optimization").</summary>
        public virtual string Type { get { return m_data.GetType().Name; } }
        public virtual string HelpTopic { get { return null; } }
    }

    public class BCObjectBase : BCBase
    {
        public BCObjectBase(DataMemberInfo data) : base(data) { }
    }

    /// <summary>A business class shown as a node of an explorer tool window.</summary>
    public class BCExplorerBase : BCObjectBase
    {
        public BCExplorerBase(DataMemberInfo data) : base(data) { }

        /// <summary>Name of the tool window showing the node.</summary>
        public virtual string ExplorerID { get { return null; } }
        public virtual string IconKey { get { return null; } }
        public virtual BCExplorerBase[] GetChildren() { return null; }
    }

    public class BCExplorerRootBase : BCExplorerBase
    {
        public BCExplorerRootBase(DataMemberInfo data) : base(data) { }

        public virtual bool IsStatusValid { get { return !(Data is VirtualDataClasses.VirtualDataClass) || ((VirtualDataClasses.VirtualDataClass)Data).IsValid; } }
        public virtual IMember ParentData { get { return Data.Owner as IMember; } }

        public virtual bool IsRenameEnabled { get { return false; } }
        public virtual bool Rename(RenameInfo info) { return false; }
        public virtual bool IsDeleteEnabled { get { return false; } }
        public virtual bool Delete(DeleteInfo info) { return false; }

        public virtual EditMode GetEditMode(DocumentEditMode mode)
        {
            return mode == DocumentEditMode.Edit ? EditMode.AllowEdit : EditMode.ReadOnly;
        }

        public virtual RCBase GetRenderClass(object sender, IconDisplayFormat iconFormat, bool updateImmediately)
        {
            return new RCBase(this, iconFormat, updateImmediately, sender);
        }

        /// <summary>The registered wrapper for the data type that takes this object; an empty wrapper when none fits.</summary>
        public virtual IPropertyEditor PropertyEditor
        {
            get { return Registry.CreatePropertyEditor(this) ?? new PGWBase(this, true); }
        }

        /// <summary>Root of the tree this node opens in the editor explorer; null when it opens none.</summary>
        public virtual BCExplorerRootBase GetContextRoot() { return null; }
        public virtual ToolboxGroup[] GetToolboxGroups() { return null; }
        public virtual bool DoesNeedTips() { return false; }
    }

    public class ToolboxType
    {
        public ToolboxType(string name) { Name = name; }
        public string Name { get; }
    }

    public class ToolboxItem
    {
        public ToolboxItem(string name, int imageIndex, ToolboxType type) { Name = name; ImageIndex = imageIndex; Type = type; }
        public string Name { get; }
        public int ImageIndex { get; }
        public ToolboxType Type { get; }
    }

    public class ToolboxGroup
    {
        public ToolboxGroup(string name) { Name = name; }
        public string Name { get; }
        public List<ToolboxItem> Items { get; } = new List<ToolboxItem>();
        public bool Expanded { get; set; }
    }
}

namespace ELDENIA.ADK.UI.VirtualDataClasses
{
    /// <summary>A data object that exists only in the explorer (a folder), related to a real data object.</summary>
    public class VirtualDataClass : IMember
    {
        protected string m_ID;
        protected string m_Name;
        protected bool m_IsValid;
        private readonly object m_related;

        public VirtualDataClass(object related) { m_related = related; }

        public object RelatedDataObject { get { return m_related; } }
        public bool IsValid { get { return m_IsValid; } }
        public string ID { get { return m_ID; } }
        public virtual string Name { get { return m_Name; } set { m_Name = value; } }
        public object Owner { get { return m_related; } }
        public object Root { get { return m_related is IMember ? ((IMember)m_related).Root : null; } }
        public bool IsUsed { get { return false; } }
        public string[] IsUsedBy { get { return new string[0]; } }
        public void Remove() { }
    }
}

namespace ELDENIA.ADK.UI.RenderClasses
{
    /// <summary>How an explorer shows a node: label, icon, and what selecting it does.</summary>
    public class RCBase
    {
        public RCBase(BCExplorerBase bc, IconDisplayFormat iconFormat, bool updateImmediately, object sender)
        {
            BC = bc;
            IconFormat = iconFormat;
            UpdateImmediately = updateImmediately;
            Sender = sender;
        }

        public BCExplorerBase BC { get; }
        public IconDisplayFormat IconFormat { get; }
        public bool UpdateImmediately { get; }
        /// <summary>The explorer window that asked for the render class.</summary>
        public object Sender { get; }
        public virtual string Text { get { return BC.Name; } }
        public virtual string IconKey { get { return BC.IconKey; } }

        /// <summary>Called by the explorer when the node is selected: posts it as the current object.</summary>
        public virtual void OnSelect()
        {
            CStateServiceProvider.Instance.SetState(new Application_CurrentObject(BC, Sender));
        }
    }
}
