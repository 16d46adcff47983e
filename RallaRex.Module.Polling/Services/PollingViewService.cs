/*
 * Sends workflow start, stop and clear commands to the polling hub and routes per-workflow
 * statistics to registered view entities. Entities are stored by Identifier. On each connection
 * change the service subscribes to the hub's WorkflowStats batches and flattens them. It moves
 * each item to the main-thread scheduler and updates the entity whose Identifier matches the
 * item's WorkflowGuid. Stats for unregistered workflows are dropped.
 */
using RallaRex.Interfaces;
using RallaRex.Interfaces.Models;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using RallaRex.Polling.Interfaces;

namespace RallaRex.Module.Polling.Services
{
    public class PollingViewService : IPollingViewService
    {
        /// <summary>
        /// Holds at most one entity per Identifier, the most recently registered instance.
        /// </summary>
        private readonly Dictionary<string, IPollingViewEntity> _dictionary = new Dictionary<string, IPollingViewEntity>();
        private readonly IHubClient _hubClient;

        public PollingViewService(IHubClient hubClient)
        {
            _hubClient = hubClient ?? throw new ArgumentNullException("hubClient");

            _hubClient.ConnectionChangingEventHandler += ConnectionChangingEventHandler;
        }

        private void ConnectionChangingEventHandler(object sender, EventArgs e)
        {
            // A fresh subscription is added on every connection change, and earlier subscriptions
            // are not disposed here.
            _hubClient
                .CreateHubProxy<IEnumerable<PollingStatsEntity>>("PollingHub", "WorkflowStats")
                .SelectMany(x => x)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(x =>
                {
                    // The dictionary lookup and UpdateStats run on the main-thread scheduler
                    // because of the ObserveOn above.
                    if (_dictionary.TryGetValue(x.WorkflowGuid, out var viewEntity))
                    {
                        viewEntity.UpdateStats(x);
                    }
                });
        }

        public Task StartWorkflowAsync(string workflowGuid)
        {
            return _hubClient.InvokeAsync("PollingHub", "StartWorkflow", new object[] { workflowGuid });
        }

        public Task StopWorkflowAsync(string workflowGuid)
        {
            return _hubClient.InvokeAsync("PollingHub", "StopWorkflow", new object[] { workflowGuid });
        }

        public Task ClearWorkflowAsync(string workflowGuid)
        {
            return _hubClient.InvokeAsync("PollingHub", "ClearWorkflow", new object[] { workflowGuid });
        }

        public void Register(IPollingViewEntity obj)
        {
            // Registering the same instance again changes nothing. A different instance with an
            // existing Identifier replaces the stored one.
            if (_dictionary.TryGetValue(obj.Identifier, out var value))
            {
                if (obj != value)
                {
                    _dictionary[obj.Identifier] = obj;
                }
            }
            else
            {
                _dictionary.Add(obj.Identifier, obj);
            }
        }
    }
}
