/*
 * Pins three behaviours of the shared database models: how stored-procedure result codes are
 * adjusted, how the overall status character is chosen, and how procedure parameters become child
 * transactions.
 */
using System.Linq;
using Dapper;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces.Enums;
using RallaRex.Interfaces.Models;
using Xunit;

namespace RallaRex.Tests.Foundation
{
    public class DatabaseInterfacesTests
    {
        [Fact]
        public void ProcedureCodesFrom50370AreTakenDownBy50000()
        {
            // 50370 is the threshold: 50371 becomes 371 and 50370 becomes 370, while 50369 is
            // returned unchanged.
            Assert.Equal(371, new StoredProcedureResult(50371, "m").Result);
            Assert.Equal(370, new StoredProcedureResult(50370, "m").Result);
            Assert.Equal(50369, new StoredProcedureResult(50369, "m").Result);
        }

        [Fact]
        public void OverallStatusIsAcceptRejectOrInProcess()
        {
            // Whenever the second flag is true the status is 'X'. Otherwise the first flag picks
            // 'A' (true) or 'I' (false).
            Assert.Equal(new[] { 'A', 'X', 'X', 'I' },
                new[] { (true, false), (true, true), (false, true), (false, false) }.Select(s => (char)WriteData.SetOverallStatus(s.Item1, s.Item2)));
        }

        [Fact]
        public void EachProcedureParameterBecomesAChildTransaction()
        {
            var parameters = new DynamicParameters();
            parameters.Add("@Id", 7);
            parameters.Add("@Name", "press");
            var root = InnerTransaction.TestingDefault();

            root.AddParameters(TransactionType.SpInput, parameters);

            // The '@' is absent from each Path, because DynamicParameters keeps names without it.
            Assert.Equal(new[] { ("Id", (object)7), ("Name", (object)"press") }, root.Transactions.Select(t => (t.Path, t.Value)));
            Assert.All(root.Transactions, t => Assert.Equal(TransactionType.SpInput, t.Type));
        }
    }
}
