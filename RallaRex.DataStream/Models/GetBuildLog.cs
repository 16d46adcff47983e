/*
 * Holds one get-build log row, mapped by column name from the get-build query and listed newest
 * first.
 */
using System;

namespace RallaRex.DataStream.Models
{
  public class GetBuildLog
  {
    public DateTime GetBuildTimestamp { get; set; }

    public string AreaName { get; set; }

    public string IdentifierValue { get; set; }

    public string SerialNumber { get; set; }

    public string PartNumber { get; set; }

    public bool OkToBuild { get; set; }

    public int Result { get; set; }

    public string ResultMessage { get; set; }
  }
}
