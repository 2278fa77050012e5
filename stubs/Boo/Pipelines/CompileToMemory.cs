// Stand-in for Boo.Lang.Compiler.Pipelines.CompileToMemory (Boo is not served by any registry).
namespace Boo.Lang.Compiler.Pipelines
{
    public class CompileToMemory
    {
    }
}
