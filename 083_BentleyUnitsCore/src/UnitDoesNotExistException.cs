/*
 * Exception raised when a unit cannot be found. It holds the missing unit name and, when given,
 * the name of the dimension that was searched. The message comes from TextManager's
 * "UnitDoesNotExistExceptionMessage" text with only the unit name as its argument, so the
 * dimension name is exposed only through DimensionName. Serialization stores both names under
 * "UnitName" and "DimensionName".
 */
using System;
using System.Runtime.Serialization;

using Bentley.Exceptions;

namespace Bentley.Units.Core
{
    [Serializable]
    public class UnitDoesNotExistException : ProgrammerException
    {
        /// <summary>
        /// Leaves UnitName and DimensionName null.
        /// </summary>
        public UnitDoesNotExistException()
        {
        }

        public UnitDoesNotExistException(string unitName)
            : base(TextManager.Current.BuildLocalizedMessage("UnitDoesNotExistExceptionMessage", new[] { unitName }))
        {
            m_unitName = unitName;
        }

        /// <summary>
        /// The dimension name is stored for callers but does not change the message.
        /// </summary>
        public UnitDoesNotExistException(string unitName, string dimensionName)
            : base(TextManager.Current.BuildLocalizedMessage("UnitDoesNotExistExceptionMessage", new[] { unitName }))
        {
            m_unitName = unitName;
            m_dimensionName = dimensionName;
        }

        /// <summary>
        /// Wraps a cause; DimensionName stays null in this overload.
        /// </summary>
        public UnitDoesNotExistException(string unitName, Exception innerException)
            : base(
                TextManager.Current.BuildLocalizedMessage("UnitDoesNotExistExceptionMessage",
                                                          new[] { unitName }), innerException)
        {
            m_unitName = unitName;
        }

        public UnitDoesNotExistException(string unitName, string dimensionName, Exception innerException)
            : base(TextManager.Current.BuildLocalizedMessage("UnitDoesNotExistExceptionMessage", new[] { unitName }),
                   innerException)
        {
            m_unitName = unitName;
            m_dimensionName = dimensionName;
        }

        protected UnitDoesNotExistException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
            m_unitName = (String)serializationInfo.GetValue("UnitName", typeof(string));
            m_dimensionName = (String)serializationInfo.GetValue("DimensionName", typeof(string));
        }

        /// <summary>
        /// Writes both entries even when they are null, so that the serialization constructor,
        /// which reads both, finds them. The base data is added last.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("UnitName", UnitName);
            info.AddValue("DimensionName", DimensionName);
            base.GetObjectData(info, context);
        }

        public string UnitName
        {
            get { return m_unitName; }
        }

        public string DimensionName
        {
            get { return m_dimensionName; }
        }

        private string m_unitName;
        private string m_dimensionName;
    }
}
