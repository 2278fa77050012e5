
/*
 * Nested SMBus protocol element types; the base class's only constructor is private.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.SmBus
{
    class SmbusProtocol
    {
        public SmbusProtocol()
        {
        }

        class SmbusProtocolBase : ProtocolElementBase
        {
            protected byte mAddress;
            public byte Address
            {
                get { return mAddress; }
                set { mAddress = value; }
            }

            /// <summary>
            /// Private, so only code inside SmbusProtocolBase can create it.
            /// </summary>
            private SmbusProtocolBase() { }
        }

        internal class QuickCommandProtocol
        {
            public QuickCommandProtocol()
            { }
        }

    }
}
