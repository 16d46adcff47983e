/*
 * Tests the Torvono customer plug-ins: the container built as the program builds it with the
 * polling module's registration scan, the clutch mapping payload formatter, the exported file, the
 * printed labels, the SQL commands' input checks and the hex checksum helper. Input builds a
 * complete dictionary of field names to text values, and tests copy it and change one entry to
 * make a single case fail. The formatter returns a hex string whose decoded bytes must sum to zero
 * modulo 256, and the label tests look for that string inside the label text.
 */
namespace RallaRex.Tests.Customer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using Newtonsoft.Json.Serialization;
    using RallaRex.Customer.Torvono;
    using RallaRex.Database.Interfaces.Model;
    using RallaRex.Infrastructure;
    using RallaRex.Infrastructure.Services;
    using RallaRex.Interfaces;
    using RallaRex.Interfaces.Models;
    using RallaRex.Polling.ControlLogix.Infrastructure;
    using RallaRex.Polling.Infrastructure;
    using RallaRex.Polling.Interfaces;
    using RallaRex.Tests.PollingControlLogix;
    using SystemInterface.IO;
    using SystemWrapper.IO;
    using Unity;
    using Xunit;

    public class TorvonoTests
    {
        /// <summary>
        /// The container as the program registers it (JsonSettings in place of the WPF-bound
        /// ViewJsonSettings), then the polling module's registration scan.
        /// </summary>
        internal static IUnityContainer Container()
        {
            var container = new UnityContainer();
            // Registers the shared logger instance from the ControlLogix polling tests.
            container.RegisterInstance(LogixPlcServiceTests.Logger);
            container.RegisterSingleton<IDirectory, DirectoryWrapper>();
            container.RegisterSingleton<IFile, FileWrapper>();
            container.RegisterSingleton<IPath, PathWrapper>();
            container.RegisterSingleton<IContractResolver, UnityContractResolver>();
            container.RegisterSingleton<IJsonSettings, JsonSettings>();
            container.RegisterSingleton<ISettingsService, SettingsService>();
            // Adds the polling registrations, which include the plug-ins the scan test lists.
            PollingUnityRegistration.RegisterCommon(container);
            return container;
        }

        /// <summary>A full input for the given payload: rising curves, kiss point and gains in range.</summary>
        internal static Dictionary<string, string> Input(string payload, string directory = null)
        {
            var input = new Dictionary<string, string>
            {
                ["DIRECTORY"] = directory, ["IDENTIFIER"] = "ID-1", ["TIMESTAMP"] = "2024-01-02T03:04:05", ["CYCLE_ID"] = "7",
                ["SERIAL_NUMBER"] = "17001D026J123456", ["CUSTOMER_PART_NUMBER"] = "K2GW 4000 ED", ["PAYLOAD"] = payload
            };

            // Payload 133 fills both the LEFT and RIGHT keys, while every other payload fills only
            // LEFT, so an input built for another payload and then switched to 133 has no RIGHT
            // values.
            foreach (var side in payload == "133" ? new[] { "LEFT", "RIGHT" } : new[] { "LEFT" })
            {
                for (int i = 1; i <= 12; i++)
                {
                    // Positions run from 1700 to 7200 in steps of 500 and forces from 1000 to
                    // 12000, so both curves rise with i; the two-digit index gives keys such as
                    // CURVE_FORCES_LEFT_01.
                    input[$"CURVE_POSITIONS_{side}_{i:00}"] = (1200 + i * 500).ToString();
                    input[$"CURVE_FORCES_{side}_{i:00}"] = (i * 1000).ToString();
                }

                input[$"KISSPOINT_{side}"] = "2000";
                // The three gain labels of a side share one value.
                input[$"GAIN_{side}_01_LABEL"] = input[$"GAIN_{side}_02_LABEL"] = input[$"GAIN_{side}_03_LABEL"] = "100";
            }

            return input;
        }

        [Fact]
        public void Scan_RegistersEachPlugInUnderItsTypeName()
        {
            var container = Container();

            Assert.IsType<StrategyResolver>(container.Resolve<IStrategyResolver>());
            // The six command names are sorted ordinally, so the check does not depend on
            // registration order.
            Assert.Equal(
                new[] { "OP1010 Pinion Lookup", "OP1020 Ring Gear Lookup", "OP2010 Pinion Lookup", "OP2020 Ring Gear Lookup", "Packout", "Print Label" },
                container.ResolveAll<ISqlCommand>().Select(x => x.Name).OrderBy(x => x, StringComparer.Ordinal));
            // Resolving by interface and by concrete type under the same name gives the same
            // instance, so one object serves both registrations.
            Assert.Same(container.Resolve<ISqlCommand>("PackoutCommand"), container.Resolve<PackoutCommand>("PackoutCommand"));
            // Exactly one exportable file is registered, and it is the same object as the named
            // ClutchMappingFile.
            Assert.Same(Assert.Single(container.ResolveAll<IExportableFile>()), container.Resolve(typeof(ClutchMappingFile), "ClutchMappingFile"));
            Assert.Equal(2, container.ResolveAll<IPrintableLabel>().Count());
        }

        [Theory]
        [InlineData("113")]
        [InlineData("122")]
        [InlineData("133")]
        public void Format_GivesPayloadBytesWithChecksum(string payload)
        {
            string hex = new ClutchMappingFileFormat().Format(Input(payload));

            // 256 hex digits decode to 128 bytes.
            Assert.Equal(256, hex.Length);
            byte[] bytes = Convert.FromHexString(hex);
            // The bytes are summed modulo 256, so a checksum byte must balance the rest to zero.
            Assert.Equal(0, bytes.Sum(x => x) % 256);
            // The first 20 bytes read as ASCII give the 3-digit payload, then 0, then the
            // 16-character serial number.
            Assert.Equal(payload + "017001D026J123456", System.Text.Encoding.ASCII.GetString(bytes, 0, 20));
        }

        [Fact]
        public void Format_RejectsMissingOrOutOfRangeValues()
        {
            var format = new ClutchMappingFileFormat();
            var unknownPayload = Input("113");
            unknownPayload["PAYLOAD"] = "999";
            var farKisspoint = Input("113");
            farKisspoint["KISSPOINT_LEFT"] = "3000";
            var noRightSide = Input("113");
            // Payload 133 needs RIGHT values that an input built for 113 does not have.
            noRightSide["PAYLOAD"] = "133";

            Assert.Throws<ArgumentOutOfRangeException>(() => format.Format(unknownPayload));
            Assert.Throws<ArgumentOutOfRangeException>(() => format.Format(farKisspoint));
            // An absent key gives ArgumentNullException, while an unknown payload or an
            // out-of-range kiss point gives ArgumentOutOfRangeException.
            Assert.Throws<ArgumentNullException>(() => format.Format(noRightSide));
        }

        [Fact]
        public void FileCreate_WritesTheRecordsUnderImpersonation()
        {
            // A fresh folder under the temp path, so the expected file location is known in
            // advance.
            string directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            var file = Container().Resolve<IExportableFile>("ClutchMappingFile");

            string path = file.Create(Input("113", directory));

            // The file is named after the serial number, with an .xml extension.
            Assert.Equal(Path.Combine(directory, "17001D026J123456.xml"), path);
            // Counts the lines that begin with a colon once trimmed and stripped of <Data>, and
            // expects ten such records.
            Assert.Equal(10, File.ReadAllLines(path).Count(x => x.Trim().Replace("<Data>", "").StartsWith(":")));
            Directory.Delete(directory, true);
        }

        [Fact]
        public void Labels_CarryThePayload()
        {
            var format = new ClutchMappingFileFormat();
            var label = new ClutchMappingLabel(format);

            // The 113 label holds the text <GS> before 12Z, while the 133 label holds the
            // character with code 29 in that place; both then carry the formatted hex followed by
            // <ETX>.
            Assert.Contains("<GS>12Z" + format.Format(Input("113")) + "<ETX>", label.Format(Input("113")));
            Assert.Contains((char)29 + "12Z" + format.Format(Input("133")) + "<ETX>", label.Format(Input("133")));
            // The test label ignores its input, so null still gives text containing the serial
            // number.
            Assert.Contains("17001D026J123456", new ClutchMappingTestLabel().Format(null));
        }

        [Fact]
        public async Task Commands_CheckTheirInput()
        {
            // Two input shapes: the lookup commands accept WriteDataChildrenInput and reject
            // GetBuildChildrenInput with ArgumentOutOfRangeException.
            var writeData = new WriteDataChildrenInput(null, WriteData.Default, InnerTransaction.TestingDefault());
            var wrongOutput = new GetBuildChildrenInput(null, null, InnerTransaction.TestingDefault());

            foreach (ISqlCommand lookup in new ISqlCommand[] { new Loop1PinionCommand(), new Loop2RingGearCommand() })
            {
                await lookup.Execute(writeData);
                await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() => lookup.Execute(wrongOutput));
            }

            foreach (ISqlCommand command in new ISqlCommand[] { new PackoutCommand(), new PrintLabelCommand() })
            {
                await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() => command.Execute("input"));
                await Assert.ThrowsAsync<ArgumentNullException>(() => command.Execute(writeData));
            }
        }

        [Fact]
        public void MicrochipDataString_AppendsTheChecksum()
        {
            // 0x01 + 0x02 + 0xFD is 0x100, so the appended byte makes the data sum to zero modulo
            // 256, and the result is prefixed with a colon.
            Assert.Equal(":0102FD", "0102".MicrochipDataString());
            // An odd number of hex digits cannot be split into bytes, so the call throws
            // FormatException.
            Assert.Throws<FormatException>(() => "012".MicrochipDataString());
        }
    }
}
