/*
 * Flattens an exception chain into text by recursing through InnerException, appending each
 * exception's ToString and a newline, outermost first.
 */
namespace Bentley.Connect.Client.API
{
    using System.Text;

    internal class ExceptionHelper
    {
        public static string PrintAllExceptions(System.Exception e)
        {
            StringBuilder sb = new StringBuilder();
            PrintAllExceptions(e, sb);
            return sb.ToString();
        }

        public static void PrintAllExceptions(System.Exception e, StringBuilder sb)
        {
            if (sb == null)
                sb = new StringBuilder();
            
            // ToString already includes inner exceptions, so deeper exceptions appear more than
            // once in the result.
            sb.Append(e.ToString() + "\n");

            if (e.InnerException != null)
            {
                PrintAllExceptions(e.InnerException, sb);
            }
        }
    }
}
