/*
 * Maps string keys to parse callbacks that read from an XmlReaderToCG and report success with an
 * IGeometry.
 */
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
    {
    internal class ParseDictionary : Dictionary<string, D_RecursiveDeserializeFromXmlReader>
        {
        public ParseDictionary ()
            {
            }
        }
    }
