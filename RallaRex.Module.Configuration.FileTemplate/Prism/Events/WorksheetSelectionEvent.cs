using Prism.Events;
using RallaRex.Module.Configuration.FileTemplate.Models;

namespace RallaRex.Module.Configuration.FileTemplate.Prism.Events
{
    /// <summary>
    /// An event that's fired when a <see cref="WorksheetSelection"/> has been selected.
    /// </summary>
    public class WorksheetSelectionEvent : PubSubEvent<WorksheetSelection>
    {
    }
}
