/*
 * Extracts the text between the first 'T' and the next character with code 29 after it. Two
 * parsers are equal when their Names are equal.
 */
using System;
using RallaRex.Interfaces;

namespace RallaRex.View.Infrastructure.Parsers
{
    public class DelimiterParser : IParser
    {
        public string Parse(string str)
        {
            var firstIndex = str.IndexOf("T", StringComparison.Ordinal);
            var lastIndex = str.IndexOf((char) 29, firstIndex);
            // For "xT123" followed by char 29, firstIndex is 1 and lastIndex is 5, so Substring(2,
            // 3) returns "123".
            return str.Substring(firstIndex + 1, lastIndex - firstIndex - 1);
        }

        public string Name { get; } = "Delimiter";

        protected bool Equals(DelimiterParser other)
        {
            return string.Equals(Name, other.Name);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return obj.GetType() == GetType() && Equals((DelimiterParser) obj);
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }
    }
}
