/*
 * Holds one write-data log row, mapped by column name from the write-data query.
 */
using System;
using System.ComponentModel;

namespace RallaRex.DataStream.Models
{
  public class WriteDataLog
  {
    public DateTime WriteDataTimestamp { get; set; }

    public string AreaName { get; set; }

    public string SerialNumber { get; set; }

    public string PartNumber { get; set; }

    /// <summary>
    /// Hidden from grids that honor BrowsableAttribute, so the char form shows instead.
    /// </summary>
    [Browsable(false)]
    public byte OverallStatus { get; set; }

    /// <summary>
    /// Convert.ToChar keeps the code point, so 65 becomes 'A'.
    /// </summary>
    public char OverallStatusChar { get { return Convert.ToChar(OverallStatus); } }

    public int Result { get; set; }

    public string ResultMessage { get; set; }
  }
}
