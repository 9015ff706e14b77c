/*
 * Holds one grade record read from a GRADE XML element and writes it back under the same element
 * names, also exposing it to COM through the nested _Grade interface. All four fields are kept as
 * the text Common.GetValue returns. GetXML appends the NonStandardData store's own XML after the
 * four fields, so extra values added through AddNonStandardElement travel with the record. Code
 * holding only the Validation base sees a grade through ID, which reads GrdID, and Desc, which is
 * always null.
 */
#pragma warning disable CS1591

using System;
using System.Xml.Linq;
using welvaLix.Common.RDX.Interfaces;

namespace welvaLix.Common.RDX
{
    /// <summary>
    /// The ComClass GUIDs must equal ClassId, InterfaceId and EventsId below; the nested interface
    /// takes its Guid from the InterfaceId constant. ClassInterfaceType.None limits COM clients to
    /// the members of _Grade.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.Guid("56644AE0-4AFF-419b-824B-F71FA84C5137")]
    [Microsoft.VisualBasic.ComClass("56644AE0-4AFF-419b-824B-F71FA84C5137", "7B560F3F-423D-4955-8288-3F76C4C30743", "9B535E13-A003-4b83-B53D-A98635C76E73")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class Grade : Validation, Grade._Grade, iNonStandardData
    {
        // NOTE: These GUIDs are required for the COM Class Factory
        public const string ClassId = "56644AE0-4AFF-419b-824B-F71FA84C5137";
        public const string InterfaceId = "7B560F3F-423D-4955-8288-3F76C4C30743";
        public const string EventsId = "9B535E13-A003-4b83-B53D-A98635C76E73";

        #region " Private Members "
        private string m_GrdID;
        private string m_StdUnitID;
        private string m_BldgCodeID;
        private string m_BldgCodeVerID;

        /// <summary>
        /// Both constructors create the store. GetXML and AddNonStandardElement call into it
        /// without a check, so setting NonStandardElements to null makes both throw
        /// NullReferenceException.
        /// </summary>
        private NonStandardData m_NonStandardData;
        #endregion

        #region " Constructors "
        public Grade()
        {
            m_NonStandardData = new NonStandardData();
        }

        /// <summary>
        /// Adds FileName to the list inherited from Validation, then copies four values by XML
        /// name. The element names are longer than the field names; for example,
        /// BuildingCodeVersion fills m_BldgCodeVerID. Nothing from XElem is placed in the
        /// non-standard store here, so it starts empty.
        /// </summary>
        public Grade(XElement XElem, string FileName)
        {
            m_NonStandardData = new NonStandardData();
            this.FileName.Add(FileName);

            m_GrdID = Common.GetValue(XElem, "GradeID");
            m_StdUnitID = Common.GetValue(XElem, "StandardUnitID");
            m_BldgCodeID = Common.GetValue(XElem, "BuildingCodeID");
            m_BldgCodeVerID = Common.GetValue(XElem, "BuildingCodeVersion");

        }
        #endregion

        #region " Public Properties "

        /// <summary>
        /// 384 matches the number RDXInfo.GetStats pairs with GRADE elements.
        /// </summary>
        public override int StringTypeNo
        {
            get
            {
                return 384;
            }
        }
        public override string ID
        {
            get
            {
                return this.GrdID;
            }

            // Assigning ID is ignored; change GrdID to alter the value ID returns.
            set
            {
            }
        }
        public override string Desc
        {
            get
            {
                return null;
            }

            // A grade has no description: Desc always returns null and assignments to it are
            // dropped.
            set
            {
            }
        }
        public string GrdID
        {
            get
            {
                return m_GrdID;
            }
            set
            {
                m_GrdID = value;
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

        public NonStandardData NonStandardElements
        {
            get
            {
                return m_NonStandardData;
            }

            set
            {
                m_NonStandardData = value;
            }
        }
        #endregion

        #region " Public Methods "

        /// <summary>
        /// Writes the four fields in the order the constructor reads them, then adds one more child
        /// from m_NonStandardData.GetXML(). A null field becomes an empty element rather than being
        /// left out.
        /// </summary>
        public XElement GetXML()
        {
            XElement XML = new XElement(XName.Get("GRADE", ""));
            XML.Add(new XElement(XName.Get("GradeID", ""), m_GrdID));
            XML.Add(new XElement(XName.Get("StandardUnitID", ""), m_StdUnitID));
            XML.Add(new XElement(XName.Get("BuildingCodeID", ""), m_BldgCodeID));
            XML.Add(new XElement(XName.Get("BuildingCodeVersion", ""), m_BldgCodeVerID));
            XML.Add(m_NonStandardData.GetXML());
            return XML;
        }

        public void AddNonStandardElement(string ElementName, string Value)
        {
            m_NonStandardData.AddElement(ElementName, Value);
        }
        
        /// <summary>
        /// Both explicit implementations forward to the public method, so COM callers and
        /// iNonStandardData callers fill the same store.
        /// </summary>
        void _Grade.AddNonStandardElement(string ElementName, string Value)
        {
            this.AddNonStandardElement(ElementName, Value);
        }

        void iNonStandardData.AddNonStandardElement(string ElementName, string Value)
        {
            this.AddNonStandardElement(ElementName, Value);
        }

        #endregion

        /// <summary>
        /// Late-bound COM callers bind to DispIds 4 to 7 for the properties and 9 and 10 for the
        /// methods. A property's getter and setter share one ID.
        /// </summary>
        [System.Runtime.InteropServices.Guid(Grade.InterfaceId), System.Runtime.InteropServices.ComVisible(true)]
        public interface _Grade
        {
            #region " Public Properties "
            [System.Runtime.InteropServices.DispId(4)]
            string GrdID
            {
                [System.Runtime.InteropServices.DispId(4)]
                get;
                [System.Runtime.InteropServices.DispId(4)]
                set;
            }
            [System.Runtime.InteropServices.DispId(5)]
            string StdUnitID
            {
                [System.Runtime.InteropServices.DispId(5)]
                get;
                [System.Runtime.InteropServices.DispId(5)]
                set;
            }
            [System.Runtime.InteropServices.DispId(6)]
            string BldgCodeID
            {
                [System.Runtime.InteropServices.DispId(6)]
                get;
                [System.Runtime.InteropServices.DispId(6)]
                set;
            }
            [System.Runtime.InteropServices.DispId(7)]
            string BldgCodeVerID
            {
                [System.Runtime.InteropServices.DispId(7)]
                get;
                [System.Runtime.InteropServices.DispId(7)]
                set;
            }
            #endregion

            #region " Public Methods "
            [System.Runtime.InteropServices.DispId(9)]
            XElement GetXML();

            [System.Runtime.InteropServices.DispId(10)]
            void AddNonStandardElement(string ElementName, string Value);
            #endregion

        }
    }
}
