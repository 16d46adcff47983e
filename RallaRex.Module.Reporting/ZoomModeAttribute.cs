/*
 * Marks a report class with its viewer zoom mode; ReportManager uses Percent when the attribute is
 * absent.
 */
using System;
using Telerik.ReportViewer.Wpf;

namespace RallaRex.Module.Reporting
{
    public class ZoomModeAttribute : Attribute
    {
        public ZoomModeAttribute(ZoomMode zoomMode)
        {
            ZoomMode = zoomMode;
        }

        public ZoomMode ZoomMode { get; }
    }
}
