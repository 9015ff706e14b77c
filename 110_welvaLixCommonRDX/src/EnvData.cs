/*
 * Holds twelve typed lists of environment records and moves them between XML and memory. The XML
 * constructor fills each list from its matching child section through the Common loaders. GetXML
 * writes the lists back under one ENVIRONMENT element through the Export methods, leaving out any
 * list that is empty. Count, SelectedCount, the indexer and AddObject treat the twelve lists as
 * one flattened collection with a fixed order: placing codes first and shapes last. Length and
 * weight unit strings are passed through to the record types that take them on load or export.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using welvaLix.Common.RDX.Interfaces;
using welvaLix.Common.RDX;

namespace welvaLix.Common.RDX
{
    /// <summary>
    /// Marked serializable, so binary serialization carries all twelve list fields. Every element
    /// type stored in them must also be serializable for that to succeed.
    /// </summary>
    [Serializable]
    public class EnvData
    {
        #region Constructors
        /// <summary>
        /// Starts every list empty rather than null. This lets Count, SelectedCount,
        /// ClearValidation and the index lookups run on a fresh object without null checks.
        /// </summary>
        public EnvData()
        {
            _PlacingCodes = new List<PlacingCode>();
            _EndPreps = new List<EndPrep>();
            _Coatings = new List<Coating>();
            _Grades = new List<Grade>();
            _Spacers = new List<Spacer>();
            _ExcuseCodes = new List<ExcuseCode>();
            _AccountingCodes = new List<AccountingCode>();
            _LapTables = new List<LapTbl>();
            _UnitsOfMeasure = new List<UnitMeasure>();
            _ItemClasses = new List<ItemClass>();
            _Items = new List<Item>();
            _Shapes = new List<ShpName>();
        }

        /// <summary>
        /// Builds the object from an environment element. Each list is created empty first, so a
        /// section missing from XElem leaves its list empty and not null. FileName is handed to
        /// every loader. LgthUOM goes only to the end prep and lap table loaders, and WgtUOM only
        /// to the spacer loader.
        /// </summary>
        public EnvData(XElement XElem, string FileName, string LgthUOM, string WgtUOM)
        {
            _PlacingCodes = new List<PlacingCode>();
            _EndPreps = new List<EndPrep>();
            _Coatings = new List<Coating>();
            _Grades = new List<Grade>();
            _Spacers = new List<Spacer>();
            _ExcuseCodes = new List<ExcuseCode>();
            _AccountingCodes = new List<AccountingCode>();
            _LapTables = new List<LapTbl>();
            _UnitsOfMeasure = new List<UnitMeasure>();
            _ItemClasses = new List<ItemClass>();
            _Items = new List<Item>();
            _Shapes = new List<ShpName>();

            // Load Classes
            if (XElem.Elements("PLACING_CODES").Count() > 0)
                Common.LoadPlacingCodes<PlacingCode>(XElem.Elements("PLACING_CODES").Elements(), ref _PlacingCodes, FileName);

            // Elements(name).Elements() yields the children of every matching section directly
            // under XElem, so repeated sections merge into one list. The Count() > 0 test skips
            // the loader call only when the section is absent.
            if (XElem.Elements("END_PREPS").Count() > 0)
                Common.LoadEndPreps<EndPrep>(XElem.Elements("END_PREPS").Elements(), ref _EndPreps, FileName, LgthUOM);

            if (XElem.Elements("COATINGS").Count() > 0)
                Common.LoadCoatings<Coating>(XElem.Elements("COATINGS").Elements(), ref _Coatings, FileName);

            if (XElem.Elements("GRADES").Count() > 0)
                Common.LoadGrades<Grade>(XElem.Elements("GRADES").Elements(), ref _Grades, FileName);

            if (XElem.Elements("SPACERS").Count() > 0)
                Common.LoadSpacers<Spacer>(XElem.Elements("SPACERS").Elements(), ref _Spacers, FileName, WgtUOM);

            if (XElem.Elements("EXCUSE_CODES").Count() > 0)
                Common.LoadExcuseCodes<ExcuseCode>(XElem.Elements("EXCUSE_CODES").Elements(), ref _ExcuseCodes, FileName);

            if (XElem.Elements("ACCOUNTING_CODES").Count() > 0)
                Common.LoadAccountingCodes<AccountingCode>(XElem.Elements("ACCOUNTING_CODES").Elements(), ref _AccountingCodes, FileName);

            if (XElem.Elements("LAP_TABLES").Count() > 0)
                Common.LoadLapTables<LapTbl>(XElem.Elements("LAP_TABLES").Elements(), ref _LapTables, FileName, LgthUOM);

            if (XElem.Elements("UNITS_OF_MEASURE").Count() > 0)
                Common.LoadUnitsOfMeasure<UnitMeasure>(XElem.Elements("UNITS_OF_MEASURE").Elements(), ref _UnitsOfMeasure, FileName);

            if (XElem.Elements("INVENTORY_ITEM_CLASSES").Count() > 0)
                Common.LoadItemClasses<ItemClass>(XElem.Elements("INVENTORY_ITEM_CLASSES").Elements(), ref _ItemClasses, FileName);

            if (XElem.Elements("INVENTORY_ITEMS").Count() > 0)
				Common.LoadItems<Item>(XElem.Elements("INVENTORY_ITEMS").Elements(), ref _Items, FileName);

            // Shapes are loaded whenever the section is present. The IsOpen flag that hides them
            // applies only on export.
            if (XElem.Elements("SHAPES").Count() > 0)
                Common.LoadShapes<ShpName>(XElem.Elements("SHAPES").Elements(), ref _Shapes, FileName);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Sums the sizes of all twelve lists, which gives the length of the flattened range the
        /// indexer walks. A list set to null through its property makes this throw, while the
        /// Export methods test for null.
        /// </summary>
        public int Count
        {
            get
            {
                return 
                _PlacingCodes.Count +
                _EndPreps.Count +
                _Coatings.Count +
                _Grades.Count +
                _Spacers.Count +
                _ExcuseCodes.Count +
                _AccountingCodes.Count +
                _LapTables.Count +
                _UnitsOfMeasure.Count +
                _ItemClasses.Count +
                _Items.Count +
                _Shapes.Count;
            }
        }

        /// <summary>
        /// Counts records whose Import flag is true across the twelve lists, so it is never larger
        /// than Count. Example: 3 placing codes with 2 marked plus 4 grades with 1 marked, all
        /// other lists empty, gives 3 against a Count of 7.
        /// </summary>
        public int SelectedCount
        {
            get
            {
                return
                GetSelectedCount(ref _PlacingCodes) +
                GetSelectedCount(ref _EndPreps) +
                GetSelectedCount(ref _Coatings) +
                GetSelectedCount(ref _Grades) +
                GetSelectedCount(ref _Spacers) +
                GetSelectedCount(ref _ExcuseCodes) +
                GetSelectedCount(ref _AccountingCodes) +
                GetSelectedCount(ref _LapTables) +
                GetSelectedCount(ref _UnitsOfMeasure) +
                GetSelectedCount(ref _ItemClasses) +
                GetSelectedCount(ref _Items) +
                GetSelectedCount(ref _Shapes);
            }
        }

        #region RDX data members
        /// <summary>
        /// Each list has a plain getter and setter. The setter swaps the whole list and accepts
        /// null; the Export methods treat null as empty, while Count, SelectedCount and
        /// ClearValidation dereference it.
        /// </summary>
        private List<PlacingCode> _PlacingCodes;
        public List<PlacingCode> PlacingCodes
        {
            get { return _PlacingCodes; }
            set { _PlacingCodes = value; }
        }

        private List<EndPrep> _EndPreps;
        public List<EndPrep> EndPreps
        {
            get { return _EndPreps; }
            set { _EndPreps = value; }
        }

        private List<Coating> _Coatings;
        public List<Coating> Coatings
        {
            get { return _Coatings; }
            set { _Coatings = value; }
        }

        private List<Grade> _Grades;
        public List<Grade> Grades
        {
            get { return _Grades; }
            set { _Grades = value; }
        }

        private List<Spacer> _Spacers;
        public List<Spacer> Spacers
        {
            get { return _Spacers; }
            set { _Spacers = value; }
        }

        private List<ExcuseCode> _ExcuseCodes;
        public List<ExcuseCode> ExcuseCodes
        {
            get { return _ExcuseCodes; }
            set { _ExcuseCodes = value; }
        }

        private List<AccountingCode> _AccountingCodes;
        public List<AccountingCode> AccountingCodes
        {
            get { return _AccountingCodes; }
            set { _AccountingCodes = value; }
        }

        private List<LapTbl> _LapTables;
        public List<LapTbl> LapTables
        {
            get { return _LapTables; }
            set { _LapTables = value; }
        }

        private List<UnitMeasure> _UnitsOfMeasure;
        public List<UnitMeasure> UnitsOfMeasure
        {
            get { return _UnitsOfMeasure; }
            set { _UnitsOfMeasure = value; }
        }

        private List<ItemClass> _ItemClasses;
        public List<ItemClass> ItemClasses
        {
            get { return _ItemClasses; }
            set { _ItemClasses = value; }
        }

        private List<Item> _Items;
        public List<Item> Items
        {
            get { return _Items; }
            set { _Items = value; }
        }

        private List<ShpName> _Shapes;
        public List<ShpName> Shapes
        {
            get { return _Shapes; }
            set { _Shapes = value; }
        }

        #endregion
        #endregion

        #region Methods
        /// <summary>
        /// Calls ClearValidation on every record in all twelve lists. The foreach variable typed as
        /// iaSaImportObj casts each element. GetSelectedCount's constraint already requires all
        /// twelve element types to implement that interface, so the cast cannot fail.
        /// </summary>
        public void ClearValidation()
        {
            foreach (iaSaImportObj b in _PlacingCodes)
                b.ClearValidation();

            foreach (iaSaImportObj e in _EndPreps)
                e.ClearValidation();

            foreach (iaSaImportObj c in _Coatings)
                c.ClearValidation();

            foreach (iaSaImportObj g in _Grades)
                g.ClearValidation();

            foreach (iaSaImportObj d in _Spacers)
                d.ClearValidation();

            foreach (iaSaImportObj f in _ExcuseCodes)
                f.ClearValidation();

            foreach (iaSaImportObj h in _AccountingCodes)
                h.ClearValidation();

            foreach (iaSaImportObj l in _LapTables)
                l.ClearValidation();

            foreach (iaSaImportObj u in _UnitsOfMeasure)
                u.ClearValidation();

            foreach (iaSaImportObj i in _ItemClasses)
                i.ClearValidation();

            foreach (iaSaImportObj j in _Items)
                j.ClearValidation();

            foreach (iaSaImportObj k in _Shapes)
                k.ClearValidation();

        }

        /// <summary>
        /// Assembles the ENVIRONMENT element. XElement.Add ignores null content, so an Export
        /// method that returns null for an empty list leaves its section out instead of writing an
        /// empty tag. The Add order fixes the section order in the output, and IsOpen true drops
        /// SHAPES entirely.
        /// </summary>
        public XElement GetXML(string LgthUOM, string WgtUOM, bool IsOpen)
        {
            XElement Env = new XElement("ENVIRONMENT");

            Env.Add(ExportPlacingCodes());
            // LgthUOM reaches end preps and lap tables; WgtUOM reaches spacers and items.
            Env.Add(ExportEndPreps(LgthUOM));
            Env.Add(ExportCoatings());
            Env.Add(ExportGrades());
            Env.Add(ExportSpacers(WgtUOM));
            Env.Add(ExportExcuseCodes());
            Env.Add(ExportAccountingCodes());
            Env.Add(ExportLapTables(LgthUOM));

            Env.Add(ExportUnitsOfMeasure());
            Env.Add(ExportItemClasses());
            Env.Add(ExportItems(WgtUOM));

            Env.Add(ExportShapes(IsOpen));

            return Env;
        }

        #region Add Object methods
        /// <summary>
        /// Routes Obj to the list matching its runtime type and lets Common.AddObject insert it.
        /// The is-tests run top to bottom and the first match wins, so a type deriving from one
        /// tested earlier lands in that earlier list. Null returns false before any test.
        /// </summary>
        public bool AddObject(iaSaImportObj Obj)
        {
            bool AddObject = false;

            if (Obj == null) { return false; }

            if (Obj is PlacingCode)
                AddObject = Common.AddObject<PlacingCode>(ref _PlacingCodes, Obj); 
            else if (Obj is EndPrep)
                AddObject = Common.AddObject<EndPrep>(ref _EndPreps, Obj); 
            else if (Obj is Coating)
                AddObject = Common.AddObject<Coating>(ref _Coatings, Obj); 
            else if (Obj is Grade)
                AddObject = Common.AddObject<Grade>(ref _Grades, Obj); 
            else if (Obj is Spacer)
                AddObject = Common.AddObject<Spacer>(ref _Spacers, Obj); 
            else if (Obj is ExcuseCode)
                AddObject = Common.AddObject<ExcuseCode>(ref _ExcuseCodes, Obj); 
            else if (Obj is AccountingCode)
                AddObject = Common.AddObject<AccountingCode>(ref _AccountingCodes, Obj); 
            else if (Obj is LapTbl)
                AddObject = Common.AddObject<LapTbl>(ref _LapTables, Obj); 
            else if (Obj is UnitMeasure)
                AddObject = Common.AddObject<UnitMeasure>(ref _UnitsOfMeasure, Obj); 
            else if (Obj is ItemClass)
                AddObject = Common.AddObject<ItemClass>(ref _ItemClasses, Obj); 
            else if (Obj is Item)
                AddObject = Common.AddObject<Item>(ref _Items, Obj); 
            else if (Obj is ShpName)
                AddObject = Common.AddObject<ShpName>(ref _Shapes, Obj);

            // The flag is what the list's AddObject returned, so a duplicate or an unlisted type
            // gives false.
            return AddObject;
        }
        #endregion End Add Object methods

        #region Object at index methods

        /// <summary>
        /// Reads and writes through the flattened index. The setter discards the bool from
        /// ObjectAtIndex, so the caller is not told whether any list took the value.
        /// </summary>
        public iaSaImportObj this[long Index]
		{
			get{return ObjectAtIndex(Index);}
			set{ObjectAtIndex(Index, value);}
		}
		
        /// <summary>
        /// Walks the twelve lists in the same order Count sums them, stopping at the first list for
        /// which GetItemAtIndex returns an object. The index is passed by ref and copied back into
        /// Index, so each later list starts from whatever value the previous helper call left.
        /// </summary>
        public iaSaImportObj ObjectAtIndex(long Index)
        {
            iaSaImportObj Item = null;
            int i;

            // Check each sub collection to see if the 'Index' falls within the bounds of the collection
            // If the condition returns true, then the object is retrieved

            // Placing Codes is checked first
            if (Item == null)
            {
                // Index is narrowed to int for the helper. In an unchecked context a long beyond
                // int range wraps rather than throws.
                i = (int)Index;
                Item = Common.GetItemAtIndex(_PlacingCodes, ref i);
                // Writing the helper's i back is what carries its adjusted index into the next
                // block. Without it every list would be handed the original value.
                Index = i;
            }

            // End Preps are checked second
            if (Item == null)
            {
                i = (int)Index;
                Item = Common.GetItemAtIndex(_EndPreps, ref i);
                Index = i;
            }

            // Coatings are checked third
            if (Item == null)
            {
                i = (int)Index;
                Item = Common.GetItemAtIndex(_Coatings, ref i);
                Index = i;
            }

            // Grades are checked fourth
            if (Item == null)
            {
                i = (int)Index;
                Item = Common.GetItemAtIndex(_Grades, ref i);
                Index = i;
            }

            // Spacers are checked fifth
            if (Item == null)
            {
                i = (int)Index;
                Item = Common.GetItemAtIndex(_Spacers, ref i);
                Index = i;
            }

            // Excuse Codes are checked 6th
            if (Item == null)
            {
                i = (int)Index;
                Item = Common.GetItemAtIndex(_ExcuseCodes, ref i);
                Index = i;
            }

            // Accounting Codes are checked 7th
            if (Item == null)
            {
                i = (int)Index;
                Item = Common.GetItemAtIndex(_AccountingCodes, ref i);
                Index = i;
            }

            // Lap Tables are checked 8th
            if (Item == null)
            {
                i = (int)Index;
                Item = Common.GetItemAtIndex(_LapTables, ref i);
                Index = i;
            }

            // Units of Measure are checked 9th
            if (Item == null)
            {
                i = (int)Index;
                Item = Common.GetItemAtIndex(_UnitsOfMeasure, ref i);
                Index = i;
            }

            // Item Classes are checked 10th
            if (Item == null)
            {
                i = (int)Index;
                Item = Common.GetItemAtIndex(_ItemClasses, ref i);
                Index = i;
            }

            // Items are checked 11th
            if (Item == null)
            {
                i = (int)Index;
                Item = Common.GetItemAtIndex(_Items, ref i);
                Index = i;
            }

            // Shapes are checked 12th
            if (Item == null)
            {
                // Shapes come last, so an index reaching here has passed every other list.
                i = (int)Index;
                Item = Common.GetItemAtIndex(_Shapes, ref i);
                Index = i;
            }

            // Item is still null here if no helper call returned an object.
            return Item;
        }

		/// <summary>
		/// Mirrors the lookup but calls SetItemAtIndex, stopping once one list reports a
		/// replacement. This method does no check that value's type matches the list the index
		/// falls in.
		/// </summary>
		public bool ObjectAtIndex(long Index, iaSaImportObj value)
		{
			bool Replace = false;
			int i;
			
            // Check each sub collection to see if the 'Index' falls within the bounds of the collection
            // If the condition returns true, then the object is replaced

            // Placing Codes is checked first
            if (!Replace)
            {
                // Uses the same narrowing and copy-back as the lookup. The list order here must
                // stay identical to the lookup's and to Count's, or a read and a write of the same
                // index would reach different records.
                i = (int)Index;
                Replace = Common.SetItemAtIndex(_PlacingCodes, value, ref i);
                Index = i;
            }

            // End Preps are checked second
            if (!Replace)
            {
                i = (int)Index;
                Replace = Common.SetItemAtIndex(_EndPreps, value, ref i);
                Index = i;
            }

            // Coatings are checked third
            if (!Replace)
            {
                i = (int)Index;
                Replace = Common.SetItemAtIndex(_Coatings, value, ref i);
                Index = i;
            }

            // Grades are checked fourth
            if (!Replace)
            {
                i = (int)Index;
                Replace = Common.SetItemAtIndex(_Grades, value, ref i);
                Index = i;
            }

            // Spacers are checked fifth
            if (!Replace)
            {
                i = (int)Index;
                Replace = Common.SetItemAtIndex(_Spacers, value, ref i);
                Index = i;
            }

            // Excuse Codes are checked 6th
            if (!Replace)
            {
                i = (int)Index;
                Replace = Common.SetItemAtIndex(_ExcuseCodes, value, ref i);
                Index = i;
            }

            // Accounting Codes are checked 7th
            if (!Replace)
            {
                i = (int)Index;
                Replace = Common.SetItemAtIndex(_AccountingCodes, value, ref i);
                Index = i;
            }

            // Lap Tables are checked 8th
            if (!Replace)
            {
                i = (int)Index;
                Replace = Common.SetItemAtIndex(_LapTables, value, ref i);
                Index = i;
            }

            // Units of Measure are checked 9th
            if (!Replace)
            {
                i = (int)Index;
                Replace = Common.SetItemAtIndex(_UnitsOfMeasure, value, ref i);
                Index = i;
            }

            // Item Classes are checked 10th
            if (!Replace)
            {
                i = (int)Index;
                Replace = Common.SetItemAtIndex(_ItemClasses, value, ref i);
                Index = i;
            }

            // Items are checked 11th
            if (!Replace)
            {
                i = (int)Index;
                Replace = Common.SetItemAtIndex(_Items, value, ref i);
                Index = i;
            }

            // Shapes are checked 12th
            if (!Replace)
            {
                i = (int)Index;
                Replace = Common.SetItemAtIndex(_Shapes, value, ref i);
                Index = i;
            }

            // False means no list accepted the value.
            return Replace;
		}
        #endregion

        #region Export Methods
        /// <summary>
        /// Each Export method returns null for a null or empty list, which GetXML relies on to omit
        /// the section. Otherwise it wraps one GetXML result per record, in list order.
        /// </summary>
        public XElement ExportPlacingCodes()
        {
            if (_PlacingCodes == null || _PlacingCodes.Count <= 0) { return null; }

            XElement PlacingCodes = new XElement("PLACING_CODES");
            // Select is lazy, but XElement.Add enumerates it at once, so each record's GetXML runs
            // here rather than later.
            PlacingCodes.Add(_PlacingCodes.Select(PlacingCode => PlacingCode.GetXML()));

            return PlacingCodes;
        }

        /// <summary>
        /// Passes LgthUOM to each end prep's GetXML; it is the same unit string their loader
        /// receives.
        /// </summary>
        public XElement ExportEndPreps(string LgthUOM)
        {
            if (_EndPreps == null || _EndPreps.Count <= 0) { return null; }

            XElement EndPreps = new XElement("END_PREPS");
            EndPreps.Add(_EndPreps.Select(EndPrep => EndPrep.GetXML(LgthUOM)));

            return EndPreps;
        }

        public XElement ExportCoatings()
        {
            if (_Coatings == null || _Coatings.Count <= 0) { return null; }

            XElement Coatings = new XElement("COATINGS");
            Coatings.Add(_Coatings.Select(Coating => Coating.GetXML()));

            return Coatings;
        }

        public XElement ExportGrades()
        {
            if (_Grades == null || _Grades.Count <= 0) { return null; }

            XElement Grades = new XElement("GRADES");
            Grades.Add(_Grades.Select(Grade => Grade.GetXML()));

            return Grades;
        }

        /// <summary>
        /// Spacers export with the weight unit, matching the unit their loader receives.
        /// </summary>
        public XElement ExportSpacers(string WgtUOM)
        {
            if (_Spacers == null || _Spacers.Count <= 0) { return null; }

            XElement Spacers = new XElement("SPACERS");
            Spacers.Add(_Spacers.Select(Spacer => Spacer.GetXML(WgtUOM)));

            return Spacers;
        }

        public XElement ExportExcuseCodes()
        {
            if (_ExcuseCodes == null || _ExcuseCodes.Count <= 0) { return null; }

            XElement ExCodes = new XElement("EXCUSE_CODES");
            ExCodes.Add(_ExcuseCodes.Select(ExcuseCode => ExcuseCode.GetXML()));

            return ExCodes;
        }

        public XElement ExportAccountingCodes()
        {
            if (_AccountingCodes == null || _AccountingCodes.Count <= 0) { return null; }

            XElement AcCodes = new XElement("ACCOUNTING_CODES");
            AcCodes.Add(_AccountingCodes.Select(AcctCode => AcctCode.GetXML()));

            return AcCodes;
        }

        /// <summary>
        /// Lap tables export with the length unit, as they are loaded with it.
        /// </summary>
        public XElement ExportLapTables(string LgthUOM)
        {
            if (_LapTables == null || _LapTables.Count <= 0) { return null; }

            XElement Laps = new XElement("LAP_TABLES");
            Laps.Add(_LapTables.Select(LapTable => LapTable.GetXML(LgthUOM)));

            return Laps;
        }

        public XElement ExportUnitsOfMeasure()
        {
            if (_UnitsOfMeasure == null || _UnitsOfMeasure.Count <= 0) { return null; }

            XElement Units = new XElement("UNITS_OF_MEASURE");
            Units.Add(_UnitsOfMeasure.Select(Unit => Unit.GetXML()));

            return Units;
        }

        public XElement ExportItemClasses()
        {
            if (_ItemClasses == null || _ItemClasses.Count <= 0) { return null; }

            XElement Classes = new XElement("INVENTORY_ITEM_CLASSES");
            Classes.Add(_ItemClasses.Select(ItemClass => ItemClass.GetXML()));

            return Classes;
        }

        /// <summary>
        /// Items take the weight unit on export; on load only FileName reaches them.
        /// </summary>
        public XElement ExportItems(string WgtUOM)
        {
            if (_Items == null || _Items.Count <= 0) { return null; }

            XElement Items = new XElement("INVENTORY_ITEMS");
            Items.Add(_Items.Select(Item => Item.GetXML(WgtUOM)));

            return Items;
        }

        /// <summary>
        /// IsOpen is tested first, so an open environment never writes SHAPES, even when shapes are
        /// loaded. The empty test uses == 0 where the others use &lt;= 0; for a list Count the two
        /// are equivalent.
        /// </summary>
        public XElement ExportShapes(bool IsOpen)
        {
            if (IsOpen) { return null; }
            if (_Shapes == null || _Shapes.Count == 0) { return null; }

            XElement Shapes = new XElement("SHAPES");
            Shapes.Add(_Shapes.Select(Shape => Shape.GetXML()));

            return Shapes;
        }
        #endregion

        #region Other methods
        /// <summary>
        /// Counts elements whose Import is true, and the constraint is what lets the lambda read
        /// Import. The ref is not needed for the count, and the list is not changed. A null list
        /// makes Where throw ArgumentNullException.
        /// </summary>
        private int GetSelectedCount<ImportObj>(ref List<ImportObj> Objs) where ImportObj : iaSaImportObj
        {
            return Objs.Where(o => o.Import == true).Count();
        }

        #endregion
        
        #endregion
    }
}
