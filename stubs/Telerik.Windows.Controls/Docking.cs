// Stand-in for Telerik UI for WPF: docking (split containers, pane groups, panes and the panes source).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.Docking;

namespace Telerik.Windows.Controls.Docking
{
    /// <summary>Where a split container or pane sits.</summary>
    public enum DockState
    {
        DockedLeft,
        DockedTop,
        DockedRight,
        DockedBottom,
        FloatingDockable,
        FloatingOnly,
    }
}

namespace Telerik.Windows.Controls
{
    /// <summary>An element of a split container.</summary>
    public partial interface ISplitItem
    {
        FrameworkElement Control { get; }
    }

    /// <summary>
    /// Lays out its split containers around a documents group of its own. Panes come from PanesSource through
    /// DockingPanesFactory; a pane closed by the user raises PaneClosed.
    /// </summary>
    public partial class RadDocking : ItemsControl
    {
        public static readonly DependencyProperty PanesSourceProperty = DependencyProperty.Register(
            nameof(PanesSource), typeof(IEnumerable), typeof(RadDocking), new PropertyMetadata(null, OnPanesSourceChanged));

        public static readonly DependencyProperty DockingPanesFactoryProperty = DependencyProperty.Register(
            nameof(DockingPanesFactory), typeof(DockingPanesFactory), typeof(RadDocking), new PropertyMetadata(null));

        private readonly RadPaneGroup _documentsGroup = new RadPaneGroup { Name = "DocumentsGroup" };
        private readonly Dictionary<object, RadPane> _panes = new Dictionary<object, RadPane>();

        public RadDocking()
        {
            this.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(DockPanel)));
            this.DockingPanesFactory = new DockingPanesFactory();
        }

        /// <summary>Raised after the user closed a pane (it is already out of its group).</summary>
        public event EventHandler<PaneClosedEventArgs> PaneClosed;

        public IEnumerable PanesSource
        {
            get => (IEnumerable)this.GetValue(PanesSourceProperty);
            set => this.SetValue(PanesSourceProperty, value);
        }

        public DockingPanesFactory DockingPanesFactory
        {
            get => (DockingPanesFactory)this.GetValue(DockingPanesFactoryProperty);
            set => this.SetValue(DockingPanesFactoryProperty, value);
        }

        /// <summary>Every pane group in the split containers, and the documents group.</summary>
        public IEnumerable<ISplitItem> SplitItems =>
            this.Items.OfType<RadSplitContainer>().SelectMany(c => c.Items.OfType<ISplitItem>())
                .Concat(new ISplitItem[] { this._documentsGroup });

        /// <summary>The group documents go to.</summary>
        internal RadPaneGroup DocumentsGroup => this._documentsGroup;

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // Last child of the dock panel, so the documents fill the space left by the docked groups.
            this.Items.Add(new RadSplitContainer { Items = { this._documentsGroup } });
        }

        /// <summary>
        /// Removes the pane from its group, whereas in Telerik the close button hides the pane
        /// (IsHidden becomes true) and leaves it in its group.
        /// </summary>
        internal void OnPaneClosedByUser(RadPane pane)
        {
            (pane.Parent as ItemsControl ?? ItemsControl.ItemsControlFromItemContainer(pane))?.Items.Remove(pane);
            this.PaneClosed?.Invoke(this, new PaneClosedEventArgs(pane));
        }

        private static void OnPanesSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var docking = (RadDocking)d;
            if (e.OldValue is INotifyCollectionChanged oldSource)
            {
                oldSource.CollectionChanged -= docking.OnPanesSourceCollectionChanged;
            }

            docking.RemovePanes(docking._panes.Keys.ToList());
            if (e.NewValue is IEnumerable items)
            {
                docking.AddPanes(items.Cast<object>().ToList());
            }

            if (e.NewValue is INotifyCollectionChanged newSource)
            {
                newSource.CollectionChanged += docking.OnPanesSourceCollectionChanged;
            }
        }

        private void OnPanesSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                var current = this.PanesSource.Cast<object>().ToList();
                this.RemovePanes(this._panes.Keys.Where(k => !current.Contains(k)).ToList());
                this.AddPanes(current.Where(i => !this._panes.ContainsKey(i)).ToList());
                return;
            }

            if (e.OldItems != null)
            {
                this.RemovePanes(e.OldItems.Cast<object>().ToList());
            }

            if (e.NewItems != null)
            {
                this.AddPanes(e.NewItems.Cast<object>().ToList());
            }
        }

        private void AddPanes(IList<object> items)
        {
            DockingPanesFactory factory = this.DockingPanesFactory ?? new DockingPanesFactory();
            foreach (object item in items)
            {
                RadPane pane = factory.CreatePaneForItem(item);
                this._panes[item] = pane;
                factory.AddPane(this, pane);
            }
        }

        private void RemovePanes(IList<object> items)
        {
            DockingPanesFactory factory = this.DockingPanesFactory ?? new DockingPanesFactory();
            foreach (object item in items)
            {
                if (this._panes.TryGetValue(item, out RadPane pane))
                {
                    this._panes.Remove(item);
                    factory.RemovePane(pane);
                }
            }
        }
    }

    /// <summary>The pane the user closed.</summary>
    public partial class PaneClosedEventArgs : EventArgs
    {
        public PaneClosedEventArgs(RadPane pane)
        {
            this.Pane = pane;
        }

        public RadPane Pane { get; }
    }

    /// <summary>Holds pane groups on one side of the docking (docked by InitialPosition).</summary>
    public partial class RadSplitContainer : ItemsControl
    {
        public RadSplitContainer()
        {
            this.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(DockPanel)));
        }

        public static readonly DependencyProperty InitialPositionProperty = DependencyProperty.Register(
            nameof(InitialPosition), typeof(DockState), typeof(RadSplitContainer), new PropertyMetadata(DockState.DockedLeft, OnInitialPositionChanged));

        public DockState InitialPosition
        {
            get => (DockState)this.GetValue(InitialPositionProperty);
            set => this.SetValue(InitialPositionProperty, value);
        }

        private static void OnInitialPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Dock dock;
            switch ((DockState)e.NewValue)
            {
                case DockState.DockedTop:
                    dock = Dock.Top;
                    break;
                case DockState.DockedBottom:
                    dock = Dock.Bottom;
                    break;
                case DockState.DockedLeft:
                    dock = Dock.Left;
                    break;
                default:
                    dock = Dock.Right;
                    break;
            }

            // Floating states fall to the default case and dock the container on the right,
            // whereas Telerik shows a container in a FloatingDockable or FloatingOnly state in a
            // separate floating window.
            DockPanel.SetDock((UIElement)d, dock);
        }
    }

    /// <summary>A group of panes shown as tabs; hidden while empty.</summary>
    public partial class RadPaneGroup : TabControl, ISplitItem
    {
        public RadPaneGroup()
        {
            this.Visibility = Visibility.Collapsed;
        }

        public FrameworkElement Control => this;

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            this.Visibility = this.Items.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
            if (this.SelectedIndex < 0 && this.Items.Count > 0)
            {
                this.SelectedIndex = this.Items.Count - 1;
            }
        }
    }

    /// <summary>A pane: a tab whose header has a close button.</summary>
    public partial class RadPane : TabItem
    {
        public RadPane()
        {
            var header = new FrameworkElementFactory(typeof(DockPanel));
            var close = new FrameworkElementFactory(typeof(Button));
            close.SetValue(DockPanel.DockProperty, Dock.Right);
            close.SetValue(ContentControl.ContentProperty, "\u2715");
            close.SetValue(MarginProperty, new Thickness(6, 0, 0, 0));
            close.SetValue(PaddingProperty, new Thickness(2, 0, 2, 0));
            close.AddHandler(System.Windows.Controls.Primitives.ButtonBase.ClickEvent, new RoutedEventHandler(OnCloseClick));
            header.AppendChild(close);
            header.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            this.HeaderTemplate = new DataTemplate { VisualTree = header };
        }

        private static void OnCloseClick(object sender, RoutedEventArgs e)
        {
            RadPane pane = ((DependencyObject)sender).ParentOfType<RadPane>();
            pane?.ParentOfType<RadDocking>()?.OnPaneClosedByUser(pane);
        }
    }

    /// <summary>A document pane.</summary>
    public partial class RadDocumentPane : RadPane
    {
    }

    /// <summary>Makes panes for the items of RadDocking.PanesSource and places them.</summary>
    public partial class DockingPanesFactory
    {
        /// <summary>Places a pane; by default in the documents group.</summary>
        protected internal virtual void AddPane(RadDocking radDocking, RadPane pane)
        {
            radDocking.DocumentsGroup.Items.Add(pane);
            pane.IsSelected = true;
        }

        /// <summary>Makes the pane of an item; an item that is a pane is its own pane.</summary>
        protected internal virtual RadPane CreatePaneForItem(object item)
        {
            return item as RadPane ?? new RadPane { Content = item };
        }

        /// <summary>Takes a pane away.</summary>
        protected internal virtual void RemovePane(RadPane pane)
        {
            (pane.Parent as ItemsControl ?? ItemsControl.ItemsControlFromItemContainer(pane))?.Items.Remove(pane);
        }
    }
}
