/*
 * Serializable PmbusAttribute subclass with no fields or logic of its own, only an empty
 * constructor.
 */
using System;
using System.Xml.Serialization;
using OBDEREN.PRINOMEX.Domain.Protocols.SmBus;
using OBDEREN.PRINOMEX.Domain.Protocols;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
	[Serializable]
	public class PmBusReadOnlyAttribute : PmbusAttribute
	{
		public PmBusReadOnlyAttribute()
		{
		}
	}
}
