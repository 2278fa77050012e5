/*
 * Round-trip tests for the project repository, run against the program's shared hierarchy and
 * config state. Each test builds simulated chips with SimProject and changes a few registers in
 * their page bags. It then saves, loads or exports through IProjectRepository and reads the result
 * back from the same singletons. Because loading replaces what the shared hierarchy holds, the
 * tests join the non-parallel "Project singletons" collection, and ProjectTestBase empties the
 * hierarchy after each one.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Linear.Common.ProjectConfig.V3;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.Workspace;
using PRINOMEX.Persistence;
using StructureMap;
using Xunit;

namespace PRINOMEX.Tests.Project
{
    /// <summary>
    /// Membership of this collection keeps these tests from running at the same time as other tests
    /// that share the hierarchy, config state and publisher singletons.
    /// </summary>
    [Collection("Project singletons")]
    public class ProjectRepositoryTests : ProjectTestBase
    {
        /// <summary>
        /// xUnit creates a new test-class instance for every test, so each test gets its repository
        /// from the container afresh.
        /// </summary>
        private readonly IProjectRepository _repo = ObjectFactory.GetInstance<IProjectRepository>();

        [Fact]
        public void SavedProjectOpensWithItsChipsAndChangedRegisters()
        {
            List<IChip> chips = SimProject.Build(2);
            SimProject.Field(chips[0].DevicePages[1], QuanelinPmbusCommand.VOUT_COMMAND).CurrentValue = PmBusDataValue.CreateWord(0x2345);
            SimProject.Field(chips[1].DevicePages[0], QuanelinPmbusCommand.VIN_ON).CurrentValue = PmBusDataValue.CreateWord(0xCA40);
            chips[1].Name = "Rail B";
            string file = Path.GetTempFileName();

            // The saved project captures whatever the shared hierarchy and config state hold at
            // this point, including the two register edits and the renamed chip.
            _repo.SaveProject(new PersistedProject(file, SimProject.Hierarchy, SimProject.ConfigState));
            // Loading into the shared hierarchy is why the checks below read chips from
            // SimProject.Hierarchy rather than from the chips list built above.
            _repo.LoadProject(file);

            IChip[] opened = SimProject.Hierarchy.AllChips.ToArray();
            // Build was asked for two chips, so the test expects them back in order at consecutive
            // seven-bit addresses 0x58 and 0x59.
            Assert.Equal(new[] { 0x58, 0x59 }, opened.Select(c => (int)c.Address.SevenBitAddress));
            Assert.Equal(chips[0].DevicePages.Length, opened[0].DevicePages.Length);
            // The saved name was "Rail B", so the check uses NameWithoutAddress to compare against
            // that name alone.
            Assert.Equal("Rail B", opened[1].NameWithoutAddress);
            Assert.Equal(0x2345, SimProject.Field(opened[0].DevicePages[1], QuanelinPmbusCommand.VOUT_COMMAND).CurrentValue.RawUShortVal);
            Assert.Equal(0xCA40, SimProject.Field(opened[1].DevicePages[0], QuanelinPmbusCommand.VIN_ON).CurrentValue.RawUShortVal);
        }

        [Fact]
        public void SavedSimulatedProjectOpensAsSimulatedChipsHoldingTheSavedValues()
        {
            List<IChip> chips = SimProject.Build(2);
            SimProject.Field(chips[1].DevicePages[2], QuanelinPmbusCommand.VOUT_COMMAND).CurrentValue = PmBusDataValue.CreateWord(0x2345);
            string file = Path.GetTempFileName();
            _repo.SaveProject(new PersistedProject(file, SimProject.Hierarchy, SimProject.ConfigState));

            _repo.LoadProject(file);

            IChip[] opened = SimProject.Hierarchy.AllChips.ToArray();
            // Every reopened chip must still be the simulated system type, not some other kind of
            // chip.
            Assert.All(opened, c => Assert.IsType<QuanelinPmbusSystemFactory.QuanelinPmbusSimulatedSystem>(c));
            IDevicePage page = opened[1].DevicePages[2];
            // The value is read through the device page with ReadCommandValue, unlike the first
            // test, which reads it from the property bag.
            page.FailOnNack = true;
            Assert.Equal(0x2345, page.ReadCommandValue(QuanelinPmbusCommand.VOUT_COMMAND).RawUShortVal);
            // VerifyPagedValues must return nothing on every page of both chips.
            Assert.All(opened.SelectMany(c => c.DevicePages), p => Assert.Empty(p.VerifyPagedValues()));
        }

        [Fact]
        public void ValidityCheckRejectsAFileOfAnotherFormatVersion()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<ProjectConfig formatVersion=\"2.0.0.0\"></ProjectConfig>");
            string validity = null;
            Assert.False(_repo.TestProjectValidity(file, ref validity));
            // The test expects the returned message to name version 1.3.0.0.
            Assert.Contains("1.3.0.0", validity);
        }

        [Fact]
        public void TextExportReadsBackAsTheSavedConfig()
        {
            List<IChip> chips = SimProject.Build(2);
            SimProject.Field(chips[1].DevicePages[1], QuanelinPmbusCommand.VOUT_COMMAND).CurrentValue = PmBusDataValue.CreateWord(0x2345);
            PersistedProject project = new PersistedProject(Path.GetTempFileName(), SimProject.Hierarchy, SimProject.ConfigState);

            _repo.ExportProjectToTextFile(project);

            // The expected config is built straight from the hierarchy and config state with the
            // V3 converter, with no file involved.
            ProjectConfig saved = ConverterPageBagToV3.GetConfig(project.Hierarchy, project.ConfigState);
            ProjectConfig back = _repo.ImportTextFile(project.Filename);
            // Both configs are flattened to text lines, so the comparison covers addresses, model
            // numbers, silicon revisions, CRCs and every register value.
            Assert.Equal(listing(saved), listing(back));
            // Traced through listing: the second chip's seven-bit address is 0x59, or 89 in
            // decimal. It is followed by page 1, command id 33 (VOUT_COMMAND, 0x21 in PMBus), data
            // length 2, and the value printed as four hex digits.
            Assert.Contains("89 1 33 2 0x2345", listing(back));
        }

        /// <summary>
        /// Produces one line per chip, then one line per global register, then one line per page
        /// register, all in the config's own order.
        /// </summary>
        private static List<string> listing(ProjectConfig cfg)
        {
            List<string> lines = new List<string>();
            foreach (ChipConfig chip in cfg.ChipConfigs)
            {
                lines.Add(string.Format("{0} {1} {2} {3}", chip.SevenBitAddress, chip.ModelNumber, chip.SiliconRev, chip.ChipCrc));
                // Global registers carry "G" where page registers carry a page number, so the two
                // kinds cannot produce the same line.
                lines.AddRange(chip.GlobalConfig.RegValues.Select(r => string.Format("{0} G {1} {2} 0x{3:X4}", chip.SevenBitAddress, r.CmdId, r.DataLen, r.Value)));
                foreach (PageConfig page in chip.PageConfigs)
                    lines.AddRange(page.RegValues.Select(r => string.Format("{0} {1} {2} {3} 0x{4:X4}", chip.SevenBitAddress, page.PageNum, r.CmdId, r.DataLen, r.Value)));
            }
            return lines;
        }
    }
}
