/*
 * Declares one asynchronous call that takes a part type id and an InnerTransaction. It returns a
 * StoredProcedureResult paired with DefiningValue items in a tuple.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Database.Interfaces.Model.GetBuild;
using RallaRex.Interfaces.Models;

#endregion

namespace RallaRex.Database.Interfaces
{
    public interface IDefiningService
    {
        Task<Tuple<StoredProcedureResult, IEnumerable<DefiningValue>>> Execute(short partTypeId, InnerTransaction transaction);
    }
}
