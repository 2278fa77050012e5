using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// The command set of each device type and revision; null for the types that have none. A set
    /// is only built when its type is asked for.
    /// </summary>
    public class CustomCommandRegistry
    {
        private static CustomCommandRegistry _instance = new CustomCommandRegistry();

        public static CustomCommandRegistry Instance
        {
            get { return _instance; }
        }

        public ICustomCommands this[MfrAndRev mfrAndRev]
        {
            get
            {
                switch (mfrAndRev.MfrType)
                {
                    case eMfrType.Obderen2974:
                        return Obderen2974Commands.Instance;
                    case eMfrType.Obderen3885CyberShuttle:
                        return Obderen3885CyberShuttleCommands.Instance;
                    case eMfrType.Obderen2978:
                        if (eObderen2978Rev.Obderen2978Rev2_0.Equals(mfrAndRev.RevData))
                            return Obderen2978Rev20Commands.Instance;
                        return Obderen2978Rev1XCommands.Instance;
                    case eMfrType.Obderen3880:
                        if (eObderen3880Rev.Obderen3880Rev2_0.Equals(mfrAndRev.RevData))
                            return Obderen3880Rev20Commands.Instance;
                        return Obderen3880Rev10Commands.Instance;
                    default:
                        return null;
                }
            }
        }
    }
}
