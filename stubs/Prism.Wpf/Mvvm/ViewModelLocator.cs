// Stands in for Prism.Wpf: ViewModelLocator (attached AutoWireViewModel and the naming convention).
using System;
using System.Windows;

namespace Prism.Mvvm
{
    /// <summary>
    /// Sets a view's DataContext to its view model, found by convention in the view's assembly:
    /// <c>X.Views.NameView</c> → <c>X.ViewModels.NameViewModel</c>, <c>X.Views.MainWindow</c> →
    /// <c>X.ViewModels.MainWindowViewModel</c>; the view model is resolved from the container.
    /// A view without such a view model is left alone.
    /// </summary>
    public static class ViewModelLocator
    {
        public static readonly DependencyProperty AutoWireViewModelProperty = DependencyProperty.RegisterAttached(
            "AutoWireViewModel", typeof(bool?), typeof(ViewModelLocator), new PropertyMetadata(null, OnAutoWireViewModelChanged));

        public static bool? GetAutoWireViewModel(DependencyObject obj) => (bool?)obj.GetValue(AutoWireViewModelProperty);

        public static void SetAutoWireViewModel(DependencyObject obj, bool? value) => obj.SetValue(AutoWireViewModelProperty, value);

        /// <summary>
        /// Wires a view that has no DataContext yet, unless AutoWireViewModel was set to false.
        /// </summary>
        internal static void WireIfNeeded(object view)
        {
            if (view is FrameworkElement element && element.DataContext == null && GetAutoWireViewModel(element) != false)
            {
                Wire(element);
            }
        }

        internal static Type GetViewModelType(Type viewType)
        {
            string fullName = viewType.FullName;
            if (fullName == null) return null;

            string name = viewType.Name;
            string ns = fullName.Substring(0, fullName.Length - name.Length);
            ns = ns.Replace(".Views.", ".ViewModels.");
            string viewModelName = name.EndsWith("View", StringComparison.Ordinal) ? name + "Model" : name + "ViewModel";
            return viewType.Assembly.GetType(ns + viewModelName);
        }

        private static void OnAutoWireViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((bool?)e.NewValue == true && d is FrameworkElement element)
            {
                Wire(element);
            }
        }

        private static void Wire(FrameworkElement view)
        {
            var viewModelType = GetViewModelType(view.GetType());
            if (viewModelType == null) return;

            view.DataContext = ContainerLocation.Resolve(viewModelType);
        }
    }
}
