// Stand-in for the Updater Application Block's event arguments and handlers (see ApplicationUpdaterManager.cs).
using System;

namespace Microsoft.ApplicationBlocks.Updater
{
    public delegate void DownloadStartedEventHandler(object sender, DownloadStartedEventArgs e);
    public delegate void DownloadProgressEventHandler(object sender, DownloadProgressEventArgs e);
    public delegate void DownloadCompletedEventHandler(object sender, ManifestEventArgs e);
    public delegate void DownloadErrorEventHandler(object sender, ManifestErrorEventArgs e);
    public delegate void ActivationErrorEventHandler(object sender, ManifestErrorEventArgs e);
    public delegate void ActivationInitializationAbortedEventHandler(object sender, ManifestEventArgs e);

    public class ManifestEventArgs : EventArgs
    {
        public ManifestEventArgs(Manifest manifest) { Manifest = manifest; }
        public Manifest Manifest { get; private set; }
    }

    public class DownloadStartedEventArgs : ManifestEventArgs
    {
        public DownloadStartedEventArgs(Manifest manifest) : base(manifest) { }
    }

    public class DownloadProgressEventArgs : ManifestEventArgs
    {
        public DownloadProgressEventArgs(Manifest manifest, long bytesTransferred, long bytesTotal) : base(manifest)
        {
            BytesTransferred = bytesTransferred;
            BytesTotal = bytesTotal;
        }
        public long BytesTransferred { get; private set; }
        public long BytesTotal { get; private set; }
    }

    public class ManifestErrorEventArgs : ManifestEventArgs
    {
        public ManifestErrorEventArgs(Manifest manifest, Exception exception) : base(manifest) { Exception = exception; }
        public Exception Exception { get; private set; }
    }
}
