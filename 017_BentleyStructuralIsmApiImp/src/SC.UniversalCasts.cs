/*
 * Converts values between the ISM model's internal types and the public Api_5_0 interface types.
 * Typed overloads convert lists and arrays element by element, and a reflection-based universal
 * cast picks the right overload at run time from a value's actual type. Reads from model objects
 * go through UniversalCastOut5, which searches the Cast5 overloads; writes and method arguments go
 * through UniversalCastIn5, which searches the Cast overloads. Nulls, primitives and ISM objects
 * pass through untouched, and a value with no matching public overload is returned as it is.
 * Making a new type convertible therefore means adding a public overload with exactly the name the
 * lookup uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Static utility class for pointer switching casts between ISM API versions.
    /// </summary>
    internal static partial class SC
    {
        #region Pointer Switching Casts From 5 to 5 for legacy Generated and Internal code
        
        /// <summary>
        /// Each Cast5 overload turns a List of an implementation type into a List of its interface
        /// type by delegating to CastList. The overloads differ only in element types, and
        /// UniversalCastOut5 chooses among them by the list's runtime type.
        /// </summary>
        public static List<IIsmPointReaction> Cast5(this List<IsmPointReaction> list)
        {
            return CastList<IsmPointReaction,IIsmPointReaction>(list);
        }
        
        public static List<IIsmPointSupport> Cast5(this List<IsmPointSupport> list)
        {
            return CastList<IsmPointSupport,IIsmPointSupport>(list);
        }
        
        /// <summary>
        /// This one is declared without this, so it cannot be called as list.Cast5() and must be
        /// written SC.Cast5(list). The reflection lookup finds it either way.
        /// </summary>
        public static List<IIsmPropertyInfo> Cast5(List<IsmPropertyInfo> list)
        {
            return CastList<IsmPropertyInfo,IIsmPropertyInfo>(list);
        }
        
        public static List<IIsmProxy> Cast5(this List<IsmProxy> list)
        {
            return CastList<IsmProxy,IIsmProxy>(list);
        }
        
        public static List<IIsmRadialGrid> Cast5(this List<IsmRadialGrid> list)
        {
            return CastList<IsmRadialGrid,IIsmRadialGrid>(list);
        }
        
        public static List<IIsmRadialGridLine> Cast5(this List<IsmRadialGridLine> list)
        {
            return CastList<IsmRadialGridLine,IIsmRadialGridLine>(list);
        }
        
        public static List<IIsmReaction> Cast5(List<IsmReaction> list)
        {
            return CastList<IsmReaction,IIsmReaction>(list);
        }
        
        public static List<IIsmRebar> Cast5(List<IsmRebar> list)
        {
            return CastList<IsmRebar,IIsmRebar>(list);
        }
        
        public static List<IIsmRebarCage> Cast5(this List<IsmRebarCage> list)
        {
            return CastList<IsmRebarCage,IIsmRebarCage>(list);
        }
        
        public static List<IIsmRebarMaterial> Cast5(this List<IsmRebarMaterial> list)
        {
            return CastList<IsmRebarMaterial,IIsmRebarMaterial>(list);
        }
        
        public static List<IIsmRectangleParallelRebar> Cast5(this List<IsmRectangleParallelRebar> list)
        {
            return CastList<IsmRectangleParallelRebar,IIsmRectangleParallelRebar>(list);
        }
        
        public static List<IIsmRectangleTieRebar> Cast5(this List<IsmRectangleTieRebar> list)
        {
            return CastList<IsmRectangleTieRebar,IIsmRectangleTieRebar>(list);
        }
        
        public static List<IIsmShearStudZone> Cast5(this List<IsmShearStudZone> list)
        {
            return CastList<IsmShearStudZone,IIsmShearStudZone>(list);
        }
        
        public static List<IIsmSineWaveSteelDeck> Cast5(this List<IsmSineWaveSteelDeck> list)
        {
            return CastList<IsmSineWaveSteelDeck,IIsmSineWaveSteelDeck>(list);
        }
        
        public static List<IIsmSingleRebar> Cast5(this List<IsmSingleRebar> list)
        {
            return CastList<IsmSingleRebar,IIsmSingleRebar>(list);
        }
        
        public static List<IIsmSjiParallelChordJoistGirder> Cast5(this List<IsmSjiParallelChordJoistGirder> list)
        {
            return CastList<IsmSjiParallelChordJoistGirder,IIsmSjiParallelChordJoistGirder>(list);
        }
        
        public static List<IIsmSpanningMember> Cast5(List<IsmSpanningMember> list)
        {
            return CastList<IsmSpanningMember,IIsmSpanningMember>(list);
        }
        
        public static List<IIsmSpiralTieRebar> Cast5(this List<IsmSpiralTieRebar> list)
        {
            return CastList<IsmSpiralTieRebar,IIsmSpiralTieRebar>(list);
        }
        
        public static List<IIsmStandardsError> Cast5(List<IsmStandardsError> list)
        {
            return CastList<IsmStandardsError,IIsmStandardsError>(list);
        }
        
        public static List<IIsmStandardSteelDeck> Cast5(this List<IsmStandardSteelDeck> list)
        {
            return CastList<IsmStandardSteelDeck,IIsmStandardSteelDeck>(list);
        }
        
        public static List<IIsmStraightPerpendicularRebar> Cast5(this List<IsmStraightPerpendicularRebar> list)
        {
            return CastList<IsmStraightPerpendicularRebar,IIsmStraightPerpendicularRebar>(list);
        }
        
        public static List<IIsmSteel> Cast5(this List<IsmSteel> list)
        {
            return CastList<IsmSteel,IIsmSteel>(list);
        }
        
        public static List<IIsmStory> Cast5(this List<IsmStory> list)
        {
            return CastList<IsmStory,IIsmStory>(list);
        }
        
        public static List<IIsmSubStructure> Cast5(List<IsmSubStructure> list)
        {
            return CastList<IsmSubStructure,IIsmSubStructure>(list);
        }
        
        public static List<IIsmSupportMember> Cast5(List<IsmSupportMember> list)
        {
            return CastList<IsmSupportMember,IIsmSupportMember>(list);
        }
        
        public static List<IIsmSurfaceForceMemberLoad> Cast5(this List<IsmSurfaceForceMemberLoad> list)
        {
            return CastList<IsmSurfaceForceMemberLoad,IIsmSurfaceForceMemberLoad>(list);
        }
        
        public static List<IIsmSurfaceMember> Cast5(this List<IsmSurfaceMember> list)
        {
            return CastList<IsmSurfaceMember,IIsmSurfaceMember>(list);
        }
        
        public static List<IIsmSurfaceMemberModifier> Cast5(this List<IsmSurfaceMemberModifier> list)
        {
            return CastList<IsmSurfaceMemberModifier,IIsmSurfaceMemberModifier>(list);
        }
        
        public static List<IIsmSurfaceMemberRegion> Cast5(List<IsmSurfaceMemberRegion> list)
        {
            return CastList<IsmSurfaceMemberRegion,IIsmSurfaceMemberRegion>(list);
        }

        public static List<IIsmSurfaceMemberOpening> Cast5(this List<IsmSurfaceMemberOpening> list)
        {
            return CastList<IsmSurfaceMemberOpening, IIsmSurfaceMemberOpening>(list);
        }

        public static List<IIsmTableSection> Cast5(this List<IsmTableSection> list)
        {
            return CastList<IsmTableSection,IIsmTableSection>(list);
        }
        
        public static List<IIsmTableSteelDeck> Cast5(this List<IsmTableSteelDeck> list)
        {
            return CastList<IsmTableSteelDeck,IIsmTableSteelDeck>(list);
        }
        
        public static List<IIsmTableSteelJoist> Cast5(this List<IsmTableSteelJoist> list)
        {
            return CastList<IsmTableSteelJoist,IIsmTableSteelJoist>(list);
        }
        
        public static List<IIsmTimber> Cast5(this List<IsmTimber> list)
        {
            return CastList<IsmTimber,IIsmTimber>(list);
        }
        
        public static List<IIsmVaryingSection> Cast5(this List<IsmVaryingSection> list)
        {
            return CastList<IsmVaryingSection,IIsmVaryingSection>(list);
        }
        
        public static List<IIsmVaryingSectionSegment> Cast5(this List<IsmVaryingSectionSegment> list)
        {
            return CastList<IsmVaryingSectionSegment,IIsmVaryingSectionSegment>(list);
        }
        #endregion
        
        #region Pointer Switching Casts Between Generated and Internal code
        
        /// <summary>
        /// The Cast overloads run the other way, from public interface lists to internal types.
        /// Each accepts any IList implementation, and its declared result type is always List.
        /// </summary>
        public static List<IsmGeometric3D> Cast(IList<IIsmGeometric3D> list)
        {
            return CastList<IIsmGeometric3D, IsmGeometric3D>(list);
        }

        public static List<IsmGrid> Cast(IList<IIsmGrid> list)
        {
            return CastList<IIsmGrid, IsmGrid>(list);
        }

        public static List<IsmMember> Cast(IList<IIsmMember> list)
        {
            return CastList<IIsmMember, IsmMember>(list);
        }

        /// <summary>
        /// This is the only extension method in this group, so list.Cast() syntax works here for
        /// IIsmNode lists and not for the other element types above.
        /// </summary>
        public static List<IsmNode> Cast(this IList<IIsmNode> list)
        {
            return CastList<IIsmNode, IsmNode>(list);
        }

        public static List<IsmObject> Cast(IList<IIsmObject> list)
        {
            return CastList<IIsmObject, IsmObject>(list);
        }

        public static List<IsmPoint2D> Cast(IList<IIsmPoint2D> list)
        {
            return CastList<IIsmPoint2D, IsmPoint2D>(list);
        }

        public static List<IsmSpanningMember> Cast(IList<IIsmSpanningMember> list)
        {
            return CastList<IIsmSpanningMember, IsmSpanningMember>(list);
        }

        public static List<IsmSubStructure> Cast(IList<IIsmSubStructure> list)
        {
            return CastList<IIsmSubStructure, IsmSubStructure>(list);
        }

        public static List<IsmSupportMember> Cast(IList<IIsmSupportMember> list)
        {
            return CastList<IIsmSupportMember, IsmSupportMember>(list);
        }
        #endregion

        #region Pointer Switching Casts To 5 for Generated Code

        /// <summary>
        /// Element types are the same in and out, so these only change the container type to
        /// List&lt;IsmObjectType&gt;. One overload takes any IList, the other a List.
        /// </summary>
        public static List<IsmObjectType> Cast(IList<IsmObjectType> list)
        {
            return CastList<IsmObjectType, IsmObjectType>(list);
        }

        public static List<IsmObjectType> Cast5(List<IsmObjectType> list)
        {
            return CastList<IsmObjectType, IsmObjectType>(list);
        }
        #endregion

        #region Pointer Switching Array Casts 4 to/from 5

        /// <summary>
        /// The array overloads convert interface arrays to internal arrays (Cast) and back (Cast5)
        /// through CastArray. CastArray fills a new array of the same length, so the caller's array
        /// is left unmodified.
        /// </summary>
        public static IsmCurve2D[] Cast(IIsmCurve2D[] array)
        {
            return CastArray<IIsmCurve2D, IsmCurve2D>(array);
        }

        public static IsmCurve3D[] Cast(IIsmCurve3D[] array)
        {
            return CastArray<IIsmCurve3D, IsmCurve3D>(array);
        }

        public static IsmPoint2D[] Cast(IIsmPoint2D[] array)
        {
            return CastArray<IIsmPoint2D, IsmPoint2D>(array);
        }

        public static IsmPoint3D[] Cast(IIsmPoint3D[] array)
        {
            return CastArray<IIsmPoint3D, IsmPoint3D>(array);
        }

        public static IsmSurface2D[] Cast(IIsmSurface2D[] array)
        {
            return CastArray<IIsmSurface2D, IsmSurface2D>(array);
        }

        public static IIsmCurve2D[] Cast5(IsmCurve2D[] array)
        {
            return CastArray<IsmCurve2D, IIsmCurve2D>(array);
        }

        public static IIsmCurve3D[] Cast5(IsmCurve3D[] array)
        {
            return CastArray<IsmCurve3D, IIsmCurve3D>(array);
        }

        public static IIsmPoint2D[] Cast5(IsmPoint2D[] array)
        {
            return CastArray<IsmPoint2D, IIsmPoint2D>(array);
        }

        public static IIsmPoint3D[] Cast5(IsmPoint3D[] array)
        {
            return CastArray<IsmPoint3D, IIsmPoint3D>(array);
        }
        #endregion
        
        #region Universal Casts
        
        /// <summary>
        /// This searches overloads named Cast, so an IIsmPoint3D[] being written becomes an
        /// IsmPoint3D[] through Cast(IIsmPoint3D[]).
        /// </summary>
        public static object UniversalCastIn5(object value)
        {
            // Used for writes to instance objects, i.e model.Pi = value.
            return InternalUniversalCastIn5(value);
        }
        
        /// <summary>
        /// This searches overloads named Cast5. For example, a List&lt;IsmStory&gt; that is read is
        /// matched to Cast5(List&lt;IsmStory&gt;) and returned as List&lt;IIsmStory&gt;.
        /// </summary>
        public static object UniversalCastOut5(object value)
        {
            // Used for reads from instance objects, i.e, var o = value.Pi
            return InternalUniversalCastOut5(value);
        }
        
        /// <summary>
        /// Each argument is converted independently into a new array of the same length, and a null
        /// array gives null.
        /// </summary>
        public static object[] UniversalCastIn5(object[] value)
        {
            // For methods invoked on instance objects
            return InternalUniversalCastIn5(value);
        }
        
        #endregion

        
        #region Misc Casts
        
        /// <summary>
        /// Element types need no change here; these only turn any IList into a List so callers get
        /// the concrete type.
        /// </summary>
        public static List<double> Cast(IList<double> list)
        {
            return CastList<double, double>(list);
        }

        public static List<string> Cast(this IList<string> list)
        {
            return CastList<string, string>(list);
        }
        #endregion
        
        
        #region Private Implementations
        
        /// <summary>
        /// Converts through the underlying integer: the value is boxed, turned into an int by
        /// Convert.ToInt32, then rebuilt as Type2 by Enum.ToObject. Members therefore match by
        /// number, not by name. A Type1 member numbered 300 becomes the Type2 member numbered 300,
        /// or an unnamed 300 if Type2 defines none.
        /// </summary>
        private static Type2 CastEnum<Type1,Type2>(Type1 value) where Type1: struct where Type2: struct
        {
            Type enumType = typeof(Type2);
            // An underlying value outside the int range makes Convert.ToInt32 throw
            // OverflowException.
            int intCastFrom = System.Convert.ToInt32((object)value);
            object toCast = Enum.ToObject(enumType, intCastFrom);
            return (Type2)toCast;
        }

        /// <summary>
        /// This does the same conversion as CastEnum, except that a null input returns null before
        /// any conversion is tried.
        /// </summary>
        private static Nullable<Type2> CastNullableEnum<Type1,Type2>(Nullable<Type1> value) where Type1: struct where Type2: struct
        {
            Type enumType = typeof(Type2);
            if (value == null)
                return null;
            int intCastFrom = System.Convert.ToInt32((object)value.Value);
            object toCast = Enum.ToObject(enumType, intCastFrom);
            return (Type2)toCast;
        }
        
        /// <summary>
        /// Every list overload in this class funnels through here, so any change in how
        /// IsmUtilities.CastList treats nulls or elements that do not convert affects them all.
        /// </summary>
        private static List<Type2> CastList<Type1,Type2>(IList<Type1> list)
        {
            return IsmUtilities.CastList<Type1, Type2>(list);
        }

        
        private static Type2[] CastArray<Type1,Type2>(Type1[] array)
        {
            if (array == null)
                return null;
            Type2[] castArray = new Type2[array.Length];
            for (int i = 0 ; i < array.Length ; ++i)
            {
                // The cast goes through object because the type parameters are unconstrained, and
                // C# allows no direct cast between two unrelated type parameters. At run time, an
                // element that is not a Type2 throws InvalidCastException, while null references
                // pass through when the types are reference types.
                castArray[i] = (Type2)(object)array[i];
            }

            return castArray;
        }

        /// <summary>
        /// The In3, In4 and In5 helpers all search for Cast overloads. The Out helpers differ only
        /// in the name they search for: Cast3, Cast4 or Cast5.
        /// </summary>
        private static object InternalUniversalCastIn3(object value)
        {
            return InternalUniversalCast("Cast", value);
        }

        private static object[] InternalUniversalCastIn3(object[] value)
        {
            return InternalUniversalCast("Cast", value);
        }

        private static object InternalUniversalCastOut3(object value)
        {
            return InternalUniversalCast("Cast3", value);
        }
        
        private static object InternalUniversalCastIn4(object value)
        {
            return InternalUniversalCast("Cast", value);
        }

        private static object[] InternalUniversalCastIn4(object[] value)
        {
            return InternalUniversalCast("Cast", value);
        }

        private static object InternalUniversalCastOut4(object value)
        {
            return InternalUniversalCast("Cast4", value);
        }
        
        private static object InternalUniversalCastIn5(object value)
        {
            return InternalUniversalCast("Cast", value);
        }

        private static object[] InternalUniversalCastIn5(object[] value)
        {
            return InternalUniversalCast("Cast", value);
        }

        private static object InternalUniversalCastOut5(object value)
        {
            return InternalUniversalCast("Cast5", value);
        }
        
        
        /// <summary>
        /// Checks run cheapest first. Null returns before GetType, so no exception arises.
        /// Primitive values and values that are already IsmObject, IsmModel or IsmGeometric return
        /// as they are, and only the remaining values reach the reflection lookup.
        /// </summary>
        private static object InternalUniversalCast(string methodName, object value)
        {
            // First query to see if we have a non-ism object...

            if (value == null)
                return null;

            Type type = value.GetType();

            // IsPrimitive is false for string, decimal and enums, so those values continue on to
            // the reflection lookup.
            if (type.IsPrimitive)
                return value;
            
            if (value is IsmObject)
                return value; 
            
            if (value is IsmModel)
                return value;
                
            if (value is IsmGeometric)
                return value;

            Type typeOfSC = typeof(SC);

            Type[] types = new Type[]{value.GetType()};

            // GetMethod with a one-element type array looks for a public method of SC named
            // methodName that takes a single parameter fitting the value's runtime type. The
            // private helpers in this class, such as CastList, are never candidates.
            System.Reflection.MethodInfo miCast = typeOfSC.GetMethod(methodName, types);

            // A type with no matching overload is returned unchanged rather than raising an error,
            // so the result may still be the original type.
            if (miCast == null)
                return value;

            object[] parameters = new object[]{value};                

            // The target is null because the Cast methods are static. An exception thrown inside
            // the chosen overload reaches the caller wrapped in TargetInvocationException.
            object result = miCast.Invoke(null, parameters);

            return result;
        }
        
        private static object[] InternalUniversalCast(string methodName, object[] value)
        {
            if (value == null)
                return null;

            // Each element is converted on its own, so the output can mix converted and untouched
            // values. For example, with methodName "Cast", {IIsmPoint3D[], 2.5, null} becomes
            // {IsmPoint3D[], 2.5, null}.
            object[] castValue = new object[value.Length];
            
            for (int i = 0 ; i < value.Length ; ++i)
            {
                castValue[i] = InternalUniversalCast(methodName, value[i]);
            }
            
            return castValue;
        }
        #endregion
    }
}
