using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using OBDEREN.PRINOMEX.PropertyStuff;


namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
	/// <summary>
	/// Packed with no padding so that the layout matches the raw bytes: one STATUS_INPUT byte
	/// followed by the READ_VIN word.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct VinStatus : IStatusObject
	{
		#region Members

		/// <summary>
		/// Packed structure defining the value of the STATUS_INPUT bits
		/// only the flag declarations are visible in the documentation
		/// </summary>
		RawByte _statusVin;

		/// <summary>
		/// The value of the READ_VIN command query
		/// </summary>
		Lin5_11WordReverse _readVin;

		public Lin5_11WordReverse ReadVin { get { return _readVin; } }
		#endregion

        #region IValidatedElement Members

        /// <summary>
        /// The valid-index range is ignored; the whole status is always printed.
        /// </summary>
        public string ToStringValid(bool isHiRes, int itemStartValidIndex, int itemLastValidIndex)
        {
            return ToString(isHiRes);
        }

        #endregion
		#region Properties

        public int NumBytes
        {
            get
            {
				// Fixed at 3 and not computed from the layout, so it must be changed by hand if
				// the fields change.
				return 3;
            }
        }


		/// <summary>
		/// The STATUS_INPUT types from PMBus 1.2 Section 15.3
		/// </summary>
		public OBDEREN.PRINOMEX.Domain.Protocols.PmBus.StatusInput StatusInput
		{
			get
			{
				// Decoded again from the raw byte on every access; nothing is cached.
				return OBDEREN.PRINOMEX.Domain.Protocols.PmBus.StatusInput.Create(_statusVin._byteValue);
			}
		}

		/// <summary>
		/// Accessor for true if there are any flagged faults in this command
		/// </summary>
		public bool AnyFaults
		{
			get
			{
				return this.StatusInput.AnyFaults;
			}
		}
		/// <summary>
		/// Accessor for true if there are any flagged warnings in this command
		/// </summary>
		public bool AnyWarns
		{
			get
			{
				return this.StatusInput.AnyWarns;
			}
		}

		#endregion

		#region Methods

		#region ToString
		/// <inheritdoc />
		public void PrintToTimeTable(IPrintableStatusObject parent, ITimeTableRow table, bool hiRes)
		{
			table.SetColumn(parent.Name, "STATUS_INPUT", StatusInput.ToString());
			table.SetColumn(parent.Name, "READ_VIN", (_readVin).ToString());
		}

		public string ToString(bool isHiRes)
		{
			return ToString();
		}

		public bool IsChannel
		{
			get
			{
				return false;
			}
		}

		public string PositionLastName(IPrintableStatusObject parent)
		{
			return parent.Name + " STATUS_INPUT";
		}

		/// <inheritdoc />
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			sb.AppendFormat("\n\tSTATUS_INPUT: {0}", statusInputRtf());
			sb.AppendFormat("\n\tREAD_VIN: {0}\n", readVinRtf());
			return sb.ToString();
		}

		private string statusInputRtf()
		{
			string faultWarnStr = Constants.GetStatusFaultsWarns(StatusInput.AnyFaults, StatusInput.AnyWarns);
			return Constants.WrapWithFormat(faultWarnStr, StatusInput.ToString());
		}

		private string readVinRtf()
		{
			string faultWarnStr = Constants.GetStatusFaultsWarns(StatusInput.AnyFaults, StatusInput.AnyWarns);
			// READ_VIN takes the fault and warn formatting of STATUS_INPUT, so the voltage is
			// highlighted whenever an input fault or warning is set.
			return Constants.WrapWithFormat(faultWarnStr, _readVin.ToString() + " V");
		}

		#endregion
		#endregion

	}
}
