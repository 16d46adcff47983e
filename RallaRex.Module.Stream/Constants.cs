/*
 * Shared string constants for the buffer area and blank serial numbers.
 */
namespace RallaRex.Module.Stream
{
    public class Constants
    {
        public const string BufferAreaName = "DS_BUFFER";

        public const string EmptySerialNumber = "EMPTY";
    }
}
