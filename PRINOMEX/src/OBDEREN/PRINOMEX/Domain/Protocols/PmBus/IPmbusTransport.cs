using System.Collections.Generic;
using Linear.Common;
using OBDEREN.PRINOMEX.Domain.Protocols.SmBus;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{

    /// <summary>
    /// Interface for the PMBUS transport.
    /// </summary>
    public interface IPmbusTransport
    {
        ///<summary>
        /// Sets the wrapped SMBus transport to use.
        ///</summary>
        void SetSmbusTransport(ISmBusTransport transport);

        /// <summary>
        /// Gets/sets whether the last PEC reported by the controller should be used to validate received transactions
        /// </summary>
        bool UsePec { get; set; }

        /// <summary>
        /// Gets/sets whether the 590 interface should send the status of the command after it sends the acutal command from within PCore.
        /// (via a short send byte to autoexecute the command)
        /// </summary>
        bool CheckStatusAfterEachCommand { get; set; }

        /// <summary>
        /// Returns the IDC590Lib interface
        /// </summary>
        IDC590Lib I2CTransport { get; }

        /// <summary>
        /// Gets or sets whether to send data on change only or not
        /// </summary>
        bool SendDataOnChangeOnly { get; set; }

        /// <summary>
        /// Gets or sets whether to send data with bad PEC or not
        /// </summary>
        bool TransmitBadPEC { get; set; }

        /// <summary>
        /// SMBus transport wrapped by this transport.
        /// </summary>
        ISmBusTransport SmBusTransport { get; }

        bool FailOnNack { get; set; }

        /// <summary>
        /// True when any transaction has been NACKed.
        /// </summary>
        bool AnyNack { get; }

        bool RetryOnNack { get; set; }

        /// <summary>
        /// SMBus endpoints used for simulated traffic.
        /// </summary>
        ISmBusTransport SimResponse { get; }

        ISmBusTransport SimWriter { get; }

        bool  Connected { get; }

        /// <summary>
        /// Writes a PMBus command to the device
        /// </summary>
        /// <param name="address">The PMBus address of the device</param>
        /// <param name="command">The command to send</param>
        void WriteCommandValue(PmBusAddress address, QuanelinPmbusCommand command);

        /// <summary>
        /// Writes a PMBus command to the device
        /// </summary>
        /// <param name="address">The PMBus address of the device</param>
        /// <param name="command">The command to send</param>
        /// <param name="data">The data value to send</param>
        void WriteCommandValue(PmBusAddress address, QuanelinPmbusCommand command, PmBusDataValue data);

        /// <summary>
        /// Writes data without conversion.
        /// </summary>
        void WriteCommandValueRaw(PmBusAddress address, QuanelinPmbusCommand command, PmBusDataValue data);

        /// <summary>
        /// Reads and decodes a command value.
        /// </summary>
        PmBusDataValue ReadCommandValue(PmBusAddress address, QuanelinPmbusCommand command);

        void Connect();

        void Disconnect();

        void SendByte(PmBusAddress address, QuanelinPmbusCommand cmd);

        void StoreUserAll(PmBusAddress address);

        void ClearFaults(PmBusAddress address);

        byte ReadStatusByte(PmBusAddress mAddress);

        event StatusByteEventHandler StatusByteChanged;

        void RestoreDefaultAll(PmBusAddress address);

        SmBusWord ReadStatusWord(PmBusAddress mAddress);

        byte ReadByte(PmBusAddress address, QuanelinPmbusCommand cmd);

        void RestoreUserAll(PmBusAddress address);

        PmBusDataValue ReadCommandValueRaw(PmBusAddress address, QuanelinPmbusCommand cmd);

        List<PmBusAddress> EnumerateBus();

        /// <summary>
        /// Pings the given PMBUS address to see if a device responds
        /// </summary>
        /// <param name="address">The device address to ping</param>
        /// <returns>True if the device responds or false otherwise</returns>
        bool PingAddress(PmBusAddress address);

        /// <summary>
        /// Waits one second or until all akTransport transactions are complete
        /// </summary>
        void WaitForAll();

        /// <summary>
        /// clears the cached "last written" values used to reduce redundant write traffic
        /// </summary>
        void ClearLastWrittenCache();

        /// <summary>
        /// true if the given value for the given command is different from the last written value
        /// </summary>
        /// <param name="address">The PMBus address of the device</param>
        /// <param name="command">The command to check</param>
        /// <param name="value">The value to compare with the last written value</param>
        bool DifferentFromLastWrittenValue(PmBusAddress address, QuanelinPmbusCommand command, PmBusDataValue value);

        /// <summary>
        /// A cache of the most last values written to each register.  This is intended to eliminate redundant writes to
        /// each register on each device.  This is needed since many control loops rely on level shifters for comms, and transmitting duplicate
        /// over and over can introduce leakage which can polute measurements...
        /// </summary>
        /// <param name="address">The PMBus address of the device</param>
        /// <param name="command">The command to cache the value for</param>
        /// <param name="dv">The value for the given command</param>
        void SetCachedWriteValue(PmBusAddress address, QuanelinPmbusCommand command, PmBusDataValue dv);

        /// <summary>
        /// Sends one command and value to several addresses as a group.
        /// </summary>
        void SameGroupCommand(List<PmBusAddress> addresses, QuanelinPmbusCommand operation, PmBusDataValue value);

        /// <summary>
        /// Store, restore and clear act on the fault log at one address.
        /// </summary>
        void FaultLogRestore(PmBusAddress address);

        void FaultLogStore(PmBusAddress address);

        void FaultLogClear(PmBusAddress address);

        /// <summary>
        /// Feeds a response string into the simulated transport.
        /// </summary>
        void SimReceivedString(string result);
    }
}
