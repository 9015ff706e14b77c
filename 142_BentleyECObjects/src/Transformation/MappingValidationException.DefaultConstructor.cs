using System;
using System.Linq;
using System.Runtime.Serialization;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
{
    /// <summary>
    /// Exception thrown when a SchemaMap does not pass validation.
    /// </summary>
    public partial class MappingValidationException : ProgrammerException
    {
        /// <summary>
        /// Initializes an instance of a MappingValidationException.
        /// </summary>
        public MappingValidationException()
            : base()
        {
        }
    }
}
