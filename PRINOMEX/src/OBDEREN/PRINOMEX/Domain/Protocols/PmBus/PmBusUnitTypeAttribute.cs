/*
 * Serializable PmbusAttribute subclass that stores one eUnitType given to its constructor and
 * exposes it read-only through UnitType.
 */
using System;
using System.Xml.Serialization;
using OBDEREN.PRINOMEX.Domain.Protocols.SmBus;
using OBDEREN.PRINOMEX.Domain.Protocols;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
	[Serializable]
	public class PmBusUnitTypeAttribute : PmbusAttribute 
	{
		/// <summary>
		/// Assigned only in the constructor; no setter exists, so it never changes afterward.
		/// </summary>
		private eUnitType mUnitType;

		public PmBusUnitTypeAttribute(eUnitType unitType)
		{
			mUnitType = unitType;
		}

		public eUnitType UnitType
		{
			get { return mUnitType; }
		}
	}
}
