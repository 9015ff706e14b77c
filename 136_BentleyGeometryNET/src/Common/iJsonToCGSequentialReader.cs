/*
 * Declares a sequential reader with a cursor. Callers open a named typed object, test or read
 * named properties into AssignmentCounted holders passed by ref, open named arrays and pull items
 * from them, skip properties they do not expect, then close each array and object by name. Every
 * step returns a bool, and because the holders are passed by ref, the caller sees each value in
 * its own variable after the call.
 */
using System;

namespace Bentley.GeometryNET.Common
    {
    public interface IJsonToCGSequentialReader
        {
        #region Naming
        String NameAtCursor ();
        #endregion
        /// <summary>
        /// Returns a bool telling whether the cursor rests on a property name, as opposed to some
        /// other position.
        /// </summary>
        bool IsAtPropertyName ();
        #region begin/end objects.
        /// <summary>
        /// BeginCGType and EndCGType both take the type name, so an object's opening and closing
        /// calls carry the same name.
        /// </summary>
        bool BeginCGType (String name);
        bool EndCGType (String name);
        #endregion
        #region Arrays
        /// <summary>
        /// Arrays are bracketed the same way: the property name is passed when the array is opened
        /// and again when it is closed.
        /// </summary>
        bool BeginPropertyArrayRead (String name);
        bool EndPropertyArrayRead (String name);
        #endregion 

        #region test and Skip
        /// <summary>
        /// PropertyNameIs compares the current name against a given one; SkipUnexpectedProperty
        /// takes no name argument and reports its outcome as a bool.
        /// </summary>
        bool PropertyNameIs (String name);
        bool SkipUnexpectedProperty ();
        #endregion
        #region Reading Properties
        /// <summary>
        /// Each ReadProperty method pairs an expected property name with a ref AssignmentCounted
        /// holder of one type, from scalars such as double and Angle to geometry interfaces such as
        /// ICurve and ISweepable, and returns a bool.
        /// </summary>
        bool ReadProperty_Angle (String name, ref AssignmentCounted<Angle> value);
        bool ReadProperty_bool (String name, ref AssignmentCounted<bool> value);
        bool ReadProperty_double (String name, ref AssignmentCounted<double> value);
        bool ReadProperty_DPoint3d (String name, ref AssignmentCounted<DPoint3d> value);
        bool ReadProperty_DTransform3d (String name, ref AssignmentCounted<DTransform3d> value);
        bool ReadProperty_DVector3d (String name, ref AssignmentCounted<DVector3d> value);
        bool ReadProperty_ICurve (String name, ref AssignmentCounted<ICurve> value);
        bool ReadProperty_ICurveChain (String name, ref AssignmentCounted<ICurveChain> value);
        bool ReadProperty_IGeometry (String name, ref AssignmentCounted<IGeometry> value);
        bool ReadProperty_int (String name, ref AssignmentCounted<int> value);
        bool ReadProperty_IParametricSurface (String name, ref AssignmentCounted<IParametricSurface> value);
        bool ReadProperty_IPlacement (String name, ref AssignmentCounted<IPlacement> value);
        bool ReadProperty_IPrimitiveCurve (String name, ref AssignmentCounted<IPrimitiveCurve> value);
        bool ReadProperty_ISurface (String name, ref AssignmentCounted<ISurface> value);
        bool ReadProperty_ISweepable (String name, ref AssignmentCounted<ISweepable> value);
        /// <summary>
        /// LoopType is read as its own enum type, not as an int.
        /// </summary>
        bool ReadProperty_LoopType (String name, ref AssignmentCounted<LoopType> value);
        bool ReadProperty_String (String name, ref AssignmentCounted<String> value);
        #endregion
        #region Reading Array Items
        /// <summary>
        /// GetArrayItem methods mirror ReadProperty for array items, each still taking a name and a
        /// ref holder; the set of types differs, adding DPoint2d and the point, solid, patch and
        /// curve vector member interfaces but omitting bool, Angle, String, LoopType, DTransform3d,
        /// IPlacement and IParametricSurface.
        /// </summary>
        bool GetArrayItem_double (String name, ref AssignmentCounted <double> value);
        bool GetArrayItem_DPoint2d (String name, ref AssignmentCounted <DPoint2d> value);
        bool GetArrayItem_DPoint3d (String name, ref AssignmentCounted <DPoint3d> value);
        bool GetArrayItem_DVector3d (String name, ref AssignmentCounted <DVector3d> value);
        bool GetArrayItem_ICurve (String name, ref AssignmentCounted <ICurve> value);
        bool GetArrayItem_ICurveChain (String name, ref AssignmentCounted <ICurveChain> value);
        bool GetArrayItem_IGeometry (String name, ref AssignmentCounted <IGeometry> value);
        bool GetArrayItem_int (String name, ref AssignmentCounted <int> value);
        bool GetArrayItem_IPoint (String name, ref AssignmentCounted <IPoint> value);
        bool GetArrayItem_IDgnCurveVectorMember (String name, ref AssignmentCounted <IDgnCurveVectorMember> value);
        bool GetArrayItem_IPrimitiveCurve (String name, ref AssignmentCounted <IPrimitiveCurve> value);
        bool GetArrayItem_ISinglePoint (String name, ref AssignmentCounted <ISinglePoint> value);
        bool GetArrayItem_ISolid (String name, ref AssignmentCounted <ISolid> value);
        bool GetArrayItem_ISurface (String name, ref AssignmentCounted <ISurface> value);
        bool GetArrayItem_ISurfacePatch (String name, ref AssignmentCounted <ISurfacePatch> value);
        bool GetArrayItem_ISweepable (String name, ref AssignmentCounted <ISweepable> value);

        #endregion
        }
    }
