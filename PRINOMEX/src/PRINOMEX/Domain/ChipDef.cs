/*
 * Holds a chip's name, PmBusAddress and description, all set together by the constructor and
 * readable or replaceable afterwards through the properties.
 */
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.Domain
{
    public class ChipDef
    {
        private string mName;

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        private PmBusAddress mAddress;

        public PmBusAddress Address
        {
            get { return mAddress; }
            set { mAddress = value; }
        }

        private string mDescription;

        public string Description
        {
            get { return mDescription; }
            set { mDescription = value; }
        }

        /// <summary>
        /// Arguments are stored as given with no checks, so a null name or description stays null.
        /// </summary>
        public ChipDef(string name, PmBusAddress address, string description)
        {
            mName = name;
            mAddress = address;
            mDescription = description;
        }
    }
}
