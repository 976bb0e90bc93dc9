// Replacement of the container manager library (ContainerApi.Messages): the library's own messages,
// message contexts and the message pool that collects them.
using System.Collections.Generic;
using System.Linq;

namespace torneTec.SystemDesk.ContainerManager.ContainerApi.Messages
{
    /// <summary>Message severities; names and values are those of the host's own severities.</summary>
    public enum Severity
    {
        Info,
        Warning,
        Error,
        SevereError,
        FatalError,
        error = Error
    }

    public enum DialogFormat
    {
        Title,
        Html,
        ModelessWarningDialog
    }

    public interface IParameterListItem
    {
        object Value { get; set; }

        string LinkInfo { get; set; }
    }

    public class ParameterListItem : IParameterListItem
    {
        /// <param name="owner">The message the item belongs to; may be null.</param>
        public ParameterListItem(IRawMessage owner)
        {
        }

        public object Value { get; set; }

        public string LinkInfo { get; set; }
    }

    public interface IRawMessage
    {
        Severity Severity { get; }

        int MessageCode { get; }

        int MainModuleNumber { get; }

        int SubModuleNumber { get; }

        string ModuleName { get; }

        IList<IParameterListItem> Parameters { get; }

        string TlMessageText { get; }
    }

    public interface IMessageContext : IRawMessage
    {
        IList<IRawMessage> Children { get; }

        int NumOfErrors { get; }

        int NumOfWarnings { get; }

        bool AnyWarning { get; }

        bool AnyError { get; }

        void RemoveEmptyMessageContexts();
    }

    /// <summary>A single message: severity, code, module, parameters and text.</summary>
    public class RawMessage : IRawMessage
    {
        private readonly List<IParameterListItem> parameters = new List<IParameterListItem>();

        public RawMessage(Severity severity)
        {
            this.Severity = severity;
        }

        public virtual Severity Severity { get; set; }

        public int MessageCode { get; set; }

        public int MainModuleNumber { get; set; }

        public int SubModuleNumber { get; set; }

        public string ModuleName { get; set; }

        public DialogFormat DialogFormat { get; set; }

        public string TlMessageText { get; set; }

        public IList<IParameterListItem> Parameters
        {
            get { return this.parameters; }
        }

        public void AddParameter(string value)
        {
            this.AddParameter(value, null);
        }

        public void AddParameter(string value, string linkInfo)
        {
            this.parameters.Add(new ParameterListItem(this) { Value = value, LinkInfo = linkInfo });
        }
    }

    /// <summary>
    /// A message that groups other messages. Its severity is the worst severity of its
    /// descendants, Info when it has none.
    /// </summary>
    public class MessageContext : RawMessage, IMessageContext
    {
        private readonly List<IRawMessage> children = new List<IRawMessage>();

        public MessageContext(string title)
            : base(Severity.Info)
        {
            if (!string.IsNullOrEmpty(title))
            {
                this.AddParameter(title);
            }
        }

        public override Severity Severity
        {
            get
            {
                var leaves = this.Leaves().ToList();
                return leaves.Count == 0 ? Severity.Info : leaves.Max(m => m.Severity);
            }
        }

        public IList<IRawMessage> Children
        {
            get { return this.children; }
        }

        public int NumOfErrors
        {
            get { return this.Leaves().Count(m => m.Severity >= Severity.Error); }
        }

        public int NumOfWarnings
        {
            get { return this.Leaves().Count(m => m.Severity == Severity.Warning); }
        }

        public bool AnyWarning
        {
            get { return this.Leaves().Any(m => m.Severity >= Severity.Warning); }
        }

        public bool AnyError
        {
            get { return this.Leaves().Any(m => m.Severity >= Severity.Error); }
        }

        /// <summary>Adds a message or a context and returns it.</summary>
        public T AddChild<T>(T message) where T : IRawMessage
        {
            this.children.Add(message);
            return message;
        }

        /// <summary>Removes child contexts that are empty, after emptying theirs first.</summary>
        public void RemoveEmptyMessageContexts()
        {
            foreach (var context in this.children.OfType<IMessageContext>().ToList())
            {
                context.RemoveEmptyMessageContexts();
                if (context.Children.Count == 0)
                {
                    this.children.Remove(context);
                }
            }
        }

        /// <summary>The messages below this context that are no contexts themselves.</summary>
        private IEnumerable<IRawMessage> Leaves()
        {
            return Leaves(this);
        }

        private static IEnumerable<IRawMessage> Leaves(IMessageContext context)
        {
            return context.Children.SelectMany(child => child is IMessageContext
                ? Leaves((IMessageContext)child)
                : new[] { child });
        }
    }

    /// <summary>Collects the library's messages until the caller takes them.</summary>
    public static class MessagePool
    {
        private static readonly MessageContext root = new MessageContext(null) { ModuleName = WorkflowManager.ApplicationName };

        public static IMessageContext RootMessageContext
        {
            get { return root; }
        }

        public static bool BatchMode { get; set; }

        /// <summary>Empties the root context.</summary>
        public static void Clear()
        {
            root.Children.Clear();
        }
    }
}
