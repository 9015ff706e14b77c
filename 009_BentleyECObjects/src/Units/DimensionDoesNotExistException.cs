namespace Bentley.ECObjects.Units
    {
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;

    using Bentley.Exceptions;

    /// <summary>
    /// Thrown if <see cref="Bentley.ECObjects.Units.DimensionRegistry" /> is asked for a dimension that
    /// it does not know about.
    /// </summary>
    [Serializable]
    public class DimensionDoesNotExistException : ProgrammerException
        {
        /// <summary>
        /// Null when built with the parameterless constructor.
        /// </summary>
        private string m_dimensionName;

        /// <summary>
        /// Creates a new dimension does not exist exception.
        /// </summary>
        public DimensionDoesNotExistException() : base()
            {
            }

        /// <summary>
        /// Creates a new dimension does not exist exception for the specified dimension
        /// </summary>
        /// <param name="dimensionName">the dimension that was not found</param>
        public DimensionDoesNotExistException(string dimensionName)
            : base(string.Format(CultureInfo.CurrentCulture, LocalizableStrings.DimensionDoesNotExistExceptionMessage, dimensionName))
            {
            // The message is formatted with the current culture, so its text varies by locale.
            // DimensionName keeps the raw name for callers.
            m_dimensionName = dimensionName;
            }

        /// <summary>
        /// Creates a new dimension does not exist exception with an inner exception.
        /// </summary>
        /// <paran name="dimensionName">the dimension that was not found</paran>
        /// <param name="innerException">the inner exception</param>
        public DimensionDoesNotExistException(string dimensionName, Exception innerException)
            : base(string.Format(CultureInfo.CurrentCulture, LocalizableStrings.DimensionDoesNotExistExceptionMessage, dimensionName), innerException)
            {
            // Same as the single-argument form, with the cause kept as InnerException.
            m_dimensionName = dimensionName;
            }

        /// <summary>
        /// Creates a new dimension does not exist exception from serialized data.
        /// </summary>
        /// <param name="serializationInfo">the serialization info</param>
        /// <param name="streamingContext">the streaming context</param>
        protected DimensionDoesNotExistException(SerializationInfo serializationInfo, StreamingContext streamingContext) 
            : base(serializationInfo, streamingContext)
            {
            // Read the field I introduced
            m_dimensionName = serializationInfo.GetValue("DimensionName", typeof(string)) as String;
            }

        /// <summary>
        /// Gets the object data for serializing 
        /// </summary>
        /// <param name="info">the serialization info</param>
        /// <param name="context">the streaming context</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
            {
            // Use the AddValue method to specify serialized values.
            info.AddValue("DimensionName", DimensionName);

            // finally let the base object save what it needs to store and restore its state
            base.GetObjectData(info, context);
            }
  
        /// <summary>
        /// Gets the dimension name.
        /// </summary>
        public string DimensionName
            {
            // Restored from the "DimensionName" entry on deserialization. That key must match the
            // one written in GetObjectData.
            get { return m_dimensionName; }
            }
 
        }
    }
