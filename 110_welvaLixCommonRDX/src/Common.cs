/*
 * Static helpers for importing records. The Load methods build import objects from XML elements
 * and pass each one to AddObject, which keeps one copy of equal records and adds the new record's
 * first file name to the copy already held. GetItemAtIndex and SetItemAtIndex treat several lists
 * as one sequence by carrying a running index from one list to the next. ValidateLengths checks
 * string properties against the maximum lengths of matching DataRow columns. The conversion
 * methods turn length text into integer millimetres (UMLToMM) and back (mmToUML), and convert
 * weights between pounds and kilograms. Imperial lengths are counted in quarter inches of 6.35 mm
 * each.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.ComponentModel;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Forms;
using System.Windows;



namespace welvaLix.Common.RDX
{
    /// <summary>
    /// Holds only static members and constants, so every caller shares CurrentState and sees the
    /// same rounding and conversion rules.
    /// </summary>
    public class Common
    {
        /// <summary>
        /// Used as a multiplier by kgToUML and as a divisor by UMLToKG, so converting a weight one
        /// way and back gives the start value, apart from floating-point error.
        /// </summary>
        public const double kPoundsPerKg = 2.2046;
       

        public enum ImportTypes
        {
            PlacingCode = 1,
            EndPrep = 2,
            Coating = 3,
            Grade = 4,
            Spacer = 5,
            ExcuseCode = 6,
            AccountingCode = 7,
            LapTable = 8,
            Units = 9,
            /// <summary>
            /// UnitMeasure has the same value as Units, so the two names are interchangeable, and a
            /// switch over this enum cannot list both as cases.
            /// </summary>
            UnitMeasure = Units,
            ItemClass = 10,
            Item = 11,
            Shape = 12,
            BarList = 13
        }
        public enum StringTypeNos
        {
            PlacingCode = 805,
            EndPrep = 554,
            Coating = 383,
            Grade = 384,
            Spacer = 2454,
            ExcuseCode = 3506,
            AccountingCode = 1342,
            LapTable = 298,
            Units = 782,
            ItemClass = 467,
            Item = 591,
            Shape = 877,
            BarList = 448,
            EnvironmentData = 2686,
            TakeOff = 480
        }

        
        public enum ValidationResults
        {
            NotSelected = -3,
            DataUpdated = -2,
            NotValidated = -1,
            DoNotImport = 0,
            Validated = 1,
            Warnings = 2,
            Failed = 3,
            /// <summary>
            /// Updating and Suspect are aliases that share a value with DataUpdated and Warnings,
            /// so comparing or switching on them cannot tell the pair apart.
            /// </summary>
            Updating = DataUpdated,
            Suspect = Warnings
        }
        public enum ValidationActions
        {
            ShapeWarning = -3,
            UserUpdated = -2,
            AutoUpdated = -1,
            None = 0,
            UseExisting = 1,
            Cancel = 2,
            Overwrite = 3,
            MatchFile = 4,
            MatchDatabase = 5,
            Add = 6,
            ClearValue = 7,
            AutoInc = 8,
            Yes = 9,
            No = 10,
            Skip = 11,
            YesDefault = 12,
            YesCancel = 13,
            Ignore = 14,
            ValueMissing = 15,
            Substituted = 16,
            NoUploadXML = 17
        }
        public enum State
        {
            Release,
            Debug,
            RTMDebug
        }
        /// <summary>
        /// A public static field that any code can change at run time; it starts as Release.
        /// </summary>
        public static State CurrentState = State.Release;

        /// <summary>
        /// mmToUML picks one of these from its unit code before it formats a length.
        /// </summary>
        public enum RoundToNearest : int
        {
            Inches = 0,
            QuarterInches = 1,
            Centimeters = 2
        }
        
        
        #region Public Methods
        /// <summary>
        /// Returns one Failed/Cancel detail for each writable string property whose text is longer
        /// than the MaxLength of the row's table column with the same name. The message parameters
        /// are the text and "Table.Column". Properties with no matching column, or of another type,
        /// add nothing, so an empty list means no length problems were found.
        /// </summary>
        public static List<ValidationDetl> ValidateLengths(object Obj, DataRow dr)
        {
            List<ValidationDetl> vLens = new List<ValidationDetl>();
            ValidationDetl vDet;
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(Obj);
            for (int i = 0; i < properties.Count; i += 1)
            {
                PropertyDescriptor prop = properties[i];
                // Read-only properties are skipped, so computed values are never length-checked.
                if (!prop.IsReadOnly)
                {
                    // Any exception raised while reading one property is swallowed, and that
                    // property simply adds no detail, so one bad getter does not stop the other
                    // checks.
                    try
                    {
                        if (dr.Table.Columns.Contains(prop.Name))
                        {
                            if (prop.PropertyType.Equals(typeof(System.String)))
                            {
                                // The column's MaxLength is compared as it stands, with no special
                                // case for any value, before the property text is measured.
                                if (dr.Table.Columns[prop.Name].MaxLength < Utilities.vTStr(prop.GetValue(Obj)).Length)
                                {
                                    vDet = new ValidationDetl();
                                    vDet.Validation = ValidationResults.Failed;
                                    vDet.Action = ValidationActions.Cancel;
                                    vDet.MessageNo = 5162;
                                    vDet.MsgParams.AddRange(new string[] { Conversions.ToString(prop.GetValue(Obj)), (String.Format("{0}.{1}", dr.Table.TableName, prop.Name)) });
                                    vLens.Add(vDet);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
            return vLens;
        }

        /// <summary>
        /// Sets to null each writable property whose type is generic but whose type name does not
        /// start with "List". A nullable value such as int? is cleared this way, while
        /// List&lt;T&gt; collections keep their contents. Exceptions from single setters are
        /// ignored. The reference itself is never reassigned, even though it is passed by ref.
        /// </summary>
        public static void Init(ref object Obj)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(Obj);
            for (int i = 0; i < properties.Count; i += 1)
            {
                PropertyDescriptor prop = properties[i];
                // A property of a plain, non-generic type such as string or int fails the
                // IsGenericType test and keeps its value.
                if (!prop.IsReadOnly && (prop.PropertyType.IsGenericType && !prop.PropertyType.Name.StartsWith("List")))
                {
                    try { prop.SetValue(Obj, null); }
                    catch (Exception ex) { }
                }
            }
        }

        /// <summary>
        /// Adds each file name held by any import object to FilePaths, unless it is already in the
        /// list. It returns the same list instance it was given, now changed, so callers can pass
        /// in the paths gathered so far. With no objects the list comes back untouched.
        /// </summary>
        public static List<string> GetFilePaths<ImportObj>(List<string> FilePaths, List<ImportObj> RDXObjs) where ImportObj : welvaLix.Common.RDX.Interfaces.iaSaImportObj
        {
            if (RDXObjs.Count > 0)
            {
                // SelectMany flattens every object's FileName list, so a record merged from
                // several files adds all of its files.
                foreach (string vPath in RDXObjs.SelectMany(RDX => RDX.FileName).Distinct().Distinct())
                {
                    if (!FilePaths.Contains(vPath))
                        FilePaths.Add(vPath);
                }
            }
            return FilePaths;
        }
        #endregion
        #region Element Methods
        /// <summary>
        /// Returns the text of the named child element. It returns null when there is no such
        /// child, because the NullReferenceException is caught, and also when the child is
        /// self-closing. A child written with open and close tags but no text is not IsEmpty, so it
        /// yields an empty string.
        /// </summary>
        public static string GetValue(XElement Elem, string Node)
        {
            try { return Elem.Element(Node).IsEmpty ? null : Elem.Element(Node).Value; }
            catch (Exception e) { return null; } 
        }
        #endregion

        #region Object List Methods
        /// <summary>
        /// Treats several lists as one sequence. If Index falls inside this list the item is
        /// returned. Otherwise Index is reduced by this list's count and null comes back, so the
        /// caller can try the next list with the remaining index. Example: lists of 3 and 5 items
        /// with Index 4 give null and Index 1 from the first list, then item 1 of the second list.
        /// </summary>
        public static Interfaces.iaSaImportObj GetItemAtIndex<ImportObject>(List<ImportObject> RDXObjs, ref int Index) where ImportObject : welvaLix.Common.RDX.Interfaces.iaSaImportObj
        {
            // An empty list returns null without changing Index, which has the same effect as
            // subtracting a count of zero.
            if (RDXObjs.Count == 0)return null;
            else
                if (RDXObjs.Count > Index)
                    return RDXObjs[Index];
                else
                {
                    Index -= RDXObjs.Count;
                    return null;
                }
        }
        /// <summary>
        /// Uses the same running-index rule as GetItemAtIndex, but replaces the item and returns
        /// true when Index falls inside this list. The cast throws InvalidCastException if Obj is
        /// not of the list's element type.
        /// </summary>
        public static bool SetItemAtIndex<ImportObject>(List<ImportObject> RDXObjs, Interfaces.iaSaImportObj Obj, ref int Index) where ImportObject : welvaLix.Common.RDX.Interfaces.iaSaImportObj
        {
            if (RDXObjs.Count == 0)
                return false;
            else
            if (RDXObjs.Count > Index)
            {
                RDXObjs[Index] = (ImportObject)Obj;
                return true;
            }
            else
            {
                Index -= RDXObjs.Count;
                return false;
            }
        }

        /// <summary>
        /// Adds Obj unless an equal object is already held, judged by Utilities.IsEqual. Returns
        /// true when Obj was added. When a match exists, Obj is dropped and false is returned, and
        /// only Obj's first file name is added to the match's FileName list, with no check for a
        /// duplicate name. The list reference is not reassigned, despite being passed by ref.
        /// </summary>
        public static bool AddObject<ImportObject>(ref List<ImportObject> RDXObjs, Interfaces.iaSaImportObj Obj) where ImportObject : welvaLix.Common.RDX.Interfaces.iaSaImportObj
        {
            Interfaces.iaSaImportObj ii;
            if (RDXObjs.Count == 0)
            {
                RDXObjs.Add((ImportObject)Obj);
                return true;
            }
            else
            {
                // FirstOrDefault picks the earliest matching entry, so if equal objects ever
                // coexist, only the first one collects file names.
                ii = RDXObjs.Where(Curr => Utilities.IsEqual(Curr, Obj)).FirstOrDefault();
                if (ii == null)
                {
                    RDXObjs.Add((ImportObject)Obj);
                    return true;
                }
                else
                {
                    // An object with no file names is dropped without changing the match.
                    if (Obj.FileName.Count > 0)
                        ii.FileName.Add(Obj.FileName[0]);
                    return false;
                }
            }
        }

        #endregion
        #region Load Items Methods

        /// <summary>
        /// Each Load method works the same way: one object per element, merged through AddObject,
        /// with the add/merge result thrown away. ImportObject must be a type the new object can be
        /// cast to, or AddObject throws InvalidCastException at its first add.
        /// </summary>
        public static void LoadPlacingCodes<ImportObject>(IEnumerable<XElement> XElems, ref List<ImportObject> RDXObjs, string FileName) where ImportObject : welvaLix.Common.RDX.Interfaces.iaSaImportObj
        {
            foreach (XElement Elem in XElems)
            { AddObject(ref RDXObjs, new PlacingCode(Elem, FileName)); }
        }
       
        /// <summary>
        /// LgthUOM is passed to each EndPrep as it is built; LoadLapTables does the same with its
        /// own unit code.
        /// </summary>
        public static void LoadEndPreps<ImportObject>(IEnumerable<XElement> XElems, ref List<ImportObject> RDXObjs, string FileName, string LgthUOM) where ImportObject : welvaLix.Common.RDX.Interfaces.iaSaImportObj
        {
            foreach (XElement Elem in XElems)
            {AddObject(ref RDXObjs, new EndPrep(Elem, FileName, LgthUOM));}
        }

        public static void LoadCoatings<ImportObject>(IEnumerable<XElement> XElems, ref List<ImportObject> RDXObjs, string FileName) where ImportObject : welvaLix.Common.RDX.Interfaces.iaSaImportObj
        {
            foreach (XElement Elem in XElems)
            { AddObject(ref RDXObjs , new Coating(Elem, FileName)); }
        }

        public static void LoadGrades<ImportObject>(IEnumerable<XElement> XElems, ref List<ImportObject> RDXObjs, string FileName) where ImportObject : welvaLix.Common.RDX.Interfaces.iaSaImportObj
        {
            foreach (XElement Elem in XElems)
            { AddObject(ref RDXObjs, new Grade(Elem, FileName)); }
        }

        /// <summary>
        /// WgtUOM is handed to each Spacer, which is the only Load method here that takes a weight
        /// unit.
        /// </summary>
        public static void LoadSpacers<ImportObject>(IEnumerable<XElement> XElems, ref List<ImportObject> RDXObjs, string FileName, string WgtUOM) where ImportObject : welvaLix.Common.RDX.Interfaces.iaSaImportObj
        {
            foreach (XElement Elem in XElems)
            { AddObject(ref RDXObjs, new Spacer(Elem, FileName, WgtUOM)); }
        }

        public static void LoadExcuseCodes<ImportObject>(IEnumerable<XElement> XElems, ref List<ImportObject> RDXObjs, string FileName) where ImportObject : welvaLix.Common.RDX.Interfaces.iaSaImportObj
        {
            foreach (XElement Elem in XElems)
            { AddObject(ref RDXObjs, new ExcuseCode(Elem, FileName)); }
        }

        public static void LoadAccountingCodes<ImportObject>(IEnumerable<XElement> XElems, ref List<ImportObject> RDXObjs, string FileName) where ImportObject : welvaLix.Common.RDX.Interfaces.iaSaImportObj
        {
            foreach (XElement Elem in XElems)
            { AddObject(ref RDXObjs , new AccountingCode(Elem, FileName)); }
        }
        public static void LoadLapTables<ImportObject>(IEnumerable<XElement> XElems, ref List<ImportObject> RDXObjs, string FileName, string LgthUOM) where ImportObject : welvaLix.Common.RDX.Interfaces.iaSaImportObj
        {
            foreach (XElement Elem in XElems)
            { AddObject<ImportObject>(ref RDXObjs,new LapTbl(Elem, FileName, LgthUOM)); }
        }

        public static void LoadUnitsOfMeasure<ImportObject>(IEnumerable<XElement> XElems, ref List<ImportObject> RDXObjs, string FileName) where ImportObject : welvaLix.Common.RDX.Interfaces.iaSaImportObj
        {
            foreach (XElement Elem in XElems)
            { AddObject(ref RDXObjs, new UnitMeasure(Elem, FileName)); }
        }

        public static void LoadItemClasses<ImportObject>(IEnumerable<XElement> XElems, ref List<ImportObject> RDXObjs, string FileName) where ImportObject : welvaLix.Common.RDX.Interfaces.iaSaImportObj
        {
            foreach (XElement Elem in XElems)
            { AddObject(ref RDXObjs , new ItemClass(Elem, FileName)); }
        }

        public static void LoadItems<ImportObject>(IEnumerable<XElement> XElems, ref List<ImportObject> RDXObjs, string FileName) where ImportObject : welvaLix.Common.RDX.Interfaces.iaSaImportObj
        {
            foreach (XElement Elem in XElems)
            { AddObject(ref RDXObjs, new Item(Elem, FileName)); }
        }

        public static void LoadShapes<ImportObject>(IEnumerable<XElement> XElems, ref List<ImportObject> RDXObjs, string FileName) where ImportObject : welvaLix.Common.RDX.Interfaces.iaSaImportObj
        {
            foreach (XElement Elem in XElems)
            { AddObject(ref RDXObjs, new ShpName(Elem, FileName)); }
        }

        #endregion
        #region Unit Conversions
        /// <summary>
        /// Int floors, so adding 0.5 rounds halves toward positive infinity: 2.5 gives 3, and -2.5
        /// gives -2. Factor sets the precision; for example, 10 keeps one decimal place.
        /// </summary>
        private static double AsymArith(double X, double Factor = 1.0)
        {
            return Conversion.Int(X * Factor + 0.5) / Factor;
        }
        /// <summary>
        /// Fix truncates toward zero, so adding half of the sign rounds halves away from zero: 2.5
        /// gives 3, and -2.5 gives -3. With Factor 10, 12.34 becomes 123.4 + 0.5 = 123.9, which
        /// truncates to 123, so the result is 12.3.
        /// </summary>
        private static double SymArith(double X, double Factor = 1.0)
        {
            return Conversion.Fix(X * Factor + 0.5 * Math.Sign(X)) / Factor;
        }

        /// <summary>
        /// Formats a millimetre length for unit code UML. Null and zero both return null. The sign
        /// is dropped. "I" gives feet-inches text in quarter inches, "C" gives centimetres to one
        /// decimal place, and any other code, including "M", gives the millimetre integer as text.
        /// </summary>
        public static string mmToUML(int? value, string UML)
        {
            int Frction;
            int Feet;
            int INCHES;
            string TempVal;
            Common.RoundToNearest vRound = RoundToNearest.QuarterInches;
            if (value == null)
                return null;
            if (value == 0)
                return null;
            // vRound is set from UML here, but the "I" case is only reached when UML is "I", so it
            // always runs with QuarterInches.
            if (UML == "C")
            {
                vRound = RoundToNearest.Centimeters;
            }
            if (UML == "M")
            {
                vRound = RoundToNearest.Inches;
            }
            if (value < 0)
            {
                 value =  -value ;
            }
            switch (UML)
            {
                case "I":
                    // Dividing by 6.35 converts millimetres to quarter inches. Example: 1000 mm
                    // gives 157.48, which rounds to 157 quarters.
                    value = (int)Math.Round(SymArith((double)value / 6.35, 1));
                    if (vRound == RoundToNearest.Inches)
                    {
                            value = 4 * (int)Math.Truncate((double)(value + 1) / 4.0);
                    }
                    // With 48 quarters to a foot, 157 quarters gives 3 feet, a remainder of 1
                    // quarter, and (157 - 144 - 1) / 4 = 3 inches.
                    Feet = (int)Math.Truncate((double)value / 48.0);
                    Frction = (int)value % 4;
                    INCHES = (int)Math.Round((double)(value - (Feet * 48) - Frction) / 4.0);
                    if (vRound == RoundToNearest.Inches)
                    {
                        TempVal = Feet.ToString() + "-" + INCHES.ToString("00");
                    }
                    else
                    {
                        // A quarter digit is appended only when it is non-zero, so 157 quarters
                        // gives "3-031", while 156 quarters gives "3-03".
                        if (Frction > 0)
                        {
                            TempVal = Feet.ToString() + "-" + INCHES.ToString("00") + Frction.ToString();
                        }
                        else
                        {
                            TempVal = Feet.ToString() + "-" + INCHES.ToString("00");
                        }
                    }
                    break;

                case "C":
                    // Example: 1234 mm becomes 123.4, and ToString formats it with the current
                    // culture's decimal separator.
                    TempVal = SymArith((double)value / 10.0, 10).ToString();
                
                    break;

                default:
                    TempVal =  Convert.ToString(value);
                    break;
            }
            return TempVal;
        }

        /// <summary>
        /// Input is always taken as kilograms. Output "M" returns the value as text unchanged, and
        /// "I" returns pounds: 10 kg gives 22.046. A null weight returns null. Any other output
        /// code throws, and a null code throws NullReferenceException from ToUpper.
        /// </summary>
        public static string kgToUML(double? InWeight, string WgtUnitsOut)
        {
            string Weight;
            string WeightUnitIn = "M";
            double vWeight;
            if (InWeight == null)
                return null;
            if ((WgtUnitsOut.ToUpper() != "I" & WgtUnitsOut.ToUpper() != "M"))
            {
                throw new Exception("Invalid Output Weight Unit");
            }
            if (WeightUnitIn.ToUpper() == WgtUnitsOut.ToUpper())
            {
                Weight =  Utilities.vTStr(InWeight);
            }
            else
            {
                vWeight =(double)(InWeight * kPoundsPerKg);
                Weight =  Utilities.vTStr(vWeight);
            }
            return Weight;
        }

        /// <summary>
        /// Parses length text into whole millimetres. It returns 0 for null or empty text and -1
        /// for text it cannot parse, including any exception caught below. The shape of the text is
        /// tested before the unit code. Separators, quote, angle or star, and slash come first, and
        /// only plain text reaches the "M", "C" and "N" branches. InLgth is passed by ref and keeps
        /// its uppercased, trimmed and rewritten form even when -1 is returned.
        /// </summary>
        public static int UMLToMM(ref string InLgth, string UML)
        {
            bool Fraction = false,
                Partial = false,
                ISIZEsize = false;
            double dFrction = 0;
            int Decimal, nFrction, Decp,  eqSize, _1st, MMLgth, MaxPossible = 10;
            long llMaxPossible = (long)(Math.Round(Math.Pow(10, MaxPossible)));
            long lRemainder;
            string Feet = string.Empty,
                Integer = string.Empty,
                FrctnIn = string.Empty;
            int UMLToMM;
            if (InLgth == null)
                UMLToMM = 0;
            else
            {
                // UML is uppercased outside the try block, so a null unit code throws
                // NullReferenceException to the caller instead of returning -1.
                InLgth =  InLgth.ToUpper().Trim();
                UML =  UML.ToUpper();
                FrctnIn =  string.Empty;
                try
                {
                    // The fraction glyphs become the quarter digits 1, 2 and 3. For example,
                    // "3-05½" becomes "3-052", which the feet-inches branch reads as 2 quarters.
                    InLgth =  InLgth.Replace("¼", "1");
                    InLgth =  InLgth.Replace("½", "2");
                    InLgth =  InLgth.Replace("¾", "3");
                    if (InLgth == string.Empty)
                    {
                        return 0;
                    }  
                    // Only a leading N triggers this, but Replace then removes every N in the
                    // text.
                    if (InLgth.StartsWith("N"))
                    {
                        ISIZEsize = true;
                        InLgth = InLgth.Replace("N", string.Empty);
                    }
                    char[] FntCharSet = "-:;+".ToCharArray();
                    // Decimal is the 1-based position of the first "-", ":", ";" or "+", and 0
                    // when none is present. A single character such as "-" skips this branch
                    // because of the length test.
                    Decimal = InLgth.IndexOfAny(FntCharSet) + 1;
                    if (Decimal > 0 & InLgth.Length > 1)
                    {
                        // With unit code "N", only "-" is accepted as the feet-inches separator.
                        if (UML.CompareTo("N") == 0 & Strings.InStr(InLgth, "-") <= 0)
                        {
                            return -1;
                        }
                        // More than nine characters before the separator is rejected as too many
                        // feet.
                        if (Decimal > MaxPossible)
                        {
                            return -1;
                        }
                        Feet = Strings.Mid(InLgth, 1, Decimal - 1);
                        if (Feet.CompareTo(string.Empty) == 0)
                            Feet = "0";
                        if (!Information.IsNumeric(Feet))
                        {
                            return -1;
                        }
                        // Three forms follow the separator. Inches with a decimal part, such as
                        // "3-5.25", give Partial. Inches followed by 1/4, 1/2 or 3/4, such as
                        // "3-51/4", give Fraction. Two inch digits plus an optional quarter digit,
                        // such as "3-052", are the third form.
                        if (Strings.InStr(Strings.Mid(InLgth, Decimal + 1), ".") > 0)
                        {
                            Partial = true;
                            // InStr searches the whole string for the dot. In "3-5.25" the
                            // separator is at 2 and the dot at 4, so the length is |3 - 4| = 1 and
                            // the inches are "5".
                            Integer = Strings.Mid(InLgth, Decimal + 1, Math.Abs(Decimal + 1 - Strings.InStr(InLgth, ".")));
                        }
                        else if (Strings.InStr(Strings.Mid(InLgth, Decimal + 1), "/") > 0)
                      {
                            Fraction = true;
                            // In "3-51/4" the slash is at 5, so the length is 5 - 2 - 2 = 1 and
                            // the inches are "5". The text from just before the slash must then be
                            // exactly "1/4", "1/2" or "3/4".
                            Integer = Strings.Mid(InLgth, Decimal + 1, Strings.InStr(InLgth, "/") - Decimal - 2);
                            if (Strings.Mid(InLgth, Strings.InStr(InLgth, "/") - 1).CompareTo("1/4") == 0)
                                FrctnIn =  "1";
                            else if (Strings.Mid(InLgth, Strings.InStr(InLgth, "/") - 1).CompareTo("1/2") == 0)
                                FrctnIn =  "2";
                            else if (Strings.Mid(InLgth, Strings.InStr(InLgth, "/") - 1).CompareTo("3/4") == 0)
                                FrctnIn =  "3";
                            else
                            {
                                return -1;
                            }

                        }
                        else
                        {
                            // With three digits, only the first two are the inches here; the third
                            // is read as the quarter digit further down.
                            Integer = Strings.Mid(InLgth, Decimal + 1);
                            if(Strings.Len(Integer) == 3)
                                Integer = Strings.Left(Integer, 2);
                            else if(Strings.Len(Integer) == 0)
                                Integer = "0";
                        }
                        if (!Information.IsNumeric(Integer))
                        {
                            return -1;
                        }
                        // A leading separator means inches only, and values over 11 are carried
                        // into feet. For example, "-30" gives 2 feet 6 inches.
                        if (Decimal == 1)
                        {
                            Feet = "0";
                            if (Utilities.vInt(Integer) > 11)
                            {
                                Feet = Conversions.ToString(Math.DivRem((long)Utilities.vInt(Integer), 12, out lRemainder));
                                Integer = Utilities.vTStr(Utilities.vInt(Integer) % 12);
                            }
                        }
                        // After any carry, inches above 11 are invalid, so "3-14" returns -1.
                        if (Utilities.vInt(Integer) > 11)
                        {
                            return -1;
                        }
                        if (Utilities.vInt(Integer) == 0)
                            Integer = "00";
                        else
                        {
                            if (Utilities.vInt(Integer) < 10 & !(Strings.Left(Integer, 1) == "0"))
                            {
                                Integer =  "0" + Integer;
                            }
                        }
                        
                        // The decimal part of the inches is turned into quarters. For example,
                        // ".25" × 4 gives 1, and ".75" × 4 gives 3.
                        if (Partial)
                        {
                            FrctnIn =  Utilities.vTStr(Utilities.vInt(Conversions.ToDouble(Strings.Mid(InLgth, Strings.InStr(InLgth, "."))) * 4.0));
                        }

                        else
                        {
                            // For "3-052", the text from the separator is "-052", which is longer
                            // than 3. Its part from the third character after the separator is
                            // "2", so FrctnIn becomes "2". The Fraction case is excluded because
                            // it already set FrctnIn.
                            if (Strings.Len(Strings.Mid(InLgth, Decimal)) > 3 && Utilities.vInt(Strings.Mid(InLgth, Decimal + 3)) > 0 & Fraction== false)
                                FrctnIn =  Strings.Mid(InLgth, Decimal + 3);
                        }
                        if (FrctnIn.CompareTo("")== 0)
                            FrctnIn =  "0";

                        // Only 0 to 3 quarters exist, so any larger quarter digit is rejected.
                        if (Utilities.vInt(FrctnIn) > 3)
                        {
                            return -1;
                        }
                        // The total is in quarter inches, and checked makes an overflow throw,
                        // which the catch turns into -1. For "3-052": 144 + 20 + 2 = 166 quarters,
                        // and 166 × 6.35 = 1054.1, so the result is 1054 mm.
                        MMLgth = Utilities.vInt(checked((Utilities.vInt(Feet) * 48) + (Utilities.vInt(Integer) * 4) + Utilities.vInt(FrctnIn)));
                        UMLToMM = Utilities.vInt( SymArith(Utilities.vDbl( MMLgth) * 6.35, 1));
                    }
                    else if (Strings.InStr(InLgth, "\"") > 0)
                    {
                        // Handles plain inch text with a quote mark, which unit code "N" does not
                        // accept.
                        if (UML.CompareTo("N") == 0)
                        {
                            return -1;
                        }
                        eqSize = Strings.InStr(InLgth, "\"");
                        Integer = Strings.Mid(InLgth, 1,  eqSize - 1);
                        if (!Information.IsNumeric(Integer))
                        {
                            return -1;
                        }
                        // This is plain inch text such as 30"2. Quarters are taken from after the
                        // quote when the digit there is greater than 0. Feet and inches are worked
                        // out after the result and do not change the return value.
                        if (Strings.Mid(InLgth, eqSize).Length > 1 & Utilities.vInt(Strings.Mid(InLgth,  eqSize + 1)) > 0)
                            FrctnIn =  Strings.Mid(InLgth, eqSize + 1);
                        if (Utilities.vInt(FrctnIn) > 3)
                        {
                            return -1;
                        }
                        // For 30"2: 30 × 4 + 2 = 122 quarters, and 122 × 6.35 = 774.7, which
                        // rounds to 775 mm.
                        MMLgth = Utilities.vInt(checked(Utilities.vInt(Integer) * 4 + Utilities.vInt(FrctnIn)));
                        UMLToMM = Utilities.vInt(SymArith(Utilities.vDbl(MMLgth) * 6.35, 1));
                        Feet =  Utilities.vTStr(Conversion.Fix(Utilities.vDbl(Integer) / 12.0));
                        if (Utilities.vInt(Feet) >= llMaxPossible)
                        {
                            return -1;
                        }
                        Integer = Utilities.vTStr(Utilities.vInt(Integer) % 12);
                        if (Utilities.vInt(Integer) < 10)
                            Integer = "0" + Integer;
                    }
                    else if (LessOrGreaterAngle(InLgth) || Strings.InStr(InLgth, "*") > 0)
                    {
                        // A length marked with "<", ">" or "*" is taken as millimetres with no
                        // conversion. The number is read before the marker if the marker is last,
                        // and after it otherwise. So "<1200" and "1200>" both give 1200.
                        char[] vAngle = "<*>".ToCharArray();
                        Decimal = InLgth.IndexOfAny(vAngle) + 1;
                        if (UML.CompareTo("N") == 0)
                        {
                            return -1;
                        }
                        FrctnIn = Decimal == InLgth.Length ? Strings.Left(InLgth, Decimal - 1) : Strings.Mid(InLgth, Decimal + 1);
                        if (!Information.IsNumeric(FrctnIn))
                        {
                            return -1;
                        }
                        MMLgth = Utilities.vInt(FrctnIn);
                        Decimal = 0;
                    
                        UMLToMM = Utilities.vInt(MMLgth);
                    }
                    else if (Strings.InStr(InLgth, "/") > 0)
                    {
                        if (UML.CompareTo("N") == 0)
                        {
                            return -1;
                        }
                        // A slash with no feet separator is read as a ratio scaled by 100 and
                        // returned without unit conversion. For example, "3/4" gives 75.
                        Decimal = Strings.InStr(InLgth, "/");
                        Integer = Strings.Mid(InLgth, 1, Decimal - 1);
                        if (!Information.IsNumeric(Integer))
                        {
                            return -1;
                        }
                        FrctnIn = Strings.Mid(InLgth, Decimal + 1);
                        if (!Information.IsNumeric(FrctnIn))
                        {
                            return -1;
                        }
                        MMLgth =  Utilities.vInt(SymArith(Utilities.vDbl(Utilities.vDbl(Integer) / Utilities.vDbl(FrctnIn) * 100), 1));
                        Decimal = 0;
                    
                        UMLToMM = Utilities.vInt(MMLgth);
                    }
                    else if (UML.CompareTo("M") == 0)
                    {
                        // Metric text: a value with a dot is read as metres, so "1.2" gives 1200,
                        // and a value without one is already millimetres. The Decimal computed
                        // below is not part of the result.
                        if (Strings.InStr(InLgth, ".") > 0)
                            MMLgth = Utilities.vInt(Utilities.vDbl(InLgth) * 1000);
                        else
                        {
                            MMLgth = Utilities.vInt(InLgth);
                        }

                        Decimal = Utilities.vInt(SymArith(Utilities.vDbl(Utilities.vDbl(MMLgth) / 6.35), 1));

                        UMLToMM = MMLgth;
                    }
                    else if (UML.CompareTo("C") == 0)
                    {
                        // Centimetres are multiplied by 10, so "12.5" gives 125 mm.
                        MMLgth = Utilities.vInt(Utilities.vDbl(InLgth) * 10);
                        Decimal = Utilities.vInt(SymArith(Utilities.vDbl(MMLgth) / 6.35, 1));
                    
                        UMLToMM = MMLgth;
                    }
                    else if (UML.CompareTo("N") == 0)
                    {
                        // With unit code "N", the whole text is taken as a millimetre integer.
                        MMLgth = Utilities.vInt(InLgth);
                        Decimal = MMLgth;
                    
                        UMLToMM = MMLgth;
                    }
                    else if (Strings.InStr(InLgth, ".") > 0)
                    {
                        // Dotted imperial text is only reached when the unit code is not M, C or
                        // N. A single dot means decimal feet, "F..I" means feet and inches, and
                        // "F..I.D" adds a decimal part of an inch.
                        Decimal = Strings.InStr(InLgth, ".");
                        if (Decimal > MaxPossible)
                        {
                            return -1;
                        }
                        Feet = Strings.Mid(InLgth, 1, Decimal - 1);
                        Integer = Strings.Mid(InLgth, Decimal);
                         _1st = 0;
                        nFrction = 0;
                         Decp = 0;
                        // The scan runs over the text from the first dot onward. It counts the
                        // dots and records where the second and third ones are, relative to that
                        // text.
                        for (eqSize = 1; eqSize <= Integer.Length; eqSize+= 1)
                        {
                            if (Strings.Mid(Integer, eqSize, 1) == ".")
                            {
                            
                                ++ _1st;
                                if (_1st == 2)
                                    nFrction = eqSize;
                                if (_1st == 3)
                                    Decp = eqSize;
                            }
                        }
                        if (_1st == 2 | _1st == 3)
                        {
                            if (_1st == 3)
                            {
                                // In "3..5.25" the text after the third dot is ".25", and 4 × 0.25
                                // gives 1 quarter. Math.Round rounds halves to even, and a result
                                // of 4 is carried below.
                                FrctnIn =  Conversions.ToString((int)Math.Round(4.0 * Conversions.ToDouble( Strings.Mid(Integer, Decp))));
                                Integer =  Strings.Mid(Integer, nFrction + 1, Decp - nFrction - 1);
                            }
                            else
                            {
                                // With two dots, as in "3..5", everything after the second dot is
                                // the inches.
                                Integer =  Strings.Mid(Integer,  nFrction + 1);
                            }
                            // Inches above 11 are carried into feet. For example, "0..14" gives 1
                            // foot 2 inches.
                            if (Utilities.vInt(Integer) > 11)
                            {
                                if (Feet == string.Empty)
                                    Feet = "0";
                                Feet = Conversions.ToString(Conversion.Fix(Conversions.ToDouble(Integer) / 12) + Utilities.vInt(Feet));
                                Integer =  Conversions.ToString(Utilities.vInt(Integer) % 12);
                            }
                        }
                        else
                        {
                            if (Decimal == 1)
                                Feet = "0";
                            // A single dot means decimal feet. For "2.1", 0.1 × 12 = 1.2, giving 1
                            // inch, and 0.2 × 4 = 0.8, which rounds to 1 quarter.
                            dFrction = Utilities.vDbl(Integer) * 12;
                            Integer =  Utilities.vTStr(Conversion.Fix(dFrction));
                            FrctnIn =  Utilities.vTStr(SymArith((dFrction - Conversions.ToInteger(Integer)) * 4, 1));
                        }
                        // Rounding can produce 4 quarters, which are carried into inches and then
                        // into feet. For "1.99", 11.88 inches gives 11 inches plus 4 quarters,
                        // which becomes 2 feet 0 inches, or 96 quarters, which gives 610 mm.
                        if (Utilities.vInt(FrctnIn) == 4)
                        {
                            FrctnIn = "0";
                            Integer =  Utilities.vTStr( Utilities.vInt(Integer) + 1);
                            if (Utilities.vInt(Integer) == 12)
                            {
                                Integer = "0";
                                Feet =  Utilities.vTStr(Utilities.vInt(Feet) + 1);
                            }
                        }
                        // For "3.5": 3 × 48 + 6 × 4 = 168 quarters, and 168 × 6.35 = 1066.8, so
                        // the result is 1067 mm.
                        MMLgth = checked(Utilities.vInt(Feet) * 48 + Utilities.vInt(Integer) * 4 + Utilities.vInt(FrctnIn));
                        Decimal = Utilities.vInt(SymArith(Utilities.vDbl(MMLgth * 6.35), 1));
                        UMLToMM = Decimal;
                        
                    }
                    else
                    {
                        // Text with no marks is whole feet. For example, "10" gives 480 quarters,
                        // which is 3048 mm.
                        if (Utilities.vInt(InLgth) >= llMaxPossible)
                        {
                            return -1;
                        }
                        MMLgth = Utilities.vInt(checked(Utilities.vInt(InLgth) * 48));
                        Decimal = Utilities.vInt(SymArith(Utilities.vDbl(MMLgth * 6.35), 1));
                       
                        UMLToMM = Decimal;
                        
                    }
                }
                catch (Exception e)
                {
                    // Any parse, cast or checked-overflow error inside the try returns -1.
                    return -1;
                }
            }
            return UMLToMM;
        }

        /// <summary>
        /// Output is always kilograms. Input "M" passes the value through a string round trip, and
        /// any other input code is treated as pounds, so 22.046 lb gives 10 kg. A null weight
        /// returns 0, and a null unit code throws NullReferenceException.
        /// </summary>
        public static double UMLToKG(double? InWeight, string WgtUnitsIn)
        {
            double Weight;
            string WeightUnitOut = "M";
            double vWeight;
            if (InWeight == null)
                return 0;
             if ((WeightUnitOut.ToUpper() != "I" & WeightUnitOut.ToUpper() != "M"))
                throw new Exception("Invalid Output Weight Unit");
            if (WgtUnitsIn.ToUpper() == WeightUnitOut.ToUpper())
                Weight = Convert.ToDouble(Utilities.vTStr(InWeight));
            else
            {
                
                vWeight = (double)(InWeight / kPoundsPerKg);
                Weight = Convert.ToDouble( Utilities.vTStr(vWeight));

            }
        
        return Weight;

        }
        /// <summary>
        /// Returns true only for digits with one "&lt;" or "&gt;" at the start or at the end, such
        /// as "&lt;1200" or "1200&gt;". In the Like pattern each "#" stands for one digit. Text
        /// with an angle bracket at neither end gets a pattern with no characters, so it is not
        /// matched.
        /// </summary>
        static private bool LessOrGreaterAngle(string sKeyLgth)
        {
            int i;
            string sLgth = "";
            if (sKeyLgth.Length > 0)
            {
                // Binary comparison matches the bracket characters exactly as written.
                if (LikeOperator.LikeString(Conversions.ToString(sKeyLgth[0]), "[<>]", CompareMethod.Binary))
                {
                    sLgth = "[<>]";
                    for (i = 1; i <= sKeyLgth.Length - 1; i += 1)
                    {
                        sLgth += "#";
                    }
                }
                else if (LikeOperator.LikeString(Conversions.ToString(sKeyLgth[sKeyLgth.Length - 1]), "[<>]", CompareMethod.Binary))
                {
                    // One "#" is added for each character before the last, so "1200>" gives the
                    // pattern "####[<>]".
                    for (i = 0; i <= sKeyLgth.Length - 2; i += 1)
                    {
                        sLgth += "#";
                    }
                    sLgth += "[<>]";
                }
            }
            if (LikeOperator.LikeString(sKeyLgth, sLgth, CompareMethod.Binary))
                return true;
            else
                return false;
        }
        #endregion
    }
}
