/*
 * Data class for a part type, with ids, part and customer part numbers, revision, description,
 * timestamp, and sync and active flags. TestingDefault builds a fresh sample on each call, while
 * Default is one shared placeholder instance.
 */
#region

using System;

#endregion

namespace RallaRex.Database.Interfaces.Model.Core
{
    public class PartType
    {
        /// <summary>
        /// Fills test strings and local now, with IsActive true and IsSyncMaster false.
        /// </summary>
        public static PartType TestingDefault()
        {
            return new PartType
            { 
                PartTypeId = short.MinValue,
                PartTypeFamilyId = short.MinValue,
                PartNumber = "TestPartNumber",
                CustomerPartNumber = "TestCustomerPartNumber",
                Revision = "TestRevision",
                PartDesc = "TestPartDesc",
                LastTimestamp = DateTime.Now,
                IsSyncMaster = false,
                IsActive = true
            };
        }

        public short PartTypeId { get; set; }
        public short PartTypeFamilyId { get; set; }
        public string PartNumber { get; set; }
        public string CustomerPartNumber { get; set; }
        public string Revision { get; set; }
        public string PartDesc { get; set; }
        public DateTime LastTimestamp { get; set; }
        public bool IsSyncMaster { get; set; }
        public bool IsActive { get; set; }

        /// <summary>
        /// A single shared instance with short.MinValue ids, empty strings, DateTime.MinValue and
        /// IsActive true. Its setters are public, so changing a property here changes it for every
        /// reader of PartType.Default.
        /// </summary>
        public static readonly PartType Default = new PartType
        {
            PartTypeId = short.MinValue,
            PartTypeFamilyId = short.MinValue,
            PartNumber = string.Empty,
            CustomerPartNumber = string.Empty,
            Revision = string.Empty,
            PartDesc = string.Empty,
            LastTimestamp = DateTime.MinValue,
            IsSyncMaster = false,
            IsActive = true
        };
    }
}
