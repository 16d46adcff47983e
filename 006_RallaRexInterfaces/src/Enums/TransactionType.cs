namespace RallaRex.Interfaces.Enums
{
	public enum TransactionType
	{
		/// <summary>
		/// Values are implicit and positional, so insert new members at the end only.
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

		UnitTest
	}
}
