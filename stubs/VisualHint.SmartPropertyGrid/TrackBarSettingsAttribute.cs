// Stand-in for VisualHint Smart PropertyGrid.NET (commercial grid, not served): the track bar range and steps; a marker here.
using System;

namespace VisualHint.SmartPropertyGrid
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class TrackBarSettingsAttribute : Attribute
    {
        public TrackBarSettingsAttribute(float minimum, float maximum, float step)
        {
        }
    }
}
