/*
 * Builds and tracks ControlLogix connections on one ASComm instance. CreateDevice finds or adds a
 * channel and a device under the same label. It wraps the device in a LogixDevice kept in the
 * device's Tag and registers an empty item list for it. AddItem then adds or reuses items in that
 * list by label. CreateDataChangedObservable turns an item's DataChanged event into a stream of
 * its first value whenever quality is Good. A device must come from CreateDevice before AddItem
 * accepts it.
 */
namespace RallaRex.Polling.ControlLogix.Infrastructure.Services
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Reactive;
    using System.Reactive.Linq;

    using AutomatedSolutions.Win.Comm;
    using AutomatedSolutions.Win.Comm.AB.Logix;
    using AutomatedSolutions.Win.Comm.AB.Logix.Net;

    using Interfaces;
    using RallaRex.Polling.ControlLogix.Infrastructure.Models;
    using Serilog;
    using Channel = AutomatedSolutions.Win.Comm.Channel;
    using Device = AutomatedSolutions.Win.Comm.Device;
    using Item = AutomatedSolutions.Win.Comm.Item;
    using Model = AutomatedSolutions.Win.Comm.AB.Logix.Model;

    public class LogixPlcService : ILogixPlcService, IDisposable
    {
        private readonly ILogger      _logger;
        private readonly ASComm       _comm;
        /// <summary>
        /// Holds one item list for every LogixDevice that CreateDevice builds. AddItem uses it to
        /// check that a device came from this service and to reuse items by label.
        /// </summary>
        private readonly Dictionary<ILogixDevice, List<Item>> _mappings = new Dictionary<ILogixDevice, List<Item>>();

        public LogixPlcService( ILogger logger )
        {
            this._logger   = logger ?? throw new ArgumentNullException( "logger" );
            // Every channel this service adds lives in this one ASComm.
            this._comm     = new ASComm( );
        }

        /// <summary>
        /// The label falls back to the IP address, so two unlabelled entities with the same IP
        /// share one channel and one device. Simulation is on only when an NUnit assembly was
        /// loaded.
        /// </summary>
        public ILogixDevice CreateDevice( DeviceEntity deviceEntity, string label = null )
        {
            if ( deviceEntity == null )
            {
                throw new ArgumentNullException( "deviceEntity" );
            }

            return this.CreateDevice(
                                     String.IsNullOrWhiteSpace( label )
                                         ? deviceEntity.IpAddress
                                         : label,
                                     deviceEntity.IpAddress,
                                     (short) deviceEntity.SlotNumber,
                                     deviceEntity.Model,
                                     deviceEntity.ReadBatchSize,
                                     deviceEntity.WriteBatchSize,
                                     SimulationService.IsRunningFromNUnit,
                                     deviceEntity.TimeoutConnect,
                                     deviceEntity.TimeoutTransaction
                                    );
        }

        /// <summary>
        /// Returns any existing item whose Label equals tag, so a tag is created once per device
        /// and a later call with a different tagType gets the first item back.
        /// </summary>
        public Item AddItem( ILogixDevice device, string tag, TagType tagType )
        {
            if ( device == null )
            {
                throw new ArgumentNullException( "device" );
            }

            if ( String.IsNullOrWhiteSpace( tag ) )
            {
                throw new ArgumentNullException( "tag" );
            }

            // A device not created by this service has no entry and throws the same
            // ArgumentNullException as a null device.
            if ( !this._mappings.TryGetValue( device, out List<Item> list ) )
            {
                throw new ArgumentNullException( "device" );
            }

            // string == compares ordinally and is case sensitive, and the first match wins.
            Item existing = list.FirstOrDefault( x => x.Label == tag );

            if ( existing != null )
            {
                return existing;
            }

            // New items start inactive with one element and SimulationType.Normal.
            Item newItem = LogixPlcService.AddItem( tag, tagType, SimulationType.Normal );
            
            list.Add( newItem );
            return newItem;
        }

        /// <summary>
        /// Each subscription attaches a handler to DataChanged, and disposing it detaches the
        /// handler. Events whose sender's Quality is not Good are dropped. Values is cast to
        /// object[], and element 0 is emitted. AddItem sets Elements to 1, so 0 is the only index.
        /// If Values is not an object[], the cast throws inside Select and the stream ends with
        /// that error.
        /// </summary>
        public IObservable<object> CreateDataChangedObservable( Item item )
        {
            if ( item == null )
            {
                throw new ArgumentNullException( "item" );
            }

            return
                Observable.Select(
                                  Observable.Where(
                                                   Observable.Select(
                                                                     Observable.FromEventPattern<Item.DataChangedEventHandler, EventArgs>(
                                                                                                                                          h => item.DataChanged += h,
                                                                                                                                          h => item.DataChanged -= h
                                                                                                                                         ),
                                                                     x => (Item) x.Sender
                                                                    ),
                                                   x => x.Quality == Quality.Good
                                                  ),
                                  x => ( (object[]) x.Values )[ 0 ]
                                 );
        }

        /// <summary>
        /// Reuses a channel with the same label, so notifyOnRemoteDisconnect takes effect only when
        /// the channel is first made.
        /// </summary>
        private Channel CreateChannel( string label, bool notifyOnRemoteDisconnect )
        {
            if ( String.IsNullOrWhiteSpace( label ) )
            {
                throw new ArgumentNullException( "label" );
            }

            Channel channel = this.GetChannel( label );

            if ( channel != null )
            {
                return channel;
            }

            channel = new AutomatedSolutions.Win.Comm.AB.Logix.Net.Channel
                      {
                              Label = label,
                              Description = label,
                              NotifyOnRemoteDisconnect = notifyOnRemoteDisconnect
                      };

            this._comm.Channels.Add( channel );
            return channel;
        }

        /// <summary>
        /// OfType skips entries that are not Channel, and the first exact label match is returned,
        /// or null if none matches.
        /// </summary>
        private Channel GetChannel( string label )
        {
            if ( String.IsNullOrWhiteSpace( label ) )
            {
                throw new ArgumentNullException( "label" );
            }

            return
                this._comm.Channels.OfType<Channel>( )
                    .FirstOrDefault( x => x.Label == label );
        }

        private ILogixDevice CreateDevice( string label, string ipAddress, short slotNumber, Model model, byte readBatchSize, byte writeBatchSize, bool simulate, int timeoutConnect, int timeoutTransaction )
        {
            if ( String.IsNullOrWhiteSpace( label ) )
            {
                throw new ArgumentNullException( "label" );
            }

            if ( String.IsNullOrWhiteSpace( ipAddress ) )
            {
                throw new ArgumentNullException( "ipAddress" );
            }

            // With slotNumber 3 this gives "ip, 1, 3", where ip is the passed address.
            string address = $"{ipAddress}, 1, {slotNumber}";
            // The channel and its device share the same label, which is how a later call finds
            // both again.
            Channel channel = this.CreateChannel( label, true );

            if ( channel == null )
            {
                throw new ArgumentNullException( "c" );
            }

            // An existing device returns its stored LogixDevice after its batch sizes are reset.
            // The address, model, timeouts and simulate flag of this call are then ignored.
            Device device = LogixPlcService.GetDevice( channel, label );

            if ( device != null )
            {
                // Every device added below gets its LogixDevice in Tag, which is what makes this
                // cast hold for them.
                ILogixDevice existingLogixDevice = (ILogixDevice) device.Tag;
                existingLogixDevice.Configure( readBatchSize, writeBatchSize );
                return existingLogixDevice;
            }

            device = new AutomatedSolutions.Win.Comm.AB.Logix.Device( address, model, timeoutConnect, timeoutTransaction )
                     {
                             Label    = label,
                             Simulate = simulate,
                     };

            var logixDevice = new LogixDevice( this._logger, device );
            logixDevice.Configure( readBatchSize, writeBatchSize );
            // Keeps the wrapper on the device so the reuse path above can get it back.
            device.Tag = logixDevice;

            channel.Devices.Add( device );
            // Registers the empty item list that the public AddItem requires before it accepts the
            // device.
            this._mappings.Add( logixDevice, new List<Item>() );
            return logixDevice;
        }

        /// <summary>
        /// The first device on the channel whose Label matches exactly, or null.
        /// </summary>
        private static Device GetDevice( Channel channel, string label )
        {
            if ( channel == null )
            {
                throw new ArgumentNullException( "channel" );
            }

            if ( String.IsNullOrWhiteSpace( label ) )
            {
                throw new ArgumentNullException( "label" );
            }

            return
                channel.Devices.OfType<Device>( )
                    .FirstOrDefault( x => x.Label == label );
        }

        /// <summary>
        /// Builds an inactive single-element item whose label and hardware tag name are both tag.
        /// It is not attached to any device here.
        /// </summary>
        private static Item AddItem( string tag, TagType tagType, SimulationType simulationType )
        {
            if ( String.IsNullOrWhiteSpace( tag ) )
            {
                throw new ArgumentNullException( "tag" );
            }

            var item = new AutomatedSolutions.Win.Comm.AB.Logix.Item
                       {
                               Label      = tag,
                               Active     = false,
                               Elements   = 1,
                               HWTagName  = tag,
                               HWTagType  = tagType,
                               SimType    = simulationType
                       };

            return item;
        }

        /// <summary>
        /// Logs the message on each call, then disposes the ASComm that holds every channel and
        /// device this service created.
        /// </summary>
        public void Dispose( )
        {
            this._logger.Information( "Disposing Logix PLC Service..." );
            this._comm?.Dispose( );
        }
    }
}
