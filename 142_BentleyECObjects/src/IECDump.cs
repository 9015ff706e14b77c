using System.IO;

namespace Bentley.ECObjects
    {
    /// <summary>
    /// Interface for an object that can dump its contents to a writer.
    /// </summary>
    public interface IECDump
        {
        /// <summary>
        /// Dumps the contents to the given writer.
        /// </summary>
        /// <param name="output">The output writer.</param>
        /// <param name="linePrefix">The prefix for each line.</param>
        void Dump (TextWriter output, string linePrefix);
        }
    }
