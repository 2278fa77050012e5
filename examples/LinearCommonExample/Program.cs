using System;
using Linear.Common.Hardware;
using Linear.Common.Hardware.Ftd;
using Linear.Common.Utilities;

namespace LinearCommonExample
{
    /// <summary>
    /// Reads an Intel-HEX file with QuanelinIntelHexFile, then opens the DC590 dongle that a
    /// bus-command script runs on.
    /// usage: LinearCommonExample.exe [file.hex]
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            string hexPath = args.Length > 0 ? args[0] : "firmware.hex";
            QuanelinIntelHexFile hex = QuanelinIntelHexFile.FromFile(hexPath);
            Console.WriteLine("{0}: {1} records, {2} data bytes, checksum 0x{3:X2}", hexPath, hex.HexRecords.Count, hex.AllBytes.Length, hex.WholeFileChecksum);
            foreach (QuanelinIntelHexRecord r in hex.HexRecords)
                Console.WriteLine("  {0,-14} 0x{1:X4} {2} bytes", r.RecordType, r.Address, r.RecordBytes.Length);

            DC590Library dc590 = new DC590Library();
            try
            {
                dc590.Connect();
                Console.WriteLine("DC590 connected: {0}", dc590.Device.DongleType);
                dc590.Disconnect();
                return 0;
            }
            catch (USBDeviceException e)
            {
                Console.WriteLine("DC590: {0}", e.Message);
                return 2;
            }
        }
    }
}
