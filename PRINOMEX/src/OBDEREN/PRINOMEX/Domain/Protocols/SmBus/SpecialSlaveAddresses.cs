/*
 * Holds the SMBus general call slave address, defined as zero.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.SmBus
{
    public class SpecialSlaveAddresses
    {
        public const byte GeneralCallAddress = 0;
    };
}
