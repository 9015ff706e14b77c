using System;
using Bentley.DgnPlatformNET;

namespace Bentley.IModel.Core
{
    /// <summary>
    /// Signals that an operation cannot be performed on a i-model.
    /// </summary>
    public class IModelFormatException : System.Exception
    {
        /// <summary>
        /// Signals that an operation cannot be performed on a i-model.
        /// </summary>
        /// <param name="filePathName">Fully Qualified path of a i-model.</param>
        public IModelFormatException (string filePathName) : base (String.Format ("{0} is an i-model.", filePathName))
        {
        }
    }
    
    /// <summary>
    /// Thrown when an i-model operation cannot be performed on a file.
    /// </summary>
    public class NotIModelFormatException : System.Exception
    {
        /// <summary>
        /// Thrown when an i-model operation cannot be performed on a file.
        /// </summary>
        /// <param name="filePathName">Fully Qualified path of a file</param>
        public NotIModelFormatException (string filePathName) : base (String.Format ("{0} is not an i-model.", filePathName))
        {
        }
    }

    /// <summary>
    /// Thrown when a document embedding operation cannot be performed.
    /// </summary>
    public class ExistingEmbeddedDocumentException : System.Exception
    {
        /// <summary>
        /// Thrown when a document embedding operation cannot be performed.
        /// </summary>
        /// <param name="documentName">Name of already embedded document.</param>
        public ExistingEmbeddedDocumentException(string documentName) : base(String.Format("{0} already embedded in the i-model.", documentName))
        {
        }
    }

    /// <summary>
    /// Thrown when a document retrieval operation cannot be performed.
    /// </summary>
    public class MissingEmbeddedDocumentException : System.Exception
    {
        /// <summary>
        /// Thrown when a document extraction operation cannot be performed.
        /// </summary>
        /// <param name="documentName">Name of not embedded document.</param>
        public MissingEmbeddedDocumentException(string documentName)
            : base(String.Format("{0} is not embedded in the i-model.", documentName))
        {
        }
    }

    /// <summary>
    /// Thrown when a document embedding operation cannot be performed.
    /// </summary>
    public class StorageAccessException : System.Exception
    {
        /// <summary>
        /// Thrown when a document embedding operation cannot be performed.
        /// </summary>
        /// <param name="filePathName">Fully Qualified path of a i-model.</param>
        public StorageAccessException (string filePathName) : base (String.Format ("Cannot obtain exclusive access to the storage area of {0}.", filePathName))
        {
        }
    }

    /// <summary>
    /// Thrown when cannot create IModel from Seed file.
    /// </summary>
    public class NotValidSeedFileException : System.Exception
    {
        /// <summary>
        /// Thrown when an i-model operation cannot be performed on a file.
        /// </summary>
        /// <param name="filePathName">Fully Qualified path of a file</param>
        public NotValidSeedFileException(string filePathName)
            : base(String.Format("{0} is not recognized as a seed file.", filePathName))
        {
        }
    }

    /// <summary>
    /// Thrown when a relationship is setup without creating a Dynamic object.
    /// </summary>
    public class DynamicNotSavedException : System.Exception
    {
        /// <summary>
        /// Thrown when a relationship is setup without creating a Dynamic object.
        /// </summary>
        public DynamicNotSavedException()
            : base("A Dynamics object has to be added to an element before a relationship can be created.")
        {
        }
    }

    /// <summary>
    /// Thrown when invalid line weights are specified.
    /// </summary>
    public class InvalidLineWeightValueException : System.Exception
    {
        /// <summary>
        /// Thrown when invalid line weights are specified.
        /// </summary>
        public InvalidLineWeightValueException() : base("Valid line weights are from 0 to 31.")
        {
        }
    }

    /// <summary>
    /// Thrown if a Level with the given properties cannot be created.
    /// </summary>
    public class LevelCreationException : System.Exception
    {
        /// <summary>
        /// Thrown if a Level with the given properties cannot be created.
        /// </summary>
        /// <param name="name">Name of the Level.</param>
        /// <param name="errorCode">The Bentley.DgnPlatformNET.LevelCacheErrorCode identifying what happened when creating the Level.</param>
        public LevelCreationException(string name, Bentley.DgnPlatformNET.LevelCacheErrorCode errorCode)
            : base(String.Format("A problem occurred creating a level named {0} ({1}). A Level name cannot have one or more of the following invalid characters  < > \\ / . \" ? * | , = ' &", name, errorCode.ToString()))
        {
        }
    }

    /// <summary>
    /// Thrown when invalid range for transparency values are specified.
    /// </summary>
    public class InvalidTransparencyValueException : System.Exception
    {
        /// <summary>
        /// Thrown when invalid range for transparency values are specified.
        /// </summary>
        public InvalidTransparencyValueException() : base("Valid line weights are from 0 to 100.")
        {
        }
    }

    /// <summary>
    /// Thrown when attempting to create an IModelElement that does not conform to the MicroStation Element Types specified in Base.xml
    /// </summary>
    public class InvalidMicroStationElementTypeException : System.Exception
    {
        /// <summary>
        /// Internal, so only this library can raise it, with a message it supplies.
        /// </summary>
        internal InvalidMicroStationElementTypeException(string message) : base(message) { }
    }

    /// <summary>
    /// Thrown when a data type mismatch occurs
    /// </summary>
    public class DataTypeMismatchException : System.Exception
    {
        /// <summary>
        /// Thrown when a data type mismatch occurs
        /// </summary>
        /// <param name="retType">Data type that was being read.</param>
        /// <param name="originalType">Data type that was being saved as.</param>
        public DataTypeMismatchException(string retType, string originalType) : base(String.Format("DATA TYPE MISMATCH: The object of data type {0}, cannot be saved into the data type {1}.", retType, originalType))
        {
        }
    }

    /// <summary>
    /// Thrown when a relation type mismatch occurs
    /// </summary>
    public class RelationTypeMismatchException : System.Exception
    {
        /// <summary>
        /// Thrown when a relation type mismatch occurs
        /// </summary>
        /// <param name="sourceClass">Type that has no generic arguments.</param>
        /// <param name="targetClass">Target class of the relation.</param>
        public RelationTypeMismatchException(string sourceClass, string targetClass) : base(String.Format("No Generic Arguments for type {0}, Possible IModel Relation type mismatch with the target class: {1}.", sourceClass, targetClass))
        {
        }
    }

    /// <summary>
    /// Thrown when an error occurs when creating an augmented file
    /// </summary>
    public class AugmentedFileCreationException : System.Exception
    {
        /// <summary>
        /// Thrown when an error occurs when creating an augmented file
        /// </summary>
        /// <param name="filePathName">Path where augmented file was to be created </param>
        public AugmentedFileCreationException(string filePathName) : base(String.Format("Could not create augmented file at {0}", filePathName))
        { 
        }
    }

    /// <summary>
    /// Thrown when attempting to modify a Read Only I-model
    /// </summary>
    public class ReadOnlyDGNException : System.Exception
    {
        /// <summary>
        /// Thrown when attempting to modify a Read Only I-model.
        /// </summary>
        public ReadOnlyDGNException() : base("A modification operation was attempted on a read-only i-model.")
        {
        }

        /// <summary>
        /// Thrown when attempting to modify a Read Only I-model.
        /// </summary>
        public ReadOnlyDGNException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Thrown when attempting to close an i-model that has already been closed.
    /// </summary>
    public class IModelAlreadyClosedException : System.Exception
    {
        /// <summary>
        /// Thrown when attempting to close an i-model that has already been closed.
        /// </summary>
        public IModelAlreadyClosedException() : base("IModel.Close() has been called on a closed i-model.")
        {
        }

        /// <summary>
        /// Thrown when attempting to close an i-model that has already been closed.
        /// </summary>
        public IModelAlreadyClosedException(string message) : base(message)
        {
        }
    }
}
