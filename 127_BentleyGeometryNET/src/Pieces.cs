using System;
using Bentley.GeometryNET.Common;

namespace Bentley.GeometryNET
{
public abstract partial class AnyGeometry
    {
    /// <summary>
    /// The native core keeps no generic geometry objects (curves, vectors, solids and meshes come
    /// through their own wrappers), so there is nothing to promote.
    /// </summary>
    internal static unsafe AnyGeometry CreateStrongTypeFromNativeIGeometry (Bentley.IRefCounted* nativeP, CreateAction action)
        {
        return null;
        }
    }

public partial class CurveBoundedRegionParity
    {
    unsafe void DisposeManagedWrapper ()
        {
        FreeManagedWrapper ();
        m_native = null;
        }
    }

public partial class CurveBoundedRegionUnion
    {
    unsafe void DisposeManagedWrapper ()
        {
        FreeManagedWrapper ();
        m_native = null;
        }
    }

public partial class RgbFactorAsDVector3dEnumerator
    {
    /// <summary>The current colour factor as a vector (red, green, blue).</summary>
    private unsafe DVector3d GetMember ()
        {
        Bentley.RgbFactor* factor = NativeArrays.norlaniaRgbFactorArray_getCP (m_native, m_current);
        return new DVector3d (factor->red, factor->green, factor->blue);
        }
    }

public partial class CommonGeometryToBGNet
    {
    /// <summary>A ruled sweep through the sections of a ruled solid (capped).</summary>
    public static SolidPrimitive ISolidByRuledSweepToSolidPrimitive (ISolidByRuledSweep cg)
        {
        return null == cg ? null : RuledSweep (cg.Sections (), true);
        }

    /// <summary>A ruled sweep through the sections of a ruled surface (not capped).</summary>
    public static SolidPrimitive ISurfaceByRuledSweepToSolidPrimitive (ISurfaceByRuledSweep cg)
        {
        return null == cg ? null : RuledSweep (cg.Sections (), false);
        }

    private static SolidPrimitive RuledSweep (System.Collections.Generic.IEnumerable<ISweepable> sections, bool capped)
        {
        System.Collections.Generic.List<CurveVector> curves = new System.Collections.Generic.List<CurveVector> ();
        foreach (ISweepable section in sections)
            {
            CurveVector curve = ISweepableToCurveVector (section);
            if (null != curve)
                curves.Add (curve);
            }
        return SolidPrimitive.CreateDgnRuledSweep (new DgnRuledSweepDetail (curves, capped));
        }
    }
}
