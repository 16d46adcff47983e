/*
 * Produces a fixed sample label for print testing and ignores the dictionary it receives. It
 * assembles a record from hard-coded values in the field order of ClutchMappingFileFormat's
 * left-only layout, with 54 zero bytes where the right-side and padding area would be. It adds the
 * same checksum byte and embeds the hex in a shorter label template. None of
 * ClutchMappingFileFormat's validation runs here, so values the formatter would reject are printed
 * as they are.
 */
using RallaRex.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RallaRex.Customer.Torvono
{
    public class ClutchMappingTestLabel : IPrintableLabel
    {
        public string Name => "Clutch Mapping Label (Testing)";

        public string Format(IDictionary<string, string> dictionary)
        {
            var payload = "113";                    //Hard coded for tesng purposes 
            var serialNumber = "17001D026J123456";  //Hard coded for tesng purposes 
            var customerPartNumber = "K2GW 4000 ED"; //Hard coded for tesng purposes 
            var curvePositions = new[] { 500, 1000, 1500, 2000, 2500, 3000, 3500, 4000, 4500, 5000, 5500, 6000 };   // dummy data
            var curveForces = new[] { 500, 5500, 10500, 15500, 20500, 25500, 30500, 35500, 40500, 45500, 50500, 55500};   // dummy data
            var kisspointLeft = 2500;  //Hard coded for tesng purposes 
            var calValueLeft1 = 80;  //Hard coded for tesng purposes 
            var calValueLeft2 = 100;  //Hard coded for tesng purposes 
            var calValueLeft3 = 120;  //Hard coded for tesng purposes 

            var prefix = Encoding.ASCII.GetBytes(payload);
            var serialNumberBytes = Encoding.ASCII.GetBytes(serialNumber.PadLeft(17, '0'));
            // The sample curves are int arrays, so BitConverter gives four bytes per value: 48
            // bytes per curve rather than the 24 the formatter writes for 16-bit values.
            var curvePositionsBytes = curvePositions.SelectMany(BitConverter.GetBytes).ToArray();
            var curveForcesBytes = curveForces.SelectMany(BitConverter.GetBytes).ToArray();
            var kisspointLeftBytes = BitConverter.GetBytes(Convert.ToInt16(kisspointLeft)).ToArray();


            // right side data set to 0 for testing purposes. 

            var calValueRightBytes = new byte[54];
            for (var i = 0; i < calValueRightBytes.Length; i++)
            {
                calValueRightBytes[i] = 0;
            }

            // The concatenation comes to 3 + 17 + 48 + 48 + 2 = 118 bytes. The three gains and 54
            // zeros raise that to 175 before the checksum, so the record is 176 bytes, or 352 hex
            // characters.
            var bytes = prefix.Concat(serialNumberBytes).Concat(curvePositionsBytes).Concat(curveForcesBytes).Concat(kisspointLeftBytes)
                 .ToList();

            bytes.Add(Convert.ToByte(calValueLeft1));
            bytes.Add(Convert.ToByte(calValueLeft2));
            bytes.Add(Convert.ToByte(calValueLeft3));

            bytes.AddRange(calValueRightBytes);

            var checksum = (byte)(256 - Mod(bytes.Sum(x => x), 256));

            bytes.Add(checksum);

            var stringData = BitConverter.ToString(bytes.ToArray()).Replace("-", "");

            // Unlike ClutchMappingLabel, this template prints only the serial number as plain text
            // and always uses the <SUB><GS> separators, whatever the payload.
            var content = $@"
                    <STX><ESC>C<ETX>
                    <STX><ESC>P<ETX>
                    <STX>E4;F4<ETX>
                    <STX>H0;o2,278;c26;h15;w13;d0,17;<ETX>
                    <STX>B1;o0,0;c17;h100;w5;d0,320;<ETX>
                    <STX>R<ETX>
                    <STX><ESC>E4<ETX>
                    <STX><CAN><ETX>
                    <STX>{serialNumber}<CR><ETX>
                    <STX><SUB><GS>1T{serialNumber}{customerPartNumber}<SUB><GS>9SDLCM.RDU.1<SUB><GS>12Z{stringData}<ETX>
                    <STX><ETB><ETX>
                ";

            return content;
        }

        /// <summary>
        /// Gives a remainder in 0 to m - 1 for either sign of x; here the byte sum is never
        /// negative.
        /// </summary>
        private static int Mod(int x, int m)
        {
            return (x % m + m) % m;
        }
        /// <summary>
        /// Equality and hash depend only on the constant Name, so all instances are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ClutchMappingTestLabel label &&
                   Name == label.Name;
        }

        public override int GetHashCode()
        {
            return 539060726 + EqualityComparer<string>.Default.GetHashCode(this.Name);
        }
    }
}
