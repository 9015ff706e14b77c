using System;
using Bentley.Exceptions;

namespace Bentley.FsrECPlugin
    {
    /// <summary>
    /// Thrown when a folder-backed instance's class lacks the standard folder properties
    /// (the FolderDependentProperties custom attribute or its FolderName property).
    /// </summary>
    [Serializable]
    public class StandardFolderPropertyException : ProgrammerException
        {
        public StandardFolderPropertyException (string message) : base (message) { }
        }

    /// <summary>
    /// Thrown when a file-backed instance's class lacks the standard file properties
    /// (the FileDependentProperties custom attribute or its FileName property).
    /// </summary>
    [Serializable]
    public class StandardFilePropertyException : ProgrammerException
        {
        public StandardFilePropertyException (string message) : base (message) { }
        }
    }
