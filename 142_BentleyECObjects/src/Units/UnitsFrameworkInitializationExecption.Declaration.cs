using System;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Units
    {
    /// <summary>
    /// Thrown when a units schema cannot be loaded or one of its classes cannot be turned into a
    /// dimension, unit or kind of quantity; wraps the underlying cause.
    /// </summary>
    public partial class UnitsFrameworkInitializationExecption : ProgrammerException
        {
        }
    }
