using System.ComponentModel;
using System.Windows;

namespace RallaRex.View.Infrastructure
{
    /// <summary>
    /// Pushes the value of a target's dependency property (named by TargetProperty) into Value,
    /// so a OneWayToSource binding on Value can carry a read-only property to the view model.
    /// </summary>
    public class PushBinding : Freezable
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(object), typeof(PushBinding), new FrameworkPropertyMetadata(null));

        public string TargetProperty { get; set; }

        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public void SetupTargetBinding(DependencyObject targetObject)
        {
            if (targetObject == null || string.IsNullOrEmpty(TargetProperty)) return;

            var descriptor = DependencyPropertyDescriptor.FromName(TargetProperty, targetObject.GetType(), targetObject.GetType());
            if (descriptor == null) return;

            Value = targetObject.GetValue(descriptor.DependencyProperty);
            descriptor.AddValueChanged(targetObject, (sender, args) => Value = targetObject.GetValue(descriptor.DependencyProperty));
        }

        protected override Freezable CreateInstanceCore()
        {
            return new PushBinding();
        }
    }
}
