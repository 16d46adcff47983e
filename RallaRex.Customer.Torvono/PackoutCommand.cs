/*
 * Calls the stored procedure dbo.Billout with a unit's serial and part number. Execute first
 * checks the argument and then takes the two values from whichever of two parent output types the
 * child input carries. It builds the connection string from four settings read from the same
 * input, and the connection lives only for that single awaited call. A fixed third value is sent
 * with the two numbers on every call.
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
    public class PackoutCommand : ISqlCommand
    {
        public string Name => "Packout";

        public async Task Execute(object obj)
        {
            // Any argument that is not a ChildrenInput, null included, is rejected before any
            // settings are read or a connection is opened.
            if (!(obj is ChildrenInput input))
            {
                throw new ArgumentOutOfRangeException(nameof(obj));
            }

            string serialNumber;
            string partNumber;
            // Only these two parent output types supply the serial and part numbers; any other
            // type, or a null parent output, falls to the default branch and throws.
            switch (input.ParentOutput)
            {
                case WriteData writeData:
                    serialNumber = writeData.SerialNumber;
                    partNumber = writeData.PartNumber;
                    break;
                case BuildDirection buildDirection:
                    serialNumber = buildDirection.SerialNumber;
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
                // Each parameter is declared as an ANSI string with a size of 20.
                parameters.Add("@SN", serialNumber, System.Data.DbType.AnsiString, size: 20);
                parameters.Add("@PN", partNumber, System.Data.DbType.AnsiString, size: 20);
                parameters.Add("@ST", "OP3100", System.Data.DbType.AnsiString, size: 20);

                await connection.ExecuteAsync("dbo.Billout", parameters, commandType: System.Data.CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// Name is constant, so any two PackoutCommand instances are equal, and GetHashCode derives
        /// from Name alone to match.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is PackoutCommand command &&
                   Name == command.Name;
        }

        public override int GetHashCode()
        {
            return 539060726 + EqualityComparer<string>.Default.GetHashCode(Name);
        }
    }
}
