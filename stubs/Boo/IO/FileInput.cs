// Stand-in for Boo.Lang.Compiler.IO.FileInput (Boo is not served by any registry).
namespace Boo.Lang.Compiler.IO
{
    public class FileInput
    {
        public FileInput(string fname)
        {
            Name = fname;
        }

        public string Name { get; private set; }
    }
}
