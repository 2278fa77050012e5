// Stand-in for StructureMap 2.x: PluggableAttribute names a concrete class as an instance of the
// plugin families (interfaces) it implements.
using System;

namespace StructureMap
{
    [AttributeUsage(AttributeTargets.Class)]
    public class PluggableAttribute : Attribute
    {
        public PluggableAttribute(string concreteKey)
        {
            ConcreteKey = concreteKey;
        }

        public string ConcreteKey { get; private set; }
    }
}
