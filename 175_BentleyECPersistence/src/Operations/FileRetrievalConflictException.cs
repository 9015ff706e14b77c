using System;
using System.Collections.Generic;
using Bentley.Logging;
using Bentley.Exceptions;
using System.Collections;
using System.Runtime.Serialization;
using System.IO;

#pragma warning disable 1591

namespace Bentley.EC.Persistence.Operations
    {
    /// <summary>
    /// This exception is thrown when a conflict is detected while retrieving a copy of personal file locally.
    /// The resolution for the conflict can be decided from the list of resolution choices that are provided with the exception object.
    /// </summary>
    [Serializable()]
    public class FileRetrievalConflictException : UserFriendlyException
        {
        /// <summary>
        /// The three fields are set only through the full constructor or by deserialization.
        /// </summary>
        private string m_filePath;
        private IList<string> m_displayStrings;
        private IList<ResourceConflictHandling> m_choices;
        /// <summary>
        /// The standard exception constructors deliberately throw, because a conflict is useless
        /// without a file path and resolution choices. Constructing one of these raises a
        /// ProgrammerException instead.
        /// </summary>
        public FileRetrievalConflictException () { throw ThrowingPolicy.Apply(new ProgrammerException("The invoked constructor is not supported.")); }
        public FileRetrievalConflictException (string message) { throw ThrowingPolicy.Apply(new ProgrammerException("The invoked constructor is not supported.")); }
        public FileRetrievalConflictException (string message, Exception innerException) { throw ThrowingPolicy.Apply(new ProgrammerException("The invoked constructor is not supported.")); }

        /// <summary>
        /// Initializes a new instance of the FileRetrievalConflictException
        /// class for the specified conflict message for a given file path, and a list of mutually exclusive display strings and resolutions.
        /// </summary>
        /// <param name="message">The error message of the cause of the exception.</param>
        /// <param name="filePath">The file name and path.</param>
        /// <param name="displayStrings">A list of user-friendly resolution descriptions, that match to the list of resolutions.</param>
        /// <param name="choices">A list of possible resolutions to decide how to resolve the stated conflict.</param>
        public FileRetrievalConflictException (string message, string filePath, IList<string> displayStrings, IList<ResourceConflictHandling> choices) : this(message,filePath,displayStrings,choices,null){}


        /// <summary>
        /// Initializes a new instance of the FileRetrievalConflictException
        /// class for the specified conflict message for a given file path, an exception that is the cause of the current exception that is thrown, and a list of mutually exclusive
        /// display strings and resolutions.
        /// </summary>
        /// <param name="message">The error message of the cause of the exception.</param>
        /// <param name="filePath">The file name and path.</param>
        /// <param name="displayStrings">A list of user-friendly resolution descriptions, that match to the list of resolutions.</param>
        /// <param name="choices">A list of possible resolutions to decide how to resolve the stated conflict.</param>
        /// <param name="innerException">The exception that is the cause of this current exception. If the innerException parameter is not a null, the current exception is raised in a catch block that handles the inner exception.</param>
        public FileRetrievalConflictException (string message, string filePath, IList<string> displayStrings, IList<ResourceConflictHandling> choices, Exception innerException)
			:base(message, innerException)
            {
            if (filePath == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("filePath"));
            // The file must already exist on disk when the exception is built. A missing file
            // raises FileNotFoundException directly instead of going through ThrowingPolicy.
            if (!File.Exists(filePath))
                throw new FileNotFoundException(filePath);
            if (displayStrings == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("displayStrings"));
            if (choices == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("choices"));
            // At least one resolution is required. Only displayStrings is tested for emptiness,
            // but the count check below makes choices non-empty as well.
            if (displayStrings.Count == 0)
                throw ThrowingPolicy.Apply(new ArgumentException("At least one conflict handling option must be available."));
            // The lists are parallel: item i of displayStrings describes choices[i]. For example,
            // two strings require exactly two choices in the same order.
            if (displayStrings.Count != choices.Count)
                throw ThrowingPolicy.Apply(new ArgumentException("Display strings list and choices list must have same count and be ordered respectively."));
            
            m_filePath = filePath;
            // The lists are stored by reference, not copied, so later changes by the caller show
            // through the properties.
            m_displayStrings = displayStrings;
            m_choices = choices;
            }

        protected FileRetrievalConflictException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
			{
			// These keys must match the ones written in GetObjectData. The lists must be
			// serializable for the round trip to work.
			m_filePath = (string)serializationInfo.GetValue("filePath", typeof(string));
			m_displayStrings = (IList<string>)serializationInfo.GetValue("displayStrings", typeof(IList<string>));
			m_choices = (IList<ResourceConflictHandling>)serializationInfo.GetValue("choices", typeof(IList<ResourceConflictHandling>));
			}

        /// <summary>
        /// Gets a list of user-friendly resolution descriptions, that match to the list of resolutions.
        /// </summary>
		public IList<string> DisplayStrings { get { return m_displayStrings; } }
        

        /// <summary>
        /// Gets a list of possible resolutions to decide how to resolve the current conflict.
        /// </summary>
		public IList<ResourceConflictHandling> ResolutionChoices { get { return m_choices; } }
        
        
        /// <summary>
        /// Gets the file name and path.
        /// </summary>
		public string FilePath { get { return m_filePath; } }

		public override void GetObjectData (SerializationInfo info, StreamingContext context)
			{
			// Adds the three entries before the base data so they survive serialization. The keys
			// must stay in step with the deserialization constructor.
			info.AddValue("filePath", FilePath);
            info.AddValue("displayStrings", DisplayStrings);
            info.AddValue("choices", ResolutionChoices);

			base.GetObjectData(info, context);
			}
        }
    }
