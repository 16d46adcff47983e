namespace RallaRex.Polling.ControlLogix.Infrastructure.Interfaces
{
    using System;
    using RallaRex.Polling.ControlLogix.Infrastructure.Models;
    using AutomatedSolutions.Win.Comm;
    using RallaRex.Polling.Interfaces.Models;
    using System.Threading.Tasks;

    /// <summary>
    /// Provides load balancing functionality based on observable items for
    /// <see cref="ILogixDevice"/> devices.
    /// </summary>
    public interface ILogixDeviceLoadBalancer : IDisposable
    {
        /// <summary>
        /// Instantiate a <see cref="ILogixDevice"/> instance.
        /// </summary>
        /// <returns>The instantiated <see cref="ILogixDevice"/> object</returns>
        ILogixDevice CreateDevice(DeviceEntity deviceEntity);

        /// <summary>
        /// Returns the device to use in place of the given one, which may be the same instance.
        /// </summary>
        ILogixDevice LoadBalance(ILogixDevice logixDevice);

        /// <summary>
        /// Registers the observable item to a device and reads it asynchronously when the data
        /// value changes.
        /// </summary>
        /// <param name="logixDevice">the device to read through</param>
        /// <param name="observableItem">the item to observe</param>
        /// <param name="predicate">the observable condition to be met towards action execution</param>
        /// <param name="func">the function that is invoked when the data value changes</param>
        /// <returns>a handle to dispose of eventually</returns>
        IDisposable Register(ILogixDevice logixDevice, Item observableItem, Predicate<object> predicate, Func<object, Task<ServiceResponse>> func);
    }
}
