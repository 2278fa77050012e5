/*
 * Connects every chip in the project when the object is built, and disconnects on Dispose only
 * what it connected itself. The constructor walks the project's physical chips and connects each
 * chip whose transport is not already open, at most once per transport. If a connect throws, it
 * asks the user to retry or cancel. On retry it walks the whole list again. Dispose must be called
 * to close these connections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace OBDEREN.PRINOMEX.Domain
{
    /// <summary>
    /// Class takes care of connecting to all chips of the project at once.
    /// </summary>
    public class SystemAutoConnect : IDisposable
    {
        private IPmbusProject mPmbusProject;
        /// <summary>
        /// Holds one chip per transport this object opened, in connect order; Dispose works from
        /// this list.
        /// </summary>
        private List<IChip> _connectedChips = new List<IChip>();
        
        public SystemAutoConnect(IPmbusProject proj)
        {
            mPmbusProject = proj;

            bool tryToConnectAgain = false;
            // Kept across retries, so a transport connected on an earlier pass is not connected a
            // second time.
            List<IPmbusTransport> completedConnection = new List<IPmbusTransport>();
            do
            {
                IPmbusChip chipFailed = null;
                try
                {
                    tryToConnectAgain = false;

                    // When several chips share one transport, only the first chip reaching it
                    // connects it and is recorded.
                    foreach (IChip chip in mPmbusProject.PhysicalChips.Chips)
                    {
                        if (!completedConnection.Contains(chip.Transport))
                        {
                            // A transport already connected is left to whoever connected it.
                            if (chip.Transport.Connected)
                            {
                                continue;
                            }
                            // Set before Connect, so the error message can show the address of the
                            // chip whose connect threw.
                            chipFailed = chip;
                            chip.Connect();
                            completedConnection.Add(chip.Transport);
                            _connectedChips.Add(chip);
                        }
                    }
                }
                catch (Exception ex)
                {
                    string message;
                    message = String.Format("The GUI has Lost Communication with your Target System at address 0x{0:X2} -- Please Insure that the Target System is Connected and Powered up\n\nDetailed Error Description:\n{1}", chipFailed.Address.SevenBitAddress, ex.Message);
                    // Cancel ends the loop, and the constructor returns with only some chips
                    // connected; those are still released by Dispose.
                    if (DialogResult.Retry == MessageBox.Show(null, message, "Communications Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation))
                    {
                        tryToConnectAgain = true;
                    }
                }

            } while (tryToConnectAgain);
        }

        public void Dispose()
        {
            // Only the transports this object connected are disconnected, each once, through
            // the chip that connected it.
            foreach (IChip chip in _connectedChips)
            {
                chip.Disconnect();
            }

        }
    }
}
