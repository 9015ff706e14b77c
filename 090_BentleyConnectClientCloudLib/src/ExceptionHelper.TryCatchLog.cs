// For the connection client (130), which closes its sign-in window through this: runs an action and logs,
// rather than throws, what it raises.
using System;

namespace Bentley.Connect.Client
{
    public static partial class ExceptionHelper
    {
        public static void TryCatchLog(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                global::Common.Logging.LogManager.GetLogger(typeof(ExceptionHelper)).Error(PrintAllExceptions(e));
            }
        }
    }
}
