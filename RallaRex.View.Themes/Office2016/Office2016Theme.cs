/*
 * Fills the shared Telerik Office2016 palette with one fixed set of colors, font sizes, a font
 * family and a disabled opacity when this theme is activated. The palette members are static, so
 * these values apply process-wide to every control reading that palette. ThemeManager.Set calls
 * Initialize only after this theme's resource dictionary has been merged into the application
 * resources.
 */
namespace RallaRex.View.Themes.Office2016
{
    using System;
    using System.Windows.Media;
    using TE = Telerik.Windows.Controls.Office2016Palette.Palette;

    public class Office2016Theme : Theme
    {
        public Office2016Theme(Uri uri)
            : base("Office 2016", uri)
        {
        }

        /// <summary>
        /// Each string must be a valid color literal, because ColorConverter throws on a malformed
        /// one; its result is an object, so the cast to Color is needed.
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
            // The small, normal and large text sizes step by one (12, 13, 14); the touch theme
            // sets larger values for the same three members.
            TE.FontSizeS = 12;
            TE.FontSize = 13;
            TE.FontSizeL = 14;
            TE.FontFamily = new FontFamily("Roboto");
            TE.DisabledOpacity = 0.25;
        }
    }
}
