using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Bentley.Licensing.Client.API.Utils
{
    /// <summary>
    /// Helpers for per-user string protection, exception text and eager iteration.
    /// </summary>
    static class Extensions
    {
        // Decrypt a base64 string protected for the current user.
        public static string Decrypt(this string cipher)
        {
            if (cipher == null)
                throw new ArgumentNullException("cipher");
            byte[] b = System.Convert.FromBase64String(cipher);
            // CurrentUser scope means only the same Windows account can unprotect. Entropy is null
            // here and in Encrypt, and the two must agree.
            byte[] b2 = System.Security.Cryptography.ProtectedData.Unprotect(b, null, System.Security.Cryptography.DataProtectionScope.CurrentUser);
            // UTF-16 must match the encoding used in Encrypt, or the text comes back garbled.
            return System.Text.Encoding.Unicode.GetString(b2);
        }

        // Protect plain text for the current user and return it as base64.
        public static string Encrypt(this string plainText)
        {
            if (plainText == null)
                throw new ArgumentNullException("plainText");
            byte[] b = System.Text.Encoding.Unicode.GetBytes(plainText);
            byte[] b2 = System.Security.Cryptography.ProtectedData.Protect(b, null, System.Security.Cryptography.DataProtectionScope.CurrentUser);
            return System.Convert.ToBase64String(b2);
        }



        /// <summary>
        /// Print the whole exception stack on exception.
        /// </summary>
        public static string PrintAllExceptions(this Exception e)
        {
            StringBuilder sb = new StringBuilder();

            PrintAllExceptions(e, sb);

            return sb.ToString();
        }

        /// <summary>
        /// Print the whole exception stack on exception into a provided String Builder object.
        /// </summary>
        public static void PrintAllExceptions(this Exception e, StringBuilder sb)
        {
            if (sb == null)
            {
                sb = new StringBuilder();
            }

            sb.Append(e.ToString() + "\n");

            // Recursion goes one level per inner exception, outermost first.
            if (e.InnerException != null)
            {
                PrintAllExceptions(e.InnerException, sb);
            }
        }
        public static void ForEach<T>(this System.Collections.Generic.IEnumerable<T> source, Action<T> act)
        {
            // This runs at once, unlike lazy LINQ operators.
            foreach (T element in source) act(element);
        }
    }
}
