/*
 * Converts a decimal value into its fraction of the way from a low limit to a high limit, as a
 * double for gradient use.
 */
using System;

namespace RallaRex.View.Infrastructure
{
    /// <summary>
    /// Service to handle gradients.
    /// </summary>
    public static class GradientService
    {
        /// <summary>
        /// Gradient percentage calculation.
        /// </summary>
        /// <param name="highLimit">The high limit.</param>
        /// <param name="lowLimit">The low limit.</param>
        /// <param name="numericValue">The numeric value.</param>
        /// <returns></returns>
        public static double Percentage(decimal highLimit, decimal lowLimit, decimal numericValue)
        {
            // A zero-width range would divide by zero in the final formula, so the value is placed
            // by comparison alone: below the limit gives 0, above it gives 1, and equal to it
            // gives 0.
            if (highLimit - lowLimit == decimal.Zero)
            {
                if (numericValue < lowLimit)
                {
                    return 0.0;
                }

                if (numericValue > highLimit)
                {
                    return 1.0;
                }

                if ((numericValue == lowLimit) &&
                    (numericValue == highLimit))
                {
                    return 0.0;
                }

                return 0.5;
            }

            if (highLimit == numericValue && lowLimit == numericValue)
            {
                return 0.5;
            }

            // Example: with low 0, high 10 and value 2.5 this gives 2.5 × 0.1 = 0.25. Results are
            // not clamped, so a value of 15 gives 1.5. With high below low the scale runs
            // backwards: high 0, low 10 and value 2.5 give 0.75.
            return Convert.ToDouble((numericValue - lowLimit) * (decimal.One / (highLimit - lowLimit)));
        }
    }
}
