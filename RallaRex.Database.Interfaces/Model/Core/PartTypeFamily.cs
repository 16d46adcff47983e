/*
 * Data class for a part type family with id, name and description. TestingDefault returns a new
 * sample with a short.MinValue id and fixed test strings.
 */
#region


#endregion

namespace RallaRex.Database.Interfaces.Model.Core
{
    public class PartTypeFamily
    {
        public static PartTypeFamily TestingDefault()
        {
            return new PartTypeFamily
            {
                PartTypeFamilyId = short.MinValue,
                PartTypeFamilyName = "TestPartTypeFamily",
                PartTypeFamilyDesc = "TestPartTypeFamilyDesc"
            };
        }

        public short PartTypeFamilyId { get; set; }
        public string PartTypeFamilyName { get; set; }
        public string PartTypeFamilyDesc { get; set; }
    }

#pragma warning disable 612
#pragma warning restore 612
}
