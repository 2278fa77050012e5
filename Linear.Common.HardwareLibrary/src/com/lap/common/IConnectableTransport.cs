/*
 * Lets the auto-connect scope connect and disconnect a transport only while its flag is set.
 */
namespace com.lap.common
{
    internal interface IConnectableTransport
    {
        bool AutoConnect { get; set; }
        void Connect();
        void Disconnect();
    }
}
