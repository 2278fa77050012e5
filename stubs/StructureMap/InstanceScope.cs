// Stand-in for StructureMap 2.x: StructureMap.Attributes.InstanceScope (the 2.x API is not served;
// ObjectFactory hands the scope to a StructureMap 4.7.1 Container).
namespace StructureMap.Attributes
{
    public enum InstanceScope
    {
        PerRequest,
        Singleton
    }
}
