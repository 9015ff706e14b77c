using Bentley.Collections;

namespace Bentley.ECObjects.XML
    {
    /// <summary>
    /// How instances are written when serialized with a set of extended parameters.
    /// </summary>
    public enum ECInstanceSerializationMode
        {
        /// <summary>The standard ECXml form.</summary>
        StandardXmlSerialization,
        /// <summary>The native form used where the reader is this library itself, as in change sets.</summary>
        Native,
        /// <summary>Every instance property written as an XML attribute.</summary>
        AllInstancePropertiesInAttributes
        }

    /// <summary>
    /// The serialization behaviours carried in extended parameters by ECInstanceSerializationBehaviorsAccessor.
    /// </summary>
    public class ECInstanceSerializationBehaviors
        {
        public ECInstanceSerializationBehaviors (ECInstanceSerializationMode mode)
            {
            Mode = mode;
            }

        public ECInstanceSerializationMode Mode { get; private set; }
        }

    /// <summary>
    /// Holds the ECInstanceSerializationBehaviors in a set of extended parameters.
    /// </summary>
    public sealed class ECInstanceSerializationBehaviorsAccessor : NamedValueAccessor<ECInstanceSerializationBehaviorsAccessor, ECInstanceSerializationBehaviors>
        {
        public static void SetIn (IExtendedParameters parameters, ECInstanceSerializationMode mode)
            {
            NamedValueAccessor<ECInstanceSerializationBehaviorsAccessor, ECInstanceSerializationBehaviors>.SetIn (parameters, new ECInstanceSerializationBehaviors (mode));
            }
        }
    }
