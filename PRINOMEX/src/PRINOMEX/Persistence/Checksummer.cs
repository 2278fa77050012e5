using System.IO;

namespace PRINOMEX.Persistence
{
    /// <summary>
    /// Writes bytes to a stream and keeps a 16-bit checksum of them: the two's complement of their
    /// sum, so the bytes plus the checksum add up to zero modulo 65536.
    /// </summary>
    public class Checksummer
    {
        private readonly Stream _stream;
        private ushort _sum;

        public Checksummer(Stream stream)
        {
            _stream = stream;
        }

        public void AddByte(byte b)
        {
            _stream.WriteByte(b);
            _sum += b;
        }

        public ushort ChecksumValue
        {
            get { return (ushort)-_sum; }
        }
    }
}
