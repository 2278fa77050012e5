/*
 * Reports a failed write to the USB device with a fixed message.
 */
namespace Linear.Common.Hardware.Ftd {
    public class USBDeviceWriteFailedException : USBDeviceException {
        public USBDeviceWriteFailedException()
            : base("Writing to the USB device failed") { }
    }
}
