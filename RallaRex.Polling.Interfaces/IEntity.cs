/*
 * Declares the common contract for polling entities: an identifier and name, an auto-start flag,
 * nullable read, write and query counters split into total, good and bad, nullable durations,
 * Start/Stop/Clear controls and a workflow status.
 */
using RallaRex.Interfaces.Models;
using RallaRex.Interfaces.Enums;

namespace RallaRex.Polling.Interfaces
{
    public interface IEntity
    {
        string Identifier { get; }
        string Name { get; }

        bool AutoStart { get; }
        int? TotalReads { get; }
        int? TotalWrites { get; }
        int? TotalQueries { get; }
        int? GoodReads { get; }
        int? GoodWrites { get; }
        int? GoodQueries { get; }
        int? BadReads { get; }
        int? BadWrites { get; }
        int? BadQueries { get; }

        double? ReadDuration { get; }
        double? WriteDuration { get; }
        double? QueryDuration { get; }

        void Start();
        void Stop();
        void Clear();

        WorkflowStatusEnum Status { get; }
    }
}
