using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Geometry.Common;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// This class represents a collection of Ism geometric objects in a combined geometric object.
    /// The geometric objects in the list may be of any type: 
    /// curves, surfaces, solids, and groups.
    /// In particular, IsmGeometricLists may contain other IsmGeometricLists.
    /// </summary>
    public class IsmGeometricList : IsmGeometric
    {
        /// <summary>
        /// Ordered children; the constructors reject or never insert nulls, so every entry is
        /// non-null unless a converter returns null.
        /// </summary>
        private List<IsmGeometric> m_geometrics;

        /// <summary>
        /// This function, constructs an IsmGeometricList from a Common Geometric Group.
        /// </summary>
        /// <param name="group">The CommonGeometry Group</param>
        public IsmGeometricList(IGroup group)
        {
            m_geometrics = new List<IsmGeometric>();

            // Each member is converted through its own IsmGeometryType tag, so a member without
            // that extended data cannot be turned into an Ism geometric here.
            foreach (IGeometry ecGeometry in group.Members())
            {
                m_geometrics.Add(IsmGeometryHelper.ToIsmGeometry(ecGeometry));
            }
        }

        /// <summary>
        /// Constructs an IsmGeometricList from a Generic List of IsmGeometric objects.
        /// </summary>
        /// <param name="geometrics">A Generic list of IsmGeometric objects</param>
        public IsmGeometricList(IList<IsmGeometric> geometrics)
        {
            // The list is copied before the null check, so a caller that changes its own list
            // later does not change this object.
            m_geometrics = new List<IsmGeometric>(geometrics);

            // A single null item anywhere makes construction throw, even if every other item is
            // valid.
            foreach (IsmGeometric ismGeometric in geometrics)
            {
                if (null == ismGeometric)
                {
                    IsmExceptionHelper.ThrowArgumentInvalid("geometrics",
                        "Geometrics must not contain any null items");
                }
            }
        }

        /// <summary>
        /// Constructs an IsmGeometricCollection from an XmlReader that is at the node of the
        /// corresponding IsmGeometricCollection.
        /// </summary>
        /// <param name="reader">Xml reader that is positioned at the IsmGeometricList node.</param>
        /// <returns>An IsmGeometricCollection</returns>
        public static IsmGeometricList New(XmlReader reader)
        {
            // The reader must sit on a GeometricList start element; anything else fails before
            // reading starts.
            CheckAtElementType(reader, "GeometricList");

            /* Move to the next node. */
            reader.ReadStartElement();

            List<IsmGeometric> geometrics = new List<IsmGeometric>();

            // Children are parsed until the matching end tag; each ParseXml call must move the
            // reader past one whole child, or this loop never ends.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                geometrics.Add(IsmGeometryParser.ParseXml(reader));
            }

            /* Move past then end node. */
            reader.ReadEndElement();

            // An empty element gives a list with Count 0.
            return new IsmGeometricList(geometrics);
        }
        #region IsmGeometric Members


        /// <summary>
        /// Constructs a new CommonGeometry group of all the Ism geometric objects contained in 
        /// the IsmGeometricList.
        /// </summary>
        /// <returns>The CommonGeometry Group</returns>
        public override IGeometry CommonGeometry()
        {
            // The group has members in list order, and Equals depends on that order.
            Group ecGroup = new Group();

            foreach (IsmGeometric geometric in m_geometrics)
            {
                // This guards the invariant that the constructors already enforce.
                if (null == geometric)
                {
                    IsmExceptionHelper.Throw("IsmGeometricList not allowed to have null entries in list.");
                }

                IGeometry ecGeometry = geometric.CommonGeometry();

                ecGroup.AddMember(ecGeometry);
            }

            return ecGroup;
        }

        /// <summary>
        /// Gets the geometry's dimensionality.
        /// </summary>
        public override int Dimensions
        {
            // A list reports 0 whatever it holds, so callers cannot treat this as the largest
            // dimension of its children.
            get { return 0; }
        }

        /// <summary>
        /// Returns a copy of the geometry scaled by the specifed factor.
        /// </summary>
        /// <param name="scaleFactor">The scale factor.</param>
        /// <returns>An IsmGeometric.</returns>
        public override IsmGeometric Scaled_Geometric(double scaleFactor)
        {
            // The result is a new list; this list and its children are not changed.
            return Scaled(scaleFactor);
        }

        /// <summary>
        /// This method indicates whether an IsmGeometricList is equal to another IsmGeometricList
        /// within some tolerance.
        /// Two IsmGeometricLists are considered equal if 1) they are both IsmGeometricLists, 
        /// 2) they are the same size, 3) they are all Equal within the same tolerance and 
        /// 4) they are all in the same order.
        /// </summary>
        /// <param name="other">The other geometry to compare.</param>
        /// <param name="proportionalTolerance">The proportional tolerance.</param>
        /// <param name="absoluteTolerance">The absolute tolerance.</param>
        /// <returns>True if the two geometrics are equal within the specified tolerance, otherwise false.</returns>
        public override bool Equals(IsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            IsmGeometricList otherGeometricList = other as IsmGeometricList;
            // A list is never equal to a non-list, even when it holds a single equal child.
            if (null == otherGeometricList)
            {
                return false;
            }

            // The sizes are compared first, so the loop can index both lists safely with the same
            // count.
            if (otherGeometricList.Count != Count)
            {
                return false;
            }

            List<IsmGeometric> thisGeometrics = this.m_geometrics;
            List<IsmGeometric> otherGeometrics = otherGeometricList.m_geometrics;

            int count = this.Count;

            // Order matters: the lists {A, B} and {B, A} are not equal.
            for (int i = 0; i < count; i++)
            {
                IsmGeometric thisGeometric = thisGeometrics[i];
                IsmGeometric thatGeometric = otherGeometrics[i];

                // Nested lists recurse here with the same tolerances.
                if (!thisGeometric.Equals(thatGeometric, proportionalTolerance, absoluteTolerance))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// This function constructs an Xml string for an IsmGeometricCollection.
        /// </summary>
        /// <param name="significantFigures">The number of significant figures to display
        /// for doubles (e.g. 3 significant figures for 1234.5678 would be 1230</param>
        /// <returns>An Xml string</returns>
        public override String ToXml(int significantFigures)
        {
            StringBuilder sb = new StringBuilder();

            // This wrapper name is the one that New checks, so the two must stay the same for XML
            // to round-trip.
            sb.Append("<GeometricList>");

            foreach (IsmGeometric geometric in m_geometrics)
            {
                // Each child writes its own element, and New reads those back with
                // IsmGeometryParser.
                sb.Append(geometric.ToXml(significantFigures));
            }

            sb.Append("</GeometricList>");
            return sb.ToString();
        }

        /// <summary>
        /// This function generates PropertyObject Display for an IsmGeometricList.
        /// </summary>
        /// <param name="xmlDoc">The PropertyObject's XmlDoc</param>
        /// <param name="rootNode">The root node of the PropertyObject's XmlDoc</param>
        /// <param name="significantFigures">The number of significant figures to display
        /// for doubles (e.g. 3 significant figures for 1234.5678 would be 1230.</param>
        /// <param name="nameOverride">The name to display if not the default</param>
        /// <param name="userUnit">The user unit to use for labels</param>
        public override void GetPropertyObjectTreeViewContent(System.Xml.XmlDocument xmlDoc,
            System.Xml.XmlElement rootNode, int significantFigures, string nameOverride,
            string userUnit)
        {

            // The label goes on the caller's node; no separate list node is created.
            XmlElement pseudoRoot = rootNode;

            XmlAttribute pseudoRootLabelAttribute = xmlDoc.CreateAttribute("displayLabel");
            pseudoRootLabelAttribute.Value = FormatTreeViewContentNodeDisplayLabel(nameOverride, "GeometricList");
            pseudoRoot.Attributes.Append(pseudoRootLabelAttribute);

            for (int i = 0; i < m_geometrics.Count; i++)
            {
                IsmGeometric geometric = m_geometrics[i];
                // The labels are zero-based, so the first child shows as "Geometric 0".
                String geometricName = String.Format("Geometric {0}", i);

                XmlElement geometricRoot = xmlDoc.CreateElement("IsmGeometric");

                // The child fills in its element before it is attached, so the children appear in
                // list order.
                geometric.GetPropertyObjectTreeViewContent(xmlDoc, geometricRoot, significantFigures, geometricName, userUnit);
                pseudoRoot.AppendChild(geometricRoot);
            }
        }

        #endregion

        /// <summary>
        /// The number of child Ism geometric objects in the list.
        /// </summary>
        public Int32 Count
        {
            get { return m_geometrics.Count; }
        }

        /// <summary>
        /// Get the Geometric at the specified index.
        /// </summary>
        /// <param name="index">A zero-based index of the geometric to get.</param>
        /// <returns>An IsmGeometric at the specified index.</returns>
        public IsmGeometric Geometric(Int32 index)
        {
            return m_geometrics[index];
        }

        /// <summary>
        /// Returns a copy of the geometric list scaled by the specified amount.
        /// </summary>
        /// <param name="scaleFactor">The scale factor.</param>
        /// <returns>An IsmGeometricList</returns>
        public IsmGeometricList Scaled(Double scaleFactor)
        {
            // Each child is scaled through its virtual Scaled_Geometric, so nested lists scale
            // recursively.
            List<IsmGeometric> scaledGeometrics = new List<IsmGeometric>();
            foreach (IsmGeometric geometric in m_geometrics)
            {
                scaledGeometrics.Add(geometric.Scaled_Geometric(scaleFactor));
            }

            return new IsmGeometricList(scaledGeometrics);
        }

        /// <summary>
        /// Returns a Generic List containing only objects of the specified IsmGeometric type
        /// from this IsmGeometricList
        /// </summary>
        /// <typeparam name="T">The specified IsmGeometric type</typeparam>
        /// <returns>A Generic List of objects of the specified IsmGeometric type</returns>
        public List<T> GetTypedList<T>() where T : IsmGeometric
        {
            List<T> list = new List<T>();

            foreach (IsmGeometric geometric in m_geometrics)
            {
                // This is a direct cast, not a filter: a child that is not a T throws
                // InvalidCastException instead of being skipped.
                list.Add((T)geometric);
            }

            return list;
        }
    }
}
