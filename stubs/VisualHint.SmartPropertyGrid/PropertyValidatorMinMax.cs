// Stand-in for VisualHint Smart PropertyGrid.NET (commercial grid, not served): the PropertyValidatorMinMax marker class, named only in typeof().
namespace VisualHint.SmartPropertyGrid
{
    public class PropertyValidatorMinMax
    {
    }
}
