/*
 * Records one failed property copy or transformation. It holds a message, an optional exception
 * and the PropertyMap involved. For both the source side and the target side it also holds the
 * instance id, schema full name, class name, property accessor, type name and value, all as
 * strings. The full constructor routes every value except the map through its property setter.
 * ExceptionThrown and AddExceptionMessage derive their results from FailureException and its chain
 * of inner exceptions. The DebuggerDisplay attribute shows both sides on one line.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;

namespace Bentley.ECObjects.Transformation
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Source:{SourceSchemaFullName}:{SourceClassName}.{SourcePropertyAccessor} - {SourcePropertyTypeName}  SourceValue: {SourcePropertyValue}       Target:{TargetSchemaFullName}:{TargetClassName}.{TargetPropertyAccessor} - {TargetPropertyTypeName}   -   {FailureMessage}")]
    public partial class PropertyTransformationFailureInfo : ISerializable
    {
        //Serialization parameters;
        private const string s_failureExceptionName = "FailureException";
        /// <summary>
        /// Each key string equals the name of the property it belongs to. For example,
        /// s_sourceClassFieldName is "SourceClassName" and s_failureMessageName is
        /// "FailureMessage".
        /// </summary>
        private const string s_failureMessageName = "FailureMessage";
        private const string s_sourceInstanceIdFieldName = "SourceInstanceId";
        private const string s_sourceSchemaFieldName = "SourceSchemaFullName";
        private const string s_sourceClassFieldName = "SourceClassName";
        private const string s_sourcePropertyFieldName = "SourcePropertyAccessor";
        private const string s_sourcePropertyTypeFieldName = "SourcePropertyTypeName";
        private const string s_sourcePropertyValueFieldName = "SourcePropertyValue";
        /// <summary>
        /// The target keys mirror the source keys one for one and differ only in the Target prefix.
        /// </summary>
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
        /// These are the backing fields for the public properties below. The parameterless
        /// constructor assigns none of them, so an instance built that way starts with all of them
        /// null.
        /// </summary>
        private Exception m_propertyTransformationFailureException;
        private string m_propertyTransformationFailureMessage;
        /// <summary>
        /// Ids, type names and property values are kept as strings, so they hold whatever text the
        /// caller produced, not the original typed values.
        /// </summary>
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
        /// Callers using this constructor fill the public setters afterwards. PropertyMap and
        /// FailureMessage can only be set from inside this assembly, because their setters are
        /// internal.
        /// </summary>
        public PropertyTransformationFailureInfo()
        {
        }

        /// <summary>
        /// Besides the map and the exception, this takes thirteen strings: the failure message plus
        /// six values for each side. The string properties store each value exactly as given, so a
        /// null or empty argument leaves that property null or empty.
        /// </summary>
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
            // The map is the only value written straight to its field. The other values go through
            // their property setters, so any logic placed in a setter also runs during
            // construction.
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
            // Like every other source-side property down to SourcePropertyValue, this only reads
            // and writes its backing field, with no checks or conversion.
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
            // This is the source value in text form only. Comparing it with TargetPropertyValue
            // compares strings, not typed values.
            get { return m_sourcePropertyValue; }
            set { m_sourcePropertyValue = value; }
        }


        /// <summary>
        /// The target-side properties follow the same pattern as the source side, each with a
        /// public setter.
        /// </summary>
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
            // Because the setter is internal, code outside this assembly can read the map but
            // cannot replace it.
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
            // This is the text recorded for the failure. It is independent of FailureException, so
            // either one can be null while the other is set.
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
            // This is true exactly when FailureException is non-null. A failure recorded with only
            // a message reports false.
            get { return (null == FailureException) ? false : true;  }
        }

        /// <summary>
        /// Appends the message of the given exception and then of each inner exception, one line
        /// each, walking the chain by recursion, so the call depth equals the chain length. The
        /// exception passed in must be non-null, because its Message is read first. Example: an
        /// outer exception with one inner exception and stacks enabled gives four lines: outer
        /// message, outer stack, inner message, inner stack.
        /// </summary>
        private void AddExceptionMessage(StringBuilder builder, Exception exception, bool includeExceptionStacks)
        {
            builder.AppendLine(exception.Message);
            // An exception that was never thrown has a null StackTrace.
            // StringBuilder.AppendLine(null) then writes only a line break.
            if (includeExceptionStacks)
            {
                builder.AppendLine(exception.StackTrace);
            }

            // The recursion ends at the first exception whose InnerException is null.
            if (exception.InnerException != null)
            {
                AddExceptionMessage(builder, exception.InnerException, includeExceptionStacks);
            }
        }

    }
}
