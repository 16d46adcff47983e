/*
 * Runs the SQL Server data-access classes against RecordingConnectionService and inspects the last
 * recorded command for its procedure name, command type, parameter values and the SQL generated
 * for a mapped type. It also checks that invalid enum arguments are rejected before any connection
 * is requested, and that DbService fails without an established profile.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using Dapper;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Enums;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Database.SqlServer.Infrastructure;
using Xunit;

namespace RallaRex.Tests.Database
{
    public class DataAccessTests
    {
        [Fact]
        public async Task Heatmap_runs_the_procedure_of_the_chosen_kind_with_its_aggregation_keyword()
        {
            var connection = new RecordingConnectionService();

            // CycleTimeHeatmap is expected to select Report.CycleEfficiencyHeatmap, and
            // AggregationEnum.Min is expected to be sent as the keyword MIN in the Aggregation
            // parameter.
            await new HeatmapDataAccess(connection).GetAsync(HeatmapEnum.CycleTimeHeatmap, DateTime.Today, DateTime.Now, AggregationEnum.Min, 60);

            Assert.Equal("Report.CycleEfficiencyHeatmap", connection.Last.CommandText);
            Assert.Equal(CommandType.StoredProcedure, connection.Last.CommandType);
            Assert.Equal("MIN", connection.Last.ParameterValue("Aggregation"));
        }

        [Fact]
        public async Task Heatmap_kind_or_aggregation_outside_the_enums_throws_before_connecting()
        {
            var connection = new RecordingConnectionService();
            var heatmaps = new HeatmapDataAccess(connection);

            // 9 is cast into each enum as a value outside its members. Each call must throw
            // NotImplementedException, and Connects staying 0 shows that the check runs before
            // Connect.
            await Assert.ThrowsAsync<NotImplementedException>(() => heatmaps.GetAsync((HeatmapEnum)9, DateTime.Today, DateTime.Now, AggregationEnum.Sum, 60));
            await Assert.ThrowsAsync<NotImplementedException>(() => heatmaps.GetAsync(HeatmapEnum.DowntimeHeatmap, DateTime.Today, DateTime.Now, (AggregationEnum)9, 60));
            Assert.Equal(0, connection.Connects);
        }

        [Fact]
        public async Task Next_production_increment_v2_sends_the_given_start_time()
        {
            var connection = new RecordingConnectionService();
            var start = new DateTime(2020, 1, 2, 6, 0, 0);

            await new ScheduleDataService(connection).GetNextProductionIncrementV2(start);

            Assert.Equal("Schedule.GetNextProductionIncrementV2", connection.Last.CommandText);
            Assert.Equal(start, connection.Last.ParameterValue("Timestamp"));
        }

        [Fact]
        public async Task Pivot_runs_the_named_procedure_with_the_callers_parameters()
        {
            var connection = new RecordingConnectionService();
            var parameters = new DynamicParameters();
            // Dapper's DynamicParameters drops the leading '@', so the recorded parameter is
            // looked up as AreaId.
            parameters.Add("@AreaId", 7);

            await new GenericPivotDataAccess(connection).GetAsync<Area>("Report.Pivot", parameters);

            Assert.Equal("Report.Pivot", connection.Last.CommandText);
            Assert.Equal(CommandType.StoredProcedure, connection.Last.CommandType);
            Assert.Equal(7, connection.Last.ParameterValue("AreaId"));
        }

        [Fact]
        public async Task Type_only_generic_members_map_the_type_to_its_table_columns_and_key()
        {
            var connection = new RecordingConnectionService();
            // The object is held through IGenericDataAccess, so the interface members that take
            // only a type are the ones exercised.
            IGenericDataAccess data = new GenericDataAccess(connection);
            var area = new Area { AreaId = 4, AreaName = "Press" };

            await data.QueryAsync<Area>();
            // The column list follows Area's properties. The key AreaId is left out of the
            // UPDATE's SET list and used in its WHERE clause.
            Assert.StartsWith("SELECT [AreaId], [OperationId], [AreaName]", connection.Last.CommandText);
            Assert.EndsWith(" FROM [Area]", connection.Last.CommandText);

            // InsertAsync returns the 1 that RecordingCommand.ExecuteNonQuery reports, and
            // UpdateAsync and DeleteAsync report true on that same count.
            Assert.Equal(1, await data.InsertAsync(area));
            Assert.StartsWith("INSERT INTO [Area] ([AreaId], [OperationId], [AreaName]", connection.Last.CommandText);
            Assert.Equal("Press", connection.Last.ParameterValue("AreaName"));

            Assert.True(await data.UpdateAsync(area));
            Assert.StartsWith("UPDATE [Area] SET [OperationId] = @OperationId, [AreaName] = @AreaName", connection.Last.CommandText);
            Assert.EndsWith(" WHERE [AreaId] = @AreaId", connection.Last.CommandText);

            Assert.True(await data.DeleteAsync(area));
            Assert.Equal("DELETE FROM [Area] WHERE [AreaId] = @AreaId", connection.Last.CommandText);
            // The key is recorded as a short, the property's type. A boxed int 4 and a boxed short
            // 4 are not equal, so the cast is needed.
            Assert.Equal((short)4, connection.Last.ParameterValue("AreaId"));
        }

        [Fact]
        public async Task Db_service_without_an_established_profile_fails_when_opening()
        {
            // The recording service's ConnectionString is left null, which is the state before any
            // profile is established.
            IDbService db = new DbService(new RecordingConnectionService());

            await Assert.ThrowsAsync<InvalidOperationException>(() => db.QueryAsync<int>("SELECT 1"));
        }
    }
}
