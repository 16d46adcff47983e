/*
 * Starts, stops or clears a workflow identified by a GUID string, and registers view entities.
 */
using System.Threading.Tasks;

namespace RallaRex.Polling.Interfaces
{
    public interface IPollingViewService
    {
        Task StartWorkflowAsync(string workflowGuid);
        Task StopWorkflowAsync(string workflowGuid);
        Task ClearWorkflowAsync(string workflowGuid);

        void Register(IPollingViewEntity obj);
    }
}
