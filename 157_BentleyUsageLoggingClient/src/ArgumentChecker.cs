using System;
using System.Collections.Generic;

namespace Bentley.UsageLogging.Client
{
    /// <summary>
    /// Checks that the sub-clients run on request fields before anything is sent.
    /// </summary>
    internal static class ArgumentChecker
    {
        /// <summary>
        /// Throws when the value is its type's default (Guid.Empty, DateTime.MinValue, 0, null).
        /// </summary>
        public static void CheckIfDefault<T>(T value, string name)
        {
            if (EqualityComparer<T>.Default.Equals(value, default(T)))
                throw new ArgumentException(name + " must be set.", name);
        }

        /// <summary>
        /// Throws when the string is null or empty, and, with checkWhiteSpace, when it is only white space.
        /// </summary>
        public static void CheckIfNotEmpty(string value, string name, bool checkWhiteSpace = true)
        {
            if (checkWhiteSpace ? string.IsNullOrWhiteSpace(value) : string.IsNullOrEmpty(value))
                throw new ArgumentException(name + " must not be empty.", name);
        }

        public static void CheckVersion(long version)
        {
            if (version <= 0)
                throw new ArgumentOutOfRangeException("Version", version, "Version must be greater than zero.");
        }

        public static void CheckIfVersionNotZero(long version)
        {
            if (version == 0)
                throw new ArgumentOutOfRangeException("Version", version, "Version must not be zero.");
        }

        public static void CheckProductId(int productId)
        {
            if (productId <= 0)
                throw new ArgumentOutOfRangeException("ProductId", productId, "ProductId must be greater than zero.");
        }

        /// <summary>
        /// Both the product id and the entitlement client id are required.
        /// </summary>
        public static void CheckProductIdAndClientId(string clientId, int productId)
        {
            CheckProductId(productId);
            CheckIfNotEmpty(clientId, "ClientId");
        }
            /// <summary>
        /// The text must be a Guid; with checkIfEmpty, Guid.Empty fails too.
        /// </summary>
        public static void CheckGuid_String(string value, string name, bool checkIfEmpty)
        {
            Guid guid;
            if (!Guid.TryParse(value, out guid) || (checkIfEmpty && guid == Guid.Empty))
                throw new ArgumentException(name + " must be a valid Guid.", name);
        }

        public static void CheckDate_String(string value, string name)
        {
            DateTime date;
            if (!DateTime.TryParse(value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind, out date))
                throw new ArgumentException(name + " must be a valid date.", name);
        }

        public static void CheckProductId_String(string productId)
        {
            int id;
            if (!int.TryParse(productId, out id))
                throw new ArgumentException("ProductId must be a number.", "ProductId");
            CheckProductId(id);
        }
    }
}
