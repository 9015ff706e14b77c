namespace Bentley.ECObjects.XML
    {
    using System.Collections.Generic;
    using Bentley.Collections;
    using Bentley.ECObjects.Schema;
    using System.Xml.Serialization;    

    /// <summary>
    /// Helper class for additional serialization settings
    /// </summary>
    public class ExplicitSchemaReferenceListAccessor : NamedValueAccessor<ExplicitSchemaReferenceListAccessor, System.Collections.Generic.List<IECSchema>>
        {
        }
    }
