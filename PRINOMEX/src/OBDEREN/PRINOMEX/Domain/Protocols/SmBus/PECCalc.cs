/*
 * Computes the 8-bit SMBus PEC, a CRC-8 with polynomial 0x07, initial value 0 and MSB first, using
 * a 256-entry table. Bytes can be passed directly or collected with AddByte and Clear. The Tx
 * variants can invert the result when ComputeBadTxPEC is set.
 */
using System.Collections.Generic;

namespace OBDEREN.PRINOMEX.Domain.Protocols.SmBus
{
    public class PECCalc
    {
        private const byte POLY = 7;

        /// <summary>
        /// Shared by every instance; it is declared before msInstance, so it already exists when
        /// that instance's constructor fills it.
        /// </summary>
        static byte[] lookup = new byte[256];
        static readonly PECCalc msInstance = new PECCalc();

        bool mComputeBadTxPEC = false;
        /// <summary>
        /// Collects the bytes for the parameterless GetTxPEC and GetRxPEC.
        /// </summary>
        List<byte> bytes = new List<byte>();

        public PECCalc()
        {
            mCompute8BitLookup();
        }

        public static PECCalc Instance
        {
            get { return msInstance; }
        }

        public bool ComputeBadTxPEC
        {
            get { return mComputeBadTxPEC; }
            set { mComputeBadTxPEC = value; }
        }

        /// <summary>
        /// Entry v is the CRC of the single byte v, which is what lets mLookupPEC8 take one table
        /// step per byte.
        /// </summary>
        private void mCompute8BitLookup()
        {
            for (int value = 0; value <= 255; value++)
            {
                lookup[value] = mComputePEC((byte)value);
            }
        }

        public byte GetTxPEC(byte b)
        {
            return GetTxPEC(new byte[] { b });
        }

        public byte GetTxPEC()
        {
            return GetTxPEC(bytes.ToArray());
        }

        /// <summary>
        /// When ComputeBadTxPEC is set, returns the ones' complement of the correct PEC.
        /// </summary>
        public byte GetTxPEC(byte[] bytes)
        {
            byte pec = GetRxPEC(bytes);
            if (mComputeBadTxPEC)
            {
                // deliberately corrupt the PEC for error testing
                return (byte)~pec;
            }
            return pec;
        }

        public byte GetRxPEC(byte b)
        {
            return GetRxPEC(new byte[] { b });
        }

        public byte GetRxPEC()
        {
            return GetRxPEC(bytes.ToArray());
        }

        public byte GetRxPEC(byte[] bytes)
        {
            return mLookupPEC8(bytes);
        }

        public byte mComputePEC(byte b)
        {
            return mComputePEC(new byte[] { b });
        }

        /// <summary>
        /// Bitwise CRC: XOR in each byte, then shift 8 times, XORing with 0x07 whenever the top bit
        /// was set. For example, {0x01} reaches 0x80 after 7 shifts, and the 8th shift gives 0x07.
        /// </summary>
        public byte mComputePEC(byte[] bytes)
        {
            byte crc = 0;
            for (int index = 0; index < bytes.Length; index++)
            {
                crc ^= bytes[index];
                for (int bit = 0; bit < 8; bit++)
                {
                    if ((crc & 0x80) == 0x80)
                    {
                        crc = (byte)((crc << 1) ^ POLY);
                    }
                    else
                    {
                        crc <<= 1;
                    }
                }
            }
            return crc;
        }

        /// <summary>
        /// Table form of mComputePEC: crc = lookup[crc ^ b] for each byte, with the same result. An
        /// empty array gives 0.
        /// </summary>
        private byte mLookupPEC8(byte[] bytes)
        {
            byte crc = 0;
            for (int index = 0; index < bytes.Length; index++)
            {
                crc ^= bytes[index];
                crc = lookup[crc];
            }
            return crc;
        }

        public void Clear()
        {
            bytes.Clear();
        }

        public void AddByte(byte b)
        {
            bytes.Add(b);
        }
    }
}
