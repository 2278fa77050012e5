/*
 * Holds a device's PMBus address, display name and description for a property grid, plus a
 * Linear16 exponent that SyncFromReal copies from a live device page. Name and Description are
 * stored as templates, and "{address}" is filled in on every read.
 */
using System;

using VisualHint.SmartPropertyGrid;

using OBDEREN.PRINOMEX.PropertyStuff;


namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    #region PmbusDeviceDefinition

    [Serializable]
    public class PmbusDeviceDefinition : IPmbusDevicePageDefinition
    {
        #region Private Fields
        PmBusAddress mAddress;
        string mName;
        string mDescription;
        int mLinear16Exponent;
        #endregion
        #region Construction


		public PmbusDeviceDefinition(PmBusAddress address, string name, string description)
        {
            mAddress = address;
            mName = name;
            mDescription = description;
		} 
		#endregion
		
		#region Properties

        [SortedProperty(1)]
        public PmBusAddress Address { get { return mAddress; } }

        [SortedProperty(2)]
        public string Name { get { return mReplaceVariables(mName); } set { mName = value; } }

        /// <summary>
        /// Replaces every "{address}" with the 7-bit address as two uppercase hex digits, so "Rail
        /// {address}" at address 0x4F gives "Rail 4F". With no address the template comes back
        /// unchanged. The string must be non-null when an address is set, because Replace is called
        /// on it.
        /// </summary>
        string mReplaceVariables(string name)
        {
            var retVal = name;

            if ( mAddress != null)
            {
                retVal = name.Replace("{address}", String.Format("{0:X2}", mAddress.SevenBitAddress) );
            }
            return retVal;
        }

        [SortedProperty(3)]
        public string Description { get { return mReplaceVariables(mDescription); } set { mDescription = value; } }

        [System.ComponentModel.Browsable(false)]
        public int Linear16Exponent { get { return mLinear16Exponent; } set { mLinear16Exponent = value; } }

		#endregion

		#region ITalksWithGui Members

		public void SyncFromReal(IPmbusDevicePage devicePage)
		{
			Linear16Exponent = devicePage.Linear16Exponent;
		}

		#endregion
	} 
    #endregion
}
