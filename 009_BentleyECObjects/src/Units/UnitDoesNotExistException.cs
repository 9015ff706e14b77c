using System;
using System.Globalization;
using System.Runtime.Serialization;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Units
    {
    /// <summary>
    /// Thrown when attempting to access a unit that does not exist
    /// </summary>
    [Serializable]
    public class UnitDoesNotExistException : ProgrammerException
        {
        private string m_unitName;
        /// <summary>
        /// Stays null unless a constructor taking dimensionName is used. The message never includes
        /// it; callers can read it only through DimensionName.
        /// </summary>
        private string m_dimensionName;

        /// <summary>
        /// Constructor
        /// </summary>
        public UnitDoesNotExistException ()
            {
            }

        /// <summary>
        /// Constructor
        /// </summary>
        public UnitDoesNotExistException (string unitName) : base (string.Format (CultureInfo.CurrentCulture, LocalizableStrings.UnitDoesNotExistExceptionMessage, unitName))
            {
            // The formatted message uses only the unit name, whichever constructor is called.
            m_unitName = unitName;
            }

        /// <summary>
        /// Constructor
        /// </summary>
        public UnitDoesNotExistException (string unitName, string dimensionName) : base (string.Format (CultureInfo.CurrentCulture, LocalizableStrings.UnitDoesNotExistExceptionMessage, unitName))
            {
            m_unitName = unitName;
            m_dimensionName = dimensionName;
            }

        /// <summary>
        /// Constructor
        /// </summary>
        public UnitDoesNotExistException (string unitName, Exception innerException) : base (string.Format (CultureInfo.CurrentCulture, LocalizableStrings.UnitDoesNotExistExceptionMessage, unitName), innerException)
            {
            m_unitName = unitName;
            }

        /// <summary>
        /// Constructor
        /// </summary>
        public UnitDoesNotExistException (string unitName, string dimensionName, Exception innerException) : base (string.Format (CultureInfo.CurrentCulture, LocalizableStrings.UnitDoesNotExistExceptionMessage, unitName), innerException)
            {
            m_unitName = unitName;
            m_dimensionName = dimensionName;
            }

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        protected UnitDoesNotExistException (SerializationInfo serializationInfo, StreamingContext streamingContext) : base (serializationInfo, streamingContext)
            {
            // These keys must match the ones written in GetObjectData exactly.
            // SerializationInfo.GetValue throws if a key is missing, so renaming one side breaks
            // deserialization.
            m_unitName = (string) serializationInfo.GetValue ("UnitName", typeof (string));
            m_dimensionName = (string) serializationInfo.GetValue ("DimensionName", typeof (string));
            }

        /// <summary>
        /// Set the SerializationInfo with dimension information
        /// </summary>
        public override void GetObjectData (SerializationInfo info, StreamingContext context)
            {
            // Null names are stored as null and come back as null through the serialization
            // constructor.
            info.AddValue ("UnitName", this.UnitName);
            info.AddValue ("DimensionName", this.DimensionName);
            base.GetObjectData (info, context); // base class will set the other properties.
            }

        /// <summary>
        /// Gets the name of the unit.
        /// </summary>
        /// <value>Returns the name of the unit.</value>
        public string UnitName
            {
            get { return m_unitName; }
            }

        /// <summary>
        /// Gets the name of the dimension.
        /// </summary>
        /// <value>Returns the name of the dimension.</value>
        public string DimensionName
            {
            get { return m_dimensionName; }
            }
        }
    }
