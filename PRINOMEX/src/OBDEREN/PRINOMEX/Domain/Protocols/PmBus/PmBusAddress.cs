using System;
using OBDEREN.PRINOMEX.Domain.Protocols.SmBus;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// The address of one PMBus page: the device's SMBus address plus the PAGE number.
    /// Two addresses are equal when both the 7-bit address and the page are equal; they sort by
    /// address, then page.
    /// </summary>
    [Serializable]
    public class PmBusAddress : SmBusAddress, IComparable<PmBusAddress>, IComparable
    {
        private byte mPage;

        public PmBusAddress(byte eightBitAddress, byte page)
            : base(eightBitAddress)
        {
            mPage = page;
        }

        public byte Page
        {
            get { return mPage; }
            set { mPage = value; }
        }

        public override bool Equals(object obj)
        {
            PmBusAddress other = obj as PmBusAddress;
            return !ReferenceEquals(other, null) && other.SevenBitAddress == SevenBitAddress && other.mPage == mPage;
        }

        /// <summary>
        /// The same for all addresses: address objects are changed in place (PAGE, a new 7-bit
        /// address) while they are dictionary keys, so the hash must not follow the fields.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        public static bool operator ==(PmBusAddress a, PmBusAddress b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(PmBusAddress a, PmBusAddress b)
        {
            return !(a == b);
        }

        public int CompareTo(PmBusAddress other)
        {
            return ReferenceEquals(other, null) ? 1 : ((SevenBitAddress << 8) | mPage).CompareTo((other.SevenBitAddress << 8) | other.mPage);
        }

        int IComparable.CompareTo(object obj)
        {
            return CompareTo(obj as PmBusAddress);
        }

        public override string ToString()
        {
            return base.ToString() + " page " + mPage;
        }
    }
}
