/*
 * Attribute that stores a manufacturer type given at construction and returns it through MfrType;
 * it may be applied repeatedly to any target.
 */
using System;
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
	[Serializable]
	[AttributeUsage(AttributeTargets.All, AllowMultiple=true)]
	public class PmBusMfrAttribute: PmbusAttribute
	{
		private eMfrType _type;
		public eMfrType MfrType
		{get{return _type;}}

		public PmBusMfrAttribute(eMfrType type)
		{
			_type = type;
		}
	}
}
