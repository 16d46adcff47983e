/*
 * Records a completed cycle by running the stored procedure Quality.InsertGrrCycleComplete through
 * Dapper, and returns the procedure's status code and message together with the ids it reports
 * back. The constructor holds a connection service and database settings. Execute opens a child
 * entry on the caller's InnerTransaction, builds the input and output parameters, runs the
 * procedure and reads the outputs into a StoredProcedureResult and a WriteData. The entry logs the
 * parameters twice, inputs before the call and outputs after it, and is stopped in the finally
 * block, marked ExecuteSqlException if the try block threw.
 */
namespace RallaRex.Database.SqlServer.Infrastructure
{
    using System;
    using System.Data;
    using System.Threading.Tasks;
    using Dapper;
    using RallaRex.Database.Interfaces;
    using RallaRex.Database.Interfaces.Model;
    using RallaRex.Interfaces.Enums;
    using RallaRex.Interfaces.Models;

    /// <summary>
    /// Class GrrWriteDataService
    /// </summary>
    /// <seealso cref="IWriteDataService" />
    public class GrrWriteDataService : IWriteDataService
    {
        /// <summary>
        /// The connection service
        /// </summary>
        private readonly IDbConnectionService _connectionService;

        /// <summary>
        /// Settings for this database.
        /// </summary>
        private readonly DatabaseSettings _settings;

        /// <summary>
        /// Initializes a new instance of the <see cref="GrrWriteDataService" /> class.
        /// </summary>
        /// <param name="connectionService">The connection service.</param>
        /// <param name="settings">The settings.</param>
        /// <exception cref="ArgumentNullException">
        /// connectionService
        /// or
        /// settings
        /// </exception>
        public GrrWriteDataService(IDbConnectionService connectionService, DatabaseSettings settings)
        {
            // Both dependencies are required, so a null argument fails here at construction
            // instead of later inside Execute.
            this._connectionService = connectionService ?? throw new ArgumentNullException(nameof(connectionService));
            this._settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        /// <summary>
        /// Execute the stored procedure with the given parameters.
        /// </summary>
        /// <param name="areaName">Name of the area.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="partNumber">The part number.</param>
        /// <param name="acceptStatus">if set to <c>true</c> [accept status].</param>
        /// <param name="rejectStatus">if set to <c>true</c> [reject status].</param>
        /// <param name="transaction">The currently running transaction.</param>
        public async Task<Tuple<StoredProcedureResult, WriteData>> Execute(
            string areaName,
            string serialNumber,
            string partNumber,
            bool acceptStatus,
            bool rejectStatus,
            InnerTransaction transaction)
        {
            string procedureName = "Quality.InsertGrrCycleComplete";
            var t = transaction.CreateTransaction(procedureName, TransactionType.ExecuteStoredProcedure);
            // StartTransaction runs before the try block, so the StopTransaction in finally pairs
            // with it on every exit from the try, whether by return or by rethrow.
            t.StartTransaction();

            try
            {
                // The two flags are folded into one byte, which is both sent as @OverallStatus and
                // stored in the returned WriteData, so the two always agree; because it is
                // computed inside try, a failure here is also marked ExecuteSqlException.
                byte overallStatus = WriteData.SetOverallStatus(acceptStatus, rejectStatus);

                using (var connection = this._connectionService.Connect())
                {
                    var parameters = new DynamicParameters();
                    parameters.Add(
                        "@AreaName",
                        areaName,
                        dbType: DbType.AnsiString,
                        size: 255);
                    parameters.Add(
                        "@SerialNumber",
                        serialNumber,
                        dbType: DbType.AnsiString,
                        size: 255);
                    parameters.Add(
                        "@PartNumber",
                        partNumber,
                        dbType: DbType.AnsiString,
                        size: 255);
                    parameters.Add(
                        "@OverallStatus",
                        value: overallStatus,
                        dbType: DbType.Byte,
                        direction: ParameterDirection.Input);
                    // The timestamp comes from this process's local clock at the moment the
                    // parameters are built, not from the database server.
                    parameters.Add(
                        "@Timestamp",
                        DateTime.Now,
                        dbType: DbType.DateTime2,
                        size: 3);
                    parameters.Add(
                        "@VerboseLogging",
                        this._settings.VerboseLogging,
                        dbType: DbType.Boolean);
                    // Output parameters carry no value into the procedure; they are filled only
                    // once ExecuteAsync completes, which is why every Get call comes after the
                    // await.
                    parameters.Add(
                        "@AreaId",
                        dbType: DbType.Int16,
                        direction: ParameterDirection.Output);
                    parameters.Add(
                        "@CycleId",
                        dbType: DbType.Int32,
                        direction: ParameterDirection.Output);
                    parameters.Add(
                        "@PartId",
                        dbType: DbType.Int32,
                        direction: ParameterDirection.Output);
                    parameters.Add(
                        "@PartTypeId",
                        dbType: DbType.Int16,
                        direction: ParameterDirection.Output);
                    parameters.Add(
                        "@SerialNumberId",
                        dbType: DbType.Int32,
                        direction: ParameterDirection.Output);
                    parameters.Add(
                        "@Result",
                        dbType: DbType.Int32,
                        direction: ParameterDirection.Output);
                    parameters.Add(
                        "@ResultMessage",
                        dbType: DbType.String,
                        size: 4000,
                        direction: ParameterDirection.Output);

                    // Add the created Parameters to the transaction
                    t.AddParameters(TransactionType.ExecuteInputParameterCreation, parameters);

                    await connection.ExecuteAsync(
                        procedureName,
                        parameters,
                        commandType: CommandType.StoredProcedure);

                    // @Result is read as a non-nullable int, so if the procedure leaves it NULL,
                    // Dapper's Get throws and the catch block marks the entry as failed.
                    int result = parameters.Get<int>("@Result");
                    string message = parameters.Get<string>("@ResultMessage");

                    var sprocResult = new StoredProcedureResult(result, message);

                    // The id outputs are read as nullable types, so an id the procedure leaves
                    // unset comes back as null instead of throwing; the Int16 outputs map to short
                    // and the Int32 outputs to int.
                    short? id = parameters.Get<short?>("@AreaId");
                    int? cycleId = parameters.Get<int?>("@CycleId");
                    int? partId = parameters.Get<int?>("@PartId");
                    short? partTypeId = parameters.Get<short?>("@PartTypeId");
                    int? serialNumberId = parameters.Get<int?>("@SerialNumberId");

                    var writeData = new WriteData(
                        areaName,
                        serialNumber,
                        partNumber,
                        overallStatus,
                        id,
                        cycleId,
                        partId,
                        partTypeId,
                        serialNumberId);

                    // Logs the same parameter set a second time, now holding the output values,
                    // under a separate type so inputs and outputs can be told apart; if execution
                    // throws, this step never runs.
                    t.AddParameters(TransactionType.ExecuteOutputParameterRetrieval, parameters);

                    return new Tuple<StoredProcedureResult, WriteData>(sprocResult, writeData);
                }
            }
            catch
            {
                // Changing the type marks the entry as failed before finally stops it, and the
                // bare throw rethrows the original exception with its stack trace intact.
                t.Type = TransactionType.ExecuteSqlException;
                throw;
            }
            finally
            {
                t.StopTransaction();
            }
        }
    }
}
