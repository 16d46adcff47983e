/*
 * Calls the stored procedure dbo.PrintLabel with a unit's part number. Execute checks that the
 * argument is a child input and reads the part number from either of two parent output types. It
 * builds a connection string from four settings read from the same input. The connection is
 * disposed once the single awaited call finishes.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Dapper;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure;

namespace RallaRex.Customer.Torvono
{
    public class PrintLabelCommand : ISqlCommand
    {
        public string Name => "Print Label";

        public async Task Execute(object obj)
        {
            // A null or wrongly typed argument throws here, before any settings are read.
            if (!(obj is ChildrenInput input))
            {
                throw new ArgumentOutOfRangeException(nameof(obj));
            }

            string partNumber;
            // Any other parent output type, or a null one, reaches the default branch and throws.
            switch (input.ParentOutput)
            {
                case WriteData writeData:
                    partNumber = writeData.PartNumber;
                    break;
                case BuildDirection buildDirection:
                    partNumber = buildDirection.PartNumber;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(input.ParentOutput));
            }

            var serverName = input.GetOrDefault<string>("ServerName");
            var databaseName = input.GetOrDefault<string>("DatabaseName");
            var userName = input.GetOrDefault<string>("UserName");
            var password = input.GetOrDefault<string>("Password");

            var builder = new SqlConnectionStringBuilder
            {
                DataSource = serverName,
                InitialCatalog = databaseName,
                UserID = userName,
                Password = password
            };

            var connectionString = builder.ConnectionString;

            using (var connection = new SqlConnection(connectionString))
            {
                var parameters = new DynamicParameters();
                // The part number is the only parameter and is declared as an ANSI string with a
                // size of 20.
                parameters.Add("@PN", partNumber, System.Data.DbType.AnsiString, size: 20);

                await connection.ExecuteAsync("dbo.PrintLabel", parameters, commandType: System.Data.CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// Equality depends only on the constant Name, so all PrintLabelCommand instances compare
        /// equal, and the hash code follows the same rule.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is PrintLabelCommand command &&
                   Name == command.Name;
        }

        public override int GetHashCode()
        {
            return 539060726 + EqualityComparer<string>.Default.GetHashCode(Name);
        }
    }
}
