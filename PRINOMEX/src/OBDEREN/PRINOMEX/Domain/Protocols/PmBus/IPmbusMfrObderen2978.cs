namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Manufacturer specific OBDEREN2978/2974 interface
    /// </summary>
    public interface IPmbusMfrObderen2978
    {
        /// <summary>
        /// Stores the current fault log to non volatile memory on OBDEREN2974 and OBDEREN2978 devices
        /// </summary>
        void MFR_FAULT_LOG_STORE_OBDEREN2978();

        /// <summary>
        /// Restores the fault log from non volatile memory on OBDEREN2974 and OBDEREN2978 devices
        /// </summary>
        void MFR_FAULT_LOG_RESTORE_OBDEREN2978();

        /// <summary>
        /// Clears the fault log in NVMEM on OBDEREN2974 and OBDEREN2978 devices
        /// </summary>
        void MFR_FAULT_LOG_CLEAR_OBDEREN2978();

        /// <summary>
        /// Reads and processes the fault log from the device.  Detailed data is available
        /// from the return object.
        /// </summary>
        IMfrFaultLogReadResult MFR_FAULT_LOG_READ();
    }
}
