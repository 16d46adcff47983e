/*
 * Heartbeat exchange settings: a Bool trigger tag and a Bool response tag, both global-scope by
 * default, with the full dotted names held directly in TriggerTag and ResponseTag.
 */
using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
using RallaRex.Interfaces;
using System;
using System.Collections.Generic;

using Logix = AutomatedSolutions.Win.Comm.AB.Logix;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class HeartbeatEntity : IUniqueItem, ITriggerEntity, IResponseEntity
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public new string Name { get; set; } = "Heartbeat";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }
        /// <summary>
        /// Defaults to false here, unlike the true default in the other trigger and response
        /// entities in this folder.
        /// </summary>
        public bool PushTransaction { get; set; }
        public int Frequency { get; set; } = 250;
        /// <summary>
        /// TriggerBaseTag and ResponseBaseTag have no default and start null, while the member
        /// names already carry the gHeartbeat prefix.
        /// </summary>
        public string TriggerBaseTag { get; set; }
        public string TriggerTag { get; set; } = "gHeartbeat.O";
        public Logix.TagType TriggerTagType { get; set; } = Logix.TagType.Bool;
        public bool GlobalTriggerTag { get; set; } = true;
        public string ResponseBaseTag { get; set; }
        public string ResponseTag { get; set; } = "gHeartbeat.I";
        public Logix.TagType ResponseTagType { get; set; } = Logix.TagType.Bool;
        public bool GlobalResponseTag { get; set; } = true;
    }
}
