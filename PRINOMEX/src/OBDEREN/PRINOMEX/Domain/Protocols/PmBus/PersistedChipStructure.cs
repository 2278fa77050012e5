/*
 * Builds serializable snapshots of a chip's structure: its name without address, PmBus address, id
 * and device pages. A snapshot is made either from a live chip or by copying another snapshot. The
 * public constructor wraps each of the chip's device pages in a page snapshot. The protected copy
 * constructor, reached through CreateFrom, builds new address, id and page objects from the
 * source. A page snapshot keeps only a name and a page reference.
 */
using System;
using System.Collections.Generic;

using PRINOMEX;
using PRINOMEX.PropertyStuff;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
	[Serializable]
	public class ChipStructurePersistence
		: IChipStructurePersistence
	{
		private string _NameWithoutAddress;
		private PmBusAddress _Address;
		private IPageStructurePersistence[] _DevicePages;
		private Guid _ChipId;

		public string NameWithoutAddress { get { return _NameWithoutAddress; } }

		public PmBusAddress Address { get { return _Address; } }

		public IPageStructurePersistence[] DevicePages { get { return _DevicePages; } }

		public Guid ChipId { get { return _ChipId; } }
		
		public ChipStructurePersistence(IChip chip)
		{
			_NameWithoutAddress = chip.NameWithoutAddress;
			_Address = chip.Address;
			_ChipId = chip.ChipId;
			List<IPageStructurePersistence> pages = new List<IPageStructurePersistence>();
			foreach (IDevicePage page in chip.DevicePages)
			{
				pages.Add(new PageStructurePersistence(page));
			}
			_DevicePages = pages.ToArray();
		}

		protected ChipStructurePersistence(IChipStructurePersistence reference)
		{
			_NameWithoutAddress = reference.NameWithoutAddress;
			// The address is rebuilt from the source's AddressWithWriteBit, with 0 as the second
			// argument, instead of reusing the source's address object.
			_Address = new PmBusAddress(reference.Address.AddressWithWriteBit, 0);
			// Going through the string form gives a Guid equal to the source's.
			_ChipId = new Guid(reference.ChipId.ToString());
			List<IPageStructurePersistence> pages = new List<IPageStructurePersistence>();
			foreach (IPageStructurePersistence page in reference.DevicePages)
			{
				pages.Add(PageStructurePersistence.CreateFrom(page));
			}
			_DevicePages = pages.ToArray();
		}

		public static IChipStructurePersistence CreateFrom(IChipStructurePersistence chip)
		{
			return new ChipStructurePersistence(chip);
		}
	}

	
	[Serializable]
	public class PageStructurePersistence : IPageStructurePersistence
	{
		private string _Name;
		private IPageRef _PageRef;
		
		public PageStructurePersistence(IDevicePage page)
		{
			_Name = page.Name;
			_PageRef = page.PageRef;
		}

		
		
		public PageStructurePersistence(IPageStructurePersistence reference)
		{
			_Name = reference.Name;
			// This holds the same IPageRef instance as the source, not a copy of it.
			_PageRef = reference.PageRef;
		}

		
		/// <summary>
		/// Only CreateSinglePage uses this constructor, and it sets both fields through an object
		/// initializer.
		/// </summary>
		PageStructurePersistence()
		{
			
		}

		public static PageStructurePersistence CreateSinglePage(Guid chipId, string name)
		{
			// The page reference always points at page 0 of the given chip.
			return new PageStructurePersistence() { _Name = name, _PageRef = new PageRef(chipId, 0) };
		}


		public string Name { get { return _Name; } }

		public IPageRef PageRef { get { return _PageRef; } }

		public static IPageStructurePersistence CreateFrom(IPageStructurePersistence page)
		{
			return new PageStructurePersistence(page);
		}
	}
}
