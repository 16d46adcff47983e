/*
 * Exposes a response base tag and whether it is global-scoped.
 */
namespace RallaRex.Polling.ControlLogix.Infrastructure.Interfaces
{
    public interface IResponseEntity
    {
        bool GlobalResponseTag { get; set; }
        string ResponseBaseTag { get; set; }
    }
}
