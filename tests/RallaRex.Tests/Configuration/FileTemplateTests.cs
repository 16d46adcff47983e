/*
 * Checks the clutch mapping template against a real settings service that writes to the shared
 * application data folder. Its thirty cell mappings are pointed at a CSV sheet, saved, reloaded
 * and cleared, and a save that cannot write its file must reach the user as an alert. Both tests
 * delete the template's JSON file first and clean up in finally, so each one starts from the
 * template's defaults.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Text;
using System.Threading.Tasks;
using Prism.Events;
using RallaRex.Infrastructure;
using RallaRex.Infrastructure.Services;
using RallaRex.Interfaces;
using RallaRex.Module.Configuration.FileTemplate.Interfaces;
using RallaRex.Module.Configuration.FileTemplate.Templates;
using RallaRex.Module.Configuration.FileTemplate.ViewModels;
using Serilog.Core;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.TextBased.Csv;
using Unity;
using Xunit;

namespace RallaRex.Tests.Configuration
{
    public class FileTemplateTests
    {
        [Fact]
        public void ClutchTemplateMapsCsvCellsAndReadsThemBack()
        {
            var settings = new SettingsService(Logger.None, new DirectoryWrapper(), new FileWrapper(), new PathWrapper(),
                new JsonSettings(new UnityContractResolver(new UnityContainer())));
            var path = Path.Combine(FolderNames.SharedApplicationDataPath, "ClutchMappingTemplate.json");
            try
            {
                // Without a saved file the template starts from its defaults, which cannot be
                // saved yet.
                File.Delete(path);
                var template = new ClutchMappingTemplate(settings);
                var names = template.Mappings.Select(x => x.StdCharName).ToList();
                Assert.Equal(30, names.Count);
                Assert.False(template.CanSave);

                // A header row of characteristic names over a row of values.
                var csv = "Id," + string.Join(",", names) + "\n7," + string.Join(",", names.Select((x, i) => "v" + i));
                // The imported sheet has column Id followed by the 30 names, with the values v0 to
                // v29 in row 1 under them.
                var sheet = new CsvFormatProvider().Import(new MemoryStream(Encoding.UTF8.GetBytes(csv))).Worksheets[0];
                foreach (var mapping in template.Mappings)
                {
                    mapping.WorksheetName = sheet.Name;
                    // Row 1 is the value row under the header row.
                    mapping.RowIndex = 1;
                    // Column 0 is Id, so 31 columns are searched; Single throws if a name is
                    // absent from the header or appears twice.
                    mapping.ColumnIndex = Enumerable.Range(0, 31).Single(c => Equals(sheet.GetValue(0, c), mapping.StdCharName));
                }

                Assert.True(template.CanSave);
                template.Save();

                // A new instance reads the saved file, and each mapping must find the value under
                // its own header, in the original order.
                var reloaded = new ClutchMappingTemplate(settings);
                Assert.All(reloaded.Mappings, x => Assert.False(x.HasErrors));
                Assert.Equal(names.Select((x, i) => "v" + i),
                    reloaded.Mappings.Select(x => sheet.GetValue(x.RowIndex.Value, x.ColumnIndex.Value)));

                // Clear leaves every mapping without a row or column, which counts as an error.
                reloaded.Clear();
                Assert.All(reloaded.Mappings, x => Assert.True(x.HasErrors && x.RowIndex == null && x.ColumnIndex == null));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public async Task AFailedSaveIsShownToTheUser()
        {
            var settings = new SettingsService(Logger.None, new DirectoryWrapper(), new FileWrapper(), new PathWrapper(),
                new JsonSettings(new UnityContractResolver(new UnityContainer())));
            var path = Path.Combine(FolderNames.SharedApplicationDataPath, "ClutchMappingTemplate.json");
            var alerts = new Reporting.ReportingTests.Alerts();
            try
            {
                File.Delete(path);
                // The template is built while the path is still free of any file or folder.
                var template = new ClutchMappingTemplate(settings);
                // A folder where the file goes: the file cannot be written.
                File.Delete(path);
                Directory.CreateDirectory(path);
                var screen = new FileTemplatesViewModel(new EventAggregator(), new IMappingTemplate[] { template },
                    Logger.None, new DialogService(), alerts);
                foreach (var mapping in screen.Mappings)
                {
                    mapping.WorksheetName = "Sheet1";
                    mapping.RowIndex = 1;
                    // Each mapping gets its own column on row 1 of Sheet1, which is enough for the
                    // save to be attempted.
                    mapping.ColumnIndex = screen.Mappings.IndexOf(mapping);
                }

                // The command rethrows the write error, and the alert service must have received
                // that same exception instance exactly once.
                var error = await Assert.ThrowsAnyAsync<Exception>(async () => await screen.SaveCommand.Execute());
                Assert.Same(error, Assert.Single(alerts.Errors));
            }
            finally
            {
                // Removes the folder that blocked the file.
                Directory.Delete(path);
            }
        }
    }
}
