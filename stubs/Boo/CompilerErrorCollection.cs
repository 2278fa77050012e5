// Stand-in for Boo.Lang.Compiler.CompilerErrorCollection (Boo is not served by any registry).
using System.Collections.Generic;

namespace Boo.Lang.Compiler
{
    public class CompilerErrorCollection : List<string>
    {
        public override string ToString()
        {
            return string.Join("\n", ToArray());
        }
    }
}
