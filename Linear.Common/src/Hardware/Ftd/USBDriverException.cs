/*
 * Reports the USB driver's open status by wrapping its enum name in the message.
 */
namespace Linear.Common.Hardware.Ftd {
    public class USBDriverException : USBDeviceException {
        public USBDriverException(USBDriver.eOpenStatus status)
            : base(string.Format("The USB driver returned {0}", status)) { }
    }
}
