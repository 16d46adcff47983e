using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace RallaRex.View.Infrastructure
{
    /// <summary>
    /// Command Bindings Binder.
    /// </summary>
    public static class CommandBindingsBinder
    {
        /// <summary>
        /// The command binder dependency property registration.
        /// </summary>
        public static readonly DependencyProperty BindingsProperty = DependencyProperty.RegisterAttached(
            "Bindings",
            typeof(IEnumerable<CommandBinding>),
            typeof(CommandBindingsBinder),
            new PropertyMetadata(null, OnBindingsChanged));

        /// <summary>
        /// Gets the bindings.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        public static IEnumerable<CommandBinding> GetBindings(DependencyObject obj)
        {
            return (IEnumerable<CommandBinding>)obj.GetValue(BindingsProperty);
        }

        /// <summary>
        /// Sets the bindings.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="value">The value.</param>
        public static void SetBindings(DependencyObject obj, IEnumerable<CommandBinding> value)
        {
            obj.SetValue(BindingsProperty, value);
        }

        /// <summary>
        /// Called when bindings changed.
        /// </summary>
        /// <param name="o">The object.</param>
        /// <param name="e">The dependency property changed event args.</param>
        private static void OnBindingsChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // A value that is not an IEnumerable<CommandBinding> becomes null here and is handled
            // as a clear.
            var bindings = e.NewValue as IEnumerable<CommandBinding>;
            if (o is UIElement item)
            {
                // The collection is cleared before the null check, so assigning null removes every
                // binding. Bindings the element got any other way are removed too.
                item.CommandBindings.Clear();

                if (bindings == null)
                {
                    return;
                }

                // The sequence is read only once, when the property changes. Later edits to the
                // same collection are not applied unless a new value is assigned.
                foreach (var binding in bindings)
                {
                    item.CommandBindings.Add(binding);
                }
            }
        }
    }
}
