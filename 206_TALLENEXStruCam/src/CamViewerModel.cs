using System;
using System.Collections.Generic;
using TALLENEX.Shared.Geometry;

namespace TALLENEX.StruCam
{
    // What the CAM viewer (TALLENEX.Applications.Cam) keeps on cam model objects beyond the cam
    // file: the profile mark of fittings, fitting and hole groups, and scribe contours built edge
    // by edge.

    public partial class Fitting
    {
        /// <summary>
        /// How a fitting marks the profile: not at all, on an internal outline or on the outside.
        /// </summary>
        public enum ProfileMarkType
        {
            None,
            Internal,
            External
        }

        public ProfileMarkType TypeOfProfileMark { get; set; }

        public void AddContour(ScribeContour contour)
        {
            Contours.Add(contour);
        }
    }

    /// <summary>
    /// The model links of a weld marking group: the weld and the two parts it joins.
    /// </summary>
    [Serializable]
    public class FittingGroupWeldMarkingData
    {
        public FittingGroupWeldMarkingData(Guid weldGuid, Guid primaryGuid, Guid secondaryGuid)
        {
            WeldGuid = weldGuid;
            PrimaryGuid = primaryGuid;
            SecondaryGuid = secondaryGuid;
        }

        public Guid WeldGuid { get; private set; }
        public Guid PrimaryGuid { get; private set; }
        public Guid SecondaryGuid { get; private set; }
    }

    /// <summary>
    /// The model links of a layout marking group: the part marked and the part laid out on it.
    /// </summary>
    [Serializable]
    public class FittingGroupLayoutMarkingData
    {
        public FittingGroupLayoutMarkingData(Guid primaryGuid, Guid secondaryGuid)
        {
            PrimaryGuid = primaryGuid;
            SecondaryGuid = secondaryGuid;
        }

        public Guid PrimaryGuid { get; private set; }
        public Guid SecondaryGuid { get; private set; }
    }

    public partial class FittingGroup
    {
        /// <summary>
        /// What joins the fittings of a group; the odd-weld-line and layout-mark names are the
        /// cam file's for the weld and layout markings.
        /// </summary>
        public enum GroupType
        {
            Unspecified,
            Standard,
            WeldMarking,
            LayoutMarking,
            WeldLineOdd = WeldMarking,
            LayoutMark = LayoutMarking
        }

        private readonly List<Fitting> mFittings = new List<Fitting>();

        public FittingGroup()
        {
        }

        /// <summary>
        /// A group of the type with its data (FittingGroupWeldMarkingData or
        /// FittingGroupLayoutMarkingData, or null).
        /// </summary>
        public FittingGroup(GroupType groupType, object data)
        {
            TypeOfGroup = groupType;
            Data = data;
        }

        public GroupType TypeOfGroup { get; set; }
        public object Data { get; set; }

        public List<Fitting> Fittings
        {
            get { return mFittings; }
        }

        public void AddFitting(Fitting fitting)
        {
            mFittings.Add(fitting);
        }
    }

    public partial class HoleGroup
    {
        /// <summary>
        /// The order the holes of a DSTV hole array run in: along X first or along Y first.
        /// </summary>
        public enum GroupType
        {
            dstvXBfirst,
            dstvYBfirst
        }

        private readonly List<Hole> mHoles = new List<Hole>();

        public HoleGroup()
        {
        }

        public HoleGroup(GroupType groupType)
        {
            TypeOfGroup = groupType;
        }

        public GroupType TypeOfGroup { get; set; }

        public List<Hole> Holes
        {
            get { return mHoles; }
        }

        public void AddHole(Hole hole)
        {
            mHoles.Add(hole);
        }
    }

    public partial class ScribeContour
    {
        /// <summary>
        /// An empty scribe line on the face, its edges added afterwards.
        /// </summary>
        public ScribeContour(Piece piece, Face face, DimensionReference dstvDimensionalReference)
            : base(ContourType.Scribe, piece, face, dstvDimensionalReference)
        {
        }

        /// <summary>
        /// A copy that is again a scribe contour, with its own copies of the edges.
        /// </summary>
        public override object Clone()
        {
            ScribeContour clone = new ScribeContour(Piece, Face, DstvDimensionalReference) { ScribeProfileType = ScribeProfileType };
            foreach (ContourEdge edge in Edges)
            {
                clone.AddEdge(edge.Clone());
            }
            return clone;
        }
    }

    public partial class ContourEdge
    {
        /// <summary>
        /// End minus start.
        /// </summary>
        public Vector2 DirectionVector
        {
            get { return End - Start; }
        }
    }
}
