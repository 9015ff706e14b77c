namespace Bentley.ECObjects.Units
    {
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;

    using Bentley.Exceptions;

    /// <summary>
    /// Thrown if <see cref="Bentley.ECObjects.Units.KindOfQuantityRegistry" /> is asked for a kind of quantity that
    /// it does not know about.
    /// </summary>
    [Serializable]
    public class KindOfQuantityDoesNotExistException : ProgrammerException
        {
        /// <summary>
        /// Each name may be null. Constructors that do not take it leave it unset.
        /// </summary>
        private string m_kindOfQuantityName;
        private string m_dimensionName;

        /// <summary>
        /// Creates a new kind of quantity does not exist exception
        /// </summary>
        public KindOfQuantityDoesNotExistException () : base()
            {
            }

        /// <summary>
        /// Creates a new kind of quantity does not exist exception for the specified kind of quantity
        /// </summary>
        /// <param name="kindOfQuantityName">the kind of quantity that was not found</param>
        public KindOfQuantityDoesNotExistException (string kindOfQuantityName)
            : base(string.Format(CultureInfo.CurrentCulture, LocalizableStrings.KindOfQuantityDoesNotExistExceptionMessage, kindOfQuantityName))
            {
            // The message includes only the kind of quantity name, formatted with the current
            // culture.
            m_kindOfQuantityName = kindOfQuantityName;
            }

        /// <summary>
        /// Creates a new kind of quantity does not exist exception for the specified kind of quantity and dimension
        /// </summary>
        /// <param name="kindOfQuantityName">the kind of quantity that was not found</param>
        /// <param name="dimensionName">the dimension containing the kind of quantity</param>
        public KindOfQuantityDoesNotExistException (string kindOfQuantityName, string dimensionName)
            : base(string.Format(CultureInfo.CurrentCulture, LocalizableStrings.KindOfQuantityDoesNotExistExceptionMessage, kindOfQuantityName))
            {
            m_kindOfQuantityName = kindOfQuantityName;
            // The dimension name is kept for DimensionName but does not appear in the message
            // text.
            m_dimensionName = dimensionName;
            }

        /// <summary>
        /// Creates a new kind of quantity does not exist exception with an inner exception.
        /// </summary>
        /// <paran name="kindOfQuantityName">the kind of quantity that was not found</paran>
        /// <param name="innerException">the inner exception</param>
        public KindOfQuantityDoesNotExistException (string kindOfQuantityName, Exception innerException)
            : base(string.Format(CultureInfo.CurrentCulture, LocalizableStrings.KindOfQuantityDoesNotExistExceptionMessage, kindOfQuantityName), innerException)
            {
            // Leaves DimensionName null. Only the cause is added.
            m_kindOfQuantityName = kindOfQuantityName;
            }

        /// <summary>
        /// Creates a new kind of quantity does not exist exception with an inner exception.
        /// </summary>
        /// <paran name="kindOfQuantityName">the kind of quantity that was not found</paran>
        /// <param name="dimensionName">the dimension containing the kind of quantity</param>
        /// <param name="innerException">the inner exception</param>
        public KindOfQuantityDoesNotExistException (string kindOfQuantityName, string dimensionName, Exception innerException)
            : base(string.Format(CultureInfo.CurrentCulture, LocalizableStrings.KindOfQuantityDoesNotExistExceptionMessage, kindOfQuantityName), innerException)
            {
            m_kindOfQuantityName = kindOfQuantityName;
            // The dimension name again stays out of the message. It is kept alongside the inner
            // exception.
            m_dimensionName = dimensionName;
            }

        /// <summary>
        /// Creates a new kind of quantity does not exist exception from serialized data.
        /// </summary>
        /// <param name="serializationInfo">the serialization info</param>
        /// <param name="streamingContext">the streaming context</param>
        protected KindOfQuantityDoesNotExistException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
            {
            // Read the field I introduced
            m_kindOfQuantityName = serializationInfo.GetValue("KindOfQuantityName", typeof(string)) as String;
            // Both keys must match those written in GetObjectData. A null value stored there reads
            // back as null through the "as" cast.
            m_dimensionName = serializationInfo.GetValue("DimensionName", typeof(string)) as String;
            }

        /// <summary>
        /// Gets the object data for serializing a KindOfQuantityDoesNotExistException
        /// </summary>
        /// <param name="info">the serialization info</param>
        /// <param name="context">the streaming context</param>
        public override void GetObjectData (SerializationInfo info, StreamingContext context)
            {
            // Use the AddValue method to specify serialized values.
            info.AddValue("KindOfQuantityName", KindOfQuantityName);
            // Adding a null DimensionName is allowed, so exceptions built without a dimension
            // still serialize.
            info.AddValue("DimensionName", DimensionName);

            // finally let the base object save what it needs to store and restore its state
            base.GetObjectData (info, context);
            }

        /// <summary>
        /// Gets the KindOfQuantity that does not exist.
        /// </summary>
        public string KindOfQuantityName
            {
            // Restored from the "KindOfQuantityName" entry when deserialized.
            get { return m_kindOfQuantityName; }
            }

        /// <summary>
        /// Gets the dimension that contains the KindOfQuantity or null if non was specified.
        /// </summary>
        public string DimensionName
            {
            // Null unless one of the constructors taking a dimension name was used.
            get { return m_dimensionName; }
            }
        }
    }
