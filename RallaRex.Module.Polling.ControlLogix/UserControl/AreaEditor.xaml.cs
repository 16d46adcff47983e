/*
 * Loads all areas through the service locator's ISimpleGetDataAccess<Area> when the control is
 * built, sorts them by AreaDesc and exposes them as Areas. SelectedValue carries the chosen short
 * value two-way. Its look comes from a theme style keyed to its own type.
 */
using System.Linq;
using System.Reactive;
using System.Windows;
using System.Windows.Controls;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using ReactiveUI.Legacy;

namespace RallaRex.Module.Polling.ControlLogix.UserControl
{
    public class AreaEditor : Control
    {
        public static readonly DependencyProperty AreasProperty =
            DependencyProperty.Register(
                nameof(Areas),
                typeof(ReactiveList<Area>),
                typeof(AreaEditor),
                new FrameworkPropertyMetadata(new ReactiveList<Area>()));

        /// <summary>
        /// Starts at 0 and binds two-way by default, so a plain binding writes the selection back
        /// to its source.
        /// </summary>
        public static readonly DependencyProperty SelectedValueProperty =
            DependencyProperty.Register(
                nameof(SelectedValue),
                typeof(short),
                typeof(AreaEditor),
                new FrameworkPropertyMetadata((short)0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        static AreaEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AreaEditor), new FrameworkPropertyMetadata(typeof(AreaEditor)));
        }

        public AreaEditor()
        {
            var areas = CommonServiceLocator.ServiceLocator.Current.GetInstance<ISimpleGetDataAccess<Area>>().Get();
            // Gives each control its own list, so filling it does not change the metadata default
            // list that every instance starts with.
            this.SetCurrentValue(AreasProperty, new ReactiveList<Area>());

            using (this.Areas.SuppressChangeNotifications())
            {
                this.Areas.Clear();
                this.Areas.AddRange(areas.OrderBy(x => x.AreaDesc));
            }
        }

        public ReactiveList<Area> Areas
        {
            get => (ReactiveList<Area>)this.GetValue(AreasProperty);
            set => this.SetValue(AreasProperty, value);
        }

        public short SelectedValue
        {
            get => (short)this.GetValue(SelectedValueProperty);
            set => this.SetValue(SelectedValueProperty, value);
        }
    }
}
