// Replacement of the PropertyGridEx control: a PropertyGrid that shows a list of named custom properties.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PropertyGridEx
{
    public class PropertyGridEx : PropertyGrid
    {
        CustomPropertyCollection items = new CustomPropertyCollection();
        bool showCustom;

        public PropertyGridEx()
        {
            items.owner = this;
        }

        /// <summary>The custom properties, shown when ShowCustomProperties is set.</summary>
        public CustomPropertyCollection Item { get { return items; } }

        public bool ShowCustomProperties
        {
            get { return showCustom; }
            set
            {
                showCustom = value;
                SelectedObject = value ? items : null;
            }
        }

        public Label DocCommentTitle { get; } = new Label();
        public Label DocCommentDescription { get; } = new Label();
        public Image DocCommentImage { get; set; }

        public ToolStrip ToolStrip { get; } = new ToolStrip();

        /// <summary>Asks the items again, so changed values, types and read-only flags show.</summary>
        public override void Refresh()
        {
            if (showCustom)
                SelectedObject = items;
            base.Refresh();
        }
    }

    public class CustomProperty
    {
        public string Name;
        public object Value { get; set; }
        public bool IsReadOnly { get; set; }
        public string Category;
        public string Description;
        public bool Visible;
    }

    /// <summary>The item list, which describes itself to the grid as one property per visible item.</summary>
    public class CustomPropertyCollection : List<CustomProperty>, ICustomTypeDescriptor
    {
        internal PropertyGridEx owner;

        public void Add(string name, object value, bool isReadOnly, string category, string description, bool visible)
        {
            Add(new CustomProperty() { Name = name, Value = value, IsReadOnly = isReadOnly, Category = category, Description = description, Visible = visible });
            if (owner != null && owner.ShowCustomProperties)
                owner.Refresh();
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            List<PropertyDescriptor> props = new List<PropertyDescriptor>();
            foreach (CustomProperty p in this)
                if (p.Visible)
                    props.Add(new CustomPropertyDescriptor(p));
            return new PropertyDescriptorCollection(props.ToArray());
        }
        public PropertyDescriptorCollection GetProperties() { return GetProperties(null); }
        public AttributeCollection GetAttributes() { return AttributeCollection.Empty; }
        public string GetClassName() { return null; }
        public string GetComponentName() { return null; }
        public TypeConverter GetConverter() { return new TypeConverter(); }
        public EventDescriptor GetDefaultEvent() { return null; }
        public PropertyDescriptor GetDefaultProperty() { return null; }
        public object GetEditor(Type editorBaseType) { return null; }
        public EventDescriptorCollection GetEvents(Attribute[] attributes) { return EventDescriptorCollection.Empty; }
        public EventDescriptorCollection GetEvents() { return EventDescriptorCollection.Empty; }
        public object GetPropertyOwner(PropertyDescriptor pd) { return this; }
    }

    /// <summary>One item as a grid property, labelled by its name and typed by its current value.</summary>
    class CustomPropertyDescriptor : PropertyDescriptor
    {
        CustomProperty item;

        public CustomPropertyDescriptor(CustomProperty item)
            : base(item.Name, new Attribute[] { new CategoryAttribute(item.Category), new DescriptionAttribute(item.Description) })
        {
            this.item = item;
        }

        public override Type ComponentType { get { return typeof(CustomPropertyCollection); } }
        public override bool IsReadOnly { get { return item.IsReadOnly; } }
        public override Type PropertyType { get { return item.Value == null ? typeof(object) : item.Value.GetType(); } }
        public override bool CanResetValue(object component) { return false; }
        /// <summary>Each read boxes the value anew, so the value an edit replaced and the edited one are different objects.</summary>
        public override object GetValue(object component) { return System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(item.Value); }
        public override void ResetValue(object component) { }
        public override void SetValue(object component, object value) { item.Value = value; OnValueChanged(component, EventArgs.Empty); }
        public override bool ShouldSerializeValue(object component) { return false; }
    }
}
