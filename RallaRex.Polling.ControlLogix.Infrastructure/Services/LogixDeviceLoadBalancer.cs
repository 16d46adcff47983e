/*
 * Spreads work for a PLC device across several device instances and throttles handlers that react
 * to tag changes. LoadBalance only rotates devices that were registered through CreateDevice and
 * returns any other device as given. Register sends each item's filtered data changes into a
 * single subject per device. That subject's inner observables are merged with at most
 * MaxConcurrency running at once.
 */
using AutomatedSolutions.Win.Comm;
using RallaRex.Infrastructure;
using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces.Models;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Services
{
    public class LogixDeviceLoadBalancer : ILogixDeviceLoadBalancer, IDisposable
    {
        /// <summary>
        /// Serves both as the number of extra device instances per base device and as the Merge
        /// limit, so at most two handlers run at once per device.
        /// </summary>
        private const byte MaxConcurrency = 2;

        private readonly ILogger _logger;
        private readonly ILogixPlcService _plcService;

        private readonly CompositeDisposable _disposable = new CompositeDisposable();
        private readonly Dictionary<ILogixDevice, Subject<IObservable<ServiceResponse>>> _subjects = new Dictionary<ILogixDevice, Subject<IObservable<ServiceResponse>>>();
        /// <summary>
        /// Keyed by the base device from CreateDevice, so lookups rely on how ILogixDevice compares
        /// for equality.
        /// </summary>
        private readonly Dictionary<ILogixDevice, ConcurrentQueue<ILogixDevice>> _queues = new Dictionary<ILogixDevice, ConcurrentQueue<ILogixDevice>>();

        public LogixDeviceLoadBalancer(ILogger logger, ILogixPlcService plcService)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _plcService = plcService ?? throw new ArgumentNullException(nameof(plcService));
        }

        public ILogixDevice CreateDevice(DeviceEntity deviceEntity)
        {
            if (deviceEntity == null) throw new ArgumentNullException(nameof(deviceEntity));

            // The base device is created with a null second argument. Each queued device gets a
            // fresh GUID string instead, which yields distinct instances for the same entity.
            ILogixDevice baseLogixDevice = _plcService.CreateDevice(deviceEntity, null);

            if (_queues.TryGetValue(baseLogixDevice, out _))
                return baseLogixDevice;

            ConcurrentQueue<ILogixDevice> concurrentQueue = new ConcurrentQueue<ILogixDevice>();

            for (int i = 0; i < MaxConcurrency; i++)
            {
                ILogixDevice logixDevice = _plcService.CreateDevice(deviceEntity, Guid.NewGuid().ToString());

                concurrentQueue.Enqueue(logixDevice);
            }

            _queues.Add(baseLogixDevice, concurrentQueue);
            
            return baseLogixDevice;
        }

        public ILogixDevice LoadBalance(ILogixDevice logixDevice)
        {
            if (logixDevice == null)
                throw new ArgumentNullException(nameof(logixDevice));

            // A device that never passed through CreateDevice has no queue and is returned
            // unchanged. The input is also returned when the queue is empty.
            if (!_queues.TryGetValue(logixDevice, out ConcurrentQueue<ILogixDevice> queue))
                return logixDevice;

            if (!queue.TryDequeue(out ILogixDevice lb_logixDevice))
                return logixDevice;

            // Re-enqueueing the dequeued device gives a round robin: with queued devices A and B,
            // successive calls return A, B, A, B.
            queue.Enqueue(lb_logixDevice);
            
            return lb_logixDevice;
        }

        public IDisposable Register(ILogixDevice logixDevice, Item observableItem, Predicate<object> predicate, Func<object, Task<ServiceResponse>> func)
        {
            if (logixDevice == null)
                throw new ArgumentNullException(nameof(logixDevice));

            if (observableItem == null)
                throw new ArgumentNullException(nameof(observableItem));

            if (predicate == null)
                throw new ArgumentNullException(nameof(predicate));

            if (func == null)
                throw new ArgumentNullException(nameof(func));

            if (!_subjects.TryGetValue(logixDevice, out Subject<IObservable<ServiceResponse>> subject))
            {
                subject = new Subject<IObservable<ServiceResponse>>();
                
                // Merge(MaxConcurrency) subscribes to at most two inner observables at a time and
                // buffers the rest. A handler call starts only when a slot frees.
                subject
                    .Merge(MaxConcurrency)
                    .Subscribe(x => { }, ex =>
                    {
                        _logger.Error(ex, $"Unhandled Load Balancing Exception on '{logixDevice.Identifier}'.");
                    }, () =>
                    {
                        _logger.Warning("Load Balancing completed but shouldn't have unless dispose was called.s");
                    }).DisposeWith(_disposable);
                
                _subjects.Add(logixDevice, subject);
            }

            return _plcService
                .CreateDataChangedObservable(observableItem)
                .Where(x =>
                {
                    try
                    {
                        return predicate(x);
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(ex, $"Load Balancing predicate failed on '{logixDevice.Identifier}'.");
                        return false;
                    }
                })
                .Select(x => Observable.FromAsync(async () => await func(x))
                    .Catch<ServiceResponse, Exception>(ex =>
                    {
                        _logger.Error(ex, $"Load Balancing handler failed on '{logixDevice.Identifier}'.");
                        return Observable.Empty<ServiceResponse>();
                    }))
                .Subscribe(subject);
        }

        public void Dispose()
        {
            _logger.Information("Disposing Load Balancer...");

            _disposable?.Dispose();

            foreach (KeyValuePair<ILogixDevice, Subject<IObservable<ServiceResponse>>> kvp in _subjects)
            {
                kvp.Value?.Dispose();
            }
        }
    }
}
