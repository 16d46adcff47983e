/*
 * Loads routes through the service locator when the control is built, keeps only the active ones
 * that are not the default route, sorts them by RouteDesc and exposes them as Routes.
 * SelectedValue carries the chosen short value two-way, and the look comes from a theme style
 * keyed to the type.
 */
using System.Linq;
using System.Reactive;
using System.Windows;
using System.Windows.Controls;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model;
using ReactiveUI.Legacy;

namespace RallaRex.Module.Polling.ControlLogix.UserControl
{
    public class RouteEditor : Control
    {
        public static readonly DependencyProperty RoutesProperty =
            DependencyProperty.Register(
                nameof(Routes),
                typeof(ReactiveList<Route>),
                typeof(RouteEditor),
                new FrameworkPropertyMetadata(new ReactiveList<Route>()));

        public static readonly DependencyProperty SelectedValueProperty =
            DependencyProperty.Register(
                nameof(SelectedValue),
                typeof(short),
                typeof(RouteEditor),
                new FrameworkPropertyMetadata((short)0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        static RouteEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RouteEditor), new FrameworkPropertyMetadata(typeof(RouteEditor)));
        }

        public RouteEditor()
        {
            var routes = CommonServiceLocator.ServiceLocator.Current.GetInstance<ISimpleGetDataAccess<Route>>().Get();
            // Each control gets its own list here rather than filling the default list that is
            // shared through the metadata.
            this.SetCurrentValue(RoutesProperty, new ReactiveList<Route>());

            using (this.Routes.SuppressChangeNotifications())
            {
                this.Routes.Clear();
                // Both tests must pass: with routes A (active), B (active, default) and C
                // (inactive), only A is listed.
                this.Routes.AddRange(routes.Where(x => x.IsDefaultRoute is false && x.IsActive).OrderBy(x => x.RouteDesc));
            }
        }

        public ReactiveList<Route> Routes
        {
            get => (ReactiveList<Route>)this.GetValue(RoutesProperty);
            set => this.SetValue(RoutesProperty, value);
        }

        public short SelectedValue
        {
            get => (short)this.GetValue(SelectedValueProperty);
            set => this.SetValue(SelectedValueProperty, value);
        }
    }
}
