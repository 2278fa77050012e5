/*
 * Finds QuanelinPmbusCommand instances in AllCommands by command code or by name, and caches each
 * hit so later lookups skip the linear scan. Both indexers share one cache table, keyed by the
 * boxed enum or by the string. A miss returns null and is not cached, so every repeated miss scans
 * the whole list again.
 */
using Linear.Common.Protocols.Pmbus;
using OBDEREN.PRINOMEX.Domain.Protocols.SmBus;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public partial class QuanelinPmbusCommand : SmBusCommand, System.IEquatable<QuanelinPmbusCommand>, System.Runtime.Serialization.ISerializable
    {
        #region Private Classes

        /// <summary>
        /// Search helper class to assist with searching for commands by name as
        /// well as by enum value
        /// </summary>
        class Commands
        {
            #region Privates

            /// <summary>
            /// This cache serves both indexers. Enum keys and name strings sit side by side and do
            /// not collide, because a boxed enum never equals a string.
            /// </summary>
            private System.Collections.Hashtable mCommandHash = new System.Collections.Hashtable();
            private System.Collections.Hashtable mCommandNameHash = new System.Collections.Hashtable();

            #endregion

            #region Publics

            public QuanelinPmbusCommand this[ePmbusCommand commandCode]
            {
                get
                {

                    bool itemLocated = true;
                    // On a cache hit the code goes straight to the return. On a miss the flag
                    // becomes true again only if the scan finds a command.
                    if (!mCommandHash.ContainsKey(commandCode))
                    {
                        itemLocated = false;
                        foreach (QuanelinPmbusCommand found in QuanelinPmbusCommand.AllCommands)
                        {
                            // The match is on the raw byte command code, so the first command in
                            // AllCommands with that code wins and is the one cached.
                            if (found.CommandCode == (byte)commandCode)
                            {
                                mCommandHash.Add(commandCode, found);
                                itemLocated = true;
                                break;
                            }
                        }
                    }

                    if (itemLocated)
                    {
                        return (QuanelinPmbusCommand)mCommandHash[commandCode];
                    }

                    // This is reached only when no command has the code. Nothing is cached, so a
                    // later call scans again.
                    return null;
                }
            }

            public QuanelinPmbusCommand this[string name]
            {
                get
                {

                    bool itemLocated = true;
                    if (!mCommandHash.ContainsKey(name))
                    {
                        itemLocated = false;
                        foreach (QuanelinPmbusCommand found in QuanelinPmbusCommand.AllCommands)
                        {
                            // Names match only by exact, case-sensitive string equality, and only
                            // the first match is cached.
                            if (found.Name == name)
                            {
                                mCommandHash.Add(name, found);
                                itemLocated = true;
                                break;
                            }
                        }
                    }

                    if (itemLocated)
                    {
                        return (QuanelinPmbusCommand)mCommandHash[name];
                    }

                    return null;
                }
            }

            #endregion
        }
        #endregion
    }
}
