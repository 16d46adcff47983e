/*
 * Registers by-convention Unity mappings, scanning assemblies found in the application base path.
 */
using Unity;

namespace RallaRex.Database.Interfaces
{
    public class DatabaseUnityRegistration
    {
        public static void Register(IUnityContainer container)
        {
            UnityConventionHelper.RegisterByConvention(container);
        }
    }
}
