using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;

namespace RallaRex.Database.SqlServer.Infrastructure
{
	/// <summary>Defines required attributes for any <inheritdoc cref="IDataAccess{TObj}"/> object.</summary>
	public class NumericStdCharDataAccess
		: SimpleDataAccess<NumericStdChar>
	{
		#region Public Constructor(s)

		/// <summary>C'tor</summary>
		public NumericStdCharDataAccess(IDbConnectionService connection) 
			: base(connection)
		{
		}

		#endregion

		#region Protected Attribute(s)

		/// <inheritdoc/>
		protected override string GetSql => @"SELECT * FROM Core.NumericStdChar";

		/// <inheritdoc/>
		protected override string GetPrimaryKeyByAlternateKey => @"SELECT StdCharId FROM Core.NumericStdChar WHERE StdCharName = @StdCharName";

		/// <inheritdoc/>
		protected override string DeleteStoredProcedure => "Core.DeleteNumericStdChar";

		/// <inheritdoc/>
		protected override string InsertStoredProcedure => "Core.InsertNumericStdChar";

		/// <inheritdoc/>
		protected override string UpsertStoredProcedure => "Core.UpsertNumericStdChar";

		#endregion
	}
}
