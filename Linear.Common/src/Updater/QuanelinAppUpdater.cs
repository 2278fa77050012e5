/*
 * Runs the application's auto-update check on a background thread and drives the user interface
 * from that thread. InitializeAutoUpdate starts mStartUpdater, which subscribes to the updater's
 * events, waits for the form's window handle, filters the repository manifests through
 * checkShouldDownloadManifest, and then downloads and activates the chosen ones. Every UI step
 * goes through tryInvoke onto the form's thread. The event handlers report back through shared
 * flags such as _manifestDownloaded and _downloadCancelled, which the thread reads after Download
 * returns. StopUpdater and the ProcessExit handler end the thread, and InteractiveAutoUpdate and
 * CheckInteractive are the user-started variants.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Linear.Common.Utilities;
using Microsoft.ApplicationBlocks.Updater;

namespace Linear.Common.Updater
{
	public class QuanelinAppUpdater
	{
        public QuanelinAppUpdater()
        {

        }

        /// <summary>
        /// Replaces any running updater thread before starting a new one. It returns at once, so a
        /// caller that needs the result must wait for mUpdateCheckDone, as InteractiveAutoUpdate
        /// does.
        /// </summary>
        public void InitializeAutoUpdate(Form form)
		{
            try
            {
                _parentForm = form;
                this.StopUpdater();
                _updaterThread = new Thread(mStartUpdater);
                _updaterThread.Start();
            }
            catch (Exception err)
            {
                Trace.WriteLine(string.Format("Error Initializing AutoUpdater: {0}", err.Message));
            }
		}

        private void _updater_ActivationInitializationAborted(object sender, ManifestEventArgs e)
        {
        }

        /// <summary>
        /// Form whose thread runs every invoked delegate. The updater thread copies it from
        /// _parentForm, and it is non-null only after a first run, which mStartUpdater uses to
        /// detect event handlers it must detach.
        /// </summary>
        private Form mForm;
        /// <summary>
        /// Progress window, created on the UI thread only when there is something to download; the
        /// progress, completion and error handlers use it.
        /// </summary>
        private QuanelinPleaseWaitUpdating mPleaseWaitForm;

        void _updater_DownloadProgress(object sender, DownloadProgressEventArgs e)
        {
            VoidDelegate dlgt = delegate()
            {
                // The percentage is computed in double and truncated, so 512 of 2048 bytes gives
                // 25.
                mPleaseWaitForm.Progress = (int)(100.0 * e.BytesTransferred / e.BytesTotal);
                mPleaseWaitForm.SetByteValues(e.BytesTransferred, e.BytesTotal);
            };

            tryInvoke(dlgt);
        }

		#region Private Methods

        private ApplicationUpdaterManager _updater = null;
		/// <summary>
		/// Runs the delegate synchronously on mForm's thread, so the worker blocks until the
		/// delegate finishes and then sees what it changed. If the form has no window handle yet,
		/// the delegate is silently dropped, and any exception it throws is only traced.
		/// </summary>
		private void tryInvoke(VoidDelegate dlgt)
		{
			if (mForm.IsHandleCreated)
			{
				try
				{
					Trace.WriteLine(string.Format("Invoking Delegate {0}", dlgt.Method.Name));
					mForm.Invoke(dlgt);
				}
				catch (Exception err)
				{
					Trace.WriteLine(string.Format("Exception in AutoUpdater: {0}\nStackTrace:{1}", err.Message, err.ToString()));
				}
			}
		}

        /// <summary>
        /// Form given by the caller; it owns the message boxes and is hidden while a download runs.
        /// </summary>
        private Form _parentForm;
        private Thread _updaterThread = null;
        /// <summary>
        /// Loop flag for mStartUpdater; StopUpdater clears it to end both the hourly loop and the
        /// wait for a window handle.
        /// </summary>
        private bool mRun = false;
        /// <summary>
        /// Milliseconds that StopUpdater waits for the thread before interrupting it.
        /// </summary>
        private const int UPDATERTHREAD_JOIN_TIMEOUT = 500;
        /// <summary>
        /// Per-pass flags, reset before each check: download completed, wait form cancelled,
        /// download planned, and manual page opened by showWeb.
        /// </summary>
        private bool _manifestDownloaded = false;
        private bool _stuffToDownload = false;
        private bool _downloadCancelled = false;
        private bool _launchedWeb = false;
        /// <summary>
        /// True for a user-started check. Errors are shown only then, and the flag makes the loop
        /// stop after one pass.
        /// </summary>
        private bool mInteractive = false;
        /// <summary>
        /// InteractiveAutoUpdate pumps messages until this turns true.
        /// </summary>
        private bool mUpdateCheckDone = false;
        /// <summary>
        /// Starts each pass as true and turns false once any manifest names a version newer than
        /// the running product.
        /// </summary>
        private bool mUpToDate = false;        


		private void mStartUpdater()
		{
			try
			{
                // A non-null mForm means an earlier run subscribed handlers on _updater, so they
                // are detached here and the subscriptions below do not fire twice.
                if (mForm != null)
                {
                    // On this thread StopUpdater only clears mRun, because _updaterThread is the
                    // current thread; mRun is set again further down.
                    this.StopUpdater();
                    _updater.DownloadStarted -= OnUpdaterDownloadStarted;
                    _updater.DownloadCompleted -= OnUpdaterDownloadCompleted;
                    _updater.DownloadError -= OnUpdaterDownloadError;
                    _updater.DownloadProgress -= _updater_DownloadProgress;

                    _updater.ActivationError -= _updater_ActivationError;
                    _updater.ActivationInitializationAborted -= _updater_ActivationInitializationAborted;
                }

  
                mForm = _parentForm;
                AppDomain.CurrentDomain.ProcessExit += new EventHandler(CurrentDomain_ProcessExit);

				_updater = ApplicationUpdaterManager.GetUpdater();
				_updater.DownloadStarted += new DownloadStartedEventHandler(OnUpdaterDownloadStarted);
				_updater.DownloadCompleted += new DownloadCompletedEventHandler(OnUpdaterDownloadCompleted);
                _updater.DownloadError += new DownloadErrorEventHandler(OnUpdaterDownloadError);
                _updater.DownloadProgress += new DownloadProgressEventHandler(_updater_DownloadProgress);

                _updater.ActivationError += new ActivationErrorEventHandler(_updater_ActivationError);
                _updater.ActivationInitializationAborted += new ActivationInitializationAbortedEventHandler(_updater_ActivationInitializationAborted);

				Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                Thread.Sleep(1000);
                mRun = true;

                try
                {
                    // tryInvoke drops delegates until the form has a window handle, so any prompt
                    // shown earlier would be lost; StopUpdater can end this wait through mRun.
                    while (!mForm.IsHandleCreated && mRun)
                    {
                        Thread.Sleep(100);
                    }

                    Manifest[] manifests;
                    List<Manifest> manifestsToDo = new List<Manifest>();
                    while (mRun)
                    {
                        try
                        {
                            // Interruption is rethrown so that StopUpdater can end the thread. Any
                            // other failure ends the thread here, and is shown only for a
                            // user-started check.
                            manifests = this.ManualCheckForUpdates();
                        }
                        catch (ThreadInterruptedException)
                        {
                            throw;
                        }
                        catch (Exception err)
                        {
                            VoidDelegate dlgt = null;
                            Exception error = err; //http://stackoverflow.com/questions/200231/is-local-variable-capture-and-anonymous-delegates-a-bad-mix
                            dlgt = delegate()
                            {
                                MessageBox.Show(this._parentForm, error.Message);
                            };
                            Console.WriteLine(error.ToString());
                            if (mInteractive)
                            {
                                tryInvoke(dlgt);
                                mUpdateCheckDone = true;
                            }
                            return;
                        }

                        // The flags are reset on each pass because the event handlers set them and
                        // the checks below read them.
                        bool alreadyPrompted = false;
                        _launchedWeb = false;
                        _manifestDownloaded = false;
                        _downloadCancelled = false;
                        _stuffToDownload = false;

                        try
                        {

                            Version newVersion = null;
                            mUpToDate = true;
                            foreach (Manifest m in manifests)
                            {
                                // promptUser is true, so the first newer manifest asks the user on
                                // the UI thread, and alreadyPrompted stops any later newer
                                // manifest from asking again.
                                checkShouldDownloadManifest(m, isMike(), true, ref alreadyPrompted, manifestsToDo, ref newVersion);
                            }

                            try
                            {
                                // Because mInteractive is set here, the check after this block
                                // ends the loop whenever this line has run.
                                mInteractive = true;
                                _stuffToDownload = (manifestsToDo.Count > 0);
                                if (_stuffToDownload)
                                { 
                                    VoidDelegate dlgt = null;
                                    // Hides the main form and shows the progress window before the
                                    // download starts; the wait form's close handler decides
                                    // whether the application closes.
                                    dlgt = delegate()
                                    {
                                        mForm.Cursor = Cursors.WaitCursor;
                                        _parentForm.Hide();

                                        mPleaseWaitForm = new QuanelinPleaseWaitUpdating();
                                        mPleaseWaitForm.FormClosed += new FormClosedEventHandler(mPleaseWaitForm_FormClosed);
                                        mPleaseWaitForm.Show();
                                        mPleaseWaitForm.Update();
                                        Application.DoEvents();
                                        
                                    };
                                    this.tryInvoke(dlgt);

                                    Trace.WriteLine("Begin Downloading Manifest");
                                    try
                                    {
                                        // Download errors are only traced; the outcome is read
                                        // from _manifestDownloaded and _downloadCancelled, which
                                        // the event handlers set.
                                        this._updater.Download(manifestsToDo.ToArray(), TimeSpan.FromMinutes(20));
                                    }
                                    catch (Exception err1)
                                    {
                                        Trace.WriteLine(string.Format("Error Downloading: {0}", err1.ToString()));
                                    }
                                    Trace.WriteLine("Done Downloading Manifests");
                                }
 
                                // A planned download that neither completed nor was cancelled is
                                // left to this method's final block, which opens the manual update
                                // page unless an error handler has already opened it.
                                if (_stuffToDownload && !_manifestDownloaded && !_downloadCancelled)
                                {
                                }
                                else if (_manifestDownloaded)
                                {

                                    Trace.WriteLine("Activating Manifests");
                                    // Activation runs only after a completed download. Closing the
                                    // wait form afterwards goes through its close handler, which
                                    // closes the main application for any result other than OK.
                                    this._updater.Activate(manifestsToDo.ToArray());
                                    mUpdateCheckDone = true;

                                    VoidDelegate dlgt = delegate()
                                    {
                                        mPleaseWaitForm.Close();
                                    };
                                    tryInvoke(dlgt);
                                }
                                else
                                { 
                                    //nothing has been downloaded (i.e. already up to date)
                                    VoidDelegate dlgt = delegate()
                                    {
                                        // Also reached after a cancelled download, because that
                                        // case fails both conditions above.
                                        _parentForm.Show();;
                                    };
                                    tryInvoke(dlgt);
                                }
                            }
                            finally
                            {
                                /*
                                 * Always try to reset the mouse cursor, even if thread interruptions compromise the process.
                                 * So, if you catch an exception you have to put in a finally block.
                                */
                                if (!_manifestDownloaded && mForm.IsHandleCreated)
                                {
                                    VoidDelegate dlgt = delegate()
                                    {
                                        mForm.Cursor = Cursors.Default;
                                    };
                                    tryInvoke(dlgt);
                                }

                                // Set in finally so that a waiting InteractiveAutoUpdate returns
                                // even when the steps above threw.
                                mUpdateCheckDone = true;
                            }
                    
                        }
                        catch (ThreadInterruptedException)
                        {
                            throw;
                        }
                        catch (Exception err)
                        {
                            VoidDelegate dlgt = null;
                            Exception error = err;
                            dlgt = delegate()
                            {
                                _parentForm.Show();
                                MessageBox.Show(this._parentForm, error.Message);
                            };

                            if (mInteractive)
                            {
                                tryInvoke(dlgt);
                            }
                        }

                        /* 
                         * If this is a user initalized FromMenu Update then get out here. 
                         * Otherwise return to mainloop to check for updates every hour 
                         */

                        if (mInteractive)
                        {
                            mRun = false;
                            mUpdateCheckDone = true;
                            return;
                        }

                        /*
                         * If StuffToDownload, Close UI, Download, Install, Restart handled in above code, so the wait is not necessary.
                        */
                        if (!_manifestDownloaded)
                        {
                            // One hour in milliseconds. StopUpdater's Interrupt breaks this sleep
                            // with ThreadInterruptedException, which the handler below catches to
                            // end the thread quietly.
                            Thread.Sleep(3600000);
                        }
                    }
                }
                catch (ThreadInterruptedException)
                {

                }
			}
			catch (Exception err)
			{
                // Catches failures outside the per-pass handlers, such as subscribing to the
                // updater, and shows them from the worker thread with no owner window.
                MessageBox.Show(string.Format("Error, Could not check for updates:\nError Message: '{0}'\n\nDetails:{1}", err.Message, err.ToString()));
				Trace.WriteLine(err.ToString ());
			}
            finally
            {
                // Falls back to the manual update page when a planned download neither completed
                // nor was cancelled and the page has not been opened yet.
                if (!_downloadCancelled && this._stuffToDownload && !_manifestDownloaded && !this._launchedWeb)
                { 
                    this.showWeb();
                }
            }
		}



        /// <summary>
        /// True only when both the machine name and the user name equal the given constants; a
        /// mismatch in either gives false.
        /// </summary>
        private bool isMike()
        {
            bool isMike = SystemInformation.ComputerName == "DEVWORKSTATION";
            isMike = isMike && SystemInformation.UserName == "devuser";

            return isMike;
        }

        /// <summary>
        /// Decides from the version fields in m's semicolon-separated description whether m joins
        /// downloadManifests. Only the first manifest newer than the running product is considered,
        /// because alreadyPrompted is set whether or not the user agreed.
        /// </summary>
        private void checkShouldDownloadManifest(Manifest m, bool isMike, bool promptUser, ref bool alreadyPrompted, List<Manifest> downloadManifests, ref Version newVersion)
        {
            //Description of developer and 'NewReg' manifests is <1_0|1_1|2_2>;_;_;
            //Manifests are checked to be mutually exclusive, but for software requirements handle each one separately
            int numSemiColons = 0;
            string remaining = m.Description;
            while (remaining.Contains(";"))
            {
                remaining = remaining.Substring(0, remaining.LastIndexOf(";"));
                numSemiColons++;
            }

            //Every version is in NewReg, which is registered for all users.
            string[] fields = m.Description.Split(';');
            bool isNewRegApp = numSemiColons >= 1 && fields[1] != "_";
            bool isMikeApp = numSemiColons == 3 && isMike && fields[2] != "_";

            if (isNewRegApp || isMikeApp)
            {
                /* Possibilities
                 * m.Description = 1.0.0.0;_;_; (developer only)
                 * m.Description = _;<version>;_; (all users)
                 * m.Description = _;<version>;<version>; (developer only)
                 */
                int index = isMikeApp ? 2 : 1;

                // The developer field wins when both apply. A malformed version string makes the
                // Version constructor throw, and the caller's handler reports the exception.
                string version = fields[index];

                Version repositoryVersion = new Version(version);
                Version quanelinVersion = new Version(Application.ProductVersion);
                if (quanelinVersion < repositoryVersion)
                {
                    mUpToDate = false;
                    if (!alreadyPrompted)
                    {
                        string message = string.Format("An Application Update is Available that can Automatically Update this Program to version {0}.  Would you like to Update the Application Now?", repositoryVersion);

                        // Without promptUser the manifest is added directly. With it, a non-admin
                        // user gets only a notice, and the manifest is added only when the user
                        // answers Yes.
                        VoidDelegate dlgt = delegate()
                        {
                            if (promptUser)
                            {
                                if (!Utils.UserIsAdmin)
                                {
                                    string lMess = string.Format("An Application Update is Available that can Automatically Update this Program to version {0}.  However, the presently logged in user is NOT an Administrator.  Please login as an Administrator and re-launch LTpowerPlay to update to the latest version.", repositoryVersion);
                                    MessageBox.Show(this._parentForm, lMess, "Non-Admin Cannot Update", MessageBoxButtons.OK);
                                }
                                else if (DialogResult.Yes == MessageBox.Show(this._parentForm, message, "Update?", MessageBoxButtons.YesNo))
                                {
                                    downloadManifests.Add(m);
                                }
                            }
                            else 
                            {
                                downloadManifests.Add(m);
                            }
                        };
                        tryInvoke(dlgt);

                        // Set whatever the answer was; this stops any later prompt and ends
                        // CheckInteractive's loop.
                        newVersion = repositoryVersion;
                        alreadyPrompted = true;
                    }
                }
            }
            else if (numSemiColons == 0)
            {
                // A manifest whose description has no semicolon is queued every time, with no
                // version check.
                downloadManifests.Add(m);
            }
        }


        /// <summary>
        /// Queries Update Repository and returns Manifest file from server.
        /// Pops-up if download of update manifest file is unsuccessful.
        /// </summary>
        /// <returns>Manifest of latest version</returns>
        public Manifest[] ManualCheckForUpdates()
        {
            // Uses _updater, which only mStartUpdater assigns, so the updater thread must have
            // reached that point first. When Utils.IsInt() is true, the fixed server manifest is
            // tried first, and any failure falls back to the updater's default check.
            bool useLocalServer = Utils.IsInt();
            Manifest[] manifests = null;
            if (useLocalServer)
            {
                try
                {
                    manifests = _updater.CheckForUpdates(new Uri("http://updates-internal.example/~devuser/updates/pmbus_gui/internal/ServerManifest.xml"));
                }
                catch (Exception)
                {
                    manifests = _updater.CheckForUpdates();
                }
            }
            else
            {
                manifests = _updater.CheckForUpdates();
            }

            return manifests;
        }
        
        /// <summary>
        /// _launchedWeb is set only when the launch returns without error, and mStartUpdater's
        /// final block reads it so the page is not opened twice.
        /// </summary>
        private void showWeb()
        {
            try
            {
                Utils.LaunchExternalUrl("http://product-updates.example/update/");
                _launchedWeb = true;
            }
            catch (Exception err)
            {
                MessageBox.Show(_parentForm, string.Format("AutoUpdate process is not working (even manual url method).  Please press CTRL+C to copy this message and paste into an email to guisupport@product-support.example\n\nDetail:{0}", err.ToString()));
            }
        }

        /// <summary>
        /// Stops the updater first, then closes the parent form, making it visible again if the
        /// download step hid it.
        /// </summary>
        private void closeMainApp()
        {
            CurrentDomain_ProcessExit(null, null);

            if (!_parentForm.Visible)
            {
                _parentForm.Visible = true;
            }
            _parentForm.Close();
        }

        void mPleaseWaitForm_FormClosed(object sender, FormClosedEventArgs e)
        {

            //if you accept the update, let it continue.

            mPleaseWaitForm.FormClosed -= mPleaseWaitForm_FormClosed;
            // Cancel marks the download as cancelled, and any result other than OK, Cancel
            // included, closes the main application.
            if (mPleaseWaitForm.DialogResult == DialogResult.Cancel)
            {
                this._downloadCancelled = true;
            }
            if (mPleaseWaitForm.DialogResult != DialogResult.OK)
            {
                closeMainApp();
            }
        }


        /// <summary>
        /// Each run of mStartUpdater registers this on ProcessExit, so the updater thread is
        /// stopped when the process exits.
        /// </summary>
        void CurrentDomain_ProcessExit(object sender, EventArgs e)
        {
            StopUpdater();
        }

        /// <summary>
        /// Clears mRun. From another thread it then waits up to UPDATERTHREAD_JOIN_TIMEOUT for the
        /// updater thread and interrupts it if it is still running, which wakes a blocked Sleep
        /// with ThreadInterruptedException. From the updater thread itself it only clears mRun and
        /// keeps the thread reference.
        /// </summary>
        public void StopUpdater()
        {
            mRun = false;
            if (null != _updaterThread && _updaterThread != Thread.CurrentThread)
            {
                bool joined =_updaterThread.Join(UPDATERTHREAD_JOIN_TIMEOUT);
                if (!joined)
                {
                    _updaterThread.Interrupt();
                }
                _updaterThread = null;
            }
        }

        private void OnUpdaterDownloadStartedHandler(object sender, DownloadStartedEventArgs e)
        {
            System.Diagnostics.Debug.WriteLine("Thread: " + Thread.CurrentThread.GetHashCode().ToString());
            System.Diagnostics.Debug.WriteLine(string.Format("  DownloadStarted for application '{0}'", e.Manifest.Description));
        }

        /// <summary>
        /// Runs on the form's thread through tryInvoke, like the other updater events; the handler
        /// only writes debug output.
        /// </summary>
        private void OnUpdaterDownloadStarted(object sender, DownloadStartedEventArgs e)
        {
            System.Diagnostics.Debug.WriteLine(string.Format("[OnUpdaterDownloadStarted]Thread: {0}", Thread.CurrentThread.GetHashCode().ToString()));
            VoidDelegate dlgt = delegate()
            {
                OnUpdaterDownloadStartedHandler(sender, e);
            };
            this.tryInvoke(dlgt);

        }

        /// <summary>
        /// An activation failure gets the same notice, manual page and closing of the wait form as
        /// a download failure.
        /// </summary>
        private void _updater_ActivationError(object sender, ManifestErrorEventArgs e)
        {
            OnUpdaterDownloadError(sender, e);
        }
 
		/// <summary>
		/// Shows the error and opens the manual page; showWeb sets _launchedWeb, so mStartUpdater's
		/// final block does not open the page again.
		/// </summary>
		private void OnUpdaterDownloadError(object sender, ManifestErrorEventArgs e)
		{
            VoidDelegate dlgt = delegate()
            {
                string msg = string.Format("{0} AutoUpdate is not working on your system.  This is typically due to firewall or security configuration.  You need to perform the update manually.\n\n{0} will now open the web page http://product-updates.example/update/.\n\nPlease follow the instructions provided on this web page to update manually.\n\nDetailed Error Message: {1}", CommonResources.GuiName, e.Exception.ToString());
                MessageBox.Show(_parentForm, msg);

                Trace.WriteLine(e.Exception.ToString());
                showWeb();
                mPleaseWaitForm.Close();
            };
            tryInvoke(dlgt);
		}

        /// <summary>
        /// mStartUpdater reads _manifestDownloaded to choose activation; the flag is set only if
        /// tryInvoke actually ran this handler, which needs the form to have a handle.
        /// </summary>
        private void OnUpdaterDownloadCompletedHandler(object sender, ManifestEventArgs e)
        {
            _manifestDownloaded = true;
            VoidDelegate dlgt = delegate()
            {
                mPleaseWaitForm.Progress = 100;
            };
            // This runs on the form's thread already, where Invoke runs the delegate directly.
            tryInvoke(dlgt);
            Trace.WriteLine("Download Completed.");
        }

        private void OnUpdaterDownloadCompleted(object sender, ManifestEventArgs e)
		{
            VoidDelegate dlgt = delegate()
            {
                OnUpdaterDownloadCompletedHandler(sender, e);
            };
            tryInvoke(dlgt);
		}
		
		#endregion


        /// <summary>
        /// Expects the UI thread that owns parent. mInteractive makes mStartUpdater show errors and
        /// stop after one pass, and the finally block restores the cursor and the flag.
        /// </summary>
        internal void InteractiveAutoUpdate(Form parent)
        {
            mInteractive = true;
            parent.Cursor = Cursors.WaitCursor;

            try
            {
                this.mUpdateCheckDone = false;
                this.mUpToDate = false;
                this.InitializeAutoUpdate(parent);

                // Messages must be pumped while waiting, because the worker's Invoke calls wait on
                // this thread and would otherwise never run.
                while (!mUpdateCheckDone)
                {
                    Application.DoEvents();
                    Thread.Sleep(100);
                }

                // Stays true only when no manifest named a version newer than the running product.
                if (mUpToDate)
                {
                    VoidDelegate dlgt = delegate()
                    {
                        FileInfo info = new FileInfo(Application.ExecutablePath);
                        string version = this.versionString();

                        MessageBox.Show(parent, string.Format("Your software is up to date.  You are already running the latest version ({0})", version), "Your Software is up to date", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    };
                    tryInvoke(dlgt);
                }
            }
            finally
            {
                parent.Cursor = Cursors.Default;
                mInteractive = false;
            }
        }

        private string versionString()
        {
            Version prodVersion = new Version(Application.ProductVersion);
            return string.Format("version {0}", prodVersion.ToString()); ;
        }


        /// <summary>
        /// Checks for a newer version without downloading it: manifests are selected with
        /// promptUser false, and the user is then offered the manual update page. This needs
        /// _updater and mForm, so the updater thread must have started first; a null or empty
        /// manifest result shows nothing.
        /// </summary>
        public void CheckInteractive()
        {
            try
            {
                Manifest[] manifests = null;

                try
                {
                    manifests = this.ManualCheckForUpdates();
                }
                catch (Exception exc)
                {
                    string message = string.Format("{0} is having trouble accessing the network.  This may be due to security or firewall configuration on your network.\n\nWe will now navigate to http://product-updates.example/update/ so that you can update {0} manually.\n\nDetailed Error Message: {1}", CommonResources.GuiName, exc.ToString());

                    VoidDelegate dlgt1 = delegate()
                    {
                        MessageBox.Show(_parentForm, message, "Update?", MessageBoxButtons.OK);
                        this.showWeb();
                    };
                    tryInvoke(dlgt1);
                    return;
                }

                if (manifests != null && manifests.Length > 0)
                {
                    bool alreadyPrompted = false;
                    bool isMike = this.isMike();
                    List<Manifest> downloadManifests = new List<Manifest>();
                    Version newVersion = null;
                    foreach (Manifest m in manifests)
                    {
                        this.checkShouldDownloadManifest(m, isMike, false, ref alreadyPrompted, downloadManifests, ref newVersion);
                        // alreadyPrompted turns true at the first newer manifest, so the loop
                        // stops there; manifests without semicolons that came before it are queued
                        // as well.
                        if (alreadyPrompted)
                        {
                            break;
                        }
                    }
                    if (downloadManifests.Count > 0)
                    {
                        string message = string.Format("An application update is available that can update the {1} software to version {0}.\n\nNormally each time you launch {1} it will automatically check for updates and prompt you to automatically update if necessary, so this manual check is generally unnecessary.\n\nHowever, if you are having problems with the auto-update feature or prefer to update manually, you can press 'Yes' visit the web page and update the software manually.  Press 'No' to skip this update.", newVersion, CommonResources.GuiName);

                        VoidDelegate dlgt = delegate()
                        {
                            if (DialogResult.Yes == MessageBox.Show(_parentForm, message, "Update?", MessageBoxButtons.YesNo))
                            {
                                this.showWeb();
                            }
                        };
                        tryInvoke(dlgt);
                    }
                    else
                    {
                        VoidDelegate dlgt = delegate()
                        {
                            MessageBox.Show(null, string.Format("Your software is up to date.  You are already running the latest version ({0})", versionString()), "Your Software is up to date", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        };
                        tryInvoke(dlgt);
                    }
                }
            }
            catch (Exception exc)
            {
                // Anything else ends here with only the message, including a failure inside the
                // network-error branch.
                MessageBox.Show(exc.Message);
            }
        }

        private delegate void VoidDelegate();

        #region "Singleton Code"
        /// <summary>
        /// One shared instance, created when the type is first used.
        /// </summary>
        public static QuanelinAppUpdater Instance { get { return msInstance; } }
        private static QuanelinAppUpdater msInstance = new QuanelinAppUpdater();
        #endregion
    }
}
