using RallaRex.Interfaces;

namespace RallaRex.View.Infrastructure.Parsers
{
    public class SubstringParser : IParser
    {
        /// <summary>
        /// The part of the text from StartIndex, Length characters long (0 = to the end). A start
        /// or length beyond the text throws.
        /// </summary>
        public string Parse(string str)
        {
            return Length == 0 ? str.Substring(StartIndex) : str.Substring(StartIndex, Length);
        }

        public string Name { get; } = "Substring";

        public int StartIndex { get; set; }

        public int Length { get; set; }

        /// <summary>
        /// Equality depends only on Name, so all instances are interchangeable.
        /// </summary>
        protected bool Equals(SubstringParser other)
        {
            return string.Equals(Name, other.Name);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return obj.GetType() == GetType() && Equals((SubstringParser) obj);
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }
    }
}
