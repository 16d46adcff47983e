/*
 * Describes one ControlLogix controller connection: address, slot, model, batch sizes and
 * timeouts, plus trigger and load-balance tag defaults. LogixPlcService.CreateDevice reads the IP
 * address, slot, model, batch sizes and the connect and transaction timeouts from it. A blank
 * IpAddress makes that call throw.
 */
namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    using System;
    using System.Collections.Generic;
    using AutomatedSolutions.Win.Comm.AB.Logix;
    using RallaRex.Interfaces;
    using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
    using Model = AutomatedSolutions.Win.Comm.AB.Logix.Model;

    public class DeviceEntity : IUniqueItem, ITriggerEntity
    {
        /// <summary>
        /// Each instance gets a fresh GUID string unless it is overwritten.
        /// </summary>
        public String Identifier { get; set; } = Guid.NewGuid().ToString();

        public string Name { get; set; } = "Control Logix Device";

        public IUniqueItem Parent { get; set; }

        public bool AutoStart { get; set; } = true;

        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();

        public short AreaId { get; set; }

        public bool PushTransaction { get; set; } = true;

        public string Program { get; set; }

        public string IpAddress { get; set; }

        /// <summary>
        /// LogixPlcService casts this to short and puts it last in the address string, so it stays
        /// within 0 to 255.
        /// </summary>
        public byte SlotNumber { get; set; }

        public Model Model { get; set; }

        public byte ReadBatchSize { get; set; } = 15;

        public byte WriteBatchSize { get; set; } = 15;

        public int TimeoutConnect { get; set; } = 500;

        public int TimeoutTransaction { get; set; } = 250;

        public int TimeoutCache { get; set; } = 2500;

        public string TriggerBaseTag { get; set; } = "DS";

        public string LoadBalanceTag { get; set; } = @"Enable_Toggle";

        public TagType LoadBalanceTagType { get; set; } = TagType.Bit;

        public bool GlobalTriggerTag { get; set; } = false;

        /// <summary>
        /// A single shared instance with only IpAddress and Program set; every other member keeps
        /// its default.
        /// </summary>
        public static readonly DeviceEntity TestingDefault = new DeviceEntity() {IpAddress = @"192.168.1.2", Program = @"Testing"};
    }
}
