/*
 * Exercises host and hardware code with no device attached: the DC590 USB library and a HID scope
 * report that they find nothing, and window bounds and a scope IP address persist across new
 * instances. The updater is also driven against a local manifest. Message boxes raised during the
 * updater checks are answered by a WinForms timer. The timer closes any open MessageBoxForm and
 * records its caption, so blocking dialog calls return and the test can assert on what was shown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Linear.Applications.Common;
using Linear.Common.GenericHid;
using Linear.Common.Hardware;
using Linear.Common.Hardware.Ftd;
using Linear.Common.Updater;
using Linear.Common.Utilities;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace PRINOMEX.Tests.LinearCommon
{
    public class DeviceAndHostTests
    {
        [Fact]
        public void NoDongleEndsInTheLibrarysOwnNotFoundException()
        {
            var dc590 = new DC590Library();
            // Connect fails with the library's own USBDeviceNotFoundException, and TryOpen on the
            // device also reports failure.
            Assert.Throws<USBDeviceNotFoundException>(() => dc590.Connect());
            Assert.False(dc590.Device.TryOpen());
        }

        [Fact]
        public void NoScopeIsReportedAsNotFound()
        {
            using (var form = new Form())
                Assert.False(new MikeScopeHid(form).Connect());
            // With no key held, Win32.IsKeyDown reports Shift as up.
            Assert.False(Win32.IsKeyDown(Keys.ShiftKey));
        }

        [Fact]
        public void WindowPositionAndScopeAddressSurviveARestart()
        {
            Rectangle saved = new Rectangle(40, 30, 320, 200);
            using (var first = new Form { Name = "PositionTestForm", StartPosition = FormStartPosition.Manual })
            {
                // Both forms have the same Name and the same "Tests" argument. The test expects
                // the bounds stored when the first form closes to be applied when the second form
                // is shown. Manual start position keeps Windows from placing the form over them.
                new RestoreWindowPos(first, "Tests");
                first.Show();
                first.Bounds = saved;
                first.Close();
            }
            // A new ScopeAddressManager instance reads this address back later, so the value has
            // to be stored outside the instance.
            new ScopeAddressManager().ScopeAddress = IPAddress.Parse("192.168.7.9");

            using (var second = new Form { Name = "PositionTestForm", StartPosition = FormStartPosition.Manual })
            {
                new RestoreWindowPos(second, "Tests");
                second.Show();
                Assert.Equal(saved, second.Bounds);
                second.Close();
            }
            Assert.Equal(IPAddress.Parse("192.168.7.9"), new ScopeAddressManager().ScopeAddress);
        }

        /// <summary>
        /// Writes ServerManifest.xml into an "updates" folder beside the test binaries. The version
        /// sits between the semicolons of the description, and PRINOMEX.exe is the only file
        /// listed.
        /// </summary>
        static void WriteManifest(string version)
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "updates");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "ServerManifest.xml"),
                "<manifests><manifest><description>_;" + version + ";</description><files><file source=\"PRINOMEX.exe\" size=\"2048\" /></files></manifest></manifests>");
        }

        /// <summary>Answers each message box with No (Close) and records its caption.</summary>
        static List<string> AnswerMessageBoxes(Timer timer)
        {
            var captions = new List<string>();
            // Timer ticks run on the UI thread and still fire inside a modal dialog's message
            // loop, so a message box is closed within about 50 ms of appearing.
            timer.Interval = 50;
            timer.Tick += (s, e) =>
            {
                // OpenForms is copied to a list first because closing a form changes the
                // collection while it is being enumerated.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f.GetType().Name == "MessageBoxForm") { captions.Add(f.Text); f.Close(); }
            };
            timer.Start();
            return captions;
        }

        [Fact]
        public void ManualUpdateCheckOffersANewerVersionOnly()
        {
            using (var form = new Form())
            using (var timer = new Timer())
            {
                var captions = AnswerMessageBoxes(timer);
                WriteManifest("0.0.0.0");
                // The form is shown and then hidden so the automatic check has a hidden main form
                // to show again. The loop below pumps messages for up to 10 s waiting for that.
                form.Show();
                form.Hide();
                var updater = new QuanelinAppUpdater();
                updater.InitializeAutoUpdate(form);
                // The automatic check finds nothing newer and shows the main form again.
                var until = DateTime.Now.AddSeconds(10);
                while (!form.Visible && DateTime.Now < until) Application.DoEvents();
                Assert.True(form.Visible);
                Assert.Empty(captions);

                WriteManifest("99.0.0.0");
                updater.CheckInteractive();
                WriteManifest("0.0.0.0");
                updater.CheckInteractive();
                Assert.Equal(new[] { "Update?", "Your Software is up to date" }, captions);
            }
        }
    }
}
