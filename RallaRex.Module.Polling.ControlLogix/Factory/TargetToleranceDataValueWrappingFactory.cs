/*
 * Wraps a TargetToleranceDataValueEntity in a TargetToleranceDataValueViewModel. The view model
 * gets both services and one save-capable data access for numeric standard characteristics; no
 * text access is involved. Its ChildOf key matches the ParentToo of
 * TargetToleranceDataWrappingFactory.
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
    public class TargetToleranceDataValueWrappingFactory : BaseViewWrappingFactory<TargetToleranceDataValueEntity, TargetToleranceDataValueViewModel>
    {
        private readonly ICopyPasteService _copyPasteService;
        private readonly IPollingViewService _workflowService;
        /// <summary>
        /// Numeric characteristic access, forwarded unchanged to every view model this factory
        /// makes.
        /// </summary>
        private readonly ISimpleSaveDataAccess<NumericStdChar> _dataAccess;

        public TargetToleranceDataValueWrappingFactory(ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            ISimpleSaveDataAccess<NumericStdChar> dataAccess)
        {
            _copyPasteService = copyPasteService;
            _workflowService = workflowService;
            _dataAccess = dataAccess;
        }

        public override string Name =>  "Target Tolerance Data Value";
        public override IEnumerable<string> ChildOf => new[] {"ControlLogixTargetToleranceDataWorkflows"};
        /// <summary>
        /// Empty, so this factory has no children of its own and never calls a resolver.
        /// </summary>
        public override IEnumerable<string> ParentToo => new string[] {};

        /// <summary>
        /// Returns a new view model each call. The factory does not interpret
        /// generateNewIdentifier.
        /// </summary>
        protected override TargetToleranceDataValueViewModel CreateWrapper(TargetToleranceDataValueEntity obj, bool generateNewIdentifier)
        {
            return new TargetToleranceDataValueViewModel(_copyPasteService, _workflowService, _dataAccess, obj, generateNewIdentifier);
        }
    }
}
