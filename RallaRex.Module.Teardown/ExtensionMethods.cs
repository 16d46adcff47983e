namespace RallaRex.Module.Teardown
{
    /// <summary>
    /// Provides extension methods that are scoped to the Teardown module.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Returns a string representation of the integer with an ordinal suffix appended.
        /// </summary>
        /// <param name="number">Adorns this integer with an english ordinal suffix appropriate for its numeric value.</param>
        /// <returns>String representation of this number appended with ordinal suffix.</returns>
        public static string Ordinal(this int number)
        {
            // Use the string representation of this number as the base.
            var output = number.ToString();

            // In the ranges of 11 to 13, the result is always th.
            number %= 100;
            // Reduce to the last two digits first, so 111 through 113 also take "th". 112 gives 12
            // and so returns "112th".
            if (number >= 11 && number <= 13)
                return output + "th";

            // Otherwise, look at the final digit to determine the suffix.
            switch (number % 10)
            {
                // Negative input keeps a negative remainder, so -1 falls to default and yields
                // "-1th" rather than "-1st".
                case 1:
                    return output + "st";
                case 2:
                    return output + "nd";
                case 3:
                    return output + "rd";
                default:
                    return output + "th";
            }
        }
    }
}
