/*
 * Keeps timestamped, rolling-averaged histories of numeric samples, one history per key.
 * QuanelinParameterDataManager<T> keeps one instance per type argument in a static table. It
 * creates a QuanelinParameterData the first time a key is used, and most of its calls lock the
 * dictionary. Each QuanelinParameterData passes raw values through a private RollingAverager. It
 * stores the averaged result, with a time from Timer.Instance, in a fixed-length window that
 * shifts left, and tracks the raw minimum and maximum. Changing the window size or calling
 * ClearAll empties the stored history.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Linear.Common.Utilities
{
    /// <summary>
    /// Fixed-capacity history of one parameter, filled from the end. With maxSize 4 and two samples
    /// a1 and a2, mData is [0, 0, a1, a2] and _numPoints is 2.
    /// </summary>
    public class QuanelinParameterData
    {
        private readonly int mMaxSize = 0;
        private double[] mData;
        private double[] mTimes;

        //minmax stuff
        private double mMinValue = float.MaxValue;
        /// <summary>
        /// Min starts at float.MaxValue and max at float.MinValue, so the first AddOne sets both.
        /// They track raw values, not averaged ones, and ClearData restores these starting values.
        /// </summary>
        private double mMaxValue = float.MinValue;

        //active flag
        private bool mActive = true;
        /// <summary>
        /// Stored for callers; adding data does not check it.
        /// </summary>
        public bool Active { get { return mActive; } set { mActive = value; } }

        /// <summary>
        /// Empties the history, min/max and the averager window, but keeps the array sizes and the
        /// window size. GetData returns an empty array afterwards.
        /// </summary>
        public void ClearData()
        {
            mMinValue = float.MaxValue;
            mMaxValue = float.MinValue;
            Array.Clear(mData, 0, mData.Length);
            Array.Clear(mTimes, 0, mData.Length);
            Array.Clear(mData, 0, mData.Length);
            _numPoints = 0;
            _rollingAverager.ClearData();
        }

        //Rolling average supporting class. Handles all of the averaging logic for rolling average
        private class RollingAverager
        {
            /// <summary>
            /// Next slot to write in the circular window. It wraps to 0 at the window size, so once
            /// the window is full it also points at the oldest sample.
            /// </summary>
            private int mRollingAverageSampleCount = 0;
            private double[] mRollingWindowData;
            private int mRollingAverageWindowSize = 1;
            /// <summary>
            /// Running sum of the samples in the window, updated incrementally rather than summed
            /// again each time.
            /// </summary>
            private double _sumData = 0.0;
            private bool _windowFull = false;
            /// <summary>
            /// Setting the size resets the average. ClearData allocates a new window only when the
            /// length differs.
            /// </summary>
            public int RollingAverageWindowSize
            {
                get { return mRollingAverageWindowSize; }
                set { mRollingAverageWindowSize = value; ClearData();}
            }          
            private void setupRollingAverageWindow()
            {
                mRollingWindowData = new double[mRollingAverageWindowSize];
            }

            public void ClearData()
            {
                if (mRollingWindowData == null || mRollingAverageWindowSize != mRollingWindowData.Length)
                {
                    setupRollingAverageWindow();
                }
                mRollingAverageSampleCount = 0;
                _windowFull = false;
                _sumData = 0.0;
            }

            /// <summary>
            /// With window 3, adding 1, 2 and 3 fills the window (sum 6, average 2) and wraps the
            /// index to 0. Adding 6 then subtracts slot 0 (the 1) and stores 6 there, so the sum
            /// becomes 11 and the average 11/3.
            /// </summary>
            public void AddOne(double val)
            {
                //Step1: subtract out the last value if we have filled the whole window
                if (_windowFull)
                {
                    _sumData -= mRollingWindowData[mRollingAverageSampleCount];
                }
                
                //Step2: Add the new value
                mRollingWindowData[mRollingAverageSampleCount] = val;    
                
                _sumData += val;

                mRollingAverageSampleCount++;
                
                if (mRollingAverageSampleCount == mRollingAverageWindowSize)
                {
                    _windowFull = true;
                    mRollingAverageSampleCount = 0;
                }
            }

            //get the averaged data
            public double AveragedSample
            {
                // Before the window fills, the divisor is the count so far. A single sample of 4
                // in a window of 3 therefore averages to 4.
                get
                {
                    if (_windowFull == true)
                    {
                        return (_sumData / (double)mRollingAverageWindowSize);
                    }
                    else //not full
                    {
                        return _sumData / mRollingAverageSampleCount;
                    }
                }              
            }
        }
        private RollingAverager _rollingAverager = new RollingAverager();

        /// <summary>
        /// Resets the averager through its setter, then clears the whole history, so points
        /// averaged under the old window are dropped.
        /// </summary>
        public int RollingAverageWindowSize
        {
            get { return _rollingAverager.RollingAverageWindowSize; }
            set { _rollingAverager.RollingAverageWindowSize = value; 
                  ClearData();  }//make sure to clear data when window size changes. 
        }

        /// <summary>
        /// Number of valid points at the end of mData, from 0 up to its length.
        /// </summary>
        private int _numPoints = 0;

        /// <summary>
        /// A rollingAverageWindowSize of -1 keeps the averager's default of 1, which means no
        /// averaging. The final ClearData sizes the averager's window array for that default.
        /// </summary>
        public QuanelinParameterData(int maxSize, int rollingAverageWindowSize)
        {
            mMaxSize = maxSize;
            mData = new double[mMaxSize];
            mTimes = new double[mMaxSize];

            //update the default (1) if specified
            if (rollingAverageWindowSize != -1) //validate input param
            {
                _rollingAverager.RollingAverageWindowSize = rollingAverageWindowSize;
            }

            _rollingAverager.ClearData();
        }        

        /// <summary>
        /// Uses the default window size of 1.
        /// </summary>
        public QuanelinParameterData(int maxSize)
            : this(maxSize, -1)
        {
        }

        //method to add a new data point. Also update corresponding max/min
        public double AddOne(double value)
        {
            // Returns the averaged value that was stored, while min and max are updated from the
            // raw value.
            double retVal = enQueue(value);
            if (value > mMaxValue)
            {
                mMaxValue = value;
            }
            if (value < mMinValue)
            {
                mMinValue = value;
            }
            return retVal;
        }

        private double enQueue(double value)
        {
            //Do the rolling average averaging
            _rollingAverager.AddOne(value);
            double newValue = _rollingAverager.AveragedSample;


            // Each point is timestamped from the shared Timer at the moment it is stored.
            double newTime = Timer.Instance.TimeInSeconds;

            //shift
            for (int i = 0; i < mData.Length - 1; i++)
            {
                // Shifts every slot one place left and drops the oldest, so the newest point is
                // always at the last index. This costs time in proportion to maxSize on every
                // sample.
                mData[i] = mData[i + 1];
                mTimes[i] = mTimes[i + 1];
            }
            //addone
            if (_numPoints < mData.Length) _numPoints++;
            // _numPoints stops rising at capacity. After that, each add only shifts and
            // overwrites.
            mData[mData.Length - 1] = newValue;
            mTimes[mData.Length - 1] = newTime;
            // Same average as the value just stored.
            return _rollingAverager.AveragedSample;
        }

        //interface for max/min
        public double Max { get { return mMaxValue; } }
        public double Min { get { return mMinValue; } }

        //interface to grab data and times
        public double[] GetTimes()
        {
            // Returns only the filled tail, oldest first. With capacity 4 and 2 points, the copy
            // starts at index 2. At capacity a clone is returned, so callers never hold the
            // internal array.
            if (_numPoints < mData.Length)
            {
                double[] mOutput = new double[_numPoints];

                Array.Copy(mTimes, mData.Length - _numPoints, mOutput, 0, _numPoints);
                return mOutput;
            }
            else return (double[])mTimes.Clone();
        }

        public double[] GetData()
        {
            // Same tail copy as GetTimes, so data and times line up index by index.
            if (_numPoints < mData.Length)
            {
                double[] mOutput = new double[_numPoints];
                
                Array.Copy(mData, mData.Length - _numPoints, mOutput, 0, _numPoints);
                return mOutput;
            }
            else return (double[])mData.Clone();
        }

        internal double GetLastValue()
        {
            System.Diagnostics.Debug.Assert(mData.Length>0);
            // Reads the newest slot. If no point has been added since construction or the last
            // clear, this is 0.
            return mData[mData.Length - 1];
        }

      
    }
   
   
    /// <summary>
    /// Per-key store of QuanelinParameterData, with entries created on first use.
    /// </summary>
    public class QuanelinParameterDataManager<T>
    {

        #region singleton stuff

        /// <summary>
        /// Maps typeof(T) to the single manager for that T. An entry is created the first time
        /// Instance is read.
        /// </summary>
        private static Hashtable mSingletons = new Hashtable();
        
        public static QuanelinParameterDataManager<T> Instance
        {
            get
            {
                if (mSingletons.ContainsKey(typeof(T)) == false)
                {
                    QuanelinParameterDataManager<T> mInstance = new QuanelinParameterDataManager<T>();
                    mSingletons.Add(typeof(T), mInstance);
                }
                return (QuanelinParameterDataManager<T>)mSingletons[typeof(T)];
            }
        }

        #endregion


        /// <summary>
        /// Capacity given to parameters when they are created. Changing it later does not resize
        /// existing ones.
        /// </summary>
        private int mMaxSize = 400;
        public int MaxSize { get { return mMaxSize; } set { mMaxSize = value; } }
        
        
        
        //main data storage object, maps a name to physical data
        private Dictionary<T, QuanelinParameterData> mData = new Dictionary<T, QuanelinParameterData>();
        
        //Clear all data in all dictionary entries
        public void ClearAll()
        {
            // The shared Timer is reset together with the data, under the same lock.
            lock (mData)
            {
                foreach (QuanelinParameterData d in mData.Values)
                {
                    d.ClearData();
                }
                Timer.Instance.Reset();
            }
        }              
       
        //Wrapper for quanelin rolling average window  size update
      
        int _rollingAverageWindowSize = 1;

        /// <summary>
        /// Applies the new size to every existing parameter, which clears each one's history, and
        /// stores it for parameters created later.
        /// </summary>
        public int RollingAverageWindowSize
        {
            get { return _rollingAverageWindowSize; }
            set
            {
                lock (mData)
                {
                    _rollingAverageWindowSize = value;
                    foreach (QuanelinParameterData d in mData.Values)
                    {                        
                        d.RollingAverageWindowSize = value;
                    }
                }
            }
        }

        public void SetActive(T parameter, bool active) 
        {
            lock (mData)
            {
                if (mData.ContainsKey(parameter) == false)
                {
                    // Parameters created here use _rollingAverageWindowSize, and they are added
                    // under the lock.
                    mData.Add(parameter, new QuanelinParameterData(mMaxSize, _rollingAverageWindowSize));                        
                }
                mData[parameter].Active = active;
            }
        }
        /// <summary>
        /// Asking about an unknown parameter creates an empty entry for it, as SetActive and AddOne
        /// also do.
        /// </summary>
        public bool IsActive(T parameter) 
        {
            lock (mData)
            {
                if (mData.ContainsKey(parameter) == false)
                {
                    mData.Add(parameter, new QuanelinParameterData(mMaxSize, _rollingAverageWindowSize));                        
                }
                return mData[parameter].Active;
            }
        }

        //add one data point to a parameter, creating the parameter first if necessary
        public float AddOne(T parameter, float value)
        {         
            lock (mData)
            {
                if (mData.ContainsKey(parameter) == false)
                { 
                    // New parameters take the current manager-wide window size, as do those made
                    // by SetActive or IsActive.
                    mData.Add(parameter, new QuanelinParameterData(mMaxSize, _rollingAverageWindowSize));
                }

                // The averaged value is narrowed to float for the caller.
                return (float)mData[parameter].AddOne(value);
            }       
        }

        //min max
        public double GetMax(T parameter) { return mData[parameter].Max; }
        /// <summary>
        /// GetMax and GetMin take no lock and create no entry, so an unknown parameter throws
        /// KeyNotFoundException. A known parameter with no points returns the starting extremes.
        /// </summary>
        public double GetMin(T parameter) { return mData[parameter].Min; }

        //access data
        public void GetData(T selectedParameter, ref double[] data, ref double[] times)
        {
            // Both outputs are null when the parameter was never created; otherwise they are
            // copies of equal length.
            data = null;
            times = null;
            System.Diagnostics.Debug.Assert(!(mData == null));
            lock (mData)
            {
                if (mData.ContainsKey(selectedParameter))
                {
                    data = mData[selectedParameter].GetData();
                    times = mData[selectedParameter].GetTimes();
                }
            }

        }
        /// <summary>
        /// Debug.Assert acts only in debug builds. In other builds an unknown parameter throws
        /// KeyNotFoundException from the indexer.
        /// </summary>
        public double GetLast(T parameter) 
        {
            System.Diagnostics.Debug.Assert(!(mData==null));
            System.Diagnostics.Debug.Assert(mData.ContainsKey(parameter)); //make sure to wait for at least 1 sample at 12ms be4 asking for data.
            lock (mData)
            {
                return mData[parameter].GetLastValue();
            }
        
        }
    }

   
   

}
