/*
 * Loads shape records into a typed dataset, either from a database through a set of table adapters
 * or from an XML file that may be Rijndael-encrypted, and turns the name table into a
 * ShapeDataNameCollection; it also writes a collection back to XML, plain or encrypted. The public
 * load methods follow one pattern: create the dataset (and, for the database, the adapters), fill
 * it, build or copy a collection from tasShapeName, then release everything through
 * DisposeObjects. The dataset and adapters are instance fields shared by every call, so one
 * instance should run one load or save at a time. Separately, two readers stream rebar size XML
 * into a BarSizeCollection; the second also collects grade and coating lists and, through
 * AddHookLgths, adds computed 90, 135, S135 and 180 hook lengths to each bar. The class is exposed
 * to COM through the nested _ShapeDataLoader interface.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using welvaLix.PC.Common.BarSize;
using welvaLix.PC.Common.BarSize.Collections;
using welvaLix.PC.Framework.Encryption;
using welvaLix.PC.Shape.DAL;
using welvaLix.PC.Shape.DAL.ShapeDSTableAdapters;
namespace welvaLix.PC.Shape.ShapeData
{
    /// <summary>
    /// The three ids given here are the same values as the ClassId, InterfaceId and EventsId
    /// constants and the Guid attributes on the class and interface, so a change must be made in
    /// every place at once.
    /// </summary>
    [ComClass("67ED8439-3494-42bf-9B2A-5726E861C3E7", "3DE97B1E-AFAB-489c-BAD7-3222FA82DC4E", "CBB1A0E0-3FE7-4e0e-8C33-58694F8FBFDA")]
    [Guid("67ED8439-3494-42bf-9B2A-5726E861C3E7")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ShapeDataLoader : ShapeDataLoader._ShapeDataLoader, IDisposable // CLASS TO LOAD AND SAVE ALL SHAPE DATA
    {

        #region Variables
        /// <summary>
        /// Public copies of the COM class, interface and events ids, kept as constants so they can
        /// be read from code.
        /// </summary>
        public const string ClassId = "67ED8439-3494-42bf-9B2A-5726E861C3E7";
        public const string InterfaceId = "3DE97B1E-AFAB-489c-BAD7-3222FA82DC4E";
        public const string EventsId = "CBB1A0E0-3FE7-4e0e-8C33-58694F8FBFDA";
        /// <summary>
        /// The dataset shared by every load and save. Only CreateDBObjects or CreateXMLObjects
        /// assign it and DisposeObjects sets it back to null, so any helper that reads it must run
        /// after one of the Create methods.
        /// </summary>
        private ShapeDS m_ShapeDataSet;
        /// <summary>
        /// The seven table adapters are created only by CreateDBObjects; on the XML paths they stay
        /// null, which is why DisposeObjects tests each one before disposing it.
        /// </summary>
        private tasShapeNameTableAdapter m_ShapeNameTA;
        private welvaLix.PC.Shape.DAL.ShapeDSTableAdapters.tasShapeHomeTableAdapter m_ShapeHomeTA;
        private tasShapeLocBCTableAdapter m_ShapeLocBCTA;
        private welvaLix.PC.Shape.DAL.ShapeDSTableAdapters.tasShapeCompTableAdapter m_ShapeCompTA;
        private tasShapeFlagTableAdapter m_ShapeFlagTA;
        private tasShapeEqTableAdapter m_ShapeEqTA;
        private tasShapeCoordTableAdapter m_ShapeCoordTA;
        /// <summary>
        /// Key text wrapped in a Data object for both Encrypt and Decrypt; a file written encrypted
        /// by the save methods can be read back only by a loader holding the same key.
        /// </summary>
        private string m_encKey = "YOUR_ENCRYPTION_KEY";

        #endregion

        #region MANUAL GENERATED FUNCTIONS
        // Destructors
        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Releases the dataset and adapters only when called with disposing true. The flag is set
        /// on every call, so a second call does nothing, and a call with false marks the object
        /// disposed without releasing anything.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    DisposeObjects();
                }
            }
            this.disposedValue = true;
        }
        #region IDisposable Support
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            // Dispose(true) has already released the objects, so the runtime is told to skip
            // finalization for this instance.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Explicit COM interface member; it forwards to the public Dispose so COM and .NET callers
        /// share one cleanup path.
        /// </summary>
        void _ShapeDataLoader.Dispose()
        {
            this.Dispose();
        }
        /// <summary>
        /// Explicit IDisposable member that takes the same path as the public Dispose.
        /// </summary>
        void IDisposable.Dispose()
        {
            this.Dispose();
        }
        #endregion

        #endregion

        // Contructor
        public ShapeDataLoader() // Construct the class and initialize variables
        {
            // Initialize references to nothing.
            m_ShapeNameTA = null;
            m_ShapeHomeTA = null;
            m_ShapeLocBCTA = null;
            m_ShapeCompTA = null;
            m_ShapeFlagTA = null;
            m_ShapeEqTA = null;
            m_ShapeCoordTA = null;


            // The dataset field is not set here and stays null until a Create method runs.
            disposedValue = false;
        }
        #region Helper Functions
        /// <summary>
        /// Builds a new empty dataset and one adapter per shape table, all on the same connection
        /// string. The database load methods call this first and DisposeObjects afterwards; the
        /// fields are overwritten without disposing what they held before.
        /// </summary>
        private void CreateDBObjects(string ConnectionString) // This funct creates the objects used to load from the database
        {
            // Initialize new Typed Dataset
            m_ShapeDataSet = new ShapeDS();

            // Create Table Adapters
            m_ShapeNameTA = new tasShapeNameTableAdapter(ConnectionString);
            m_ShapeHomeTA = new welvaLix.PC.Shape.DAL.ShapeDSTableAdapters.tasShapeHomeTableAdapter(ConnectionString);
            m_ShapeLocBCTA = new tasShapeLocBCTableAdapter(ConnectionString);
            m_ShapeEqTA = new tasShapeEqTableAdapter(ConnectionString);
            m_ShapeCompTA = new welvaLix.PC.Shape.DAL.ShapeDSTableAdapters.tasShapeCompTableAdapter(ConnectionString);
            m_ShapeCoordTA = new tasShapeCoordTableAdapter(ConnectionString);
            m_ShapeFlagTA = new tasShapeFlagTableAdapter(ConnectionString);
        }
        /// <summary>
        /// Only the dataset is needed to read or write XML, so the adapter fields are left
        /// untouched, normally null.
        /// </summary>
        private void CreateXMLObjects() // This function creates the dataset used for the XML File
        {
            // Create and initialize new shape dataset
            m_ShapeDataSet = new ShapeDS();
        }
        /// <summary>
        /// Disposes whatever exists and then nulls every field. The null checks let it run after an
        /// XML-only call, where no adapter was created, and let it run twice without error;
        /// afterwards a Create method must run again before any load.
        /// </summary>
        private void DisposeObjects() // Call this routine to get rid of any active objects
        {
            // Clean up the Dataset if necessary
            if (m_ShapeDataSet != null)
            { m_ShapeDataSet.Dispose(); }
            if (m_ShapeNameTA != null)
            { m_ShapeNameTA.Dispose(); }
            if (m_ShapeHomeTA != null)
            { m_ShapeHomeTA.Dispose(); }
            if (m_ShapeLocBCTA != null)
            { m_ShapeLocBCTA.Dispose(); }
            if (m_ShapeCompTA != null)
            { m_ShapeCompTA.Dispose(); }
            if (m_ShapeCoordTA != null)
            { m_ShapeCoordTA.Dispose(); }
            if (m_ShapeEqTA != null)
            { m_ShapeEqTA.Dispose(); }
            if (m_ShapeFlagTA != null)
            { m_ShapeFlagTA.Dispose(); }

            // Initialize references to nothing.
            m_ShapeDataSet = null;
            m_ShapeNameTA = null;
            m_ShapeHomeTA = null;
            m_ShapeLocBCTA = null;
            m_ShapeCompTA = null;
            m_ShapeCoordTA = null;
            m_ShapeEqTA = null;
            m_ShapeFlagTA = null;
        }
        /// <summary>
        /// Fills tasShapeName first and queries the six child tables only when it returned at least
        /// one row. If the name table is empty, the child tables stay empty and those queries are
        /// never sent.
        /// </summary>
        private void LoadAllFromDB() // This funct loads the from the TM database
        {
            // Load Main Shape Data Name Table
            m_ShapeNameTA.Fill(m_ShapeDataSet.tasShapeName);
            if (m_ShapeDataSet.tasShapeName.Count > 0)
            {
                // Load Shape Data tables
                m_ShapeHomeTA.Fill(m_ShapeDataSet.tasShapeHome);
                m_ShapeLocBCTA.Fill(m_ShapeDataSet.tasShapeLocBC);
                m_ShapeEqTA.Fill(m_ShapeDataSet.tasShapeEq);
                m_ShapeCompTA.Fill(m_ShapeDataSet.tasShapeComp);
                m_ShapeCoordTA.Fill(m_ShapeDataSet.tasShapeCoord);
                m_ShapeFlagTA.Fill(m_ShapeDataSet.tasShapeFlag);
            }
        }
        /// <summary>
        /// Same order as LoadAllFromDB, but each table is filled only with rows for the given shape
        /// key. If no name row matches, the child tables are not queried at all.
        /// </summary>
        private void LoadByShpNameKeyFromDB(int ShpNameKey) // This funct loads the from the TM database
        {
            // Load Main Shape Data Name Table
            m_ShapeNameTA.FillByShpNameKey(m_ShapeDataSet.tasShapeName, ShpNameKey);
            if (m_ShapeDataSet.tasShapeName.Count > 0)
            {
                // Load Shape Data tables
                m_ShapeHomeTA.FillByShpNameKey(m_ShapeDataSet.tasShapeHome, ShpNameKey);
                m_ShapeLocBCTA.FillByShpNameKey(m_ShapeDataSet.tasShapeLocBC, ShpNameKey);
                m_ShapeEqTA.FillByShpNameKey(m_ShapeDataSet.tasShapeEq, ShpNameKey);
                m_ShapeCompTA.FillByShpNameKey(m_ShapeDataSet.tasShapeComp, ShpNameKey);
                m_ShapeCoordTA.FillByShpNameKey(m_ShapeDataSet.tasShapeCoord, ShpNameKey);
                m_ShapeFlagTA.FillByShpNameKey(m_ShapeDataSet.tasShapeFlag, ShpNameKey);
            }
        }
        /// <summary>
        /// Reads the whole file as text, treats it as Base64, decrypts it with the Rijndael
        /// provider and the key in m_encKey, and parses the resulting XML text into the dataset. It
        /// always expects encrypted content and needs the dataset to exist before it is called.
        /// </summary>
        private void LoadAllFromXML(string XMLFileName) // This function Loads from the XML File
        {
            Data encrptData = new Data(m_encKey);
            Data decryptData = new Data();
            StreamReader InStreams = null;
            string fileContents;
            Symmetric encSymRjndl = new Symmetric(Symmetric.Provider.Rijndael, true);
            InStreams = new StreamReader(XMLFileName);
            fileContents = InStreams.ReadToEnd();
            fileContents.Trim();
            InStreams.Close();
            decryptData.Base64 = fileContents;
            Data returnData = encSymRjndl.Decrypt(decryptData, encrptData);
            // The decrypted text is wrapped in a StringReader so ReadXml parses it from memory and
            // no decrypted file is written to disk.
            StringReader XMLReader = new StringReader(returnData.Text);
            m_ShapeDataSet.ReadXml(XMLReader);

        }
        /// <summary>
        /// File reader used by both collection loaders. With IsEncrypted true the text goes through
        /// the same Base64 and Rijndael decryption as LoadAllFromXML; with false it is handed to
        /// ReadXml unchanged, which matches a file written by SaveCollectionToXML2 with EncryptData
        /// false. The dataset must already be created.
        /// </summary>
        private void LoadAllFromXML2(string XMLFileName, bool IsEncrypted)
        {
            // This function Loads from the XML File
            Data encrptData = new Data(m_encKey);
            Data decryptData = new Data();
            StreamReader InStreams = null;
            string fileContents;
            Symmetric encSymRjndl = new Symmetric(Symmetric.Provider.Rijndael, true);


            // The reader is closed before parsing begins, so the file is not held open while
            // ReadXml runs.
            InStreams = new StreamReader(XMLFileName);
            fileContents = InStreams.ReadToEnd();
            fileContents.Trim();
            InStreams.Close();
            StringReader XMLReader;
            // The flag must match how the file was written: a plain XML file read with true fails
            // in the Base64 or decryption step, and an encrypted file read with false is not valid
            // XML for ReadXml.
            if (IsEncrypted)
            {
                decryptData.Base64 = fileContents;
                Data returnData = encSymRjndl.Decrypt(decryptData, encrptData);
                XMLReader = new StringReader(returnData.Text);
            }
            else
            {
                XMLReader = new StringReader(fileContents);
            }
            m_ShapeDataSet.ReadXml(XMLReader);

        }
        /// <summary>
        /// Splits a field such as ` Current = "A" ` on '=' and returns the tag lowercased and
        /// trimmed ("current") and the value trimmed with every double quote removed ("A"). The
        /// outputs are set only when there are exactly two parts, so "a=b=c" or a field with no '='
        /// leaves both ref arguments as the caller passed them.
        /// </summary>
        private static void GetTagValue(string tagValuePair, ref string tag, ref string value)
        {
            string[] fieldArray;
            fieldArray = tagValuePair.Split(System.Convert.ToChar("="));
            if (fieldArray.Length == 2)
            {
                tag = Conversions.ToString(fieldArray[0].ToString().ToLower().Trim());
                value = Conversions.ToString(fieldArray[1].Trim());
                value = value.Replace("\"", string.Empty);
            }
        }
        /// <summary>
        /// Returns the value of the first field whose tag starts with "current", or an empty string
        /// if none does. For example, ["size=4", "currentcode=X"] returns "X". The tag and value
        /// are reset before each field, so a field that GetTagValue cannot split cannot match on a
        /// previous field's tag.
        /// </summary>
        private string ParseCurrentCode(string[] rebarInfoArray)
        {
            string tg, vl;

            foreach (string rebarField in rebarInfoArray)
            {
                tg = "";
                vl = "";
                GetTagValue(rebarField, ref tg, ref vl);
                if (tg.StartsWith("current"))
                {
                    return vl;
                }
            }
            return "";
        }
        /// <summary>
        /// Streams the XML one node at a time and reacts only to start elements. A rebarcode
        /// element sets the size, unit and mass letters that apply to every rebarinfo element after
        /// it, until the next rebarcode. Each rebarinfo becomes a new BarSize, numbered by a
        /// running counter and added in document order.
        /// </summary>
        public void LoadPCRebarInfoFromXML(string XMLFileName, ref BarSizeCollection BarSizeData)
        {
            var MyTextReader = new XmlTextReader(XMLFileName);
            // With no resolver, the reader does not fetch external resources such as DTDs that the
            // file refers to.
            MyTextReader.XmlResolver = null;
            int barCbr = 0;
            string tagName, tagValue, currentCode;
            currentCode = string.Empty;
            tagName = string.Empty;
            tagValue = string.Empty;
            string sizeSystem = string.Empty;
            string unitSystem = string.Empty;
            string massSystem = string.Empty;
            bool AltInfo = false;
            // The caller's collection is always replaced by a new one, even when a collection was
            // passed in or the file contains no bars.
            BarSizeData = new BarSizeCollection();
            try
            {
                while (MyTextReader.Read())
                {
                    if (MyTextReader.NodeType == XmlNodeType.Element)
                    {
                        // Names are lowercased so that RebarCode, rebarCode and REBARCODE all
                        // match the case labels.
                        tagName = Conversions.ToString(MyTextReader.Name.ToLower());

                        switch (tagName)
                        {
                            case "rebarcode":
                                currentCode = Conversions.ToString(MyTextReader.GetAttribute("Name"));
                                tagValue = Conversions.ToString(MyTextReader.GetAttribute("SizeCode"));
                                // Only the first character of each system attribute is kept, in
                                // upper case; for example, "Imperial" becomes "I".
                                sizeSystem = Conversions.ToString(Strings.Left(MyTextReader.GetAttribute("SizeSystem"), 1).ToUpper());
                                unitSystem = Conversions.ToString(Strings.Left(MyTextReader.GetAttribute("UnitSystem"), 1).ToUpper());
                                massSystem = Conversions.ToString(Strings.Left(MyTextReader.GetAttribute("MassSystem"), 1).ToUpper());
                                break;
                            case "rebarinfo":
                                var tmpBarSize = new BarSize();
                                // Incremented before use, so the first bar gets index 1, the
                                // second 2, and so on.
                                barCbr += 1;
                                // The reader is passed by reference, together with the letters
                                // from the most recent rebarcode and this bar's index, so BarSize
                                // parses the element at the current reader position.
                                tmpBarSize.ParseRebarInfoFromXMLReader(ref MyTextReader, sizeSystem, unitSystem, massSystem, barCbr);
                                BarSizeData.Add(tmpBarSize);
                                break;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                throw;
            }

            finally
            {
                // Close the file
                MyTextReader.Close();
            }
        }

        /// <summary>
        /// Adds four hook entries to BarSize from one RebarInfo: index 1 "90", 2 "135", 4 "S135"
        /// and 3 "180", in that call order. Each entry carries a main-bar length from MainBending
        /// and an alternate length from AltBending, plus schedule values and bend diameters. The
        /// coating key is looked up by name in the list built by LoadPCRebarInfoFromXML2 and is -1
        /// when no entry matches.
        /// </summary>
        private void AddHookLgths(ref BarSize BarSize, ref RebarInfo BarInfo, ref CoatingInfo[] coatingInfos, ref GradeInfo[] gradeInfos)
        {
            double ang, Lgth, lgth2, A1, A2, A4, H1, H3, J1, L1;
            int coatID = 0;
            int gradeID = 0;
            coatID = -1;
            gradeID = -1;


            Lgth = 0;
            lgth2 = 0;
            A2 = 0;
            A4 = 0;
            H3 = 0;
            H1 = 0;
            J1 = 0;
            L1 = 0;
            // Bend diameter is twice the radius, rounded; for example, a radius of 38.1 gives
            // 76.2, which becomes 76.
            double BRad = Math.Round((double)(BarInfo.MainBending.Radius * 2));
            double ARad = Math.Round((double)(BarInfo.AltBending.Radius * 2));
            ang = 0;
            // sin 45°, about 0.7071, used to project the 135-degree leg lengths.
            double sin45 = Math.Sin((45d) * Math.PI / 180);
            coatID = -1;
            // Linear search in which the first match wins. CompareString with textCompare false
            // compares ordinally, so "Epoxy" and "EPOXY" do not match.
            for (int i = 0, loopTo = coatingInfos.Count() - 1; i <= loopTo; i++)
            {
                if (Operators.CompareString(coatingInfos[i].Name, BarInfo.CtgID, false) == 0)
                {
                    coatID = coatingInfos[i].Key;
                    break;
                }
            }
            gradeID = -1;
            // Same search over the grade list, with -1 meaning no grade of that name was read.
            for (int i = 0, loopTo1 = gradeInfos.Count() - 1; i <= loopTo1; i++)
            {
                if (Operators.CompareString(gradeInfos[i].Name, BarInfo.GrdID, false) == 0)
                {
                    gradeID = gradeInfos[i].Key;
                    break;
                }
            }
            // ====== LOAD 90 Main Bar Lengths into HookItem Structure
            ang = System.Convert.ToDouble(Math.PI / 2);
            // 90-degree hook: length = L1 + Radius + Diameter. With L1 100, radius 20 and diameter
            // 12 the length is 132. A zero L1 means no such hook and gives zeros.
            if (BarInfo.MainBending.L1 == 0)
            {
                Lgth = 0;
                L1 = 0;
            }
            else
            {
                Lgth = BarInfo.MainBending.L1 + BarInfo.MainBending.Radius + BarInfo.Diameter;
                L1 = Math.Round((double)BarInfo.MainBending.L1SchedValue);
            }

            // The same 90-degree formula applied to the alternate bending, producing lgth2 and J1.
            if (BarInfo.AltBending.L1 == 0)
            {
                lgth2 = 0;
                J1 = 0;
            }
            else
            {
                lgth2 = BarInfo.AltBending.L1 + BarInfo.AltBending.Radius + BarInfo.Diameter;
                J1 = Math.Round((double)BarInfo.AltBending.L1SchedValue);
            }

            // The 90 entry passes zeros in the four slots that the 180 and 135 calls fill with
            // A4/H3 and A2/H1. Math.Round rounds halves to the nearest even number by default, so
            // 122.5 becomes 122 and 123.5 becomes 124.
            BarSize.AddHookLength(coatID, BarSize.MatTypeID, 1, "90", System.Convert.ToInt32(Math.Round(Math.Round(Lgth))), System.Convert.ToInt32(Math.Round(Math.Round(lgth2))), 0, 0, 0, 0, System.Convert.ToInt32(Math.Round(Math.Round((L1)))), System.Convert.ToInt32(Math.Round(Math.Round((J1)))), System.Convert.ToInt32(Math.Round((BRad))), System.Convert.ToInt32(Math.Round((ARad))));
            // 3π/4 radians is 135 degrees; it is used as the arc angle in the 135 and S135 hooks.
            ang = (Math.PI * 3) / 4;
            if (BarInfo.MainBending.L2 == 0)
            {
                Lgth = 0;
                A2 = 0;
                L1 = 0;
            }
            else
            {
                // Arc length along the bend centreline is angle × (Radius + Diameter). With radius
                // 20, diameter 12 and L2 80: A1 = 2.356 × 32 ≈ 75.4, and Lgth = 80 + 75.4 − 32 ≈
                // 123.4, which rounds to 123.
                A1 = ang * (BarInfo.MainBending.Radius + BarInfo.Diameter);
                Lgth = BarInfo.MainBending.L2 + A1 - BarInfo.MainBending.Radius - BarInfo.Diameter;
                if (BarInfo.MainBending.L2HSchedValue == 0)
                {
                    // When no explicit H schedule value was read, the value is computed as
                    // L2·sin45 + Radius·(1 − sin45) + Diameter. With the numbers above: 56.57 +
                    // 5.86 + 12 ≈ 74.4, which rounds to 74.
                    A2 = BarInfo.MainBending.L2 * sin45 + (BarInfo.MainBending.Radius - BarInfo.MainBending.Radius * sin45) + BarInfo.Diameter;
                }
                else
                {
                    // A non-zero schedule value from the file takes precedence over the computed
                    // one, after rounding.
                    A2 = Math.Round((double)BarInfo.MainBending.L2HSchedValue);
                }

                L1 = Math.Round((double)BarInfo.MainBending.L2SchedValue);
            }

            // Alternate-bar counterpart of the 135-degree branch, producing lgth2, H1 and J1.
            if (BarInfo.AltBending.L2 == 0)
            {
                lgth2 = 0;
                H1 = 0;
                J1 = 0;
            }
            else
            {
                A1 = ang * (BarInfo.AltBending.Radius + BarInfo.Diameter);
                lgth2 = BarInfo.AltBending.L2 + A1 - BarInfo.AltBending.Radius - BarInfo.Diameter;
                if (BarInfo.AltBending.L2HSchedValue == 0)
                {
                    H1 = BarInfo.AltBending.L2 * sin45 + (BarInfo.AltBending.Radius - BarInfo.AltBending.Radius * sin45) + BarInfo.Diameter;
                }
                else
                {
                    H1 = Math.Round((double)BarInfo.AltBending.L2HSchedValue);
                }

                J1 = Math.Round((double)BarInfo.AltBending.L2SchedValue);
            }

            // The 135 entry fills the A2/H1 slots, and the schedule values L1/J1 now come from the
            // L2 attributes.
            BarSize.AddHookLength(coatID, BarSize.MatTypeID, 2, "135", System.Convert.ToInt32(Math.Round(Math.Round(Lgth))), System.Convert.ToInt32(Math.Round(Math.Round(lgth2))), 0, 0, System.Convert.ToInt32(Math.Round(Math.Round(A2))), System.Convert.ToInt32(Math.Round(Math.Round(H1))), System.Convert.ToInt32(Math.Round(Math.Round(L1))), System.Convert.ToInt32(Math.Round(Math.Round(J1))), System.Convert.ToInt32(Math.Round((BRad))), System.Convert.ToInt32(Math.Round((ARad))));
            ang = (Math.PI * 3) / 4;
            // Unlike the other hooks, a zero L4 leaves Lgth, A2 and L1 unchanged, so the values
            // computed for the 135 hook are passed again in the S135 entry.
            if (BarInfo.MainBending.L4 == 0)
            {
                // Do Nothing
            }
            else
            {
                // Same arc and leg formulas as the 135 hook, applied to L4 and its schedule
                // values.
                A1 = ang * (BarInfo.MainBending.Radius + BarInfo.Diameter);
                Lgth = BarInfo.MainBending.L4 + A1 - BarInfo.MainBending.Radius - BarInfo.Diameter;
                if (BarInfo.MainBending.L4HSchedValue == 0)
                {
                    A2 = BarInfo.MainBending.L4 * sin45 + (BarInfo.MainBending.Radius - BarInfo.MainBending.Radius * sin45) + BarInfo.Diameter;
                }
                else
                {
                    A2 = Math.Round((double)BarInfo.MainBending.L4HSchedValue);
                }

                L1 = Math.Round((double)BarInfo.MainBending.L4SchedValue);
            }

            // A zero alternate L4 likewise keeps lgth2, H1 and J1 from the 135 step.
            if (BarInfo.AltBending.L4 == 0)
            {
                // Do Nothing
            }
            else
            {
                A1 = ang * (BarInfo.AltBending.Radius + BarInfo.Diameter);
                lgth2 = BarInfo.AltBending.L4 + A1 - BarInfo.AltBending.Radius - BarInfo.Diameter;
                if (BarInfo.AltBending.L4HSchedValue == 0)
                {
                    H1 = BarInfo.AltBending.L4 * sin45 + (BarInfo.AltBending.Radius - BarInfo.AltBending.Radius * sin45) + BarInfo.Diameter;
                }
                else
                {
                    H1 = Math.Round((double)BarInfo.AltBending.L4HSchedValue);
                }

                J1 = Math.Round((double)BarInfo.AltBending.L4SchedValue);
            }

            // S135 is stored with hook index 4 but is added before the 180 entry, which has index
            // 3.
            BarSize.AddHookLength(coatID, BarSize.MatTypeID, 4, "S135", System.Convert.ToInt32(Math.Round(Math.Round(Lgth))), System.Convert.ToInt32(Math.Round(Math.Round(lgth2))), 0, 0, System.Convert.ToInt32(Math.Round(Math.Round(A2))), System.Convert.ToInt32(Math.Round(Math.Round(H1))), System.Convert.ToInt32(Math.Round(Math.Round(L1))), System.Convert.ToInt32(Math.Round(Math.Round(J1))), System.Convert.ToInt32(Math.Round((BRad))), System.Convert.ToInt32(Math.Round((ARad))));

            // π radians is 180 degrees, a full half-turn around the bend.
            ang = Math.PI;
            if (BarInfo.MainBending.L3 == 0)
            {
                Lgth = 0;
                A2 = 0;
                A4 = 0;
                L1 = 0;
            }
            else
            {
                A1 = ang * (BarInfo.MainBending.Radius + BarInfo.Diameter);
                // With radius 20, diameter 12 and L3 60: A1 = π × 32 ≈ 100.5, and Lgth = 60 +
                // 100.5 − 32 ≈ 128.5, which rounds to 129.
                Lgth = BarInfo.MainBending.L3 + A1 - BarInfo.MainBending.Radius - BarInfo.Diameter;
                if (BarInfo.MainBending.L3HSchedValue == 0)
                {
                    // The default H value is L3 + Radius + Diameter; with the numbers above it is
                    // 92.
                    A2 = BarInfo.MainBending.L3 + BarInfo.MainBending.Radius + BarInfo.Diameter;
                }
                else
                {
                    A2 = Math.Round((double)BarInfo.MainBending.L3HSchedValue);
                }

                if (BarInfo.MainBending.L3JSchedValue == 0)
                {
                    // The default J value is the outside width of the bend, 2·Radius + 2·Diameter;
                    // with radius 20 and diameter 12 it is 64.
                    A4 = BarInfo.MainBending.Radius * 2 + BarInfo.Diameter * 2;
                }
                else
                {
                    A4 = Math.Round((double)BarInfo.MainBending.L3JSchedValue);
                }

                L1 = Math.Round((double)BarInfo.MainBending.L3SchedValue);
            }

            // Alternate-bar counterpart of the 180-degree branch, producing lgth2, H1, H3 and J1.
            if (BarInfo.AltBending.L3 == 0)
            {
                lgth2 = 0;
                H1 = 0;
                H3 = 0;
                J1 = 0;
            }
            else
            {
                A1 = ang * (BarInfo.AltBending.Radius + BarInfo.Diameter);
                lgth2 = BarInfo.AltBending.L3 + A1 - BarInfo.AltBending.Radius - BarInfo.Diameter;
                if (BarInfo.AltBending.L3HSchedValue == 0)
                {
                    H1 = BarInfo.AltBending.L3 + BarInfo.AltBending.Radius + BarInfo.Diameter;
                }
                else
                {
                    H1 = Math.Round((double)BarInfo.AltBending.L3HSchedValue);
                }

                if (BarInfo.AltBending.L3JSchedValue == 0)
                {
                    H3 = BarInfo.AltBending.Radius * 2 + BarInfo.Diameter * 2;
                }
                else
                {
                    H3 = Math.Round((double)BarInfo.AltBending.L3JSchedValue);
                }

                J1 = Math.Round((double)BarInfo.AltBending.L3SchedValue);
            }

            // Only the 180 entry fills the A4/H3 slots, which the other three calls leave at zero.
            BarSize.AddHookLength(coatID, BarSize.MatTypeID, 3, "180", System.Convert.ToInt32(Math.Round(Math.Round(Lgth))), System.Convert.ToInt32(Math.Round(Math.Round(lgth2))), System.Convert.ToInt32(Math.Round(Math.Round((double)A4))), System.Convert.ToInt32(Math.Round(Math.Round(H3))), System.Convert.ToInt32(Math.Round(Math.Round(A2))), System.Convert.ToInt32(Math.Round(Math.Round(H1))), System.Convert.ToInt32(Math.Round(Math.Round(L1))), System.Convert.ToInt32(Math.Round(Math.Round(J1))), System.Convert.ToInt32(Math.Round((BRad))), System.Convert.ToInt32(Math.Round((ARad))));




        }

        /// <summary>
        /// Holds the attributes of the most recent rebarcode element; the three system fields hold
        /// single upper-case letters.
        /// </summary>
        private struct RebarCode
        {
            public string Name;
            public string BldgCodeID;
            public string SzStd;
            public string LgthStd;
            public string WgtStd;
            /// <summary>
            /// Resets every field to an empty string so that attributes missing from the next
            /// element do not keep values from an earlier one.
            /// </summary>
            public void init()
            {
                Name = string.Empty;
                BldgCodeID = string.Empty;
                SzStd = string.Empty;
                LgthStd = string.Empty;
                WgtStd = string.Empty;
            }
            /// <summary>
            /// Overwrites a field only when its attribute exists, so a missing attribute keeps the
            /// value set by init.
            /// </summary>
            public void read(ref XmlTextReader textReader)
            {
                if (textReader.GetAttribute("Name") != null)
                {
                    Name = textReader.GetAttribute("Name");
                }

                if (textReader.GetAttribute("SizeCode") != null)
                {
                    BldgCodeID = textReader.GetAttribute("SizeCode");
                }

                if (textReader.GetAttribute("SizeSystem") != null)
                {
                    // Only the first letter is kept. An LgthStd of "I" makes BendInfo.read and
                    // RebarInfo.read scale every length by 25.4.
                    SzStd = Strings.Left(textReader.GetAttribute("SizeSystem"), 1).ToUpper();
                }

                if (textReader.GetAttribute("UnitSystem") != null)
                {
                    LgthStd = Strings.Left(textReader.GetAttribute("UnitSystem"), 1).ToUpper();
                }

                if (textReader.GetAttribute("MassSystem") != null)
                {
                    WgtStd = Strings.Left(textReader.GetAttribute("MassSystem"), 1).ToUpper();
                }
            }
        }
        /// <summary>
        /// A grade read from a gradeinfo element. Key stays -1 after init and is set by the loader
        /// to a 1-based position when the element closes.
        /// </summary>
        private struct GradeInfo
        {
            public int Key;
            public string Name;
            public string Description;
            public string Strength;
            public void init()
            {
                Key = -1;
                Name = string.Empty;
                Description = string.Empty;
                Strength = string.Empty;
            }
            /// <summary>
            /// Fills only the attributes present; Key is not read from the XML.
            /// </summary>
            public void read(ref XmlTextReader textReader)
            {
                if (textReader.GetAttribute("Name") != null)
                {
                    Name = textReader.GetAttribute("Name");
                }

                if (textReader.GetAttribute("Description") != null)
                {
                    Description = textReader.GetAttribute("Description");
                }

                if (textReader.GetAttribute("Strength") != null)
                {
                    Strength = textReader.GetAttribute("Strength");
                }
            }
        }
        /// <summary>
        /// A coating read from a coatinginfo element. AddHookLgths matches its Name against a bar's
        /// Coating attribute to pick the key passed to AddHookLength.
        /// </summary>
        private struct CoatingInfo
        {
            public int Key;
            public string Name;
            public string Description;
            public void init()
            {
                Key = -1;
                Name = string.Empty;
                Description = string.Empty;
            }
            public void read(ref XmlTextReader textReader)
            {
                if (textReader.GetAttribute("Name") != null)
                {
                    Name = textReader.GetAttribute("Name");
                }

                if (textReader.GetAttribute("Description") != null)
                {
                    Description = textReader.GetAttribute("Description");
                }
            }
        }

        /// <summary>
        /// Bend radius and leg values for the four hook kinds, each with a schedule value and H and
        /// J variants. AddHookLgths treats a zero L value as "no hook of this kind" and a zero H or
        /// J value as "compute it".
        /// </summary>
        private struct BendInfo
        {
            public string Type;
            public double Radius;
            public double L1;
            public double L2;
            public double L3;
            public double L4;
            public double L1SchedValue;
            public double L2SchedValue;
            public double L3SchedValue;
            public double L4SchedValue;
            public double L1HSchedValue;
            public double L2HSchedValue;
            public double L3HSchedValue;
            public double L4HSchedValue;
            public double L1JSchedValue;
            public double L2JSchedValue;
            public double L3JSchedValue;
            public double L4JSchedValue;
            public void init()
            {
                Type = string.Empty;
                Radius = 0d;
                L1 = 0d;
                L2 = 0d;
                L3 = 0d;
                L4 = 0d;
                L1SchedValue = 0d;
                L2SchedValue = 0d;
                L3SchedValue = 0d;
                L4SchedValue = 0d;
                L1HSchedValue = 0d;
                L2HSchedValue = 0d;
                L3HSchedValue = 0d;
                L4HSchedValue = 0d;
                L1JSchedValue = 0d;
                L2JSchedValue = 0d;
                L3JSchedValue = 0d;
                L4JSchedValue = 0d;
            }
            /// <summary>
            /// When the rebarcode's LgthStd is "I", every numeric attribute is multiplied by 25.4
            /// (inches to millimetres); otherwise values are stored as written. Attributes that are
            /// missing keep their current values.
            /// </summary>
            public void read(ref XmlTextReader textReader, RebarCode sRebarCode)
            {
                double multFact = 1d;
                if (Operators.CompareString(sRebarCode.LgthStd, "I", false) == 0)
                {
                    multFact = 25.4d;
                }
                // MainBar or AlternateBar
                Type = textReader.GetAttribute("MainBar");
                // CompareString treats a null string as empty, so an absent MainBar attribute also
                // makes Type fall back to the AlternateBar attribute.
                if (Operators.CompareString(Type, string.Empty, false) == 0)
                {
                    Type = textReader.GetAttribute("AlternateBar");
                }
                // Radius
                if (textReader.GetAttribute("Radius") != null)
                {
                    Radius = Conversions.ToDouble(textReader.GetAttribute("Radius")) * multFact;
                }
                // L1
                if (textReader.GetAttribute("L1") != null)
                {
                    L1 = Conversions.ToDouble(textReader.GetAttribute("L1")) * multFact;
                }
                // L1SchedValue
                if (textReader.GetAttribute("L1SchedValue") != null)
                {
                    L1SchedValue = Conversions.ToDouble(textReader.GetAttribute("L1SchedValue")) * multFact;
                }
                // L1HSchedValue
                if (textReader.GetAttribute("L1HSchedValue") != null)
                {
                    L1HSchedValue = Conversions.ToDouble(textReader.GetAttribute("L1HSchedValue")) * multFact;
                }
                // L1JSchedValue
                if (textReader.GetAttribute("L1JSchedValue") != null)
                {
                    L1JSchedValue = Conversions.ToDouble(textReader.GetAttribute("L1JSchedValue")) * multFact;
                }
                // L2
                if (textReader.GetAttribute("L2") != null)
                {
                    L2 = Conversions.ToDouble(textReader.GetAttribute("L2")) * multFact;
                }
                // L2SchedValue
                if (textReader.GetAttribute("L2SchedValue") != null)
                {
                    L2SchedValue = Conversions.ToDouble(textReader.GetAttribute("L2SchedValue")) * multFact;
                }
                // L2HSchedValue
                if (textReader.GetAttribute("L2HSchedValue") != null)
                {
                    L2HSchedValue = Conversions.ToDouble(textReader.GetAttribute("L2HSchedValue")) * multFact;
                }
                // L2JSchedValue
                if (textReader.GetAttribute("L2JSchedValue") != null)
                {
                    L2JSchedValue = Conversions.ToDouble(textReader.GetAttribute("L2JSchedValue")) * multFact;
                }
                // L3
                if (textReader.GetAttribute("L3") != null)
                {
                    L3 = Conversions.ToDouble(textReader.GetAttribute("L3")) * multFact;
                }
                // L3SchedValue
                if (textReader.GetAttribute("L3SchedValue") != null)
                {
                    L3SchedValue = Conversions.ToDouble(textReader.GetAttribute("L3SchedValue")) * multFact;
                }
                // L3HSchedValue
                if (textReader.GetAttribute("L3HSchedValue") != null)
                {
                    L3HSchedValue = Conversions.ToDouble(textReader.GetAttribute("L3HSchedValue")) * multFact;
                }
                // L3JSchedValue
                if (textReader.GetAttribute("L3JSchedValue") != null)
                {
                    L3JSchedValue = Conversions.ToDouble(textReader.GetAttribute("L3JSchedValue")) * multFact;
                }
                // L4
                if (textReader.GetAttribute("L4") != null)
                {
                    L4 = Conversions.ToDouble(textReader.GetAttribute("L4"))* multFact;
                }
                // L4SchedValue
                if (textReader.GetAttribute("L4SchedValue") != null)
                {
                    L4SchedValue = Conversions.ToDouble(textReader.GetAttribute("L4SchedValue")) * multFact;
                }
                // L4HSchedValue
                if (textReader.GetAttribute("L4HSchedValue") != null)
                {
                    L4HSchedValue = Conversions.ToDouble(textReader.GetAttribute("L4HSchedValue")) * multFact;
                }
                // L4JSchedValue
                if (textReader.GetAttribute("L4JSchedValue") != null)
                {
                    L4JSchedValue = Conversions.ToDouble(textReader.GetAttribute("L4JSchedValue")) * multFact;
                }
            }
            /// <summary>
            /// Resets this instance and then copies every numeric field from Other. Type is not
            /// copied, so it stays empty after init.
            /// </summary>
            public void CopyFrom(ref BendInfo Other)
            {
                init();
                Radius = Other.Radius;
                L1 = Other.L1;
                L2 = Other.L2;
                L3 = Other.L3;
                L4 = Other.L4;
                L1SchedValue = Other.L1SchedValue;
                L2SchedValue = Other.L2SchedValue;
                L3SchedValue = Other.L3SchedValue;
                L4SchedValue = Other.L4SchedValue;
                L1HSchedValue = Other.L1HSchedValue;
                L2HSchedValue = Other.L2HSchedValue;
                L3HSchedValue = Other.L3HSchedValue;
                L4HSchedValue = Other.L4HSchedValue;
                L1JSchedValue = Other.L1JSchedValue;
                L2JSchedValue = Other.L2JSchedValue;
                L3JSchedValue = Other.L3JSchedValue;
                L4JSchedValue = Other.L4JSchedValue;
            }
        }
        /// <summary>
        /// One bar as read from a rebarinfo or altinfo element, with separate main and alternate
        /// bend data that AddHookLgths consumes.
        /// </summary>
        private struct RebarInfo
        {
            public int Key;
            public string Name;
            public string AltName;
            public double Diameter;
            public string GrdID;
            public string CtgID;
            public string SurfaceType;
            public BendInfo MainBending;
            public BendInfo AltBending;
            public void init()
            {
                Key = -1;
                Name = string.Empty;
                AltName = string.Empty;
                Diameter = 0d;
                GrdID = string.Empty;
                CtgID = string.Empty;
                SurfaceType = string.Empty;
                MainBending.init();
                AltBending.init();
            }
            /// <summary>
            /// Designation sets both Name and AltName. The bending fields are not touched here, so
            /// after CopyFrom an altinfo element overrides only the attributes it contains and
            /// keeps the copied bends.
            /// </summary>
            public void read(ref XmlTextReader textReader, RebarCode sRebarCode)
            {
                if (textReader.GetAttribute("Designation") != null)
                {
                    Name = textReader.GetAttribute("Designation");
                    AltName = Name;
                }
                if (textReader.GetAttribute("Grade") != null)
                {
                    GrdID = textReader.GetAttribute("Grade");
                }
                if (textReader.GetAttribute("Coating") != null)
                {
                    CtgID = textReader.GetAttribute("Coating");
                }
                if (textReader.GetAttribute("SurfaceType") != null)
                {
                    // SurfaceType is reduced to its first character in upper case.
                    SurfaceType = Strings.Left(textReader.GetAttribute("SurfaceType").ToUpper(), 1);
                }
                if (textReader.GetAttribute("Size") != null)
                {
                    // Size is taken as the bar diameter and, like the bend lengths, is scaled by
                    // 25.4 when the length system is "I".
                    Diameter = Conversions.ToDouble(textReader.GetAttribute("Size"));
                    if (Operators.CompareString(sRebarCode.LgthStd, "I", false) == 0)
                    {
                        Diameter = Diameter * 25.4d;
                    }
                }
            }
            /// <summary>
            /// Copies every field except Key, which init leaves at -1.
            /// </summary>
            public void CopyFrom(ref RebarInfo Other)
            {
                init();
                Name = Other.Name;
                AltName = Other.AltName;
                GrdID = Other.GrdID;
                CtgID = Other.CtgID;
                SurfaceType = Other.SurfaceType;
                Diameter = Other.Diameter;
                MainBending.CopyFrom(ref Other.MainBending);
                AltBending.CopyFrom(ref Other.AltBending);
            }
        }

        /// <summary>
        /// A streaming state machine over every node, not just start elements. Grade and coating
        /// entries are appended when their element ends. Each rebarinfo creates a BarSize, collects
        /// nested bendinfo data, and on closing gets hook lengths and is added to the result. An
        /// altinfo element switches bendinfo routing to a copy of the current bar and adds a second
        /// set of hook entries when it closes. Grade and coating lists must precede the bars that
        /// refer to them, or the lookups return -1.
        /// </summary>
        public void LoadPCRebarInfoFromXML2(string XMLFileName, ref BarSizeCollection BarSizeData)
        {
            // Load from the XML File
            var textReader = new XmlTextReader(XMLFileName);
            textReader.XmlResolver = null;
            int barCbr = 0;
            string fieldName;
            int gradeCbr, coatingCbr;
            BarSize tmpBarSize;
            bool AltBendInfo;

            var rebarCode = new RebarCode();
            var grdInfo = new GradeInfo();
            var ctgInfo = new CoatingInfo();
            var rbrInfo = new RebarInfo();
            var altRbrInfo = new RebarInfo();

            GradeInfo[] gradeInfos = new GradeInfo[0];
            CoatingInfo[] coatingInfos = new CoatingInfo[0];

            barCbr = 0;
            gradeCbr = 0;
            coatingCbr = 0;
            fieldName = string.Empty;
            AltBendInfo = false;
            tmpBarSize = null;
            BarSizeData = new BarSizeCollection();

            // The reader is new here, so resetting its state has no effect on what is read.
            textReader.ResetState();
            while (textReader.Read() == true)
            {
                // Text and whitespace nodes have an empty Name, so they fall through the switch
                // without effect.
                fieldName = Conversions.ToString(textReader.Name.ToLower());
                switch (fieldName)
                {
                    case "rebarcode":
                        // ========== READ OVERALL BESTFIT SIZING PARAMETERS  ==================
                        rebarCode.init();
                        rebarCode.read(ref textReader);
                        break;

                    case "gradeinfo":
                        // ========== READ ALL REBAR GRADE INFORMATION ======================
                        if (textReader.NodeType == XmlNodeType.Element)
                        {
                            grdInfo.init();
                            grdInfo.read(ref textReader);
                        }
                        // An entry is appended on a self-closing element or on its end tag, using
                        // the attributes read at the start tag. The counter makes keys 1-based in
                        // document order; the third grade read gets Key 3.
                        if (textReader.IsEmptyElement || textReader.NodeType == XmlNodeType.EndElement)
                        {
                            // The array grows by one slot for each entry.
                            Array.Resize(ref gradeInfos, gradeInfos.Count() + 1);
                            gradeCbr += 1;
                            grdInfo.Key = gradeCbr;
                            gradeInfos[gradeInfos.Count() - 1] = grdInfo;
                        }

                        break;

                    case "coatinginfo":
                        // ========== READ ALL REBAR COATING INFORMATION ======================
                        if (textReader.NodeType == XmlNodeType.Element)
                        {
                            ctgInfo.init();
                            ctgInfo.read(ref textReader);
                        }
                        if (textReader.IsEmptyElement || textReader.NodeType == XmlNodeType.EndElement)
                        {
                            Array.Resize(ref coatingInfos, coatingInfos.Count() + 1);
                            coatingCbr += 1;
                            ctgInfo.Key = coatingCbr;
                            coatingInfos[coatingInfos.Count() - 1] = ctgInfo;
                        }

                        break;

                    case "rebarinfo":
                        // ========== READ ALL REBAR Information ======================
                        if (textReader.NodeType == XmlNodeType.Element)
                        {
                            // Resetting the record for each bar keeps bend values from the
                            // previous bar from carrying over.
                            rbrInfo.init();
                            rbrInfo.read(ref textReader, rebarCode);
                            barCbr += 1;
                            tmpBarSize = new BarSize();
                            tmpBarSize.ParseRebarInfoFromXMLReader(ref textReader, rebarCode.SzStd, rebarCode.LgthStd, rebarCode.WgtStd, barCbr);
                            // Bend elements that follow go to this bar's own record until an
                            // altinfo element opens.
                            AltBendInfo = false;
                        }
                        // Hook lengths are computed only when the bar closes, after all nested
                        // bendinfo elements have been read. A self-closing rebarinfo has no bends,
                        // so every L value is zero and each hook entry gets zero lengths.
                        if (textReader.IsEmptyElement || textReader.NodeType == XmlNodeType.EndElement)
                        {
                            // Add Hook Information
                            AddHookLgths(ref tmpBarSize, ref rbrInfo, ref coatingInfos, ref gradeInfos);
                            BarSizeData.Add(tmpBarSize);
                        }
                        break;

                    // The MainBar attribute routes the data to MainBending, otherwise AlternateBar
                    // routes it to AltBending. AltBendInfo chooses between the current bar and its
                    // alternate copy. An element with neither attribute is ignored.
                    case "bendinfo":
                        // ========== READ ALL HOOKS ======================
                        if (textReader.NodeType == XmlNodeType.Element)
                        {
                            // Main Bar Hooking Information
                            if (textReader.GetAttribute("MainBar") != null)
                            {
                                if (AltBendInfo == true)
                                {
                                    altRbrInfo.MainBending.read(ref textReader, rebarCode);
                                }
                                else
                                {
                                    rbrInfo.MainBending.read(ref textReader, rebarCode);
                                }
                            }
                            else if (textReader.GetAttribute("AlternateBar") != null)
                            { 
                                // Alternate Bar Hooking Information
                                if (AltBendInfo == true)
                                {
                                    altRbrInfo.AltBending.read(ref textReader, rebarCode);
                                }
                                else
                                {
                                    rbrInfo.AltBending.read(ref textReader, rebarCode);
                                }
                            }
                        }
                        break;

                    case "altinfo":
                        // ========== READ ALTERNATE REBAR INFORMATION ==================
                        if (textReader.NodeType == XmlNodeType.Element)
                        {
                            // The alternate record starts as a full copy of the current bar,
                            // including any bends read so far, and is then overridden.
                            altRbrInfo.CopyFrom(ref rbrInfo);
                            // === OVERIDE Bar Designation if it exist ==========
                            altRbrInfo.read(ref textReader, rebarCode);
                            AltBendInfo = true;
                        }
                        // Adds a second set of four hook entries to the BarSize currently in
                        // tmpBarSize, computed from the alternate record, and then routes later
                        // bendinfo elements back to the main record.
                        if (textReader.IsEmptyElement || textReader.NodeType == XmlNodeType.EndElement)
                        {
                            // Add Hook Information
                            AddHookLgths(ref tmpBarSize, ref altRbrInfo, ref coatingInfos, ref gradeInfos);
                            AltBendInfo = false;
                        }
                        break;
                }
            }
            // Closes the file once the reader reaches the end of the document.
            textReader.Close();
        }
        #endregion

        #region OBJECT PUBLIC PROCEDURES
        /// <summary>
        /// Always reads the file as encrypted. If shape rows exist, a null InColl receives a new
        /// collection and an existing one has the rows copied in through Copy. With no rows, InColl
        /// is left as passed. The dataset is released before returning.
        /// </summary>
        public void LoadCollectionFromXML(string XMLFileName, ref ShapeDataNameCollection InColl) // This function Loads from the XML File
        {
            CreateXMLObjects();
            LoadAllFromXML2(XMLFileName, true);
            if (m_ShapeDataSet.tasShapeName.Count > 0)
            {
                if (InColl == null)
                {
                    InColl = new ShapeDataNameCollection(m_ShapeDataSet.tasShapeName);
                }
                else
                {
                    InColl.Copy(m_ShapeDataSet.tasShapeName);
                }
            }
            DisposeObjects();
        }
        /// <summary>
        /// Same as LoadCollectionFromXML, except that the caller states whether the file is
        /// encrypted.
        /// </summary>
        public void LoadCollectionFromXML2(string XMLFileName, ref ShapeDataNameCollection InColl, bool IsEncrypted) // This function Loads from the XML File
        {
            CreateXMLObjects();
            LoadAllFromXML2(XMLFileName, IsEncrypted);
            if (m_ShapeDataSet.tasShapeName.Count > 0)
            {
                if (InColl == null)
                {
                    InColl = new ShapeDataNameCollection(m_ShapeDataSet.tasShapeName);
                }
                else
                {
                    InColl.Copy(m_ShapeDataSet.tasShapeName);
                }
            }
            DisposeObjects();
        }
        /// <summary>
        /// Loads every shape and its child tables. Unlike the XML loaders, an existing InColl is
        /// replaced rather than copied into. When no name rows come back, InColl is returned
        /// unchanged.
        /// </summary>
        public void LoadCollectionFromDB(string ConnectionString, ref ShapeDataNameCollection InColl) // This funct sets new loads the collection from the database
        {
            // This Procedure loads the datasets from the Database into the collection class

            // Create new database objects
            CreateDBObjects(ConnectionString);

            // Load all data from the database
            LoadAllFromDB();

            // Create new collection class
            if (m_ShapeDataSet.tasShapeName.Count > 0)
            {
                InColl = new ShapeDataNameCollection(m_ShapeDataSet.tasShapeName);
            }

            // Dispose of the database objects
            DisposeObjects();
        }

        /// <summary>
        /// The database load itself is unfiltered; BldgCodeKey, CompanyID and JobKey are only
        /// handed to the collection constructor.
        /// </summary>
        public void LoadCollectionFromDB(string ConnectionString, int BldgCodeKey, string CompanyID, int JobKey, ref ShapeDataNameCollection InColl) // This funct sets new loads the collection from the database
        {
            // This Procedure loads the datasets from the Database into the collection class

            // Create new database objects
            CreateDBObjects(ConnectionString);

            // Load all data from the database
            LoadAllFromDB();

            // Create new collection class
            if (m_ShapeDataSet.tasShapeName.Count > 0)
            {
                InColl = new ShapeDataNameCollection(m_ShapeDataSet.tasShapeName, BldgCodeKey, CompanyID, JobKey);
            }

            // Dispose of the database objects
            DisposeObjects();
        }

        /// <summary>
        /// Loads one shape by key. If no row matches, InObj is left as passed. Unlike the
        /// collection loaders, this method does not call DisposeObjects, so the dataset and
        /// adapters stay referenced until Dispose or a later method releases them.
        /// </summary>
        public void LoadSingleShapeFromDB(string ConnectionString, int ShpNameKey, ref ShapeDataName InObj)
        {
            // This Procedure loads the datasets from the Database into the collection class

            // Create new database objects
            CreateDBObjects(ConnectionString);

            // Load the shape with the specified key from the database
            LoadByShpNameKeyFromDB(ShpNameKey);

            // Return first object in load dataset
            if (m_ShapeDataSet.tasShapeName.Count > 0)
            {
                // Only the first name row is wrapped; the key filter is expected to return at most
                // one.
                InObj = new ShapeDataName(m_ShapeDataSet.tasShapeName[0]);
            }
        }

        /// <summary>
        /// Returns null when the decrypted file contains no shape rows, because
        /// LoadCollectionFromXML then never assigns the collection.
        /// </summary>
        public ShapeDataNameCollection GetCollectionFromXML(string XMLFileName) // This function returns loads the collection from the XML and returns it
        {
            // This Procedure loads the datasets from the XML File into the collection class
            ShapeDataNameCollection Ret_Coll = null;

            // Load from the XML File
            LoadCollectionFromXML(XMLFileName, ref Ret_Coll);

            // Return the loaded collection
            return Ret_Coll;
        }
        /// <summary>
        /// Returns null when the database has no shape name rows.
        /// </summary>
        public ShapeDataNameCollection GetCollectionFromDB(string ConnectionString) // This function returns loads the collection from the Database and returns it
        {
            // This Procedure loads the datasets from the Database into the collection class
            ShapeDataNameCollection Ret_Coll = null;

            // Load from the Database
            LoadCollectionFromDB(ConnectionString, ref Ret_Coll);

            // Return the loaded collection
            return Ret_Coll;
        }
        /// <summary>
        /// Writes InColl's data as dataset XML, encrypts the whole text with the same Rijndael
        /// provider and key that LoadAllFromXML2 uses, and writes it as Base64. InColl must not be
        /// null, because Save is called on it directly.
        /// </summary>
        public void SaveCollectionToXML(string XMLFileName, ref ShapeDataNameCollection InColl) // This procedure saves the Collection objects to the encrypted XML File
        {
            Data encrptData;
            Data decryptData;
            StreamWriter OutStreams = new StreamWriter(XMLFileName);
            StringWriter strwriter = new StringWriter();
            Symmetric encSymRjndl = new Symmetric(Symmetric.Provider.Rijndael, true);
            // This Data object holds the key; it is passed as the second argument to Encrypt, just
            // as the key object is passed second to Decrypt on the load side.
            decryptData = new Data(m_encKey);

            // Create the dataset to hold the data
            CreateXMLObjects();

            // Pass loaded data collection to the dataset
            InColl.Save(m_ShapeDataSet);

            // Write Data to XML
            m_ShapeDataSet.WriteXml(strwriter);
            // StringWriter keeps its text after Close, so ToString below still returns the full
            // XML.
            strwriter.Close();

            string fileContents = strwriter.ToString();
            encrptData = encSymRjndl.Encrypt(new Data(fileContents), decryptData);

            // The Base64 text is written as a single line, which LoadAllFromXML2 reads back when
            // IsEncrypted is true.
            OutStreams.WriteLine(encrptData.Base64);
            OutStreams.Close();
        }
        /// <summary>
        /// Same steps as SaveCollectionToXML. EncryptData false writes the plain XML text, which
        /// LoadCollectionFromXML2 can read only with IsEncrypted false.
        /// </summary>
        public void SaveCollectionToXML2(string XMLFileName, ref ShapeDataNameCollection InColl, bool EncryptData) // This procedure saves the Collection objects to the XML File, encrypted if requested
        {
            Data encrptData;
            Data decryptData;
            StreamWriter OutStreams = new StreamWriter(XMLFileName);
            StringWriter strwriter = new StringWriter();
            Symmetric encSymRjndl = new Symmetric(Symmetric.Provider.Rijndael, true);
            decryptData = new Data(m_encKey);

            // Create the dataset to hold the data
            CreateXMLObjects();

            // Pass loaded data collection to the dataset
            InColl.Save(m_ShapeDataSet);

            // Write Data to XML
            m_ShapeDataSet.WriteXml(strwriter);
            strwriter.Close();

            // The choice here has to be passed again as IsEncrypted when the file is loaded,
            // because the file carries no marker of which form it holds.
            if (EncryptData == true)
            {
                string fileContents = strwriter.ToString();
                encrptData = encSymRjndl.Encrypt(new Data(fileContents), decryptData);
                OutStreams.WriteLine(encrptData.Base64);
            }
            else
            {
                OutStreams.WriteLine(strwriter.ToString());
            }
            OutStreams.Close();
        }

        #endregion
        #endregion

        /// <summary>
        /// The COM-visible interface that the class implements. Late-bound COM callers address
        /// members by these DispId values, so renumbering or reusing them changes which method
        /// those callers reach.
        /// </summary>
        [Guid("3DE97B1E-AFAB-489c-BAD7-3222FA82DC4E")]
        [ComVisible(true)]
        public interface _ShapeDataLoader
        {
            [DispId(1)]
            void Dispose();
            [DispId(2)]
            void LoadPCRebarInfoFromXML(string XMLFileName, ref BarSizeCollection BarSizeData);
            [DispId(3)]
            void LoadPCRebarInfoFromXML2(string XMLFileName, ref BarSizeCollection BarSizeData);
            [DispId(4)]
            void LoadCollectionFromXML(string XMLFileName, ref ShapeDataNameCollection InColl);
            [DispId(5)]
            void LoadCollectionFromXML2(string XMLFileName, ref ShapeDataNameCollection InColl, bool IsEncrypted);
            [DispId(6)]
            void LoadCollectionFromDB(string ConnectionString, ref ShapeDataNameCollection InColl);
            /// <summary>
            /// The second LoadCollectionFromDB overload has its own DispId, 7, because COM does not
            /// distinguish the two overloads by their parameters.
            /// </summary>
            [DispId(7)]
            void LoadCollectionFromDB(string ConnectionString, int BldgCodeKey, string CompanyID, int JobKey, ref ShapeDataNameCollection InColl);
            [DispId(8)]
            void LoadSingleShapeFromDB(string ConnectionString, int ShpNameKey, ref ShapeDataName InObj);
            [DispId(9)]
            ShapeDataNameCollection GetCollectionFromXML(string XMLFileName);
            [DispId(10)]
            ShapeDataNameCollection GetCollectionFromDB(string ConnectionString);
            [DispId(11)]
            void SaveCollectionToXML(string XMLFileName, ref ShapeDataNameCollection InColl);
            [DispId(12)]
            void SaveCollectionToXML2(string XMLFileName, ref ShapeDataNameCollection InColl, bool EncryptData);
        }
    }
}
