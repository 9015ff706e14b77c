using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;
using System.Globalization;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// Used to communicate information about a failure during property serialization/deserialization.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Source:{SourceSchemaFullName}:{SourceClassName}.{SourcePropertyAccessor} - {SourcePropertyTypeName}  SourceValue: {SourcePropertyValue}       Target:{TargetSchemaFullName}:{TargetClassName}.{TargetPropertyAccessor} - {TargetPropertyTypeName}   -   {FailureMessage}")]
    public class PropertyTransformationFailureInfo : ISerializable
        {
        /// <summary>
        /// These names are the keys in the serialized form; renaming any of them breaks reading of
        /// data saved with the old name.
        /// </summary>
        private const string s_failureExceptionName = "FailureException";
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

        /// <summary>
        /// The property map is not written by GetObjectData, so it is null after deserialization.
        /// </summary>
        private PropertyMap m_propMap;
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

        ///<summary>
        /// Public constructor for default instances of this class.
        ///</summary>
        public PropertyTransformationFailureInfo ()
            {
            }

        /// <summary>
        /// Public constructor for non-default instances not based on a PropertyMap.
        /// </summary>
        public PropertyTransformationFailureInfo (string failureMessage,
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
            : this (null, failureMessage, sourceInstanceId, sourceSchemaFullName, sourceClassName,
            sourcePropertyAccessor, sourcePropertyTypeName, sourcePropertyValue, targetInstanceId,
            targetSchemaFullName, targetClassName, targetPropertyAccessor, targetPropertyTypeName,
            targetPropertyValue, failureException)
            {
            }

        /// <summary>
        /// Public constructor for non-default instances based on a PropertyMap.
        /// </summary>
        public PropertyTransformationFailureInfo (PropertyMap propMap,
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
            // Fields are set through the properties so that the internal setters are used
            // consistently; all values may be null.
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

        #region Properties
        ///<summary>
        /// Gets/Sets the instance ID of the source object at the time of the failure.
        ///</summary>
        public string SourceInstanceId
            {
            get { return m_sourceInstanceId; }
            set { m_sourceInstanceId = value; }
            }

        ///<summary>
        /// Gets/Sets the Full name of the source ECSchema at the time of the failure.
        ///</summary>
        public string SourceSchemaFullName
            {
            get { return m_sourceSchemaFullName; }
            set { m_sourceSchemaFullName = value; }
            }

        ///<summary>
        /// Gets/Sets the name of the source ECClass at the time of the failure.
        ///</summary>
        public string SourceClassName
            {
            get { return m_sourceClassName; }
            set { m_sourceClassName = value; }
            }

        ///<summary>
        /// Gets/Sets the property name of the source ECProperty at the time of the failure.
        ///</summary>
        public string SourcePropertyAccessor
            {
            get { return m_sourcePropertyAccessor; }
            set { m_sourcePropertyAccessor = value; }
            }

        ///<summary>
        /// Gets/Sets the type name of the source ECProperty at the time of the failure.
        ///</summary>
        public string SourcePropertyTypeName
            {
            get { return m_sourcePropertyTypeName; }
            set { m_sourcePropertyTypeName = value; }
            }

        ///<summary>
        /// Gets/Sets the value of the source ECProperty when the failure occurred.
        ///</summary>
        public string SourcePropertyValue
            {
            get { return m_sourcePropertyValue; }
            set { m_sourcePropertyValue = value; }
            }

        ///<summary>
        /// Gets/Sets the instance ID of the target object when the failure occurred.
        ///</summary>
        public string TargetInstanceId
            {
            get { return m_targetInstanceId; }
            set { m_targetInstanceId = value; }
            }

        ///<summary>
        /// Gets/Sets the schema full name of the target object when the failure occurred.
        ///</summary>
        public string TargetSchemaFullName
            {
            get { return m_targetSchemaFullName; }
            set { m_targetSchemaFullName = value; }
            }

        ///<summary>
        /// Gets/Sets the class name of the target object when the failure occurred.
        ///</summary>
        public string TargetClassName
            {
            get { return m_targetClassName; }
            set { m_targetClassName = value; }
            }

        ///<summary>
        /// Gets/Sets the accessor path of the target object being transformed when the failure occurred.
        ///</summary>
        public string TargetPropertyAccessor
            {
            get { return m_targetPropertyAccessor; }
            set { m_targetPropertyAccessor = value; }
            }

        ///<summary>
        /// Gets/Sets the target type name of the value that was being processed when the failure occurred.
        ///</summary>
        public string TargetPropertyTypeName
            {
            get { return m_targetPropertyTypeName; }
            set { m_targetPropertyTypeName = value; }
            }

        ///<summary>
        /// Gets/Sets the value of the property of the target object that was being processed when the failure occurred.
        ///</summary>
        public string TargetPropertyValue
            {
            get { return m_targetPropertyValue; }
            set { m_targetPropertyValue = value; }
            }

        ///<summary>
        /// Gets/Sets the property map under transformation when the failure occurred.
        ///</summary>
        public PropertyMap PropertyMap
            {
            get { return m_propMap; }
            internal set { m_propMap = value; }
            }

        /// <summary>
        /// Gets/Sets the failure message associated with this failure.
        /// </summary>
        public string FailureMessage
            {
            get { return m_propertyTransformationFailureMessage; }
            internal set { m_propertyTransformationFailureMessage = value; }
            }

        /// <summary>
        /// Returns true of a .NET exception was thrown as part of this failure.
        /// </summary>
        public bool ExceptionThrown
            {
            // True exactly when FailureException is not null.
            get { return !(null == FailureException); }
            }

        /// <summary>
        /// Gets/Sets the .NET exception that was thrown as part of the failure.
        /// </summary>
        public Exception FailureException
            {
            get { return m_propertyTransformationFailureException; }
            internal set { m_propertyTransformationFailureException = value; }
            }

        /// <summary>
        /// Gets a String which can be used to identify the unique combination of prop map and exception.
        /// </summary>
        public string GetFailureKey
            {
            // Two failures on the same source and target property with the same exception type
            // give the same key, for example
            // "S.01.00:Pipe.Diameter->T.01.00:Pipe.Size-FormatException". Exception messages are
            // left out so such failures group together; with no exception the key ends in "-".
            get { return string.Format (CultureInfo.InvariantCulture, "{0}:{1}.{2}->{3}:{4}.{5}-{6}", 
                SourceSchemaFullName, SourceClassName, SourcePropertyAccessor, 
                TargetSchemaFullName, TargetClassName, TargetPropertyAccessor,
                FailureException == null ? "" : FailureException.GetType ().Name); }
            }
        #endregion

        /// <summary>
        /// Returns a string representing the failure.
        /// </summary>
        public string BuildPropertyFailureMessage (bool includeExceptionMessage, bool includeExceptionStacks)
            {
            StringBuilder message = new StringBuilder ();
            // The failure message goes first, on its own line, ahead of the localized source and
            // target details.
            message.AppendLine (FailureMessage);

            // The localized format string takes its 12 arguments in this order, all values before
            // names, so the argument order must match the placeholders in the resource.
            message.AppendFormat (CultureInfo.CurrentCulture, LocalizableStrings.Transformation_PropertyTransformFailure, 
                SourcePropertyValue, SourceInstanceId, SourceSchemaFullName, SourceClassName, SourcePropertyAccessor, SourcePropertyTypeName, 
                TargetPropertyValue, TargetInstanceId, TargetSchemaFullName, TargetClassName, TargetPropertyAccessor, TargetPropertyTypeName);
            message.AppendLine ("");

            if (includeExceptionMessage && ExceptionThrown)
                AddExceptionMessage (message, FailureException, includeExceptionStacks);

            return message.ToString ();
            }

        /// <summary>
        /// Walks the inner exceptions recursively, outermost first, so every level of the chain is
        /// reported.
        /// </summary>
        private void AddExceptionMessage (StringBuilder builder, Exception exception, bool includeExceptionStacks)
        {
            builder.AppendLine (exception.Message);
            if (includeExceptionStacks)
                {
                builder.AppendLine (exception.StackTrace);
                }

            if (exception.InnerException != null)
                AddExceptionMessage (builder, exception.InnerException, includeExceptionStacks);
        }

        #region ISerializable Members
        /// <summary>
        /// Protected serialization constructor (needed because derived classes might need to be deserialized).
        /// </summary>
        protected PropertyTransformationFailureInfo (SerializationInfo serializationInfo, StreamingContext streamingContext)
            {
            // Every key must be present in the serialized data; GetValue throws if one is missing,
            // so a field added later cannot be read from data saved before it existed.
            m_propertyTransformationFailureException = (Exception) serializationInfo.GetValue (s_failureExceptionName, typeof (Exception));
            m_propertyTransformationFailureMessage = (string) serializationInfo.GetValue(s_failureMessageName, typeof(string));

            m_sourceInstanceId = (string) serializationInfo.GetValue(s_sourceInstanceIdFieldName, typeof(string));
            m_sourceSchemaFullName = (string) serializationInfo.GetValue(s_sourceSchemaFieldName, typeof(string));
            m_sourceClassName = (string) serializationInfo.GetValue(s_sourceClassFieldName, typeof(string));
            m_sourcePropertyAccessor = (string) serializationInfo.GetValue(s_sourcePropertyFieldName, typeof(string));
            m_sourcePropertyTypeName = (string) serializationInfo.GetValue(s_sourcePropertyTypeFieldName, typeof(string));
            m_sourcePropertyValue = (string) serializationInfo.GetValue(s_sourcePropertyValueFieldName, typeof(string));

            m_targetInstanceId = (string) serializationInfo.GetValue(s_targetInstanceIdFieldName, typeof(string));
            m_targetSchemaFullName = (string) serializationInfo.GetValue(s_targetSchemaFieldName, typeof(string));
            m_targetClassName = (string) serializationInfo.GetValue(s_targetClassFieldName, typeof(string));
            m_targetPropertyAccessor = (string) serializationInfo.GetValue(s_targetPropertyFieldName, typeof(string));
            m_targetPropertyTypeName = (string) serializationInfo.GetValue(s_targetPropertyTypeFieldName, typeof(string));
            m_targetPropertyValue = (string) serializationInfo.GetValue(s_targetPropertyValueFieldName, typeof(string));
            }

        /// <summary>
        /// Implemented by PropertyTransformationFailureInfo to serialize the PropertyTransformationFailureInfo.
        /// </summary>
        [SecurityPermission (SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData (SerializationInfo info, StreamingContext context)
            {
            // The exception is stored as part of the graph, so it must itself be serializable or
            // serialization fails.
            info.AddValue(s_failureExceptionName, m_propertyTransformationFailureException);
            info.AddValue(s_failureMessageName, m_propertyTransformationFailureMessage);

            info.AddValue (s_sourceInstanceIdFieldName, m_sourceInstanceId);
            info.AddValue (s_sourceSchemaFieldName, m_sourceSchemaFullName);
            info.AddValue (s_sourceClassFieldName, m_sourceClassName);
            info.AddValue (s_sourcePropertyFieldName, m_sourcePropertyAccessor);
            info.AddValue (s_sourcePropertyTypeFieldName, m_sourcePropertyTypeName);
            info.AddValue (s_sourcePropertyValueFieldName, m_sourcePropertyValue);

            info.AddValue (s_targetInstanceIdFieldName, m_targetInstanceId);
            info.AddValue (s_targetSchemaFieldName, m_targetSchemaFullName);
            info.AddValue (s_targetClassFieldName, m_targetClassName);
            info.AddValue (s_targetPropertyFieldName, m_targetPropertyAccessor);
            info.AddValue (s_targetPropertyTypeFieldName, m_targetPropertyTypeName);
            info.AddValue (s_targetPropertyValueFieldName, m_targetPropertyValue);
            }
        #endregion
        }
    }
