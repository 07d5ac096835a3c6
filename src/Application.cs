/*
 * Runs one automation task from the command line: the task option is read as an XML file path when
 * it ends in .xml and is otherwise decoded as encoded task data. The task's details are logged, it
 * is executed against a config created at the start of ConsoleMain, and its outcome becomes the
 * exit code. Any exception inside the try is logged and mailed with its stack trace through that
 * config, and also yields exit code 1.
 */
using System;
using System.Net.Mail;
using LORVIVIO.Base.Configuration;
using LORVIVIO.Base.Logging;
using LORVIVIO.Base.OS;
using LORVIVIO.Editor.Controls;
using LORVIVIO.TechArt.Automation;

namespace LORVIVIO.TechArt.Tools.TaskProcessor
{
    /// <summary>
    /// Command line frontend that processes a single automation task.
    /// </summary>
    internal class Application : RsConsoleApplication
    {
        #region Constants

        private const string LOG_CONTEXT = "Task Processor";

        private const string OPTION_TASK = "task";

        #endregion // Constants

        #region Properties

        public string TaskOption
        {
            // ConsoleMain reads this twice on the XML path: once for the extension test and once
            // as the file path.
            get { return CommandOptions[OPTION_TASK].ToString(); }
        }

        #endregion // Properties

        #region Constructor

        /// <summary>
        /// Default Constructor
        /// </summary>
        public Application()
            : base()
        {
            // The option is registered in the constructor, so it exists before Main calls Run.
            RegisterCommandlineArg(OPTION_TASK, LongOption.ArgType.Optional,
                "Either a path to a task .xml or an excoded task (in base64 data format).");
        }

        #endregion // Constructor

        #region Overrides

        protected override int ConsoleMain()
        {
            // The config is created before the try so the catch block can still use it to send the
            // exception mail.
            IConfig config = ConfigFactory.CreateConfig();

            try
            {
                Task task;
                // The test ignores case, so "task.xml" and "TASK.XML" both take the file path; any
                // other value goes to Decode.
                if (TaskOption.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                {
                    LogFactory.ApplicationLog.Message("Processing task xml file");
                    task = TaskSerializer.DeserializeFromXmlFile(TaskOption);
                }
                else
                {
                    LogFactory.ApplicationLog.Message("Processing task encoded data");
                    task = TaskSerializer.Decode(TaskOption);

                    // A null result from decoding becomes an exception so it takes the same log,
                    // mail and exit-1 route as other errors.
                    if (task == null)
                    {
                        throw new Exception("Failed to decode the task");
                    }
                }
                LogFactory.ApplicationLog.Message("ID: {0}", task.ID);
                LogFactory.ApplicationLog.Message("Type: {0}", task.GetType().FullName);
                LogFactory.ApplicationLog.Message("Description: {0}", task.Description);
                LogFactory.ApplicationLog.Message("Trigger Description: {0}",
                    task.TriggerDescription);

                // Success returns 0; failure returns 1, the same code as an exception, so callers
                // cannot tell the two apart by exit code.
                if (task.Execute(config))
                {
                    LogFactory.ApplicationLog.Message("Task process success.");
                    return 0;
                }
                else
                {
                    LogFactory.ApplicationLog.Message("Task process failed.");
                    return 1;
                }
            }
            catch (Exception ex)
            {
                LogFactory.ApplicationLog.Error(ex.Message);
                LogFactory.ApplicationLog.ToolException(ex, ex.Message);

                // The stack trace goes in the body and the exception message goes in the subject,
                // and the message goes to two fixed recipients.
                MailMessage message = new MailMessage();
                message.Body = ex.StackTrace;
                message.Subject = String.Format("Task Processor Exception - {0}", ex.Message);
                message.To.Add(new MailAddress("tools.lead@studio.example"));
                message.To.Add(new MailAddress("techart.support@studio.example"));
                config.SendMessageFromStudioBuilder(message);

                return 1;
            }
        }

        #endregion // Overrides

        #region Static Methods

        /// <summary>
        /// Application entry point.
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public static int Main(string[] args)
        {
            Application app = new Application();
            return app.Run();
        }

        #endregion // Static Methods
    }
} // LORVIVIO.TechArt.Tools.TaskProcessor namespace
