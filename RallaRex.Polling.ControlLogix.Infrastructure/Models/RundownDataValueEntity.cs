/*
 * Describes one rundown characteristic read under BaseTag. It follows the same layout as
 * PressDataValueEntity, with torque and angle triples instead of force and distance, and adds
 * RundownNumber. Each tag name is paired with its own TagType property, and every tag name has a
 * fixed default that can be overridden per instance.
 */
using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
using System;
using System.Collections.Generic;
using AutomatedSolutions.Win.Comm.AB.Logix;
using RallaRex.Interfaces;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Models
{
    public class RundownDataValueEntity : IUniqueItem, IReadableEntity
    {
        public string Identifier { get; set; } = Guid.NewGuid().ToString();
        public string Name { get; set; } = "Rundown Data Value";
        public bool AutoStart { get; set; } = true;
        public IList<IUniqueItem> Children { get; set; } = new List<IUniqueItem>();
        public IUniqueItem Parent { get; set; }

        public string StdCharName { get; set; }
        /// <summary>
        /// A byte, so valid values run from 0 to 255. It has no initializer and starts at 0.
        /// </summary>
        public byte RundownNumber { get; set; }
        public string BaseTag { get; set; }
        public bool GlobalScopeTag { get; set; }

        public string AcceptTag { get; set; } = "Accept";
        public TagType AcceptTagType { get; set; } = TagType.B;
        public string RejectTag { get; set; } = "Reject";
        public TagType RejectTagType { get; set; } = TagType.B;

        public string ProgramNumberTag { get; set; } = "Lim_PrgNum";
        public TagType ProgramNumberTagType { get; set; } = TagType.I2;
        public string CycleCountTag { get; set; } = "CycleCount";
        public TagType CycleCountTagType { get; set; } = TagType.I2;

        /// <summary>
        /// The torque high limit, low limit and result default to TagType.F4. The result name
        /// "Torque_Result" does not follow the "Res_" prefix that PressDataValueEntity uses.
        /// </summary>
        public string TorqueHighLimitTag { get; set; } = "Lim_Torque_HL";
        public TagType TorqueHighLimitTagType { get; set; } = TagType.F4;
        public string TorqueLowLimitTag { get; set; } = "Lim_Torque_LL";
        public TagType TorqueLowLimitTagType { get; set; } = TagType.F4;
        public string TorqueResultTag { get; set; } = "Torque_Result";
        public TagType TorqueResultTagType { get; set; } = TagType.F4;

        /// <summary>
        /// The angle triple has the same shape and F4 defaults as the torque triple.
        /// </summary>
        public string AngleHighLimitTag { get; set; } = "Lim_Angle_HL";
        public TagType AngleHighLimitTagType { get; set; } = TagType.F4;
        public string AngleLowLimitTag { get; set; } = "Lim_Angle_LL";
        public TagType AngleLowLimitTagType { get; set; } = TagType.F4;
        public string AngleResultTag { get; set; } = "Angle_Result";
        public TagType AngleResultTagType { get; set; } = TagType.F4;
    }
}
