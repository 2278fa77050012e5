/*
 * Declares explicit connect and disconnect calls plus an AutoConnect setting.
 */
namespace Linear.Common.Interfaces {
    public interface IConnectableTransport {
        bool AutoConnect { get; set; }
        void Connect();
        void Disconnect();
    }
}
