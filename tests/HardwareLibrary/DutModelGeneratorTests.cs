/*
 * Generates a chip model assembly from an XML register map, loads it and drives it through
 * reflection, because the generated types are not known when the tests are compiled. The first
 * test runs the model against a recording bus and checks the exact bus transactions it produces.
 * The second test checks that a map whose generated code draws a compiler warning still yields an
 * assembly.
 */
using System;
using System.IO;
using System.Reflection;
using Linear.Common.HardwareLibrary;
using PRINOMEX.Tests.LinearCommon;
using Xunit;

namespace PRINOMEX.Tests.HardwareLibrary
{
    public class DutModelGeneratorTests
    {
        /// <summary>
        /// Reads a public property by name through reflection; a missing property gives a null
        /// PropertyInfo and the call then throws.
        /// </summary>
        static object Get(object o, string property) { return o.GetType().GetProperty(property).GetValue(o, null); }

        [Fact]
        public void ModelGeneratedFromTheShippedMapReadsAndWritesThroughPmBusDongle()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // The Guid makes each run's output path unique, so an earlier assembly at the same
            // path is never reused or overwritten.
            string dll = Path.Combine(Path.GetTempPath(), "ExampleChipModel" + Guid.NewGuid().ToString("N") + ".dll");
            XmlDutmodelGenerator.GenerateAssemblyFromXmlFile(dir, Path.Combine(dir, "RegisterMaps", "ExampleChip.xml"), dll);

            var bus = new CommandScriptInterpreterTests.RecordingBus { UsePEC = false };
            Type modelType = Assembly.LoadFrom(dll).GetType("Linear.Common.DutModel.ExampleChip.DutModel");
            // The model is built over the recording bus with 0x5A as its address, which is why
            // every recorded call carries 5A.
            object model = Activator.CreateInstance(modelType, bus, (byte)0x5A);

            object op = Get(model, "Operation");
            var margin = (IReadWriteRegByte)Get(op, "Margin");
            var on = (IReadWriteRegByte)Get(op, "On");
            Assert.Equal(0, on.ReadNow);            // 0x42: bit 7 clear
            // Only one "RB 5A 01" is expected, so the writes modify the cached 0x42: bits 5..2 are
            // clear, and 5 << 2 = 0x14, so the byte sent is 0x42 | 0x14 = 0x56.
            margin.WriteNow = 5;                    // bits 5..2 of the cached 0x42
            // Setting bit 7 in the cached 0x56 gives 0xD6, the second write.
            on.WriteNow = 1;
            var vout = (IReadWriteRegWord)Get(Get(model, "VoutCommand"), "Data");
            Assert.Equal(0xD3C0, vout.ReadNow);
            vout.WriteNow = 0x1234;
            Assert.Equal(0, ((IReadRegByte)Get(Get(model, "StatusByte"), "Busy")).ReadNow);
            ((XmlDutmodelGenerator.ISendCommand)Get(model, "ClearFaults")).SendCommand();

            // The order here follows the order of the reads, writes and the send-command above,
            // one entry for each bus access.
            Assert.Equal(new[] { "RB 5A 01", "WB 5A 01 56", "WB 5A 01 D6", "RW 5A 21", "WW 5A 21 1234", "RB 5A 78", "SC 5A 03" }, bus.Calls);
        }

        [Fact]
        public void MapWhoseModelCompilesWithAWarningIsGenerated()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            string map = Path.GetTempFileName();
            // A field named ToString hides the inherited method: the compiler warns, and builds.
            File.WriteAllText(map, "<Chip name=\"WarnChip\" mfrName=\"WARN_CHIP\"><Register name=\"Operation\" address=\"0x01\" protocol=\"ReadWriteByte\"><Field name=\"ToString\" type=\"Value\" hiBit=\"7\" loBit=\"7\" /></Register></Chip>");
            string dll = Path.Combine(Path.GetTempPath(), "WarnChipModel" + Guid.NewGuid().ToString("N") + ".dll");
            XmlDutmodelGenerator.GenerateAssemblyFromXmlFile(dir, map, dll);
            Assert.True(File.Exists(dll));
        }
    }
}
