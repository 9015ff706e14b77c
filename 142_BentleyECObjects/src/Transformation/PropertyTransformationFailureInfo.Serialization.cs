using System;
using System.Text;
using System.Runtime.Serialization;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using System.Diagnostics;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// Contains information about the failure of a property Transformation.
    /// </summary>
    /// <seealso cref="Bentley.ECObjects.Transformation.Service"/>
    /// <seealso cref="Bentley.ECObjects.Transformation.InstanceTransformationFailureException"/>
    public partial class PropertyTransformationFailureInfo : ISerializable
        {

        #region Serializer Constants
        #endregion
        #region fields
        #endregion
        #region construction

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyTransformationFailureInfo"/> class.
        /// </summary>
        /// <param name="failureMessage">The failure message.</param>
        /// <param name="sourceInstanceId">The source instance id.</param>
        /// <param name="sourceSchemaFullName">The source schema name.</param>
        /// <param name="sourceClassName">The source class name.</param>
        /// <param name="sourcePropertyAccessor">The source property accessor.</param>
        /// <param name="sourcePropertyTypeName">The source property's type.</param>
        /// <param name="sourcePropertyValue">The source property value.</param>
        /// <param name="targetInstanceId">The target instance id.</param>
        /// <param name="targetSchemaFullName">The target schema name.</param>
        /// <param name="targetClassName">The target class name.</param>
        /// <param name="targetPropertyAccessor">The target property accessor.</param>
        /// <param name="targetPropertyTypeName">The target property's type.</param>
        /// <param name="targetPropertyValue">The target property's value.</param>
        /// <param name="failureException">The failure exception, if an exception occurred.</param>
        /// <seealso cref="PropertyTransformationFailureInfo(PropertyMap,string,string,string,string,string,string,string,string,string,string,string,string,Exception)"/>
        public PropertyTransformationFailureInfo(
                                string failureMessage,
                                string sourceInstanceId, string sourceSchemaFullName, string sourceClassName,
                                string sourcePropertyAccessor, string sourcePropertyTypeName, string sourcePropertyValue,
                                string targetInstanceId, string targetSchemaFullName, string targetClassName,
                                string targetPropertyAccessor, string targetPropertyTypeName, string targetPropertyValue,
                                Exception failureException)
            : this((PropertyMap)null, failureMessage, sourceInstanceId, sourceSchemaFullName, sourceClassName, sourcePropertyAccessor,
                sourcePropertyTypeName, sourcePropertyValue, targetInstanceId, targetSchemaFullName, targetClassName,targetPropertyAccessor,
                targetPropertyTypeName, targetPropertyValue, failureException)
            {
            }

        #endregion
        #region Properties

        /// <summary>
        /// Gets the the exception that caused the failure, if an exception was thrown, otherwise null.
        /// </summary>
        /// <value>
        /// The failure exception.
        /// </value>
        public System.Exception FailureException
            {
            get { return m_propertyTransformationFailureException; }
            internal set { m_propertyTransformationFailureException = value; }
            }
        #endregion
        /// <summary>
        /// Gets a key suitable for lookup in a dictionary.
        /// </summary>
        /// <remarks>Useful if you have many source instances that failed with the same exception.</remarks>
        public string GetFailureKey
            {
            get
                {
                // Two failures give the same key when they share source and target schema, class
                // and accessor and the same exception type name, whatever the instance ids or
                // values. For example "S.01.00:Pipe.Diameter->T.02.00:Pipe.Size-FormatException";
                // with no exception the key ends in a bare "-".
                return
                    string.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        "{0}:{1}.{2}->{3}:{4}.{5}-{6}",
                        SourceSchemaFullName, SourceClassName, SourcePropertyAccessor,
                        TargetSchemaFullName, TargetClassName, TargetPropertyAccessor,
                        (FailureException == null ? "" : FailureException.GetType().Name));
                }
            }

        /// <summary>
        /// Combines the source and target values of this object into a verbose failure message.
        /// </summary>
        /// <param name="includeExceptionMessage">if set to <c>true</c> include exception message if it was thrown.</param>
        /// <param name="includeExceptionStacks">if set to <c>true</c> include exception stacks if one exists.</param>
        /// <returns>
        /// String representing a verbose failure message.
        /// </returns>
        public string BuildPropertyFailureMessage(bool includeExceptionMessage, bool includeExceptionStacks)
            {
            StringBuilder fullMessage = new StringBuilder();
            // The plain failure message comes first on its own line, then the localized detail
            // text built from the twelve source and target fields.
            fullMessage.AppendLine(FailureMessage);
            // The argument order must match the placeholders in the localized format string, so
            // the values go in as 0 to 5 for the source and 6 to 11 for the target.
            fullMessage.AppendFormat(System.Globalization.CultureInfo.CurrentCulture,
                                        LocalizableStrings.Transformation_PropertyTransformFailure,
                                        SourcePropertyValue, SourceInstanceId,
                                        SourceSchemaFullName, SourceClassName, SourcePropertyAccessor, SourcePropertyTypeName,
                                        TargetPropertyValue, TargetInstanceId,
                                        TargetSchemaFullName, TargetClassName, TargetPropertyAccessor, TargetPropertyTypeName);
            // Ends the detail text with a line break so any exception text starts on a new line.
            fullMessage.AppendLine("");

            // The exception chain is added only when the caller asks for it and an exception was
            // recorded; otherwise the result holds only the two parts above.
            if (includeExceptionMessage && ExceptionThrown)
                AddExceptionMessage (fullMessage, FailureException, includeExceptionStacks);

            return fullMessage.ToString();
            }

        #region ISerializable
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyTransformationFailureInfo"/> class.
        /// </summary>
        /// <remarks>
        /// For use by deserializers only.
        /// </remarks>
        protected PropertyTransformationFailureInfo(SerializationInfo serializationInfo, StreamingContext streamingContext)
            {
            // Every key must have been written, because GetValue throws when a key is missing; the
            // property map is not among them and stays null.
            m_propertyTransformationFailureException = (Exception)serializationInfo.GetValue(s_failureExceptionName, typeof(System.Exception));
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


        /// <summary>
        /// Retrieves the value of all the fields that have been saved.  Used by a serializer to get the value of this object.
        /// </summary>
        /// <param name = "info">The serialization info.</param>
        /// <param name = "context">The streaming context.</param>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
            {
            // A stored exception must itself be serializable, or serializing this object fails.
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

        #endregion
        }
    }
