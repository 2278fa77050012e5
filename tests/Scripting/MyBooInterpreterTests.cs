/*
 * Tests for MyBooInterpreter, each run in its own temporary script folder that the constructor
 * creates and Dispose deletes with its contents. The tests write init.boo, done.boo and script.boo
 * into that folder, then check what RunScript returns. A successful run returns its output as a
 * string, with the init output before the script's and the done output after it. A script that
 * fails to compile returns a CompilerErrorCollection instead. CompileAllAndGetCompileErrors
 * returns an empty string only when all three files exist and compile.
 */
using System;
using System.IO;
using Boo.Lang.Compiler;
using PRINOMEX.Domain;
using Xunit;

namespace PRINOMEX.Tests.Scripting
{
    public class MyBooInterpreterTests : IDisposable
    {
        /// <summary>
        /// The folder name uses the "N" Guid format, 32 hex digits with no hyphens, so no two test
        /// instances share scripts.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), "booenv-" + Guid.NewGuid().ToString("N"));

        public MyBooInterpreterTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        MyBooInterpreter Interpreter()
        {
            return new MyBooInterpreter { ScriptFolder = _folder };
        }

        void Write(string file, string text)
        {
            File.WriteAllText(Path.Combine(_folder, file), text);
        }

        [Fact]
        public void RunScriptReturnsWhatInitScriptAndDonePrintInOrder()
        {
            Write("init.boo", "print \"from init\"");
            Write("done.boo", "# closing\nprint('from done')");

            var output = Interpreter().RunScript("print \"first\"\nprint Message") as string;

            // No environment assembly is placed in the folder, so the interpreter's note about it
            // must appear in the output.
            Assert.Contains("Note: No Environment assembly found", output);
            int init = output.IndexOf("from init"), first = output.IndexOf("first\n"),
                ping = output.IndexOf("ping"), done = output.IndexOf("from done");
            // The full output is passed as the assertion message, so a failure shows the actual
            // order of the lines.
            Assert.True(init >= 0 && init < first && first < ping && ping < done, output);
        }

        [Fact]
        public void BadScriptReturnsItsErrorsAndTheNextGoodScriptClearsThem()
        {
            var interpreter = Interpreter();

            var errors = interpreter.RunScript("print \"a\"\nu.d.OPERATION = 0x80") as CompilerErrorCollection;
            Assert.NotNull(errors);
            Assert.Contains("(2,1)", errors.ToString());

            // The same interpreter is reused, so this run must succeed and show none of the
            // previous errors.
            var output = interpreter.RunScript("print \"fine again\"");
            Assert.Contains("fine again", Assert.IsType<string>(output));
            // No init.boo was written in this test, so the interpreter reports that it found none.
            Assert.Contains("No init script found", (string)output);
        }

        [Fact]
        public void BadInitScriptIsReportedWithItsFileAndLine()
        {
            Write("init.boo", "print \"ok\"\n\nimport Foo");

            var output = Interpreter().RunScript("print \"never\"") as string;

            Assert.StartsWith("Error(s) Running script file '" + Path.Combine(_folder, "init.boo"), output);
            Assert.Contains("(3,1)", output);
        }

        [Fact]
        public void CompileAllChecksInitDoneAndScriptFiles()
        {
            var interpreter = Interpreter();
            Write("init.boo", "print \"i\"");
            Write("done.boo", "print \"d\"");
            Assert.StartsWith("Compile Errors: ", interpreter.CompileAllAndGetCompileErrors()); // script.boo missing

            Write("script.boo", "print \"s\"");
            // An empty string, not null, means all three files compiled.
            Assert.Equal(string.Empty, interpreter.CompileAllAndGetCompileErrors());

            Write("script.boo", "print \"s\"\nx = 1");
            string errors = interpreter.CompileAllAndGetCompileErrors();
            Assert.StartsWith("Compile Errors: ", errors);
            Assert.Contains("script.boo(2,1)", errors);
        }
    }
}
