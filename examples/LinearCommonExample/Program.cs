/*
 * Reads an Intel-HEX file and prints its record count, data byte count, whole-file checksum and
 * each record's type, address and length. It then connects a SmBusUtil and runs a command script
 * through it. The arguments default to firmware.hex and script.csv. The exit code is 2 when
 * Connect throws USBDeviceException, 1 when the script fails, and 0 when it passes.
 */
using System;
using Linear.Common;
using Linear.Common.Hardware.Ftd;
using Linear.Common.HardwareLibrary;
using Linear.Common.Utilities;

namespace LinearCommonExample
{
    /// <summary>
    /// Reads an Intel-HEX file with QuanelinIntelHexFile, then runs a bus-command script with
    /// CommandScriptInterpreter over the SmBusUtil of the DC590 dongle.
    /// usage: LinearCommonExample.exe [file.hex] [script.csv]
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            string hexPath = args.Length > 0 ? args[0] : "firmware.hex";
            string scriptPath = args.Length > 1 ? args[1] : "script.csv";
            // The hex file is read and listed before any connection is tried.
            QuanelinIntelHexFile hex = QuanelinIntelHexFile.FromFile(hexPath);
            Console.WriteLine("{0}: {1} records, {2} data bytes, checksum 0x{3:X2}", hexPath, hex.HexRecords.Count, hex.AllBytes.Length, hex.WholeFileChecksum);
            foreach (QuanelinIntelHexRecord r in hex.HexRecords)
                Console.WriteLine("  {0,-14} 0x{1:X4} {2} bytes", r.RecordType, r.Address, r.RecordBytes.Length);

            SmBusUtil util = new SmBusUtil();
            try
            {
                util.Connect();
            }
            catch (USBDeviceException e)
            {
                Console.WriteLine("DC590: {0}", e.Message);
                // Only USBDeviceException is caught here; when it is thrown, the script is never
                // created or run.
                return 2;
            }
            CommandScriptInterpreter script = CommandScriptInterpreter.Create(util, scriptPath);
            bool ok = script.RunScript();
            // Disconnect is called right after RunScript returns, before the script's errors are
            // printed.
            util.Disconnect();
            foreach (string error in script.Errors)
                Console.WriteLine(error);
            Console.WriteLine("{0}: {1}", scriptPath, ok ? "all lines passed" : "failed");
            return ok ? 0 : 1;
        }
    }
}
