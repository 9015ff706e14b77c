using System;
using System.Globalization;
using System.Text;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Checks EC names (schema, class and property names) and converts any text to a valid name and back.
    /// </summary>
    /// <remarks>
    /// A valid name starts with a letter or '_' and holds only ASCII letters, digits and '_'. A character that
    /// is not allowed is encoded as "__x" followed by its four hex digits and "__" (a space becomes "__x0020__").
    /// </remarks>
    public static class ECNameValidation
        {
        const string EncodePrefix = "__x";
        const string EncodeSuffix = "__";

        static bool IsValidFirstCharacter (char c)
            {
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || c == '_';
            }

        static bool IsValidCharacter (char c)
            {
            return IsValidFirstCharacter (c) || (c >= '0' && c <= '9');
            }

        /// <summary>
        /// Returns true if name is a valid EC name.
        /// </summary>
        public static bool IsValid (string name)
            {
            if (string.IsNullOrEmpty (name) || !IsValidFirstCharacter (name[0]))
                return false;

            for (int i = 1; i < name.Length; i++)
                if (!IsValidCharacter (name[i]))
                    return false;

            return true;
            }

        /// <summary>
        /// Throws <see cref="ECObjectsException.InvalidECNameException"/> if name is not a valid EC name.
        /// </summary>
        public static void Validate (string name)
            {
            if (null == name)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "name");

            if (!IsValid (name))
                throw new ECObjectsException.InvalidECNameException ("InvalidECName", name);
            }

        /// <summary>
        /// Encodes name in place to a valid EC name; returns true if it had to be changed.
        /// </summary>
        public static bool EncodeToValidName (ref string name)
            {
            return EncodeToValidName (ref name, false);
            }

        /// <summary>
        /// Encodes name in place to a valid EC name; returns true if it had to be changed. With trimFirst, leading
        /// and trailing white space is dropped before encoding instead of being encoded.
        /// </summary>
        public static bool EncodeToValidName (ref string name, bool trimFirst)
            {
            if (string.IsNullOrEmpty (name))
                return false;

            string source = trimFirst ? name.Trim () : name;
            if (IsValid (source))
                {
                bool changed = !ReferenceEquals (source, name) && source != name;
                name = source;
                return changed;
                }

            StringBuilder encoded = new StringBuilder (source.Length + 16);
            for (int i = 0; i < source.Length; i++)
                {
                char c = source[i];
                bool allowed = (0 == i) ? IsValidFirstCharacter (c) : IsValidCharacter (c);
                if (allowed)
                    encoded.Append (c);
                else
                    encoded.Append (EncodePrefix).Append (((int)c).ToString ("X4", CultureInfo.InvariantCulture)).Append (EncodeSuffix);
                }

            name = encoded.ToString ();
            return true;
            }

        /// <summary>
        /// Decodes, in place, the characters that <see cref="EncodeToValidName(ref string)"/> encoded; returns true if anything was decoded.
        /// </summary>
        public static bool DecodeFromValidName (ref string name)
            {
            if (string.IsNullOrEmpty (name) || name.IndexOf (EncodePrefix, StringComparison.Ordinal) < 0)
                return false;

            StringBuilder decoded = new StringBuilder (name.Length);
            bool changed = false;
            int i = 0;
            while (i < name.Length)
                {
                int code;
                if (i + 9 <= name.Length
                    && string.CompareOrdinal (name, i, EncodePrefix, 0, 3) == 0
                    && string.CompareOrdinal (name, i + 7, EncodeSuffix, 0, 2) == 0
                    && int.TryParse (name.Substring (i + 3, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
                    {
                    decoded.Append ((char)code);
                    i += 9;
                    changed = true;
                    }
                else
                    {
                    decoded.Append (name[i]);
                    i++;
                    }
                }

            if (changed)
                name = decoded.ToString ();
            return changed;
            }
        }
    }
