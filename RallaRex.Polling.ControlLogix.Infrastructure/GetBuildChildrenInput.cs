/*
 * Fixes the parent output type to BuildDirection, so reading ParentOutput yields a BuildDirection
 * without a cast at the call site.
 */
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces.Models;
using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;

namespace RallaRex.Polling.ControlLogix.Infrastructure
{
    public class GetBuildChildrenInput : ChildrenInput<BuildDirection>
    {
        public GetBuildChildrenInput(ILogixDevice logixDevice, BuildDirection parentOutput,
            InnerTransaction transaction) :
            base(logixDevice, parentOutput, transaction)
        {
        }
    }
}
