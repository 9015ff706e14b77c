using System.Collections.Generic;

namespace Bentley.ECObjects.Schema
    {
    #region ECType Categories - Documentation
    /// <summary>
    /// The IECType interface is the base for several concepts. You will need to know the type concept you are 
    /// working on before you continue with this interface.  Implementation classes, so far:
    ///<list type="">
    ///<item>a member of the PrimitiveType enumeration.</item>
    ///<item>IECEnumerationType - a primitive type that is derived from Integer and has specific values</item>
    ///<item>IECArrayType      - a container (IEnumerable and IList) of other types</item>
    ///<item>IECClass          - anything except primitives and arrays are ECClasses</item>
    ///</list>
    /// </summary>
    [SchemaReadMethodExclude]
    [ECObjectsSchema (SchemaVersion.N06)]
    public interface IECType : IECNameValueCollection
        {
        /// <summary>
        /// Name of the type.  This must match the name by which you will look up the type on the ECSchema.
        /// </summary>
        string Name { get;  }

        /// <summary>
        /// The display label of the type. Used for user display.
        /// </summary>
        string DisplayLabel { get; set; }

        /// <summary>
        /// The description of the type.
        /// </summary>
        string Description { get; set; }

        }//IECType

    #endregion
    }
