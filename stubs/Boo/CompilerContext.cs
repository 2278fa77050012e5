// Stand-in for Boo.Lang.Compiler.CompilerContext (Boo is not served by any registry).
using System.Reflection;

namespace Boo.Lang.Compiler
{
    public class CompilerContext
    {
        readonly CompilerErrorCollection _errors = new CompilerErrorCollection();

        public CompilerErrorCollection Errors
        {
            get { return _errors; }
        }

        public Assembly GeneratedAssembly { get; internal set; }
    }
}
