/*
 * Checks how PmBusAddress derives its 7-bit, write-bit and read-bit forms from an 8-bit address,
 * and how equality, formatting, ordering and hashing treat the read bit, the page and a later
 * change of address.
 */
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using Xunit;

namespace PRINOMEX.Tests.Foundation
{
    public class PmBusAddressTests
    {
        [Fact]
        public void Address_RulesOfTheEightBitFormsAndEquality()
        {
            var read = new PmBusAddress(0xB1, 1);
            var write = new PmBusAddress(0xB0, 1);
            // 0xB1 >> 1 = 0x58. The read bit is dropped, so 0xB1 and 0xB0 on page 1 compare equal.
            Assert.Equal(0x58, read.SevenBitAddress);
            Assert.Equal(0xB0, read.AddressWithWriteBit);
            Assert.Equal(0xB1, read.AddressWithReadBit);
            Assert.True(read == write && read.Equals(write));
            Assert.True(read != new PmBusAddress(0xB0, 0) && read != null);
            // Formatting prints the write-bit form even for an address built from 0xB1.
            Assert.Equal("0xB0", string.Format("0x{0:X2}", read));

            var pages = new Dictionary<PmBusAddress, string> { { write, "page 1" } };
            // The key changes after insertion: 0x59 << 1 | 1 = 0xB3. The entry is still found by
            // an equal key, so its hash code is the same for 0xB0 and 0xB2 on page 1.
            write.SevenBitAddress = 0x59;
            Assert.Equal(0xB3, write.AddressWithReadBit);
            Assert.Equal("page 1", pages[new PmBusAddress(0xB2, 1)]);
            // The address is compared before the page, so 0xB0 on page 1 sorts before 0xB2 on page
            // 0.
            Assert.True(new PmBusAddress(0xB0, 1).CompareTo(new PmBusAddress(0xB2, 0)) < 0);
        }
    }
}
