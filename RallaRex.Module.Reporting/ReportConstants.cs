/*
 * Upper-cased column captions such as "SERIAL NUMBER" and "CHARSTATUS". These are static fields,
 * not constants, computed once when the type initializes, and ToUpper uses the current culture.
 */
namespace RallaRex.Module.Reporting
{
    public class ReportConstants
    {
        public static string AreaDescription = "Area Description".ToUpper();

        public static string PartDescription = "Part Description".ToUpper();

        public static string SerialNumber = "Serial Number".ToUpper();
		
        public static string Timestamp = "Timestamp".ToUpper();

        public static string Status = "Status".ToUpper();
		
        public static string CharStatus = "CharStatus".ToUpper();

        public static string HighLimitValue = "HighLimitValue".ToUpper();

        public static string LowLimitValue = "LowLimitValue".ToUpper();
    }
}
