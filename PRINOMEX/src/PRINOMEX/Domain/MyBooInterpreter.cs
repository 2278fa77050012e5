using System;
using System.IO;
using Boo.Lang.Interpreter;
using System.Reflection;
using Boo.Lang.Compiler;
using Boo.Lang.Compiler.Pipelines;
using Boo.Lang.Compiler.IO;
using OBDEREN.PRINOMEX.Domain;
using Linear.Common.Hardware; // for dc590library

namespace PRINOMEX.Domain
{
    /// <summary>
    /// 
    /// This class provides an interface to executing boo scripts on embedded data
    /// 
    /// </summary>
    public class MyBooInterpreter
    {
        InteractiveInterpreter _interpreter = new InteractiveInterpreter();
        /// <summary>
        /// Used only to check scripts for errors; running goes through _interpreter.
        /// </summary>
        BooCompiler _compiler = new BooCompiler();

        /// <summary>
        /// File containing script we run (all scripts restart from the beginning of file, so contents
        /// is cleared into this file until you do a 'run script')
        /// </summary>
        string _scriptFile { get { return Path.Combine(_scriptFolder, "script.boo"); } }

        string _scriptFolder = Linear.Common.SpecialDirectories.CreateAndGetAppDataFile("BooEnv");

        /// <summary>
        /// Folder of script.boo, Environment.exe, init.boo and done.boo; defaults to BooEnv in the user's application data
        /// </summary>
        public string ScriptFolder
        {
            get { return _scriptFolder; }
            set { _scriptFolder = value; }
        }

        /// <summary>
        /// Location of boo environment file in envoronment directory; This is used when booInterpreter
        /// evaluates a script to specify all the objects that are available for "ScriptValue" referencing.
        /// </summary>
        string _booEnvFile { get { return Path.Combine(_scriptFolder, "Environment.exe"); } }

        /// <summary>
        /// First init() call on this class instance we set this variable; by default we init the interpretor
        /// each script run; see setting property InitEachRun
        /// </summary>
        private bool _everInited = false;

        /// <summary>
        /// by default, the first time we run script on a class instance, and default thereafter
        /// we InitInterpreter before each run.  This attribute indicates if that is true or false
        /// </summary>
        private bool _initEachRun = true;

        /// <summary>
        /// if true calls 'init.boo' if it is there (and 'done.boo', if it is there)
        /// </summary>
        private bool _runInitAndDoneScriptsEachTime = true; // allow user to do a one-time init.boo and done.boo

        /// <summary>
        /// Indicates if there are outstaning errors we should show the user when we execute the context
        /// </summary>
        private CompilerContext _lastCompilerContext = new CompilerContext();

        string _initScript { get { return Path.Combine(_scriptFolder, "init.boo"); } }

        string _doneScript { get { return Path.Combine(_scriptFolder, "done.boo"); } }

        public MyBooInterpreter()
        {
        }

        private string compileScriptAndReturnErrors(string filename)
        {
            // Cleared so each file compiles alone and its errors are not mixed with another
            // file's.
            _compiler.Parameters.Input.Clear();
            _compiler.Parameters.Input.Add(new FileInput(filename));
            CompilerContext context = _compiler.Run();

            // A generated assembly signals success. Otherwise the errors collection is turned into
            // text.
            if (context.GeneratedAssembly != null)
            {
                return string.Empty;
            }
            else
            {
                return "Compile Errors: " + context.Errors.ToString();
            }
        }

        /// <summary>
        /// Reads all loadFromFile and literal script files and tries to Compile them into an interpreter.
        /// This shortcircuits the potential for the interpreter running in a bad building state which may be
        /// hard to detect because the lastContext can get wiped out in the interpreter process.
        /// </summary>
        public string CompileAllAndGetCompileErrors()
        {
            _compiler.Parameters.Input.Clear();

            if (File.Exists(_booEnvFile))
            {
                try
                {
                Assembly a = Assembly.LoadFile(_booEnvFile);
                _compiler.Parameters.References.Add(a);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error Loading Environment: {0}", ex.Message);
                }
            }

            // Ducky turns on duck typing, so late-bound member access compiles here.
            _compiler.Parameters.Pipeline = new CompileToMemory();
            _compiler.Parameters.Ducky = true;
            // compile all three script input files
            string res = File.Exists(_initScript) ? compileScriptAndReturnErrors(_initScript) : string.Empty;
            if (res != string.Empty) return res;

            res = File.Exists(_doneScript) ? compileScriptAndReturnErrors(_doneScript) : string.Empty;
            if (res != string.Empty) return res;

            res = compileScriptAndReturnErrors(_scriptFile);
            if (res != string.Empty) return res;

            // Note: If somebody passed in a script string,
            // we can't (at least at present hook in to this against the compiled context.
            // So just be mindful!

            return string.Empty;
        }

        public void InitInterpreter()
        {
            // A missing or unloadable environment assembly is only reported on the console, and
            // the run continues without it.
            if (!File.Exists(_booEnvFile))
            {
                Console.WriteLine("Note: No Environment assembly found.  This is OK, but if you like you can place a boo environment file at '{0}'.\nThis file will be automatically referenced, and you can then reference it's objects/variables (i.e. u.d.OPERATION.WriteNow = 0x80)", _booEnvFile);
            }
            else
            {
                try
                {
                    Assembly a = Assembly.LoadFile(_booEnvFile);
                    _interpreter.References.Add(a);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error Loading Environment: {0}", ex.Message);
                }
            }
        }

        /// <summary>
        /// if true calls 'init.boo' if it is there (and 'done.boo', if it is there)
        /// </summary>
        public bool RunInitAndDoneScriptsEachTime
        {
            get { return _runInitAndDoneScriptsEachTime; }
            set { _runInitAndDoneScriptsEachTime = value; }
        }
        /// <summary>
        /// First init() call on this class instance we set this variable; by default we init the interpretor
        /// each script run; see setting property InitEachRun
        /// </summary>
        public bool InitEachRun
        {
            get { return _initEachRun; }
            set { _initEachRun = value; }
        }

        /// <summary>
        /// Indicates if there are outstaning errors we should show the user when we execute the context
        /// </summary>
        public CompilerContext LastContext
        {
            get { return _lastCompilerContext; }
        }

        /// <summary>
        /// Run a snippet of boo script and returns the console output it produced.  Errors are stored in this.LastContext.Errors
        /// </summary>
        public object RunScript(string script)
        {
            TextWriter oldOut = System.Console.Out;
            try
            {
                // Reset starts each run from fresh interpreter state, so the references are added
                // again every time.
                _interpreter.Reset();
                _interpreter.SetValue("Message", "ping");
                _interpreter.References.Add(Assembly.GetExecutingAssembly()); // import PrinoMex System so we DONT have to add import statements in our scripts
                _interpreter.References.Add(Assembly.GetAssembly(typeof(DC590Library))); // import DC590Library
                _interpreter.References.Add(Assembly.GetAssembly(typeof(System.Windows.Forms.MessageBox))); // import System.Windows.Forms

                // Console output goes to memory, so everything printed during the run, including
                // the notes about missing files, is returned to the caller.
                StreamWriter sw = new StreamWriter(new MemoryStream());
                Console.SetOut(sw);

                MemoryStream ms = (MemoryStream)sw.BaseStream;

                // The project hierarchy stays locked through the setup script, the main script and
                // the done script.
                using (StructureMap.ObjectFactory.GetInstance<IProjectHierarchy>().DisposableLock)
                {

                    ms.SetLength(0);
                    // Runs on the first call, and after that only while InitEachRun is true.
                    if (!_everInited || _initEachRun)
                    {
                        InitInterpreter();
                        _everInited = true;
                    }

                    bool success = false;

                    // If setup fails, done still runs before the exception propagates. An
                    // exception thrown by done itself replaces the original one.
                    try
                    {
                        runSetupScript();
                    }
                    catch (Exception)
                    {
                        runDoneScript();
                        throw;
                    }
                    try
                    {
                        // Compile errors come back in the context rather than as exceptions; a good
                        // script clears the errors of an earlier run.
                        _lastCompilerContext = _interpreter.Eval(script);
                        success = true;
                    }
                    catch (Exception)
                    {
                        runDoneScript();
                        throw;
                    }
                    if (success)
                        runDoneScript();

                    sw.Flush();
                    // Restored before returning; the finally block restores it again on every
                    // path.
                    Console.SetOut(oldOut);

                    // Returns the errors collection instead of text.
                    if (_lastCompilerContext.Errors.Count > 0)
                    {
                        return _lastCompilerContext.Errors;
                    }
                }
                // StreamWriter(Stream) writes UTF-8 without a byte order mark, so the decoded text
                // has no leading BOM character.
                return sw.Encoding.GetString(ms.ToArray());
            }
            catch (TargetInvocationException tiex)
            {
                // Reflection wraps exceptions thrown by script code; the inner message is the
                // script's own.
                return String.Format("ERROR occurred while executing script:\n-----------------------------------------\nDetail:{0}", tiex.InnerException.Message);
            }
            catch (Exception ex)
            {
                // Setup and done failures also end up here, so they come back as text rather than
                // being thrown.
                return ex.Message;
            }
            finally
            {
                Console.SetOut(oldOut);
            }
        }

        /// <summary>
        /// reads and runs scriptFile if it exists 
        /// </summary>
        /// <param name="file"></param>
        private void runScriptFile(string file, bool clearContext)
        {
            string str = String.Empty;

            // this would probably be a user error, but every if its the right dir, throw an exception
            // also should get rolled up in error string in other exception handler
            using (StreamReader sw = new StreamReader(file))
            {
                str = sw.ReadToEnd();
            }
            // With clearContext set, this context becomes LastContext even when it has no errors.
            CompilerContext context = _interpreter.Eval(str);
            if (clearContext)
            {
                _lastCompilerContext = context;
            }
            if (context.Errors.Count > 0)
            {
                _lastCompilerContext = context;
                // Indents every line of the error list by three spaces under the file heading.
                string err = String.Format("   {0}", _lastCompilerContext.Errors.ToString().Replace("\n", "\n   "));
                throw new Exception(String.Format("Error(s) Running script file '{0}':\n{1}", file, err));
            }
        }

        private void runSetupScript()
        {
            // When this is off, both the setup script and the done script are skipped.
            if (!_runInitAndDoneScriptsEachTime) return;

            string file = _initScript;

            if (File.Exists(file))
            {
                runScriptFile(file, true);
            }
            else
            {
                Console.WriteLine("\nNote: No init script found.  This is OK, but , but if you like you can place a boo init script file at '{0}' that will run each time you run the script", file);
            }
        }

        private void runDoneScript()
        {
            if (!_runInitAndDoneScriptsEachTime) return;

            string file = _doneScript;

            if (File.Exists(file))
            {
                runScriptFile(file, false);
            }
            else
            {
                Console.WriteLine("\nNote: No 'done' script found.  This is OK, but if you like you can place a boo 'done' script file at '{0}' that will run each time the GUI finishes runinng your script code", file);
            }
        }
    }
}
