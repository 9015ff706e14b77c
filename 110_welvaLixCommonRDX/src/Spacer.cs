/*
 * Represents a spacer record that COM clients reach through the _Spacer interface and that loads
 * from and saves to XML. The three-argument constructor reads each field by element name and
 * stores the weight after converting it with Common.UMLToKG and the supplied unit. GetXML writes
 * the same names back, applies Common.kgToUML with its own unit argument, and then appends any
 * extra elements gathered through AddNonStandardElement.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Microsoft.VisualBasic;
using welvaLix.Common.RDX;
using welvaLix.Common.RDX.Interfaces;

namespace welvaLix.Common.RDX
{
    [ClassInterface(ClassInterfaceType.None), ComClass(Spacer.ClassId, Spacer.InterfaceId, Spacer.EventsId), Guid("265ED030-083B-4963-B1F6-A2E4E502298C")]
    [Serializable()]
    public class Spacer : Validation, Spacer._Spacer, iNonStandardData
    {
        /// <summary>
        /// ClassId matches the Guid attribute on the class. Together with InterfaceId and EventsId
        /// it fixes the COM identity, so changing any of them gives COM callers a different class
        /// or interface.
        /// </summary>
        public const string ClassId = "265ED030-083B-4963-B1F6-A2E4E502298C";
        public const string InterfaceId = "DDD584E0-EEC6-4c3b-8F41-37FF81B1D54F";
        public const string EventsId = "FB5B8D6D-19F6-4e77-8660-BF1955421A31";

        /// <summary>
        /// These nullable fields stay null after the parameterless constructor, so SpacerTypeID,
        /// SpacerWgt and the ID getter throw when read until a value is set.
        /// </summary>
        private Int32? m_SpacerTypeID;
        private String m_SpacerDesc;
        private Double? m_SpacerWgt;
        private String m_StdUnitID;
        private String m_BldgCodeID;
        private String m_BldgCodeVerID;
        private String m_ItemID;
        private String m_ItemCode;
        private NonStandardData m_NonStandardData;

        public Spacer()
        {
            m_NonStandardData = new NonStandardData();
        }
        /// <summary>
        /// This constructor needs the weight unit because the stored weight is whatever
        /// Common.UMLToKG returns for the file's value and WgtUOM.
        /// </summary>
        public Spacer(XElement XElem, string FileName, string WgtUOM)
        {
            m_NonStandardData = new NonStandardData();
            this.FileName.Add(FileName);
            // A non-numeric or out-of-range value throws from the VB conversion, which stops the
            // load.
            m_SpacerTypeID = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(Common.GetValue(XElem, "SpacerTypeID"));
            m_SpacerDesc = Common.GetValue(XElem, "SpacerDesc");
            m_SpacerWgt = Common.UMLToKG(Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(Common.GetValue(XElem, "SpacerWeight"))
                , WgtUOM);
            m_StdUnitID = Common.GetValue(XElem, "StandardUnitID");
            m_BldgCodeID = Common.GetValue(XElem, "BuildingCodeID");
            m_BldgCodeVerID = Common.GetValue(XElem, "BuildingCodeVersion");
            m_ItemID = Common.GetValue(XElem, "ItemID");
            m_ItemCode = Common.GetValue(XElem, "ItemCode");
        }


        public override int StringTypeNo
        {
            get { return 2454; }
        }
        public override string ID
        {
            get { return SpacerTypeID.ToString(); }
            // Only numeric text is accepted. For example, 'abc' throws with the message below,
            // while text that passes IsNumeric but is not a plain integer, such as '1.5', fails
            // later in Int32.Parse with FormatException.
            set
            {
                if (!(Microsoft.VisualBasic.CompilerServices.Conversions.ToBoolean(Microsoft.VisualBasic.CompilerServices.Versioned.IsNumeric(value))))
                {
                    throw new Exception("Spacer ID must be number");
                }
                this.SpacerTypeID = Int32.Parse(value);
            }
        }
        public override string Desc
        {
            get { return SpacerDesc; }
            set { this.SpacerDesc = value; }
        }
        public Int32 SpacerTypeID
        {
            get { return (Int32)m_SpacerTypeID; }
            set { this.m_SpacerTypeID = value; }
        }
        public String SpacerDesc
        {
            get { return m_SpacerDesc; }
            set { this.m_SpacerDesc = value; }
        }
        public Double SpacerWgt
        {
            get { return (Double)m_SpacerWgt; }
            set { this.m_SpacerWgt = value; }
        }
        public String StdUnitID
        {
            get { return m_StdUnitID; }
            set { this.m_StdUnitID = value; }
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
        public String ItemID
        {
            get { return m_ItemID; }
            set { this.m_ItemID = value; }
        }
        public String ItemCode
        {
            get { return m_ItemCode; }
            set { this.m_ItemCode = value; }
        }
        public NonStandardData NonStandardElements
        {
            get { return m_NonStandardData; }
            set { this.m_NonStandardData = value; }
        }

        public XElement GetXML(String wgtUOM)
        {
            XElement Value = new XElement("SPACER"
                    , new XElement("SpacerTypeID", m_SpacerTypeID)
                    , new XElement("SpacerDesc", m_SpacerDesc)
                    , new XElement("SpacerWeight", Common.kgToUML(m_SpacerWgt, wgtUOM))
                    , new XElement("StandardUnitID", m_StdUnitID)
                    , new XElement("BuildingCodeID", m_BldgCodeID)
                    , new XElement("BuildingCodeVersion", m_BldgCodeVerID)
                    , new XElement("ItemID", m_ItemID)
                    , new XElement("ItemCode", m_ItemCode)
                        );
            // Non-standard elements are added after the eight fixed children, so they always come
            // last in the SPACER element.
            Value.Add(m_NonStandardData.GetXML());
            return Value;
        }

        /// <summary>
        /// Delegates to the shared NonStandardData, whose content GetXML appends. Assigning
        /// NonStandardElements replaces that store.
        /// </summary>
        public void AddNonStandardElement(string ElementName, string Value)
        {
            m_NonStandardData.AddElement(ElementName, Value);
        }

        /// <summary>
        /// Late-bound COM callers dispatch on these DispId values, so renumbering them changes
        /// which member a caller reaches.
        /// </summary>
        [Guid(Spacer.InterfaceId), ComVisible(true)]
        public interface _Spacer
        {
            [DispId(4)]
            Int32 SpacerTypeID { get; set; }
            [DispId(5)]
            String SpacerDesc { get; set; }
            [DispId(6)]
            Double SpacerWgt { get; set; }
            [DispId(7)]
            String StdUnitID { get; set; }
            [DispId(8)]
            String BldgCodeID { get; set; }
            [DispId(9)]
            String BldgCodeVerID { get; set; }
            [DispId(10)]
            String ItemID { get; set; }
            [DispId(11)]
            String ItemCode { get; set; }
            [DispId(13)]
            XElement GetXML(String wgtUOM);
            [DispId(14)]
            void AddNonStandardElement(string ElementName, string Value);
        }
    }
}
