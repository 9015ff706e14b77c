using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECExchange
    {
    /// <summary>
    /// Exception that is thrown when an ECExchange operation fails.
    /// </summary>
    [Serializable]
    public class ExchangeFailedException : EnvironmentalException
        {
        /// <summary>
        /// Constructs a new ExchangeFailedException.
        /// </summary>
        public ExchangeFailedException () : base("ExchangeFailedException") { }

        /// <summary>
        /// Constructs a new ExchangeFailedException.
        /// </summary>
        public ExchangeFailedException (String message) : base(message) { }

        /// <summary>
        /// Constructs a new ExchangeFailedException.
        /// </summary>
        public ExchangeFailedException (String message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Serialized constructor.
        /// </summary>
        protected ExchangeFailedException (SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
        }

    /// <summary>
    /// Exception that is thrown when an ECExchange operation is aborted.
    /// </summary>
    [Serializable]
    public class ExchangeAbortedException : EnvironmentalException
        {
        /// <summary>
        /// Constructs a new ExchangeAbortedException.
        /// </summary>
        public ExchangeAbortedException () : base(LocalizedStrings.ExchangeAborted) { }

        /// <summary>
        /// Constructs a new ExchangeAbortedException.
        /// </summary>
        public ExchangeAbortedException (string message) : base(message) { }

        /// <summary>
        /// Constructs a new ExchangeAbortedException.
        /// </summary>
        public ExchangeAbortedException (string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Constructs a new ExchangeAbortedException.
        /// </summary>
        public ExchangeAbortedException (Exception innerException) : base(LocalizedStrings.ExchangeAborted, innerException) { }

        /// <summary>
        /// Serialized constructor.
        /// </summary>
        protected ExchangeAbortedException (SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
        }

    /// <summary>
    /// Exception that is thrown when an ECExchange Definition Validation operation fails.
    /// </summary>
    [Serializable]
    public class ECExchangeDefinitionValidationException : ProgrammerException
        {
        List<String> _issues;
        String _definitionName;

        /// <summary>
        /// Constructs a new ECExchangeDefinitionValidationException.
        /// </summary>
        public ECExchangeDefinitionValidationException ()
            {
            }

        /// <summary>
        /// Constructs a new ECExchangeDefinitionValidationException.
        /// </summary>
        public ECExchangeDefinitionValidationException (String message) : base(message)
            {
            }

        /// <summary>
        /// Constructs a new ECExchangeDefinitionValidationException.
        /// </summary>
        public ECExchangeDefinitionValidationException (String message, Exception innerException) : base(message, innerException)
            {
            }

        /// <summary>
        /// Constructs a new ECExchangeDefinitionValidationException
        /// </summary>
        /// <param name="definition">ECExchange Definition being validated</param>
        /// <param name="issues">list of validation issues</param>
        public ECExchangeDefinitionValidationException (Definition definition, List<String> issues) : base(
            String.Format (CultureInfo.InvariantCulture, LocalizedStrings.ECExchangeDefinition0ValidationFailed + ".", definition.Name))
            {
            // The list is kept by reference, so later changes by the thrower show in Issues and
            // DetailedMessage.
            _issues = issues;
            _definitionName = definition.Name;
            }

        /// <summary>
        /// Gets the list of validation issues.
        /// </summary>
        public List<String> Issues
            {
            get { return _issues; }
            }

        /// <summary>
        /// Gets informational message containing all the validation issues.
        /// </summary>
        public String DetailedMessage
            {
            get
                {       
                // Falls back to Message when there are no issues, including after the
                // parameterless or message-only constructors, which leave _issues null.
                if (_issues != null && _issues.Count > 0)
                    return String.Format (CultureInfo.InvariantCulture, LocalizedStrings.ECExchangeDefinition0ValidationFailed + ":", _definitionName) + "\n" + IssuesToStrig (_issues);
                else
                    return Message;
                }
            }

        /// <summary>
        /// Serializes this exception.
        /// </summary>
        public override void GetObjectData (SerializationInfo info, StreamingContext context)
            {
            // These key names must match the ones read back in the serialization constructor;
            // renaming one on only one side loses that field when the exception is deserialized.
            info.AddValue ("definitionName", _definitionName);
            info.AddValue ("issues", Issues);
            
            // Called after the extra fields are added so the base class also writes its own
            // standard exception data into the same info.
            base.GetObjectData (info, context);
            }

        /// <summary>
        /// Serialized constructor.
        /// </summary>
        protected ECExchangeDefinitionValidationException (SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
            {
            // Reads the fields that GetObjectData wrote under "definitionName" and "issues"; those
            // entries must be present, since GetValue throws when a name is missing.
            _definitionName = (String) serializationInfo.GetValue ("definitionName", typeof(String));
            _issues = (List<String>) serializationInfo.GetValue ("issues", typeof(List<String>));
            }

        /// <summary>
        /// Puts two spaces before each issue and joins them with newlines, with no trailing
        /// newline. For issues "A" and "B" it returns "  A\n  B"; an empty list gives an empty
        /// string.
        /// </summary>
        internal static string IssuesToStrig (List<String> issues)
            {
            string pr = string.Empty;

            for (int i = 0; i < issues.Count; i++)
                {
                // Tests the text built so far rather than the index, so a newline goes in only
                // once something has been written; since each piece starts with two spaces, this
                // is true from the second issue on.
                if (!string.IsNullOrEmpty (pr))
                    pr += "\n";

                pr += "  " + issues[i];
                }

            return pr;
            }
        }

    /// <summary>
    /// Exception that is thrown when a database connection cannot be established.
    /// </summary>
    [Serializable]
    public class RepositoryConnectionFailedException : EnvironmentalException
        {
        /// <summary>
        /// Constructs a new RepositoryConnectionFailedException.
        /// </summary>
        public RepositoryConnectionFailedException () : base("RepositoryConnectionFailedException") { }

        /// <summary>
        /// Constructs a new RepositoryConnectionFailedException.
        /// </summary>
        public RepositoryConnectionFailedException (String message) : base(message) { }

        /// <summary>
        /// Constructs a new RepositoryConnectionFailedException.
        /// </summary>
        public RepositoryConnectionFailedException (String message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Serialized constructor.
        /// </summary>
        protected RepositoryConnectionFailedException (SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
        }

    /// <summary>
    /// Exception that is thrown when a ECExchangeDefinition already exists in database
    /// </summary>
    [Serializable]
    public class ECExchangeDefinitionAlreadyExistsException : ProgrammerException
        {
        /// <summary>
        /// Constructs a new ECExchangeDefinitionAlreadyExistsException.
        /// </summary>
        public ECExchangeDefinitionAlreadyExistsException () : base("ECExchangeDefinitionAlreadyExistsException") { }

        /// <summary>
        /// Constructs a new ECExchangeDefinitionAlreadyExistsException.
        /// </summary>
        public ECExchangeDefinitionAlreadyExistsException (String message) : base(message) { }

        /// <summary>
        /// Constructs a new ECExchangeDefinitionAlreadyExistsException.
        /// </summary>
        public ECExchangeDefinitionAlreadyExistsException (String message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Serialized constructor.
        /// </summary>
        protected ECExchangeDefinitionAlreadyExistsException (SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
        }

    /// <summary>
    /// Exception that is thrown when the ECExchange Definition schemaVersion and the repository schema
    /// versions don't match
    /// </summary>
    [Serializable]
    public class RepositorySchemaMismatchException : ProgrammerException
        {
        /// <summary>
        /// Constructs a new RepositorySchemaMismatchException.
        /// </summary>
        public RepositorySchemaMismatchException ()
            {
            }

        /// <summary>
        /// Constructs a new RepositorySchemaMismatchException.
        /// </summary>
        public RepositorySchemaMismatchException (String message) : base(message)
            {
            }

        /// <summary>
        /// Constructs a new RepositorySchemaMismatchException.
        /// </summary>
        public RepositorySchemaMismatchException (String message, Exception innerException) : base(message, innerException)
            {
            }


        /// <summary>
        /// Serialized constructor.
        /// </summary>
        protected RepositorySchemaMismatchException (SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
        }

    /// <summary>
    /// Exception that is thrown when a ECSchemaCache recursion level exceeds it's allowed limit.
    /// </summary>
    [Serializable]
    public class RecursionLevelExceededException : ProgrammerException
        {
        /// <summary>
        /// Constructs a new RecursionLevelExceededException.
        /// </summary>
        public RecursionLevelExceededException () : base("RecursionLevelExceededException") { }

        /// <summary>
        /// Constructs a new RecursionLevelExceededException.
        /// </summary>
        public RecursionLevelExceededException (String message) : base(message) { }

        /// <summary>
        /// Constructs a new RecursionLevelExceededException.
        /// </summary>
        public RecursionLevelExceededException (String message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Serialized constructor.
        /// </summary>
        protected RecursionLevelExceededException (SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
        }

    /// <summary>
    /// Exception that is thrown when query validation fail
    /// </summary>
    [Serializable]
    public class QueryValidationException : ProgrammerException
        {
        /// <summary>
        /// Constructs a new QueryValidationException.
        /// </summary>
        public QueryValidationException () : base("QueryValidationException") { }

        /// <summary>
        /// Constructs a new QueryValidationException.
        /// </summary>
        public QueryValidationException (String message) : base(message) { }

        /// <summary>
        /// Constructs a new QueryValidationException.
        /// </summary>
        public QueryValidationException (String message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Serialized constructor.
        /// </summary>
        protected QueryValidationException (SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
        }

    /// <summary>
    /// Exception that is thrown for eceReader buffers 
    /// </summary>
    [Serializable]
    public class EngineCursorException : ProgrammerException
        {
        /// <summary>
        /// Constructs a new EngineCursorException.
        /// </summary>
        public EngineCursorException () : base("EngineCursorException") { }

        /// <summary>
        /// Constructs a new EngineCursorException.
        /// </summary>
        public EngineCursorException (String message) : base(message) { }

        /// <summary>
        /// Constructs a new EngineCursorException.
        /// </summary>
        public EngineCursorException (String message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Serialized constructor.
        /// </summary>
        protected EngineCursorException (SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
        }

    /// <summary>
    /// Exception that is thrown for db2buffered reader buffers 
    /// </summary>
    [Serializable]
    public class EngineInitializationException : ProgrammerException
        {
        /// <summary>
        /// Constructs a new EngineInitializationException.
        /// </summary>
        public EngineInitializationException () : base("EngineInitializationException") { }

        /// <summary>
        /// Constructs a new EngineInitializationException.
        /// </summary>
        public EngineInitializationException (String message) : base(message) { }

        /// <summary>
        /// Constructs a new EngineInitializationException.
        /// </summary>
        public EngineInitializationException (String message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Serialized constructor.
        /// </summary>
        protected EngineInitializationException (SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
        }

    /// <summary>
    /// Exception that is thrown when a ECClass Exchange operation fails due to unit conversion.
    /// </summary>
    [Serializable]
    public class UnitConversionException : EnvironmentalException
        {
        /// <summary>
        /// Constructs a new UnitConversionException.
        /// </summary>
        public UnitConversionException () : base("UnitConversionException") { }

        /// <summary>
        /// Constructs a new UnitConversionException.
        /// </summary>
        public UnitConversionException (String message) : base(message) { }

        /// <summary>
        /// Constructs a new UnitConversionException.
        /// </summary>
        public UnitConversionException (String message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Serialized constructor.
        /// </summary>
        protected UnitConversionException (SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
        }

    /// <summary>
    /// Exception that is thrown when an ECExchange Definition Queries Validation operation fails.
    /// </summary>

    [Serializable]
    public class ECExchangeDefinitionQueriesValidationException : ProgrammerException
        {
        List<String> _issues;
        String _definition;

        /// <summary>
        /// Constructs a new ECExchangeDefinitionQueriesValidationException.
        /// </summary>
        public ECExchangeDefinitionQueriesValidationException ()
            {
            }

        /// <summary>
        /// Constructs a new ECExchangeDefinitionQueriesValidationException.
        /// </summary>
        public ECExchangeDefinitionQueriesValidationException (String message) : base(message)
            {
            }

        /// <summary>
        /// Constructs a new ECExchangeDefinitionQueriesValidationException.
        /// </summary>
        public ECExchangeDefinitionQueriesValidationException (String message, Exception innerException) : base(message, innerException)
            {
            }

        /// <summary>
        /// Constructs a new ECExchangeDefinitionQueriesValidationException
        /// </summary>
        /// <param name="definition">ECExchange Definition being validated</param>
        /// <param name="issues">list of validation issues</param>
        public ECExchangeDefinitionQueriesValidationException (Definition definition, List<String> issues)
            : base(String.Format (CultureInfo.InvariantCulture, LocalizedStrings.Definition0QueriesValidationFailed + ".", definition.Name))
            {
            // Only the definition name is stored, not the Definition object, so the exception does
            // not hold on to the definition after it is thrown.
            _issues = issues;
            _definition = definition.Name;
            }


        /// <summary>
        /// Gets the list of validation issues.
        /// </summary>
        public List<String> Issues
            {
            get { return _issues; }
            }

        /// <summary>
        /// Gets informational message containing all the validation issues.
        /// </summary>
        public String DetailedMessage
            {
            get
                {
                // Same fallback as the definition validation exception: without issues the base
                // Message is returned, and issues are formatted by the shared IssuesToStrig
                // helper.
                if (_issues != null && _issues.Count > 0)
                    return String.Format (CultureInfo.InvariantCulture, LocalizedStrings.Definition0QueriesValidationFailed + ":", _definition) + "\n" + ECExchangeDefinitionValidationException.IssuesToStrig (_issues);
                else
                    return Message;
                }
            }

        /// <summary>
        /// Serializes this exception.
        /// </summary>
        public override void GetObjectData (SerializationInfo info, StreamingContext context)
            {
            // Uses the key "definition", unlike "definitionName" in
            // ECExchangeDefinitionValidationException; the serialization constructor below must
            // read the same key.
            info.AddValue ("definition", _definition);
            info.AddValue ("issues", Issues);

            base.GetObjectData (info, context);
            }

        /// <summary>
        /// Serialized constructor.
        /// </summary>
        protected ECExchangeDefinitionQueriesValidationException (SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
            {
            // Must match the keys written in GetObjectData; a mismatch makes GetValue throw when
            // the exception is deserialized.
            _definition = (String) serializationInfo.GetValue ("definition", typeof(String));

            _issues = (List<String>) serializationInfo.GetValue ("issues", typeof(List<String>));
            }
        }
    }
