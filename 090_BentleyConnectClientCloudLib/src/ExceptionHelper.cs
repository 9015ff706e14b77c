using System;
using System.Text;

namespace Bentley.Connect.Client
{
    /// <summary>
    /// Text of an exception and all its inner exceptions, outermost first, for the connection client's logs.
    /// </summary>
    public static partial class ExceptionHelper
    {
        public static string PrintAllExceptions(Exception e)
        {
            var builder = new StringBuilder();
            for (Exception current = e; current != null; current = current.InnerException)
                builder.Append(current.ToString()).Append('\n');
            return builder.ToString();
        }
    }
}
