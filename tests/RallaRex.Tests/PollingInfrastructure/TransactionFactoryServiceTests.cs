/*
 * Tests that TransactionFactoryService, given a logger, a hub client and data access, stores and
 * sends to the hub only the transaction created with a true third argument, once it is stopped.
 * Recorder is a DispatchProxy that records each call made on an interface, so the test can read
 * the SQL text and hub arguments the service produced.
 */
namespace RallaRex.Tests.PollingInfrastructure
{
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Threading.Tasks;
    using RallaRex.Database.Interfaces;
    using RallaRex.Interfaces;
    using RallaRex.Interfaces.Models;
    using RallaRex.Polling.Infrastructure;
    using RallaRex.Tests.PollingControlLogix;
    using Xunit;

    /// <summary>
    /// Records the calls made on an interface the polling service hands in (SQL Server, hub).
    /// </summary>
    public class Recorder : DispatchProxy
    {
        /// <summary>
        /// A concurrent queue, so calls can be recorded and read from different threads.
        /// </summary>
        public ConcurrentQueue<(string Method, object[] Args)> Calls { get; } = new ConcurrentQueue<(string, object[])>();

        public static (T Proxy, Recorder Recorder) Create<T>()
        {
            // DispatchProxy.Create builds a class deriving from Recorder that implements T, so the
            // same object is cast back to reach its recorded calls.
            T proxy = DispatchProxy.Create<T, Recorder>();
            return (proxy, (Recorder)(object)proxy);
        }

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            this.Calls.Enqueue((targetMethod.Name, args));
            // Methods returning Task<int> get a completed task with 1; every other method gets
            // null.
            return targetMethod.ReturnType == typeof(Task<int>) ? Task.FromResult(1) : null;
        }
    }

    public class TransactionFactoryServiceTests
    {
        [Fact]
        public async Task StoppedPushedTransaction_IsStoredAndSentToTheHub()
        {
            var (hub, hubCalls) = Recorder.Create<IHubClient>();
            var (data, dataCalls) = Recorder.Create<IGenericDataAccess>();
            using var service = new TransactionFactoryService(LogixPlcServiceTests.Logger, hub, data);

            // A true third argument marks the transaction to be stored and pushed; the false one
            // must produce no call at all.
            Transaction pushed = service.CreateTransaction("127.0.0.1", "DS.Trigger", true);
            pushed.StartTransaction();
            pushed.StopTransaction();
            Transaction kept = service.CreateTransaction("127.0.0.1", "DS.Other", false);
            kept.StartTransaction();
            kept.StopTransaction();
            await LogixPlcServiceTests.Until(() => hubCalls.Calls.Count == 1 && dataCalls.Calls.Count == 1);
            // A further 1.2 s wait, so a late call for the second transaction would show up as a
            // second entry.
            await Task.Delay(1200);

            var (method, args) = Assert.Single(dataCalls.Calls);
            Assert.StartsWith("INSERT INTO dbo.TransactionLog", (string)args[0]);
            // The parameter object is read by reflection, so any type with a Path property passes.
            Assert.Equal("DS.Trigger", args[1].GetType().GetProperty("Path").GetValue(args[1]));
            var invoke = Assert.Single(hubCalls.Calls).Args;
            Assert.Equal(new object[] { "PollingHub", "Transaction" }, invoke.Take(2));
            // The hub call's arguments are the hub name, the method name and a params array whose
            // first element is a batch holding the pushed transaction instance itself.
            Assert.Same(pushed, Assert.Single((IEnumerable<Transaction>)((object[])invoke[2])[0]));
        }
    }
}
