/*
 * Wraps a SecondaryDataValueEntity in a SecondaryDataValueViewModel. The view model gets both
 * services and one save-capable data access for text standard characteristics; this factory takes
 * no numeric access. Its ChildOf key is the string SecondaryDataWrappingFactory returns as
 * ParentToo.
 */
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.Polling.Infrastructure;
using RallaRex.View.Interfaces;
using System.Collections.Generic;
using RallaRex.Module.Polling.ControlLogix.ViewModels;

namespace RallaRex.Module.Polling.ControlLogix.Factory
{
    public class SecondaryDataValueWrappingFactory : BaseViewWrappingFactory<SecondaryDataValueEntity, SecondaryDataValueViewModel>
    {
        private readonly ICopyPasteService _copyPasteService;
        private readonly IPollingViewService _workflowService;
        /// <summary>
        /// The only data access here, covering text characteristics. It is forwarded to each view
        /// model and not used by the factory.
        /// </summary>
        private readonly ISimpleSaveDataAccess<TextStdChar> _dataAccess;

        public SecondaryDataValueWrappingFactory(ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            ISimpleSaveDataAccess<TextStdChar> dataAccess)
        {
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _dataAccess = dataAccess;
        }

        public override string Name =>  "Secondary Data Value";
        public override IEnumerable<string> ChildOf => new[] {"ControlLogixSecondaryDataWorkflows"};
        /// <summary>
        /// Empty, so nothing is registered beneath this factory.
        /// </summary>
        public override IEnumerable<string> ParentToo => new string[] {};

        /// <summary>
        /// No caching or lookup: each call yields a new view model. generateNewIdentifier is not
        /// read here.
        /// </summary>
        protected override SecondaryDataValueViewModel CreateWrapper(SecondaryDataValueEntity obj, bool generateNewIdentifier)
        {
            return new SecondaryDataValueViewModel(_copyPasteService, _workflowService, _dataAccess, obj, generateNewIdentifier);
        }
    }
}
