/*
 * Builds the printer command text for a part label. Format checks three keys and gets the
 * 256-character hex record from the injected format, which also runs all of that format's
 * validation. It then places the serial number, customer part number and record into a fixed
 * command template. The payload code only changes how the encoded data line separates its fields.
 */
using RallaRex.Interfaces;
using System;
using System.Collections.Generic;
using Unity;

namespace RallaRex.Customer.Torvono
{
    public class ClutchMappingLabel : IPrintableLabel
    {
        private readonly IExportableFileFormat _exportableFileFormat;

        public ClutchMappingLabel([Dependency("ClutchMappingFileFormat")] IExportableFileFormat exportableFileFormat)
        {
            _exportableFileFormat = exportableFileFormat ?? throw new ArgumentNullException(nameof(exportableFileFormat));
        }

        public string Name => "Clutch Mapping Label";

        public string Format(IDictionary<string, string> dictionary)
        {
            if (!dictionary.TryGetValue("PAYLOAD", out var payload)) throw new ArgumentNullException(nameof(payload));
            if (!dictionary.TryGetValue("SERIAL_NUMBER", out var serialNumber)) throw new ArgumentNullException(nameof(serialNumber));
            if (!dictionary.TryGetValue("CUSTOMER_PART_NUMBER", out var customerPartNumber)) throw new ArgumentNullException(nameof(customerPartNumber));

            var content = _exportableFileFormat.Format(dictionary);

            // The default data line separates its fields with <SUB><GS> tokens. For payload 133 it
            // is replaced by a line with no token before the 1T field and the raw character with
            // code 29 between fields.
            var controlString = $@"<STX><SUB><GS>1T{serialNumber}{customerPartNumber}<SUB><GS>9SDLCM.RDU.1<SUB><GS>12Z{content}<ETX>";
            // Pilot 3 (RDU 20 Spring Sleeve) payload is 133
            if (payload == "133")
            {
                controlString = $@"<STX>1T{serialNumber}{customerPartNumber}{(char)29}9SDLCM.RDU.1{(char)29}12Z{content}<ETX>";
            }

            // The verbatim template keeps its leading line break and each line's indentation in
            // the returned text; only the serial number, customer part number and control string
            // vary.
            return $@"
                <STX><ESC>C<ETX>
                <STX><ESC>P<ETX>
                <STX>E4;F4<ETX>
                <STX>H0;o89,282;c26;f3;h18;w23.5;d0,17;<ETX>
                <STX>H1;o125,282;c26;f3;h15;w12;d0,17;<ETX>
                <STX>H2;o189,282;c26;f3;h18;w23.5;d0,17;<ETX>
                <STX>H3;o223,282;c26;f3;h15;w12;d0,17;<ETX>
                <STX>B4;o258,0;c17;f3;h100;w5;d0,320;<ETX>
                <STX>W5;o225,272;l450;f3;h88;w4<ETX>
                <STX>W6;o127,272;l450;f3;h88;w4<ETX>
                <STX>R<ETX>
                <STX><ESC>E4<ETX>
                <STX><CAN><ETX>
                <STX>{serialNumber}<CR><ETX>
                <STX>SERIAL (S)<CR><ETX>
                <STX>{customerPartNumber}<CR><ETX>
                <STX>CUST PN (P)<CR><ETX>
                {controlString}
                <STX><ETB><ETX>";
        }

        /// <summary>
        /// Equality and hash use only the constant Name, so all instances equal each other.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ClutchMappingLabel label &&
                   Name == label.Name;
        }

        public override int GetHashCode()
        {
            return 539060726 + EqualityComparer<string>.Default.GetHashCode(this.Name);
        }
    }
}
