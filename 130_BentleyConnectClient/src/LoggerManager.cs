// The client's files name the shared library's logger manager (098, Bentley.Select.Shareable.LoggerManager)
// without its namespace: this hands their calls on to it.
namespace Bentley.Connect.Client
{
    internal static class LoggerManager
    {
        public static Bentley.Select.Shareable.Logging.V1.ILogger GetLogger()
        {
            return Bentley.Select.Shareable.LoggerManager.GetLogger();
        }

        public static Bentley.Select.Shareable.Logging.V1.ILogger GetLogger(string name)
        {
            return Bentley.Select.Shareable.LoggerManager.GetLogger(name);
        }
    }
}
