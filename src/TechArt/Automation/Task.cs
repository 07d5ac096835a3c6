using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using LORVIVIO.Base.Configuration;

namespace LORVIVIO.TechArt.Automation
{
    /// <summary>An automation task, stored as XML.</summary>
    [XmlInclude(typeof(CommandTask))]
    public abstract class Task
    {
        /// <summary>Identifies the task.</summary>
        public Guid ID { get; set; }

        /// <summary>What the task does.</summary>
        public string Description { get; set; }

        /// <summary>What starts the task.</summary>
        public string TriggerDescription { get; set; }

        /// <summary>Runs the task; returns true on success.</summary>
        public abstract bool Execute(IConfig config);
    }

    /// <summary>Task that runs a program.</summary>
    public class CommandTask : Task
    {
        /// <summary>The program to run.</summary>
        public string Command { get; set; }

        /// <summary>The program's arguments.</summary>
        public string Arguments { get; set; }

        /// <summary>Runs the program, waits for it, and returns true when it exits with 0.</summary>
        public override bool Execute(IConfig config)
        {
            using (Process process = Process.Start(Command, Arguments))
            {
                process.WaitForExit();
                return process.ExitCode == 0;
            }
        }
    }

    /// <summary>Reads tasks from XML, the concrete type named by xsi:type.</summary>
    public static class TaskSerializer
    {
        private static readonly XmlSerializer s_serializer = new XmlSerializer(typeof(Task));

        /// <summary>Reads a task from an XML file.</summary>
        public static Task DeserializeFromXmlFile(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return (Task)s_serializer.Deserialize(stream);
            }
        }

        /// <summary>Reads a task from its XML as base64 text; null where it is no task.</summary>
        public static Task Decode(string text)
        {
            try
            {
                return (Task)s_serializer.Deserialize(
                    new MemoryStream(Convert.FromBase64String(text)));
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidOperationException)
            {
                return null;
            }
        }
    }
} // LORVIVIO.TechArt.Automation namespace
