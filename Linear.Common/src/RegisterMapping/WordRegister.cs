/*
 * A register keeping all 16 bits, because the mask 0xFFFF clears nothing when Value is set.
 */
using Linear.Common.Interfaces.Dut;

namespace Linear.Common.RegisterMapping
{
	public class WordRegister : Register
	{
		public WordRegister(IDongle dongle, byte commandAddress) : base(dongle, commandAddress) { }

		protected override ushort Mask { get { return 0xFFFF; } }
	}
}
