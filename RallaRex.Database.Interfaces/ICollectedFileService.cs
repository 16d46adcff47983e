/*
 * Declares one asynchronous call that takes identifying strings plus a byte array and returns a
 * StoredProcedureResult.
 */
#region

using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Model;

#endregion

namespace RallaRex.Database.Interfaces
{
    public interface ICollectedFileService
    {
        Task<StoredProcedureResult> Execute(string serialNumber, string partNumber, string fileType, string fileExt,
            byte[] image);
    }
}
