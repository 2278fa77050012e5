// Stand-in for Boo.Lang.Compiler.CompilerParameters (Boo is not served by any registry).
using System.Collections.Generic;
using System.Reflection;
using Boo.Lang.Compiler.IO;
using Boo.Lang.Compiler.Pipelines;

namespace Boo.Lang.Compiler
{
    public class CompilerParameters
    {
        public List<FileInput> Input { get; } = new List<FileInput>();

        public List<Assembly> References { get; } = new List<Assembly>();

        public CompileToMemory Pipeline { get; set; }

        public bool Ducky { get; set; }
    }
}
