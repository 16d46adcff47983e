/*
 * Plain data class for an area, holding ids, name, description, routing and teardown flags, and a
 * last timestamp. TestingDefault builds a sample instance for tests.
 */
#region

using System;

#endregion

// ReSharper disable once CheckNamespace
namespace RallaRex.Database.Interfaces.Model.Core
{
    public class Area
    {
        /// <summary>
        /// Sets short.MinValue for both ids and false for all four non-nullable flags. It leaves
        /// TeardownEntryOkToBuild and TeardownExitOkToBuild null and takes LastTimestamp from the
        /// local clock, so two calls can differ in LastTimestamp.
        /// </summary>
        public static Area TestingDefault()
        {
            return new Area
            {
                AreaId = short.MinValue,
                OperationId = short.MinValue,
                AreaName = "TestingArea",
                AreaDesc = "TestAreaDesc",
                IsRoutable = false,
                IsTeardownRoutable = false,
                IsTeardownEntry = false,
                IsTeardownExit = false,
                LastTimestamp = DateTime.Now
            };
        }

        public short AreaId { get; set; }
        public short OperationId { get; set; }
        public string AreaName { get; set; }
        public string AreaDesc { get; set; }
        public bool IsRoutable { get; set; }
        public bool IsTeardownRoutable { get; set; }
        public bool IsTeardownEntry { get; set; }
        /// <summary>
        /// Nullable, so null stays distinct from false; TestingDefault leaves this and
        /// TeardownExitOkToBuild null.
        /// </summary>
        public bool? TeardownEntryOkToBuild { get; set; }
        public bool IsTeardownExit { get; set; }
        public bool? TeardownExitOkToBuild { get; set; }
        public DateTime LastTimestamp { get; set; }
    }
}
