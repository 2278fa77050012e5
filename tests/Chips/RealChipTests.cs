using Linear.Common.Hardware.Ftd;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using PRINOMEX.PropertyStuff;
using Xunit;

namespace PRINOMEX.Tests.Chips
{
    /// <summary>
    /// A chip on the DC590 when no dongle is attached (the FTDI stand-in answers "no device").
    /// </summary>
    [Collection("AppPreferences")]
    public class RealChipTests : System.IDisposable
    {
        // The preferences are the program's one instance: the chip type is put back after each test.
        private readonly eMfrType _type = AppPreferences.Instance.SingleSupportedMfrType;
        public void Dispose() { AppPreferences.Instance.SingleSupportedMfrType = _type; }

        [Fact]
        public void NoDongleEndsInTheNotFoundErrorAndTheBusLayerIsPickedOnce()
        {
            AppPreferences.Instance.SingleSupportedMfrType = eMfrType.Obderen2978;
            AppPreferences.Instance.LogI2C = true;
            try
            {
                Assert.Throws<USBDeviceNotFoundException>(() => QuanelinPmbusSystemFactory.CreateSingleDeviceSystem(new PmBusAddress(0xB0, 0)));
                IPmbusTransport transport = QuanelinPmbusTransportFactory.CreateRealTransport();
                // With the I2C log on the layer is the logging tee: the same one on every access.
                Assert.Same(transport.SmBusTransport, transport.SmBusTransport);
            }
            finally
            {
                AppPreferences.Instance.LogI2C = false;
            }
        }
    }
}
