/*
 * Defines lookup commands named after an area code that check their input but do no database work.
 * Execute accepts only a child input whose parent output is one of two types, then completes at
 * once. Two subclasses fix the area code.
 */
using System;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure;

namespace RallaRex.Customer.Torvono
{
    public abstract class PinionCommand : ISqlCommand
    {
        private readonly string _areaName;

        protected PinionCommand(string areaName)
        {
            _areaName = areaName;
        }

        /// <summary>
        /// For example, Loop1PinionCommand yields "OP1010 Pinion Lookup".
        /// </summary>
        public string Name => $"{_areaName} Pinion Lookup";

        public Task Execute(object obj)
        {
            if (!(obj is ChildrenInput input))
            {
                throw new ArgumentOutOfRangeException(nameof(obj));
            }

            // A null parent output matches neither type pattern and throws.
            switch (input.ParentOutput)
            {
                case WriteData _:
                case BuildDirection _:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(input.ParentOutput));
            }

            return Task.CompletedTask;
        }
    }

    public class Loop1PinionCommand : PinionCommand
    {
        public Loop1PinionCommand() : base("OP1010")
        {
            
        }
    }

    public class Loop2PinionCommand : PinionCommand
    {
        public Loop2PinionCommand() : base("OP2010")
        {
            
        }
    }
}
