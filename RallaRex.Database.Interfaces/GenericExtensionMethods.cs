/*
 * Copies each Dapper parameter into the transaction: for every parameter name, one entry is
 * created with the given type and gets that parameter's value. An empty parameter set creates no
 * entries.
 */
using Dapper;
using RallaRex.Interfaces.Enums;
using RallaRex.Interfaces.Models;

namespace RallaRex.Database.Interfaces
{
    public static class GenericExtensionMethods
    {
        public static void AddParameters(this InnerTransaction transaction, TransactionType type, DynamicParameters parameters)
        {
            foreach (var name in parameters.ParameterNames)
            {
                var tran = transaction.CreateTransaction(name, type);

                tran.Value = parameters.Get<object>(name);
            }
        }
    }
}
