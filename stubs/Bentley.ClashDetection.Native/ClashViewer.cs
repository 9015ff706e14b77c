// Stands in for the native geographic-coordinate half of the clash results viewer (158): the stand-in host's design
// files have no geographic coordinate system, so no conversion succeeds and no change is ever reported.
using System;

/// <summary>Converts the design file's coordinates to WGS84 through its geographic coordinate system.</summary>
public static class GeoCoordinateSystemConverterManaged
    {
    /// <summary>The error of a file with no geographic coordinate system.</summary>
    public const int NoCoordinateSystem = 1;

    public static int UorsToWGS84LatLong (ref double longitude, ref double latitude, ref double altitude, Bentley.Geometry.DPoint3d point)
        {
        return NoCoordinateSystem;
        }

    /// <summary>Whether the design file has a geographic coordinate system.</summary>
    public static bool GeoCoordinateSystemCreated () { return false; }

    public static string GetErrorMessage (int error)
        {
        return NoCoordinateSystem == error ? "The design file has no geographic coordinate system." : null;
        }
    }

/// <summary>Calls back when the design file's geographic coordinate system changes or is deleted.</summary>
public sealed class ClashGeoCoordinateEventHandlerManaged : IDisposable
    {
    private Action m_callback;
    public ClashGeoCoordinateEventHandlerManaged (Action callback) { m_callback = callback; }
    public void Dispose () { m_callback = null; }
    }

// The host's view modifiers that the clash viewer (InterferenceViewer) drives: they change how the host's views draw
// (clip, hilite, neighbourhood, zoom). The stand-in host has no renderer: they keep what they were asked to show.
public partial struct ViewModifier { public int Applied; }

/// <summary>Zooms the host's views to a range: here it keeps the last range and counts the zooms.</summary>
public partial struct ViewZoomer { public _dRange3d Range; public int ZoomCount; }

public partial struct ViewClipModifierContext { public _dRange3d ClipRange; }

/// <summary>The elements the viewer hilites.</summary>
public partial struct ViewHiliteModifierContext
    {
    public int HiliteCount;
    public void ClearHilites () { HiliteCount = 0; }
    }

/// <summary>A set of elements around the clashes that the view keeps shown.</summary>
public partial struct Neighborhood
    {
    public int Count;
    public void Clear () { Count = 0; }
    }

public unsafe partial struct NeighborhoodViewModifierContext
    {
    private Neighborhood m_toModify, m_new;
    // The context lives in unmanaged memory (the viewer allocates it), so its fields don't move.
    public Neighborhood* GetNeighborhoodToModify () { fixed (Neighborhood* p = &m_toModify) return p; }
    public Neighborhood* GetNewNeighborhood () { fixed (Neighborhood* p = &m_new) return p; }
    }
