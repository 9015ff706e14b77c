/*
 * Holds one detail of an EndPrep, made of an AddOn value and the BarSzID, ItemID, ItemCode,
 * StdUnitID, MatTypeID, BldgCodeID and BldgCodeVerID strings, and converts it to and from an
 * END_PREP_DETAIL element. The XML constructor reads each field by tag name and passes AddOn
 * through Common.UMLToMM with the given length unit. GetXML writes the fields back and passes
 * AddOn through Common.mmToUML with the unit it receives. EndPrep's XML constructor creates these
 * objects, and its GetEPDetlXML serializes them.
 */
using Microsoft.VisualBasic;
using System;
using System.Runtime.InteropServices;

namespace welvaLix.Common.RDX
{
    [ComClass(EndPrepDetl.ClassId, EndPrepDetl.InterfaceId, EndPrepDetl.EventsId)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid(EndPrepDetl.ClassId)]
    [Serializable]
    public class EndPrepDetl : Validation, EndPrepDetl._EndPrepDetl, Interfaces.iNonStandardData
    {
        #region "variables"

        /// <summary>
        /// The field is nullable, but the AddOn property exposes a plain int, and the default
        /// constructor leaves this field null.
        /// </summary>
        private int? m_AddOn;
        private string m_BarSzID;
        private string m_ItemID;
        private string m_ItemCode;
        private string m_StdUnitID;
        private string m_MatTypeID;
        private string m_BldgCodeID;
        private string m_BldgCodeVerID;
        /// <summary>
        /// Both constructors create this object, and GetXML and AddNonStandardElement use it
        /// without a null check, so set_NonStandardElements must not be given null.
        /// </summary>
        private NonStandardData m_NonStandardData;
        #endregion
        #region "GUID"

        public const string ClassId = "842E0F42-0639-47db-B1D1-AA21ED3AE448";
        public const string InterfaceId = "21BD634C-AD68-4813-9E5D-213738D26819";
        public const string EventsId = "CA9C05B9-5E0F-49e9-9313-FF897AF8ADD9";
        #endregion
        #region "interface"

        [ComVisible(true), Guid(InterfaceId)]
        public interface _EndPrepDetl
        {
            [DispId(4)]
            int AddOn { get; set; }
            [DispId(5)]
            string BarSzID { get; set; }
            [DispId(6)]
            string ItemID { get; set; }
            [DispId(7)]
            string ItemCode { get; set; }
            [DispId(8)]
            string StdUnitID { get; set; }
            [DispId(9)]
            string MatTypeID { get; set; }
            [DispId(10)]
            string BldgCodeID { get; set; }
            [DispId(11)]
            string BldgCodeVerID { get; set; }
            [DispId(13)]
            System.Xml.Linq.XElement GetXML(string LgthUOM);
            [DispId(14)]
            void AddNonStandardElement(string ElementName, string Value);
        }
        #endregion

        #region "Processing"

        /// <summary>
        /// StringTypeNo returns the same number as EndPrep, while ID and Desc always return null
        /// and ignore assignment, so a detail gives the base class no identity or description of
        /// its own.
        /// </summary>
        public override int StringTypeNo { get
        {
            return 554;
        } }

        public override string ID { get
        {
            return null;
        }

        set
        {
        } }

        public override string Desc { get
        {
            return null;
        }

        set
        {
        } }
        #endregion
        #region "Public Properties"

        public int AddOn
        {
            get
            {
                // Casting a null int? throws InvalidOperationException, so reading AddOn on an
                // object from the default constructor, before AddOn is set, throws instead of
                // returning 0.
                int varTmp = (int)m_AddOn;
                return varTmp;
            }

            set
            {
                m_AddOn = value;
            }
        }

        public string BarSzID
        {
            get
            {
                return m_BarSzID;
            }

            set
            {
                m_BarSzID = value;
            }
        }

        public string ItemID
        {
            get
            {
                return m_ItemID;
            }

            set
            {
                m_ItemID = value;
            }
        }

        public string ItemCode
        {
            get
            {
                return m_ItemCode;
            }

            set
            {
                m_ItemCode = value;
            }
        }

        public string StdUnitID
        {
            get
            {
                return m_StdUnitID;
            }

            set
            {
                m_StdUnitID = value;
            }
        }

        public string MatTypeID
        {
            get
            {
                return m_MatTypeID;
            }

            set
            {
                m_MatTypeID = value;
            }
        }

        public string BldgCodeID
        {
            get
            {
                return m_BldgCodeID;
            }

            set
            {
                m_BldgCodeID = value;
            }
        }

        public string BldgCodeVerID
        {
            get
            {
                return m_BldgCodeVerID;
            }

            set
            {
                m_BldgCodeVerID = value;
            }
        }

        public NonStandardData get_NonStandardElements()
        {
            return m_NonStandardData;
        }

        public void set_NonStandardElements(NonStandardData value)
        {
            m_NonStandardData = value;
        }
        #endregion
        #region "Constructors"

        public EndPrepDetl()
        {
            m_NonStandardData = new NonStandardData();
        }

        public EndPrepDetl(System.Xml.Linq.XElement XElem, string FileName, string LgthUOM)
        {
            m_NonStandardData = new NonStandardData();
            // UMLToMM takes its string by ref, so the element's text is first copied into a local;
            // m_AddOn holds the converted result, not the raw text.
            string argStringValue = welvaLix.Common.RDX.Common.GetValue(XElem, "AddOn");
            m_AddOn = Common.UMLToMM(ref argStringValue, LgthUOM);
            m_ItemID = welvaLix.Common.RDX.Common.GetValue(XElem, "ItemID");
            m_ItemCode = welvaLix.Common.RDX.Common.GetValue(XElem, "ItemCode");
            m_BarSzID = welvaLix.Common.RDX.Common.GetValue(XElem, "BarSzID");
            // From here on the XML tags (MaterialTypeID, StandardUnitID, BuildingCodeID,
            // BuildingCodeVersion) differ from the field names; GetXML uses the same tags, so
            // renaming a tag in one place needs the same change in the other to keep read and
            // write matched.
            m_MatTypeID = welvaLix.Common.RDX.Common.GetValue(XElem, "MaterialTypeID");
            m_StdUnitID = welvaLix.Common.RDX.Common.GetValue(XElem, "StandardUnitID");
            m_BldgCodeID = welvaLix.Common.RDX.Common.GetValue(XElem, "BuildingCodeID");
            m_BldgCodeVerID = welvaLix.Common.RDX.Common.GetValue(XElem, "BuildingCodeVersion");
        }
        #endregion
        #region "Member Functions"

        public System.Xml.Linq.XElement GetXML(string LgthUOM)
        {
            // Every field element is always written, in the order below, as an empty element when
            // its value is null; because the constructor looks tags up by name, this order does
            // not have to match its read order.
            var XElem = new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("END_PREP_DETAIL", ""));
            {
                var withBlock = XElem;
                // The raw nullable field is passed here instead of the AddOn property, so writing
                // a detail whose AddOn was never set does not reach the property's cast.
                withBlock.Add(new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("AddOn", ""), Common.mmToUML(m_AddOn, LgthUOM)));
                withBlock.Add(new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("ItemID", ""), m_ItemID));
                withBlock.Add(new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("ItemCode", ""), m_ItemCode));
                withBlock.Add(new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("BarSzID", ""), m_BarSzID));
                withBlock.Add(new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("MaterialTypeID", ""), m_MatTypeID));
                withBlock.Add(new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("StandardUnitID", ""), m_StdUnitID));
                withBlock.Add(new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("BuildingCodeID", ""), m_BldgCodeID));
                withBlock.Add(new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("BuildingCodeVersion", ""), m_BldgCodeVerID));
                // The non-standard output is added after the fixed fields, so it follows them
                // inside END_PREP_DETAIL.
                withBlock.Add(m_NonStandardData.GetXML());
            }
            return XElem;
        }

        public void AddNonStandardElement(string ElementName, string Value)
        {
            m_NonStandardData.AddElement(ElementName, Value);
        }

        /// <summary>
        /// Both explicit interface members forward to the public method, so COM callers and
        /// iNonStandardData callers add to the same store.
        /// </summary>
        void EndPrepDetl._EndPrepDetl.AddNonStandardElement(string ElementName, string Value)
        {
            this.AddNonStandardElement(ElementName, Value);
        }

        void Interfaces.iNonStandardData.AddNonStandardElement(string ElementName, string Value)
        {
            this.AddNonStandardElement(ElementName, Value);
        }
        #endregion
    }
}
