using System;
using System.Collections.Generic;
using System.Linq;

namespace OBDEREN.PRINOMEX.Domain
{
    /// <summary>
    /// Base of every node in the project tree (hierarchy, chips, pages).
    /// </summary>
    [Serializable]
    public abstract class Leaf : ILeaf
    {
        public abstract IEnumerable<ILeaf> ChildLeaves { get; }

        public virtual ILeaf[] Children
        {
            get { return ChildLeaves.ToArray(); }
        }

        public abstract void AcceptVisitor(IVisitor visitor);
    }
}
