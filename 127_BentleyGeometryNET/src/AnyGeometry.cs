using System;
using Bentley.GeometryNET.Common;

namespace Bentley.GeometryNET
{
/// <summary>
/// AnyGeometry is a utility root class used for quick cast to AnyPoint, AnyCurvePrimitive,
/// AnySolidPrimitive, or AnyGrep2d.  The Bentley.GeometryNET C#-side tries to include polymorphic
/// behavior here only when there is a compelling case.
/// </summary>
public abstract partial class AnyGeometry
    {
    /// <summary>
    /// The base consturctor
    /// </summary>
    protected AnyGeometry()
        {
        }

    /// <summary>
    /// If the runtime type is AnyCurvePrimitive, it is returned via this property, if not the return value is null.
    /// </summary>
    public virtual AnyCurve AsAnyCurve
        {
        // Each As... property returns null in the base class, and a subclass overrides only the
        // ones that match its own kind. Callers can therefore test the kind with a null check
        // instead of a type cast.
        get { return null; }
        }
    /// <summary>
    /// If the runtime type is IParametricCurve, it is returned via this property, if not the return value is null.
    /// </summary>
    public virtual IParametricCurve AsIParametricCurve
        {
        get { return null; }
        }
    /// <summary>
    /// If the runtime type is AnyPoint, it is returned via this property, if not the return value is null.
    /// </summary>
    public virtual AnyPoint AsAnyPoint
        {
        get { return null; }
        }

    /// <summary>
    /// If the runtime type is AnySolidPrimitive, it is returned via this property, if not the return value is null.
    /// </summary>
    public virtual AnySolid AsAnySolid
        {
        get { return null; }
        }

    /// <summary>
    /// If the runtime type is AnySurface, it is returned via this property, if not the return value is null.
    /// </summary>
    public virtual AnySurface AsAnySurface
        {
        get { return null; }
        }

    /// <summary>
    /// If the runtime type is SolidPrimitiveFactory_GeometryGroup, it is returned via this property, if not the return value is null.
    /// </summary>
    public virtual AnyGroup AsAnyGroup
        {
        get { return null; }
        }

    /// <summary>
    /// If the runtime type is AnyBsurfModelPrimitive, it is returned via this property, if not the return value is null.
    /// </summary>
    public virtual AnyParametricSurface AsAnyParametricSurface
        {
        get { return null; }
        }

    /// <summary>
    /// If the runtime type is AnyAnalyticSolidPrimitive, it is returned via this property, if not the return value is null.
    /// </summary>
    public virtual AnyAnalyticSolid AsAnyAnalyticSolid
        {
        get { return null; }
        }


     /// <summary>
    /// If the runtime type is AnySinglePoint, it is returned via this property, if not the return value is null.
    /// </summary>
    public virtual AnySinglePoint AsAnySinglePoint
        {
        get { return null; }
        }

    /// <summary>
    /// If the runtime type is CurveChain, it is returned via this property, if not the return value is null.
    /// </summary>
    public virtual CurveChain AsCurveChain
        {
        get { return null; }
        }

    /// <summary>
    /// If the runtime type is CurveBoundedRegion, it is returned via this property, if not the return value is null.
    /// </summary>
    public virtual CurveBoundedRegion AsCurveBoundedRegion
        {
        get { return null; }
        }

    /// <summary>
    /// If the runtime type is SingleLoopRegion, it is returned via this property, if not the return value is null.
    /// </summary>
    public virtual SingleLoopRegion AsSingleLoopRegion
        {
        get { return null; }
        }

    /// <summary>
    /// If the runtime type is ParityRegion, it is returned via this property, if not the return value is null.
    /// </summary>
    public virtual ParityRegion AsParityRegion
        {
        get { return null; }
        }
    /// <summary>
    /// If the runtime type is UnionRegion, it is returned via this property, if not the return value is null.
    /// </summary>
    public virtual UnionRegion AsUnionRegion
        {
        get { return null; }
        }

    /// <summary>
    /// If the runtime type is IGeometry, it is returned via this property, if not the return value is null.
    /// </summary>
    public virtual Bentley.GeometryNET.Common.IGeometry AsIGeometry
        {
        // No class in this hierarchy overrides this one, so it stays null for all of them.
        get { return null; }
        }

    /// <summary>
    /// Create an AnyGeometry derivative that can be exposed as a C#-side ref-counted object that
    /// represents the native-side IGeometry.
    /// </summary>
    /// <param name="value">Pointer to a native IGeometry object.</param>
    /// <param name="action">(see enumeration documentation).</param>
    /// <returns>An AnyGeometry derivative.</returns>
    public static unsafe AnyGeometry CreateStrongTypeFromNativeIGeometry(IntPtr value, CreateAction action)
        {
        // The IntPtr overload only converts the pointer and hands it to the native-pointer
        // overload. The caller must pass a pointer to a native IGeometry, because nothing checks
        // the pointer's type before it is cast.
        return CreateStrongTypeFromNativeIGeometry ((Bentley.IRefCounted*)value.ToPointer(), action);
        }
    }
/// <summary>
/// Base Class for all Curve geometry.
/// </summary>
public abstract class AnyCurve : AnyGeometry
    {
    /// <summary>
    /// Returns this if the runtime type is AnyCurvePrimitive.  Otherwise the return value is null.
    /// </summary>
    public override AnyCurve AsAnyCurve
        {
        // Returning this means every subclass of AnyCurve answers as a curve without having to
        // override this property again.
        get { return this; }
        }
    }

/// <summary>
/// Any POINT geometry.
/// </summary>
public abstract class AnyPoint : AnyGeometry
    {
    /// <summary>
    /// Returns this if the runtime type is AnyPoint.  Otherwise the return value is null.
    /// </summary>
    public override AnyPoint AsAnyPoint
        {
        get { return this; }
        }
    }
/// <summary>
/// Any surface geometry.
/// </summary>
public abstract class AnySurface : AnyGeometry
    {
    /// <summary>
    /// Returns this if the runtime type is AnySurface.  Otherwise the return value is null.
    /// </summary>
    public override AnySurface AsAnySurface
        {
        get { return this; }
        }
    }
/// <summary>
/// Any solid geomety.
/// </summary>
public abstract class AnySolid : AnyGeometry
    {
    /// <summary>
    /// Returns this if the runtime type is AnySolidPrimitive.  Otherwise the return value is null.
    /// </summary>
    public override AnySolid AsAnySolid
        {
        get { return this; }
        }
    }
/// <summary>
/// Any group geometry.
/// </summary>
public abstract class AnyGroup : AnyGeometry
    {
    /// <summary>
    /// Returns this if the runtime type is AnyGroup.  Otherwise the return value is null.
    /// </summary>
    public override AnyGroup AsAnyGroup
        {
        get { return this; }
        }
    }

/// <summary>
/// Any parametric surface geometry.
/// </summary>
public abstract class AnyParametricSurface : AnySurface
    {
    /// <summary>
    /// Returns this if the runtime type is AnyParametricSurface.  Otherwise the return value is null.
    /// </summary>
    public override AnyParametricSurface AsAnyParametricSurface
        {
        // AnyParametricSurface inherits the AsAnySurface override from AnySurface, so it answers
        // to both casts.
        get { return this; }
        }
    }
/// <summary>
/// Any curve bounded region geometry.
/// </summary>
public class CurveBoundedRegion : AnySurface
    {
    /// <summary>
    /// Returns this if the runtime type is CurveBoundedRegion.  Otherwise the return value is null.
    /// </summary>
    public override CurveBoundedRegion AsCurveBoundedRegion
        {
        // Unlike its siblings, this class is not abstract, so the override applies directly to
        // instances of it.
        get { return this; }
        }
    }
/// <summary>
/// Any single poitn geometry.
/// </summary>
public abstract class AnySinglePoint : AnyPoint
    {
    /// <summary>
    /// Returns this if the runtime type is AnySinglePoint.  Otherwise the return value is null.
    /// </summary>
    public override AnySinglePoint AsAnySinglePoint
        {
        // Through inheritance it also answers to AsAnyPoint, because AnySinglePoint derives from
        // AnyPoint.
        get { return this; }
        }
    }
/// <summary>
/// Any analytic solid geometry.
/// </summary>
public abstract class AnyAnalyticSolid : AnySolid
    {
    /// <summary>
    /// Returns  this if the runtime type is AnyAnalyticSolid.  Otherwise the return value is null.
    /// </summary>
    public override AnyAnalyticSolid AsAnyAnalyticSolid
        {
        // Through inheritance it also answers to AsAnySolid.
        get { return this; }
        }
    }
/// <summary>
/// Represents /represent a GeometryGroup, which is an ordered set of other AnyGeometry types.
/// </summary>
public class GeometryGroup : AnyGroup
    {
    /// <summary>
    /// Nothing in this class assigns the list, so Members returns null until it is set elsewhere.
    /// </summary>
    System.Collections.Generic.List<AnyGeometry> m_members;
    /// <summary>
    /// Gets the members of this group.
    /// </summary>
    public System.Collections.Generic.IList<AnyGeometry> Members
        {
        // The list itself is returned, not a copy, so callers who add or remove members change the
        // group directly.
        get { return m_members; }
        }
    }
/// <summary>
/// Any single position geometry.
/// </summary>
public class Coordinate : AnySinglePoint
    {
    /// <summary>
    /// DPoint3d is a value type, so AsDPoint3d returns a copy, and changing that copy leaves this
    /// position unchanged.
    /// </summary>
    DPoint3d m_xyz;
    /// <summary>
    /// Gets a DPoint3d struct representing this position.
    /// </summary>
    public DPoint3d AsDPoint3d
        {
        get { return m_xyz; }
        }
    /// <summary>
    /// Gets the x coordinate of this position.
    /// </summary>
    public double X
        {
        get { return m_xyz.X; }
        }
    /// <summary>
    /// Gets the y coordinate of this position.
    /// </summary>
    public double Y
        {
        get { return m_xyz.Y; }
        }
    /// <summary>
    /// Gets the z coordinate of this position.
    /// </summary>
    public double Z
        {
        get { return m_xyz.Z; }
        }
    }
}
