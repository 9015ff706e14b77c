using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;

namespace Bentley.ECObjects.Transformation
{
    /// <summary>
    /// Records one failed copy of a single property value from a source record to a target record.
    /// Every field is a plain string except the property map and the exception, so the record can
    /// be shown, keyed and serialized without the instances it came from.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Source:{SourceSchemaFullName}:{SourceClassName}.{SourcePropertyAccessor} - {SourcePropertyTypeName}  SourceValue: {SourcePropertyValue}       Target:{TargetSchemaFullName}:{TargetClassName}.{TargetPropertyAccessor} - {TargetPropertyTypeName}   -   {FailureMessage}")]
    public class PropertyTransformationFailureInfo : ISerializable
    {
        //Serialization parameters;
        private const string s_failureExceptionName = "FailureException";
        /// <summary>
        /// These names are the keys written by GetObjectData and read back by the serialization
        /// constructor. Renaming one breaks reading data serialized under the old key.
        /// </summary>
        private const string s_failureMessageName = "FailureMessage";
        private const string s_sourceInstanceIdFieldName = "SourceInstanceId";
        private const string s_sourceSchemaFieldName = "SourceSchemaFullName";
        private const string s_sourceClassFieldName = "SourceClassName";
        private const string s_sourcePropertyFieldName = "SourcePropertyAccessor";
        private const string s_sourcePropertyTypeFieldName = "SourcePropertyTypeName";
        private const string s_sourcePropertyValueFieldName = "SourcePropertyValue";
        private const string s_targetInstanceIdFieldName = "TargetInstanceId";
        private const string s_targetSchemaFieldName = "TargetSchemaFullName";
        private const string s_targetClassFieldName = "TargetClassName";
        private const string s_targetPropertyFieldName = "TargetPropertyAccessor";
        private const string s_targetPropertyTypeFieldName = "TargetPropertyTypeName";
        private const string s_targetPropertyValueFieldName = "TargetPropertyValue";

        //****************************************************************************
        // Lifetime
        //****************************************************************************
        private PropertyMap m_propMap;
        /// <summary>
        /// Only the exception and the strings are serialized. The property map is not written, so
        /// it is null on any deserialized copy.
        /// </summary>
        private Exception m_propertyTransformationFailureException;
        private string m_propertyTransformationFailureMessage;
        private string m_sourceInstanceId;
        private string m_sourceSchemaFullName;
        private string m_sourceClassName;
        private string m_sourcePropertyAccessor;
        private string m_sourcePropertyTypeName;
        private string m_sourcePropertyValue;
        private string m_targetInstanceId;
        private string m_targetSchemaFullName;
        private string m_targetClassName;
        private string m_targetPropertyAccessor;
        private string m_targetPropertyTypeName;
        private string m_targetPropertyValue;

        /// <summary>
        /// Leaves every field null. GetFailureKey and BuildPropertyFailureMessage still work, and
        /// the null fields format as empty text.
        /// </summary>
        public PropertyTransformationFailureInfo()
        {
        }

        /// <summary>
        /// Delegates with a null property map. It is for failures that have no map to point at.
        /// </summary>
        public PropertyTransformationFailureInfo(string failureMessage, 
            string sourceInstanceId, 
            string sourceSchemaFullName, 
            string sourceClassName, 
            string sourcePropertyAccessor, 
            string sourcePropertyTypeName, 
            string sourcePropertyValue,
            string targetInstanceId, 
            string targetSchemaFullName, 
            string targetClassName, 
            string targetPropertyAccessor, 
            string targetPropertyTypeName, 
            string targetPropertyValue,
            Exception failureException) :

            this (null, failureMessage, sourceInstanceId, sourceSchemaFullName, sourceClassName, sourcePropertyAccessor, sourcePropertyTypeName, sourcePropertyValue,
                 targetInstanceId, targetSchemaFullName, targetClassName, targetPropertyAccessor, targetPropertyTypeName, targetPropertyValue, failureException)
        {
        }

        public PropertyTransformationFailureInfo(PropertyMap propMap, 
            string failureMessage, 
            string sourceInstanceId, 
            string sourceSchemaFullName, 
            string sourceClassName, 
            string sourcePropertyAccessor, 
            string sourcePropertyTypeName, 
            string sourcePropertyValue,
            string targetInstanceId, 
            string targetSchemaFullName, 
            string targetClassName, 
            string targetPropertyAccessor, 
            string targetPropertyTypeName, 
            string targetPropertyValue,
            Exception failureException)
        {
            // Every value is stored as given, with no null checks. Any field, including the
            // failure message, may be null.
            m_propMap = propMap;
            FailureMessage = failureMessage;
            FailureException = failureException;
            SourceInstanceId = sourceInstanceId;
            SourceSchemaFullName = sourceSchemaFullName;
            SourceClassName = sourceClassName;
            SourcePropertyAccessor = sourcePropertyAccessor;
            SourcePropertyTypeName = sourcePropertyTypeName;
            SourcePropertyValue = sourcePropertyValue;
            TargetInstanceId = targetInstanceId;
            TargetSchemaFullName = targetSchemaFullName;
            TargetClassName = targetClassName;
            TargetPropertyAccessor = targetPropertyAccessor;
            TargetPropertyTypeName = targetPropertyTypeName;
            TargetPropertyValue = targetPropertyValue;
        }

        //****************************************************************************
        // Public Properties
        //****************************************************************************
        public string SourceInstanceId
        {
            get { return m_sourceInstanceId; }
            set { m_sourceInstanceId = value; }
        }

        public string SourceSchemaFullName
        {
            get { return m_sourceSchemaFullName; }
            set { m_sourceSchemaFullName = value; }
        }

        public string SourceClassName
        {
            get { return m_sourceClassName; }
            set { m_sourceClassName = value; }
        }

        public string SourcePropertyAccessor
        {
            get { return m_sourcePropertyAccessor; }
            set { m_sourcePropertyAccessor = value; }
        }

        public string SourcePropertyTypeName
        {
            get { return m_sourcePropertyTypeName; }
            set { m_sourcePropertyTypeName = value; }
        }

        public string SourcePropertyValue
        {
            get { return m_sourcePropertyValue; }
            set { m_sourcePropertyValue = value; }
        }


        public string TargetInstanceId
        {
            get { return m_targetInstanceId; }
            set { m_targetInstanceId = value; }
        }

        public string TargetSchemaFullName
        {
            get { return m_targetSchemaFullName; }
            set { m_targetSchemaFullName = value; }
        }

        public string TargetClassName
        {
            get { return m_targetClassName; }
            set { m_targetClassName = value; }
        }

        public string TargetPropertyAccessor
        {
            get { return m_targetPropertyAccessor; }
            set { m_targetPropertyAccessor = value; }
        }

        public string TargetPropertyTypeName
        {
            get { return m_targetPropertyTypeName; }
            set { m_targetPropertyTypeName = value; }
        }

        public string TargetPropertyValue
        {
            get { return m_targetPropertyValue; }
            set { m_targetPropertyValue = value; }
        }

        /***************************************************************************
        * The property map involved in the failure, if any.
        * 
        * @bsiproperty
        ***************************************************************************/
        public PropertyMap PropertyMap
        {
            get { return m_propMap; }
            internal set { m_propMap = value; }
        }

        /***************************************************************************
        * The failure message logged with the failure.
        * 
        * @bsiproperty
        ***************************************************************************/
        public string FailureMessage
        {
            get { return m_propertyTransformationFailureMessage; }
            internal set { m_propertyTransformationFailureMessage = value; }
        }
        
        /***************************************************************************
        * An indicator of whether a failure occurred because an exception was encountered.
        * 
        * @bsiproperty
        ***************************************************************************/
        public bool ExceptionThrown
        {
            // The failure counts as exception-driven exactly when FailureException is non-null.
            // There is no separate flag to keep in step.
            get { return (null == FailureException) ? false : true;  }
        }

        /***************************************************************************
        * The exception causing the failure, if one occurred.
        * 
        * @bsiproperty
        ***************************************************************************/
        public Exception FailureException
        {
            get { return m_propertyTransformationFailureException; }
            internal set { m_propertyTransformationFailureException = value; }
        }

        /***************************************************************************
        * A key used to pair two or more occurrences of the failure.
        ***************************************************************************/
        public string GetFailureKey
        {
            get 
            {
            
                // The key leaves out instance ids, values and messages. Two failures on the same
                // source and target properties with the same exception type therefore share a key.
                // For example, "S.01.00:Pipe.Dia->T.02.00:Tube.Size-FormatException". When there
                // is no exception the key ends in a bare "-".
                return String.Format(CultureInfo.InvariantCulture, 
                    "{0}:{1}.{2}->{3}:{4}.{5}-{6}",
                    SourceSchemaFullName,
                    SourceClassName,
                    SourcePropertyAccessor,
                    TargetSchemaFullName,
                    TargetClassName,
                    TargetPropertyAccessor,
                    FailureException == null? "" : FailureException.GetType().Name);
            }
        }        

        /***************************************************************************
        * The failure message, including specific details.
        * @param   includeExceptionMessage    Indicates whether the message for
        *          the failure's exception, if present, should be
        *          included in the message.
        * @bsimethod
        ***************************************************************************/
        public string BuildPropertyFailureMessage(bool includeExceptionMessage, bool includeExceptionStacks)
        {
            // The invariant culture is not used here, because this text is meant for users and
            // uses a localized format string.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(FailureMessage);
            // The localized format string must accept positional arguments 0 to 11 in this order:
            // the six source fields, then the six target fields. Reordering the arguments silently
            // swaps the text.
            sb.AppendFormat(CultureInfo.CurrentCulture,
                            ECObjects.GetLocalizedString("Transformation_PropertyCopyFailure"),
                            SourcePropertyValue,
                            SourceInstanceId,
                            SourceSchemaFullName,
                            SourceClassName,
                            SourcePropertyAccessor,
                            SourcePropertyTypeName,
                            TargetPropertyValue,
                            TargetInstanceId,
                            TargetSchemaFullName,
                            TargetClassName,
                            TargetPropertyAccessor,
                            TargetPropertyTypeName);


            // Ends the formatted line so that any exception text starts on its own line.
            sb.AppendLine("");
            // Exception text is added only when the caller asks for it and an exception was
            // recorded. The stack flag has no effect unless includeExceptionMessage is true.
            if (includeExceptionMessage && this.ExceptionThrown)
            {
                AddExceptionMessage(sb, FailureException, includeExceptionStacks);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Walks the InnerException chain from the outer exception inward, writing one message per
        /// level and, if requested, its stack trace. The chain is followed until an InnerException
        /// is null.
        /// </summary>
        private void AddExceptionMessage(StringBuilder builder, Exception exception, bool includeExceptionStacks)
        {
            builder.AppendLine(exception.Message);
            if (includeExceptionStacks)
            {
                // StackTrace is null for an exception that was never thrown. AppendLine then
                // writes just a line break.
                builder.AppendLine(exception.StackTrace);
            }

            if (exception.InnerException != null)
            {
                AddExceptionMessage(builder, exception.InnerException, includeExceptionStacks);
            }
        }

        //****************************************************************************
        // Serialization Support
        //****************************************************************************

        protected PropertyTransformationFailureInfo(SerializationInfo serializationInfo, StreamingContext streamingContext)
        {
            // Reads back exactly the keys GetObjectData writes. A missing key makes GetValue
            // throw, so both lists must change together.
            m_propertyTransformationFailureException = (Exception)serializationInfo.GetValue(s_failureExceptionName, typeof(Exception));
            m_propertyTransformationFailureMessage = (string)serializationInfo.GetValue(s_failureMessageName, typeof(string));
            m_sourceInstanceId = (string)serializationInfo.GetValue(s_sourceInstanceIdFieldName, typeof(string));
            m_sourceSchemaFullName = (string)serializationInfo.GetValue(s_sourceSchemaFieldName, typeof(string));
            m_sourceClassName = (string)serializationInfo.GetValue(s_sourceClassFieldName, typeof(string));
            m_sourcePropertyAccessor = (string)serializationInfo.GetValue(s_sourcePropertyFieldName, typeof(string));
            m_sourcePropertyTypeName = (string)serializationInfo.GetValue(s_sourcePropertyTypeFieldName, typeof(string));
            m_sourcePropertyValue = (string)serializationInfo.GetValue(s_sourcePropertyValueFieldName, typeof(string));
            m_targetInstanceId = (string)serializationInfo.GetValue(s_targetInstanceIdFieldName, typeof(string));
            m_targetSchemaFullName = (string)serializationInfo.GetValue(s_targetSchemaFieldName, typeof(string));
            m_targetClassName = (string)serializationInfo.GetValue(s_targetClassFieldName, typeof(string));
            m_targetPropertyAccessor = (string)serializationInfo.GetValue(s_targetPropertyFieldName, typeof(string));
            m_targetPropertyTypeName = (string)serializationInfo.GetValue(s_targetPropertyTypeFieldName, typeof(string));
            m_targetPropertyValue = (string)serializationInfo.GetValue(s_targetPropertyValueFieldName, typeof(string));
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.NoFlags | SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The exception is serialized with the record, so its type must itself be
            // serializable.
            info.AddValue(s_failureExceptionName, m_propertyTransformationFailureException);
            info.AddValue(s_failureMessageName, m_propertyTransformationFailureMessage);
            info.AddValue(s_sourceInstanceIdFieldName, m_sourceInstanceId);
            info.AddValue(s_sourceSchemaFieldName, m_sourceSchemaFullName);
            info.AddValue(s_sourceClassFieldName, m_sourceClassName);
            info.AddValue(s_sourcePropertyFieldName, m_sourcePropertyAccessor);
            info.AddValue(s_sourcePropertyTypeFieldName, m_sourcePropertyTypeName);
            info.AddValue(s_sourcePropertyValueFieldName, m_sourcePropertyValue);
            info.AddValue(s_targetInstanceIdFieldName, m_targetInstanceId);
            info.AddValue(s_targetSchemaFieldName, m_targetSchemaFullName);
            info.AddValue(s_targetClassFieldName, m_targetClassName);
            info.AddValue(s_targetPropertyFieldName, m_targetPropertyAccessor);
            info.AddValue(s_targetPropertyTypeFieldName, m_targetPropertyTypeName);
            info.AddValue(s_targetPropertyValueFieldName, m_targetPropertyValue);
        }

    }
}
