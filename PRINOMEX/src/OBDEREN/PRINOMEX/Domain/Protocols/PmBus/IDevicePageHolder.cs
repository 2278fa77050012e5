namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Interface for classes that hold PMBUS device pages, grouped by chip drive or simulated system
    /// </summary>
    public interface IDevicePageHolder
    {
        /// <summary>
        /// Gets all devices by searching all configured systems
        /// </summary>
        /// <returns>Available systems or empty array if there are none</returns>
        IDevicePage[] GetAllPages();

        /// <summary>
        /// Adds a new device page to an existing system configuration
        /// </summary>
        /// <param name="page">The new device page to add</param>
        void AddDevicePage(IDevicePage page);


        /// <summary>
        /// Removes an existing device from a system configuration
        /// </summary>
        /// <param name="page">The device page to remove</param>
        void RemoveDevicePage(IDevicePage page);

        /// <summary>
        /// Removes every page from the holder in one call.
        /// </summary>
        void ClearDevicePages();
    }
}
