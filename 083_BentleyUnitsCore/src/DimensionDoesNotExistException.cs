/*
 * Exception raised when a dimension name cannot be resolved. It carries the missing name and a
 * message that TextManager builds from the "DimensionDoesNotExistExceptionMessage" key, with the
 * name as its only argument. The name survives serialization under the "DimensionName" entry,
 * written in GetObjectData and read back by the protected constructor.
 */
using System;
using System.Runtime.Serialization;

using Bentley.Exceptions;

namespace Bentley.Units.Core
{
    [Serializable]
    public class DimensionDoesNotExistException : ProgrammerException
    {
        /// <summary>
        /// Leaves DimensionName null and the message to the base class.
        /// </summary>
        public DimensionDoesNotExistException()
        {
        }

        public DimensionDoesNotExistException(string dimensionName)
            : base(TextManager.Current.BuildLocalizedMessage("DimensionDoesNotExistExceptionMessage", new[] { dimensionName }))
        {
            m_dimensionName = dimensionName;
        }

        public DimensionDoesNotExistException(string dimensionName, Exception innerException)
            : base(
                TextManager.Current.BuildLocalizedMessage("DimensionDoesNotExistExceptionMessage",
                                                          new[] { dimensionName }), innerException)
        {
            m_dimensionName = dimensionName;
        }

        protected DimensionDoesNotExistException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
            m_dimensionName = (String)serializationInfo.GetValue("DimensionName", typeof(string));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Added before the base data; this key must match the one read in the serialization
            // constructor.
            info.AddValue("DimensionName", DimensionName);
            base.GetObjectData(info, context);
        }

        public string DimensionName
        {
            get { return m_dimensionName; }
        }

        private string m_dimensionName;
    }
}
