/*
 * Represents a lap table: a named table tied to a size standard, a material type and a building
 * code version, holding categories that each list lap lengths per bar size. The XML constructor
 * reads the LAP_TABLE values, records the source file name, and builds one LapTblCat per child of
 * LAP_TABLE_CATEGORIES, passing the length unit down. GetXML rebuilds the same structure with a
 * unit chosen by the caller and appends any non-standard elements. GetLength looks up a single lap
 * length by category and bar size, and the class also supplies the Validation members ID, Desc and
 * StringTypeNo.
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
    [Guid("2C7F2078-3D25-4f66-8F60-2CA92FAB450F")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComClass("2C7F2078-3D25-4f66-8F60-2CA92FAB450F", "7D075460-B595-4fd0-BDA3-2C65EFFAF7E9",
        "B93B7538-536E-4347-9581-00DD5F0A3307")]
    public class LapTbl : Validation, LapTbl._LapTbl, iNonStandardData
    {
        public const string ClassId = "2C7F2078-3D25-4f66-8F60-2CA92FAB450F";
        public const string InterfaceId = "7D075460-B595-4fd0-BDA3-2C65EFFAF7E9";
        public const string EventsId = "B93B7538-536E-4347-9581-00DD5F0A3307";

        string m_LapTblName, m_SzStd, m_MatTypeID, m_BldgCodeID, m_BldgCodeVerID;
        List<LapTblCat> m_LapTblCats;

        /// <summary>
        /// Collects extra elements added through AddNonStandardElement; its XML is appended after
        /// the categories in GetXML.
        /// </summary>
        NonStandardData m_NonStandardData;

        [ComVisible(true)]
        [Guid("7D075460-B595-4fd0-BDA3-2C65EFFAF7E9")]
        public new interface _LapTbl
        {
            [DispId(4)]
            string LapTblName { [DispId(4)] get;[DispId(4)] set; }

            [DispId(5)]
            string SzStd { [DispId(5)] get;[DispId(5)] set; }

            [DispId(6)]
            string MatTypeID { [DispId(6)] get;[DispId(6)] set; }

            [DispId(7)]
            string BldgCodeID { [DispId(7)] get;[DispId(7)] set; }

            [DispId(8)]
            string BldgCodeVerID { [DispId(8)] get;[DispId(8)] set; }

            [DispId(9)]
            List<LapTblCat> LapTableCats { [DispId(9)] get;[DispId(9)] set; }

            [DispId(11)]
            object GetXML(string LgthUOM);

            [DispId(12)]
            int? GetLength(string CatID, string BarSzID);

            [DispId(13)]
            void AddNonStandardElement(string ElementName, string Value);
        }

        public LapTbl()
        {
            m_LapTblCats = new List<LapTblCat>();

            m_NonStandardData = new NonStandardData();
        }

        /// <summary>
        /// LgthUOM is not used by this class itself; it is passed to every LapTblCat, which passes
        /// it on to each LapTblLgth.
        /// </summary>
        public LapTbl(XElement XElem, string FileName, string LgthUOM)
        {
            m_LapTblCats = new List<LapTblCat>();

            m_NonStandardData = new NonStandardData();

            // FileName is a collection this class does not declare; each table parsed from XML
            // adds the name of the file it came from.
            this.FileName.Add(FileName);

            m_LapTblName = Common.GetValue(XElem, "LapTableName");
            m_SzStd = Common.GetValue(XElem, "SizeUM");
            m_MatTypeID = Common.GetValue(XElem, "MaterialTypeID");
            m_BldgCodeID = Common.GetValue(XElem, "BuildingCodeID");
            m_BldgCodeVerID = Common.GetValue(XElem, "BuildingCodeVersion");

            m_LapTblCats = new List<LapTblCat>();
            // Every child of LAP_TABLE_CATEGORIES becomes a category, whatever its element name,
            // in document order.
            foreach (var loopVar in XElem.Elements("LAP_TABLE_CATEGORIES").Elements())
            {
                var Tmp = loopVar;
                m_LapTblCats.Add(new LapTblCat(Tmp, LgthUOM));
            }
        }

        public override int StringTypeNo => 298;

        /// <summary>
        /// The table name doubles as the ID, so setting ID renames the table.
        /// </summary>
        public override string ID
        {
            get { return LapTblName; }
            set { LapTblName = value; }
        }

        /// <summary>
        /// Lap tables carry no description: the getter returns null and assignments are discarded.
        /// </summary>
        public override string Desc
        {
            get { return null; }
            set { }
        }

        public string LapTblName
        {
            get { return m_LapTblName; }
            set { m_LapTblName = value; }
        }

        public string SzStd
        {
            get { return m_SzStd; }
            set { m_SzStd = value; }
        }

        public string MatTypeID
        {
            get { return m_MatTypeID; }
            set { m_MatTypeID = value; }
        }

        public string BldgCodeID
        {
            get { return m_BldgCodeID; }
            set { m_BldgCodeID = value; }
        }

        public string BldgCodeVerID
        {
            get { return m_BldgCodeVerID; }
            set { m_BldgCodeVerID = value; }
        }

        public List<LapTblCat> LapTableCats
        {
            get { return m_LapTblCats; }
            set { m_LapTblCats = value; }
        }

        public NonStandardData NonStandardElements
        {
            get { return m_NonStandardData; }
            set { m_NonStandardData = value; }
        }

        /// <summary>
        /// Builds an XElement but returns it as object, so C# callers must cast the result to use
        /// it as XML.
        /// </summary>
        public object GetXML(string LgthUOM)
        {
            var XTbl = new XElement("LAP_TABLE");
            
            XTbl.Add(new XElement("LapTableName", m_LapTblName));
            XTbl.Add(new XElement("SizeUM", m_SzStd));
            XTbl.Add(new XElement("MaterialTypeID", m_MatTypeID));
            XTbl.Add(new XElement("BuildingCodeID", m_BldgCodeID));
            XTbl.Add(new XElement("BuildingCodeVersion", m_BldgCodeVerID));

            // Add ignores null, so a table with no categories emits no LAP_TABLE_CATEGORIES
            // element.
            XTbl.Add(GetCatXML(LgthUOM));
            XTbl.Add(m_NonStandardData.GetXML());

            return XTbl;
        }

        /// <summary>
        /// Null and empty IDs compare equal because both are replaced by "". For example, with
        /// categories A and B, GetLength("B", "5") skips A, scans B's lengths and returns the
        /// LapLgth of the first one whose BarSzID is "5".
        /// </summary>
        public int? GetLength(string CatID, string BarSzID)
        {
            foreach (var Cat in m_LapTblCats)
            {
                if ((Cat.CatID ?? "") == (CatID ?? ""))
                {
                    foreach (var Lgth in Cat.LapTableLengths)
                    {
                        if ((Lgth.BarSzID ?? "") == (BarSzID ?? ""))
                            return Lgth.LapLgth;
                    }
                    // A matching category without the bar size ends the search with null, so later
                    // categories with the same CatID are never checked.
                    return null;
                }
            }
            return null;
        }

        private XElement GetCatXML(string LgthUOM)
        {
            if (m_LapTblCats == null || m_LapTblCats.Count == 0)
                return null;

            var XCats = new XElement("LAP_TABLE_CATEGORIES");
            // Each category serialises its own lengths with this same unit, so one LgthUOM applies
            // to the whole table.
            XCats.Add(m_LapTblCats.Select(LapTblCat => LapTblCat.GetXML(LgthUOM)));

            return XCats;
        }

        public void AddNonStandardElement(string ElementName, string Value)
        {
            m_NonStandardData.AddElement(ElementName, Value);
        }
    }
}
