/*
 * Defines delete, insert and upsert of one T, each in both synchronous and async form. Each
 * operation also takes an Action<T1> assign callback. For the inserts, throwOnDuplicate defaults
 * to true.
 */
using System;
using System.Threading.Tasks;

namespace RallaRex.Database.Interfaces
{
    public interface ISimpleSaveDataAccess<in T>
    {
        void Delete<T1>(T obj, Action<T1> assign);
        Task DeleteAsync<T1>(T obj, Action<T1> assign);

        void Insert<T1>(T obj, Action<T1> assign, bool throwOnDuplicate = true);
        Task InsertAsync<T1>(T obj, Action<T1> assign, bool throwOnDuplicate = true);

        void Upsert<T1>(T obj, Action<T1> assign);
        Task UpsertAsync<T1>(T obj, Action<T1> assign);
    }
}
