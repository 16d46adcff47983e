/*
 * Shift timetable row: a shift number, an effective production date, and a shift start and end,
 * each with a day byte. It also holds up to 24 increment slots, each with a start time, a
 * start-day byte and a production flag. All slot members are nullable, so unused slots stay null.
 * TestingDefault supplies one filled-in shift for tests.
 */
using System;

namespace RallaRex.Database.Interfaces.Model
{
    public class ShiftIncrement
    {
        public byte ShiftNumber { get; set; }
        public DateTime EffectiveProductionDate { get; set; }
        /// <summary>
        /// The day bytes are stored apart from the DateTime values; in the test value both are 0,
        /// with the shift running from 6:00 AM to 2:00 PM.
        /// </summary>
        public DateTime ShiftStart { get; set; }
        public byte ShiftStartDay { get; set; }
        public DateTime ShiftEnd { get; set; }
        public byte ShiftEndDay { get; set; }
        /// <summary>
        /// Each slot stores only a start, a start day and a production flag; no slot end is held in
        /// this class.
        /// </summary>
        public DateTime? Increment_01_Start { get; set; }
        public byte? Increment_01_StartDay { get; set; }
        /// <summary>
        /// Prod is a nullable bool, so a slot can be null, true or false as three distinct states.
        /// </summary>
        public bool? Increment_01_Prod { get; set; }
        public DateTime? Increment_02_Start { get; set; }
        public byte? Increment_02_StartDay { get; set; }
        public bool? Increment_02_Prod { get; set; }
        public DateTime? Increment_03_Start { get; set; }
        public byte? Increment_03_StartDay { get; set; }
        public bool? Increment_03_Prod { get; set; }
        public DateTime? Increment_04_Start { get; set; }
        public byte? Increment_04_StartDay { get; set; }
        public bool? Increment_04_Prod { get; set; }
        public DateTime? Increment_05_Start { get; set; }
        public byte? Increment_05_StartDay { get; set; }
        public bool? Increment_05_Prod { get; set; }
        public DateTime? Increment_06_Start { get; set; }
        public byte? Increment_06_StartDay { get; set; }
        public bool? Increment_06_Prod { get; set; }
        public DateTime? Increment_07_Start { get; set; }
        public byte? Increment_07_StartDay { get; set; }
        public bool? Increment_07_Prod { get; set; }
        public DateTime? Increment_08_Start { get; set; }
        public byte? Increment_08_StartDay { get; set; }
        public bool? Increment_08_Prod { get; set; }
        public DateTime? Increment_09_Start { get; set; }
        public byte? Increment_09_StartDay { get; set; }
        public bool? Increment_09_Prod { get; set; }
        public DateTime? Increment_10_Start { get; set; }
        public byte? Increment_10_StartDay { get; set; }
        public bool? Increment_10_Prod { get; set; }
        public DateTime? Increment_11_Start { get; set; }
        public byte? Increment_11_StartDay { get; set; }
        public bool? Increment_11_Prod { get; set; }
        public DateTime? Increment_12_Start { get; set; }
        public byte? Increment_12_StartDay { get; set; }
        public bool? Increment_12_Prod { get; set; }
        public DateTime? Increment_13_Start { get; set; }
        public byte? Increment_13_StartDay { get; set; }
        public bool? Increment_13_Prod { get; set; }
        public DateTime? Increment_14_Start { get; set; }
        public byte? Increment_14_StartDay { get; set; }
        public bool? Increment_14_Prod { get; set; }
        public DateTime? Increment_15_Start { get; set; }
        public byte? Increment_15_StartDay { get; set; }
        public bool? Increment_15_Prod { get; set; }
        public DateTime? Increment_16_Start { get; set; }
        public byte? Increment_16_StartDay { get; set; }
        public bool? Increment_16_Prod { get; set; }
        public DateTime? Increment_17_Start { get; set; }
        public byte? Increment_17_StartDay { get; set; }
        public bool? Increment_17_Prod { get; set; }
        public DateTime? Increment_18_Start { get; set; }
        public byte? Increment_18_StartDay { get; set; }
        public bool? Increment_18_Prod { get; set; }
        public DateTime? Increment_19_Start { get; set; }
        public byte? Increment_19_StartDay { get; set; }
        public bool? Increment_19_Prod { get; set; }
        public DateTime? Increment_20_Start { get; set; }
        public byte? Increment_20_StartDay { get; set; }
        public bool? Increment_20_Prod { get; set; }
        public DateTime? Increment_21_Start { get; set; }
        public byte? Increment_21_StartDay { get; set; }
        public bool? Increment_21_Prod { get; set; }
        public DateTime? Increment_22_Start { get; set; }
        public byte? Increment_22_StartDay { get; set; }
        public bool? Increment_22_Prod { get; set; }
        public DateTime? Increment_23_Start { get; set; }
        public byte? Increment_23_StartDay { get; set; }
        public bool? Increment_23_Prod { get; set; }
        public DateTime? Increment_24_Start { get; set; }
        public byte? Increment_24_StartDay { get; set; }
        public bool? Increment_24_Prod { get; set; }
        
        /// <summary>
        /// This is a public static field that is not readonly, so every reader gets the same object
        /// and any caller can replace it or change its members. Convert.ToDateTime parses each
        /// string with the current culture. Only slots 01 to 03 are set: production from 6:00 AM, a
        /// non-production slot from 12:00 PM, and production again from 12:30 PM, all on day 0.
        /// Slots 04 to 24 stay null.
        /// </summary>
        public static ShiftIncrement TestingDefault = new ShiftIncrement
        {
            ShiftNumber = 1,
            EffectiveProductionDate = Convert.ToDateTime("1/1/1900"),
            ShiftStart = Convert.ToDateTime("1/1/1900 6:00 AM"),
            ShiftStartDay = 0,
            ShiftEnd = Convert.ToDateTime("1/1/1900 2:00 PM"),
            ShiftEndDay = 0,
            Increment_01_Start = Convert.ToDateTime("1/1/1900 6:00 AM"),
            Increment_01_StartDay = 0,
            Increment_01_Prod = true,
            Increment_02_Start = Convert.ToDateTime("1/1/1900 12:00 PM"),
            Increment_02_StartDay = 0,
            Increment_02_Prod = false,
            Increment_03_Start = Convert.ToDateTime("1/1/1900 12:30 PM"),
            Increment_03_StartDay = 0,
            Increment_03_Prod = true
        };
    }
}
