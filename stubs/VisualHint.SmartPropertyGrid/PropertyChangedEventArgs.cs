// Stand-in for VisualHint Smart PropertyGrid.NET (commercial grid, not served): the row whose value was edited.
using System;

namespace VisualHint.SmartPropertyGrid
{
    public class PropertyChangedEventArgs : EventArgs
    {
        public PropertyChangedEventArgs(PropertyEnumerator propertyEnum)
        {
            PropertyEnum = propertyEnum;
        }

        public PropertyEnumerator PropertyEnum { get; private set; }
    }
}
