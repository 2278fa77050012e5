using OBDEREN.PRINOMEX.Domain;

namespace OBDEREN.PRINOMEX
{
    /// <summary>
    /// Published when chips are added, removed, renamed or lost.
    /// </summary>
    public class HierarchyChanged
    {
        private readonly IProjectHierarchy _hierarchy;

        public HierarchyChanged(IProjectHierarchy hierarchy)
        {
            _hierarchy = hierarchy;
        }

        public IProjectHierarchy Hierarchy
        {
            get { return _hierarchy; }
        }
    }
}
