/*
 * Sets the shared Telerik Office2016 palette for the touch variant. Every color, the font family
 * and the disabled opacity match the non-touch theme, and only the three font sizes differ. Both
 * themes assign the same full list of static palette members, so switching between them through
 * ThemeManager.Set overwrites every value the other theme set.
 */
namespace RallaRex.View.Themes.Office2016Touch
{
    using System;
    using System.Windows.Media;
    using TE = Telerik.Windows.Controls.Office2016Palette.Palette;

    public class Office2016TouchTheme : Theme
    {
        public Office2016TouchTheme(Uri uri)
            : base("Office 2016 Touch", uri)
        {
        }

        /// <summary>
        /// Assignments run in order, so a color string that ColorConverter rejects throws partway
        /// through and leaves the members above it already changed.
        /// </summary>
        public override void Initialize()
        {
            TE.AccentColor = (Color)ColorConverter.ConvertFromString("#FF00CCCC");
            TE.AccentFocusedColor = (Color)ColorConverter.ConvertFromString("#FF4DDBDB");
            TE.AccentMouseOverColor = (Color)ColorConverter.ConvertFromString("#FF33AEAE");
            TE.AccentPressedColor = (Color)ColorConverter.ConvertFromString("#FF4D4D4D");
            TE.AlternativeColor = (Color)ColorConverter.ConvertFromString("#FFF1F1F1");
            TE.BasicColor = (Color)ColorConverter.ConvertFromString("#FFABABAB");
            TE.ComplementaryColor = (Color)ColorConverter.ConvertFromString("#FFE1E1E1");
            TE.IconColor = (Color)ColorConverter.ConvertFromString("#FF444444");
            TE.MainColor = (Color)ColorConverter.ConvertFromString("#FFFFFFFF");
            TE.MarkerColor = (Color)ColorConverter.ConvertFromString("#FF444444");
            TE.MarkerInvertedColor = (Color)ColorConverter.ConvertFromString("#FFFFFFFF");
            TE.MouseOverColor = (Color)ColorConverter.ConvertFromString("#FFC5C5C5");
            TE.PressedColor = (Color)ColorConverter.ConvertFromString("#FFAEAEAE");
            TE.PrimaryColor = (Color)ColorConverter.ConvertFromString("#FFE6E6E6");
            TE.SelectedColor = (Color)ColorConverter.ConvertFromString("#FFEBEBEB");
            TE.ValidationColor = (Color)ColorConverter.ConvertFromString("#FFE81123");
            // The sizes step by two (14, 16, 18), against 12, 13 and 14 in the non-touch theme.
            TE.FontSizeS = 14;
            TE.FontSize = 16;
            TE.FontSizeL = 18;
            TE.FontFamily = new FontFamily("Roboto");
            TE.DisabledOpacity = 0.25;
        }
    }
}
