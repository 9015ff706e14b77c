/*
 * Factory registered for COM under the ProgId DataTypes. It creates collection and nullable
 * wrappers from WellaNor and ZensaTia, so COM callers can build arguments such as Object_Array or
 * IEnumerable_string_ for the wrappers' methods. Each call returns a new, separate object.
 */
using System;
using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// ProgId and Guid fix the class's COM identity, so changing either one breaks clients bound to
    /// it; AutoDual exposes the methods through a dual class interface for both early and late
    /// binding.
    /// </summary>
    [System.Runtime.InteropServices.ProgId("DataTypes")]
    [System.Runtime.InteropServices.Guid("57BE02A6-601F-4EB1-92EE-1FF87B4F466D")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class DataTypes
    {
        /// <summary>
        /// The list, enumerable and nullable factories take no arguments; the array factories take
        /// a Length fixed at creation.
        /// </summary>
        public IList_string_ Create_IList_string_()
        {
            return new CIList_string_();
        }

        public Object_Array Create_Object_Array(int Length)
        {
            return new CObject_Array(Length);
        }

        public IEnumerable_string_ Create_IEnumerable_string_()
        {
            return new CIEnumerable_string_();
        }

        /// <summary>
        /// Cdouble_Array allocates new double[Length], filled with zeros, and a negative Length
        /// throws OverflowException.
        /// </summary>
        public double_Array Create_double_Array(Int32 Length)
        {
            return new Cdouble_Array(Length);
        }

        public IIsmPoint2D_Array Create_IIsmPoint2D_Array(int Length)
        {
            return new CIIsmPoint2D_Array(Length);
        }

        public IIsmCurve2D_Array Create_IIsmCurve2D_Array(int Length)
        {
            return new CIIsmCurve2D_Array(Length);
        }

        public IIsmSurface2D_Array Create_IIsmSurface2D_Array(int Length)
        {
            return new CIIsmSurface2D_Array(Length);
        }

        public IIsmPoint3D_Array Create_IIsmPoint3D_Array(int Length)
        {
            return new CIIsmPoint3D_Array(Length);
        }

        public IList_IIsmPoint3D_ Create_IList_IIsmPoint3D_()
        {
            return new CIList_IIsmPoint3D_();
        }

        public IList_double_ Create_IList_double_()
        {
            return new CIList_double_();
        }

        public IIsmCurve3D_Array Create_IIsmCurve3D_Array(int Length)
        {
            return new CIIsmCurve3D_Array(Length);
        }

        public INullableIsmObjectType Create_INullableIsmObjectType()
        {
            return new CINullableIsmObjectType();
        }

        public IList_IIsmLineSegment2D_ Create_IList_IIsmLineSegment2D_()
        {
            return new CIList_IIsmLineSegment2D_();
        }

        public IList_IIsmMember_ Create_IList_IIsmMember_()
        {
            return new CIList_IIsmMember_();
        }

        public INullableDateTime Create_INullableDateTime()
        {
            return new CINullableDateTime();
        }

        public IList_IIsmNode_ Create_IList_IIsmNode_()
        {
            return new CIList_IIsmNode_();
        }
    }
}
