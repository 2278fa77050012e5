using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// net48 has no ModuleInitializerAttribute; the compiler takes the one declared here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace PRINOMEX.Tests
{
    /// <summary>
    /// The test run keeps the program's preferences (~/.config/PRINOMEX) in a folder of its own
    /// beside the tests, emptied at each start, so it never reads or writes the user's.
    /// </summary>
    internal static class OwnPreferencesFolder
    {
        [ModuleInitializer]
        internal static void Use()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config");
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
        }
    }
}
