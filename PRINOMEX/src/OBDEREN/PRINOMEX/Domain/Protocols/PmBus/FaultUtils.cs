using System.Collections.Generic;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class FaultUtils
    {

        /// <summary>
        /// Returns each set flag of a combined fault value on its own, from the lowest bit up; None
        /// returns nothing.
        /// </summary>
        public static IEnumerable<eChannelFaults> splitFaults(eChannelFaults faults)
        {
            if (faults == eChannelFaults.None)
                yield break;

            const int BITS = sizeof(ulong) * 8;

            ulong mask = 1;
            /* Note: mask is an 'ulong' and does not overflow from 
             * the largest 64-bit ulong. Instead, it wraps around 
             * to zero. */
            while (mask >= 1 && mask <= (1UL << (BITS - 1)))
            {
                if ((mask & (ulong)faults) == mask && mask != 0)
                {
                    yield return (eChannelFaults)mask;
                }
                mask <<= 1;
            }
        }


    }
}
