using System.Xml.Serialization;
using OBDEREN.PRINOMEX.Domain.Protocols.I2C;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
}
