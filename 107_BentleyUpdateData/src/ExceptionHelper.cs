using System;
using Bentley.Select.Shareable;

namespace Bentley.Update.Data
{
    internal static class ExceptionHelper
    {
        /// <summary>The exception and its inner exceptions, with their stack traces.</summary>
        public static string PrintAllExceptions(Exception ex)
        {
            return ex.Format(true);
        }
    }
}
