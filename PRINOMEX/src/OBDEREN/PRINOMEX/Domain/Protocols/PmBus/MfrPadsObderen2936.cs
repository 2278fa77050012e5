using System;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// PADS word of a 2936: the state of the GPI, GPIO1..3, UVB# and WP pads, one bit each from
    /// bit 0 up in the order the PADS_OBDEREN2936 description names them. A set bit means the pad
    /// reads high.
    /// </summary>
    public class MfrPadsObderen2936
    {
        [Flags]
        public enum eMfrPadsObderen2936 : int
        {
            [BooleanDescriptions("GPI is currently hi", "GPI is currently lo")]
            GPI = 0x0001,
            [BooleanDescriptions("GPIO1 is currently hi", "GPIO1 is currently lo")]
            GPIO1 = 0x0002,
            [BooleanDescriptions("GPIO2 is currently hi", "GPIO2 is currently lo")]
            GPIO2 = 0x0004,
            [BooleanDescriptions("GPIO3 is currently hi", "GPIO3 is currently lo")]
            GPIO3 = 0x0008,
            [BooleanDescriptions("UVB# is currently hi", "UVB# is currently lo")]
            UVB = 0x0010,
            [BooleanDescriptions("WP is currently hi", "WP is currently lo")]
            WP = 0x0020,
        }
    }
}
