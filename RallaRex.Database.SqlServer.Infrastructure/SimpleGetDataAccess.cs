/*
 * Runs Dapper queries that return rows of type T, each over a connection opened for that call and
 * disposed when it ends. Subclasses supply the default query through GetSql, which the
 * parameterless Get and GetAsync run. The two-argument overloads run any given SQL with a
 * parameter object whose properties Dapper binds to the SQL's named parameters.
 */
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
    public abstract class SimpleGetDataAccess<T> : ISimpleGetDataAccess<T>
    {
        protected readonly IDbConnectionService Connection;

        protected SimpleGetDataAccess(IDbConnectionService connection)
        {
            Connection = connection;
        }

        public abstract string GetSql { get; }

        public IEnumerable<T> Get()
        {
            // An empty or whitespace-only GetSql fails before any connection is opened.
            if (string.IsNullOrWhiteSpace(GetSql)) throw new ArgumentNullException(nameof(GetSql));

            using (var connection = Connection.Connect())
            {
                // Dapper's Query buffers all rows by default, so the result is complete before the
                // using block disposes the connection.
                return connection.Query<T>(GetSql);
            }
        }

        public virtual async Task<IEnumerable<T>> GetAsync()
        {
            if (string.IsNullOrWhiteSpace(GetSql)) throw new ArgumentNullException(nameof(GetSql));

            using (var connection = Connection.Connect())
            {
                // The await sits inside the using, so the connection stays open until the query
                // has finished.
                return await connection.QueryAsync<T>(GetSql);
            }
        }

        public IEnumerable<T> Get(string sql, object obj)
        {
            if (string.IsNullOrWhiteSpace(sql)) throw new ArgumentNullException(nameof(sql));
            
            // A null parameter object is rejected even when the SQL has no parameters.
            if (obj == null ) throw new ArgumentNullException(nameof(obj));

            using (var connection = Connection.Connect())
            {
                return connection.Query<T>(sql, obj);
            }
        }

        public virtual async Task<IEnumerable<T>> GetAsync(string sql, object obj)
        {
            if (string.IsNullOrWhiteSpace(sql)) throw new ArgumentNullException(nameof(sql));

            if (obj == null) throw new ArgumentNullException(nameof(obj));

            using (var connection = Connection.Connect())
            {
                return await connection.QueryAsync<T>(sql, obj);
            }
        }
    }
}
