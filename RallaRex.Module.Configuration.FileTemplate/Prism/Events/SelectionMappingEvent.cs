using Prism.Events;
using RallaRex.FileManager.Interfaces;

namespace RallaRex.Module.Configuration.FileTemplate.Prism.Events
{
    /// <summary>
    /// An event that's fired when a <see cref="SelectionMapping"/> has been selected.
    /// </summary>
    public class SelectionMappingEvent : PubSubEvent<SelectionMapping>
    {
    }
}
