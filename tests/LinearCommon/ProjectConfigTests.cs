/*
 * Saves project configurations to XML and loads them back, checking that values survive the round
 * trip, unchanged. Write serialises into an XmlDocument and returns its text, and Read parses a
 * string into a new ProjectConfig. The tests cover a full round trip, rejection of a different
 * format version, a chip saved without a global section, and a multiphase rail saved under one
 * culture and read under another.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Linear.Common.ProjectConfig.V3;
using Xunit;

namespace PRINOMEX.Tests.LinearCommon
{
    public class ProjectConfigTests
    {
        static string Write(ProjectConfig cfg)
        {
            var doc = new XmlDocument();
            cfg.WriteXml(doc.CreateNavigator());
            return doc.OuterXml;
        }

        /// <summary>
        /// ReadXml is given an XmlReader over a copy of the bytes as well as the original stream,
        /// so reading through one does not move the position of the other.
        /// </summary>
        static ProjectConfig Read(string xml)
        {
            var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml));
            var cfg = new ProjectConfig();
            using (var reader = XmlReader.Create(new MemoryStream(stream.ToArray())))
                cfg.ReadXml(reader, stream);
            return cfg;
        }

        static RegValue Reg(byte cmd, ushort val, byte len) { return new RegValue { CmdId = cmd, Value = val, DataLen = len }; }

        [Fact]
        public void ProjectIsWrittenAndReadBackUnchanged()
        {
            var chip = new ChipConfig { SevenBitAddress = 0x5C, ModelNumber = eModelNumber.OBDEREN2978, SiliconRev = new Version(2, 0), ChipCrc = 0x1234ABCD };
            chip.GlobalConfig.RegValues = new[] { Reg(0x10, 0x80, 1) };
            chip.PageConfigs = new[] {
                new PageConfig { PageName = "Rail A", PageNum = 0, RegValues = new[] { Reg(0x21, 0x2000, 2), Reg(0x01, 0x80, 1) } },
                new PageConfig { PageName = "Rail B", PageNum = 1, RegValues = new RegValue[0] } };
            string xml = Write(new ProjectConfig { ChipConfigs = new[] { chip } });
            // Each register is written with its command and value as 0x-prefixed hex and its
            // length in decimal.
            Assert.Contains("<Reg cmd=\"0x01\" hex=\"0x80\" len=\"1\" />", xml);

            ProjectConfig back = Read(xml);
            Assert.Equal(new Version(1, 3, 0, 0), back.FormatVersion);
            ChipConfig c = back.ChipConfigs[0];
            Assert.Equal(0x5C, c.SevenBitAddress);
            Assert.Equal(eModelNumber.OBDEREN2978, c.ModelNumber);
            Assert.Equal(0x1234ABCDu, c.ChipCrc);
            Assert.Equal(new[] { "Rail A", "Rail B" }, Array.ConvertAll(c.PageConfigs, p => p.PageName));
            Assert.Equal(0x2000, c.PageConfigs[0].RegValues[0].Value);
            Assert.False(back.HasMultiphaseConfig);
            // Writing the loaded object again must give exactly the same text as the first save,
            // so no field is lost or reformatted.
            Assert.Equal(xml, Write(back));
        }

        [Fact]
        public void OtherFormatVersionIsRejected()
        {
            var ex = Assert.Throws<Exception>(() => Read("<ProjectConfig formatVersion=\"2.0.0.0\" />"));
            // Reading throws a plain Exception whose message names both the expected version and
            // the one found.
            Assert.Equal("Expected v1.3.0.0 Project File format but found v2.0.0.0", ex.Message);
        }

        [Fact]
        public void ChipWithoutGlobalKeepsItsPagesAndSavesAgain()
        {
            ProjectConfig cfg = Read("<ProjectConfig formatVersion=\"1.3.0.0\"><Chip addr7bit=\"0x5C\" modelnum=\"OBDEREN2974\" siliconrev=\"1.0\"><Page name=\"P0\" num=\"0\"><Reg cmd=\"0x01\" hex=\"0x80\" len=\"1\" /></Page></Chip><Chip addr7bit=\"0x5D\" modelnum=\"OBDEREN2974\" siliconrev=\"1.0\" /></ProjectConfig>");
            Assert.Equal(2, cfg.ChipConfigs.Length);
            Assert.Equal("P0", cfg.ChipConfigs[0].PageConfigs[0].PageName);
            // A chip loaded without a Global element gains an empty Global element before its
            // pages when saved.
            Assert.Contains("<Global /><Page name=\"P0\" num=\"0\"><Reg cmd=\"0x01\" hex=\"0x80\" len=\"1\" />", Write(cfg));
        }

        [Fact]
        public void RailSavedUnderACommaCultureReadsTheSameUnderAnother()
        {
            var rail = new MultiphaseRailGroupV3Config("VCORE", "U0:0,U0:1", 2, false, 0x40, 20.5f, "U0:1", 0.5f, 3900f, "1", true, true, 1.2f);
            var doc = new XmlDocument();
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE uses a comma as its decimal separator, so 20.5 would read as "20,5" if the
            // writer followed the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                using (XmlWriter writer = doc.CreateNavigator().AppendChild())
                    rail.WriteXml(writer);
            }
            finally
            {
                // The culture is restored even if writing fails, since CurrentCulture is shared by
                // whatever else runs on this thread.
                CultureInfo.CurrentCulture = culture;
            }

            // Reading happens under the restored culture, so equal floats show that what was
            // written does not depend on the culture.
            MultiphaseRailGroupV3Config back = MultiphaseRailGroupV3Config.CreateFromXml(doc.CreateNavigator().SelectSingleNode("railGroup"));
            Assert.Equal(1.2f, back.NominalRailVoltage);
            Assert.Equal(20.5f, back.RailCurrentLimitInAmps);
        }
    }
}
