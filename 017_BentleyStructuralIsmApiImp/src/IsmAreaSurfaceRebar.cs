/*
 * Wraps an EC instance as a rebar layout defined by a closed planar boundary and a bar direction.
 * The static constructor registers the property metadata once: base properties first, then
 * boundary, cover, opening flag, the two computed read-only values and the validators that check
 * bar direction and boundary against each other. Local axes come from the bar direction and the
 * fitted boundary plane, and standard form, standards checks and shadow boundary copying rely on
 * them. UpdateProperties recomputes bar count and group weight from a fresh geometry object.
 * Explicit members for three API interface versions forward to the public members.
 */
using System.Collections.Generic;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

using Bentley.Geometry;
using Bentley.Structural;

namespace Bentley.Structural.Ism.ApiImp
{
public class IsmAreaSurfaceRebar : IsmSurfaceRebar,
    Bentley.Structural.Ism.Api_3_0.IIsmAreaSurfaceRebar,
    Bentley.Structural.Ism.Api_4_0.IIsmAreaSurfaceRebar,
    Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar
{
/// <summary>
/// Shared by every instance through PropertyHolderInfo; filled once by the static constructor, so
/// per-instance code never registers properties.
/// </summary>
protected static IsmPropertyHolderInfo s_propertyHolderInfo;

static
IsmAreaSurfaceRebar()
{
    s_propertyHolderInfo = new IsmPropertyHolderInfo( Bentley.Structural.Ism.Api_5_0.IsmObjectType.AreaSurfaceRebar, "IsmAreaSurfaceRebar" );
    InitializePropertyHolderInfo( s_propertyHolderInfo );
    }

/// <summary>
/// Calling any static method forces the static constructor to run, so this empty body is enough to
/// get the metadata registered before instances are created.
/// </summary>
public static void
InitializeClass() // makes sure static is initialized
{
    }


/// <summary>
/// Hides the base static method; the base call must come first so inherited properties exist before
/// this class adds its own. BarDirection is not registered here, only given a validator.
/// </summary>
protected static new void
InitializePropertyHolderInfo( IsmPropertyHolderInfo info )
{
    IsmSurfaceRebar.InitializePropertyHolderInfo( info );
    info.AddEcBoolProperty( "ConsiderMemberOpenings", Api.V2, Api.V5, PropertyEditability.Editable );
    info.AddEcDoubleProperty( "EndAndSideCover", Api.V2, Api.V5, PropertyEditability.Editable, "L" );
    info.AddEcGeometryProperty("LayoutBoundary", Api.V2, Api.V5, typeof(IsmCurve3D),
        PropertyGeometryType.Curve3D, PropertyCoordinateSystem.Global,
        PropertyEditability.Editable, "L");
    // These two are read-only to callers and are written only by UpdateProperties through
    // ForceSetProperty.
    info.AddEcIntProperty( "AutoBarCount", Api.V5, Api.V5, PropertyEditability.Readable );
    info.AddEcDoubleProperty( "AutoGroupBarWeight", Api.V5, Api.V5, PropertyEditability.Readable, "M" );
    info.AddValidator( "LayoutBoundary", ValidateLayoutBoundary );
    info.AddValidator( "BarDirection", ValidateBarDirection );
    }

public
IsmAreaSurfaceRebar( IECInstance ecInstance, IsmModel ismModel )
:   base( ecInstance, ismModel )
{
    }

protected override IsmPropertyHolderInfo
PropertyHolderInfo()
{
    return s_propertyHolderInfo;
    }

/// <summary>
/// Each rule is recorded under its own key after the base checks, covering both boundary shape and
/// the bar direction's relation to the boundary plane.
/// </summary>
public override void
StandardsCheck( IsmStandardsCheckResults checkResults )
{
    base.StandardsCheck( checkResults );
    checkResults.CheckNonNull( "LayoutBoundary.Required", this, LayoutBoundary, "LayoutBoundary must be set." );
    checkResults.CheckBoundaryClosed( "LayoutBoundary.Closed", this, LayoutBoundary, "LayoutBoundary must be closed." );
    checkResults.CheckBoundaryStartPoint( "LayoutBoundary.StartPoint", this, LayoutBoundary,
        "LayoutBoundary must start with min-z, min-y, min-x point." );
    checkResults.CheckBoundaryDirection( "LayoutBoundary.Direction", this, LayoutBoundary,
        "LayoutBoundary must have standard orientation." );
    checkResults.CheckBoundaryPlanar( "LayoutBoundary.Planar", this, LayoutBoundary, "LayoutBoundary must be planar." );
    checkResults.CheckNonNull( "BarDirection.Required", this, BarDirection, "BarDirection must be set." );
    checkResults.CheckUnitVector( "BarDirection.UnitVector", this, BarDirection, "BarDirection must be unit vector." );
    checkResults.CheckVectorInBoundaryPlane( "BarDirection.InLayoutBoundaryPlane",
        this, BarDirection, LayoutBoundary, "BarDirection must be in LayoutBoundary plane." );
    }

protected override void
AdjustForFlippedRAxis()
{
    AdjustForFlippedRAxisSAxis(); // r->t and t->r rotate about s axis
    }

/// <summary>
/// Returns null when the bar direction or the fitted plane is missing or the bar direction leaves
/// the plane. Example: normal (0,0,1) and bar direction (1,0,0) give x = (1,0,0) and y =
/// (0,0,1)×(1,0,0) = (0,1,0).
/// </summary>
protected override IsmAxesOrientation3D
GetAxes()
{
    IsmPoint3D barDir = BarDirection;
    IsmPlane3D boundaryPlane = GetLayoutBoundaryPlane();

    if( barDir == null || boundaryPlane == null )
        return null;

    IsmPoint3D boundaryNormal = boundaryPlane.Normal;

    if( ! barDir.IsPerpendicular( boundaryNormal, IsmTolerances.LooseVectorTolerance ) )
        return null; // invalid bar dir, don't try anything fancy

    IsmPoint3D xAxis = barDir.UnitVector();
    IsmPoint3D yAxis = boundaryNormal.CrossProduct( xAxis ).UnitVector(); // have to be perpendicular

    return new IsmAxesOrientation3D( xAxis, yAxis );
    }

//-------------- Put in standard form -------------------

public override void
PutInStandardForm()
{
    // Base normalisation runs before the boundary is reordered.
    base.PutInStandardForm();
    PutLayoutBoundaryInStandardForm();
    }

/// <summary>
/// Reversing the boundary flips the s and t axes, so the axis adjustment must follow the reversal.
/// A null boundary does nothing.
/// </summary>
public void
ReverseLayoutBoundary()
{
    IsmCurve3D currentLayout = LayoutBoundary;

    if( currentLayout == null )
        return;

    LayoutBoundary = currentLayout.Reversed();
    AdjustForFlippedSAxisTAxis();
    }

public void
PutLayoutBoundaryInStandardForm()
{
    IsmCurve3D currentLayout = LayoutBoundary;

    if( currentLayout == null )
        return;

    // Only the start point moves here; the stored boundary is replaced with the shifted curve.
    if( ! currentLayout.HasStandardBoundaryStartPoint() )
        {
        int index = currentLayout.StandardBoundaryStartPointIndex();
        LayoutBoundary = currentLayout.ShiftedToNewStartPoint( index );
        }

    // The direction test uses the curve read before the shift, while ReverseLayoutBoundary reads
    // the stored property again and so reverses the shifted curve.
    if( ! currentLayout.HasStandardBoundaryDirection() )
        ReverseLayoutBoundary();
    }

//-------------- Validators       -------------------

private static void
ValidateBarDirection( IsmObject ismObject, string propertyName, object propertyValue )
{
    // A null value is accepted with no checks.
    if( propertyValue == null )
        return;

    // The unit-vector check runs before the cast and the plane test.
    IsmPropertyValidators.ValidateUnitVector( ismObject, propertyName, propertyValue );

    IsmPoint3D barDir = (IsmPoint3D)propertyValue;
    IsmAreaSurfaceRebar rebar = (IsmAreaSurfaceRebar)ismObject;
    IsmPlane3D boundaryPlane = rebar.GetLayoutBoundaryPlane();

    // With no boundary yet there is nothing to compare against, so when the boundary is set later
    // its own validator does the comparison.
    if( boundaryPlane == null )
        return;

    IsmPoint3D boundaryNormal = boundaryPlane.Normal;

    // Being perpendicular to the plane normal within the loose tolerance means the direction lies
    // in the boundary plane.
    if( ! boundaryNormal.IsPerpendicular( barDir, IsmTolerances.LooseVectorTolerance ) )
        {
        IsmExceptionHelper.ThrowArgumentInvalid( propertyName, "must be nearly parallel to LayoutBoundary plane" );
        }
    }

private static void
ValidateLayoutBoundary( IsmObject ismObject, string propertyName, object propertyValue )
{
    if( propertyValue == null )
        return;

    // Planar and closed shape is checked before the curve is fitted to a plane.
    IsmPropertyValidators.ValidatePlanarClosedCurve3D( ismObject, propertyName, propertyValue );

    IsmCurve3D curve = (IsmCurve3D)propertyValue;
    IsmAreaSurfaceRebar rebar = (IsmAreaSurfaceRebar)ismObject;
    // Compared against the bar direction already stored; if none is set, only the shape checks
    // apply.
    IsmPoint3D barDir = rebar.BarDirection;

    if( barDir == null )
        return;

    // The plane is fitted to the incoming curve, not to the stored boundary, because the new value
    // has not been stored yet.
    IsmPlane3D boundaryPlane = IsmPlane3D.FitToCurve( curve );

    if( boundaryPlane == null )
        IsmExceptionHelper.ThrowArgumentInvalid( propertyName, "is not valid" );

    IsmPoint3D boundaryNormal = boundaryPlane.Normal;

    if( ! barDir.IsPerpendicular( boundaryNormal, IsmTolerances.LooseVectorTolerance ) )
        {
        IsmExceptionHelper.ThrowArgumentInvalid( propertyName, "must be nearly parallel to BarDirection" );
        }
    }

/// <summary>
/// A new plane is fitted on each call; null when no boundary is set.
/// </summary>
public IsmPlane3D
GetLayoutBoundaryPlane()
{
    IsmCurve3D layoutBoundaryCurve = LayoutBoundary;

    return layoutBoundaryCurve == null ? null : IsmPlane3D.FitToCurve( layoutBoundaryCurve );
    }

public bool? ConsiderMemberOpenings
{
get { return (bool?)GetProperty("ConsiderMemberOpenings"); }
set { SetProperty("ConsiderMemberOpenings", value ); }
}

/// <summary>
/// Looks up the model's shadow object with this Id and compares the two boundaries in this object's
/// local axes, with a separate tolerance for each axis. It returns false when there is no shadow of
/// this type, either boundary is missing, the axes cannot be built or the curves differ beyond
/// tolerance.
/// </summary>
public bool
CopyShadowLayoutBoundary( double rTolerance, double sTolerance, double tTolerance )
{
    IsmAreaSurfaceRebar shadowRebar = Model.FindShadowObject( Id ) as IsmAreaSurfaceRebar;

    if( shadowRebar == null )
        return false;

    IsmCurve3D myBoundary = LayoutBoundary;
    IsmCurve3D shadowBoundary = shadowRebar.LayoutBoundary;
    
    if( myBoundary == null || shadowBoundary == null )
        return false;

    IsmAxesOrientation3D myAxes = GetAxes();

    if( myAxes == null )
        return false;

    if( myBoundary.AxesToleranceEquals( shadowBoundary, myAxes, rTolerance, sTolerance, tTolerance ) )
        {
        // Only on a match does the shadow's curve replace this boundary, through the normal
        // property setter.
        LayoutBoundary = shadowBoundary;
        return true;
        }
    else
        {
        return false;
        }
    }

public double? EndAndSideCover
{
get { return (double?)GetProperty("EndAndSideCover"); }
set { SetProperty("EndAndSideCover", value ); }
}

public IsmCurve3D LayoutBoundary
{
get { return (IsmCurve3D)GetProperty("LayoutBoundary"); }
set { SetProperty("LayoutBoundary", value ); }
}

public override bool
UpdateProperties()
{
    // The returned flag combines the base result with the weight comparison below.
    bool changed = base.UpdateProperties();

    // Built from the current EC instance so the computed values follow the latest stored
    // properties.
    IsmAreaSurfaceRebarGeometry geom = new IsmAreaSurfaceRebarGeometry( EcInstance );
    int? newAutoBarCount = CalculateBarCount( geom );
    // Written only when the value differs, including a change to or from null.
    if( AutoBarCount != newAutoBarCount )
        ForceSetProperty( "AutoBarCount", newAutoBarCount );

    double? newAutoGroupBarWeight = CalculateGroupBarWeight( geom );
    changed |= CompareAndUpdateAutoDoubleProperty( AutoGroupBarWeight, newAutoGroupBarWeight, "AutoGroupBarWeight", 0.0, 0.001 );

    return changed;
    }

public int? AutoBarCount
{
get { return (int?)GetProperty("AutoBarCount"); }
}

public double? AutoGroupBarWeight
{
get { return (double?)GetProperty("AutoGroupBarWeight"); }
}

/// <summary>
/// Null when the geometry is unusable; otherwise the count of detailed global bar curves, which are
/// regenerated on each call.
/// </summary>
public int?
CalculateBarCount( IsmAreaSurfaceRebarGeometry geom )
{
    if( ! geom.IsUseable )
        return null;

    List<IsmCurve3D> curves = geom.DetailedGlobalBarGeometries( null );
    return curves.Count;
    }

public double?
CalculateGroupBarWeight( IsmAreaSurfaceRebarGeometry geom )
{
    if( ! geom.IsUseable )
        return null;

    List<IsmCurve3D> curves = geom.DetailedGlobalBarGeometries( null );
    // The bars are regenerated here rather than shared with CalculateBarCount, so UpdateProperties
    // builds them twice.
    double barMassInApiUnits = geom.GetGroupBarMass( curves );
    // The group mass is scaled by IsmUnits.OneKilogramInApiUnits to give the stored weight.
    double groupBarWeight = barMassInApiUnits * IsmUnits.OneKilogramInApiUnits();
    return groupBarWeight;
    }


#region IIsmAreaSurfaceRebar implementation

#region Bentley.Structural.Ism.Api_3_0.IIsmAreaSurfaceRebar Members

        /// <summary>
        /// The Api_3_0 members only forward to the public members, so validation and side effects
        /// are identical across interface versions.
        /// </summary>
        bool?  Bentley.Structural.Ism.Api_3_0.IIsmAreaSurfaceRebar.ConsiderMemberOpenings {
          get { return this.ConsiderMemberOpenings; }
          set { this.ConsiderMemberOpenings = value; }
	}

		bool Bentley.Structural.Ism.Api_3_0.IIsmAreaSurfaceRebar.CopyShadowLayoutBoundary(double rTolerance, double sTolerance, double tTolerance)
		{
		  return this.CopyShadowLayoutBoundary(rTolerance, sTolerance, tTolerance);
	}

		double?  Bentley.Structural.Ism.Api_3_0.IIsmAreaSurfaceRebar.EndAndSideCover {
          get { return this.EndAndSideCover; }
          set { this.EndAndSideCover = value; }
	}

		Bentley.Structural.Ism.Api_3_0.IIsmCurve3D Bentley.Structural.Ism.Api_3_0.IIsmAreaSurfaceRebar.LayoutBoundary { 
          get { return this.LayoutBoundary; } 
          // The interface curve goes through SC.Cast before reaching the typed property.
          set { this.LayoutBoundary = SC.Cast(value); }
	}

		void Bentley.Structural.Ism.Api_3_0.IIsmAreaSurfaceRebar.ReverseLayoutBoundary()
		{
		  this.ReverseLayoutBoundary();
	}

#endregion
#region Bentley.Structural.Ism.Api_4_0.IIsmAreaSurfaceRebar Members

		/// <summary>
		/// The Api_4_0 members repeat the Api_3_0 forwarding one to one.
		/// </summary>
		bool?  Bentley.Structural.Ism.Api_4_0.IIsmAreaSurfaceRebar.ConsiderMemberOpenings {
          get { return this.ConsiderMemberOpenings; }
          set { this.ConsiderMemberOpenings = value; }
	}

		bool Bentley.Structural.Ism.Api_4_0.IIsmAreaSurfaceRebar.CopyShadowLayoutBoundary(double rTolerance, double sTolerance, double tTolerance)
		{
		  return this.CopyShadowLayoutBoundary(rTolerance, sTolerance, tTolerance);
	}

		double?  Bentley.Structural.Ism.Api_4_0.IIsmAreaSurfaceRebar.EndAndSideCover {
          get { return this.EndAndSideCover; }
          set { this.EndAndSideCover = value; }
	}

		Bentley.Structural.Ism.Api_4_0.IIsmCurve3D Bentley.Structural.Ism.Api_4_0.IIsmAreaSurfaceRebar.LayoutBoundary { 
          get { return this.LayoutBoundary; } 
          set { this.LayoutBoundary = SC.Cast(value); }
	}

		void Bentley.Structural.Ism.Api_4_0.IIsmAreaSurfaceRebar.ReverseLayoutBoundary()
		{
		  this.ReverseLayoutBoundary();
	}

#endregion
#region Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar Members

		bool?  Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar.ConsiderMemberOpenings {
          get { return this.ConsiderMemberOpenings; }
          set { this.ConsiderMemberOpenings = value; }
	}

		bool Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar.CopyShadowLayoutBoundary(double rTolerance, double sTolerance, double tTolerance)
		{
		  return this.CopyShadowLayoutBoundary(rTolerance, sTolerance, tTolerance);
	}

		double?  Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar.EndAndSideCover {
          get { return this.EndAndSideCover; }
          set { this.EndAndSideCover = value; }
	}

		Bentley.Structural.Ism.Api_5_0.IIsmCurve3D Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar.LayoutBoundary { 
          get { return this.LayoutBoundary; } 
          set { this.LayoutBoundary = SC.Cast(value); }
	}

		void Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar.ReverseLayoutBoundary()
		{
		  this.ReverseLayoutBoundary();
	}


		/// <summary>
		/// Only the Api_5_0 interface exposes the computed count and weight; both return the stored
		/// values last written by UpdateProperties.
		/// </summary>
		int?  Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar.AutoBarCount { get { return this.AutoBarCount; } }

		double?  Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar.AutoGroupBarWeight { get { return this.AutoGroupBarWeight; } }

		/// <summary>
		/// Computes from a fresh geometry object without storing anything, so the result can differ
		/// from AutoBarCount until UpdateProperties runs.
		/// </summary>
		int? Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar.CalculateBarCount()
		{
          IsmAreaSurfaceRebarGeometry geom = new IsmAreaSurfaceRebarGeometry( this.EcInstance );
          return this.CalculateBarCount( geom );
	}

		/// <summary>
		/// As with the count, this calculates on demand and leaves AutoGroupBarWeight unchanged.
		/// </summary>
		double? Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar.CalculateGroupBarWeight()
		{
		  IsmAreaSurfaceRebarGeometry geom = new IsmAreaSurfaceRebarGeometry( this.EcInstance );
          return this.CalculateGroupBarWeight( geom );
	}

#endregion

#endregion
}
}
