/*
 * A register whose stored value keeps only the low 8 bits, so setting 0x1234 reads back 0x34.
 */
using Linear.Common.Interfaces.Dut;

namespace Linear.Common.RegisterMapping
{
	public class ByteRegister : Register
	{
		public ByteRegister(IDongle dongle, byte commandAddress) : base(dongle, commandAddress) { }

		protected override ushort Mask { get { return 0xFF; } }
	}
}
