// Stand-in for HyperTypeDescriptor of the HyperDescriptor library (Reflection.Emit property
// accessors), which is not served. A pass-through: it answers with its parent descriptor.
using System.ComponentModel;

namespace Hyper.ComponentModel
{
    public sealed class HyperTypeDescriptor : CustomTypeDescriptor
    {
        public HyperTypeDescriptor(ICustomTypeDescriptor parent) : base(parent) { }
    }
}
