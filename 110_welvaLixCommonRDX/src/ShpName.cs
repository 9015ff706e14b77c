/*
 * Holds one shape definition that is read from XML and written back to it: a set of scalar fields,
 * lists of components, coordinates, flags and equations, and a home element. The XElement
 * constructor copies each value by element name and builds one child object for each entry under
 * the SHAPE_COMPONENTS, SHAPE_COORDINATES, SHAPE_FLAGS and SHAPE_EQUATIONS sections. GetXML writes
 * a SHAPE element back using the same names, so the reader and the writer must stay in step. The
 * private Get*XML helpers supply the list sections, and the ID and Desc overrides map the base
 * class's identity onto ShpNameID and ShpDesc.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using welvaLix.Common.RDX;

namespace welvaLix.Common.RDX
{
    [Serializable()]
    public class ShpName : Validation
    {
        private Int32 m_ShpNameKey;
        private String m_ShpNameID;
        /// <summary>
        /// The numeric fields are nullable so that an unset value stays null. Their public getters
        /// cast to the plain type, so reading one that is still null throws
        /// InvalidOperationException.
        /// </summary>
        private Int16? m_Generic;
        private String m_ShpTypeID;
        private String m_FieldMsg;
        private String m_ShopMsg;
        private String m_ShpDesc;
        private Int16? m_Vary;
        private String m_HvyOrLgt;
        private Int32? m_GridScale;
        private Int16? m_PrtAddlTags;
        private String m_BldgCodeID;
        private String m_BldgCodeVerID;
        private List<ShpComp> m_ShpComps;
        private List<ShpCoord> m_ShpCoords;
        private List<ShpFlag> m_ShpFlags;
        private List<ShpEq> m_ShpEqs;
        private ShpHome m_ShpHome;

        /// <summary>
        /// Starts with empty lists and an empty ShpHome so that GetXML can run at once. The
        /// nullable numeric fields stay null here, so their getters throw until they are set.
        /// </summary>
        public ShpName()
        {
            m_ShpComps = new List<ShpComp>();
            m_ShpCoords = new List<ShpCoord>();
            m_ShpFlags = new List<ShpFlag>();
            m_ShpEqs = new List<ShpEq>();
            m_ShpHome = new ShpHome();
        }

        /// <summary>
        /// Builds everything through the XElement constructor first, then records the source file
        /// name in the inherited FileName collection.
        /// </summary>
        public ShpName(XElement XElem, string FileName)
            : this(XElem)
        {
            this.FileName.Add(FileName);
        }

        public ShpName(XElement XElem)
        {
            m_ShpComps = new List<ShpComp>();
            m_ShpCoords = new List<ShpCoord>();
            m_ShpFlags = new List<ShpFlag>();
            m_ShpEqs = new List<ShpEq>();
            m_ShpHome = new ShpHome();
            m_ShpNameID = Common.GetValue(XElem, "ShapeName");
            m_BldgCodeID = Common.GetValue(XElem, "BuildingCodeID");
            m_BldgCodeVerID = Common.GetValue(XElem, "BuildingCodeVersion");
            // The VB conversion turns the text into a short. A value that isn't numeric throws
            // InvalidCastException, and one outside the Int16 range, such as 40000, also throws,
            // so one bad field stops the whole shape from loading.
            m_Generic = Microsoft.VisualBasic.CompilerServices.Conversions.ToShort(Common.GetValue(XElem, "Generic"));
            m_ShpTypeID = Common.GetValue(XElem, "ShapeTypeID");
            m_FieldMsg = Common.GetValue(XElem, "FieldMessage");
            m_ShopMsg = Common.GetValue(XElem, "ShopMessage");
            m_ShpDesc = Common.GetValue(XElem, "ShapeDesc");
            m_Vary = Microsoft.VisualBasic.CompilerServices.Conversions.ToShort(Common.GetValue(XElem, "Vary"));
            m_HvyOrLgt = Common.GetValue(XElem, "HeavyLight");
            m_GridScale = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(Common.GetValue(XElem, "GridScale"));
            m_PrtAddlTags = Microsoft.VisualBasic.CompilerServices.Conversions.ToShort(Common.GetValue(XElem, "PrintAdditionalTags"));

            m_ShpComps = new List<ShpComp>();
            // Elements(...).Elements() yields every child of every matching section. A missing
            // section leaves the list empty, and each child becomes one ShpComp in document order.
            foreach (XElement XShpComp in XElem.Elements("SHAPE_COMPONENTS").Elements())
            {
                m_ShpComps.Add(new ShpComp(XShpComp));
            }

            m_ShpCoords = new List<ShpCoord>();
            foreach (XElement XShCoord in XElem.Elements("SHAPE_COORDINATES").Elements())
            {
                m_ShpCoords.Add(new ShpCoord(XShCoord));
            }

            m_ShpFlags = new List<ShpFlag>();
            foreach (XElement XShpFlg in XElem.Elements("SHAPE_FLAGS").Elements())
            {
                m_ShpFlags.Add(new ShpFlag(XShpFlg));
            }

            m_ShpEqs = new List<ShpEq>();
            foreach (XElement XShpEq in XElem.Elements("SHAPE_EQUATIONS").Elements())
            {
                m_ShpEqs.Add(new ShpEq(XShpEq));
            }
            // Element gives null when there is no SHAPE_HOME child, and that null is passed
            // straight to the ShpHome constructor.
            m_ShpHome = new ShpHome(XElem.Element("SHAPE_HOME"));
        }
        public override int StringTypeNo
        {
            get { return 877; }
        }
        /// <summary>
        /// Maps the base class's ID onto ShpNameID, so setting either one changes the same field.
        /// </summary>
        public override string ID
        {
            get { return ShpNameID; }
            set { this.ShpNameID = value; }
        }
        public override string Desc
        {
            get { return ShpDesc; }
            set { this.ShpDesc = value; }
        }
        public Int32 ShpNameKey
        {
            get { return m_ShpNameKey; }
            set { this.m_ShpNameKey = value; }
        }
        public String ShpNameID
        {
            get { return m_ShpNameID; }
            set { this.m_ShpNameID = value; }
        }
        public Int16 Generic
        {
            get { return (Int16)m_Generic; }
            set { this.m_Generic = value; }
        }

        public String ShpTypeID
        {
            get { return m_ShpTypeID; }
            set { this.m_ShpTypeID = value; }
        }
        public String FieldMsg
        {
            get { return m_FieldMsg; }
            set { this.m_FieldMsg = value; }
        }
        public String ShopMsg
        {
            get { return m_ShopMsg; }
            set { this.m_ShopMsg = value; }
        }
        public String ShpDesc
        {
            get { return m_ShpDesc; }
            set { this.m_ShpDesc = value; }
        }
        public Int16 Vary
        {
            get { return (Int16)m_Vary; }
            set { this.m_Vary = value; }
        }
        public String HvyOrLgt
        {
            get { return m_HvyOrLgt; }
            set { this.m_HvyOrLgt = value; }
        }
        public Int32 GridScale
        {
            get { return (Int32)m_GridScale; }
            set { this.m_GridScale = value; }
        }
        public Int16 PrtAddlTags
        {
            get { return (Int16)m_PrtAddlTags; }
            set { this.m_PrtAddlTags = value; }
        }
        public String BldgCodeID
        {
            get { return m_BldgCodeID; }
            set { this.m_BldgCodeID = value; }
        }
        public String BldgCodeVerID
        {
            get { return m_BldgCodeVerID; }
            set { this.m_BldgCodeVerID = value; }
        }
        /// <summary>
        /// The list setters accept any list, including null, and the GetXML helpers treat null the
        /// same as empty.
        /// </summary>
        public List<ShpComp> ShpComps
        {
            get { return m_ShpComps; }
            set { this.m_ShpComps = value; }
        }
        public List<ShpCoord> ShpCoords
        {
            get { return m_ShpCoords; }
            set { this.m_ShpCoords = value; }
        }
        public List<ShpFlag> ShpFlags
        {
            get { return m_ShpFlags; }
            set { this.m_ShpFlags = value; }
        }
        public List<ShpEq> ShpEqs
        {
            get { return m_ShpEqs; }
            set { this.m_ShpEqs = value; }
        }
        public ShpHome ShpHome
        {
            get { return m_ShpHome; }
            set { this.m_ShpHome = value; }
        }

        /// <summary>
        /// The child order follows the element names the constructor reads. Null content passed to
        /// XElement adds nothing, so a null string or numeric field becomes an empty element such
        /// as an empty ShapeName. ShpHome's XML is always requested, so m_ShpHome must not be null
        /// here.
        /// </summary>
        public XElement GetXML()
        {
            XElement Value = new XElement("SHAPE",
                new XElement("ShapeName", m_ShpNameID),
                new XElement("BuildingCodeID", m_BldgCodeID),
                new XElement("BuildingCodeVersion", m_BldgCodeVerID),
                new XElement("Generic", m_Generic),
                new XElement("ShapeTypeID", m_ShpTypeID),
                new XElement("FieldMessage", m_FieldMsg),
                new XElement("ShopMessage", m_ShopMsg),
                new XElement("ShapeDesc", m_ShpDesc),
                new XElement("Vary", m_Vary),
                new XElement("HeavyLight", m_HvyOrLgt),
                new XElement("GridScale", m_GridScale),
                new XElement("PrintAdditionalTags", m_PrtAddlTags),
                GetCompXML(),
                GetCoordXML(),
                GetFlagXML(),
                GetEquationXML(),
                m_ShpHome.GetXML()
                    );
            return Value;
        }
        private XElement GetCompXML()
        {
            // Returning null instead of an empty element drops the whole section. For example, a
            // shape with no components gets no SHAPE_COMPONENTS child, and when read back the
            // constructor produces an empty list again.
            if (m_ShpComps == null || m_ShpComps.Count == 0)
                return null;
            XElement Value = new XElement("SHAPE_COMPONENTS",
                m_ShpComps.Select(Comp => Comp.GetXML()));
            return Value;
        }
        private XElement GetCoordXML()
        {
            if (m_ShpCoords == null || m_ShpCoords.Count == 0)
                return null;
            XElement Value = new XElement("SHAPE_COORDINATES",
                m_ShpCoords.Select(ShpCoord => ShpCoord.GetXML()));
            return Value;
        }
        private XElement GetFlagXML()
        {
            if (m_ShpFlags == null || m_ShpFlags.Count == 0)
                return null;
            XElement Value = new XElement("SHAPE_FLAGS",
                m_ShpFlags.Select(ShpFlag => ShpFlag.GetXML()));
            return Value;
        }
        private XElement GetEquationXML()
        {
            if (m_ShpEqs == null || m_ShpEqs.Count == 0)
                return null;
            XElement Value = new XElement("SHAPE_EQUATIONS",
                m_ShpEqs.Select(ShpEq => ShpEq.GetXML()));
            return Value;
        }

    }
}
