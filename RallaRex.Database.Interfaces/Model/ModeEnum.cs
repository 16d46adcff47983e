/*
 * Holds three modes with implicit values 0 to 2, so the default value is Prod.
 */
namespace RallaRex.Database.Interfaces.Model
{
    public enum ModeEnum
    {
        Prod,
        Grr,
        Master,
    }
}
