using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;

namespace RallaRex.Database.SqlServer.Infrastructure
{
	/// <summary>Defines required attributes for any <inheritdoc cref="IDataAccess{TObj}"/> object.</summary>
	public class PartTypeDataAccess
		: SimpleDataAccess<PartType>
	{
		#region Public Constructor(s)

		/// <summary>C'tor</summary>
		public PartTypeDataAccess(IDbConnectionService connection) 
			: base(connection)
		{
		}

		#endregion

		#region Protected Attribute(s)

		/// <inheritdoc/>
		protected override string GetSql => @"SELECT * FROM Core.PartType";

		/// <inheritdoc/>
		protected override string DeleteStoredProcedure => "Core.DeletePartType";

		/// <inheritdoc/>
		protected override string InsertStoredProcedure => "Core.InsertPartType";

		/// <inheritdoc/>
		protected override string UpsertStoredProcedure => "Core.UpsertPartType";

		#endregion
	}
}
