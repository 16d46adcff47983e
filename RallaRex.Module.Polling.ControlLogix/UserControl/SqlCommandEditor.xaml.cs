/*
 * WPF control that lists every ISqlCommand from the service locator, sorted by Name, and exposes
 * the selected one. Its static constructor registers the SqlCommands and SelectedItem dependency
 * properties and overrides DefaultStyleKey, so the control's template comes from a style keyed by
 * SqlCommandEditor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CommonServiceLocator;
using RallaRex.Interfaces;

namespace RallaRex.Module.Polling.ControlLogix.UserControl {
    public class SqlCommandEditor : Control {

        #region Constructors

        static SqlCommandEditor() {
            SqlCommandsProperty = DependencyProperty.Register("SqlCommands", typeof(IEnumerable<ISqlCommand>), typeof(SqlCommandEditor), new FrameworkPropertyMetadata(new List<ISqlCommand>()));

            // Two-way by default, so a plain binding on SelectedItem writes the user's choice back
            // to its source.
            SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(ISqlCommand), typeof(SqlCommandEditor), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(SqlCommandEditor), new FrameworkPropertyMetadata(typeof(SqlCommandEditor)));
        }

        public SqlCommandEditor() {
            var sqlCommands = ServiceLocator.Current.GetAllInstances<ISqlCommand>();
            // OrderBy is stable, so commands with equal names keep the locator's order. For
            // example, names "Update" and "Insert" come out as Insert, Update.
            SqlCommands = new List<ISqlCommand>(sqlCommands.OrderBy(x => x.Name));
        }

        #endregion

        #region Properties

        public static readonly DependencyProperty SqlCommandsProperty;

        public static readonly DependencyProperty SelectedItemProperty;

        public IEnumerable<ISqlCommand> SqlCommands {
            get => (IEnumerable<ISqlCommand>)GetValue(SqlCommandsProperty);
            set => SetValue(SqlCommandsProperty, value);
        }

        public ISqlCommand SelectedItem {
            get => (ISqlCommand)GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        #endregion

    }

}
