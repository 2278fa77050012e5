/*
 * Provides an abstract base for USB device errors and one concrete error raised when no device
 * matches a serial number, whose message is built from that serial.
 */
using System;

namespace Linear.Common.Hardware.Ftd {
    public abstract class USBDeviceException : Exception{
        public USBDeviceException(string message) : base(message) {}
        public USBDeviceException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// Being private, this constructor forces subclasses to pass a message.
        /// </summary>
        private USBDeviceException() { }
    }

    public class USBDeviceNotFoundException : USBDeviceException {
        /// <summary>
        /// Chains to the two-argument constructor with no inner exception.
        /// </summary>
        public USBDeviceNotFoundException(string serial)
            : this(serial, null) { }

        public USBDeviceNotFoundException(string serial, Exception inner)
            : base(string.Format("No device with the serial number '{0}' was found", serial), inner) { }
    }
}
