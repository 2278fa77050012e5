/*
 * Runs project-level behaviour over simulated chips from SimProject, with this collection so that
 * no other test using the same singletons runs in parallel. One test builds projects from
 * factories. Others run the telemetry poll thread against the shared event publisher and check
 * publishing, pausing, resuming, stopping, and marking a chip lost after its reads fail. The
 * remaining tests check read-all, write-all and verify through a project's config state, and the
 * order in which events reach observers and listeners.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using OBDEREN.PRINOMEX.Domain;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using PRINOMEX.Engine;
using PRINOMEX.PropertyStuff;
using Xunit;

namespace PRINOMEX.Tests.Project
{
    [Collection("Project singletons")]
    public class ProjectEngineTests : ProjectTestBase
    {
        [Fact]
        public void FactoriesBuildProjectsOfTheChipsTiedToTheConfigState()
        {
            List<IChip> chips = SimProject.Build(2);
            IPmbusProject project = new SixRailFactory().CreateNew(chips);
            Assert.Equal(new[] { 0x58, 0x59 }, project.Definition.Systems.Select(s => (int)s.Address.SevenBitAddress));
            // The last system in the definition maps back to the second chip that was passed in,
            // so systems follow the order of the chip list.
            Assert.Same(chips[1], project.PhysicalChips.GetPhysicalChip(project.Definition.Systems.Last()));
            Assert.Same(project, project.ConfigState.PmbusProject);
            Assert.Empty(new EmptyProjectFactory().CreateNew().PhysicalChips.Chips);
            IPmbusProject mock = new ProjectTestMockFactory().CreateNew();
            Assert.True(mock.PhysicalChips[0].DevicePages[0].Simulated);
        }

        [Fact]
        public void PollThreadPublishesTelemetryOfFoundChipsAndPausesResumesStops()
        {
            List<IChip> chips = SimProject.Build(2);
            Recorder rec = new Recorder();
            SimProject.Publisher.RegisterForSystemEvents(rec);
            // A chip that is not found is skipped by the poll, so its status stays unknown after
            // the invalidation below while the found chip's status becomes known.
            chips[1].Found = false;
            foreach (IChip chip in chips)
                chip.InvalidateStatus();
            double rate = AppPreferences.Instance.MaximumTelemetryUpdateRate;
            // The global preference is raised for this test and restored in finally, since
            // AppPreferences is one shared instance.
            AppPreferences.Instance.MaximumTelemetryUpdateRate = 20;
            TelemetryPollThread poll = new TelemetryPollThread(SimProject.Hierarchy.GetTransport(), SimProject.Hierarchy, null);
            try
            {
                poll.Start(new List<IChip>());
                Assert.True(SimProject.WaitFor(() => rec.Telemetry >= 2));
                Assert.True(chips[0].StatusIsKnown);
                Assert.False(chips[1].StatusIsKnown);
                poll.Pause();
                int paused = -1;
                // A poll already running when Pause is called can still publish, so this waits
                // until the count stays the same over a 400 ms sleep. Starting from -1 makes the
                // first check always fail.
                Assert.True(SimProject.WaitFor(() => { int now = paused; paused = rec.Telemetry; Thread.Sleep(400); return now == paused; }));
                Thread.Sleep(400);
                // A further 400 ms with no new telemetry shows that the pause holds.
                Assert.Equal(paused, rec.Telemetry);
                poll.Resume();
                Assert.True(SimProject.WaitFor(() => rec.Telemetry > paused));
                poll.Pause();
                // Stop is called while the thread is paused, and the thread must still end.
                poll.Stop();
                Assert.False(poll.Running);
            }
            finally
            {
                // Runs again here so the thread is stopped even when an assertion above has
                // failed.
                poll.Stop();
                SimProject.Publisher.UnRegister(rec);
                AppPreferences.Instance.MaximumTelemetryUpdateRate = rate;
            }
        }

        [Fact]
        public void PollThreadMarksAChipLostAfterItsReadsFail()
        {
            List<IChip> chips = SimProject.Build(1);
            Recorder rec = new Recorder();
            SimProject.Publisher.RegisterForChipEvents(rec, chips[0]);
            SimProject.Publisher.AddListener(rec);
            IPmbusTransport simulated = chips[0].Transport;
            TelemetryPollThread poll = new TelemetryPollThread(simulated, SimProject.Hierarchy, null);
            try
            {
                poll.Start(new List<IChip>());
                // A brief failure, then clean passes for longer than a chip must fail to be lost.
                chips[0].Transport = QuanelinPmbusTransportFactory.CreateRealTransport();
                Thread.Sleep(300);
                chips[0].Transport = simulated;
                // The clean period is much longer than the failing one, and the assertion below
                // expects no "lost" event, so the earlier failures must not add up toward losing
                // the chip.
                Thread.Sleep(2500);
                // The chip's transport now goes to a dongle, and none is attached.
                chips[0].Transport = QuanelinPmbusTransportFactory.CreateRealTransport();
                Thread.Sleep(1000);
                // One second of failing reads is not yet enough to mark the chip lost.
                Assert.False(rec.Saw("lost"));
                Assert.True(SimProject.WaitFor(() => !chips[0].Found, 8000));
                // Losing the chip publishes a "lost" event and also a hierarchy change.
                Assert.True(SimProject.WaitFor(() => rec.Saw("lost") && rec.Saw("hierarchy")));
            }
            finally
            {
                poll.Stop();
                SimProject.Publisher.RemoveListener(rec);
            }
        }

        [Fact]
        public void ReadAllWriteAllAndVerifyAgainstTheChipsRestoreQuietModes()
        {
            List<IChip> chips = SimProject.Build(2);
            IPmbusProject project = new SixRailFactory().CreateNew(chips);
            IDevicePage page = chips[1].DevicePages[1];
            // The page's quiet-mode flags are saved so the test can check that read-all puts them
            // back.
            bool checkStatus = page.CheckStatusAfterEachCommand, onChangeOnly = page.SendDataOnChangeOnly;

            // The value is written to the chip directly, behind the config state, so only a
            // read-all can bring it into the field.
            page.WriteCommandValue(QuanelinPmbusCommand.VOUT_COMMAND, PmBusDataValue.CreateWord(0x2345));
            project.ConfigState.ReadAllFromDevices();
            FieldValuePair vout = SimProject.Field(page, QuanelinPmbusCommand.VOUT_COMMAND);
            Assert.Equal(0x2345, vout.CurrentValue.RawUShortVal);
            Assert.Equal(checkStatus, page.CheckStatusAfterEachCommand);
            Assert.Equal(onChangeOnly, page.SendDataOnChangeOnly);

            vout.CurrentValue = PmBusDataValue.CreateWord(0x2100);
            project.ConfigState.WriteAllToDevices();
            // Reading straight from the chip shows that write-all sent the edited field value.
            Assert.Equal(0x2100, page.ReadCommandValue(QuanelinPmbusCommand.VOUT_COMMAND).RawUShortVal);
            Assert.Empty(SimProject.Bag(page).VerifyPagedValues());

            page.WriteCommandValue(QuanelinPmbusCommand.VOUT_COMMAND, PmBusDataValue.CreateWord(0x2200));
            // A direct write that differs from the stored field gives exactly one mismatch, named
            // after the command.
            Assert.Equal("VOUT_COMMAND", SimProject.Bag(page).VerifyPagedValues().Single().RegisterName);
        }

        [Fact]
        public void EventsReachRegisteredObserversAndListeners()
        {
            List<IChip> chips = SimProject.Build(1);
            Recorder rec = new Recorder();
            SimProject.Publisher.RegisterForChipEvents(rec, chips[0]);
            SimProject.Publisher.RegisterForSystemEvents(rec);
            SimProject.Publisher.AddListener(rec);
            try
            {
                SimProject.Publisher.MarkAsLost(chips[0]);
                SimProject.Publisher.MarkAsFound(chips[0]);
                chips[0].Name = "renamed";
                SimProject.Publisher.PublishReadAllInSystem();
                // The wait covers delivery that may finish after the publish call returns; "read
                // all" is the last event expected.
                Assert.True(SimProject.WaitFor(() => rec.Saw("read all")));
                // Each of lost and found is followed by a status event, and the rename produces
                // the hierarchy event before read-all.
                Assert.Equal(new[] { "lost", "status", "found", "status", "hierarchy", "read all" }, rec.Events);
                Assert.Same(SimProject.Hierarchy, rec.LastHierarchy);
            }
            finally
            {
                SimProject.Publisher.UnRegister(rec);
                SimProject.Publisher.RemoveListener(rec);
            }
        }
    }
}
