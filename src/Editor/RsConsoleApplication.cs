using System;
using System.Collections.Generic;
using LORVIVIO.Base.OS;

namespace LORVIVIO.Editor.Controls
{
    /// <summary>Base of a console program with command line options.</summary>
    public abstract class RsConsoleApplication
    {
        /// <summary>Values of the options given, by name.</summary>
        protected IDictionary<string, object> CommandOptions { get; } =
            new Dictionary<string, object>();

        private List<string> RegisteredArgs { get; } = new List<string>();

        /// <summary>Registers an option, given as "-name VALUE" or "--name VALUE".</summary>
        protected void RegisterCommandlineArg(string name, LongOption.ArgType type,
            string description)
        {
            RegisteredArgs.Add(name);
        }

        /// <summary>Reads the options given, then returns ConsoleMain's exit code.</summary>
        public int Run()
        {
            string[] args = Environment.GetCommandLineArgs();
            for (int i = 1; i < args.Length - 1; ++i)
            {
                string name = args[i].TrimStart('-');
                if (name != args[i] && RegisteredArgs.Contains(name))
                {
                    CommandOptions[name] = args[++i];
                }
            }
            return ConsoleMain();
        }

        /// <summary>The program's work; returns its exit code.</summary>
        protected abstract int ConsoleMain();
    }
} // LORVIVIO.Editor.Controls namespace
