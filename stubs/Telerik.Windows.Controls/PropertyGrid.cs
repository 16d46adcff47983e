// Stand-in for Telerik UI for WPF: property grid, its editor attribute, data filter and collection navigator.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telerik.Windows.Controls.Data.PropertyGrid;
using EditorAttribute = Telerik.Windows.Controls.Data.PropertyGrid.EditorAttribute;

namespace Telerik.Windows.Controls.Data.PropertyGrid
{
    /// <summary>Names the control that edits a property and the control's property bound to it.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public partial class EditorAttribute : Attribute
    {
        public EditorAttribute(Type editorType, string targetProperty)
        {
            this.EditorType = editorType;
            this.TargetProperty = targetProperty;
        }

        public Type EditorType { get; }

        public string TargetProperty { get; }
    }

    /// <summary>One property shown by the property grid.</summary>
    public partial class PropertyDefinition
    {
        public PropertyDescriptor PropertyDescriptor { get; set; }

        public string DisplayName { get; set; }

        public string GroupName { get; set; }
    }

    /// <summary>Arguments of RadPropertyGrid.AutoGeneratingPropertyDefinition; Cancel leaves the property out.</summary>
    public partial class AutoGeneratingPropertyDefinitionEventArgs : EventArgs
    {
        public AutoGeneratingPropertyDefinitionEventArgs(PropertyDefinition propertyDefinition)
        {
            this.PropertyDefinition = propertyDefinition;
        }

        public PropertyDefinition PropertyDefinition { get; }

        public bool Cancel { get; set; }
    }
}

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Shows one editor per public browsable property of Item, grouped by [Display(GroupName)]; a property with
    /// [Editor(typeof(X), "P")] is edited by a new X whose property P is bound two-way to it.
    /// </summary>
    public partial class RadPropertyGrid : ItemsControl
    {
        public static readonly DependencyProperty ItemProperty = DependencyProperty.Register(
            nameof(Item), typeof(object), typeof(RadPropertyGrid), new PropertyMetadata(null, (d, e) => ((RadPropertyGrid)d).Build()));

        public RadPropertyGrid()
        {
            this.Loaded += (s, e) => this.Build();
        }

        public event EventHandler<AutoGeneratingPropertyDefinitionEventArgs> AutoGeneratingPropertyDefinition;

        public object Item
        {
            get => this.GetValue(ItemProperty);
            set => this.SetValue(ItemProperty, value);
        }

        private void Build()
        {
            this.Items.Clear();
            object item = this.Item;
            if (item == null)
            {
                return;
            }

            var definitions = new List<PropertyDefinition>();
            foreach (PropertyDescriptor descriptor in TypeDescriptor.GetProperties(item, new Attribute[] { BrowsableAttribute.Yes }))
            {
                var display = descriptor.Attributes.OfType<DisplayAttribute>().FirstOrDefault();
                var definition = new PropertyDefinition
                {
                    PropertyDescriptor = descriptor,
                    DisplayName = display?.GetName() ?? descriptor.DisplayName,
                    GroupName = display?.GetGroupName() ?? descriptor.Category,
                };
                var args = new AutoGeneratingPropertyDefinitionEventArgs(definition);
                this.AutoGeneratingPropertyDefinition?.Invoke(this, args);
                if (!args.Cancel)
                {
                    definitions.Add(definition);
                }
            }

            foreach (IGrouping<string, PropertyDefinition> group in definitions.GroupBy(d => d.GroupName))
            {
                this.Items.Add(new TextBlock { Text = group.Key, FontWeight = FontWeights.Bold, Margin = new Thickness(2, 6, 2, 2) });
                foreach (PropertyDefinition definition in group)
                {
                    var row = new DockPanel { Margin = new Thickness(2) };
                    var label = new TextBlock { Text = definition.DisplayName, Width = 160, VerticalAlignment = VerticalAlignment.Center };
                    DockPanel.SetDock(label, Dock.Left);
                    row.Children.Add(label);
                    row.Children.Add(CreateEditor(item, definition.PropertyDescriptor));
                    this.Items.Add(row);
                }
            }
        }

        private static FrameworkElement CreateEditor(object item, PropertyDescriptor descriptor)
        {
            var mode = descriptor.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay;
            var binding = new Binding(descriptor.Name) { Source = item, Mode = mode, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
            var editorAttribute = descriptor.Attributes.OfType<EditorAttribute>().FirstOrDefault();
            if (editorAttribute != null)
            {
                var editor = (FrameworkElement)Activator.CreateInstance(editorAttribute.EditorType);
                DependencyProperty target = DependencyPropertyDescriptor.FromName(editorAttribute.TargetProperty, editorAttribute.EditorType, editorAttribute.EditorType)?.DependencyProperty;
                if (target != null)
                {
                    editor.SetBinding(target, binding);
                }

                editor.IsEnabled = !descriptor.IsReadOnly;
                return editor;
            }

            Type type = Nullable.GetUnderlyingType(descriptor.PropertyType) ?? descriptor.PropertyType;
            if (type == typeof(bool))
            {
                var checkBox = new CheckBox { IsEnabled = !descriptor.IsReadOnly };
                checkBox.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, binding);
                return checkBox;
            }

            if (type.IsEnum)
            {
                var comboBox = new ComboBox { ItemsSource = Enum.GetValues(type), IsEnabled = !descriptor.IsReadOnly };
                comboBox.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, binding);
                return comboBox;
            }

            var textBox = new TextBox { IsReadOnly = descriptor.IsReadOnly };
            binding.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            textBox.SetBinding(TextBox.TextProperty, binding);
            return textBox;
        }
    }

    /// <summary>A filter editor over a data source.</summary>
    public partial class RadDataFilter : Control
    {
    }

    /// <summary>Moves through a collection.</summary>
    public partial class RadCollectionNavigator : Control
    {
    }
}
