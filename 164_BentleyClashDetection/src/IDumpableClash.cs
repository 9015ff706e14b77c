using System;
using System.IO;

namespace Bentley.ClashDetection
{
    //----------------------------------------------------------------------------+
    //! \brief Represents the ability to record the contents into a text stream.
    //----------------------------------------------------------------------------+
    public interface IDumpableClash
    {
        /// <summary>Dumps the ECInstance contents of the object to a text stream</summary>
        /// <remarks>ECInstanceList implementing classes should delegate this call to each instance in the list</remarks>
        /// <param name="output">The TextWriter to which the ECInstance values are dumped</param>
        /// <param name="linePrefix">The string value that is prefixed to each line when dumping the contents of the list and its instances</param>        
        void Dump(TextWriter output, String linePrefix);
    };
}
