/*
 * Holds one RDX data set and moves it to and from XML. The data is made of header strings, an
 * EnvData object behind twelve environment list properties, a list of bar lists and a block of
 * non-standard elements. Data comes in through AddObject, which routes each object by its runtime
 * type, or through ImportRDX, which reads the known sections of an XDocument. Data goes out
 * through GetXML and ExportRDX, which write the header and then one element per non-empty section,
 * encrypted unless IsOpen is set. Every object can also be reached through one flat index that
 * walks the lists in a fixed order, placing codes first and bar lists last. ObjectAtIndex,
 * RDXFileValidation and ObjectSub all rely on that order.
 */
#region Imports

#endregion

using System;
using System.Data;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Encryption = welvaLix.PC.Framework.Encryption;

namespace welvaLix.Common.RDX
{
	#region RDXFile

	[Serializable]
	[
	ComClass(RDXFile.ClassId, RDXFile.InterfaceId, RDXFile.EventsId),
	Guid(RDXFile.ClassId),
	ClassInterface(ClassInterfaceType.None)]
	public partial class RDXFile : RDXFile._RDXFile, welvaLix.Common.RDX.Interfaces.iNonStandardData
	{
		#region COM GUIDs

		/// <summary>
		/// COM identity of the class, of its _RDXFile interface and of its events, used by the
		/// ComClass and Guid attributes; changing a value changes the identity that registered COM
		/// clients bind to.
		/// </summary>
		public const string ClassId = ("92EE7ABE-7320-4e91-9BD0-6FD738351B61");
		public const string InterfaceId = ("331AF4D9-7050-4e10-A2A0-4F71E8D6D580");
		public const string EventsId = ("2A1BA4BA-DA2C-411f-B5C5-7C07B18A2BB5");

		#endregion

		#region Enumerators

		/// <summary>
		/// Result of ExportRDX. MissingHeaderData and NothingToWrite are decided before any XML is
		/// built; FileWriteError covers any exception raised while encrypting or writing.
		/// </summary>
		public enum ExportErrorCodes
		{
			ExportSuccess = 0,
			FileWriteError = 1,
			MissingHeaderData = 2,
			NothingToWrite = 3
		}

		/// <summary>
		/// Import outcome codes; negative values mean failure and zero means success.
		/// </summary>
		public enum ImportErrorCodes
		{
			InvalidFile = -2,
			FileReadError = -1,
			ImportSuccess = 0,
		}

		public enum ValidationErrorCodes
		{
			NoErrors = 0,
		}
		#endregion

		#region Structures
		#endregion

		#region Member Variables

		/// <summary>
		/// Header strings that GetXML writes as children of the RDX root and ImportRDX reads back;
		/// ExportRDX refuses to write while any of the first four is empty.
		/// </summary>
		private string m_Product;
		private string m_ProductVer;
		private string m_CreatedBy;
		private string m_ExportedFrom;
		private string m_ServerName;
		private string m_Database;
		/// <summary>
		/// Length and weight unit codes. They are handed to the export and load of end preps and
		/// lap tables (length), spacers and items (weight), and bar lists (both), so they must hold
		/// the right value before those sections are exported or loaded.
		/// </summary>
		private string m_LgthUOM;
		private string m_WgtUOM;
		/// <summary>
		/// Environment data behind every environment list property; replacing it through
		/// EnvironmentData swaps all twelve lists at once. Clear gives it a new instance.
		/// </summary>
		private EnvData _EnvData;
		/// <summary>
		/// Extra elements, written last in GetXML. Clear leaves this field alone, so only the
		/// constructors create it.
		/// </summary>
		private NonStandardData m_NonStandardData;
		/// <summary>
		/// Bar lists. Each one carries its own EnvData, marks and takeoff details, which the
		/// code-list and substitution methods also scan. Bar lists always come last in the flat
		/// index.
		/// </summary>
		private List<BarList> m_BarLists;

		/// <summary>
		/// Key text given to Encryption.Data by both EncryptRDX and DecryptRDX; a file decrypts
		/// only with the same key text it was encrypted with.
		/// </summary>
		public const string c_EncryptKey = ("YOUR_ENCRYPTION_KEY");

		#endregion

		#region Object
	
		/// <summary>
		/// Clear sets both unit codes to the empty string, so the "M" defaults must be assigned
		/// after the Clear call or they would be wiped.
		/// </summary>
		public RDXFile()
		{
			// Clear replaces this list with another empty one. The non-standard data on the next
			// line is created only here, because Clear never touches it.
			m_BarLists = new List<BarList>();
			m_NonStandardData = new NonStandardData();
			Clear();

			m_LgthUOM = "M";
			m_WgtUOM = "M";
		}

		/// <summary>
		/// Same as the default constructor, but keeps the four header values, which are assigned
		/// after Clear for the same reason as the units.
		/// </summary>
		public RDXFile(string Product, string ProductVer, string CreatedBy, string ExportedFrom)
		{
			m_BarLists = new List<BarList>();
			m_NonStandardData = new NonStandardData();
			Clear();

			m_Product = Product;
			m_ProductVer = ProductVer;
			m_CreatedBy = CreatedBy;
			m_ExportedFrom = ExportedFrom;

			m_LgthUOM = "M";
			m_WgtUOM = "M";
		}

		/// <summary>
		/// The units are taken exactly as given, with no "M" fallback; ExportRDX does not check
		/// them, so empty units are written out as empty elements.
		/// </summary>
		public RDXFile(string Product, string ProductVer, string CreatedBy, string ExportedFrom, string LgthUOM, string WgtUOM)
		{
			m_BarLists = new List<BarList>();
			m_NonStandardData = new NonStandardData();
			Clear();

			m_Product = Product;
			m_ProductVer = ProductVer;
			m_CreatedBy = CreatedBy;
			m_ExportedFrom = ExportedFrom;

			m_LgthUOM = LgthUOM;
			m_WgtUOM = WgtUOM;
		}
		#endregion

		#region Properties//================================================================

			#region Normal
				/// <summary>
				/// Setting the unit changes only what later exports and bar list loads receive;
				/// objects already loaded are not converted here.
				/// </summary>
				public string LgthUOM
				{
					get
					{
						return m_LgthUOM;
					}
					set
					{
						m_LgthUOM = value;
					}
				}

				public string WgtUOM
				{
					get
					{
						return m_WgtUOM;
					}
					set
					{
						m_WgtUOM = value;
					}
				}

				public string ServerName
				{
					get
					{
						return m_ServerName;
					}
					set
					{
						m_ServerName = value;
					}
				}

				public string Database
				{
					get
					{
						return m_Database;
					}
					set
					{
						m_Database = value;
					}
				}
			
				/// <summary>
				/// Replacing this replaces the object that every list property, Count and
				/// SelectedCount read through.
				/// </summary>
				public EnvData EnvironmentData
				{
					get
					{
						return _EnvData;
					}
					set
					{
						_EnvData = value;
					}
				}

				/// <summary>
				/// Each list property reads and writes the matching list on _EnvData, so a new list
				/// assigned here is what GetXML, the flat index and validation see from then on.
				/// </summary>
				public List<RDX.PlacingCode> PlacingCodes
				{
					get
					{
						return _EnvData.PlacingCodes;
					}
					set
					{
						_EnvData.PlacingCodes = value;
					}
				}

				public List<RDX.EndPrep> EndPreps
				{
					get
					{
						return _EnvData.EndPreps;
					}
					set
					{
						_EnvData.EndPreps = value;
					}
				}

				public List<RDX.Coating> Coatings
				{
					get
					{
						return _EnvData.Coatings;
					}
					set
					{
						_EnvData.Coatings = value;
					}
				}

				public List<RDX.Grade> Grades
				{
					get
					{
						return _EnvData.Grades;
					}
					set
					{
						_EnvData.Grades = value;
					}
				}

				public List<RDX.Spacer> Spacers
				{
					get
					{
						return _EnvData.Spacers;
					}
					set
					{
						_EnvData.Spacers = value;
					}
				}

				public List<RDX.ExcuseCode> ExcuseCodes
				{
					get
					{
						return _EnvData.ExcuseCodes;
					}
					set
					{
						_EnvData.ExcuseCodes = value;
					}
				}

				public List<RDX.AccountingCode> AccountingCodes
				{
					get
					{
						return _EnvData.AccountingCodes;
					}
					set
					{
						_EnvData.AccountingCodes = value;
					}
				}

				public List<RDX.LapTbl> LapTables
				{
					get
					{
						return _EnvData.LapTables;
					}
					set
					{
						_EnvData.LapTables = value;
					}
				}

				public List<RDX.UnitMeasure> UnitsOfMeasure
				{
					get
					{
						return _EnvData.UnitsOfMeasure;
					}
					set
					{
						_EnvData.UnitsOfMeasure = value;
					}
				}

				public List<RDX.ItemClass> ItemClasses
				{
					get
					{
						return _EnvData.ItemClasses;
					}
					set
					{
						_EnvData.ItemClasses = value;
					}
				}

				public List<RDX.Item> Items
				{
					get
					{
						return _EnvData.Items;
					}
					set
					{
						_EnvData.Items = value;
					}
				}

				public List<RDX.ShpName> Shapes
				{
					get
					{
						return _EnvData.Shapes;
					}
					set
					{
						_EnvData.Shapes = value;
					}
				}

				/// <summary>
				/// Assigning a new list here changes what AddObject, RemoveRDXFile and the flat
				/// index work on.
				/// </summary>
				public List<BarList> BarLists
				{
					get
					{
						return m_BarLists;
					}
					set
					{
						m_BarLists = value;
					}
				}
			#endregion

			#region Default
				/// <summary>
				/// Indexer-style accessor, marked SpecialName so COM and VB callers see it as an
				/// Item property; it uses the same flat index as ObjectAtIndex.
				/// </summary>
				[System.Runtime.CompilerServices.SpecialName]
				public RDX.Interfaces.iaSaImportObj get_Item(long Index)
				{
					return ObjectAtIndex(Index);
				}

				/// <summary>
				/// Setter half of the Item accessor; it forwards to the ObjectAtIndex overload that
				/// replaces an object in place.
				/// </summary>
				[System.Runtime.CompilerServices.SpecialName]
				public void set_Item(long Index, RDX.Interfaces.iaSaImportObj value)
				{
					ObjectAtIndex(Index, value);
				}
			#endregion

			#region NonStandardElements

				/// <summary>
				/// Accessor pair for the non-standard elements; assigning a new instance changes
				/// what GetXML appends at the end of the document.
				/// </summary>
				[System.Runtime.CompilerServices.SpecialName]
				public RDX.NonStandardData get_NonStandardElements()
				{
					return m_NonStandardData;
				}

				[System.Runtime.CompilerServices.SpecialName]
				public void set_NonStandardElements(RDX.NonStandardData value)
				{
					m_NonStandardData = value;
				}


			#endregion
		#endregion

		#region Properties.ReadOnly//------------------------------------------------------

			/// <summary>
			/// Number of addressable objects, found by adding the environment data's own count to
			/// the number of bar lists.
			/// </summary>
			public int Count
			{
				get
				{
					return _EnvData.Count + m_BarLists.Count;
				}
			}

			/// <summary>
			/// Adds the environment data's selected count to the number of bar lists whose Import
			/// flag is true.
			/// </summary>
			public int SelectedCount
			{
				get
				{
					return _EnvData.SelectedCount + m_BarLists.Where(B => B.Import == true).Count();
				}
			}

			/// <summary>
			/// Keeps the largest ValidationResults value found across every validation detail of
			/// every list and returns Failed at once when that largest value reaches Failed. An
			/// empty file, or a file whose objects carry no details, reports NotValidated, the
			/// starting value.
			/// </summary>
			public Common.ValidationResults ValiationStatus
			{
				get
				{
					Common.ValidationResults Validation;
					Validation = Common.ValidationResults.NotValidated;


					if (Count == 0) return Common.ValidationResults.NotValidated;

					foreach (ValidationDetl detl in get_ValidationDetls())
					{
						if (detl.Validation > Validation)
							Validation = detl.Validation;

						if (Validation == Common.ValidationResults.Failed)
							return Common.ValidationResults.Failed;
					}

					return Validation;
				}
			}

			/// <summary>
			/// Hands the list that matches the import type to GetValidationStatus. An ImportType
			/// with no case here leaves result at default(ValidationResults), the enum's zero
			/// value.
			/// </summary>
			[System.Runtime.CompilerServices.SpecialName]
			public Common.ValidationResults get_ValidationStatus(Common.ImportTypes ImportType)
			{
				Common.ValidationResults result = default(Common.ValidationResults);
				switch (ImportType)
				{
					case Common.ImportTypes.PlacingCode:
						result= GetValidationStatus(_EnvData.PlacingCodes);
						break;
					case Common.ImportTypes.EndPrep:
						result = GetValidationStatus(_EnvData.EndPreps);
						break;
					case Common.ImportTypes.Coating:
						result = GetValidationStatus(_EnvData.Coatings);
						break;
					case Common.ImportTypes.Grade:
						result = GetValidationStatus(_EnvData.Grades);
						break;
					case Common.ImportTypes.Spacer:
						result = GetValidationStatus(_EnvData.Spacers);
						break;
					case Common.ImportTypes.ExcuseCode:
						result = GetValidationStatus(_EnvData.ExcuseCodes);
						break;
					case Common.ImportTypes.AccountingCode:
						result = GetValidationStatus(_EnvData.AccountingCodes);
						break;
					case Common.ImportTypes.LapTable:
						result = GetValidationStatus(_EnvData.LapTables);
						break;
					case Common.ImportTypes.UnitMeasure:
						result = GetValidationStatus(_EnvData.UnitsOfMeasure);
						break;
					case Common.ImportTypes.ItemClass:
						result = GetValidationStatus(_EnvData.ItemClasses);
						break;
					case Common.ImportTypes.Item:
						result = GetValidationStatus(_EnvData.Items);
						break;
					case Common.ImportTypes.Shape:
						result = GetValidationStatus(_EnvData.Shapes);
						break;
					case Common.ImportTypes.BarList:
						result = GetValidationStatus(m_BarLists);
						break;
				}
				return result;
			}

			/// <summary>
			/// AllData is always true and &gt; binds tighter than ==, so each test reduces to Count
			/// &gt; 0 and empty lists are skipped. Details are gathered in flat-index order.
			/// </summary>
			[System.Runtime.CompilerServices.SpecialName]
			public List<ValidationDetl> get_ValidationDetls()
			{
				var Detls = new List<ValidationDetl>();

				var AllData = true;
				if (AllData == _EnvData.PlacingCodes.Count > 0)
					Detls.AddRange(GetDetls(_EnvData.PlacingCodes));
				if (AllData == _EnvData.EndPreps.Count > 0)
					Detls.AddRange(GetDetls(_EnvData.EndPreps));
				if (AllData == _EnvData.Coatings.Count > 0)
					Detls.AddRange(GetDetls(_EnvData.Coatings));
				if (AllData == _EnvData.Grades.Count > 0)
					Detls.AddRange(GetDetls(_EnvData.Grades));
				if (AllData == _EnvData.Spacers.Count > 0)
					Detls.AddRange(GetDetls(_EnvData.Spacers));
				if (AllData == _EnvData.ExcuseCodes.Count > 0)
					Detls.AddRange(GetDetls(_EnvData.ExcuseCodes));
				if (AllData == _EnvData.AccountingCodes.Count > 0)
					Detls.AddRange(GetDetls(_EnvData.AccountingCodes));
				if (AllData == _EnvData.LapTables.Count > 0)
					Detls.AddRange(GetDetls(_EnvData.LapTables));
				if (AllData == _EnvData.UnitsOfMeasure.Count > 0)
					Detls.AddRange(GetDetls(_EnvData.UnitsOfMeasure));
				if (AllData == _EnvData.ItemClasses.Count > 0)
					Detls.AddRange(GetDetls(_EnvData.ItemClasses));
				if (AllData == _EnvData.Items.Count > 0)
					Detls.AddRange(GetDetls(_EnvData.Items));
				if (AllData == _EnvData.Shapes.Count > 0)
					Detls.AddRange(GetDetls(_EnvData.Shapes));
				if (AllData == m_BarLists.Count > 0)
					Detls.AddRange(GetDetls(m_BarLists));

				return Detls;
			}

			/// <summary>
			/// One list's details only; an ImportType with no case here gives an empty list.
			/// </summary>
			[System.Runtime.CompilerServices.SpecialName]
			public List<ValidationDetl> get_ValidationDetls(Common.ImportTypes ImportType)
			{
				List<ValidationDetl> Detls = new List<ValidationDetl>();
				switch (ImportType)
				{
					case Common.ImportTypes.PlacingCode:
						Detls.AddRange(GetDetls(_EnvData.PlacingCodes));
						break;
					case Common.ImportTypes.EndPrep:
						Detls.AddRange(GetDetls(_EnvData.EndPreps));
						break;
					case Common.ImportTypes.Coating:
						Detls.AddRange(GetDetls(_EnvData.Coatings));
						break;
					case Common.ImportTypes.Grade:
						Detls.AddRange(GetDetls(_EnvData.Grades));
						break;
					case Common.ImportTypes.Spacer:
						Detls.AddRange(GetDetls(_EnvData.Spacers));
						break;
					case Common.ImportTypes.ExcuseCode:
						Detls.AddRange(GetDetls(_EnvData.ExcuseCodes));
						break;
					case Common.ImportTypes.AccountingCode:
						Detls.AddRange(GetDetls(_EnvData.AccountingCodes));
						break;
					case Common.ImportTypes.LapTable:
						Detls.AddRange(GetDetls(_EnvData.LapTables));
						break;
					case Common.ImportTypes.UnitMeasure:
						Detls.AddRange(GetDetls(_EnvData.UnitsOfMeasure));
						break;
					case Common.ImportTypes.ItemClass:
						Detls.AddRange(GetDetls(_EnvData.ItemClasses));
						break;
					case Common.ImportTypes.Item:
						Detls.AddRange(GetDetls(_EnvData.Items));
						break;
					case Common.ImportTypes.Shape:
						Detls.AddRange(GetDetls(_EnvData.Shapes));
						break;
					case Common.ImportTypes.BarList:
						Detls.AddRange(GetDetls(m_BarLists));
						break;
				}
				return Detls;
			}

			/// <summary>
			/// A single list is passed through Common.GetFilePaths once per list, in flat-index
			/// order; each call receives the paths gathered so far, and its return value is what
			/// the next call gets.
			/// </summary>
			public List<string> RDXFilePaths
			{
				get
				{
					List<string> Paths = new List<string>();

					Paths = Common.GetFilePaths<RDX.PlacingCode>(Paths, _EnvData.PlacingCodes);
					Paths = Common.GetFilePaths<RDX.EndPrep>(Paths, _EnvData.EndPreps);
					Paths = Common.GetFilePaths<RDX.Coating>(Paths, _EnvData.Coatings);
					Paths = Common.GetFilePaths<RDX.Grade>(Paths, _EnvData.Grades);
					Paths = Common.GetFilePaths<RDX.Spacer>(Paths, _EnvData.Spacers);
					Paths = Common.GetFilePaths<RDX.ExcuseCode>(Paths, _EnvData.ExcuseCodes);
					Paths = Common.GetFilePaths<RDX.AccountingCode>(Paths, _EnvData.AccountingCodes);
					Paths = Common.GetFilePaths<RDX.LapTbl>(Paths, _EnvData.LapTables);
					Paths = Common.GetFilePaths<RDX.UnitMeasure>(Paths, _EnvData.UnitsOfMeasure);
					Paths = Common.GetFilePaths<RDX.ItemClass>(Paths, _EnvData.ItemClasses);
					Paths = Common.GetFilePaths<RDX.Item>(Paths, _EnvData.Items);
					Paths = Common.GetFilePaths<RDX.ShpName>(Paths, _EnvData.Shapes);
					Paths = Common.GetFilePaths<BarList>(Paths, m_BarLists);

					return Paths;
				}
			}

			/// <summary>
			/// One RDXInfo per list, in flat-index order, each pairing a fixed per-type number with
			/// that list's current count. Keep each number on the line of its own list.
			/// </summary>
			public List<RDXInfo> RDXFileStats
			{
				get
				{
					List<RDXInfo> Info = new List<RDXInfo>();

					Info.Add(new RDXInfo(805, PlacingCodes.Count));
					Info.Add(new RDXInfo(554, EndPreps.Count));
					Info.Add(new RDXInfo(383, Coatings.Count));
					Info.Add(new RDXInfo(384, Grades.Count));
					Info.Add(new RDXInfo(2454, Spacers.Count));
					Info.Add(new RDXInfo(3506, ExcuseCodes.Count));
					Info.Add(new RDXInfo(1342, AccountingCodes.Count));
					Info.Add(new RDXInfo(298, LapTables.Count));
					Info.Add(new RDXInfo(782, UnitsOfMeasure.Count));
					Info.Add(new RDXInfo(467, ItemClasses.Count));
					Info.Add(new RDXInfo(591, Items.Count));
					Info.Add(new RDXInfo(877, Shapes.Count));
					Info.Add(new RDXInfo(448, BarLists.Count));

					return Info;
				}
			}

			/// <summary>
			/// Walks indexes 0 to Count-1 through get_Item and builds one RDXValidation per object
			/// from its index, type string, first file name, ID and validation data. The ID becomes
			/// "ID - Desc" when Desc is set. With no objects at all the result is null rather than
			/// an empty list. Every object must carry at least one file name, since FileName[0] is
			/// read.
			/// </summary>
			public List<RDXValidation> RDXFileValidation
			{
				get
				{
					RDX.Interfaces.iaSaImportObj O;
					long i;
					var VResults = new List<RDXValidation>();

					i = 0;
					var _with10 = this;
					if (_with10.Count == 0)
						return null;
					for (i = 0; i <= _with10.Count - 1; i++)
					{
						O = _with10.get_Item(i);
						if (O.Desc == null)
							VResults.Add(new RDXValidation(i, O.StringTypeNo, O.FileName[0], O.ID, O.ValidationStatus, O.ValidationDetls));
						else
						{
							VResults.Add(new RDXValidation(i, O.StringTypeNo, O.FileName[0], O.ID + " - " + O.Desc, O.ValidationStatus, O.ValidationDetls));
						}
					}

					return VResults;
				}
			}

			#region Validation
			/// <summary>
			/// Flattens every object's validation details into one array, keeping object order and
			/// then detail order within each object.
			/// </summary>
			private ValidationDetl[] GetDetls<_ImportObj>(List<_ImportObj> ObjList) where _ImportObj : RDX.Interfaces.iaSaImportObj
			{
				List<ValidationDetl> Detls = new List<ValidationDetl>();
				foreach (RDX.Interfaces.iaSaImportObj obj in ObjList)
					Detls.AddRange(obj.ValidationDetls.ToArray());

				return Detls.ToArray();
			}

			/// <summary>
			/// Same largest-value scan as ValiationStatus, but over each object's overall
			/// ValidationStatus instead of its single details; an empty list gives NotValidated.
			/// </summary>
			private Common.ValidationResults GetValidationStatus<_ImportObj>(List<_ImportObj> ObjList) where _ImportObj : RDX.Interfaces.iaSaImportObj
			{
				Common.ValidationResults Validation = Common.ValidationResults.NotValidated;

				if (ObjList.Count == 0)
					return Common.ValidationResults.NotValidated;

				foreach (RDX.Interfaces.iaSaImportObj detl in ObjList)
				{
					if (detl.ValidationStatus > Validation)
						Validation = detl.ValidationStatus;

					if (Validation == Common.ValidationResults.Failed)
						return Common.ValidationResults.Failed;
				}

				return Validation;
			}
			#endregion

			#region Code Lists

			/// <summary>
			/// The list of codes is both passed in and returned, so callers can chain it across
			/// several lists. A non-empty EPCode is added only if it is not already present, which
			/// keeps codes unique in first-seen order.
			/// </summary>
			private List<string> GetEPCodes(List<EndPrep> EndPreps, List<string> EPCodes)
			{
				foreach (EndPrep ep in EndPreps.Where(e => !string.IsNullOrEmpty(e.EPCode)))
				{
					if (!EPCodes.Contains(ep.EPCode))
						EPCodes.Add(ep.EPCode);
				}
				return EPCodes;
			}

			/// <summary>
			/// The outer filter keeps only end preps that have at least one detail with an item
			/// code; the inner loop adds each such code that is not yet listed.
			/// </summary>
			private List<string> GetItemCodes(List<EndPrep> EndPreps, List<string> ItemCodes)
			{
				foreach (EndPrep ep in EndPreps.Where(e => e.EPDetls.Where(ed => !string.IsNullOrEmpty(ed.ItemCode)).Count() > 0))
				{
					foreach (EndPrepDetl ed in ep.EPDetls.Where(ed => !string.IsNullOrEmpty(ed.ItemCode)))
					{
						if (!ItemCodes.Contains(ed.ItemCode))
							ItemCodes.Add(ed.ItemCode);
					}
				}
				return ItemCodes;
			}

			/// <summary>
			/// Same accumulate-unique pattern for spacer item codes; spacers with an empty or null
			/// code are skipped.
			/// </summary>
			private List<string> GetItemCodes(List<Spacer> Spacers, List<string> ItemCodes)
			{
				foreach (Spacer s in Spacers.Where(s => !string.IsNullOrEmpty(s.ItemCode)))
				{
					if (!ItemCodes.Contains(s.ItemCode))
						ItemCodes.Add(s.ItemCode);
				}
				return ItemCodes;
			}

			/// <summary>
			/// Same pattern for inventory items.
			/// </summary>
			private List<string> GetItemCodes(List<Item> Items, List<string> ItemCodes)
			{
				foreach (Item i in Items.Where(i => !string.IsNullOrEmpty(i.ItemCode)))
				{
					if (!ItemCodes.Contains(i.ItemCode))
						ItemCodes.Add(i.ItemCode);
				}
				return ItemCodes;
			}
			#endregion

			private object ConvertFromDOS(string path)
			{
				object retObj = null;

				return retObj;
			}
		#endregion

		#region Methods//===================================================================

			#region New - Preferred Methods

			/// <summary>
			/// IsEnvData is the constant true, so each test is a plain type check on Obj. All
			/// twelve environment types go to _EnvData.AddObject, which picks the list; a bar list
			/// goes through Common.AddObject by ref, so that call may replace m_BarLists. A null
			/// object, or one of any other type, is ignored.
			/// </summary>
			public bool AddObject(RDX.Interfaces.iaSaImportObj Obj)
			{
				bool retVar = default(bool);
				if (Obj == null)
				{
					return retVar;
				}

				#region EnvData
				const bool IsEnvData = true;
				if (IsEnvData == Obj is PlacingCode)
					_EnvData.AddObject(Obj);
				else if (IsEnvData == Obj is EndPrep)
					_EnvData.AddObject(Obj);
				else if (IsEnvData == Obj is Coating)
					_EnvData.AddObject(Obj);
				else if (IsEnvData == Obj is Grade)
					_EnvData.AddObject(Obj);
				else if (IsEnvData == Obj is Spacer)
					_EnvData.AddObject(Obj);
				else if (IsEnvData == Obj is ExcuseCode)
					_EnvData.AddObject(Obj);
				else if (IsEnvData == Obj is AccountingCode)
					_EnvData.AddObject(Obj);
				else if (IsEnvData == Obj is LapTbl)
					_EnvData.AddObject(Obj);
				else if (IsEnvData == Obj is UnitMeasure)
					_EnvData.AddObject(Obj);
				else if (IsEnvData == Obj is ItemClass)
					_EnvData.AddObject(Obj);
				else if (IsEnvData == Obj is Item)
					_EnvData.AddObject(Obj);
				else if (IsEnvData == Obj is ShpName)
					_EnvData.AddObject(Obj);
				else if (IsEnvData == Obj is BarList)
					Common.AddObject<BarList>(ref m_BarLists, Obj);
				else return retVar;
				#endregion

				return retVar;
			}
			/// <summary>
			/// Stored elements come out at the end of GetXML, after the bar lists.
			/// </summary>
			public void AddNonStandardElement(string ElementName, string Value)
			{
				m_NonStandardData.AddElement(ElementName, Value);
			}
			#endregion

			#region XML

			/// <summary>
			/// Exports the RDX data as an XML Document
			/// </summary>
			/// <returns>A .NET XDocument with the RDX Data</returns>
			public XDocument GetXML(bool IsOpen)
			{
				// The declaration gives version 1.0 with no encoding or standalone value; the root
				// RDX element carries Version="1".
				var XMLDoc = new XDocument(new XDeclaration("1.0", null, null));

				var xERS = new XElement(XName.Get("RDX"));
				xERS.Add(new XAttribute(XName.Get("Version"), "1"));

				XElement xE;

				// XContainer.Add ignores null, so a header field that is null becomes an empty
				// element rather than a missing one, and the element order stays fixed.
				xE = new XElement(XName.Get("Product"));
				{
					xE.Add(m_Product);
				}
				xERS.Add(xE);

				xE = new XElement(XName.Get("ProductVersion"));
				{
					xE.Add(m_ProductVer);
				}
				xERS.Add(xE);

				xE = new XElement(XName.Get("CreatedBy"));
				{
					xE.Add(m_CreatedBy);
				}
				xERS.Add(xE);

				xE = new XElement(XName.Get("ExportedFrom"));
				{
					xE.Add(m_ExportedFrom);
				}
				xERS.Add(xE);

				xE = new XElement(XName.Get("ExportDate"));
				{
					// The export date is stamped on each call, so two calls on unchanged data
					// still produce different documents.
					xE.Add(Utilities.FormatDateForXML(DateAndTime.Now));
				}
				xERS.Add(xE);

				xE = new XElement(XName.Get("LengthUOM"));
				{
					xE.Add(m_LgthUOM);
				}
				xERS.Add(xE);

				xE = new XElement(XName.Get("WeightUOM"));
				{
					xE.Add(m_WgtUOM);
				}
				xERS.Add(xE);

					// ImportRDX does not read ServerName or Database back, so after an import they
					// keep whatever this instance already held.
					xE = new XElement(XName.Get("ServerName"));
					{
						xE.Add(ServerName);
					}
					xERS.Add(xE);
					xE = new XElement(XName.Get("Database"));
					{
						xE.Add(Database);
					}
					xERS.Add(xE);

				//# Enviroment Files

				xERS.Add(ExportPlacingCodes());
				// Each Export helper returns null for a missing or empty list, and Add ignores
				// null, so empty sections are left out instead of written as empty elements.
				// Sections appear in the file in the order of these calls.
				xERS.Add(ExportEndPreps());
				xERS.Add(ExportCoatings());
				xERS.Add(ExportGrades());
				xERS.Add(ExportSpacers());
				xERS.Add(ExportExcuseCodes());
				xERS.Add(ExportAccountingCodes());
				xERS.Add(ExportLapTables());
				xERS.Add(ExportUnitsOfMeasure());
				xERS.Add(ExportItemClasses());
				xERS.Add(ExportItems());
				// Shapes and bar lists are the only sections that receive IsOpen, so only they can
				// be written differently for plain and encrypted output.
				xERS.Add(ExportShapes(IsOpen));

				xERS.Add(ExportBarLists(IsOpen));

				xERS.Add(m_NonStandardData.GetXML());

				XMLDoc.Add(xERS);
				return XMLDoc;
			}

			/// <summary>
			/// Checks the header first, then Count, and only then builds the XML. The | operator
			/// evaluates all four header checks even after one fails. The extension is always
			/// forced to .RDX, so "job.xml" is written as "job.RDX". If IsOpen is false, the bytes
			/// from EncryptRDX are written; otherwise XDocument.Save writes plain XML. Any
			/// exception in either path, encryption included, is reported as FileWriteError.
			/// </summary>
			public ExportErrorCodes ExportRDX(string FileName, bool IsOpen)
			{
				ExportErrorCodes retVal;
				XDocument XMLDoc = new XDocument();

				if (Utilities.vTStr(m_Product) == "" | Utilities.vTStr(m_ProductVer) == "" | Utilities.vTStr(m_CreatedBy) == "" | Utilities.vTStr(m_ExportedFrom) == "")
					retVal = ExportErrorCodes.MissingHeaderData;
				else if (Count == 0)
					retVal = ExportErrorCodes.NothingToWrite;
				else
				{
					XMLDoc = GetXML(IsOpen);

					try
					{
						if (IsOpen == false)
						{
							FileName = System.IO.Path.ChangeExtension(FileName, ".RDX");
							File.WriteAllBytes(FileName, EncryptRDX(XMLDoc));
						}
						else
						{
							FileName = System.IO.Path.ChangeExtension(FileName, ".RDX");
							XMLDoc.Save(FileName);
						}
					}
					catch (Exception)
					{
						retVal = ExportErrorCodes.FileWriteError;
						return retVal;
					}
					retVal = ExportErrorCodes.ExportSuccess;
				}
				return retVal;
			}

			/// <summary>
			/// Each Export helper returns null for a null or empty list so that GetXML leaves the
			/// section out; otherwise it delegates to the matching EnvData method.
			/// </summary>
			private XElement ExportPlacingCodes()
			{
				if (_EnvData.PlacingCodes == null || _EnvData.PlacingCodes.Count <= 0)
				{
					return null;
				}
				else
				{
					return _EnvData.ExportPlacingCodes();
				}
			}

			/// <summary>
			/// End preps are exported with the length unit.
			/// </summary>
			private XElement ExportEndPreps()
			{
				if (_EnvData.EndPreps == null || _EnvData.EndPreps.Count <= 0)
				{
					return null;
				}
				else
				{
					return _EnvData.ExportEndPreps(m_LgthUOM);
				}
			}

			private XElement ExportCoatings()
			{
				if (_EnvData.Coatings == null || _EnvData.Coatings.Count <= 0)
				{
					return null;
				}
				else
				{
					return _EnvData.ExportCoatings();
				}
			}

			private XElement ExportGrades()
			{
				if (_EnvData.Grades == null || _EnvData.Grades.Count <= 0)
				{
					return null;
				}
				else
				{
					return _EnvData.ExportGrades();
				}
			}

			/// <summary>
			/// Spacers are exported with the weight unit, as are items further down.
			/// </summary>
			private XElement ExportSpacers()
			{
				if (_EnvData.Spacers == null || _EnvData.Spacers.Count <= 0)
				{
					return null;
				}
				else
				{
					return _EnvData.ExportSpacers(m_WgtUOM);
				}
			}

			private XElement ExportExcuseCodes()
			{
				if (_EnvData.ExcuseCodes == null || _EnvData.ExcuseCodes.Count <= 0)
				{
					return null;
				}
				else
				{
					return _EnvData.ExportExcuseCodes();
				}
			}

			private XElement ExportAccountingCodes()
			{
				if (_EnvData.AccountingCodes == null || _EnvData.AccountingCodes.Count <= 0)
				{
					return null;
				}
				else
				{
					return _EnvData.ExportAccountingCodes();
				}
			}

			private XElement ExportLapTables()
			{
				if (_EnvData.LapTables == null || _EnvData.LapTables.Count <= 0)
				{
					return null;
				}
				else
				{
					return _EnvData.ExportLapTables(m_LgthUOM);
				}
			}

			private XElement ExportUnitsOfMeasure()
			{
				if (_EnvData.UnitsOfMeasure == null || _EnvData.UnitsOfMeasure.Count <= 0)
				{
					return null;
				}
				else
				{
					return _EnvData.ExportUnitsOfMeasure();
				}
			}

			private XElement ExportItemClasses()
			{
				if (_EnvData.ItemClasses == null || _EnvData.ItemClasses.Count <= 0)
				{
					return null;
				}
				else
				{
					return _EnvData.ExportItemClasses();
				}
			}

			private XElement ExportItems()
			{
				if (_EnvData.Items == null || _EnvData.Items.Count <= 0)
				{
					return null;
				}
				else
				{
					return _EnvData.ExportItems(m_WgtUOM);
				}
			}

			/// <summary>
			/// Same null-or-empty rule as the other sections, using == 0 in place of &lt;= 0; a
			/// list count is never negative, so both tests give the same result.
			/// </summary>
			private XElement ExportShapes(bool IsOpen)
			{
				if (_EnvData.Shapes == null || _EnvData.Shapes.Count == 0)
					return null;
				else
					return _EnvData.ExportShapes(IsOpen);
			}

			/// <summary>
			/// Wraps one child per bar list in BAR_LISTS. XContainer.Add enumerates the Select at
			/// once, so each BarList.GetXML runs during this call, with the current units and
			/// IsOpen.
			/// </summary>
			private XElement ExportBarLists(bool IsOpen)
			{
				if (m_BarLists == null || m_BarLists.Count <= 0)
					return null;
				else
				{
					XElement xE = new XElement(XName.Get("BAR_LISTS"));
					{
						xE.Add(m_BarLists.Select(BarList => BarList.GetXML(m_LgthUOM, m_WgtUOM, IsOpen)));
					}
					return xE;
				}
			}

			#endregion

			#region Import

			/// <summary>
			/// The six header fields are read first, so the unit codes from this document are
			/// already in place when the sections that need them are loaded. A missing header
			/// element makes FirstOrDefault return null, and that null overwrites the current
			/// value. Elements() is called on every matching section element, so if a section
			/// appears twice, the children of both are loaded. Each loader receives the current
			/// list by ref along with FileName, and whatever list it leaves behind is stored back.
			/// </summary>
			public ImportErrorCodes ImportRDX(XDocument RDXDoc, string FileName)
			{
				m_Product = RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("Product")).Select(x => x.Value).FirstOrDefault();
				m_ProductVer = RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("ProductVersion")).Select(x => x.Value).FirstOrDefault();
				m_CreatedBy = RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("CreatedBy")).Select(x => x.Value).FirstOrDefault();
				m_ExportedFrom = RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("ExportedFrom")).Select(x => x.Value).FirstOrDefault();
				m_LgthUOM = RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("LengthUOM")).Select(x => x.Value).FirstOrDefault();
				m_WgtUOM = RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("WeightUOM")).Select(x => x.Value).FirstOrDefault();

				EnvData NewEnvData;
				List<PlacingCode> PlCds;
				List<EndPrep> EPs;
				List<Coating> Ctgs;
				List<Grade> Grds;
				List<Spacer> Spcrs;
				List<ExcuseCode> ExCds;
				List<AccountingCode> AccCds;
				List<LapTbl> LpTbls;
				List<UnitMeasure> UOMs;
				List<ItemClass> ICs;
				List<Item> Itms;
				List<ShpName> Shps;

				// A section is processed only when its element exists under the RDX root; absent
				// sections leave their lists untouched.
				if (RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("PLACING_CODES")).Count() > 0)
				{
					var elements = RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("PLACING_CODES")).Elements();
					NewEnvData = _EnvData;
					PlCds = NewEnvData.PlacingCodes;
					Common.LoadPlacingCodes<PlacingCode>(elements, ref PlCds, FileName);
					NewEnvData.PlacingCodes = PlCds;
				}

				if (RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("END_PREPS")).Count() > 0)
				{
					var elements = RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("END_PREPS")).Elements();
					NewEnvData = _EnvData;
					EPs = NewEnvData.EndPreps;
					// End preps are loaded with the length unit read from this document's header.
					Common.LoadEndPreps<EndPrep>(elements, ref EPs, FileName, m_LgthUOM);
					NewEnvData.EndPreps = EPs;
				}

				if (RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("COATINGS")).Count() > 0)
				{
					var elements = RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("COATINGS")).Elements();
					NewEnvData = _EnvData;
					Ctgs = NewEnvData.Coatings;
					Common.LoadCoatings<Coating>(elements, ref Ctgs, FileName);
					NewEnvData.Coatings = Ctgs;
				}

				if (RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("GRADES")).Count() > 0)
				{
					var elements = RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("GRADES")).Elements();
					NewEnvData = _EnvData;
					Grds = NewEnvData.Grades;
					Common.LoadGrades<Grade>(elements, ref Grds, FileName);
					NewEnvData.Grades = Grds;
				}

				if (RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("SPACERS")).Count() > 0)
				{
					var elements = RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("SPACERS")).Elements();
					NewEnvData = _EnvData;
					Spcrs = NewEnvData.Spacers;
					// Spacers are loaded with the weight unit from the header.
					Common.LoadSpacers<Spacer>(elements, ref Spcrs, FileName, m_WgtUOM);
					NewEnvData.Spacers = Spcrs;
				}

				if (RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("EXCUSE_CODES")).Count() > 0)
				{
					var elements = RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("EXCUSE_CODES")).Elements();
					NewEnvData = _EnvData;
					ExCds = NewEnvData.ExcuseCodes;
					Common.LoadExcuseCodes<ExcuseCode>(elements, ref ExCds, FileName);
					NewEnvData.ExcuseCodes = ExCds;
				}

				if (RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("ACCOUNTING_CODES")).Count() > 0)
				{
					var elements = RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("ACCOUNTING_CODES")).Elements();
					NewEnvData = _EnvData;
					AccCds = NewEnvData.AccountingCodes;
					Common.LoadAccountingCodes<AccountingCode>(elements, ref AccCds, FileName);
					NewEnvData.AccountingCodes = AccCds;
				}

				if (RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("LAP_TABLES")).Count() > 0)
				{
					var elements = RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("LAP_TABLES")).Elements();
					NewEnvData = _EnvData;
					LpTbls = NewEnvData.LapTables;
					// Lap tables are loaded with the length unit.
					Common.LoadLapTables<LapTbl>(elements, ref LpTbls, FileName, m_LgthUOM);
					NewEnvData.LapTables = LpTbls;
				}

				if (RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("UNITS_OF_MEASURE")).Count() > 0)
				{
					var elements = RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("UNITS_OF_MEASURE")).Elements();
					NewEnvData = _EnvData;
					UOMs = NewEnvData.UnitsOfMeasure;
					Common.LoadUnitsOfMeasure<UnitMeasure>(elements, ref UOMs, FileName);
					NewEnvData.UnitsOfMeasure = UOMs;
				}

				if (RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("INVENTORY_ITEM_CLASSES")).Count() > 0)
				{
					var elements = RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("INVENTORY_ITEM_CLASSES")).Elements();
					NewEnvData = _EnvData;
					ICs = NewEnvData.ItemClasses;
					Common.LoadItemClasses<ItemClass>(elements, ref ICs, FileName);
					NewEnvData.ItemClasses = ICs;
				}

				if (RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("INVENTORY_ITEMS")).Count() > 0)
				{
					var elements = RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("INVENTORY_ITEMS")).Elements();
					NewEnvData = _EnvData;
					Itms = NewEnvData.Items;
					Common.LoadItems<Item>(elements, ref Itms, FileName);
					NewEnvData.Items = Itms;
				}

				if (RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("SHAPES")).Count() > 0)
				{
					var elements = RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("SHAPES")).Elements();
					NewEnvData = _EnvData;
					Shps = NewEnvData.Shapes;
					Common.LoadShapes<ShpName>(elements, ref Shps, FileName);
					NewEnvData.Shapes = Shps;
				}

				// Bar lists come last. Each child element becomes a BarList and is stored through
				// AddObject.
				if (RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("BAR_LISTS")).Count() > 0)
					LoadBarLists(RDXDoc.Elements(XName.Get("RDX")).Elements(XName.Get("BAR_LISTS")).Elements(), FileName);

				return ImportErrorCodes.ImportSuccess;
			}

			/// <summary>
			/// Checks the document against the RDX schema (RDX.xsd, built into this assembly) and
			/// returns one RDXXSDError per message; an empty list means the document is valid. The
			/// line numbers are those of the file the document was loaded from with
			/// LoadOptions.SetLineInfo, and 0 when it was loaded without line information.
			/// </summary>
			public static List<RDXXSDError> ValidateXSD(XDocument RDXDoc)
			{
				var Errors = new List<RDXXSDError>();
				var Schemas = new System.Xml.Schema.XmlSchemaSet();
				// The resource name must match the assembly's embedded resource name exactly.
				// GetManifestResourceStream returns null for an unknown name, and XmlReader.Create
				// then throws.
				using (Stream xsd = typeof(RDXFile).Assembly.GetManifestResourceStream("welvaLix.Common.RDX.RDX.xsd"))
					Schemas.Add(null, System.Xml.XmlReader.Create(xsd));

				// Passing a handler makes Validate collect every message, warnings included,
				// instead of throwing on the first error. The sender is the XML node being
				// checked, which is what the cast to IXmlLineInfo relies on.
				System.Xml.Schema.Extensions.Validate(RDXDoc, Schemas, (sender, e) =>
					Errors.Add(new RDXXSDError(e.Severity == System.Xml.Schema.XmlSeverityType.Error ? RDXXSDError.ErrorLevel.XSDError : RDXXSDError.ErrorLevel.XSDWarning,
						((System.Xml.IXmlLineInfo)sender).LineNumber, e.Message)));
				return Errors;
			}

			/// <summary>
			/// Each bar list is built with the current unit codes, so these must already be read
			/// from the header when this runs.
			/// </summary>
			private void LoadBarLists(IEnumerable<XElement> XElems, string FileName)
			{
				foreach (XElement Bar in XElems)
				{
					AddObject(new BarList(Bar, FileName, m_LgthUOM, m_WgtUOM));
				}
			}

			#endregion
		#endregion
		
		#region Indexed
		/// <summary>
		/// Tries each list in the fixed order, moving to the next list only while nothing has been
		/// found. vI goes to GetItemAtIndex by ref, and the value written back is the index tried
		/// in the next list. The long index is cast to int, so values beyond int range do not
		/// survive the cast. Null means no list claimed the index. The setter overload,
		/// RDXFileValidation and ObjectSub depend on this same order.
		/// </summary>
		public RDX.Interfaces.iaSaImportObj ObjectAtIndex(long Index)
		{
			RDX.Interfaces.iaSaImportObj retObj = null;
			int vI;

			//EnvData
			if (retObj == null)
			{
				vI = (int)Index;
				RDX.Interfaces.iaSaImportObj welvaLixImportObj = Common.GetItemAtIndex<PlacingCode>(_EnvData.PlacingCodes, ref vI);
				Index = vI;
				retObj = welvaLixImportObj;
			}
			if (retObj == null)
			{
				vI = (int)Index;
				RDX.Interfaces.iaSaImportObj welvaLixImportObj = Common.GetItemAtIndex<EndPrep>(_EnvData.EndPreps, ref vI);
				Index = vI;
				retObj = welvaLixImportObj;
			}
			if (retObj == null)
			{
				vI = (int)Index;
				RDX.Interfaces.iaSaImportObj welvaLixImportObj = Common.GetItemAtIndex<Coating>(_EnvData.Coatings, ref vI);
				Index = vI;
				retObj = welvaLixImportObj;
			}
			if (retObj == null)
			{
				vI = (int)Index;
				RDX.Interfaces.iaSaImportObj welvaLixImportObj = Common.GetItemAtIndex<Grade>(_EnvData.Grades, ref vI);
				Index = vI;
				retObj = welvaLixImportObj;
			}
			if (retObj == null)
			{
				vI = (int)Index;
				RDX.Interfaces.iaSaImportObj welvaLixImportObj = Common.GetItemAtIndex<Spacer>(_EnvData.Spacers, ref vI);
				Index = vI;
				retObj = welvaLixImportObj;
			}
			if (retObj == null)
			{
				vI = (int)Index;
				RDX.Interfaces.iaSaImportObj welvaLixImportObj = Common.GetItemAtIndex<ExcuseCode>(_EnvData.ExcuseCodes, ref vI);
				Index = vI;
				retObj = welvaLixImportObj;
			}
			if (retObj == null)
			{
				vI = (int)Index;
				RDX.Interfaces.iaSaImportObj welvaLixImportObj = Common.GetItemAtIndex<AccountingCode>(_EnvData.AccountingCodes, ref vI);
				Index = vI;
				retObj = welvaLixImportObj;
			}
			if (retObj == null)
			{
				vI = (int)Index;
				RDX.Interfaces.iaSaImportObj welvaLixImportObj = Common.GetItemAtIndex<LapTbl>(_EnvData.LapTables, ref vI);
				Index = vI;
				retObj = welvaLixImportObj;
			}
			if (retObj == null)
			{
				vI = (int)Index;
				RDX.Interfaces.iaSaImportObj welvaLixImportObj = Common.GetItemAtIndex<UnitMeasure>(_EnvData.UnitsOfMeasure, ref vI);
				Index = vI;
				retObj = welvaLixImportObj;
			}
			if (retObj == null)
			{
				vI = (int)Index;
				RDX.Interfaces.iaSaImportObj welvaLixImportObj = Common.GetItemAtIndex<ItemClass>(_EnvData.ItemClasses, ref vI);
				Index = vI;
				retObj = welvaLixImportObj;
			}
			if (retObj == null)
			{
				vI = (int)Index;
				RDX.Interfaces.iaSaImportObj welvaLixImportObj = Common.GetItemAtIndex<Item>(_EnvData.Items, ref vI);
				Index = vI;
				retObj = welvaLixImportObj;
			}
			if (retObj == null)
			{
				vI = (int)Index;
				RDX.Interfaces.iaSaImportObj welvaLixImportObj = Common.GetItemAtIndex<ShpName>(_EnvData.Shapes, ref vI);
				Index = vI;
				retObj = welvaLixImportObj;
			}
			//BarLists
			if (retObj == null)
			{
				vI = (int)Index;
				RDX.Interfaces.iaSaImportObj welvaLixImportObj = Common.GetItemAtIndex<BarList>(m_BarLists, ref vI);
				Index = vI;
				retObj = welvaLixImportObj;
			}

			return retObj;
		}

		/// <summary>
		/// Mirrors the getter. It walks the lists in the same order and carries the ref-adjusted
		/// index forward, stopping at the first SetItemAtIndex that reports success, which is then
		/// the result; false means no list took the value.
		/// </summary>
		public bool ObjectAtIndex(long Index, RDX.Interfaces.iaSaImportObj value)
		{
			bool retObj = false;
			int vI;

			//EnvData
			if (retObj == false)
			{
				vI = (int)Index;
				var result = Common.SetItemAtIndex<PlacingCode>(_EnvData.PlacingCodes, value, ref vI);
				Index = vI;
				retObj = result;
			}
			if (retObj == false)
			{
				vI = (int)Index;
				var result = Common.SetItemAtIndex<EndPrep>(_EnvData.EndPreps, value, ref vI);
				Index = vI;
				retObj = result;
			}
			if (retObj == false)
			{
				vI = (int)Index;
				var result = Common.SetItemAtIndex<Coating>(_EnvData.Coatings, value, ref vI);
				Index = vI;
				retObj = result;
			}
			if (retObj == false)
			{
				vI = (int)Index;
				var result = Common.SetItemAtIndex<Grade>(_EnvData.Grades, value, ref vI);
				Index = vI;
				retObj = result;
			}
			if (retObj == false)
			{
				vI = (int)Index;
				var result = Common.SetItemAtIndex<Spacer>(_EnvData.Spacers, value, ref vI);
				Index = vI;
				retObj = result;
			}
			if (retObj == false)
			{
				vI = (int)Index;
				var result = Common.SetItemAtIndex<ExcuseCode>(_EnvData.ExcuseCodes, value, ref vI);
				Index = vI;
				retObj = result;
			}
			if (retObj == false)
			{
				vI = (int)Index;
				var result = Common.SetItemAtIndex<AccountingCode>(_EnvData.AccountingCodes, value, ref vI);
				Index = vI;
				retObj = result;
			}
			if (retObj == false)
			{
				vI = (int)Index;
				var result = Common.SetItemAtIndex<LapTbl>(_EnvData.LapTables, value, ref vI);
				Index = vI;
				retObj = result;
			}
			if (retObj == false)
			{
				vI = (int)Index;
				var result = Common.SetItemAtIndex<UnitMeasure>(_EnvData.UnitsOfMeasure, value, ref vI);
				Index = vI;
				retObj = result;
			}
			if (retObj == false)
			{
				vI = (int)Index;
				var result = Common.SetItemAtIndex<ItemClass>(_EnvData.ItemClasses, value, ref vI);
				Index = vI;
				retObj = result;
			}
			if (retObj == false)
			{
				vI = (int)Index;
				var result = Common.SetItemAtIndex<Item>(_EnvData.Items, value, ref vI);
				Index = vI;
				retObj = result;
			}
			if (retObj == false)
			{
				vI = (int)Index;
				var result = Common.SetItemAtIndex<ShpName>(_EnvData.Shapes, value, ref vI);
				Index = vI;
				retObj = result;
			}

			//Barlists
			if (retObj == false)
			{
				vI = (int)Index;
				var result = Common.SetItemAtIndex<BarList>(m_BarLists, value, ref vI);
				Index = vI;
				retObj = result;
			}
			return retObj;
		}
		#endregion

		#region Subs
		/// <summary>
		/// Gathers the distinct non-empty end-prep codes in first-seen order. The file-level end
		/// preps come first; then, for each bar list, its own end preps, its bar marks' left and
		/// right codes, and its takeoff bar items' left and right codes.
		/// </summary>
		public List<string> GetEPCodes()
		{
			var EPCodes = new List<string>();
			EPCodes = GetEPCodes(EnvironmentData.EndPreps, EPCodes);

			foreach (var bar in m_BarLists)
			{
				EPCodes = GetEPCodes(bar.EnvData.EndPreps, EPCodes);

				// A mark may use a code on one end or both ends, so after the filter each end is
				// checked on its own.
				foreach (var Mark in bar.BarMarks.Where(m => !string.IsNullOrEmpty(m.LeftEPCode) | !string.IsNullOrEmpty(m.RightEPCode)))
				{
					if (!string.IsNullOrEmpty(Mark.LeftEPCode))
					{
						if (!EPCodes.Contains(Mark.LeftEPCode))
							EPCodes.Add(Mark.LeftEPCode);
					}
					if (!string.IsNullOrEmpty(Mark.RightEPCode))
					{
						if (!EPCodes.Contains(Mark.RightEPCode))
							EPCodes.Add(Mark.RightEPCode);
					}
				}
				foreach (var tkBar in bar.TkfDtls.BarItems.Where(t => !string.IsNullOrEmpty(t.LeftEPCode) | !string.IsNullOrEmpty(t.RightEPCode)))
				{
					if (!string.IsNullOrEmpty(tkBar.LeftEPCode))
					{
						if (!EPCodes.Contains(tkBar.LeftEPCode))
							EPCodes.Add(tkBar.LeftEPCode);
					}
					if (!string.IsNullOrEmpty(tkBar.RightEPCode))
					{
						if (!EPCodes.Contains(tkBar.RightEPCode))
							EPCodes.Add(tkBar.RightEPCode);
					}
				}

			}

			return EPCodes;
		}

		/// <summary>
		/// Gathers the distinct item codes in first-seen order. File-level end-prep details,
		/// spacers and items come first; then, for each bar list, its own environment lists, mesh
		/// marks, takeoff fabric mesh items and miscellaneous items.
		/// </summary>
		public List<string> GetItemCodes()
		{
			var ItemCodes = new List<string>();
			ItemCodes = GetItemCodes(EndPreps, ItemCodes);
			ItemCodes = GetItemCodes(Spacers, ItemCodes);
			ItemCodes = GetItemCodes(Items, ItemCodes);

			foreach (var bar in m_BarLists)
			{
				ItemCodes = GetItemCodes(bar.EnvData.EndPreps, ItemCodes);
				ItemCodes = GetItemCodes(bar.EnvData.Spacers, ItemCodes);
				ItemCodes = GetItemCodes(bar.EnvData.Items, ItemCodes);

				foreach (MeshMark Mark in bar.MeshMarks.Where(m => !string.IsNullOrEmpty(m.ItemCode)))
				{
					if (!ItemCodes.Contains(Mark.ItemCode))
						ItemCodes.Add(Mark.ItemCode);
				}
				foreach (MeshTkf Tkf in bar.TkfDtls.FabMeshItems.Where(t => !string.IsNullOrEmpty(t.ItemCode)))
				{
					if (!ItemCodes.Contains(Tkf.ItemCode))
						ItemCodes.Add(Tkf.ItemCode);
				}

				foreach (MiscItemTkf Tkf in bar.TkfDtls.MiscItems.Where(t => !string.IsNullOrEmpty(t.ItemCode)))
				{
					if (!ItemCodes.Contains(Tkf.ItemCode))
						ItemCodes.Add(Tkf.ItemCode);
				}
			}

			return ItemCodes;
		}

		/// <summary>
		/// Matches by code and writes the new ID, leaving the codes unchanged. It covers the
		/// file-level end preps, then each bar list's end preps, bar marks and takeoff bar items.
		/// </summary>
		public void EPSub(String EPCode, String NewEPID)
		{
			EnvData Env = EnvironmentData;
			List<RDX.EndPrep> EPs = Env.EndPreps;
			// The list is read, passed by ref to the private overload, and stored back, so a
			// replacement made by the overload would be kept.
			this.EPSub(EPCode, NewEPID, ref EPs);
			Env.EndPreps = EPs;

			foreach (var bar in m_BarLists)
			{
				Env = bar.EnvData;
				EPs = Env.EndPreps;
				this.EPSub(EPCode, NewEPID, ref EPs);
				Env.EndPreps = EPs;

				foreach (var Mark in bar.BarMarks.Where(m => m.LeftEPCode == EPCode | m.RightEPCode == EPCode))
				{
					if (Mark.LeftEPCode == EPCode)
						Mark.LeftEPID = NewEPID;
					if (Mark.RightEPCode == EPCode)
						Mark.RightEPID = NewEPID;
				}
				foreach (var tkBar in bar.TkfDtls.BarItems.Where(t => t.LeftEPCode == EPCode | t.RightEPCode == EPCode))
				{
					if (tkBar.LeftEPCode == EPCode)
						tkBar.LeftEPID = NewEPID;
					if (tkBar.RightEPCode == EPCode)
						tkBar.RightEPID = NewEPID;
				}
			}
		}

		/// <summary>
		/// Sets the new item ID wherever the item code matches. That covers file-level end-prep
		/// details, spacers and items, and for each bar list its own environment lists, mesh marks,
		/// takeoff fabric mesh items and miscellaneous items.
		/// </summary>
		public void ItemSub(String ItemCode, String NewItemID)
		{
			// These lists are read and stored back through the public properties, which forward to
			// _EnvData.
			List<RDX.EndPrep> EPs = EndPreps;
			this.ItemSub(ItemCode, NewItemID, ref EPs);
			EndPreps = EPs;
			List<RDX.Spacer> Spcrs = Spacers;
			this.ItemSub(ItemCode, NewItemID, ref Spcrs);
			Spacers = Spcrs;
			List<RDX.Item> Itms = Items;
			this.ItemSub(ItemCode, NewItemID, ref Itms);
			Items = Itms;

			foreach (var bar in m_BarLists)
			{
				EnvData Env = bar.EnvData;
				EPs = Env.EndPreps;
				this.ItemSub(ItemCode, NewItemID, ref EPs);
				Env.EndPreps = EPs;
				Spcrs = Env.Spacers;
				this.ItemSub(ItemCode, NewItemID, ref Spcrs);
				Env.Spacers = Spcrs;
				Itms = Env.Items;
				this.ItemSub(ItemCode, NewItemID, ref Itms);
				Env.Items = Itms;

				foreach (var Mark in bar.MeshMarks.Where(m => m.ItemCode == ItemCode))
					Mark.ItemID = NewItemID;

				foreach (var Tkf in bar.TkfDtls.FabMeshItems.Where(t => t.ItemCode == ItemCode))
					Tkf.ItemID = NewItemID;

				foreach (var Tkf in bar.TkfDtls.MiscItems.Where(t => t.ItemCode == ItemCode))
					Tkf.ItemID = NewItemID;
			}
		}
		/// <summary>
		/// Resets the six header strings to empty, the unit codes included, and replaces the
		/// environment data and bar lists with new empty ones. ServerName, Database and the
		/// non-standard data keep their values. Lists a caller obtained earlier keep their old
		/// contents.
		/// </summary>
		public void Clear()
		{
			m_Product = "";
			m_ProductVer = "";
			m_CreatedBy = "";
			m_ExportedFrom = "";
			m_LgthUOM = "";
			m_WgtUOM = "";

			_EnvData = new EnvData();
			m_BarLists = new List<BarList>();
		}

		/// <summary>
		/// Hands each non-empty list to the generic overload, which takes FileName off each
		/// object's file list and drops an object only when no file name remains.
		/// </summary>
		public void RemoveRDXFile(string FileName)
		{
			EnvData newEnv;

			if (_EnvData.PlacingCodes.Count > 0)
			{
				newEnv = _EnvData;
				var PC = newEnv.PlacingCodes;
				RemoveRDXFile<RDX.PlacingCode>(ref PC, FileName);
				newEnv.PlacingCodes = PC;
			}

			if (_EnvData.EndPreps.Count > 0)
			{
				newEnv = _EnvData;
				var EP = newEnv.EndPreps;
				RemoveRDXFile<RDX.EndPrep>(ref EP, FileName);
				newEnv.EndPreps = EP;
			}

			if (_EnvData.Coatings.Count > 0)
			{
				newEnv = _EnvData;
				var Ctg = newEnv.Coatings;
				RemoveRDXFile<RDX.Coating>(ref Ctg, FileName);
				newEnv.Coatings = Ctg;
			}

			if (_EnvData.Grades.Count > 0)
			{
				newEnv = _EnvData;
				var Grd = newEnv.Grades;
				RemoveRDXFile<RDX.Grade>(ref Grd, FileName);
				newEnv.Grades = Grd;
			}

			if (_EnvData.Spacers.Count > 0)
			{
				newEnv = _EnvData;
				var Spcr = newEnv.Spacers;
				RemoveRDXFile<RDX.Spacer>(ref Spcr, FileName);
				newEnv.Spacers = Spcr;
			}

			if (_EnvData.ExcuseCodes.Count > 0)
			{
				newEnv = _EnvData;
				var ExCd = newEnv.ExcuseCodes;
				RemoveRDXFile<RDX.ExcuseCode>(ref ExCd, FileName);
				newEnv.ExcuseCodes = ExCd;
			}

			if (_EnvData.AccountingCodes.Count > 0)
			{
				newEnv = _EnvData;
				var AcctCd = newEnv.AccountingCodes;
				RemoveRDXFile<RDX.AccountingCode>(ref AcctCd, FileName);
				newEnv.AccountingCodes = AcctCd;
			}

			if (_EnvData.LapTables.Count > 0)
			{
				newEnv = _EnvData;
				var Lap = newEnv.LapTables;
				RemoveRDXFile<RDX.LapTbl>(ref Lap, FileName);
				newEnv.LapTables = Lap;
			}

			if (_EnvData.UnitsOfMeasure.Count > 0)
			{
				newEnv = _EnvData;
				var UOM = newEnv.UnitsOfMeasure;
				RemoveRDXFile<RDX.UnitMeasure>(ref UOM, FileName);
				newEnv.UnitsOfMeasure = UOM;
			}

			if (_EnvData.ItemClasses.Count > 0)
			{
				newEnv = _EnvData;
				var IC = newEnv.ItemClasses;
				RemoveRDXFile<RDX.ItemClass>(ref IC, FileName);
				newEnv.ItemClasses = IC;
			}

			if (_EnvData.Items.Count > 0)
			{
				newEnv = _EnvData;
				var Inv = newEnv.Items;
				RemoveRDXFile<RDX.Item>(ref Inv, FileName);
				newEnv.Items = Inv;
			}

			if (_EnvData.Shapes.Count > 0)
			{
				newEnv = _EnvData;
				var Shp = newEnv.Shapes;
				RemoveRDXFile<RDX.ShpName>(ref Shp, FileName);
				newEnv.Shapes = Shp;
			}

			if (m_BarLists.Count > 0)
				RemoveRDXFile<BarList>(ref m_BarLists, FileName);
		}

		/// <summary>
		/// Walks backwards so that RemoveAt never shifts an item that has not been visited yet.
		/// Example: an object whose file list is {"a.rdx", "b.rdx"} stays after "a.rdx" is removed;
		/// after "b.rdx" is also removed its list is empty and the object is dropped.
		/// </summary>
		private void RemoveRDXFile<_ImportObj>(ref List<_ImportObj> RDXObjs, string FileName) where _ImportObj : RDX.Interfaces.iaSaImportObj
		{
			_ImportObj O;

			for (var i = RDXObjs.Count - 1; i >= 0; i--)
			{
				O = RDXObjs[i];
				if (O.FileName.Contains(FileName))
				{
					O = RDXObjs[i];
					O.FileName.Remove(FileName);
					O = RDXObjs[i];
					if (O.FileName.Count == 0)
						RDXObjs.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Sets the same six header fields as the full constructor but keeps all loaded data, since
		/// Clear is not called.
		/// </summary>
		public void AddHeaderData(string Product, string ProductVer, string CreatedBy, string ExportedFrom, string LgthUOM, string WgtUOM)
		{
			m_Product = Product;
			m_ProductVer = ProductVer;
			m_CreatedBy = CreatedBy;
			m_ExportedFrom = ExportedFrom;
			m_LgthUOM = LgthUOM;
			m_WgtUOM = WgtUOM;
		}

		/// <summary>
		/// Replaces the object at Index in the target RDX File with NewObj. The substitution is logged to the validation details of NewObj
		/// </summary>
		/// <param name="NewObj">The replacing object</param>
		/// <param name="Index">Index of the object to replace</param>
		/// <param name="LocalizedObjectTypeName">Object type name used in the logged substitution message</param>
		public void ObjectSub(RDX.Interfaces.iaSaImportObj NewObj, int Index, string LocalizedObjectTypeName, string CCLocalized)
		{
			#region PlacingCode
			// IsObject is the constant true, so each branch is a type test on NewObj. The object
			// now at Index is cast to that same type, so Index must point to an object of NewObj's
			// type; otherwise the cast throws, and an index that finds nothing gives null, which
			// then throws when its ID is read. Each branch records a Suspect, Substituted detail
			// on NewObj holding the type name, the old ID and the new ID.
			const bool IsObject = true;
			if (IsObject == NewObj is RDX.PlacingCode)
			{
				var OldObj = (RDX.PlacingCode)ObjectAtIndex(Index);
				NewObj.AddValidationDetl(Common.ValidationResults.Suspect, Common.ValidationActions.Substituted, -1, RDX.ValidationDetl.ErrorField.None, 0, new string[] { LocalizedObjectTypeName, OldObj.PlacingID, ((RDX.PlacingCode)NewObj).PlacingID });
			}
			#endregion

			#region EPPrep
			else if (IsObject == NewObj is RDX.EndPrep)
			{
				var OldObj = (RDX.EndPrep)ObjectAtIndex(Index);
				NewObj.AddValidationDetl(Common.ValidationResults.Suspect, Common.ValidationActions.Substituted, -1, RDX.ValidationDetl.ErrorField.None, 0, new string[] { LocalizedObjectTypeName, OldObj.EPID, ((RDX.EndPrep)NewObj).EPID });
			}
			#endregion

			#region Coating
			else if (IsObject == NewObj is RDX.Coating)
			{
				var OldObj = (RDX.Coating)ObjectAtIndex(Index);
				NewObj.AddValidationDetl(Common.ValidationResults.Suspect, Common.ValidationActions.Substituted, -1, RDX.ValidationDetl.ErrorField.None, 0, new string[] { LocalizedObjectTypeName, OldObj.CtgID, ((RDX.Coating)NewObj).CtgID });
			}
			#endregion

			#region Grade
			else if (IsObject == NewObj is RDX.Grade)
			{
				var OldObj = (RDX.Grade)ObjectAtIndex(Index);
				NewObj.AddValidationDetl(Common.ValidationResults.Suspect, Common.ValidationActions.Substituted, -1, RDX.ValidationDetl.ErrorField.None, 0, new string[] { LocalizedObjectTypeName, OldObj.GrdID, ((RDX.Grade)NewObj).GrdID });
			}
			#endregion

			#region Spacer
			else if (IsObject == NewObj is RDX.Spacer)
			{
				RDX.Spacer OldObj = (RDX.Spacer)ObjectAtIndex(Index);
				// SpacerTypeID is not a string, so both values go through Conversions.ToString for
				// the message array.
				NewObj.AddValidationDetl(Common.ValidationResults.Suspect, Common.ValidationActions.Substituted, -1, RDX.ValidationDetl.ErrorField.None, 0, new string[] { LocalizedObjectTypeName, Conversions.ToString(OldObj.SpacerTypeID), Conversions.ToString(((RDX.Spacer)NewObj).SpacerTypeID) });
			}
			#endregion

			#region ExcuseCode
			else if (IsObject == NewObj is RDX.ExcuseCode)
			{
				RDX.ExcuseCode OldObj = (RDX.ExcuseCode)ObjectAtIndex(Index);
				NewObj.AddValidationDetl(Common.ValidationResults.Suspect, Common.ValidationActions.Substituted, -1, RDX.ValidationDetl.ErrorField.None, 0, new string[] { LocalizedObjectTypeName, OldObj.ExcuseCodeID, ((RDX.ExcuseCode)NewObj).ExcuseCodeID });
			}
			#endregion

			#region AccountingCode
			else if (IsObject == NewObj is RDX.AccountingCode)
			{
				RDX.AccountingCode OldObj = (RDX.AccountingCode)ObjectAtIndex(Index);
				NewObj.AddValidationDetl(Common.ValidationResults.Suspect, Common.ValidationActions.Substituted, -1, RDX.ValidationDetl.ErrorField.None, 0, new string[] { LocalizedObjectTypeName, OldObj.AcctCodeID, ((RDX.AccountingCode)NewObj).AcctCodeID });
			}
			#endregion

			#region LapTbl
			else if (IsObject == NewObj is RDX.LapTbl)
			{
				RDX.LapTbl OldObj = (RDX.LapTbl)ObjectAtIndex(Index);
				NewObj.AddValidationDetl(Common.ValidationResults.Suspect, Common.ValidationActions.Substituted, -1, RDX.ValidationDetl.ErrorField.None, 0, new string[] { LocalizedObjectTypeName, OldObj.LapTblName, ((RDX.LapTbl)NewObj).LapTblName });
			}
			#endregion

			#region UOM
			else if (IsObject == NewObj is RDX.UnitMeasure)
			{
				// A unit substitution also rewrites references elsewhere: the unit lists and named
				// unit fields of the file-level item classes and items. Bar lists' own environment
				// data is not scanned.
				var OldObj = (RDX.UnitMeasure)ObjectAtIndex(Index);

				foreach (var UIC in ItemClasses)
                {
                    UpdateUnitID(OldObj, (RDX.UnitMeasure)NewObj, UIC.Units);
                    if (UIC.InvtTagUM.UnitMeasID == OldObj.UnitMeasID)
                        UIC.InvtTagUM.UnitMeasID = ((RDX.UnitMeasure)NewObj).UnitMeasID;
                    if (UIC.BUM.UnitMeasID == OldObj.UnitMeasID)
                        UIC.BUM.UnitMeasID = ((RDX.UnitMeasure)NewObj).UnitMeasID;
                    if (UIC.SlsUM.UnitMeasID == OldObj.UnitMeasID)
                        UIC.SlsUM.UnitMeasID = ((RDX.UnitMeasure)NewObj).UnitMeasID;
                    if (UIC.TUM.UnitMeasID == OldObj.UnitMeasID)
                        UIC.TUM.UnitMeasID = ((RDX.UnitMeasure)NewObj).UnitMeasID;
                    if (UIC.OtherUM.UnitMeasID == OldObj.UnitMeasID)
                        UIC.OtherUM.UnitMeasID = ((RDX.UnitMeasure)NewObj).UnitMeasID;
                    if (UIC.PurchUnitMeas.UnitMeasID == OldObj.UnitMeasID)
                        UIC.PurchUnitMeas.UnitMeasID = ((RDX.UnitMeasure)NewObj).UnitMeasID;
                }

                foreach (var II in Items)
                {
                    UpdateUnitID(OldObj, (RDX.UnitMeasure)NewObj, II.Units);
                    if (II.PriceUnitMeas.UnitMeasID == OldObj.UnitMeasID)
                        II.PriceUnitMeas.UnitMeasID = ((RDX.UnitMeasure)NewObj).UnitMeasID;
                    if (II.IUM.UnitMeasID == OldObj.UnitMeasID)
                        II.IUM.UnitMeasID = ((RDX.UnitMeasure)NewObj).UnitMeasID;
                    if (II.SlsUM.UnitMeasID == OldObj.UnitMeasID)
                        II.SlsUM.UnitMeasID = ((RDX.UnitMeasure)NewObj).UnitMeasID;
                    if (II.BUM.UnitMeasID == OldObj.UnitMeasID)
                        II.BUM.UnitMeasID = ((RDX.UnitMeasure)NewObj).UnitMeasID;
                    if (II.TUM.UnitMeasID == OldObj.UnitMeasID)
                        II.TUM.UnitMeasID = ((RDX.UnitMeasure)NewObj).UnitMeasID;
                    if (II.PurchUnitMeas.UnitMeasID == OldObj.UnitMeasID)
                        II.PurchUnitMeas.UnitMeasID = ((RDX.UnitMeasure)NewObj).UnitMeasID;
                    if (II.OtherUM.UnitMeasID == OldObj.UnitMeasID)
                        II.OtherUM.UnitMeasID = ((RDX.UnitMeasure)NewObj).UnitMeasID;
                    if (II.InvTagUM.UnitMeasID == OldObj.UnitMeasID)
                        II.InvTagUM.UnitMeasID = ((RDX.UnitMeasure)NewObj).UnitMeasID;
                }

                // The message is recorded before UnitsOfMeasure is updated. That update can rename
                // OldObj itself, after which OldObj.UnitMeasID would already read as the new ID.
                NewObj.AddValidationDetl(Common.ValidationResults.Suspect, Common.ValidationActions.Substituted, -1, ValidationDetl.ErrorField.None, 0, new string[] { LocalizedObjectTypeName, OldObj.UnitMeasID, ((RDX.UnitMeasure)NewObj).UnitMeasID });
                // This must stay last in the branch. Renaming within UnitsOfMeasure can change
                // OldObj, and every comparison above reads OldObj.UnitMeasID.
                UpdateUnitID(OldObj, (RDX.UnitMeasure)NewObj, UnitsOfMeasure);
			}
			#endregion

			#region ItemClass
			else if (IsObject == NewObj is RDX.ItemClass)
			{
				var OldObj = (RDX.ItemClass)ObjectAtIndex(Index);
				// Items whose item class ID matches the old class are repointed to the new class
				// ID before the swap.
				foreach (RDX.Item II in Items.Where(I => I.ItemClass.ItemClassID == OldObj.ItemClassID))
					II.ItemClass.ItemClassID = ((RDX.ItemClass)NewObj).ItemClassID;
				NewObj.AddValidationDetl(Common.ValidationResults.Suspect, Common.ValidationActions.Substituted, -1, RDX.ValidationDetl.ErrorField.None, 0, new string[] { LocalizedObjectTypeName, OldObj.ItemClassID, ((RDX.ItemClass)NewObj).ItemClassID });
			}
			#endregion

			#region Item
			else if (IsObject == NewObj is RDX.Item)
			{
				// End-prep details and spacers that point at the old item ID are repointed to the
				// new item ID; bar lists are not scanned.
				var OldObj = (RDX.Item)ObjectAtIndex(Index);
				foreach (RDX.EndPrep EP in EndPreps)
                    foreach (var EPDtl in EP.EPDetls.Where(EPDtl => EPDtl.ItemID == OldObj.ItemID))
                        EPDtl.ItemID = ((RDX.Item)NewObj).ItemID;
				foreach (RDX.Spacer S in Spacers.Where(S => S.ItemID == OldObj.ItemID))
                    S.ItemID = ((RDX.Item)NewObj).ItemID;
                NewObj.AddValidationDetl(Common.ValidationResults.Suspect, Common.ValidationActions.Substituted, -1, RDX.ValidationDetl.ErrorField.None, 0, new string[] { LocalizedObjectTypeName, OldObj.ItemID, ((RDX.Item)NewObj).ItemID });
			}
			#endregion

			#region ShpName
			else if (IsObject == NewObj is RDX.ShpName)
			{
				var OldObj = (RDX.ShpName)ObjectAtIndex(Index);
				NewObj.AddValidationDetl(Common.ValidationResults.Suspect, Common.ValidationActions.Substituted, -1, RDX.ValidationDetl.ErrorField.None, 0, new string[] { LocalizedObjectTypeName, OldObj.ShpNameID, ((RDX.ShpName)NewObj).ShpNameID });
			}
			#endregion
			// The replacement runs for every type, including types that matched no branch above;
			// those get no substitution detail.
			ObjectAtIndex(Index, NewObj);
		}

		/// <summary>
		/// OldID is captured before the loop because OldUnit may be one of the units in Units and
		/// have its ID changed partway through. Conversion targets that point at the old ID are
		/// redirected as well.
		/// </summary>
		void UpdateUnitID(RDX.UnitMeasure OldUnit, RDX.UnitMeasure NewObj, List<RDX.UnitMeasure> Units)
	{
		var OldID = OldUnit.UnitMeasID;
		foreach (RDX.UnitMeasure UOM in Units)
		{
			if (UOM.UnitMeasID == OldID) UOM.UnitMeasID = NewObj.UnitMeasID;
			foreach (RDX.UnitMeasConv UC in UOM.UnitMeasConv.Where(UC => UC.TargetUnitMeasID == OldID))
				UC.TargetUnitMeasID = NewObj.UnitMeasID;
		}
	}

		/// <summary>
		/// Every file-level or bar-list end prep with the matching code gets the new EPID; the code
		/// stays as it is.
		/// </summary>
		private void EPSub(string EPCode, string NewEPID, ref List<RDX.EndPrep> EndPreps)
		{
			foreach (RDX.EndPrep _EndPrep in EndPreps.Where(e => e.EPCode == EPCode))
				_EndPrep.EPID = NewEPID;
		}

		/// <summary>
		/// The outer filter skips end preps with no detail that has an item code; only details
		/// whose code equals ItemCode get the new ID.
		/// </summary>
		private void ItemSub(string ItemCode, string NewItemID, ref List<RDX.EndPrep> EndPreps)
		{
			foreach (RDX.EndPrep _EndPrep in EndPreps.Where(e => e.EPDetls.Where(ed => !string.IsNullOrEmpty(ed.ItemCode)).Count() > 0))
			{
				foreach (var Detl in _EndPrep.EPDetls.Where(ed => ed.ItemCode == ItemCode))
					Detl.ItemID = NewItemID;
			}
		}

		/// <summary>
		/// Every spacer with the matching item code gets the new item ID.
		/// </summary>
		private void ItemSub(string ItemCode, string NewItemID, ref List<RDX.Spacer> Spacers)
		{
			foreach (RDX.Spacer Spcr in Spacers.Where(s => s.ItemCode == ItemCode))
				Spcr.ItemID = NewItemID;
		}

		/// <summary>
		/// Every inventory item with the matching code gets the new ID.
		/// </summary>
		private void ItemSub(string ItemCode, string NewItemID, ref List<RDX.Item> Items)
		{
			foreach (RDX.Item Inv in Items.Where(i => i.ItemCode == ItemCode))
				Inv.ItemID = NewItemID;
		}
		#endregion
		
		#region Save Methods
		#endregion

		#region Encryption

		public static XDocument DecryptRDX(string FilePath)
		{
			//Decrypt the XML data
			Encryption.Symmetric En = new Encryption.Symmetric(Encryption.Symmetric.Provider.Rijndael, true);
			Encryption.Data Key = new Encryption.Data(c_EncryptKey);
			Encryption.Data Data = new Encryption.Data();
			Data.Bytes = File.ReadAllBytes(FilePath);
			XDocument RDXDoc = XDocument.Load(new StringReader(En.Decrypt(Data, Key).ToString()));
			return RDXDoc;
		}

		/// <summary>
		/// XDocument.ToString leaves out the XML declaration, so encrypted files carry no
		/// declaration, while the open files written with Save do.
		/// </summary>
		public static byte[] EncryptRDX(XDocument RDXDoc)
		{
			//Encrypt the XML data
			Encryption.Symmetric En = new Encryption.Symmetric(Encryption.Symmetric.Provider.Rijndael, true);
			Encryption.Data Key = new Encryption.Data(c_EncryptKey);
			Encryption.Data Data = En.Encrypt(new Encryption.Data(RDXDoc.ToString()), Key);

			return Data.Bytes;
		}
	#endregion

		#region COM Interface

		/// <summary>
		/// COM clients call these members by DispId, so changing a number breaks existing callers.
		/// The numbers 12, 18 to 20 and 25 are not assigned.
		/// </summary>
		[ComVisible(true)]
		[Guid(RDXFile.InterfaceId)]
		public interface _RDXFile
		{
			[DispId(1)]
			string LgthUOM { get; set; }
			[DispId(2)]
			string WgtUOM { get; set; }
			[DispId(3)]
			string ServerName { get; set; }
			[DispId(4)]
			string Database { get; set; }
			[DispId(5)]
			EnvData EnvironmentData { get; set; }
			[DispId(6)]
			List<RDX.PlacingCode> PlacingCodes { get; set; }
			[DispId(7)]
			List<RDX.EndPrep> EndPreps { get; set; }
			[DispId(8)]
			List<RDX.Coating> Coatings { get; set; }
			[DispId(9)]
			List<RDX.Grade> Grades { get; set; }
			[DispId(10)]
			List<RDX.Spacer> Spacers { get; set; }
			[DispId(11)]
			List<RDX.ExcuseCode> ExcuseCodes { get; set; }
			[DispId(13)]
			List<RDX.LapTbl> LapTables { get; set; }
			[DispId(14)]
			List<RDX.UnitMeasure> UnitsOfMeasure { get; set; }
			[DispId(15)]
			List<RDX.ItemClass> ItemClasses { get; set; }
			[DispId(16)]
			List<RDX.Item> Items { get; set; }
			[DispId(17)]
			List<RDX.ShpName> Shapes { get; set; }
			[DispId(21)]
			int Count { get; }
			[DispId(22)]
			int SelectedCount { get; }
			[DispId(23)]
			Common.ValidationResults ValiationStatus { get; }
			[System.Runtime.CompilerServices.SpecialName]
			[DispId(24)]
			Common.ValidationResults get_ValidationStatus(Common.ImportTypes ImportType);
			[System.Runtime.CompilerServices.SpecialName]
			[DispId(26)]
			List<ValidationDetl> get_ValidationDetls(Common.ImportTypes ImportType);
			[DispId(27)]
			List<string> RDXFilePaths { get; }
			[DispId(28)]
			List<RDXInfo> RDXFileStats { get; }
			[DispId(29)]
			List<RDXValidation> RDXFileValidation { get; }
			[DispId(30)]
			bool AddObject(RDX.Interfaces.iaSaImportObj Obj);
			[DispId(31)]
			void AddNonStandardElement(string ElementName, string Value);
			[DispId(32)]
			XDocument GetXML(bool IsOpen);
			[DispId(33)]
			RDXFile.ExportErrorCodes ExportRDX(string FileName, bool IsOpen);
			[DispId(34)]
			RDXFile.ImportErrorCodes ImportRDX(XDocument RDXDoc, string FileName);
			[DispId(35)]
			RDX.Interfaces.iaSaImportObj ObjectAtIndex(long Index);
			[DispId(36)]
			bool ObjectAtIndex(long Index, RDX.Interfaces.iaSaImportObj value);
			[DispId(37)]
			List<string> GetEPCodes();
			[DispId(38)]
			List<string> GetItemCodes();
			[DispId(39)]
			void EPSub(string EPCode, string NewEPID);
			[DispId(40)]
			void ItemSub(string ItemCode, string NewItemID);
			[DispId(41)]
			void Clear();
			[DispId(42)]
			void RemoveRDXFile(string FileName);
			[DispId(43)]
			void AddHeaderData(string Product, string ProductVer, string CreatedBy, string ExportedFrom, string LgthUOM, string WgtUOM);
			[DispId(44)]
			void ObjectSub(RDX.Interfaces.iaSaImportObj NewObj, int Index, string LocalizedObjectTypeName, string CCLocalized);
		}
		#endregion
	}
	#endregion
}
