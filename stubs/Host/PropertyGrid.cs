// Stands in for the host's property-grid wrapper base and its type converters (PGWBase and neighbours, ELDENIA.ADK.UI.ToolWindows).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using ELDENIA.ADK.UI.BusinessClasses;

namespace ELDENIA.ADK.UI.ToolWindows
{
    public class PropertyChangedArgs : EventArgs
    {
        public PropertyChangedArgs(string propertyName) { PropertyName = propertyName; }
        public string PropertyName { get; }
        public ModificationType ModificationType { get; set; } = ModificationType.PropertyChanged;
    }

    /// <summary>A wrapper property as the grid sees it; ReadOnlyFlag and HideFlag are read live.</summary>
    public class PGWPropertyDescriptor : PropertyDescriptor
    {
        private readonly PGWBase m_owner;
        private readonly PropertyInfo m_property;

        public PGWPropertyDescriptor(PGWBase owner, PropertyInfo property, bool readOnly)
            : base(property.Name, property.GetCustomAttributes(true).OfType<Attribute>().ToArray())
        {
            m_owner = owner;
            m_property = property;
            ReadOnlyFlag = readOnly;
        }

        public bool ReadOnlyFlag { get; set; }
        public bool HideFlag { get; set; }

        public override Type ComponentType { get { return m_property.DeclaringType; } }
        public override Type PropertyType { get { return m_property.PropertyType; } }
        public override bool IsReadOnly { get { return ReadOnlyFlag || m_owner.IsReadOnly || m_property.GetSetMethod() == null; } }
        public override object GetValue(object component) { return m_property.GetValue(component, null); }

        public override void SetValue(object component, object value)
        {
            m_property.SetValue(component, value, null);
            m_owner.PropertyValueSet(this);
            OnValueChanged(component, EventArgs.Empty);
        }

        public override bool CanResetValue(object component) { return false; }
        public override void ResetValue(object component) { }
        public override bool ShouldSerializeValue(object component) { return false; }
    }

    public class PGWPropertyDescriptorCollection : IEnumerable<PGWPropertyDescriptor>
    {
        private readonly List<PGWPropertyDescriptor> m_list;
        internal PGWPropertyDescriptorCollection(IEnumerable<PGWPropertyDescriptor> descriptors) { m_list = descriptors.ToList(); }
        public PGWPropertyDescriptor this[string name] { get { return m_list.First(d => d.Name == name); } }
        public IEnumerator<PGWPropertyDescriptor> GetEnumerator() { return m_list.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// Base of the property wrappers: a WinForms PropertyGrid shows the wrapper's public browsable properties, with the
    /// read-only and hidden state of each row taken from its descriptor; readOnly is every row's initial ReadOnlyFlag.
    /// </summary>
    public class PGWBase : IPropertyEditor, ICustomTypeDescriptor
    {
        protected BCBase m_BCBaseObject;
        private readonly PGWPropertyDescriptorCollection m_descriptors;
        private PropertyDescriptorCollection m_visible;
        private bool m_refreshing;

        public PGWBase(BCBase bc, bool readOnly)
        {
            m_BCBaseObject = bc;
            var props = GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.DeclaringType != typeof(PGWBase) && p.GetIndexParameters().Length == 0
                    && p.GetCustomAttributes(typeof(BrowsableAttribute), true).Cast<BrowsableAttribute>().All(b => b.Browsable))
                .GroupBy(p => p.Name)
                .Select(g => g.OrderByDescending(p => Depth(p.DeclaringType)).First());
            m_descriptors = new PGWPropertyDescriptorCollection(props.Select(p => new PGWPropertyDescriptor(this, p, readOnly)));
        }

        [Browsable(false)]
        public PGWPropertyDescriptorCollection PropertyDescriptors { get { return m_descriptors; } }

        /// <summary>Property-window mode: when set, every row is read-only.</summary>
        [Browsable(false)]
        public bool IsReadOnly { get; set; }

        /// <summary>Raised when the shown values changed; the property window refreshes.</summary>
        public event EventHandler ContentRefreshed;

        protected void OnRefreshContent()
        {
            if (m_refreshing)
                return;
            m_refreshing = true;
            try { ContentRefreshed?.Invoke(this, EventArgs.Empty); }
            finally { m_refreshing = false; }
        }

        /// <summary>Run before the grid reads the rows: overrides set the flags, then call this to take the visible rows.</summary>
        protected virtual void RefreshProperties()
        {
            m_visible = new PropertyDescriptorCollection(m_descriptors.Where(d => !d.HideFlag).ToArray<PropertyDescriptor>());
        }

        protected virtual void OnPropertyChanged(PropertyChangedArgs args) { OnRefreshContent(); }

        /// <summary>Called after the grid set a row's value.</summary>
        protected virtual void OnPropertyChanged(PropertyDescriptor propertyDescriptor, PropertyDescriptor parentPropertyDescriptor) { }

        internal void PropertyValueSet(PropertyDescriptor pd) { OnPropertyChanged(pd, null); }

        private static int Depth(Type t) { int d = 0; for (; t != null; t = t.BaseType) d++; return d; }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            RefreshProperties();
            return m_visible;
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties() { return ((ICustomTypeDescriptor)this).GetProperties(null); }
        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) { return this; }
        AttributeCollection ICustomTypeDescriptor.GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
        string ICustomTypeDescriptor.GetClassName() { return TypeDescriptor.GetClassName(this, true); }
        string ICustomTypeDescriptor.GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
        TypeConverter ICustomTypeDescriptor.GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() { return null; }
        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() { return null; }
        object ICustomTypeDescriptor.GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents() { return EventDescriptorCollection.Empty; }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) { return EventDescriptorCollection.Empty; }
    }

    /// <summary>The values an enum property offers (used with CustomEnumConverter).</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class TypeConverterItemsAttribute : Attribute
    {
        public TypeConverterItemsAttribute(object[] items) { Items = items; }
        public object[] Items { get; }
    }

    /// <summary>String table giving the display text of each enum value (key = value name).</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class TypeConverterResourceAttribute : Attribute
    {
        public TypeConverterResourceAttribute(string baseName, Type type) { BaseName = baseName; Type = type; }
        public string BaseName { get; }
        public Type Type { get; }
    }

    /// <summary>Enum converter limited to the property's TypeConverterItems, showing the texts of its TypeConverterResource.</summary>
    public class CustomEnumConverter : EnumConverter
    {
        public CustomEnumConverter(Type type) : base(type) { }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) { return true; }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            var items = Attr<TypeConverterItemsAttribute>(context);
            return items == null ? base.GetStandardValues(context) : new StandardValuesCollection(items.Items);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && EnumType.IsInstanceOfType(value))
                return Text(context, value);
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
                foreach (object v in Enum.GetValues(EnumType))
                    if (Text(context, v) == (string)value)
                        return v;
            return base.ConvertFrom(context, culture, value);
        }

        private string Text(ITypeDescriptorContext context, object value)
        {
            var res = Attr<TypeConverterResourceAttribute>(context);
            if (res != null)
                try { return new ResourceManager(res.BaseName, res.Type.Assembly).GetString(value.ToString()) ?? value.ToString(); }
                catch (MissingManifestResourceException) { }
            return value.ToString();
        }

        private static T Attr<T>(ITypeDescriptorContext context) where T : Attribute
        {
            return context == null || context.PropertyDescriptor == null ? null : (T)context.PropertyDescriptor.Attributes[typeof(T)];
        }
    }
}
