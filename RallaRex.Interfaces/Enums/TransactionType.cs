/*
 * Labels transaction kinds: triggers, PLC reads and writes, stored-procedure steps, file-system
 * access and internal or database events.
 */
namespace RallaRex.Interfaces.Enums
{
	public enum TransactionType
	{
		/// <summary>
		/// Members have no explicit values, so their numbers follow declaration order; inserting a
		/// member shifts every later value.
		/// </summary>
		Trigger,
		Child,

		PlcRead,
		PlcReadException,
		PlcWrite,
		PlcWriteException,

		StoredProcedureInput,
		StoredProcedureOutput,
		StoredProcedureExecution,
		StoredProcedureException,

		FileSystemRead,
		FileSystemWrite,
		FileSystemException,

		UnitTest,

		Internal,
		InternalRequest,
		InternalResponse,
		InternalError,
		SpWrite,
		SpInput,
		SpOutput,
		StoredProcedure,
		ExecuteStoredProcedure,
		Database,
		ExecuteProcedureStarted,
		ExecuteProcedureParameters,
		ExecuteProcedureFinished,
		ExecuteProcedureFailed,
		BeforeParameters,
		AfterParameters,
		ExecuteInputParameterCreation,
		ExecuteOutputParameterRetrieval,
		ExecuteSqlException,
		Input,
		Output,
		Query,
		Result,
		Failure,
		SqlException,
		WriteDataException
	}
}
