// Replacement of the container manager library (ContainerApi.Internal): how the replacement reports
// its problems into the message pool.
using torneTec.SystemDesk.ContainerManager.ContainerApi.Messages;

namespace torneTec.SystemDesk.ContainerManager.ContainerApi.Internal
{
    /// <summary>
    /// Puts a message into the pool's root context; its parameters are the text and, when there
    /// is one, the path concerned.
    /// </summary>
    internal static class ApiMessages
    {
        public const int FileMissing = 101;
        public const int FileUnreadable = 102;
        public const int FileNotWritten = 103;
        public const int FileExists = 104;
        public const int CompareToolFailed = 105;
        public const int ImportRefused = 106;

        public static void Error(int code, string text, string path)
        {
            Add(Severity.Error, code, text, path);
        }

        public static void Warning(int code, string text, string path)
        {
            Add(Severity.Warning, code, text, path);
        }

        private static void Add(Severity severity, int code, string text, string path)
        {
            var message = new RawMessage(severity)
            {
                ModuleName = WorkflowManager.ApplicationName,
                MessageCode = code,
                TlMessageText = string.IsNullOrEmpty(path) ? text : text + " (" + path + ")"
            };
            message.AddParameter(text);
            if (!string.IsNullOrEmpty(path))
            {
                message.AddParameter(path);
            }

            MessagePool.RootMessageContext.Children.Add(message);
        }
    }
}
