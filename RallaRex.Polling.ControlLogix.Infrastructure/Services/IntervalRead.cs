/*
 * Pairs a tag identifier with a value read for it. The constructor rejects a blank identifier or a
 * null value, and ToString returns the identifier.
 */
namespace RallaRex.Polling.ControlLogix.Infrastructure.Services
{
    using System;

    /// <summary>
    /// As a struct, default(IntervalRead) skips the constructor checks and leaves both properties
    /// null.
    /// </summary>
    public struct IntervalRead
    {
        public IntervalRead( string tagIdentifier, object tagValue )
        {
            if (String.IsNullOrWhiteSpace(tagIdentifier))
            {
                throw new ArgumentNullException("tagIdentifier");
            }

            this.TagIdentifier = tagIdentifier;
            // The value check runs after the identifier is set, but the throw abandons the whole
            // construction.
            this.TagValue      = tagValue ?? throw new ArgumentNullException( "tagValue" );
        }

        public String TagIdentifier { get; }

        public object TagValue { get; }

        public override string ToString( )
        {
            return this.TagIdentifier;
        }
    }
}
