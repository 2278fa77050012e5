/*
 * Wraps a 16-bit status word whose lower 13 bits flag a high or low limit on each of six voltages,
 * plus a watchdog fault, and exposes those bits as read-only bool properties for a property grid.
 * Each property reads one bit through mBitsSet and carries attributes that set its display text
 * and its place in the grid. AnyFaults, AnyWarns and WordValue are marked Browsable(false), so
 * grids that honor that attribute leave them out. Create is the only way to build an instance, and
 * the word is not changed afterwards.
 */
using System;
using OBDEREN.PRINOMEX.PropertyStuff;

using VisualHint.SmartPropertyGrid; //for hints
using System.ComponentModel; //for hints

using STATUS_WORD_2933 = OBDEREN.PRINOMEX.Domain.Protocols.PmBus.StatusWordObderen2933;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
	public class StatusWordObderen2933
	{
		#region local variable declarations
		[Flags]
		public enum eObderen2933StatusWord
		{
			/// <summary>
			/// Bits run from watchdog_fault at 0x0001 up to v6_hi_limit at 0x1000, with a low/high
			/// pair per voltage; the top three bits, 0xE000, have no member.
			/// </summary>
			[BooleanColorsBadWhenHi]	v6_hi_limit				= 0x1000,
			[BooleanColorsBadWhenHi]	v6_lo_limit				= 0x0800,
			[BooleanColorsBadWhenHi]	v5_hi_limit				= 0x0400,
			[BooleanColorsBadWhenHi]	v5_lo_limit				= 0x0200,
			[BooleanColorsBadWhenHi]	v4_hi_limit				= 0x0100,
			[BooleanColorsBadWhenHi]	v4_lo_limit				= 0x0080,
			[BooleanColorsBadWhenHi]	v3_hi_limit				= 0x0040,
			[BooleanColorsBadWhenHi]	v3_lo_limit				= 0x0020,
			[BooleanColorsBadWhenHi]	v2_hi_limit				= 0x0010,
			[BooleanColorsBadWhenHi]	v2_lo_limit				= 0x0008,
			[BooleanColorsBadWhenHi]	v1_hi_limit				= 0x0004,
			[BooleanColorsBadWhenHi]	v1_lo_limit				= 0x0002,
			[BooleanColorsBadWhenHi]	watchdog_fault			= 0x0001,
		};

		/// <summary>
		/// Passed to PropertyValueDisplayedAs as the text for true (0x1) and false (0x0).
		/// </summary>
		const string hiLimit1String			= "(0x1) hi limit violation";
		const string hiLimit0String			= "(0x0) no violation";
		const string loLimit1String			= "(0x1) low limit violation";
		const string loLimit0String			= "(0x0) no violation";
		/// <summary>
		/// Holds the whole word from Create, including any of the top three bits, since a cast to
		/// the enum keeps bits that no member names.
		/// </summary>
		eObderen2933StatusWord mStatusWord;
		#endregion

		#region local functions
		StatusWordObderen2933() { }


		bool mBitsSet(eObderen2933StatusWord mask) { return (mStatusWord&mask)==mask; }

		public static StatusWordObderen2933 Create(ushort b) { return new StatusWordObderen2933() { mStatusWord = (eObderen2933StatusWord)b }; }


		#endregion

		#region properties

		#region fault aggregates
		[Browsable(false)]
		public bool AnyFaults			{ get { return (((ushort)mStatusWord & 0x1FFF) != 0);} }

		[Browsable(false)]
		public bool AnyWarns			{ get { return false; } }
		#endregion

		[Browsable(false)]
		public UInt16 WordValue	{ get { return (UInt16)mStatusWord; } }

		/// <summary>
		/// SortedProperty numbers 1 to 12 order the rows from v6_hi_limit down to v1_lo_limit, with
		/// the high row before the low row for each voltage.
		/// </summary>
		[ PropertyValueDisplayedAs(hiLimit1String, hiLimit0String)]
		[SortedProperty(1)]
		public bool v6_hi_limit				{ get { return mBitsSet(eObderen2933StatusWord.v6_hi_limit); } }

		[PropertyValueDisplayedAs(loLimit1String, loLimit0String)]
		[SortedProperty(2)]
		public bool v6_lo_limit				{ get { return mBitsSet(eObderen2933StatusWord.v6_lo_limit); } }

		[ PropertyValueDisplayedAs(hiLimit1String, hiLimit0String)]
		[SortedProperty(3)]
		public bool v5_hi_limit				{ get { return mBitsSet(eObderen2933StatusWord.v5_hi_limit); } }

		[PropertyValueDisplayedAs(loLimit1String, loLimit0String)]
		[SortedProperty(4)]
		public bool v5_lo_limit				{ get { return mBitsSet(eObderen2933StatusWord.v5_lo_limit); } }

		[ PropertyValueDisplayedAs(hiLimit1String, hiLimit0String)]
		[SortedProperty(5)]
		public bool v4_hi_limit				{ get { return mBitsSet(eObderen2933StatusWord.v4_hi_limit); } }

		[SortedProperty(6)]
		[PropertyValueDisplayedAs(loLimit1String, loLimit0String)]
		public bool v4_lo_limit				{ get { return mBitsSet(eObderen2933StatusWord.v4_lo_limit); } }

		[PropertyValueDisplayedAs(hiLimit1String, hiLimit0String)]
		[SortedProperty(7)]
		public bool v3_hi_limit				{ get { return mBitsSet(eObderen2933StatusWord.v3_hi_limit); } }

		[SortedProperty(8)]
		[PropertyValueDisplayedAs(loLimit1String, loLimit0String)]
		public bool v3_lo_limit				{ get { return mBitsSet(eObderen2933StatusWord.v3_lo_limit); } }

		[SortedProperty(9)]
		[PropertyValueDisplayedAs(hiLimit1String, hiLimit0String)]
		public bool v2_hi_limit				{ get { return mBitsSet(eObderen2933StatusWord.v2_hi_limit); } }

		[PropertyValueDisplayedAs(loLimit1String, loLimit0String)]
		[SortedProperty(10)]
		public bool v2_lo_limit				{ get { return mBitsSet(eObderen2933StatusWord.v2_lo_limit); } }

		[PropertyValueDisplayedAs(hiLimit1String, hiLimit0String)]
		[SortedProperty(11)]
		public bool v1_hi_limit				{ get { return mBitsSet(eObderen2933StatusWord.v1_hi_limit); } }

		[PropertyValueDisplayedAs(loLimit1String, loLimit0String)]
		[SortedProperty(12)]
		public bool v1_lo_limit				{ get { return mBitsSet(eObderen2933StatusWord.v1_lo_limit); } }
		#endregion
		/// <summary>
		/// Prints only the word as four hex digits, such as "(0x0014)" for v2_hi_limit plus
		/// v1_hi_limit, with no bit names.
		/// </summary>
		public override string ToString() { return string.Format("(0x{0:X4})", (UInt16)mStatusWord); }
	};

}
