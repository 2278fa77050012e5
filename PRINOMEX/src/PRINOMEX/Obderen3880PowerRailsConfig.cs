using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using PRINOMEX.PropertyStuff;

#if MONO
using System.Windows.Forms;
#else
using System.Windows.Forms;
#endif

namespace PRINOMEX
{
	/// <summary>
	/// Represents the Obderen3880 Power Rails Configuration
	/// </summary>
	public class Obderen3880PowerRailsConfig
	{
		List<PowerRail> _rails;

		/// <summary>
		/// Initializes a new instance of the Obderen3880PowerRailsConfig class.
		/// </summary>
		public Obderen3880PowerRailsConfig()
		{
		}
	}
}
