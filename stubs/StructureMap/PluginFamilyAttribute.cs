// Stand-in for StructureMap 2.x: PluginFamilyAttribute marks an interface whose default instance
// is the [Pluggable] class with the same key; Scope = Singleton makes it one shared instance.
using System;
using StructureMap.Attributes;

namespace StructureMap
{
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class)]
    public class PluginFamilyAttribute : Attribute
    {
        public PluginFamilyAttribute(string defaultKey)
        {
            DefaultKey = defaultKey;
        }

        public string DefaultKey { get; private set; }

        public InstanceScope Scope { get; set; }
    }
}
