/*
 * Immutable description of a report: its name, display name, description, report Type and viewer
 * zoom mode. The constructor rejects null, empty or whitespace strings and a null type, each with
 * ArgumentNullException.
 */
using System;
using Telerik.ReportViewer.Wpf;

namespace RallaRex.Module.Reporting
{
	public class ReportInfo
	{
		public ReportInfo(string name, string displayName, string description, Type reportType, ZoomMode zoomMode)
		{
			if (string.IsNullOrWhiteSpace(name))
			{
				throw new ArgumentNullException(nameof(name));
			}

			if (string.IsNullOrWhiteSpace(displayName))
			{
				throw new ArgumentNullException(nameof(displayName));
			}

			if (string.IsNullOrWhiteSpace(description))
			{
				throw new ArgumentNullException(nameof(description));
			}

			Name = name;
			DisplayName = displayName;
			Description = description;
			ReportType = reportType ?? throw new ArgumentNullException(nameof(reportType));
			ZoomMode = zoomMode;
		}

		public string Name { get; }

		public string DisplayName { get; }

		public string Description { get; }

		/// <summary>
		/// Safe to read, because the constructor guarantees ReportType is not null.
		/// </summary>
		public string AssemblyQualifiedName => ReportType.AssemblyQualifiedName;

		public Type ReportType { get; }

		public ZoomMode ZoomMode { get; }
	}
}
