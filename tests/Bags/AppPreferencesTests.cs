/*
 * Round-trips the application preferences through their file: XDG_CONFIG_HOME is pointed at a
 * fresh temporary folder (on Unix .NET resolves the application-data folder from it), values are
 * set and saved, a second instance loads them, and the two are compared. The finally block puts
 * the variable back and deletes the folder, so other tests see the real settings again.
 */
using System;
using System.Drawing;
using System.IO;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using PRINOMEX.PropertyStuff;
using Xunit;

namespace PRINOMEX.Tests.Bags
{
    public class AppPreferencesTests
    {
        [Fact]
        public void PreferencesSavedToTheirFileAreLoadedBackEqual()
        {
            // The preferences file lives in the application-data folder, here a fresh one.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // May be null when the variable was unset; setting null again on restore removes it.
            string runFolder = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            try
            {
                // A new instance rather than AppPreferences.Instance, so the singleton other tests
                // read is not changed.
                var prefs = new AppPreferences();
                // Values that once equalled a [DefaultValue] and were therefore not written.
                prefs.RollingAverageWindowSize = 5;
                prefs.EnforceMfrIdCheck = true;
                prefs.TelemetryWarnForeColor = Color.Yellow;
                prefs.TelemetryDataPlotBackColor = Color.FromArgb(255, 1, 2, 3);
                prefs.SingleSupportedMfrType = eMfrType.Obderen3880;
                prefs.SingleSupportedObderen3880Rev = eObderen3880Rev.Obderen3880Rev2_0;
                prefs.TrackingConstraint = AppPreferences.eTrackingConstraint.Ratiometric;
                prefs.MaximumTelemetryUpdateRate = 2.5;
                prefs.SaveToPersistence();

                var back = new AppPreferences();
                back.LoadFromPersistence();

                // Comparing the whole XML catches any property that did not survive the round
                // trip; the single asserts below name the failing value.
                Assert.Equal(prefs.GetXmlString(), back.GetXmlString());
                Assert.Equal(5, back.RollingAverageWindowSize);
                Assert.True(back.EnforceMfrIdCheck);
                Assert.Equal(Color.Yellow, back.TelemetryWarnForeColor);
                Assert.Equal(eObderen3880Rev.Obderen3880Rev2_0, back.SingleSupportedObderen3880Rev);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", runFolder);
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }
    }
}
