/*
 * Holds an ordered list of SimpleComp legs that describe one bent bar, and reworks that list in
 * place for shape comparison and display. The constructors and Copy overloads fill it from another
 * collection, from a Shape's parsed legs and witnesses, from shape data components, or from a
 * vertex list. For a vertex list, Copy turns bends into straight and radius legs, merges slope
 * arcs, folds closed hooks and measures diamond axes from small bend centres. Public methods then
 * act on the items in list order, which stands for the bar's path: reorienting endpoints,
 * filleting corners, scaling and centring, setting arc direction, grouping orientations and
 * ranking lengths. ToHeavyShape turns the list into a Shape, using the private helpers to name
 * legs, set base references, add slope and radius witnesses with their rules, and place labels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using welvaLix.PC.Shape.Graphics;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace welvaLix.PC.Shape.ShapeCompare
{
    /// <summary>
    /// Collection consists of SimpleComp elements.
    /// The collection is first filled with shape geometry data. Then specific actions are applied to it.
    /// </summary>
    public partial class SimpleCompCollection : CollectionBase, IDisposable
    {

        /// <summary>
        /// Indicates if shape's legs are on different planes
        ///  </summary>
        private bool m_Is2Plane;

        /// <summary>
        /// Must contain ShpTypeID, e.g. "S1"
        ///  </summary>
        private string m_ShpTypeID;

        /// <summary>
        /// The major axis of the diamond. Only calculated for Diamonds
        /// </summary>
        private double m_DiamondMajorAxis;

        /// <summary>
        /// The minor axis of the diamond. Only calculated for Diamonds.
        /// </summary>
        private double m_DiamondMinorAxis;
        #region IDisposable Support
        /// <summary>
        /// Becomes true on the first Dispose call, whatever its argument, so later calls do not
        /// dispose the items again.
        /// </summary>
        private bool disposedValue;
        /// <summary>
        /// This code added by Visual Basic to correctly implement the disposable pattern.
        /// </summary>
        /// <param name="disposing"></param>
        /// <remarks></remarks>
        protected virtual void Dispose(bool disposing)
        {
            // Only the first call does work. When it comes through the public Dispose (disposing
            // true), each SimpleComp still held is disposed, but the disposed items are not
            // removed from the list.
            if (!disposedValue)
            {
                if (disposing)
                {
                    foreach (SimpleComp item in this)
                    {
                        item.Dispose();
                    }
                }
            }

            disposedValue = true;
        }

        /// <summary>
        /// This code added by Visual Basic to correctly implement the disposable pattern.
        /// </summary>
        /// <remarks></remarks>
        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(ByVal disposing As Boolean) above.
            Dispose(true);
            // The items were already disposed above, so the runtime is told not to run a finalizer
            // for this object.
            GC.SuppressFinalize(this);
        }
        #endregion

        #region "Collection Methods"

        /// <summary>
        /// Adds a SimpleComp object to the collection
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public void Add(SimpleComp value)
        {
            // Items are stored in CollectionBase's inner list in the order added; the methods
            // below treat that order as the bar's path from start to end, and the Copy overloads
            // always append at the end.
            List.Add(value);
        }
        /// <summary>
        /// Does the collection contain the object
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Contains(SimpleComp value)
        {

            // If value is not of type SimpleComp, this will return false.
            return List.Contains(value);

        }
        /// <summary>
        /// Copies items from the collection to an array
        /// </summary>
        /// <param name="array"></param>
        /// <param name="iStartIndex"></param>
        /// <remarks></remarks>
        public void CopyTo(Array array, int iStartIndex)
        {

            // Copies the stored SimpleComp references into array starting at iStartIndex; the
            // array needs room for Count elements from that index.
            List.CopyTo(array, iStartIndex);

        }

        public int IndexOf(SimpleComp value)
        {
            // Find the 0 based index of the requested entry.
            // If not found, the method returns -1.
            return List.IndexOf(value);
        }

        public void Insert(int index, SimpleComp value)
        {
            // Insert the value into the IList at the specified index.
            // An exception is thrown if the new value is not the correct type.
            List.Insert(index, value);
        }

        /// <summary>
        /// Reads cast the stored object back to SimpleComp; an index outside 0 to Count - 1 throws
        /// ArgumentOutOfRangeException from the underlying list.
        /// </summary>
        public SimpleComp this[int index]
        {
            // The Item property is declared to be the default property of the IList
            // class by the [default] attribute. This is the C# 
            // implementation of a default indexer.
            get { return (SimpleComp)(List[index]); }
            set { List[index] = value; }
        }

        public void Remove(SimpleComp value)
        {
            List.Remove(value);
        }
        #endregion


        /// <summary>
        /// Indicates if shape's legs are on different planes
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool Is2Plane
        {
            get
            {
                return m_Is2Plane;
            }

            set
            {
                m_Is2Plane = value;
            }
        }

        /// <summary>
        /// Shape Template ID, e.g. "S1"
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public string ShpTypeID
        {
            get
            {
                return m_ShpTypeID;
            }

            set
            {
                m_ShpTypeID = value;
            }
        }

        /// <summary>
        /// The major axis of the diamond. This data is only calculated for Diamonds
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public double DiamondMajorAxis
        {
            // Stays 0 unless the vertex-list Copy found at least four small bend centres; Copy
            // from another SimpleCompCollection carries the value over.
            get
            {
                return m_DiamondMajorAxis;
            }

            set
            {
                m_DiamondMajorAxis = value;
            }
        }

        /// <summary>
        /// The minor axis of the diamond. This data is only calculated for Diamonds.
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public double DiamondMinorAxis
        {
            get
            {
                return m_DiamondMinorAxis;
            }

            set
            {
                m_DiamondMinorAxis = value;
            }
        }

        /// <summary>
        /// One of three enumerated LegEqualityTypes (Equal, HasEqualLeg, NotEqual)
        /// Returning HasEqualLeg indicates that a shape that once had equal legs has had a leg substituted, 
        /// thus is no longer equal.
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public LegEquality ShapeEqualityType
        {
            get
            {
                // The result is the item value with the largest underlying integer, starting from
                // Equal. The enum's declared order therefore decides which state wins, and an
                // empty collection reports Equal.
                LegEquality EqType = LegEquality.Equal;

                foreach (SimpleComp Comp in this)
                {
                    if ((int)Comp.LegEqualityType > (int)EqType)
                    {
                        EqType = Comp.LegEqualityType;
                    }
                }

                return EqType;

            }
        }

        /// <summary>
        /// Copies another collection of simple components into the current collection
        /// </summary>
        /// <param name="Other"></param>
        /// <remarks></remarks>
        public void Copy(SimpleCompCollection Other)
        {
            // Appends to whatever the collection already holds, and only the four scalar settings
            // are overwritten. Each item of Other is added as a new SimpleComp built from it, so
            // the two lists hold different SimpleComp objects.
            ShpTypeID = Other.ShpTypeID;
            Is2Plane = Other.Is2Plane;
            m_DiamondMajorAxis = Other.m_DiamondMajorAxis;
            m_DiamondMinorAxis = Other.m_DiamondMinorAxis;

            foreach (SimpleComp comp in Other)
            {
                Add(new SimpleComp(comp));
            }
        }

        /// <summary>
        /// Copies a ComponentCollection (typically created by ParseComponentsToLegsAndWitnesses) into the current collection.
        /// </summary>
        /// <param name="Other"> the collection of Shape Components to be copied.</param>
        /// <param name="IncludeZeroLgthLegs"> determines if zero-length legs are to be copied to the shape Simple Comp shape comparer.</param>
        /// <remarks></remarks>
        public void Copy(Collections.ComponentCollection Other, bool IncludeZeroLgthLegs)
        {
            foreach (ShapeComponent Comp in Other)
            {
                // The non-short-circuit | evaluates both sides. A component is kept when its
                // length is above 0 or when IncludeZeroLgthLegs is true, so with false a length of
                // 0 or below is skipped. ShpTypeID and the other settings are not touched here.
                if (Comp.Length > 0 | IncludeZeroLgthLegs)
                {
                    Add(new SimpleComp(Comp));
                }
            }

        }

        /// <summary>
        /// Copies a ShapeDataComponentCollection into the current collection.
        /// </summary>
        /// <param name="Other"> the collection of Shape Components to be copied.</param>
        /// <remarks></remarks>
        public void Copy(ShapeData.ShapeDataComponentCollection Other)
        {
            // Every component is added whatever its length, and ShpTypeID, Is2Plane and the
            // diamond axes keep their current values.
            foreach (ShapeData.ShapeDataComponent Comp in Other)
            {
                Add(new SimpleComp(Comp));
            }

        }

        /// <summary>
        /// Copies a RebarShapeVertexCollection into the current collection.
        /// </summary>
        /// <param name="Other"> the collection of vertices to be copied.</param>
        /// <remarks></remarks>
        public void Copy(RebarShapeVertexCollection Other, string ShpTypeID, string StartHook, string EndHook, double BarDiam, string LgthStd)
        {
            // Builds SimpleComps from a vertex list in which a vertex with Flag 0 starts a
            // straight run to the next vertex and a non-zero Flag marks an arc around
            // Vertex.Center. The steps run in a fixed order: fold closed hooks, compute arc
            // angles, merge slope arcs, create legs, name hooks, then derive the diamond axes.
            RebarShapeVertex Vertex = null;
            RebarShapeVertex NextVertex = null;
            Point3D Center = new Point3D();
            Point3D Start = new Point3D();
            Point3D[] Starts = null;
            // Starts and Diams grow together: each bend centre appended to Starts gets its pin
            // size in Diams at the same index. The two arrays are only read at the end, to measure
            // the diamond axes.
            Starts = new Point3D[0];
            double[] Diams = null;
            double HalfPinDiamSum = 0;
            double LgthPinToArc = 0;
            Vector3D VecStart = new Vector3D();
            Point3D End = new Point3D();
            int I = 0;
            Vector3D VecEnd = new Vector3D();
            Diams = new double[0];
            // Vertices are removed and merged in this working collection, so Other keeps its
            // count; the working collection is disposed once the legs are built.
            RebarShapeVertexCollection WorkingCol = new RebarShapeVertexCollection(Other);
            int Index = 0;
            // Numbers only the SimpleComps actually added, starting at 1; bends recorded only in
            // Starts take no number.
            int SortID = 1;
            double PinDiam = 0;
            double NextPinDiam = 0;
            Point3D StartHk = new Point3D();
            double StartHkPinDiam = 0;
            bool HasStartHook = false;
            double[] Angles = null;
            bool pos_z = default;
            bool pos_y = default;
            bool pos_x = default;
            int A = default;
            double[] LgthArr = new double[2];

            // Make local copy
            this.ShpTypeID = ShpTypeID;

            // If a shape has a closed start hook, handle it
            if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(ShpTypeID, ShapeModes.Spiral, false) != 0 && WorkingCol.Count > 1)
            {
                // Applies to non-spiral shapes with at least two vertices whose start hook is a
                // 135 or 180 degree hook. The first vertex moves onto the second vertex's arc
                // centre, which becomes the first Starts entry with the second vertex's pin size.
                // The second vertex is then removed, so the hook bend no longer yields a leg of
                // its own.
                if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(StartHook, ShapeModes.Hook135, false) == 0 || Microsoft.VisualBasic.CompilerServices.Operators.CompareString(StartHook, ShapeModes.Hook180, false) == 0)
                {
                    Vertex = WorkingCol[0];
                    NextVertex = WorkingCol[1];
                    Vertex.Position.Copy(NextVertex.Center);
                    // UBound of an empty array is -1, so the first append lands at index 0;
                    // Utils.CopyArray moves the existing elements into the array one longer, as
                    // ReDim Preserve does.
                    A = Information.UBound(Starts, 1) + 1;
                    Starts = (Point3D[])Utils.CopyArray(Starts, new Point3D[A + 1]);
                    Vertex.Position.CopyTo(ref Starts[A]);
                    Diams = (double[])Utils.CopyArray(Diams, new double[A + 1]);
                    Diams[A] = NextVertex.PinSz;
                    WorkingCol.RemoveAt(1);
                }
            }

            // If a shape has a closed end hook, handle it
            if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(ShpTypeID, ShapeModes.Spiral, false) != 0 && WorkingCol.Count > 1)
            {
                // A closed end hook uses the third- and second-last vertices, so at least three
                // vertices must remain after the start-hook step. The third-last becomes straight
                // (Flag 0) and takes the second-last's length, the second-last moves to the
                // third-last's arc centre, and the last vertex is dropped.
                if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(EndHook, ShapeModes.Hook135, false) == 0 || Microsoft.VisualBasic.CompilerServices.Operators.CompareString(EndHook, ShapeModes.Hook180, false) == 0)
                {
                    Vertex = WorkingCol[checked(WorkingCol.Count - 3)];
                    NextVertex = WorkingCol[checked(WorkingCol.Count - 2)];
                    Vertex.Flag = 0;
                    Vertex.Length = NextVertex.Length;
                    NextVertex.Position.Copy(Vertex.Center);
                    // The end hook's bend point and pin size are held back and appended to Starts
                    // only after the legs are built, so they follow any bend centres found along
                    // the shape; HasStartHook records that this happened.
                    NextVertex.Position.CopyTo(ref StartHk);
                    StartHkPinDiam = Vertex.PinSz;
                    HasStartHook = true;
                    WorkingCol.RemoveAt(checked(WorkingCol.Count - 1));
                }
            }

            // Populate Angles array from bars sweep angles and start/end points
            I = 0;
            Center.X = 0;
            Center.Y = 0;
            Center.Z = 0;
            Start.X = 0;
            Start.Y = 0;
            Start.Z = 0;
            End.X = 0;
            End.Y = 0;
            End.Z = 0;
            VecEnd.X = 0;
            VecEnd.Y = 0;
            VecEnd.Z = 0;
            // One angle slot per vertex. The last slot and every straight vertex keep 0, because
            // an arc needs the following vertex as its end point.
            Angles = new double[checked(WorkingCol.Count - 1 + 1)];
            for (A = 0; A <= WorkingCol.Count - 2; A++)
            {
                Vertex = WorkingCol[A];
                if (Vertex.Flag != 0)
                {
                    NextVertex = WorkingCol[A + 1];

                    Vertex.Center.CopyTo(ref Center);
                    Vertex.Position.CopyTo(ref Start);
                    NextVertex.Position.CopyTo(ref End);

                    VecStart = Center - Start;
                    VecEnd = Center - End;

                    // AngleBetween gives the angle in degrees between the vectors from the arc's
                    // start and end points to its centre, without any turning sense, so it cannot
                    // tell a sweep from its complement; the Flag bits below supply that.
                    Angles[A] = Vector3D.AngleBetween(VecStart, VecEnd);

                    // Bits 4 and 2 both set give 720 minus the angle, bit 4 alone adds 360, and
                    // bit 2 alone gives 360 minus the angle. Example: a measured 90 becomes 630,
                    // 450 or 270. Results of 360 or more later mark the arc as T3 instead of
                    // Radius.
                    pos_y = (Vertex.Flag & 4) > 0;
                    pos_x = (Vertex.Flag & 2) > 0;
                    pos_z = (Vertex.Flag & 1) > 0;

                    if (pos_y && pos_x)
                    {
                        Angles[A] = 360 - Angles[A] + 360;

                    }
                    else if (pos_y)
                    {
                        Angles[A] += 360;
                    }
                    else if (pos_x)
                    {
                        Angles[A] = 360 - Angles[A];
                    }
                }
            }

            // If adjacent vertices represent a slope portion, 
            //   add the angles together
            //   set the Angle of the first leg to the total
            //   remove the second leg
            bool IsSlope = false;
            // Merges neighbouring arc vertices that form one bend: same non-zero Flag, same centre
            // and radii within 0.035. The angles add into the first slot, later angles shift down
            // one, the lengths add, and the second vertex is removed.
            A = 0;
            // Count is re-read each pass because merging shrinks the list. A advances only when no
            // merge happened, so a third matching vertex also joins. Example: two 90 degree arcs
            // at one centre with radii 100 and 100.02 become one vertex with angle 180.
            while (A < WorkingCol.Count - 2)
            {
                Vertex = WorkingCol[A];
                NextVertex = WorkingCol[A + 1];
                IsSlope = false;
                if (Vertex.Flag != 0 && NextVertex.Flag == Vertex.Flag && NextVertex.Center.IsEqual(Vertex.Center))
                {
                    Vertex.Center.CopyTo(ref Center);
                    Vertex.Position.CopyTo(ref Start);
                    NextVertex.Position.CopyTo(ref End);

                    VecStart = Center - Start;
                    VecEnd = Center - End;
                    // The radii must agree within 0.035 units; vertices with the same centre but
                    // clearly different radii stay separate.
                    if (Math.Abs(VecStart.Length - VecEnd.Length) <= 0.035)
                    {
                        IsSlope = true;
                    }

                }

                if (IsSlope)
                {
                    Angles[A] += Angles[A + 1];
                    for (I = A + 1; I <= Information.UBound(Angles, 1) - 1; I++)
                    {
                        Angles[I] = Angles[I + 1];
                    }
                    // Angles keeps its length. The shift keeps each slot aligned with its vertex
                    // in the shortened WorkingCol, and the freed last slot is set to 0.
                    Angles[Information.UBound(Angles, 1)] = 0;
                    Vertex.Length += NextVertex.Length;
                    WorkingCol.Remove(NextVertex);
                }
                else
                {
                    A = checked(A + 1);
                }
            }

            // Iterate through vertexes, creating SimpleComps
            for (Index = 0; Index <= WorkingCol.Count - 2; Index++)
            {
                // Each vertex except the last makes at most one SimpleComp, running from its own
                // position to the next vertex's position; arcs too tight to count as legs go into
                // Starts and Diams instead.
                Vertex = WorkingCol[Index];
                NextVertex = WorkingCol[Index + 1];

                if (Vertex.Flag == 0)
                {
                    SimpleComp sc = new SimpleComp();
                    var with2 = sc;
                    // Straight line segment
                    with2.ElemType = ShapeModes.Straight;
                    with2.StartPt.Copy(Vertex.Position);
                    with2.EndPt.Copy(NextVertex.Position);
                    // Length is rounded to a whole number with .NET's default round-half-to-even,
                    // e.g. 12.5 gives 12 and 13.5 gives 14; the checked cast throws
                    // OverflowException beyond the int range.
                    with2.Length = checked((int)Math.Round(Vertex.Length));
                    with2.SortID = SortID;
                    SortID = checked(SortID + 1);
                    Add(sc);
                }
                else
                {
                    // Arc (with ability to indicate slope by making arc angle greater than 360 deg)
                    Vector3D VPosX = new Vector3D(Vertex.Center.X, Vertex.Center.Y, Vertex.Center.Z);
                    Vector3D VNextPosX = new Vector3D(Vertex.Position.X, Vertex.Position.Y, Vertex.Position.Z);
                    VecStart = Vector3D.Subtract(VPosX, VNextPosX);

                    Vertex.Center.CopyTo(ref Center);
                    Vertex.Position.CopyTo(ref Start);
                    VecStart = Center - Start;

                    // Half the pin size plus half the bar diameter, which is the bend radius at
                    // the bar's centreline for a bar wrapped round the pin. VecStart now runs from
                    // the start point to the centre, so its length is the arc radius.
                    PinDiam = Vertex.PinSz / 2 + BarDiam / 2;
                    // The radius is converted from LgthStd units to the target code "M" and
                    // rounded to a whole number before the comparison below.
                    LgthPinToArc = Convert.ConvertLgth(VecStart.Length, LgthStd, "M");
                    LgthPinToArc = Math.Round(Math.Round(LgthPinToArc, 0));

                    // Only an arc with a pin and a radius more than 1.25 times PinDiam becomes a
                    // Radius or T3 leg. Example: pin 100 and bar 20 give PinDiam 60, so the radius
                    // must exceed 75. A tighter arc is treated as a plain bend, and only its
                    // centre and pin size are stored.
                    if (Vertex.PinSz > 0 && LgthPinToArc > PinDiam * 1.25)
                    {
                        SimpleComp sc = new SimpleComp();
                        var with4 = sc;
                        // Below 360 the arc is a plain Radius. From 360 up to, but not including,
                        // 720 (reached only through the Flag adjustments) it is T3, and 720 or
                        // more leaves ElemType at whatever a new SimpleComp holds.
                        if (Angles[Index] < 360)
                        {
                            with4.ElemType = ShapeModes.Radius;
                        }
                        else if (Angles[Index] < 720)
                        {
                            with4.ElemType = ShapeModes.T3;
                        }
                        with4.StartPt.Copy(Vertex.Position);
                        with4.EndPt.Copy(NextVertex.Position);
                        with4.CenterPt.Copy(Vertex.Center);
                        with4.Length = checked((int)Math.Round(Vertex.Length));
                        with4.Flag = Vertex.Flag;
                        with4.SortID = SortID;
                        with4.ArcSweepAngle = Angles[Index];
                        SortID = checked(SortID + 1);
                        Add(sc);
                    }
                    else
                    {
                        // A bend too tight to be a leg adds its centre and pin size to the diamond
                        // data, and no SimpleComp is created for it.
                        A = Information.UBound(Starts, 1) + 1;
                        Starts = (Point3D[])Utils.CopyArray(Starts, new Point3D[A + 1]);
                        Vertex.Center.CopyTo(ref Starts[A]);
                        Diams = (double[])Utils.CopyArray(Diams, new double[A + 1]);
                        Diams[A] = Vertex.PinSz;
                    }
                }
            }


            // Mark the start and end nodes for later recognition
            if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(ShpTypeID, ShapeModes.Spiral, false) != 0 && ShapeModes.IsHookType(StartHook))
            {
                // Hooks are marked by replacing the first and last SimpleComps' ElemType with the
                // hook codes. This needs at least one SimpleComp to have been added, and for a
                // one-leg shape both steps change the same item.
                this[0].ElemType = StartHook;
            }

            if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(ShpTypeID, ShapeModes.Spiral, false) != 0 && ShapeModes.IsHookType(EndHook))
            {
                this[checked(Count - 1)].ElemType = EndHook;
            }

            // WorkingCol is not read after this point.
            WorkingCol.Dispose();
            WorkingCol = null;

            // Appends the end-hook bend kept aside earlier, after all bends found along the shape.
            if (HasStartHook)
            {
                A = Information.UBound(Starts, 1) + 1;
                Starts = (Point3D[])Utils.CopyArray(Starts, new Point3D[A + 1]);
                Starts[A] = StartHk;
                Diams = (double[])Utils.CopyArray(Diams, new double[A + 1]);
                Diams[A] = StartHkPinDiam;
            }

            // Calculate diamond geometry, so the 
            // application doesn't have to change
            if (Enumerable.Count(Starts) >= 4)
            {
                // With four or more bend centres the shape is measured as a diamond from the first
                // four entries only. The diagonals 0 to 2 and 1 to 3 are converted to "M", and
                // each gets half of the pin sizes at entries 0 and 2 plus one bar diameter.
                // Example: diagonals 500 and 300, both pins 40 and bar 12 give 552 and 352.
                VecStart = Starts[2] - Starts[0];
                LgthArr[0] = Convert.ConvertLgth(VecStart.Length, LgthStd, "M") + Diams[0] / 2 + Diams[2] / 2 + BarDiam;
                VecEnd = Starts[3] - Starts[1];
                LgthArr[1] = Convert.ConvertLgth(VecEnd.Length, LgthStd, "M") + Diams[0] / 2 + Diams[2] / 2 + BarDiam;

                // The longer total becomes the major axis; on a tie both axes get the same value.
                if (LgthArr[0] > LgthArr[1])
                {
                    m_DiamondMajorAxis = LgthArr[0];
                    m_DiamondMinorAxis = LgthArr[1];
                }
                else
                {
                    m_DiamondMajorAxis = LgthArr[1];
                    m_DiamondMinorAxis = LgthArr[0];
                }
            }

            // Cleanup memory
            StartHk = new Point3D();
            Starts = null;
            Diams = null;
        }


        /// <summary>
        /// This constructor instantiates a copy of the type SimpleCompCollection.
        /// </summary>
        /// <remarks></remarks>
        public SimpleCompCollection()
        {
        }

        /// <summary>
        /// Makes a new collection holding copies of Other's items and settings, through Copy.
        /// </summary>
        public SimpleCompCollection(SimpleCompCollection Other) : this()
        {
            Copy(Other);
        }

        /// <summary>
        /// This constructor populates a SimpleCompCollection from a Shape object.
        /// </summary>
        /// <remarks></remarks>
        public SimpleCompCollection(Shape Other, bool IncludeLegs, bool IncludeWits, bool IncludeZeroLgthLegs) : this()
        {
            // AngleMode is always true, so the branches test IncludeLegs & IncludeWits, then
            // IncludeLegs alone, then IncludeWits alone. With both false the collection stays
            // empty apart from ShpTypeID. Legs are added before witnesses, and the side not wanted
            // is passed as Unused, which is null.
            ShpTypeID = Other.ShpTypeID;
            Collections.ComponentCollection Legs = null;
            Collections.ComponentCollection Wits = null;
            Collections.ComponentCollection Unused = null;
            bool AngleMode = true;
            if (AngleMode == (IncludeLegs & IncludeWits))
            {
                Legs = new Collections.ComponentCollection();
                Wits = new Collections.ComponentCollection();
                Other.ParseComponentsToLegsAndWitnesses(ref Legs, ref Wits);
                Copy(Legs, IncludeZeroLgthLegs);
                Copy(Wits, IncludeZeroLgthLegs);
            }
            else if (AngleMode == IncludeLegs)
            {
                Legs = new Collections.ComponentCollection();
                Other.ParseComponentsToLegsAndWitnesses(ref Legs, ref Unused);
                Copy(Legs, IncludeZeroLgthLegs);
            }
            else if (AngleMode == IncludeWits)
            {
                Wits = new Collections.ComponentCollection();
                Other.ParseComponentsToLegsAndWitnesses(ref Unused, ref Wits);
                Copy(Wits, IncludeZeroLgthLegs);
            }

            Legs = null;
            Wits = null;
        }

        public SimpleCompCollection(ShapeData.ShapeDataComponentCollection Other) : this()
        {
            Copy(Other);
        }

        /// <summary>
        /// Builds the legs from a vertex list; the Copy overload it calls sets the order of steps.
        /// </summary>
        public SimpleCompCollection(RebarShapeVertexCollection Other, string ShpTypeID, string StartHook, string EndHook, double BarDiam, string LgthStd) : this()
        {
            Copy(Other, ShpTypeID, StartHook, EndHook, BarDiam, LgthStd);
        }


        /// <summary>
        /// Returns True if two direction vectors indicate parallel or antiparallel directions (within 0.09 degrees).
        /// </summary>
        /// <param name="Vec1"></param>
        /// <param name="Vec2"></param>
        /// <param name="CompareType"> If DirectionCompareType.ParallelOnly is provided then only parallel or antiparallel (0/180 degrees) solutions will return True.
        /// If CompareType is DirectionCompareType.ParallelOrPerpendicular then a perpendicular relationship will also return True. </param>
        /// <returns></returns>
        /// <remarks></remarks>
        private bool CompareDirection(Vector3D Vec1, Vector3D Vec2, DirectionCompareType CompareType)
        {

            // Matches the angle in degrees against bands of plus or minus 0.09 around 0, 90, 180,
            // 270 and 360. The 0, 180 and 360 bands always match, while the 90 and 270 bands match
            // only for ParallelOrPerpendicular. Example: 179.95 gives true, 90.05 gives true only
            // with ParallelOrPerpendicular, and 45 gives false.
            double Ang = Vector3D.AngleBetween(Vec1, Vec2);
            var Switch_1 = Ang;

            if (Switch_1 >= 359.91 && Switch_1 <= 360.09)
            {
                return true;
            }

            if (Switch_1 >= -0.09 && Switch_1 <= 0.09)
            {
                return true;
            }

            if (Switch_1 >= 89.91 && Switch_1 <= 90.09)
            {
                return CompareType == DirectionCompareType.ParallelOrPerpendicular;
            }

            if (Switch_1 >= 179.91 && Switch_1 <= 180.09)
            {
                return true;
            }

            if (Switch_1 >= 269.91 && Switch_1 <= 270.09)
            {
                return CompareType == DirectionCompareType.ParallelOrPerpendicular;
            }

            return false;
        }

        /// <summary>
        /// Determines where intersection occurs between two intersecting lines, or at the closest point
        ///  of two skew lines.
        /// Source: "A Graphics Gem" Vol. 5, page 304.
        /// Output is returned in IntPt</summary>
        /// <param name="StartPt1"></param>
        /// <param name="EndPt1"></param>
        /// <param name="StartPt2"></param>
        /// <param name="EndPt2"></param>
        /// <param name="IntPt"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private bool FindIntersection(Point3D StartPt1, Point3D EndPt1, Point3D StartPt2, Point3D EndPt2, ref Point3D IntPt)
        {
            // Finds where two infinite lines cross, each given by two points, and returns false
            // for parallel or non-coplanar lines, leaving IntPt unchanged. Example:
            // (0,0,0)-(1,0,0) and (5,-1,0)-(5,1,0) give d1×d2 = (0,0,1) and (P2-P1)×d2 = (0,0,5),
            // so Scale is 5 and IntPt is (5,0,0).
            double Angle, Scale;
            Vector3D Vec1, Vec2, PrimaryCross, SecondaryCross;
            PrimaryCross = new Vector3D();
            SecondaryCross = new Vector3D();

            // Create normalized versions of the line directions
            Vec1 = new Vector3D(0, 0, 0);
            Vec2 = new Vector3D(0, 0, 0);
            Vec1 = Point3D.Subtract(EndPt1, StartPt1);
            Vec1.Normalize();
            Vec2 = Point3D.Subtract(EndPt2, StartPt2);
            Vec2.Normalize();

            // Compare the cross product of the direction vectors to the cross product of
            // one of the direction vectors and a vector between the two lines' origins.
            PrimaryCross = new Vector3D(0, 0, 0);
            SecondaryCross = new Vector3D(0, 0, 0);
            PrimaryCross = Vector3D.CrossProduct(Vec1, Vec2);
            SecondaryCross = Point3D.Subtract(StartPt2, StartPt1);
            SecondaryCross = Vector3D.CrossProduct(SecondaryCross, Vec2);

            // A zero cross product means the two directions are parallel, so no single crossing
            // point exists.
            if (PrimaryCross.Length == 0)
            {
                return false;
            }

            // The two cross products will be coplanar only if the lines 
            // are coplanar. (Parallel lines are treated as a No Intersection case.)
            Angle = Vector3D.AngleBetween(PrimaryCross, SecondaryCross);
            // The lines are coplanar only when the two cross products are parallel or opposite;
            // only angles of exactly 0 or 180 count.
            if (Angle != 0 & Angle != 180)
            {
                return false;
            }

            // We can find the position of the intersection of the two lines by appling the
            // "Up to Scale" propoerty to the cross products.
            Scale = SecondaryCross.Length / PrimaryCross.Length;
            // When the cross products point opposite ways, the crossing lies behind StartPt1, so
            // the distance is negated.
            if (Angle == 180)
            {
                Scale = -Scale;
            }
            Vec1 = Vector3D.Multiply(Vec1, Scale);
            IntPt = Point3D.Add(StartPt1, Vec1);
            return true;
        }

        /// <summary>
        /// Determines where intersection occurs between two intersecting lines, or at the closest point
        ///  of two skew lines.
        /// Source: "A Graphics Gem" Vol. 5, page 304.
        /// Output is returned in IntPt</summary>
        /// <param name="StartPt1"></param>
        /// <param name="EndPt1"></param>
        /// <param name="StartPt2"></param>
        /// <param name="EndPt2"></param>
        /// <param name="IntPt"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private bool FindIntersection(ShapeData.ShapeDataPoint StartPt1, ShapeData.ShapeDataPoint EndPt1, ShapeData.ShapeDataPoint StartPt2, ShapeData.ShapeDataPoint EndPt2, ref Point3D IntPt)
        {
            // Copies the four shape-data points into Point3D values and passes them to the Point3D
            // overload.
            Point3D StPt1 = default, EnPt1 = default, StPt2 = default, EnPt2 = default;
            StartPt1.CopyTo(ref StPt1);
            EndPt1.CopyTo(ref EnPt1);
            StartPt2.CopyTo(ref StPt2);
            EndPt2.CopyTo(ref EnPt2);
            return FindIntersection(StPt1, EnPt1, StPt2, EnPt2, ref IntPt);
        }

        /// <summary>
        /// Draws a Dimension helper on the dimension plane (defined by WitType:
        /// A "V" will create a vertical line segment (for Y-axis dimension) 
        /// on the other side of the heavy shape, an "H" will create a horizontal line segment.
        /// </summary>
        /// <param name="WitType"></param>
        /// <param name="LegLevel"></param>
        /// <param name="HeavyComp"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private ShapeComponent CreateSlopeWitness(string WitType, int LegLevel, ShapeComponent HeavyComp)
        {
            // Builds a witness measuring the vertical ("V") or horizontal ("H") extent of a sloped
            // leg, offset 36 units to the outside. The leg's end points copied into Start2 and
            // End2 stay unshifted, while Start and End are moved to form the witness line.
            ShapeComponent RetVal = null;
            Point3D Start = new Point3D(0, 0, 0);
            Point3D Start2 = new Point3D(0, 0, 0);
            Point3D End2 = new Point3D(0, 0, 0);
            Point3D End = new Point3D(0, 0, 0);
            ShapeData.ShapeDataPoint Tmp = new ShapeData.ShapeDataPoint(0, 0, 0);
            ShapeData.ShapeDataPoint Mid = new ShapeData.ShapeDataPoint(0, 0, 0);
            double Pos = 0;
            int Quad = 0;
            Vector3D DiffVec = new Vector3D(0, 0, 0);
            Graphics.Point Target = null;
            RetVal = new ShapeComponent();
            var with1 = RetVal;
            with1.ElemType = ShapeModes.Witness;
            with1.Base = HeavyComp.Base;
            with1.Arrows = string.Empty;
            with1.LegName = string.Empty;
            with1.DimJustifyHorz = string.Empty;
            with1.DimJustifyVert = string.Empty;
            with1.DspElem = true;
            with1.DspElemDim = true;
            with1.DspElemDimFront = true;
            with1.DspOnRpt = true;
            with1.DspOnScrn = true;
            with1.EnabOnScrn = true;
            // The plane in which the slope witness is created
            with1.WitnessPlane = "XY";


            Tmp.Copy(HeavyComp.Coords.GetStart());
            Tmp.CopyTo(ref Start);
            Tmp.CopyTo(ref Start2);
            Tmp.Copy(HeavyComp.Coords.GetEnd());
            Tmp.CopyTo(ref End);
            Tmp.CopyTo(ref End2);

            // Midpoint of line, used to determine which quadrant the line's in
            // also used to determine the decrement to increment the witness
            Mid.X = (Start.X + End.X) / 2;
            // The leg's midpoint decides which side of the origin the witness goes on; Z is
            // copied, but GetQuadrant ignores it.
            Mid.Y = (Start.Y + End.Y) / 2;
            Mid.Z = (Start.Z + End.Z) / 2;

            // Difference between the two point locations, used to determine horizontal or vertical
            DiffVec = Point3D.Subtract(End, Start);

            // Quadrant used to determine witness decrement and increment
            Quad = GetQuadrant(Mid.X, Mid.Y, Mid.Z);

            // "V" gives a vertical witness named H plus the level number. It sits 36 units beyond
            // the leg's larger X when the midpoint is in quadrant 1 or 4, otherwise 36 below the
            // smaller X. Example: leg (10,0)-(50,40) has its midpoint in quadrant 1, so the
            // witness runs at X 86 from Y 0 to Y 40.
            string Codes = WitType.ToUpper();
            if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(Codes, "V", false) == 0)
            {
                with1.Direction = Graphics.DirectionConstants.Vertical;
                with1.LegName = "H";
                if (LegLevel > 0)
                {
                    with1.LegName += LegLevel.ToString();
                }
                if (Quad == 1 | Quad == 4)
                {
                    Pos = Math.Max(Start.X, End.X);
                    Start.X = Pos + 36;
                    End.X = Pos + 36;
                }
                else
                {
                    Pos = Math.Min(Start.X, End.X);
                    Start.X = Pos - 36;
                    End.X = Pos - 36;
                }

            }
            else if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(Codes, "H", false) == 0)
            {
                with1.Direction = Graphics.DirectionConstants.Horizontal;
                with1.LegName = "K";
                if (LegLevel > 0)
                {
                    with1.LegName += LegLevel.ToString();
                }
                // "H" gives a horizontal witness named K plus the level, 36 units above the larger
                // Y for quadrants 1 and 2, otherwise 36 below the smaller Y. Any other code leaves
                // the witness on the leg itself, with an empty LegName and no Direction set.
                if (Quad == 1 | Quad == 2)
                {
                    Pos = Math.Max(Start.Y, End.Y);
                    Start.Y = Pos + 36;
                    End.Y = Pos + 36;
                }
                else
                {
                    Pos = Math.Min(Start.Y, End.Y);
                    Start.Y = Pos - 36;
                    End.Y = Pos - 36;
                }

            }

            // Now make sure the witness pointers are in the same corners
            //   as the line they are to witness
            Tmp.Copy(Start);
            // The witness's Start and Start2 get the shifted points, and its End and End2 get the
            // leg's own end points. Each end of the witness line is thus paired with the leg
            // corner it extends from.
            Target = with1.Coords.GetStart();
            Tmp.CopyTo(ref Target);
            Tmp.Copy(Start2);
            Target = with1.Coords.GetEnd();
            Tmp.CopyTo(ref Target);
            Tmp.Copy(End);
            Target = with1.Coords.GetStart2();
            Tmp.CopyTo(ref Target);
            Tmp.Copy(End2);
            Target = with1.Coords.GetEnd2();
            Tmp.CopyTo(ref Target);
            return RetVal;
        }

        /// <summary>
        /// Loops through legs and creates labels for it that just runs through alphabet. 
        /// </summary>
        /// <param name="HeavyShape"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private void AssignLegnames(ref Shape HeavyShape)
        {
            // Assigns labels to all shape components.
            int Idx = 0, Powr = 0;
            // Names come from the seven letters A to G. A hook first component is named A, and a
            // hook last component (when there are two or more) is named G. In either case both A
            // and G leave the pool, so the remaining legs use B to F.
            string Alplabet = "ABCDEFG";

            Idx = -1;
            Powr = 0;

            // Remove start hook name from Alphabet, if it has it.
            if (HeavyShape.Components.Count() > 0 && ShapeModes.IsHookType(HeavyShape.Components[0].ElemType))
            {
                // Closed start hook
                HeavyShape.Components[0].LegName = "A";
                Alplabet = Alplabet.Replace("A", "");
                Alplabet = Alplabet.Replace("G", "");
            }

            // Remove end hook name from Alphabet, if it has it.
            if (HeavyShape.Components.Count() > 1 && ShapeModes.IsHookType(HeavyShape.Components[checked(HeavyShape.Components.Count() - 1)].ElemType))
            {
                // Closed end hook
                HeavyShape.Components[checked(HeavyShape.Components.Count() - 1)].LegName = "G";
                Alplabet = Alplabet.Replace("A", "");
                Alplabet = Alplabet.Replace("G", "");
            }

            // Only components whose LegName is still empty get a letter, in list order. When the
            // pool runs out it restarts with a numeric suffix: with B to F the sixth unnamed
            // component gets B1 and the eleventh B2, and with the full pool the eighth gets A1.
            foreach (ShapeComponent Comp in HeavyShape.Components)
            {
                if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(Comp.LegName, string.Empty, false) == 0)
                {
                    Idx = checked(Idx + 1);
                    if (Idx > checked(Alplabet.Length - 1))
                    {
                        Idx = 0;
                        Powr = checked(Powr + 1);
                    }
                    Comp.LegName = Alplabet.Substring(Idx, 1);
                    if (Powr > 0)
                    {
                        Comp.LegName += Powr.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Loops through legs and labels Base legs
        /// </summary>
        /// <param name="HeavyShape"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private void AssignBaseLegs(Shape HeavyShape, int BaseLegIndex)
        {
            // Assigns base references to all shape components.
            int I = 0, Place = 0;

            // The base leg gets "Z". Each leg before it gets the next leg's name plus "s", and
            // each leg after it gets the previous leg's name plus "e", so every reference points
            // one step toward the base leg. Example: legs A, B, C with base 1 give "Bs", "Z",
            // "Be". LegNames must already be set, and BaseLegIndex must be a valid index.
            Shape with4 = HeavyShape;
            with4.Components[BaseLegIndex].Base = "Z";

            for (I = BaseLegIndex - 1; I >= 0; I += -1)
            {
                with4.Components[I].Base = with4.Components[I + 1].LegName + "s";
            }

            Place = BaseLegIndex + 1;
            int with1 = with4.Components.Count() - 1;

            for (I = Place; I <= with1; I++)
            {
                with4.Components[I].Base = with4.Components[I - 1].LegName + "e";
            }
        }

        /// <summary>
        /// Returns the quadrant point falls in where North East Up (North is defined as +Y) is Quad 1, North West Up is Quad 2, 
        /// South West Up is Quad 3, and South East Up is Quad 4
        /// </summary>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        /// <param name="Z"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private int GetQuadrant(double X, double Y, double Z)
        {
            // Z is ignored, and points on an axis follow the >= tests: (0,5) is quadrant 1, (-5,0)
            // quadrant 2 and (0,-5) quadrant 4. Comparing Flag with true is the same as testing
            // the condition itself.
            bool Flag = true;

            if (Flag == (X >= 0 & Y >= 0))
            {
                return 1;
            }

            if (Flag == (X < 0 & Y >= 0))
            {
                return 2;
            }

            if (Flag == (X < 0 & Y < 0))
            {
                return 3;
            }

            return 4;
        }

        /// <summary>
        /// Populates the dimension point of Comp with the midpoint of the leg, or a 
        /// midpoint of the chord for an angular leg such as a closed end hook.
        /// </summary>
        /// <param name="Comp"> Shape Component </param>
        /// <param name="AdjComp"> Component adjacent to the specified Comp in the Components collection </param>
        /// <param name="Index"> Specific Comp's index within the shape Components collection. </param>
        /// <param name="ThisDirection"> Direction of Comp vector. </param>
        /// <param name="AdjDirection"> Direction of specified adjacent Comp's vector. </param>
        /// <remarks></remarks>
        private void GetDimPointAndDirection(ref ShapeComponent Comp, ref ShapeComponent AdjComp, int Index, ref AdjacentLegDirection ThisDirection, ref AdjacentLegDirection AdjDirection)
        {
            // Works out the neighbour's direction, this component's own direction and a first
            // label point. For the first component the neighbour is read end to start and for
            // later ones start to end; with no neighbour the component itself is used. Both
            // directions come from SimpleComp.GetDirection, and the label point is written into
            // the point returned by Coords.GetDim.
            ShapeData.ShapeDataPoint FirstPointer = new ShapeData.ShapeDataPoint();
            ShapeData.ShapeDataPoint SecondPointer = new ShapeData.ShapeDataPoint();
            Point3D FirstVertex = new Point3D(0, 0, 0);
            Point3D SecondVertex = new Point3D(0, 0, 0);
            Vector3D DirVec = new Vector3D(0, 0, 0);
            Graphics.Point DimPoint = null;
            Vector3D FirstVec = new Vector3D(0, 0, 0);
            Vector3D SecondVec = new Vector3D(0, 0, 0);
            Vector3D CrossVec = new Vector3D(0, 0, 0);

            // Centre/middle justification is the default; CalculateDimPoint changes it only when
            // it picks an offset direction.
            Comp.DimJustifyHorz = "C";
            Comp.DimJustifyVert = "M";
            DimPoint = Comp.Coords.GetDim();
            if (AdjComp == null)
            {
                FirstPointer.Copy(Comp.Coords.GetStart());
                SecondPointer.Copy(Comp.Coords.GetEnd());
            }
            else if (Index == 0)
            {
                FirstPointer.Copy(AdjComp.Coords.GetEnd());
                SecondPointer.Copy(AdjComp.Coords.GetStart());
            }
            else
            {
                FirstPointer.Copy(AdjComp.Coords.GetStart());
                SecondPointer.Copy(AdjComp.Coords.GetEnd());
            }

            FirstPointer.CopyTo(ref FirstVertex);
            SecondPointer.CopyTo(ref SecondVertex);
            DirVec = Point3D.Subtract(SecondVertex, FirstVertex);
            AdjDirection = SimpleComp.GetDirection(DirVec);

            var Switch_1 = Comp.ElemType;

            // A witness's direction runs from Start to Start2, which CreateSlopeWitness set to the
            // shifted ends, and its label starts midway along the witness line.
            if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(Switch_1, ShapeModes.Witness, false) == 0)
            {
                FirstPointer.Copy(Comp.Coords.GetStart());
                SecondPointer.Copy(Comp.Coords.GetStart2());
                FirstPointer.CopyTo(ref FirstVertex);
                SecondPointer.CopyTo(ref SecondVertex);
                DirVec = Point3D.Subtract(SecondVertex, FirstVertex);
                ThisDirection = SimpleComp.GetDirection(DirVec);
                DimPoint.X = (FirstPointer.X + SecondPointer.X) / 2;
                DimPoint.Y = (FirstPointer.Y + SecondPointer.Y) / 2;
                DimPoint.Z = (FirstPointer.Z + SecondPointer.Z) / 2;

            }
            else if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(Switch_1, ShapeModes.Hook135, false) == 0)
            {
                // A 135 degree hook's direction runs from its start to its bend centre, and its
                // label starts midway between Start2 and End2.
                FirstPointer.Copy(Comp.Coords.GetStart());
                SecondPointer.Copy(Comp.Coords.GetCenter());
                FirstPointer.CopyTo(ref FirstVertex);
                SecondPointer.CopyTo(ref SecondVertex);
                DirVec = Point3D.Subtract(SecondVertex, FirstVertex);
                ThisDirection = SimpleComp.GetDirection(DirVec);
                FirstPointer.Copy(Comp.Coords.GetStart2());
                SecondPointer.Copy(Comp.Coords.GetEnd2());
                DimPoint.X = (FirstPointer.X + SecondPointer.X) / 2;
                DimPoint.Y = (FirstPointer.Y + SecondPointer.Y) / 2;
                DimPoint.Z = (FirstPointer.Z + SecondPointer.Z) / 2;

            }
            else if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(Switch_1, ShapeModes.Hook180, false) == 0)
            {
                // Keeps the neighbour's direction vector before DirVec is reused for the hook's
                // own Start-to-End direction.
                FirstVec = new Vector3D(DirVec.X, DirVec.Y, DirVec.Z);
                FirstPointer.Copy(Comp.Coords.GetStart());
                SecondPointer.Copy(Comp.Coords.GetEnd());
                FirstPointer.CopyTo(ref FirstVertex);
                SecondPointer.CopyTo(ref SecondVertex);
                DirVec = Point3D.Subtract(SecondVertex, FirstVertex);
                ThisDirection = SimpleComp.GetDirection(DirVec);

                switch (AdjDirection)
                {
                    // When the neighbour runs along Y, the label goes beyond the bend centre,
                    // along the neighbour's direction, by the centre's distance from the hook's
                    // start. Example: start (0,0), centre (0,5) and a neighbour along +Y put the
                    // label at (0,10).
                    case AdjacentLegDirection.FlatPosY:
                    case AdjacentLegDirection.FlatNegY:
                        {
                            FirstPointer.Copy(Comp.Coords.GetStart());
                            SecondPointer.Copy(Comp.Coords.GetCenter());
                            FirstPointer.CopyTo(ref FirstVertex);
                            SecondPointer.CopyTo(ref SecondVertex);
                            SecondVec = Point3D.Subtract(SecondVertex, FirstVertex);
                            FirstVec.Normalize();
                            FirstVec = Vector3D.Multiply(FirstVec, SecondVec.Length);
                            SecondVertex = Point3D.Add(SecondVertex, FirstVec);

                            SecondPointer.Copy(SecondVertex);
                            SecondPointer.CopyTo(ref DimPoint);

                            break;
                        }

                    // For any other neighbour direction the label starts midway between Start2 and
                    // End2.
                    case AdjacentLegDirection.FlatQuad2:
                    case AdjacentLegDirection.FlatQuad3:
                        {
                            FirstPointer.Copy(Comp.Coords.GetStart2());
                            SecondPointer.Copy(Comp.Coords.GetEnd2());
                            DimPoint.X = (FirstPointer.X + SecondPointer.X) / 2;
                            DimPoint.Y = (FirstPointer.Y + SecondPointer.Y) / 2;
                            DimPoint.Z = (FirstPointer.Z + SecondPointer.Z) / 2;

                            break;
                        }
                    default:
                        {
                            FirstPointer.Copy(Comp.Coords.GetStart2());
                            SecondPointer.Copy(Comp.Coords.GetEnd2());
                            DimPoint.X = (FirstPointer.X + SecondPointer.X) / 2;
                            DimPoint.Y = (FirstPointer.Y + SecondPointer.Y) / 2;
                            DimPoint.Z = (FirstPointer.Z + SecondPointer.Z) / 2;

                            break;
                        }
                }
            }
            else
            {
                // Straight, slope, radius and other legs use their own Start-to-End direction and
                // start the label at the chord midpoint.
                FirstPointer.Copy(Comp.Coords.GetStart());
                SecondPointer.Copy(Comp.Coords.GetEnd());
                FirstPointer.CopyTo(ref FirstVertex);
                SecondPointer.CopyTo(ref SecondVertex);
                DirVec = Point3D.Subtract(SecondVertex, FirstVertex);
                ThisDirection = SimpleComp.GetDirection(DirVec);
                DimPoint.X = (FirstPointer.X + SecondPointer.X) / 2;
                DimPoint.Y = (FirstPointer.Y + SecondPointer.Y) / 2;
                DimPoint.Z = (FirstPointer.Z + SecondPointer.Z) / 2;
            }
        }

        /// <summary>
        /// Gives a vector representing a plane unit direction from a known direction for its leg compared to the adjacent leg's direction.
        /// This vector is later used to offset the leg label for the Leg defined by the given Leg Name and Direction.
        /// </summary>
        /// <param name="Direction"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private Vector3D GetVectorFromDirection(AdjacentLegDirection Direction)
        {
            // This vector offsets the dimension point in a more direct fashion (nearly perpendicular to the dimensioned leg, and angled towards the adjacent leg)
            var Switch_1 = Direction;

            // Maps each of the eight flat directions to the matching unit vector field below. Any
            // other value, such as Uninitialized, gives the zero vector, which CalculateDimPoint
            // treats as no offset.
            switch (Switch_1)
            {
                case AdjacentLegDirection.FlatPosX:
                    return VecPosX;
                case AdjacentLegDirection.FlatQuad1:
                    return VecQuad1;
                case AdjacentLegDirection.FlatPosY:
                    return VecPosY;
                case AdjacentLegDirection.FlatQuad2:
                    return VecQuad2;
                case AdjacentLegDirection.FlatNegX:
                    return VecNegX;
                case AdjacentLegDirection.FlatQuad3:
                    return VecQuad3;
                case AdjacentLegDirection.FlatNegY:
                    return VecNegY;
                case AdjacentLegDirection.FlatQuad4:
                    return VecQuad4;
                default:
                    {
                        return VecNull;
                    }
            }


        }

        /// <summary>
        /// The offset directions; each quadrant vector has unit length (0.8165² + 0.5774² ≈ 1).
        /// CalculateDimPoint picks one of these fields and then matches it with == to choose the
        /// justification, so the nine values must stay distinct and unchanged.
        /// </summary>
        private Vector3D VecNull = new Vector3D();
        private Vector3D VecPosX = new Vector3D(1, 0, 0);
        private Vector3D VecQuad1 = new Vector3D(0.8164965809277259, 0.5773502691896258, 0);
        private Vector3D VecPosY = new Vector3D(0, 1, 0);
        private Vector3D VecQuad2 = new Vector3D(-0.8164965809277259, 0.5773502691896258, 0);
        private Vector3D VecNegX = new Vector3D(-1, 0, 0);
        private Vector3D VecQuad3 = new Vector3D(-0.8164965809277259, -0.5773502691896258, 0);
        private Vector3D VecNegY = new Vector3D(0, -1, 0);
        private Vector3D VecQuad4 = new Vector3D(0.8164965809277259, -0.5773502691896258, 0);
        /// <summary>
        /// Calculates the leg's name location. The paramater DimPoint of a component is created by offsetting the 
        /// leg's midpoint either at 90 degrees or 45 degrees from the adjacent leg.
        /// </summary>
        /// <param name="Comp"> Leg under consideration </param>
        /// <param name="ThisDirection"> enumerated direction to which Comp's index leg points  </param>
        /// <param name="AdjDirection"> enumerated direction to Comp's Direction from neighboring leg.</param>
        /// <remarks></remarks>
        private void CalculateDimPoint(ref ShapeComponent Comp, AdjacentLegDirection ThisDirection, AdjacentLegDirection AdjDirection)
        {
            // Picks an offset direction for the label from the component type, its own and its
            // neighbour's direction, and the quadrant of the label point. It then sets the text
            // justification to suit and moves the label by that direction times Offset, which is 2
            // unless a case sets 4 or 8. A zero direction leaves both the label and the
            // justification unchanged.
            int Offset = 0;
            int Quad = 0;
            Vector3D DirectionVector = new Vector3D(0, 0, 0);
            Graphics.Point DimPoint = null;

            Offset = 2;
            DimPoint = Comp.Coords.GetDim();

            // The quadrant of the label point, which starts at the leg's midpoint, decides which
            // side of the leg the label goes.
            Quad = GetQuadrant(DimPoint.X, DimPoint.Y, DimPoint.Z);

            var Switch_1 = Comp.ElemType;

            switch (Switch_1)
            {
                // Straight and slope legs are offset at right angles to themselves. Example: a leg
                // along +X in quadrant 3 gets VecPosY with justification B and C and moves 2 up;
                // in quadrant 1 it would move 2 down.
                case string KeyS when KeyS == ShapeModes.Straight:

                case string Key when Key == ShapeModes.Slope:

                case string Key1 when Key1 == ShapeModes.FreeFormSlope:
                    var Switch_2 = ThisDirection;
                    switch (Switch_2)
                    {
                        case AdjacentLegDirection.FlatPosX:
                        case AdjacentLegDirection.FlatNegX:
                            {
                                switch (Quad)
                                {
                                    case 1:
                                    case 2:
                                        {
                                            DirectionVector = VecNegY;
                                            break;
                                        }

                                    case 3:
                                    case 4:
                                        {
                                            DirectionVector = VecPosY;
                                            break;
                                        }
                                }

                                break;
                            }

                        case AdjacentLegDirection.FlatQuad1:
                        case AdjacentLegDirection.FlatQuad3:
                            {
                                switch (Quad)
                                {
                                    case 2:
                                    case 3:
                                        {
                                            DirectionVector = VecQuad4;
                                            break;
                                        }

                                    case 1:
                                    case 4:
                                        {
                                            DirectionVector = VecQuad2;
                                            break;
                                        }
                                }

                                break;
                            }

                        // Legs running along Y get the larger offset 4, moving left in quadrants 1
                        // and 4 and right in quadrants 2 and 3.
                        case AdjacentLegDirection.FlatPosY:
                        case AdjacentLegDirection.FlatNegY:
                            {
                                Offset = 4;
                                switch (Quad)
                                {
                                    case 1:
                                    case 4:
                                        {
                                            DirectionVector = VecNegX;
                                            break;
                                        }

                                    case 2:
                                    case 3:
                                        {
                                            DirectionVector = VecPosX;
                                            break;
                                        }
                                }

                                break;
                            }

                        case AdjacentLegDirection.FlatQuad2:
                        case AdjacentLegDirection.FlatQuad4:
                            {
                                switch (Quad)
                                {
                                    case 1:
                                    case 4:
                                        {
                                            DirectionVector = VecQuad3;
                                            break;
                                        }

                                    case 2:
                                    case 3:
                                        {
                                            DirectionVector = VecQuad1;
                                            break;
                                        }
                                }

                                break;
                            }
                    }

                    break;

                // A 90 degree hook's label moves along the neighbour's direction, by 4 when the
                // neighbour runs along X and by 2 otherwise.
                case string Key2 when Key2 == ShapeModes.Hook90:
                    DirectionVector = GetVectorFromDirection(AdjDirection);

                    if (AdjDirection == AdjacentLegDirection.FlatPosX || AdjDirection == AdjacentLegDirection.FlatNegX)
                    {
                        Offset = 4;
                    }

                    break;

                case string Key3 when Key3 == ShapeModes.Hook135:
                    // A 135 degree hook's label moves along the neighbour's direction or a
                    // neighbouring quadrant direction, depending on the hook's own direction.
                    // Example: a neighbour along +X and a hook along +Y give VecQuad1, while any
                    // other hook direction gives VecQuad4.
                    var Switch_3 = AdjDirection;
                    switch (Switch_3)
                    {
                        case AdjacentLegDirection.FlatPosX:
                            {
                                if (ThisDirection == AdjacentLegDirection.FlatPosY)
                                {
                                    DirectionVector = VecQuad1;
                                }
                                else
                                {
                                    DirectionVector = VecQuad4;
                                }

                                break;
                            }

                        case AdjacentLegDirection.FlatQuad1:
                            {
                                if (ThisDirection == AdjacentLegDirection.FlatQuad2)
                                {
                                    DirectionVector = VecPosY;
                                }
                                else
                                {
                                    DirectionVector = VecPosX;
                                }

                                break;
                            }

                        case AdjacentLegDirection.FlatPosY:
                            {
                                if (ThisDirection == AdjacentLegDirection.FlatNegX)
                                {
                                    DirectionVector = VecQuad2;
                                }
                                else
                                {
                                    DirectionVector = VecQuad1;
                                }

                                break;
                            }

                        case AdjacentLegDirection.FlatQuad2:
                            {
                                if (ThisDirection == AdjacentLegDirection.FlatQuad3)
                                {
                                    DirectionVector = VecNegX;
                                }
                                else
                                {
                                    DirectionVector = VecPosY;
                                }

                                break;
                            }

                        case AdjacentLegDirection.FlatNegX:
                            {
                                if (ThisDirection == AdjacentLegDirection.FlatNegY)
                                {
                                    DirectionVector = VecQuad3;
                                }
                                else
                                {
                                    DirectionVector = VecQuad2;
                                }

                                break;
                            }

                        case AdjacentLegDirection.FlatQuad3:
                            {
                                if (ThisDirection == AdjacentLegDirection.FlatQuad4)
                                {
                                    DirectionVector = VecNegY;
                                }
                                else
                                {
                                    DirectionVector = VecNegX;
                                }

                                break;
                            }

                        case AdjacentLegDirection.FlatNegY:
                            {
                                if (ThisDirection == AdjacentLegDirection.FlatPosX)
                                {
                                    DirectionVector = VecQuad4;
                                }
                                else
                                {
                                    DirectionVector = VecQuad3;
                                }

                                break;
                            }

                        case AdjacentLegDirection.FlatQuad4:
                            {
                                if (ThisDirection == AdjacentLegDirection.FlatQuad1)
                                {
                                    DirectionVector = VecPosX;
                                }
                                else
                                {
                                    DirectionVector = VecNegY;
                                }

                                break;
                            }
                    }

                    break;

                // For a 180 degree hook with a neighbour along X, the label goes up when the hook
                // points +Y and down otherwise. A neighbour along +Y always gives up, and one
                // along -Y always gives down.
                case string Key4 when Key4 == ShapeModes.Hook180:
                    var Switch_4 = AdjDirection;

                    switch (Switch_4)
                    {
                        case AdjacentLegDirection.FlatPosX:
                        case AdjacentLegDirection.FlatNegX:
                            {
                                if (ThisDirection == AdjacentLegDirection.FlatPosY)
                                {
                                    DirectionVector = VecPosY;
                                }
                                else
                                {
                                    DirectionVector = VecNegY;
                                }

                                break;
                            }

                        case AdjacentLegDirection.FlatQuad1:
                            {
                                if (ThisDirection == AdjacentLegDirection.FlatQuad2)
                                {
                                    DirectionVector = VecQuad2;
                                }
                                else
                                {
                                    DirectionVector = VecQuad4;
                                }

                                break;
                            }

                        case AdjacentLegDirection.FlatPosY:
                            {
                                DirectionVector = VecPosY;

                                break;
                            }

                        case AdjacentLegDirection.FlatQuad2:
                            {
                                if (ThisDirection == AdjacentLegDirection.FlatQuad3)
                                {
                                    DirectionVector = VecQuad3;
                                }
                                else
                                {
                                    DirectionVector = VecQuad1;
                                }

                                break;
                            }

                        case AdjacentLegDirection.FlatQuad3:
                            {
                                if (ThisDirection == AdjacentLegDirection.FlatQuad4)
                                {
                                    DirectionVector = VecQuad4;
                                }
                                else
                                {
                                    DirectionVector = VecQuad2;
                                }

                                break;
                            }

                        case AdjacentLegDirection.FlatNegY:
                            {
                                DirectionVector = VecNegY;

                                break;
                            }

                        case AdjacentLegDirection.FlatQuad4:
                            {
                                if (ThisDirection == AdjacentLegDirection.FlatQuad1)
                                {
                                    DirectionVector = VecQuad1;
                                }
                                else
                                {
                                    DirectionVector = VecQuad3;
                                }

                                break;
                            }
                    }

                    break;

                // The witness choices are the exact opposites of the straight-leg choices for the
                // same direction and quadrant, so witness labels sit on the far side of their
                // line; witnesses running along Y move by 8.
                case string Key5 when Key5 == ShapeModes.Witness:
                    var Switch_5 = ThisDirection;

                    switch (Switch_5)
                    {
                        case AdjacentLegDirection.FlatPosX:
                        case AdjacentLegDirection.FlatNegX:
                            {
                                switch (Quad)
                                {
                                    case 1:
                                    case 2:
                                        {
                                            DirectionVector = VecPosY;
                                            break;
                                        }

                                    case 3:
                                    case 4:
                                        {
                                            DirectionVector = VecNegY;
                                            break;
                                        }
                                }

                                break;
                            }

                        case AdjacentLegDirection.FlatQuad1:
                        case AdjacentLegDirection.FlatQuad3:
                            {
                                switch (Quad)
                                {
                                    case 2:
                                    case 3:
                                        {
                                            DirectionVector = VecQuad2;
                                            break;
                                        }

                                    case 1:
                                    case 4:
                                        {
                                            DirectionVector = VecQuad4;
                                            break;
                                        }
                                }

                                break;
                            }

                        case AdjacentLegDirection.FlatPosY:
                        case AdjacentLegDirection.FlatNegY:
                            {
                                Offset = 8;
                                switch (Quad)
                                {
                                    case 1:
                                    case 4:
                                        {
                                            DirectionVector = VecPosX;
                                            break;
                                        }

                                    case 2:
                                    case 3:
                                        {
                                            DirectionVector = VecNegX;
                                            break;
                                        }
                                }

                                break;
                            }

                        case AdjacentLegDirection.FlatQuad2:
                        case AdjacentLegDirection.FlatQuad4:
                            {
                                switch (Quad)
                                {
                                    case 1:
                                    case 4:
                                        {
                                            DirectionVector = VecQuad1;
                                            break;
                                        }

                                    case 2:
                                    case 3:
                                        {
                                            DirectionVector = VecQuad3;
                                            break;
                                        }
                                }

                                break;
                            }
                    }

                    break;
                // Radius legs and any other type keep the zero direction, so their label stays at
                // the chord midpoint with centre/middle justification.
                case string Key6 when Key6 == ShapeModes.Radius:
                    break;

                default:


                    break;
            }

            // Justification follows the direction so the text grows away from the leg. Example:
            // moving right gives left-aligned text, and moving up gives bottom-aligned text.
            var Switch_6 = DirectionVector;

            if (Switch_6 == VecPosX)
            {
                Comp.DimJustifyVert = "M";
                Comp.DimJustifyHorz = "L";
            }
            else if (Switch_6 == VecQuad1)
            {
                Comp.DimJustifyVert = "B";
                Comp.DimJustifyHorz = "L";
            }
            else if (Switch_6 == VecPosY)
            {
                Comp.DimJustifyVert = "B";
                Comp.DimJustifyHorz = "C";
            }
            else if (Switch_6 == VecQuad2)
            {
                Comp.DimJustifyVert = "B";
                Comp.DimJustifyHorz = "R";
            }
            else if (Switch_6 == VecNegX)
            {
                Comp.DimJustifyVert = "M";
                Comp.DimJustifyHorz = "R";
            }
            else if (Switch_6 == VecQuad3)
            {
                Comp.DimJustifyVert = "T";
                Comp.DimJustifyHorz = "R";
            }
            else if (Switch_6 == VecNegY)
            {
                Comp.DimJustifyVert = "T";
                Comp.DimJustifyHorz = "C";
            }
            else if (Switch_6 == VecQuad4)
            {
                Comp.DimJustifyVert = "T";
                Comp.DimJustifyHorz = "L";
            }

            // Example: VecNegY with Offset 2 lowers the label point by 2, while the zero vector
            // leaves it in place.
            DirectionVector = Vector3D.Multiply(DirectionVector, (double)Offset);
            DimPoint.X += DirectionVector.X;
            DimPoint.Y += DirectionVector.Y;
            DimPoint.Z += DirectionVector.Z;
        }

        /// <summary>
        /// Goes through legs and finds their label locations.
        /// </summary>
        /// <param name="HeavyShape"></param>
        /// <remarks></remarks>
        private void CalculateLegNameLocation(ref Shape HeavyShape)
        {
            // Walks every component, legs first and then witnesses because ToHeavyShape appends
            // those last. Each component is paired with the next one for index 0 and the previous
            // one otherwise. A witness's neighbour is therefore whatever precedes it in the list,
            // and a single-component shape has no neighbour.
            int Idx = 0;
            ShapeComponent HeavyComp = null;
            ShapeComponent AdjacentComp = null;
            Vector3D FirstVec = new Vector3D(0, 0, 0);
            Vector3D SecondVec = new Vector3D(0, 0, 0);
            AdjacentComp = null;
            AdjacentLegDirection ThisDirection = AdjacentLegDirection.Uninitialized;
            AdjacentLegDirection AdjDirection = AdjacentLegDirection.Uninitialized;

            int with1 = checked(HeavyShape.Components.Count() - 1);

            for (Idx = 0; Idx <= with1; Idx++)
            {
                AdjacentComp = null;

                // We need either the leg that preceeds HeavyComp, or that which follows it.
                if (HeavyShape.Components.Count() > 1)
                {
                    int switchExpr = Idx;
                    switch (switchExpr)
                    {
                        case 0: // Choose leg to right (as viewed from separated 2D perspective), e.g., "B"
                            AdjacentComp = HeavyShape.Components[checked(Idx + 1)];
                            break;
                        default: // Choose leg to left, e.g "B" or "C"
                            AdjacentComp = HeavyShape.Components[checked(Idx - 1)];
                            break;

                    }
                }

                // Determine relationship of AdjComp to HeavyComps
                ThisDirection = AdjacentLegDirection.Uninitialized;
                AdjDirection = AdjacentLegDirection.Uninitialized;

                HeavyComp = HeavyShape.Components[Idx];

                // GetDimPointAndDirection must set the label point before CalculateDimPoint reads
                // its quadrant and offsets it.
                GetDimPointAndDirection(ref HeavyComp, ref AdjacentComp, Idx, ref ThisDirection, ref AdjDirection);
                CalculateDimPoint(ref HeavyComp, ThisDirection, AdjDirection);

            }
        }

        /// <summary>
        /// Applies the same matrix to every item through SimpleComp.Transform; the collection's
        /// scalar settings are not changed.
        /// </summary>
        public void Transform(ref Matrix3D Mat)
        {
            foreach (SimpleComp SC in this)
            {
                SC.Transform(ref Mat);
            }
        }

        public void ClearSubstLegNames()
        {
            // Resets each item to NotEqual with no substitute name, clearing leg-equality data
            // from an earlier comparison.
            foreach (SimpleComp item in this)
            {
                item.LegEqualityType = LegEquality.NotEqual;
                item.SubstLegName = string.Empty;
            }
        }

        /// <summary>
        /// Swaps start and endpoints if necessary so that the shape reads in a sequential path from start to end.
        /// </summary>
        /// <remarks></remarks>
        public void SwapElementEndpoints()
        {
            // Reorients items so each one ends where the next begins. For each adjacent pair it
            // finds which end of the item touches the next item. If that is the item's start,
            // start and end are swapped, and for 135 and 180 degree hooks the new start is then
            // taken from the centre point. Needs at least two items.
            SimpleComp Comp = null;
            SimpleComp AdjComp = null;
            ShapeData.ShapeDataPoint StartPt = new ShapeData.ShapeDataPoint();
            int i = 0;

            Comp = null;
            AdjComp = null;

            // Check for each intermediate link
            for (i = 0; i <= Count - 2; i++)
            {
                Comp = this[i];
                AdjComp = this[i + 1];

                // The non-short-circuit | tests both ends of the neighbour. If neither end of Comp
                // touches it, StartPt keeps the previous pair's value (or its initial value), and
                // the swap test below uses that value.
                if (Comp.StartPt.IsEqual(AdjComp.StartPt) | Comp.StartPt.IsEqual(AdjComp.EndPt))
                {
                    StartPt.Copy(Comp.StartPt);
                }
                else if (Comp.EndPt.IsEqual(AdjComp.StartPt) | Comp.EndPt.IsEqual(AdjComp.EndPt))
                {
                    StartPt.Copy(Comp.EndPt);
                }

                // Example: A (0,0)-(10,0) followed by B (0,0)-(0,10). A's start touches B, so A
                // becomes (10,0)-(0,0). The last-item check then finds B's start at the shared
                // point and leaves B alone, giving the path (10,0), (0,0), (0,10).
                if (Comp.StartPt.IsEqual(StartPt))
                {
                    Comp.StartPt.Copy(Comp.EndPt);
                    Comp.EndPt.Copy(StartPt);
                    var Switch_1 = Comp.ElemType;

                    switch (Switch_1)
                    {
                        case string Key when Key == ShapeModes.Hook135:
                            Comp.StartPt.Copy(Comp.CenterPt);
                            break;

                        case string Key1 when Key1 == ShapeModes.Hook180:
                            Comp.StartPt.Copy(Comp.CenterPt);
                            break;

                        default:

                            break;
                    }
                }
            }

            // Check the end
            Comp = this[checked(Count - 1)];
            // The last item is checked the other way round: its shared point must be its start, so
            // it is swapped when its end touches the previous item.
            AdjComp = this[checked(Count - 2)];

            if (Comp.StartPt.IsEqual(AdjComp.StartPt) | Comp.StartPt.IsEqual(AdjComp.EndPt))
            {
                StartPt.Copy(Comp.StartPt);
            }
            else if (Comp.EndPt.IsEqual(AdjComp.StartPt) | Comp.EndPt.IsEqual(AdjComp.EndPt))
            {
                StartPt.Copy(Comp.EndPt);
            }

            if (Comp.EndPt.IsEqual(StartPt))
            {
                Comp.EndPt.Copy(Comp.StartPt);
                Comp.StartPt.Copy(StartPt);
            }

            // For 135 and 180 degree hooks the last item's end is replaced by its centre point,
            // whether or not it was swapped.
            var Switch_2 = Comp.ElemType;

            switch (Switch_2)
            {
                case string Key when Key == ShapeModes.Hook135:
                    Comp.EndPt.Copy(Comp.CenterPt);
                    break;

                case string Key1 when Key1 == ShapeModes.Hook180:
                    Comp.EndPt.Copy(Comp.CenterPt);
                    break;

                default:

                    break;
            }
        }

        /// <summary>
        /// Compares z-coordinates of all points in the collection to zero.  If any of these don't match we have a 2 plane shape
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public void Set2PlaneFlag()
        {

            // Checks the start, end, centre, second start and second end of every item with
            // CoordsEqual on "Z" against (0,0,0), with tolerance 0.035. The first point that fails
            // sets Is2Plane and ends the search, and an empty collection leaves the flag false.
            ShapeData.ShapeDataPoint Point = new ShapeData.ShapeDataPoint(0, 0, 0);

            Is2Plane = false;
            foreach (SimpleComp Comp in this)
            {

                if (!Point.CoordsEqual(Comp.StartPt, "Z", 0.035))
                {
                    Is2Plane = true;
                    break;
                }

                if (!Point.CoordsEqual(Comp.EndPt, "Z", 0.035))
                {
                    Is2Plane = true;
                    break;
                }

                if (!Point.CoordsEqual(Comp.CenterPt, "Z", 0.035))
                {
                    Is2Plane = true;
                    break;
                }

                if (!Point.CoordsEqual(Comp.StartPt2, "Z", 0.035))
                {
                    Is2Plane = true;
                    break;
                }

                if (!Point.CoordsEqual(Comp.EndPt2, "Z", 0.035))
                {
                    Is2Plane = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the vector between the two points adjacent to the specified leg in the TraverseDirection Indicated
        /// </summary>
        /// <param name="SpecifiedLeg"></param>
        /// <param name="Direction"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public Vector3D GetAdjacentVector(int SpecifiedLeg, TraverseDirection Direction)
        {
            // Returns the vector from a point of the specified leg to the matching point of a
            // neighbour. Forward from leg 0 uses end points with the next leg, and other forward
            // cases use start points with the previous leg. Backward from the last leg uses start
            // points with the previous leg, and other backward cases use end points with the next
            // leg. Needs at least two items.
            SimpleComp Comp = null;
            SimpleComp AdjComp = null;
            ShapeData.ShapeDataPoint Pt1 = new ShapeData.ShapeDataPoint();
            ShapeData.ShapeDataPoint Pt2 = new ShapeData.ShapeDataPoint();

            Comp = null;
            AdjComp = null;

            Comp = this[SpecifiedLeg];


            if (SpecifiedLeg == 0 & Direction == TraverseDirection.Forward)
            {
                AdjComp = this[SpecifiedLeg + 1];
                Pt1.Copy(Comp.EndPt);
                Pt2.Copy(AdjComp.EndPt);
            }
            else if (Direction == TraverseDirection.Forward)
            {
                AdjComp = this[SpecifiedLeg - 1];
                Pt1.Copy(Comp.StartPt);
                Pt2.Copy(AdjComp.StartPt);
            }
            else if (SpecifiedLeg == checked(Count - 1) & Direction == TraverseDirection.Backward)
            {
                AdjComp = this[SpecifiedLeg - 1];
                Pt1.Copy(Comp.StartPt);
                Pt2.Copy(AdjComp.StartPt);
            }
            else if (Direction == TraverseDirection.Backward)
            {
                AdjComp = this[SpecifiedLeg + 1];
                Pt1.Copy(Comp.EndPt);
                Pt2.Copy(AdjComp.EndPt);
            }

            // The result is Pt2 - Pt1, pointing from the specified leg's point to the neighbour's.
            Vector3D VecFirst = new Vector3D(Pt2.X, Pt2.Y, Pt2.Z);
            Vector3D VecSecond = new Vector3D(Pt1.X, Pt1.Y, Pt1.Z);



            return Vector3D.Subtract(VecFirst, VecSecond);
        }

        /// <summary>
        /// Returns the collection index of the first leg that is not a soft (Closed)/(Open)/(Closed-Open) hook.
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public int FindFirstRealLeg()
        {
            // Prefers the first Straight or Slope item, comparing trimmed type codes. Failing that
            // it takes the first item that is not a hook type, and failing both it returns 0,
            // which is also the result for an empty collection.
            SimpleComp Comp = null;
            int I = 0;

            Comp = null;

            for (I = 0; I <= checked(Count - 1); I++)
            {
                Comp = this[I];
                if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(Comp.ElemType.Trim(), ShapeModes.Straight, false) == 0 | Microsoft.VisualBasic.CompilerServices.Operators.CompareString(Comp.ElemType.Trim(), ShapeModes.Slope, false) == 0)
                {
                    return I;
                }
            }

            for (I = 0; I <= checked(Count - 1); I++)
            {
                Comp = this[I];
                if (!ShapeModes.IsHookType(Comp.ElemType.Trim()))
                {
                    return I;
                }
            }

            // Nothing except hooks...the user better know what they're doing
            return 0;
        }

        /// <summary>
        /// This returns the distinct leg directions of the shape, and the number of legs parallel to each direction.
        /// In a 3D scene, these directions are nearly-parallel to one of the six face normal vectors of the bounding box.
        /// Where applicable, the single dimensional array XRefArr returns the index of each leg's direction.
        /// </summary>
        /// <param name="CompareType"></param>
        /// <param name="VecArr"></param>
        /// <param name="CountArr"></param>
        /// <param name="XRefArr"></param>
        /// <remarks></remarks>

        public void GetOrientations(DirectionCompareType CompareType, ref Vector3D[] VecArr, ref int[] CountArr, ref int[] XRefArr)
        {
            // Groups the legs by direction. Each leg vector is compared with the groups found so
            // far using CompareDirection and counted in the first match, or it starts a new group
            // holding that raw, unnormalized vector. CountArr and XRefArr are filled only when the
            // caller passes non-null arrays, and both are rebuilt rather than added to.
            int Index = 0, CodeIdx = 0; ;
            SimpleComp Comp = null;
            Point3D TmpStart = new Point3D(), TmpEnd = new Point3D();
            int StraightIndex = 0;
            int SlopeIndex = 0;
            int FirstSlopeIndex = 0;

            Comp = null;

            Index = 0;
            StraightIndex = -1;
            SlopeIndex = -1;
            FirstSlopeIndex = -1;

            VecArr = null;
            VecArr = new Vector3D[0];

            if (CountArr != null)
            {
                CountArr = null;
                CountArr = new int[0];
            }

            if (XRefArr != null)
            {
                XRefArr = null;
                // XRefArr gets one entry per item; entries for hooks and zero-length legs keep 0,
                // which is also the index of the first group.
                XRefArr = new int[checked(Count - 1 + 1)];
            }

            Vector3D LegVec = default;

            for (int I = 0; I <= checked(Count - 1); I++)
            {
                LegVec.X = 0;
                LegVec.Y = 0;
                LegVec.Z = 0;

                // These checks run in reverse order within one pass, so each index is set on a
                // later non-hook item: StraightIndex is the first non-hook item, SlopeIndex the
                // second and FirstSlopeIndex the third. Example: hook, A, B, C give 1, 2 and 3.
                if (FirstSlopeIndex < 0 && SlopeIndex >= 0 && !ShapeModes.IsHookType(this[I].ElemType))
                {
                    FirstSlopeIndex = I;
                }

                if (SlopeIndex < 0 && StraightIndex >= 0 && !ShapeModes.IsHookType(this[I].ElemType))
                {
                    SlopeIndex = I;
                }

                if (StraightIndex < 0 && !ShapeModes.IsHookType(this[I].ElemType))
                {
                    StraightIndex = I;
                }

                Comp = this[I];
                // A T3 leg uses the vector from its centre to its start. Hooks get a zero vector,
                // because TmpEnd is copied from TmpStart, so they join no group.
                if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(Comp.ElemType, ShapeModes.T3, false) == 0)
                {
                    Comp.CenterPt.CopyTo(ref TmpStart);
                    Comp.StartPt.CopyTo(ref TmpEnd);
                }
                else if (!ShapeModes.IsHookType(Comp.ElemType))
                {
                    Comp.StartPt.CopyTo(ref TmpStart);
                    Comp.EndPt.CopyTo(ref TmpEnd);
                }
                else
                {
                    TmpEnd = TmpStart;
                }
                LegVec = TmpEnd - TmpStart;

                // Zero-length vectors are skipped because they have no direction to compare.
                if (LegVec.Length > 0)
                {
                    // Nativley catesian vector directions must also be considered with this comparison:
                    Index = -1;
                    for (CodeIdx = Information.LBound(VecArr, 1); CodeIdx <= Information.UBound(VecArr, 1); CodeIdx++)
                    {
                        if (CompareDirection(LegVec, VecArr[CodeIdx], CompareType))
                        {
                            Index = CodeIdx;
                            if (CountArr != null)
                            {
                                CountArr[Index] += 1;
                            }

                            if (XRefArr != null)
                            {
                                XRefArr[I] = Index;
                            }

                            break;
                        }
                    }

                    if (Index < 0)
                    {
                        // Start a new count
                        Index = Information.UBound(VecArr, 1) + 1;
                        VecArr = (Vector3D[])Utils.CopyArray(VecArr, new Vector3D[Index + 1]);
                        VecArr[Index] = LegVec;

                        if (CountArr != null)
                        {
                            CountArr = (int[])Utils.CopyArray(CountArr, new int[Index + 1]);
                            CountArr[Index] = 1;
                        }

                        if (XRefArr != null)
                        {
                            XRefArr[I] = Index;
                        }
                    }
                }
            }

            // One more vector, from the second non-hook item's start to the third one's end, is
            // counted as if it were a leg, without an XRefArr entry. Example: with legs A, B, C
            // after a hook, it spans B's start to C's end.
            if (SlopeIndex >= 0 && FirstSlopeIndex >= 0)
            {
                Comp = this[SlopeIndex];
                SimpleComp SlopeEndComp = this[FirstSlopeIndex];
                Comp.StartPt.CopyTo(ref TmpStart);
                SlopeEndComp.EndPt.CopyTo(ref TmpEnd);
                LegVec = TmpEnd - TmpStart;

                if (LegVec.Length > 0)
                {
                    // Nativley catesian vector directions must also be considered with this comparison:
                    Index = -1;
                    for (CodeIdx = Information.LBound(VecArr, 1); CodeIdx <= Information.UBound(VecArr, 1); CodeIdx++)
                    {
                        if (CompareDirection(LegVec, VecArr[CodeIdx], CompareType))
                        {
                            Index = CodeIdx;
                            if (CountArr != null)
                            {
                                CountArr[Index] += 1;
                            }

                            break;
                        }
                    }

                    if (Index < 0)
                    {
                        // Start a new count
                        Index = Information.UBound(VecArr, 1) + 1;
                        VecArr = (Vector3D[])Utils.CopyArray(VecArr, new Vector3D[Index + 1]);
                        VecArr[Index] = LegVec;

                        if (CountArr != null)
                        {
                            CountArr = (int[])Utils.CopyArray(CountArr, new int[Index + 1]);
                            CountArr[Index] = 1;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns an array of single dimension integer values that represents the different leg lengths (in mm) as index values into a list that has been arranged by increasing lengths.
        /// Also returns the index into this list associated with each index of the shape
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public int[] CalculateOrdinals()
        {
            // Ranks each item's length among the distinct lengths in ascending order. Lengths are
            // ComputeLength() times 10 rounded to an int, so lengths that round to the same tenth
            // share a rank. Dims starts as [0], so rank 0 always belongs to length 0. Example:
            // 25.0, 10.0, 25.0 give 250, 100, 250, sorted [0,100,250], so Ords is [2,1,2].
            SimpleComp Comp = null;
            int Idx = 0, Ln = 0;
            int[] Dims = null;
            Comp = null;

            Idx = 0;
            Ln = 0;

            int[] Ords = null;
            Ords = new int[checked(Count - 1 + 1)];

            try
            {
                Dims = null;
                Dims = new int[1];
                foreach (SimpleComp CompLoopVariable in this)
                {
                    Comp = CompLoopVariable;
                    Ln = checked((int)Math.Round(Math.Round(Comp.ComputeLength() * 10)));
                    if (!Dims.Contains(Ln))
                    {
                        Idx = checked(Information.UBound(Dims, 1) + 1);
                        Dims = (int[])Utils.CopyArray(Dims, new int[Idx + 1]);
                        Dims[Idx] = Ln;
                    }
                }

                Array.Sort(Dims);
                for (Idx = 0; Idx <= checked(Count - 1); Idx++)
                {
                    Comp = this[Idx];
                    Ln = checked((int)Math.Round(Math.Round(Comp.ComputeLength() * 10)));
                    // Array.IndexOf on the sorted distinct lengths gives the rank. An exception
                    // anywhere in the try block leaves Ords with whatever was filled so far, with
                    // zeros elsewhere.
                    Ords[Idx] = Array.IndexOf(Dims, Ln);
                }
            }
            catch (Exception ex)
            {
                
            }

            return Ords;
        }
        /// <summary>
        /// Moves the shared end points of adjoining straight, slope and hook legs that do not meet
        /// to the intersection of the two legs.
        /// </summary>
        /// <remarks></remarks>
        public void FilletCorners()
        {
            // Handles adjacent pairs whose types are both straight, slope, or 90, 135 or 180
            // degree hooks, and whose ends do not meet. The first item's end and the next item's
            // start both move to the point where their lines cross. Only Comp's end is compared
            // with AdjComp's start.
            int I = 0;
            Point3D IntPt = new Point3D();
            SimpleComp Comp = null;
            SimpleComp AdjComp = null;
            string HookChars = string.Empty;
            string FirstChar = string.Empty;
            string SecondChar = string.Empty;

            Comp = null;
            AdjComp = null;
            FirstChar = string.Empty;
            SecondChar = string.Empty;
            HookChars = string.Empty;

            IntPt = new Point3D();

            // The codes are joined as |a|b|c|, so searching for |code| matches whole codes only
            // and not one code inside another.
            HookChars = "|";
            HookChars = HookChars + ShapeModes.Straight + "|";
            HookChars = HookChars + ShapeModes.Slope + "|";
            HookChars = HookChars + ShapeModes.Hook90 + "|";
            HookChars = HookChars + ShapeModes.Hook135 + "|";
            HookChars = HookChars + ShapeModes.Hook180 + "|";

            for (I = 0; I <= checked(Count - 2); I++)
            {
                Comp = this[I];
                FirstChar = "|" + Comp.ElemType + "|";
                AdjComp = this[I + 1];
                SecondChar = "|" + AdjComp.ElemType + "|";
                if (Strings.InStr(HookChars, FirstChar, CompareMethod.Binary) > 0 && Strings.InStr(HookChars, SecondChar, CompareMethod.Binary) > 0)
                {
                    if (!Comp.EndPt.IsEqual(AdjComp.StartPt))
                    {
                        // Example: (0,0)-(4,0) followed by (5,1)-(5,5) cross at (5,0), so both
                        // points move there; parallel or non-coplanar pairs are left as they are.
                        if (FindIntersection(Comp.StartPt, Comp.EndPt, AdjComp.StartPt, AdjComp.EndPt, ref IntPt))
                        {
                            Comp.EndPt.Copy(IntPt);
                            AdjComp.StartPt.Copy(IntPt);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scales the shape down to fit the shape manager and/or centers it on the origin.
        /// </summary>
        /// <param name="Scale"></param>
        /// <param name="Center"></param>
        /// <remarks></remarks>
        public void ScaleToFitShapeManager(bool Scale, bool Center)
        {
            // Optionally scales every item so the largest extent of the bounding box is 300 units.
            // It then optionally translates the items so the box is centred on the origin, using a
            // fresh box measured after any scaling.
            SimpleComp SimpleComp = null;
            double Scl;

            var AngleMode = true;
            int xMax = 300;
            int yMax = 300;
            int zMax = 300;

                {
                    Graphics.Bounds Bounds = default;
                    double ScaleX, MaxX, ScaleY, MaxY, ScaleZ, MaxZ;
                    int lenX = 0;
                    int lenY = 0;
                    int lenZ = 0;
                    ScaleX = 0;
                    ScaleY = 0;
                    ScaleZ = 0;
                    MaxX = 10000;
                    MaxY = 10000;
                    MaxZ = 10000;

                    if (Scale)
                    {
                        // The shape will be scaled down if it's too big
                        Bounds.minX = 0;
                        // Bounds start as a zero box, so the box measured by CheckBounds always
                        // includes the origin; the bounds fields are whole numbers.
                        Bounds.maxX = 0;
                        Bounds.minY = 0;
                        Bounds.maxY = 0;
                        Bounds.minZ = 0;
                        Bounds.maxZ = 0;

                        AngleMode = true;
                        foreach (SimpleComp SimpleComp_1 in this)
                        {
                            SimpleComp = SimpleComp_1;
                            SimpleComp.CheckBounds(ref Bounds);
                        }

                        // Each axis factor is 300 divided by the extent; zero extents are skipped
                        // and the smallest factor wins, so proportions are kept. The factor also
                        // applies when above 1, so small shapes are enlarged. Example: extents
                        // 600, 150 and 0 give 0.5, 2 and none, so Scl is 0.5.
                        lenX = Math.Abs(Bounds.maxX - Bounds.minX);
                        lenY = Math.Abs(Bounds.maxY - Bounds.minY);
                        lenZ = Math.Abs(Bounds.maxZ - Bounds.minZ);

                        if (lenY != 0)
                        {
                            ScaleY = (double)yMax / lenY;
                        }

                        if (lenX != 0)
                        {
                            ScaleX = (double)xMax / (double)lenX;
                        }

                        if (lenZ != 0)
                        {
                            ScaleZ = (double)zMax / lenZ;
                        }

                        // Starts at 10000, which any real factor replaces; if every extent is 0,
                        // the factor stays 10000.
                        Scl = 10000;
                        if (ScaleY != 0 && ScaleY < Scl)
                        {
                            Scl = ScaleY;
                        }

                        if (ScaleX != 0 && ScaleX < Scl)
                        {
                            Scl = ScaleX;
                        }

                        if (ScaleZ != 0 && ScaleZ < Scl)
                        {
                            Scl = ScaleZ;
                        }

                        AngleMode = true;
                        foreach (SimpleComp SimpleComp_2 in this)
                        {
                            SimpleComp = SimpleComp_2;
                            SimpleComp.ScaleAllPoints(Scl);
                        }
                    }

                    if (Center)
                    {
                        Bounds.minX = 0;
                        Bounds.maxX = 0;
                        Bounds.minY = 0;
                        Bounds.maxY = 0;
                        Bounds.minZ = 0;
                        Bounds.maxZ = 0;

                        AngleMode = true;
                        foreach (SimpleComp SimpleComp_3 in this)
                        {
                            SimpleComp = SimpleComp_3;
                            SimpleComp.CheckBounds(ref Bounds);
                        }

                        // Each offset is minus the rounded box centre, using round-half-to-even.
                        // Example: X from 0 to 300 gives -150.
                        var midPosX = checked(0 - (int)Math.Round((Bounds.minX + Bounds.maxX) / 2d));
                        var midPosY = checked(0 - (int)Math.Round((Bounds.minY + Bounds.maxY) / 2d));
                        var midPosZ = checked(0 - (int)Math.Round((Bounds.minZ + Bounds.maxZ) / 2d));

                        AngleMode = true;
                        foreach (SimpleComp SimpleComp_4 in this)
                        {
                            SimpleComp = SimpleComp_4;
                            SimpleComp.TranslateAllPoints(midPosX, midPosY, midPosZ);
                        }
                    }
                }
        }


        /// <summary>
        /// Determines the sweep direction (clockwise or counterclockwise) of radius legs
        /// </summary>
        /// <remarks></remarks>
        public void AnalyzeRadiusLegs()
        {
            // Finds each Radius item's sweep direction by rotating the unit vector from centre to
            // start about +Z by plus and minus ArcSweepAngle. Whichever rotated point lands nearer
            // the end point decides. Example: if the positive rotation lands exactly on the end,
            // Pos is 0 and the leg is CounterClockwise. Items of other types are not changed.
            double Dist;
            Point3D Center = new Point3D();
            SimpleComp Comp;
            double Pos, Neg;
            Point3D Vertex = new Point3D();
            Point3D EndVertex = new Point3D();
            Point3D RotatedVertex = new Point3D();
            Vector3D VecFrom, VecTo, VecNorm;
            int J = 0;
            Comp = new SimpleComp();
            Vector3D Pointer;
            Matrix3D Mat = new Matrix3D();
            Mat = default;

            Dist = 0;
            Pos = 0;
            Neg = 0;

            var AngleMode = true;
            int with1 = checked(Count - 1);

                for (J = 0; J <= with1; J++)
                {
                    Comp = this[J];
                    if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(Comp.ElemType, ShapeModes.Radius, false) == 0)
                    {
                        Comp.StartPt.CopyTo(ref Vertex);
                        Comp.EndPt.CopyTo(ref EndVertex);
                        Comp.CenterPt.CopyTo(ref Center);

                        Dist = (Vertex - Center).Length;
                        VecFrom = Vertex - Center;
                        VecFrom.Normalize();

                        VecTo = EndVertex - Center;
                        VecTo.Normalize();
                        // The normal from the start and end vectors is replaced by +Z just below,
                        // so the rotation is always about the Z axis.
                        VecNorm = Vector3D.CrossProduct(VecFrom, VecTo);
                        VecNorm.Normalize();

                        VecNorm.X = 0;
                        VecNorm.Y = 0;
                        VecNorm.Z = 1;

                        Quaternion Quat = new Quaternion(VecNorm, Comp.ArcSweepAngle);

                        Mat.SetIdentity();
                        Mat.Rotate(Quat);

                        Pointer = VecFrom;
                        Pointer.Normalize();
                        Pointer *= Mat;
                        RotatedVertex = Center + Pointer * Dist;

                        // Pos and Neg are the distances from the end point to the points reached,
                        // at the arc's radius, by the positive and the negative rotation.
                        Pos = (RotatedVertex - EndVertex).Length;

                        Quaternion QuatTwo = new Quaternion(VecNorm, -Comp.ArcSweepAngle);
                        Mat.SetIdentity();
                        Mat.Rotate(QuatTwo);
                        Pointer = VecFrom;
                        Pointer.Normalize();
                        Pointer *= Mat;
                        RotatedVertex = Center + Pointer * Dist;
                        Neg = (RotatedVertex - EndVertex).Length;

                        // A larger Pos means the negative rotation fits better and gives
                        // Clockwise. Equal distances, as for a 180 degree sweep, give
                        // CounterClockwise.
                        if (Pos > Neg)
                        {
                            Comp.Direction = Graphics.DirectionConstants.Clockwise;
                        }
                        else
                        {
                            Comp.Direction = Graphics.DirectionConstants.CounterClockwise;
                        }
                    }
                }
        }

        /// <summary>
        /// Converts a SimpleCompCollection type to a Shape type
        /// </summary>
        /// <param name="BaseLegIndex"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public Shape ToHeavyShape(int BaseLegIndex)
        {
            // Converts the items, in order, into a new Shape's components. It then names the legs,
            // sets base references, adds two witnesses per slope leg and three per radius leg with
            // one rule each, and finally places every label.
            SimpleComp Comp = new SimpleComp();
            ShapeComponent HeavyComp = null;
            Shape RetVal = null;
            ShapeComponent ClonedComp = null;
            int I = 0;

            double LgthInc = 0;
            Point3D FirstPt = new Point3D(0, 0, 0);
            Point3D NextPt = new Point3D(0, 0, 0);
            int dbStraightArcRadius = 18;
            Point3D Vertex = new Point3D();
            Point3D ArmVertex = new Point3D();
            Vector3D Ptr = new Vector3D();
            Collections.ComponentCollection Wits = new Collections.ComponentCollection();
            ShapeComponent Wit = null;
            double Angle = 0;
            int SeedVal = 0, Angs = 0, RadPlc = 0, Idx = 0, Ang = 0;
            Graphics.Point Target = null;

            double ArmOffset = 0;
            Vector3D ArmVector = new Vector3D();
            Matrix3D RotationMat = new Matrix3D();

            LgthInc = 0;

            RetVal = new Shape();
            RetVal.ShpTypeID = ShpTypeID;
            // HomePoint gets fixed coordinates, independent of the legs.
            RetVal.HomePoint.X = 0x64;
            RetVal.HomePoint.Y = 0x7d;
            RetVal.HomePoint.Z = 0x96;

            for (I = 0; I <= checked(Count - 1); I++)
            {

                Comp = this[I];
                // A hook first item is turned around for this pass, so its heavy component is
                // built with the ends swapped; it is turned back at the bottom of the loop.
                if (I == 0 && ShapeModes.IsHookType(Comp.ElemType))
                {
                    // The shape always represents the start hook...reverse a simple comp end's if it exists
                    Comp.StartPt.CopyTo(ref FirstPt);
                    Comp.StartPt.Copy(Comp.EndPt);
                    Comp.EndPt.Copy(FirstPt);
                }

                HeavyComp = new ShapeComponent();
                var with2 = HeavyComp;
                with2.Length = Comp.Length;
                with2.ElemType = Comp.ElemType;
                // A straight item that IsSlopingLeg reports as sloping is marked Slope on the
                // heavy component only. The SimpleComp keeps Straight, so the switch below still
                // takes the Straight case.
                if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(Comp.ElemType, ShapeModes.Straight, false) == 0 && Comp.IsSlopingLeg())
                {
                    with2.ElemType = ShapeModes.Slope;
                }

                with2.DspElem = true;
                with2.DspElemDim = true;
                with2.DspElemDimFront = true;
                with2.DspOnRpt = true;
                with2.DspOnScrn = true;
                with2.EnabOnScrn = true;

                // This is the reference point for CalculateAdditionalPoints: the next item's end
                // for the first item, the previous item's start for later ones, and the origin for
                // a lone item. dbStraightArcRadius (18) is passed with it.
                FirstPt.X = 0;
                FirstPt.Y = 0;
                FirstPt.Z = 0;
                if (I == 0 && Count >= 2)
                {
                        this[checked(I + 1)].EndPt.CopyTo(ref FirstPt);
                }
                else if (I > 0)
                {
                    this[checked(I - 1)].StartPt.CopyTo(ref FirstPt);
                }


                Comp.CalculateAdditionalPoints(dbStraightArcRadius, FirstPt);

                var Switch_2 = Comp.ElemType;

                switch (Switch_2)
                {

                    // The drawn arc angle is the sweep rounded to whole degrees
                    // (round-half-to-even), and the drawn radius is the distance from centre to
                    // start. Example: centre (0,0) and start (30,40) give 50.
                    case string Key when Key == ShapeModes.Radius:
                        Comp.StartPt.CopyTo(ref FirstPt);
                        Comp.EndPt.CopyTo(ref Vertex);
                        Target = HeavyComp.Coords.GetStart();
                        Comp.StartPt.CopyTo(ref Target);
                        Target = HeavyComp.Coords.GetEnd();
                        Comp.EndPt.CopyTo(ref Target);
                        Target = HeavyComp.Coords.GetCenter();
                        Comp.CenterPt.CopyTo(ref Target);
                        HeavyComp.Direction = Comp.Direction;
                        HeavyComp.DwgArcAngle = checked((int)Math.Round(Math.Round(Comp.ArcSweepAngle, 0)));
                        // The drawn radius is set to the distance between the leg's centre and
                        // start point.
                        Comp.CenterPt.CopyTo(ref Vertex);
                        Ptr = FirstPt - Vertex;
                        HeavyComp.DwgArcRadius = Ptr.Length;

                        break;

                    case string Key1 when Key1 == ShapeModes.Straight:
                        Target = HeavyComp.Coords.GetStart();
                        Comp.StartPt.CopyTo(ref Target);
                        Target = HeavyComp.Coords.GetEnd();
                        Comp.EndPt.CopyTo(ref Target);

                        break;

                    case string Key2 when Key2 == ShapeModes.Slope:
                        Target = HeavyComp.Coords.GetStart();
                        Comp.StartPt.CopyTo(ref Target);
                        Target = HeavyComp.Coords.GetEnd();
                        Comp.EndPt.CopyTo(ref Target);

                        break;

                    case string Key3 when Key3 == ShapeModes.Hook90:
                        Target = HeavyComp.Coords.GetStart();
                        Comp.StartPt.CopyTo(ref Target);
                        Target = HeavyComp.Coords.GetEnd();
                        Comp.EndPt.CopyTo(ref Target);

                        break;

                    // 135 and 180 degree hooks carry all five points, the item's direction, the
                    // fixed drawing radius 18, witness plane XY and a drawn angle of 135 or 180 by
                    // type.
                    case string Key4 when Key4 == ShapeModes.Hook135:
                        Target = HeavyComp.Coords.GetStart();
                        Comp.StartPt.CopyTo(ref Target);
                        Target = HeavyComp.Coords.GetCenter();
                        Comp.CenterPt.CopyTo(ref Target);
                        Target = HeavyComp.Coords.GetEnd();
                        Comp.EndPt.CopyTo(ref Target);
                        Target = HeavyComp.Coords.GetStart2();
                        Comp.StartPt2.CopyTo(ref Target);
                        Target = HeavyComp.Coords.GetEnd2();
                        Comp.EndPt2.CopyTo(ref Target);
                        HeavyComp.Direction = Comp.Direction;
                        HeavyComp.DwgArcRadius = dbStraightArcRadius;
                        HeavyComp.WitnessPlane = "XY";

                        if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(Comp.ElemType, ShapeModes.Hook135, false) == 0)
                        {
                            HeavyComp.DwgArcAngle = 135;
                        }
                        else
                        {
                            HeavyComp.DwgArcAngle = 180;
                        }

                        break;

                    case string Key5 when Key5 == ShapeModes.Hook180:
                        Target = HeavyComp.Coords.GetStart();
                        Comp.StartPt.CopyTo(ref Target);
                        Target = HeavyComp.Coords.GetCenter();
                        Comp.CenterPt.CopyTo(ref Target);
                        Target = HeavyComp.Coords.GetEnd();
                        Comp.EndPt.CopyTo(ref Target);
                        Target = HeavyComp.Coords.GetStart2();
                        Comp.StartPt2.CopyTo(ref Target);
                        Target = HeavyComp.Coords.GetEnd2();
                        Comp.EndPt2.CopyTo(ref Target);
                        HeavyComp.Direction = Comp.Direction;
                        HeavyComp.DwgArcRadius = dbStraightArcRadius;
                        HeavyComp.WitnessPlane = "XY";

                        if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(Comp.ElemType, ShapeModes.Hook135, false) == 0)
                        {
                            HeavyComp.DwgArcAngle = 135;
                        }
                        else
                        {
                            HeavyComp.DwgArcAngle = 180;
                        }

                        break;

                    // Any other type, such as T3, is added with its length and type but without
                    // coordinates from the item.
                    default:
                        break;
                }

                RetVal.Components.Add(HeavyComp);


                // Turns the first hook item back, so the collection ends as it began.
                if (I == 0 && ShapeModes.IsHookType(Comp.ElemType))
                {
                    // Restore the simple comp's original end points
                    Comp.StartPt.CopyTo(ref FirstPt);
                    Comp.StartPt.Copy(Comp.EndPt);
                    Comp.EndPt.Copy(FirstPt);
                }
            }

            // Names must be assigned before base references, because each Base is built from a
            // neighbour's LegName.
            AssignLegnames(ref RetVal);
            AssignBaseLegs(RetVal, BaseLegIndex);

            // Count slope and radius legs
            Angs = 0;
            // Counts slope and radius legs together. With two or more in total, each one numbers
            // its witness names with its own level 1, 2 and so on; otherwise the names have no
            // number. Example: one slope gives witnesses H and K, and two slopes give H1, K1 and
            // H2, K2.
            RadPlc = 0;
            foreach (ShapeComponent CompLoopVariable in RetVal.Components)
            {
                ClonedComp = CompLoopVariable;
                if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(ClonedComp.ElemType, ShapeModes.Slope, false) == 0)
                {
                    Angs = checked(Angs + 1);
                }

                if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(ClonedComp.ElemType, ShapeModes.Radius, false) == 0)
                {
                    RadPlc = checked(RadPlc + 1);
                }
            }

            // Populate witnesses
            Idx = 0;
            foreach (ShapeComponent ClonedComp_3 in RetVal.Components)
            {
                ClonedComp = ClonedComp_3;
                var switchExpr = ClonedComp.ElemType;

                if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(switchExpr, ShapeModes.Slope, false) == 0)
                {
                    if (checked(Angs + RadPlc) > 1)
                    {
                        Idx = checked(Idx + 1);
                    }

                    Wit = CreateSlopeWitness("V", Idx, ClonedComp);
                    Wits.Add(Wit);
                    // Each rule ties a witness name to an expression on the leg's dimension,
                    // numbered one past the current rule count so rule numbers stay consecutive.
                    RetVal.Rules.Add(new ShapeRule(-1, checked(RetVal.Rules.Count() + 1), Wit.LegName, "", "Ver(Dim[" + ClonedComp.LegName + "])"));
                    Wit = CreateSlopeWitness("H", Idx, ClonedComp);
                    Wits.Add(Wit);
                    RetVal.Rules.Add(new ShapeRule(-1, checked(RetVal.Rules.Count() + 1), Wit.LegName, "", "Hor(Dim[" + ClonedComp.LegName + "])"));
                }
                else if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(switchExpr, ShapeModes.Radius, false) == 0)
                {
                    if (checked(Angs + RadPlc) > 1)
                    {
                        Idx = checked(Idx + 1);
                    }

                    // A radius leg gets three witnesses named R, H and O with the same level
                    // number, plus rules for its radius, chord height and chord length.
                    Wit = CreateRadiusWitness("R", Idx, ClonedComp);
                    Wits.Add(Wit);
                    RetVal.Rules.Add(new ShapeRule(-1, checked(RetVal.Rules.Count() + 1), Wit.LegName, "", "Rad(Dim[" + ClonedComp.LegName + "])"));
                    Wit = CreateRadiusWitness("H", Idx, ClonedComp);
                    Wits.Add(Wit);
                    RetVal.Rules.Add(new ShapeRule(-1, checked(RetVal.Rules.Count() + 1), Wit.LegName, "", "ChrdHgt(Dim[" + ClonedComp.LegName + "])"));
                    Wit = CreateRadiusWitness("O", Idx, ClonedComp);
                    Wits.Add(Wit);
                    RetVal.Rules.Add(new ShapeRule(-1, checked(RetVal.Rules.Count() + 1), Wit.LegName, "", "ChrdLen(Dim[" + ClonedComp.LegName + "])"));
                }
            }

            // Add witnesses to heavy shape
            foreach (ShapeComponent ClonedComp_4 in Wits)
            {
                ClonedComp = ClonedComp_4;
                // Witnesses go after all legs, so legs keep indices 0 to their count minus 1.
                // CalculateLegNameLocation below places labels for legs and witnesses alike.
                RetVal.Components.Add(ClonedComp);
            }

            // Position leg labels appropriately
            CalculateLegNameLocation(ref RetVal);

            // Only the temporary list is cleared; the witness components stay in
            // RetVal.Components.
            Wits.Clear();
            Wits = null;

            return RetVal;
        }

        /// <summary>
        /// Returns True if the bouding box represented by Bounds contains testPt (Type Point3D).
        /// </summary>
        /// <param name="Bounds"></param>
        /// <param name="testPt"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private bool CubeContainsPoint(Graphics.Bounds Bounds, Point3D testPt)
        {
            // Every face is inclusive, so a point exactly on the box boundary counts as inside.
            if (testPt.X < Bounds.minX | testPt.X > Bounds.maxX)

            {
                return false;
            }

            if (testPt.Y < Bounds.minY | testPt.Y > Bounds.maxY)

            {
                return false;
            }

            if (testPt.Z < Bounds.minZ | testPt.Z > Bounds.maxZ)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Creates a radial (R), chord height (H), or diagonal (O) witness to a Radius Leg.
        /// The radial witness uses the bounds of the shape to ensure the radial line
        /// doesn't extend past the bounds of the shape.
        /// </summary>
        /// <param name="WitType"></param>
        /// <param name="LegLevel"></param>
        /// <param name="HeavyComp"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private ShapeComponent CreateRadiusWitness(string WitType, int LegLevel, ShapeComponent HeavyComp)
        {
            // Builds a radius (R), chord height (H) or chord (O) witness for a radius leg, named
            // by the code plus the level number. R draws a line from a point on the arc toward the
            // centre, shortened until its inner end lies in an enlarged box around the whole
            // shape. H gets no points and O spans the arc's ends, both set to show on reports
            // only. Any other code leaves ElemType unset.
            ShapeComponent RetVal = null;
            Point3D Start = new Point3D(), End = new Point3D(), Start2 = new Point3D(), End2 = new Point3D(), Center = new Point3D();
            Point3D ArcPt = new Point3D();
            Vector3D StartVec = new Vector3D(0, 0, 0), EndVec = new Vector3D(0, 0, 0);
            ShapeData.ShapeDataPoint Tmp = new ShapeData.ShapeDataPoint(0, 0, 0);
            ShapeData.ShapeDataPoint Mid = new ShapeData.ShapeDataPoint(0, 0, 0);
            double Fillet = 0;
            int Quad = 0;
            Vector3D OppVec = new Vector3D(0, 0, 0);
            Matrix3D Mat = new Matrix3D();
            Mat = default;
            Graphics.Point Target = null;

            RetVal = new ShapeComponent();
            var with1 = RetVal;
            with1.Base = HeavyComp.Base;
            with1.Arrows = string.Empty;
            with1.LegName = string.Empty;
            with1.DimJustifyHorz = string.Empty;
            with1.DimJustifyVert = string.Empty;
            with1.DspElem = true;
            with1.DspElemDim = true;
            with1.DspElemDimFront = true;
            with1.DspOnRpt = true;
            with1.DspOnScrn = true;
            with1.EnabOnScrn = true;
            // The plane in which the radius witness is created
            with1.WitnessPlane = "XY";


            with1.LegName = WitType.ToUpper();

            if (LegLevel > 0)
            {
                with1.LegName += LegLevel.ToString();
            }

            Tmp.Copy(HeavyComp.Coords.GetStart());
            Tmp.CopyTo(ref Start);
            Tmp.Copy(HeavyComp.Coords.GetEnd());
            Tmp.CopyTo(ref End);
            Tmp.Copy(HeavyComp.Coords.GetStart2());
            Tmp.CopyTo(ref Start2);
            Tmp.Copy(HeavyComp.Coords.GetEnd2());
            Tmp.CopyTo(ref End2);
            Tmp.Copy(HeavyComp.Coords.GetCenter());
            Tmp.CopyTo(ref Center);

            // Unit vectors from the centre to the arc's start and end; their cross product below
            // gives the axis of the arc's plane.
            StartVec = Start - Center;
            EndVec = End - Center;
            StartVec.Normalize();
            EndVec.Normalize();


            var Switch_2 = WitType.ToUpper();

            if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(Switch_2, "R", false) == 0)
            {
                // Radius
                with1.ElemType = ShapeModes.RadiusWitness;

                // Determine boundary of shape for use below
                Graphics.Bounds Bounds = default;
                Bounds.excludeArcCenter = true;
                // First instantiate bounds from first element if shape has any components
                if (Count > 0)
                {
                    // Unlike ScaleToFitShapeManager, the box is seeded from the first item's start
                    // point rounded outward, so the origin is not forced into it.
                    SimpleComp InitialComp = this[0];
                    Bounds.minX = checked((int)Math.Round(Math.Floor(InitialComp.StartPt.X)));
                    Bounds.minY = checked((int)Math.Round(Math.Floor(InitialComp.StartPt.Y)));
                    Bounds.minZ = checked((int)Math.Round(Math.Floor(InitialComp.StartPt.Z)));
                    Bounds.maxX = checked((int)Math.Round(Math.Ceiling(InitialComp.StartPt.X)));
                    Bounds.maxY = checked((int)Math.Round(Math.Ceiling(InitialComp.StartPt.Y)));
                    Bounds.maxZ = checked((int)Math.Round(Math.Ceiling(InitialComp.StartPt.Z)));
                }
                else
                {
                    Bounds.minX = 0;
                    Bounds.minY = 0;
                    Bounds.minZ = 0;
                    Bounds.maxX = 0;
                    Bounds.maxY = 0;
                    Bounds.maxZ = 0;
                }

                // Determine the bounding box of the shape
                //  to create a cube that's not degenerately thin
                foreach (SimpleComp Comp in this)
                {
                    Comp.CheckBounds(ref Bounds);
                }

                // Enlarge cube dimensions if they're too small
                int dmx = checked(Bounds.maxX - Bounds.minX);
                int dmy = checked(Bounds.maxY - Bounds.minY);
                int dmz = checked(Bounds.maxZ - Bounds.minZ);

                double lx = Math.Abs(dmx);
                double ly = Math.Abs(dmy);
                double lz = Math.Abs(dmz);

                // Any axis whose extent is below a quarter of the largest extent is widened to
                // that quarter from its minimum, so a flat shape still gives a box with depth.
                // Example: extents 400, 40 and 0 make the Y and Z ranges 100 long.
                double Min = Math.Max(lx, ly);
                Min = Math.Max(Min, lz);
                Min /= 4;

                if (lx < Min)
                {
                    Bounds.maxX = checked(Bounds.minX + (int)Math.Round(Math.Ceiling(Min)));
                }

                if (ly < Min)
                {
                    Bounds.maxY = checked(Bounds.minY + (int)Math.Round(Math.Ceiling(Min)));
                }

                if (lz < Min)
                {
                    Bounds.maxZ = checked(Bounds.minZ + (int)Math.Round(Math.Ceiling(Min)));
                }

                // Create radius witness line from a point on the arc back towards the
                // arc center, kept inside the bounds of the shape.


                Vector3D Cross = Vector3D.CrossProduct(StartVec, EndVec);
                Cross.Normalize();


                // The witness starts on the arc, at the arc's radius, a third of the drawn angle
                // (0.33 times DwgArcAngle) from the start point, rotating about the plane axis.
                Quaternion QuatOne = new Quaternion(Cross, HeavyComp.DwgArcAngle * 0.33);
                Mat.SetIdentity();
                Mat.Rotate(QuatOne);

                OppVec = StartVec;
                OppVec *= Mat;
                OppVec *= (Start - Center).Length;
                ArcPt = Center + OppVec;
                Tmp.Copy(ArcPt);
                Target = with1.Coords.GetStart();
                Tmp.CopyTo(ref Target);
                OppVec.Negate();
                // The inner end begins at the centre. While it lies outside the box, the line is
                // cut to 0.75 of its length, up to 50 times, and the last position is used even if
                // still outside. Example: radius 200 gives lengths 150, then 112.5, and so on.
                Center = ArcPt + OppVec;

                // Adjust to keep end point inside bounding box.
                for (int Idx = 0; Idx < 50; Idx++)
                {
                    if (CubeContainsPoint(Bounds, Center))
                    {
                        break;
                    }

                    OppVec *= 0.75;
                    Center = ArcPt + OppVec;
                }

                Tmp.Copy(Center);
                Target = with1.Coords.GetEnd();
                Tmp.CopyTo(ref Target);
            }
            else if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(Switch_2, "H", false) == 0)
            {
                // The chord height witness gets only its type and display flags; no coordinates
                // are set here.
                with1.ElemType = ShapeModes.DiagWitness;
                with1.DspElem = false;
                with1.DspElemDim = false;
                with1.DspElemDimFront = false;
                with1.DspOnRpt = true;
                with1.DspOnScrn = false;
                with1.EnabOnScrn = false;
            }
            else if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(Switch_2, "O", false) == 0)
            {
                // Diagonal leg that spans the chord
                // between the endpoints of the arc
                with1.ElemType = ShapeModes.DiagWitness;
                with1.DspElem = false;
                with1.DspElemDim = false;
                with1.DspElemDimFront = false;
                with1.DspOnRpt = true;
                with1.DspOnScrn = false;
                with1.EnabOnScrn = false;

                Vector3D Cross = Vector3D.CrossProduct(StartVec, EndVec);
                Cross.Normalize();

                Quaternion QuatOne = new Quaternion(Cross, HeavyComp.DwgArcAngle * 0.5);
                Mat.SetIdentity();
                Mat.Rotate(QuatOne);

                OppVec = StartVec;
                OppVec *= Mat;
                OppVec *= (Start - Center).Length;

                // The chord witness runs straight from the arc's start point to its end point.
                Tmp.Copy(Start);
                Target = with1.Coords.GetStart();
                Tmp.CopyTo(ref Target);
                Tmp.Copy(End);
                Target = with1.Coords.GetEnd();
                Tmp.CopyTo(ref Target);
            }

            return RetVal;
        }
    }
}
