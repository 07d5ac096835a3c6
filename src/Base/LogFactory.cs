using System;

namespace LORVIVIO.Base.Logging
{
    /// <summary>Hands out the application's log.</summary>
    public static class LogFactory
    {
        /// <summary>Log of the running application.</summary>
        public static ApplicationLog ApplicationLog { get; } = new ApplicationLog();
    }

    /// <summary>Writes messages to standard output, errors to standard error.</summary>
    public class ApplicationLog
    {
        /// <summary>Logs a formatted message.</summary>
        public void Message(string format, params object[] args)
        {
            Console.WriteLine(format, args);
        }

        /// <summary>Logs an error.</summary>
        public void Error(string message)
        {
            Console.Error.WriteLine("Error: {0}", message);
        }

        /// <summary>Logs the message and the exception with its type and stack trace.</summary>
        public void ToolException(Exception ex, string message)
        {
            Console.Error.WriteLine("{0}: {1}", message, ex);
        }
    }
} // LORVIVIO.Base.Logging namespace
