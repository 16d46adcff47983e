/*
 * Immutable angle/value point whose value is rounded to the given decimals, for example 3.14159 at
 * precision 2 gives 3.14.
 */
using System;

namespace RallaRex.Module.Reporting
{
    public class PolarChartSeries
    {
        public PolarChartSeries(double angle, double value, int precision)
        {
            Angle = angle;
            Value = Math.Round(value, precision);
        }

        public double Angle { get; }

        public double Value { get; }
    }
}
