/*
 * Turns numeric or status values into cell fill colors for reports. Numeric functions get a
 * fraction from GradientService.Percentage for the value against a high and low limit.
 * GradientColor then blends the two WPF gradient stops around that fraction and copies the result
 * into a System.Drawing color. Fractions at or beyond 0 and 1 take the end colors. Each function
 * builds its own stop list, which decides how much of the range each color covers, while the
 * status functions map single-letter codes straight to fixed colors.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Media;
using RallaRex.View.Infrastructure;
using Telerik.Reporting.Expressions;

namespace RallaRex.Module.Reporting
{
	/// <summary>
	/// Functions exposed to Telerik Reporting expressions under the RallaRex namespace; each
	/// returns a System.Drawing.Color for a cell fill.
	/// </summary>
	public static class ReportFunctions
	{
		/// <summary>
		/// Yellow sits at 0.90, so fractions below 0.9 blend from red toward yellow and only the
		/// top tenth turns green. The double is converted to decimal first, which throws for NaN or
		/// values outside decimal's range.
		/// </summary>
		[Function(Namespace = "RallaRex", Category = "Custom", Name = "FtqFill", Description = "Adds Ftq Fill")]
		public static System.Drawing.Color FtqFill(int highLimit, int lowLimit, double value)
		{
			var percentage = GradientService.Percentage(highLimit, lowLimit, Convert.ToDecimal(value));

			var colorStops = new GradientStopCollection
			{
				new GradientStop(Colors.IndianRed, 0),
				new GradientStop(Colors.LightYellow, 0.90),
				new GradientStop(Colors.LightGreen, 1)
			};

			// sort ascending
			var stopsSorted = colorStops.OrderBy(x => x.Offset).ToList();

			return GradientColor(percentage, stopsSorted);
		}
		
		/// <summary>
		/// Uses the same stops and conversion as FtqFill, so equal inputs give equal colors.
		/// </summary>
		[Function(Namespace = "RallaRex", Category = "Custom", Name = "OeeFill", Description = "Adds Oee Fill")]
		public static System.Drawing.Color OeeFill(int highLimit, int lowLimit, double value)
		{
			var percentage = GradientService.Percentage(highLimit, lowLimit, Convert.ToDecimal(value));

			var colorStops = new GradientStopCollection
			{
				new GradientStop(Colors.IndianRed, 0),
				new GradientStop(Colors.LightYellow, 0.90),
				new GradientStop(Colors.LightGreen, 1)
			};

			// sort ascending
			var stopsSorted = colorStops.OrderBy(x => x.Offset).ToList();

			return GradientColor(percentage, stopsSorted);
		}

		/// <summary>
		/// Yellow sits at 0.25, so the red band is short and most of the range blends from yellow
		/// toward green.
		/// </summary>
		[Function(Namespace = "RallaRex", Category = "Custom", Name = "GradientFill", Description = "Adds Gradient Fill")]
		public static System.Drawing.Color GradientFill(int highLimit, int lowLimit, int value)
		{
			var percentage = GradientService.Percentage(highLimit, lowLimit, value);

			var colorStops = new GradientStopCollection
			{
				new GradientStop(Colors.IndianRed, 0),
				new GradientStop(Colors.LightYellow, 0.25),
				new GradientStop(Colors.LightGreen, 1)
			};

			// sort ascending
			var stopsSorted = colorStops.OrderBy(x => x.Offset).ToList();

			return GradientColor(percentage, stopsSorted);
		}

		/// <summary>
		/// The lower limit is fixed at 0 and the stops are reversed, so low fractions are green and
		/// fractions of 1 or more are red.
		/// </summary>
		[Function(Namespace = "RallaRex", Category = "Custom", Name = "GradientFill", Description = "Adds Gradient Fill")]
		public static System.Drawing.Color GradientFill(int highLimit, int value)
		{
			var percentage = GradientService.Percentage(highLimit, 0, value);

			var colorStops = new GradientStopCollection
			{
				new GradientStop(Colors.LightGreen, 0),
				new GradientStop(Colors.LightYellow, 0.25),
				new GradientStop(Colors.IndianRed, 1)
			};

			// sort ascending
			var stopsSorted = colorStops.OrderBy(x => x.Offset).ToList();

			return GradientColor(percentage, stopsSorted);
		}

		/// <summary>
		/// Uses the same reversed green-to-red stops as the two-argument overload, with an explicit
		/// lower limit and decimal inputs.
		/// </summary>
		[Function(Namespace = "RallaRex", Category = "Custom", Name = "GradientFill", Description = "Adds Gradient Fill")]
		public static System.Drawing.Color ReverseGradientFill(decimal highLimit, decimal lowLimit, decimal value)
		{
			var percentage = GradientService.Percentage(highLimit, lowLimit, value);

			var colorStops = new GradientStopCollection
			{
				new GradientStop(Colors.LightGreen, 0),
				new GradientStop(Colors.LightYellow, 0.25),
				new GradientStop(Colors.IndianRed, 1)
			};

			// sort ascending
			var stopsSorted = colorStops.OrderBy(x => x.Offset).ToList();

			return GradientColor(percentage, stopsSorted);
		}
		
		/// <summary>
		/// Red at both ends and green at 0.5, so a value midway between the limits is green and one
		/// near either limit turns red. A missing limit gives Transparent.
		/// </summary>
		[Function(Namespace = "RallaRex", Category = "Custom", Name = "GradientFill", Description = "Adds Gradient Fill")]
		public static System.Drawing.Color GradientFill(decimal? highLimit, decimal? lowLimit, decimal qualityValue)
		{
			if (highLimit == null || lowLimit == null)
			{
				return System.Drawing.Color.Transparent;
			}

			var percentage = GradientService.Percentage((decimal)highLimit, (decimal)lowLimit, qualityValue);

			var colorStops = new GradientStopCollection
			{
				new GradientStop(Colors.IndianRed, 0),
				new GradientStop(Colors.LightYellow, 0.25),
				new GradientStop(Colors.LightGreen, 0.5),
				new GradientStop(Colors.LightYellow, 0.75),
				new GradientStop(Colors.IndianRed, 1)
			};

			// sort ascending
			var stopsSorted = colorStops.OrderBy(x => x.Offset).ToList();

			return GradientColor(percentage, stopsSorted);
		}

		/// <summary>
		/// Behaves like the decimal overload after parsing the text in the current culture. Null or
		/// unparsable text gives Transparent.
		/// </summary>
		[Function(Namespace = "RallaRex", Category = "Custom", Name = "GradientFill", Description = "Adds Gradient Fill")]
		public static System.Drawing.Color GradientFill(decimal? highLimit, decimal? lowLimit, string qualityValue)
		{
			if (highLimit == null || lowLimit == null)
			{
				return System.Drawing.Color.Transparent;
			}

			if (!decimal.TryParse(qualityValue, out var result))
			{
				return System.Drawing.Color.Transparent;
			}

			var percentage = GradientService.Percentage((decimal)highLimit, (decimal)lowLimit, result);

			var colorStops = new GradientStopCollection
			{
				new GradientStop(Colors.IndianRed, 0),
				new GradientStop(Colors.LightYellow, 0.25),
				new GradientStop(Colors.LightGreen, 0.5),
				new GradientStop(Colors.LightYellow, 0.75),
				new GradientStop(Colors.IndianRed, 1)
			};

			// sort ascending
			var stopsSorted = colorStops.OrderBy(x => x.Offset).ToList();

			return GradientColor(percentage, stopsSorted);
		}

		/// <summary>
		/// Needs the stops sorted ascending, with the first at offset 0 and the last at 1, as every
		/// caller builds them. Otherwise the Last and First searches below can throw.
		/// </summary>
		private static System.Drawing.Color GradientColor(double value, IReadOnlyCollection<GradientStop> stops)
		{
			if (double.IsNaN(value) || double.IsInfinity(value) || value <= 0)
			{
				var zeroEndColor = stops.First().Color;

				return System.Drawing.Color.FromArgb(zeroEndColor.A, zeroEndColor.R, zeroEndColor.G, zeroEndColor.B);
			}

			if (value >= 1)
			{
				var oneEndColor = stops.Last().Color;

				return System.Drawing.Color.FromArgb(oneEndColor.A, oneEndColor.R, oneEndColor.G, oneEndColor.B);
			}

			// The checks above leave 0 < value < 1, so a stop at or below the value and a stop
			// above it always exist. For example, with stops 0, 0.25 and 1 and a value of 0.5,
			// start is 0.25, end is 1, and valueScaled is 0.25 / 0.75 ≈ 0.33. A value exactly on
			// 0.25 gets that stop's color unchanged.
			var startStop = stops.Last(s => s.Offset <= value);
			var endStop = stops.First(s => s.Offset > value);

			var valueScaled = (value - startStop.Offset) / (endStop.Offset - startStop.Offset);

			// Each channel moves part of the way from the start color to the end color, so it
			// stays between the two byte values and the cast cannot overflow. The cast truncates
			// rather than rounds.
			var a = (byte)(((endStop.Color.A - startStop.Color.A) * valueScaled) + startStop.Color.A);
			var r = (byte)(((endStop.Color.R - startStop.Color.R) * valueScaled) + startStop.Color.R);
			var g = (byte)(((endStop.Color.G - startStop.Color.G) * valueScaled) + startStop.Color.G);
			var b = (byte)(((endStop.Color.B - startStop.Color.B) * valueScaled) + startStop.Color.B);

			return System.Drawing.Color.FromArgb(a, r, g, b);
		}

		/// <summary>
		/// Matches exact, case-sensitive codes, and null, lowercase or any other text gives
		/// Transparent.
		/// </summary>
		[Function(Namespace = "RallaRex", Category = "Custom", Name = "StatusFill", Description = "Adds Status Fill")]
		public static System.Drawing.Color StatusFill(string charStatus)
		{
			return charStatus switch
			{
				"A" => System.Drawing.Color.LightGreen,
				"X" => System.Drawing.Color.IndianRed,
				"I" => System.Drawing.Color.LightYellow,
				_ => System.Drawing.Color.Transparent,
			};
		}

		/// <summary>
		/// Follows the same pattern as StatusFill, with its own letter codes.
		/// </summary>
		[Function(Namespace = "RallaRex", Category = "Custom", Name = "EnforcementFill", Description = "Adds Enforcement Fill")]
		public static System.Drawing.Color EnforcementFill(string enforcement)
		{
			return enforcement switch
			{
				"R" => System.Drawing.Color.LightGreen,
				"B" => System.Drawing.Color.IndianRed,
				"O" => System.Drawing.Color.LightYellow,
				_ => System.Drawing.Color.Transparent,
			};
		}
	}
}
