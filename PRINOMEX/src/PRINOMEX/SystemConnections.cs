/*
 * Holds four ChipConnections fields: _shareClockConnections, _syncConnections,
 * _control0Connections and _control1Connections; the empty constructor leaves all of them null.
 */
using OBDEREN.PRINOMEX;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using StructureMap;

namespace PRINOMEX {
  public class SystemConnections {

    private ChipConnections
        _shareClockConnections
      , _syncConnections
      , _control0Connections
      , _control1Connections;

    public SystemConnections() {
    }
  }
}
