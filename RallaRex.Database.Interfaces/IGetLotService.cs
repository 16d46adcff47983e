/*
 * Declares one asynchronous lookup by area name and part number inside an InnerTransaction, which
 * returns a StoredProcedureResult paired with a GetLot.
 */
#region

using System;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces.Models;

#endregion

namespace RallaRex.Database.Interfaces
{
    public interface IGetLotService
    {
        Task<Tuple<StoredProcedureResult, GetLot>> Execute(string areaName, string partNumber, InnerTransaction transaction);
    }
}
