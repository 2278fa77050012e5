/*
 * Checks CommandScriptInterpreter, which reads a text file of comma-separated bus commands and
 * replays them on an ISmBusUtil. RecordingBus logs each transfer and adds " pec" when UsePEC is
 * on, so the log shows the PEC state at every step. It also marks a transaction NACKed when the
 * command byte is in Nack. The tests cover a clean run, errors that let the run continue, and a
 * malformed line that halts it and hands the caller's bus settings back.
 */
using System.Collections.Generic;
using System.IO;
using Linear.Common;
using Linear.Common.Interfaces;
using Xunit;

namespace PRINOMEX.Tests.LinearCommon
{
    public class CommandScriptInterpreterTests
    {
        /// <summary>Recording bus: logs each transfer with the PEC state; NACKs the commands in Nack.</summary>
        public class RecordingBus : ISmBusUtil
        {
            public readonly List<string> Calls = new List<string>();
            public readonly HashSet<byte> Nack = new HashSet<byte>();
            public bool LastTransactionNacked { get; private set; }
            public bool FailOnNack { get; set; } = true;
            public bool UsePEC { get; set; } = true;
            public bool TransmitBadPEC { get; set; }
            /// <summary>
            /// The NACK flag is reset on every transfer, so it only ever describes the most recent
            /// one.
            /// </summary>
            void Log(string s, byte cmd) { Calls.Add(s + (UsePEC ? " pec" : "")); LastTransactionNacked = Nack.Contains(cmd); }
            public void Connect() { }
            public void Connect(int timeoutMs) { }
            public void Disconnect() { }
            public void WriteByte(byte a, byte c, byte d) { Log($"WB {a:X2} {c:X2} {d:X2}", c); }
            public void SendCommand(byte a, byte c) { Log($"SC {a:X2} {c:X2}", c); }
            public byte ReadByte(byte a, byte c) { Log($"RB {a:X2} {c:X2}", c); return 0x42; }
            public void WriteWord(byte a, byte c, ushort d) { Log($"WW {a:X2} {c:X2} {d:X4}", c); }
            public ushort ReadWord(byte a, byte c) { Log($"RW {a:X2} {c:X2}", c); return 0xD3C0; }
            public void SendByte(byte a, byte c) { Log($"SB {a:X2} {c:X2}", c); }
            public byte[] BlockRead(byte a, byte c) { Log($"BR {a:X2} {c:X2}", c); return new byte[0]; }
        }

        /// <summary>
        /// CommandScriptInterpreter.Create takes a path rather than text, so the script is first
        /// written to a fresh temporary file.
        /// </summary>
        static CommandScriptInterpreter Script(RecordingBus bus, string text)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, text);
            return CommandScriptInterpreter.Create(bus, file);
        }

        [Fact]
        public void ScriptRunsWritesReadComparesSleepAndPecLines()
        {
            var bus = new RecordingBus();
            // The script covers a comment line, a trailing comment, a 0x-prefixed address and an
            // RB with an expected value. It also has an RW with an empty expected field, SLEEP,
            // which puts nothing on the bus, and PECENABLE.
            var script = Script(bus, "# set up\nWB,5A,01,80\nWW,0x5A,21,1234 # vout\nRB,5A,78,42\nRW,5A,8B,\nSLEEP,1\nPECENABLE,1\nWB,5A,02,1E\n");
            Assert.True(script.RunScript());
            // The bus starts with UsePEC true, yet the first four transfers carry no pec, so the
            // run begins with PEC off until PECENABLE,1. The next line shows the caller's settings
            // are back afterwards.
            Assert.Equal(new[] { "WB 5A 01 80", "WW 5A 21 1234", "RB 5A 78", "RW 5A 8B", "WB 5A 02 1E pec" }, bus.Calls);
            Assert.True(bus.UsePEC && bus.FailOnNack);
        }

        [Fact]
        public void MismatchAndNackAreReportedAndTheScriptGoesOn()
        {
            var bus = new RecordingBus();
            bus.Nack.Add(0x03);
            // The RB expects 0x43 but the bus answers 0x42, and the SB uses command 0x03, which is
            // in Nack.
            var script = Script(bus, "RB,5A,78,43\nSB,5A,03\nWB,5A,01,00\n");
            Assert.False(script.RunScript());
            // All three lines reach the bus: a mismatch or a NACK adds an error and makes
            // RunScript return false, but the script keeps going.
            Assert.Equal(3, bus.Calls.Count);
            Assert.Contains("Expected Value: 0x43", script.Errors[0]);
            // The actual value is printed without a 0x prefix, unlike the expected one.
            Assert.Contains("Actual Value: 42", script.Errors[0]);
            Assert.Contains("NACK occurred", script.Errors[1]);
            Assert.Equal(2, script.Errors.Count);
        }

        [Fact]
        public void BadLineStopsTheScriptAndRestoresTheCallersSettings()
        {
            var bus = new RecordingBus { UsePEC = false, FailOnNack = true };
            // The lower-case "wb" is not accepted, so processing stops there and the last WB never
            // reaches the bus.
            var script = Script(bus, "PECENABLE,1\nWB,5A,01,80\nwb,5A,01,00\nWB,5A,02,00\n");
            Assert.False(script.RunScript());
            Assert.Equal(new[] { "WB 5A 01 80 pec" }, bus.Calls);
            Assert.Single(script.Errors);
            Assert.StartsWith("Exception Processing File", script.Errors[0]);
            Assert.Contains("wb", script.Errors[0]);
            // The script had turned PEC on, yet the caller's UsePEC false and FailOnNack true are
            // restored after the failure.
            Assert.False(bus.UsePEC);
            Assert.True(bus.FailOnNack);
        }
    }
}
