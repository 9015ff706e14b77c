/*
 * Provides interop helpers, INI settings and file logging, a dump handler, and symbology types
 * that move drawing attributes in and out of a geometry's extended data. The msclr.interop nodes
 * hold native buffers and strings, and marshal_context releases them by disposing each node in its
 * clean-up list. Log.Init must run before any logging call, because logging turns on only for log
 * files that already exist. DumpHandler checks its input path, opens it through a controller,
 * dumps it to the output path and reports success as a bool. The symb types read level, color,
 * width and style values from named extended-data keys, and instanceSymbology writes them back
 * under the same keys.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Text;
using Bentley.Collections;
using Bentley.DgnPlatformNET;
using Bentley.Geometry.Common;

namespace msclr.interop
{
	// A marshal_context for C++/CLI that cleans up managed data when it goes out of scope.
	internal class context_node_base
	{
		public context_node_base()
		{
		}

		public static bool _Needs_Context = true;
	}

	internal class marshal_context : IDisposable
	{
		/// <summary>
		/// Nodes registered for release. When the context is disposed, only entries that implement
		/// IDisposable are acted on, in insertion order.
		/// </summary>
		internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

		public marshal_context()
		{
		}

		/// <summary>
		/// Walks the list from front to back and silently skips entries that are not disposable.
		/// </summary>
		private void CleanUp()
		{
			// Clean up any managed memory
			foreach (object node in _clean_up_list)
			{
				IDisposable d = node as IDisposable;
				if (d != null)
				{
					d.Dispose();
				}
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.CleanUp();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	internal unsafe class NativeBufferNode : context_node_base, IDisposable
	{
		/// <summary>
		/// Released through the C runtime's free, so the buffer must come from the matching C
		/// runtime allocator.
		/// </summary>
		private sbyte* _ptr;

		[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern void free(void* ptr);

		// DISPOSE
		private void Release()
		{
			free(this._ptr);
		}

		private void ReleaseFinal()
		{
			free(this._ptr);
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.Release();
			}
			else
			{
				ReleaseFinal();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	// char* overloaded new operator marshalling.
	internal unsafe class HGlobalStringNode : context_node_base, IDisposable
	{
		/// <summary>
		/// Handle from StringToHGlobalAnsi, freed with FreeHGlobal, which is the matching release
		/// call.
		/// </summary>
		private IntPtr _ip;

		/// <summary>
		/// The caller passes the address of its own char pointer. After construction that pointer
		/// points into this node's buffer, so the node must outlive every use of it.
		/// </summary>
		public HGlobalStringNode(sbyte** _to_object, string _from_object)
		{
			// The string is marshalled as ANSI, so the sbyte* handed back points to single-byte
			// text.
			_ip = Marshal.StringToHGlobalAnsi(_from_object);
			*_to_object = (sbyte*)_ip.ToPointer();
		}

		private void Release()
		{
			// Zero means nothing was allocated, because StringToHGlobalAnsi returns zero for a
			// null string, so there is nothing to free.
			if (_ip != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(_ip);
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.Release();
			}
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
} // namespace msclr.interop

namespace info
{
	internal partial struct Program
	{
		/// <summary>
		/// Runs once, before Name or ConfigFile is first used. Element 0 of the command-line
		/// arguments is the program's executable path.
		/// </summary>
		static Program()
		{
			Name = Environment.GetCommandLineArgs()[0];
			ConfigFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
		}

		public static string Name;
		public static string ConfigFile;
		public const bool IgnorePrefilter = false;
	}

	internal struct Civil
	{
		public const string Name = "Civil";
		public const int VersionMajor = 1;
		public const int VersionMinor = 1;
		public const string FullName = "Civil.01.01";
		public const string IdPlugin = "Bentley.DgnECPlugin3";

		/// <summary>
		/// Static initializers run top to bottom, so FolderPath is set before SchemaFile and
		/// FileSeed are concatenated onto it. No separator is added, so these paths rely on
		/// BaseDirectory ending with one.
		/// </summary>
		public static string FolderPath = AppDomain.CurrentDomain.BaseDirectory;
		/// <summary>
		/// With FullName "Civil.01.01", this yields the base folder followed by
		/// "Civil.01.01.ecschema.xml".
		/// </summary>
		public static string SchemaFile = FolderPath + FullName + ".ecschema.xml";
		public static string FileSeed = FolderPath + "SampleICMSeed.dgn";
	}
} // namespace info

namespace icm
{
	public sealed class Ini
	{
		/// <summary>
		/// A null path falls back to the assembly name plus ".ini", resolved against the current
		/// directory by FileInfo. Either way Path holds an absolute path, so the profile API does
		/// not search the Windows directory as it does for bare file names.
		/// </summary>
		public Ini(string IniPath)
		{
			Path = null;
			FileInfo fi = new FileInfo(IniPath == null ? AppFileName : IniPath);
			Path = fi.FullName.ToString();
		}

		public Ini() : this(null) { }

		[DllImport("kernel32")]
		private static extern long GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string path);
		[DllImport("kernel32")]
		private static extern long WritePrivateProfileStringW([MarshalAs(UnmanagedType.LPWStr)] string lpAppName, [MarshalAs(UnmanagedType.LPWStr)] string lpKeyName, [MarshalAs(UnmanagedType.LPWStr)] string lpString, [MarshalAs(UnmanagedType.LPWStr)] string lpFileName);

		/// <summary>
		/// Also serves as the default section name. Every overload given a null section, and
		/// Write(Key, Value) in all cases, uses "&lt;AssemblyName&gt;.ini" as the section.
		/// </summary>
		private string AppFileName
		{
			get
			{
				return string.Concat(Assembly.GetExecutingAssembly().GetName().Name, ".ini");
			}
		}

		/// <summary>
		/// Fills a 255-character buffer. A missing key yields the "" default, and a longer value
		/// comes back cut to 254 characters plus the terminator.
		/// </summary>
		public string Read(string Key, string Section)
		{
			StringBuilder sb = new StringBuilder(255);
			GetPrivateProfileString(Section == null ? AppFileName : Section, Key, "", sb, 255, Path);
			return sb.ToString();
		}

		public string Read(string Key)
		{
			return Read(Key, null);
		}

		public void Write(string Key, string Value, string Section)
		{
			WritePrivateProfileStringW(Section == null ? AppFileName : Section, Key, Value, Path);
		}

		public void Write(string Key, string Value)
		{
			WritePrivateProfileStringW(AppFileName, Key, Value, Path);
		}

		/// <summary>
		/// Passing a null value makes WritePrivateProfileString delete the key.
		/// </summary>
		public void DeleteKey(string Key, string Section)
		{
			WritePrivateProfileStringW((Section == null ? AppFileName : Section), Key, null, Path);
		}

		public void DeleteKey(string Key)
		{
			DeleteKey(Key, null);
		}

		public void DeleteSection(string Section)
		{
			// A null key removes the whole section together with all its keys.
			WritePrivateProfileStringW((Section == null ? AppFileName : Section), null, null, Path);
		}

		public void DeleteSection()
		{
			DeleteSection(null);
		}

		/// <summary>
		/// Built on Read, so a key that is present but has an empty value counts as absent.
		/// </summary>
		public bool KeyExists(string Key, string Section)
		{
			return Read(Key, Section).Length > 0;
		}

		public bool KeyExists(string Key)
		{
			return Read(Key, null).Length > 0;
		}

		private string Path;
	}

	internal struct Log
	{
		/// <summary>
		/// Both names are relative, so the files are looked up in the current working directory.
		/// </summary>
		private const string ErrorFileName = "error.log";
		private const string AccessFileName = "access.log";

		/// <summary>
		/// Logging is opt-in: each log turns on only if its file already exists when Init runs.
		/// Call this before Access or Error, otherwise both flags stay false.
		/// </summary>
		public static void Init()
		{
			const bool is_ = true;
			if (File.Exists(ErrorFileName) == is_) m_error = true;
			if (File.Exists(AccessFileName) == is_) m_access = true;
		}

		public static void Access(string[] args)
		{
			if (m_access)
			{
				// An empty argument array is logged as a fixed message instead of an empty join.
				if (args.Length < 1)
				{
					File.AppendAllText(AccessFileName, string.Format("[{0}] Args is empty\n", DateTime.Now));
				}
				else
				{
					File.AppendAllText(AccessFileName, string.Format("[{0}] Args are [{1}]\n", DateTime.Now, string.Join(" | ", args)));
				}
			}
		}

		public static void Access(string action, string i, string o)
		{
			if (m_access)
			{
				// Produces, for example, "[time] Dump action | File input 'a.icm' : File output
				// 'b.xml'".
				File.AppendAllText(AccessFileName, string.Format("[{0}] {1} action | File input '{2}' : File output '{3}'\n", DateTime.Now, action, i, o));
			}
		}

		public static void Access(string data)
		{
			if (m_access)
			{
				File.AppendAllText(AccessFileName, string.Format("[{0}] {1}\n", DateTime.Now, data));
			}
		}

		/// <summary>
		/// Always echoed to the console. It is appended to error.log only when Init found that
		/// file.
		/// </summary>
		public static void Error(string data)
		{
			string res = string.Format("[{0}] {1}\n", DateTime.Now, data);
			Console.WriteLine(res);
			if (m_error)
			{
				File.AppendAllText(ErrorFileName, res);
			}
		}

		private static bool m_error = false;
		private static bool m_access = false;
	}
} // namespace icm

namespace handler
{
	public class FileHandler : BaseHandler
	{
		public string InputFile
		{
			get
			{
				return ifile_;
			}
			set
			{
				ifile_ = value;
			}
		}

		public string OutputFile
		{
			get
			{
				return ofile_;
			}
			set
			{
				ofile_ = value;
			}
		}

		public FileHandler(string ifile, string ofile)
		{
			ifile_ = ifile;
			ofile_ = ofile;
		}

		public FileHandler()
		{
			ifile_ = null;
			ofile_ = null;
		}

		/// <summary>
		/// Entry point for running a handler. Subclasses change behaviour by overriding DoExec; the
		/// base version does nothing and reports success.
		/// </summary>
		public virtual bool op_FunctionCall()
		{
			return DoExec();
		}

		protected virtual bool DoExec()
		{
			return true; //virtual
		}

		public void SetInputFile(string file)
		{
			ifile_ = file;
		}

		public void SetOutputFile(string file)
		{
			ofile_ = file;
		}

		/// <summary>
		/// Protected fields behind InputFile, OutputFile and the Set methods. Subclasses read them
		/// directly.
		/// </summary>
		protected string ifile_;
		protected string ofile_;
	} // class FileHandler

	public sealed class DumpHandler : FileHandler
	{
		public DumpHandler()
		{
		}

		protected sealed override bool DoExec()
		{
			icm.Controller controller;
			try
			{
				string i = ifile_;
				string o = ofile_;
				icm.Log.Access("Dump", i, o);
				// Checked before any controller is created, so a missing input fails straight into
				// the catch below and returns false.
				if (File.Exists(ifile_) == false) throw new ArgumentException("File '" + InputFile + "' doesn't exist");

				controller = new icm.Controller();
				string file = ifile_;
				// open must come before DumpIcmFile. When either throws, Dispose is skipped and
				// the error is logged.
				controller.open(file);
				string output = ofile_;
				controller.DumpIcmFile(output);
				((IDisposable)controller).Dispose();
			}
			catch (Exception e)
			{
				// Every exception, including the missing-file one, is turned into one logged
				// message and a false return.
				icm.Log.Error("Error while dumping data to xml from '" + ifile_ + "' file. " + e.ToString());
				return false;
			}

			// Returns true only when the dump completed; failures return false above.
			return true;
		}
	} // class DumpHandler
} // namespace handler

namespace symb
{
	using belleno.ie;

	/// <summary>
	/// Helpers around a geometry's extended-data dictionary. ContainsKey and ContainsKeys accept a
	/// null geometry or dictionary and return false, but the get methods don't check and need both
	/// to be non-null.
	/// </summary>
	public struct ExtendedData
	{
		public static bool ContainsKey(IGeometry geometry, string name)
		{
			return (geometry != null && geometry.ExtendedData != null) ? geometry.ExtendedData.ContainsKey(name) : false;
		}
		public static bool ContainsKeys(IGeometry geometry, string key1, string key2, string key3)
		{
			return (geometry != null && geometry.ExtendedData != null) ? (geometry.ExtendedData.ContainsKey(key1) && geometry.ExtendedData.ContainsKey(key2) && geometry.ExtendedData.ContainsKey(key3)) : false;
		}
		public static bool ContainsKeys(IGeometry geometry, string key1, string key2)
		{
			return (geometry != null && geometry.ExtendedData != null) ? (geometry.ExtendedData.ContainsKey(key1) && geometry.ExtendedData.ContainsKey(key2)) : false;
		}

		/// <summary>
		/// Returns the fallback when the key is absent. When the key is present but not stored as
		/// uint, Convert.ToUInt32 is applied to the raw value, which throws for negative or
		/// non-numeric data.
		/// </summary>
		public static uint getUint32(IGeometry geometry, string name, uint value)
		{
			uint _value = value;
			if (geometry.ExtendedData.ContainsKey(name))
			{
				if (!geometry.ExtendedData.TryGetValueAs<uint>(name, out _value))
				{
					_value = Convert.ToUInt32(geometry.ExtendedData[name]);
				}
			}
			return _value;
		}
		public static uint getInt32(IGeometry geometry, string name, int value)
		{
			int _value = value;
			if (geometry.ExtendedData.ContainsKey(name))
			{
				if (!geometry.ExtendedData.TryGetValueAs<int>(name, out _value))
				{
					_value = Convert.ToInt32(geometry.ExtendedData[name]);
				}
			}
			// The cast reinterprets the bits: a stored -1 comes back as 4294967295, and BaseStyle
			// casts it back to int -1.
			return ((uint)_value);
		}
		public static uint getInt16(IGeometry geometry, string name, short value)
		{
			short _value = value;
			if (geometry.ExtendedData.ContainsKey(name))
			{
				if (!geometry.ExtendedData.TryGetValueAs<short>(name, out _value))
				{
					_value = Convert.ToInt16(geometry.ExtendedData[name]);
				}
			}
			// The short is sign-extended before the cast, so -1 becomes 4294967295 while 5 stays
			// 5.
			return ((uint)_value);
		}
		public static double getDouble(IGeometry geometry, string name, double value)
		{
			double _value = value;
			if (geometry.ExtendedData.ContainsKey(name))
			{
				if (!geometry.ExtendedData.TryGetValueAs<double>(name, out _value))
				{
					_value = Convert.ToDouble(geometry.ExtendedData[name]);
				}
			}
			return _value;
		}
		public static bool getBool(IGeometry geometry, string name, bool @is)
		{
			bool _value = @is;
			if (geometry.ExtendedData.ContainsKey(name))
			{
				if (!geometry.ExtendedData.TryGetValueAs<bool>(name, out _value))
				{
					_value = Convert.ToBoolean(geometry.ExtendedData[name]);
				}
			}
			return _value;
		}
		/// <summary>
		/// Returns null when the key is absent; there is no fallback parameter.
		/// </summary>
		public static string getString(IGeometry geometry, string name)
		{
			string _value = null;
			if (geometry.ExtendedData.ContainsKey(name))
			{
				if (!geometry.ExtendedData.TryGetValueAs<string>(name, out _value))
				{
					_value = Convert.ToString(geometry.ExtendedData[name]);
				}
			}
			return _value;
		}
	}

	/// <summary>
	/// RGB color whose packed form puts red in the low byte, green in the next byte and blue in the
	/// third.
	/// </summary>
	public sealed class Color
	{
		public uint R
		{
			get
			{
				return r_;
			}
			set
			{
				r_ = value;
			}
		}
		public uint G
		{
			get
			{
				return g_;
			}
			set
			{
				g_ = value;
			}
		}
		public uint B
		{
			get
			{
				return b_;
			}
			set
			{
				b_ = value;
			}
		}
		public uint ColorRefValue
		{
			get
			{
				return color_;
			}
			set
			{
				color_ = value;
			}
		}
		public bool IsColorByLayer
		{
			get
			{
				return is_;
			}
			set
			{
				is_ = value;
			}
		}

		/// <summary>
		/// Narrows each component to a byte, so a value over 255 keeps only its low 8 bits; for
		/// example, 300 becomes 44.
		/// </summary>
		public RgbColorDef op_Implicit()
		{
			RgbColorDef rgb = new RgbColorDef((byte)r_, (byte)g_, (byte)b_);
			return rgb;
		}

		/// <summary>
		/// Asks the map for its nearest entry and keeps it only on an exact RGB match. Otherwise it
		/// returns uint.MaxValue, which reads as -1 after the cast to int.
		/// </summary>
		public int ClosestId(DgnColorMap map)
		{
			RgbColorDef src = op_Implicit();
			uint id = map.FindClosestMatch(ref src);
			RgbColorDef dst = map.GetColor((int)id);
			return (int)((src.R == dst.R && src.G == dst.G && src.B == dst.B) ? id : uint.MaxValue);
		}

		public Color(IGeometry geometry)
		{
			if (geometry != null && geometry.ExtendedData != null)
			{
				// The three component keys take precedence over the packed "color" key; for
				// example, R=0x10, G=0x20, B=0x30 packs to 0x302010. Without all three, only the
				// packed value is read and the components stay 0.
				if (ExtendedData.ContainsKeys(geometry, "color_R", "color_G", "color_B"))
				{
					r_ = ExtendedData.getUint32(geometry, "color_R", 0);
					g_ = ExtendedData.getUint32(geometry, "color_G", 0);
					color_ = ((uint)(byte)(b_ = ExtendedData.getUint32(geometry, "color_B", 0)) << 8 | (byte)g_) << 8 | (byte)r_;
				}
				else
				{
					color_ = ExtendedData.getUint32(geometry, "color", 0);
				}
				// A missing key defaults to following the level.
				is_ = ExtendedData.getBool(geometry, "colorByLevel", true);
			}
		}
		public Color(RgbColorDef id)
		{
			r_ = id.R;
			g_ = id.G;
			b_ = id.B;
			is_ = false;
			color_ = ((uint)(byte)b_ << 8 | (byte)g_) << 8 | (byte)r_;
		}
		/// <summary>
		/// Unpacks with the same layout, so 0x302010 gives R=0x10, G=0x20, B=0x30. Any top byte is
		/// kept only in the packed value.
		/// </summary>
		public Color(uint id, bool @is)
		{
			color_ = id;
			r_ = (byte)id;
			g_ = (byte)(id >> 8);
			b_ = (byte)(id >> 16);
			is_ = @is;
		}
		public Color() { }

		/// <summary>
		/// Writes the packed value, the by-level flag and all three components, so a Color later
		/// built from this geometry reads the component keys.
		/// </summary>
		public void instanceSymbology(IGeometry geom)
		{
			if (geom != null)
			{
				geom.ExtendedDataValueSetter.Add("color", color_);
				geom.ExtendedDataValueSetter.Add("colorByLevel", is_);
				uint r, g, b;
				geom.ExtendedDataValueSetter.Add("color_R", r = r_);
				geom.ExtendedDataValueSetter.Add("color_G", g = g_);
				geom.ExtendedDataValueSetter.Add("color_B", b = b_);
			}
		}

		private uint color_;
		private uint r_;
		private uint g_;
		private uint b_;
		/// <summary>
		/// Defaults to by-level for the parameterless constructor and when the geometry has no
		/// extended data.
		/// </summary>
		private bool is_ = true;
	}

	public abstract class BaseStyle
	{
		public int Value
		{
			get
			{
				return style_;
			}
			set
			{
				style_ = value;
			}
		}
		public bool IsStyleByLayer
		{
			get
			{
				return is_;
			}
			set
			{
				is_ = value;
			}
		}

		/// <summary>
		/// Reads "style" through getInt32 so that negative codes survive the round trip through
		/// uint. "styleByLevel" defaults to true when absent.
		/// </summary>
		public BaseStyle(IGeometry geometry)
		{
			if (geometry != null && geometry.ExtendedData != null)
			{
				style_ = (int)ExtendedData.getInt32(geometry, "style", 0);
				is_ = ExtendedData.getBool(geometry, "styleByLevel", true);
			}
		}
		public BaseStyle(LevelDefinitionLineStyle style)
		{
			style_ = (int)style.Code;
			is_ = false;
		}
		public BaseStyle(int style, bool @is)
		{
			style_ = style;
			is_ = @is;
		}
		public BaseStyle()
		{
		}
		/// <summary>
		/// Each derived style decides which keys it writes; updateSymbology is the shared writer
		/// for the "style" and "styleByLevel" pair.
		/// </summary>
		public abstract void instanceSymbology(IGeometry geom);

		protected void updateSymbology(IGeometry geom)
		{
			if (geom != null)
			{
				geom.ExtendedDataValueSetter.Add("styleByLevel", is_);
				geom.ExtendedDataValueSetter.Add("style", style_);
			}
		}

		private int style_;
		private bool is_;
	}

	public sealed class Width
	{
		public uint Value
		{
			get
			{
				return weight_;
			}
			set
			{
				weight_ = value;
			}
		}
		public bool IsWidthByLayer
		{
			get
			{
				return is_;
			}
			set
			{
				is_ = value;
			}
		}

		/// <summary>
		/// A missing "weight" gives 0, and a missing "weightByLevel" gives by-level.
		/// </summary>
		public Width(IGeometry geometry)
		{
			if (geometry != null && geometry.ExtendedData != null)
			{
				weight_ = ExtendedData.getUint32(geometry, "weight", 0);
				is_ = ExtendedData.getBool(geometry, "weightByLevel", true);
			}
		}
		public Width(uint w, bool @is)
		{
			weight_ = w;
			is_ = @is;
		}
		public Width() { }

		public void instanceSymbology(IGeometry geom)
		{
			if (geom != null)
			{
				geom.ExtendedDataValueSetter.Add("weightByLevel", is_);
				geom.ExtendedDataValueSetter.Add("weight", weight_);
			}
		}

		private uint weight_;
		private bool is_ = true;
	}

	public sealed partial class Level
	{
		public string Name
		{
			get
			{
				return name_;
			}
			set
			{
				name_ = value;
			}
		}
		public string Description
		{
			get
			{
				return desc_;
			}
			set
			{
				desc_ = value;
			}
		}
		public uint Id
		{
			get
			{
				return id_;
			}
			set
			{
				id_ = value;
			}
		}

		/// <summary>
		/// The description is not read from extended data, so it stays null here.
		/// </summary>
		public Level(IGeometry geometry)
		{
			if (geometry != null && geometry.ExtendedData != null)
			{
				name_ = ExtendedData.getString(geometry, "level");
				id_ = ExtendedData.getUint32(geometry, "levelId", 0);
			}
		}
		public Level(string name, string desc, uint id)
		{
			name_ = name;
			desc_ = desc;
			id_ = id;
		}
		public Level(string name, uint id)
		{
			name_ = name;
			id_ = id;
		}
		public Level()
		{
		}

		/// <summary>
		/// An empty name and an id of 0 are treated as unset and are not written.
		/// </summary>
		public void instanceSymbology(IGeometry geom)
		{
			if (geom != null)
			{
				if (!string.IsNullOrEmpty(name_))
					geom.ExtendedDataValueSetter.Add("level", name_);
				uint id = id_;
				if (id != 0)
					geom.ExtendedDataValueSetter.Add("levelId", id);
			}
		}

		private string name_;
		private string desc_;
		private uint id_;
	}

	public class BaseSymb
	{
		public Level Level
		{
			get
			{
				return level_;
			}
			set
			{
				level_ = value;
			}
		}
		public Color Color
		{
			get
			{
				return color_;
			}
			set
			{
				color_ = value;
			}
		}
		public Width Width
		{
			get
			{
				return width_;
			}
			set
			{
				width_ = value;
			}
		}
		public BaseStyle Style
		{
			get
			{
				return style_;
			}
			set
			{
				style_ = value;
			}
		}

		public BaseSymb()
		{
		}

		/// <summary>
		/// A null layer pointer leaves the current level unchanged.
		/// </summary>
		public unsafe void initLevel(DexLayer* l)
		{
			if (l != null)
			{
				level_ = new Level(l);
			}
		}

		/// <summary>
		/// Writes the parts in the order level, color, style, width. Parts left null are skipped,
		/// so only assigned parts reach the geometry.
		/// </summary>
		public virtual void instance(IGeometry geom)
		{
			if (geom != null)
			{
				Level level = level_;
				if (level != null) level.instanceSymbology(geom);
				Color color = color_;
				if (color != null) color.instanceSymbology(geom);
				BaseStyle style = style_;
				if (style != null) style.instanceSymbology(geom);
				Width width = width_;
				if (width != null) width.instanceSymbology(geom);
			}
		}

		private Level level_;
		private Color color_;
		private BaseStyle style_;
		private Width width_;
	}

	public sealed class AreaStyle : BaseStyle
	{
		public int Mode
		{
			get
			{
				return mode_;
			}
			set
			{
				mode_ = value;
			}
		}
		public bool IsFillByLayer
		{
			get
			{
				return is_;
			}
			set
			{
				is_ = value;
			}
		}

		/// <summary>
		/// The base constructor reads "style" and "styleByLevel" into BaseStyle's own fields. The
		/// fill keys go into this class's separate style_ and is_, which are what instanceSymbology
		/// writes.
		/// </summary>
		public AreaStyle(IGeometry geometry) : base(geometry)
		{
			if (geometry != null && geometry.ExtendedData != null)
			{
				style_ = (int)ExtendedData.getUint32(geometry, "selvatro_fillStyle", 0);
				is_ = ExtendedData.getBool(geometry, "selvatro_fillStyleByLevel", false);
				mode_ = (int)ExtendedData.getInt32(geometry, "fillMode", 0);
			}
		}
		public AreaStyle(int style, bool @is) : base(style, @is) { style_ = style; is_ = @is; }

		/// <summary>
		/// Maps the fill enum to 1 through 5 and everything else to 0. fromInt is its inverse and
		/// sends any index outside 1 through 5 to eFillStyle_None.
		/// </summary>
		public static int fromDex(DexDrawAreaProperties.EFillStyleType type)
		{
			switch (type)
			{
				case DexDrawAreaProperties.EFillStyleType.eFillStyle_Solid: return 1;
				case DexDrawAreaProperties.EFillStyleType.eFillStyle_Outlined: return 2;
				case DexDrawAreaProperties.EFillStyleType.eFillStyle_Pattern: return 3;
				case DexDrawAreaProperties.EFillStyleType.eFillStyle_Custom: return 4;
				case DexDrawAreaProperties.EFillStyleType.eFillStyle_PatternReverse: return 5;
			}
			return 0; // eFillStyle_None
		}

		public static DexDrawAreaProperties.EFillStyleType fromInt(int index)
		{
			switch (index)
			{
				case 1: return DexDrawAreaProperties.EFillStyleType.eFillStyle_Solid;
				case 2: return DexDrawAreaProperties.EFillStyleType.eFillStyle_Outlined;
				case 3: return DexDrawAreaProperties.EFillStyleType.eFillStyle_Pattern;
				case 4: return DexDrawAreaProperties.EFillStyleType.eFillStyle_Custom;
				case 5: return DexDrawAreaProperties.EFillStyleType.eFillStyle_PatternReverse;
			}
			return DexDrawAreaProperties.EFillStyleType.eFillStyle_None;
		}

		/// <summary>
		/// Returns an AreaStyle only when all three fill keys exist, and null otherwise, so callers
		/// can tell "no fill data" apart from a default fill.
		/// </summary>
		public static AreaStyle init(IGeometry geom)
		{
			if (geom != null && geom.ExtendedData != null && ExtendedData.ContainsKeys(geom, "selvatro_fillStyle", "selvatro_fillStyleByLevel", "fillMode"))
			{
				return new AreaStyle(geom);
			}
			return null;
		}

		public sealed override void instanceSymbology(IGeometry geom)
		{
			if (geom != null)
			{
				geom.ExtendedDataValueSetter.Add("selvatro_fillStyle", style_);
				// Written from IsFillByLayer.
				geom.ExtendedDataValueSetter.Add("selvatro_fillStyleByLevel", is_);
				geom.ExtendedDataValueSetter.Add("fillMode", mode_);
			}
		}

		private int style_;
		private int mode_;
		private bool is_ = true;
	}
} // namespace symb
