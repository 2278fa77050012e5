using OBDEREN.PRINOMEX.Domain;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// class defines a 'Low' resolution partial fault log, consists of reference to partial fault log + a 
    /// valid start and valid stop. this validity refers to the null values in the hi resolution reads
    /// </summary>
    public class PartialFaultLogReadLoopObderen2978
    {
        private FaultLogReadLoopObderen2978 _faultLogReadLoop;
        private int _startValid;
        private int _lastValid;
        private e8ChannelBitMask _hiResChanMask;

        /// <summary>
        /// reference to the Fault Log
        /// </summary>
        public FaultLogReadLoopObderen2978 FaultLogReadLoop
        {
            get { return _faultLogReadLoop; }
        }
      

        /// <summary>
        /// Constructor where valid start and last is to be determined from the read
        /// </summary>
        public PartialFaultLogReadLoopObderen2978(FaultLogReadLoopObderen2978 faultLogReadLoop, 
            e8ChannelBitMask hiResChanMask)
        {
            _faultLogReadLoop = faultLogReadLoop;
            // -1 means the valid range is not yet known. It is passed unchanged to the read loop,
            // which works out the range from the read.
            _startValid = -1;
            _lastValid = -1;
            _hiResChanMask = hiResChanMask;
        }

        /// <summary>
        /// Contstructor where valid start and last are known when constructo is called
        /// </summary>
        public PartialFaultLogReadLoopObderen2978(FaultLogReadLoopObderen2978 faultLogReadLoop, int startValid, int lastValid,
            e8ChannelBitMask hiResChanMask)
            : this( faultLogReadLoop, hiResChanMask)
        {
            _startValid = startValid;
            _lastValid = lastValid;
        }

        /// <summary>
        /// Represents the human readable header format for this partial fault log
        /// </summary>
        public string HeaderFormat
        {
            get
            {
                // The header depends only on the range; unlike the row text, it ignores the
                // high-resolution channel mask.
                return _faultLogReadLoop.HeaderFormat(_startValid, _lastValid);   
            }
        }

        /// <summary>
        /// Name of the last position within the valid range
        /// </summary>
        public string PositionLastName
        {
            get
            {
                return _faultLogReadLoop.PositionLastName(_startValid, _lastValid,_hiResChanMask);
            }
        }

        /// <summary>
        /// Puts data out in human-readable form that fits in the table defined by headerformat and PositionLastName
        /// </summary>
        public override string ToString()
        {
            return _faultLogReadLoop.ToStringValid(_startValid, _lastValid, _hiResChanMask);
        }

        /// <summary>
        /// Puts the valid data out as a time table
        /// </summary>
        public string ToTimeTableString(ref float time)
        {
            // time is passed by reference, so any value the read loop writes back reaches the
            // caller.
            return _faultLogReadLoop.ToTimetableStringValid(ref time, _startValid, _lastValid, _hiResChanMask);
        }

        /// <summary>
        /// Return valid status object for a monitor that exists in the fault log read
        /// </summary>
        public IPrintableStatusObject GetValidObject(string name)
        {
            // Looks up the monitor by name within the valid range only; the channel mask is not
            // passed.
            return FaultLogReadLoop.GetValidStatusObject(name, _startValid, _lastValid);
        }
    }
}
