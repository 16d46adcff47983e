using Dapper;
using RallaRex.Database.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    /// <summary>
    /// Adds read methods on top of the save base; subclasses supply the SQL used by the
    /// parameterless Get methods.
    /// </summary>
    public abstract class SimpleDataAccess<T> : SimpleSaveDataAccess<T>, ISimpleDataAccess<T>
    {
        /// <summary>
        /// Must be non-blank for the parameterless Get and GetAsync; a subclass returning empty has
        /// to override both.
        /// </summary>
        protected abstract string GetSql { get; }

        protected SimpleDataAccess(IDbConnectionService connection) : base(connection)
        {
        }

        /// <summary>
        ///     Gets a collection of all records in the class specific database table.
        /// </summary>
        /// <returns>An enumerable collection of all records in the database table.</returns>
        public virtual IEnumerable<T> Get()
        {
            // A blank GetSql fails here with ArgumentNullException before any connection is
            // opened.
            if (string.IsNullOrWhiteSpace(GetSql)) { throw new ArgumentNullException(nameof(GetSql)); }

            using (var connection = Connection.Connect())
            {
                // Dapper buffers rows by default, so the result stays readable after the
                // connection is disposed.
                return connection.Query<T>(GetSql);
            }
        }

        /// <summary>
        ///     Asynchronously gets a collection of all records in the class specific database table.
        /// </summary>
        /// <returns>A task containing the enumerable collection of all records in the database table.</returns>
        public virtual async Task<IEnumerable<T>> GetAsync()
        {
            if (string.IsNullOrWhiteSpace(GetSql)) { throw new ArgumentNullException(nameof(GetSql)); }

            using (var connection = Connection.Connect())
            {
                return await connection.QueryAsync<T>(GetSql);
            }
        }

        /// <summary>
        ///     Creates a collection of type <see cref="T"/> and populates it based on the <param name="sql"/>.
        /// </summary>
        /// <param name="sql">The SQL statement used to fill the collection of objects.</param>
        /// <param name="obj">A dynamic object of parameters supplied to the SQL.</param>
        /// <returns>An enumerable collection of records.</returns>
        public virtual IEnumerable<T> Get(string sql, object obj)
        {
            if (string.IsNullOrWhiteSpace(sql)) { throw new ArgumentNullException(nameof(sql)); }
            // Queries without parameters still need a non-null object, such as an empty anonymous
            // object.
            if (obj == null) { throw new ArgumentNullException(nameof(obj)); }

            using (var connection = Connection.Connect())
            {
                return connection.Query<T>(sql, obj);
            }
        }

        /// <summary>
        ///     Asynchronously creates a collection of type <see cref="T"/> and populates it based on the <param name="sql"/>.
        /// </summary>
        /// <param name="sql">The SQL statement used to fill the collection of objects.</param>
        /// <param name="obj">A dynamic object of parameters supplied to the SQL.</param>
        public virtual async Task<IEnumerable<T>> GetAsync(string sql, object obj)
        {
            if (string.IsNullOrWhiteSpace(sql)) { throw new ArgumentNullException(nameof(sql)); }
            if (obj == null) { throw new ArgumentNullException(nameof(obj)); }

            using (var connection = Connection.Connect())
            {
                return await connection.QueryAsync<T>(sql, obj);
            }
        }
    }
}
