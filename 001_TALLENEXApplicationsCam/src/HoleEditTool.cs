/*
 * Lets the user place rectangular arrays of identical holes on a face of a piece in the CAM view,
 * and rebuilds such arrays from an existing set of holes. Mouse moves snap the cursor. A left
 * click either sets a reference point for a typed offset, or places the group described by the
 * hole edit control at the snapped point on the face below it. CalculateAllArrayPositions turns
 * that group's ordered list of arrays and gaps into per-component hole positions and bounds in
 * mArrayLayout. Hole creation and DrawArrays both read that layout, so it has to be rebuilt before
 * they use it. DetectHoleArrays works the other way round: it splits existing holes into columns
 * or rows and rebuilds an array-and-gap component list from their measured spacings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Utility;
using TALLENEX.Shared.StruCad;

using TALLENEX.Applications.Cam.Controls;
using TALLENEX.Applications.Cam.Geometry;

namespace TALLENEX.Applications.Cam
{
    public class HoleEditTool : UserTool
    {
        /// <summary>
        /// Static, so it tracks the tool across all instances; OnToolActivate sets it and
        /// OnToolDeactivate clears it.
        /// </summary>
        public static Boolean Active = false;
        /// <summary>
        /// Cursor position in drawing coordinates, snapped when the snap manager finds a target;
        /// clicks, Enter in the coordinate editor and drawing all read it.
        /// </summary>
        private Vector2 mSnapPoint;
        /// <summary>
        /// The last snap query, kept so that Draw can show the snap marker.
        /// </summary>
        private SnapQuery mSnapQuery;
        /// <summary>
        /// The face that the next holes go on. While it is Unknown, hole creation does nothing, and
        /// activation resets it to Unknown.
        /// </summary>
        private FaceType mSelectedFace;
        /// <summary>
        /// Drawing-coordinate origin of the last created group, used as the reference point for
        /// RelativeLast input; it stays null until holes have been made.
        /// </summary>
        private Vector2? mLastHolePos;
        /// <summary>
        /// One layout per component of the group properties, in the same order, so an index here
        /// matches an index in ComponentsCollection and SelectedArrayIndex.
        /// </summary>
        private List<HoleArrayLayout> mArrayLayout = new List<HoleArrayLayout>();
        /// <summary>
        /// Holes created for each layout entry, with an empty list for each gap, so the indices
        /// stay aligned with mArrayLayout for OnSelectedHoleArrayChanged.
        /// </summary>
        private List<List<HoleView>> mCreatedHolesPerArray = new List<List<HoleView>>();

        /// <summary>
        /// The CAM control hosting the tool; every other method reaches the piece, the edit control
        /// and the drawing conversions through it.
        /// </summary>
        public CamControl CamParent
        {
            get
            {
                return mParentControl;
            }
        }

        /// <summary>
        /// Union of all layout bounds, or RectangleF.Empty when there are none; the first layout's
        /// rectangle is grown to take in the four corners of every other one.
        /// </summary>
        public RectangleF CurrentHoleGroupBounds
        {
            get
            {
                RectangleF result = (mArrayLayout.Count == 0) ? RectangleF.Empty : mArrayLayout[0].Bounds;

                for (Int32 i = 1; i < mArrayLayout.Count; i++)
                {
                    result = result.Expand(new PointF(mArrayLayout[i].Bounds.Left, mArrayLayout[i].Bounds.Top));
                    result = result.Expand(new PointF(mArrayLayout[i].Bounds.Right, mArrayLayout[i].Bounds.Top));
                    result = result.Expand(new PointF(mArrayLayout[i].Bounds.Left, mArrayLayout[i].Bounds.Bottom));
                    result = result.Expand(new PointF(mArrayLayout[i].Bounds.Right, mArrayLayout[i].Bounds.Bottom));
                }

                return result;
            }
        }
        /// <summary>
        /// Returns true with a group, its face and its origin only when the list is non-empty,
        /// every hole matches the first, and a regular horizontal or vertical pattern is found;
        /// otherwise the outs stay null, Unknown and zero.
        /// </summary>
        public Boolean DetectHoleArrayGroupsFromHoleList(List<HoleView> holes, PieceView pieceView, out HoleViewGroup detectedGroups, out FaceType detectedArraysFace, out Vector2 detectedArraysOrigin)
        {
            detectedGroups = null;
            detectedArraysOrigin = Vector2.Zero;
            detectedArraysFace = FaceType.Unknown;

            // The count check matters because DetectHoleArrays reads the first hole without
            // checking; the property check keeps holes of differing type or size out of one group.
            if (holes.Count > 0 && AreAllHolePropertiesTheSame(holes))
            {
                if (DetectHoleArrays(holes, pieceView, out detectedGroups, out detectedArraysFace, out detectedArraysOrigin))
                {
                    Vector2 pos = holes[0].Position;
                }

            }

            return (detectedGroups != null);
        }
        /// <summary>
        /// Tries two readings of the holes: as columns along X that are grouped into arrays and
        /// gaps, then as rows along Y. The horizontal result wins when both succeed. Position
        /// comparisons use a fixed tolerance of 0.1 in the holes' own units, while the modal
        /// spacing groups exact values.
        /// </summary>
        private Boolean DetectHoleArrays(List<HoleView> holes, PieceView pieceView, out HoleViewGroup detectedArrays, out FaceType detectedArraysFace, out Vector2 detectedArraysOrigin)
        {
            detectedArrays = null;
            detectedArraysOrigin = Vector2.Zero;
            detectedArraysFace = FaceType.Unknown;

            Double tolerance = 0.1;

            

            HoleViewGroup horizontalGroup = null;
            HoleViewGroup verticalGroup = null;
            Vector2 horizontalOrigin = Vector2.Zero;
            Vector2 verticalOrigin = Vector2.Zero;
            FaceType horizontalFace = FaceType.Unknown;
            FaceType verticalFace = FaceType.Unknown;

            // Detection leaves no layout behind, so CurrentHoleGroupBounds is empty until
            // CalculateAllArrayPositions runs again.
            mArrayLayout.Clear();

            //Detect horizontal array
            #region  //Detect horizontal pattern
            
            var SortedHoles = holes.OrderBy(x => x.Position.X).ToList();
            var currentHoleColumn = new List<HoleView>();
            var holeColumns = new List<List<HoleView>>();
            currentHoleColumn = new List<HoleView>();
            // Holes are swept in X order. A hole joins the current column while its X is within
            // tolerance of the column's first hole; otherwise the column is closed and a new one
            // starts. For X values 0, 0.05 and 10, the first two form one column and 10 starts the
            // next.
            Double arrayColumnX = (Double)SortedHoles[0].PositionX;

            foreach (var SortedHole in SortedHoles)
            {
                if(Math.Abs(((Double)SortedHole.PositionX - arrayColumnX)) <= tolerance)
                {
                    currentHoleColumn.Add(SortedHole);
                    continue;
                }
                if(currentHoleColumn.Count > 0)
                {
                    //Sort holes in this column
                    currentHoleColumn = currentHoleColumn.OrderBy(x => x.Position.Y).ToList();

                    //Add the to the list of columns of holes
                    holeColumns.Add(currentHoleColumn);
                }

                currentHoleColumn = new List<HoleView>();
                arrayColumnX = (Double)SortedHole.PositionX;

                currentHoleColumn.Add(SortedHole);
            }

            //Add the last hole on it's own column
            if (!holeColumns.Contains(currentHoleColumn) && currentHoleColumn.Count > 0)
            {
                // The loop never closes the final column, so it is sorted by Y and added here.
                currentHoleColumn = currentHoleColumn.OrderBy(x => x.Position.Y).ToList();
                holeColumns.Add(currentHoleColumn);
            }

            //Find bounding box for holes
            var yArrayStart = (Double)holeColumns[0].First().PositionY;
            var yArrayEnd = (Double)holeColumns[0].Last().PositionY;

            //Check that each column has a regular pitch
            Boolean allColumnsHaveTheSameCount = true;

            // Widens the Y extent over all columns, and clears the flag if any column's step
            // between consecutive holes differs from its first step by more than the tolerance;
            // columns of one or two holes always pass.
            foreach (var holeColumn in holeColumns)
            {
                yArrayStart = Math.Min(yArrayStart, (Double)holeColumn.First().PositionY);
                yArrayEnd = Math.Max(yArrayEnd, (Double)holeColumn.Last().PositionY);

                //Check that the holes are ordered correctly and have the same Y pitch
                if (holeColumn.Count > 1)
                {
                    // The first step sets the reference pitch, and each later step is compared
                    // with it rather than with the step before.
                    var referenceYPitch = (Double)holeColumn[1].PositionY - (Double)holeColumn[0].PositionY;
                    for (int k = 2; k < holeColumn.Count; ++k)
                    {
                        if (Math.Abs((Double)holeColumn[k].PositionY - (Double)holeColumn[k - 1].PositionY - referenceYPitch) > tolerance)
                        {
                            allColumnsHaveTheSameCount = false;
                            break;
                        }
                    }
                }
            }

            //Columns must share either their first or their last row
            Boolean anyColumnStartDiffers = false;
            Boolean anyColumnEndDiffers = false;

            // A start differs when a column's first hole is not at the overall minimum Y; an end
            // differs when its last hole is not at the overall maximum.
            foreach (var holeColumn in holeColumns)
            {
                anyColumnStartDiffers |= Math.Abs((Double)holeColumn.First().PositionY - yArrayStart) > tolerance;
                anyColumnEndDiffers |= Math.Abs((Double)holeColumn.Last().PositionY - yArrayEnd) > tolerance;
            }

            // The columns count as aligned unless some column misses the shared start and some
            // column misses the shared end. For columns spanning Y 0..10 and 5..10, only starts
            // differ, so they are aligned and Bot is chosen; if every column starts at 0, Top is
            // chosen.
            Boolean columnsAreAligned = !(anyColumnStartDiffers && anyColumnEndDiffers);
            var columnsVerticalAlignment = anyColumnStartDiffers ? HoleViewGroup.VerticalAlignment.Bot : HoleViewGroup.VerticalAlignment.Top;

            //Create a array
            if (allColumnsHaveTheSameCount && columnsAreAligned)
            {
                // The group takes its hole properties from the first hole. Its origin is the first
                // column's X and the minimum Y over all columns, and CalculateAllArrayPositions
                // later adds that origin to every offset.
                horizontalGroup = new HoleViewGroup(pieceView, holeColumns[0][0]);
                horizontalGroup.ArrayVerticalAlignment = columnsVerticalAlignment;
                horizontalGroup.ArrayOrderingAxis = HoleViewGroup.ArrayOrderAxis.XAxis;
                horizontalOrigin = new Vector2(holeColumns[0].First().Position.X, yArrayStart);
                horizontalFace = holeColumns[0][0].Face;

                var currentArrayColumns = 0;
                // Holds the hole count of the first column, which becomes NumHolesY of each array;
                // a column with a different count starts a new array.
                var expectedArrayColumns = holeColumns[0].Count;
                var currentModalSpacingX = 0.0;
                var currentModalSpacingY = 0.0;
                // -1 marks that no column-to-column distance has been measured yet, so the first
                // column can never end an array on spacing.
                var currentModalGapX = -1.0;

                var arrayRowGaps = new List<double>();
                var arrayColumnGaps = new List<double>();

                // gets x and y spacing for current array
                UpdateModalArrayGapValuesInHoleColumns(holeColumns, 0, currentArrayColumns, arrayColumnGaps, arrayRowGaps, out currentModalSpacingX, out currentModalSpacingY);

                // Walks the columns and closes the open array before any column whose hole count
                // differs, or whose distance from the previous column differs from the modal X
                // spacing. For columns at X 0, 10, 20, 50 and 60 with three holes each, the
                // distance of 30 before X 50 ends a three-column array. A 30 gap is then added,
                // and the last two columns form a second array, giving Array, Gap, Array.
                for (Int32 i = 0; i < holeColumns.Count; i++)
                {
                    var currentColumn = holeColumns[i];

                    //Detect if we found a gap
                    Double nextArrayGap = (i == holeColumns.Count - 1) ? (-1) : (Double)holeColumns[i + 1][0].PositionX - (Double)currentColumn[0].PositionX;

                    var foundSizeChange = (currentColumn.Count != expectedArrayColumns);
                    // currentModalGapX is the distance from the previous column to this one,
                    // compared with the spacing measured so far in the open array. The test runs
                    // before this column's own update, so the new distance cannot pull the mode
                    // towards itself.
                    var foundSpacingChange = (currentModalGapX != -1 && Math.Abs(currentModalGapX - currentModalSpacingX) > tolerance);
                    var foundLastColumn = (i == holeColumns.Count - 1);
                    if (foundSizeChange || foundSpacingChange)
                    {
                        //Create an array
                        var arrayX = new HoleArray();
                        // An array of one column has no X spacing to report, so zero is stored.
                        arrayX.HoleSpacingX = (Length)(currentArrayColumns == 1 ? 0 : currentModalSpacingX);
                        arrayX.HoleSpacingY = (Length)currentModalSpacingY;
                        arrayX.NumHolesX = currentArrayColumns;
                        arrayX.NumHolesY = expectedArrayColumns;
                        arrayX.Units = (CamParent == null) ? UnitsOfMeasurement.Metric : CamParent.Units;
                        arrayX.ImperialPrecision = (CamParent == null) ? 16 : CamParent.ImperialPrecision;
                        horizontalGroup.ComponentsCollection.Add(arrayX);

                        // The gap stores the distance between the first holes of the two adjacent
                        // columns, that is, from the last column of the closed array to the first
                        // column of the next.
                        if (currentModalGapX != -1)
                        {
                            //Create an array gap
                            var gap = new HoleArrayGap();
                            gap.Distance = (Length)currentModalGapX;
                            gap.Units = (CamParent == null) ? UnitsOfMeasurement.Metric : CamParent.Units;
                            gap.ImperialPrecision = (CamParent == null) ? 16 : CamParent.ImperialPrecision;
                            horizontalGroup.ComponentsCollection.Add(gap);
                        }

                        //Reset the column count
                        currentArrayColumns = 0;
                        // The new array starts empty; the current column is counted after the
                        // update below. The spacing lists are cleared so that the next mode uses
                        // only this array's columns.
                        expectedArrayColumns = currentColumn.Count;
                        arrayColumnGaps.Clear();
                        arrayRowGaps.Clear();
                    }

                    if (i != 0)
                    {
                        // Adds this column's spacings to the lists and recomputes the modes.
                        // currentArrayColumns is still the count before this column, and it
                        // selects which X distance gets recorded.
                        UpdateModalArrayGapValuesInHoleColumns(holeColumns, i, currentArrayColumns, arrayColumnGaps, arrayRowGaps, out currentModalSpacingX, out currentModalSpacingY);
                    }
                    currentArrayColumns = currentArrayColumns + 1;

                    //Add last array
                    if (foundLastColumn)
                    {
                        //Create the second array
                        var arrayX = new HoleArray();
                        // The last column has already been counted, so the final array covers
                        // every column since the last split, this one included.
                        arrayX.HoleSpacingX = (Length)(currentArrayColumns == 1 ? 0 : currentModalSpacingX);
                        arrayX.HoleSpacingY = (Length)currentModalSpacingY;
                        arrayX.NumHolesX = currentArrayColumns;
                        arrayX.NumHolesY = expectedArrayColumns;
                        arrayX.Units = (CamParent == null) ? UnitsOfMeasurement.Metric : CamParent.Units;
                        arrayX.ImperialPrecision = (CamParent == null) ? 16 : CamParent.ImperialPrecision;
                        horizontalGroup.ComponentsCollection.Add(arrayX);
                    }

                    // Carries the distance to the next column into the next iteration; after the
                    // last column it is -1.
                    currentModalGapX = nextArrayGap;
                }
            }
            #endregion

            #region  //Detect vertical pattern

            // The vertical pass mirrors the horizontal one with the axes swapped: rows of equal Y,
            // each sorted by X, are split into arrays along Y with gaps between them.
            var SortedHolesY = holes.OrderBy(x => x.Position.Y).ToList();
            var currentHoleRow = new List<HoleView>();
            var holeRows = new List<List<HoleView>>();
            currentHoleRow = new List<HoleView>();
            Double arrayRowY = (Double)SortedHolesY[0].PositionY;

            foreach (var SortedHoleY in SortedHolesY)
            {
                if (Math.Abs(((Double)SortedHoleY.PositionY - arrayRowY)) <= tolerance)
                {
                    currentHoleRow.Add(SortedHoleY);
                    continue;
                }
                if (currentHoleRow.Count > 0)
                {
                    //Sort holes in this row
                    currentHoleRow = currentHoleRow.OrderBy(x => x.Position.X).ToList();

                    //Add the to the list of rows of holes
                    holeRows.Add(currentHoleRow);
                }

                currentHoleRow = new List<HoleView>();
                arrayRowY = (Double)SortedHoleY.PositionY;

                currentHoleRow.Add(SortedHoleY);
            }

            //Add the last hole on it's own row
            if (!holeRows.Contains(currentHoleRow) && currentHoleRow.Count > 0)
            {
                // The final row is closed here, as the final column was.
                currentHoleRow = currentHoleRow.OrderBy(x => x.Position.X).ToList();
                holeRows.Add(currentHoleRow);
            }

            //Find bounding box for holes
            var xArrayStart = (Double)holeRows[0].First().PositionX;
            var xArrayEnd = (Double)holeRows[0].Last().PositionX;

            //Check that each row has a regular pitch
            Boolean allRowsHaveTheSameCount = true;

            // Tracks the X extent and clears the flag when any row's X steps are irregular.
            foreach (var holeRow in holeRows)
            {
                xArrayStart = Math.Min(xArrayStart, (Double)holeRow.First().PositionX);
                xArrayEnd = Math.Max(xArrayEnd, (Double)holeRow.Last().PositionX);

                //Check that the holes are ordered correctly and have the same X pitch
                if (holeRow.Count > 1)
                {
                    var referenceXPitch = (Double)holeRow[1].PositionX - (Double)holeRow[0].PositionX;
                    for (int k = 2; k < holeRow.Count; ++k)
                    {
                        if (Math.Abs((Double)holeRow[k].PositionX - (Double)holeRow[k - 1].PositionX - referenceXPitch) > tolerance)
                        {
                            allRowsHaveTheSameCount = false;
                            break;
                        }
                    }
                }
            }

            //Rows must share either their first or their last column
            Boolean anyRowStartDiffers = false;
            Boolean anyRowEndDiffers = false;

            foreach (var holeRow in holeRows)
            {
                anyRowStartDiffers |= Math.Abs((Double)holeRow.First().PositionX - xArrayStart) > tolerance;
                anyRowEndDiffers |= Math.Abs((Double)holeRow.Last().PositionX - xArrayEnd) > tolerance;
            }

            // Rows count as aligned when they share either their leftmost or their rightmost X;
            // when some row starts further along, Right alignment is chosen.
            Boolean rowsAreAligned = !(anyRowStartDiffers && anyRowEndDiffers);
            var rowsHorizontalAlignment = anyRowStartDiffers ? HoleViewGroup.HorizontalAlignment.Right : HoleViewGroup.HorizontalAlignment.Left;

            //Create a array
            if (allRowsHaveTheSameCount && rowsAreAligned)
            {
                // The origin is the minimum X over all rows and the first row's Y.
                verticalGroup = new HoleViewGroup(pieceView, holeRows[0][0]);
                verticalGroup.ArrayHorizontalAlignment = rowsHorizontalAlignment;
                verticalGroup.ArrayOrderingAxis = HoleViewGroup.ArrayOrderAxis.YAxis;
                verticalOrigin = new Vector2(xArrayStart, holeRows[0].First().Position.Y);
                verticalFace = holeRows[0][0].Face;

                // Number of holes in the first row, which becomes NumHolesX; a row with a
                // different count starts a new array.
                var expectedArrayRows = holeRows[0].Count;
                var currentModalSpacingVerticalX = 0.0;
                var currentModalSpacingVerticalY = 0.0;
                var currentModalGapVertical = -1.0;
                var currentArrayRows = 0;

                var arrayRowGaps = new List<double>();
                var arrayColumnGaps = new List<double>();

                // gets x and y spacing for current array
                UpdateModalArrayGapValuesInHoleRows(holeRows, 0, currentArrayRows, arrayColumnGaps, arrayRowGaps, out currentModalSpacingVerticalX, out currentModalSpacingVerticalY);

                for (Int32 i = 0; i < holeRows.Count; i++)
                {
                    var currentRow = holeRows[i];

                    //Detect if we found a gap
                    Double nextArrayGap = (i == holeRows.Count - 1) ? (-1) : (Double)holeRows[i + 1][0].PositionY - (Double)currentRow[0].PositionY;

                    var foundSizeChange = (currentRow.Count != expectedArrayRows);
                    // The distance from the previous row is compared with the modal Y spacing of
                    // the open array before this row is added to it.
                    var foundSpacingChange = (currentModalGapVertical != -1 && Math.Abs(currentModalGapVertical - currentModalSpacingVerticalY) > tolerance);
                    var foundLastRow = (i == holeRows.Count - 1);
                    if (foundSizeChange || foundSpacingChange)
                    {
                        //Create an array
                        var arrayY = new HoleArray();
                        arrayY.HoleSpacingX = (Length)currentModalSpacingVerticalX;
                        // A single-row array stores zero Y spacing.
                        arrayY.HoleSpacingY = (Length)(currentArrayRows == 1 ? 0 : currentModalSpacingVerticalY);
                        arrayY.NumHolesX = expectedArrayRows;
                        arrayY.NumHolesY = currentArrayRows;
                        arrayY.Units = (CamParent == null) ? UnitsOfMeasurement.Metric : CamParent.Units;
                        arrayY.ImperialPrecision = (CamParent == null) ? 16 : CamParent.ImperialPrecision;
                        verticalGroup.ComponentsCollection.Add(arrayY);

                        // Records the row-to-row distance between the closed array and the next.
                        if (currentModalGapVertical != -1)
                        {
                            //Create an array gap
                            var gapVertical = new HoleArrayGap();
                            gapVertical.Distance = (Length)currentModalGapVertical;
                            gapVertical.Units = (CamParent == null) ? UnitsOfMeasurement.Metric : CamParent.Units;
                            gapVertical.ImperialPrecision = (CamParent == null) ? 16 : CamParent.ImperialPrecision;
                            verticalGroup.ComponentsCollection.Add(gapVertical);
                        }

                        //Reset the row count
                        expectedArrayRows = currentRow.Count;
                        currentArrayRows = 0;
                        arrayColumnGaps.Clear();
                        arrayRowGaps.Clear();
                    }

                    if (i != 0)
                    {
                        UpdateModalArrayGapValuesInHoleRows(holeRows, i, currentArrayRows, arrayColumnGaps, arrayRowGaps, out currentModalSpacingVerticalX, out currentModalSpacingVerticalY);
                    }
                    currentArrayRows = currentArrayRows + 1;

                    //Add last array
                    if (foundLastRow)
                    {
                        //Create the second array
                        var arrayX = new HoleArray();
                        // Closes the final array with every row since the last split.
                        arrayX.HoleSpacingX = (Length)currentModalSpacingVerticalX;
                        arrayX.HoleSpacingY = (Length)(currentArrayRows == 1 ? 0 : currentModalSpacingVerticalY);
                        arrayX.NumHolesX = expectedArrayRows;
                        arrayX.NumHolesY = currentArrayRows;
                        arrayX.Units = (CamParent == null) ? UnitsOfMeasurement.Metric : CamParent.Units;
                        arrayX.ImperialPrecision = (CamParent == null) ? 16 : CamParent.ImperialPrecision;
                        verticalGroup.ComponentsCollection.Add(arrayX);
                    }
                    // Distance to the next row, or -1 after the last row.
                    currentModalGapVertical = nextArrayGap;
                }
            }
            #endregion

            // The horizontal reading takes priority; the vertical one is used only when the
            // columns fail the pitch or alignment checks.
            if (horizontalGroup != null)
            {
                detectedArrays = horizontalGroup;
                detectedArraysOrigin = horizontalOrigin;
                detectedArraysFace = horizontalFace;
            }
            else if (verticalGroup != null)
            {
                detectedArrays = verticalGroup;
                detectedArraysOrigin = verticalOrigin;
                detectedArraysFace = verticalFace;
            }

            return (detectedArrays != null);
        }

        /// <summary>
        /// Appends one column's spacings to the running lists and returns the most frequent X and Y
        /// values. For X, a new array (size 0) records the distance forward to the next column, and
        /// a one-column array records nothing because that distance is already listed. Larger
        /// arrays record the distance back to the previous column, so each step between neighbours
        /// is counted once. For Y, every step down the column is recorded, or zero for a single
        /// hole.
        /// </summary>
        private void UpdateModalArrayGapValuesInHoleColumns(List<List<HoleView>> holeColumns, int columnIndex, int arrayXSize, 
            List<Double> arrayGapsX, List<Double> arrayGapsY, out Double modeX, out Double modeY)
        {
            if (arrayXSize == 0)
            {
                arrayGapsX.Add(holeColumns.Count > columnIndex + 1 ? (Double)holeColumns[columnIndex + 1][0].PositionX - (Double)holeColumns[columnIndex][0].PositionX : 0.0);
            }
            else if (arrayXSize > 1)
            {
                arrayGapsX.Add(columnIndex > 0 && holeColumns.Count > columnIndex ? (Double)holeColumns[columnIndex][0].PositionX - (Double)holeColumns[columnIndex - 1][0].PositionX : 0.0);
            }

            if (holeColumns[columnIndex].Count <= 1)
            {
                arrayGapsY.Add(0);
            }
            else
            {
                for (int i = 1; i < holeColumns[columnIndex].Count; i++)
                {
                    arrayGapsY.Add((Double)holeColumns[columnIndex][i].PositionY - (Double)holeColumns[columnIndex][i - 1].PositionY);
                }
            }

            // Mode by exact value: groups are ordered by count, and ties go to the smallest value,
            // so gaps 10, 10, 12 give 10 and gaps 10, 12 also give 10. Values that differ only by
            // rounding form separate groups, and an empty list yields 0.
            var modalGapX = (from x in arrayGapsX
                             group x by x into g
                             orderby g.Count() descending, g.Key
                             select g.Key).FirstOrDefault();

            var modalGapY = (from x in arrayGapsY
                             group x by x into g
                             orderby g.Count() descending, g.Key
                             select g.Key).FirstOrDefault();

            modeX = (modalGapX == null) ? 0 : modalGapX;
            modeY = (modalGapY == null) ? 0 : modalGapY;
        }

        /// <summary>
        /// Row counterpart of the column method with X and Y swapped: the Y list gets the
        /// row-to-row distances and the X list gets every step along the row.
        /// </summary>
        private void UpdateModalArrayGapValuesInHoleRows(List<List<HoleView>> holeRows, int rowIndex, int arrayYSize,
            List<Double> arrayGapsX, List<Double> arrayGapsY, out Double modeX, out Double modeY)
        {
            if (arrayYSize == 0)
            {
                arrayGapsY.Add(holeRows.Count > rowIndex + 1 ? (Double)holeRows[rowIndex + 1][0].PositionY - (Double)holeRows[rowIndex][0].PositionY : 0.0);
            }
            else if (arrayYSize > 1)
            {
                arrayGapsY.Add(rowIndex > 0 && holeRows.Count > rowIndex ? (Double)holeRows[rowIndex][0].PositionY - (Double)holeRows[rowIndex - 1][0].PositionY : 0.0);
            }

            if (holeRows[rowIndex].Count <= 1)
            {
                arrayGapsX.Add(0.0);
            }
            else
            {
                for (int i = 1; i < holeRows[rowIndex].Count; i++)
                {
                    arrayGapsX.Add((Double)holeRows[rowIndex][i].PositionX - (Double)holeRows[rowIndex][i - 1].PositionX);
                }
            }

            // The same exact-value mode as for columns, with the smallest value winning ties.
            var modalGapX = (from x in arrayGapsX
                             group x by x into g
                             orderby g.Count() descending, g.Key
                             select g.Key).FirstOrDefault();

            var modalGapY = (from x in arrayGapsY
                             group x by x into g
                             orderby g.Count() descending, g.Key
                             select g.Key).FirstOrDefault();

            modeX = (modalGapX == null) ? 0 : modalGapX;
            modeY = (modalGapY == null) ? 0 : modalGapY;
        }

        /// <summary>
        /// An empty list yields false and a single hole yields true. Otherwise each hole is
        /// compared with the first on type, diameter and face. Blind and countersunk holes also
        /// compare depth; countersunk holes add head diameter, angle and boring, and slots add
        /// angle and length. Every comparison uses exact equality.
        /// </summary>
        private Boolean AreAllHolePropertiesTheSame(List<HoleView> holes)
        {
            //Make sure all holes have the same properties
            Boolean result = (holes.Count == 1);

            if (holes.Count > 1)
            {
                result = true;
                for (Int32 i = 1; i < holes.Count; ++i)
                {
                    Boolean generalPropertiesAreTheSame = (holes[0].HoleType == holes[i].HoleType);
                    generalPropertiesAreTheSame &= (Double)holes[0].Diameter == (Double)holes[i].Diameter;
                    generalPropertiesAreTheSame &= (holes[0].Face == holes[i].Face);

                    //Check depth is the same on blind and counter sunk holes
                    if (holes[0].HoleType == HoleType.CounterSunk || holes[0].HoleType == HoleType.BlindHole)
                    {
                        generalPropertiesAreTheSame &= (Double)holes[0].Depth == (Double)holes[i].Depth;
                    }

                    if (holes[0].HoleType == HoleType.CounterSunk)
                    {
                        generalPropertiesAreTheSame &= (Double)holes[0].HeadDiameter == (Double)holes[i].HeadDiameter;
                        generalPropertiesAreTheSame &= holes[0].CounterSunkAngle == holes[i].CounterSunkAngle;
                        generalPropertiesAreTheSame &= holes[0].CountersunkBored == holes[i].CountersunkBored;
                    }
                    else if (holes[0].HoleType == HoleType.Slot || holes[0].HoleType == HoleType.SquareSlot)
                    {
                        generalPropertiesAreTheSame &= holes[0].SlotAngleRadians == holes[i].SlotAngleRadians;
                        generalPropertiesAreTheSame &= holes[0].SlotLength == holes[i].SlotLength;
                    }

                    if (!generalPropertiesAreTheSame)
                    {
                        result = false;
                        break;
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Loads a detected group into the hole edit control as the current group properties and
        /// creates its holes at the detected origin. The face is set first because hole creation
        /// does nothing while mSelectedFace is Unknown.
        /// </summary>
        public Boolean CreateDetectedHoleGroups( HoleViewGroup detectedGroups, FaceType detectedFace, Vector2 detectedOrigin )
        {
            Boolean result = false;

            if (detectedGroups != null)
            {
                SetCoordInputMode(CoordInputMode.None);
                mSelectedFace = detectedFace;

                CamParent.HoleEditControl.HoleGroupProperties = detectedGroups;

                CreateHolesFromHoleEditControlGroupProperties(detectedOrigin);
            }

            return result;
        }

        /// <summary>
        /// Places the current group at the snapped point only when a face lies under it. The snap
        /// point is in drawing coordinates, so the face's profile offset is subtracted to get a
        /// face-local position. When no face contains the point, nothing is created and false is
        /// returned.
        /// </summary>
        public Boolean CreateHolesAtSnapPositionFromProperties()
        {
            Boolean result = false;
            ProfileView profileView;
            Face2D faceBelow;

            if (CamParent.PieceView.GetContainingFace(mSnapPoint, out profileView, out faceBelow))
            {
                mSelectedFace = profileView.FaceType;
                var position = mSnapPoint - profileView.ProfileOffset;
                CreateHolesFromHoleEditControlGroupProperties(position);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Replaces the selected holes with a fresh set built from the hole edit control's group.
        /// It removes every selected hole, writes position and face into the group, recomputes the
        /// layouts, and adds one selected hole per array position. The new holes are the selection
        /// afterwards, so the next call replaces them in turn.
        /// </summary>
        public void CreateHolesFromHoleEditControlGroupProperties(Vector2 position)
        {
            if (mSelectedFace != FaceType.Unknown)
            {
                CamParent.PieceView.Holes.RemoveAll(x => x.Selected);
                mCreatedHolesPerArray.Clear();

                //Set the position of the main array before creating all the component holes
                CamParent.HoleEditControl.HoleGroupProperties.Position = position;
                CamParent.HoleEditControl.HoleGroupProperties.Face = mSelectedFace;

                var clonedHoleGroup = CamParent.HoleEditControl.HoleGroupProperties.Clone();
                var holeType = clonedHoleGroup.HoleType;
                // Hole properties are read from the clone once, so every created hole gets the
                // same values.
                var diameter = (Double)clonedHoleGroup.Diameter;
                var depth = (Double)clonedHoleGroup.Depth;
                var headDiameter = (Double)clonedHoleGroup.HeadDiameter;
                var countersunkBored = clonedHoleGroup.CountersunkBored;
                var slotOrientationVector = new Vector2(clonedHoleGroup.SlotEndPosition.X - (Double)clonedHoleGroup.PositionX, clonedHoleGroup.SlotEndPosition.Y - (Double)clonedHoleGroup.PositionY);
                var slotLength = clonedHoleGroup.SlotLength;
                var slotHeight = clonedHoleGroup.SlotHeight;
                var slotAngleRadians = clonedHoleGroup.SlotAngleRadians;

                //Update array calculations
                CalculateAllArrayPositions();

                //Create holes according to tool
                var totalNumberOfHoles = 0;
                // Only the total is used here: when it is at most one, the hole is left without a
                // group.
                for (Int32 i = 0; i < mArrayLayout.Count; i++)
                {
                    totalNumberOfHoles += mArrayLayout[i].HolePositions.Count;
                }

                for (Int32 i = 0; i < mArrayLayout.Count; i++)
                {
                    List<HoleView> holes = new List<HoleView>(); // used for detecting array

                    // Only array layouts produce holes. A gap layout still gets an empty list
                    // below, so the per-array lists keep the same indices as the layouts.
                    if (mArrayLayout[i].ArrayType == typeof(HoleArray))
                    {
                        var holePositions = mArrayLayout[i].HolePositions;
                        for (Int32 j = 0; j < holePositions.Count; j++)
                        {
                            var holePosition = holePositions[j] + slotOrientationVector;
                            var holeView = new HoleView(CamParent.PieceView, mSelectedFace, holeType, diameter, holePositions[j], slotLength, slotHeight, slotAngleRadians, depth, headDiameter, countersunkBored);
                            // Every hole of a multi-hole result references the same cloned group,
                            // not the edit control's live object.
                            holeView.Group = (totalNumberOfHoles <= 1) ? null : clonedHoleGroup;
                            holeView.Selected = true;
                            // Marks the holes of the array chosen in the edit control;
                            // OnSelectedHoleArrayChanged later updates this flag when the choice
                            // changes.
                            holeView.SelectedArray = (CamParent.HoleEditControl.SelectedArrayIndex == i);
                            CamParent.PieceView.Holes.Add(holeView);
                            holes.Add(holeView);
                        }
                    }
                    mCreatedHolesPerArray.Add(holes);
                }

                CamParent.HoleEditControl.RefreshPropertyGrid();
                CamParent.OnHoleCreated(false);
                var profileView = CamParent.PieceView.GetProfileView(mSelectedFace);
                // Stored in drawing coordinates by adding the face's profile offset back, so
                // RelativeLast can use it directly as a reference point.
                mLastHolePos = position + profileView.ProfileOffset;
            }
        }

        /// <summary>
        /// Rebuilds mArrayLayout from the group's components in two passes. The first pass walks
        /// the components in order and keeps running X and Y offsets from the group origin. Each
        /// array lists its column and row offsets and all their combinations; each gap records its
        /// start and advances the offset along the ordering axis by its distance. The largest
        /// offsets reached give the total width and height. The second pass mirrors offsets for
        /// bottom or right alignment, adds the group position and sets the bounds.
        /// </summary>
        private void CalculateAllArrayPositions()
        {
            if (mArrayLayout.Count != 0)
            {
                mArrayLayout.Clear();
            }

            var group = CamParent.HoleEditControl.HoleGroupProperties;

            var pos = group.Position;

            Double xPitch = 0.0;
            Double yPitch = 0.0;

            Double totalX = 0;
            Double totalY = 0;

            for (Int32 i = 0; i < group.ComponentsCollection.Count; i++)
            {
                //Reset value for the next axis
                if (group.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.XAxis)
                {
                    yPitch = 0;
                }

                if (group.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.YAxis)
                {
                    xPitch = 0;
                }

                var currentArrayComponent = group.ComponentsCollection[i];

                var prevArrayComponent = (i > 0) ? group.ComponentsCollection[i - 1] : null;
                var isPreviousComponentADistanceBetweenGap = (prevArrayComponent != null) ? prevArrayComponent is HoleArrayGap : false;

                if (currentArrayComponent is HoleArray)
                {
                    var currentArray = (currentArrayComponent as HoleArray);

                    // Without this, two arrays with no gap between them would share a line,
                    // because the offset stops on the last column or row; one spacing of the new
                    // array is added to step past it.
                    if (i != 0 && !isPreviousComponentADistanceBetweenGap)
                    {
                        if (group.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.XAxis)
                        {
                            xPitch += (Double)currentArray.HoleSpacingX;
                        }

                        if (group.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.YAxis)
                        {
                            yPitch += (Double)currentArray.HoleSpacingY;
                        }
                    }

                    List<Double> colsOffsets = new List<Double>();
                    List<Double> rowsOffsets = new List<Double>();

                    // Offsets advance between holes but not after the last one, so the running
                    // offset ends on the last row or column. For 3 rows at spacing 5, the rows are
                    // 0, 5 and 10, and the offset stays at 10.
                    for (Int32 k = 0; k < currentArray.NumHolesY; ++k)
                    {
                        rowsOffsets.Add(yPitch);
                        if (k != currentArray.NumHolesY - 1)
                        {
                            yPitch += (Double)currentArray.HoleSpacingY;
                        }
                    }

                    for (Int32 k = 0; k < currentArray.NumHolesX; ++k)
                    {
                        colsOffsets.Add(xPitch);
                        if (k != currentArray.NumHolesX - 1)
                        {
                            xPitch += (Double)currentArray.HoleSpacingX;
                        }
                    }

                    // Positions are listed row by row, with columns varying fastest.
                    var holePositions = new List<Vector2>();
                    for (Int32 k = 0; k < rowsOffsets.Count; ++k)
                    {
                        for (Int32 j = 0; j < colsOffsets.Count; ++j)
                        {
                            Vector2 holePosition = new Vector2(colsOffsets[j], rowsOffsets[k]);
                            holePositions.Add(holePosition);
                        }
                    }

                    var arrayLayout = new HoleArrayLayout();
                    arrayLayout.HolePositions = holePositions;
                    arrayLayout.ArrayType = typeof(HoleArray);
                    mArrayLayout.Add(arrayLayout);

                    // The totals are the far edges reached by any array; the second pass uses them
                    // for mirroring and for gap sizes.
                    if (xPitch > totalX) totalX = xPitch;
                    if (yPitch > totalY) totalY = yPitch;
                }
                else
                if (currentArrayComponent is HoleArrayGap)
                {
                    var holeArrayGap = (currentArrayComponent as HoleArrayGap);
                    var arrayLayout = new HoleArrayLayout();
                    // A gap is stored only as its start offset; the second pass sets its extent.
                    arrayLayout.HolePositions = new List<Vector2> { new Vector2(xPitch, yPitch) };
                    arrayLayout.ArrayType = typeof(HoleArrayGap);
                    mArrayLayout.Add(arrayLayout);

                    if (group.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.XAxis)
                    {
                        xPitch += (Double)holeArrayGap.Distance;
                    }
                    else
                    {
                        yPitch += (Double)holeArrayGap.Distance;
                    }
                }
            }

            // The layout index is used to read ComponentsCollection, since the first pass adds one
            // layout for each array or gap component, in order.
            for (Int32 i = 0; i < mArrayLayout.Count; i++)
            {
                var componentType = group.ComponentsCollection[i];
                if (componentType is HoleArray)
                {
                    var holePositions = mArrayLayout[i].HolePositions;
                    for (Int32 k = 0; k < holePositions.Count; ++k)
                    {
                        var vec = holePositions[k];
                        if (group.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.XAxis)
                        {
                            // Bottom alignment flips each Y offset within the total height. Arrays
                            // of 3 and 2 rows at spacing 5 give totalY 10, so the short array's
                            // offsets 0 and 5 become 10 and 5, and both arrays end on the same
                            // row.
                            if (group.ArrayVerticalAlignment == HoleViewGroup.VerticalAlignment.Bot)
                            {
                                vec.Y = totalY - holePositions[k].Y;
                            }
                        }

                        if (group.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.YAxis)
                        {
                            // Right alignment flips X within the total width in the same way.
                            if (group.ArrayHorizontalAlignment == HoleViewGroup.HorizontalAlignment.Right)
                            {
                                vec.X = totalX - vec.X;
                            }
                        }

                        //move the array to the position
                        vec = vec + pos;
                        holePositions[k] = vec;
                    }
                    // Bounds are recalculated only once the positions are final.
                    mArrayLayout[i].RecalculateBounds();
                }
                else
                    if (componentType is HoleArrayGap)
                {
                    var holeArrayGapRef = (componentType as HoleArrayGap);
                    var holePos = mArrayLayout[i].HolePositions[0];
                    var gapStartPos = Vector2.Zero;
                    var gapSize = Vector2.Zero;
                    // The cross-axis offset was reset to zero, so the gap's size across the axis
                    // is the full total. A gap therefore spans the whole height of the group for X
                    // ordering and the whole width for Y ordering, and its length along the axis
                    // is the gap distance.
                    if (group.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.XAxis)
                    {
                        var invertedYPos = totalY - holePos.Y;
                        if (group.ArrayVerticalAlignment == HoleViewGroup.VerticalAlignment.Top)
                        {
                            gapStartPos = holePos;
                        }
                        else
                        {
                            gapStartPos = new Vector2(holePos.X, totalY - invertedYPos);
                        }
                        gapSize = new Vector2((Double)holeArrayGapRef.Distance, invertedYPos);
                    }
                    else
                    if (group.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.YAxis)
                    {
                        var invertedXPos = totalX - holePos.X;
                        if (group.ArrayHorizontalAlignment == HoleViewGroup.HorizontalAlignment.Left)
                        {
                            gapStartPos = holePos;
                        }
                        else
                        {
                            gapStartPos = new Vector2(totalX - invertedXPos, holePos.Y);
                        }
                        gapSize = new Vector2(invertedXPos, (Double)holeArrayGapRef.Distance);
                    }
                    gapStartPos = gapStartPos + pos;
                    mArrayLayout[i].SetGapBounds(gapStartPos, gapSize);
                }
            }
        }

        /// <summary>
        /// Enter accepts the typed offset. In reference-point mode the holes go at the reference
        /// point plus that offset, and placement then switches to editing the placed holes. Escape
        /// abandons the input and returns to choosing a location.
        /// </summary>
        private void CoordsEditor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
            {
                Vector2 currentInput;
                if (AcceptTextEdit(out currentInput))
                {
                    switch (CamParent.HoleEditControl.Mode)
                    {
                        case HoleEditControl.HoleEditMode.UPDATINGREFERENCEPOINT:
                            {
                                // The typed value is an offset from the reference point that was
                                // set when this mode was entered.
                                mSnapPoint = mReferencePoint.Value + currentInput;
                                SetCoordInputMode(CoordInputMode.None);

                                CamParent.HoleEditControl.ResetArrayDefaults();
                                CamParent.HoleEditControl.EditPlacedHoleMode();

                                CreateHolesAtSnapPositionFromProperties();
                            }
                            break;
                    }
                }
            }
            else
        if (e.KeyCode == Keys.Escape)
            {
                SetCoordInputMode(CoordInputMode.None);
                CamParent.HoleEditControl.SelectHoleLocatioMode();
            }
        }

        /// <summary>
        /// A left click first offers the snapped point to SetReferencePoint; if it takes the point,
        /// the control waits for a typed offset. Otherwise, while a location is being chosen or
        /// updated, a click on a face places the group there and moves focus to the X position
        /// property for adjustment.
        /// </summary>
        public override void OnMouseDown(MouseEventArgs e)
        {
            var pieceView = CamParent;

            if (pieceView != null && pieceView.PieceView != null &&
                e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                Boolean anyRefPoint = SetReferencePoint(mSnapPoint);

                if (anyRefPoint)
                {
                    CamParent.HoleEditControl.SelectUpdatingReferencePointMode();
                }
                else
                    if (CamParent.HoleEditControl.Mode == HoleEditControl.HoleEditMode.SELECTHOLELOCATION ||
                        CamParent.HoleEditControl.Mode == HoleEditControl.HoleEditMode.UPDATINGREFERENCEPOINT)
                {
                    ProfileView profileView;
                    Face2D faceBelow;
                    if (CamParent.PieceView.GetContainingFace(mSnapPoint, out profileView, out faceBelow))
                    {
                        CamParent.HoleEditControl.ResetArrayDefaults();
                        CamParent.HoleEditControl.EditPlacedHoleMode();

                        CreateHolesAtSnapPositionFromProperties();
                        CamParent.HoleEditControl.SelectPropertyGridItemByLabel(StruCadSystemStrings.PositionXCaption);
                    }
                }
            }
        }

        /// <summary>
        /// Converts the cursor to drawing coordinates and snaps it, falling back to the raw point
        /// when nothing snaps. The query is kept for Draw, and the view is repainted on every move.
        /// </summary>
        public override void OnMouseMove(MouseEventArgs e)
        {
            if (CamParent.PieceView == null)
            {
                return;
            }

            Vector2 p = (Vector2)CamParent.PointToDrawing(e.Location);

            mSnapQuery = new SnapQuery();
            mSnapQuery.MousePosition = p;

            if (CamParent.PieceView.SnapsManager.DoSnapQuery(mSnapQuery, false))
            {
                mSnapPoint = mSnapQuery.SnapPosition.Value;
            }
            else
            {
                mSnapPoint = p;
            }

            CamParent.Invalidate();
            UpdateEditorControl(mSnapPoint);
        }

        /// <summary>
        /// Previews are drawn only while placed or selected holes are being edited: the snap marker
        /// if a snap was found, a reference line to the snap point, and the array outlines.
        /// </summary>
        public override void Draw(Graphics graphics)
        {
            if (CamParent.HoleEditControl.Mode == HoleEditControl.HoleEditMode.EDITPLACEDHOLE || CamParent.HoleEditControl.Mode == HoleEditControl.HoleEditMode.EDITSELECTEDHOLEPROPERTIES)
            {
                if (mSnapQuery != null && mSnapQuery.SnapPosition.HasValue)
                {
                    CamParent.DrawSnapQueryResult(graphics, mSnapQuery);
                }
                DrawReferenceLine(graphics, mSnapPoint);



                DrawArrays(graphics);
            }
        }

        /// <summary>
        /// Draws one outline per layout: a rectangle around each array and a double-headed arrow
        /// for each gap, with the layout at SelectedArrayIndex drawn in the thicker highlight pen.
        /// Layout coordinates are face-local, so the face's profile offset is added before
        /// converting to client points. The transform is reset because every point is already
        /// converted.
        /// </summary>
        void DrawArrays(Graphics graphics)
        {
            graphics.ResetTransform();

            //Draw currently active holes
            var group = CamParent.HoleEditControl.HoleGroupProperties;

            var profileView = CamParent.PieceView.GetProfileView(group.Face);
            var holeType = group.HoleType;
            var diameter = (Double)group.Diameter;
            var slotOrientationVector = new Vector2(group.SlotEndPosition.X - (Double)group.PositionX, group.SlotEndPosition.Y - (Double)group.PositionY);
            Vector2 profileOffset = profileView.ProfileOffset;

            var bounds = group.GetBoundingRectangleNew(out Vector2 bMin);
            RectangleF prevRect = RectangleF.Empty;

            for (Int32 index = 0, count = mArrayLayout.Count; index < count; index++)
            {
                // A new pen is made for each layout and disposed at the end of each iteration.
                using (System.Drawing.Pen penBounds =
                    index == CamParent.HoleEditControl.SelectedArrayIndex ?
                    new System.Drawing.Pen(Palette.HiLighted, 2) :
                    new System.Drawing.Pen(Palette.PartialSelected, 1))
                {
                    var selectedIndex = CamParent.HoleEditControl.SelectedArrayIndex;
                    var currentArrayComponent = group.ComponentsCollection[index];
                    var prevArrayComponent = (index > 0) ? group.ComponentsCollection[index - 1] : null;
                    var isGap = (currentArrayComponent != null) ? currentArrayComponent is HoleArrayGap : false;
                    var isPreviousComponentADistanceBetweenGap = (prevArrayComponent != null) ? prevArrayComponent is HoleArrayGap : false;
                    RectangleF r;
                    if (isGap)
                    {
                        // The arrow runs the gap distance along the ordering axis, and its
                        // arrowhead legs are offset by half the hole diameter.
                        var length = (Single)(Double)(currentArrayComponent as HoleArrayGap).Distance;
                        var arrowOffset = ((Single)diameter) * 0.5f;
                        r = mArrayLayout[index].Bounds;
                        r.Location = new PointF(r.Location.X + (Single)profileOffset.X, r.Location.Y + (Single)profileOffset.Y);
                        if (group.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.XAxis)
                        {
                            float x1 = r.Left;
                            // The arrow sits on the edge the arrays are aligned to, chosen against
                            // the previous outline; for the first layout, prevRect is empty.
                            float y1 = (group.ArrayVerticalAlignment == HoleViewGroup.VerticalAlignment.Top) ? Math.Max(r.Top, prevRect.Top) : Math.Min(r.Bottom, prevRect.Bottom);
                            PointF startPoint = new PointF(x1, y1);
                            PointF endPoint = new PointF(x1 + length, y1);

                            graphics.DrawLine(penBounds, mParentControl.DrawingPointToClient(startPoint), mParentControl.DrawingPointToClient(endPoint));
                            graphics.DrawLine(penBounds, mParentControl.DrawingPointToClient(startPoint), mParentControl.DrawingPointToClient(new PointF(startPoint.X + arrowOffset, startPoint.Y - arrowOffset)));
                            graphics.DrawLine(penBounds, mParentControl.DrawingPointToClient(startPoint), mParentControl.DrawingPointToClient(new PointF(startPoint.X + arrowOffset, startPoint.Y + arrowOffset)));
                            graphics.DrawLine(penBounds, mParentControl.DrawingPointToClient(endPoint), mParentControl.DrawingPointToClient(new PointF(endPoint.X - arrowOffset, endPoint.Y - arrowOffset)));
                            graphics.DrawLine(penBounds, mParentControl.DrawingPointToClient(endPoint), mParentControl.DrawingPointToClient(new PointF(endPoint.X - arrowOffset, endPoint.Y + arrowOffset)));
                        }
                        else if (group.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.YAxis)
                        {
                            // For Y ordering the arrow lies on the aligned left or right edge,
                            // again chosen against the previous outline.
                            float x1 = (group.ArrayHorizontalAlignment == HoleViewGroup.HorizontalAlignment.Left) ? Math.Max(r.Left, prevRect.Left) : Math.Min(r.Right, prevRect.Right);
                            float y1 = r.Top;

                            PointF startPoint = new PointF(x1, y1);
                            PointF endPoint = new PointF(x1, y1 + length);

                            graphics.DrawLine(penBounds, mParentControl.DrawingPointToClient(startPoint), mParentControl.DrawingPointToClient(endPoint));
                            graphics.DrawLine(penBounds, mParentControl.DrawingPointToClient(startPoint), mParentControl.DrawingPointToClient(new PointF(startPoint.X + arrowOffset, startPoint.Y + arrowOffset)));
                            graphics.DrawLine(penBounds, mParentControl.DrawingPointToClient(startPoint), mParentControl.DrawingPointToClient(new PointF(startPoint.X - arrowOffset, startPoint.Y + arrowOffset)));
                            graphics.DrawLine(penBounds, mParentControl.DrawingPointToClient(endPoint), mParentControl.DrawingPointToClient(new PointF(endPoint.X + arrowOffset, endPoint.Y - arrowOffset)));
                            graphics.DrawLine(penBounds, mParentControl.DrawingPointToClient(endPoint), mParentControl.DrawingPointToClient(new PointF(endPoint.X - arrowOffset, endPoint.Y - arrowOffset)));
                        }
                    }
                    else
                    {
                        // Array outlines are widened by the size of the group's bounding rectangle
                        // and shifted by its minimum corner as well as by the profile offset.
                        r = mArrayLayout[index].Bounds;
                        r.Width += bounds.Width;
                        r.Height += bounds.Height;
                        r.Location = new PointF(r.Location.X + (Single)profileOffset.X - (Single)bMin.X, r.Location.Y + (Single)profileOffset.Y - (Single)bMin.Y);

                        graphics.DrawLine(penBounds, mParentControl.DrawingPointToClient(new PointF(r.Left, r.Top)), mParentControl.DrawingPointToClient(new PointF(r.Right, r.Top)));
                        graphics.DrawLine(penBounds, mParentControl.DrawingPointToClient(new PointF(r.Left, r.Bottom)), mParentControl.DrawingPointToClient(new PointF(r.Right, r.Bottom)));
                        graphics.DrawLine(penBounds, mParentControl.DrawingPointToClient(new PointF(r.Left, r.Top)), mParentControl.DrawingPointToClient(new PointF(r.Left, r.Bottom)));
                        graphics.DrawLine(penBounds, mParentControl.DrawingPointToClient(new PointF(r.Right, r.Top)), mParentControl.DrawingPointToClient(new PointF(r.Right, r.Bottom)));
                    }
                    // Kept so the next gap can place its arrow against this outline.
                    prevRect = r;
                }
            }
        }

        /// <summary>
        /// Sets SelectedArray on the holes created for each layout to match the edit control's
        /// current array index. This works because mCreatedHolesPerArray has one list per layout,
        /// in the same order.
        /// </summary>
        public void OnSelectedHoleArrayChanged()
        {
            for (Int32 index = 0; index < mCreatedHolesPerArray.Count; index++)
            {
                var holesInArray = mCreatedHolesPerArray[index];
                var selected = CamParent.HoleEditControl.SelectedArrayIndex == index;

                foreach (var hole in holesInArray)
                {
                    hole.SelectedArray = selected;
                }
            }
        }

        /// <summary>
        /// Starts the tool with nothing selected and no face chosen. It hooks the coordinate
        /// editor's key handler, disables select-all in the holes view control, swaps that control
        /// for the hole edit control, and starts in location-choosing mode.
        /// </summary>
        public override void OnToolActivate()
        {
            base.OnToolActivate();
            Active = true;
            if (CamParent != null && CamParent.PieceView != null)
            {
                mCoordsEditor.KeyDown += new System.Windows.Forms.KeyEventHandler(CoordsEditor_KeyDown);
                CamParent.DeselectEverything();
                mSelectedFace = FaceType.Unknown;
                if (CamParent.HolesViewControl != null)
                {
                    CamParent.HolesViewControl.SetSelectAllToolEnabled(false);
                }

                CamParent.ShowHoleEditControl();
                CamParent.CloseHolesViewControl();
                CamParent.HoleEditControl.SelectHoleLocatioMode();
            }
        }

        /// <summary>
        /// Reverses the activation's UI changes and flags solids for regeneration after the hole
        /// edits.
        /// </summary>
        public override void OnToolDeactivate()
        {
            base.OnToolDeactivate();
            Active = false;
            CamParent.DeselectEverything();
            CamParent.CloseHoleEditControl();
            CamParent.ShowHolesViewControl();
            if (CamParent.HolesViewControl != null)
            {
                CamParent.HolesViewControl.SetSelectAllToolEnabled(true);
            }

            CamParent.Invalidate2DAndFlagSolidsForRegeneration();
        }

        /// <summary>
        /// RelativeLast reuses the last created group's drawing position as the reference point and
        /// moves straight to typed-offset mode. If no holes have been created yet, only the base
        /// mode change happens.
        /// </summary>
        public override void SetCoordInputMode(CoordInputMode mode)
        {
            base.SetCoordInputMode(mode);

            if (mode == CoordInputMode.RelativeLast)
            {
                if (mLastHolePos != null)
                {
                    SetReferencePoint(mLastHolePos.Value);
                    CamParent.HoleEditControl.SelectUpdatingReferencePointMode();
                }
            }
        }

        /// <summary>
        /// True once this tool instance has created any holes.
        /// </summary>
        public override Boolean HaveLastPoint()
        {
            return (mLastHolePos != null);
        }
    }
}
