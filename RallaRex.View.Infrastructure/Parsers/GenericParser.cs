/*
 * Trims control characters from both ends of received text. Any two GenericParsers compare equal
 * and hash alike, because equality rests only on the fixed Name.
 */
using RallaRex.Interfaces;

namespace RallaRex.View.Infrastructure.Parsers
{
    public class GenericParser : IParser
    {
        /// <summary>
        /// The received text without leading or trailing control characters (e.g. CR/LF, GS).
        /// </summary>
        public string Parse(string str)
        {
            int start = 0;
            // For STX, A, B, C, CR, LF, start ends at 1 and end at 4, giving ABC. Text made only
            // of control characters gives an empty string.
            int end = str.Length;
            while (start < end && char.IsControl(str[start])) start++;
            while (end > start && char.IsControl(str[end - 1])) end--;
            return str.Substring(start, end - start);
        }

        public string Name { get; } = "Generic";

        protected bool Equals(GenericParser other)
        {
            return string.Equals(Name, other.Name);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return obj.GetType() == GetType() && Equals((GenericParser) obj);
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }
    }
}
