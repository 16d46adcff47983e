/*
 * Records one completed cycle by sending an area name, serial number, part number and a status
 * derived from two flags to a stored procedure. It returns the procedure's result and message,
 * together with a WriteData object that joins those inputs to the ids the procedure reports. Like
 * the other write services, it runs inside a child of the caller's InnerTransaction. That child
 * gets the parameters before and after the call, is marked WriteDataException on failure, and is
 * stopped on every path.
 */
using Dapper;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces.Enums;
using RallaRex.Interfaces.Models;
using System;
using System.Data;
using System.Threading.Tasks;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    public class WriteDataService : IWriteDataService
    {
        private readonly IDbConnectionService _connectionService;
        private readonly DatabaseSettings _settings;

        public WriteDataService(IDbConnectionService connectionService, DatabaseSettings settings)
        {
            _connectionService = connectionService ?? throw new ArgumentNullException(nameof(connectionService));
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        public async Task<Tuple<StoredProcedureResult, WriteData>> Execute(string areaName, string serialNumber, string partNumber, bool acceptStatus, bool rejectStatus, InnerTransaction transaction)
        {
            var storedProcedureName = "Quality.InsertCycleComplete";
            var innerTransaction = transaction.CreateTransaction(storedProcedureName, TransactionType.SpWrite);

            innerTransaction.StartTransaction();

            try
            {
                // The single status value comes from WriteData.SetOverallStatus and is computed
                // before connecting. The same value is sent to the database and stored in the
                // returned WriteData.
                var overallStatus = WriteData.SetOverallStatus(acceptStatus, rejectStatus);
                using (var connection = _connectionService.Connect())
                {
                    var parameters = new DynamicParameters();
                    // All three text inputs are sent as varchar with a size of 255.
                    parameters.Add("@AreaName", value: areaName, dbType: DbType.AnsiString,
                        size: 255);
                    parameters.Add("@SerialNumber", value: serialNumber, dbType: DbType.AnsiString,
                        size: 255);
                    parameters.Add("@PartNumber", value: partNumber, dbType: DbType.AnsiString,
                        size: 255);
                    // Sent as a one-byte value, so SetOverallStatus must produce something in 0 to
                    // 255.
                    parameters.Add("@OverallStatus", value: overallStatus, dbType: DbType.Byte);
                    parameters.Add("@Timestamp", value: DateTime.Now, dbType: DbType.DateTime2, size: 3);
                    parameters.Add("@VerboseLogging", value: _settings.VerboseLogging, dbType: DbType.Boolean);
                    // These five ids are outputs only, filled by the procedure. AreaId and
                    // PartTypeId are 16-bit, so they are read back as short.
                    parameters.Add("@AreaId", dbType: DbType.Int16, direction: ParameterDirection.Output);
                    parameters.Add("@CycleId", dbType: DbType.Int32, direction: ParameterDirection.Output);
                    parameters.Add("@PartId", dbType: DbType.Int32, direction: ParameterDirection.Output);
                    parameters.Add("@PartTypeId", dbType: DbType.Int16, direction: ParameterDirection.Output);
                    parameters.Add("@SerialNumberId", dbType: DbType.Int32, direction: ParameterDirection.Output);
                    parameters.Add("@Result", dbType: DbType.Int32, direction: ParameterDirection.Output);
                    parameters.Add("@ResultMessage", dbType: DbType.String, size: 4000, direction: ParameterDirection.Output);

                    innerTransaction.AddParameters(TransactionType.SpInput, parameters);

                    // Output parameters are readable on the DynamicParameters object only after
                    // this await completes.
                    await connection.ExecuteAsync(storedProcedureName, parameters, commandType: CommandType.StoredProcedure);

                    // @Result is read as a non-nullable int, so a null from the procedure makes
                    // Dapper's cast fail and the catch path runs.
                    var result = parameters.Get<int>("@Result");
                    var resultMessage = parameters.Get<string>("@ResultMessage");
                    var spResult = new StoredProcedureResult(result, resultMessage);

                    // The ids are read as nullable types, so an id the procedure leaves null comes
                    // back as null instead of failing the read.
                    var areaId = parameters.Get<short?>("@AreaId");
                    var cycleId = parameters.Get<int?>("@CycleId");
                    var partId = parameters.Get<int?>("@PartId");
                    var partTypeId = parameters.Get<short?>("@PartTypeId");
                    var serialNumberId = parameters.Get<int?>("@SerialNumberId");

                    // The returned object carries the caller's inputs unchanged, alongside the ids
                    // from the procedure.
                    var writeData = new WriteData(areaName: areaName, serialNumber: serialNumber, partNumber: partNumber,
                        overallStatus: overallStatus, areaId: areaId, cycleId: cycleId, partId: partId, partTypeId: partTypeId,
                        serialNumberId: serialNumberId);

                    // Outputs are attached only after every value has been read, so on an
                    // exception the child holds just the inputs.
                    innerTransaction.AddParameters(TransactionType.SpOutput, parameters);

                    return new Tuple<StoredProcedureResult, WriteData>(spResult, writeData);

                }
            }
            catch
            {
                // The failure type is set before the rethrow, so the finally block stops the child
                // as a failed write.
                innerTransaction.Type = TransactionType.WriteDataException;
                throw;

            }
            finally
            {
                innerTransaction.StopTransaction();
            }
        }
    }
}
