/*
 * Holds a multiphase power configuration as a list of rail groups, each a set of device channels,
 * plus a list of per-chip settings, and turns it into binding rules that lock, synchronize or
 * force editable register fields in the page property registry. The rules are built lazily on the
 * first read of BindingRules and rebuilt by RebuildBindingRules, which CopyFromV3Config calls
 * after loading new groups. Fixed register and bit-field tables, held in lazily filled private
 * properties, decide which registers are locked, which are shared across a chip group and which
 * may differ per phase. The wizard methods move settings both ways:
 * InferNewWizardSettingsFromConfigState reads register values into the groups through a clone, and
 * CopyWizardSettingsToConfigState writes group settings back into the property bags while rules
 * are suspended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StructureMap;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.PropertyStuff;
using PRINOMEX.PropertyStuff;
using PRINOMEX;
using Linear.Common.PmbusNumLib;
using System.Runtime.CompilerServices;
using Linear.Common.ProjectConfig.V3;

namespace OBDEREN.PRINOMEX.Domain
{
	/// <summary>
	/// StructureMap attribute that names this type as the "Default" plugged implementation.
	/// </summary>
	[Pluggable("Default")]
	public class MultiPhaseConfigState : IMultiphaseConfigState
	{
		private List<MultiphaseRailGroup> _railGroups;
		public List<MultiphaseRailGroup> RailGroups {
			get { return _railGroups; }
		}

		private List<MultiphaseChipConfig> _chipConfigs;
		public List<MultiphaseChipConfig> ChipConfigs {
			get { return _chipConfigs; }
		}

		/// <summary>
		/// The new instance starts with _bindingRules null, so its rules are built from its own
		/// copied groups on the first read of BindingRules.
		/// </summary>
		public MultiPhaseConfigState Copy() {
			MultiPhaseConfigState mpcs = new MultiPhaseConfigState();
			mpcs.CopyFrom(this);

			return mpcs;
		}

		/// <summary>
		/// Replaces both lists with new ones holding element Copy() results, so the two states
		/// share no lists afterwards. _bindingRules is not touched; RebuildBindingRules is what
		/// refreshes the rules.
		/// </summary>
		public void CopyFrom(MultiPhaseConfigState mpc) {
			_chipConfigs = new List<MultiphaseChipConfig>();
			_railGroups  = new List<MultiphaseRailGroup>();

			foreach (MultiphaseChipConfig chipConfig in mpc.ChipConfigs){
				_chipConfigs.Add(chipConfig.Copy());
			}

			foreach (MultiphaseRailGroup railGroup in mpc._railGroups){
				_railGroups.Add(railGroup.Copy());
			}
		}
		/// <summary>
		/// Chip-level registers that must hold the same value on every chip of a merged chip group;
		/// createBindingRules builds one synchronization list per register per group.
		/// </summary>
		private List<string> _globalSyncRegisters;
		private List<string> globalSyncRegisters{
			get{
				if (_globalSyncRegisters == null){
					_globalSyncRegisters = new List<string>();
					_globalSyncRegisters.Add(QuanelinPmbusCommand.VIN_OFF.Name);
					_globalSyncRegisters.Add(QuanelinPmbusCommand.VIN_ON.Name);
					_globalSyncRegisters.Add(QuanelinPmbusCommand.VIN_OV_FAULT_LIMIT.Name);
					_globalSyncRegisters.Add(QuanelinPmbusCommand.MFR_CONFIG_ALL_OBDEREN3880.Name);
					_globalSyncRegisters.Add(QuanelinPmbusCommand.WRITE_PROTECT.Name);

				}
				return _globalSyncRegisters;
			}
		}

		/// <summary>
		/// Bit masks that are locked on every page of every chip, whether or not the chip is in a
		/// multiphase rail; used by createNeverEditableRules.
		/// </summary>
		private Dictionary<string, BitFieldDefinition[]> _neverEditableFields;
		private Dictionary<string, BitFieldDefinition[]> neverEditableFields{
			get{
				if (_neverEditableFields == null){
					_neverEditableFields = new Dictionary<string, BitFieldDefinition[]>();
					_neverEditableFields.Add(QuanelinPmbusCommand.MFR_PWM_CONFIG_OBDEREN3880.Name, new BitFieldDefinition[]{
						BitFieldDefinition.Create(0x80,"CONNECT_CH1_VFB_TO_CH0_DIFFERENTIAL_VFB"),
						BitFieldDefinition.Create(0x40, "USE_CH0_VOUT_LOW_RANGE"),
						BitFieldDefinition.Create(0x20, "USE_CH1_VOUT_LOW_RANGE")});
				}
				return _neverEditableFields;
			}
		}
		/// <summary>
		/// Bit fields that stay editable but are kept equal across all phases of a rail (page-level
		/// registers) or all chips of a chip group (global registers); used by
		/// createAlwaysSyncedFieldRules.
		/// </summary>
		private Dictionary<string, BitFieldDefinition[]> _alwaysEditableFullySyncedFields;

		private Dictionary<string, BitFieldDefinition[]> alwaysEditableFullySyncedFields{
			get{
				if (_alwaysEditableFullySyncedFields == null){
					_alwaysEditableFullySyncedFields = new Dictionary<string, BitFieldDefinition[]>();
					_alwaysEditableFullySyncedFields.Add(QuanelinPmbusCommand.MFR_PWM_CONFIG_OBDEREN3880.Name, new BitFieldDefinition[]{
						BitFieldDefinition.Create(0x10,"SHARE_CLOCK_ENABLE"),
						BitFieldDefinition.Create(0x08, "VIN_RANGE")});
					_alwaysEditableFullySyncedFields.Add(QuanelinPmbusCommand.MFR_PWM_MODE_OBDEREN3880.Name, new BitFieldDefinition[]{
						BitFieldDefinition.Create(0x80,"ILIMIT_USES_HI_RANGE"),
						BitFieldDefinition.Create(0x03, "PWM_MODE")
					});
				}
				return _alwaysEditableFullySyncedFields;
			}

		}
		/// <summary>
		/// Whole registers made read-only on every page, registered with the BindingRuleManager one
		/// rule per page.
		/// </summary>
		private List<string> _neverEditableRegisters;
		private List<string> neverEditableRegisters{
			get{
				if (_neverEditableRegisters == null){
					_neverEditableRegisters = new List<string>();
					_neverEditableRegisters.Add(QuanelinPmbusCommand.MFR_RAIL_ADDRESS_OBDEREN3880.Name);
					_neverEditableRegisters.Add(QuanelinPmbusCommand.MFR_CHANNEL_ADDRESS_OBDEREN3880.Name);
					_neverEditableRegisters.Add(QuanelinPmbusCommand.MFR_ADDRESS_OBDEREN3880.Name);
					_neverEditableRegisters.Add(QuanelinPmbusCommand.FREQUENCY_SWITCH.Name);
				}
				return _neverEditableRegisters;
			}
		}

		/// <summary>
		/// Registers left out of the full-register rail sync so their other bits can differ per
		/// channel. MFR_PWM_CONFIG and MFR_PWM_MODE are also in alwaysEditableFullySyncedFields, so
		/// only their listed bit fields are synced.
		/// </summary>
		private List<string> _alwaysEditableFreelyVariableRegisters;
		private List<string> alwaysEditableFreelyVariableRegisters{
			get{
				if (_alwaysEditableFreelyVariableRegisters == null){
					_alwaysEditableFreelyVariableRegisters = new List<string>();
					_alwaysEditableFreelyVariableRegisters.Add(QuanelinPmbusCommand.MFR_EXTERNAL_TEMP_ADC_OFF_OBDEREN3880.Name);
					_alwaysEditableFreelyVariableRegisters.Add(QuanelinPmbusCommand.MFR_PWM_CONFIG_OBDEREN3880.Name);
					_alwaysEditableFreelyVariableRegisters.Add(QuanelinPmbusCommand.MFR_PWM_MODE_OBDEREN3880.Name);
				}
				return _alwaysEditableFreelyVariableRegisters;
			}
		}
		private List<BindingRuleGroupBase> _bindingRules;
		public List<BindingRuleGroupBase> BindingRules{
			get {
				// Builds the rules on first access only; later reads return the same list until
				// RebuildBindingRules clears it.
				createBindingRules();
				return _bindingRules;
			}
		}

		public void RebuildBindingRules(){
			// Rules stay suspended while the manager is cleared and the new rules are made, so
			// none fires against a half-built set.
			using (BindingRuleManager.Instance.UsingSuspendRules){
				BindingRuleManager.Instance.ClearAll();
				_bindingRules = null;
				createBindingRules();
			}
		}

		/// <summary>
		/// Built only once while _bindingRules is null; RebuildBindingRules clears it to force a
		/// fresh build. Rules are made only when the single supported chip type is Obderen3880,
		/// otherwise the list stays empty.
		/// </summary>
		private void createBindingRules(){
			if (_bindingRules == null){

				_bindingRules = new List<BindingRuleGroupBase>();
				// Both the registry and the hierarchy come from the StructureMap container.
				IPagePropertyRegistry registry = ObjectFactory.GetInstance<IPagePropertyRegistry>();
				if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen3880){
					// Keyed by the field from the first chip or first channel; the value lists
					// every field to keep equal, that first one included. Dictionary.Add throws on
					// a repeated key, so each key field must be distinct.
					Dictionary<FieldValuePair, List<FieldValuePair>> syncedRules = new Dictionary<FieldValuePair, List<FieldValuePair>>();
					// VOUT_MAX lists are kept apart because they go to a separate factory method,
					// CreateVoutMaxSynchronizationList.
					Dictionary<FieldValuePair, List<FieldValuePair>> voutMaxRules = new Dictionary<FieldValuePair, List<FieldValuePair>>();

					IProjectHierarchy hierarchy = ObjectFactory.GetInstance<IProjectHierarchy>();
					//Create the never editable rules
					createNeverEditableRules(hierarchy,registry);

					//create rules for fields which are never editable for multiphase configs
					List<IDevicePage> multiphaseChannels = new List<IDevicePage>();
					List<IChip> multiphaseChips = new List<IChip>();
					// Collects each channel and chip that appears in any rail, once each, for the
					// single-phase-only rules.
					foreach (MultiphaseRailGroup group in _railGroups){
						foreach (IDevicePage channel in group.MemberChannels){
							if (!multiphaseChannels.Contains(channel)){
								multiphaseChannels.Add(channel);
							}
							if (!multiphaseChips.Contains(channel.Chip)){
								multiphaseChips.Add(channel.Chip);
							}
						}
					}
					createSinglePhaseOnlyEditableRules(multiphaseChips, multiphaseChannels,registry);


					//determine how many chip groups there are in the multiphase config
					List<List<IChip>> chipGroups = new List<List<IChip>>();
					// One chip list per rail, without repeats; a chip whose two channels sit in
					// different rails shows up in both lists until mergeChipGroups joins them.
					foreach (MultiphaseRailGroup rg in _railGroups){
						List<IChip> chips = new List<IChip>();
						foreach (IDevicePage page in rg.MemberChannels){
							if (!chips.Contains(page.Chip)){
								chips.Add(page.Chip);
							}
						}
						chipGroups.Add(chips);
					}
					chipGroups = mergeChipGroups(chipGroups);//merge the chip groups
					//for each of the chip lists synchronize the global registers across all the chips of the list
					foreach (List<IChip> chipGroup in chipGroups){
						// Empty groups come from rails with no channels and get no rules. For a
						// group of chips [A, B], each global register gets the key A's field and
						// the list [A's field, B's field].
						if (chipGroup.Count > 0){
							PagePropertyBag bag = registry.GetChipBag(chipGroup[0]);
							foreach (string registerName in globalSyncRegisters){
								List<FieldValuePair> toSyncList = new List<FieldValuePair>();
								FieldValuePair firstField = bag.GetFieldValue(registerName);
								foreach (IChip chip in chipGroup){
									toSyncList.Add(registry.GetChipBag(chip).GetFieldValue(registerName));
								}
								syncedRules.Add(firstField, toSyncList);
							}
						}
					}

					createAlwaysSyncedFieldRules(chipGroups, _railGroups,registry);

					//synchronize each writable page property across the channels of a rail
					foreach (MultiphaseRailGroup rg in _railGroups){
						// Page-level sync uses the first channel's bag only to list the fields;
						// each field is then looked up by command name on every member. A
						// one-channel rail still gets one-element lists.
						if (rg.MemberChannels.Count > 0){
							PagePropertyBag bag = registry.GetPageBag(rg.MemberChannels[0].PageRef);
							foreach (FieldValuePair fvp in bag.AllPageVals){
								if (fvp.IsReadOnly || fvp.IsStatus || fvp.IsMomentary ){
									continue;//skip readonly and status fields
								}
								if (alwaysEditableFreelyVariableRegisters.Contains(fvp.PmbusCommand.Name)){
									continue;
								}
								// Equals, not the name, decides the VOUT_MAX case.
								if (fvp.PmbusCommand.Equals(QuanelinPmbusCommand.VOUT_MAX)){
									List<FieldValuePair> toSyncList = new List<FieldValuePair>();
									foreach (IDevicePage chan in rg.MemberChannels){
										toSyncList.Add(registry.GetPageBag(chan.PageRef).GetFieldValue(fvp.PmbusCommand.Name));
									}
									voutMaxRules.Add(fvp,toSyncList);
								}else{
									List<FieldValuePair> toSyncList = new List<FieldValuePair>();

									foreach (IDevicePage chan in rg.MemberChannels){
										toSyncList.Add(registry.GetPageBag(chan.PageRef).GetFieldValue(fvp.PmbusCommand.Name));
									}
									syncedRules.Add(fvp,toSyncList);
								}
							}
						}
					}
					// Rule objects are made only after all lists are gathered, syncedRules first,
					// then the VOUT_MAX lists.
					foreach(KeyValuePair<FieldValuePair,List<FieldValuePair>> kvp in syncedRules){
						BindingRuleGroupBase sync_prop = BindingRuleFactory.CreateSynchronizationList(kvp.Value);
						_bindingRules.Add(sync_prop);
					}
					foreach(KeyValuePair<FieldValuePair,List<FieldValuePair>> kvp in voutMaxRules){
						BindingRuleGroupBase sync_prop = BindingRuleFactory.CreateVoutMaxSynchronizationList(kvp.Value);
						_bindingRules.Add(sync_prop);

					}
				}
			}
		}

		/// <summary>
		/// PHASE bits (mask 0x07) of MFR_PWM_CONFIG, locked only for chips and channels that belong
		/// to a multiphase rail.
		/// </summary>
		private Dictionary<string, BitFieldDefinition[]> _multiphaseNeverEditableFields;
		private Dictionary<string, BitFieldDefinition[]> multiphaseNeverEditableFields{
			get{
				if (_multiphaseNeverEditableFields == null){
					_multiphaseNeverEditableFields = new Dictionary<string, BitFieldDefinition[]>();
					_multiphaseNeverEditableFields.Add(QuanelinPmbusCommand.MFR_PWM_CONFIG_OBDEREN3880.Name, new BitFieldDefinition[]{
						BitFieldDefinition.Create(0x07,"PHASE")});
				}
				return _multiphaseNeverEditableFields;
			}
		}
		//create rule such that fields that are normally editable on a per channel basis are not
		//editable for chips and channels that belong to a multiphase rail
		private void createSinglePhaseOnlyEditableRules(List<IChip> multiphaseChips, List<IDevicePage> multiphaseChannels, IPagePropertyRegistry propReg)
		{
			// A global command lives in the chip bag, so the rule is placed there; the page loop
			// below covers the non-global case, so each field is locked at the level where it is
			// stored.
			foreach (IChip chip in multiphaseChips){
				foreach (string fieldName in multiphaseNeverEditableFields.Keys){

					FieldValuePair fvp = propReg.GetChipBag(chip).GetFieldValue(fieldName);
					if (fvp.PmbusCommand.Global)//this may not be the simplest criteria, but works for all cases currently
					{
						foreach (BitFieldDefinition bits in multiphaseNeverEditableFields[fieldName]){
							BindingRuleFactory.CreateFieldNeverEditableRule(fvp, bits);
						}
					}
				}
			}
			foreach(IDevicePage page in multiphaseChannels){
				foreach (string fieldName in multiphaseNeverEditableFields.Keys){

					FieldValuePair fvp = propReg.GetPageBag(page.PageRef).GetFieldValue(fieldName);
					if (!fvp.PmbusCommand.Global)//this may not be the simplest criteria, but works for all cases currently
					{
						foreach (BitFieldDefinition bits in multiphaseNeverEditableFields[fieldName]){
							BindingRuleFactory.CreateFieldNeverEditableRule(fvp, bits);
						}
					}
				}
			}
		}
		//create rules such that necessary fields are never user editable
		private void createNeverEditableRules(IProjectHierarchy hierarchy, IPagePropertyRegistry registry){

			// Walks every chip in the hierarchy, not just multiphase ones. Whole-register rules
			// are registered with the manager here, while the bit-field rules are only passed to
			// the factory.
			foreach(IChip chip in hierarchy.AllChips){
				foreach (IDevicePage page in chip.DevicePages){
					PagePropertyBag bag = registry.GetPageBag(page.PageRef);
					//ternary rules for neverEditableRegisters
					foreach (string registerName in neverEditableRegisters){
						FieldValuePair fvp = bag.GetFieldValue(registerName);
						BindingRuleManager.Instance.RegisterBindingRule(fvp, BindingRuleFactory.CreateNeverEditableRule(fvp));
					}
					//field rules for mask
					foreach(string fieldName in neverEditableFields.Keys){
						FieldValuePair fvp = bag.GetFieldValue(fieldName);
						foreach (BitFieldDefinition bits in neverEditableFields[fieldName]){
							BindingRuleFactory.CreateFieldNeverEditableRule(fvp,bits);
						}

					}

				}
			}
		}
		//create rules that force register fields to be editable
		private void createAlwaysSyncedFieldRules(List<List<IChip>> chipGroups, List<MultiphaseRailGroup> railGroups, IPagePropertyRegistry propReg){

			// Rails with one channel are skipped, since there is nothing to keep equal across
			// phases.
			foreach (MultiphaseRailGroup group in railGroups){
				if (group.MemberChannels.Count > 1){
					PagePropertyBag bag = propReg.GetPageBag(group.MemberChannels[0].PageRef);
					foreach (string commandName in alwaysEditableFullySyncedFields.Keys){
						FieldValuePair fvp = bag.GetFieldValue(commandName);
						// Only page-level commands are handled per rail; global ones are handled
						// per chip group below.
						if (!fvp.PmbusCommand.Global){
							//have to create a fieldValuePair list
							List<FieldValuePair> fvpList = new List<FieldValuePair>();

							foreach (IDevicePage page in group.MemberChannels){
								fvpList.Add(propReg.GetPageBag(page.PageRef).GetFieldValue(commandName));
							}
							foreach (BitFieldDefinition bits in alwaysEditableFullySyncedFields[commandName]){
								BindingRuleFactory.CreateFieldAlwaysEditableFullySyncedRule(fvpList,bits);
							}
						}
					}
				}
			}
			if (chipGroups.Count > 0){//else this is single phase configuration, nothing to be done here
				// The loop leaves bag set to the first chip of the last non-empty group. That bag
				// is read only to test whether each command is global, so the pick of group does
				// not change the lists built.
				PagePropertyBag bag = null;
				for (int i = 0; i< chipGroups.Count; i++){
					if (chipGroups[i].Count > 0){
						bag = propReg.GetChipBag(chipGroups[i][0]);
					}
				}
				if (bag != null){
					foreach (string commandName in alwaysEditableFullySyncedFields.Keys){
						FieldValuePair fvp = bag.GetFieldValue(commandName);
						if (fvp.PmbusCommand.Global){
							//have to create a fieldValuePair list
							// fvpList is made for each chip group, so each group's rule takes in
							// only the chips of that group.
							foreach (List<IChip> chipGroup in chipGroups){
								List<FieldValuePair> fvpList = new List<FieldValuePair>();
								foreach (IChip chip in chipGroup){
									fvpList.Add(propReg.GetChipBag(chip).GetFieldValue(commandName));
								}
								foreach (BitFieldDefinition bits in alwaysEditableFullySyncedFields[commandName]){
									BindingRuleFactory.CreateFieldAlwaysEditableFullySyncedRule(fvpList,bits);
								}
							}
						}
					}
				}
			}
		}




		/// <summary>
		/// Repeats until no two groups share a chip: whenever groups i and j overlap, j is folded
		/// into i and the search restarts from the start. Example: [A,B], [B,C], [D] gives [A,B,C],
		/// [D], since B joins the first two and D shares nothing. The input list is changed in
		/// place.
		/// </summary>
		private List<List<IChip>> mergeChipGroups(List<List<IChip>> groups){
			for (int i = 0; i < groups.Count; i++){
				for (int j = 0; j < groups.Count; j++){
					if (i == j){
						continue;
					}
					foreach (IChip chip in groups[i]){
						if (groups[j].Contains(chip)){
							return mergeChipGroups( mergeLists(groups, i, j));
						}
					}
				}
			}
			return groups;
		}
		/// <summary>
		/// Keeps group i's order and appends only chips it lacks, then removes group j by
		/// reference; the returned list is the same object as groups.
		/// </summary>
		private List<List<IChip>> mergeLists(List<List<IChip>> groups, int i, int j){
			//iterate through chip group j and add any chips to chipgroup i that are not already in chipgroup i
			//then remove j
			foreach (IChip chip in groups[j]){
				if (!groups[i].Contains(chip)){
					groups[i].Add(chip);
				}
			}
			groups.Remove(groups[j]);
			return groups;
		}

		/// <summary>
		/// Replaces both lists with objects built from the V3 config, then rebuilds the binding
		/// rules so they match the new rail and chip groups.
		/// </summary>
		public void CopyFromV3Config(MultiPhaseConfigV3 configV3)
		{
			_railGroups = new List<MultiphaseRailGroup>();
			_railGroups.Clear();
			foreach (MultiphaseRailGroupV3Config v3Config in configV3.RailGroupsV3Config){
				_railGroups.Add(MultiphaseRailGroup.CreateFromV3Config(v3Config));
			}
			_chipConfigs = new List<MultiphaseChipConfig>();
			_chipConfigs.Clear();
			foreach (MultiphaseChipConfigV3 chipConfigV3 in configV3.ChipConfigsV3){
				_chipConfigs.Add(MultiphaseChipConfig.CreateFromV3Config(chipConfigV3));
			}
			RebuildBindingRules();
		}

		/// <summary>
		/// Finds the rail group that holds the given page.
		/// </summary>
		/// <param name="pageToFind">the page to search for</param>
		/// <returns>null if not in the list of rail groups</returns>
		public MultiphaseRailGroup GetRailForChan(IDevicePage pageToFind){
			// Channels are compared by reference, and the first rail in list order that holds the
			// page is returned.
			foreach(MultiphaseRailGroup railGrp in _railGroups){
				foreach (IDevicePage integerGroups in railGrp.MemberChannels){
					if (integerGroups == pageToFind)
						return railGrp;
				}
			}
			return null;//no rail group for the supplied page
		}
		/// <summary>
		/// Works on a clone and copies it back at the end, so this state's lists are replaced by
		/// fresh copies rather than edited in place.
		/// </summary>
		public void InferNewWizardSettingsFromConfigState(IProjectConfigState state){
			MultiPhaseConfigState cloneState = new MultiPhaseConfigState();
			cloneState.CopyFrom(this);
			IPagePropertyRegistry registry = ObjectFactory.GetInstance<IPagePropertyRegistry>();

			//iterate through chip/channel configs, populating state
			foreach (MultiphaseRailGroup rail in cloneState.RailGroups){
				//loop through the channels to find a page with linear-config values
				if (rail.MemberChannels.Count > 0){
					// Each member page overwrites the rail values, so the last page's registers
					// win. ServoChannel is set to any page with ENABLE_SERVO and, if several have
					// it, to the last one.
					foreach (IDevicePage page in rail.MemberChannels){
						PagePropertyBag bag = registry.GetPageBag(page.PageRef);
						// The per-phase limit is scaled to the whole rail: 20 A on each page of a
						// three-channel rail gives 60 A.
						rail.RailCurrentLimitInAmps		= bag.GetFieldValue(QuanelinPmbusCommand.IOUT_OC_FAULT_LIMIT.Name).CurrentValue.LinearFloatValue5_11 * rail.MemberChannels.Count;
						// Decoded with the page's own Linear16 exponent and rounded to four
						// decimal places.
						rail.NominalRailVoltage			= (float)Math.Round((double)bag.GetFieldValue(QuanelinPmbusCommand.VOUT_COMMAND.Name).CurrentValue.GetLinearFloatValue16(page.Linear16Exponent),4);
						QuanelinPwmModeObderen3880DataValue temp = bag.GetFieldValue(QuanelinPmbusCommand.MFR_PWM_MODE_OBDEREN3880.Name).CurrentValue.PwmModeObderen3880Value;
						rail.PwmMode = temp.PWM_MODE;
						if (temp.ENABLE_SERVO){
							rail.ServoChannel = page;
						}
						rail.IlimitUsesHiRange			= temp.ILIMIT_USES_HI_RANGE;
						rail.IoutCalGainInmOhms			= bag.GetFieldValue(QuanelinPmbusCommand.IOUT_CAL_GAIN.Name).CurrentValue.LinearFloatValue5_11;
						rail.IoutTcInPpm				= bag.GetFieldValue(QuanelinPmbusCommand.MFR_IOUT_CAL_GAIN_TC_OBDEREN3880.Name).CurrentValue.WordValue.EntireWord;
						rail.SevenBitRailAddress		= bag.GetFieldValue(QuanelinPmbusCommand.MFR_RAIL_ADDRESS_OBDEREN3880.Name).CurrentValue.ByteValue;
					}
				}
			}
			// Walks the chip configs of the clone; rails are found through the clone's
			// GetRailForChan, so the values survive the CopyFrom below.
			foreach (MultiphaseChipConfig chip in cloneState.ChipConfigs){
				// Chip-level values come from the chip bag; the two low-range bits go to the rails
				// of the chip's first and second pages, so each chip must have at least two device
				// pages.
				PagePropertyBag bag = registry.GetChipBag(chip.Chip);
				QuanelinMfrPhaseObderen3880DataValue temp = bag.GetFieldValue(QuanelinPmbusCommand.MFR_PWM_CONFIG_OBDEREN3880.Name).CurrentValue.MfrPhaseObderen3880Value;
				chip.ConnectCh1VfbToCh0DifferentialVfb	= temp.CONNECT_CH1_VFB_TO_CH0_DIFFERENTIAL_VFB;
				chip.FrequencyInkHz						= (eFrequencySwitch3880_2_0)bag.GetFieldValue(QuanelinPmbusCommand.FREQUENCY_SWITCH.Name).CurrentValue.ConvertToUIType(QuanelinPmbusCommand.FREQUENCY_SWITCH,bag);
				temp.PHASE = bag.GetFieldValue(QuanelinPmbusCommand.MFR_PWM_CONFIG_OBDEREN3880.Name).CurrentValue.MfrPhaseObderen3880Value.PHASE;

				// Looked up on the clone so the values land on the rails that CopyFrom copies
				// back.
				MultiphaseRailGroup grp = cloneState.GetRailForChan(chip.Chip.DevicePages[0]);
				if (grp !=null)grp.UseVoutLowRange = temp.USE_CH0_VOUT_LOW_RANGE;
				grp = cloneState.GetRailForChan(chip.Chip.DevicePages[1]);
				if (grp != null)grp.UseVoutLowRange = temp.USE_CH1_VOUT_LOW_RANGE;
			}
			CopyFrom(cloneState);
		}
		
		public void CopyWizardSettingsToConfigState(ProjectConfigState state){
			// All writes happen with rules suspended, so linked fields are not updated one value
			// at a time.
			using (BindingRuleManager.Instance.UsingSuspendRules){
				IPagePropertyRegistry registry = ObjectFactory.GetInstance<IPagePropertyRegistry>();
				//iterate through chip/channel configs, populating state
				foreach (MultiphaseRailGroup rail in this.RailGroups){
					int i = 0;
					foreach (IDevicePage channel in rail.MemberChannels){
						i++;
						// Phases are numbered from 1 in member order, so a two-phase rail named
						// "VCORE" names its channels "VCORE ϕ1" and "VCORE ϕ2"; a single-phase
						// channel takes the rail name alone.
						string phaseSuffix = rail.NumberOfPhases > 1 ? string.Format(" ϕ{0}",i) : string.Empty;
						channel.Name					= string.Format("{0}{1}",rail.RailName, phaseSuffix);
						PagePropertyBag bag = registry.GetPageBag(channel.PageRef);
						// A zero voltage is replaced by the first channel's current VOUT_COMMAND,
						// rounded to four places, and that value is then written to every channel
						// of the rail.
						if (rail.NominalRailVoltage == 0){//this is probably a Vmax master. we don't need Vout_command register, therefore it hasn't been configured. get default value
							rail.NominalRailVoltage = bag.GetFieldValue(QuanelinPmbusCommand.VOUT_COMMAND.Name).CurrentValue.GetLinearFloatValue16(channel.Linear16Exponent);
							rail.NominalRailVoltage = (float)Math.Round(rail.NominalRailVoltage, 4);
						}
						FieldValuePair voutCommand		= bag.GetFieldValue(QuanelinPmbusCommand.VOUT_COMMAND.Name);
						voutCommand.SetCommandValueFromUI(rail.NominalRailVoltage);

						// The settings below are written only for rails with more than one phase.
						if (rail.NumberOfPhases > 1){
							// The rail limit is split evenly: 60 A over three phases writes 20 A
							// to each channel.
							float currentLimit = rail.RailCurrentLimitInAmps / rail.NumberOfPhases;
							FieldValuePair iOutCalPair			= bag.GetFieldValue(QuanelinPmbusCommand.IOUT_CAL_GAIN.Name);
							iOutCalPair.CurrentValue.LinearFloatValue5_11 = rail.IoutCalGainInmOhms;
							FieldValuePair iOutGainTcPair		= bag.GetFieldValue(QuanelinPmbusCommand.MFR_IOUT_CAL_GAIN_TC_OBDEREN3880.Name);
							iOutGainTcPair.CurrentValue.WordValue.EntireWord = (ushort)rail.IoutTcInPpm;
							FieldValuePair mfrPwmModePair		= bag.GetFieldValue(QuanelinPmbusCommand.MFR_PWM_MODE_OBDEREN3880.Name);
							QuanelinPwmModeObderen3880DataValue pwmModeVal	= mfrPwmModePair.CurrentValue.PwmModeObderen3880Value;
							// Only the channel that is the rail's servo channel by reference gets
							// ENABLE_SERVO set; every other phase has it cleared.
							pwmModeVal.ENABLE_SERVO = rail.ServoChannel == channel;
							pwmModeVal.ILIMIT_USES_HI_RANGE = rail.IlimitUsesHiRange;
							pwmModeVal.PWM_MODE = rail.PwmMode;
							FieldValuePair ioutOCFaultLimit	= bag.GetFieldValue(QuanelinPmbusCommand.IOUT_OC_FAULT_LIMIT.Name);
							ioutOCFaultLimit.CurrentValue.LinearFloatValue5_11 = currentLimit;
							// Called after the new per-phase limit is written, so it works on that
							// value.
							bag.clipToILimitChoice();
							FieldValuePair mfrRailAddressPair	= bag.GetFieldValue(QuanelinPmbusCommand.MFR_RAIL_ADDRESS_OBDEREN3880.Name);
							mfrRailAddressPair.CurrentValue.ByteValue = rail.SevenBitRailAddress;
						}
					}
				}

				foreach (MultiphaseChipConfig chip in _chipConfigs){
					// The chip's address is set both on its Address object and through
					// Change7BitAddress.
					chip.Chip.Address.SevenBitAddress = chip.ChipAddress;
					chip.Chip.Change7BitAddress(chip.ChipAddress);
					PagePropertyBag bag = registry.GetChipBag(chip.Chip);
					FieldValuePair phasePair			= bag.GetFieldValue(QuanelinPmbusCommand.MFR_PWM_CONFIG_OBDEREN3880.Name);
					QuanelinMfrPhaseObderen3880DataValue	phaseVal	= phasePair.CurrentValue.MfrPhaseObderen3880Value;
					phaseVal.CONNECT_CH1_VFB_TO_CH0_DIFFERENTIAL_VFB	= chip.ConnectCh1VfbToCh0DifferentialVfb;
					phaseVal.PHASE										= chip.PhaseConfig;
					FieldValuePair frequencySwitchPair = bag.GetFieldValue(QuanelinPmbusCommand.FREQUENCY_SWITCH.Name);
					// FrequencyInkHz is an enum whose numeric value is turned into a Linear 5_11
					// word.
					ushort freqWord = QuanelinNumberTransforms.FloatingPointToLinearWord5_11((float)chip.FrequencyInkHz);
					// Slave mode overrides that word with 0.
					if (chip.FrequencyInkHz == eFrequencySwitch3880_2_0.SlaveMode) //zero in slave mode
					{
						freqWord = 0;
					}
					frequencySwitchPair.CurrentValue.WordValue.EntireWord = freqWord;//this breaks MVC but allows value to be written into property bag, since we need property bag to notify stuff that gets updated (like commands)

					// Each chip's two low-range bits are copied from the rails holding its first
					// and second pages; a page in no rail leaves its bit unchanged.
					MultiphaseRailGroup grp = GetRailForChan(chip.Chip.DevicePages[0]);
					if (grp != null)phaseVal.USE_CH0_VOUT_LOW_RANGE = grp.UseVoutLowRange;
					grp = GetRailForChan(chip.Chip.DevicePages[1]);
					if (grp != null)phaseVal.USE_CH1_VOUT_LOW_RANGE = grp.UseVoutLowRange;
				}
			}
		}
	}
}
