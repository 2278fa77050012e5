// Stand-in for the Updater Application Block (Microsoft.ApplicationBlocks.Updater), which is not
// served. It reads the manifests from a local file named by the program's configuration
// (appSettings key "UpdaterManifestUri", a path relative to the program's folder or a file URI) or by the Uri it is given, and raises the download
// events; it downloads and installs nothing.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.ApplicationBlocks.Updater
{
    public class ApplicationUpdaterManager
    {
        public const string ManifestUriSetting = "UpdaterManifestUri";
        static ApplicationUpdaterManager msUpdater;

        public event DownloadStartedEventHandler DownloadStarted;
        public event DownloadProgressEventHandler DownloadProgress;
        public event DownloadCompletedEventHandler DownloadCompleted;
        public event DownloadErrorEventHandler DownloadError;
        public event ActivationErrorEventHandler ActivationError;
        public event ActivationInitializationAbortedEventHandler ActivationInitializationAborted;

        public static ApplicationUpdaterManager GetUpdater()
        {
            if (msUpdater == null) msUpdater = new ApplicationUpdaterManager();
            return msUpdater;
        }

        public Manifest[] CheckForUpdates()
        {
            string location = ConfigurationManager.AppSettings[ManifestUriSetting];
            if (string.IsNullOrEmpty(location))
                throw new InvalidOperationException("No update manifest location is configured (appSettings '" + ManifestUriSetting + "').");
            return CheckForUpdates(new Uri(new Uri(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\') + "/"), location));
        }

        /// <summary>
        /// Reads every &lt;manifest&gt; element of the file: its &lt;description&gt; and the sizes of its &lt;file&gt;s.
        /// </summary>
        public Manifest[] CheckForUpdates(Uri location)
        {
            if (!location.IsFile)
                throw new NotSupportedException("The update stand-in reads local manifest files only: " + location);
            XDocument doc = XDocument.Load(location.LocalPath);
            return doc.Descendants().Where(e => e.Name.LocalName == "manifest").Select(e => new Manifest(
                (string)e.Elements().FirstOrDefault(d => d.Name.LocalName == "description"),
                e.Descendants().Where(f => f.Name.LocalName == "file").Sum(f => (long?)f.Attribute("size") ?? 0))).ToArray();
        }

        public void Download(Manifest[] manifests, TimeSpan timeout)
        {
            foreach (Manifest m in manifests)
            {
                if (DownloadStarted != null) DownloadStarted(this, new DownloadStartedEventArgs(m));
                if (DownloadProgress != null && m.Size > 0) DownloadProgress(this, new DownloadProgressEventArgs(m, m.Size, m.Size));
                if (DownloadCompleted != null) DownloadCompleted(this, new ManifestEventArgs(m));
            }
        }

        /// <summary>
        /// Installs nothing.
        /// </summary>
        public void Activate(Manifest[] manifests)
        {
        }
    }
}
