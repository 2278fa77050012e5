// Stand-in for Boo.Lang.Interpreter.InteractiveInterpreter (Boo is not served by any registry):
// Eval checks the whole code first, then writes what its print statements print to Console.Out.
using System;
using System.Collections.Generic;
using System.Reflection;
using Boo.Lang.Compiler;

namespace Boo.Lang.Interpreter
{
    public class InteractiveInterpreter
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public List<Assembly> References { get; } = new List<Assembly>();

        public void Reset()
        {
            _values.Clear();
            References.Clear();
        }

        public object SetValue(string name, object value)
        {
            _values[name] = value;
            return value;
        }

        public CompilerContext Eval(string code)
        {
            CompilerContext context = new CompilerContext();
            List<string> output = PrintScript.Compile("input", code, _values, context.Errors);
            if (context.Errors.Count == 0)
                foreach (string line in output) Console.WriteLine(line);
            return context;
        }
    }
}
