// Stand-in for StructureMap 2.x: the static ObjectFactory. It finds, in the loaded assemblies that
// use these attributes, each [PluginFamily(key)] interface and the [Pluggable(key)] class that
// implements it, and registers them in a StructureMap 4.7.1 Container, which builds the instances
// (greediest constructor, dependencies resolved) and keeps the singletons.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StructureMap.Attributes;

namespace StructureMap
{
    public static class ObjectFactory
    {
        private static readonly object _lock = new object();
        private static readonly Container _container = new Container();
        private static readonly HashSet<Assembly> _scanned = new HashSet<Assembly>();
        private static readonly List<Type> _families = new List<Type>();
        private static readonly List<Type> _pluggables = new List<Type>();

        public static T GetInstance<T>()
        {
            lock (_lock)
            {
                ScanLoadedAssemblies();
            }
            return _container.GetInstance<T>();
        }

        private static void ScanLoadedAssemblies()
        {
            string stubs = typeof(ObjectFactory).Assembly.GetName().Name;
            bool found = false;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!_scanned.Add(a) || a.IsDynamic || !a.GetReferencedAssemblies().Any(n => n.Name == stubs))
                    continue;
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                _families.AddRange(types.Where(t => t.IsDefined(typeof(PluginFamilyAttribute), false)));
                _pluggables.AddRange(types.Where(t => t.IsDefined(typeof(PluggableAttribute), false)));
                found = true;
            }
            if (!found)
                return;
            foreach (Type family in _families.ToArray())
            {
                var fa = (PluginFamilyAttribute)family.GetCustomAttributes(typeof(PluginFamilyAttribute), false)[0];
                Type concrete = _pluggables.FirstOrDefault(p => family.IsAssignableFrom(p)
                    && ((PluggableAttribute)p.GetCustomAttributes(typeof(PluggableAttribute), false)[0]).ConcreteKey == fa.DefaultKey);
                if (concrete == null)
                    continue;
                _families.Remove(family);
                _container.Configure(x =>
                {
                    var f = x.For(family);
                    if (fa.Scope == InstanceScope.Singleton)
                        f.Singleton();
                    f.Use(concrete);
                });
            }
        }
    }
}
