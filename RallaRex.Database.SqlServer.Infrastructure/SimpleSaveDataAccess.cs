using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using RallaRex.Database.Interfaces;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    /// <summary>
    /// Base for write-only access through named stored procedures.
    /// </summary>
    public abstract class SimpleSaveDataAccess<T> : ISimpleSaveDataAccess<T>
    {
        protected readonly IDbConnectionService Connection;

        protected SimpleSaveDataAccess(IDbConnectionService connection)
        {
            Connection = connection ?? throw new ArgumentNullException(nameof(connection));
        }

        /// <summary>
        /// Gets the primary key by incoming alternate key
        /// </summary>
        protected virtual string GetPrimaryKeyByAlternateKey { get => string.Empty; }
        protected abstract string DeleteStoredProcedure { get; }
        protected abstract string InsertStoredProcedure { get; }
        protected abstract string UpsertStoredProcedure { get; }

        /// <summary>
        /// Provide mapping between the object defined by T and the object used by the stored procedure
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        protected virtual object Map(T obj)
        {
            return obj;
        }

        /// <summary>
        /// The procedure must return exactly one row, or QuerySingle throws; that value is handed
        /// to assign.
        /// </summary>
        public void Delete<TKey>(T obj, Action<TKey> assign)
        {
            if (string.IsNullOrWhiteSpace(DeleteStoredProcedure)) throw new ArgumentNullException(nameof(DeleteStoredProcedure));

            using (var connection = Connection.Connect())
            {
                var rtn = connection.QuerySingle<TKey>(DeleteStoredProcedure, Map(obj), commandType: CommandType.StoredProcedure);

                assign(rtn);
            }
        }


        /// <summary>
        /// Deletes the incoming obj asynchronously
        /// </summary>
        /// <typeparam name="TKey">Type of the returned value stored procedure</typeparam>
        /// <param name="obj">T object to be deleted, this object is meant to represent the object needed by the stored procedure</param>
        /// <param name="assign">Action to be done with the return value of the stored procedure</param>
        /// <returns>A task which performs the delete on the database using <see cref="DeleteStoredProcedure"/></returns>
        public async Task DeleteAsync<TKey>(T obj, Action<TKey> assign)
        {
            if (string.IsNullOrWhiteSpace(DeleteStoredProcedure)) throw new ArgumentNullException(nameof(DeleteStoredProcedure));

            using (var connection = Connection.Connect())
            {
                var rtn = await connection.QuerySingleAsync<TKey>(DeleteStoredProcedure, Map(obj), commandType: CommandType.StoredProcedure);

                assign(rtn);
            }
        }

        /// <summary>
        /// Inserts the incoming object into a storage location
        /// </summary>
        /// <typeparam name="TKey">Type of the returned value stored procedure</typeparam>
        /// <param name="obj">T object to be inserted, this object is meant to represent the object needed by the stored procedure</param>
        /// <param name="assign">Action to be done with the return value of the stored procedure</param>
        /// <param name="throwOnDuplicate">THrow an expection on Duplicate insert</param>
        /// <returns>A task which performs the insert on the database using <see cref="InsertStoredProcedure"/></returns>
        public void Insert<TKey>(T obj, Action<TKey> assign, bool throwOnDuplicate = true)
        {
            if (string.IsNullOrWhiteSpace(InsertStoredProcedure)) throw new ArgumentNullException(nameof(InsertStoredProcedure));

            using (var connection = Connection.Connect())
            {
                try
                {
                    var tkey = connection.QuerySingle<TKey>(InsertStoredProcedure, Map(obj), commandType: CommandType.StoredProcedure);

                    assign(tkey);
                }
                catch (SqlException sex)
                //we want distict catch blocks for Insert and Upsert procedures because there 
                //maybe different stored procedures for the different opeeations
                //index = 2601,
                //def = "Cannot insert duplicate key row in object '%.*ls' with unique index '%.*ls'. The duplicate key value is %ls.
                //Sql duplicate error: http://stackoverflow.com/questions/6916056/how-do-i-insert-distinct-values-into-a-mysql-table
                {
                    // 2601 and 2627 are the SQL Server unique index and unique constraint
                    // violations; any other error, or any error when duplicates should throw, is
                    // rethrown unchanged.
                    if ((sex.Number != 2601 && sex.Number != 2627) || throwOnDuplicate) throw; //exception indicates the table has the exact same record; provided no exceptions are desired to be thrown on duplicates
                    
                    // With no lookup query, a swallowed duplicate leaves assign uncalled, so
                    // callers cannot count on it running.
                    if (string.IsNullOrWhiteSpace(GetPrimaryKeyByAlternateKey)) return;

                    // The lookup is plain text SQL fed the same mapped parameters as the insert,
                    // so it must use the same parameter names.
                    var tkey = connection.QuerySingle<TKey>(GetPrimaryKeyByAlternateKey, Map(obj), commandType: CommandType.Text);

                    assign(tkey);
                }
            }
        }

        /// <summary>
        /// Inserts the incoming object into a storage location
        /// </summary>
        /// <typeparam name="TKey">Type of the returned value stored procedure</typeparam>
        /// <param name="obj">T object to be inserted, this object is meant to represent the object needed by the stored procedure</param>
        /// <param name="assign">Action to be done with the return value of the stored procedure</param>
        /// <param name="throwOnDuplicate">THrow an expection on Duplicate insert</param>
        /// <returns>A task which performs the insert on the database using <see cref="InsertStoredProcedure"/></returns>
        public async Task InsertAsync<TKey>(T obj, Action<TKey> assign, bool throwOnDuplicate = true)
        {
            if (string.IsNullOrWhiteSpace(InsertStoredProcedure)) throw new ArgumentNullException(nameof(InsertStoredProcedure));

            using (var connection = Connection.Connect())
            {
                try
                {
                    var tkey = await connection.QuerySingleAsync<TKey>(InsertStoredProcedure, Map(obj), commandType: CommandType.StoredProcedure);

                    assign(tkey);
                }
                catch (SqlException sex)
                //we want distict catch blocks for Insert and Upsert procedures because there 
                //maybe different stored procedures for the different opeeations
                //index = 2601,
                //def = "Cannot insert duplicate key row in object '%.*ls' with unique index '%.*ls'. The duplicate key value is %ls.
                //Sql duplicate error: http://stackoverflow.com/questions/6916056/how-do-i-insert-distinct-values-into-a-mysql-table
                {
                    if ((sex.Number != 2601 && sex.Number != 2627) || throwOnDuplicate) throw; //exception indicates the table has the exact same record; provided no exceptions are desired to be thrown on duplicates

                    if (string.IsNullOrWhiteSpace(GetPrimaryKeyByAlternateKey)) return;

                    var tkey = await connection.QuerySingleAsync<TKey>(GetPrimaryKeyByAlternateKey, Map(obj), commandType: CommandType.Text);

                    assign(tkey);
                }
            }
        }

        /// <summary>
        /// Upserts the incoming object into a storage location
        /// </summary>
        /// <typeparam name="TKey">Type of the returned value stored procedure</typeparam>
        /// <param name="obj">T object to be upserted, this object is meant to represent the object needed by the stored procedure</param>
        /// <param name="assign">Action to be done with the return value of the stored procedure</param>
        /// <returns>A task which performs the upsert on the database using <see cref="UpsertStoredProcedure"/></returns>
        public void Upsert<TKey>(T obj, Action<TKey> assign)
        {
            if (string.IsNullOrWhiteSpace(UpsertStoredProcedure)) throw new ArgumentNullException(nameof(UpsertStoredProcedure));

            using (var connection = Connection.Connect())
            {
                var rtn = connection.QuerySingle<TKey>(UpsertStoredProcedure, Map(obj), commandType: CommandType.StoredProcedure);

                assign(rtn);
            }
        }


        /// <summary>
        /// Upserts the incoming object asynchronously
        /// </summary>
        /// <typeparam name="TKey">Type of the returned value stored procedure</typeparam>
        /// <param name="obj">T object to be upserted, this object is meant to represent the object needed by the stored procedure</param>
        /// <param name="assign">Action to be done with the return value of the stored procedure</param>
        /// <returns>A task which performs the upsert on the database using <see cref="UpsertStoredProcedure"/></returns>
        public async Task UpsertAsync<TKey>(T obj, Action<TKey> assign)
        {
            if (string.IsNullOrWhiteSpace(UpsertStoredProcedure)) throw new ArgumentNullException(nameof(UpsertStoredProcedure));

            using (var connection = Connection.Connect())
            {
                var rtn = await connection.QuerySingleAsync<TKey>(UpsertStoredProcedure, Map(obj), commandType: CommandType.StoredProcedure);

                assign(rtn);
            }
        }
    }
}
