/*
 * Represents one category of a lap table, with an ID, a description and a list of lap lengths, and
 * converts it to and from a LAP_TABLE_CATEGORY element. The XML constructor reads CategoryID and
 * CategoryDesc and makes a LapTblLgth from every child of LAP_TABLE_LENGTHS, passing the length
 * unit on. GetXML writes the same names and hands each length to LapTblLgth.GetXML with the
 * caller's unit. LapTbl.GetLength matches categories by CatID and then scans LapTableLengths.
 */
using System;
using Microsoft.VisualBasic;
using System.Runtime.InteropServices;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using welvaLix.Common.RDX.Interfaces;

namespace welvaLix.Common.RDX
{
    [Serializable]
    [Guid("6C550C42-8336-4aa3-958A-DAEED8B32198")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComClass("6C550C42-8336-4aa3-958A-DAEED8B32198", "F370DFC0-CA90-4cab-975A-2F88116F5D74",
        "3D223A6C-1F76-4878-A78C-2223A9AA1A01")]
    public class LapTblCat : Validation, LapTblCat._LapTblCat, iNonStandardData
    {
        public const string ClassId = "6C550C42-8336-4aa3-958A-DAEED8B32198";
        public const string InterfaceId = "F370DFC0-CA90-4cab-975A-2F88116F5D74";
        public const string EventsId = "3D223A6C-1F76-4878-A78C-2223A9AA1A01";

        string m_CatID, m_CatDesc;
        List<LapTblLgth> m_LapTblLgths;

        /// <summary>
        /// Holds extra elements added through AddNonStandardElement; they are written after the
        /// lengths in GetXML.
        /// </summary>
        NonStandardData m_NonStandardData;

        [ComVisible(true)]
        [Guid("F370DFC0-CA90-4cab-975A-2F88116F5D74")]
        public new interface _LapTblCat
        {
            [DispId(4)]
            string CatID { [DispId(4)] get;[DispId(4)] set; }

            [DispId(5)]
            string CatDesc { [DispId(5)] get;[DispId(5)] set; }

            [DispId(6)]
            List<LapTblLgth> LapTableLengths { [DispId(6)] get;[DispId(6)] set; }

            [DispId(8)]
            XElement GetXML(string LgthUOM);

            [DispId(9)]
            new void AddNonStandardElement(string ElementName, string Value);
        }

        public LapTblCat()
        {
            m_LapTblLgths = new List<LapTblLgth>();

            m_NonStandardData = new NonStandardData();

            object Obj = this;
            Common.Init(ref Obj);
        }

        public LapTblCat(XElement XElem, string LgthUOM)
        {
            m_LapTblLgths = new List<LapTblLgth>();

            m_NonStandardData = new NonStandardData();

            object Obj = this;
            Common.Init(ref Obj);

            m_CatID = Common.GetValue(XElem, "CategoryID");
            m_CatDesc = Common.GetValue(XElem, "CategoryDesc");

            m_LapTblLgths = new List<LapTblLgth>();
            // Any child element of LAP_TABLE_LENGTHS, whatever its name, becomes a LapTblLgth in
            // document order, and the same LgthUOM is given to each.
            foreach (var loopVar in XElem.Elements("LAP_TABLE_LENGTHS").Elements())
            {
                var Tmp = loopVar;
                m_LapTblLgths.Add(new LapTblLgth(Tmp, LgthUOM));
            }
        }

        public override int StringTypeNo => 2286;

        /// <summary>
        /// ID and Desc forward to CatID and CatDesc, so the Validation members and the category
        /// fields always read the same values.
        /// </summary>
        public override string ID
        {
            get { return CatID; }
            set { CatID = value; }
        }

        public override string Desc
        {
            get { return CatDesc; }
            set { CatDesc = value; }
        }

        public string CatID
        {
            get { return m_CatID; }
            set { m_CatID = value; }
        }

        public string CatDesc
        {
            get { return m_CatDesc; }
            set { m_CatDesc = value; }
        }

        public List<LapTblLgth> LapTableLengths
        {
            get { return m_LapTblLgths; }
            set { m_LapTblLgths = value; }
        }

        public NonStandardData NonStandardElements
        {
            get { return m_NonStandardData; }
            set { m_NonStandardData = value; }
        }

        public XElement GetXML(string LgthUOM)
        {
            var XCat = new XElement("LAP_TABLE_CATEGORY");
            
            XCat.Add(new XElement("CategoryID", m_CatID));
            XCat.Add(new XElement("CategoryDesc", m_CatDesc));

            // Add ignores null, so a category with no lengths gets no LAP_TABLE_LENGTHS element.
            XCat.Add(GetLgthXML(LgthUOM));
            XCat.Add(m_NonStandardData.GetXML());

            return XCat;
        }

        private XElement GetLgthXML(string LgthUOM)
        {
            // The null check covers a list replaced with null through the LapTableLengths setter.
            if (m_LapTblLgths == null || m_LapTblLgths.Count == 0)
                return null;

            var XLgths = new XElement("LAP_TABLE_LENGTHS");
            XLgths.Add(m_LapTblLgths.Select(LapTblLgth => LapTblLgth.GetXML(LgthUOM)));

            return XLgths;
        }

        /// <summary>
        /// Writes to whatever NonStandardData object is current, so replacing NonStandardElements
        /// sends later calls to the new object.
        /// </summary>
        public void AddNonStandardElement(string ElementName, string Value)
        {
            m_NonStandardData.AddElement(ElementName, Value);
        }

    }
}
