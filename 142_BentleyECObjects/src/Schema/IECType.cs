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
    public interface IECType : IECNamed, IECDescribed, IECDump
        {
        /// <summary>
        /// Creates the value of property in container, as this type makes it.
        /// </summary>
        Bentley.ECObjects.Instance.IECPropertyValue CreateValue (IECProperty property, Bentley.ECObjects.Instance.IECValueContainer container);

        /// <summary>
        /// Creates the member at arrayIndex of an array of this type.
        /// </summary>
        Bentley.ECObjects.Instance.IECPropertyValue CreateArrayMember (Bentley.ECObjects.Instance.IECArrayValue owningArray, int arrayIndex);

        /// <summary>
        /// Returns true if a property of overrideType may override a property of this type.
        /// </summary>
        bool CanOverride (IECType overrideType);

        }//IECType

    #endregion
    }
