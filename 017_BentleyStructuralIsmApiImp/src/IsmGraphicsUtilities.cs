using System;

using System.Collections.Generic;






using System.Xml.Serialization;



using Bentley.Structural.Ism.Api_5_0;




using Bentley.ECObjects;



using Bentley.GeometryNET;

using Bentley.Structural.PropertyCatalog.Client;

using Bentley.ECObjects.Instance;



using System.Diagnostics;



using Bentley.EC.Persistence.Query;


using ECNamespaces = Bentley.ECObjects.Schema;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Static helpers that turn catalog instances for decks, solid sections and joists into
    /// drawable geometry. Each entry point returns null or false instead of throwing when the input
    /// has no usable data.
    /// </summary>
    public static class IsmGraphicsUtilities
    {
        /// <summary>
        /// Get the profile of the surface of a Deck
        /// </summary>
        /// <param name="steelDeck"></param>
        /// <returns>Bentley.Geometry.Common.ICurve</returns>
        public static Geometry.Common.ICurve SteelDeckProfile(IECInstance steelDeck)
        {
            // A null profile from the builder is passed back as null, so callers must be ready for
            // a deck with no drawable surface.
            var ddd = IsmSteelDeckGeometryBuilder.GetDeckProfileInInternalUnits(steelDeck);
            if (null == ddd)
                return null;
            else
                return (Geometry.Common.ICurve)ddd.CommonGeometry();
        }

        /// <summary>
        /// Get the overlapping width of a steel deck type
        /// Returns 0.0 if something unexpected happens
        /// </summary>
        /// <param name="tableSteelDeck"></param>
        /// <returns>Overlapping width as a double</returns>
        public static double TableSteelDeckOverlap(IECInstance tableSteelDeck)
        {
            // Each of these four properties is read through the indexer without a null check, so
            // the deck instance must have all of them.
            String organization = tableSteelDeck["Organization"].StringValue;
            String revision = tableSteelDeck["Revision"].StringValue;
            String profileName = tableSteelDeck["ProfileName"].StringValue;
            double? thickness = tableSteelDeck["Thickness"].DoubleValue;
            // The lookup works in API units and gives null when the deck is not in the catalog.
            // That case is reported as 0 rather than as an error.
            double? overlapWidth = IsmSpcDecks.GetOverlapWidth
                (organization, revision, profileName, thickness);

            // A 0 here means either a real zero overlap or no catalog entry; the two cannot be
            // told apart.
            return (null == overlapWidth) ? 0 :
                IsmUnitConverter.ApiToInternalLength((double)overlapWidth);
        }

        // Sometimes the sections returned by GenerateSolidSectionShape
        // start at (0, 0), but there are also other times where the origin is not
        // at the lower left. Therefore a placement point is needed

        /// <summary>
        /// This method returns the shape geometry of the input section.
        /// </summary>
        /// <param name="constantSolidSection"></param>
        /// <returns>The shape of the section, or null if it has none</returns>
        public static Geometry.Common.IGeometry GenerateSolidSectionShape
            (IECInstance constantSolidSection)
        {
            // A missing Shape property and a property that is present but null are both treated as
            // "no shape".
            IECPropertyValue shapeProp = constantSolidSection["Shape"];
            if (shapeProp == null || shapeProp.IsNull)
                return null;

            // The native value is cast directly, so a Shape holding anything other than common
            // geometry throws instead of returning null.
            Geometry.Common.IGeometry structGeometry =
                    (Geometry.Common.IGeometry)shapeProp.NativeValue;
            return structGeometry;
        }

        /// <summary>
        /// This method Translates predefined section placement points 
        /// into coordinates using the Shape of the input section.
        /// </summary>
        /// <param name="constantSolidSection"></param>
        /// <param name="placementPoint"></param>
        /// <returns>A section placement point depending on the Shape</returns>
        public static Geometry.Common.IGeometry CalculatePlacementPoint
            (IECInstance constantSolidSection, IsmSectionPlacementPoint placementPoint)
        {
            // The shape origin is not always at the lower left, so the placement point is measured
            // from the shape itself and not assumed.
            Geometry.Common.IGeometry geometry = GenerateSolidSectionShape(constantSolidSection);
            
            if (geometry == null)
                return null;

            // The conversion may give null for geometry that is not a 2D shape, and that null is
            // passed on.
            IsmShape2D section = (IsmShape2D)(IsmGeometryHelper.ToIsmGeometry
                (geometry, PropertyGeometryType.Shape2D));

            if (section == null)
                return null;

            // The shape is scaled by one meter in API units before the catalog section is built,
            // because the temporary section is created from API units. Skipping this puts the
            // point at the wrong scale.
            double apiUnits = IsmUnits.OneMeterInApiUnits();
            section = section.Scaled(apiUnits);

            // Can't use IsmSectionProperties because there is a function 
            // requirement that Api/Imp arenot dependant on each other
            SpcSection Internaldrunkensection
                = IsmSpcSections.CreateTemporarySectionFromApiUnits(section);

            // The point comes back in internal units, and null means the section has no such
            // placement point.
            IsmPoint2D pt = IsmSpcSections.PlacementPointInInternalUnits
                (Internaldrunkensection, placementPoint);
            if (null == pt)
                return null;
            else
                return pt.CommonGeometry();
        }

        /// <summary>
        /// Get the geometry of an open-web steel joist
        /// Note that many non-JIS joists (as well as girders) can be considered
        /// joists for the purpose of graphical output
        /// </summary>
        /// <param name="steelJoist">The joist instance, assumed to be a valid steel joist</param>
        /// <param name="spanLength">Span length in meters for detailed truss profile calculation, 0 to get a general profile</param>
        /// <param name="topChord">Top chord profile</param>
        /// <param name="bottomChord">Bottom chord profile</param>
        /// <param name="webs">Web profiles (lines from top to bottom if vertical, left to right if horizontal)</param>
        /// <param name="topChordShape">Top chord Shape</param>
        /// <param name="bottomChordShape">Bottom chord Shape</param>
        /// <param name="webShapes">Web Shapes</param>
        /// <returns>True if completed successfully, false otherwise</returns>
        public static bool GetJoistGeometry(IECInstance steelJoist, double spanLength, out Geometry.Common.IGeometry topChord, out Geometry.Common.IGeometry bottomChord, out List<Geometry.Common.IGeometry> webs, out Geometry.Common.IGeometry topChordShape, out Geometry.Common.IGeometry bottomChordShape, out List<Geometry.Common.IGeometry> webShapes)
        {
            // Every out parameter is set on every path, including the catch, so callers always get
            // defined values and only need to check the return.
            try
            {
                topChordShape = null;
                bottomChordShape = null;
                webShapes = null;

                PropertyCatalog.Client.CMSJoist spcJoist = GetSpcJoist(steelJoist);
                if (null == spcJoist)
                {
                    topChord = null;
                    bottomChord = null;
                    webs = null;
                    return false;
                }

                // spanLength is given in meters and the catalog works in API units. localUnits
                // reverses that scaling, so output is in meters. For example, if one meter is 1000
                // API units, a 12 m span becomes 12000 and results are multiplied by 0.001.
                double apiUnits = IsmUnits.OneMeterInApiUnits();
                double localUnits = 1.0 / apiUnits;
                double apiLength = spanLength * apiUnits;

                IsmShape2D tcsh, bcsh;
                List<IsmShape2D> wsh;
                IsmPoint2D tcTranslation = null;
                IsmPoint2D bcTranslation = null;
                // Shapes are optional. If they are missing, the chord shape outputs stay null and
                // the webs are not shifted.
                if (IsmSpcJoists.GetJoistShapes(spcJoist, apiLength, out tcsh, out bcsh, out wsh))
                {
                    // The offset lowers by the top of the chord's bounding box, so web ends meet
                    // the chord edge and not its centerline. For example, a max Y of 0.05 gives an
                    // offset of (0, -0.05).
                    if (tcsh != null)
                    {
                        // Move the chord up
                        tcTranslation = new IsmPoint2D(0, -tcsh.BoundingBox.MaxPoint.Y);
                        topChordShape = tcsh.Scaled_Geometric(localUnits).CommonGeometry();
                    }
                    // The offset is minus the bottom of the chord's bounding box. Since MinY is
                    // usually negative, this moves web ends up onto the bottom chord.
                    if (bcsh != null)
                    {
                        // Move the chord down
                        bcTranslation = new IsmPoint2D(0, -bcsh.BoundingBox.MinPoint.Y);
                        bottomChordShape = bcsh.Scaled_Geometric(localUnits).CommonGeometry();
                    }

                    // Process webs
                    if (wsh != null)
                    {
                        webShapes = new List<Geometry.Common.IGeometry>(wsh.Count);
                        foreach (var web in wsh)
                        {
                            Geometry.Common.IGeometry current = web.Scaled_Geometric(localUnits).CommonGeometry();
                            webShapes.Add(current);
                        }
                    }
                }


                IsmCurve2D tc, bc;
                List<IsmLineSegment2D> w;
                // The profile is always fetched, whether or not shapes were found. tc, bc and w
                // are used without a null check, so a null result lands in the catch block and
                // returns false.
                IsmSpcJoists.GetJoistProfile(spcJoist, apiLength, out tc, out bc, out w);

                IsmGeometric tcc = tc.Scaled_Geometric(localUnits);
                topChord = tcc.CommonGeometry();

                IsmGeometric bcc = bc.Scaled_Geometric(localUnits);
                bottomChord = bcc.CommonGeometry();

                // Process webs
                webs = new List<Geometry.Common.IGeometry>(w.Count);
                foreach (var ws in w)
                {
                    IsmPoint2D startPoint = ws.StartPoint;
                    IsmPoint2D endPoint = ws.EndPoint;
                    // Each web is ordered top to bottom so that the top chord offset goes on the
                    // start point and the bottom chord offset on the end. Removing this flip would
                    // shift the wrong end of any web stored bottom-up.
                    if (startPoint.Y < endPoint.Y) // if needed, flip coordinates
                    {
                        IsmPoint2D tmp = startPoint;
                        startPoint = endPoint;
                        endPoint = tmp;
                    }
                    // Move the chords back in place
                    if (tcTranslation != null)
                        startPoint = startPoint.Plus(tcTranslation);
                    if (bcTranslation != null)
                        endPoint = endPoint.Plus(bcTranslation);

                    // The adjusted segment is built in API units first and then scaled to meters,
                    // the same as the chords.
                    IsmLineSegment2D tmpws = new IsmLineSegment2D(startPoint, endPoint);
                    IsmGeometric wsc = tmpws.Scaled_Geometric(localUnits);
                    webs.Add(wsc.CommonGeometry());
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any failure is logged and turned into false with all outputs null. This overload
                // never throws.
                IsmLogger.error(ex, "Unexpected exception in GetJoistGeometry()", null);

                topChord = null;
                bottomChord = null;
                webs = null;
                topChordShape = null;
                bottomChordShape = null;
                webShapes = null;
                return false;
            }
        }

        /// <summary>
        /// Get the geometry of an open-web steel joist
        /// Note that many non-JIS joists (as well as girders) can be considered
        /// joists for the purpose of graphical output
        /// </summary>
        /// <param name="steelJoist">The joist</param>
        /// <param name="spanLength">Span length in meters for detailed truss profile calculation, 0 to get a general profile</param>
        /// <param name="topChord">Top chord profile</param>
        /// <param name="bottomChord">Bottom chord profile</param>
        /// <param name="webs">Web profiles (lines from top to bottom if vertical, left to right if horizontal)</param>
        /// <param name="topChordShape">Top chord Shape</param>
        /// <param name="bottomChordShape">Bottom chord Shape</param>
        /// <param name="webShapes">Web Shapes</param>
        /// <returns>True if completed successfully, false otherwise</returns>
        public static bool GetJoistGeometry(IsmSteelJoist steelJoist, double spanLength, out IsmCurve2D topChord, out IsmCurve2D bottomChord, out List<IsmLineSegment2D> webs, out IsmShape2D topChordShape, out IsmShape2D bottomChordShape, out List<IsmShape2D> webShapes)
        {
            // This overload works in the caller's units, with no meter scaling, and changes the
            // webs list in place.
            try
            {
                topChordShape = null;
                bottomChordShape = null;
                webShapes = null;

                PropertyCatalog.Client.CMSJoist spcJoist = steelJoist.GetSpcJoist();
                if (null == spcJoist)
                {
                    topChord = null;
                    bottomChord = null;
                    webs = null;
                    return false;
                }

                IsmPoint2D tcTranslation = null;
                IsmPoint2D bcTranslation = null;
                // Shapes are written straight into the out parameters. If this call returns false,
                // whatever it set in them is still returned to the caller.
                if (IsmSpcJoists.GetJoistShapes(spcJoist, spanLength,
                    out topChordShape, out bottomChordShape, out webShapes))
                {
                    if (topChordShape != null)
                        // Move the chord up
                        tcTranslation = new IsmPoint2D(0, -topChordShape.BoundingBox.MaxPoint.Y);
                    if (bottomChordShape != null)
                        // Move the chord down
                        bcTranslation = new IsmPoint2D(0, -bottomChordShape.BoundingBox.MinPoint.Y);
                }

                IsmSpcJoists.GetJoistProfile(spcJoist, spanLength,
                    out topChord, out bottomChord, out webs);

                // The list entries are replaced one by one rather than rebuilt, so the list
                // returned is the one the profile call produced.
                for (int i = 0, n = webs.Count; i < n; i++)
                {
                    IsmLineSegment2D current = webs[i];
                    IsmPoint2D startPoint = current.StartPoint;
                    IsmPoint2D endPoint = current.EndPoint;
                    // The same top-to-bottom ordering as the other overload keeps each chord
                    // offset on the correct web end.
                    if (startPoint.Y < endPoint.Y) // flip coordinates
                    {
                        IsmPoint2D tmp = startPoint;
                        startPoint = endPoint;
                        endPoint = tmp;
                    }
                    // Move the chords back in place
                    if (tcTranslation != null)
                        startPoint = startPoint.Plus(tcTranslation);
                    if (bcTranslation != null)
                        endPoint = endPoint.Plus(bcTranslation);

                    IsmLineSegment2D tmp2 = new IsmLineSegment2D(startPoint, endPoint);
                    webs[i] = tmp2;
                }

                return true;
            }
            catch (Exception ex)
            {
                IsmLogger.error(ex, "Unexpected exception in GetJoistGeometry()", null);

                topChord = null;
                bottomChord = null;
                webs = null;
                topChordShape = null;
                bottomChordShape = null;
                webShapes = null;
                return false;
            }
        }

        /// <summary>
        /// Get the SPC joist corresponding to a given ECInstance joist
        /// </summary>
        /// <param name="steelJoist">The ECInstance joist</param>
        /// <returns>The corresponding SPC joist if possible, null otherwise</returns>
        private static CMSJoist GetSpcJoist(IECInstance steelJoist)
        {
            // The joist type is chosen by exact EC class name. Any other class gives null, and the
            // callers report that as failure.
            switch (steelJoist.ClassDefinition.Name)
            {
                case "IsmParallelChordSteelJoist":
                    return IsmParallelChordSteelJoist.GenerateSpcJoist(steelJoist);
                case "IsmSjiParallelChordJoistGirder":
                    return IsmSjiParallelChordJoistGirder.GenerateSpcJoist(steelJoist);
                case "IsmTableSteelJoist":
                    return IsmTableSteelJoist.GenerateSpcJoist(steelJoist);
                default:
                    return null;
            }
        }
    }
}
