/*
 * Typed input whose parent output is a WriteData. The constructor only forwards the device, the
 * WriteData and the transaction to the generic base.
 */
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces.Models;
using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;

namespace RallaRex.Polling.ControlLogix.Infrastructure
{
    public class WriteDataChildrenInput : ChildrenInput<WriteData>
    {
        public WriteDataChildrenInput(ILogixDevice logixDevice, WriteData parentOutput, InnerTransaction transaction) :
            base(logixDevice, parentOutput, transaction)
        {
        }
    }
}
