using System;
using System.Collections.Generic;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Describes a chip by address, name and description and holds the definitions of its pages;
    /// the text can include an {address} placeholder (see PmbusDeviceDefinition).
    /// </summary>
    [Serializable]
    public class PmbusSystemDefinition : IPmbusChipDefinition
    {
        PmBusAddress mAddress;
        string mName;
        string mDescription;
        List<IPmbusDevicePageDefinition> mDevices;

        public PmbusSystemDefinition(string name, string description, PmBusAddress address, List<IPmbusDevicePageDefinition> devices)
        {
            mName = name;
            mDescription = description;
            mAddress = address;
            mDevices = devices;
        }

        /// <summary>
        /// Setting asks SystemAddressChanging first; a cancelled change throws the handler's
        /// exception and leaves the address as it was.
        /// </summary>
        public PmBusAddress Address
        {
            get { return mAddress; }
            set
            {
                SystemAddressChangingEventArgs args = new SystemAddressChangingEventArgs(value.SevenBitAddress);
                if (SystemAddressChanging != null)
                    SystemAddressChanging(this, args);
                if (args.Cancel)
                    throw args.Exception ?? new Exception("Address change cancelled.");
                mAddress = value;
                foreach (IPmbusDevicePageDefinition dev in mDevices)
                    dev.Address.SevenBitAddress = value.SevenBitAddress;
                if (SystemAddressChanged != null)
                    SystemAddressChanged(this, new SystemAddressChangedEventArgs());
            }
        }

        public string Name { get { return mReplaceVariables(mName); } set { mName = value; } }

        public string Description { get { return mReplaceVariables(mDescription); } set { mDescription = value; } }

        string mReplaceVariables(string text)
        {
            if (mAddress == null) return text;
            return text.Replace("{address}", String.Format("{0:X2}", mAddress.SevenBitAddress));
        }

        public IEnumerable<IPmbusDevicePageDefinition> Devices { get { return mDevices; } }

        public IPmbusDevicePageDefinition FirstDevice { get { return mDevices[0]; } }

        /// <summary>
        /// Copies each page's live state into the page definition of the same address.
        /// </summary>
        public void SynchFromReal(IPmbusChip syst)
        {
            foreach (IPmbusDevicePageDefinition dev in mDevices)
            {
                IDevicePage page = syst.GetDevice(dev.Address);
                if (page != null)
                    dev.SyncFromReal(page);
            }
        }

        public event SystemAddressChangeEventHandler SystemAddressChanged;

        public event SystemAddressChangingEventHandler SystemAddressChanging;
    }
}
