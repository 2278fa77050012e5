// Stand-in for Boo.Lang.Compiler.BooCompiler (Boo is not served by any registry):
// "compiles" each input with the print-only stand-in and yields an empty in-memory assembly on success.
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using Boo.Lang.Compiler.IO;

namespace Boo.Lang.Compiler
{
    public class BooCompiler
    {
        public CompilerParameters Parameters { get; } = new CompilerParameters();

        public CompilerContext Run()
        {
            CompilerContext context = new CompilerContext();
            foreach (FileInput input in Parameters.Input)
            {
                if (File.Exists(input.Name))
                    PrintScript.Compile(input.Name, File.ReadAllText(input.Name), null, context.Errors);
                else
                    context.Errors.Add(String.Format("{0}: BCE0011: File not found.", input.Name));
            }
            if (context.Errors.Count == 0)
                context.GeneratedAssembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("BooScript"), AssemblyBuilderAccess.Run);
            return context;
        }
    }
}
