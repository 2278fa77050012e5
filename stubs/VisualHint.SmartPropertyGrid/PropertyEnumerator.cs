// Stand-in for VisualHint Smart PropertyGrid.NET (commercial grid, not served): points at one row of the grid.
namespace VisualHint.SmartPropertyGrid
{
    public class PropertyEnumerator
    {
        public PropertyEnumerator(Property property)
        {
            Property = property;
        }

        public Property Property { get; private set; }
    }
}
