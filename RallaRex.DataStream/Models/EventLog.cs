/*
 * Holds one event log row, mapped by column name from the event log query and shown newest first.
 */
using System;

namespace RallaRex.DataStream.Models
{
  public class EventLog
  {
    public DateTime EventTimestamp { get; set; }

    public string CallingProcedure { get; set; }

    public string EventProcedure { get; set; }

    public int EventNumber { get; set; }

    public int EventSeverity { get; set; }

    public string EventMessage { get; set; }
  }
}
