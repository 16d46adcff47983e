/*
 * Builds a HighLowLimitValueViewModel for each HighLowLimitValueEntity and gives it the copy-paste
 * service, the polling view service, a numeric save access and a save access for
 * HighLowLimitMinimal records. Its ChildOf key "ControlLogixHighLowLimitWorkflows" is the key
 * HighLowLimitWrappingFactory passes to its resolver. Its ParentToo is empty, so it offers no
 * children.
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
    public class HighLowLimitValueWrappingFactory : BaseViewWrappingFactory<HighLowLimitValueEntity, ViewModels.HighLowLimitValueViewModel>
    {
        private readonly ICopyPasteService _copyPasteService;
        private readonly IPollingViewService _workflowService;
        private readonly ISimpleSaveDataAccess<NumericStdChar> _numericStdCharDataAccess;
        /// <summary>
        /// The second save access is typed to HighLowLimitMinimal rather than TextStdChar, unlike
        /// the defining and previously stored value factories.
        /// </summary>
        private readonly ISimpleSaveDataAccess<HighLowLimitMinimal> _highLowLimitDataAccess;

        public HighLowLimitValueWrappingFactory(ICopyPasteService copyPasteService,
                                                IPollingViewService workflowService,
                                                ISimpleSaveDataAccess<NumericStdChar> numericStdCharDataAccess,
                                                ISimpleSaveDataAccess<HighLowLimitMinimal> highLowLimitDataAccess)
        {
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _numericStdCharDataAccess = numericStdCharDataAccess;
            _highLowLimitDataAccess = highLowLimitDataAccess;
        }

        public override string Name =>  "High / Low Limit Value";
        public override IEnumerable<string> ChildOf => new[] { "ControlLogixHighLowLimitWorkflows" };
        /// <summary>
        /// An empty ParentToo means this factory keeps no resolver and builds no child list.
        /// </summary>
        public override IEnumerable<string> ParentToo => new string[] { };
        protected override ViewModels.HighLowLimitValueViewModel CreateWrapper(HighLowLimitValueEntity obj, bool generateNewIdentifier)
        {
            // Only the entity and the identifier flag change from call to call; the four services
            // are the same instances each time.
            return new ViewModels.HighLowLimitValueViewModel(_copyPasteService, _workflowService, _numericStdCharDataAccess, _highLowLimitDataAccess, obj, generateNewIdentifier);
        }
    }
}
