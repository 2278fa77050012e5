// Stand-in for the Boo interpreter/compiler (Boo.Lang.*), which no registry serves.
// It understands only `print` statements of a string literal or of a value set with
// InteractiveInterpreter.SetValue; any other statement is a compile error with its line.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Boo.Lang.Compiler
{
    internal static class PrintScript
    {
        static readonly Regex _print = new Regex(@"^print\s*(\((?<a>.*)\)|\s(?<a>.*))$");

        /// <summary>Checks the code and returns the lines its print statements write; problems go to errors.</summary>
        public static List<string> Compile(string source, string code, IDictionary<string, object> values, CompilerErrorCollection errors)
        {
            List<string> output = new List<string>();
            string[] lines = code.Replace("\r", "").Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string s = lines[i].Trim();
                if (s.Length == 0 || s.StartsWith("#") || s.StartsWith("//")) continue;
                Match m = _print.Match(s);
                string arg = m.Success ? m.Groups["a"].Value.Trim() : null;
                if (arg != null && arg.Length >= 2 && (arg[0] == '"' || arg[0] == '\'') && arg[arg.Length - 1] == arg[0])
                    output.Add(arg.Substring(1, arg.Length - 2));
                else if (arg != null && values != null && values.ContainsKey(arg))
                    output.Add(Convert.ToString(values[arg]));
                else
                    errors.Add(String.Format("{0}({1},1): BCE0005: {2}", source, i + 1,
                        arg != null ? "Unknown identifier: '" + arg + "'." : "Unsupported statement: '" + s + "'."));
            }
            return output;
        }
    }
}
