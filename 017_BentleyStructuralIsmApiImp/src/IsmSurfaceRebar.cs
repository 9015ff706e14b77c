/*
 * Abstract base for surface rebar. It adds bar direction, bar spacing and start and end hook
 * angles to IsmRebar's properties, and keeps the hook angles consistent when the local axes flip.
 * Subclasses supply GetAxes and AdjustForFlippedRAxis. FlipBarDirection negates BarDirection and
 * then calls AdjustForFlippedRAxis, and PutInStandardForm flips only when the direction is not in
 * standard r-axis form. Three private helpers remap a hook angle by reflection (π − a), negation
 * (−a) or a half turn (π + a), converting to internal units and back around
 * IsmMath.NormalizeAngle.
 */
using System;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

using Bentley.Geometry;
using Bentley.Structural;

namespace Bentley.Structural.Ism.ApiImp
{
public abstract class IsmSurfaceRebar : IsmRebar,
    Bentley.Structural.Ism.Api_3_0.IIsmSurfaceRebar,
    Bentley.Structural.Ism.Api_4_0.IIsmSurfaceRebar,
    Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar
{
/// <summary>
/// May return null when no frame can be formed. HookGlobalAxes then returns null as well.
/// </summary>
protected abstract IsmAxesOrientation3D GetAxes();
/// <summary>
/// Called by FlipBarDirection after the negated direction has been stored, so subclasses can remap
/// start and end data and hook angles.
/// </summary>
protected abstract void AdjustForFlippedRAxis();

/// <summary>
/// Static, and hidden by the subclass's new method, which must call this first. BarDirection is
/// stored as a global vector and validated as a unit vector. Both hook angles are validated by
/// ValidateStandardAngle.
/// </summary>
protected static void
InitializePropertyHolderInfo( IsmPropertyHolderInfo info )
{
    IsmRebar.InitializePropertyHolderInfo( info );
    info.AddEcGeometryProperty("BarDirection", Api.V2, Api.V5, typeof(IsmPoint3D),
        PropertyGeometryType.Point3D, PropertyCoordinateSystem.GlobalVector,
        PropertyEditability.Editable, null);
    info.AddEcDoubleProperty( "BarSpacing", Api.V2, Api.V5, PropertyEditability.Editable, "L" );
    info.AddEcDoubleProperty( "EndHookDirection", Api.V2, Api.V5, PropertyEditability.Editable, "PA" );
    info.AddEcDoubleProperty( "StartHookDirection", Api.V2, Api.V5, PropertyEditability.Editable, "PA" );
    info.AddValidator( "BarDirection", IsmPropertyValidators.ValidateUnitVector );
    info.AddValidator( "EndHookDirection", IsmPropertyValidators.ValidateStandardAngle );
    info.AddValidator( "StartHookDirection", IsmPropertyValidators.ValidateStandardAngle );
    }

public
IsmSurfaceRebar( IECInstance ecInstance, IsmModel ismModel )
:   base( ecInstance, ismModel )
{
    }


/// <summary>
/// A hook direction is required only when HookNeedsDirection reports that the current hook type
/// needs one. With no such hook, a null angle passes.
/// </summary>
public override void
StandardsCheck( IsmStandardsCheckResults checkResults )
{
    base.StandardsCheck( checkResults );
    checkResults.CheckNonNull( "BarDirection.Required", this, BarDirection, "BarDirection must be set." );
    checkResults.CheckNonNull( "BarSpacing.Required", this, BarSpacing, "BarSpacing must be set." );

    if( HookNeedsDirection(EndHook) )
        {
        checkResults.CheckNonNull( "EndHookDirection.Required", this, EndHookDirection,
            "EndHookDirection must be set for current EndHook type" );
        }

    if( HookNeedsDirection(StartHook) )
        {
        checkResults.CheckNonNull( "StartHookDirection.Required", this, StartHookDirection,
            "StartHookDirection must be set for current StartHook type" );
        }
    }

/// <summary>
/// The base swaps the rest of the start and end data. The temporary keeps the end angle so that it
/// is not lost when the start angle is copied over it.
/// </summary>
protected override void
FlipBarStartAndEnd()
{
    base.FlipBarStartAndEnd();
    double? tempAngle = EndHookDirection;
    EndHookDirection = StartHookDirection;
    StartHookDirection = tempAngle;
    }

public virtual void
PutInStandardForm()
{
    PutBarDirectionInStandardForm();
    }

public void
PutBarDirectionInStandardForm()
{
    IsmPoint3D barDir = BarDirection;

    if( barDir == null )
        return;

    if( ! barDir.HasStandardRAxisDirection() )
        FlipBarDirection();
    }

/// <summary>
/// A null direction is a no-op. Because the subclass hook runs right after the negation, the hook
/// angles always follow the flipped axis.
/// </summary>
public void
FlipBarDirection()
{
    IsmPoint3D barDir = BarDirection;

    if( barDir == null )
        return;

    BarDirection = barDir.Times(-1);
    AdjustForFlippedRAxis();
    }

/// <summary>
/// The swap and the angle map commute here, because the same map is applied to both angles.
/// </summary>
protected void
AdjustForFlippedRAxisSAxis()
{
    FlipBarStartAndEnd();
    StartHookDirection = AdjustHookAngleForFlipedRAxisSAxis(StartHookDirection);
    EndHookDirection = AdjustHookAngleForFlipedRAxisSAxis(EndHookDirection);
    }

protected void
AdjustForFlippedRAxisTAxis()
{
    FlipBarStartAndEnd();
    StartHookDirection = AdjustHookAngleForFlipedRAxisTAxis(StartHookDirection);
    EndHookDirection = AdjustHookAngleForFlipedRAxisTAxis(EndHookDirection);
    }

protected void
AdjustForFlippedSAxisTAxis()
{
    StartHookDirection = AdjustHookAngleForFlipedSAxisTAxis(StartHookDirection);
    EndHookDirection = AdjustHookAngleForFlipedSAxisTAxis(EndHookDirection);
    }

/// <summary>
/// Null stays null. Example: with an API angle unit of degrees, 30 becomes π/6 internally, and π −
/// π/6 = 5π/6 goes to NormalizeAngle, which is 150 when converted back.
/// </summary>
private double?
AdjustHookAngleForFlipedRAxisSAxis( double? hookAngle )
{
    if( hookAngle == null )
        return null;

    double degreesToInternalAngle = IsmUnitConverter.ApiToInternalAngle(1);
    double internalAngle = hookAngle.Value * degreesToInternalAngle;
    double adjustedAngle = Math.PI - internalAngle;
    double normalizedAdjustedAngle = IsmMath.NormalizeAngle( adjustedAngle );
    return normalizedAdjustedAngle / degreesToInternalAngle;
    }

/// <summary>
/// Null stays null. Negates the angle. Example: 30 degrees gives −π/6 before NormalizeAngle brings
/// it into its standard range and it is converted back.
/// </summary>
private double?
AdjustHookAngleForFlipedRAxisTAxis( double? hookAngle )
{
    if( hookAngle == null )
        return null;

    double degreesToInternalAngle = IsmUnitConverter.ApiToInternalAngle(1);
    double internalAngle = hookAngle.Value * degreesToInternalAngle;
    double adjustedAngle = - internalAngle;
    double normalizedAdjustedAngle = IsmMath.NormalizeAngle( adjustedAngle );
    return normalizedAdjustedAngle / degreesToInternalAngle;
    }

/// <summary>
/// Null stays null. Adds half a turn. Example: 30 degrees gives 7π/6, which is 210 degrees before
/// normalization.
/// </summary>
private double?
AdjustHookAngleForFlipedSAxisTAxis( double? hookAngle )
{
    if( hookAngle == null )
        return null;

    double degreesToInternalAngle = IsmUnitConverter.ApiToInternalAngle(1);
    double internalAngle = hookAngle.Value * degreesToInternalAngle;
    double adjustedAngle = Math.PI + internalAngle;
    double normalizedAdjustedAngle = IsmMath.NormalizeAngle( adjustedAngle );
    return normalizedAdjustedAngle / degreesToInternalAngle;
    }

#region IIsmSurfaceRebar

public IsmPoint3D BarDirection
{
get { return (IsmPoint3D)GetProperty("BarDirection"); }
set { SetProperty("BarDirection", value ); }
}

public double? BarSpacing
{
get { return (double?)GetProperty("BarSpacing"); }
set { SetProperty("BarSpacing", value ); }
}

public double? EndHookDirection
{
get { return (double?)GetProperty("EndHookDirection"); }
set { SetProperty("EndHookDirection", value ); }
}

/// <summary>
/// Maps the fixed local hook frame into global space with the subclass axes. Returns null while
/// GetAxes cannot build a frame.
/// </summary>
public IsmRebarHookAxes HookGlobalAxes
{
get
    {
    IsmAxesOrientation3D axes = GetAxes();
    return axes == null ? null : HookLocalAxes.ToGlobalAxes( axes );
    }
}

/// <summary>
/// A new object is built on each read, with the x axis (1,0,0) and the y axis (0,1,0). This is the
/// frame in which the hook angles are given.
/// </summary>
public IsmRebarHookAxes HookLocalAxes
{
get
    {
    IsmPoint3D zeroDirection = new IsmPoint3D( 1.0, 0, 0 );
    IsmPoint3D hundredDirection = new IsmPoint3D( 0, 1.0, 0 );
    IsmAxesOrientation3D localAxes = new IsmAxesOrientation3D( zeroDirection, hundredDirection );
    return new IsmRebarHookAxes( localAxes );
    }
}

public double? StartHookDirection
{
get { return (double?)GetProperty("StartHookDirection"); }
set { SetProperty("StartHookDirection", value ); }
}

#endregion

#region IIsmSurfaceRebar implementation

#region Bentley.Structural.Ism.Api_3_0.IIsmSurfaceRebar Members

		/// <summary>
		/// Each versioned interface forwards to the public members. The BarDirection setters pass
		/// their value through SC.Cast.
		/// </summary>
		Bentley.Structural.Ism.Api_3_0.IIsmPoint3D Bentley.Structural.Ism.Api_3_0.IIsmSurfaceRebar.BarDirection { 
          get { return this.BarDirection; } 
          set { this.BarDirection = SC.Cast(value); }
	}

		double? Bentley.Structural.Ism.Api_3_0.IIsmSurfaceRebar.BarSpacing { 
          get { return this.BarSpacing; } 
          set { this.BarSpacing = value; }
	}

		double? Bentley.Structural.Ism.Api_3_0.IIsmSurfaceRebar.EndHookDirection { 
          get { return this.EndHookDirection; } 
          set { this.EndHookDirection = value; }
	}

		void Bentley.Structural.Ism.Api_3_0.IIsmSurfaceRebar.FlipBarDirection()
		{
		  this.FlipBarDirection();
	}

		Bentley.Structural.Ism.Api_3_0.IIsmRebarHookAxes Bentley.Structural.Ism.Api_3_0.IIsmSurfaceRebar.HookGlobalAxes { get { return this.HookGlobalAxes; } }

		Bentley.Structural.Ism.Api_3_0.IIsmRebarHookAxes Bentley.Structural.Ism.Api_3_0.IIsmSurfaceRebar.HookLocalAxes { get { return this.HookLocalAxes; } }

		void Bentley.Structural.Ism.Api_3_0.IIsmSurfaceRebar.PutInStandardForm()
		{
		  this.PutInStandardForm();
	}

		double? Bentley.Structural.Ism.Api_3_0.IIsmSurfaceRebar.StartHookDirection { 
          get { return this.StartHookDirection; } 
          set { this.StartHookDirection = value; }
	}

#endregion
#region Bentley.Structural.Ism.Api_4_0.IIsmSurfaceRebar Members

		Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmSurfaceRebar.BarDirection { 
          get { return this.BarDirection; } 
          set { this.BarDirection = SC.Cast(value); }
	}

		double? Bentley.Structural.Ism.Api_4_0.IIsmSurfaceRebar.BarSpacing { 
          get { return this.BarSpacing; } 
          set { this.BarSpacing = value; }
	}

		double? Bentley.Structural.Ism.Api_4_0.IIsmSurfaceRebar.EndHookDirection { 
          get { return this.EndHookDirection; } 
          set { this.EndHookDirection = value; }
	}

		void Bentley.Structural.Ism.Api_4_0.IIsmSurfaceRebar.FlipBarDirection()
		{
		  this.FlipBarDirection();
	}

		Bentley.Structural.Ism.Api_4_0.IIsmRebarHookAxes Bentley.Structural.Ism.Api_4_0.IIsmSurfaceRebar.HookGlobalAxes { get { return this.HookGlobalAxes; } }

		Bentley.Structural.Ism.Api_4_0.IIsmRebarHookAxes Bentley.Structural.Ism.Api_4_0.IIsmSurfaceRebar.HookLocalAxes { get { return this.HookLocalAxes; } }

		void Bentley.Structural.Ism.Api_4_0.IIsmSurfaceRebar.PutInStandardForm()
		{
		  this.PutInStandardForm();
	}

		double? Bentley.Structural.Ism.Api_4_0.IIsmSurfaceRebar.StartHookDirection { 
          get { return this.StartHookDirection; } 
          set { this.StartHookDirection = value; }
	}

#endregion
#region Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar Members

		Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar.BarDirection { 
          get { return this.BarDirection; } 
          set { this.BarDirection = SC.Cast(value); }
	}

		double? Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar.BarSpacing { 
          get { return this.BarSpacing; } 
          set { this.BarSpacing = value; }
	}

		double? Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar.EndHookDirection { 
          get { return this.EndHookDirection; } 
          set { this.EndHookDirection = value; }
	}

		void Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar.FlipBarDirection()
		{
		  this.FlipBarDirection();
	}

		Bentley.Structural.Ism.Api_5_0.IIsmRebarHookAxes Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar.HookGlobalAxes { get { return this.HookGlobalAxes; } }

		Bentley.Structural.Ism.Api_5_0.IIsmRebarHookAxes Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar.HookLocalAxes { get { return this.HookLocalAxes; } }

		void Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar.PutInStandardForm()
		{
		  this.PutInStandardForm();
	}

		double? Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar.StartHookDirection { 
          get { return this.StartHookDirection; } 
          set { this.StartHookDirection = value; }
	}

#endregion

#endregion
}
}
