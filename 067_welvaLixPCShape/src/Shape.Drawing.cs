/*
 * Draws a shape's components onto a device context through a ShapeGraphics helper, loads
 * line-weight factors from a database, and assigns dimension types from rule equations. Draw
 * snapshots every component into a local collection and sets each component's display text for the
 * draw mode. It then lays the picture out as a spiral side view, a flattened planar shape or a
 * shape with end-prep points, and refines and centres the coordinates against a bounding
 * rectangle. After drawing the grid and the visible components, it calls
 * RestoreOriginalCoordinates, copies display flags back from the snapshot and strips the generated
 * end-prep coordinates. CreateEndPreps and RemoveCoord add and remove those end-prep points.
 */
using System;
using System.Data;
using System.Xml.Serialization;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using welvaLix.PC.Shape;
using welvaLix.PC.Shape.Collections;
using welvaLix.PC.Shape.Graphics;
using welvaLix.PC.Shape.Validation;
using welvaLix.Framework.Localization;
using welvaLix.PC.Common.BarSize.Collections;
using System.Data.SqlClient;
using welvaLix.PC.Common.Dimension;
using welvaLix.PC.Common;


namespace welvaLix.PC.Shape
{
    #region Shape Class
    public partial class Shape : _Shape, IShapeCreateModify, System.IDisposable
    {
        /// <summary>
        /// Processes EndPreps and createsd points for refining
        /// </summary>
        /// <param name="Draw"></param>
        /// <param name="DrawMode"></param>
        /// <remarks></remarks>
        private void CreateEndPreps(ref ShapeGraphics Draw, ref DrawModeTypes DrawMode)
        {
            // Filled by ParseComponentsToLegsAndWitnesses; Witnesses starts null and is also
            // passed by ref, so the parser can supply it.
            var Comps = new ComponentCollection();
            ComponentCollection Witnesses = null;
            ShapeComponent Comp;
            string EndType;
            // Parse into Legs
            this.ParseComponentsToLegsAndWitnesses(ref Comps, ref Witnesses);
            // The start side is handled when a left end-prep key is set or the first parsed entry
            // is itself an end prep.
            if (this.LeftEndPrepKey > 0 || (Operators.CompareString(Comps[0].ElemType, ShapeModes.EndPrep, false) == 0))
            {
                // The points go on the only leg when there is one. Otherwise, outside
                // FullPictureLegNamesRefined, they go on the leg next to the end-prep entry at
                // index 0, and only if that leg has a positive length.
                if (DrawMode != DrawModeTypes.FullPictureLegNamesRefined || Comps.Count() == 1)
                {
                    // With one parsed entry, both the start ("S") and end ("E") points go on that
                    // single entry.
                    if (Comps.Count() == 1)
                    {
                        Comp = Comps[0];
                        // EndType is assigned again before each call because both callees take it
                        // by ref and may change it.
                        EndType = "S";
                        this.CreateEndPrepPoints(ref Comp, ref EndType);
                        // Comp is written back after each call because it is passed by ref and the
                        // callee may replace the reference.
                        Comps[0] = Comp;
                        EndType = "S";
                        this.CalculateEndPrepPoints(ref Comp, ref EndType, ref Draw, ref DrawMode);
                        Comps[0] = Comp;
                    }
                    else if (Comps[1].Length > 0)
                    {
                        // Index 1 is the leg after the end-prep entry at index 0. For example,
                        // with entries [EP, L1, L2, EP] the start points go on L1 and the end
                        // points on L2.
                        Comp = Comps[1];
                        EndType = "S";
                        this.CreateEndPrepPoints(ref Comp, ref EndType);
                        Comps[1] = Comp;
                        EndType = "S";
                        this.CalculateEndPrepPoints(ref Comp, ref EndType, ref Draw, ref DrawMode);
                        Comps[1] = Comp;
                    }
                }
                else
                {
                    // In FullPictureLegNamesRefined with two or more parsed entries the leg at
                    // index 1 is always used, with no length check.
                    Comp = Comps[1];
                    EndType = "S";
                    this.CreateEndPrepPoints(ref Comp, ref EndType);
                    Comps[1] = Comp;
                    EndType = "S";
                    this.CalculateEndPrepPoints(ref Comp, ref EndType, ref Draw, ref DrawMode);
                    Comps[1] = Comp;
                }
            }

            // The end side mirrors the start side but tests the last parsed entry.
            if (this.RightEndPrepKey > 0 || (Operators.CompareString(Comps[Comps.Count() - 1].ElemType, ShapeModes.EndPrep, false) == 0))
            {
                if (DrawMode != DrawModeTypes.FullPictureLegNamesRefined || Comps.Count() == 1)
                {
                    if (Comps.Count() == 1)
                    {
                        Comp = Comps[0];
                        EndType = "E";
                        this.CreateEndPrepPoints(ref Comp, ref EndType);
                        Comps[0] = Comp;
                        EndType = "E";
                        this.CalculateEndPrepPoints(ref Comp, ref EndType, ref Draw, ref DrawMode);
                        Comps[0] = Comp;
                    }
                    else if (Comps[Comps.Count() - 2].Length > 0)
                    {
                        // The second-to-last entry is the leg before a trailing end prep. With
                        // [EP, L1, L2, EP], Count is 4, so index 2 (L2) is used.
                        Comp = Comps[Comps.Count() - 2];
                        EndType = "E";
                        this.CreateEndPrepPoints(ref Comp, ref EndType);
                        Comps[Comps.Count() - 2] = Comp;
                        EndType = "E";
                        this.CalculateEndPrepPoints(ref Comp, ref EndType, ref Draw, ref DrawMode);
                        Comps[Comps.Count() - 2] = Comp;
                    }
                }
                else
                {
                    // Same as the start side: no length check in
                    // FullPictureLegNamesRefined.
                    Comp = Comps[Comps.Count() - 2];
                    EndType = "E";
                    this.CreateEndPrepPoints(ref Comp, ref EndType);
                    Comps[Comps.Count() - 2] = Comp;
                    EndType = "E";
                    this.CalculateEndPrepPoints(ref Comp, ref EndType, ref Draw, ref DrawMode);
                    Comps[Comps.Count() - 2] = Comp;
                }
            }

            Comps = null;
        }

        /// <summary>
        /// Removes a coordinate from the collection
        /// </summary>
        /// <param name="Comp"></param>
        /// <param name="CoordType"></param>
        private void RemoveCoord(ref ShapeComponent Comp, ref string CoordType)
        {

            // Only the first coordinate whose CoordType matches, ignoring case, is removed. If
            // nothing matches, IntCount stays -1 and the collection is left unchanged.
            ShapeCoordinate tmpMn;
            int IntCount = -1;

            // The index is found inside the loop, and the delete happens after the loop, so the
            // collection is not changed while it is being enumerated.
            foreach (ShapeCoordinate tmP in Comp.Coords)
            {
                tmpMn = tmP;

                if (Operators.CompareString(tmpMn.CoordType.ToLower(), CoordType.ToLower(), false) == 0)
                {
                    IntCount = Comp.Coords.IndexOf(tmpMn);
                    break;
                }
            }
            if (IntCount >= 0)
            {
                Comp.Coords.Delete(Comp.Coords[IntCount]);
            }
        }
        #region Drawing Routines

        /// <summary>
        /// Draw() is the main function that assembles the drawing
        /// </summary>
        /// <param name="intContext">the device context</param>
        /// <param name="intWidth">width of the draw area in pixels</param>
        /// <param name="intHeight">height of the draw area in pixels</param>
        /// <param name="DwgScale">the grid scale</param>
        /// <param name="sPlane"></param>
        /// <param name="DrawMode"></param>
        /// <param name="sHighLightLegNames"></param>
        /// <param name="iDrawGridType"></param>
        /// <param name="TopLeftX"></param>
        /// <param name="TopLeftY"></param>
        /// <param name="PadDistance"></param>
        /// <param name="PenWidth"></param>
        /// <param name="QtrsAsFractions"></param>
        /// <remarks></remarks>
        public void Draw(ref int intContext, int intWidth, int intHeight, int DwgScale, string sPlane, DrawModeTypes DrawMode, string sHighLightLegNames = "",  GridType iDrawGridType = GridType.None, int TopLeftX = 0, int TopLeftY = 0, int PadDistance = -1, int PenWidth = 3, bool QtrsAsFractions = false)
        {
            // Draw the shape on the DC.
            // the DC, width and height of the DC and the planar orientation are passed by the caller.
            // the ShapeGraphics class stores the DC, width, height and plane so they don't have to be passed
            // but instead the class is instantiated and all the other primitive GDI+ functions are able to access them

            bool blnFirstInset;
            ShapeComponent Comp = null;
            ShapeComponent Comp1 = null;
            ShapeGraphics XX;
            ComponentCollection Comps;
            string OrigPlane;
            string EndType;
            string CoordType;

            // XX holds the DC, size, plane and camera for the whole call, and its font is deleted
            // at the end.
            XX = new ShapeGraphics();
            // Assume that the shape does not have end preps
            bool shpHasEndPreps = false;
            blnFirstInset = false;
            bool useLineWgt = false;
            bool showQuarterIn = false;
            // Stays true except on the TP path, which clears it before components are drawn.
            bool blnExternalTurns = true;

            // skip the IsOnTheFly shapes from drawing. these shape are used for validation only and are not intended for display purpose
            if (IsOnTheFly)
            {
                // Returns before XX is configured or any component is touched.
                return;
            }
            // skip the drawing for Ground Shape Types that have collar or taper specified.
            if ((DrawMode == DrawModeTypes.ScaledPictureRefined) & ((Operators.CompareString(this.ShpTypeID, "GS", false) == 0) | (Operators.CompareString(this.ShpTypeID, "GT", false) == 0)))
            {
                // Ground shape types GS and GT are skipped only in ScaledPictureRefined. Other
                // modes draw them.
                return;
            }

            int lngColor;

            // Holds copies of the components taken before layout. The cleanup loop uses them,
            // matched by leg name, to restore the display flags.
            Comps = new ComponentCollection();
            Comp = null;

            // Keeps the caller's plane. sPlane can change: it is passed by ref to
            // CreateSpiralSideView, and the TP path sets it to "XY". Bounding rectangles and the
            // leg display flag always use this original value.
            OrigPlane = sPlane;


            XX.LastPoint = this.LastPoint;
            XX.Camera = this.Camera;
            XX.HomePoint = this.HomePoint;
            XX.DeviceContext = intContext;
            XX.Width = intWidth;
            XX.Height = intHeight;
            XX.GridScale = DwgScale;
            XX.Plane = sPlane;
            XX.TopLeftX = TopLeftX;
            XX.TopLeftY = TopLeftY;

            // Ignore rendering the shape for 'Scale Pictures' if  the shape has failed validation.
            if (DrawMode == DrawModeTypes.ScaledPictureRefined & (m_FailedValidation != 0))
            {
                // FAIL VALIDATION INDICATOR
                XX.DrawShapeArea(true);
                // A failed-validation scaled picture only draws the shape area with the failure
                // indicator. Components keep their current coordinates and display text.
                return;
            }

            // Marks whether any end-prep component exists, clears earlier SimpleElements, and
            // records the current coords and arc angle and radius as the originals before layout.
            foreach (ShapeComponent TmpComp in Components)
            {
                Comp = TmpComp;
                if (Operators.CompareString(Comp.ElemType, ShapeModes.EndPrep, false) == 0)
                {
                    shpHasEndPreps = true;
                }
                Comp.SimpleElements = null;
                Comp.OrigCoords.Clear();
                // The old OrigCoords is cleared and then replaced by a new collection built from
                // the current Coords.
                Comp.OrigCoords = new CoordinateCollection(Comp.Coords);
                Comp.OrigDwgArcAngle = Comp.DwgArcAngle;
                Comp.OrigDwgArcRadius = Comp.DwgArcRadius;
                Comps.Add(new ShapeComponent(Comp));
                switch (DrawMode)
                {
                    case DrawModeTypes.FullPictureLegNamesUnRefined:
                        Comp.Display = Comp.LegName;
                        break;
                    case DrawModeTypes.FullPictureLegNamesRefined:
                    case DrawModeTypes.PartialPictureLegNamesRefined:
                        Comp.Display = Comp.LegName;
                        break;
                    case DrawModeTypes.PartialPictureLegLengthsRefined:
                        // Legs whose names start with "T" show a message rule instead of a length.
                        // If the text returned is "Message(Hook)", Len is 13, so Mid(…, 9, 4)
                        // gives "Hook", dropping the wrapper. With no matching rule, Display is
                        // empty.
                        if (Comp.LegName.StartsWith("T"))
                        {
                            // 'Message("Message")'
                            string outMsg = string.Empty;
                            ShapeRule Rule;
                            foreach (ShapeRule tmpRule in Rules)
                            {
                                Rule = tmpRule;
                                // The non-short-circuit & also evaluates StartsWith for rules on
                                // other legs. Only the first matching rule is used.
                                if (Operators.CompareString(Rule.LegName, Comp.LegName, false) == 0 & Rule.Equation.StartsWith("Message("))
                                {
                                    outMsg = Framework.Utilities.vTStr(Rule.Equation);
                                    if (Operators.CompareString(Strings.Left(outMsg, 8), "Message(", false) == 0 && Operators.CompareString(Strings.Right(outMsg, 1), ")", false) == 0)
                                    {
                                        outMsg = Strings.Mid(outMsg, 9, Strings.Len(outMsg) - 9);
                                    }
                                    break;
                                }
                            }
                            Comp.Display = outMsg;
                        }
                        else
                        {
                            // if the ShapeRule is numeric - display as is
                            bool isNumeric = false;
                            ShapeRule Rule;
                            foreach (ShapeRule tmpRule in Rules)
                            {
                                Rule = tmpRule;
                                // check if dim is numeric - then display as is
                                if (Operators.CompareString(Rule.LegName, Comp.LegName, false) == 0 &
                                    Operators.CompareString(Rule.Equation.ToLower(), "numeric", false) == 0)
                                {
                                    isNumeric = true;
                                    break;
                                }
                            }

                            if (isNumeric)
                            {
                                // A numeric leg shows its raw Length. Other legs use
                                // get_DisplayLength, which is told whether to show quarters as
                                // fractions.
                                Comp.Display = Comp.Length.ToString();
                            }
                            else
                            {
                                Comp.Display = Comp.get_DisplayLength(QtrsAsFractions);
                            }
                        }
                        break;
                    case DrawModeTypes.ScaledPictureRefined:
                        // Scaled pictures show no text on the legs.
                        Comp.Display = string.Empty;
                        break;
                }
            }

            ;

            if (PadDistance <= 0)
            {
                // The default of -1, and any other value that is zero or negative, becomes a
                // padding of 5.
                PadDistance = 5;
            }
            // The font is created before any layout call and released by DeleteFont at the end of
            // Draw.
            XX.CreateAndSelectFont(this.get_FontToUse(DrawMode), this.OvrdOutputResolution);
            // useLineWgt is true only in the two full-picture modes on an "ISO" plane (any case).
            // showQuarterIn is true only in those two modes, and it greys witness legs.
            // blnFirstInset is false only in ScaledPictureRefined.
            switch (DrawMode)
            {
                case DrawModeTypes.FullPictureLegNamesUnRefined:
                    { 
                        useLineWgt = Operators.CompareString(Strings.UCase(sPlane), "ISO", false) == 0;
                        blnFirstInset = true;
                        showQuarterIn = true;
                        break;
                    }

                case DrawModeTypes.FullPictureLegNamesRefined:
                    {
                        useLineWgt = Operators.CompareString(Strings.UCase(sPlane), "ISO", false) == 0;
                        blnFirstInset = true;
                        showQuarterIn = true;
                        break;
                    }
                case DrawModeTypes.PartialPictureLegLengthsRefined:
                case DrawModeTypes.PartialPictureLegNamesRefined:
                    {
                        useLineWgt = false;
                        blnFirstInset = true;
                        showQuarterIn = false;
                        break;
                    }

                case DrawModeTypes.ScaledPictureRefined:
                    {
                        useLineWgt = false;
                        showQuarterIn = false;
                        blnFirstInset = false;
                        break;
                    }
            }


            // check for 'SP', 'SL', or 'SR' regardless of drawmode
            if ((Operators.CompareString(Strings.UCase(ShpTypeID), "SP", false) == 0)
                & ((Operators.CompareString(Strings.UCase(sPlane), "SL", false) == 0 | Operators.CompareString(Strings.UCase(sPlane), "SR", false) == 0)))
            {
                // special case 
                // this function sets the HomePoint as well
                CreateSpiralSideView(ref DrawMode, ref sPlane, ref XX);

            }


            // all other shapes
            // check for 'TP'   regardless of drawmode, plane always comes back as 'XY'
            else if ((Operators.CompareString(Strings.UCase(ShpTypeID), "TP", false) == 0))
            {
                // The transformation matrix is initialised from Camera before flattening, and
                // Flatten2PlaneShape still receives the original plane. The plane is switched to
                // "XY" only afterwards.
                XX.InitializeTransformationMatrix(Camera);
                Flatten2PlaneShape(ref XX, ref DrawMode, sPlane);

                //  Draw the planar shape like any flat 2 D shape
                blnExternalTurns = false;
                sPlane = "XY";
                XX.Plane = sPlane;
            }
            // All Other Shape Types
            else if (shpHasEndPreps || LeftEndPrepKey > 0 || RightEndPrepKey > 0)
            {
                // The bounding rectangle is computed (last flag false) before the end-prep points
                // are created. CreateEndPreps then places them on the legs next to the end-prep
                // entries.
                FindBoundingRectangle(ref XX, OrigPlane, DrawMode, PadDistance, false, useLineWgt);
                CreateEndPreps(ref XX, ref DrawMode);
                foreach (ShapeComponent TmpComp in Components)
                {
                    Comp = TmpComp;

                    // End-prep entries are hidden so only their generated points show. The cleanup
                    // loop restores these flags from the snapshot in Comps.
                    if (Operators.CompareString(Comp.ElemType, ShapeModes.EndPrep, false) == 0)
                    {
                        Comp.DspElem = false;
                        Comp.DspElemDim = false;
                        Comp.DspElemDimFront = false;
                        Comp.DspElemDimIso = false;
                        Comp.DspElemDimTop = false;
                    }
                }

                ;
            }

            switch (DrawMode)
            {
                // The unrefined full picture gets no bounding or refinement pass.
                case DrawModeTypes.FullPictureLegNamesUnRefined:

                    break;

                case DrawModeTypes.FullPictureLegNamesRefined:
                case DrawModeTypes.PartialPictureLegNamesRefined:

                    // Calculate Bounding Rectangle
                    this.FindBoundingRectangle(ref XX, OrigPlane, DrawMode, PadDistance, false, useLineWgt);

                    RefineCoordinates(XX, sPlane);

                    var i = default(int);
                    // The loop runs at most 20 passes, so RefineCoordinates runs at most 21 times
                    // in this mode. A final bounding pass with true comes before centring.
                    i = 1;
                    do
                    {
                        if (FindBoundingRectangle(ref XX, OrigPlane, DrawMode, PadDistance, true, useLineWgt) == false)
                            break;
                        RefineCoordinates(XX, sPlane);
                        i = i + 1;
                    }
                    while (i <= 20);


                    FindBoundingRectangle(ref XX, OrigPlane, DrawMode, PadDistance, true, useLineWgt);
                    this.CenterPicture(XX);

                    break;


                case DrawModeTypes.PartialPictureLegLengthsRefined:
                    ShapeRule Rule;
                    foreach (ShapeRule tmpRule in Rules)
                    {
                        Rule = tmpRule;
                        // scan for "ShowOnTag" in rule equation
                        if (Rule.Equation.Contains("ShowOnTag"))
                        {
                            string StrIn;
                            int TmpI;
                            StrIn = Rule.LegName;
                            TmpI = Components.IndexOf(StrIn);
                            Shape welvaLixShp = this;
                            // A new validation object is built for each matching rule, and this
                            // shape, m_Local and m_BarSizeData are passed by ref.
                            welvaLixShapeValidation welvaLixShpVal = new welvaLixShapeValidation(ref welvaLixShp, m_Local, ref m_BarSizeData);
                            welvaLixShpVal.ProcessFormulaRule(Rule.RuleNum, welvaLixShpVal.BarMarkInfo.BarSzKey,UML, welvaLixShpVal.BarMarkInfo, BldgCodeKey, -1);                                                        
                        }
                    }


                    // Calculate Bounding Rectangle
                    this.FindBoundingRectangle(ref XX, OrigPlane, DrawMode, PadDistance, false, useLineWgt);

                    RefineCoordinates(XX, sPlane);

                    // Uses the same capped refinement loop as the leg-names modes: at most 20
                    // extra passes.
                    var ii = default(int);
                    ii = 1;
                    do
                    {
                        if (FindBoundingRectangle(ref XX, OrigPlane, DrawMode, PadDistance, true, useLineWgt) == false)
                            break;

                        RefineCoordinates(XX, sPlane);
                        ii = ii + 1;
                    }
                    while (ii <= 20);

                    FindBoundingRectangle(ref XX, OrigPlane, DrawMode, PadDistance, true, useLineWgt);
                    this.CenterPicture(XX);

                    break;
                case DrawModeTypes.ScaledPictureRefined:
                    // The drawable area is shrunk by 5 horizontally and 3 vertically before
                    // scaling.
                    XX.Width -= 5;
                    XX.Height -= 3;
                    // Scales to true size first. The bounding rectangle must be computed before
                    // end-prep points are calculated against XX.
                    this.ScaleShape();
                    this.FindBoundingRectangle(ref XX, OrigPlane, DrawMode, PadDistance, false, useLineWgt);

                    if (shpHasEndPreps || LeftEndPrepKey > 0 || RightEndPrepKey > 0)
                    {
                        // In this mode, start and end end-prep points are calculated for every
                        // component, not only the legs next to end preps. The bounding rectangle
                        // is then recomputed.
                        foreach (ShapeComponent TmpComp in Components)
                        {
                            Comp = TmpComp;
                            EndType = "S";
                            this.CalculateEndPrepPoints(ref Comp, ref EndType, ref XX, ref DrawMode);
                            EndType = "E";
                            this.CalculateEndPrepPoints(ref Comp, ref EndType, ref XX, ref DrawMode);
                        }
                        FindBoundingRectangle(ref XX, OrigPlane, DrawMode, PadDistance, false, useLineWgt);
                    }

                    // Scaled pictures get a single refinement, with no iteration.
                    RefineCoordinates(XX, sPlane);
                    this.FindBoundingRectangle(ref XX, OrigPlane, DrawMode, PadDistance, false, useLineWgt);
                    this.CenterPicture(XX);
                    break;


            }

            // The surface is cleared and the grid drawn before any component, so components appear
            // on top.
            XX.Clear();
            XX.DrawGrid(iDrawGridType);

            if (useLineWgt)
            {
                // The ISO cube is drawn only when useLineWgt is set, which means full-picture
                // modes on the ISO plane.
                XX.DrawIsoCube(TopLeftX,TopLeftY);
                
            }

            ;
            foreach (ShapeComponent TmpComp in Components)
            {
                Comp = TmpComp;
                if ((showQuarterIn && ShapeModes.IsWitnessType(Comp.ElemType)))
                {
                    // Witness legs are grey only in the full-picture modes. Every other leg starts
                    // black.
                    lngColor = XX.GetColor("GRAY");
                }
                else
                {
                    lngColor = XX.GetColor("BLACK");
                }

                ;
                if (sHighLightLegNames is object)
                {

                    // The list is split on commas without trimming, so "A, B" yields " B", which
                    // does not match leg "B". Sorting is required because BinarySearch expects a
                    // sorted array, and both use the same default comparer.
                    string[] HighLightedLegs = sHighLightLegNames.Split(',');
                    Array.Sort(HighLightedLegs);

                    if (Array.BinarySearch(HighLightedLegs, Comp.LegName) >= 0)
                    {
                        // Red overrides grey and black. The default empty string gives one empty
                        // entry, which matches only a leg with an empty name.
                        lngColor = XX.GetColor("RED");
                    }
                }
                // Leg visibility is judged with the original plane, while drawing and dimension
                // visibility use sPlane, which can be "XY" after the TP path. The dimension and
                // inset flags are passed negated.
                if (Comp.GetLegDisplayFlag(ref DrawMode, ref OrigPlane))
                {
                    this.DrawSpecificComponent(sPlane, Comp, lngColor, XX, !Comp.GetDimDisplayFlag(ref DrawMode, ref sPlane), !blnFirstInset, DrawMode, PenWidth, blnExternalTurns);
                }
            }

            ;
            // Called only after every component is drawn, so drawing sees the refined coordinates.
            this.RestoreOriginalCoordinates();

            foreach (ShapeComponent TmpComp in Components)
            {
                Comp = TmpComp;
                // Point references in each simple element are nulled before the list is dropped.
                if (Comp.SimpleElements is object)
                {
                    SimpleElement tmpEl;
                    foreach (SimpleElement tmp in Comp.SimpleElements)
                    {
                        tmpEl = tmp;
                        tmpEl.Pt1 = null;
                        tmpEl.Pt2 = null;
                    }
                }
                Comp.SimpleElements = null;
                // Display flags are copied back from the first snapshot entry whose leg name
                // matches, ignoring case. This undoes the hiding of end-prep entries.
                foreach (ShapeComponent TmpComp1 in Comps)
                {
                    Comp1 = TmpComp1;
                    if (Operators.CompareString(Strings.UCase(Comp1.LegName), Strings.UCase(Comp.LegName), false) == 0)
                    {
                        Comp.DspElem = Comp1.DspElem;
                        Comp.DspElemDim = Comp1.DspElemDim;
                        Comp.DspElemDimFront = Comp1.DspElemDimFront;
                        Comp.DspElemDimIso = Comp1.DspElemDimIso;
                        Comp.DspElemDimSide = Comp1.DspElemDimSide;
                        Comp.DspElemDimTop = Comp1.DspElemDimTop;
                        Comp.DspOnRpt = Comp1.DspOnRpt;
                        Comp.DspOnScrn = Comp1.DspOnScrn;
                        Comp.WitnessPlane = Comp1.WitnessPlane;
                        break;
                    }
                }

                // Removes the start (SEP1–SEP4) and end (EEP1–EEP4) end-prep coordinates. Each
                // call removes at most one coordinate of that type, matched ignoring case.
                CoordType = "SEP1";
                this.RemoveCoord(ref Comp, ref CoordType);
                CoordType = "SEP2";
                this.RemoveCoord(ref Comp, ref CoordType);
                CoordType = "SEP3";
                this.RemoveCoord(ref Comp, ref CoordType);
                CoordType = "SEP4";
                this.RemoveCoord(ref Comp, ref CoordType);
                CoordType = "EEP1";
                this.RemoveCoord(ref Comp, ref CoordType);
                CoordType = "EEP2";
                this.RemoveCoord(ref Comp, ref CoordType);
                CoordType = "EEP3";
                this.RemoveCoord(ref Comp, ref CoordType);
                CoordType = "EEP4";
                this.RemoveCoord(ref Comp, ref CoordType);
            }

            // The snapshot is emptied and the font released, so repeated calls to Draw start from
            // the restored components.
            Comps.Clear();
            Comps = null;
            XX.DeleteFont();
            XX = null;
        }
        #endregion
        /// <summary>
        /// A rule equation beginning with NUMERIC (any case) sets its leg to DepDimLeft unless the
        /// leg is already DepDimRight. NUMLXTRNS or NUMRXTRNS sets DepDimRight. Because NUMERIC
        /// never overwrites DepDimRight, a leg with rules "Numeric" and "NumRXtrns" ends
        /// DepDimRight in either order.
        /// </summary>
        private void SetComponentTypeBasedOnRules()
        {
            ShapeComponent Comp;
            ShapeRule Rule;
            foreach (ShapeRule tmpRule in m_Rules)
            {
                Rule = tmpRule;
                if (Operators.CompareString(Strings.UCase(Strings.Left(Rule.Equation, 7)), "NUMERIC", false) == 0)
                {
                    // The rule's leg is looked up by name through IndexOf. The component is then
                    // changed in place.
                    Comp = m_Comps[m_Comps.IndexOf(Rule.LegName)];
                    if (Comp.DimType != DimensionType.DepDimRight)
                    {
                        Comp.DimType = DimensionType.DepDimLeft;
                    }
                }
                else
                {
                    if ((Operators.CompareString(Strings.UCase(Strings.Left(Rule.Equation, 9)), "NUMLXTRNS", false) == 0) | (Operators.CompareString(Strings.UCase(Strings.Left(Rule.Equation, 9)), "NUMRXTRNS", false) == 0))
                    {
                        Comp = m_Comps[m_Comps.IndexOf(Rule.LegName)];
                        Comp.DimType = DimensionType.DepDimRight;
                    }
                }
            }
        }

        #region Bar Sizes/Cover/Line Weights
        /// <summary>
        /// Loads the bar and witness leg line weight factors for a location and output type
        /// </summary>
        /// <param name="LocID"></param>
        /// <param name="OutputType"></param>
        /// <remarks></remarks>
        public void GetLineWeightInfo(string LocID, OutputType OutputType)
        {
            // Declaring local variables
            SqlCommand cmd;
            SqlConnection cn;
            SqlDataReader dbReader;
            string SQL = string.Empty;

            // The connection uses the shape's ConnectionString and is opened for this single
            // query.
            cn = new SqlConnection(ConnectionString);
            cmd = null;
            dbReader = null;
            cn.Open();
            // LocID is bound as a parameter (null becomes DBNull), and the OutputType enum is
            // appended as its integer value. NOLOCK reads without taking shared locks.
            SQL = "SELECT BarLegFactor, WitLegFactor FROM tasEnvLocShapeLineWgt WITH (NOLOCK) WHERE LocID = @LocID AND OutputTypeID = " + ((int)OutputType).ToString();
            cmd = new SqlCommand(SQL, cn);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@LocID", (object)LocID ?? DBNull.Value);
            dbReader = cmd.ExecuteReader();
            // Only the first row is read. If there is no row, both factors keep their previous
            // values.
            if (dbReader.Read())
            {
                // A DBNull column gives a factor of 0.
                m_BarLegFactor = Conversions.ToDouble(Interaction.IIf(Information.IsDBNull(dbReader["BarLegFactor"]), 0, dbReader["BarLegFactor"]));
                m_WitLegFactor = Conversions.ToDouble(Interaction.IIf(Information.IsDBNull(dbReader["WitLegFactor"]), 0, dbReader["WitLegFactor"]));
            }

            // The reader, command and connection are closed or disposed in this order after the
            // read.
            dbReader.Close();
            cmd.Dispose();
            cn.Close();
            cn.Dispose();
        }

        /// <summary>
        /// Loads the shape with GetShapeInfo and then its line-weight factors, in that order. It
        /// returns 0 whatever happens.
        /// </summary>
        public int GetShapeInfo2(int ShpNameKey, string LocID, OutputType OutputType)
        {
            GetShapeInfo(ShpNameKey);
            GetLineWeightInfo(LocID, OutputType);
            return 0;
        }

        #endregion

    }
    #endregion
}
