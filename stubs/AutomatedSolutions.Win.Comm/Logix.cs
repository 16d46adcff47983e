// Stand-in for the ASComm Allen-Bradley Logix types (AutomatedSolutions.Win.Comm.AB.Logix and .Net), plain: a
// device addressed by its route path, with items typed by TagType.
namespace AutomatedSolutions.Win.Comm.AB.Logix
{
    /// <summary>
    /// Stored as integers in saved workflow JSON: keep the order.
    /// </summary>
    public enum Model
    {
        ControlLogix
    }

    /// <summary>
    /// Stored as integers in saved workflow JSON: keep the order.
    /// </summary>
    public enum TagType
    {
        ASCII,
        AsciiString,
        B,
        Bit,
        Bool,
        DINT,
        DWord,
        Dint,
        F4,
        Float,
        I2,
        I4,
        Integer,
        SINT,
        STRING,
        Short,
        SmartString,
        String,
        TCPStr
    }

    public class Device : Comm.Device
    {
        /// <param name="routePath">"ip, 1, slot"; devices on one route share their tag values.</param>
        public Device(string routePath, Model model, int timeoutConnect, int timeoutTransaction)
            : base(routePath)
        {
        }

        public bool Simulate { get; set; }
    }

    public class Item : Comm.Item
    {
        public TagType HWTagType { get; set; }

        internal override object DefaultValue
        {
            get
            {
                switch (this.HWTagType)
                {
                    case TagType.B:
                    case TagType.Bit:
                    case TagType.Bool:
                        return false;
                    case TagType.F4:
                    case TagType.Float:
                        return 0f;
                    case TagType.ASCII:
                    case TagType.AsciiString:
                    case TagType.STRING:
                    case TagType.SmartString:
                    case TagType.String:
                    case TagType.TCPStr:
                        return "";
                    default:
                        return 0;
                }
            }
        }
    }
}

namespace AutomatedSolutions.Win.Comm.AB.Logix.Net
{
    public class Channel : Comm.Channel
    {
        public string Description { get; set; }

        public bool NotifyOnRemoteDisconnect { get; set; }
    }
}
