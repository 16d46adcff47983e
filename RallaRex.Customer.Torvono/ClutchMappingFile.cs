/*
 * Writes an XML characterization file named after the serial number and returns its full path.
 * Create first checks that the dictionary holds the keys it needs. It then has the injected
 * format, the one registered as ClutchMappingFileFormat, turn the dictionary into one hex string.
 * That string is cut into eight fixed-width data lines, each line and two fixed lines go through
 * MicrochipDataString, and all ten lines are embedded in an XML document. Creating the directory
 * and writing the file both run inside the impersonation service's callback. Instances compare
 * equal by Name.
 */
using RallaRex.Interfaces;
using SystemInterface.IO;
using System;
using System.Collections.Generic;
using Unity;

namespace RallaRex.Customer.Torvono
{
    /// <summary>
    /// Keeps no state between Create calls beyond the five services set in the constructor.
    /// </summary>
    public class ClutchMappingFile : IExportableFile
    {
        private readonly IDirectory _directoryService;
        private readonly IFile _fileService;
        private readonly IPath _pathService;
        private readonly IExportableFileFormat _exportableFileFormat;
        private readonly IImpersonationService _impersonationService;

        /// <summary>
        /// Unity resolves the format argument under the registration name ClutchMappingFileFormat.
        /// Every argument is required, and a null one throws ArgumentNullException naming it.
        /// </summary>
        public ClutchMappingFile(IDirectory directoryService, IFile fileService, IPath pathService,
            IImpersonationService impersonationService,
            [Dependency("ClutchMappingFileFormat")] IExportableFileFormat exportableFileFormat)
        {
            _directoryService = directoryService ?? throw new ArgumentNullException(nameof(directoryService));
            _fileService = fileService ?? throw new ArgumentNullException(nameof(fileService));
            _pathService = pathService ?? throw new ArgumentNullException(nameof(pathService));
            _exportableFileFormat = exportableFileFormat ?? throw new ArgumentNullException(nameof(exportableFileFormat));
            _impersonationService = impersonationService ?? throw new ArgumentNullException(nameof(impersonationService));
        }

        public string Name => "Clutch Mapping File";

        /// <summary>
        /// Returns the path of the written file. For these keys only presence is checked: a missing
        /// one throws ArgumentNullException naming the value. The formatter below validates the
        /// values it reads itself, including that SERIAL_NUMBER is exactly 16 characters.
        /// </summary>
        public string Create(IDictionary<string, string> dictionary)
        {
            if (!dictionary.TryGetValue("DIRECTORY", out var directory)) throw new ArgumentNullException(nameof(directory));
            if (!dictionary.TryGetValue("IDENTIFIER", out var identifier)) throw new ArgumentNullException(nameof(identifier));
            if (!dictionary.TryGetValue("TIMESTAMP", out var timestamp)) throw new ArgumentNullException(nameof(timestamp));
            if (!dictionary.TryGetValue("CYCLE_ID", out var cycleId)) throw new ArgumentNullException(nameof(cycleId));
            if (!dictionary.TryGetValue("SERIAL_NUMBER", out var serialNumber)) throw new ArgumentNullException(nameof(serialNumber));
            if (!dictionary.TryGetValue("CUSTOMER_PART_NUMBER", out var customerPartNumber)) throw new ArgumentNullException(nameof(customerPartNumber));

            // Runs before any line is built, so an invalid dictionary fails before anything
            // touches the disk. With ClutchMappingFileFormat the result is 128 bytes written as
            // 256 hex characters, which the eight 32-character slices below consume exactly.
            var formattedContent = _exportableFileFormat.Format(dictionary);

            // MicrochipDataString must return a string exactly three characters longer than its
            // input: 12 in gives 15, the 40-character data lines give 43 and the 8-character end
            // line gives 11. Any other length throws ArgumentOutOfRangeException before the file
            // is written.
            var line01 = "020000040000".MicrochipDataString();

            if (line01.Length != 15)
            {
                throw new ArgumentOutOfRangeException(nameof(line01));
            }

            // Each data line is a fixed 8-character prefix plus the next 32 characters of the
            // formatted string, at offsets 0, 32, 64 and so on up to 224. If the formatted string
            // is shorter than 256 characters, Substring throws ArgumentOutOfRangeException at the
            // first slice that runs past its end.
            var line02 = ("10000000" + formattedContent.Substring(0, 32)).MicrochipDataString();

            if (line02.Length != 43)
            {
                throw new ArgumentOutOfRangeException(nameof(line02));
            }

            var line03 = ("10001000" + formattedContent.Substring(32, 32)).MicrochipDataString();

            if (line03.Length != 43)
            {
                throw new ArgumentOutOfRangeException(nameof(line03));
            }

            var line04 = ("10002000" + formattedContent.Substring(64, 32)).MicrochipDataString();

            if (line04.Length != 43)
            {
                throw new ArgumentOutOfRangeException(nameof(line04));
            }

            var line05 = ("10003000" + formattedContent.Substring(96, 32)).MicrochipDataString();

            if (line05.Length != 43)
            {
                throw new ArgumentOutOfRangeException(nameof(line05));
            }

            var line06 = ("10004000" + formattedContent.Substring(128, 32)).MicrochipDataString();

            if (line06.Length != 43)
            {
                throw new ArgumentOutOfRangeException(nameof(line06));
            }

            var line07 = ("10005000" + formattedContent.Substring(160, 32)).MicrochipDataString();

            if (line07.Length != 43)
            {
                throw new ArgumentOutOfRangeException(nameof(line07));
            }

            var line08 = ("10006000" + formattedContent.Substring(192, 32)).MicrochipDataString();

            if (line08.Length != 43)
            {
                throw new ArgumentOutOfRangeException(nameof(line08));
            }

            var line09 = ("10007000" + formattedContent.Substring(224, 32)).MicrochipDataString();

            if (line09.Length != 43)
            {
                throw new ArgumentOutOfRangeException(nameof(line09));
            }

            var line10 = "00000001".MicrochipDataString();

            if(line10.Length != 11)
            {
                throw new ArgumentOutOfRangeException(nameof(line10));
            }

            // The file name depends only on the serial number, so two calls with the same serial
            // number and directory target the same path.
            var fileName = serialNumber + ".xml";

            // The verbatim interpolated template keeps its indentation and line breaks in the
            // output. The line-address block is fixed text describing eight lines, while the Data
            // element receives all ten generated lines, one per text line. Only cycleId,
            // timestamp, identifier, customerPartNumber and serialNumber vary between files.
            var content = $@"<ShowCharacterizationInfo lang=""en-us"">
    <ApplicationArea>
        <Sender>
            <LogicalId>QLS-CM</LogicalId>
            <Component>TSC File</Component>
            <Task>TRID Data</Task>
            <ReferenceId>{cycleId}</ReferenceId>
            <Confirmation>0</Confirmation>
            <AuthorizationId>
            </AuthorizationId>
        </Sender>
        <CreationDateTime>{timestamp:yyyy-MM-ddTHH:mm:sszzz}</CreationDateTime>
        <BODId>{identifier}</BODId>
        <UserArea>
            <Ford.BODRevision>3.00.00</Ford.BODRevision>
            <Ford.TaskRevision>3.00.00</Ford.TaskRevision>
        </UserArea>
    </ApplicationArea>
    <DataArea>
        <Show confirm=""Never"" />
        <CharacterizationInfo>
            <ReadableCode></ReadableCode>
            <PartType>{customerPartNumber}</PartType>
            <ComponentType>RDUC</ComponentType>
            <ComponentSerialNumber>{serialNumber}{customerPartNumber}</ComponentSerialNumber>
            <CharacterizationDataType>DLCM.RDU.1</CharacterizationDataType>
            <CharacterizedPartSerialNumber>{serialNumber}</CharacterizedPartSerialNumber>
            <StartAddress>0</StartAddress>
            <TotalLineCount>8</TotalLineCount>
            <LineAddress LineNumber=""1"">
                <ByteCount>10</ByteCount>
                <Offset>0000</Offset>
            </LineAddress>
            <LineAddress LineNumber=""2"">
                <ByteCount>10</ByteCount>
                <Offset>0010</Offset>
            </LineAddress>
            <LineAddress LineNumber=""3"">
                <ByteCount>10</ByteCount>
                <Offset>0020</Offset>
            </LineAddress>
            <LineAddress LineNumber=""4"">
                <ByteCount>10</ByteCount>
                <Offset>0030</Offset>
            </LineAddress>
            <LineAddress LineNumber=""5"">
                <ByteCount>10</ByteCount>
                <Offset>0040</Offset>
            </LineAddress>
            <LineAddress LineNumber=""6"">
                <ByteCount>10</ByteCount>
                <Offset>0050</Offset>
            </LineAddress>
            <LineAddress LineNumber=""7"">
                <ByteCount>10</ByteCount>
                <Offset>0060</Offset>
            </LineAddress>
            <LineAddress LineNumber=""8"">
                <ByteCount>10</ByteCount>
                <Offset>0070</Offset>
            </LineAddress>
            <Data>{line01}
{line02}
{line03}
{line04}
{line05}
{line06}
{line07}
{line08}
{line09}
{line10}</Data>
            <VersionNumber>3.00.00</VersionNumber>
        </CharacterizationInfo>
    </DataArea>
</ShowCharacterizationInfo>";

            // The path is combined outside the callback; only the two disk operations run under
            // impersonation.
            var path = _pathService.Combine(directory, fileName);

            // CreateDirectory runs first so the folder exists before WriteAllText writes into it.
            _impersonationService.Impersonate(() =>
            {
                _directoryService.CreateDirectory(directory);
                _fileService.WriteAllText(path, content);
            });

            return path;
        }

        /// <summary>
        /// Equality depends only on Name, which is constant, so any two ClutchMappingFile instances
        /// are equal. GetHashCode hashes the same Name, which keeps it consistent with this.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ClutchMappingFile file &&
                   Name == file.Name;
        }

        public override int GetHashCode()
        {
            return 539060726 + EqualityComparer<string>.Default.GetHashCode(this.Name);
        }
    }
}
