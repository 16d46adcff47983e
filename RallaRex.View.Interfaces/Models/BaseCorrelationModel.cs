/*
 * Base model carrying a cycle timestamp; the display metadata orders it first, but data-contract
 * serialization leaves it out.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace RallaRex.View.Interfaces.Models
{
  public abstract class BaseCorrelationModel
  {
    [IgnoreDataMember]
    [Display(Name = "CYCLE_TIMESTAMP", Order = 0)]
    public DateTime CycleTimestamp { get; set; }
  }
}
