/*
 * Turns a fraction between 0 and 1 into a solid brush whose colour is blended between the two
 * stops of the configured gradient that surround it. Non-double input gives a transparent brush,
 * and values at or beyond either end take the colour of the first or last stop.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;

namespace RallaRex.View.Infrastructure.Converters
{
    public class PercentGradientValueConverter : IValueConverter
    {
        /// <summary>
        /// The getter is private, so the brush can only be supplied from XAML or code, and Convert
        /// reads it on every call.
        /// </summary>
        public LinearGradientBrush LinearGradientBrush { private get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double percent;
            if (value is double d)
                percent = d;
            else
                return Brushes.Transparent;

            // The stops are sorted by offset so that First and Last are the two ends and the
            // neighbour searches below find the adjacent pair.
            var gradientStops = LinearGradientBrush.GradientStops.OrderBy(x => x.Offset).ToList();

            if (double.IsNaN(percent) || double.IsInfinity(percent) || percent <= 0.0)
                return new SolidColorBrush(gradientStops.First().Color);

            if (percent >= 1.0)
                return new SolidColorBrush(gradientStops.Last().Color);

            // If the lowest offset is above percent, or no offset lies above it, the nearest edge
            // stop's colour is used.
            var ls = gradientStops.LastOrDefault(s => s.Offset <= percent);
            var rs = gradientStops.FirstOrDefault(s => s.Offset > percent);
            if (ls == null)
                return new SolidColorBrush(gradientStops.First().Color);
            if (rs == null)
                return new SolidColorBrush(gradientStops.Last().Color);

            // The right stop's offset is strictly above percent and the left one's is at or below
            // it, so the divisor is never zero. For example, stops at 0.2 and 0.6 with percent 0.5
            // give (0.5 - 0.2) / 0.4 = 0.75.
            var offset = (percent - ls.Offset) / (rs.Offset - ls.Offset);

            // Each channel moves that fraction of the way from the left colour to the right one.
            // Red going from 0 to 200 at 0.75 gives 150, and the byte cast truncates any fraction.
            var a = (byte) ((rs.Color.A - ls.Color.A) * offset + ls.Color.A);
            var r = (byte) ((rs.Color.R - ls.Color.R) * offset + ls.Color.R);
            var g = (byte) ((rs.Color.G - ls.Color.G) * offset + ls.Color.G);
            var b = (byte) ((rs.Color.B - ls.Color.B) * offset + ls.Color.B);

            return new SolidColorBrush(Color.FromArgb(a, r, g, b));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way conversion is supported.
            return null;
        }
    }
}
