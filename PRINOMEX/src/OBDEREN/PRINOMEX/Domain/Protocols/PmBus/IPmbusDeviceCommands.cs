namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Holds PMBus device configuration settings that correspond to configuration settings read/transmitted via PMBus commands.
    /// Examples include VOUT_MODE, OPERATION, and VOUT_COMMAND.
    /// </summary>
    public interface IPmbusDeviceCommands
    {
        /// <summary>
        /// Gets/sets the PMBUS OPERATION command configuration setting
        /// </summary>
        eOperation OPERATION { get; set; }

        /// <summary>
        /// Gets/sets the PMBUS VOUT_MODE command configuration setting (only linear mode supported at this time)
        /// </summary>
        eVoutMode VOUT_MODE { get; set; }

        /// <summary>
        /// Gets/sets the PMBUS VOUT_COMMAND command (commanded output voltage) configuration setting
        /// </summary>
        float VOUT_COMMAND { get; set; }

        /// <summary>
        /// Gets/sets the PMBUS VOUT_MARGIN_HIGH command (commanded "margin high" output voltage) configuration setting
        /// </summary>
        float VOUT_MARGIN_HIGH { get; set; }

        /// <summary>
        /// Gets/sets the PMBUS VOUT_MARGIN_LOW command (commanded "margin low" output voltage) configuration setting
        /// </summary>
        float VOUT_MARGIN_LOW { get; set; }

        /// <summary>
        /// Gets/sets the bit (config bit 1) that controls whether this rail's faults propegate to the chip level fault bit
        /// </summary>
        bool PropagateFaultsToFaultBN0 { get; set; }

        /// <summary>
        /// Gets/sets the bit (config bit 3) that controls whether this rail's faults propegate to the chip level fault bit
        /// </summary>
        bool PropagateFaultsToFaultBN1 { get; set; }

        /// <summary>
        /// Gets/sets the bit (config bit 2) that controls whether this rail's faults cause the chip to shutdown
        /// </summary>
        bool ShutdownOnFaultBN0 { get; set; }

        /// <summary>
        /// Gets/sets the bit (config bit 4) that controls whether this rail's faults cause the chip to shutdown
        /// </summary>
        bool ShutdownOnFaultBN1 { get; set; }

        /// <summary>
        /// Restores all stored (but unmodified) configuration data to the given device page.
        /// </summary>
        void RESTORE_USER_ALL();

        /// <summary>
        /// Stores (for later restoration) all device page configuration settings to nonvolatile memory
        /// </summary>
        void STORE_USER_ALL();

        /// <summary>
        /// Clears faults by transmitting the CLEAR_FAULTS command
        /// </summary>
        void ClearFaults();

        /// <summary>
        /// Issues the mfr_pdi MFR_REST command for OBDEREN3880 and OBDEREN3882 equipped
        /// boards
        /// </summary>
        void MfrRestObderen3880();

        /// <summary>
        /// Reads the PMBus device's combined channel STATUS_BYTE command
        /// </summary>
        /// <returns>The channel STATUS_BYTE as a byte</returns>
        byte ReadStatusByte();

        /// <summary>
        /// Event fired when a "STATUS_BYTE changed" event is detected.
        /// </summary>
        event StatusByteEventHandler StatusByteChanged;

        /// <summary>
        /// Issues a PMBUS "RESTORE_FACTORY" command to the device page
        /// </summary>
        void RESTORE_DEFAULT_ALL();

        /// <summary>
        /// Gets/sets the TON_DELAY command
        /// </summary>
        float TON_DELAY { get; set; }

        /// <summary>
        /// Gets/sets the TON_RISE command
        /// </summary>
        float TON_RISE { get; set; }

        /// <summary>
        /// Gets/sets the TOFF_DELAY command
        /// </summary>
        float TOFF_DELAY { get; set; }

        /// <summary>
        /// Gets/sets the VOUT_OV_FAULT_LIMIT command
        /// </summary>
        float VOUT_OV_FAULT_LIMIT { get; set; }

        /// <summary>
        /// Gets/sets the VOUT_UV_FAULT_LIMIT command
        /// </summary>
        float VOUT_UV_FAULT_LIMIT { get; set; }

        /// <summary>
        /// Gets/sets the VOUT_OV_WARN_LIMIT command
        /// </summary>
        float VOUT_OV_WARN_LIMIT { get; set; }

        /// <summary>
        /// Gets/sets the VOUT_UV_WARN_LIMIT command
        /// </summary>
        float VOUT_UV_WARN_LIMIT { get; set; }

        /// <summary>
        /// Gets/sets the VIN_OV_FAULT_LIMIT command
        /// </summary>
        float VIN_OV_FAULT_LIMIT { get; set; }

        /// <summary>
        /// Gets/sets the VIN_UV_FAULT_LIMIT command
        /// </summary>
        float VIN_UV_FAULT_LIMIT { get; set; }

        /// <summary>
        /// Gets/sets the VIN_OV_WARN_LIMIT command
        /// </summary>
        float VIN_OV_WARN_LIMIT { get; set; }

        /// <summary>
        /// Gets/sets the VIN_UV_WARN_LIMIT command
        /// </summary>
        float VIN_UV_WARN_LIMIT { get; set; }

        /// <summary>
        /// Gets/sets the MFR_RETRY_INTERVAL command.  (OBDEREN3880/3882 ONLY)
        /// </summary>
        float MfrRetryInterval { get; set; }

        
    }
}
