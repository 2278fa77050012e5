using System.Linq;

namespace Linear.Common.Protocols
{
    /// <summary>
    /// The values are explicit, so the names can be reordered without changing their numbers. Code
    /// that stores or compares these as integers depends on the numbers staying the same.
    /// </summary>
    public enum eWriteProtocol
    {
        /// <summary>
        /// Writes Word.
        /// </summary>
        WW = 0,
        /// <summary>
        /// Writes byte.
        /// </summary>
        WB = 1,
        /// <summary>
        /// Sends byte type command.
        /// </summary>
        SB = 2,
        /// <summary>
        /// Reads bytes or blocks of bytes as it checks
        /// for an acknowledge.
        /// </summary>
        RB = 3,
        /// <summary>
        /// Reads word.
        /// </summary>
        RW = 4,
        /// <summary>
        /// Commands chip to perform operation.  This protocol
        /// does not call for any data transfer, rather, it
        /// just initiates an operation that is already configured
        /// or has been set to a certain state.
        /// </summary>
        MB = 5,
        /// <summary>
        /// For setting, or choosing from a limited group of
        /// options.  This protocol does not call for a data
        /// transfer either, it is just used to quickly choose
        /// from a set of states as opposed to WW or WB which
        /// more accurately modifies a state.
        /// </summary>
        MW = 6,
        /// <summary>
        /// Reads byte or block of bytes stored in RAM block 1
        /// that is not accessible using standard PMBus commands.
        /// </summary>
        RCVB = 7,
        /// <summary>
        /// Sleeps for 100 ms.
        /// </summary>
        SLEEP = 8,
        /// <summary>
        /// Performs a poll acknowledge.
        /// </summary>
        POLLACK = 9,
        /// <summary>
        /// Enables packet error checking in the protocol manager.
        /// </summary>
        PECENABLE = 10,
    }
}
