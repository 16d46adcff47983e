/*
 * Shows Telerik desktop alerts for errors and notifications, placed near the bottom-right corner
 * of the main window. The alert manager is rebuilt each time PositionChanged reports new window
 * bounds, and any alert requested before the first call is dropped with a logged warning. The
 * constructor also routes ReactiveUI's unhandled exceptions through logging and an error alert.
 */
using System;
using System.Reactive;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telerik.Windows.Controls;
using RallaRex.View.Interfaces;
using RallaRex.View.Interfaces.Models;
using ReactiveUI;
using Serilog;

namespace RallaRex.View.Infrastructure
{
    public class DesktopAlertService : IDesktopAlertService
    {
        private readonly ILogger _logger;
        private RadDesktopAlertManager _manager;
        private readonly Style _errorStyle;

        public DesktopAlertService(ILogger logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            // Returns null if the resource is not found, in which case error alerts use the
            // default style.
            _errorStyle = Application.Current.TryFindResource("ErrorDesktopAlertStyle") as Style;
            // Every exception that reaches ReactiveUI's default handler is logged and then shown
            // as an error alert.
            RxApp.DefaultExceptionHandler = Observer.Create<Exception>(AddLoggedDesktopAlert);
        }

        public void PositionChanged(WindowSettings windowSettings)
        {
            PositionChanged(windowSettings.WindowLeft, windowSettings.WindowTop, windowSettings.WindowWidth, windowSettings.WindowHeight, windowSettings.WindowState);
        }

        private void PositionChanged(double left, double top, double width, double height, WindowState windowState)
        {
            // Open alerts are closed before the manager is replaced, because they are positioned
            // relative to the old window bounds.
            _manager?.CloseAllAlerts(true);

            Point position;
            var screenSize = SystemParameters.WorkArea;
            if (windowState != WindowState.Maximized)
            {
                // Simplifies to (left + width) - workAreaWidth - 13, an offset measured from the
                // screen's bottom-right corner. For example, with a 1920-wide work area, left 100
                // and width 800, x = 900 - 1920 - 13 = -1033. y is derived the same way from top
                // and height, with 42 in place of 13.
                var x = -(left + width + screenSize.Width - 2*(left + width)) - 13;
                var y = -(top + height + screenSize.Height - 2 * (top + height)) - 42;
                position = new Point(x, y);
            }
            else
            {
                var maximizedRect = windowState == WindowState.Maximized ? screenSize : new Rect(new Point(left, top), new Size(width, height));
                // Here the rectangle is the work area, so Right equals BottomRight.X and the
                // offset becomes (-5, -34).
                position = new Point(maximizedRect.Right - screenSize.BottomRight.X - 5, -34);
            }
            
            _manager = new RadDesktopAlertManager(AlertScreenPosition.BottomRight, position, 2);
        }

        private void AddLoggedDesktopAlert(Exception exception)
        {
            _logger.Error(exception, "Desktop Alert Exception...");
            AddDesktopAlert(exception);
        }

        /// <summary>
        /// With log true, the call goes through AddLoggedDesktopAlert, which comes back here with
        /// log false, so the exception is logged once and shown once.
        /// </summary>
        public void AddDesktopAlert(Exception exception, bool log = false)
        {
            if (log) 
                AddLoggedDesktopAlert(exception);
            else
                AddDesktopAlert(new DesktopAlertParameters { Header = "Error", Content = exception.Message, DesktopAlertStyle = _errorStyle });
        }

        /// <summary>
        /// The icon string is bound through the StringToGlyphConverter resource into a 48-point
        /// TextBlock, which becomes the alert's icon. FindResource throws if either resource is
        /// missing.
        /// </summary>
        public void AddDesktopAlert(string header, object content, string icon = "", System.Windows.Input.ICommand command = null)
        {
            var style = Application.Current.FindResource("CustomRadDesktopAlertTextBlockStyle") as Style;
            var converter = Application.Current.FindResource("StringToGlyphConverter") as IValueConverter;
            var binding = new Binding
            {
                Source = icon,
                Converter = converter
            };
            var textBlock = new TextBlock
            {
                FontSize = 48,
                Style = style
            };
            textBlock.SetBinding(TextBlock.TextProperty, binding);
            AddDesktopAlert(new DesktopAlertParameters
            {
                Header = header,
                Content = content,
                Command = command,
                Icon = textBlock,
                IconMargin = new Thickness(10, 0, 20, 0)
            });
        }

        private void AddDesktopAlert(DesktopAlertParameters parameters)
        {
            // Alerts requested before PositionChanged has created a manager are not queued.
            if (_manager == null)
            {
                _logger.Warning("DesktopAlertManager is missing or invalid.");
                return;
            }
            _manager.ShowAlert(parameters, true);
        }
    }
}
