/*
 * Holds an EndPrep record, made of EPID, EPCode, EPDesc and a list of EndPrepDetl entries, and
 * converts it to and from XML. The XML constructor reads the three text fields by tag name and
 * builds one EndPrepDetl for each child of END_PREP_DETAILS, passing the length unit down to each
 * one. GetXML writes the same fields back under END_PREP and has each detail produce its own XML,
 * using the unit given at that call. Extra elements kept in a NonStandardData object are appended
 * last.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace welvaLix.Common.RDX
{
    /// <summary>
    /// ComClass ties the class to the three GUID constants below, and COM clients bind to those
    /// GUIDs and to the DispIds in _EndPrep, so changing any of them changes what existing clients
    /// see.
    /// </summary>
    [ComClass(EndPrep.ClassId, EndPrep.InterfaceId, EndPrep.EventsId)]
    [Guid(EndPrep.ClassId)]
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    public class EndPrep : Validation, EndPrep._EndPrep, Interfaces.iNonStandardData
    {
        #region "variables"

        private string m_EPID;
        private string m_EPCode;
        private string m_EPDesc;
        private List<EndPrepDetl> m_EPDetls;
        private int m_EPKey;
        /// <summary>
        /// Both constructors create this object, and GetXML and AddNonStandardElement use it
        /// without a null check, so set_NonStandardElements must not be given null.
        /// </summary>
        private NonStandardData m_NonStandardData;
        #endregion
        #region "GUID"

        public const string ClassId = "49D93DAC-897D-4cff-95EC-372B54B57ADA";
        public const string InterfaceId = "6B5C66DE-2CD8-4453-B894-1D545568C1F6";
        public const string EventsId = "1F5101B8-840F-446b-9A89-ED41D56FAF6D";
        #endregion
        #region "interface"

        [ComVisible(true), Guid(InterfaceId)]
        public interface _EndPrep
        {
            [DispId(4)]
            string EPID { get; set; }
            [DispId(5)]
            string EPCode { get; set; }
            [DispId(6)]
            string EPDesc { get; set; }
            [DispId(7)]
            List<EndPrepDetl> EPDetls { get; set; }
            [DispId(8)]
            int EPKey { get; set; }
            [DispId(10)]
            System.Xml.Linq.XElement GetXML(string LgthUOM);
            [DispId(11)]
            void AddNonStandardElement(string ElementName, string Value);
        }
        #endregion

        #region "Processing"

        public override int StringTypeNo { get
        {
            return 554;
        } }

        /// <summary>
        /// ID and Desc map the base class's identity and description onto EPID and EPDesc, so
        /// setting either one through the base changes the same fields.
        /// </summary>
        public override string ID { get
        {
            return this.EPID;
        }

        set
        {
            this.EPID = value;
        } }

        public override string Desc { get
        {
            return this.EPDesc;
        }

        set
        {
            this.EPDesc = value;
        } }
        #endregion
        #region "Constructors"

        public EndPrep()
        {
            m_EPDetls = new List<EndPrepDetl>();
            // Neither the XML constructor nor GetXML touches EPKey, so it stays -1 until a caller
            // assigns it.
            m_EPKey = -1;
            m_NonStandardData = new NonStandardData();
        }

        public EndPrep(System.Xml.Linq.XElement XElem, string FileName, string LgthUOM)
        {
            m_EPDetls = new List<EndPrepDetl>();
            m_EPKey = -1;
            m_NonStandardData = new NonStandardData();
            // Records the source file name in the FileName collection inherited from Validation.
            this.FileName.Add(FileName);
            m_EPID = welvaLix.Common.RDX.Common.GetValue(XElem, "EPID");
            m_EPCode = welvaLix.Common.RDX.Common.GetValue(XElem, "EPCode");
            m_EPDesc = welvaLix.Common.RDX.Common.GetValue(XElem, "EPDesc");
            m_EPDetls = new List<EndPrepDetl>();
            // Calling Elements() on the sequence of END_PREP_DETAILS elements collects the
            // children of every such element, whatever their names, so two detail blocks merge
            // into one list in document order; with none, the list stays empty.
            foreach (var XTMP in XElem.Elements(System.Xml.Linq.XName.Get("END_PREP_DETAILS", "")).Elements())
                m_EPDetls.Add(new EndPrepDetl(XTMP, FileName, LgthUOM));
        }
        #endregion
        #region "Public Properties"

        public string EPID
        {
            get
            {
                return m_EPID;
            }

            set
            {
                m_EPID = value;
            }
        }

        public string EPCode
        {
            get
            {
                return m_EPCode;
            }

            set
            {
                m_EPCode = value;
            }
        }

        public string EPDesc
        {
            get
            {
                return m_EPDesc;
            }

            set
            {
                m_EPDesc = value;
            }
        }

        public List<EndPrepDetl> EPDetls
        {
            get
            {
                return m_EPDetls;
            }

            // Null is accepted here, and GetEPDetlXML treats a null list like an empty one.
            set
            {
                m_EPDetls = value;
            }
        }

        public int EPKey
        {
            get
            {
                return m_EPKey;
            }

            set
            {
                m_EPKey = value;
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
        #region "Member Functions"

        public System.Xml.Linq.XElement GetXML(string LgthUOM)
        {
            var XElem = new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("END_PREP", ""));
            {
                var withBlock = XElem;
                withBlock.Add(new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("EPID", ""), m_EPID));
                withBlock.Add(new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("EPCode", ""), m_EPCode));
                withBlock.Add(new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("EPDesc", ""), m_EPDesc));
                // GetEPDetlXML returns null for an empty or null list, and XElement.Add ignores
                // null, so no END_PREP_DETAILS element is written in that case; the three text
                // fields are always written, as empty elements when their values are null.
                withBlock.Add(GetEPDetlXML(LgthUOM));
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
        void EndPrep._EndPrep.AddNonStandardElement(string ElementName, string Value)
        {
            this.AddNonStandardElement(ElementName, Value);
        }

        void Interfaces.iNonStandardData.AddNonStandardElement(string ElementName, string Value)
        {
            this.AddNonStandardElement(ElementName, Value);
        }

        private System.Xml.Linq.XElement GetEPDetlXML(object LgthUOM)
        {
            if (m_EPDetls == null || m_EPDetls.Count <= 0)
                return null;
            var XElem = new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("END_PREP_DETAILS", ""));
            // Select is lazy, but Add enumerates it at once, so each detail's GetXML runs here in
            // list order; every detail gets the same unit string, converted from object by
            // Conversions.ToString.
            XElem.Add(m_EPDetls.Select(EndPrepDetl => EndPrepDetl.GetXML(Conversions.ToString(LgthUOM))));
            return XElem;
        }
        #endregion
    }
}
