/*
 * Declares one asynchronous call that takes area name, serial number, part number and an arbitrary
 * object.
 */
#region

using System.Threading.Tasks;

#endregion

namespace RallaRex.Database.Interfaces
{
    public interface IJsonDataPersistenceStreamService
    {
        Task Execute(string areaName, string serialNumber, string partNumber, object obj);
    }
}
