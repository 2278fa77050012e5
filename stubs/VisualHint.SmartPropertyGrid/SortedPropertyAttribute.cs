// Stand-in for VisualHint Smart PropertyGrid.NET (commercial grid, not served): the sort index of a grid row.
using System;

namespace VisualHint.SmartPropertyGrid
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class SortedPropertyAttribute : Attribute
    {
        public SortedPropertyAttribute(int sortedIndex)
        {
            SortedIndex = sortedIndex;
        }

        public int SortedIndex { get; private set; }
    }
}
