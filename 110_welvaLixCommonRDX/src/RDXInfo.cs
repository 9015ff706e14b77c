/*
 * Counts how many records of each known kind one RDX XML file holds. It returns one RDXInfo per
 * kind, pairing the kind's type number with its count. GetStats loads the whole file, then for
 * each kind follows the path from the RDX root to the plural container and on to the singular
 * record element.
 */
#pragma warning disable CS1591

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace welvaLix.Common.RDX
{
    public class RDXInfo
    {
        private int m_TypeStingNo;
        /// <summary>
        /// Neither the constructor nor GetStats sets this, so it stays null unless a caller assigns
        /// it.
        /// </summary>
        private string m_ImportType;
        private int m_ImportTypeCount;

        public int TypeStringNo
        {
            get
            {
                return m_TypeStingNo;
            }

            set
            {
                m_TypeStingNo = value;
            }
        }
        public string ImportType
        {
            get
            {
                return m_ImportType;
            }

            set
            {
                m_ImportType = value;
            }
        }
        public int ImportTypeCount
        {
            get
            {
                return m_ImportTypeCount;
            }

            set
            {
                m_ImportTypeCount = value;
            }
        }
        public RDXInfo(int TypeStringNo, int ImportTypeCount)
        {
            m_TypeStingNo = TypeStringNo;
            m_ImportTypeCount = ImportTypeCount;
        }

        /// <summary>
        /// XDocument.Load throws if the file is missing or is not well-formed XML. The list always
        /// has thirteen entries in this fixed order, even when counts are zero. A missing
        /// container, or a root not named RDX, gives a count of 0. Containers with the same name
        /// are summed, so two GRADES sections holding 2 and 3 GRADE elements give (384, 5). Only
        /// direct children of a container are counted.
        /// </summary>
        public static List<RDXInfo> GetStats(string FilePath)
        {
            XDocument srcDoc = XDocument.Load(FilePath);
            List<RDXInfo> Info = new List<RDXInfo>();


            // The type numbers match StringTypeNo where that is shown: 384 for Grade and 3506 for
            // ExcuseCode. Counts can therefore be joined to records by number.
            Info.Add(new RDXInfo(805, srcDoc.Elements(XName.Get("RDX", "")).Elements(XName.Get("PLACING_CODES", "")).Elements(XName.Get("PLACING_CODE", "")).Count()));
            Info.Add(new RDXInfo(554, srcDoc.Elements(XName.Get("RDX", "")).Elements(XName.Get("END_PREPS", "")).Elements(XName.Get("END_PREP", "")).Count()));
            Info.Add(new RDXInfo(383, srcDoc.Elements(XName.Get("RDX", "")).Elements(XName.Get("COATINGS", "")).Elements(XName.Get("COATING", "")).Count()));
            Info.Add(new RDXInfo(384, srcDoc.Elements(XName.Get("RDX", "")).Elements(XName.Get("GRADES", "")).Elements(XName.Get("GRADE", "")).Count()));
            Info.Add(new RDXInfo(2454, srcDoc.Elements(XName.Get("RDX", "")).Elements(XName.Get("SPACERS", "")).Elements(XName.Get("SPACER", "")).Count()));
            Info.Add(new RDXInfo(3506, srcDoc.Elements(XName.Get("RDX", "")).Elements(XName.Get("EXCUSE_CODES", "")).Elements(XName.Get("EXCUSE_CODE", "")).Count()));
            Info.Add(new RDXInfo(1342, srcDoc.Elements(XName.Get("RDX", "")).Elements(XName.Get("ACCOUNTING_CODES", "")).Elements(XName.Get("ACCOUNTING_CODE", "")).Count()));
            Info.Add(new RDXInfo(298, srcDoc.Elements(XName.Get("RDX", "")).Elements(XName.Get("LAP_TABLES", "")).Elements(XName.Get("LAP_TABLE", "")).Count()));
            Info.Add(new RDXInfo(782, srcDoc.Elements(XName.Get("RDX", "")).Elements(XName.Get("UNITS_OF_MEASURE", "")).Elements(XName.Get("UNIT_OF_MEASURE", "")).Count()));
            Info.Add(new RDXInfo(467, srcDoc.Elements(XName.Get("RDX", "")).Elements(XName.Get("INVENTORY_ITEM_CLASSES", "")).Elements(XName.Get("INVENTORY_ITEM_CLASS", "")).Count()));
            Info.Add(new RDXInfo(591, srcDoc.Elements(XName.Get("RDX", "")).Elements(XName.Get("INVENTORY_ITEMS", "")).Elements(XName.Get("INVENTORY_ITEM", "")).Count()));
            Info.Add(new RDXInfo(877, srcDoc.Elements(XName.Get("RDX", "")).Elements(XName.Get("SHAPES", "")).Elements(XName.Get("SHAPE", "")).Count()));
            Info.Add(new RDXInfo(448, srcDoc.Elements(XName.Get("RDX", "")).Elements(XName.Get("BAR_LISTS", "")).Elements(XName.Get("BAR_LIST", "")).Count()));

            return Info;
        }
    }
}
