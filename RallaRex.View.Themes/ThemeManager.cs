/*
 * Switches the application's active theme by swapping merged resource dictionaries. Set removes
 * the current theme's dictionary, loads or reuses the new one through GetResources, merges it and
 * then runs the theme's Initialize. Loaded dictionaries are cached by Uri string, so the instance
 * removed later is the same one that was merged.
 */
namespace RallaRex.View.Themes
{
    using System;
    using System.Collections.Generic;
    using System.Windows;

    public static class ThemeManager
    {
        public static Theme[] Themes { get; } = new Theme[]
        {
            new Office2016.Office2016Theme(new Uri("/RallaRex.View.Themes;component/Office2016/Telerik.ReportViewer.Wpf.xaml", UriKind.Relative)),
            new Office2016Touch.Office2016TouchTheme(new Uri("/RallaRex.View.Themes;component/Office2016Touch/Telerik.ReportViewer.Wpf.xaml", UriKind.Relative)),
        };

        /// <summary>
        /// Keyed by Uri.OriginalString. Only successfully loaded dictionaries are stored, so a
        /// failed load is retried on the next call.
        /// </summary>
        private static readonly Dictionary<string, ResourceDictionary> CachedThemes = new Dictionary<string, ResourceDictionary>();

        private static Theme _currentTheme;

        public static void Set(Theme theme)
        {
            if (_currentTheme != null)
            {
                var sourceDictionary = GetResources(_currentTheme.Uri);
                if (sourceDictionary != null)
                {
                    Application.Current.Resources.MergedDictionaries.Remove(sourceDictionary);
                }
            }

            var resources = GetResources(theme.Uri);
            if (resources == null)
            {
                return;
            }

            Application.Current.Resources.MergedDictionaries.Add(resources);
            _currentTheme = theme;
            _currentTheme.Initialize();
        }

        private static ResourceDictionary GetResources(Uri uri)
        {
            if (CachedThemes.TryGetValue(uri.OriginalString, out var cachedResource))
            {
                return cachedResource;
            }

            // LoadComponent resolves the relative component path against the application. A result
            // that is not a ResourceDictionary becomes null and is returned without being cached.
            var resource = Application.LoadComponent(uri) as ResourceDictionary;
            if (resource != null)
            {
                CachedThemes.Add(uri.OriginalString, resource);
            }

            return resource;
        }
    }
}
