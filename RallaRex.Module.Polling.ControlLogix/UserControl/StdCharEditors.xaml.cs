/*
 * Three picking controls for StdChar names, each filling its StdChars string list once in its
 * constructor from data fetched through the service locator and letting SelectedItem carry the
 * chosen name two-way. BothStdCharEditor merges top-level numeric names with text names and drops
 * repeats, TextStdCharEditor lists every text name, and NumericStdCharEditor lists top-level
 * numeric names. Each type points its default style key at itself, so its template comes from a
 * theme style.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using ReactiveUI.Legacy;

namespace RallaRex.Module.Polling.ControlLogix.UserControl
{
    public class BothStdCharEditor : Control
    {
        /// <summary>
        /// The default value is one list instance shared through the metadata. The constructor
        /// gives each control its own list and fills that.
        /// </summary>
        public static readonly DependencyProperty StdCharsProperty =
            DependencyProperty.Register(
                nameof(StdChars),
                typeof(ReactiveList<string>),
                typeof(BothStdCharEditor),
                new FrameworkPropertyMetadata(new ReactiveList<string>()));

        /// <summary>
        /// Holds a name from StdChars, null until chosen; two-way by default, so a plain binding
        /// writes it back.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(
                nameof(SelectedItem),
                typeof(string),
                typeof(BothStdCharEditor),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        static BothStdCharEditor()
        {
            // Without this override the base Control style key is used and the template defined
            // for this type is not applied.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BothStdCharEditor), new FrameworkPropertyMetadata(typeof(BothStdCharEditor)));
        }

        public BothStdCharEditor()
        {
            IEnumerable<NumericStdChar> numerics = CommonServiceLocator.ServiceLocator.Current.GetInstance<ISimpleGetDataAccess<NumericStdChar>>().Get();
            IEnumerable<TextStdChar> texts = CommonServiceLocator.ServiceLocator.Current.GetInstance<ISimpleGetDataAccess<TextStdChar>>().Get();

            // SetValue stores a local value, giving this control its own list in place of the
            // shared default.
            this.StdChars = new ReactiveList<string>();
            using (this.StdChars.SuppressChangeNotifications())
            {
                this.StdChars.Clear();
                // Numerics with a ParentStdCharId are left out, and Union drops repeated names
                // using default case-sensitive string equality. Example: numerics Width (no
                // parent) and Depth (parent set) with texts Color and Width give Color, Width.
                this.StdChars.AddRange(numerics.Where(x => x.ParentStdCharId.HasValue is false).Select(x => x.StdCharName).Union(texts.Select(x => x.StdCharName)).OrderBy(x => x));
            }
        }

        public ReactiveList<string> StdChars
        {
            get => (ReactiveList<string>)this.GetValue(StdCharsProperty);
            set => this.SetValue(StdCharsProperty, value);
        }

        public string SelectedItem
        {
            get => (string)this.GetValue(SelectedItemProperty);
            set => this.SetValue(SelectedItemProperty, value);
        }
    }

    public class TextStdCharEditor : Control
    {
        public static readonly DependencyProperty StdCharsProperty =
            DependencyProperty.Register(
                nameof(StdChars),
                typeof(ReactiveList<string>),
                typeof(TextStdCharEditor),
                new FrameworkPropertyMetadata(new ReactiveList<string>()));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(
                nameof(SelectedItem),
                typeof(string),
                typeof(TextStdCharEditor),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        static TextStdCharEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextStdCharEditor), new FrameworkPropertyMetadata(typeof(TextStdCharEditor)));
        }

        public TextStdCharEditor()
        {
            IEnumerable<TextStdChar> texts = CommonServiceLocator.ServiceLocator.Current.GetInstance<ISimpleGetDataAccess<TextStdChar>>().Get();

            this.StdChars = new ReactiveList<string>();
            // Suppressing notifications keeps bindings from reacting to each name as it is added.
            using (this.StdChars.SuppressChangeNotifications())
            {
                this.StdChars.Clear();
                // Unlike the merged list, no duplicates are removed here, so a name stored twice
                // shows twice.
                this.StdChars.AddRange(texts.Select(x => x.StdCharName).OrderBy(x => x));
            }
        }

        public ReactiveList<string> StdChars
        {
            get => (ReactiveList<string>)this.GetValue(StdCharsProperty);
            set => this.SetValue(StdCharsProperty, value);
        }

        public string SelectedItem
        {
            get => (string)this.GetValue(SelectedItemProperty);
            set => this.SetValue(SelectedItemProperty, value);
        }
    }

    public class NumericStdCharEditor : Control
    {
        public static readonly DependencyProperty StdCharsProperty =
            DependencyProperty.Register(
                nameof(StdChars),
                typeof(ReactiveList<string>),
                typeof(NumericStdCharEditor),
                new FrameworkPropertyMetadata(new ReactiveList<string>()));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(
                nameof(SelectedItem),
                typeof(string),
                typeof(NumericStdCharEditor),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        static NumericStdCharEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NumericStdCharEditor), new FrameworkPropertyMetadata(typeof(NumericStdCharEditor)));
        }

        public NumericStdCharEditor()
        {
            // Replaces the shared default before filling, as the other two editors do.
            this.StdChars = new ReactiveList<string>();
            IEnumerable<NumericStdChar> numerics = CommonServiceLocator.ServiceLocator.Current.GetInstance<ISimpleGetDataAccess<NumericStdChar>>().Get();

            using (this.StdChars.SuppressChangeNotifications())
            {
                this.StdChars.Clear();
                // Only numerics without a ParentStdCharId are listed, sorted by the default
                // culture-aware string order; repeated names stay.
                this.StdChars.AddRange(numerics.Where(x => x.ParentStdCharId.HasValue is false).Select(x => x.StdCharName).OrderBy(x => x));
            }
        }

        public ReactiveList<string> StdChars
        {
            get => (ReactiveList<string>)this.GetValue(StdCharsProperty);
            set => this.SetValue(StdCharsProperty, value);
        }

        public string SelectedItem
        {
            get => (string)this.GetValue(SelectedItemProperty);
            set => this.SetValue(SelectedItemProperty, value);
        }
    }
}
