/*
 * Describes a rejection through the rejecting area's name and description plus a reject code and
 * its description.
 */
namespace RallaRex.Database.Interfaces.Model.GetBuild
{
    public class RejectBuildData
    {
        /// <summary>
        /// Shared placeholder with empty strings and int.MinValue as the code. Because it is one
        /// mutable instance, any edit to it reaches every user.
        /// </summary>
        public static readonly RejectBuildData Default = new RejectBuildData
        {
            RejectingAreaName = string.Empty,
            RejectingAreaDesc = string.Empty,
            RejectCode = int.MinValue,
            RejectCodeDesc = string.Empty
        };

        public string RejectingAreaName { get; set; }
        public string RejectingAreaDesc { get; set; }
        public int RejectCode { get; set; }
        public string RejectCodeDesc { get; set; }
    }
}
