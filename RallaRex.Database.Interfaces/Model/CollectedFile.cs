/*
 * File record linking a serial number and timestamp to a file type name and raw bytes.
 */
using System;

namespace RallaRex.Database.Interfaces.Model
{
    public class CollectedFile
    {
        public string SerialNumber { get; set; }
        public DateTime FileTimestamp { get; set; }
        public string FileTypeName { get; set; }
        public byte[] FileBinary { get; set; }
    }
}
