/*
 * Converts an element's graphics into common IGeometry: ElementGraphicsProcessor calls the Process
 * methods for each curve vector, curve primitive, solid, B-spline surface, facet set and text
 * string, and each converted piece is stored in m_result. The most recently announced transform is
 * applied to every piece as it is stored, so a transform affects only geometry that arrives after
 * it. GetSingleIGeometry turns the gathered list into one result. The caller must set m_result,
 * m_copier and m_bgToCg, since nothing here creates them.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Bentley.GeometryNET;
using Bentley.GeometryNET.Common;

namespace Bentley.DgnPlatformNET
    {
        using DPoint3d = Bentley.GeometryNET.DPoint3d;
        using DPoint2d = Bentley.GeometryNET.DPoint2d;
        using SingleLineText = Bentley.GeometryNET.Common.SingleLineText;
    internal class ElementToCommonGeometry : ElementGraphicsProcessor
        {
        /// <summary>
        /// Geometry gathered in arrival order; when this is null, GetSingleIGeometry returns null.
        /// </summary>
        public List<IGeometry> m_result;
        public CopyWithTransform m_copier;
        /// <summary>
        /// Set by AnnounceTransform and AnnounceIdentityTransform and read by AddTransformed for
        /// each piece stored after the call.
        /// </summary>
        public DTransform3d m_currentTransform;
        public BGNetToCommonGeometry m_bgToCg;

        public override void AnnounceIdentityTransform()
            {
            m_currentTransform = DTransform3d.Identity;
            }
        public override void AnnounceTransform(DTransform3d transform)
            {
            m_currentTransform = transform;
            }
        /// <summary>
        /// An identity transform stores the geometry as given; any other transform is loaded into
        /// m_copier before copying, so the copy always uses the current transform.
        /// </summary>
        public void AddTransformed (IGeometry geometry)
            {
            if (m_currentTransform.IsIdentity())
                m_result.Add(geometry);
            else
                {
                m_copier.SetTransform (m_currentTransform);
                IGeometry transformedGeometry = m_copier.Copy (geometry);
                m_result.Add (transformedGeometry);
                }
            }

        /// <summary>
        /// Exactly one item is returned as is; any other count is wrapped in a Group. For example,
        /// three curves give a Group of three members, and an empty list gives an empty Group.
        /// </summary>
        public IGeometry GetSingleIGeometry()
            {
            if (null == m_result)
                return null;
            if (m_result.Count == 1)
                return m_result[0];
            IGroupConstruction g = new Group();
            foreach (IGeometry geometry in m_result)
                g.AddMember (geometry);
            return g;
            }
        /// <summary>
        /// Every Process method returns Error and stores nothing when its conversion returns null.
        /// </summary>
        public override BentleyStatus ProcessCurveVector (Bentley.GeometryNET.CurveVector curves, bool isFilled)
            {
            IGeometry g = m_bgToCg.CurveVectorToIGeometry (curves);
            if (null == g)
                return BentleyStatus.Error;
            AddTransformed (g);
            return BentleyStatus.Success;
            }


        public override BentleyStatus ProcessCurvePrimitive (CurvePrimitive source, bool isClosed, bool isFilled)
            {
            IGeometry g = m_bgToCg.CurvePrimitiveToPrimitiveCurveOrCoordinate (source);
            if (null == g)
                return BentleyStatus.Error;
            AddTransformed (g);
            return BentleyStatus.Success;
            }


        public override BentleyStatus ProcessSolidPrimitive (SolidPrimitive nativePrimitive)
            {
            IGeometry g = m_bgToCg.SolidPrimitiveToIGeometry (nativePrimitive);
            if (null == g)
                return BentleyStatus.Error;
            AddTransformed (g);
            return BentleyStatus.Success;
            }


        public override BentleyStatus ProcessSurface (Bentley.GeometryNET.MSBsplineSurface source)
            {

            IGeometry g = m_bgToCg.MSBsplineSurfaceToIGeometry (source);
            if (null == g)
                return BentleyStatus.Error;
            AddTransformed (g);
            return BentleyStatus.Success;
            }

        public override BentleyStatus ProcessFacets (Bentley.GeometryNET.PolyfaceHeader source, bool filled)
            {

            IGeometry g = m_bgToCg.PolyfaceToIGeometry (source);
            if (null == g)
                return BentleyStatus.Error;
            AddTransformed (g);
            return BentleyStatus.Success;
            }

        public override BentleyStatus ProcessTextString (TextString text, double zDepth)
            {
            // The placement takes the origin, the rotation's Z column and its X column, which is
            // held in yVector.
            DPoint3d origin = text.Origin;
            DMatrix3d rotation = text.Rotation;
            DVector3d yVector = rotation.ColumnX;
            DVector3d zVector = rotation.ColumnZ;
            PlacementZX placement = new PlacementZX (origin, zVector, yVector);

            TextStringProperties properties = text.GetProperties();
            // The justification is encoded to an int, and the font size's X and Y values are
            // passed on as two separate numbers.
            int justification = DgnCommonGeometry.EncodeJustifcation(properties.Justification);
            string fontName = properties.Font.Name;
            DPoint2d fontSize = properties.FontSize;
            IGeometry g = new SingleLineText (placement, text.GetString (), fontName, fontSize.X, fontSize.Y, justification);
            if (null == g)
                return BentleyStatus.Error;
            AddTransformed (g);
            return BentleyStatus.Success;
            }
        /// <summary>
        /// Returns false for every call, whatever isCurved is.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool ProcessAsBody ([MarshalAs(UnmanagedType.U1)] bool isCurved)
            {
            return false;
            }
        }
    }
