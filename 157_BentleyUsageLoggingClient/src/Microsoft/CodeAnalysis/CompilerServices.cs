/*
 * Declares internal copies of two attributes the C# compiler looks up by namespace and name:
 * EmbeddedAttribute, an empty marker, and NullableAttribute, which stores nullability flags.
 */
namespace Microsoft.CodeAnalysis
    {
    internal sealed class EmbeddedAttribute : System.Attribute { }
    }

namespace System.Runtime.CompilerServices
    {
    [AttributeUsage(
                     AttributeTargets.Class |
                     AttributeTargets.Property |
                     AttributeTargets.Field |
                     AttributeTargets.Event |
                     AttributeTargets.Parameter |
                     AttributeTargets.ReturnValue |
                     AttributeTargets.GenericParameter,
                     AllowMultiple = false,
                     Inherited = false)
    ]
    internal sealed partial class NullableAttribute : Attribute
        {
        public readonly byte[] NullableFlags;

        /// <summary>
        /// The single-byte form stores one flag covering the whole annotated type; the array form
        /// stores one flag per type in the signature.
        /// </summary>
        public NullableAttribute(byte flag)
            {
            this.NullableFlags = new byte[] { flag };
            }

        public NullableAttribute(byte[] flags)
            {
            this.NullableFlags = flags;
            }
        }
    }
