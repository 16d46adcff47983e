/*
 * Declares the single entry point that switches to a chosen connection.
 */
using RallaRex.Module.Connection.ViewModels;

namespace RallaRex.Module.Connection
{
    public interface IEstablishDbConnectionService
    {
        void EstablishConnection(ConnectionEntityViewModel connection);
    }
}
