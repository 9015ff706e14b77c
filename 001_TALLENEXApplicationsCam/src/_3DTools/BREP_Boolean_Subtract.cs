/*
 * Subtracts a list of cutting solids from a master solid. Each planar BrepSolid is converted into
 * the LorviVia_BREP form, BREPOperations.SubtractBREPFromBREP is run on the results, and the
 * output is converted back. The inbound path walks lump, shell, face, loop and coedge, and writes
 * every coedge as an edge between explicit start and end positions. The outbound path builds one
 * Vertex list from the result's vertex positions, then rebuilds the topology so that edges point
 * into that list by index and coedges in one shell share Edge objects. A curved first lump on any
 * input, or an exception while converting the inputs or subtracting, returns the master unchanged.
 */
using System;
using BREP_Conversion;
using System.Collections.Generic;
using TALLENEX.Shared.Geometry.SolidModel;
using TALLENEX.Shared.Geometry;

namespace TALLENEX.Applications.Cam._3DTools
{
    public static class BREP_Boolean_Subtract
    {
        /// <summary>
        /// Form a BREP geometry from one input BREP, cutting material away depending on the second input BREP.
        /// </summary>
        /// <param name="master">BREP to cut material from.</param>
        /// <param name="cutSolids">BREPs to use as cutting forms.</param>
        public static BrepSolid PerformBREPSubtraction(BrepSolid master, List<BrepSolid> cutSolids)
        {
            // Check for first lump curved surface
            if(HasFirstLumpGotCurvedSurface(master))
            {
                // The master instance itself is returned, not a copy, so a skipped subtraction
                // hands back the very object that was passed in.
                return master;
            }

            // Only the first lump of each cutter is checked here. A non-Plane surface in a later
            // lump makes ConvertToLorviViaBrepFace throw, and the catch below also returns the
            // master.
            foreach(BrepSolid cutSolid in cutSolids)
            {
                if(HasFirstLumpGotCurvedSurface(cutSolid))
                {
                    return master;
                }
            }

            // Convert BREP type.
            LorviVia_BREP brepOutput;

            // The try block covers only the inbound conversion and the subtraction. Exceptions
            // raised by the outbound conversion further down reach the caller.
            try
            {
                LorviVia_BREP brep = ConvertToLorviViaBREP(master);

                List<LorviVia_BREP> cutBreps = new List<LorviVia_BREP>();

                foreach(BrepSolid cutSolid in cutSolids)
                {
                    LorviVia_BREP cutBrep = ConvertToLorviViaBREP(cutSolid);

                    cutBreps.Add(cutBrep);
                }

                brepOutput = BREPOperations.SubtractBREPFromBREP(brep, cutBreps);
            }
            catch(Exception e)
            {
                System.Diagnostics.Trace.WriteLine("Exception occured when performing BRep cut operation: " + e.Message);
                return master;
            }

            // Convert BREP type.
            BrepSolid brepSolidOutput = new BrepSolid();
            // This single vertex list is shared by every lump. CreateCoEdge indexes it with the
            // result edges' start and end vertex indices, so those indices must be positions in
            // this list.
            List<LorviVia_BREP_Vector3> vertexPositions = brepOutput.VertexPositions();
            List<Vertex> occBRepVertices = new List<Vertex>();
            foreach (LorviVia_BREP_Vector3 v in vertexPositions)
            {
                Vertex vertex = new Vertex(new Vector3(v.X(), v.Y(), v.Z()));
                occBRepVertices.Add(vertex);
            }

            List<LorviVia_BREP_Lump> convertedLumpsList = brepOutput.Lumps();
            for (int i = 0; i < convertedLumpsList.Count; i++)
            {
                var lump = CreateLump(convertedLumpsList[i], occBRepVertices);

                brepSolidOutput.AddLump(lump);
            }

            return brepSolidOutput;
        }

        /// <summary>
        /// LumpList[0] is indexed without a count check, so a solid with no lumps throws from here.
        /// The call sits before the try block in PerformBREPSubtraction, so that exception is not
        /// caught. Faces in later lumps are not examined.
        /// </summary>
        public static bool HasFirstLumpGotCurvedSurface(BrepSolid solid)
        {
            foreach(Shell shell in solid.LumpList[0].ShellList)
            {
                foreach(Face face in shell.FaceList)
                {
                    if(face.HasCurvedSurface)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Rebuilds the lump's shells in their original order, all referring to the shared vertex
        /// list.
        /// </summary>
        private static Lump CreateLump(LorviVia_BREP_Lump convert, List<Vertex> occBRepVertices)
        {
            List<LorviVia_BREP_Shell> convertShells = convert.Shells();

            List<Shell> shellsList = new List<Shell>();

            for (int i = 0; i < convertShells.Count; i++)
            {
                shellsList.Add(CreateShell(convertShells[i], occBRepVertices));
            }

            return new Lump(shellsList.ToArray());
        }

        private static Shell CreateShell(LorviVia_BREP_Shell convert, List<Vertex> occBRepVertices)
        {
            List<LorviVia_BREP_Face> convertFaces = convert.Faces();

            List<Face> faceList = new List<Face>();

            // The edge-sharing table starts empty for each shell. Coedges are matched and reused
            // only among faces of the same shell and never across shells.
            List<Tuple<int, int, Edge>> edges = new List<Tuple<int, int, Edge>>();

            for (int i = 0; i < convertFaces.Count; i++)
            {
                faceList.Add(CreateFace(convertFaces[i], ref edges, occBRepVertices));
            }

            return new Shell(faceList.ToArray());                        
        }

        /// <summary>
        /// The loops are built first, then the plane is rebuilt from the surface's normal
        /// components and distance. The loops are reordered so that an outer loop comes first.
        /// </summary>
        private static Face CreateFace(LorviVia_BREP_Face convert, ref List<Tuple<int, int, Edge>> edges, List<Vertex> occBRepVertices)
        {
            var convertLoops = convert.Loops();
            var numLoops = convertLoops.Count;

            var loops = new List<Loop>();
            for (int i = 0; i < numLoops; i++)
                loops.Add(CreateLoop(convertLoops[i], ref edges, occBRepVertices));

            LorviVia_BREP_Surface surface = convert.GetSurface();

            double nx, ny, nz, D;
            nx = surface.NormalX();
            ny = surface.NormalY();
            nz = surface.NormalZ();
            D = surface.Distance();

            Vector3 normal = new Vector3(nx, ny, nz);
            Plane plane = new Plane(normal, D);

            // ensure the first loop is not a hole's loop
            Vector3 startPoint = loops[0].CoedgeList[0].StartVertex.Position;
            // If the first loop's first start vertex lies on another loop's polygon within a 0.001
            // tolerance, the first loop is treated as a hole inside that loop. For example, if
            // loop 0 starts at (1,1) and loop 1 is a square from (0,0) to (4,4), holeIdx becomes
            // 1. The search stops at the first match. With one loop it does not run, and an empty
            // first loop throws when CoedgeList[0] is read.
            int holeIdx = -1;
            for (int i = 1; holeIdx < 0 && i < numLoops; i++)   // don't need to start from 0, we know zero is in a facet
            {
                if (Functions.PointOnPolygon(startPoint, loops[i].GetLoopFacets(), 0.001, normal))
                    holeIdx = i;
            }

            // A holeIdx of -1 means no loop contains the first loop's start point, and the order
            // is kept.
            if (holeIdx > 0)    // swap the hole's loop with the first loop
            {
                Loop temp = loops[0];
                loops[0] = loops[holeIdx];
                loops[holeIdx] = temp;
            }

            return new Face(plane, loops.ToArray());
        }

        /// <summary>
        /// Converts each coedge in order, threading the shell's edge table through so that repeated
        /// vertex pairs resolve to one Edge.
        /// </summary>
        private static Loop CreateLoop(LorviVia_BREP_Loop convert, ref List<Tuple<int, int, Edge>> edges, List<Vertex> occBRepVertices)
        {
            List<LorviVia_BREP_CoEdge> convertCoEdges = convert.CoEdges();

            List<Coedge> coedgeList = new List<Coedge>();

            for (int i = 0; i < convertCoEdges.Count; i++)
            {
                coedgeList.Add(CreateCoEdge(convertCoEdges[i], ref edges, occBRepVertices));
            }

            return new Loop(coedgeList.ToArray());
        }

        /// <summary>
        /// Worked case: the first coedge 3→7 creates an Edge and records (3,7, edge). A later 7→3
        /// finds that entry, reuses the same Edge and marks it Reversed, while another 3→7 reuses
        /// it as Forward. Orientation depends only on how the indices compare with the stored pair.
        /// Newly created edges are always Forward.
        /// </summary>
        private static Coedge CreateCoEdge(LorviVia_BREP_CoEdge convert, ref List<Tuple<int, int, Edge>> edges, List<Vertex> occBRepVertices)
        {
            Edge lorviViaEdge = null;

            LorviVia_BREP_Edge convertEdge = convert.Edge();

            int sourceVertexIndex = convertEdge.StartVertexIndex();
            int destinationVertexIndex = convertEdge.EndVertexIndex();

            bool existingEdgeReversed = false;

            // See if an edge with the same endpoints has already been created, if so re-use it
            for (int j = 0; lorviViaEdge == null && j < edges.Count; j++)
            {
                var edge = edges[j];

                int oldSourceIndex = edge.Item1;
                int oldDestinationIndex = edge.Item2;

                // Keep same orientation
                if (oldSourceIndex == sourceVertexIndex && oldDestinationIndex == destinationVertexIndex)
                {
                    lorviViaEdge = edge.Item3;
                }

                // test opposing orientation
                else if (oldSourceIndex == destinationVertexIndex && oldDestinationIndex == sourceVertexIndex)
                {
                    lorviViaEdge = edge.Item3;
                    existingEdgeReversed = true;
                }
            }

            if (lorviViaEdge == null)
            {
                // The vertex indices must fall within occBRepVertices, otherwise the list indexer
                // throws.
                lorviViaEdge = new Edge(occBRepVertices[(int)sourceVertexIndex], occBRepVertices[(int)destinationVertexIndex]);

                var edge = new Tuple<int, int, Edge>(sourceVertexIndex, destinationVertexIndex, lorviViaEdge);
                edges.Add(edge);
            }

            Coedge.Direction orientation = existingEdgeReversed ? Coedge.Direction.Reversed : Coedge.Direction.Forward;

            return new Coedge(null, lorviViaEdge, orientation);
        }

        /// <summary>
        /// Copies the three components into a Vector3.
        /// </summary>
        private static Vector3 ConvertToVector3(LorviVia_BREP_Vector3 vector)
        {
            return new Vector3(vector.X(), vector.Y(), vector.Z());
        }

        /// <summary>
        /// Copies the three components into a new Vertex.
        /// </summary>
        private static Vertex ConvertToVertex(LorviVia_BREP_Vector3 vector)
        {
            return new Vertex(new Vector3(vector.X(), vector.Y(), vector.Z()));
        }

        /// <summary>
        /// Converts each lump in list order into the LorviVia_BREP form.
        /// </summary>
        private static LorviVia_BREP ConvertToLorviViaBREP(BrepSolid brep)
        {
            var acBrep = new LorviVia_BREP();
            foreach(Lump lump in brep.LumpList)
            {
                acBrep.AddLump(ConvertToLorviViaBrepLump(lump));
            }
            return acBrep;
        }

        private static LorviVia_BREP_Lump ConvertToLorviViaBrepLump(Lump lump)
        {
            var acBrepLump = new LorviVia_BREP_Lump();

            foreach(Shell shell in lump.ShellList)
            {
                acBrepLump.AddShell(ConvertToLorviViaBrepShell(shell));
            }

            return acBrepLump;
        }

        private static LorviVia_BREP_Shell ConvertToLorviViaBrepShell(Shell shell)
        {
            var acBrepShell = new LorviVia_BREP_Shell();

            foreach(Face face in shell.FaceList)
            {
                acBrepShell.AddFace(ConvertToLorviViaBrepFace(face));
            }

            return acBrepShell;
        }

        /// <summary>
        /// Only Plane surfaces are accepted, and any other surface type throws. The normal and
        /// distance are narrowed to float for the LorviVia_BREP_Surface constructor, so some
        /// precision is lost on the way in.
        /// </summary>
        private static LorviVia_BREP_Face ConvertToLorviViaBrepFace(Face face)
        {
            var plane = face.Surface as Plane;

            if(plane == null)
            {
                throw new Exception("Cannot yet deal with curved surfaces.");
            }

            var normal = plane.Normal;
            var surface = new LorviVia_BREP_Surface((float)normal.X, (float)normal.Y, (float)normal.Z, (float)plane.Distance);

            var loops = new List<LorviVia_BREP_Loop>();
            foreach(Loop loop in face.LoopList)
            {
                var loopResult = ConvertToLorviViaBrepLoop(loop);
                loops.Add(loopResult);
            }

            return new LorviVia_BREP_Face(surface, loops);
        }

        /// <summary>
        /// Each coedge becomes a new LorviVia_BREP_Edge built from copied start and end positions,
        /// so no edge identity is passed between coedges on the way in. The direction is passed as
        /// true only for Forward.
        /// </summary>
        private static LorviVia_BREP_Loop ConvertToLorviViaBrepLoop(Loop loop)
        {
            var acBrepLoop = new LorviVia_BREP_Loop();

            foreach(Coedge coEdge in loop.CoedgeList)
            {
                Vector3 startPosition = coEdge.StartVertex.Position;
                Vector3 endPosition = coEdge.EndVertex.Position;

                var start = new LorviVia_BREP_Vector3(startPosition.X, startPosition.Y, startPosition.Z);
                var end = new LorviVia_BREP_Vector3(endPosition.X, endPosition.Y, endPosition.Z);

                acBrepLoop.AddCoEdge(new LorviVia_BREP_CoEdge(new LorviVia_BREP_Edge(start, end), coEdge.Orientation == Coedge.Direction.Forward));
            }

            return acBrepLoop;
        }
    }
}
