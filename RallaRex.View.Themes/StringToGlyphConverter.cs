namespace RallaRex.View.Themes
{
    using System;
    using System.Globalization;
    using System.Net;
    using System.Windows.Data;

    /// <summary>
    /// Turns icon text written as a character reference (e.g. "&amp;#xf52a;") into the glyph
    /// itself; null or empty gives an empty string.
    /// </summary>
    public class StringToGlyphConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            return string.IsNullOrEmpty(text) ? string.Empty : WebUtility.HtmlDecode(text);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
