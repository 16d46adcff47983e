// Stand-in for Telerik UI for WPF: the Office2016 theme palette (stores the values the themes set).
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    /// <summary>The Office2016 theme's colours and sizes.</summary>
    public partial class Office2016Palette
    {
        /// <summary>The current palette values.</summary>
        public static partial class Palette
        {
            public static Color AccentColor { get; set; }
            public static Color AccentFocusedColor { get; set; }
            public static Color AccentMouseOverColor { get; set; }
            public static Color AccentPressedColor { get; set; }
            public static Color AlternativeColor { get; set; }
            public static Color BasicColor { get; set; }
            public static Color ComplementaryColor { get; set; }
            public static Color IconColor { get; set; }
            public static Color MainColor { get; set; }
            public static Color MarkerColor { get; set; }
            public static Color MarkerInvertedColor { get; set; }
            public static Color MouseOverColor { get; set; }
            public static Color PressedColor { get; set; }
            public static Color PrimaryColor { get; set; }
            public static Color SelectedColor { get; set; }
            public static Color ValidationColor { get; set; }
            public static double FontSizeS { get; set; }
            public static double FontSize { get; set; }
            public static double FontSizeL { get; set; }
            public static FontFamily FontFamily { get; set; }
            public static double DisabledOpacity { get; set; }
        }
    }
}
