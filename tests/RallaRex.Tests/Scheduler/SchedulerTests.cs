/*
 * Tests the scheduler wrappers with RecordingDbService, which keeps the last SQL text, command
 * type and parameters sent. Starting and stopping an area save its scheduled-production flag
 * through one stored procedure and update the wrapper's own flag; a group save sends the flag
 * passed to its command and then calls the reload delegate it was given.
 */
using System.Data;
using System.Reactive.Linq;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Module.Scheduler.ViewModels;
using RallaRex.Tests.Authorization;
using Xunit;

namespace RallaRex.Tests.Scheduler
{
    public class SchedulerTests
    {
        [Fact]
        public async Task Area_start_and_stop_save_the_areas_scheduled_production_state()
        {
            var database = new RecordingDbService();
            var area = new ScheduledProductionViewModelWrapper(database,
                new ScheduledProduction {AreaId = 4, AreaDesc = "Press", IsScheduledProduction = false});

            // Execute returns an observable, and awaiting it waits for the save to finish.
            await area.StartCommand.Execute();

            Assert.Equal("Schedule.InsertAreaScheduledProduction", database.LastSql);
            Assert.Equal(CommandType.StoredProcedure, database.LastCommandType);
            Assert.Equal((short)4, database.Parameter("AreaId"));
            Assert.Equal(true, database.Parameter("IsScheduledProduction"));
            Assert.True(area.IsScheduledProduction);

            // Stop runs the same procedure with the flag false, and the later parameter values
            // replace the earlier ones.
            await area.StopCommand.Execute();

            Assert.Equal(false, database.Parameter("IsScheduledProduction"));
            Assert.False(area.IsScheduledProduction);
        }

        [Fact]
        public async Task A_group_save_sends_its_state_then_reloads_the_screen()
        {
            var database = new RecordingDbService();
            // Counts calls to the reload delegate; exactly one is expected after a single save.
            var reloads = 0;
            var group = new GroupProductionViewModelWrapper(database,
                () => { reloads++; return Task.CompletedTask; }, new Group {GroupId = 2, GroupDesc = "Line 2"});

            // The command parameter true is the flag sent for the group.
            await group.SaveCommand.Execute(true);

            Assert.Equal("Schedule.InsertGroupScheduledProduction", database.LastSql);
            Assert.Equal((short)2, database.Parameter("GroupId"));
            Assert.Equal(true, database.Parameter("IsScheduledProduction"));
            Assert.Equal(1, reloads);
        }
    }
}
