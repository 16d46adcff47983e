/*
 * Defines lookup commands named after an area code that only check their input. Execute requires a
 * child input whose parent output is one of two accepted types, then returns a completed task. Two
 * subclasses supply the area codes.
 */
using System;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure;

namespace RallaRex.Customer.Torvono
{
    public abstract class RingGearCommand : ISqlCommand
    {
        private readonly string _areaName;

        protected RingGearCommand(string areaName)
        {
            _areaName = areaName;
        }

        /// <summary>
        /// For example, Loop2RingGearCommand yields "OP2020 Ring Gear Lookup".
        /// </summary>
        public string Name => $"{_areaName} Ring Gear Lookup";

        public Task Execute(object obj)
        {
            if (!(obj is ChildrenInput input))
            {
                throw new ArgumentOutOfRangeException(nameof(obj));
            }

            switch (input.ParentOutput)
            {
                case WriteData _:
                case BuildDirection _:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(input.ParentOutput));
            }

            // No work is done after the check, so a valid input completes at once.
            return Task.CompletedTask;
        }
    }

    public class Loop1RingGearCommand : RingGearCommand
    {
        public Loop1RingGearCommand() : base("OP1020")
        {
            
        }
    }

    public class Loop2RingGearCommand : RingGearCommand
    {
        public Loop2RingGearCommand() : base("OP2020")
        {
            
        }
    }
}
