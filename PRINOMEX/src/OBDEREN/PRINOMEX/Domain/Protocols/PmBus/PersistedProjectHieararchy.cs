/*
 * Builds project hierarchies of chips and pages from two sources: snapshots of a live hierarchy,
 * and views over a ProjectConfig read from a config file. PersistedProjectHieararchy turns each
 * chip into a ChipStructurePersistence, or copies another persisted hierarchy through CreateFrom.
 * ConfigFileProjectHierarchy wraps each ChipConfig in a ConfigFileChipStructure. That chip view
 * produces ConfigFilePageStructure objects numbered by their position in the file.
 * ConfigFileProjectHierarchyRegistry is a static cache that builds one hierarchy per ProjectConfig
 * on first request and keeps it until RemoveConfig.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

using PRINOMEX;
using PRINOMEX.PropertyStuff;
using Linear.Common.ProjectConfig.V3;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
	[Serializable]
	public class PersistedProjectHieararchy
		: IPersistedProjectHierarchy
	{
		public PersistedProjectHieararchy(IProjectHierarchy hierarchy)
		{
			List<IChipStructurePersistence> allChips = new List<IChipStructurePersistence>();
			foreach (IChip chip in hierarchy.AllChips)
			{
				allChips.Add(new ChipStructurePersistence(chip));
			}
			_AllChips = allChips.ToArray();
		}

		protected PersistedProjectHieararchy(IPersistedProjectHierarchy hierarchy)
		{
			List<IChipStructurePersistence> allChips = new List<IChipStructurePersistence>();
			foreach (IChipStructurePersistence chip in hierarchy.AllChips)
			{
				allChips.Add(ChipStructurePersistence.CreateFrom(chip));
			}
			_AllChips = allChips.ToArray();
		}

		public static IPersistedProjectHierarchy CreateFrom(IPersistedProjectHierarchy hierarchy)
		{
			return new PersistedProjectHieararchy(hierarchy);
		}

		public string Name { get { return _Name; } }
		string _Name;

		public IChipStructurePersistence[] AllChips { get { return _AllChips; } }

		IChipStructurePersistence[] _AllChips;
	}

	public class ConfigFilePageStructure : IPageStructurePersistence
	{
		public ConfigFilePageStructure (PageConfig config, int pageNum, Guid chipGuid)
		{
			_config = config;
			_pageRef = new PageRef(chipGuid, pageNum);
		}

		/// <summary>
		/// The name is read from the page config on every access, so later changes to the config
		/// show through.
		/// </summary>
		public string Name
		{
			get
			{
				return _config.PageName;
			}
		}

		public IPageRef PageRef
		{
			get
			{
				return _pageRef;
			}
		}

		PageConfig _config;
		PageRef _pageRef;
	}

	public class ConfigFileChipStructure : IChipStructurePersistence
	{
		public ConfigFileChipStructure(ChipConfig config, string name)
		{
			_config = config;
			_name = name;
		}


		public string NameWithoutAddress
		{
			get
			{
				return _name;
			}
		}

		public PmBusAddress Address
		{
			get
			{
				// A new PmBusAddress is built on each read from the config's seven-bit address, so
				// callers never share one address object.
				return new PmBusAddress(0, 0) { SevenBitAddress = _config.SevenBitAddress };
			}
		}

		public IPageStructurePersistence[] DevicePages	
		{
			get
			{
				// The list is rebuilt on each read. Page numbers are positions in PageConfigs, so
				// the third page gets 2, and every page reference carries this chip's _chipId.
				List<ConfigFilePageStructure> retValue = new List<ConfigFilePageStructure>();
				int pageNum = 0;
				foreach (PageConfig pg in _config.PageConfigs)
				{
					retValue.Add(new ConfigFilePageStructure(pg, pageNum, _chipId));
					++pageNum;
				}

				return retValue.ToArray();
			}
		}


		public Guid ChipId
		{
			get
			{
				return _chipId;
			}
		}

		ChipConfig _config;
		string _name;
		/// <summary>
		/// The id is made once per instance, so repeated DevicePages reads agree on it. A new
		/// ConfigFileChipStructure for the same ChipConfig gets a different id.
		/// </summary>
		Guid _chipId = Guid.NewGuid();
	}

	public class ConfigFileProjectHierarchyRegistry
	{
		public static ConfigFileProjectHierarchyRegistry Instance
		{
			get
			{
				return _instance;
			}
		}

		public ConfigFileProjectHierarchy this[ProjectConfig cfg]
		{
			get
			{
				// The first request for a config builds its hierarchy, and later requests return
				// the cached one, so chip ids stay stable while the entry remains.
				if (!_registry.ContainsKey(cfg))
				{
					_registry.Add(cfg, new ConfigFileProjectHierarchy(cfg));
				}
				return _registry[cfg];
			}
		}

		public void RemoveConfig(ProjectConfig cfg)
		{
			// After removal, the next lookup builds a fresh hierarchy with new chip ids. Removing
			// a config that is not present does nothing.
			_registry.Remove(cfg);
		}


		static ConfigFileProjectHierarchyRegistry _instance = new ConfigFileProjectHierarchyRegistry();
		Dictionary<ProjectConfig, ConfigFileProjectHierarchy> _registry = new Dictionary<ProjectConfig, ConfigFileProjectHierarchy>();
	}

	public class ConfigFileProjectHierarchy : IPersistedProjectHierarchy
	{
		public ConfigFileProjectHierarchy (ProjectConfig config)
		{
			List<IChipStructurePersistence> chips = new List<IChipStructurePersistence>();
			int chipNum = 0;
			foreach (ChipConfig chip in config.ChipConfigs)
			{
				// The fallback name uses chipNum, which counts every chip, named or not. So an
				// unnamed chip in position 2 is "U2".
				chips.Add(new ConfigFileChipStructure(chip, chip.Name ?? chipName(chipNum)));
				++chipNum;
			}
			_allChips = chips.ToArray();
		}

		/// <summary>
		/// Names of chips the file does not name follow file order starting at zero, e.g. the third chip is "U2".
		/// </summary>
		string chipName(int i)
		{
			return String.Format("U{0}", i);
		}

		public string Name
		{
			get
			{
				return "System";
			}
		}

		public IChipStructurePersistence[] AllChips	
		{
			get
			{
				return _allChips;
			}
		}

		IChipStructurePersistence[] _allChips;
	}

	
}
