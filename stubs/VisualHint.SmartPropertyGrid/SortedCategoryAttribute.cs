// Stand-in for VisualHint Smart PropertyGrid.NET (commercial grid, not served): a category name with its sort index; a marker here.
using System;

namespace VisualHint.SmartPropertyGrid
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class SortedCategoryAttribute : Attribute
    {
        public SortedCategoryAttribute(string category, int sortedIndex)
        {
        }
    }
}
