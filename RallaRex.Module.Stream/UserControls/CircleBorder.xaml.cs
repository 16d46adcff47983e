/*
 * A content control that takes its look from a default style keyed on its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace RallaRex.Module.Stream.UserControls
{
    public class CircleBorder : ContentControl
    {
        static CircleBorder()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CircleBorder), new FrameworkPropertyMetadata(typeof(CircleBorder)));
        }
    }
}
