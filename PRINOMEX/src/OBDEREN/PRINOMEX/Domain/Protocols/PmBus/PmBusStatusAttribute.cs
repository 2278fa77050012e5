/*
 * Serializable PmbusAttribute subclass carrying no data; it declares nothing beyond an empty
 * parameterless constructor.
 */
using System;
using System.Xml.Serialization;
using OBDEREN.PRINOMEX.Domain.Protocols.SmBus;
using OBDEREN.PRINOMEX.Domain.Protocols;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
	[Serializable]
	public class PmBusStatusAttribute : PmbusAttribute
	{
		public PmBusStatusAttribute()
		{
		}
	}
}
