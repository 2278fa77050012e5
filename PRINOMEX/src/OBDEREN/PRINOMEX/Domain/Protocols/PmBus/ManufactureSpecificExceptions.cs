/*
 * Two NotImplementedException subclasses with fixed messages, so a catch of
 * NotImplementedException also catches both, and the type separates unsupported features from
 * non-standard device behavior.
 */
using System;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class FeatureNotSupportedException : NotImplementedException
    {
        public FeatureNotSupportedException() : base("(not-supported)")
        {
        }
    }

    public class DeviceNonStandardFeatureException : NotImplementedException
    {
        public DeviceNonStandardFeatureException() : base("(non-standard behavior)")
        {
        }
    }
}
