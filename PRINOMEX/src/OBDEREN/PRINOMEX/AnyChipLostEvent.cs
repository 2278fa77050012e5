using OBDEREN.PRINOMEX.Domain;

namespace OBDEREN.PRINOMEX
{
    /// <summary>
    /// Published when a chip is lost from the bus; carries the hierarchy the chip sat in.
    /// </summary>
    public class AnyChipLostEvent
    {
        private readonly IProjectHierarchy _hierarchy;

        public AnyChipLostEvent(IProjectHierarchy hierarchy)
        {
            _hierarchy = hierarchy;
        }

        public IProjectHierarchy Hierarchy
        {
            get { return _hierarchy; }
        }
    }
}
