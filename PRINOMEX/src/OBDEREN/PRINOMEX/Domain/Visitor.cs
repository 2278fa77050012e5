/*
 * Walks a leaf tree depth-first: each leaf gets startLeaf, then its own AcceptVisitor callback
 * when isInterested allows it, then its children in order, then endLeaf. Subclasses supply the
 * three Process methods that AcceptVisitor calls back into.
 */
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace OBDEREN.PRINOMEX.Domain
{
    public abstract class Visitor : IVisitor
    {
        public void VisitLeaf(ILeaf leaf)
        {
            startLeaf(leaf);

            if (isInterested(leaf))
            {
                leaf.AcceptVisitor(this);
            }

            foreach (var childLeaf in leaf.ChildLeaves)
            {
                VisitLeaf(childLeaf);
            }

            endLeaf(leaf);
        }

        public abstract void ProcessHierarchy(IProjectHierarchy hierarchy);
        public abstract void ProcessChip(IChip chip);
        public abstract void ProcessDevicePage(IDevicePage devicePage);

        protected Visitor()
        {
            
        }
        #region extension points, not necessary for implementors to implement

        protected virtual void startLeaf(ILeaf leaf)
        {
        }

        protected virtual void endLeaf(ILeaf leaf)
        {
        }

        /// <summary>
        /// Returning false skips only this leaf's callback; its children are still visited.
        /// </summary>
        protected virtual bool isInterested(ILeaf leaf)
        {
            return true;
        }
        #endregion
    }
}
