// Stand-in for the host's core services: messages and the message browser, the environment
// settings and the help manager.
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.SystemDesk.Core.Enumerations;

namespace torneTec.SystemDesk.Core
{
    /// <summary>Message severities; the names match those of the container API.</summary>
    public enum Severity
    {
        Info,
        Warning,
        Error,
        SevereError,
        FatalError
    }

    public enum DialogFormat
    {
        Title
    }

    /// <summary>
    /// A message for the host's message browser: severity, code, module, parameters (with link
    /// info) and children.
    /// </summary>
    public class RawMessage
    {
        private readonly List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();
        private readonly List<RawMessage> children = new List<RawMessage>();

        public RawMessage()
        {
        }

        public RawMessage(Severity severity)
        {
            this.Severity = severity;
        }

        public Severity Severity { get; set; }

        public int MessageCode { get; set; }

        public int MainModuleNumber { get; set; }

        public int SubModuleNumber { get; set; }

        public string ModuleName { get; set; }

        public DialogFormat DialogFormat { get; set; }

        /// <summary>The parameter values, in order.</summary>
        public IEnumerable<string> Parameters
        {
            get { return this.parameters.Select(p => p.Key); }
        }

        public IEnumerable<RawMessage> ChildMessages
        {
            get { return this.children; }
        }

        public void AddParameter(string value)
        {
            this.AddParameter(value, null);
        }

        public void AddParameter(string value, string linkInfo)
        {
            this.parameters.Add(new KeyValuePair<string, string>(value, linkInfo));
        }

        public void AddChild(RawMessage child)
        {
            this.children.Add(child);
        }

        /// <summary>Hands the message to the message browser.</summary>
        public SubmittedMessage Submit()
        {
            MessageBrowser.Add(this);
            return new SubmittedMessage(this);
        }

        public override string ToString()
        {
            return string.Format("{0} {1} [{2} {3}.{4}] {5}{6}", this.Severity, this.MessageCode, this.ModuleName, this.MainModuleNumber,
                this.SubModuleNumber, this.GetType().Name, this.parameters.Count > 0 ? ": " + string.Join("; ", this.Parameters) : string.Empty);
        }
    }

    /// <summary>A submitted message, as the message browser shows it.</summary>
    public class SubmittedMessage
    {
        public SubmittedMessage(RawMessage message)
        {
            this.Message = message;
        }

        public RawMessage Message { get; private set; }

        public SubmittedMessage ShowDetails()
        {
            return this;
        }

        /// <summary>The host would pop the message up; the stand-in has printed it already.</summary>
        public void Display()
        {
        }
    }

    /// <summary>
    /// Stand-in for the host's message browser: keeps the submitted messages and prints each one,
    /// with its children indented, to standard output.
    /// </summary>
    public static class MessageBrowser
    {
        private static readonly List<RawMessage> messages = new List<RawMessage>();

        public static IList<RawMessage> Messages
        {
            get { return messages; }
        }

        internal static void Add(RawMessage message)
        {
            messages.Add(message);
            Print(message, string.Empty);
        }

        private static void Print(RawMessage message, string indent)
        {
            Console.WriteLine(indent + message);
            foreach (var child in message.ChildMessages)
            {
                Print(child, indent + "    ");
            }
        }
    }

    public static class MessageForwarder
    {
        /// <summary>Encodes a link to the target, e.g. "File:/work/a.arxml".</summary>
        public static string EncodeParameterLinkInfo(LinkType linkType, object target)
        {
            return EncodeParameterLinkInfo(linkType.ToString(), Convert.ToString(target));
        }

        public static string EncodeParameterLinkInfo(string linkType, string target)
        {
            return linkType + ":" + target;
        }
    }

    /// <summary>The host's environment: where it is installed and which project folder is active.</summary>
    public static class EnvironmentManager
    {
        /// <summary>A setting: the folder whose bin/ holds the container manager program.</summary>
        public static string ApplicationRoot { get; set; }

        /// <summary>The folder of the active project; set when a project is opened.</summary>
        public static string ProjectRoot { get; set; }

        public static string ApplicationName
        {
            get { return "AUTOSAR design tool (stand-in)"; }
        }

        public static string ApplicationBuildVersion
        {
            get { return "1.0"; }
        }
    }

    public interface IHelpContext
    {
        void Show();
    }

    /// <summary>Stand-in for the help manager: a help context names its topic on standard output.</summary>
    public static class HelpManager
    {
        public static IHelpContext CreateHelpContext(int mainModuleNumber, int subModuleNumber, int topicId)
        {
            return new HelpContext(string.Format("{0}.{1}.{2}", mainModuleNumber, subModuleNumber, topicId));
        }

        private class HelpContext : IHelpContext
        {
            private readonly string topic;

            public HelpContext(string topic)
            {
                this.topic = topic;
            }

            public void Show()
            {
                Console.WriteLine("Help: topic " + this.topic);
            }
        }
    }
}

namespace torneTec.SystemDesk.Core.Enumerations
{
    public enum LinkType
    {
        Clickable,
        File,
        Object
    }
}

namespace torneTec.SystemDesk.Core.Messages
{
    public class InfoMessage : RawMessage
    {
        public InfoMessage() : base(Severity.Info)
        {
        }
    }

    public class WarningMessage : RawMessage
    {
        public WarningMessage() : base(Severity.Warning)
        {
        }
    }

    public class ErrorMessage : RawMessage
    {
        public ErrorMessage() : base(Severity.Error)
        {
        }
    }
}
