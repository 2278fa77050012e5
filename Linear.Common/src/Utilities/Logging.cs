/*
 * Declares logging categories, priorities and event IDs, plus static protocol logging methods
 * whose bodies are empty, so calling them has no effect.
 */
using System;

namespace Linear.Common.Utilities
{
    public class Logging
    {
        /// <summary>
        /// Returns the member's name, or null when the value matches no defined member.
        /// </summary>
        private string mEnumName(Enum e)
        {
            return Enum.GetName(e.GetType(), e);
        }

        public enum eCategory
        {
            UserInterface,
            Debug,
            Communication,
            CommunicationPmBus,
            CommunicationI2C,
            CommunicationSmBus
        }

        /// <summary>
        /// Numbers rise from BOWELS at 0 to CRITICAL at 10, with gaps between the levels.
        /// </summary>
        public enum ePriority
        {
            CRITICAL = 10,
            WARNING = 6,       
            Notification = 4,
            INFO = 2,        
            BOWELS = 0,        
        }

        public enum eEventID
        {
            ProtocolGeneral,
            ProtocolI2c,
            ProtocolPmbus,
            ProtocolSmbus
        }


        public static void LogSmBusProtcolMessage(string message, ePriority priority)
        {
        }

        public static void LogI2cProtocolMessage(string message, ePriority priority)
        {
        }

        public static void LogPmbusProtocolMessage(string message, ePriority priority)
        {
        }

        /// <summary>
        /// Logs at INFO priority when no priority is given.
        /// </summary>
        public static void LogPmbusProtocolMessage(string message)
        {
            LogPmbusProtocolMessage(message, ePriority.INFO);
        }

        public static void LogI2cProtocolFailure(string message, ePriority warning)
        {
        }
    }
}
