/*
 * Counts elapsed seconds since construction or the last Reset, using either a shared Instance or
 * separately created timers.
 */
using System.Diagnostics;

namespace Linear.Common.Utilities
{ 
    public class Timer
        {
        private static readonly Timer _timer = new Timer();

        public Timer()
        {
            Reset();
        }

        public static Timer Instance
        {
            get { return _timer; }
        }

        public void Reset()
        {
            // Resets to zero and starts again, even if the timer is already running.
            sw.Reset();
            sw.Start();
        }

        public double TimeInSeconds
        {
            get
            {
                return sw.Elapsed.TotalSeconds;
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so sw exists when the constructor
        /// calls Reset.
        /// </summary>
        Stopwatch sw = new Stopwatch();
    }

}
