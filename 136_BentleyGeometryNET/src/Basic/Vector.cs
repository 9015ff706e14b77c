/*
 * Places a vector in space by pairing a reference point with a vector. The constructor stores
 * both, GetVector returns them, and DispatchToDDHandler passes the object to the handler overload
 * chosen for this type.
 */
using System;
using System.ComponentModel;

using Bentley.GeometryNET;
using Bentley.GeometryNET.Common;


namespace Bentley.GeometryNET.Basic {
    //! Geometry of type @ref IVector.
    [Serializable] public class Vector: IVector
    {
        /// <summary>
        /// Kept apart from mVector, so the vector's value does not depend on where it is anchored.
        /// </summary>
        private DPoint3d mXYZ;
        private DVector3d mVector;    

        //! Initialize vector data.
        public Vector
            ([Description("Reference point")]
            DPoint3d xyz, 
            [Description("Vector data") ]
            DVector3d vector) 
        {
            mXYZ = xyz;
            mVector = vector;
        }

        //! Return vector data.
        public void GetVector
            ([Description("Reference point")]
            out DPoint3d xyz, 
            [Description("Vector data") ]
            out DVector3d vector)
        {
            xyz = mXYZ;
            vector = mVector;
        }
        //! Dispatch to the handler's IVector.DDHandle method.
        public virtual void DispatchToDDHandler(AbstractDDHandler handler) 
        {
            handler.DDHandle (this);
        }

    }
}
