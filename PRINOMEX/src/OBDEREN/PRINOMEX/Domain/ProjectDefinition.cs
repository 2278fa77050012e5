/*
 * Keeps a project's list of PMBus chip definitions and builds each new one as a system of eight
 * device pages that share the chip address and differ only in page number. Chips built here have
 * their address events routed through this class, which cancels a change to a 7-bit address
 * another listed chip already holds and passes every other change on to its own subscribers.
 * Lookups match a live chip or device page back to its definition by address. CreateFromReal fills
 * an empty project from live chips.
 */
namespace OBDEREN.PRINOMEX.Domain
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

	[Serializable()]
	public class ProjectDefinition: IProjectDefinition
	{
		private string name;
		public string Name { get { return name; } set { name = value; } }
		
		private string description;
		public string Description { get { return description; } set { description = value; } }
		
		/// <summary>
		/// Backing list for Systems; list order gives the chip index used in the U{n} names.
		/// </summary>
		private List<IPmbusChipDefinition> mSystems = new List<IPmbusChipDefinition>();
		public IEnumerable<IPmbusChipDefinition> Systems
		{
			get { return this.mSystems; }
		}

		public IPmbusChipDefinition FirstChip
		{ 
			// Throws on an empty project, since List indexing does no bounds check of its own.
			get { return this.mSystems[0]; }
		}

        /// <summary>
        /// Builds page definitions 0 to 7 from the read-bit form of addr, then names them from the
        /// current chip count, so with two chips already listed the new pages are U2-P0 to U2-P7.
        /// </summary>
        public IPmbusChipDefinition AddNewSystem(PmBusAddress addr)  // eg., addr = 0x98 
        {
            List<IPmbusDevicePageDefinition> devices = new List<IPmbusDevicePageDefinition>();
            for (int i = 0; i < 8; i++)
            {
                PmBusAddress devAddr = new PmBusAddress(addr.AddressWithReadBit, (byte)i);
                string name = string.Format("U{0}-P{1}", mSystems.Count, i);
                PmbusDeviceDefinition dd = new PmbusDeviceDefinition(devAddr, name, string.Format("Channel {0} of OBDEREN2978 at 7-bit I2C address {{address}}", i));
                dd.Linear16Exponent = -13;
                devices.Add(dd);
            }

            string nm = string.Format("U{0} (addr={{address}})", mSystems.Count);
            PmbusSystemDefinition psd = new PmbusSystemDefinition(nm, "OBDEREN2978 at 7-bit I2C address 0x{address}", addr, devices);
            // Handlers are attached before the chip joins the list, so every chip made here takes
            // part in the duplicate check.
            psd.SystemAddressChanged += new OBDEREN.PRINOMEX.Domain.Protocols.PmBus.SystemAddressChangeEventHandler(psd_SystemAddressChanged);
            psd.SystemAddressChanging += new OBDEREN.PRINOMEX.Domain.Protocols.PmBus.SystemAddressChangingEventHandler(psd_SystemAddressChanging);
            this.mSystems.Add(psd);
            return psd;
        }

        void psd_SystemAddressChanging(object sender, SystemAddressChangingEventArgs args)
        {
            // The chip raising the event is in this list too, so moving a chip to its own current
            // 7-bit address is also cancelled.
            foreach (IPmbusChipDefinition chip in this.mSystems)
            {
                if (chip.Address.SevenBitAddress == args.New7BitAddress)
                {
                    args.Exception = new Exception(string.Format("The I2C Address 0x{0:X2} is Assigned to Another Device in this PmbusProject.", args.New7BitAddress));
                    args.Cancel = true;
                    return;
                }
            }
            // Outside subscribers see only changes that passed the duplicate check.
            this.mFireSystemAddressChanging(sender, args);
        }

        private void mFireSystemAddressChanging(object sender, OBDEREN.PRINOMEX.Domain.Protocols.PmBus.SystemAddressChangingEventArgs e)
        {
            if (this.SystemAddressChanging != null)            
                this.SystemAddressChanging(sender, e);            
        }

        void psd_SystemAddressChanged(object sender, SystemAddressChangedEventArgs e)
        {            
            this.mFireSystemAddressChanged(sender, e);            
        }

        private void mFireSystemAddressChanged(object sender, OBDEREN.PRINOMEX.Domain.Protocols.PmBus.SystemAddressChangedEventArgs e)
        {
            if (this.SystemAddressChanged != null)            
                this.SystemAddressChanged(sender, e);            
        }

        public void RemoveSystem(PmBusAddress addr)
        {
            // Removes every chip whose 7-bit address matches, ignoring the page part of addr.
            mSystems.RemoveAll(chip => chip.Address.SevenBitAddress == addr.SevenBitAddress);
        }

		/// <summary>
		/// Narrows by 7-bit chip address first, then needs a full address match, page included;
		/// null when nothing matches.
		/// </summary>
		public IPmbusDevicePageDefinition GetDeviceDefinition(IPmbusDevicePage devicePage)
        {
            foreach (IPmbusChipDefinition ipcd in mSystems)
            {
                if (ipcd.Address.SevenBitAddress == devicePage.Address.SevenBitAddress)
                {
                    foreach (IPmbusDevicePageDefinition dev in ipcd.Devices)
                    {
                        if (dev.Address.Equals(devicePage.Address))
                            return dev;
                    }                    
                }
            }
            return null;
        }
        
        public IPmbusChipDefinition GetSystemDefinition(IPmbusChip chip)
        {
            foreach (IPmbusChipDefinition ipcd in mSystems)
            {
                if (ipcd.Address.SevenBitAddress == chip.Address.SevenBitAddress)
                {
                    return ipcd;
                }
            }
            return null;
        }

        #region Event Declarations
        public event SystemAddressChangeEventHandler SystemAddressChanged;
        public event SystemAddressChangingEventHandler SystemAddressChanging;
        #endregion
        /// <summary>
        /// Uses the caller's list itself, and attaches no address handlers to the chips in it.
        /// </summary>
        public ProjectDefinition(List<IPmbusChipDefinition> systems)
        {
            mSystems = systems;
            return;
        }
        private ProjectDefinition()
        {
            return;
        }
        public static IProjectDefinition CreateFromReal(IEnumerable<IChip> systems)
        {            
            ProjectDefinition pd = new ProjectDefinition();
            foreach (IChip real in systems)
            {
                // The first device page's address stands as the chip address, and chips get U0, U1
                // and so on in enumeration order.
                IPmbusChipDefinition chip = pd.AddNewSystem(real.DevicePages[0].Address);
                chip.SynchFromReal(real);
            }
            return pd;
        }

	}
}
