/*
 * Represents a 2D shape made of one or more surfaces, kept in a fixed order. It can be built from
 * an array, from a geometry-library surface group, or from XML. Every transform (mirror, offset,
 * rotate, scale) maps each surface separately and wraps the results in a new instance, so the
 * original is left unchanged. XML output, tree-view nodes, the bounding box and line intersections
 * all walk the surfaces in that same stored order.
 */
using Bentley.Structural.Ism.Api_3_0;
using System.Collections.Generic;
using System.Xml;
using System;
using System.Text;
using Bentley.Geometry;
using Bentley.Geometry.Common;

namespace Bentley.Structural.Ism.ApiImp
{
    public class IsmMultiSurface2D : IsmShape2D, IIsmMultiSurface2D, Api_4_0.IIsmMultiSurface2D, Api_5_0.IIsmMultiSurface2D
    {
        /// <summary>
        /// Member surfaces in order. Surface(i), XML output and tree-view labels all index into
        /// this one array, so its order is the shape's public surface order.
        /// </summary>
        private IsmSurface2D[] m_surfaces;

        public IsmMultiSurface2D(IsmSurface2D[] surfaces)
        {
            int nSurfaces = surfaces.Length;
            // An empty input is rejected here. Every other member reads the surfaces through this
            // array, so they can count on at least one surface after construction.
            if (nSurfaces < 1)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("surfaces", "IsmMultiSurface2D requires at least 1 surface");
            }

            // Copying into a new array means later edits to the caller's array do not change this
            // shape, but the surface objects themselves are shared with the caller, not cloned.
            m_surfaces = new IsmSurface2D[nSurfaces];
            for (int i = 0; i < nSurfaces; i++)
            {
                m_surfaces[i] = surfaces[i];
            }
        }

        public IsmMultiSurface2D(ISurfaceGroup surfaceGroup)
        {
            int nSurfaces = surfaceGroup.GetSurfaceCount();
            if (nSurfaces < 1)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("surfaceGroup", "IsmMultiSurface2D requires at least 1 surface");
            }

            // The array is sized from GetSurfaceCount() before enumerating, so Surfaces() must
            // yield exactly that many items or the index will not line up.
            m_surfaces = new IsmSurface2D[nSurfaces];
            int index = 0;
            foreach (ISurface s in surfaceGroup.Surfaces())
            {
                // The converted geometry must be an IsmSurface2D. Any other type makes this cast
                // throw InvalidCastException.
                m_surfaces[index] = (IsmSurface2D)(IsmGeometryHelper.ToIsmGeometry(s));
                index++;
            }
        }

        public new static IsmMultiSurface2D New(XmlReader reader)
        {
            IsmGeometric.CheckAtElementType(reader, "MultiSurface2D");
            reader.ReadStartElement();
            List<IsmSurface2D> surfaceList = new List<IsmSurface2D>();
            // The loop ends only when the reader reaches the closing tag, so each ParseXml call
            // must move the reader past the child element it reads. A start tag with no children
            // gives an empty list, which the array constructor then rejects.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                surfaceList.Add((IsmSurface2D)(IsmGeometryParser.ParseXml(reader)));
            }
            reader.ReadEndElement();
            return new IsmMultiSurface2D(surfaceList.ToArray());
        }

        public override IGeometry CommonGeometry()
        {
            // Converts each surface to library geometry and collects them in the same order. The
            // group is tagged with the type name before it is returned.
            SurfaceGroup sg = new SurfaceGroup();
            int count = this.SurfaceCount;
            for (int i = 0; i < count; i++)
            {
                IsmSurface2D surface = m_surfaces[i];
                sg.AddSurface((ISurface)surface.CommonGeometry());
            }
            IsmGeometryHelper.AddIsmGeometryTag(sg, "IsmMultiSurface2D");
            return sg;
        }

        public override string ToXml(int significantFigures)
        {
            StringBuilder xml = new StringBuilder();
            // Writes the same element name and child order that New reads, so a round trip keeps
            // the surface sequence.
            xml.Append("<MultiSurface2D>");
            foreach (IsmSurface2D surface in m_surfaces)
            {
                xml.Append(surface.ToXml(significantFigures));
            }
            xml.Append("</MultiSurface2D>");
            return xml.ToString();
        }

        public override void GetPropertyObjectTreeViewContent(XmlDocument xmlDoc, XmlElement rootNode,
                    int significantFigures, string nameOverride, string userUnit)
        {
            XmlElement node = rootNode;
            XmlAttribute attr = xmlDoc.CreateAttribute("displayLabel");
            // The label uses nameOverride when one is given, formatted by the base helper, with
            // "MultiSurface2D" as the default type text.
            attr.Value = FormatTreeViewContentNodeDisplayLabel(nameOverride, "MultiSurface2D");
            node.Attributes.Append(attr);

            int numSurfaces = this.m_surfaces.Length;
            for (int i = 0; i < numSurfaces; i++)
            {
                IsmSurface2D surface = this.m_surfaces[i];
                // Child labels are zero-based, for example "Surface 0" and "Surface 1" for two
                // surfaces, matching the index that Surface(i) takes.
                string childName = string.Format("Surface {0}", i);
                XmlElement childXmlElement = xmlDoc.CreateElement("IsmSurface2D");
                surface.GetPropertyObjectTreeViewContent(xmlDoc, childXmlElement, significantFigures, childName, userUnit);
                node.AppendChild(childXmlElement);
            }
        }

        public override string UserString(int significantFigures)
        {
            return IsmGeometryParser.ToUserString(this, significantFigures);
        }

        #region IIsmShape2D implementation

        public override IsmBoundingBox2D BoundingBox
        {
            get
            {
                // Starts from null so the first non-null box is taken as it is, with no union
                // against an empty box. Null boxes are skipped at every position, so the result is
                // null only when every surface returns null.
                IsmBoundingBox2D retval = null;
                for (int i = 0; i < this.SurfaceCount; i++)
                {
                    IsmBoundingBox2D box = this.Surface(i).BoundingBox;
                    if (retval == null)
                    {
                        retval = box;
                    }
                    else if (box != null)
                    {
                        // Each later box is merged into the running result through UnionedWith.
                        retval = retval.UnionedWith(box);
                    }
                }
                return retval;
            }
        }

        public override Api_5_0.IsmShape2DType ShapeType
        {
            get { return Api_5_0.IsmShape2DType.MultiSurface; }
        }
        
        public override IsmSurface2D Surface(int index)
        {
            // Valid indexes run from 0 to SurfaceCount - 1. For example, with 3 surfaces, index 3
            // is rejected.
            if (index < 0 || index >= this.SurfaceCount)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("index", "Index must be non-negative and less than SurfaceCount.");
            }
            return m_surfaces[index];
        }

        public override int SurfaceCount
        {
            get { return m_surfaces.Length; }
        }

        protected override IsmShape2D MirroredAboutYAxis_Shape()
        {
            int n = this.SurfaceCount;
            IsmSurface2D[] mirroredSurfaces = new IsmSurface2D[n];
            for (int i = 0; i < n; i++)
            {
                // Each mirrored surface lands at the same index as its source, so the result keeps
                // the original surface order. The offset and rotation methods below follow the
                // same pattern.
                mirroredSurfaces[i] = this.Surface(i).MirroredAboutYAxis();
            }
            return new IsmMultiSurface2D(mirroredSurfaces);
        }

        protected override IsmShape2D Offset_Shape(IsmPoint2D offset)
        {
            int n = this.SurfaceCount;
            IsmSurface2D[] offsetSurfaces = new IsmSurface2D[n];
            for (int i = 0; i < n; i++)
            {
                offsetSurfaces[i] = this.Surface(i).Offset(offset);
            }
            return new IsmMultiSurface2D(offsetSurfaces);
        }

        protected override IsmShape2D Rotated_Shape(double angle)
        {
            int n = this.SurfaceCount;
            IsmSurface2D[] rotatedSurfaces = new IsmSurface2D[n];
            for (int i = 0; i < n; i++)
            {
                rotatedSurfaces[i] = this.Surface(i).Rotated(angle);
            }
            return new IsmMultiSurface2D(rotatedSurfaces);
        }

        protected override IsmShape2D RotatedAbout_Shape(IsmPoint2D center, double angle)
        {
            int n = this.SurfaceCount;
            IsmSurface2D[] rotatedSurfaces = new IsmSurface2D[n];
            for (int i = 0; i < n; i++)
            {
                rotatedSurfaces[i] = this.Surface(i).RotatedAbout(center, angle);
            }
            return new IsmMultiSurface2D(rotatedSurfaces);
        }

        protected override IsmShape2D Scaled_Shape(double scaleFactor)
        {
            // Delegates to the public Scaled method, which returns the concrete IsmMultiSurface2D
            // type rather than the base shape.
            return this.Scaled(scaleFactor);
        }

        protected override void LineIntersection(IsmPoint2D pt1, IsmPoint2D pt2, List<IsmPoint2D> intersections, double tolerance, bool withHoles = false)
        {
            // Intersections from every surface are appended in surface order, with no duplicate
            // removal. A point on an edge shared by two surfaces can therefore appear twice. The
            // withHoles flag is passed through to each surface.
            foreach (var surface in m_surfaces)
            {
                intersections.AddRange(surface.LineIntersection(pt1, pt2, tolerance, withHoles));
            }
        }

        #endregion

        /// <summary>
        /// Scales each surface by the same factor and keeps the order. The factor is passed to each
        /// surface without being checked here.
        /// </summary>
        public IsmMultiSurface2D Scaled(double scaleFactor)
        {
            int n = this.SurfaceCount;
            IsmSurface2D[] scaledSurfaces = new IsmSurface2D[n];
            for (int i = 0; i < n; i++)
            {
                scaledSurfaces[i] = this.Surface(i).Scaled(scaleFactor);
            }
            return new IsmMultiSurface2D(scaledSurfaces);
        }
    }
}
