/*
 * Guards serialized contracts: the numeric values of TransactionType entries, a JSON round trip of
 * ConnectionEntity, the short property name and by-name enum of PollingStatsEntity, and the timing
 * and JSON round trip of Transaction trees.
 */
using System;
using Newtonsoft.Json;
using RallaRex.Interfaces.Enums;
using RallaRex.Interfaces.Models;
using Xunit;

namespace RallaRex.Tests.Foundation
{
    public class InterfacesTests
    {
        [Fact]
        public void StoredTransactionTypeValuesKeepTheirPositions()
        {
            // These numbers are what gets stored, so inserting or reordering enum members would
            // change the meaning of saved values.
            Assert.Equal(13, (int)TransactionType.UnitTest);
            Assert.Equal(14, (int)TransactionType.Internal);
            Assert.Equal(39, (int)TransactionType.WriteDataException);
        }

        [Fact]
        public void ConnectionProfilesSurviveAJsonRoundTrip()
        {
            var saved = new ConnectionEntity(Guid.NewGuid(), "Plant", "sql1", "http://hub1", "sql2", "http://hub2", "Db", "user", "pw", true, true);

            var loaded = JsonConvert.DeserializeObject<ConnectionEntity>(JsonConvert.SerializeObject(saved));

            // Comparing the re-serialized text checks every serialized property, not just the
            // identifier.
            Assert.Equal(JsonConvert.SerializeObject(saved), JsonConvert.SerializeObject(loaded));
            Assert.Equal(saved.Identifier, loaded.Identifier);
        }

        [Fact]
        public void PollingStatusTravelsByName()
        {
            var json = JsonConvert.SerializeObject(new PollingStatsEntity { Status = WorkflowStatusEnum.Started });

            Assert.Contains("\"S\":\"Started\"", json);
            Assert.Equal(WorkflowStatusEnum.Stopped, JsonConvert.DeserializeObject<PollingStatsEntity>("{\"S\":\"Stopped\"}").Status);
        }

        [Fact]
        public void TransactionTreesTimeTheirStepsAndSurviveJson()
        {
            Transaction stopped = null;
            // The third argument is called with a transaction when it stops. After
            // root.StopTransaction, the last transaction it received is root.
            var root = new Transaction("Header", "Root", t => stopped = t);
            root.StartTransaction();
            var child = root.CreateTransaction("Child", TransactionType.Query, 42);
            child.StartTransaction();
            child.StopTransaction();
            root.StopTransaction();

            Assert.Same(root, stopped);
            Assert.NotNull(root.Duration);
            // A whitespace-only path is expected to be rejected with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => root.CreateTransaction(" ", TransactionType.Child));

            // The root is read back as InnerTransaction, and the child's Value is expected back as
            // the long 42, with its Duration unchanged.
            var loaded = JsonConvert.DeserializeObject<InnerTransaction>(JsonConvert.SerializeObject(root));
            var loadedChild = Assert.Single(loaded.Transactions);
            Assert.Equal(("Child", TransactionType.Query, 42L, child.Duration), (loadedChild.Path, loadedChild.Type, loadedChild.Value, loadedChild.Duration));
        }
    }
}
