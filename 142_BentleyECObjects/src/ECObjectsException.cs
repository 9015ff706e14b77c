/*
 * Defines ECObjectsException, an ApplicationException, and a set of nested subclasses, one for
 * each kind of EC schema, instance or XML error, so callers can catch either the base type or a
 * specific case. Most constructors build their own message. They fetch text by key from
 * ECObjects.GetLocalizedString or ECObjects.BuildLocalizedMessage and, where values are involved,
 * fill it in with string.Format under CultureInfo.CurrentCulture. Other overloads take finished
 * text and pass it straight to the base. Every type is marked Serializable and keeps a protected
 * SerializationInfo constructor so the runtime can rebuild it, and no type adds instance fields
 * beyond what Exception stores.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects
    {
    /// <summary>
    /// Exception thrown when invalid data is found during XML parsing, or ECObject is manipulated improperly.
    /// </summary>
    [Serializable]
    public class ECObjectsException : ApplicationException
        {
        /// <summary>
        /// The parameterless form leaves the message to the base class default text, since nothing
        /// is passed to ApplicationException.
        /// </summary>
        public ECObjectsException()
            {
            }
        public ECObjectsException(string message) : base(message)
            {
            }
        public ECObjectsException(string message, Exception innerException) : base(message, innerException)
            {
            }
        /// <summary>
        /// The runtime's serialization machinery calls this when an instance is deserialized. It
        /// must keep this exact signature for the Serializable attribute to round-trip the
        /// exception. Each nested type repeats it for itself because constructors are not
        /// inherited.
        /// </summary>
        protected ECObjectsException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
            {
            }

        /// <summary>
        /// Unlike most of its siblings, both the parameterless overload and the
        /// inner-exception-only overload supply a localized message under the fixed key
        /// CantChangeValue, instead of falling back to the base default text.
        /// </summary>
        [Serializable]
        public class CantChangeValue : ECObjectsException
            {
            public CantChangeValue() : base(ECObjects.GetLocalizedString("CantChangeValue"))
                {
                }
            public CantChangeValue(string message) : base(message)
                {
                }
            public CantChangeValue(string message, Exception innerException) : base(message, innerException)
                {
                }
            /// <summary>
            /// A lone Exception parameter can't be confused with the string overload, so this form
            /// gets the same fixed lookup as the parameterless one and only adds the inner
            /// exception.
            /// </summary>
            public CantChangeValue(Exception innerException) : base(ECObjects.GetLocalizedString("CantChangeValue"), innerException)
                {
                }
            protected CantChangeValue(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
                {
                }
            }

        /// <summary>
        /// The message overloads take finished text. The fromType/toType overloads fill the
        /// looked-up conversion template, with fromType as format argument 0 and toType as argument
        /// 1.
        /// </summary>
        [Serializable]
        public class CantConvert : ECObjectsException
            {
            public CantConvert()
                {
                }
            public CantConvert(string message) : base(message)
                {
                }
            public CantConvert(string message, Exception innerException) : base(message, innerException)
                {
                }
            /// <summary>
            /// Both parameters are strings, so a call such as new CantConvert("a", null) is
            /// ambiguous between (string, string) and (string, Exception) and won't compile without
            /// a cast. The same holds for every class here that offers both shapes.
            /// </summary>
            public CantConvert(string fromType, string toType) : 
            base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("CantConvertExceptionMessage"), fromType, toType))
                {
                }
            public CantConvert(string fromType, string toType, Exception innerException) : 
                    base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("CantConvertExceptionMessage"), fromType, toType), innerException)
                {
                }
            protected CantConvert(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
                {
                }
            }

        /// <summary>
        /// There are three shapes: a bare default, a property name alone, and an instance plus a
        /// property. The last uses a second key whose message also names the instance.
        /// </summary>
        [Serializable]
        public class NullValue : ECObjectsException
            {
            public NullValue()
                {
                }
            /// <summary>
            /// A single string here is a property name formatted into the template, not finished
            /// text, so passing a full sentence would embed it inside the localized message.
            /// </summary>
            public NullValue(string propertyName) : 
            base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("NullValueExceptionMessage"), propertyName))
                {
                }
            /// <summary>
            /// The arguments are read before the base constructor runs, so a null property or
            /// instance throws NullReferenceException here instead of yielding a NullValue.
            /// property.Name is argument 0 and the instance's ToString result is argument 1.
            /// </summary>
            public NullValue(IECInstance instance, IECProperty property) : 
                base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("NullValueOfClassExceptionMessage"), property.Name, instance.ToString()))
                {
                }
            public NullValue(string propertyName, Exception innerException) : 
                    base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("NullValueExceptionMessage"), propertyName), innerException)
                {
                }
            protected NullValue(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
                {
                }
            }

        /// <summary>
        /// Apart from the serialization hook, there is no overload that takes finished text, so any
        /// single string is treated as the property name and placed into the looked-up template.
        /// </summary>
        [Serializable]
        public class ArrayFixedSize : ECObjectsException
            {
            public ArrayFixedSize()
                {
                }
            /// <summary>
            /// If the looked-up text names a format index beyond the arguments supplied,
            /// string.Format throws FormatException while this exception is being built, and that
            /// error surfaces in its place. This applies to every templated constructor in the
            /// class.
            /// </summary>
            public ArrayFixedSize(string propertyName) : 
            base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("ArrayFixedSizeExceptionMessage"), propertyName))
                {
                }
            public ArrayFixedSize(string propertyName, Exception innerException) : 
                    base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("ArrayFixedSizeExceptionMessage"), propertyName), innerException)
                {
                }
            protected ArrayFixedSize(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
                {
                }
            }

        /// <summary>
        /// Two families share this class. The (string) and (string, Exception) overloads take
        /// finished text, while the int-first overloads format the index as argument 0 and the
        /// property name as argument 1.
        /// </summary>
        [Serializable]
        public class OutOfBounds : ECObjectsException
            {
            public OutOfBounds()
                {
                }
            public OutOfBounds(string message) : base(message)
                {
                }
            public OutOfBounds(string message, Exception innerException) : base(message, innerException)
                {
                }
            /// <summary>
            /// Because the first parameter is an int, OutOfBounds(3, "Items") binds here while
            /// OutOfBounds("Items") binds to the finished-text overload. The index is rendered by
            /// string.Format with CurrentCulture, so 3 appears as "3", and negative indexes are
            /// printed as given.
            /// </summary>
            public OutOfBounds(int index, string propertyName) : 
            base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("OutOfBoundsExceptionMessage"), index, propertyName))
                {
                }
            public OutOfBounds(int index, string propertyName, Exception innerException) : 
                    base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("OutOfBoundsExceptionMessage"), index, propertyName), innerException)
                {
                }
            protected OutOfBounds(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
                {
                }
            }

        /// <summary>
        /// The value-based overloads identify the property through IECPropertyValue.AccessString
        /// rather than a plain name. A null propVal throws NullReferenceException while the
        /// arguments are evaluated.
        /// </summary>
        [Serializable]
        public class ReadOnly : ECObjectsException
            {
            public ReadOnly()
                {
                }
            public ReadOnly(string message) : base(message)
                {
                }
            public ReadOnly(string message, Exception innerException) : base(message, innerException)
                {
                }
            public ReadOnly(IECPropertyValue propVal) :
                base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("ReadOnlyExceptionMessage"), propVal.AccessString))
                {
                }
            public ReadOnly(IECPropertyValue propVal, Exception innerException) :
                base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("ReadOnlyExceptionMessage"), propVal.AccessString), innerException)
                {
                }
            protected ReadOnly(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
                {
                }
            }

        /// <summary>
        /// Built the same way as ReadOnly, from the value's AccessString, but under its own message
        /// key. The string overloads likewise pass finished text through unchanged.
        /// </summary>
        [Serializable]
        public class AlwaysNull : ECObjectsException
            {
            public AlwaysNull()
                {
                }
            public AlwaysNull(string message) : base(message)
                {
                }
            public AlwaysNull(string message, Exception innerException) : base(message, innerException)
                {
                }
            public AlwaysNull(IECPropertyValue propVal) :
                base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("AlwaysNullExceptionMessage"), propVal.AccessString))
                {
                }
            public AlwaysNull(IECPropertyValue propVal, Exception innerException) :
                base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("AlwaysNullExceptionMessage"), propVal.AccessString), innerException)
                {
                }
            protected AlwaysNull(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
                {
                }
            }
        /// <summary>
        /// A single string is treated as finished text, but two strings are treated as a class name
        /// and a schema name. The number of arguments therefore decides whether a localized
        /// template is used.
        /// </summary>
        [Serializable]
        public class ClassNotFromSameSupplementedSchema : ECObjectsException
            {
            public ClassNotFromSameSupplementedSchema()
                {
                }
            public ClassNotFromSameSupplementedSchema(string message) : base(message)
                {
                }
            public ClassNotFromSameSupplementedSchema(string message, Exception innerException) : base(message, innerException)
                {
                }
            /// <summary>
            /// className is format argument 0 and schemaName is argument 1, in parameter order.
            /// </summary>
            public ClassNotFromSameSupplementedSchema(string className, string schemaName) : base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("ClassNotFromSameSupplementedSchema"), className, schemaName))
                {
                }
            public ClassNotFromSameSupplementedSchema(string className, string schemaName, Exception innerException) : base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("ClassNotFromSameSupplementedSchema"), className, schemaName), innerException)
                {
                }
            protected ClassNotFromSameSupplementedSchema(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
                {
                }
            }
        /// <summary>
        /// The overload count selects the template. One or two strings use the
        /// ClassNotFoundInSchema key, while three strings switch to BaseClassNotFoundInSchema with
        /// the base class name in the middle. No overload accepts finished text.
        /// </summary>
        [Serializable]
        public class ClassNotFound : ECObjectsException
            {
            public ClassNotFound()
                {
                }
            /// <summary>
            /// Reuses the two-name template, supplying an empty string in place of the schema name
            /// so the same key serves callers that have only a class name.
            /// </summary>
            public ClassNotFound(string className) : base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("ClassNotFoundInSchema"), className, ""))
                {
                }
            public ClassNotFound(string className, Exception innerException) : 
            base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("ClassNotFoundInSchema"), className, ""), innerException)
                {
                }
            public ClassNotFound(string className, string schemaName) : 
            base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("ClassNotFoundInSchema"), className, schemaName))
                {
                }
            public ClassNotFound(string className, string schemaName, Exception innerException) : 
                    base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("ClassNotFoundInSchema"), className, schemaName), innerException)
                {
                }
            /// <summary>
            /// Unlike the two-string overload, the middle string here is the base class name and
            /// the schema name moves to the end. For example, ("Pipe", "Element", "Plant") passes
            /// Pipe, Element and Plant as format arguments 0, 1 and 2.
            /// </summary>
            public ClassNotFound(string className, string baseClassName, string schemaName) : 
            base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("BaseClassNotFoundInSchema"), className, baseClassName, schemaName))
                {
                }
            public ClassNotFound(string className, string baseClassName, string schemaName, Exception innerException) : 
                    base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("BaseClassNotFoundInSchema"), className, baseClassName, schemaName), innerException)
                {
                }
            protected ClassNotFound(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
                {
                }
            }

        /// <summary>
        /// One of three keys is picked by overload: a referencing schema with a reference name and
        /// version uses SchemaReferenceNotFound, a full name alone uses SchemaNotFound, and a full
        /// name with a repository location uses SchemaNotInRepository.
        /// </summary>
        [Serializable]
        public class SchemaNotFound : ECObjectsException
            {
            /// <summary>
            /// schema.FullName is read before the base call, so the referencing schema must not be
            /// null. versionString is inserted as plain text, with no parsing or checking here.
            /// </summary>
            public SchemaNotFound(IECSchema schema, string refSchemaName, string versionString) :
                base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("SchemaReferenceNotFound"), schema.FullName, refSchemaName, versionString))
                {
                }
            public SchemaNotFound(IECSchema schema, string refSchemaName, string versionString, Exception innerException) :
                    base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("SchemaReferenceNotFound"), schema.FullName, refSchemaName, versionString), innerException)
                {
                }
            public SchemaNotFound()
                {
                }
            /// <summary>
            /// The one string is a schema full name formatted into the template. No overload of
            /// this class stores a caller's finished text as the message.
            /// </summary>
            public SchemaNotFound(string schemaFullName) :
                base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("SchemaNotFound"), schemaFullName))
                {
                }
            public SchemaNotFound(string schemaFullName, Exception innerException) :
            base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("SchemaNotFound"), schemaFullName), innerException)
                {
                }
            /// <summary>
            /// Two strings mean a name plus a location, not a message plus a detail. A message
            /// passed as the second string would land in the location slot of the template.
            /// </summary>
            public SchemaNotFound(string schemaFullName, string repositoryLocation) :
                base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("SchemaNotInRepository"), schemaFullName, repositoryLocation))
                {
                }
            public SchemaNotFound(string schemaFullName, string repositoryLocation, Exception innerException) :
                    base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("SchemaNotInRepository"), schemaFullName, repositoryLocation), innerException)
                {
                }
            protected SchemaNotFound(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
                {
                }
            }

        /// <summary>
        /// The single string is a class name formatted into the looked-up text, not a finished
        /// message.
        /// </summary>
        [Serializable]
        public class ClassHasNoSchema : ECObjectsException
            {
            public ClassHasNoSchema()
                {
                }
            public ClassHasNoSchema(string className) :
                base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("ClassHasNoSchema"), className))
                {
                }
            public ClassHasNoSchema(string className, Exception innerException) :
            base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("ClassHasNoSchema"), className), innerException)
                {
                }
            protected ClassHasNoSchema(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
                {
                }
            }

        /// <summary>
        /// The two-string overloads treat their arguments as a schema name and a location and
        /// format them into localized text. A single string is used as the finished message, so the
        /// argument count alone decides whether the lookup happens.
        /// </summary>
        [Serializable]
        public class FailedToReadSchema : ECObjectsException
            {
            public FailedToReadSchema(string schemaName, string location) :
                base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("FailedToReadSchema"), schemaName, location))
                {
                }
            public FailedToReadSchema(string schemaName, string location, Exception innerException) :
            base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("FailedToReadSchema"), schemaName, location), innerException)
                {
                }
            protected FailedToReadSchema(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
                {
                }

            public FailedToReadSchema() : base()
                {
                }
            /// <summary>
            /// This overload skips the lookup, so passing a resource key here stores the key itself
            /// as the message.
            /// </summary>
            public FailedToReadSchema(string deserializedMessage) : base(deserializedMessage)
                {
                }
            public FailedToReadSchema(string deserializedMessage, Exception innerException) :
                            base(deserializedMessage, innerException)
                {
                }
            }
        /// <summary>
        /// Offers finished-text overloads and two templated families. One is built from class and
        /// schema objects under SchemaReferenceError, the other from plain names with a namespace
        /// prefix under SchemaPrefixError.
        /// </summary>
        [Serializable]
        public class SchemaReferenceError : ECObjectsException
            {
            public SchemaReferenceError()
                {
                }
            public SchemaReferenceError(string message) : base(message)
                {
                }
            public SchemaReferenceError(string message, Exception innerException) : base(message, innerException)
                {
                }
            /// <summary>
            /// The argument order differs from the parameter order. The referencing schema's full
            /// name is argument 0, the class name is 1, and the class's own schema full name is 2.
            /// referencedClass, its Schema and referencingSchema must all be non-null, or
            /// NullReferenceException is raised while the message is built.
            /// </summary>
            public SchemaReferenceError(IECClass referencedClass, IECSchema referencingSchema) :
                base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("SchemaReferenceError"), referencingSchema.FullName, referencedClass.Name, referencedClass.Schema.FullName))
                {
                }
            public SchemaReferenceError(IECClass referencedClass, IECSchema referencingSchema, Exception innerException) :
            base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("SchemaReferenceError"), referencingSchema.FullName, referencedClass.Name, referencedClass.Schema.FullName), innerException)
                {
                }
            /// <summary>
            /// className, schemaName and namespacePrefix become format arguments 0, 1 and 2 in
            /// parameter order. Three strings always bind here rather than to the finished-text
            /// overloads.
            /// </summary>
            public SchemaReferenceError(string className, string schemaName, string namespacePrefix) :
                base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("SchemaPrefixError"), className, schemaName, namespacePrefix))
                {
                }
            public SchemaReferenceError(string className, string schemaName, string namespacePrefix, Exception innerException) :
            base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("SchemaPrefixError"), className, schemaName, namespacePrefix), innerException)
                {
                }
            protected SchemaReferenceError(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
                {
                }

            }
        /// <summary>
        /// Without a class, the PropertyNotFound key takes the property name alone. With a class,
        /// the PropertyOfClassNotFound key gets the property name as argument 0 and the class name
        /// as argument 1, the reverse of the parameter order.
        /// </summary>
        [Serializable]
        public class PropertyNotFound : ECObjectsException
            {
            public PropertyNotFound()
                {
                }
            public PropertyNotFound(string propertyName) :
                base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("PropertyNotFound"), propertyName))
                {
                }
            /// <summary>
            /// ecClass is dereferenced while the message is built, so it must be non-null.
            /// </summary>
            public PropertyNotFound(IECClass ecClass, string propertyName) :
                base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("PropertyOfClassNotFound"), propertyName, ecClass.Name))
                {
                }
            public PropertyNotFound(string propertyName, Exception innerException) :
            base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("PropertyNotFound"), propertyName), innerException)
                {
                }
            protected PropertyNotFound(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
                {
                }
            }
        /// <summary>
        /// The key-based constructors are internal, so only code in this assembly can build a
        /// message from an error key plus the offending and constraint values. The public overloads
        /// accept a description that is already written.
        /// </summary>
        [Serializable]
        public class Validation : ECObjectsException
            {
            /// <summary>
            /// newValue and constraintValue are passed as objects to
            /// ECObjects.BuildLocalizedMessage, in that order after the key. Any type, including
            /// null, is accepted at this point.
            /// </summary>
            internal Validation(string errorKey, object newValue, object constraintValue) :
                base(ECObjects.BuildLocalizedMessage(errorKey, newValue, constraintValue))
                {
                }
            internal Validation(string errorKey, object newValue, object constraintValue, Exception innerException) :
                base(ECObjects.BuildLocalizedMessage(errorKey, newValue, constraintValue), innerException)
                {
                }
            public Validation()
                {
                }
            public Validation(string description) : base(description)
                {
                }
            public Validation(string description, Exception innerException) : base(description, innerException)
                {
                }
            protected Validation(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
                {
                }
            }
        /// <summary>
        /// The single string is a key handed to GetLocalizedString, so the stored message is
        /// whatever that lookup returns, not the argument itself.
        /// </summary>
        [Serializable]
        public class UnsupportedOperation : ECObjectsException
            {
            public UnsupportedOperation()
                {
                }
            public UnsupportedOperation(string errorKey) : base(ECObjects.GetLocalizedString(errorKey))
                {
                }
            public UnsupportedOperation(string errorKey, Exception innerException) : base(ECObjects.GetLocalizedString(errorKey), innerException)
                {
                }
            protected UnsupportedOperation(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
                {
                }

            }

        /// <summary>
        /// The internal overloads localize twice. errorKey is looked up first, and its text becomes
        /// argument 0 of the outer line-and-position template, with the line number as argument 1
        /// and the position as argument 2.
        /// </summary>
        [Serializable]
		public class ECXMLFormatError : ECObjectsException
			{
			internal ECXMLFormatError(string errorKey, int lineNumber, int linePosition) :
				base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("ECXMLFormatErrorMessageAtLineAndPosition"), ECObjects.GetLocalizedString(errorKey), lineNumber, linePosition))
				{
				}
			internal ECXMLFormatError(string errorKey, int lineNumber, int linePosition, Exception innerException) :
				base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("ECXMLFormatErrorMessageAtLineAndPosition"), ECObjects.GetLocalizedString(errorKey), lineNumber, linePosition), innerException)
				{
				}
			public ECXMLFormatError()
				{
				}
			/// <summary>
			/// The public string overloads expect text that is already localized and store it
			/// unchanged.
			/// </summary>
			public ECXMLFormatError(string internationalizedMessage) : base(internationalizedMessage)
				{
				}
			public ECXMLFormatError(string internationalizedMessage, Exception innerException) :
				base(internationalizedMessage, innerException)
				{
				}
			protected ECXMLFormatError(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
				{
				}
			}

		/// <summary>
		/// The file name is formatted into localized text. No overload accepts a finished message,
		/// so a one-string call is always treated as a file name.
		/// </summary>
		[Serializable]
		public class ECXMLFileReadError : ECObjectsException
			{
			public ECXMLFileReadError()
				{
				}

			public ECXMLFileReadError(string filename) : base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("ECXMLFileReadMessage"), filename))
				{
				}
			public ECXMLFileReadError(string filename, Exception innerException) :
			base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("ECXMLFileReadMessage"), filename), innerException)
				{
				}

			protected ECXMLFileReadError(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
				{
				}

			}

		/// <summary>
		/// The one string is a namespace URI, inserted as argument 0 of the header error template.
		/// </summary>
		[Serializable]
		public class ECXMLHeaderError : ECObjectsException
			{
			public ECXMLHeaderError()
				{
				}

			public ECXMLHeaderError(string namespaceURI) : 
			base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("ECXMLHeaderErrorMessage"), namespaceURI))
				{
				}
			public ECXMLHeaderError(string namespaceURI, Exception innerException) :
				base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("ECXMLHeaderErrorMessage"), namespaceURI), innerException)
				{
				}

			protected ECXMLHeaderError(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
				{
				}
			}

        /// <summary>
        /// Both non-default public overloads translate errorKey through GetLocalizedString, so
        /// callers pass a key, never display text.
        /// </summary>
        [Serializable]
        public class InvalidCustomAttribute : ECObjectsException
            {
            public InvalidCustomAttribute()
                {
                }
            public InvalidCustomAttribute(string errorKey) : base(ECObjects.GetLocalizedString(errorKey))
                {
                }
            public InvalidCustomAttribute(string errorKey, Exception innerException) : base(ECObjects.GetLocalizedString(errorKey), innerException)
                {
                }
            protected InvalidCustomAttribute(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
                {
                }

            }
        /// <summary>
        /// Every text-taking overload here treats its first string as a key. Trailing strings or
        /// objects become arguments to BuildLocalizedMessage, or, when there are no extra values,
        /// the key goes to GetLocalizedString.
        /// </summary>
        [Serializable]
        public class ArgumentError : ECObjectsException
            {
            /// <summary>
            /// argument and type are passed after the key in that order. The two-string overload
            /// below passes only argument.
            /// </summary>
            public ArgumentError(string errorKey, string argument, string type) : base(ECObjects.BuildLocalizedMessage(errorKey, argument, type))
                {
                }
            public ArgumentError(string errorKey, string argument, string type, Exception innerException): 
                    base(ECObjects.BuildLocalizedMessage(errorKey, argument, type), innerException)
                {
                }
            public ArgumentError(string errorKey, string argument) : base(ECObjects.BuildLocalizedMessage(errorKey, argument))
                {
                }
            public ArgumentError(string errorKey, string argument, Exception innerException) :
                base(ECObjects.BuildLocalizedMessage(errorKey, argument), innerException)
                {
                }

            public ArgumentError() : base()
            	{
            	}

            public ArgumentError(string errorKey) : base(ECObjects.GetLocalizedString(errorKey))
            	{
            	}
            public ArgumentError(string errorKey, Exception innerException) : base(ECObjects.GetLocalizedString(errorKey), innerException)
            	{
            	}

            protected ArgumentError(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
            	{
            	}

            /// <summary>
            /// C# prefers overloads that apply without expanding params, so ("k", "a"), ("k", "a",
            /// "t"), ("k", "a", ex) and ("k", ex) bind to the fixed overloads above. Only other
            /// shapes land here. For example, ("k", 3, ex) passes both 3 and ex as message
            /// arguments and sets no InnerException.
            /// </summary>
            public ArgumentError(string errorKey, params object[] args) : base(ECObjects.BuildLocalizedMessage(errorKey, args))
            	{
            	}
            }

        /// <summary>
        /// Messages pass through unchanged, with no localization lookup. Inside ECObjectsException
        /// the simple name BinaryReader resolves to this nested type.
        /// </summary>
        [Serializable]
        public class BinaryReader : ECObjectsException
            {
            public BinaryReader() { }

            public BinaryReader(string errorString)
                : base(errorString)
            {
            }

            public BinaryReader(string errorString, Exception innerException)
                : base(errorString, innerException)
            {
            }

            protected BinaryReader(SerializationInfo serializationInfo, StreamingContext streamingContext)
                : base(serializationInfo, streamingContext)
            {
            }
            }

        /// <summary>
        /// In the three-string overloads the last parameter, reason, is the key, and className and
        /// baseClassName follow it in that order. For example, ("Pipe", "Element", key) asks
        /// BuildLocalizedMessage for key with Pipe then Element.
        /// </summary>
        [Serializable]
        public class BaseClassUnacceptable : ECObjectsException
            {
            public BaseClassUnacceptable()
                {
                }
            public BaseClassUnacceptable(string message) : base(message)
                {
                }
            public BaseClassUnacceptable(string message, Exception innerException) : base(message, innerException)
                {
                }
            public BaseClassUnacceptable(string className, string baseClassName, string reason) : base(ECObjects.BuildLocalizedMessage(reason, className, baseClassName))
                {
                }
            public BaseClassUnacceptable(string className, string baseClassName, string reason, Exception innerException) :
                    base(ECObjects.BuildLocalizedMessage(reason, className, baseClassName), innerException)
                {
                }
            protected BaseClassUnacceptable(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
                {
                }
            }

        /// <summary>
        /// The reason is a key passed alone to BuildLocalizedMessage, with no values to fill in.
        /// </summary>
        [Serializable]
        public class DifferenceError : ECObjectsException
            {
            public DifferenceError()
                {
                }
            public DifferenceError(string reason) : base(ECObjects.BuildLocalizedMessage(reason))
                {
                }
            public DifferenceError(string reason, Exception innerException) :
                base(ECObjects.BuildLocalizedMessage(reason), innerException)
                {
                }
            protected DifferenceError(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
                {
                }
            }

        /// <summary>
        /// Built exactly like BaseClassUnacceptable: the trailing reason is the key, and the class
        /// name and base class name follow it as message values.
        /// </summary>
        [Serializable]
        public class NotDerivedClass : ECObjectsException
            {
            public NotDerivedClass()
                {
                }
            public NotDerivedClass(string message) : base(message)
                {
                }
            public NotDerivedClass(string message, Exception innerException) : base(message, innerException)
                {
                }
            public NotDerivedClass(string className, string baseClassName, string reason) : base(ECObjects.BuildLocalizedMessage(reason, className, baseClassName))
                {
                }
            public NotDerivedClass(string className, string baseClassName, string reason, Exception innerException) :
                    base(ECObjects.BuildLocalizedMessage(reason, className, baseClassName), innerException)
                {
                }
            protected NotDerivedClass(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
                {
                }
            }

        /// <summary>
        /// The templated overloads report the relationship class name, the constraint's Cardinality
        /// and the endpoint name as format arguments 0, 1 and 2.
        /// </summary>
        [Serializable]
        public class RelationshipCardinalityViolationException : ECObjectsException
            {
            public RelationshipCardinalityViolationException()
                {
                }
            public RelationshipCardinalityViolationException(string message) : base(message)
                {
                }
            public RelationshipCardinalityViolationException(string message, Exception innerException) : base(message, innerException)
                {
                }
            /// <summary>
            /// Cardinality is formatted by string.Format through its own ToString or IFormattable
            /// implementation. Enum.GetName returns the member name for a defined endpoint and null
            /// for an undefined numeric value, which string.Format renders as empty text. A null
            /// class or constraint throws NullReferenceException here.
            /// </summary>
            public RelationshipCardinalityViolationException(IECRelationshipClass relationshipClass, 
                                                            IECRelationshipConstraint relationshipConstraint,
                                                            RelationshipEndpoint endpoint)
                : base(
                string.Format(CultureInfo.CurrentCulture,
                                                            ECObjects.GetLocalizedString("RelationshipCardinalityViolationMessage"),
                                                            relationshipClass.Name,
                                                            relationshipConstraint.Cardinality,
                                                            Enum.GetName(typeof(RelationshipEndpoint), endpoint)))
                {
                }
            public RelationshipCardinalityViolationException(IECRelationshipClass relationshipClass, 
                                                            IECRelationshipConstraint relationshipConstraint,
                                                            RelationshipEndpoint endpoint,
                                                            Exception innerException) : base(
                                                                    string.Format(CultureInfo.CurrentCulture,
                                                            ECObjects.GetLocalizedString("RelationshipCardinalityViolationMessage"),
                                                            relationshipClass.Name,
                                                            relationshipConstraint.Cardinality,
                                                            Enum.GetName(typeof(RelationshipEndpoint), endpoint)),
                                                    innerException)
                {
                }

            protected RelationshipCardinalityViolationException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
                {
                }
            }

        /// <summary>
        /// The public string overloads treat message as a key. The single-string forms look it up
        /// directly, while the (message, name) forms pass the name to BuildLocalizedMessage.
        /// </summary>
        [Serializable]
        public class InvalidECNameException : ECObjectsException
            {
            public InvalidECNameException()
                {
                }
            public InvalidECNameException(string message) : base(ECObjects.GetLocalizedString(message))
                {
                }
            /// <summary>
            /// The internal overload below takes the Exception first so that its signature differs
            /// from this (string, Exception) one. That lets code in the assembly pass prebuilt text
            /// without it being looked up as a key.
            /// </summary>
            public InvalidECNameException(string message, Exception innerException) : base(ECObjects.GetLocalizedString(message), innerException)
                {
                }
            public InvalidECNameException(string message, string name) : base(ECObjects.BuildLocalizedMessage(message, name))
                {
                }
            public InvalidECNameException(string message, string name, Exception innerException) : base(ECObjects.BuildLocalizedMessage(message, name), innerException)
                {
                }
            /// <summary>
            /// Takes text that is already built and passes it on without localization.
            /// </summary>
            internal InvalidECNameException(Exception innerException, string builtMessage) : base(builtMessage, innerException)
                {
                }
            protected InvalidECNameException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
                {
                }
            }

        /// <summary>
        /// Derives from InvalidECNameException, so catching that type also catches this one. The
        /// one-string forms reach the base's key lookup, while the name-based forms build their
        /// text here from the two private keys and hand it to the base's internal prebuilt-message
        /// constructor.
        /// </summary>
        [Serializable]
        public class InvalidTypeNameException : InvalidECNameException
            {
            /// <summary>
            /// Message keys for an invalid type name on a class and on a property. Each is used
            /// only by the matching name-based constructor below.
            /// </summary>
            private const string InvalidType_OnClass = "InvalidTypeNameOnClass";
            private const string InvalidType_OnProperty = "InvalidTypeNameOnProperty";

            public InvalidTypeNameException() { }

            /// <summary>
            /// messageKey reaches InvalidECNameException(string), which translates it with
            /// GetLocalizedString, so the stored message is the lookup result.
            /// </summary>
            public InvalidTypeNameException(string messageKey) : base(messageKey) { }
            public InvalidTypeNameException(string messageKey, Exception innerException) : base(messageKey, innerException) { }

            /// <summary>
            /// The base receives text that is already built and uses it as the message as is.
            /// Note the order of arguments: the invalid name is {0} and the schema is {1}.
            /// </summary>
            public InvalidTypeNameException(string schemaName, string invalidName, Exception innerException) :
                    base(innerException, ECObjects.BuildLocalizedMessage(InvalidType_OnClass, invalidName, schemaName))
                {
                }
            /// <summary>
            /// For the property case the format arguments are schema, class, property and invalid
            /// name, in parameter order. The result is also used as the message as is.
            /// </summary>
            public InvalidTypeNameException(string schemaName, string className, string propertyName, string invalidName, Exception innerException) :
                    base(innerException, ECObjects.BuildLocalizedMessage(InvalidType_OnProperty, schemaName, className, propertyName, invalidName))
                {
                }

            protected InvalidTypeNameException(SerializationInfo info, StreamingContext context)
                : base(info, context) { }

            }

        /// <summary>
        /// The type name is inserted as argument 0 of the looked-up template, and a null name
        /// formats as empty text.
        /// </summary>
        [Serializable]
        public class UnrecognizedGeometryType : ECObjectsException
            {
            public UnrecognizedGeometryType() { }
            public UnrecognizedGeometryType(string typeName) : base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("UnrecognizedGeometryTypeExceptionMessage"), typeName)) { }
            public UnrecognizedGeometryType(string typeName, Exception innerException) : base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("UnrecognizedGeometryTypeExceptionMessage"), typeName), innerException) { }

            protected UnrecognizedGeometryType(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
                {
                }
            }

        /// <summary>
        /// Same single-value pattern as the other templated classes, with the property name as the
        /// only format argument.
        /// </summary>
        [Serializable]
        public class PropertyContainerMissing : ECObjectsException
            {
            public PropertyContainerMissing() { }
            public PropertyContainerMissing(string propertyName) :
                base (string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("PropertyContainerMissingExceptionMessage"), propertyName))
                { }

            public PropertyContainerMissing(string propertyName, Exception innerException) :
                base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("PropertyContainerMissingExceptionMessage"), propertyName), innerException)
                { }

            protected PropertyContainerMissing(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
                {
                }
            }

        /// <summary>
        /// Only the class name goes into the message; no schema is passed to the template.
        /// </summary>
        [Serializable]
        public class DuplicateClassInSchema : ECObjectsException
            {
            public DuplicateClassInSchema() { }
            public DuplicateClassInSchema(string className) :
                base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("DuplicateClassInSchema"), className))
                { }

            public DuplicateClassInSchema(string className, Exception innerException) :
                base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("DuplicateClassInSchema"), className), innerException)
                { }

            protected DuplicateClassInSchema(SerializationInfo serializationInfo, StreamingContext streamingContext)
                : base(serializationInfo, streamingContext)
                {
                }
            }

        /// <summary>
        /// className is the only value placed into the looked-up text, and the inner-exception
        /// overload differs only by attaching the cause.
        /// </summary>
        [Serializable]
        public class RelationshipConstraintsMissing : ECObjectsException
            {
            public RelationshipConstraintsMissing() { }
            public RelationshipConstraintsMissing(string className) :
                base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("RelationshipConstraintsMissing"), className))
                { }

            public RelationshipConstraintsMissing(string className, Exception innerException) :
                base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("RelationshipConstraintsMissing"), className), innerException)
                { }

            protected RelationshipConstraintsMissing(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
                {
                }
            }
        }
    }
