// Stand-in for Telerik UI for WPF: core controls, routed event arguments and visual tree helpers.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace Telerik.Windows
{
    /// <summary>Handler of the stand-in's routed events.</summary>
    public delegate void RadRoutedEventHandler(object sender, RadRoutedEventArgs e);

    /// <summary>Arguments of the stand-in's routed events.</summary>
    public partial class RadRoutedEventArgs : RoutedEventArgs
    {
        public RadRoutedEventArgs(RoutedEvent routedEvent, object source)
            : base(routedEvent, source)
        {
        }
    }
}

namespace Telerik.Windows.Controls
{
    /// <summary>A button.</summary>
    public partial class RadButton : Button
    {
    }

    /// <summary>A toggle button.</summary>
    public partial class RadToggleButton : ToggleButton
    {
    }

    /// <summary>A header that shows or hides its content; raises Expanded and Collapsed with itself as source.</summary>
    public partial class RadExpander : HeaderedContentControl
    {
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(
            nameof(IsExpanded), typeof(bool), typeof(RadExpander),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsExpandedChanged));

        public static readonly RoutedEvent ExpandedEvent = EventManager.RegisterRoutedEvent(
            nameof(Expanded), RoutingStrategy.Bubble, typeof(RadRoutedEventHandler), typeof(RadExpander));

        public static readonly RoutedEvent CollapsedEvent = EventManager.RegisterRoutedEvent(
            nameof(Collapsed), RoutingStrategy.Bubble, typeof(RadRoutedEventHandler), typeof(RadExpander));

        /// <summary>
        /// Telerik's expander has themed templates, animation and an ExpandDirection; this stub is
        /// only a toggle above the content.
        /// </summary>
        public RadExpander()
        {
            // Header row: a toggle bound to IsExpanded; below it the content while expanded.
            var toggle = new FrameworkElementFactory(typeof(ToggleButton));
            toggle.SetValue(DockPanel.DockProperty, Dock.Top);
            toggle.SetValue(HorizontalContentAlignmentProperty, HorizontalAlignment.Left);
            toggle.SetBinding(ContentControl.ContentProperty, new Binding(nameof(this.Header)) { RelativeSource = RelativeSource.TemplatedParent });
            toggle.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(this.IsExpanded)) { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay });
            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetBinding(VisibilityProperty, new Binding(nameof(this.IsExpanded)) { RelativeSource = RelativeSource.TemplatedParent, Converter = new BooleanToVisibilityConverter() });
            var panel = new FrameworkElementFactory(typeof(DockPanel));
            panel.AppendChild(toggle);
            panel.AppendChild(content);
            this.Template = new ControlTemplate(typeof(RadExpander)) { VisualTree = panel };
        }

        public bool IsExpanded
        {
            get => (bool)this.GetValue(IsExpandedProperty);
            set => this.SetValue(IsExpandedProperty, value);
        }

        public event RadRoutedEventHandler Expanded
        {
            add => this.AddHandler(ExpandedEvent, value);
            remove => this.RemoveHandler(ExpandedEvent, value);
        }

        public event RadRoutedEventHandler Collapsed
        {
            add => this.AddHandler(CollapsedEvent, value);
            remove => this.RemoveHandler(CollapsedEvent, value);
        }

        private static void OnIsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var expander = (RadExpander)d;
            expander.RaiseEvent(new RadRoutedEventArgs((bool)e.NewValue ? ExpandedEvent : CollapsedEvent, expander));
        }
    }

    /// <summary>A colour picker.</summary>
    public partial class RadColorPicker : Control
    {
    }

    /// <summary>A password box (WPF's PasswordBox is sealed, so this hosts one).</summary>
    public partial class RadPasswordBox : Control
    {
        private readonly PasswordBox _passwordBox = new PasswordBox();

        public RadPasswordBox()
        {
            var host = new FrameworkElementFactory(typeof(ContentPresenter));
            host.SetValue(ContentPresenter.ContentProperty, this._passwordBox);
            this.Template = new ControlTemplate(typeof(RadPasswordBox)) { VisualTree = host };
        }

        /// <summary>
        /// Telerik's RadPasswordBox lets Password be set as well; here it can only be read.
        /// </summary>
        public string Password => this._passwordBox.Password;
    }

    /// <summary>A heat map.</summary>
    public partial class RadHeatMap : Control
    {
    }

    /// <summary>Where a dragged item drops relative to the target.</summary>
    public enum DropPosition
    {
    }

    /// <summary>The texts the controls show.</summary>
    public static partial class LocalizationManager
    {
        private static readonly Dictionary<string, string> Strings = new Dictionary<string, string>
        {
            ["Spreadsheet_ProtectedWorksheet_Error"] = "The cell or chart that you are trying to change is protected and therefore read-only.",
        };

        /// <summary>
        /// This stub knows a single key and returns any other key unchanged, while Telerik's
        /// manager looks keys up in its full localized resources.
        /// </summary>
        public static string GetString(string key)
        {
            return key != null && Strings.TryGetValue(key, out string value) ? value : key;
        }
    }

    /// <summary>Searches of the element tree.</summary>
    public static partial class ChildrenOfTypeExtensions
    {
        /// <summary>The first descendant of type T (visual tree, then logical tree), or null.</summary>
        public static T FindChildByType<T>(this DependencyObject element)
            where T : DependencyObject
        {
            if (element == null)
            {
                return null;
            }

            var queue = new Queue<DependencyObject>();
            var seen = new HashSet<DependencyObject> { element };
            queue.Enqueue(element);
            while (queue.Count > 0)
            {
                DependencyObject current = queue.Dequeue();
                foreach (DependencyObject child in Children(current))
                {
                    if (child is T found)
                    {
                        return found;
                    }

                    if (seen.Add(child))
                    {
                        queue.Enqueue(child);
                    }
                }
            }

            return null;
        }

        /// <summary>The nearest ancestor of type T (visual parent, else logical parent), or null.</summary>
        public static T ParentOfType<T>(this DependencyObject element)
            where T : DependencyObject
        {
            DependencyObject current = element == null ? null : Parent(element);
            while (current != null)
            {
                if (current is T found)
                {
                    return found;
                }

                current = Parent(current);
            }

            return null;
        }

        internal static DependencyObject Parent(DependencyObject element)
        {
            DependencyObject parent = element is Visual || element is System.Windows.Media.Media3D.Visual3D
                ? VisualTreeHelper.GetParent(element)
                : null;
            return parent ?? LogicalTreeHelper.GetParent(element);
        }

        private static IEnumerable<DependencyObject> Children(DependencyObject element)
        {
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
            {
                int count = VisualTreeHelper.GetChildrenCount(element);
                for (int i = 0; i < count; i++)
                {
                    yield return VisualTreeHelper.GetChild(element, i);
                }
            }

            foreach (object child in LogicalTreeHelper.GetChildren(element))
            {
                if (child is DependencyObject dependencyObject)
                {
                    yield return dependencyObject;
                }
            }
        }
    }
}
