/*
 * Wraps an ExecuteSqlCommandValueEntity in an ExecuteSqlCommandValueViewModel, passing only the
 * copy-paste service and the polling view service. The factory needs no data access or resolver.
 * Its single ChildOf key is the string ExecuteSqlCommandWrappingFactory returns as ParentToo.
 */
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.Polling.Infrastructure;
using RallaRex.View.Interfaces;
using System.Collections.Generic;
using RallaRex.Module.Polling.ControlLogix.ViewModels;

namespace RallaRex.Module.Polling.ControlLogix.Factory
{
    public class ExecuteSqlCommandValueWrappingFactory : BaseViewWrappingFactory<ExecuteSqlCommandValueEntity, ExecuteSqlCommandValueViewModel>
    {
        private readonly ICopyPasteService _copyPasteService;
        private readonly IPollingViewService _workflowService;

        public ExecuteSqlCommandValueWrappingFactory(ICopyPasteService copyPasteService,
            IPollingViewService workflowService)
        {
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
        }

        public override string Name =>  "Execute SQL Command Value";
        public override IEnumerable<string> ChildOf => new[] {"ControlLogixExecuteSqlCommandWorkflows"};
        /// <summary>
        /// Empty, so this factory offers no key for further entries beneath it.
        /// </summary>
        public override IEnumerable<string> ParentToo => new string[] {};

        /// <summary>
        /// Builds a new view model on every call. generateNewIdentifier is forwarded without being
        /// read here.
        /// </summary>
        protected override ExecuteSqlCommandValueViewModel CreateWrapper(ExecuteSqlCommandValueEntity obj, bool generateNewIdentifier)
        {
            return new ExecuteSqlCommandValueViewModel(_copyPasteService, _workflowService, obj, generateNewIdentifier);
        }
    }
}
