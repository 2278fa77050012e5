using System.Collections.Generic;
using System.Xml.Serialization;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace OBDEREN.PRINOMEX.Domain
{
    /// <summary>
    /// Interface defining a leaf of a tree.  
    /// </summary>
    public interface ILeaf 
    {
        /// <summary>
        /// Return my child leaves
        /// </summary>
        IEnumerable<ILeaf> ChildLeaves { get; }
        /// <summary>
        /// Return my child leaves as an array
        /// </summary>
        ILeaf[] Children { get; }
        /// <summary>
        /// Accept a visitor to be used in future operations
        /// </summary>
        void AcceptVisitor(IVisitor visitor);
    }

    /// <summary>
    /// Visitor that processes the levels of the hierarchy
    /// </summary>  
    public interface IVisitor
    {
        /// <summary>
        /// Called once per level by AcceptVisitor; the hierarchy calls ProcessHierarchy with
        /// itself.
        /// </summary>
        void ProcessHierarchy(IProjectHierarchy hierarchy);
        void ProcessChip(IChip chip);
        void ProcessDevicePage(IDevicePage devicePage);
    }

    /// <summary>
    /// Persisted status of different items.
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// Inherit takes its status from the parent item.
        /// </summary>
        Inherit,
        Acceptance,
        Regression
    }
}
