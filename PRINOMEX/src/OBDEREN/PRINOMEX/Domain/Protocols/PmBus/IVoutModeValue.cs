/*
 * VOUT_MODE value: a read-only mode, a settable exponent and its PmBusDataValue form.
 */
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
  public interface IVoutModeValue
  {
    eVoutMode Mode { get; }

    int Exponent { get; set; }

    PmBusDataValue DataValue { get; }
  }
}
