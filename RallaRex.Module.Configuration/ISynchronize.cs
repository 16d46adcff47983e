/*
 * Contract for copying values from another object, with sync-master, read-only and dirty flags.
 */
namespace RallaRex.Module.Configuration
{
    public interface ISynchronize
    {
        bool IsSyncMaster { get; }

        bool IsReadOnly { get; set; }

        bool IsDirty { get; }

        void Synchronize(object obj);
    }
}
