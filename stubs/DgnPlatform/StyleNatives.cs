// Stands in for the CAD platform's native core: the native objects behind 088's styles and materials' procedures.
// A native object's settings are kept in a property bag tied to its address (what is set is read back);
// a named style (detailing symbol style …) is an entry of the design file's named tables
// (DesignFileData.Entry(table, name)): it is read from there when made and written back by Write.
// Rendering of procedures, textures and printing is not done here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using Bentley.DgnPlatform.Store;

namespace Bentley.DgnPlatform.Store
    {
    /// <summary>The settings of native objects, by the object's address and the setting's name.</summary>
    public static unsafe class NativeBag
        {
        static readonly Dictionary<IntPtr, Dictionary<string, object>> s_bags = new Dictionary<IntPtr, Dictionary<string, object>> ();

        public static Dictionary<string, object> Of (void* native)
            {
            lock (s_bags)
                {
                Dictionary<string, object> bag;
                if (!s_bags.TryGetValue ((IntPtr)native, out bag))
                    s_bags[(IntPtr)native] = bag = new Dictionary<string, object> ();
                return bag;
                }
            }

        public static T Get<T> (void* native, string name)
            {
            object v;
            if (null == native || !Of (native).TryGetValue (name, out v) || !(v is T))
                return default (T);
            return (T)v;
            }

        public static void Set (void* native, string name, object value)
            {
            if (null != native)
                Of (native)[name] = value;
            }

        public static void Copy (void* target, void* source)
            {
            if (null == target || null == source || target == source)
                return;
            Dictionary<string, object> t = Of (target);
            t.Clear ();
            foreach (KeyValuePair<string, object> kv in Of (source))
                t[kv.Key] = kv.Value;
            }

        public static bool Equal (void* a, void* b)
            {
            if (a == b)
                return true;
            if (null == a || null == b)
                return false;
            Dictionary<string, object> x = Of (a), y = Of (b);
            return x.Count == y.Count && x.All (kv => y.ContainsKey (kv.Key) && Equals (y[kv.Key], kv.Value));
            }

        /// <summary>A new native object block (its settings live in its bag).</summary>
        public static void* NewBlock ()
            {
            IntPtr p = Marshal.AllocHGlobal (16);
            *(long*)p = 0;
            *((long*)p + 1) = 0;
            return (void*)p;
            }

        public static void Forget (void* native)
            {
            lock (s_bags)
                s_bags.Remove ((IntPtr)native);
            }
        }

    /// <summary>A named style of a design file being read or edited: a copy of its named-table entry until Write.</summary>
    public sealed class NamedStyleData
        {
        public DesignFileData File;
        public string Table, Name;
        public readonly Dictionary<string, string> Values = new Dictionary<string, string> ();

        static readonly Dictionary<IntPtr, NamedStyleData> s_styles = new Dictionary<IntPtr, NamedStyleData> ();

        /// <summary>A native block for the style of that name, holding a copy of its entry.</summary>
        public static unsafe void* Open (DesignFileData file, string table, string name)
            {
            NamedStyleData s = new NamedStyleData { File = file, Table = table, Name = name };
            Dictionary<string, Dictionary<string, string>> t;
            if (file.Tables.TryGetValue (table, out t) && t.ContainsKey (name))
                foreach (KeyValuePair<string, string> kv in t[name])
                    s.Values[kv.Key] = kv.Value;
            IntPtr p = Marshal.AllocHGlobal (16);
            lock (s_styles)
                s_styles[p] = s;
            return (void*)p;
            }

        public static unsafe NamedStyleData Of (void* native)
            {
            NamedStyleData s;
            lock (s_styles)
                return null != native && s_styles.TryGetValue ((IntPtr)native, out s) ? s : null;
            }

        public static unsafe void Free (void* native)
            {
            lock (s_styles)
                if (null == native || !s_styles.Remove ((IntPtr)native))
                    return;
            Marshal.FreeHGlobal ((IntPtr)native);
            }

        /// <summary>Whether the file holds an entry of this style's name.</summary>
        public bool IsPersisted
            {
            get
                {
                Dictionary<string, Dictionary<string, string>> t;
                return null != File && File.Tables.TryGetValue (Table, out t) && t.ContainsKey (Name);
                }
            }

        /// <summary>Stores the style in a file as a new entry; ERROR when the file already holds one of that name.</summary>
        public int Add (DesignFileData file)
            {
            if (null == file)
                return DgnPlatformNativeModule.ERROR;
            File = file;
            return IsPersisted ? DgnPlatformNativeModule.ERROR : Write ();
            }

        /// <summary>Rewrites the file's entry of this name; ERROR when the file holds none.</summary>
        public int Replace (DesignFileData file)
            {
            if (null == file)
                return DgnPlatformNativeModule.ERROR;
            File = file;
            return IsPersisted ? Write () : DgnPlatformNativeModule.ERROR;
            }

        /// <summary>Removes the file's entry of this name; ERROR when the file holds none or is read-only.</summary>
        public int Delete (DesignFileData file)
            {
            Dictionary<string, Dictionary<string, string>> t;
            if (null == file || file.ReadOnly || !file.Tables.TryGetValue (Table, out t) || !t.Remove (Name))
                return DgnPlatformNativeModule.ERROR;
            return DgnPlatformNativeModule.SUCCESS;
            }

        /// <summary>Takes over another style's settings (its id and name stay).</summary>
        public void CopyValues (NamedStyleData source)
            {
            if (null == source || source == this)
                return;
            string id = Get ("Id");
            Values.Clear ();
            foreach (KeyValuePair<string, string> kv in source.Values)
                if (kv.Key != "Id")
                    Values[kv.Key] = kv.Value;
            if (null != id)
                Values["Id"] = id;
            }

        /// <summary>The names of a file's entries in a table, in name order.</summary>
        public static List<string> Names (DesignFileData file, string table)
            {
            Dictionary<string, Dictionary<string, string>> t;
            return null != file && file.Tables.TryGetValue (table, out t) ? t.Keys.OrderBy (k => k, StringComparer.OrdinalIgnoreCase).ToList () : new List<string> ();
            }

        static readonly Dictionary<Tuple<object, string>, IntPtr> s_ansi = new Dictionary<Tuple<object, string>, IntPtr> ();

        /// <summary>A narrow native string that stays valid until the next one handed out for the same object and slot.</summary>
        public static unsafe sbyte* Ansi (object owner, string slot, string value)
            {
            if (null == value)
                return null;
            Tuple<object, string> key = Tuple.Create (owner, slot);
            lock (s_ansi)
                {
                IntPtr old;
                if (s_ansi.TryGetValue (key, out old))
                    Marshal.FreeHGlobal (old);
                IntPtr p = Marshal.StringToHGlobalAnsi (value);
                s_ansi[key] = p;
                return (sbyte*)p;
                }
            }

        public string Get (string key) { string v; return Values.TryGetValue (key, out v) ? v : null; }
        public long GetLong (string key) { long v; return long.TryParse (Get (key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; }
        public void Set (string key, object value) { Values[key] = System.Convert.ToString (value, CultureInfo.InvariantCulture); }

        /// <summary>The style's id: given from the file's element ids when first written.</summary>
        public ulong Id { get { return (ulong)GetLong ("Id"); } }

        /// <summary>Writes the style's settings to its named-table entry; ERROR on a read-only file.</summary>
        public int Write ()
            {
            if (null == File || File.ReadOnly)
                return DgnPlatformNativeModule.ERROR;
            if (0 == Id)
                Set ("Id", ++File.LastElementId);
            Dictionary<string, string> e = File.Entry (Table, Name);
            e.Clear ();
            foreach (KeyValuePair<string, string> kv in Values)
                e[kv.Key] = kv.Value;
            return DgnPlatformNativeModule.SUCCESS;
            }
        }
    }

namespace Bentley.DgnPlatform
    {
    public enum DetailSymbolStyleCellNameProperty { CalloutMainTerminator, DrawingBoundaryMainTerminator, DrawingBoundaryTitle, ElevationCalloutMainTerminator, ElevationCalloutMainWing, InteriorElevationCalloutMainTerminator, InteriorElevationCalloutMainWing, PlanCalloutMainTerminator, PlanCalloutMainWing, PlanCalloutTailTerminator, PlanCalloutTailWing, SectionCalloutMainTerminator, SectionCalloutMainWing, SectionCalloutTailTerminator, SectionCalloutTailWing, TitleText }
    public enum DetailSymbolStyleColorProperty { CalloutDetailArea, CalloutLeader, CalloutMainTerminator, DrawingBoundaryMainTerminator, DrawingBoundaryTitle, ElevationCalloutMainTerminator, ElevationCalloutMainWing, InteriorElevationCalloutMainTerminator, InteriorElevationCalloutMainWing, PlanCalloutLeader, PlanCalloutMainTerminator, PlanCalloutMainWing, PlanCalloutTailTerminator, PlanCalloutTailWing, SectionCalloutLeader, SectionCalloutMainTerminator, SectionCalloutMainWing, SectionCalloutTailTerminator, SectionCalloutTailWing, TitleText }
    public enum DetailSymbolStyleLineStyleProperty { CalloutDetailArea, CalloutLeader, CalloutMainTerminator, DrawingBoundaryMainTerminator, DrawingBoundaryTitle, ElevationCalloutMainTerminator, ElevationCalloutMainWing, InteriorElevationCalloutMainTerminator, InteriorElevationCalloutMainWing, PlanCalloutLeader, PlanCalloutMainTerminator, PlanCalloutMainWing, PlanCalloutTailTerminator, PlanCalloutTailWing, SectionCalloutLeader, SectionCalloutMainTerminator, SectionCalloutMainWing, SectionCalloutTailTerminator, SectionCalloutTailWing, TitleText }
    public enum DetailSymbolStyleWeightProperty { CalloutDetailArea, CalloutLeader, CalloutMainTerminator, DrawingBoundaryMainTerminator, DrawingBoundaryTitle, ElevationCalloutMainTerminator, ElevationCalloutMainWing, InteriorElevationCalloutMainTerminator, InteriorElevationCalloutMainWing, PlanCalloutLeader, PlanCalloutMainTerminator, PlanCalloutMainWing, PlanCalloutTailTerminator, PlanCalloutTailWing, SectionCalloutLeader, SectionCalloutMainTerminator, SectionCalloutMainWing, SectionCalloutTailTerminator, SectionCalloutTailWing, TitleText }
    public enum DetailSymbolStyleLevelProperty { Callout, DrawingBoundary, ElevationCallout, InteriorElevationCallout, PlanCallout, SectionCallout, TitleText }

    /// <summary>A detailing symbol style: an entry of the file's "DetailingSymbolStyle" table.</summary>
    public unsafe partial struct DetailingSymbolStyle
        {
        public const string Table = "DetailingSymbolStyle";

        static NamedStyleData S (DetailingSymbolStyle* s) { return NamedStyleData.Of (s); }

        /// <summary>The style of that name in the file (its current settings), or null for a missing file.</summary>
        public static DetailingSymbolStyle* Open (DgnFile* file, char* name)
            {
            DesignFileData d = NativeStore.File (file);
            return null == d || null == name ? null : (DetailingSymbolStyle*)NamedStyleData.Open (d, Table, new string (name));
            }
        public static void Free (DetailingSymbolStyle* s) { NamedStyleData.Free (s); }
        public static char* GetName (DetailingSymbolStyle* s) { NamedStyleData d = S (s); return null == d ? null : NativeStore.String (d, "Name", d.Name); }

        public static int Write (DetailingSymbolStyle* s) { NamedStyleData d = S (s); return null == d ? DgnPlatformNativeModule.ERROR : d.Write (); }
        public static ulong GetID (DetailingSymbolStyle* s) { NamedStyleData d = S (s); return null == d ? 0 : d.Id; }
        public static DgnFile* GetDgnFile (DetailingSymbolStyle* s) { NamedStyleData d = S (s); return null == d ? null : NativeStore.FileP (d.File); }
        /// <summary>A style is in use when an element of the file names it (ElementData.Text holds the style name of a detail symbol).</summary>
        public static bool IsStyleInUse (DetailingSymbolStyle* s)
            {
            NamedStyleData d = S (s);
            return null != d && d.File.Models.Any (m => m.LiveElements.Any (e => string.Equals (e.Text, d.Name, StringComparison.OrdinalIgnoreCase) && e.Type == DetailSymbolElementType));
            }
        /// <summary>The element type that the stand-in gives detail symbols.</summary>
        public const int DetailSymbolElementType = 106;

        public static char* GetCellNameProperty (DetailingSymbolStyle* s, DetailSymbolStyleCellNameProperty p) { NamedStyleData d = S (s); return null == d ? null : NativeStore.String (d, "CellName." + p, d.Get ("CellName." + p) ?? ""); }
        public static void SetCellNameProperty (DetailingSymbolStyle* s, DetailSymbolStyleCellNameProperty p, char* value) { NamedStyleData d = S (s); if (null != d) d.Set ("CellName." + p, null == value ? "" : new string (value)); }
        public static uint GetColorProperty (DetailingSymbolStyle* s, DetailSymbolStyleColorProperty p) { NamedStyleData d = S (s); return null == d ? 0 : (uint)d.GetLong ("Color." + p); }
        public static void SetColorProperty (DetailingSymbolStyle* s, DetailSymbolStyleColorProperty p, uint value) { NamedStyleData d = S (s); if (null != d) d.Set ("Color." + p, value); }
        public static int GetLineStyleProperty (DetailingSymbolStyle* s, DetailSymbolStyleLineStyleProperty p) { NamedStyleData d = S (s); return null == d ? 0 : (int)d.GetLong ("LineStyle." + p); }
        public static void SetLineStyleProperty (DetailingSymbolStyle* s, DetailSymbolStyleLineStyleProperty p, int value) { NamedStyleData d = S (s); if (null != d) d.Set ("LineStyle." + p, value); }
        public static int GetWeightProperty (DetailingSymbolStyle* s, DetailSymbolStyleWeightProperty p) { NamedStyleData d = S (s); return null == d ? 0 : (int)d.GetLong ("Weight." + p); }
        public static void SetWeightProperty (DetailingSymbolStyle* s, DetailSymbolStyleWeightProperty p, int value) { NamedStyleData d = S (s); if (null != d) d.Set ("Weight." + p, value); }
        public static uint GetLevelProperty (DetailingSymbolStyle* s, DetailSymbolStyleLevelProperty p) { NamedStyleData d = S (s); return null == d ? 0 : (uint)d.GetLong ("Level." + p); }
        public static void SetLevelProperty (DetailingSymbolStyle* s, DetailSymbolStyleLevelProperty p, uint value) { NamedStyleData d = S (s); if (null != d) d.Set ("Level." + p, value); }
        public static bool GetFlag (DetailingSymbolStyle* s, string name) { NamedStyleData d = S (s); return null != d && d.Get (name) == "True"; }
        public static double GetDouble (DetailingSymbolStyle* s, string name) { NamedStyleData d = S (s); double v; return null != d && double.TryParse (d.Get (name), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0; }

        /// <summary>The names of the file's detailing symbol styles.</summary>
        public static List<string> Names (DgnFile* file) { return NamedStyleData.Names (NativeStore.File (file), Table); }
        }
    }

namespace Bentley.DgnPlatform
    {
    public static unsafe partial class NativeStore
        {
        /// <summary>The element reference an element handle is on.</summary>
        public static PersistentElementRef* RefOf (ElementHandle* eh) { return null == eh ? null : eh->m_ref; }
        }
    }

namespace Bentley.DgnPlatform
    {
    /// <summary>A report-node event as the native report manager raises it.</summary>
    public unsafe partial struct ECReportNodeEvent
        {
        public ulong Name;
        public int EventType;
        public DgnFile* File;
        public int NodeType;
        public ulong ElementId;
        public char* XPath;
        }
    }

namespace Bentley.DgnPlatform
    {
    /// <summary>The native light manager (opaque).</summary>
    public unsafe partial struct LightManager { }
    }

namespace Bentley.DgnPlatform
    {
    public unsafe partial struct LxoSetupNetLib
        {
        /// <summary>Two render setups are equal when they are one, or hold the same settings.</summary>
        public static bool Equals (LxoSetup* a, RenderStore* b, bool testSettingsOnly) { return Store.NativeBag.Equal (a, b); }
        }

    public unsafe partial struct DisplayStyleHandlerManager
        {
        /// <summary>Applying a display style to a view is the renderer's work: ERROR (0x8000) here.</summary>
        public static int dgnPlatformNET_applyDisplayStyleToView (DisplayStyle* style, ViewInfo* view) { return DgnPlatformNativeModule.ERROR; }
        /// <summary>Reinitializing the line-style system: nothing is cached here, SUCCESS.</summary>
        public static int dgnPlatformNETLSSReinitialize () { return DgnPlatformNativeModule.SUCCESS; }
        }
    }

namespace Bentley.DgnPlatform
    {
    /// <summary>A dimension style: an entry of the file's "DimensionStyle" table; its settings are kept by property until Add / ReplaceSettings.</summary>
    public unsafe partial struct DimensionStyle
        {
        public const string Table = "DimensionStyle";

        NamedStyleData S () { fixed (DimensionStyle* self = &this) return NamedStyleData.Of (self); }
        int Set (string kind, DimStyleProp prop, object value) { NamedStyleData d = S (); if (null == d) return DgnPlatformNativeModule.ERROR; d.Set (kind + "." + (int)prop, value); return DgnPlatformNativeModule.SUCCESS; }

        /// <summary>The style of that name in a file (a copy of its settings), or null for a missing file.</summary>
        public static DimensionStyle* Open (DgnFile* file, string name)
            {
            DesignFileData d = NativeStore.File (file);
            return null == d || null == name ? null : (DimensionStyle*)NamedStyleData.Open (d, Table, name);
            }
        public static List<string> Names (DgnFile* file) { return NamedStyleData.Names (NativeStore.File (file), Table); }
        public static void Free (DimensionStyle* s) { NamedStyleData.Free (s); }

        public int Add (DgnFile* file) { NamedStyleData d = S (); return null == d ? DgnPlatformNativeModule.ERROR : d.Add (NativeStore.File (file)); }
        public static int ReplaceSettings (DimensionStyle* settings, DgnFile* file) { NamedStyleData d = NamedStyleData.Of (settings); return null == d ? DgnPlatformNativeModule.ERROR : d.Replace (NativeStore.File (file)); }
        /// <summary>Makes the style one of another file (its settings go there on Add / ReplaceSettings).</summary>
        public int ConvertToFile (DgnFile* file)
            {
            NamedStyleData d = S ();
            DesignFileData f = NativeStore.File (file);
            if (null == d || null == f)
                return DgnPlatformNativeModule.ERROR;
            d.File = f;
            return DgnPlatformNativeModule.SUCCESS;
            }
        public void CopyValues (DimensionStyle* source) { NamedStyleData d = S (); if (null != d) d.CopyValues (NamedStyleData.Of (source)); }
        public ulong GetElementId () { NamedStyleData d = S (); return null == d ? 0 : d.Id; }
        public DgnFile* GetFile () { NamedStyleData d = S (); return null == d ? null : NativeStore.FileP (d.File); }
        public sbyte* GetName () { NamedStyleData d = S (); return null == d ? null : NamedStyleData.Ansi (d, "Name", d.Name); }
        public uint GetTextStyleId () { NamedStyleData d = S (); return null == d ? 0 : (uint)d.GetLong ("TextStyleId"); }

        public int SetAccuracyProp (byte value, DimStyleProp prop) { return Set ("Accuracy", prop, value); }
        public int SetBooleanProp (bool value, DimStyleProp prop) { return Set ("Boolean", prop, value); }
        public int SetCharProp (ushort value, DimStyleProp prop) { return Set ("Char", prop, value); }
        public int SetColorProp (uint value, DimStyleProp prop) { return Set ("Color", prop, value); }
        public int SetDistanceProp (double value, DimStyleProp prop, DgnModel* model) { return Set ("Distance", prop, value); }
        public int SetDoubleProp (double value, DimStyleProp prop) { return Set ("Double", prop, value); }
        public int SetFontProp (uint value, DimStyleProp prop) { return Set ("Font", prop, value); }
        public int SetIntegerProp (int value, DimStyleProp prop) { return Set ("Integer", prop, value); }
        public int SetLevelProp (uint value, DimStyleProp prop) { return Set ("Level", prop, value); }
        public int SetLineStyleProp (int value, DimStyleProp prop) { return Set ("LineStyle", prop, value); }
        public int SetWeightProp (uint value, DimStyleProp prop) { return Set ("Weight", prop, value); }
        public int SetTemplateFlagProp (ushort value, DimensionType dimensionType, DimStyleProp prop) { return Set ("TemplateFlag." + (int)dimensionType, prop, value); }
        /// <summary>Records the text style by its name (a text style is an entry of the file's "TextStyle" table).</summary>
        public int SetTextStyleProp (DgnTextStyle* textStyle, DimStyleProp prop) { NamedStyleData t = NamedStyleData.Of (textStyle); return Set ("TextStyle", prop, null == t ? "" : t.Name); }
        }
    }
