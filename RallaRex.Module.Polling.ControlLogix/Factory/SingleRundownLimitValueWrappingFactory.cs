/*
 * Builds a SingleRundownLimitValueViewModel for each SingleRundownLimitValueEntity, supplying the
 * copy-paste service, the polling view service, a numeric save access and a RundownLimitMinimal
 * save access. Its key "ControlLogixSingleRundownLimitWorkflows" is the one
 * SingleRundownLimitWrappingFactory resolves. That key differs from the array variant's key, so
 * the two value factories appear under different parents.
 */
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Database.Interfaces.Model.Process;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Infrastructure;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using System.Collections.Generic;

namespace RallaRex.Module.Polling.ControlLogix.Factory
{
    public class SingleRundownLimitValueWrappingFactory : BaseViewWrappingFactory<SingleRundownLimitValueEntity, ViewModels.SingleRundownLimitValueViewModel>
    {
        private readonly ICopyPasteService _copyPasteService;
        private readonly IPollingViewService _workflowService;
        private readonly ISimpleSaveDataAccess<NumericStdChar> _dataAccess;
        /// <summary>
        /// This uses the same RundownLimitMinimal access type as RundownLimitValueWrappingFactory;
        /// the two factories differ in entity, view model and key.
        /// </summary>
        private readonly ISimpleSaveDataAccess<RundownLimitMinimal> _rundownDataAccess;

        public SingleRundownLimitValueWrappingFactory(ICopyPasteService copyPasteService,
                                                      IPollingViewService workflowService,
                                                      ISimpleSaveDataAccess<NumericStdChar> dataAccess,
                                                      ISimpleSaveDataAccess<RundownLimitMinimal> rundownDataAccess)
        {
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _dataAccess = dataAccess;
            _rundownDataAccess = rundownDataAccess;
        }

        /// <summary>
        /// The "(Single)" suffix keeps this name apart from the "(Array)" value factory.
        /// </summary>
        public override string Name => "Rundown Limit Value (Single)";
        public override IEnumerable<string> ChildOf => new[] { "ControlLogixSingleRundownLimitWorkflows" };
        public override IEnumerable<string> ParentToo => new string[] { };
        protected override ViewModels.SingleRundownLimitValueViewModel CreateWrapper(SingleRundownLimitValueEntity obj, bool generateNewIdentifier)
        {
            // The services go to the view model in constructor order, followed by the entity and
            // the identifier flag.
            return new ViewModels.SingleRundownLimitValueViewModel(_copyPasteService, _workflowService, _dataAccess, _rundownDataAccess, obj, generateNewIdentifier);
        }
    }
}
