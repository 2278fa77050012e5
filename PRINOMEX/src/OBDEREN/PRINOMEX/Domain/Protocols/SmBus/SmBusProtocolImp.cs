/*
 * Defines a protocol element holding three child lists (pre, inner and post) and a private helper
 * that joins them in that order. StartCondition derives from it and has only a private
 * constructor, so only its own code can create one.
 */
using System.Collections.Generic;

namespace OBDEREN.PRINOMEX.Domain.Protocols.SmBus
{
    class ProtocolElementBase
    {
        protected List<ProtocolElementBase> mInnerElements = new List<ProtocolElementBase>();
        protected List<ProtocolElementBase> mPreElements = new List<ProtocolElementBase>();
        protected List<ProtocolElementBase> mPostElements = new List<ProtocolElementBase>();

        private List<ProtocolElementBase> mGetAllElements()
        {
            List<ProtocolElementBase> ret = new List<ProtocolElementBase>();
            ret.AddRange(mPreElements);
            ret.AddRange(mInnerElements);
            ret.AddRange(mPostElements);
            return ret;
        }
    }

    class StartCondition : ProtocolElementBase
    {
        private StartCondition()
        {
        }
    }

}
