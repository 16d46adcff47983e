/*
 * Settings for one scanner: address, port, an auto-start flag and the parser to use.
 */
using RallaRex.Interfaces;

namespace RallaRex.View.Interfaces.Models
{
  public class ScannerEntity
  {
    public string IpAddress { get; set; }

    public int PortNumber { get; set; }

    public bool AutoStart { get; set; }

    public IParser Parser { get; set; }
  }
}
