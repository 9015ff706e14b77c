/*
 * Holds one bar list: its environment data, header, bar marks, mesh marks and takeoff details. The
 * list is loaded from a BAR_LIST style XML element and written back with the same section names.
 * Callers add marks with duplicate checks and look marks up or replace them by mark string,
 * searching bar marks, then their vary details, then mesh marks. ObjectSub renames an environment
 * object and pushes the new identifier into every mark, takeoff and environment entry that refers
 * to it, logging each change as a validation detail. ClearValidation resets validation on every
 * part before the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using static welvaLix.Common.RDX.Common;
using BarMarkDetl = welvaLix.Common.RDX.RDXMark;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using welvaLix.Common.RDX.Interfaces;
using System.Xml.Linq;

namespace welvaLix.Common.RDX
{
    [Serializable()]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [ComClass("C874D0D2-B8B8-42bb-9340-74D7D068E563", "1DF70751-7924-4b2d-B1D7-4BCC522E10C9", "4BFFEC40-3BF5-4ef4-AD69-7A68EBFFEB85")]
    [Guid("C874D0D2-B8B8-42bb-9340-74D7D068E563")]
    public partial class BarList : Validation
    {
        private EnvData m_EnvData;
        private BarListHeader m_Header;
        /// <summary>
        /// Bar marks own their vary details, so lookups by mark string also search inside each
        /// mark's VaryDetls.
        /// </summary>
        private List<BarMarkDetl> m_BarMarks;
        private List<MeshMark> m_MeshMarks;
        private BarTkfDtls m_TkfDtls;

        public bool AddBarMark(BarMarkDetl bm)
        {
            // An empty list cannot hold a duplicate, so the mark is added without calling the
            // comparer.
            if (m_BarMarks.Count == 0)
            {
                m_BarMarks.Add(bm);
                return true;
            }
            // Counts every existing mark that Utilities.IsEqual treats as equal; any match makes
            // the call return false and leaves the list unchanged.
            var cnt = m_BarMarks.Where(barMark => Utilities.IsEqual(barMark, bm)).Count();
            if (cnt == 0)
            {
                m_BarMarks.Add(bm);
                return true;
            }
            else
                return false;
        }

        public bool AddMeshMark(MeshMark mm)
        {
            if (m_MeshMarks.Count == 0)
            {
                m_MeshMarks.Add(mm);
                return true;
            }
            // Same duplicate rule as AddBarMark: adding a mesh mark equal to one already held
            // returns false and the count stays the same.
            var cnt = m_MeshMarks.Where(meshMark => Utilities.IsEqual(meshMark, mm)).Count();
            if (cnt == 0)
            {
                m_MeshMarks.Add(mm);
                return true;
            }
            else
                return false;
        }
        #region Interface Implementation

        #region Validation
        /// <summary>
        /// Fixed type number reported to the Validation base; it does not depend on any instance
        /// state.
        /// </summary>
        public override int StringTypeNo { get

        {
            return 448;
        } }

        /// <summary>
        /// The identifier lives in the header's control code, so replacing Header also changes ID.
        /// </summary>
        public override string ID { get
        {
            return Header.CtrlCode;
        }
        set
        {
            Header.CtrlCode = value;
        } }
        public override string Desc { get
        {
            // Built from three header fields joined by single spaces; any null field becomes an
            // empty string, leaving extra spaces.
            return $"{Header.JobID} {Header.RelID} {Header.DwgDesc}";
        }
        set
        {
            // Do nothing with this
        } }
        #endregion

        #endregion
        public EnvData EnvData
        {
            get { return m_EnvData; }
            set { m_EnvData = value; }
        }
        /// <summary>
        /// The setter swaps the whole header object, which also changes what ID and Desc return.
        /// </summary>
        public BarListHeader Header
        {
            get { return m_Header; }
            set { m_Header = value; }
        }

        /// <summary>
        /// Looks for the mark in bar marks, then in the vary details of bar marks (returning the bar
        /// mark that holds the matching vary detail), then in mesh marks, returning the first match
        /// or null. Comparison is ordinal and case-sensitive
        /// because the last argument to CompareString is false.
        /// </summary>
        public welvaLix.Common.RDX.Interfaces.iaSaMark get_BarMark(string Mark)
        {
            // Matches the mark string exactly against each bar mark's BarMark; the mesh predicate
            // does the same through get_BarMark.
            Func<BarMarkDetl, bool> BarMarkExists = m => Operators.CompareString(m.BarMark, Mark, false) == 0;
            Func<MeshMark, bool> MeshMarkExists = mm => Operators.CompareString(mm.get_BarMark(), Mark, false) == 0;
            //
            var found = m_BarMarks.Where(BarMarkExists).FirstOrDefault();
            // The first match in list order wins, so if two bar marks share a mark string the
            // earlier one is returned.
            if (found != null)
                return found;
            //
            var mark = m_BarMarks.Where(m => m.VaryDetls.Count > 0).Where(m => m.VaryDetls.Any(v => Operators.CompareString(v.BarMark, Mark, false) == 0)).FirstOrDefault();
            if (mark != null)
                return mark;
            //
            var meshMark = m_MeshMarks.Where(MeshMarkExists).FirstOrDefault();
            // Mesh marks are reached only when neither a bar mark nor any vary detail matched.
            if (meshMark != null)
                return meshMark;
            //
            else
                return null;
        }
        public void set_BarMark(string Mark, welvaLix.Common.RDX.Interfaces.iaSaMark value)
        {
            // Uses the same exact-match rule as get_BarMark, so a mark found by one method is
            // found by the other.
            Func<BarMarkDetl, bool> BarMarkExists = m => Operators.CompareString(m.BarMark, Mark, false) == 0;
            Func<MeshMark, bool> MeshMarkExists = mm => Operators.CompareString(mm.get_BarMark(), Mark, false) == 0;
            Func<VaryDetl, bool> VaryDetlAssociated = v => Operators.CompareString(v.BarMark, Mark, false) == 0;
            //
            var markExists = m_BarMarks.Where(BarMarkExists).FirstOrDefault();
            // Replacing in place keeps the mark's position in the list. The explicit cast throws
            // InvalidCastException if value is not a bar mark detail.
            if (markExists != null)
                m_BarMarks[m_BarMarks.IndexOf((BarMarkDetl)markExists)] = (BarMarkDetl)value;
            else
            {
                //
                foreach (BarMarkDetl m in m_BarMarks.Where(m => m.VaryDetls.Count > 0))
                {
                    // Vary details are searched only when no bar mark carries the string. The
                    // first matching detail is replaced in its parent's list, and the method
                    // returns at once.
                    var varDetlExists = (iaSaMark)m.VaryDetls.Where(VaryDetlAssociated).FirstOrDefault();
                    if (varDetlExists != null)
                    {
                        m.VaryDetls[m.VaryDetls.IndexOf((VaryDetl)varDetlExists)] = (VaryDetl)value;
                        return;
                    }
                }
                //
                iaSaMark mark = m_BarMarks.Where(m => m.VaryDetls.Count > 0).Where(BarMarkExists).FirstOrDefault();
                if (mark != null)
                    mark = value;
                //
                var meshMark = m_MeshMarks.Where(MeshMarkExists).FirstOrDefault();
                if (meshMark != null)
                    m_MeshMarks[m_MeshMarks.IndexOf((MeshMark)meshMark)] = (MeshMark)value;
                else
                {
                    // Nothing to do here,
                    // since it does not exist in the mark lists
                }
            }
        }

        public List<BarMarkDetl> BarMarks
        {
            get { return m_BarMarks; }
            set { m_BarMarks = value; }
        }
        public List<MeshMark> MeshMarks
        {
            get { return m_MeshMarks; }
            set { m_MeshMarks = value; }
        }

        /// <summary>
        /// Collects bar and mesh marks whose FailedValidation equals 1, each once. Vary details carry
        /// no validation state of their own.
        /// </summary>
        public List<welvaLix.Common.RDX.Interfaces.iaSaMark> FailedMarks
        {
            get
            {
                var vBarMarks = new List<welvaLix.Common.RDX.Interfaces.iaSaMark>();
                //
                foreach (welvaLix.Common.RDX.Interfaces.iaSaMark m in m_BarMarks.Where(m => m.FailedValidation == 1))
                    vBarMarks.Add(m);
                //
                foreach (welvaLix.Common.RDX.Interfaces.iaSaMark m in m_MeshMarks.Where(mm => mm.get_FailedValidation() == 1))
                    vBarMarks.Add(m);
                //
                return vBarMarks;
            }
        }
        public BarTkfDtls TkfDtls
        {
            get { return m_TkfDtls; }
            set { m_TkfDtls = value; }
        }

        /// <summary>
        /// ctor for class
        /// </summary>
        /// <remarks></remarks>
        public BarList()
        {
            // Every part starts as an empty object, so the properties and the Add methods can be
            // used right after construction.
            m_EnvData = new EnvData();
            m_Header = new BarListHeader();
            m_BarMarks = new List<BarMarkDetl>();
            m_MeshMarks = new List<MeshMark>();
            m_TkfDtls = new BarTkfDtls();
        }
        /// <summary>
        /// ctor for class
        /// </summary>
        /// <param name="XElem"></param>
        /// <param name="FileName"></param>
        /// <param name="LgthUOM"></param>
        /// <param name="WgtUOM"></param>
        /// <remarks></remarks>
        public BarList(System.Xml.Linq.XElement XElem, string FileName, string LgthUOM, string WgtUOM)
        {
            //
            m_EnvData = new EnvData();
            // Parts are created empty first; most are then replaced by objects read from XML.
            m_Header = new BarListHeader();
            m_BarMarks = new List<BarMarkDetl>();
            m_MeshMarks = new List<MeshMark>();
            m_TkfDtls = new BarTkfDtls();
            //
            this.FileName.Add(FileName);
            //
            //
            m_EnvData = new EnvData(XElem.Elements(System.Xml.Linq.XName.Get("ENVIRONMENT", "")).ElementAtOrDefault(0), FileName, LgthUOM, WgtUOM);
            m_Header = new BarListHeader(XElem.Elements(System.Xml.Linq.XName.Get("HEADER", "")).ElementAtOrDefault(0), WgtUOM);
            //
            // Read Bar Mark Details
            m_BarMarks = new List<BarMarkDetl>();
            // Every child element of each BAR_MARK_DETAILS under any MARKS element becomes a bar
            // mark, whatever its name. A missing section leaves the list empty.
            foreach (System.Xml.Linq.XElement BarMarkXML in XElem.Elements(System.Xml.Linq.XName.Get("MARKS", "")).Elements(System.Xml.Linq.XName.Get("BAR_MARK_DETAILS", "")).Elements())
                m_BarMarks.Add(new BarMarkDetl(BarMarkXML, LgthUOM));
            // Read Mesh Details
            m_MeshMarks = new List<MeshMark>();
            foreach (System.Xml.Linq.XElement MeshXML in XElem.Elements(System.Xml.Linq.XName.Get("MARKS", "")).Elements(System.Xml.Linq.XName.Get("MESH_MARK_DETAILS", "")).Elements())
                m_MeshMarks.Add(new MeshMark(MeshXML, LgthUOM));
            //
            // Read Takeoffs
            m_TkfDtls = new BarTkfDtls(XElem.Elements(System.Xml.Linq.XName.Get("BAR_TAKEOFF_DETAILS", "")).ElementAtOrDefault(0), LgthUOM);
            //
        }

        #region Validation Code
        /// <summary>
        /// Performs the object substitution for objects that have been changed,
        /// in the bar list file.
        /// </summary>
        /// <param name="NewObj">NewObject to replace the existing</param>
        /// <param name="Index">Index to the item to be replaced</param>
        /// <param name="LocalizedObjectTypeName">String representing the 
        ///    localized name of the object being replaced</param>
        /// <param name="CCLocalized">String representing the localized name 
        ///    of the control code</param>
        public void ObjectSub(welvaLix.Common.RDX.Interfaces.iaSaImportObj NewObj, int Index, string LocalizedObjectTypeName, string CCLocalized)
        {
            // Each branch reads the old object at Index from EnvData before the final replacement,
            // collects references to its old identifier, rewrites them to the new one, then logs
            // old and new values under the header's control code.
            if (NewObj is PlacingCode)
            {
                PlacingCode PlacingCd = (PlacingCode)this.EnvData[Index];
                // Placing codes are referenced only by takeoff items: bar, miscellaneous and
                // fabricated mesh items.
                foreach (BarTkf t in m_TkfDtls.BarItems.Where(t => Operators.CompareString(t.PlacingID, PlacingCd.PlacingID, false) == 0))
                    t.PlacingID = ((PlacingCode)NewObj).PlacingID;
                foreach (MiscItemTkf t in m_TkfDtls.MiscItems.Where(t => Operators.CompareString(t.PlacingID, PlacingCd.PlacingID, false) == 0))
                    t.PlacingID = ((PlacingCode)NewObj).PlacingID;
                foreach (MeshTkf t in m_TkfDtls.FabMeshItems.Where(t => Operators.CompareString(t.PlacingID, PlacingCd.PlacingID, false) == 0))
                    t.PlacingID = ((PlacingCode)NewObj).PlacingID;
                //
                AddValidationDetl(ValidationResults.Updating, ValidationActions.NoUploadXML, -1, ValidationDetl.ErrorField.None, 0,
                    LocalizedObjectTypeName, PlacingCd.PlacingID, ((PlacingCode)NewObj).PlacingID, CCLocalized, this.Header.CtrlCode);
            }
            else if (NewObj is EndPrep)
            {
                EndPrep EPCode = (EndPrep)this.EnvData[Index];
                // A bar mark is selected if either end matches. Each end is then checked on its
                // own, so a mark with the old end prep ID on both ends has both ends rewritten.
                foreach (BarMarkDetl m in m_BarMarks.Where(t => Operators.CompareString(t.LeftEPID, EPCode.EPID, false) == 0 | Operators.CompareString(t.RightEPID, EPCode.EPID, false) == 0))
                {
                    if (Operators.CompareString(m.LeftEPID, EPCode.EPID, false) == 0)
                        m.LeftEPID = ((EndPrep)NewObj).EPID;
                    if (Operators.CompareString(m.RightEPID, EPCode.EPID, false) == 0)
                        m.RightEPID = ((EndPrep)NewObj).EPID;
                }
                // Bar takeoff items carry left and right end prep IDs too and are updated by the
                // same rule as bar marks.
                foreach (BarTkf t in m_TkfDtls.BarItems.Where(t => Operators.CompareString(t.LeftEPID, EPCode.EPID, false) == 0 | Operators.CompareString(t.RightEPID, EPCode.EPID, false) == 0))
                {
                    if (Operators.CompareString(t.LeftEPID, EPCode.EPID, false) == 0)
                        t.LeftEPID = ((EndPrep)NewObj).EPID;
                    if (Operators.CompareString(t.RightEPID, EPCode.EPID, false) == 0)
                        t.RightEPID = ((EndPrep)NewObj).EPID;
                }
                //
                AddValidationDetl(ValidationResults.Updating, ValidationActions.NoUploadXML, -1, ValidationDetl.ErrorField.None, 0,
                    LocalizedObjectTypeName, EPCode.EPID, ((EndPrep)NewObj).EPID, CCLocalized, this.Header.CtrlCode);
            }
            else if (NewObj is Coating)
            {
                Coating CtgCode = (Coating)this.EnvData[Index];
                // Coating IDs appear on bar marks and bar takeoff items; both are rewritten.
                foreach (BarMarkDetl m in m_BarMarks.Where(t => Operators.CompareString(t.CtgID, CtgCode.CtgID, false) == 0))
                    m.CtgID = ((Coating)NewObj).CtgID;
                foreach (BarTkf t in m_TkfDtls.BarItems.Where(t => Operators.CompareString(t.CtgID, CtgCode.CtgID, false) == 0))
                    t.CtgID = ((Coating)NewObj).CtgID;
                //
                AddValidationDetl(ValidationResults.Updating, ValidationActions.NoUploadXML, -1, ValidationDetl.ErrorField.None, 0,
                    LocalizedObjectTypeName, CtgCode.CtgID, ((Coating)NewObj).CtgID, CCLocalized, this.Header.CtrlCode);
            }
            else if (NewObj is Grade)
            {
                Grade GrdCode = (Grade)this.EnvData[Index];
                foreach (BarMarkDetl m in m_BarMarks.Where(t => Operators.CompareString(t.GrdID, GrdCode.GrdID, false) == 0))
                    m.GrdID = ((Grade)NewObj).GrdID;
                foreach (BarTkf t in m_TkfDtls.BarItems.Where(t => Operators.CompareString(t.GrdID, GrdCode.GrdID, false) == 0))
                    t.GrdID = ((Grade)NewObj).GrdID;
                //
                AddValidationDetl(ValidationResults.Updating, ValidationActions.NoUploadXML, -1, ValidationDetl.ErrorField.None, 0,
                    LocalizedObjectTypeName, GrdCode.GrdID, ((Grade)NewObj).GrdID, CCLocalized, this.Header.CtrlCode);
            }
            else if (NewObj is Spacer)
            {
                Spacer Spc = (Spacer)this.EnvData[Index];
                // Bar marks store the spacer type as a string while Spacer holds a number, so the
                // comparison is numeric: a stored "05" matches spacer type 5. The new ID is
                // written back as text, for example 7 becomes "7". Only bar marks are rewritten
                // here.
                foreach (BarMarkDetl m in m_BarMarks.Where(m => Conversions.ToDouble(m.SpacerTypeID) == Spc.SpacerTypeID))
                    m.SpacerTypeID = Conversions.ToString(((Spacer)NewObj).SpacerTypeID);
                //
                AddValidationDetl(ValidationResults.Updating, ValidationActions.NoUploadXML, -1, ValidationDetl.ErrorField.None, 0,
                    LocalizedObjectTypeName, Conversions.ToString(Spc.SpacerTypeID), Conversions.ToString(((Spacer)NewObj).SpacerTypeID), CCLocalized, this.Header.CtrlCode);
            }
            else if (NewObj is ExcuseCode)
            {
                // The validation detail is added before the header changes so that the logged old
                // value is the previous excuse code.
                AddValidationDetl(ValidationResults.Updating, ValidationActions.NoUploadXML, -1, ValidationDetl.ErrorField.None, 0,
                    LocalizedObjectTypeName, m_Header.ExcuseCodeID, ((ExcuseCode)NewObj).ExcuseCodeID, CCLocalized, this.Header.CtrlCode);
                //
                m_Header.ExcuseCodeID = ((ExcuseCode)NewObj).ExcuseCodeID;
            }
            else if (NewObj is AccountingCode)
            {
                // Logged before the assignment so the header's current accounting code is recorded
                // as the old value.
                AddValidationDetl(ValidationResults.Updating, ValidationActions.NoUploadXML, -1, ValidationDetl.ErrorField.None, 0,
                    LocalizedObjectTypeName, m_Header.AcctCodeID, ((AccountingCode)NewObj).AcctCodeID, CCLocalized, this.Header.CtrlCode);
                //
                m_Header.AcctCodeID = ((AccountingCode)NewObj).AcctCodeID;
            }
            else if (NewObj is LapTbl)
            {
                // Logged before the assignment so the previous lap table name is recorded.
                AddValidationDetl(ValidationResults.Updating, ValidationActions.NoUploadXML, -1, ValidationDetl.ErrorField.None, 0,
                    LocalizedObjectTypeName, m_Header.LapTblName, ((LapTbl)NewObj).LapTblName, CCLocalized, this.Header.CtrlCode);
                //
                m_Header.LapTblName = ((LapTbl)NewObj).LapTblName;
            }
            else if (NewObj is UnitMeasure)
            {
                // A unit ID is referenced in many places: the environment unit list and its
                // conversions, each item class and item unit list, six unit fields on each item
                // class, eight on each item, and the quantity unit of miscellaneous takeoffs.
                UnitMeasure UnitM = (UnitMeasure)this.EnvData[Index];
                //
                var vUnits = this.EnvData.UnitsOfMeasure;
                // A property cannot be passed by ref, so the list is copied to a local, updated,
                // and assigned back.
                UpdateUnitID(UnitM, (UnitMeasure)NewObj, ref vUnits);
                this.EnvData.UnitsOfMeasure = vUnits;
                //
                foreach (ItemClass i in this.EnvData.ItemClasses)
                {
                    // Each item class's unit list gets the same rename, including conversion
                    // targets, through the same local copy and write-back.
                    var vUnits1 = i.Units;
                    UpdateUnitID(UnitM, (UnitMeasure)NewObj, ref vUnits1);
                    i.Units = vUnits1;
                    //
                    if (Operators.CompareString(i.InvtTagUM.UnitMeasID, UnitM.UnitMeasID, false) == 0)
                        i.InvtTagUM.UnitMeasID = ((UnitMeasure)NewObj).UnitMeasID;
                    if (Operators.CompareString(i.BUM.UnitMeasID, UnitM.UnitMeasID, false) == 0)
                        i.BUM.UnitMeasID = ((UnitMeasure)NewObj).UnitMeasID;
                    if (Operators.CompareString(i.SlsUM.UnitMeasID, UnitM.UnitMeasID, false) == 0)
                        i.SlsUM.UnitMeasID = ((UnitMeasure)NewObj).UnitMeasID;
                    if (Operators.CompareString(i.TUM.UnitMeasID, UnitM.UnitMeasID, false) == 0)
                        i.TUM.UnitMeasID = ((UnitMeasure)NewObj).UnitMeasID;
                    if (Operators.CompareString(i.OtherUM.UnitMeasID, UnitM.UnitMeasID, false) == 0)
                        i.OtherUM.UnitMeasID = ((UnitMeasure)NewObj).UnitMeasID;
                    if (Operators.CompareString(i.PurchUnitMeas.UnitMeasID, UnitM.UnitMeasID, false) == 0)
                        i.PurchUnitMeas.UnitMeasID = ((UnitMeasure)NewObj).UnitMeasID;
                }
                //
                foreach (Item it in this.EnvData.Items)
                {
                    // Items hold their own unit lists and are renamed the same way as item
                    // classes.
                    var vUnits1 = it.Units;
                    UpdateUnitID(UnitM, (UnitMeasure)NewObj, ref vUnits1);
                    it.Units = vUnits1;
                    //
                    if (Operators.CompareString(it.PriceUnitMeas.UnitMeasID, UnitM.UnitMeasID, false) == 0)
                        it.PriceUnitMeas.UnitMeasID = ((UnitMeasure)NewObj).UnitMeasID;
                    if (Operators.CompareString(it.IUM.UnitMeasID, UnitM.UnitMeasID, false) == 0)
                        it.IUM.UnitMeasID = ((UnitMeasure)NewObj).UnitMeasID;
                    if (Operators.CompareString(it.SlsUM.UnitMeasID, UnitM.UnitMeasID, false) == 0)
                        it.SlsUM.UnitMeasID = ((UnitMeasure)NewObj).UnitMeasID;
                    if (Operators.CompareString(it.BUM.UnitMeasID, UnitM.UnitMeasID, false) == 0)
                        it.BUM.UnitMeasID = ((UnitMeasure)NewObj).UnitMeasID;
                    if (Operators.CompareString(it.TUM.UnitMeasID, UnitM.UnitMeasID, false) == 0)
                        it.TUM.UnitMeasID = ((UnitMeasure)NewObj).UnitMeasID;
                    if (Operators.CompareString(it.PurchUnitMeas.UnitMeasID, UnitM.UnitMeasID, false) == 0)
                        it.PurchUnitMeas.UnitMeasID = ((UnitMeasure)NewObj).UnitMeasID;
                    if (Operators.CompareString(it.OtherUM.UnitMeasID, UnitM.UnitMeasID, false) == 0)
                        it.OtherUM.UnitMeasID = ((UnitMeasure)NewObj).UnitMeasID;
                    if (Operators.CompareString(it.InvTagUM.UnitMeasID, UnitM.UnitMeasID, false) == 0)
                        it.InvTagUM.UnitMeasID = ((UnitMeasure)NewObj).UnitMeasID;
                }
                //
                foreach (MiscItemTkf t in m_TkfDtls.MiscItems.Where(t => Operators.CompareString(t.QtyUM, UnitM.UnitMeasID, false) == 0))
                    t.QtyUM = ((UnitMeasure)NewObj).UnitMeasID;
                //
                AddValidationDetl(ValidationResults.Updating, ValidationActions.NoUploadXML, -1, ValidationDetl.ErrorField.None, 0,
                    LocalizedObjectTypeName, UnitM.UnitMeasID, ((UnitMeasure)NewObj).UnitMeasID, CCLocalized, this.Header.CtrlCode);
            }
            else if (NewObj is ItemClass)
            {
                // Item classes are referenced only by environment items, through their
                // ItemClass.ItemClassID.
                ItemClass ItemC = (ItemClass)this.EnvData[Index];
                //
                foreach (Item i in this.EnvData.Items.Where(i => Operators.CompareString(i.ItemClass.ItemClassID, ItemC.ItemClassID, false) == 0))
                    i.ItemClass.ItemClassID = ((ItemClass)NewObj).ItemClassID;
                //
                AddValidationDetl(ValidationResults.Updating, ValidationActions.NoUploadXML, -1, ValidationDetl.ErrorField.None, 0,
                    LocalizedObjectTypeName, ItemC.ItemClassID, ((ItemClass)NewObj).ItemClassID, CCLocalized, this.Header.CtrlCode);
            }
            else if (NewObj is Item)
            {
                // An item ID is referenced by end prep details, spacers, mesh marks, miscellaneous
                // takeoffs and fabricated mesh takeoffs; each is rewritten where it matches
                // exactly.
                Item Itm = (Item)this.EnvData[Index];
                //
                foreach (EndPrep EP in this.EnvData.EndPreps)
                    foreach (EndPrepDetl e in EP.EPDetls.Where(e => Operators.CompareString(e.ItemID, Itm.ItemID, false) == 0))
                        e.ItemID = ((Item)NewObj).ItemID;
                //
                foreach (Spacer s in this.EnvData.Spacers.Where(s => Operators.CompareString(s.ItemID, Itm.ItemID, false) == 0))
                    s.ItemID = ((Item)NewObj).ItemID;
                foreach (MeshMark m in MeshMarks.Where(m => Operators.CompareString(m.ItemID, Itm.ItemID, false) == 0))
                    m.ItemID = ((Item)NewObj).ItemID;
                foreach (MiscItemTkf m in TkfDtls.MiscItems.Where(m => Operators.CompareString(m.ItemID, Itm.ItemID, false) == 0))
                    m.ItemID = ((Item)NewObj).ItemID;
                foreach (MeshTkf m in TkfDtls.FabMeshItems.Where(m => Operators.CompareString(m.ItemID, Itm.ItemID, false) == 0))
                    m.ItemID = ((Item)NewObj).ItemID;

                //
                AddValidationDetl(ValidationResults.Updating, ValidationActions.NoUploadXML, -1, ValidationDetl.ErrorField.None, 0,
                    LocalizedObjectTypeName, Itm.ItemID, ((Item)NewObj).ItemID, CCLocalized, this.Header.CtrlCode);
            }
            else if (NewObj is ShpName)
            {
                // Shape names appear on both bar marks and mesh marks; mesh marks are read and
                // written through their get_ and set_ accessors.
                ShpName Shp = (ShpName)this.EnvData[Index];
                //
                foreach (BarMarkDetl m in BarMarks.Where(m => Operators.CompareString(m.ShpNameID, Shp.ShpNameID, false) == 0))
                    m.ShpNameID = ((ShpName)NewObj).ShpNameID;
                foreach (MeshMark m in MeshMarks.Where(m => Operators.CompareString(m.get_ShpNameID(), Shp.ShpNameID, false) == 0))
                    m.set_ShpNameID(((ShpName)NewObj).ShpNameID);
                AddValidationDetl(ValidationResults.Updating, ValidationActions.NoUploadXML, -1, ValidationDetl.ErrorField.None, 0,
                    LocalizedObjectTypeName, Shp.ShpNameID, ((ShpName)NewObj).ShpNameID, CCLocalized, this.Header.CtrlCode);
            }
            //
            // Finally replace the object
            //
            this.EnvData[Index] = NewObj;
            //
            return;
        }

        /// <summary>
        /// Renames the unit itself when its ID matches, and also redirects any conversion whose
        /// target is the old ID. For example, renaming unit A to B turns a conversion from C to A
        /// into one from C to B, even when C itself is not renamed.
        /// </summary>
        private void UpdateUnitID(UnitMeasure OldUnit, UnitMeasure NewObj, ref List<UnitMeasure> Units)
        {
            foreach (UnitMeasure Unit in Units)
            {
                if (Operators.CompareString(Unit.UnitMeasID, OldUnit.UnitMeasID, false) == 0)
                    Unit.UnitMeasID = NewObj.UnitMeasID;
                // Now check conversions
                foreach (UnitMeasConv Conv in Unit.UnitMeasConv.Where(u =>
                    Operators.CompareString(u.TargetUnitMeasID, OldUnit.UnitMeasID, false) == 0))
                {
                    Conv.TargetUnitMeasID = NewObj.UnitMeasID;
                }
            }
        }
        /// <summary>
        /// Clears the validation on the sub function
        /// </summary>
        /// <remarks></remarks>
        public override void ClearValidation()
        {
            // Every part is cleared before base.ClearValidation, so this object's own state is
            // reset last. Vary details are not cleared separately.
            m_EnvData.ClearValidation();
            m_Header.ClearValidation();
            foreach (welvaLix.Common.RDX.Interfaces.iaSaMark v in m_BarMarks)
                v.ClearValidation();
            foreach (welvaLix.Common.RDX.Interfaces.iaSaMark v in m_MeshMarks)
                v.ClearValidation();
            m_TkfDtls.ClearValidation();
            base.ClearValidation();
        }
        #endregion
        #region XML Methods
        /// <summary>
        /// Returns the XML representation of the bar list class
        /// </summary>
        /// <param name="LgthUOM">String representing the report unit of measure for length</param>
        /// <param name="WgtUOM">String representation the report unit of measure for weight</param>
        /// <param name="IsOpen">Boolean value that tells if the calling application is 
        /// from a API or adeskModuleCtxt or Connector</param>
        /// <returns>An XML element containing the XML description of the BarList class</returns>
        public System.Xml.Linq.XElement GetXML(string LgthUOM, string WgtUOM, bool IsOpen)
        {
            // Sections are added in a fixed order: environment, header, marks, takeoffs. Helpers
            // return null for empty sections, and XElement.Add ignores null content, so empty
            // sections are left out.
            var xmlBarList = new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("BAR_LIST", ""));
            //
            xmlBarList.Add(GetEnvirmentXML(LgthUOM, WgtUOM, IsOpen));
            xmlBarList.Add(m_Header.GetXML(LgthUOM, WgtUOM));
            xmlBarList.Add(GetBarMarks(LgthUOM));
            xmlBarList.Add(GetTakeOffDetails(LgthUOM));
            //
            return xmlBarList;
        }
        /// <summary>
        /// Passes IsOpen only to the environment data; no other section depends on it.
        /// </summary>
        private System.Xml.Linq.XElement GetEnvirmentXML(string LgthUOM, string WgtUOM, bool IsOpen)
        {
            return m_EnvData.GetXML(LgthUOM, WgtUOM, IsOpen);
        }
        private System.Xml.Linq.XElement GetBarMarks(string LgthUOM)
        {
            //
            // Return nothing if no data
            if ((m_BarMarks == null || m_BarMarks.Count == 0) & (m_MeshMarks == null || m_MeshMarks.Count == 0))
                return null;
            //
            var xmlBarMarks = new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("MARKS", ""));
            xmlBarMarks.Add(GetBarMarkXML(LgthUOM));
            xmlBarMarks.Add(GetMeshMarkXML(LgthUOM));
            //
            return xmlBarMarks;
        }
        private System.Xml.Linq.XElement GetTakeOffDetails(string LgthUOM)
        {
            // Takeoff details are left out when they are null or have a count of zero.
            if (m_TkfDtls == null || m_TkfDtls.Count == 0)
                return null;
            //
            return m_TkfDtls.GetXML(LgthUOM);
        }
        private System.Xml.Linq.XElement GetBarMarkXML(string LgthUOM)
        {
            if (m_BarMarks == null || m_BarMarks.Count == 0)
                return null;
            //
            var xmlBarMarks = new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("BAR_MARK_DETAILS", ""));
            // XElement.Add enumerates the Select result immediately, so each mark's GetXML runs
            // now in list order, matching the order the XML constructor reads them back.
            xmlBarMarks.Add(m_BarMarks.Select(m => m.GetXML(LgthUOM)));
            //
            return xmlBarMarks;
        }
        private System.Xml.Linq.XElement GetMeshMarkXML(string LgthUOM)
        {
            if (m_MeshMarks == null || m_MeshMarks.Count == 0)
                return null;
            //
            var xmlMeshMarks = new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("MESH_MARK_DETAILS", ""));
            // The element names written here match the ones the XML constructor reads, so a saved
            // list reloads its mesh marks.
            xmlMeshMarks.Add(m_MeshMarks.Select(mm => mm.GetXML(LgthUOM)));
            //
            return xmlMeshMarks;
        }
        #endregion
    }
}
