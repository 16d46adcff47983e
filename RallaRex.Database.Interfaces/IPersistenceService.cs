/*
 * Defines a generic write of one entity that reports a bool; T is contravariant.
 */
using System.Threading.Tasks;

namespace RallaRex.Database.Interfaces
{
    public interface IPersistenceService<in T>
    {
        Task<bool> Execute(T entity);
    }
}
