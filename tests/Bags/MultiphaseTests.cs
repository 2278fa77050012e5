/*
 * Imports multiphase rails written in the V3 project-file format into MultiPhaseConfigState over
 * simulated 3880 chips, pushes them into the project configuration, and checks page names,
 * registers and the binding rules that keep phases in step. The chips and configuration state are
 * program singletons obtained through ObjectFactory, so every test runs inside a SimulatedChips
 * block that removes its chips and clears binding rules on dispose. A helper also replays opening
 * a saved project, so saving and writing through the rail address can be checked.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Linear.Common.ProjectConfig.V3;
using OBDEREN.PRINOMEX.Domain;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.Workspace;
using PRINOMEX.Persistence;
using StructureMap;
using OBDEREN.PRINOMEX.PropertyStuff;
using PRINOMEX.PropertyStuff;
using Xunit;

namespace PRINOMEX.Tests.Bags
{
    public class MultiphaseTests
    {
        /// <summary>
        /// The members "U0:0,U0:1" and the servo "U0:1" are found by chip name and page, so they
        /// only resolve while a simulated chip named U0 is in the hierarchy.
        /// </summary>
        static MultiPhaseConfigV3 TwoPhaseRailOnU0()
        {
            var rail = new MultiphaseRailGroupV3Config("VCORE", "U0:0,U0:1", 2, false, 0x40, 20f, "U0:1", 0.5f, 3900f, "1", true, true, 1f);
            // 0x58 is the seven-bit form of the 0xB0 address SimulatedChips uses; "500" and
            // "Phase90_270" are parsed into the enums checked below.
            var chip = new MultiphaseChipConfigV3("U0", 0x58, "500", "Phase90_270", true);
            return MultiPhaseConfigV3.Create(new List<MultiphaseRailGroupV3Config> { rail }, new List<MultiphaseChipConfigV3> { chip });
        }

        [Fact]
        public void ImportedRailIsWrittenToItsChannelsAndKeepsThemInStep()
        {
            using (var sim = new SimulatedChips(eMfrType.Obderen3880, 1))
            {
                var state = new MultiPhaseConfigState();
                // Resolves member and servo names against the chips already in the hierarchy, so
                // it must run after SimulatedChips has added them.
                state.CopyFromV3Config(TwoPhaseRailOnU0());

                MultiphaseRailGroup rail = state.RailGroups[0];
                Assert.Equal(sim.Chips[0].DevicePages, rail.MemberChannels);
                Assert.Same(sim.Chips[0].DevicePages[1], rail.ServoChannel);
                Assert.Equal(1, rail.PwmMode);
                MultiphaseChipConfig chip = state.ChipConfigs[0];
                Assert.Same(sim.Chips[0], chip.Chip);
                Assert.Equal(eFrequencySwitch3880_2_0.Khz500, chip.FrequencyInkHz);
                Assert.Equal(eMfrPhase3880.Phase90_270, chip.PhaseConfig);

                // Writes the imported settings into the chips' pages: the later asserts see the
                // renamed page, the rail address 0x40 on the servo page, and ENABLE_SERVO set only
                // on the servo channel (page 1), not on page 0.
                state.CopyWizardSettingsToConfigState((ProjectConfigState)ObjectFactory.GetInstance<IProjectConfigState>());
                Assert.Equal("VCORE ϕ2", sim.Chips[0].DevicePages[1].Name);
                Assert.Equal(0x40, sim.Bag(0, 1).GetFieldValue("MFR_RAIL_ADDRESS_OBDEREN3880").CurrentValue.ValueAsInt32);
                Assert.True(sim.Bag(0, 1).GetFieldValue("MFR_PWM_MODE_OBDEREN3880").CurrentValue.PwmModeObderen3880Value.ENABLE_SERVO);
                Assert.False(sim.Bag(0, 0).GetFieldValue("MFR_PWM_MODE_OBDEREN3880").CurrentValue.PwmModeObderen3880Value.ENABLE_SERVO);

                // Rules must exist before the edit below, or page 1 would not follow page 0.
                Assert.NotEmpty(state.BindingRules);
                SimulatedChips.Edit(sim.Bag(0, 0), "VOUT_COMMAND", 1.1f);
                Assert.Equal(1.1f, sim.Bag(0, 1).VoutValue, 3);
                // The raw words are compared too, so both pages hold the same encoding and not
                // only equal voltages after decoding.
                Assert.Equal(sim.Bag(0, 0).GetFieldValue("VOUT_COMMAND").CurrentValue.ValueAsInt32, sim.Bag(0, 1).GetFieldValue("VOUT_COMMAND").CurrentValue.ValueAsInt32);

            }
        }

        [Fact]
        public void RailsOnTwoChipsKeepEachChipsSharedSettingsApart()
        {
            // Two chips, U0 and U1, each carrying a rail on its own two pages.
            using (var sim = new SimulatedChips(eMfrType.Obderen3880, 2))
            {
                var rails = new List<MultiphaseRailGroupV3Config> {
                    new MultiphaseRailGroupV3Config("VCORE", "U0:0,U0:1", 2, false, 0x40, 20f, "U0:1", 0.5f, 3900f, "1", true, true, 1f),
                    new MultiphaseRailGroupV3Config("VDDQ", "U1:0,U1:1", 2, false, 0x41, 20f, "U1:1", 0.5f, 3900f, "1", true, true, 1f) };
                var chips = new List<MultiphaseChipConfigV3> {
                    new MultiphaseChipConfigV3("U0", 0x58, "500", "Phase90_270", true),
                    new MultiphaseChipConfigV3("U1", 0x59, "500", "Phase90_270", true) };
                var state = new MultiPhaseConfigState();
                state.CopyFromV3Config(MultiPhaseConfigV3.Create(rails, chips));
                state.CopyWizardSettingsToConfigState((ProjectConfigState)ObjectFactory.GetInstance<IProjectConfigState>());

                FieldValuePair u0 = sim.Bag(0, 0).GetFieldValue("MFR_PWM_CONFIG_OBDEREN3880");
                // U1's value is read before U0 is changed, so the assert shows that a binding of
                // chip-wide settings inside one chip does not reach the other chip.
                int u1 = sim.Bag(1, 0).GetFieldValue("MFR_PWM_CONFIG_OBDEREN3880").CurrentValue.ValueAsInt32;
                u0.CurrentValue = PmBusDataValue.CreateByte((byte)(u0.CurrentValue.ValueAsInt32 ^ 0x08));   // VIN_RANGE
                Assert.Equal(u1, sim.Bag(1, 0).GetFieldValue("MFR_PWM_CONFIG_OBDEREN3880").CurrentValue.ValueAsInt32);
            }
        }

        /// <summary>
        /// The two-phase rail on one simulated 3880 in a project opened as Open project loads a
        /// file (hierarchy rebuilt from the config, then its values); the test gets the config state
        /// and the opened chip, and the rail is closed again after.
        /// </summary>
        static void WithOpenedRail(SimulatedChips sim, System.Action<ProjectConfigState, IChip> test)
        {
            // The concrete type is needed for CopyFrom and for the project save below.
            var state = (ProjectConfigState)ObjectFactory.GetInstance<IProjectConfigState>();
            // A saved rail's pages hold its rail address.
            sim.Bag(0, 0).GetFieldValue("MFR_RAIL_ADDRESS_OBDEREN3880").CurrentValue.RawUShortVal = 0x40;
            sim.Bag(0, 1).GetFieldValue("MFR_RAIL_ADDRESS_OBDEREN3880").CurrentValue.RawUShortVal = 0x40;
            // Builds the configuration a save of the current hierarchy would produce; the
            // multiphase part is then added to it.
            ProjectConfig opened = ConverterPageBagToV3.GetConfig(new PersistedProject("", sim.Hierarchy, state).Hierarchy, state);
            opened.MultiPhaseConfigV3 = TwoPhaseRailOnU0();
            // Replaces the hierarchy's chips with those the registry derives from the
            // configuration, as loading a file does.
            sim.Hierarchy.RebuildFrom(ConfigFileProjectHierarchyRegistry.Instance[opened]);
            state.CopyFrom(opened);
            try
            {
                // The test gets the hierarchy's first chip after the rebuild, not sim.Chips[0].
                test(state, sim.Hierarchy.FirstChip);
            }
            finally
            {
                // Clearing the multiphase part and copying again removes the rail from the shared
                // state before the next test.
                opened.MultiPhaseConfigV3 = null;
                state.CopyFrom(opened);
                // SimulatedChips.Dispose only removes the chips it created, so the chip left by
                // the rebuild is removed here.
                sim.Hierarchy.RemoveChip(sim.Hierarchy.FirstChip);
            }
        }

        [Fact]
        public void SavedRailKeepsItsNominalVoltageAndLowRange()
        {
            using (var sim = new SimulatedChips(eMfrType.Obderen3880, 1))
                WithOpenedRail(sim, (state, chip) =>
                {
                    var file = new MemoryStream();
                    ObjectFactory.GetInstance<IProjectRepository>().SaveProjectToStream(new PersistedProject("", sim.Hierarchy, state), file);
                    // Rewound so ReadXml reads the saved project from its start.
                    file.Position = 0;
                    var saved = new ProjectConfig();
                    saved.ReadXml(XmlReader.Create(file), file);

                    // Both values must come out of the saved file as they were imported.
                    Assert.Equal(1f, saved.MultiPhaseConfigV3.RailGroupsV3Config[0].NominalRailVoltage);
                    Assert.True(saved.MultiPhaseConfigV3.RailGroupsV3Config[0].UseVoutLowRange);
                });
        }

        [Fact]
        public void OpenedRailEditsReachBothSimulatedChannelsThroughTheRailAddress()
        {
            using (var sim = new SimulatedChips(eMfrType.Obderen3880, 1))
                WithOpenedRail(sim, (state, chip) =>
                {
                    // The opened chip's page bag, fetched from the registry by page reference as
                    // the grid would.
                    PagePropertyBag phase1 = ObjectFactory.GetInstance<IPagePropertyRegistry>().GetPageBag(chip.DevicePages[0].PageRef);
                    // An edit in the grid, written to the chip as the main window writes it.
                    SimulatedChips.Edit(phase1, "VOUT_COMMAND", 1.1f);
                    // WriteFvp sends the last edited field to the chip; the edit alone only
                    // changes the bag.
                    phase1.WriteFvp(phase1.LastSelected);
                    ushort written = phase1.GetFieldValue("VOUT_COMMAND").CurrentValue.RawUShortVal;
                    // Reading each page's register from the chip shows the one write through the
                    // rail address reached both channels.
                    Assert.All(chip.DevicePages, p => Assert.Equal(written, p.ReadCommandValue(QuanelinPmbusCommand.VOUT_COMMAND).RawUShortVal));
                });
        }
    }
}
