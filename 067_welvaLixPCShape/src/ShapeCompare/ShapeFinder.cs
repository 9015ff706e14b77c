/*
 * Matches a bar against a library of shape definitions and records the chosen shape's key, name
 * and leg lists in the Match* fields. The bar comes either as drawn vertices or as a stored shape
 * with a leg list. The load methods fill m_ShapeList from XML or a database and analyze every
 * entry into simple components with directions to their neighbours. Each find method calls
 * Initialize, builds and orients a SimpleCompCollection for the input bar, then CompareGeometry
 * slides it along each library shape while AddGeometryMatch gathers candidates in
 * m_GeometryMatches. Rule validation then picks the first passing candidate;
 * OpenShapeOptionsDialog keeps every passing one in m_RuleMatches so a form can offer them, and a
 * load must come before any search.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using welvaLix.PC.Common;
using welvaLix.PC.Common.BarSize;
using welvaLix.PC.Common.BarSize.Collections;
using welvaLix.PC.Framework;
using welvaLix.PC.Shape.Collections;
using welvaLix.PC.Shape.Graphics;
using welvaLix.PC.Shape.ShapeData;

namespace welvaLix.PC.Shape.ShapeCompare
{
    /// <summary>
    /// ComClass repeats the class, interface and events GUIDs held in the constants below.
    /// ClassInterfaceType.None means no class interface is generated, so COM clients reach the
    /// members only through _ShapeFinder, and a new public method needs a matching interface entry
    /// before COM can call it.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("A96105ED-343C-410f-B755-F9CDD027362C")]
    [ComClass("A96105ED-343C-410f-B755-F9CDD027362C", "160FC297-DFB5-40f5-92EB-3DCF86A86055", "FF3C4ACB-BB2F-4824-A914-2C6B6B0C0CCE")]
    public class ShapeFinder : ShapeFinder._ShapeFinder, IDisposable
    {
        /// <summary>
        /// These three constants must stay identical to the GUIDs in the attributes on this class
        /// and on _ShapeFinder; changing one without the others breaks the identity COM clients
        /// bind to.
        /// </summary>
        public const string ClassId = "A96105ED-343C-410f-B755-F9CDD027362C";
        public const string InterfaceId = "160FC297-DFB5-40f5-92EB-3DCF86A86055";
        public const string EventsId = "FF3C4ACB-BB2F-4824-A914-2C6B6B0C0CCE";

        /// <summary>
        /// Path of the shape library given to LoadShapesFromXML; SaveNewManagedShape writes the
        /// whole library back to it, so saving a new shape needs an earlier XML load to have set
        /// it.
        /// </summary>
        private string m_XMLFileName;
        /// <summary>
        /// Rebar codes file name kept from LoadShapesFromXML; the bar size table read from it
        /// during that call is kept in m_BSD.
        /// </summary>
        private string m_RebarCodesFileName;
        /// <summary>
        /// Result of the last successful search, read through the public properties. Initialize
        /// resets the key to -1 and the three strings to empty, so a search that fails leaves no
        /// match from an earlier call behind.
        /// </summary>
        private int m_MatchShpNameKey;
        private string m_MatchShpNameID;
        private string m_MatchLegNames;
        private string m_MatchLegLgths;
        /// <summary>
        /// Raw definitions only pass through this list: each load fills it, copies it into
        /// m_ShapeList and disposes it, and SaveNewManagedShape rebuilds it only to write the file.
        /// </summary>
        private ShapeDataNameCollection m_ShapeDataList;
        /// <summary>
        /// Analyzed library that every search compares against; UnloadShapes replaces it with an
        /// empty collection, which ShapesLoaded and the search methods treat as nothing loaded.
        /// </summary>
        internal ShapeDataNameWorkerCollection m_ShapeList;
        /// <summary>
        /// Cache of shapes fetched one at a time from the database by LoadShapeToBeMatched, looked
        /// up by ShpNameKey so a key already fetched is not read from the database again.
        /// </summary>
        private ShapeDataNameWorkerCollection m_OtherShapeList;
        /// <summary>
        /// Candidates from geometry comparison for the current search, in the order AddSorted gives
        /// them; DoPcShapeMatch validates them in that order and selects the first that passes.
        /// </summary>
        private ShapeDataNameWorkerCollection m_GeometryMatches;
        /// <summary>
        /// Candidates that also passed rule validation; DoPcShapeMatch keeps more than the first
        /// only when asked to by OpenShapeOptionsDialog or SaveNewManagedShape.
        /// </summary>
        internal ShapeDataNameWorkerCollection m_RuleMatches;
        /// <summary>
        /// Simple components built from the drawn vertices by the PC entry points;
        /// PcFindMatchingShape releases them through DoCleanup, while OpenShapeOptionsDialog leaves
        /// them in place for the internal display methods.
        /// </summary>
        internal SimpleCompCollection m_Comps;
        /// <summary>
        /// Spiral diameter, extra turns and pitch zones written by AnalyzeSpiralShape and read by
        /// PCMatchSpiralGeometry.
        /// </summary>
        internal SimpleSpiralData m_SpiralData;
        /// <summary>
        /// Index of the leg that OrientBar lays along +X for the displayed shape;
        /// RotateManagedShape advances it and wraps to 0 after the last leg.
        /// </summary>
        internal int m_SelectedOrientation;
        /// <summary>
        /// Number of distinct parallel orientations found by the most recent GetOrientations call.
        /// </summary>
        private int m_OrientationCount;
        /// <summary>
        /// The bar type passed to a PC entry point, and below it the converted code from
        /// GetWELVALIXShapeType that decides whether spiral handling applies.
        /// </summary>
        internal string m_PCShpTypeID;
        internal string m_WELVALIXShpTypeID;
        /// <summary>
        /// These are π/180 and 180/π for the two conversion helpers; quaternions here take angles
        /// in degrees, so every Math.Acos result is converted before a rotation is built.
        /// </summary>
        private const double m_DegreesToRadians = 0.017453292519943295;
        private const double m_RadiansToDegrees = 57.29577951308232;
        /// <summary>
        /// Fixed unit axes set once in the constructor; OrientBar and PCMatch1PlaneGeometry rotate
        /// legs onto X and Y and fall back to the other axis when a cross product comes out zero or
        /// NaN.
        /// </summary>
        private Vector3D m_XUnit;
        private Vector3D m_YUnit;
        private Vector3D m_ZUnit;
        /// <summary>
        /// Heavy/light class of the current bar, "H", "L" or "S" from GetHvyLgtStrId unless a
        /// preset was given; it picks the hook table columns and the light filter used in matching.
        /// </summary>
        private string m_HvyLgtStrID;
        /// <summary>
        /// One-time override from SetHvyLgtStrID: the next PC entry point uses it instead of
        /// measuring the vertices and then clears it.
        /// </summary>
        private string m_PresetHvyLgtStrID;
        /// <summary>
        /// Length unit of the drawing; lengths measured from vertex coordinates are converted from
        /// it to "M" before being stored as leg values.
        /// </summary>
        private string m_PCDwgUnits;
        /// <summary>
        /// m_PCBarDiam keeps the diameter as passed in, m_DwgUnitBarDiam the same diameter
        /// converted from "M" to drawing units for offsets applied directly to coordinates.
        /// </summary>
        private double m_PCBarDiam;
        private double m_DwgUnitBarDiam;
        /// <summary>
        /// Pin size taken from the first vertex that carries one, minus half the bar diameter, or
        /// the PinSz argument in the dialog path; PCValidateRules passes it rounded to
        /// PCValidateLegs.
        /// </summary>
        private double m_PCPinSz;
        /// <summary>
        /// Sum of non-witness leg lengths plus T3 laps of the last PC match, returned by
        /// GetLastLgthTheor and reset to 0 at each successful selection.
        /// </summary>
        private double m_LastLgthTheor;
        /// <summary>
        /// Bar size entry nearest to the current diameter, chosen by FindBarSz. While it is null
        /// PCValidateRules rejects every candidate and the hook helpers return without changes.
        /// </summary>
        private BarSize m_ThisBarSz;
        /// <summary>
        /// Set by WELVALIXAnalyze when a single-leg library shape is straight; when false the PC
        /// entry points reject a two-vertex unflagged bar.
        /// </summary>
        private bool m_BldgCodeHasStraightShape;
        /// <summary>
        /// Initialize resets both switches to false on every public search. When set, the shape
        /// switch limits PCMatch1PlaneGeometry to library shapes of the same light class, and the
        /// leg switch stops ElemTypesEqual from treating Hook90 and Straight as similar.
        /// </summary>
        private bool m_StrictShapeTypeChecking;
        private bool m_StrictLegTypeChecking;
        /// <summary>
        /// Bar size table read from the rebar codes file; an XML load without that file leaves it
        /// as an empty collection.
        /// </summary>
        private BarSizeCollection m_BSD;
        private bool disposedValue;

        #region Dispose

        /// <summary>
        /// The flag makes a second call do nothing. Only a call with disposing true releases the
        /// five collections, each set to null after disposal.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    m_ShapeDataList?.Dispose();
                    m_ShapeDataList = null;

                    m_ShapeList?.Dispose();
                    m_ShapeList = null;

                    m_OtherShapeList?.Dispose();
                    m_OtherShapeList = null;

                    m_GeometryMatches?.Dispose();
                    m_GeometryMatches = null;

                    m_RuleMatches?.Dispose();
                    m_RuleMatches = null;
                }
            }
            this.disposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read-only views of the last match, meaningful after a search returns Success,
        /// UseExistingShape or NewShapeSelected; any other result leaves the values Initialize set.
        /// </summary>
        public int MatchShpNameKey
        {
            get { return this.m_MatchShpNameKey; }
        }
        public string MatchShpNameID
        {
            get { return this.m_MatchShpNameID; }
        }
        public string MatchLegNames
        {
            get { return this.m_MatchLegNames; }
        }
        public string MatchLegLgths
        {
            get { return this.m_MatchLegLgths; }
        }

        #endregion

        /// <summary>
        /// Reflects the library analyzed by the most recent load that reset the flag.
        /// </summary>
        public bool BldgCodeHasStraightShape()
        {
            return this.m_BldgCodeHasStraightShape;
        }

        /// <summary>
        /// Stored until the next PcFindMatchingShape or OpenShapeOptionsDialog, which uses it once
        /// and clears it.
        /// </summary>
        public void SetHvyLgtStrID(string value)
        {
            this.m_PresetHvyLgtStrID = value;
        }

        /// <summary>
        /// Disposes the per-search collections, m_Comps included, and leaves all three null.
        /// Initialize recreates the two match collections afterwards, but only the PC entry points
        /// rebuild m_Comps.
        /// </summary>
        private void DoCleanup()
        {
            if ((m_GeometryMatches != null))
            {
                m_GeometryMatches.Dispose();
            }
            m_GeometryMatches = null;

            if ((m_RuleMatches != null))
            {
                m_RuleMatches.Dispose();
            }
            m_RuleMatches = null;

            if ((m_Comps != null))
            {
                m_Comps.Dispose();
            }
            m_Comps = null;
        }

        /// <summary>
        /// UnloadShapes runs before Initialize so m_ShapeList and the other lists exist as empty
        /// collections before any method can read them.
        /// </summary>
        public ShapeFinder()
        {
            m_XUnit = new Vector3D(1.0, 0.0, 0.0);
            m_YUnit = new Vector3D(0.0, 1.0, 0.0);
            m_ZUnit = new Vector3D(0.0, 0.0, 1.0);
            m_PresetHvyLgtStrID = string.Empty;
            UnloadShapes();
            Initialize();
        }

        /// <summary>
        /// Called first by each public search so no state from an earlier call leaks in. It also
        /// discards and recreates m_GeometryMatches and m_RuleMatches, so every search starts with
        /// empty candidate lists.
        /// </summary>
        private void Initialize()
        {
            m_MatchShpNameKey = -1;
            m_MatchShpNameID = string.Empty;
            m_MatchLegNames = string.Empty;
            m_MatchLegLgths = string.Empty;
            m_PCShpTypeID = string.Empty;
            m_WELVALIXShpTypeID = string.Empty;
            m_HvyLgtStrID = string.Empty;
            m_StrictShapeTypeChecking = false;
            m_StrictLegTypeChecking = false;
            m_LastLgthTheor = 0.0;
            m_PCPinSz = 0.0;

            m_ThisBarSz = null;

            DoCleanup();

            m_GeometryMatches = new ShapeDataNameWorkerCollection();
            m_RuleMatches = new ShapeDataNameWorkerCollection();
        }

        /// <summary>
        /// Example: 90 degrees gives about 1.5708 radians, and RadiansToDegrees turns that back
        /// into 90.
        /// </summary>
        private double DegreesToRadians(double Angle)
        {
            return Angle * m_DegreesToRadians;
        }

        private double RadiansToDegrees(double Angle)
        {
            return Angle * m_RadiansToDegrees;
        }

        /// <summary>
        /// Returns the cached worker for the key when one exists. Otherwise it loads the definition
        /// from the database, wraps it in a worker and adds that worker to m_OtherShapeList, so a
        /// later call with the same key returns it directly.
        /// </summary>
        private ShapeDataNameWorker LoadShapeToBeMatched(string connectionString, int shpNameKey)
        {
            foreach (ShapeDataNameWorker shapeDataNameWorker in this.m_OtherShapeList)
            {
                if (shapeDataNameWorker.ShpNameKey == shpNameKey)
                {
                    return shapeDataNameWorker;
                }
            }

            var newShapeDataName = new ShapeDataName();
            var shapeDataLoader = new ShapeDataLoader();

            // The loader fills newShapeDataName through the ref parameter and is disposed right
            // after.
            shapeDataLoader.LoadSingleShapeFromDB(connectionString, shpNameKey, ref newShapeDataName);

            shapeDataLoader.Dispose();
            shapeDataLoader = null;

            // The worker is built before the raw ShapeDataName is disposed, so it reads the
            // definition while that is still alive.
            ShapeDataNameWorker myShapeData = new ShapeDataNameWorker(newShapeDataName);
            newShapeDataName.Dispose();
            newShapeDataName = null;

            m_OtherShapeList.Add(myShapeData);

            return myShapeData;
        }

        /// <summary>
        /// Pairs comma-separated leg names with lengths by position and keeps only entries whose
        /// parsed length is above zero. The output arrays hold a placeholder, an empty name with
        /// length 0, at index 0, which SetLegLength ignores because the name is blank. Example:
        /// names "A,B,C" with lengths "100,0,250" give names {"", "A", "C"} and lengths {0, 100,
        /// 250}.
        /// </summary>
        private ShapeMatchResults ValidateLegList(string legNames, string legLgths, ref string[] legNameArr, ref int[] legLgthArr)
        {
            string[] splitStrings = null;
            string[] strLegLgths = null;

            var numLegs = 0;
            int legLgth;

            splitStrings = legNames.Split(',');
            strLegLgths = legLgths.Split(',');

            // Names and lengths are matched by position, so differing counts, such as "A,B" with
            // "100", return InvalidLegList.
            if (splitStrings.Count() == 0 | splitStrings.Count() != strLegLgths.Count())
            {
                splitStrings = null;
                strLegLgths = null;
                return ShapeMatchResults.InvalidLegList;
            }

            legNameArr = null;
            legLgthArr = null;
            legNameArr = new string[1];
            legLgthArr = new int[1];
            legNameArr[0] = string.Empty;
            legLgthArr[0] = 0;

            var loopTo = Information.UBound(strLegLgths);
            for (numLegs = Information.LBound(strLegLgths); numLegs <= loopTo; numLegs++)
            {
                // Each kept entry grows both arrays by one slot and writes at the new upper bound,
                // so the two arrays keep the same length and stay aligned by index.
                legLgth = Utilities.vInt(strLegLgths[numLegs]);
                if (legLgth > 0)
                {
                    // Utils.CopyArray copies the old contents into the larger array, the Visual
                    // Basic way of preserving an array while enlarging it.
                    legNameArr = (string[])Utils.CopyArray((Array)legNameArr, new string[(Information.UBound(legNameArr) + 1) + 1]);
                    legNameArr[Information.UBound(legNameArr)] = splitStrings[numLegs];
                    legLgthArr = (int[])Utils.CopyArray((Array)legLgthArr, new int[(Information.UBound(legLgthArr) + 1) + 1]);
                    legLgthArr[Information.UBound(legLgthArr)] = legLgth;
                }
            }
            splitStrings = null;
            splitStrings = null;

            if (legNameArr.Count() == 0)
            {
                legNameArr = null;
                legLgthArr = null;
                return ShapeMatchResults.InvalidLegList;
            }

            return ShapeMatchResults.Success;
        }

        /// <summary>
        /// Builds the candidate bar from a stored shape. It fetches or reuses the definition,
        /// copies it into a full Shape, applies pin size, diameter and the listed leg lengths, and
        /// rescales the geometry. It then wraps the result in a new worker whose simple components
        /// come from the scaled shape, so myShapeData ends up pointing at that new worker rather
        /// than the cached one.
        /// </summary>
        private ShapeMatchResults LoadShapeObject(string connectionString, int shpNameKey, string[] legNameArr, int[] legLgthArr, double barDiam, double mmPinSz, ref ShapeDataNameWorker myShapeData)
        {
            Shape shape = null;
            int i = 0;
            ShapeFinder shapeFinder;
            Shape shape1;

            myShapeData = LoadShapeToBeMatched(connectionString, shpNameKey);

            shape = new Shape();
            myShapeData.CopyToHeavyShape(shape);
            // Shape.PinSz is an int, so the pin size is rounded; for example 47.6 becomes 48.
            shape.PinSz = (int)Math.Round(Math.Round(mmPinSz));
            shape.BarDiam = barDiam;

            var loopTo = Information.UBound(legNameArr);
            // The loop starts with the placeholder entry at index 0, which SetLegLength skips
            // because its name is blank.
            for (i = Information.LBound(legNameArr); i <= loopTo; i++)
            {
                shapeFinder = this;
                shape1 = shape;
                {
                    var withBlock = shape1;
                    // Components is read into a local, passed by ref and assigned back, because a
                    // property cannot be passed by ref directly.
                    var withBlock1 = withBlock.Components;
                    shapeFinder.SetLegLength(ref withBlock1, legNameArr[i], legLgthArr[i]);
                    withBlock.Components = withBlock1;
                }
            }

            // Scaling has to follow the leg-length changes so the geometry reflects the new
            // lengths before simple components are derived from it.
            shape.ScaleShape();

            myShapeData = new ShapeDataNameWorker(shape);
            // The simple components made by the worker constructor are discarded and rebuilt from
            // the scaled Shape, so they match the lengths just applied.
            myShapeData.SimpleComps.Clear();
            myShapeData.SimpleComps = null;
            myShapeData.SimpleComps = new SimpleCompCollection(shape, true, false, false);

            shape.Dispose();
            shape = null;

            return ShapeMatchResults.Success;
        }

        /// <summary>
        /// Sets the length of the first component whose leg name matches the given name ignoring
        /// case; a blank or whitespace-only name is ignored, and a name with no match changes
        /// nothing.
        /// </summary>
        private void SetLegLength(ref ComponentCollection Comps, string LegName, int LegValue)
        {
            ShapeComponent shapeComponent;

            if (Operators.CompareString(LegName.Trim(), string.Empty, false) == 0)
            {
                return;
            }

            foreach (ShapeComponent shapeComponent_loopVariable in Comps)
            {
                shapeComponent = shapeComponent_loopVariable;
                if (Operators.CompareString(shapeComponent.LegName.ToUpper(), LegName.ToUpper(), false) == 0)
                {
                    shapeComponent.Length = LegValue;
                    return;
                }
            }
        }

        /// <summary>
        /// Moves the whole collection rigidly so the chosen leg starts at the origin and points
        /// along +X, then optionally rolls it about X so the neighbouring leg lies toward +Y.
        /// Forward uses the leg's start as pivot and its end as target, and Backward swaps them.
        /// For a T3 leg the centre point takes part instead, so its radius vector is what gets
        /// aligned.
        /// </summary>
        private void OrientBar(ref SimpleCompCollection comps, int specifiedLeg, TraverseDirection direction, bool perform2NdRotation)
        {
            double myAngle = 0.0;
            Vector3D myVector, axis;
            Matrix3D tformer;
            ShapeDataPoint pivotPt = null;
            ShapeDataPoint transPt = null;
            Quaternion myQuaternion;

            if (direction == TraverseDirection.Forward)
            {
                if (Operators.CompareString(comps[specifiedLeg].ElemType, ShapeModes.T3, false) == 0)
                {
                    pivotPt = new ShapeDataPoint(comps[specifiedLeg].CenterPt);
                    transPt = new ShapeDataPoint(comps[specifiedLeg].StartPt);
                }
                else
                {
                    pivotPt = new ShapeDataPoint(comps[specifiedLeg].StartPt);
                    transPt = new ShapeDataPoint(comps[specifiedLeg].EndPt);
                }
            }
            else if (Operators.CompareString(comps[specifiedLeg].ElemType, ShapeModes.T3, false) == 0)
            {
                pivotPt = new ShapeDataPoint(comps[specifiedLeg].StartPt);
                transPt = new ShapeDataPoint(comps[specifiedLeg].CenterPt);
            }
            else
            {
                pivotPt = new ShapeDataPoint(comps[specifiedLeg].EndPt);
                transPt = new ShapeDataPoint(comps[specifiedLeg].StartPt);
            }

            // p is the rotation centre, and trans is negated below so that, after the rotation
            // about the pivot, the translation brings the pivot to the origin.
            var p = new Point3D(pivotPt.X, pivotPt.Y, pivotPt.Z);
            var trans = new Vector3D(pivotPt.X, pivotPt.Y, pivotPt.Z);

            myVector = new Vector3D(0.0, 0.0, 0.0);
            Vector3D transTo = new Vector3D(transPt.X, transPt.Y, transPt.Z);
            Vector3D transFrom = new Vector3D(pivotPt.X, pivotPt.Y, pivotPt.Z);
            myVector = Vector3D.Subtract(transTo, transFrom);
            // A zero-length leg makes the normalized vector NaN; the checks below then fall back
            // to the Y axis and skip the rotation rather than apply NaN values.
            myVector.Normalize();

            trans.Negate();
            axis = default(Vector3D);
            // The cross product with +X is the rotation axis. It is zero when the leg already lies
            // along ±X, and Y is used instead, so an antiparallel leg such as (-1,0,0) is turned
            // 180 degrees about Y onto (1,0,0).
            axis = Vector3D.CrossProduct(myVector, m_XUnit);

            if (double.IsNaN(axis.Length) || axis.Length == 0.0)
            {
                axis = m_YUnit;
            }

            // Angle between the leg and +X in degrees; a leg along (0,1,0) gives 90 degrees about
            // the axis (0,0,-1), which turns it onto (1,0,0).
            myAngle = RadiansToDegrees(Math.Acos(Vector3D.DotProduct(myVector, m_XUnit) / (myVector.Length * m_XUnit.Length)));

            tformer = default(Matrix3D);
            tformer.SetIdentity();

            if (!double.IsNaN(myAngle) && myAngle != 0.0)
            {
                myQuaternion = new Quaternion(axis, myAngle);
                tformer.RotateAt(myQuaternion, p);
            }

            if (trans.Length > 0.0)
            {
                tformer.Translate(trans);
            }

            // An identity transform is skipped, leaving coordinates untouched when the leg is
            // already at the origin and along +X.
            if (!tformer.IsIdentity)
            {
                comps.Transform(ref tformer);
            }

            // A single leg has no neighbour to orient, so the second rotation is skipped.
            if (comps.Count == 1)
            {
                return;
            }

            // NOW THAT THE FIRST LEG IS IN POSITION, ORIENT THE NEXT LEG IN Y DIR

            if (perform2NdRotation)
            {
                // The neighbour's X part is dropped so only its YZ direction is rotated. Crossing
                // that with +Y gives an axis along X, so the roll keeps the first leg on +X while
                // turning the neighbour into the XY plane toward +Y. If the neighbour also lies
                // along X, the vector becomes NaN and the roll is skipped.
                myVector = comps.GetAdjacentVector(specifiedLeg, direction);
                myVector.X = 0.0;
                myVector.Normalize();

                axis = Vector3D.CrossProduct(myVector, m_YUnit);

                if (double.IsNaN(axis.Length) || axis.Length == 0.0)
                {
                    axis = m_XUnit;
                }

                myAngle = RadiansToDegrees(Math.Acos(Vector3D.DotProduct(myVector, m_YUnit) / (myVector.Length * m_YUnit.Length)));

                if (!double.IsNaN(myAngle) && myAngle != 0.0)
                {
                    myQuaternion = default(Quaternion);
                    myQuaternion = new Quaternion(axis, myAngle);
                    // The transform is reset first, so the earlier rotation and translation are
                    // not applied a second time.
                    tformer.SetIdentity();
                    tformer.Rotate(myQuaternion);
                    comps.Transform(ref tformer);
                }
            }

            pivotPt = null;
            transPt = null;
            myQuaternion = default(Quaternion);
            tformer = default(Matrix3D);
        }

        /// <summary>
        /// For each leg but the last, a throwaway copy is oriented with that leg on +X and the next
        /// leg toward +Y, and the next leg's start-to-end vector is classified by
        /// SimpleComp.GetDirection. The mirror direction classifies the same vector with Y negated,
        /// which later lets a mirror-image drawing match. The last leg gets Terminal in both.
        /// </summary>
        private void CalculateDirectionsForward(ref SimpleCompCollection Comps)
        {
            SimpleComp prevComp;
            SimpleCompCollection testComps;
            Vector3D myVector;
            SimpleComp currComp = null;

            prevComp = null;
            testComps = new SimpleCompCollection();

            int i = 0;
            {
                var withBlock = Comps;
                // Each pass starts from a fresh copy of Comps, so rotations do not accumulate and
                // the caller's coordinates stay as they were; only the direction fields of Comps
                // are written.
                for (i = 0; i <= withBlock.Count - 2; i++)
                {
                    testComps.Clear();
                    testComps.Copy(Comps);
                    OrientBar(ref testComps, i, TraverseDirection.Forward, true);
                    currComp = testComps[i];
                    // prevComp here holds the following leg, index i + 1.
                    prevComp = testComps[i + 1];
                    // When either leg is a T3 the direction is fixed to FlatPosY, with FlatNegY as
                    // its mirror, instead of being measured.
                    if (Operators.CompareString(currComp.ElemType, ShapeModes.T3, false) == 0 | Operators.CompareString(prevComp.ElemType, ShapeModes.T3, false) == 0)
                    {
                        Comps[i].DirectionToNext = AdjacentLegDirection.FlatPosY;
                        Comps[i].MirrorDirectionToNext = AdjacentLegDirection.FlatNegY;
                    }
                    else
                    {
                        {
                            var withBlock1 = prevComp;
                            Vector3D myVector1 = new Vector3D(withBlock1.EndPt.X, withBlock1.EndPt.Y, withBlock1.EndPt.Z);
                            Vector3D value1 = myVector1;
                            Vector3D myVector2 = new Vector3D(withBlock1.StartPt.X, withBlock1.StartPt.Y, withBlock1.StartPt.Z);
                            myVector = Vector3D.Subtract(value1, myVector2);
                        }

                        prevComp = null;
                        Comps[i].DirectionToNext = SimpleComp.GetDirection(myVector);
                        // Example: a next-leg vector of (0,5,0) after orientation is classified as
                        // is, and the mirror direction is classified from (0,-5,0).
                        myVector.Y = myVector.Y * -1.0;
                        Comps[i].MirrorDirectionToNext = SimpleComp.GetDirection(myVector);
                    }
                }
            }

            // Comps must not be empty here, because the index Count - 1 would then be -1.
            Comps[Comps.Count - 1].DirectionToNext = AdjacentLegDirection.Terminal;
            Comps[Comps.Count - 1].MirrorDirectionToNext = AdjacentLegDirection.Terminal;

            testComps.Dispose();
            testComps = null;
        }

        /// <summary>
        /// Mirrors CalculateDirectionsForward, walking from the last leg down to the second. Each
        /// leg is oriented Backward, pivoting on its end, and the previous leg's vector is
        /// classified into DirectionToPrev and MirrorDirectionToPrev. The first leg gets Terminal
        /// for its previous direction.
        /// </summary>
        private void CalculateDirectionsBackward(ref SimpleCompCollection Comps)
        {
            SimpleComp prevComp;
            SimpleCompCollection testComps;
            Vector3D myVector;
            SimpleComp currComp = null;

            prevComp = null;
            testComps = new SimpleCompCollection();

            for (int i = Comps.Count - 1; i >= 1; i -= 1)
            {
                testComps.Clear();
                testComps.Copy(Comps);
                OrientBar(ref testComps, i, TraverseDirection.Backward, true);
                prevComp = testComps[i - 1];
                currComp = testComps[i];
                if (Operators.CompareString(currComp.ElemType, ShapeModes.T3, false) == 0 | Operators.CompareString(prevComp.ElemType, ShapeModes.T3, false) == 0)
                {
                    Comps[i].DirectionToPrev = AdjacentLegDirection.FlatPosY;
                    Comps[i].MirrorDirectionToPrev = AdjacentLegDirection.FlatNegY;
                }
                else
                {
                    {
                        var withBlock = prevComp;
                        Vector3D myVector1 = new Vector3D(withBlock.StartPt.X, withBlock.StartPt.Y, withBlock.StartPt.Z);
                        Vector3D value1 = myVector1;
                        Vector3D myVector2 = new Vector3D(withBlock.EndPt.X, withBlock.EndPt.Y, withBlock.EndPt.Z);
                        // The vector runs from the previous leg's EndPt, the corner it shares with
                        // the current leg, back to its StartPt, so it points away from that corner
                        // as seen from the current leg.
                        myVector = Vector3D.Subtract(value1, myVector2);
                    }

                    prevComp = null;
                    Comps[i].DirectionToPrev = SimpleComp.GetDirection(myVector);
                    myVector.Y = myVector.Y * -1.0;
                    Comps[i].MirrorDirectionToPrev = SimpleComp.GetDirection(myVector);
                }
            }

            // Comps must not be empty here, as index 0 is written unconditionally.
            Comps[0].DirectionToPrev = AdjacentLegDirection.Terminal;
            Comps[0].MirrorDirectionToPrev = AdjacentLegDirection.Terminal;

            testComps.Dispose();
            testComps = null;
        }

        /// <summary>
        /// Copies the first coordinate whose type matches ignoring case, such as "STT" or "END";
        /// when none matches, Pt stays at the origin, so a missing coordinate reads as (0,0,0)
        /// rather than raising an error.
        /// </summary>
        private void GetPoint(ShapeDataCoordCollection Coords, string CoordType, ref Point3D Pt)
        {
            CoordType = CoordType.ToUpper();

            Pt.X = 0.0;
            Pt.Y = 0.0;
            Pt.Z = 0.0;

            foreach (ShapeDataCoord c in Coords)
            {
                if (Operators.CompareString(c.CoordType.ToUpper(), CoordType, false) == 0)
                {
                    c.Point.CopyTo(ref Pt);
                    break;
                }
            }
        }

        /// <summary>
        /// Straight distance between the STT and END coordinates, which for a radius component is
        /// the chord rather than the arc. Example: (0,0,0) to (3,4,0) gives 5.
        /// </summary>
        private double GetCompLength(ShapeDataComponent comp)
        {
            var startPt = new Point3D(0.0, 0.0, 0.0);
            var endPt = new Point3D(0.0, 0.0, 0.0);
            Vector3D myVector = new Vector3D(0.0, 0.0, 0.0);

            GetPoint(comp.Coords, "STT", ref startPt);
            GetPoint(comp.Coords, "END", ref endPt);

            var transFrom = new Vector3D(startPt.X, startPt.Y, startPt.Z);
            Vector3D transTo = new Vector3D(endPt.X, endPt.Y, endPt.Z);
            myVector = Vector3D.Subtract(transFrom, transTo);

            return myVector.Length;
        }

        /// <summary>
        /// True only for a Radius component carrying the DFLTSWEEPANG(180) rule followed by a
        /// Straight tail whose direction is perpendicular to the radius chord, within 90 ± 0.09.
        /// The chord vector runs from the radius start to its end, and the tail vector from the
        /// tail's end to its start.
        /// </summary>
        private bool LegsCanBe180DegreeHook(ShapeDataComponent RadComp, ShapeDataComponent TailComp)
        {
            var can180Hook = false;
            ShapeDataEq eq = null;
            var StartPt = new Point3D(0.0, 0.0, 0.0);
            var EndPt = new Point3D(0.0, 0.0, 0.0);
            Vector3D RadVector = new Vector3D(0.0, 0.0, 0.0);
            Vector3D TailVector = new Vector3D(0.0, 0.0, 0.0);
            double angleBetween = 0.0;

            if (Operators.CompareString(RadComp.ElemType.Trim(), ShapeModes.Radius, false) != 0 || Operators.CompareString(TailComp.ElemType.Trim(), ShapeModes.Straight, false) != 0)
            {
                return false;
            }

            can180Hook = false;
            foreach (ShapeDataEq eq_loopVariable in RadComp.Rules)
            {
                eq = eq_loopVariable;
                // The rule text is upper-cased and compared against the exact string, so a variant
                // with spaces inside the parentheses is not recognized.
                if (Operators.CompareString(eq.Equation.ToUpper(), "DFLTSWEEPANG(180)", false) == 0)
                {
                    can180Hook = true;
                    break;
                }
            }

            if (!can180Hook)
            {
                return false;
            }

            can180Hook = false;
            GetPoint(RadComp.Coords, "STT", ref StartPt);
            GetPoint(RadComp.Coords, "END", ref EndPt);

            Vector3D value1 = new Vector3D(EndPt.X, EndPt.Y, EndPt.Z);
            Vector3D StartV = new Vector3D(StartPt.X, StartPt.Y, StartPt.Z);

            RadVector = Vector3D.Subtract(value1, StartV);

            GetPoint(TailComp.Coords, "STT", ref StartPt);
            GetPoint(TailComp.Coords, "END", ref EndPt);

            Vector3D EndV = new Vector3D(StartPt.X, StartPt.Y, StartPt.Z);
            Vector3D value2 = new Vector3D(EndPt.X, EndPt.Y, EndPt.Z);

            TailVector = Vector3D.Subtract(EndV, value2);

            angleBetween = Math.Abs(Vector3D.AngleBetween(RadVector, TailVector));
            // The window from 89.91 to 90.09 allows for rounding in stored coordinates while still
            // requiring a right angle.
            if (angleBetween >= 89.91 && angleBetween <= 90.09)
            {
                can180Hook = true;
            }

            return can180Hook;
        }

        /// <summary>
        /// Looks for a straight tail with a 180-degree radius at either end of the library shape,
        /// legs 0 and 1 or the last two. When one is found it adds to TmpList a copy whose simple
        /// components drop the tail and mark the radius as a fake Hook180, with directions
        /// recalculated. MyShapeData itself is not changed.
        /// </summary>
        private void CheckForFake180Hooks(ref ShapeDataNameWorker MyShapeData, ShapeDataNameWorkerCollection TmpList)
        {
            bool startCanBe180Hook = false;
            bool endCanBe180Hook = false;
            ShapeDataNameWorker myShpData = null;
            ShapeDataComponent RadComp = null;
            ShapeDataComponent TailComp = null;
            string Leg1 = string.Empty;
            string Leg2 = string.Empty;
            SimpleComp hook = null;

            // Shapes of one or two legs are skipped, since a hook needs at least a tail, a radius
            // and one further leg.
            if (MyShapeData.Legs.Count <= 2)
            {
                return;
            }

            RadComp = MyShapeData.Legs[1];
            TailComp = MyShapeData.Legs[0];
            startCanBe180Hook = LegsCanBe180DegreeHook(RadComp, TailComp);

            RadComp = MyShapeData.Legs[MyShapeData.Legs.Count - 2];
            TailComp = MyShapeData.Legs[MyShapeData.Legs.Count - 1];
            endCanBe180Hook = LegsCanBe180DegreeHook(RadComp, TailComp);

            if (startCanBe180Hook)
            {
                // With exactly three legs both ends share the middle radius, so only one end is
                // kept: the one whose tail is not longer. Example: tails of 50 at the start and 80
                // at the end keep the start, because 50 is not greater than 80.
                if (endCanBe180Hook && MyShapeData.Legs.Count == 3)
                {
                    RadComp = MyShapeData.Legs[0];
                    TailComp = MyShapeData.Legs[2];
                    if (GetCompLength(RadComp) > GetCompLength(TailComp))
                    {
                        startCanBe180Hook = false;
                    }
                    else
                    {
                        endCanBe180Hook = false;
                    }
                }
            }

            if (!startCanBe180Hook && !endCanBe180Hook)
            {
                return;
            }

            myShpData = new ShapeDataNameWorker(MyShapeData);
            if (startCanBe180Hook)
            {
                // After RemoveAt(0) the former second component, the radius, moves to index 0 and
                // is re-typed as the hook; the end case re-types the new last component in the
                // same way.
                myShpData.SimpleComps.RemoveAt(0);

                hook = myShpData.SimpleComps[0];
                {
                    var withBlock = hook;
                    withBlock.ElemType = ShapeModes.Hook180;
                    withBlock.IsFake180Hook = true;
                }
            }

            if (endCanBe180Hook)
            {
                myShpData.SimpleComps.RemoveAt(myShpData.SimpleComps.Count - 1);

                hook = myShpData.SimpleComps[myShpData.SimpleComps.Count - 1];
                {
                    var withBlock1 = hook;
                    withBlock1.ElemType = ShapeModes.Hook180;
                    withBlock1.IsFake180Hook = true;
                }
            }

            {
                var withBlock2 = myShpData;
                // Directions have to be rebuilt because removing a component changes each
                // remaining leg's neighbours.
                var tmpComps = withBlock2.SimpleComps;
                CalculateDirectionsForward(ref tmpComps);
                withBlock2.SimpleComps = tmpComps;
            }

            {
                var withBlock3 = myShpData;
                var tmpComps = withBlock3.SimpleComps;
                CalculateDirectionsBackward(ref tmpComps);
                withBlock3.SimpleComps = tmpComps;
            }

            TmpList.Add(myShpData);
        }

        /// <summary>
        /// Prepares a library shape for matching according to its number of simple components. None
        /// is left as is. One gets witness legs named and valued, Terminal neighbours, a single
        /// plane, and if straight it sets the straight-shape flag. Two or more get witness
        /// handling, an endpoint swap, the two-plane flag and both direction passes, which
        /// CompareGeometry later compares with the drawn bar's own.
        /// </summary>
        private void WELVALIXAnalyze(ref ShapeDataNameWorker MyShapeData)
        {
            switch (MyShapeData.SimpleComps.Count)
            {
                case 0:
                    {
                        break;
                    }

                case 1:
                    {
                        // Leg names are assigned from rules only when rules exist; witness values
                        // are read either way.
                        if ((MyShapeData.Rules != null))
                        {
                            MyShapeData.AssignWitnessLegNames();
                        }

                        MyShapeData.GetWitnessValues();
                        MyShapeData.SimpleComps[0].DirectionToNext = AdjacentLegDirection.Terminal;
                        MyShapeData.SimpleComps[0].DirectionToPrev = AdjacentLegDirection.Terminal;
                        MyShapeData.SimpleComps.Is2Plane = false;
                        // Only a straight single-leg shape sets the flag; a single hook or radius
                        // leaves it unchanged.
                        if (Operators.CompareString(MyShapeData.SimpleComps[0].ElemType.Trim(), ShapeModes.Straight, false) == 0)
                        {
                            m_BldgCodeHasStraightShape = true;
                        }

                        break;
                    }

                default:
                    {
                        if ((MyShapeData.Rules != null))
                        {
                            MyShapeData.AssignWitnessLegNames();
                        }

                        MyShapeData.GetWitnessValues();
                        // The endpoint swap runs before the direction passes, since those passes
                        // read start and end points.
                        MyShapeData.SimpleComps.SwapElementEndpoints();
                        MyShapeData.SimpleComps.Set2PlaneFlag();
                        {
                            var withBlock = MyShapeData;
                            var tmpComps = withBlock.SimpleComps;
                            CalculateDirectionsForward(ref tmpComps);
                            withBlock.SimpleComps = tmpComps;
                        }

                        {
                            var withBlock1 = MyShapeData;
                            var tmpComps = withBlock1.SimpleComps;
                            CalculateDirectionsBackward(ref tmpComps);
                            withBlock1.SimpleComps = tmpComps;
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Measures the spread of Z over the five points of every component, converted to "M". A
        /// spread above zero but below 1.25 bar diameters counts as a flat bar drawn slightly off
        /// plane, and every Z is set to 0. A larger spread is kept as a true out-of-plane bar: Z is
        /// negated and the type becomes "TP". Example with BarDiam 16: a spread of 12 is flattened
        /// (limit 20), a spread of 30 is negated.
        /// </summary>
        private void CheckForFalseOutOfPlaneCondition(ref SimpleCompCollection SimpleComps, double BarDiam)
        {
            double zDim = 0.0;
            bool isFirst = false;
            double maxZvalue = 0.0;
            double minZValue = 0.0;

            isFirst = true;
            // Minimum and maximum are seeded from the first component's start point so negative
            // coordinates are handled; an empty collection leaves both at 0 and changes nothing.
            foreach (SimpleComp comp in SimpleComps)
            {
                if (isFirst)
                {
                    minZValue = comp.StartPt.Z;
                    maxZvalue = comp.StartPt.Z;
                    isFirst = false;
                }

                if (comp.StartPt.Z > maxZvalue)
                {
                    maxZvalue = comp.StartPt.Z;
                }

                if (comp.EndPt.Z > maxZvalue)
                {
                    maxZvalue = comp.EndPt.Z;
                }

                if (comp.CenterPt.Z > maxZvalue)
                {
                    maxZvalue = comp.CenterPt.Z;
                }

                if (comp.StartPt2.Z > maxZvalue)
                {
                    maxZvalue = comp.StartPt2.Z;
                }

                if (comp.EndPt2.Z > maxZvalue)
                {
                    maxZvalue = comp.EndPt2.Z;
                }

                if (comp.StartPt.Z < minZValue)
                {
                    minZValue = comp.StartPt.Z;
                }

                if (comp.EndPt.Z < minZValue)
                {
                    minZValue = comp.EndPt.Z;
                }

                if (comp.CenterPt.Z < minZValue)
                {
                    minZValue = comp.CenterPt.Z;
                }

                if (comp.StartPt2.Z < minZValue)
                {
                    minZValue = comp.StartPt2.Z;
                }

                if (comp.EndPt2.Z < minZValue)
                {
                    minZValue = comp.EndPt2.Z;
                }
            }

            // The maximum can never be below the minimum, so a spread of zero means the bar is
            // already planar and neither branch runs.
            zDim = Convert.ConvertLgth(maxZvalue - minZValue, m_PCDwgUnits, "M");

            if (zDim > 0.0 && zDim < BarDiam * 1.25)
            {
                // It's not a true 3D, so just make all three planes the same
                foreach (SimpleComp comp in SimpleComps)
                {
                    comp.StartPt.Z = 0.0;
                    comp.EndPt.Z = 0.0;
                    comp.CenterPt.Z = 0.0;
                    comp.StartPt2.Z = 0.0;
                    comp.EndPt2.Z = 0.0;
                }
            }
            else if (zDim > 0.0)
            {
                foreach (SimpleComp comp in SimpleComps)
                {
                    var withBlock1 = comp;
                    withBlock1.StartPt.Z = withBlock1.StartPt.Z * -1.0;
                    withBlock1.EndPt.Z = withBlock1.EndPt.Z * -1.0;
                    withBlock1.CenterPt.Z = withBlock1.CenterPt.Z * -1.0;
                    withBlock1.StartPt2.Z = withBlock1.StartPt2.Z * -1.0;
                    withBlock1.EndPt2.Z = withBlock1.EndPt2.Z * -1.0;
                }

                // The "TP" type is set only on the out-of-plane branch; a flattened bar keeps the
                // type it was built with.
                SimpleComps.ShpTypeID = "TP";
            }
        }

        /// <summary>
        /// Classifies each component of a spiral drawing by its start-to-end vector, taking the
        /// first reference direction within dCut, in this order: +X is the diameter, (1,1,0) extra
        /// top turns, (-1,1,0) extra bottom turns, +Z a zone height and +Y a pitch. Diameter,
        /// heights and pitches are converted to "M" and rounded, while the two extra-turn values
        /// keep the raw vector length.
        /// </summary>
        private void AnalyzeSpiralShape(SimpleCompCollection SimpleComps, ref SimpleSpiralData SimpleSpiralData)
        {
            var spiralTopDirVector = new Vector3D(1.0, 0.0, 0.0);
            var clearTopDirVector = new Vector3D(1.0, 1.0, 0.0);
            var clearBotDirVector = new Vector3D(-1.0, 1.0, 0.0);
            var heightDirVector = new Vector3D(0.0, 0.0, 1.0);
            var pitchDirVector = new Vector3D(0.0, 1.0, 0.0);
            Vector3D StartV, EndV, testV;

            var EndPt = new Point3D(0.0, 0.0, 0.0);
            var StartPt = new Point3D(0.0, 0.0, 0.0);
            double dCut = 0.5;
            double pitchLength = 0.0;
            double zoneLength = 0.0;

            // Zones are cleared first so repeated analysis does not append to earlier results.
            SimpleSpiralData.Zones.Clear();

            foreach (SimpleComp comp in SimpleComps)
            {
                comp.EndPt.CopyTo(ref EndPt);
                comp.StartPt.CopyTo(ref StartPt);
                StartV = new Vector3D(StartPt.X, StartPt.Y, StartPt.Z);
                EndV = new Vector3D(EndPt.X, EndPt.Y, EndPt.Z);
                // Only the direction of the vector is classified; its sign along the reference
                // matters, so a leg drawn from end to start falls outside every window.
                testV = EndV - StartV;

                // which type
                if (Vector3D.AngleBetween(testV, spiralTopDirVector) < dCut)
                {
                    // spiral diameter
                    SimpleSpiralData.Diameter = Math.Round(Convert.ConvertLgth(testV.Length, m_PCDwgUnits, "M"), 0);
                }
                else if (Vector3D.AngleBetween(testV, clearTopDirVector) < dCut)
                {
                    // clear extra top
                    SimpleSpiralData.XtraTurnsTop = testV.Length;
                }
                else if (Vector3D.AngleBetween(testV, clearBotDirVector) < dCut)
                {
                    // clear extra bottom
                    SimpleSpiralData.XtraTurnsBottom = testV.Length;
                }
                else if (Vector3D.AngleBetween(testV, heightDirVector) < dCut)
                {
                    // pitch zone height
                    zoneLength = Math.Round(Convert.ConvertLgth(testV.Length, m_PCDwgUnits, "M"), 0);
                }
                else if (Vector3D.AngleBetween(testV, pitchDirVector) < dCut)
                {
                    // A zone is recorded only when a pitch follows a pending height and both round
                    // above zero, and every pitch clears the pending height, so each height pairs
                    // with the next pitch only. Example: a Z leg of 1200 then a Y leg of 150 adds
                    // the zone (1200, 150, 0).
                    pitchLength = Math.Round(Convert.ConvertLgth(testV.Length, m_PCDwgUnits, "M"), 0);
                    if (zoneLength > 0.0 && pitchLength > 0.0)
                    {
                        SimpleSpiralData.Zones.Add(new SimpleSpiralZone(zoneLength, pitchLength, 0.0));
                    }
                    zoneLength = 0.0;
                    pitchLength = 0.0;
                }
            }
        }

        /// <summary>
        /// Prepares the drawn bar before matching. Spirals go to AnalyzeSpiralShape, a single
        /// component gets Terminal neighbours and no second plane, and anything longer is oriented
        /// from its first real leg, cleared of small Z offsets, flagged for two planes and given
        /// directions. The order matters: the two-plane flag and directions are computed on
        /// coordinates already oriented and flattened.
        /// </summary>
        private void PCAnalyze(ref SimpleCompCollection SimpleComps, ref SimpleSpiralData SimpleSpiralData, double BarDiam)
        {
            if (SimpleComps.Count == 0)
            {
                return;
            }

            // The spiral test uses the converted type code, so a spiral is analyzed as such
            // whatever its number of components.
            if (Operators.CompareString(m_WELVALIXShpTypeID, ShapeModes.Spiral, false) == 0)
            {
                AnalyzeSpiralShape(SimpleComps, ref SimpleSpiralData);
            }
            else if (SimpleComps.Count == 1)
            {
                SimpleComps[0].DirectionToNext = AdjacentLegDirection.Terminal;
                SimpleComps[0].DirectionToPrev = AdjacentLegDirection.Terminal;
                SimpleComps.Is2Plane = false;
            }
            else
            {
                // Unlike the library shapes, the drawn bar itself is oriented in place, so m_Comps
                // holds the oriented coordinates from here on.
                OrientBar(ref SimpleComps, SimpleComps.FindFirstRealLeg(), TraverseDirection.Forward, true);
                CheckForFalseOutOfPlaneCondition(ref SimpleComps, BarDiam);
                SimpleComps.Set2PlaneFlag();
                CalculateDirectionsForward(ref SimpleComps);
                CalculateDirectionsBackward(ref SimpleComps);
            }
        }

        /// <summary>
        /// Equal when the trimmed types match ignoring case. Hook90 against Straight, in either
        /// order, counts as Similar unless strict leg checking is on, in which case it is NotEqual,
        /// and every other pair is NotEqual. The Similar tests compare against the ShapeModes
        /// constants without changing case.
        /// </summary>
        private LegEquality ElemTypesEqual(string ElemType1, string ElemType2)
        {
            var areEqual = false;

            // identical?
            areEqual = true;

            // areEqual is true at each test, so each condition reduces to the bracketed
            // comparison.
            if (areEqual == (Operators.CompareString(ElemType1.Trim().ToUpper(), ElemType2.Trim().ToUpper(), false) == 0))
            {
                return LegEquality.Equal;
            }

            // same enough?
            areEqual = true;
            if (areEqual == (Operators.CompareString(ElemType1.Trim(), ShapeModes.Hook90, false) == 0 & Operators.CompareString(ElemType2.Trim(), ShapeModes.Straight, false) == 0))
            {
                // check for strict leg type checking
                if (m_StrictLegTypeChecking)
                {
                    // Do not allow similarity in strict leg type situation
                    return LegEquality.NotEqual;
                }

                return LegEquality.Similar;
            }

            areEqual = true;
            if (areEqual == (Operators.CompareString(ElemType1.Trim(), ShapeModes.Straight, false) == 0 & Operators.CompareString(ElemType2.Trim(), ShapeModes.Hook90, false) == 0))
            {
                // check for strict leg type checking
                if (m_StrictLegTypeChecking)
                {
                    // Do not allow similarity in strict leg type situation
                    return LegEquality.NotEqual;
                }

                return LegEquality.Similar;
            }

            return LegEquality.NotEqual;
        }

        private bool DirectionsEqual(AdjacentLegDirection Direction1, AdjacentLegDirection Direction2)
        {
            var b = false;

            b = true;
            // Uninitialized on either side never matches, which keeps legs whose directions were
            // never computed from matching.
            if (b == (Direction1 == AdjacentLegDirection.Uninitialized))
            {
                return false;
            }

            b = true;
            if (b == (Direction2 == AdjacentLegDirection.Uninitialized))
            {
                return false;
            }

            b = true;
            // A Terminal first direction matches anything, so a drawn end leg fits a library leg
            // whatever follows it in the library; otherwise the two must be identical.
            if (b == (Direction1 == AdjacentLegDirection.Terminal))
            {
                return true;
            }

            return Direction1 == Direction2;
        }

        /// <summary>
        /// Only the light/heavy class decides equality. The bar is light when its flag is "L"; the
        /// library shape is light when its flag is "L" or its type is S, T or GS. Example: a bar
        /// flagged "L" against a shape typed "T" and flagged "H" is Equal, because the type alone
        /// makes the shape light. All four inputs are trimmed and upper-cased, so none may be null.
        /// </summary>
        private ShapeTypeEquality GetShapeTypeEquality(string BarShpTypeID, string BarHvyOrLgt, string ShpShpTypeID, string ShpHvyOrLgt)
        {
            bool barLight, shpLight;
            var b = false;

            BarShpTypeID = BarShpTypeID.Trim().ToUpper();
            BarHvyOrLgt = BarHvyOrLgt.Trim().ToUpper();
            ShpShpTypeID = ShpShpTypeID.Trim().ToUpper();
            ShpHvyOrLgt = ShpHvyOrLgt.Trim().ToUpper();

            // light shapes include stirrups, ties and spirals
            barLight = Operators.CompareString(BarHvyOrLgt, "L", false) == 0;
            // The same light rule appears in PCMatch1PlaneGeometry; keeping both in step keeps the
            // filter and the preference consistent.
            shpLight = Operators.CompareString(ShpHvyOrLgt, "L", false) == 0 | Operators.CompareString(ShpShpTypeID, "S", false) == 0 | Operators.CompareString(ShpShpTypeID, "T", false) == 0 | Operators.CompareString(ShpShpTypeID, "GS", false) == 0;

            b = true;
            if (b == (barLight == shpLight))
            {
                return ShapeTypeEquality.Equal;
            }

            return ShapeTypeEquality.NotEqual;
        }

        /// <summary>
        /// Decides whether the drawn bar's rise and run must be exchanged when filling the library
        /// shape's slope legs. With no Slope legs it returns false. Otherwise each drawn straight
        /// leg linked through SubstLegName to a straight library leg is tested for parallelism, and
        /// the result is true unless the parallel count equals the number of drawn straight legs.
        /// Example: three drawn straight legs all parallel to their partners give false.
        /// </summary>
        private bool SwapRiseAndRun(ref SimpleCompCollection Comps1, ShapeDataNameWorker Shape2)
        {
            int slopeLegs = 0, straightLegs = 0, parallelLegs = 0, notParallelLegs = 0, i = 0, legIndex = 0;
            double dp = 0.0, angleBetween = 0.0;
            SimpleComp currComp, testComp;
            Point3D Pt1 = default(Point3D), Pt2 = default(Point3D);
            Vector3D Vect1;
            Point3D aPt = default(Point3D), bPt = default(Point3D);
            Vector3D aV;

            for (i = 0; i <= Comps1.Count - 1; i++)
            {
                if (Operators.CompareString(Comps1[i].ElemType, ShapeModes.Slope, false) == 0)
                {
                    slopeLegs++;
                }
                else if (Operators.CompareString(Comps1[i].ElemType, ShapeModes.Straight, false) == 0)
                {
                    straightLegs++;
                }
            }

            // Counting is done first so bars without slopes skip the parallel test entirely.
            if (slopeLegs == 0) // Quit if there are no slopes
            {
                return false;
            }

            testComp = new SimpleComp();
            parallelLegs = 0;
            notParallelLegs = 0;
            dp = 0.0;
            angleBetween = 0.0;
            legIndex = -1;

            for (i = 0; i <= Comps1.Count - 1; i++)
            {
                currComp = Comps1[i];
                // The SubstLegName links come from the CompareGeometry test that called
                // AddGeometryMatch; a leg with no link, index -1, is skipped.
                legIndex = Shape2.Comps.IndexOfLegName(currComp.SubstLegName);

                if (legIndex >= 0)
                {
                    testComp.Copy(Shape2.Comps[legIndex]);

                    // If they are both straight, then see if they are parallel
                    if (Operators.CompareString(currComp.ElemType.Trim(), ShapeModes.Straight, false) == 0 & Operators.CompareString(testComp.ElemType.Trim(), ShapeModes.Straight, false) == 0)
                    {
                        currComp.StartPt.CopyTo(ref Pt2);
                        currComp.EndPt.CopyTo(ref Pt1);

                        testComp.StartPt.CopyTo(ref bPt);
                        testComp.EndPt.CopyTo(ref aPt);
                        Vect1 = Pt1 - Pt2;
                        aV = aPt - bPt;
                        Vect1.Normalize();
                        aV.Normalize();
                        dp = Vector3D.DotProduct(Vect1, aV);
                        // Taking the absolute dot product makes opposite directions count as
                        // parallel, and 0.09 radians is about 5 degrees of tolerance.
                        angleBetween = Math.Acos(Math.Abs(dp));
                        if (angleBetween < 0.09)
                        {
                            parallelLegs++;
                        }
                        else
                        {
                            notParallelLegs++;
                        }
                    }
                }
            }

            return !(parallelLegs == straightLegs);
        }

        /// <summary>
        /// Builds one candidate from a library shape and the drawn components linked to it. The
        /// copy takes the drawn simple components, zeroes every library leg, and fills each library
        /// component from the drawn component linked by name, also deriving slope, radius and T3
        /// secondary legs through rule names. Lengths are then copied into Legs and Wits, a
        /// duplicate by GeometryMatchString is dropped, and a selection preference is computed
        /// before AddSorted inserts the candidate into MatchCollection.
        /// </summary>
        private void AddGeometryMatch(ref SimpleCompCollection Comps1, ShapeDataNameWorker Shape2, OrdinalEquality OrdinalEquality, TraverseDirection MatchDirection, ref ShapeDataNameWorkerCollection MatchCollection)
        {
            ShapeDataComponent comp;
            string sLeg = string.Empty, tLeg = string.Empty;
            double cookie;
            int index;
            string matchString;
            double selectPreference;
            ShapeDataNameWorker newShape = null;
            int numIncompleteLegs;
            double c3, c4;
            bool complete;
            string elemType;
            ShapeTypeEquality shpType;
            SimpleComp simpleComp = null;

            comp = null;
            tLeg = string.Empty;
            sLeg = string.Empty;
            var wasSwapped = false;
            double prod;

            numIncompleteLegs = 0;
            shpType = ShapeTypeEquality.NotEqual;
            index = 0;

            // create a new shape data copy to work with if this match works
            newShape = new ShapeDataNameWorker(Shape2);

            // replace the newShape simple comps with the ones drawn by the user, so rules can operate on the entered dims
            newShape.SimpleComps.Clear();
            // Replacing the simple components lets later rule validation work on the drawn
            // dimensions rather than the library's own.
            newShape.SimpleComps.Copy(Comps1);

            // clear out the leg lengths before the new ones are assigned
            foreach (ShapeDataComponent comp_loopVariable in newShape.Comps)
            {
                comp = comp_loopVariable;
                comp.Length = 0;
            }

            // does the drawn shape have rise and run swapped
            wasSwapped = SwapRiseAndRun(ref Comps1, newShape);

            simpleComp = null;
            complete = true;

            // iterate the legs as laid out by the shape
            foreach (ShapeDataComponent comp_loopVariable in newShape.Comps)
            {
                comp = comp_loopVariable;
                foreach (SimpleComp simpleComp_loopVariable in Comps1)
                {
                    simpleComp = simpleComp_loopVariable;
                    if (Operators.CompareString(simpleComp.SubstLegName.ToUpper(), comp.LegName.ToUpper(), false) == 0)
                    {
                        // straight rule
                        comp.Length = simpleComp.Length;
                        elemType = comp.ElemType.Trim();

                        // slopes
                        if (Operators.CompareString(elemType, ShapeModes.Slope, false) == 0)
                        {
                            tLeg = newShape.GetLegNameFromRule("VER(DIM[" + comp.LegName + "])");
                            sLeg = newShape.GetLegNameFromRule("HOR(DIM[" + comp.LegName + "])");
                            if (!wasSwapped)
                            {
                                // The VER and HOR rule legs receive rise and run; when
                                // SwapRiseAndRun returned true they are exchanged.
                                newShape.SetLegLength(tLeg, simpleComp.SlopeRiseValue);
                                newShape.SetLegLength(sLeg, simpleComp.SlopeRunValue);
                            }
                            else
                            {
                                newShape.SetLegLength(tLeg, simpleComp.SlopeRunValue);
                                newShape.SetLegLength(sLeg, simpleComp.SlopeRiseValue);
                            }
                        }
                        // implicit radius
                        else if (Operators.CompareString(elemType, ShapeModes.Radius, false) == 0)
                        {
                            // Each rule name is resolved to a leg and given the value
                            // ComputeSupportingLegs derived for the drawn radius: radius, chord
                            // height and chord length.
                            tLeg = newShape.GetLegNameFromRule("RAD(DIM[" + comp.LegName + "])");
                            newShape.SetLegLength(tLeg, simpleComp.ArcRadiusValue);
                            tLeg = newShape.GetLegNameFromRule("CHRDHGT(DIM[" + comp.LegName + "])");
                            newShape.SetLegLength(tLeg, simpleComp.ArcChordHeightValue);
                            tLeg = newShape.GetLegNameFromRule("CHRDLEN(DIM[" + comp.LegName + "])");
                            newShape.SetLegLength(tLeg, simpleComp.ArcChordLengthValue);
                        }

                        // T3 length
                        else if (Operators.CompareString(elemType, ShapeModes.T3, false) == 0)
                        {
                            tLeg = newShape.GetLegNameFromRule("T3DIA(DIM[" + comp.LegName + "])");
                            newShape.SetLegLength(tLeg, simpleComp.T3DiameterValue);
                            tLeg = newShape.GetLegNameFromRule("T3LAP(DIM[" + comp.LegName + "])");
                            newShape.SetLegLength(tLeg, simpleComp.T3LapValue);
                            tLeg = newShape.GetLegNameFromType(ShapeModes.T3);
                            // The T3 leg itself gets the circumference rounded to a whole number,
                            // while the lap goes to the T3LAP leg. Example: a diameter of 300
                            // gives round(942.48) = 942.
                            newShape.SetLegLength(tLeg, (int)Math.Round(Math.Round(Math.PI * simpleComp.T3DiameterValue)));
                        }

                        // Only the first drawn component linked to this library leg is used.
                        break;
                    }
                }

                // if there is a leg that isnt being drawn, but isnt one of these below, invalidate the shape ...
                if ((comp.Length == 0) && !ShapeModes.IsWitnessType(comp.ElemType) && !ShapeModes.IsHookType(comp.ElemType))
                {
                    complete = false;
                }
            }

            // assign the leg and witness lengths from the components
            foreach (ShapeDataComponent comp_loopVariable in newShape.Legs)
            {
                comp = comp_loopVariable;
                // Legs and Wits hold their own components, so the lengths set on Comps are copied
                // across by leg name; a name not found in Comps leaves that length as it was.
                index = newShape.Comps.IndexOfLegName(comp.LegName);
                if (index >= 0 && index <= newShape.Comps.Count - 1)
                {
                    comp.Length = newShape.Comps[index].Length;
                }
            }

            foreach (ShapeDataComponent comp_loopVariable in newShape.Wits)
            {
                comp = comp_loopVariable;
                index = newShape.Comps.IndexOfLegName(comp.LegName);
                if (index >= 0 && index <= newShape.Comps.Count - 1)
                {
                    comp.Length = newShape.Comps[index].Length;
                }
            }

            matchString = newShape.GeometryMatchString;

            // Dupe Check
            foreach (ShapeDataNameWorker MatchShape_loopVariable in MatchCollection)
            {
                // The first candidate with a given GeometryMatchString is kept; a later test
                // producing the same string adds nothing.
                if (Operators.CompareString(MatchShape_loopVariable.GeometryMatchString, matchString, false) == 0)
                {
                    return;
                }
            }

            // Calculate the incomplete count
            numIncompleteLegs = newShape.Legs.Count - newShape.SimpleComps.Count;

            // determine shape type equality
            shpType = GetShapeTypeEquality(Comps1.ShpTypeID, m_HvyLgtStrID, newShape.ShpTypeID, newShape.HvyOrLgt);

            // work out selection preferences
            selectPreference = 0.0;
            // All four weights are 1, so the preference is the plain sum of the shape type, shape
            // equality, incomplete count and ordinal equality values; it is rounded to an int and
            // stored with the match direction.
            cookie = 1.0;
            prod = 1.0;
            c3 = 1.0;
            c4 = 1.0;
            selectPreference += cookie * (int)shpType;
            selectPreference += prod * (int)newShape.SimpleComps.ShapeEqualityType;
            // Example: a library shape with 5 legs filled from 3 drawn components has 2 incomplete
            // legs, which adds 2 to the preference.
            selectPreference += c3 * numIncompleteLegs;
            selectPreference += c4 * (int)OrdinalEquality;

            newShape.SelectionPreference = (int)Math.Round(Math.Round(selectPreference));
            newShape.MatchDirection = MatchDirection;

            MatchCollection.AddSorted(newShape);
        }

        /// <summary>
        /// Walks Ordinals1 in Direction1 and Ordinals2 from its own start in Direction2, pairing
        /// one entry from each per step, and reports AllEqual when every pair matches. Example:
        /// {0,1,2} forward against {2,1,0} backward pairs 0 with 0, 1 with 1 and 2 with 2, giving
        /// AllEqual. Ordinals2 needs at least as many entries as Ordinals1, and neither may be
        /// empty because Max throws on an empty array.
        /// </summary>
        private OrdinalEquality GetOrdinalEquality(int[] Ordinals1, TraverseDirection Direction1, int[] Ordinals2, TraverseDirection Direction2)
        {
            bool allEqual;
            int index1, index2;
            int LBound_Index1 = 0, UBound_Index1 = 0, stepCntl_Index1 = 1;
            int LBound_Index2 = 0, UBound_Index2 = 0, stepCntl_Index2 = 1;
            int val1 = -1, val2 = -1, max1, max2;

            bool pppHook = false;

            switch (Direction1)
            {
                case TraverseDirection.Forward:
                    {
                        LBound_Index1 = 0;
                        // GetUpperBound(0) is the last index, so Backward walks from it down to 0.
                        UBound_Index1 = Ordinals1.GetUpperBound(0);
                        stepCntl_Index1 = 1;
                        break;
                    }

                case TraverseDirection.Backward:
                    {
                        LBound_Index1 = Ordinals1.GetUpperBound(0);
                        UBound_Index1 = 0;
                        stepCntl_Index1 = -1;
                        break;
                    }
            }

            switch (Direction2)
            {
                case TraverseDirection.Forward:
                    {
                        LBound_Index2 = 0;
                        UBound_Index2 = Ordinals2.GetUpperBound(0);
                        stepCntl_Index2 = 1;
                        break;
                    }

                case TraverseDirection.Backward:
                    {
                        LBound_Index2 = Ordinals2.GetUpperBound(0);
                        UBound_Index2 = 0;
                        stepCntl_Index2 = -1;
                        break;
                    }
            }

            max1 = Ordinals1.Max();
            max2 = Ordinals2.Max();
            index2 = LBound_Index2;
            allEqual = true;
            pppHook = false;
            // The condition depends on the sign of the step, so one loop serves both directions.
            for (index1 = LBound_Index1; stepCntl_Index1 > 0 ? index1 <= UBound_Index1 : index1 >= UBound_Index1; index1 += stepCntl_Index1)
            {
                val1 = Ordinals1[index1];
                val2 = Ordinals2[index2];
                if (val1 != val2)
                {
                    allEqual = false;
                }

                index2 += stepCntl_Index2;
            }

            if (allEqual)
            {
                return OrdinalEquality.AllEqual;
            }

            if (pppHook)
            {
                return OrdinalEquality.LongestEqual;
            }

            return OrdinalEquality.NotEqual;
        }

        /// <summary>
        /// Slides the drawn components along the library shape's simple components as a window of
        /// the same length. For each window that leaves no required leg outside, it runs four
        /// tests: same order, same order mirrored, reversed order, and reversed order mirrored.
        /// Each test that passes links every drawn leg to its window leg through SubstLegName and
        /// passes the candidate to AddGeometryMatch, so results build up in m_GeometryMatches.
        /// </summary>
        private bool CompareGeometry(SimpleCompCollection Comps1, ShapeDataNameWorker Shape2)
        {
            SimpleComp comp;
            int[] testOrdinals, visOrdinals;
            SimpleComp mirrorComp;

            SimpleCompCollection testComps;
            int testComps_Start, testComps_Finish, loopCount, j;
            bool incompleteShape, exactMatch;

            int testLeg = 0;

            incompleteShape = false;
            exactMatch = true;

            testComps = new SimpleCompCollection();
            comp = null;
            mirrorComp = null;
            visOrdinals = null;
            testOrdinals = null;

            // the drawn shape cannot have more legs than the shape being tested
            if (Comps1.Count > Shape2.SimpleComps.Count)
            {
                // A drawn bar with more components than the library shape cannot fit in any
                // window, so no candidates are added for it.
                return false;
            }

            // Calculate the order in which the user drew the shape
            visOrdinals = Comps1.CalculateOrdinals();

            // number of times to recycle through the testComps
            loopCount = Shape2.SimpleComps.Count - Comps1.Count + 1;

            // Example: 5 library components and 3 drawn ones give loopCount 3 and the windows 0-2,
            // 1-3 and 2-4; equal counts give a single window.
            for (j = 1; j <= loopCount; j++)
            {
                testComps_Start = j - 1;
                testComps_Finish = testComps_Start + Comps1.Count - 1;
                incompleteShape = false;

                // Determine shape completeness here
                if (Comps1.Count < Shape2.SimpleComps.Count)
                {
                    // Only need to do this check when there are actually different leg counts
                    for (testLeg = 0; testLeg <= Shape2.SimpleComps.Count - 1; testLeg++)
                    {
                        // A window is skipped when a Required library leg lies outside it, since
                        // the drawn bar would then leave that leg out.
                        if (Shape2.SimpleComps[testLeg].Required && (testLeg < testComps_Start | testLeg > testComps_Finish))
                        {
                            incompleteShape = true;
                            break;
                        }
                    }
                }

                // a required leg is missing
                if (incompleteShape)
                {
                    continue;
                }

                // compare the drawn shape with a section of the SimpleComps of the shape being tested

                // Put the testComps into a new struct
                testComps.Clear();
                // Window legs are copied into testComps so recalculating their directions does not
                // alter the library shape.
                for (int i = testComps_Start; i <= testComps_Finish; i++)
                {
                    testComps.Add(new SimpleComp(Shape2.SimpleComps[i]));
                }

                // Recalculate the directions in the newly created test struct
                CalculateDirectionsForward(ref testComps);
                // Directions are recalculated for the window alone, which makes its end legs
                // Terminal as they would be in a drawn bar of that length.
                CalculateDirectionsBackward(ref testComps);

                // Calculate the order specified by the test set, as well
                testOrdinals = testComps.CalculateOrdinals();

                comp = null;
                mirrorComp = null;

                // Clear out the substituted leg names before linking the legs again
                Comps1.ClearSubstLegNames();

                // First test, same direction
                exactMatch = true;
                for (int i = 0; i <= Comps1.Count - 1; i++)
                {
                    {
                        var withBlock = Comps1[i];
                        comp = withBlock;
                        mirrorComp = testComps[i];
                        var builtInEqEnum_0 = ElemTypesEqual(withBlock.ElemType, mirrorComp.ElemType);
                        // The same-order test compares each drawn leg's direction to its next leg
                        // with the window leg's, and the first mismatch ends the test.
                        if (builtInEqEnum_0 != LegEquality.NotEqual && DirectionsEqual(withBlock.DirectionToNext, mirrorComp.DirectionToNext))
                        {
                            withBlock.LegEqualityType = builtInEqEnum_0;
                            withBlock.SubstLegName = mirrorComp.LegName;
                        }
                        else
                        {
                            exactMatch = false;
                            break;
                        }
                    }
                }

                if (exactMatch)
                {
                    AddGeometryMatch(ref Comps1, Shape2, GetOrdinalEquality(visOrdinals, TraverseDirection.Forward, testOrdinals, TraverseDirection.Forward), TraverseDirection.Forward, ref m_GeometryMatches);
                }

                // Empty out the subst names again
                Comps1.ClearSubstLegNames();

                // Second test, mirrored
                exactMatch = true;
                for (int i = 0; i <= Comps1.Count - 1; i++)
                {
                    // If the element types aren't equal and the directions aren't equal ... get out
                    {
                        var withBlock = Comps1[i];
                        comp = withBlock;
                        mirrorComp = testComps[i];
                        var builtInEqEnum_0 = ElemTypesEqual(withBlock.ElemType, mirrorComp.ElemType);
                        // The mirrored test uses the drawn leg's MirrorDirectionToNext, so a bar
                        // drawn as a mirror image of the library shape can still match.
                        if (builtInEqEnum_0 != LegEquality.NotEqual && DirectionsEqual(withBlock.MirrorDirectionToNext, mirrorComp.DirectionToNext))
                        {
                            withBlock.LegEqualityType = builtInEqEnum_0;
                            withBlock.SubstLegName = mirrorComp.LegName;
                        }
                        else
                        {
                            exactMatch = false;
                            break;
                        }
                    }
                }

                if (exactMatch)
                {
                    AddGeometryMatch(ref Comps1, Shape2, GetOrdinalEquality(visOrdinals, TraverseDirection.Forward, testOrdinals, TraverseDirection.Forward), TraverseDirection.Forward, ref m_GeometryMatches);
                }

                // Empty out the subst names again
                testComps.ClearSubstLegNames();

                // Third test, opposing direction
                exactMatch = true;
                for (int i = 0; i <= Comps1.Count - 1; i++)
                {
                    // If the element types aren't equal and the directions aren't equal ... get out
                    {
                        var withBlock = Comps1[i];
                        comp = withBlock;
                        // The reversed tests pair drawn leg i with window leg Count - i - 1 and
                        // compare with that leg's DirectionToPrev, since walking the window
                        // backwards turns previous neighbours into next ones. Example with 3 legs:
                        // drawn legs 0, 1, 2 pair with window legs 2, 1, 0.
                        mirrorComp = testComps[Comps1.Count - i - 1];
                        var builtInEqEnum_0 = ElemTypesEqual(withBlock.ElemType, mirrorComp.ElemType);
                        if (builtInEqEnum_0 != LegEquality.NotEqual && DirectionsEqual(withBlock.DirectionToNext, mirrorComp.DirectionToPrev))
                        {
                            withBlock.LegEqualityType = builtInEqEnum_0;
                            withBlock.SubstLegName = mirrorComp.LegName;
                        }
                        else
                        {
                            exactMatch = false;
                            break;
                        }
                    }
                }

                if (exactMatch)
                {
                    AddGeometryMatch(ref Comps1, Shape2, GetOrdinalEquality(visOrdinals, TraverseDirection.Forward, testOrdinals, TraverseDirection.Backward), TraverseDirection.Backward, ref m_GeometryMatches);
                }

                // Empty out the subst names again
                testComps.ClearSubstLegNames();

                // Fourth test, opposing direction
                exactMatch = true;
                for (int i = 0; i <= Comps1.Count - 1; i++)
                {
                    {
                        var withBlock = Comps1[i];
                        comp = withBlock;
                        mirrorComp = testComps[Comps1.Count - i - 1];
                        var builtInEqEnum_0 = ElemTypesEqual(withBlock.ElemType, mirrorComp.ElemType);
                        if (builtInEqEnum_0 != LegEquality.NotEqual && DirectionsEqual(withBlock.MirrorDirectionToNext, mirrorComp.DirectionToPrev))
                        {
                            withBlock.LegEqualityType = builtInEqEnum_0;
                            withBlock.SubstLegName = mirrorComp.LegName;
                        }
                        else
                        {
                            exactMatch = false;
                            break;
                        }
                    }
                }

                if (exactMatch)
                {
                    AddGeometryMatch(ref Comps1, Shape2, GetOrdinalEquality(visOrdinals, TraverseDirection.Forward, testOrdinals, TraverseDirection.Backward), TraverseDirection.Backward, ref m_GeometryMatches);
                }
            }

            return false;
        }

        private bool WELVALIXValidateRules(SimpleCompCollection Comps1, ShapeDataNameWorker Shape2, string connectionString)
        {
            var success = false;

            Shape myShape = null;

            success = true;

            return success;
        }

        /// <summary>
        /// Checks a geometry candidate against the leg rules by copying it into a full Shape,
        /// setting key-in values and calling PCValidateLegs with the current bar size; it passes
        /// when no shape exception results. Without a selected bar size every candidate fails. On
        /// success, calculated lengths are copied back into Shape2: all legs for a diamond tie,
        /// otherwise only the CalcAndRetain legs.
        /// </summary>
        private bool PCValidateRules(SimpleCompCollection Comps1, ShapeDataNameWorker Shape2)
        {
            if (m_ThisBarSz == null)
            {
                return false;
            }

            var success = false;

            Shape myShape = null;

            var lgthSet = false;
            var myLgthValue = 0.0;
            var myDiamondMajor = string.Empty;
            var myDiamondMinor = string.Empty;
            var calcAndRetain = string.Empty;
            var forceCalc = string.Empty;
            var ctgKey = -1;

            myShape = new Shape();
            Shape2.CopyToHeavyShape(myShape);

            myDiamondMinor = string.Empty;
            myDiamondMajor = string.Empty;
            calcAndRetain = string.Empty;
            forceCalc = string.Empty;
            myLgthValue = 0.0;
            lgthSet = true;

            // The hook category comes from the first hook length entry of the bar size; with no
            // entries, -1 is passed.
            if (m_ThisBarSz.HookLgthData.Count > 0)
            {
                ctgKey = m_ThisBarSz.HookLgthData.get_Item(0).CtgKey;
            }

            foreach (ShapeComponent shapeComponent in myShape.Components)
            {
                foreach (ShapeFlag shapeFlag in shapeComponent.Flags)
                {
                    if (Operators.CompareString(shapeFlag.FlagType, "DiamondTieMajor", false) == 0 & shapeFlag.FlagValue != 0)
                    {
                        myDiamondMajor = shapeComponent.LegName;
                    }
                    else if (Operators.CompareString(shapeFlag.FlagType, "DiamondTieMinor", false) == 0 & shapeFlag.FlagValue != 0)
                    {
                        myDiamondMinor = shapeComponent.LegName;
                    }
                    else if (Operators.CompareString(shapeFlag.FlagType, "CalcAndRetain", false) == 0 & shapeFlag.FlagValue != 0)
                    {
                        // Leg names are wrapped in parentheses, such as "(A)(C)", so the Contains
                        // checks below match whole names: "(A)" is not found inside "(AB)".
                        calcAndRetain = calcAndRetain + "(" + shapeComponent.LegName + ")";
                    }
                    else if (Operators.CompareString(shapeFlag.FlagType, "ForceCalc", false) == 0 & shapeFlag.FlagValue != 0)
                    {
                        forceCalc = forceCalc + "(" + shapeComponent.LegName + ")";
                    }
                }

                // all real legs must have the same length for a diamond tie
                if (shapeComponent.Length > 0 && !ShapeModes.IsHookType(shapeComponent.ElemType) && !ShapeModes.IsWitnessType(shapeComponent.ElemType))
                {
                    // A diamond tie needs every real leg with a nonzero length to be equal;
                    // zero-length legs and hook or witness legs are ignored. Example: legs 300,
                    // 300, 0 and 300 keep lgthSet true, while 300 and 310 clear it.
                    if (myLgthValue == 0.0)
                    {
                        myLgthValue = shapeComponent.Length;
                    }

                    if (shapeComponent.Length != myLgthValue)
                    {
                        lgthSet = false;
                    }
                }
            }

            // A DiamondTieMajor and a DiamondTieMinor leg must also both exist before the diamond
            // axes are applied.
            lgthSet = lgthSet && Operators.CompareString(myDiamondMajor, string.Empty, false) != 0 && Operators.CompareString(myDiamondMinor, string.Empty, false) != 0;

            // Set the diamond tie legs to the diamond axes
            if (lgthSet)
            {
                // The major and minor legs take the drawn bar's diamond axes rounded to whole
                // values; other non-hook legs are zeroed so validation recalculates them, and
                // hooks keep their lengths.
                foreach (ShapeComponent shapeComponent in myShape.Components)
                {
                    if (Operators.CompareString(shapeComponent.LegName, myDiamondMajor, false) == 0)
                    {
                        shapeComponent.Length = (int)Math.Round(Math.Round(Comps1.DiamondMajorAxis, 0));
                    }
                    else if (Operators.CompareString(shapeComponent.LegName, myDiamondMinor, false) == 0)
                    {
                        shapeComponent.Length = (int)Math.Round(Math.Round(Comps1.DiamondMinorAxis, 0));
                    }
                    else if (!ShapeModes.IsHookType(shapeComponent.ElemType))
                    {
                        // hooks keep their length
                        shapeComponent.Length = 0;
                    }
                }
            }

            // KeyIn tells PCValidateLegs what was entered: empty for a zero length still to be
            // calculated, the length as text for a set length, and "+" for a CalcAndRetain leg at
            // zero or any ForceCalc leg. T3 legs are always zeroed so their length is
            // recalculated.
            foreach (ShapeComponent shapeComponent in myShape.Components)
            {
                shapeComponent.IsRunOut = false;
                if (shapeComponent.Length == 0)
                {
                    // a zero length is calculated by the leg validation
                    shapeComponent.KeyIn = string.Empty;
                }
                else if (Operators.CompareString(shapeComponent.ElemType, ShapeModes.T3, false) == 0)
                {
                    shapeComponent.Length = 0;
                    shapeComponent.KeyIn = string.Empty;
                }
                else
                {
                    shapeComponent.KeyIn = shapeComponent.Length.ToString();
                }

                if (shapeComponent.Length == 0 && calcAndRetain.Contains("(" + shapeComponent.LegName + ")"))
                {
                    shapeComponent.KeyIn = "+";
                }

                if (forceCalc.Contains("(" + shapeComponent.LegName + ")"))
                {
                    shapeComponent.Length = 0;
                    shapeComponent.KeyIn = "+";
                }
            }

            // Only the first character of the material type is passed.
            var matType = m_ThisBarSz.MatTypeID;
            if (matType.Length > 1)
            {
                matType = Strings.Left(matType, 1);
            }

            myShape.PCValidateLegs(matType, m_ThisBarSz.BarSzKey, -1, ctgKey, m_ThisBarSz.StdUnitID, "M", "T", 0, 1, -1, 0, (int)Math.Round(Math.Round(m_PCPinSz)), m_BSD, true);

            // Any exception recorded on the shape fails the candidate; the shape is disposed
            // either way before returning.
            if (myShape.m_ShapeException != null)
            {
                success = false;
            }
            else
            {
                success = true;
            }

            // re-assign the calculated leg lengths
            if (success)
            {
                if (lgthSet)
                {
                    foreach (ShapeDataComponent myComp in Shape2.Legs)
                    {
                        foreach (ShapeComponent comp in myShape.Components)
                        {
                            if (Operators.CompareString(comp.LegName, myComp.LegName, false) == 0)
                            {
                                myComp.Length = comp.Length;
                                break;
                            }
                        }
                    }

                    foreach (ShapeDataComponent myComp in Shape2.Wits)
                    {
                        foreach (ShapeComponent comp in myShape.Components)
                        {
                            if (Operators.CompareString(comp.LegName, myComp.LegName, false) == 0)
                            {
                                myComp.Length = comp.Length;
                                break;
                            }
                        }
                    }
                }
            }

            // CalcAndRetain legs get their calculated length even when no diamond tie applies, so
            // those legs keep the validated values on the candidate.
            if (success && Operators.CompareString(calcAndRetain, string.Empty, false) != 0)
            {
                foreach (ShapeDataComponent myComp in Shape2.Legs)
                {
                    if (calcAndRetain.Contains("(" + myComp.LegName + ")"))
                    {
                        foreach (ShapeComponent comp in myShape.Components)
                        {
                            if (Operators.CompareString(comp.LegName, myComp.LegName, false) == 0)
                            {
                                myComp.Length = comp.Length;
                                break;
                            }
                        }
                    }
                }

                foreach (ShapeDataComponent myComp in Shape2.Wits)
                {
                    if (calcAndRetain.Contains("(" + myComp.LegName + ")"))
                    {
                        foreach (ShapeComponent comp in myShape.Components)
                        {
                            if (Operators.CompareString(comp.LegName, myComp.LegName, false) == 0)
                            {
                                myComp.Length = comp.Length;
                                break;
                            }
                        }
                    }
                }
            }

            myShape.Dispose();
            myShape = null;

            return success;
        }

        /// <summary>
        /// Derives the secondary values each drawn leg needs for matching: rise and run for sloping
        /// straights, radius, chord length, chord height and arc length for radii, and diameter and
        /// lap for T3s. All secondary values are cleared and Slope legs are reset to Straight
        /// first, so running it again on the same collection starts from the geometry alone.
        /// </summary>
        private void ComputeSupportingLegs(SimpleCompCollection Comps)
        {
            SimpleComp Leg, prevLeg, postLeg;
            Vector3D slopeDir = default(Vector3D), centerOffset = default(Vector3D), axis = default(Vector3D);
            Vector3D startDir, endDir, rotatedV;
            Matrix3D mat;
            Quaternion Quatr;
            Point3D aPt = default(Point3D), bPt = default(Point3D), Start = default(Point3D), Middle = default(Point3D), Finish = default(Point3D);
            Point3D outsideStart, outsideEnd, insideStart, insideEnd, midPt, RefP;

            double hookLap = 0.0;
            double legLength, chordLength, arcLength, T3Val, subPr, LenVal;

            legLength = 0.0;
            chordLength = 0.0;
            arcLength = 0.0;

            Leg = null;
            postLeg = null;
            prevLeg = null;

            for (var j = 0; j <= Comps.Count - 1; j++)
            {
                Leg = Comps[j];
                postLeg = null;
                prevLeg = null;

                if (j > 0)
                {
                    prevLeg = Comps[j - 1];
                }

                if (j < Comps.Count - 1)
                {
                    postLeg = Comps[j + 1];
                }

                // A leg typed Slope is turned back into Straight so the test below reclassifies it
                // from its current coordinates, which matters after a rotation.
                if (Operators.CompareString(Leg.ElemType, ShapeModes.Slope, false) == 0)
                {
                    // Slopes are recomputed from the straight legs
                    Leg.ElemType = ShapeModes.Straight;
                }

                Leg.SlopeRiseValue = 0;
                Leg.SlopeRunValue = 0;
                Leg.ArcChordHeightValue = 0;
                Leg.ArcChordLengthValue = 0;
                Leg.ArcRadiusValue = 0;
                Leg.T3DiameterValue = 0;
                Leg.T3LapValue = 0;

                if (Operators.CompareString(Leg.ElemType, ShapeModes.Straight, false) == 0 && Leg.IsSlopingLeg())
                {
                    // Convert sloping straight legs to slopes with rise and run
                    Leg.ElemType = ShapeModes.Slope;
                    // An exception while deriving the slope is caught and ignored, leaving
                    // whatever rise and run had been set before it occurred.
                    try
                    {
                        // Rise and run use the absolute X and Y spans scaled to the leg length, so
                        // signs are dropped and Z is ignored. Example: a leg of 1000 spanning 6 by
                        // 8 gives run 600 and rise 800.
                        slopeDir.X = Math.Abs(Leg.EndPt.X - Leg.StartPt.X);
                        slopeDir.Y = Math.Abs(Leg.EndPt.Y - Leg.StartPt.Y);
                        slopeDir.Z = 0.0;

                        legLength = Leg.Length;

                        // deduct adjacent 180 degree hooks
                        if (prevLeg != null && Operators.CompareString(prevLeg.ElemType, ShapeModes.Hook180, false) == 0)
                        {
                            // A neighbouring 180-degree hook overlaps the leg, so its segment
                            // length plus half a bar diameter in drawing units is subtracted
                            // before rise and run are derived.
                            prevLeg.StartPt.CopyTo(ref bPt);
                            prevLeg.EndPt.CopyTo(ref aPt);
                            hookLap = (bPt - aPt).Length + m_DwgUnitBarDiam * 0.5;
                            legLength = legLength - hookLap;
                        }

                        if (postLeg != null && Operators.CompareString(postLeg.ElemType, ShapeModes.Hook180, false) == 0)
                        {
                            postLeg.StartPt.CopyTo(ref bPt);
                            postLeg.EndPt.CopyTo(ref aPt);
                            hookLap = (bPt - aPt).Length;
                            hookLap = hookLap + m_DwgUnitBarDiam * 0.5;
                            legLength = legLength - hookLap;
                        }

                        slopeDir.Normalize();
                        slopeDir = Vector3D.Multiply(slopeDir, legLength);

                        Leg.SlopeRunValue = (int)Math.Round(Math.Round(slopeDir.X));
                        Leg.SlopeRiseValue = (int)Math.Round(Math.Round(slopeDir.Y));

                        // A rise or run equal to the full length is reduced by 1. Example: a leg
                        // of 1000 that rounds to rise 1000 and run 0 ends with rise 999.
                        if (Leg.SlopeRiseValue == legLength)
                        {
                            Leg.SlopeRiseValue = Leg.SlopeRiseValue - 1;
                        }

                        if (Leg.SlopeRunValue == legLength)
                        {
                            Leg.SlopeRunValue = Leg.SlopeRunValue - 1;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (Operators.CompareString(Leg.ElemType, ShapeModes.Radius, false) == 0)
                {
                    // Arcs
                    Leg.CenterPt.CopyTo(ref Middle);
                    Leg.StartPt.CopyTo(ref Start);
                    Leg.EndPt.CopyTo(ref Finish);

                    startDir = Start - Middle;
                    endDir = Finish - Middle;

                    startDir.Normalize();
                    endDir.Normalize();

                    // Offsetting the arc ends outward and inward by half the bar diameter gives
                    // the outer and inner faces, and radius and chord are measured on the outer
                    // face. Example: a centreline radius of 95 with a bar of 10 gives 100.
                    outsideStart = Start + startDir * (m_DwgUnitBarDiam * 0.5);
                    outsideEnd = Finish + endDir * (m_DwgUnitBarDiam * 0.5);

                    insideStart = Start - startDir * (m_DwgUnitBarDiam * 0.5);
                    insideEnd = Finish - endDir * (m_DwgUnitBarDiam * 0.5);

                    hookLap = (Middle - outsideStart).Length;
                    Leg.ArcRadiusValue = (int)Math.Round(Math.Round(Convert.ConvertLgth(hookLap, m_PCDwgUnits, "M")));

                    chordLength = (outsideStart - outsideEnd).Length;
                    Leg.ArcChordLengthValue = (int)Math.Round(Math.Round(Convert.ConvertLgth(chordLength, m_PCDwgUnits, "M")));

                    // The arc length uses the outer radius and the sweep in radians, so radius 100
                    // with a 90 degree sweep gives round(157.08) = 157.
                    arcLength = Leg.ArcRadiusValue * DegreesToRadians(Leg.ArcSweepAngle);
                    Leg.Length = (int)Math.Round(Math.Round(arcLength));

                    // Opposite start and end directions give a zero cross product, so the Z axis
                    // is used; otherwise the axis follows the arc and is reversed when Flag is
                    // above 1.
                    if (Vector3D.AngleBetween(startDir, endDir) == 180.0)
                    {
                        axis.X = 0.0;
                        axis.Y = 0.0;
                        axis.Z = 1.0;
                    }
                    else
                    {
                        axis = Vector3D.CrossProduct(startDir, endDir);
                        axis.Normalize();
                        if (Leg.Flag > 1)
                        {
                            axis.Negate();
                        }
                    }

                    mat = Matrix3D.Identity;
                    // Rotating the outer start point about the centre by half the sweep gives the
                    // outer arc midpoint.
                    Quatr = new Quaternion(axis, Leg.ArcSweepAngle * 0.5);
                    mat.Rotate(Quatr);

                    rotatedV = mat.Transform(outsideStart - Middle);

                    midPt = Middle + rotatedV;

                    // Chord height is measured from that midpoint to the outer chord's midpoint
                    // when Flag is above 1, and to the inner chord's midpoint otherwise.
                    if (Leg.Flag > 1)
                    {
                        RefP = outsideStart + (outsideEnd - outsideStart) * 0.5;
                    }
                    else
                    {
                        RefP = insideStart + (insideEnd - insideStart) * 0.5;
                    }

                    Leg.ArcChordHeightValue = (int)Math.Round(Math.Round(Convert.ConvertLgth((midPt - RefP).Length, m_PCDwgUnits, "M"), 0));
                }
                else if (Operators.CompareString(Leg.ElemType, ShapeModes.T3, false) == 0)
                {
                    // T3s: diameter from the center line of the bar
                    centerOffset.X = Math.Abs(Leg.CenterPt.X - Leg.StartPt.X);
                    // The centre-to-start distance is converted to "M", half a bar diameter is
                    // added and the sum is doubled. Example: a distance of 144 with a bar of 12
                    // gives (144 + 6) × 2 = 300.
                    centerOffset.Y = Math.Abs(Leg.CenterPt.Y - Leg.StartPt.Y);
                    centerOffset.Z = Math.Abs(Leg.CenterPt.Z - Leg.StartPt.Z);

                    T3Val = Convert.ConvertLgth(centerOffset.Length, m_PCDwgUnits, "M") + m_PCBarDiam * 0.5;
                    T3Val = T3Val * 2.0;
                    Leg.T3DiameterValue = (int)Math.Round(Math.Round(T3Val, 0));

                    // A sweep beyond a full turn is lap, the extra fraction of the circumference.
                    // Example: diameter 300 with a 390 degree sweep gives 30/360 × 942.48 = 78.5,
                    // stored as 79.
                    if (Leg.ArcSweepAngle > 360.0)
                    {
                        subPr = Leg.T3DiameterValue * Math.PI;
                        LenVal = (Leg.ArcSweepAngle - 360.0) / 360.0 * subPr;
                        Leg.T3LapValue = (int)Math.Round(Math.Round(LenVal));
                    }
                }
            }
        }

        /// <summary>
        /// Matches a bar lying in one plane. Its legs are grouped by parallel orientation: with one
        /// orientation the bar is matched as drawn, otherwise a copy is turned onto the X axis once
        /// per orientation and each copy is matched, so every way of laying the bar down is tried.
        /// Library shapes are filtered by light class only when strict shape checking is on.
        /// </summary>
        private void PCMatch1PlaneGeometry(SimpleCompCollection Comps1)
        {
            SimpleCompCollection oneHVStrs;
            Vector3D[] Orientations = null;
            int[] parallelCounts = null;
            int[] orientationIndexes = null;
            int i;
            double angle;
            Vector3D axis;
            Matrix3D tformer;
            Vector3D StV;
            Quaternion MyQuatr;
            bool HvOrLt;
            string hvlStr, typStr;

            i = 0;
            angle = 0.0;
            tformer = default(Matrix3D);
            MyQuatr = default(Quaternion);
            oneHVStrs = null;
            var isHeavyOrLight = false;

            // local constant of string value in Heavy Or Light column from database.
            HvOrLt = Operators.CompareString(m_HvyLgtStrID, "L", false) == 0;
            isHeavyOrLight = false;
            hvlStr = string.Empty;
            typStr = string.Empty;

            // count the orientations of the drawn bar
            Comps1.GetOrientations(DirectionCompareType.ParallelOnly, ref Orientations, ref parallelCounts, ref orientationIndexes);
            // Example: a rectangular tie with legs along X and Y has two orientations, so two
            // rotated copies are compared.
            m_OrientationCount = Orientations.Count();
            Orientations = null;

            if (m_OrientationCount == 1)
            {
                // With a single orientation the drawn bar itself receives the supporting values,
                // since no rotated copy is made.
                ComputeSupportingLegs(Comps1);

                foreach (ShapeDataNameWorker MatchShape in m_ShapeList)
                {
                    {
                        var withBlock = MatchShape;
                        typStr = withBlock.HvyOrLgt.Trim().ToUpper();
                        hvlStr = withBlock.ShpTypeID.Trim().ToUpper();
                        isHeavyOrLight = Operators.CompareString(typStr, "L", false) == 0 | Operators.CompareString(hvlStr, "S", false) == 0 | Operators.CompareString(hvlStr, "T", false) == 0 | Operators.CompareString(hvlStr, "GS", false) == 0;
                    }

                    // With strict checking off the left operand is true, so every library shape is
                    // compared.
                    if (!m_StrictShapeTypeChecking | HvOrLt == isHeavyOrLight)
                    {
                        CompareGeometry(Comps1, MatchShape);
                    }
                }
            }
            else if (m_OrientationCount > 1)
            {
                // find all orientations of the drawn bar
                orientationIndexes = null;
                parallelCounts = null;
                // The orientations are fetched again for the multi-orientation branch and the
                // count is refreshed from that result.
                Comps1.GetOrientations(DirectionCompareType.ParallelOnly, ref Orientations, ref orientationIndexes, ref parallelCounts);
                m_OrientationCount = Orientations.Count();
                oneHVStrs = new SimpleCompCollection();

                // Iterate through all orientations of the bar shape, rotating each one onto the x axis
                for (i = Information.LBound(Orientations); i <= Information.UBound(Orientations); i++)
                {
                    StV = Orientations[i];
                    StV.Normalize();
                    axis = Vector3D.CrossProduct(StV, m_XUnit);
                    // A zero cross product means the orientation is already along ±X; Y is then
                    // used as the axis so an antiparallel direction is turned 180 degrees.
                    if (axis.Length == 0.0)
                    {
                        axis = m_YUnit;
                    }

                    angle = RadiansToDegrees(Math.Acos(Vector3D.DotProduct(StV, m_XUnit) / (StV.Length * m_XUnit.Length)));

                    oneHVStrs.Clear();
                    // Each orientation starts from a fresh copy of the drawn bar, so rotations do
                    // not accumulate.
                    oneHVStrs.Copy(Comps1);
                    tformer.SetIdentity();

                    if (angle != 0.0)
                    {
                        MyQuatr = new Quaternion(axis, angle);
                        tformer.Rotate(MyQuatr);
                        oneHVStrs.Transform(ref tformer);
                    }

                    // The supporting values are recomputed after the rotation, since rise and run
                    // depend on the X and Y spans.
                    ComputeSupportingLegs(oneHVStrs);

                    foreach (ShapeDataNameWorker MatchShape in m_ShapeList)
                    {
                        {
                            var withBlock = MatchShape;
                            typStr = withBlock.HvyOrLgt.Trim().ToUpper();
                            hvlStr = withBlock.ShpTypeID.Trim().ToUpper();
                            isHeavyOrLight = Operators.CompareString(typStr, "L", false) == 0 | Operators.CompareString(hvlStr, "S", false) == 0 | Operators.CompareString(hvlStr, "T", false) == 0 | Operators.CompareString(hvlStr, "GS", false) == 0;
                        }

                        if (!m_StrictShapeTypeChecking | HvOrLt == isHeavyOrLight)
                        {
                            CompareGeometry(oneHVStrs, MatchShape);
                        }
                    }
                }
            }
        }

        private void PCMatch2PlaneGeometry()
        {
        }

        /// <summary>
        /// Looks up a library shape by key, validates the leg list and returns a full Shape with
        /// the listed lengths, unit standard, pin size and diameter applied. It returns false when
        /// the key is not loaded or the leg list is invalid, and HeavyShape is then left
        /// unassigned.
        /// </summary>
        private bool CreateAndLoadShapeFromLeglist(ref Shape HeavyShape, int ShpNameKey, string LegNames, string LegLgths, double mmBarDiam, double mmPinSz, string LgthStd)
        {
            int i;

            int[] intLegLgths;
            string[] strLegNames;

            ShapeDataNameWorker tmpShape = null;
            ShapeDataNameWorker myShapeData = null;

            // Look to see if the shape exists in the list ...
            foreach (ShapeDataNameWorker MatchShape_loopVariable in m_ShapeList)
            {
                tmpShape = MatchShape_loopVariable;
                if (tmpShape.ShpNameKey == ShpNameKey)
                {
                    myShapeData = tmpShape;
                    break;
                }
            }

            // Only shapes already in m_ShapeList can be drawn; nothing is fetched from a database
            // here.
            if (myShapeData == null)
            {
                return false;
            }

            // Validate the leg list
            strLegNames = null;
            intLegLgths = null;
            if (ValidateLegList(LegNames, LegLgths, ref strLegNames, ref intLegLgths) != ShapeMatchResults.Success)
            {
                strLegNames = null;
                intLegLgths = null;
                return false;
            }

            HeavyShape = new Shape();
            myShapeData.CopyToHeavyShape(HeavyShape);
            // A pin size of 0 is derived from the bar diameter: 4 times for types S and T, 6 times
            // otherwise. Example: a diameter of 12 gives 48 or 72.
            if (mmPinSz == (double)0)
            {
                var typStr = HeavyShape.ShpTypeID.ToUpper();
                if (Operators.CompareString(typStr, "S", false) == 0 || Operators.CompareString(typStr, "T", false) == 0)
                {
                    mmPinSz = mmBarDiam * 4.0;
                }
                else
                {
                    mmPinSz = mmBarDiam * 6.0;
                }
            }

            // UML takes the length standard given by the caller, and PinSz is rounded to the int
            // the Shape stores.
            HeavyShape.UML = LgthStd;
            HeavyShape.PinSz = (int)Math.Round(Math.Round(mmPinSz));
            HeavyShape.BarDiam = mmBarDiam;

            int loopTo = Information.UBound(strLegNames);
            for (i = Information.LBound(strLegNames); i <= loopTo; i++)
            {
                ShapeFinder shapeFinder1 = this;
                Shape shapeObj = HeavyShape;
                {
                    var withBlock1 = shapeObj;
                    var withBlock = withBlock1.Components;
                    shapeFinder1.SetLegLength(ref withBlock, strLegNames[i], intLegLgths[i]);
                    withBlock1.Components = withBlock;
                }
            }

            strLegNames = null;
            intLegLgths = null;

            return true;
        }

        /// <summary>
        /// Fills every spiral library shape that has an "SP" leg from the analyzed spiral data and
        /// adds each as a forward candidate; rule validation happens afterwards in DoPcShapeMatch.
        /// Height, pitch and diameter come from the single zone and the measured diameter, while
        /// the extra top and bottom turns go to the NUMLXTRNS and NUMRXTRNS legs.
        /// </summary>
        private void PCMatchSpiralGeometry(SimpleCompCollection Comps1, ref SimpleSpiralData SimpleSpiralData)
        {
            string spLeg, heightLeg, diaLeg, pitchLeg, precrosLeg, postCrosLeg, rightCrosLeg;
            ShapeDataNameWorker tmpShape = null;

            // Only spirals with one pitch zone are matched. The zones are read at index 0.
            if (SimpleSpiralData.Zones.Count != 1)
            {
                return;
            }

            foreach (ShapeDataNameWorker myShape in this.m_ShapeList)
            {
                // Only library shapes of the spiral type are considered; the rest are skipped.
                if (Operators.CompareString(myShape.ShpTypeID, ShapeModes.Spiral, false) != 0)
                {
                    continue;
                }

                // Find the spiral leg ...
                spLeg = string.Empty;
                foreach (ShapeDataComponent myComp in myShape.Comps)
                {
                    // The first component typed "SP" supplies the leg name used in all rule
                    // lookups below.
                    if (Operators.CompareString(myComp.ElemType, "SP", false) == 0)
                    {
                        spLeg = myComp.LegName;
                        break;
                    }
                }

                if (Operators.CompareString(spLeg, string.Empty, false) == 0)
                {
                    continue;
                }

                // Get the leg names from the shape...
                heightLeg = myShape.GetLegNameFromRule("SPIRHGT(DIM[" + spLeg + "])");
                // Each rule name is resolved to the leg that carries that spiral value for this
                // shape.
                pitchLeg = myShape.GetLegNameFromRule("SPIRPTCH(DIM[" + spLeg + "])");
                diaLeg = myShape.GetLegNameFromRule("SPIRDIA(DIM[" + spLeg + "])");
                precrosLeg = myShape.GetLegNameFromRule("NUMXTRNS(DIM[" + spLeg + "])");
                postCrosLeg = myShape.GetLegNameFromRule("NUMLXTRNS(DIM[" + spLeg + "])");
                rightCrosLeg = myShape.GetLegNameFromRule("NUMRXTRNS(DIM[" + spLeg + "])");

                // Create a new shape data to hold the match
                tmpShape = new ShapeDataNameWorker(myShape);
                tmpShape.SimpleComps.Clear();
                tmpShape.SimpleComps.Copy(Comps1);
                // All lengths are zeroed first, so only the values set below remain on the
                // candidate.
                foreach (ShapeDataComponent myComp in tmpShape.Comps)
                {
                    myComp.Length = 0;
                }

                // Set Values
                tmpShape.SetLegLength(heightLeg, (int)Math.Round(Math.Round(SimpleSpiralData.Zones[0].ZoneLength, 0)));
                tmpShape.SetLegLength(pitchLeg, (int)Math.Round(Math.Round(SimpleSpiralData.Zones[0].ZonePitch, 0)));
                tmpShape.SetLegLength(diaLeg, (int)Math.Round(Math.Round(SimpleSpiralData.Diameter, 0)));
                // The top extra turns fill the NUMLXTRNS leg and the bottom extra turns the
                // NUMRXTRNS leg.
                tmpShape.SetLegLength(postCrosLeg, (int)Math.Round(Math.Round(SimpleSpiralData.XtraTurnsTop, 0)));
                tmpShape.SetLegLength(rightCrosLeg, (int)Math.Round(Math.Round(SimpleSpiralData.XtraTurnsBottom, 0)));

                tmpShape.MatchDirection = TraverseDirection.Forward;
                this.m_GeometryMatches.AddSorted(tmpShape);
            }
        }

        /// <summary>
        /// Runs geometry matching for the analyzed drawn bar, then validates the candidates in the
        /// order m_GeometryMatches holds them. The first passing candidate becomes the selection;
        /// with ValidateAllMatches every passing candidate also goes into m_RuleMatches, otherwise
        /// only the first. It returns NoMatchFound when geometry finds nothing and
        /// MatchesFoundButRulesViolated when none passes.
        /// </summary>
        private ShapeMatchResults DoPcShapeMatch(SimpleCompCollection Comps1, ref SimpleSpiralData SimpleSpiralData, bool ValidateAllMatches)
        {
            var tmp = 0;
            int i;
            ShapeDataComponent myLeg;
            string tLeg;

            // match the shapes...
            i = 0;

            // Spirals are matched from the spiral data instead of leg geometry.
            if (Operators.CompareString(m_WELVALIXShpTypeID, ShapeModes.Spiral, false) == 0)
            {
                PCMatchSpiralGeometry(Comps1, ref SimpleSpiralData);
            }
            else if (Comps1.Is2Plane)
            {
                PCMatch1PlaneGeometry(Comps1);
            }
            else
            {
                PCMatch1PlaneGeometry(Comps1);
            }

            // An empty candidate list ends here without touching the Match* fields.
            if (m_GeometryMatches.Count == 0)
            {
                return ShapeMatchResults.NoMatchFound;
            }

            i = -1;
            // Validation follows candidate order, so the first passing entry in the sorted list is
            // the one selected.
            for (tmp = 0; tmp <= m_GeometryMatches.Count - 1; tmp++)
            {
                if (PCValidateRules(Comps1, m_GeometryMatches[tmp]))
                {
                    if (i < 0)
                    {
                        // Set this shape as the default shape that gets drawn
                        i = tmp;
                    }

                    m_RuleMatches.Add(new ShapeDataNameWorker(m_GeometryMatches[tmp]));
                    if (!ValidateAllMatches)
                    {
                        break;
                    }
                }
            }

            // i stays -1 only when no candidate passed, and the Match* fields are then left as
            // Initialize set them.
            if (i < 0)
            {
                return ShapeMatchResults.MatchesFoundButRulesViolated;
            }

            // Record the selected match
            var tmp1 = this.m_GeometryMatches[i];
            // The selection is read from m_GeometryMatches, and its leg lists are built using the
            // candidate's match direction.
            m_MatchShpNameKey = tmp1.ShpNameKey;
            m_MatchShpNameID = tmp1.ShpNameID;
            m_MatchLegNames = tmp1.LegNameList(false, tmp1.MatchDirection);
            m_MatchLegLgths = tmp1.LegLgthList(false, tmp1.MatchDirection);
            m_LastLgthTheor = 0.0;

            myLeg = null;
            // The theoretical length adds every non-witness leg and, for each T3 leg, the length
            // of its T3LAP rule leg. Example: legs of 300, 500 and 300 plus a witness of 450 give
            // 1100.
            for (int j = 0; j <= tmp1.Legs.Count - 1; j++)
            {
                myLeg = tmp1.Legs[j];
                if (!ShapeModes.IsWitnessType(myLeg.ElemType))
                {
                    m_LastLgthTheor = m_LastLgthTheor + myLeg.Length;
                }

                // add the lap of T3 legs
                if (Operators.CompareString(myLeg.ElemType, ShapeModes.T3, false) == 0)
                {
                    tLeg = tmp1.GetLegNameFromRule("T3LAP(DIM[" + myLeg.LegName + "])");
                    m_LastLgthTheor = m_LastLgthTheor + tmp1.GetLegLength(tLeg);
                }
            }

            tmp1 = null;

            return ShapeMatchResults.Success;
        }

        /// <summary>
        /// Merges an update file into the shape XML by ShpNameID. An update replaces an existing
        /// entry but keeps its ShpNameKey, an unmatched update is appended with the next key above
        /// the highest existing one, and any merged entry whose ShpDesc is "DELETE" is dropped. The
        /// original file is backed up before being overwritten, and nothing is written when no
        /// update applied.
        /// </summary>
        private void UpdateShapeDefinitions(string existingFileName, string updateFileName)
        {
            string existingShapesCopyFileName;
            bool isDirty;
            bool foundMatch;

            var shapeDataLoader = new ShapeDataLoader();

            ShapeDataNameCollection existingShapes = new ShapeDataNameCollection();
            ShapeDataNameCollection updateShapes = new ShapeDataNameCollection();
            ShapeDataNameCollection mergedShapes = new ShapeDataNameCollection();
            ShapeDataNameCollection savedShapes = new ShapeDataNameCollection();

            isDirty = false;

            // The backup name replaces the file's extension with a timestamp suffix.
            existingShapesCopyFileName = Path.ChangeExtension(existingFileName, ".bak_" + Strings.Format(DateAndTime.Now, "yyyyMMdd_HHmm"));
            // Both files are read completely before any merging starts.
            shapeDataLoader.LoadCollectionFromXML(existingFileName, ref existingShapes);
            shapeDataLoader.LoadCollectionFromXML(updateFileName, ref updateShapes);

            foundMatch = false;

            var currentShpNameKey = 0;

            // Replacements ...
            foreach (ShapeDataName existingShape in existingShapes)
            {
                foundMatch = false;
                // The highest existing key is tracked over the whole first loop, which finishes
                // before any addition is numbered. Example: existing keys up to 40 and two new
                // shapes give keys 41 and 42.
                currentShpNameKey = Math.Max(currentShpNameKey, existingShape.ShpNameKey);

                foreach (ShapeDataName updateShape in updateShapes)
                {
                    // IDs are compared exactly, including case, and only the first matching update
                    // replaces the entry.
                    if (Operators.CompareString(updateShape.ShpNameID, existingShape.ShpNameID, false) == 0)
                    {
                        updateShape.ShpNameKey = existingShape.ShpNameKey;
                        updateShape.Modified = DateTime.Now;
                        updateShape.ModifiedBy = "ShapeUpdate";
                        mergedShapes.Add(updateShape);
                        foundMatch = true;
                        isDirty = true;
                        break;
                    }
                }

                // Existing shapes with no update pass through unchanged.
                if (!foundMatch)
                {
                    mergedShapes.Add(existingShape);
                }
            }

            // Additions ....
            foreach (ShapeDataName updateShape in updateShapes)
            {
                foundMatch = false;
                foreach (ShapeDataName existingShape in existingShapes)
                {
                    if (Operators.CompareString(existingShape.ShpNameID, updateShape.ShpNameID, false) == 0)
                    {
                        foundMatch = true;
                        break;
                    }
                }

                if (!foundMatch)
                {
                    // New keys continue from the highest existing key, so they cannot collide with
                    // keys already in the file.
                    currentShpNameKey = currentShpNameKey + 1;
                    updateShape.ShpNameKey = currentShpNameKey;
                    updateShape.Modified = DateTime.Now;
                    updateShape.ModifiedBy = "ShapeUpdate";
                    mergedShapes.Add(updateShape);
                    isDirty = true;
                }
            }

            foreach (ShapeDataName shape in mergedShapes)
            {
                // Deletion is by the exact description "DELETE", so an update carrying it removes
                // that shape from the saved file.
                if (Operators.CompareString(shape.ShpDesc, "DELETE", false) != 0)
                {
                    savedShapes.Add(shape);
                }
            }

            // Save the data entry if it's dirty ...
            if (isDirty)
            {
                // This will create a backup of the existing file
                File.Copy(existingFileName, existingShapesCopyFileName, true);
                // The backup is copied before saving; a backup of the same name from the same
                // minute is overwritten.
                shapeDataLoader.SaveCollectionToXML(existingFileName, ref savedShapes);
            }
        }

        /// <summary>
        /// Applies a pending ".upd" file first and then deletes it, so the load below reads the
        /// merged definitions and the update is not applied twice. The library and the bar size
        /// table are then loaded and every shape analyzed.
        /// </summary>
        public void LoadShapesFromXML(string XMLFileName, string RebarCodesFileName)
        {
            ShapeDataLoader shapeDataLoader = new ShapeDataLoader();

            m_XMLFileName = XMLFileName;
            m_RebarCodesFileName = RebarCodesFileName;
            // The update file sits next to the library with ".upd" appended to the full name, such
            // as "shapes.xml.upd".
            string updateFileName = XMLFileName + ".upd";
            if (File.Exists(updateFileName))
            {
                UpdateShapeDefinitions(XMLFileName, updateFileName);
                File.Delete(updateFileName);
            }

            // Unloading after the merge discards shapes from any earlier load before the file is
            // read again.
            UnloadShapes();

            if (File.Exists(XMLFileName))
            {
                // When the XML file is missing, m_ShapeList stays empty and searches return
                // ShapeListEmpty or NoMatchFound.
                shapeDataLoader.LoadCollectionFromXML2(XMLFileName, ref m_ShapeDataList, true);
                m_ShapeList.Copy(m_ShapeDataList);
                m_ShapeDataList.Dispose();
                m_ShapeDataList = null;
            }

            // m_BSD is replaced on every XML load and stays empty when the rebar codes file is
            // missing, so bar size lookups then find nothing.
            m_BSD = new BarSizeCollection();
            if (File.Exists(RebarCodesFileName))
            {
                shapeDataLoader.LoadPCRebarInfoFromXML2(RebarCodesFileName, ref m_BSD);
            }

            shapeDataLoader.Dispose();
            shapeDataLoader = null;

            // The straight-shape flag is cleared before analysis so it reflects only the library
            // just loaded.
            m_BldgCodeHasStraightShape = false;

            foreach (ShapeDataNameWorker shapeData in m_ShapeList)
            {
                var myShapeData = shapeData;
                WELVALIXAnalyze(ref myShapeData);
            }
        }

        /// <summary>
        /// Loads the whole library from the database and analyzes it. The bar size table is not
        /// read here, so m_BSD keeps what an earlier XML load left, or null.
        /// </summary>
        public void LoadShapesFromDB(string ConnectionString)
        {
            var shapeDataLoader = new ShapeDataLoader();

            UnloadShapes();
            shapeDataLoader.LoadCollectionFromDB(ConnectionString, ref this.m_ShapeDataList);

            this.m_ShapeList.Copy(this.m_ShapeDataList);
            this.m_ShapeDataList.Dispose();
            this.m_ShapeDataList = null;

            shapeDataLoader.Dispose();
            shapeDataLoader = null;

            this.m_BldgCodeHasStraightShape = false;

            foreach (ShapeDataNameWorker shapeData in this.m_ShapeList)
            {
                var myShapeData = shapeData;
                WELVALIXAnalyze(ref myShapeData);
            }
        }

        /// <summary>
        /// Passes the building code, company and job keys to the loader, then analyzes the shapes
        /// it returns; the straight-shape flag is not cleared first.
        /// </summary>
        public void LoadShapesFromDB(string ConnectionString, int BldgCodeKey, string CompanyID, int JobKey)
        {
            var shapeDataLoader = new ShapeDataLoader();

            var otherShapeList = new ShapeDataNameWorkerCollection();

            UnloadShapes();

            shapeDataLoader.LoadCollectionFromDB(ConnectionString, BldgCodeKey, CompanyID, JobKey, ref m_ShapeDataList);

            m_ShapeList.Copy(m_ShapeDataList);
            m_ShapeDataList.Dispose();
            m_ShapeDataList = null;

            shapeDataLoader.Dispose();
            shapeDataLoader = null;

            foreach (ShapeDataNameWorker shapeData in m_ShapeList)
            {
                var myShapeData = shapeData;
                WELVALIXAnalyze(ref myShapeData);
            }

            foreach (ShapeDataNameWorker myShapeData in otherShapeList)
            {
                m_ShapeList.Add(myShapeData);
            }
        }

        /// <summary>
        /// Both outputs are set to empty strings.
        /// </summary>
        public void GetShapeFileBldgCode(ref string bldgCdName, ref string BldgCdVer)
        {
            bldgCdName = "";
            BldgCdVer = "";
        }

        /// <summary>
        /// Each list is disposed and replaced by a new empty one, so none is null afterwards and
        /// earlier workers are released.
        /// </summary>
        public void UnloadShapes()
        {
            if (m_ShapeDataList != null)
            {
                m_ShapeDataList.Dispose();
            }

            m_ShapeDataList = null;
            m_ShapeDataList = new ShapeDataNameCollection();

            if (m_ShapeList != null)
            {
                m_ShapeList.Dispose();
            }

            m_ShapeList = null;
            m_ShapeList = new ShapeDataNameWorkerCollection();

            if (m_OtherShapeList != null)
            {
                m_OtherShapeList.Dispose();
            }

            m_OtherShapeList = null;
            m_OtherShapeList = new ShapeDataNameWorkerCollection();
        }

        /// <summary>
        /// True when at least one shape is loaded.
        /// </summary>
        public bool ShapesLoaded()
        {
            if ((m_ShapeList.Count > 0))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Matches a stored shape given by key and leg list. If the key is already in the library,
        /// the inputs are echoed back as UseExistingShape. Otherwise the shape is loaded from the
        /// database, built with the listed lengths, analyzed and compared with each library shape
        /// that has simple components, and the first candidate passing WELVALIXValidateRules is
        /// recorded. At the end m_GeometryMatches is disposed and set to null, which Initialize,
        /// called first by every public entry point, undoes.
        /// </summary>
        public ShapeMatchResults welvaLixFindMatchingShape(string ConnectionString, int ShpNameKey, string LegNames, string LegLgths, double BarDiam, double mmPinSz, string LgthStd = "M")
        {
            string[] strLegNames = null;
            int[] intLegLgths = null;

            ShapeDataNameWorker myShapeData = null;

            var shapeCount = 0;

            Initialize();

            // An empty library returns ShapeListEmpty before anything else is checked.
            if (m_ShapeList.Count == 0)
            {
                return ShapeMatchResults.ShapeListEmpty;
            }

            foreach (ShapeDataNameWorker MatchShape_loopVariable in m_ShapeList)
            {
                myShapeData = MatchShape_loopVariable;
                // A key already in the library needs no geometry work; the given leg lists are
                // returned unchanged as the match.
                if (myShapeData.ShpNameKey == ShpNameKey)
                {
                    m_MatchShpNameKey = ShpNameKey;
                    m_MatchShpNameID = myShapeData.ShpNameID;
                    m_MatchLegNames = LegNames;
                    m_MatchLegLgths = LegLgths;
                    return ShapeMatchResults.UseExistingShape;
                }
            }

            // Validate the leg list
            var returnValue = ValidateLegList(LegNames, LegLgths, ref strLegNames, ref intLegLgths);
            if (returnValue != ShapeMatchResults.Success)
            {
                return returnValue;
            }

            // Leg list validation comes before the database load, so an invalid list never reaches
            // the database.
            returnValue = LoadShapeObject(ConnectionString, ShpNameKey, strLegNames, intLegLgths, BarDiam, mmPinSz, ref myShapeData);
            if (returnValue != ShapeMatchResults.Success)
            {
                return returnValue;
            }

            strLegNames = null;
            intLegLgths = null;

            WELVALIXAnalyze(ref myShapeData);

            // Compare the geometry with each shape
            foreach (ShapeDataNameWorker shape in m_ShapeList)
            {
                // Library shapes without simple components cannot be compared and are skipped.
                if (shape.SimpleComps.Count > 0)
                {
                    CompareGeometry(myShapeData.SimpleComps, shape);
                }
            }

            if (m_GeometryMatches.Count == 0)
            {
                return ShapeMatchResults.NoMatchFound;
            }

            shapeCount = -1;
            // The loop stops at the first candidate that passes, so at most one is selected.
            for (var i = 0; i <= m_GeometryMatches.Count - 1; i++)
            {
                if (WELVALIXValidateRules(myShapeData.SimpleComps, m_GeometryMatches[i], ConnectionString))
                {
                    if (shapeCount >= 0)
                    {
                        break;
                    }

                    shapeCount = i;
                    break;
                }
            }

            if (shapeCount < 0)
            {
                return ShapeMatchResults.MatchesFoundButRulesViolated;
            }

            // Record the selected match
            var tmpMyShape = m_GeometryMatches[shapeCount];
            m_MatchShpNameKey = tmpMyShape.ShpNameKey;
            m_MatchShpNameID = tmpMyShape.ShpNameID;
            m_MatchLegNames = tmpMyShape.LegNameList(false, tmpMyShape.MatchDirection);
            m_MatchLegLgths = tmpMyShape.LegLgthList(false, tmpMyShape.MatchDirection);

            tmpMyShape = null;

            // m_GeometryMatches is left null here until the next Initialize recreates it.
            m_GeometryMatches.Dispose();
            m_GeometryMatches = null;

            // myShapeData is the new worker built by LoadShapeObject, so disposing it leaves the
            // cached definition in m_OtherShapeList intact.
            myShapeData.Dispose();
            myShapeData = null;

            return ShapeMatchResults.Success;
        }

        /// <summary>
        /// Picks the bar size whose nominal diameter is closest to m_PCBarDiam, which callers set
        /// to the same diameter just before; on a tie the earlier entry is kept. Example: nominal
        /// sizes 10, 12 and 16 with a bar of 13 pick 12.
        /// </summary>
        private void FindBarSz(double barDiam)
        {
            double maxDiaRange = 9999.0;
            m_ThisBarSz = null;

            if (m_BSD == null)
            {
                return;
            }

            foreach (BarSize barSz in m_BSD)
            {
                // The starting range of 9999 means only sizes within 9999 of the diameter can be
                // chosen.
                if (Math.Abs(barSz.NomDia - m_PCBarDiam) < maxDiaRange)
                {
                    maxDiaRange = Math.Abs(barSz.NomDia - m_PCBarDiam);
                    m_ThisBarSz = barSz;
                }
            }
        }

        /// <summary>
        /// Classifies the bar from its hooked vertices, those with a nonzero Flag. Each bend's pin
        /// size is the vertex's own PinSz or, when that is zero, twice the centre distance
        /// converted to "M" minus the bar diameter, rounded. A bend within one bar diameter of the
        /// light pin size counts as light, but only when light and heavy sizes differ; failing
        /// that, within one diameter of the heavy size as heavy, else as neither. No bends gives
        /// "S", only light bends "L", and anything else "H".
        /// </summary>
        private string GetHvyLgtStrId(double barDiam, string lgthStd, RebarShapeVertexCollection barVerts)
        {
            var lc_Hook_Hvy = 0;
            var lc_Hook_Lgt = 0;
            var lc_Hook_NH = 0;
            var retVal = "S";
            Point3D pt1, pt2;
            Vector3D dist;

            // Without a bar size or hook table there is nothing to compare against, so "S" is
            // returned.
            if (m_ThisBarSz == null || m_ThisBarSz.HookLgthData.Count == 0)
            {
                return retVal;
            }

            HookLength lHookLength = m_ThisBarSz.HookLgthData.get_Item(0);
            double intConversion;
            RebarShapeVertex tmpVert = null;

            pt1 = default(Point3D);
            pt2 = default(Point3D);
            dist = default(Vector3D);

            intConversion = 0.0;
            lc_Hook_NH = 0;
            lc_Hook_Hvy = 0;
            lc_Hook_Lgt = 0;

            for (var i = 0; i <= barVerts.Count - 1; i++)
            {
                tmpVert = barVerts[i];
                // Vertices with Flag 0 are not bends and are not counted.
                if (tmpVert.Flag != 0)
                {
                    // use the pin size if set, otherwise the diameter from the geometry
                    if (tmpVert.PinSz != (double)0)
                    {
                        intConversion = tmpVert.PinSz;
                    }
                    else
                    {
                        tmpVert.Center.CopyTo(ref pt1);
                        tmpVert.Position.CopyTo(ref pt2);
                        dist = pt1 - pt2;
                        // Example: a centre distance of 30 in "M" units with a bar of 12 gives 60
                        // - 12 = 48.
                        intConversion = Convert.ConvertLgth(dist.Length * 2.0, lgthStd, "M") - barDiam;
                    }

                    // Round before comparison
                    intConversion = (int)Math.Round(Math.Round(intConversion, 0));

                    // Example: light 48, heavy 72, bar 12: a measured 50 is light (2 < 12), 70 is
                    // heavy, and 60 is neither, being exactly 12 from both.
                    if (lHookLength.PinSzHvy != lHookLength.PinSzLgt && (Math.Abs(intConversion - lHookLength.PinSzLgt) < barDiam))
                    {
                        lc_Hook_Lgt = lc_Hook_Lgt + 1;
                    }
                    else if ((Math.Abs(intConversion - lHookLength.PinSzHvy) < barDiam))
                    {
                        lc_Hook_Hvy = lc_Hook_Hvy + 1;
                    }
                    else
                    {
                        lc_Hook_NH = lc_Hook_NH + 1;
                    }
                }
            }

            // A single heavy or unmatched bend makes the whole bar "H".
            if (lc_Hook_Lgt + lc_Hook_Hvy + lc_Hook_NH == 0)
            {
                retVal = "S";
            }
            else if ((lc_Hook_Hvy == 0 & lc_Hook_NH == 0))
            {
                retVal = "L";
            }
            else
            {
                retVal = "H";
            }
            return retVal;
        }

        /// <summary>
        /// Returns the smallest positive value among the arguments, or the largest value seen when
        /// no positive value appears. Example: (0, 5, 3) gives 5 after the first step and then 3,
        /// and the trailing zero defaults leave it at 3.
        /// </summary>
        private double MininimumValue(double Val1, double Val2, double Val3 = 0, double Val4 = 0, double Val5 = 0)
        {
            var returnValue = Val1;
            if ((returnValue > 0.0 & Val2 > 0.0))
            {
                returnValue = Math.Min(returnValue, Val2);
            }
            else
            {
                returnValue = Math.Max(returnValue, Val2);
            }

            if ((returnValue > 0.0 & Val3 > 0.0))
            {
                returnValue = Math.Min(returnValue, Val3);
            }
            else
            {
                returnValue = Math.Max(returnValue, Val3);
            }

            if ((returnValue > 0.0 & Val4 > 0.0))
            {
                returnValue = Math.Min(returnValue, Val4);
            }
            else
            {
                returnValue = Math.Max(returnValue, Val4);
            }

            if ((returnValue > 0.0 & Val5 > 0.0))
            {
                returnValue = Math.Min(returnValue, Val5);
            }
            else
            {
                returnValue = Math.Max(returnValue, Val5);
            }

            return returnValue;
        }

        /// <summary>
        /// The zero defaults take part in the comparison, so with all arguments negative the result
        /// is 0.
        /// </summary>
        private double MaximumValue(double val1, double val2, double val3 = 0, double val4 = 0, double val5 = 0)
        {
            var returnValue = val1;
            returnValue = Math.Max(returnValue, val2);
            returnValue = Math.Max(returnValue, val3);
            returnValue = Math.Max(returnValue, val4);
            returnValue = Math.Max(returnValue, val5);

            return returnValue;
        }

        /// <summary>
        /// Tests each end hook against the standard hook of its angle in the bar size's hook table.
        /// A hook vertex is standard when its length is no more than the largest of the hook
        /// length, the schedule value and, for 135-degree hooks, half the pin size plus one bar
        /// diameter, with half a bar diameter added. A standard hook takes the schedule value as
        /// its length when that is nonzero, while an over-long 90-degree hook becomes "NH". Heavy
        /// columns are used when m_HvyLgtStrID is "H", light ones otherwise.
        /// </summary>
        private void CheckForStandardHooks(ref string startHook, ref string endHook, RebarShapeVertexCollection barVerts)
        {
            var testRefLarge = 0.0;
            var testRefSmall = 0.0;
            RebarShapeVertex tmpVert = null;
            HookLength hookLgthEnd = null;
            HookLength hookLgthTop = null;

            // Nothing changes without a bar size or with fewer than two vertices.
            if (m_ThisBarSz == null | barVerts.Count < 2)
            {
                return;
            }

            var endCantBeStdHook = false;
            string matEndDeg, matTopDeg;
            var topCantBeStdHook = false;
            var matTopGood = false;
            var matEndGood = false;
            double interiorRad;
            HookLength myHook = null;
            hookLgthTop = null;
            hookLgthEnd = null;
            matTopDeg = string.Empty;
            matEndDeg = string.Empty;
            // Ends that are not hooks start out as already resolved, so the table scan below can
            // stop as soon as the hooked ends are found.
            topCantBeStdHook = !ShapeModes.IsHookType(startHook);
            endCantBeStdHook = !ShapeModes.IsHookType(endHook);

            if (Operators.CompareString(startHook, ShapeModes.Hook90, false) == 0)
            {
                matTopDeg = "90";
            }
            else if (Operators.CompareString(startHook, ShapeModes.Hook135, false) == 0)
            {
                matTopDeg = "135";
            }
            else if (Operators.CompareString(startHook, ShapeModes.Hook180, false) == 0)
            {
                matTopDeg = "180";
            }

            if (Operators.CompareString(endHook, ShapeModes.Hook90, false) == 0)
            {
                matEndDeg = "90";
            }
            else if (Operators.CompareString(endHook, ShapeModes.Hook135, false) == 0)
            {
                matEndDeg = "135";
            }
            else if (Operators.CompareString(endHook, ShapeModes.Hook180, false) == 0)
            {
                matEndDeg = "180";
            }

            // Table rows are matched by the angle text "90", "135" or "180", and the scan stops
            // once both ends are resolved.
            for (var i = 0; i <= m_ThisBarSz.HookLgthData.Count - 1; i++)
            {
                myHook = m_ThisBarSz.HookLgthData.get_Item(i);
                if (Operators.CompareString(myHook.HookDegID, matTopDeg, false) == 0)
                {
                    hookLgthTop = myHook;
                    topCantBeStdHook = true;
                }

                if (Operators.CompareString(myHook.HookDegID, matEndDeg, false) == 0)
                {
                    hookLgthEnd = myHook;
                    endCantBeStdHook = true;
                }

                if (topCantBeStdHook & endCantBeStdHook)
                {
                    break;
                }
            }

            // Check to see if the start hook is standard...
            testRefLarge = 0.0;
            interiorRad = 0.0;
            testRefSmall = 0.0;
            matTopGood = false;

            if (ShapeModes.IsHookType(startHook))
            {
                tmpVert = barVerts[0];
                interiorRad = 0.0;

                if (Operators.CompareString(m_HvyLgtStrID, "H", false) == 0)
                {
                    // Hvy Bldg Code
                    testRefLarge = hookLgthTop.HookLgthHvy; // Hook length, the leg to leg measurement
                    testRefSmall = hookLgthTop.HookSchedValueHvy; // Hook schedule length
                    if (Operators.CompareString(startHook, ShapeModes.Hook135, false) == 0)
                    {
                        interiorRad = hookLgthTop.PinSzHvy * 0.5 + m_ThisBarSz.NomDia;
                    }
                }
                else
                {
                    // Lgt Bldg Code
                    testRefLarge = hookLgthTop.HookLgthLgt;
                    testRefSmall = hookLgthTop.HookSchedValueLgt;
                    if (Operators.CompareString(startHook, ShapeModes.Hook135, false) == 0)
                    {
                        interiorRad = hookLgthTop.PinSzLgt * 0.5 + m_ThisBarSz.NomDia;
                    }
                }

                // Determine greatest value
                testRefLarge = MaximumValue(testRefLarge, testRefSmall, interiorRad, 0.0, 0.0);
                // Example: hook length 150, schedule 140, no interior radius and a nominal
                // diameter of 12 give a limit of 156, so a vertex length of 155 is standard and
                // becomes 140.
                testRefLarge = testRefLarge + m_ThisBarSz.NomDia * 0.5;

                matTopGood = tmpVert.Length <= testRefLarge;
                if (matTopGood)
                {
                    if (testRefSmall != (double)0)
                    {
                        tmpVert.Length = testRefSmall;
                    }
                }
                else if (Operators.CompareString(startHook, ShapeModes.Hook90, false) == 0)
                {
                    startHook = "NH";
                }
            }

            // Check to see if the end hook is standard...
            testRefLarge = 0.0;
            matEndGood = false;

            if (ShapeModes.IsHookType(endHook))
            {
                // The end hook is read from the second to last vertex, as the first vertex holds
                // the start hook.
                tmpVert = barVerts[barVerts.Count - 2];
                interiorRad = 0.0;

                if (Operators.CompareString(m_HvyLgtStrID, "H", false) == 0)
                {
                    // Hvy Bldg Code
                    testRefLarge = (hookLgthEnd.HookLgthHvy); // Hook length, the leg to leg measurement
                    testRefSmall = (hookLgthEnd.HookSchedValueHvy); // Hook schedule length
                    if (Operators.CompareString(endHook, ShapeModes.Hook135, false) == 0)
                    {
                        interiorRad = (hookLgthEnd.PinSzHvy * 0.5 + m_ThisBarSz.NomDia);
                    }
                }
                else
                {
                    // Lgt Bldg Code
                    testRefLarge = (hookLgthEnd.HookLgthLgt);
                    testRefSmall = (hookLgthEnd.HookSchedValueLgt);
                    if (Operators.CompareString(endHook, ShapeModes.Hook135, false) == 0)
                    {
                        interiorRad = (hookLgthEnd.PinSzLgt * 0.5 + m_ThisBarSz.NomDia);
                    }
                }

                // Determine greatest value
                testRefLarge = MaximumValue(testRefLarge, testRefSmall, interiorRad, 0.0, 0.0);
                testRefLarge = testRefLarge + m_ThisBarSz.NomDia * 0.5;

                matEndGood = tmpVert.Length <= testRefLarge;
                if (matEndGood)
                {
                    if (testRefSmall != (double)0)
                    {
                        tmpVert.Length = testRefSmall;
                    }
                }
                else if (Operators.CompareString(endHook, ShapeModes.Hook90, false) == 0)
                {
                    endHook = "NH";
                }
            }
        }

        /// <summary>
        /// Entry point for a bar given as vertices. It resets state, records units and diameter,
        /// picks the bar size and heavy/light class, normalizes standard hooks and derives the pin
        /// size. It then builds and analyzes the simple components and runs matching keeping only
        /// the first valid candidate. DoCleanup finally releases the per-search collections,
        /// leaving the result in the Match* fields and GetLastLgthTheor.
        /// </summary>
        public ShapeMatchResults PcFindMatchingShape(string ShpTypeID, string StartHook, string EndHook, double BarDiam, string LgthStd, RebarShapeVertexCollection BarVerts)
        {
            var matchResult = ShapeMatchResults.UnknownFailure;

            Initialize();

            m_PCDwgUnits = LgthStd;
            m_PCBarDiam = BarDiam;
            // The diameter arrives in "M" units and is converted to drawing units for offsets
            // applied to coordinates.
            m_DwgUnitBarDiam = Convert.ConvertLgth(BarDiam, "M", this.m_PCDwgUnits);
            m_PCShpTypeID = ShpTypeID;
            m_WELVALIXShpTypeID = GetWELVALIXShapeType(ShpTypeID);

            // m_PCBarDiam is set above so FindBarSz compares against this call's diameter.
            FindBarSz(BarDiam);

            if (Operators.CompareString(m_PresetHvyLgtStrID, string.Empty, false) != 0)
            {
                m_HvyLgtStrID = m_PresetHvyLgtStrID;
            }
            else
            {
                m_HvyLgtStrID = GetHvyLgtStrId(BarDiam, LgthStd, BarVerts);
            }

            // The preset is consumed here, so it applies to this one call only.
            m_PresetHvyLgtStrID = string.Empty;

            // Hook normalization runs when either end is any hook type and may rename a long
            // 90-degree end to "NH" before the components are built.
            if (ShapeModes.IsHookType(StartHook) | ShapeModes.IsHookType(EndHook))
            {
                CheckForStandardHooks(ref StartHook, ref EndHook, BarVerts);
            }

            RebarShapeVertex barVert;

            // The last vertex is left out of the pin search. Example: a PinSz of 60 with a bar of
            // 16 gives 52.
            for (var i = 0; i <= BarVerts.Count - 2; i++)
            {
                barVert = BarVerts[i];

                if (barVert.PinSz > 0)
                {
                    m_PCPinSz = barVert.PinSz - BarDiam * 0.5;
                    break;
                }
            }

            // One vertex or none cannot form a leg, and two unflagged vertices form a straight
            // bar, which can match only if the library has a straight shape.
            if (BarVerts.Count <= 1)
            {
                return ShapeMatchResults.NoMatchFound;
            }

            if (BarVerts.Count <= 2 && BarVerts[0].Flag == 0 && !m_BldgCodeHasStraightShape)
            {
                return ShapeMatchResults.NoMatchFound;
            }

            // m_Comps has to exist before PCAnalyze and DoPcShapeMatch, which read and transform
            // it in place.
            m_Comps = new SimpleCompCollection(BarVerts, ShpTypeID, StartHook, EndHook, BarDiam, LgthStd);

            PCAnalyze(ref m_Comps, ref m_SpiralData, BarDiam);

            matchResult = DoPcShapeMatch(m_Comps, ref m_SpiralData, false);

            // The result is already held in the Match* fields, so the collections can be released
            // before returning.
            DoCleanup();

            return matchResult;
        }

        /// <summary>
        /// Renders a library shape with the given leg list into a 32-bit bitmap and saves it as
        /// BMP, deleting any existing file first. Nothing is written when the key is not loaded or
        /// the leg list is invalid. A missing grid scale defaults to 36, and the output resolution
        /// is set to 300.
        /// </summary>
        public void GetShapeBitmap(int ShpNameKey, string ShpNameID, string LegNames, string LegLgths, int Width, int Height, string FileName, int DrawMode, string LgthStd, double BarDiam, double PinSz, int PenWidth)
        {
            Shape myShape = null;

            // FileSystem.Dir returns an empty string when the file does not exist, so only an
            // existing file is deleted.
            if (Operators.CompareString(FileSystem.Dir(FileName, FileAttribute.Normal), string.Empty, false) != 0)
            {
                FileSystem.Kill(FileName);
            }

            if (!CreateAndLoadShapeFromLeglist(ref myShape, ShpNameKey, LegNames, LegLgths, BarDiam, PinSz, LgthStd))
            {
                return;
            }

            myShape.OvrdOutputResolution = 300;
            if (myShape.GridScale == 0)
            {
                myShape.GridScale = 36;
            }

            using (var newBitmap = new System.Drawing.Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (var newHandle = System.Drawing.Graphics.FromImage(newBitmap))
                {
                    // The shape draws through a GDI device context taken from the bitmap's
                    // Graphics.
                    var newDC = newHandle.GetHdc();
                    var newDCInt = newDC.ToInt32();
                    myShape.Draw(ref newDCInt, Width, Height, myShape.GridScale, "XY", (DrawModeTypes)DrawMode, "", GridType.None, 0, 0, -1, PenWidth, true);
                    // The HDC is released before the bitmap is saved, ending the GDI session on
                    // the Graphics first.
                    newHandle.ReleaseHdc();

                    newBitmap.Save(FileName, System.Drawing.Imaging.ImageFormat.Bmp);
                }
            }
        }

        /// <summary>
        /// Lists the legs of the named shape whose flag of FlagType is nonzero: ListType 1 gives
        /// "A,B", ListType 2 gives "(A)(B)", and any other value gives an empty string. Only the
        /// first flag of that type on each component counts, and an unknown shape ID returns an
        /// empty string.
        /// </summary>
        public string GetLegListByFlagTypeAndShpNameID(string ShpNameID, string FlagType, int ListType)
        {
            var getLegNameList = string.Empty;
            ShapeDataNameWorker shapeDataNameWorker = null;

            foreach (ShapeDataNameWorker i in m_ShapeList)
            {
                if (Operators.CompareString(i.ShpNameID, ShpNameID, false) == 0)
                {
                    shapeDataNameWorker = i;
                    break;
                }
            }

            if (shapeDataNameWorker == null)
            {
                return getLegNameList;
            }

            foreach (ShapeDataComponent comp in shapeDataNameWorker.Comps)
            {
                foreach (ShapeDataFlag flag in comp.Flags)
                {
                    if (Operators.CompareString(flag.FlagType, FlagType, false) == 0)
                    {
                        if (flag.FlagValue != 0)
                        {
                            // The parenthesized form of ListType 2 matches the one PCValidateRules
                            // builds for its Contains checks.
                            if (ListType == 1)
                            {
                                if (Operators.CompareString(getLegNameList, string.Empty, false) != 0)
                                {
                                    getLegNameList = getLegNameList + ",";
                                }

                                getLegNameList = getLegNameList + comp.LegName;
                            }
                            else if (ListType == 2)
                            {
                                getLegNameList = getLegNameList + "(" + comp.LegName + ")";
                            }
                        }
                        // The inner loop stops at the first flag of the type whether or not its
                        // value is nonzero.
                        break;
                    }
                }
            }

            return getLegNameList;
        }

        public double GetLastLgthTheor()
        {
            return m_LastLgthTheor;
        }

        /// <summary>
        /// Maps the PC type code ignoring case: B and R pass through, SRH, SRL, SCH and SCL become
        /// "T", SO and ST become "S", the spiral code passes through, and anything else becomes
        /// "B".
        /// </summary>
        private string GetWELVALIXShapeType(string pcShapeType)
        {
            var tmpStr = pcShapeType.ToUpper();

            if (Operators.CompareString(tmpStr, "B", false) == 0)
            {
                return "B";
            }

            if (Operators.CompareString(tmpStr, "R", false) == 0)
            {
                return "R";
            }

            if (Operators.CompareString(tmpStr, "SRH", false) == 0 || Operators.CompareString(tmpStr, "SRL", false) == 0 || Operators.CompareString(tmpStr, "SCH", false) == 0 || Operators.CompareString(tmpStr, "SCL", false) == 0)
            {
                return "T";
            }

            if (Operators.CompareString(tmpStr, "SO", false) == 0 || Operators.CompareString(tmpStr, "ST", false) == 0)
            {
                return "S";
            }

            if (Operators.CompareString(tmpStr, ShapeModes.Spiral, false) == 0)
            {
                return ShapeModes.Spiral;
            }

            // Unrecognized codes are treated as "B".
            return "B";
        }

        /// <summary>
        /// Chooses the leg index used to orient the displayed bar. It finds the leg drawn with the
        /// highest ordinal, first on ties, and the orientation group with the most parallel legs,
        /// maxURLegs giving each leg's group. The highest-ordinal leg is kept when no group has
        /// more than one leg, when it belongs to the largest group, or when its group has at most
        /// one leg fewer; otherwise maxPIndex is returned.
        /// </summary>
        private int SelectDefaultOrientation(SimpleCompCollection Comps1)
        {
            int maxOrdinal, maxPIndex, i, maxValue;
            Vector3D[] Orientations = null;
            int[] maxPLegs, maxURLegs;
            int[] visOrdinals = null;

            Orientations = new Vector3D[0];
            maxPLegs = new int[0];
            maxURLegs = new int[0];

            // find the most common orientations "parallel to..."
            Comps1.GetOrientations(DirectionCompareType.ParallelOnly, ref Orientations, ref maxPLegs, ref maxURLegs);
            m_OrientationCount = Orientations.Count();

            // Find the leg with the highest ordinal
            visOrdinals = Comps1.CalculateOrdinals();
            maxOrdinal = -1;
            maxValue = -1;

            for (i = 0; i <= Comps1.Count - 1; i++)
            {
                if (visOrdinals[i] > maxValue)
                {
                    maxOrdinal = i;
                    maxValue = visOrdinals[i];
                }
            }

            // Find the orientation with the most parallel legs
            maxPIndex = -1;
            maxValue = -1;

            for (i = Information.LBound(maxPLegs); i <= Information.UBound(maxPLegs); i++)
            {
                if (maxPLegs[i] > maxValue)
                {
                    maxPIndex = i;
                    maxValue = maxPLegs[i];
                }
            }

            // When every group holds one leg, orientation cannot favour any leg, so the
            // highest-ordinal leg is returned.
            if (maxValue == 1)
            {
                return maxOrdinal;
            }

            if (maxURLegs[maxOrdinal] == maxPIndex)
            {
                return maxOrdinal;
            }

            // Example: group sizes {3, 1} with the highest-ordinal leg in group 1 gives 1 ≥ 2,
            // which is false, so 0 is returned.
            if (maxPLegs[maxURLegs[maxOrdinal]] >= maxPLegs[maxPIndex] - 1)
            {
                return maxOrdinal;
            }

            return maxPIndex;
        }

        /// <summary>
        /// Builds the display shape from m_Comps: a copy is filleted, oriented on the default leg
        /// with the second rotation, scaled to fit and has its radii analyzed, and HeavyShape is
        /// replaced by a new Shape built from it. m_Comps must be set, which holds after
        /// OpenShapeOptionsDialog but not after PcFindMatchingShape, whose DoCleanup sets it to
        /// null.
        /// </summary>
        internal bool ConvertUnmanagedToManaged(ref SimpleCompCollection SimpleComps, ref Shape HeavyShape)
        {
            SimpleComps = new SimpleCompCollection(m_Comps);

            // Filleting happens on the copy, so m_Comps keeps the unfilleted components used for
            // matching.
            SimpleComps.FilletCorners();

            m_SelectedOrientation = SelectDefaultOrientation(SimpleComps);
            OrientBar(ref SimpleComps, m_SelectedOrientation, TraverseDirection.Forward, true);
            SimpleComps.ScaleToFitShapeManager(true, true);
            SimpleComps.AnalyzeRadiusLegs();

            if (HeavyShape != null)
            {
                HeavyShape.Dispose();
            }

            HeavyShape = null;
            HeavyShape = new Shape();
            HeavyShape = SimpleComps.ToHeavyShape(m_SelectedOrientation);

            return true;
        }

        /// <summary>
        /// Advances the orientation leg to the next index, wrapping to 0 past the last leg (with 4
        /// legs, 3 goes to 0), and reorients without the second roll. The collection is transformed
        /// in place from its current position.
        /// </summary>
        internal bool RotateManagedShape(ref SimpleCompCollection SimpleComps, ref Shape HeavyShape)
        {
            m_SelectedOrientation = m_SelectedOrientation + 1;
            if (m_SelectedOrientation > SimpleComps.Count - 1)
            {
                m_SelectedOrientation = 0;
            }

            OrientBar(ref SimpleComps, m_SelectedOrientation, TraverseDirection.Forward, false);
            SimpleComps.ScaleToFitShapeManager(true, true);
            SimpleComps.AnalyzeRadiusLegs();

            if (HeavyShape != null)
            {
                HeavyShape.Dispose();
            }

            HeavyShape = null;
            HeavyShape = new Shape();
            HeavyShape = SimpleComps.ToHeavyShape(m_SelectedOrientation);

            return true;
        }

        /// <summary>
        /// Negating X mirrors the bar, which reverses the winding of every arc, so Clockwise and
        /// CounterClockwise are swapped while other Direction values stay as they are. The shape is
        /// then rescaled and rebuilt with the current orientation index.
        /// </summary>
        internal bool FlipHorizontal(ref SimpleCompCollection SimpleComps, ref Shape HeavyShape)
        {
            SimpleComp comp;
            foreach (SimpleComp comp_loopVariable in SimpleComps)
            {
                comp = comp_loopVariable;
                SimpleComp withBlock = comp;
                withBlock.StartPt.X = -withBlock.StartPt.X;
                withBlock.EndPt.X = -withBlock.EndPt.X;
                withBlock.CenterPt.X = -withBlock.CenterPt.X;
                withBlock.StartPt2.X = -withBlock.StartPt2.X;
                withBlock.EndPt2.X = -withBlock.EndPt2.X;

                switch (withBlock.Direction)
                {
                    case DirectionConstants.Clockwise:
                        {
                            withBlock.Direction = DirectionConstants.CounterClockwise;
                            break;
                        }

                    case DirectionConstants.CounterClockwise:
                        {
                            withBlock.Direction = DirectionConstants.Clockwise;
                            break;
                        }
                }
            }

            SimpleComps.ScaleToFitShapeManager(true, true);
            SimpleComps.AnalyzeRadiusLegs();

            if (HeavyShape != null)
            {
                HeavyShape.Dispose();
            }

            HeavyShape = null;
            HeavyShape = new Shape();
            HeavyShape = SimpleComps.ToHeavyShape(m_SelectedOrientation);
            return true;
        }

        /// <summary>
        /// Mirrors across the X axis by negating Y, with the same winding swap and rebuild as
        /// FlipHorizontal.
        /// </summary>
        internal bool FlipVertical(ref SimpleCompCollection SimpleComps, ref Shape HeavyShape)
        {
            SimpleComp comp;
            foreach (SimpleComp comp_loopVariable in SimpleComps)
            {
                comp = comp_loopVariable;
                SimpleComp withBlock = comp;
                withBlock.StartPt.Y = -withBlock.StartPt.Y;
                withBlock.EndPt.Y = -withBlock.EndPt.Y;
                withBlock.CenterPt.Y = -withBlock.CenterPt.Y;
                withBlock.StartPt2.Y = -withBlock.StartPt2.Y;
                withBlock.EndPt2.Y = -withBlock.EndPt2.Y;

                switch (withBlock.Direction)
                {
                    case DirectionConstants.Clockwise:
                        {
                            withBlock.Direction = DirectionConstants.CounterClockwise;
                            break;
                        }

                    case DirectionConstants.CounterClockwise:
                        {
                            withBlock.Direction = DirectionConstants.Clockwise;
                            break;
                        }
                }
            }

            SimpleComps.ScaleToFitShapeManager(true, true);
            SimpleComps.AnalyzeRadiusLegs();

            if (HeavyShape != null)
            {
                HeavyShape.Dispose();
            }

            HeavyShape = null;
            HeavyShape = new Shape();
            HeavyShape = SimpleComps.ToHeavyShape(m_SelectedOrientation);
            return true;
        }

        /// <summary>
        /// Adds the displayed shape to the library under the key from MaxShpNameKey with the
        /// converted type, analyzes it and writes the whole library to the file from the last XML
        /// load. Matching then runs again on m_Comps keeping every valid candidate, and
        /// SelectedIndex becomes 0 when m_RuleMatches is not empty, else -1. m_Comps and
        /// m_GeometryMatches must still be live, as they are during OpenShapeOptionsDialog.
        /// </summary>
        internal bool SaveNewManagedShape(Shape HeavyShape, ref int SelectedIndex)
        {
            ShapeDataLoader shapeDataLoader;
            ShapeDataNameWorker shapeDataNameWorker;

            shapeDataNameWorker = null;
            shapeDataNameWorker = new ShapeDataNameWorker(HeavyShape);
            shapeDataNameWorker.ShpNameKey = m_ShapeList.MaxShpNameKey();
            shapeDataNameWorker.ShpTypeID = m_WELVALIXShpTypeID;
            WELVALIXAnalyze(ref shapeDataNameWorker);
            m_ShapeList.Add(shapeDataNameWorker);

            // Build the data list from the worker list so it can be saved
            m_ShapeDataList = new ShapeDataNameCollection(m_ShapeList);

            shapeDataLoader = new ShapeDataLoader();
            // The complete library is rebuilt into m_ShapeDataList and written out, not just the
            // new shape.
            shapeDataLoader.SaveCollectionToXML2(m_XMLFileName, ref m_ShapeDataList, true);
            m_ShapeDataList.Dispose();
            m_ShapeDataList = null;

            // Rule matches are reset so the list offered afterwards comes only from the new
            // matching pass.
            m_RuleMatches.Dispose();
            m_RuleMatches = new ShapeDataNameWorkerCollection();
            DoPcShapeMatch(m_Comps, ref m_SpiralData, true);

            SelectedIndex = -1;
            if (m_RuleMatches.Count > 0)
            {
                SelectedIndex = 0;
            }

            return true;
        }

        /// <summary>
        /// Compares two leg lists regardless of order: each name array is sorted with its lengths
        /// carried along, then both joined strings must match. Example: "B,A" with "20,10" equals
        /// "A,B" with "10,20", but "A,B" with "20,10" does not.
        /// </summary>
        private bool LegListsAreEqual(string legNames1, string legLgths1, string legNames2, string legLgths2)
        {
            bool retVal = false;

            var words1 = legNames1.Split(',');
            var nums1 = legLgths1.Split(',');
            var words2 = legNames2.Split(',');
            var nums2 = legLgths2.Split(',');

            Array.Sort(words1, nums1);
            Array.Sort(words2, nums2);

            legNames1 = string.Join(",", words1);
            legLgths1 = string.Join(",", nums1);
            legNames2 = string.Join(",", words2);
            legLgths2 = string.Join(",", nums2);

            if (string.Equals(legNames1, legNames2) == false || string.Equals(legLgths1, legLgths2) == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Nothing changes for a negative key, a key that is not loaded, a shape without a T3 leg,
        /// or one whose lap or diameter rule names no leg; the search ends at the first shape with
        /// the key.
        /// </summary>
        private void PreProcessShapeForEdit(int shpNameKey, string legNames, string legLgths, ref RebarShapeVertexCollection barVerts)
        {
            // T3s are drawn through a single simple component; its length is the circumference plus the lap
            // of the existing shape, so apply that length to the T3 vertex before matching.

            if (shpNameKey < 0)
            {
                return;
            }

            foreach (ShapeDataNameWorker myShape in m_ShapeList)
            {
                if (myShape.ShpNameKey == shpNameKey)
                {
                    if (Operators.CompareString(myShape.GetLegNameFromType(ShapeModes.T3), string.Empty, false) != 0)
                    {
                        var t3Comp = myShape.GetLegNameFromType(ShapeModes.T3);
                        var lapName = myShape.GetLegNameFromRule("T3LAP(DIM[" + t3Comp + "])");
                        var diaName = myShape.GetLegNameFromRule("T3DIA(DIM[" + t3Comp + "])");

                        if (Operators.CompareString(t3Comp, string.Empty, false) == 0 || Operators.CompareString(lapName, string.Empty, false) == 0 || Operators.CompareString(diaName, string.Empty, false) == 0)
                        {
                            return;
                        }

                        var splitStrings = legNames.Split(',');
                        var strLegLgths = legLgths.Split(',');

                        var diaSize = 0;
                        var lapSize = 0;

                        for (var i = 0; i <= splitStrings.Length - 1; i++)
                        {
                            if (Operators.CompareString(splitStrings[i], lapName, false) == 0)
                            {
                                lapSize = Utilities.vInt(strLegLgths[i]);
                            }
                            else if (Operators.CompareString(splitStrings[i], diaName, false) == 0)
                            {
                                diaSize = Utilities.vInt(strLegLgths[i]);
                            }
                        }

                        // Example: diameter 300 and lap 80 give 942 + 80 = 1022; a lap or diameter
                        // leg missing from the list counts as 0.
                        var getLength = (int)Math.Round(Math.Round(Math.PI * diaSize)) + lapSize;

                        foreach (RebarShapeVertex vert in barVerts)
                        {
                            // Only the first vertex with bit 4 of Flag set receives the length.
                            if ((vert.Flag & 4) > 0)
                            {
                                vert.Length = getLength;
                                break;
                            }
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Offers the user the valid alternatives for a drawn bar. It prepares the bar as
        /// PcFindMatchingShape does, but normalizes hooks only when an end is a 90-degree hook,
        /// adjusts the T3 vertex from the existing leg list and falls back to the PinSz argument
        /// for the pin size. All valid candidates are kept in m_RuleMatches, the current shape is
        /// preselected, and the form is shown until OK or Cancel. NewShapeSelected comes back only
        /// when the chosen key or leg lists differ from the input, and only then are the Match*
        /// fields set.
        /// </summary>
        public ShapeOptionResults OpenShapeOptionsDialog(string BarMark, int ShpNameKey, string LegNames, string LegLgths, double BarDiam, double PinSz, string LgthStd, string ShpTypeID, string StartHook, string EndHook, RebarShapeVertexCollection BarVerts)
        {
            Initialize();

            var shpNameKeyOrig = ShpNameKey;
            var legNamesOrig = LegNames;
            var legLgthsOrig = LegLgths;

            m_PCDwgUnits = LgthStd;
            m_PCBarDiam = BarDiam;
            // The diameter is converted to drawing units for coordinate offsets, as in
            // PcFindMatchingShape.
            m_DwgUnitBarDiam = Convert.ConvertLgth(BarDiam, "M", m_PCDwgUnits);
            m_PCShpTypeID = ShpTypeID;
            m_WELVALIXShpTypeID = GetWELVALIXShapeType(ShpTypeID);

            FindBarSz(BarDiam);

            if (Operators.CompareString(m_PresetHvyLgtStrID, string.Empty, false) != 0)
            {
                m_HvyLgtStrID = m_PresetHvyLgtStrID;
            }
            else
            {
                m_HvyLgtStrID = GetHvyLgtStrId(BarDiam, LgthStd, BarVerts);
            }

            m_PresetHvyLgtStrID = string.Empty;

            // Only 90-degree ends trigger hook normalization here, while PcFindMatchingShape
            // normalizes any hook type.
            var isHook0_90 = Operators.CompareString(StartHook, ShapeModes.Hook90, false) == 0 | Operators.CompareString(EndHook, ShapeModes.Hook90, false) == 0;
            if (isHook0_90)
            {
                CheckForStandardHooks(ref StartHook, ref EndHook, BarVerts);
            }

            // The T3 vertex is adjusted before the components are built, so matching sees the
            // circumference plus lap of the existing shape.
            PreProcessShapeForEdit(ShpNameKey, LegNames, LegLgths, ref BarVerts);

            var dim = 1.0;

            var orgVal = 1.0;

            RebarShapeVertex barVert;
            for (var v = 0; v <= BarVerts.Count - 2; v++)
            {
                barVert = BarVerts[v];
                if (barVert.PinSz > 0)
                {
                    m_PCPinSz = barVert.PinSz - BarDiam * 0.5;
                    break;
                }
            }

            // With no vertex pin size the caller's PinSz is used as is.
            if (m_PCPinSz == 0)
            {
                m_PCPinSz = PinSz;
            }

            // The original pin size and diameter are kept for the form rather than the derived
            // values.
            orgVal = PinSz;
            dim = BarDiam;

            var i = 0;
            var tmpMatch = -1;

            var tmpStr = string.Empty;

            // Bars too short to match return NoChange without showing the form.
            if (BarVerts.Count <= 1)
            {
                return ShapeOptionResults.NoChange;
            }
            else if (BarVerts.Count <= 2 && BarVerts[0].Flag == 0 && !m_BldgCodeHasStraightShape)
            {
                return ShapeOptionResults.NoChange;
            }

            m_Comps = new SimpleCompCollection(BarVerts, ShpTypeID, StartHook, EndHook, BarDiam, LgthStd);

            PCAnalyze(ref m_Comps, ref m_SpiralData, BarDiam);

            // Every passing candidate is kept, so the form can list them all.
            DoPcShapeMatch(m_Comps, ref m_SpiralData, true);

            // Determine the index of the current shape among the matches
            tmpMatch = -1;
            ShapeDataNameWorker myShapeData;
            // The current shape is found by key and order-independent leg lists, so the same legs
            // listed in another order still preselect it; -1 means it is not among the candidates.
            for (i = 0; i <= m_RuleMatches.Count - 1; i++)
            {
                myShapeData = m_RuleMatches[i];

                // compare the leg lists regardless of their order
                if (shpNameKeyOrig == myShapeData.ShpNameKey && LegListsAreEqual(myShapeData.LegNameList(false, myShapeData.MatchDirection), myShapeData.LegLgthList(false, myShapeData.MatchDirection), legNamesOrig, legLgthsOrig))
                {
                    tmpMatch = i;
                    break;
                }
                myShapeData = null;
            }

            var optionsForm = new frmShapeOptions();
            {
                // The form receives this finder, the bar size table and the bar's original
                // diameter and pin size; m_Index carries the preselection in and the user's choice
                // out.
                optionsForm.m_ShapeFinder = this;
                optionsForm.m_BSD = m_BSD;
                optionsForm.m_BarMark = BarMark;
                optionsForm.m_BarSzID = m_ThisBarSz.BarSzID;
                optionsForm.m_BarDiam = dim;
                optionsForm.m_PinSz = orgVal;
                optionsForm.m_LgthStd = LgthStd;
                optionsForm.m_Index = tmpMatch;
            }

            frmShapeOptions.FormSelection response = optionsForm.m_UserSelection;
            i = -1;

            // The dialog is shown again until it reports OK or Cancel, so any other selection
            // keeps it open.
            do
            {
                optionsForm.ShowDialog();
                response = optionsForm.m_UserSelection;
                i = optionsForm.m_Index;
            }
            while (response != frmShapeOptions.FormSelection.SelectionOK && response != frmShapeOptions.FormSelection.SelectionCancel);

            optionsForm.Dispose();
            optionsForm = null;

            if (response == frmShapeOptions.FormSelection.SelectionCancel)
            {
                return ShapeOptionResults.NoChange;
            }

            // An index outside m_RuleMatches keeps the original key and lists, which the check
            // below then reports as NoChange.
            if (i >= 0 & i <= m_RuleMatches.Count - 1)
            {
                var hold = m_RuleMatches[i];
                ShpNameKey = hold.ShpNameKey;
                tmpStr = hold.ShpNameID;
                LegNames = hold.LegNameList(false, hold.MatchDirection);
                LegLgths = hold.LegLgthList(false, hold.MatchDirection);
                hold = null;
            }

            // This comparison is exact, unlike the order-independent preselection, so the same
            // legs in a different order count as a change.
            if (ShpNameKey == shpNameKeyOrig && Operators.CompareString(LegNames, legNamesOrig, false) == 0 && Operators.CompareString(LegLgths, legLgthsOrig, false) == 0)
            {
                return ShapeOptionResults.NoChange;
            }

            // The Match* fields are written only when a different shape or leg list was chosen.
            m_MatchShpNameKey = ShpNameKey;
            m_MatchShpNameID = tmpStr;
            m_MatchLegNames = LegNames;
            m_MatchLegLgths = LegLgths;

            return ShapeOptionResults.NewShapeSelected;
        }

        /// <summary>
        /// Late-bound COM clients call each member by its dispatch id, so renumbering or reusing an
        /// id, or changing a signature, breaks them; the two LoadShapesFromDB overloads therefore
        /// carry separate ids.
        /// </summary>
        [Guid("160FC297-DFB5-40f5-92EB-3DCF86A86055")]
        [ComVisible(true)]
        public interface _ShapeFinder
        {
            [DispId(1)]
            void Dispose();

            [DispId(2)]
            int MatchShpNameKey
            {
                [DispId(2)]
                get;
            }

            [DispId(3)]
            string MatchShpNameID
            {
                [DispId(3)]
                get;
            }

            [DispId(4)]
            string MatchLegNames
            {
                [DispId(4)]
                get;
            }

            [DispId(5)]
            string MatchLegLgths
            {
                [DispId(5)]
                get;
            }

            [DispId(6)]
            bool BldgCodeHasStraightShape();

            [DispId(7)]
            void SetHvyLgtStrID(string value);

            [DispId(8)]
            void LoadShapesFromXML(string XMLFileName, string RebarCodesFileName);

            [DispId(9)]
            void LoadShapesFromDB(string ConnectionString);

            [DispId(10)]
            void LoadShapesFromDB(string ConnectionString, int BldgCodeKey, string CompanyID, int JobKey);

            [DispId(11)]
            void GetShapeFileBldgCode(ref string bldgCdName, ref string BldgCdVer);

            [DispId(12)]
            void UnloadShapes();

            [DispId(13)]
            bool ShapesLoaded();

            /// <summary>
            /// The optional LgthStd default of "M" is part of the COM signature and must stay the
            /// same as on the class method.
            /// </summary>
            [DispId(14)]
            ShapeMatchResults welvaLixFindMatchingShape(string ConnectionString, int ShpNameKey, string LegNames, string LegLgths, double BarDiam, double mmPinSz, string LgthStd = "M");

            [DispId(15)]
            ShapeMatchResults PcFindMatchingShape(string ShpTypeID, string StartHook, string EndHook, double BarDiam, string LgthStd, RebarShapeVertexCollection BarVerts);

            [DispId(16)]
            void GetShapeBitmap(int ShpNameKey, string ShpNameID, string LegNames, string LegLgths, int Width, int Height, string FileName, int DrawMode, string LgthStd, double BarDiam, double PinSz, int PenWidth);

            [DispId(17)]
            string GetLegListByFlagTypeAndShpNameID(string ShpNameID, string FlagType, int ListType);

            [DispId(18)]
            double GetLastLgthTheor();

            [DispId(19)]
            ShapeOptionResults OpenShapeOptionsDialog(string BarMark, int ShpNameKey, string LegNames, string LegLgths, double BarDiam, double PinSz, string LgthStd, string ShpTypeID, string StartHook, string EndHook, RebarShapeVertexCollection BarVerts);
        }
    }
}
