using System;
using System.Reflection.Emit;
using System.ServiceModel;
using System.Xml.Serialization;

using Bentley.Exceptions;

namespace Bentley.Serialization
{
    /// <summary>
    /// An attribute to explicitly enable Dynamic XML Serialization for a class or enum.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum, AllowMultiple = false, Inherited = true)]
    public sealed class EnableDynamicXmlSerializationAttribute : Attribute
    {
        // N.B.: There are no parameters to this attribute.
    }
}
