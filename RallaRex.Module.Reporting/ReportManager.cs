/*
 * Finds the report document classes in this assembly by reflection and adds one Reports menu entry
 * for each, which opens ReportView in DocumentsRegion. Initialize drives the flow. CreateMenuItems
 * filters the types with IsValidReportType and sorts them by name. CreateReportInfo then reads
 * each type's Description, ZoomMode and Category attributes and builds names with FormatName and
 * FormatDescription. An appSettings entry keyed by a report's full type name hides that report
 * when its value parses as false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Text;
using RallaRex.View.Interfaces;
using Prism.Commands;
using Prism.Regions;
using Telerik.Reporting;
using Telerik.ReportViewer.Wpf;
using ReportView = RallaRex.Module.Reporting.Views.ReportView;

namespace RallaRex.Module.Reporting
{
    public class ReportManager : IReportManager
    {
        private readonly IMenuService _menuService;
        private readonly IWindowManager _windowManager;

        public ReportManager(IMenuService menuService, IWindowManager windowManager)
        {
            _menuService = menuService;
            _windowManager = windowManager;
        }

        public void Initialize()
        {
            foreach (var reportInfo in CreateMenuItems(typeof(ReportManager).Assembly))
            {
                // Only a value that parses as false skips the report. A missing key gives null,
                // TryParse fails, and the report is kept; "False" or "false" hides it.
                if (bool.TryParse(ConfigurationManager.AppSettings[reportInfo.ReportType.FullName], out var result) &&
                    !result) continue;

                // Each foreach iteration has its own reportInfo, so every command opens its own
                // report. The source is passed as the assembly-qualified type name, not as an
                // instance.
                var action = new DelegateCommand(() => _windowManager.ViewNavigation<ReportView>("DocumentsRegion",
                    new NavigationParameters
                    {
                        {"ReportTitle", reportInfo.DisplayName},
                        {"ReportSource", reportInfo.AssemblyQualifiedName},
                        {"ReportZoomMode", reportInfo.ZoomMode}
                    })
                );

                // The name may already hold a category segment from CreateReportInfo, giving a
                // nested path such as "Reports.Sales.Monthly".
                _menuService.AddMenuItem("Reports." + reportInfo.Name, "6", action);
            }
        }

        /// <summary>
        /// Runs lazily: GetTypes runs when enumeration starts. The ordinal sort on the short type
        /// name puts uppercase before lowercase.
        /// </summary>
        private IEnumerable<ReportInfo> CreateMenuItems(Assembly assembly)
        {
            var typeList = assembly.GetTypes().Where(IsValidReportType).ToList();
            typeList.Sort((t1, t2) => string.Compare(t1.Name, t2.Name, StringComparison.Ordinal));

            foreach (Type t in typeList)
                yield return CreateReportInfo(t);
        }

        /// <summary>
        /// Accepts concrete types that implement IReportDocument. Only non-inherited
        /// BrowsableAttribute is checked; [Browsable(false)] hides a report, and no attribute means
        /// it is shown.
        /// </summary>
        bool IsValidReportType(Type t)
        {
            if (!typeof(IReportDocument).IsAssignableFrom(t)
                || t.IsAbstract)
                return false;

            object[] attrs = t.GetCustomAttributes(typeof(BrowsableAttribute), false);

            return attrs.Length == 0 || ((BrowsableAttribute)(attrs[0])).Browsable;
        }

        /// <summary>
        /// Example: a type MonthlySales with [Category("Sales")] becomes "Monthly Sales", then
        /// "Monthly" after the removal, and so the menu name "Sales.Monthly", while the display
        /// name stays "Monthly Sales". Without attributes, the zoom is Percent and the description
        /// is ".".
        /// </summary>
        ReportInfo CreateReportInfo(Type t)
        {
            string description = string.Empty;

            DescriptionAttribute descriptionAttribute = t.GetCustomAttribute<DescriptionAttribute>(false);

            if (descriptionAttribute != null)
            {
                description = descriptionAttribute.Description;
            }

            ZoomModeAttribute zoomModeAttribute = t.GetCustomAttribute<ZoomModeAttribute>(false);
            ZoomMode zoomMode = ZoomMode.Percent;

            if (zoomModeAttribute != null)
            {
                zoomMode = zoomModeAttribute.ZoomMode;
            }

            string name = FormatName(t.Name);

            var categoryAttribute = t.GetCustomAttribute<CategoryAttribute>(false);

            if (categoryAttribute == null)
            {
                return new ReportInfo(name, name, FormatDescription(description), t,zoomMode);
            }
            
            // Create a new name without the category name.
            var menuItemName = name.Replace(categoryAttribute.Category, "").Trim();
            // Replace removes every occurrence of the category text, including inside other words
            // of the name.
            menuItemName = categoryAttribute.Category + "." + menuItemName;

            return new ReportInfo(menuItemName, name, FormatDescription(description), t, zoomMode);
        }

        /// <summary>
        /// Example: "salesReport" gives "Sales Report". Each capital gets its own space, so
        /// "QAReport" gives "Q A Report".
        /// </summary>
        string FormatName(string name)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];

                if (i == 0)
                {
                    // First character is always uppercase.
                    c = char.ToUpper(c);
                }
                else if (char.IsUpper(c))
                {
                    // Insert a space character before all upper case characters.
                    builder.Append(" ");
                }

                builder.Append(c);
            }

            return builder.ToString();
        }

        /// <summary>
        /// An empty description becomes "." because it does not end with a period.
        /// </summary>
        string FormatDescription(string text)
        {
            if (!text.EndsWith("."))
            {
                text += ".";
            }

            return text;
        }
    }
}
