/*
 * Telerik docking-pane factory that builds a pane for each view and places it in the layout.
 * CreatePaneForItem reads the view's IScreen data context and makes a document pane, or a plain
 * pane whose Tag holds the screen's DockState. It binds the pane's header, selection and layout
 * rounding to the view model. AddPane then reads that Tag to choose a named split group, and
 * untagged panes go to the base handling. RemovePane does nothing.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using RallaRex.View.Interfaces;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;

namespace RallaRex.View.Infrastructure
{
    /// <inheritdoc />
    public class ShellDockingPanesFactory : DockingPanesFactory
    {
        /// <inheritdoc />
        protected override void AddPane(RadDocking radDocking, RadPane pane)
        {
            object dockState = pane.Tag;

            // If here is no tag, it is not a panel and will be documented by default.
            if (!(dockState is DockState))
            {
                // Document panes are created without a DockState tag, so they take this path.
                base.AddPane(radDocking, pane);
                return;
            }

            switch ((DockState)dockState)
            {
                // If no split item has this name, or it is not a RadPaneGroup, the
                // null-conditional makes the add a no-op and the pane is never shown.
                case DockState.DockedLeft:
                    (radDocking.SplitItems.FirstOrDefault(i => i.Control.Name == "LeftGroup") as RadPaneGroup)?.Items
                        .Add(pane);
                    break;

                case DockState.DockedBottom:
                    (radDocking.SplitItems.FirstOrDefault(i => i.Control.Name == "BottomGroup") as RadPaneGroup)?.Items
                        .Add(pane);
                    break;

                case DockState.DockedRight:
                    (radDocking.SplitItems.FirstOrDefault(i => i.Control.Name == "RightGroup") as RadPaneGroup)?.Items
                        .Add(pane);
                    break;

                case DockState.DockedTop:
                    (radDocking.SplitItems.FirstOrDefault(i => i.Control.Name == "TopGroup") as RadPaneGroup)?.Items
                        .Add(pane);
                    break;

                case DockState.FloatingDockable:
                    (radDocking.SplitItems.FirstOrDefault(i => i.Control.Name == "FloatingGroup") as RadPaneGroup)
                        ?.Items.Add(pane);
                    break;

                // A screen whose DockState is FloatingOnly, or any value not listed above, makes
                // adding its pane throw.
                case DockState.FloatingOnly:
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <inheritdoc />
        protected override RadPane CreatePaneForItem(object item)
        {
            // The item must be a FrameworkElement whose DataContext implements IScreen. Otherwise
            // the cast throws, and a null DataContext fails at the IsDocument check.
            IScreen vm = (IScreen)((FrameworkElement)item).DataContext;
            RadPane pane;

            if (vm.IsDocument == false)
            {
                // The Tag carries the dock state through to AddPane, which uses it to choose the
                // target group.
                pane = new RadPane {Content = item, Tag = vm.DockState};
            }
            else
            {
                pane = new RadDocumentPane {Content = item};
            }

            Binding binding = new Binding("Title") {Source = vm, Mode = BindingMode.OneWay};
            BindingOperations.SetBinding(pane, RadPane.HeaderProperty, binding);

            // Two-way binding lets the view model both select the pane and learn when the user
            // selects it.
            binding = new Binding("IsSelected") {Source = vm, Mode = BindingMode.TwoWay};
            BindingOperations.SetBinding(pane, RadPane.IsSelectedProperty, binding);

            binding = new Binding("LayoutRounding") { Source = vm, Mode = BindingMode.OneWay };
            BindingOperations.SetBinding(pane, RadPane.UseLayoutRoundingProperty, binding);

            return pane;
        }

        /// <summary>
        /// The base removal is not called, so nothing happens here when a pane would be removed.
        /// </summary>
        protected override void RemovePane(RadPane pane)
        {
        }
    }
}
