/*
 * Stores and loads each application's settings as one JSON text, kept in the AppParameters column
 * of the Core.AppCfg row for its AppName. Reads fetch the row by name and deserialize the JSON
 * into the caller's type. When no row exists, they return a default-constructed object instead.
 * Saves serialize the object, then insert or update depending on whether the row already exists.
 * Both directions use the serializer settings from IJsonSettings.Default, so the same options
 * govern writing and reading. Every call opens its own connection and disposes it before
 * returning.
 */
using Dapper;
using Newtonsoft.Json;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Interfaces;
using System;
using System.Threading.Tasks;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    /// <summary>
    ///     Provides services that connect to a database that is holding the projects
    ///     setting in a JSON format.
    /// </summary>
    public class DbSettingsService : IDbSettingsService
    {
        private readonly IDbConnectionService _dbConnectionService;
        private readonly IJsonSettings _jsonSettings;

        public DbSettingsService(IDbConnectionService dbConnectionService, IJsonSettings jsonSettings)
        {
            _dbConnectionService = dbConnectionService ?? throw new ArgumentNullException(nameof(dbConnectionService));
            _jsonSettings = jsonSettings ?? throw new ArgumentNullException(nameof(jsonSettings));
        }

        /// <summary>
        /// If no row matches the name, the result is new T() with its default values. A row whose
        /// stored JSON is the literal null deserializes to null instead.
        /// </summary>
        public T Get<T>(string appName) where T : new()
        {
            using (var connection = _dbConnectionService.Connect())
            {
                var appCfg = connection.QueryFirstOrDefault<AppCfg>("SELECT * FROM Core.AppCfg WHERE AppName = @AppName", new { AppName = appName });

                return appCfg == null ? new T() : JsonConvert.DeserializeObject<T>(appCfg.AppParameters, _jsonSettings.Default);
            }
        }

        public async Task<T> GetAsync<T>(string appName) where T : new()
        {
            using (var connection = _dbConnectionService.Connect())
            {
                var appCfg = await connection.QueryFirstOrDefaultAsync<AppCfg>("SELECT * FROM Core.AppCfg WHERE AppName = @AppName", new { AppName = appName });

                return appCfg == null ? new T() : JsonConvert.DeserializeObject<T>(appCfg.AppParameters, _jsonSettings.Default);
            }
        }

        public void Save(string appName, object obj)
        {
            // Serializing happens before any connection is opened, so a serializer error leaves
            // the table untouched.
            var value = JsonConvert.SerializeObject(obj, _jsonSettings.Default);
            var appCfg = new AppCfg
            {
                AppName = appName,
                AppParameters = value
            };

            using (var connection = _dbConnectionService.Connect())
            {
                var entry = connection.QueryFirstOrDefault<AppCfg>("SELECT * FROM Core.AppCfg WHERE AppName = @AppName", new { appCfg.AppName });
                // An existing row is updated in place, and otherwise a new row is inserted. Both
                // statements bind @AppName and @AppParameters from the AppCfg properties of the
                // same names.
                var sql = entry == null ? "INSERT INTO Core.AppCfg (AppName, AppParameters) VALUES (@AppName, @AppParameters)" : "UPDATE Core.AppCfg SET AppParameters = @AppParameters WHERE AppName = @AppName";

                connection.Execute(sql, appCfg);
            }
        }

        public async Task SaveAsync(string appName, object obj)
        {
            var value = JsonConvert.SerializeObject(obj, _jsonSettings.Default);
            var appCfg = new AppCfg
            {
                AppName = appName,
                AppParameters = value
            };

            using (var connection = _dbConnectionService.Connect())
            {
                // Only whether a row came back matters here, so the untyped query result is never
                // read.
                var entry = await connection.QueryFirstOrDefaultAsync("SELECT * FROM Core.AppCfg WHERE AppName = @AppName", new { appCfg.AppName });
                var sql = entry == null ? "INSERT INTO Core.AppCfg (AppName, AppParameters) VALUES (@AppName, @AppParameters)" : "UPDATE Core.AppCfg SET AppParameters = @AppParameters WHERE AppName = @AppName";

                await connection.ExecuteAsync(sql, appCfg);
            }
        }
    }
}
