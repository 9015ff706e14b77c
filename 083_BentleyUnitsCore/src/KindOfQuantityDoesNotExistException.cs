/*
 * Exception raised when a kind of quantity cannot be found. It carries the missing kind name and,
 * optionally, the dimension it was sought in. Each message-building constructor asks TextManager
 * for the "KindOfQuantityDoesNotExistExceptionMessage" text with the kind name as its single
 * argument. The dimension name therefore never appears in Message and can only be read through
 * DimensionName. Both names are written to and restored from serialization data under fixed keys.
 */
using System;
using System.Runtime.Serialization;
using Bentley.Exceptions;

namespace Bentley.Units.Core
{
    [Serializable]
    public class KindOfQuantityDoesNotExistException : ProgrammerException
    {
        /// <summary>
        /// Leaves both names and the message to their defaults; both name properties return null.
        /// </summary>
        public KindOfQuantityDoesNotExistException() 
        {
        }

        public KindOfQuantityDoesNotExistException(string kindOfQuantityName)
            : base(TextManager.Current.BuildLocalizedMessage("KindOfQuantityDoesNotExistExceptionMessage", new[] {kindOfQuantityName }))
        {
            m_kindOfQuantityName = kindOfQuantityName;
        }

        /// <summary>
        /// The dimension name is kept only for callers to read; the message is identical to the one
        /// from the name-only overload.
        /// </summary>
        public KindOfQuantityDoesNotExistException(string kindOfQuantityName, string dimensionName)
            : base(TextManager.Current.BuildLocalizedMessage("KindOfQuantityDoesNotExistExceptionMessage", new[] { kindOfQuantityName }))
        {
            m_kindOfQuantityName = kindOfQuantityName;
            m_dimensionName = dimensionName;
        }

        /// <summary>
        /// Wraps a cause; DimensionName stays null in this overload.
        /// </summary>
        public KindOfQuantityDoesNotExistException(string kindOfQuantityName, Exception innerException)
            : base(
                TextManager.Current.BuildLocalizedMessage("KindOfQuantityDoesNotExistExceptionMessage",
                                                          new[] { kindOfQuantityName }), innerException)
        {
            m_kindOfQuantityName = kindOfQuantityName;
        }

        public KindOfQuantityDoesNotExistException(string kindOfQuantityName, string dimensionName, Exception innerException)
            : base(TextManager.Current.BuildLocalizedMessage("KindOfQuantityDoesNotExistExceptionMessage", new[] { kindOfQuantityName }), innerException)
        {
            m_kindOfQuantityName = kindOfQuantityName;
            m_dimensionName = dimensionName;
        }

        /// <summary>
        /// Reads both keys unconditionally; GetObjectData writes both of them, storing null for a
        /// name that was never set.
        /// </summary>
        protected KindOfQuantityDoesNotExistException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
            m_kindOfQuantityName = (String)serializationInfo.GetValue("KindOfQuantityName", typeof(string));
            m_dimensionName = (String)serializationInfo.GetValue("DimensionName", typeof(string));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("KindOfQuantityName", KindOfQuantityName);
            info.AddValue("DimensionName", DimensionName);
            base.GetObjectData(info, context);
        }

        public string KindOfQuantityName
        {
            get { return m_kindOfQuantityName; }
        }

        public string DimensionName
        {
            get { return m_dimensionName; }
        }

        private string m_kindOfQuantityName;
        private string m_dimensionName;
    }
}
