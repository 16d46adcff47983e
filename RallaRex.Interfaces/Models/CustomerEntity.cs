/*
 * Holds one settable customer Guid and nothing else.
 */
using System;

namespace RallaRex.Interfaces.Models
{
    public class CustomerEntity
    {
        public Guid CustomerGuid { get; set; }
    }
}
