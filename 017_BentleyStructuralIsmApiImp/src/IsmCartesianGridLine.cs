/*
 * Models one straight line of a Cartesian grid. Its kind, coordinate and extents are stored as EC
 * properties, read and written through GetProperty and SetProperty. The static constructor fills
 * one shared IsmPropertyHolderInfo with the base grid-line properties plus four of its own, and
 * PropertyHolderInfo hands that same object to every instance. Line builds a 3D segment from the
 * owning grid's origin and axes, and uses the grid's coordinate bounds in place of any extent the
 * line leaves unset. CopyShadowId finds a matching line in the shadow grid and takes over its id.
 * The 3.0, 4.0 and 5.0 interface blocks forward to the public members.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.Structural.Ism.ApiImp
{
public class IsmCartesianGridLine : IsmGridLine, Api_3_0.IIsmCartesianGridLine, Api_4_0.IIsmCartesianGridLine, Api_5_0.IIsmCartesianGridLine

    {
    /// <summary>
    /// Shared by all instances and filled once, when the static constructor runs before the type is
    /// first used.
    /// </summary>
    protected static IsmPropertyHolderInfo s_propertyHolderInfo = new IsmPropertyHolderInfo (Api_5_0.IsmObjectType.CartesianGridLine, "IsmCartesianGridLine");

    static IsmCartesianGridLine ()
        {
        InitializePropertyHolderInfo (s_propertyHolderInfo);
        }

    public static new void InitializeClass()
        {
        // Just forces the static constructor to get called.
        // Calling this method from a client means that all of the classes will be initialized.
        ;
        }

    /// <summary>
    /// The base grid-line properties are registered first, then this class's four. GridLineKind is
    /// registered as only Readable, which is why InitializeReferences sets it with
    /// ForceSetProperty. The three doubles are registered as Editable.
    /// </summary>
    protected static new void InitializePropertyHolderInfo (IsmPropertyHolderInfo info)
        {
        IsmGridLine.InitializePropertyHolderInfo (info);

        info.AddEcEnumProperty ("GridLineKind", Api.V2, Api.V5, typeof (Api_5_0.IsmGridLineKind), PropertyEditability.Readable);
        info.AddEcDoubleProperty ("Coordinate", Api.V2, Api.V5, PropertyEditability.Editable, "L");
        info.AddEcDoubleProperty ("MaximumExtent", Api.V2, Api.V5, PropertyEditability.Editable, "L");
        info.AddEcDoubleProperty ("MinimumExtent", Api.V2, Api.V5, PropertyEditability.Editable, "L");
        }

    public IsmCartesianGridLine (IECInstance ecInstance, IsmModel ismModel): base (ecInstance, ismModel)
        {
        }

    protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
        return s_propertyHolderInfo;
        }

    public override void StandardsCheck (IsmStandardsCheckResults checkResults)
        {
        base.StandardsCheck (checkResults);

        // Only Coordinate is checked as required. The extents may stay unset because
        // EffectiveMinimumExtent and EffectiveMaximumExtent fall back to the grid's bounds.
        checkResults.CheckNonNull ("Coordinate.Required", this, Coordinate, "Coordinate must be set.");
        }

    /// <summary>
    /// Expects at least three entries in this order: an id string, the owning IsmGrid and an
    /// IsmGridLineKind. A shorter array throws IndexOutOfRangeException, and wrong types throw
    /// InvalidCastException. ForceSetProperty is needed for GridLineKind because that property is
    /// registered read-only.
    /// </summary>
    public override void InitializeReferences (params object[] references)
        {
        String                  id = (String)references[0];
        IsmGrid                 grid = (IsmGrid)references[1];
        ForceSetProperty ("Grid", grid);
        Api_5_0.IsmGridLineKind kind = (Api_5_0.IsmGridLineKind)references[2];
        ForceSetProperty ("GridLineKind", kind);
        }

    /// <summary>
    /// Returns Line, so Curve is null whenever Line cannot be built, for example when there is no
    /// grid or the coordinate is unset.
    /// </summary>
    public override IsmCurve3D Curve
    //-------------------------------------------------------------------------------------------//
    { get { return this.Line; } }

    public override Api_5_0.IsmGridLineKind GridLineKind
    //-------------------------------------------------------------------------------------------//
        {
        get
            {
            // An unset kind, or any value other than R or S, is logged and then reported as R.
            // Because of this the getter never returns null, and exactly one of IsRGridLine and
            // IsSGridLine is true.
            var kind = (Api_5_0.IsmGridLineKind?)this.GetProperty ("GridLineKind");

            if (kind != Api_5_0.IsmGridLineKind.R && kind != Api_5_0.IsmGridLineKind.S)
                {
                if (kind == null)
                    IsmLogger.error ("Unset GridLineKind in IsmCartesianGridLine.GridLineKind");
                else
                    IsmLogger.error ("Bad GridLineKind in IsmCartesianGridLine.GridLineKind");

                return Api_5_0.IsmGridLineKind.R;
                }
            else
                return kind.Value;
            }
        }

    public double? Coordinate
    //-------------------------------------------------------------------------------------------//
        {
        get { return (double?)this.GetProperty ("Coordinate"); }
        set { this.SetProperty ("Coordinate", value); }
        }

    /// <summary>
    /// Returns true only when it renames this line to the id of a matching shadow grid line. It
    /// returns false if there is no grid, no coordinate, no shadow grid or no match, if the id is
    /// already used in the model, or if any exception is thrown. On success the line keeps its own
    /// coordinate and takes only the id.
    /// </summary>
    public bool CopyShadowId (double tolerance)
    //-------------------------------------------------------------------------------------------//
        {
        try
            {
            IsmCartesianGrid grid = this.Grid;
            double? coordinate = this.Coordinate;
            if (grid == null || coordinate == null)
                return false;

            IsmCartesianGrid shadowGrid = (IsmCartesianGrid)grid.ShadowObject();
            if (shadowGrid == null)
                return false;

            // Only shadow lines of the same kind are compared. The first one whose Coordinate
            // IsmMath.DoubleEquals accepts within tolerance wins, and any later matches are
            // ignored.
            List<IsmCartesianGridLine> shadowGridLines = this.IsRGridLine ? shadowGrid.RGridLines : shadowGrid.SGridLines;
            String shadowGridLineId = null;

            foreach (var shadowGridLine in shadowGridLines)
                {
                if (IsmMath.DoubleEquals (coordinate, shadowGridLine.Coordinate, 0.0, tolerance))
                    {
                    shadowGridLineId = shadowGridLine.Id;
                    break;
                    }
                }

            if (shadowGridLineId == null)
                return false;

 
             // The API rules won't allow two grid lines in a grid to have the same objectId so the
            // desired objectId needs to be in limbo. To accomplish this we simply do swap and then
            // ignore the now incorrect coordinates.

            if (this.Model.FindObject (shadowGridLineId) != null)
                return false;

            // Reached only after FindObject has shown that no object in the model already holds
            // the shadow id. This keeps two objects from ending up with the same id.
            this.Model.ChangeObjectIds (this, this.Id, shadowGridLineId);/// We must use Id here because we need the original (non-shadow) id.

            return true;
            }
        catch
            {
            return false;
            }
        }

    /// <summary>
    /// Uses the line's own MaximumExtent when it is set. Otherwise it takes the grid's bound in the
    /// other direction, because an R line is extended along the S axis. For example, an R line with
    /// no MaximumExtent on a grid whose MaximumSGridCoordinate is 30 yields 30. The result is null
    /// when there is no grid.
    /// </summary>
    public double? EffectiveMaximumExtent
    //-------------------------------------------------------------------------------------------//
        {
        get
            {
            double? effMaxExtent = this.MaximumExtent;

            if (effMaxExtent != null)
                return effMaxExtent;

            IsmCartesianGrid grid = this.Grid;

            if (grid != null)
                {
                if (this.IsRGridLine)
                    return grid.MaximumSGridCoordinate;
                else
                    return grid.MaximumRGridCoordinate;
                }

            return null;
            }
        }

    /// <summary>
    /// Mirrors EffectiveMaximumExtent: it uses the line's own MinimumExtent if set, otherwise
    /// MinimumSGridCoordinate for an R line or MinimumRGridCoordinate for an S line, and null when
    /// there is no grid.
    /// </summary>
    public double? EffectiveMinimumExtent
    //-------------------------------------------------------------------------------------------//
        {
        get
            {
            double? effMinExtent = this.MinimumExtent;

            if (effMinExtent != null)
                return effMinExtent;

            IsmCartesianGrid grid = this.Grid;

            if (grid != null)
                {
                if (this.IsRGridLine)
                    return grid.MinimumSGridCoordinate;
                else
                    return grid.MinimumRGridCoordinate;
                }


            return null;
            }
        }

    /// <summary>
    /// Hides the base Grid with a cast. A null grid stays null, but a grid of any other IsmGrid
    /// type throws InvalidCastException here.
    /// </summary>
    public new IsmCartesianGrid Grid
        {
        get { return (IsmCartesianGrid) base.Grid; }
        }

    /// <summary>
    /// Depends on the GridLineKind getter, so an unset or invalid kind counts as an R line.
    /// </summary>
    public bool IsRGridLine
        {
        get { return this.GridLineKind == Api_5_0.IsmGridLineKind.R; }
        }

    public bool IsSGridLine
        {
        get { return this.GridLineKind == Api_5_0.IsmGridLineKind.S; }
        }

    /// <summary>
    /// The segment is computed as origin + extAxis·coordinate, then offset along cooAxis by the
    /// minimum and maximum extents. Example: origin (0,0,0), RAxis (1,0,0), SAxis (0,1,0), an R
    /// line at coordinate 4 and extents 0 to 10 give the point (4,0,0), which yields start (4,0,0)
    /// and end (4,10,0). Since the axes are used as given, the coordinates act as multiples of the
    /// axis vectors.
    /// </summary>
    public IsmLineSegment3D Line
        {
        get
            {
            var grid = this.Grid;
            if (grid == null)
                return null;

            IsmPoint3D rAxis = grid.RAxis;
            IsmPoint3D sAxis = grid.SAxis;
            IsmPoint3D origin = grid.Origin;
            double? coordinate = this.Coordinate;
            double? minExtent = this.EffectiveMinimumExtent;
            double? maxExtent = this.EffectiveMaximumExtent;


            // If any input is missing, the result is null rather than a partial segment. The
            // extents here are the effective ones, so they are missing only when both the line and
            // the grid lack them.
            if (rAxis == null || sAxis == null || origin == null || coordinate == null || minExtent == null || maxExtent == null)
                return null;

            // Note: For grids having more than 2 extent coordinates, we would use the minimum and maximum values.

            bool rGridLine = this.IsRGridLine;
            IsmPoint3D extAxis = rGridLine ? rAxis : sAxis; // The primary axis - the axis along which the grid line is located.
            IsmPoint3D cooAxis = rGridLine ? sAxis : rAxis; // The secondary axis - the axis along which the grid line is extended.

            IsmPoint3D cooPoint = origin.Plus (extAxis.Times ((double)coordinate));
            IsmPoint3D startPoint = cooPoint.Plus (cooAxis.Times ((double)minExtent));
            IsmPoint3D endPoint = cooPoint.Plus (cooAxis.Times ((double)maxExtent));

            return new IsmLineSegment3D (startPoint, endPoint);
            }
        }

    /// <summary>
    /// This is the stored value only, null when unset. EffectiveMaximumExtent supplies the grid
    /// fallback.
    /// </summary>
    public double? MaximumExtent
        {
        get { return (double?)this.GetProperty ("MaximumExtent"); }
        set { this.SetProperty ("MaximumExtent", value); }
        }

    /// <summary>
    /// This is the stored value only, null when unset. EffectiveMinimumExtent supplies the grid
    /// fallback.
    /// </summary>
    public double? MinimumExtent
        {
        get { return (double?)this.GetProperty("MinimumExtent"); }
        set { this.SetProperty ("MinimumExtent", value); }
        }

#region IIsmCartesianGridLine implementation of public 3.0 Interface

        /// <summary>
        /// Each 3.0 member forwards unchanged to the public member of the same name. A change in
        /// behaviour should therefore be made in the public member, and it will then reach all
        /// three interface versions.
        /// </summary>
        double? Api_3_0.IIsmCartesianGridLine.Coordinate
            {
            get { return Coordinate; }
            set { Coordinate = value; }
            }

        bool Api_3_0.IIsmCartesianGridLine.CopyShadowId (double tolerance)
            {
            return CopyShadowId (tolerance);
            }

        double? Api_3_0.IIsmCartesianGridLine.EffectiveMaximumExtent
            {
            get { return EffectiveMaximumExtent; }
            }

        double? Api_3_0.IIsmCartesianGridLine.EffectiveMinimumExtent
            {
            get { return EffectiveMinimumExtent; }
            }

        /// <summary>
        /// Returns the IsmCartesianGrid from the Grid property typed as the versioned interface, so
        /// it is null when the line has no grid.
        /// </summary>
        Api_3_0.IIsmCartesianGrid Api_3_0.IIsmCartesianGridLine.Grid
            {
            get { return Grid; }
            }

        bool Api_3_0.IIsmCartesianGridLine.IsRGridLine
            {
            get { return IsRGridLine; }
            }

        bool Api_3_0.IIsmCartesianGridLine.IsSGridLine
            {
            get { return IsSGridLine; }
            }

        /// <summary>
        /// Passes through Line, so callers of the interface get null in the same cases as Line.
        /// </summary>
        Api_3_0.IIsmLineSegment3D Api_3_0.IIsmCartesianGridLine.Line
            {
            get { return Line; }
            }

        double? Api_3_0.IIsmCartesianGridLine.MaximumExtent
            {
            get { return MaximumExtent; }
            set { MaximumExtent = value; }
            }

        double? Api_3_0.IIsmCartesianGridLine.MinimumExtent
            {
            get { return MinimumExtent; }
            set { MinimumExtent = value; }
            }

#endregion

#region IIsmCartesianGridLine implementation of public 4.0 Interface

        /// <summary>
        /// Same forwarding as the 3.0 block, typed against the 4.0 interfaces.
        /// </summary>
        double? Api_4_0.IIsmCartesianGridLine.Coordinate
            {
            get { return Coordinate; }
            set { Coordinate = value; }
            }

        bool Api_4_0.IIsmCartesianGridLine.CopyShadowId (double tolerance)
            {
            return CopyShadowId (tolerance);
            }

        double? Api_4_0.IIsmCartesianGridLine.EffectiveMaximumExtent
            {
            get { return EffectiveMaximumExtent; }
            }

        double? Api_4_0.IIsmCartesianGridLine.EffectiveMinimumExtent
            {
            get { return EffectiveMinimumExtent; }
            }

        Api_4_0.IIsmCartesianGrid Api_4_0.IIsmCartesianGridLine.Grid
            {
            get { return Grid; }
            }

        bool Api_4_0.IIsmCartesianGridLine.IsRGridLine
            {
            get { return IsRGridLine; }
            }

        bool Api_4_0.IIsmCartesianGridLine.IsSGridLine
            {
            get { return IsSGridLine; }
            }

        Api_4_0.IIsmLineSegment3D Api_4_0.IIsmCartesianGridLine.Line
            {
            get { return Line; }
            }

        double? Api_4_0.IIsmCartesianGridLine.MaximumExtent
            {
            get { return MaximumExtent; }
            set { MaximumExtent = value; }
            }

        double? Api_4_0.IIsmCartesianGridLine.MinimumExtent
            {
            get { return MinimumExtent; }
            set { MinimumExtent = value; }
            }

#endregion
#region IIsmCartesianGridLine implementation of public 5.0 Interface
        /// <summary>
        /// Same forwarding as the 3.0 block, typed against the 5.0 interfaces.
        /// </summary>
        double? Api_5_0.IIsmCartesianGridLine.Coordinate
            {
            get { return Coordinate; }
            set { Coordinate = value; }
            }

        /// <summary>
        /// Goes straight to CopyShadowId, so the id swap and its false results are the same in
        /// every interface version.
        /// </summary>
        bool Api_5_0.IIsmCartesianGridLine.CopyShadowId (double tolerance)
            {
            return CopyShadowId (tolerance);
            }

        double? Api_5_0.IIsmCartesianGridLine.EffectiveMaximumExtent
            {
            get { return EffectiveMaximumExtent; }
            }

        double? Api_5_0.IIsmCartesianGridLine.EffectiveMinimumExtent
            {
            get { return EffectiveMinimumExtent; }
            }

        Api_5_0.IIsmCartesianGrid Api_5_0.IIsmCartesianGridLine.Grid
            {
            get { return Grid; }
            }

        bool Api_5_0.IIsmCartesianGridLine.IsRGridLine
            {
            get { return IsRGridLine; }
            }

        bool Api_5_0.IIsmCartesianGridLine.IsSGridLine
            {
            get { return IsSGridLine; }
            }

        Api_5_0.IIsmLineSegment3D Api_5_0.IIsmCartesianGridLine.Line
            {
            get { return Line; }
            }

        double? Api_5_0.IIsmCartesianGridLine.MaximumExtent
            {
            get { return MaximumExtent; }
            set { MaximumExtent = value; }
            }

        double? Api_5_0.IIsmCartesianGridLine.MinimumExtent
            {
            get { return MinimumExtent; }
            set { MinimumExtent = value; }
            }

#endregion
    }

}
