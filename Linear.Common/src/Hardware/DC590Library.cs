/*
 * Forwards connection, text and byte I/O calls to a DC590 USB device and turns pin operations into
 * short command strings. It keeps its own copy of the six bit-bang line states, so each set or
 * clear call resends the state of every affected line, not just the changed ones.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Linear.Common.Hardware.Ftd;

namespace Linear.Common.Hardware
{
	[Guid("4B3E1C92-8337-4a06-BD5C-1F1E5C14250A")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	public class DC590Library : IDC590Lib
	{
		public enum eMode { I2C, SPI } ;
		QuanelinDC590DebugForm mDebugForm = new QuanelinDC590DebugForm();

		private USBDevice mDC590Driver = USBDevice.CreateDC590();
		byte mCurrentBitBangBits = 0;

        public USBDevice Device { get { return mDC590Driver; } }

		public bool Connect()
		{
			return Connect(0);
		}

		/// <summary>
		/// Retries TryOpen until it succeeds. Once more than timeoutMs has elapsed, it calls Open
		/// once and stops. With the 0 passed by Connect(), retrying lasts only about a millisecond.
		/// It returns true whenever it returns normally.
		/// </summary>
		public bool Connect(int timeoutMs)
		{
			Stopwatch sw = new Stopwatch();
			sw.Start();

			while (true)
			{

				if (sw.ElapsedMilliseconds > timeoutMs)
				{
					mDC590Driver.Open();
					break;
				}

				if (mDC590Driver.TryOpen())
				{
					break;
				}
			}
			return true;
		}

		public void WriteEepromDC1427()
		{
			mDC590Driver.WriteEepromDC1427();
		}

		public void Disconnect()
		{
			mDC590Driver.Close();
		}

		public void SetChipSelect(bool hi)
		{
			// Sends "X" when hi is true and "x" otherwise; SetGpio1 uses "G" and "g" the same way.
			mDC590Driver.WriteString(hi ? "X" : "x");
		}

		public void SetGpio1(bool hi)
		{
			mDC590Driver.WriteString(hi ? "G" : "g");
		}

		public void SetBitBangBits(byte mask)
		{
			// Sends "K1n" for every line that is now set, not only the new ones. For example,
			// state 0x01 with mask 0x04 becomes 0x05 and sends "K10K12".
			mCurrentBitBangBits |= mask;
			byte bits = mCurrentBitBangBits;
			string programmingString = string.Empty;
			for (int i = 0; i < 6; i++)
			{
				if ((bits & 1) == 1)
				{
					programmingString += string.Format("K1{0}", i);
				}
				bits >>= 1;
			}

			if(programmingString != string.Empty)
			{
				mDC590Driver.WriteString(programmingString);
			}
		}

		public void ClearBitBangBits(byte mask)
		{
			// Sends "K0n" for every line among bits 0 to 5 that is now clear. For example, state
			// 0x05 cleared with mask 0x01 leaves 0x04 and sends "K00K01K03K04K05".
			mCurrentBitBangBits &= ((byte)~mask);
			byte bits = mCurrentBitBangBits;
			string programmingString = string.Empty;
			for (int i = 0; i < 6; i++)
			{
				if ((bits & 1) == 0)
				{
					programmingString += string.Format("K0{0}", i);
				}
				bits >>= 1;
			}
			if(programmingString != string.Empty)
			{
				mDC590Driver.WriteString(programmingString);
			}
		}

		public void WriteBytes(List<byte> buf)
		{
			mDC590Driver.WriteBytes(buf);
		}

        public int ReceiveTimeoutMs
        {
            get { return (int)mDC590Driver.ReceiveTimeoutMs; }
            set { mDC590Driver.ReceiveTimeoutMs = value; }
        }
		public List<byte> ReadBytes(int count)
		{
			return mDC590Driver.ReadBytes((uint)count);
		}

		public UInt64 NumBytesInRxQueue()
		{
			return mDC590Driver.LineStatus.rxBytes;
		}
		#region IDC590Lib Members

		public void SendString(string p)
		{
			mDC590Driver.WriteString(p);
		}

		public string ReceiveString(int numToRead)
		{
			return mDC590Driver.ReadMaxString(numToRead);
		}

		public void Purge()
		{
			mDC590Driver.Purge();
			// After the device purge, the "MI" command string is written to the device.
			mDC590Driver.WriteString("MI");
		}

		public void FlushReceiveBuffer()
		{
			mDC590Driver.FlushReceiveBuffer();
		}

		#endregion

	}
}
