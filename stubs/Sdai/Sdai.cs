// Stands in for the IFC toolkit's SDAI interface as Bentley.IfcIO (172) calls it through its Module1: sessions,
// repositories and models of entity instances, each with its attributes by name and its aggregates, kept in memory.
// The stand-in has no compiled EXPRESS schema: an entity or an attribute is defined the first time a model names it,
// entity names are kept in lower case (as the toolkit hands them out) and no entity has a supertype.
// sdaiSaveChanges writes a model as a plain STEP-like text file (ISO-10303-21 header and FILE_SCHEMA, then one line
// an instance with its attributes named: #12=IFCWALL(GlobalId='...',Name='...');) and sdaiOpenModelBN reads that
// form back; a real IFC file's positional attributes are read under their positions ("1", "2", ...), since only the
// toolkit's schema knows their names. Every handle is a small unmanaged block whose first int names its object;
// an instance's block holds its step id at offset 24, where the toolkit's record keeps it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using Sdai;

public partial struct Sdai_Id { internal int handle; }
public partial struct Sdai_Id_aggr { internal int handle; }
public partial struct Sdai_ItrId { internal int handle; }
/// <summary>The toolkit's record of an instance; the step id is at offset 24.</summary>
public partial struct RoseStructure { internal int handle; }

/// <summary>The kinds of value an attribute or an aggregate member is read or written as.</summary>
public enum SdaiPrimitiveType
    {
    NOTYPE = 0, AGGR = 1, BINARY = 2, BOOLEAN = 3, ENUM = 4, INSTANCE = 5, INTEGER = 6, LOGICAL = 7, NUMBER = 8, STRING = 9, REAL = 10, SELECT = 11
    }

/// <summary>The SDAI functions; a caller's Module1 derives from this class, so its calls Module1.sdaiXyz (...) reach these.</summary>
public unsafe partial class SdaiNativeModule
    {
    protected SdaiNativeModule () { }

    static readonly List<object> s_objects = new List<object> { null };
    static readonly ConditionalWeakTable<object, Box> s_blocks = new ConditionalWeakTable<object, Box> ();
    sealed class Box { internal IntPtr p; }

    static T* Ptr<T> (object o) where T : unmanaged
        {
        if (null == o)
            return null;
        lock (s_objects)
            {
            Box b = s_blocks.GetOrCreateValue (o);
            if (IntPtr.Zero == b.p)
                {
                b.p = Marshal.AllocHGlobal (32);
                for (int i = 0; i < 32; i++)
                    ((byte*)b.p)[i] = 0;
                *(int*)b.p = s_objects.Count;
                s_objects.Add (o);
                if (o is Instance)
                    *(int*)((byte*)b.p + 24) = ((Instance)o).StepId;
                }
            return (T*)b.p;
            }
        }

    static T Target<T> (void* p) where T : class
        {
        if (null == p)
            return null;
        lock (s_objects)
            return s_objects[*(int*)p] as T;
        }

    // ---- sessions, repositories, models
    public static Sdai_Id* sdaiOpenSession () { return Ptr<Sdai_Id> (new Session ()); }
    public static int sdaiCloseSession (Sdai_Id* session) { return null == Target<Session> (session) ? 1 : 0; }

    /// <summary>A repository of the session; its models are the files it creates or opens.</summary>
    public static Sdai_Id* sdaiOpenRepositoryBN (Sdai_Id* session, string name)
        {
        Session s = Target<Session> (session);
        return null == s ? null : Ptr<Sdai_Id> (new Repository { Name = name });
        }

    public static int sdaiCloseRepository (Sdai_Id* repository)
        {
        Repository r = Target<Repository> (repository);
        if (null == r)
            return 1;
        foreach (Model m in r.Models)
            m.Open = false;
        return 0;
        }

    /// <summary>A new empty model of the schema, saved to the file of its name.</summary>
    public static Sdai_Id* sdaiCreateModelBN (Sdai_Id* repository, string name, string schemaName)
        {
        Repository r = Target<Repository> (repository);
        if (null == r || string.IsNullOrEmpty (name) || string.IsNullOrEmpty (schemaName))
            return null;
        Model m = new Model { Name = name, Schema = schemaName, Open = true };
        r.Models.Add (m);
        return Ptr<Sdai_Id> (m);
        }

    /// <summary>The model read from the file of that name; null when there is no such file or it is not an exchange file.</summary>
    public static Sdai_Id* sdaiOpenModelBN (Sdai_Id* repository, string name)
        {
        Repository r = Target<Repository> (repository);
        if (null == r || null == name || !File.Exists (name))
            return null;
        Model m = StepFile.Read (name);
        if (null == m)
            return null;
        m.Open = true;
        r.Models.Add (m);
        return Ptr<Sdai_Id> (m);
        }

    public static int sdaiEndModelAccess (Sdai_Id* model)
        {
        Model m = Target<Model> (model);
        if (null == m)
            return 1;
        m.Open = false;
        return 0;
        }

    public static int sdaiSaveChanges (Sdai_Id* model)
        {
        Model m = Target<Model> (model);
        if (null == m || !m.Open)
            return 1;
        StepFile.Write (m);
        return 0;
        }

    public static string sdaiGetModelSchema (Sdai_Id* model) { Model m = Target<Model> (model); return null == m ? null : m.Schema; }

    /// <summary>Every instance of the model, in the order of their step ids.</summary>
    public static Sdai_Id_aggr* sdaiGetModelInstances (Sdai_Id* model)
        {
        Model m = Target<Model> (model);
        if (null == m)
            return null;
        return Ptr<Sdai_Id_aggr> (new Aggregate { Items = new List<object> (m.Instances) });
        }

    // ---- entities and attributes
    /// <summary>The entity of that name in the model's schema (defined on first use); null for a name that is not an identifier.</summary>
    public static Sdai_Id* sdaiGetEntity (Sdai_Id* model, string name)
        {
        Model m = Target<Model> (model);
        return null == m ? null : Ptr<Sdai_Id> (m.Entity (name));
        }

    public static string sdaiGetEntityName (Sdai_Id* entity) { Entity e = Target<Entity> (entity); return null == e ? null : e.Name; }
    public static Sdai_Id* sdaiGetEntitySupertype (Sdai_Id* entity) { Entity e = Target<Entity> (entity); return null == e ? null : Ptr<Sdai_Id> (e.Super); }

    /// <summary>The attribute of that name of the entity (defined on first use).</summary>
    public static Sdai_Id* sdaiGetAttrDefinition (Sdai_Id* entity, string name)
        {
        Entity e = Target<Entity> (entity);
        if (null == e || !Model.IsIdentifier (name))
            return null;
        AttrDef a;
        if (!e.Attributes.TryGetValue (name, out a))
            e.Attributes[name] = a = new AttrDef { Owner = e, Name = name };
        return Ptr<Sdai_Id> (a);
        }

    public static string sdaiGetAttrName (Sdai_Id* attr) { AttrDef a = Target<AttrDef> (attr); return null == a ? null : a.Name; }

    // ---- instances
    public static Sdai_Id* sdaiCreateInstanceBN (Sdai_Id* model, string entityName)
        {
        Model m = Target<Model> (model);
        Entity e = null == m ? null : m.Entity (entityName);
        return null == e || !m.Open ? null : Ptr<Sdai_Id> (m.Add (e, 0));
        }

    public static Sdai_Id* sdaiGetInstanceType (Sdai_Id* instance) { Instance i = Target<Instance> (instance); return null == i ? null : Ptr<Sdai_Id> (i.Type); }

    public static int sdaiIsKindOf (Sdai_Id* instance, Sdai_Id* entity)
        {
        Instance i = Target<Instance> (instance);
        Entity want = Target<Entity> (entity);
        for (Entity e = null == i ? null : i.Type; null != e && null != want; e = e.Super)
            if (e == want)
                return 1;
        return 0;
        }

    /// <summary>The record of an instance (its block), or null for anything else.</summary>
    public static RoseStructure* _sdaiGetRoseStructure (Sdai_Id* instance) { return null == Target<Instance> (instance) ? null : (RoseStructure*)instance; }

    /// <summary>1 when the attribute of the instance holds a value.</summary>
    public static int sdaiTestAttr (Sdai_Id* instance, Sdai_Id* attr) { return null == Value (instance, attr) ? 0 : 1; }

    static object Value (Sdai_Id* instance, Sdai_Id* attr)
        {
        Instance i = Target<Instance> (instance);
        AttrDef a = Target<AttrDef> (attr);
        object v = null;
        if (null != i && null != a)
            i.Values.TryGetValue (a.Name, out v);
        return v;
        }

    /// <summary>
    /// Reads an attribute as the type asked for into value: INTEGER, BOOLEAN and LOGICAL an int (0 false, 1 true,
    /// 2 unknown), REAL a double, STRING and ENUM a char* (a typed or numeric value as its text), INSTANCE an Sdai_Id*,
    /// AGGR an Sdai_Id_aggr*. Returns value, or null when the attribute is unset or not of that kind.
    /// </summary>
    public static Sdai_Id* sdaiGetAttr (Sdai_Id* instance, Sdai_Id* attr, SdaiPrimitiveType type, void* value)
        {
        return Convert (Value (instance, attr), type, value) ? (Sdai_Id*)value : null;
        }

    public static int sdaiPutAttr (Sdai_Id* instance, Sdai_Id* attr, SdaiPrimitiveType type, int value)
        {
        object v = value;
        if (SdaiPrimitiveType.BOOLEAN == type || SdaiPrimitiveType.LOGICAL == type)
            v = new Logical (value);
        else if (SdaiPrimitiveType.REAL == type || SdaiPrimitiveType.NUMBER == type)
            v = (double)value;
        return Put (instance, attr, v);
        }

    public static int sdaiPutAttr (Sdai_Id* instance, Sdai_Id* attr, SdaiPrimitiveType type, double value) { return Put (instance, attr, value); }

    /// <summary>STRING puts the text, ENUM the enumeration item of that name.</summary>
    public static int sdaiPutAttr (Sdai_Id* instance, Sdai_Id* attr, SdaiPrimitiveType type, string value)
        {
        return Put (instance, attr, null == value ? null : SdaiPrimitiveType.ENUM == type ? (object)new Enumeration (value) : value);
        }

    public static int sdaiPutAttr (Sdai_Id* instance, Sdai_Id* attr, SdaiPrimitiveType type, Sdai_Id* value)
        {
        Instance v = Target<Instance> (value);
        return null == v && null != value ? 1 : Put (instance, attr, v);
        }

    /// <summary>Puts a value of a defined type into a SELECT attribute: the type's name and its value as text.</summary>
    public static int sdaiPutAttrTyped (Sdai_Id* instance, Sdai_Id* attr, string typeName, SdaiPrimitiveType type, string value)
        {
        if (!Model.IsIdentifier (typeName))
            return 1;
        return Put (instance, attr, new Typed (typeName.ToLowerInvariant (), StepFile.Parse (type, value)));
        }

    /// <summary>The defined type of a SELECT attribute's value, lower case; null when the value is not typed.</summary>
    public static string sdaiGetAttrType (Sdai_Id* instance, Sdai_Id* attr)
        {
        Typed t = Value (instance, attr) as Typed;
        return null == t ? null : t.Type;
        }

    static int Put (Sdai_Id* instance, Sdai_Id* attr, object v)
        {
        Instance i = Target<Instance> (instance);
        AttrDef a = Target<AttrDef> (attr);
        if (null == i || null == a || !i.Model.Open)
            return 1;
        if (null == v)
            i.Values.Remove (a.Name);
        else
            i.Values[a.Name] = v;
        return 0;
        }

    // ---- aggregates
    /// <summary>A new empty aggregate as the value of the attribute.</summary>
    public static Sdai_Id_aggr* sdaiCreateAggr (Sdai_Id* instance, Sdai_Id* attr)
        {
        Aggregate g = new Aggregate { Items = new List<object> () };
        return 0 == Put (instance, attr, g) ? Ptr<Sdai_Id_aggr> (g) : null;
        }

    public static int sdaiAdd (Sdai_Id_aggr* aggr, SdaiPrimitiveType type, Sdai_Id* value)
        {
        Aggregate g = Target<Aggregate> (aggr);
        Instance v = Target<Instance> (value);
        if (null == g || null == v)
            return 1;
        g.Items.Add (v);
        return 0;
        }

    public static int sdaiAdd (Sdai_Id_aggr* aggr, SdaiPrimitiveType type, double value) { return AddValue (aggr, value); }
    public static int sdaiAdd (Sdai_Id_aggr* aggr, SdaiPrimitiveType type, int value) { return AddValue (aggr, value); }
    public static int sdaiAdd (Sdai_Id_aggr* aggr, SdaiPrimitiveType type, string value) { return AddValue (aggr, value); }

    static int AddValue (Sdai_Id_aggr* aggr, object value)
        {
        Aggregate g = Target<Aggregate> (aggr);
        if (null == g || null == value)
            return 1;
        g.Items.Add (value);
        return 0;
        }

    /// <summary>Appends a value of a defined type (its name and its value as text) to an aggregate of select values.</summary>
    public static int sdaiAddTyped (Sdai_Id_aggr* aggr, string typeName, SdaiPrimitiveType type, string value)
        {
        return Model.IsIdentifier (typeName) && null != value ? AddValue (aggr, new Typed (typeName.ToLowerInvariant (), StepFile.Parse (type, value))) : 1;
        }

    public static int sdaiGetMemberCount (Sdai_Id_aggr* aggr) { Aggregate g = Target<Aggregate> (aggr); return null == g ? 0 : g.Items.Count; }

    public static Sdai_ItrId* sdaiCreateIterator (Sdai_Id_aggr* aggr)
        {
        Aggregate g = Target<Aggregate> (aggr);
        return null == g ? null : Ptr<Sdai_ItrId> (new Iterator { Aggr = g, Position = -1 });
        }

    /// <summary>Sets the iterator before the first member; sdaiNext then moves onto it.</summary>
    public static void sdaiBeginning (Sdai_ItrId* iterator) { Iterator it = Target<Iterator> (iterator); if (null != it) it.Position = -1; }

    public static int sdaiNext (Sdai_ItrId* iterator)
        {
        Iterator it = Target<Iterator> (iterator);
        if (null == it || it.Position + 1 >= it.Aggr.Items.Count)
            return 0;
        it.Position++;
        return 1;
        }

    /// <summary>Reads the current member as sdaiGetAttr reads an attribute.</summary>
    public static Sdai_Id* sdaiGetAggrByIterator (Sdai_ItrId* iterator, SdaiPrimitiveType type, void* value)
        {
        Iterator it = Target<Iterator> (iterator);
        if (null == it || it.Position < 0 || it.Position >= it.Aggr.Items.Count)
            return null;
        return Convert (it.Aggr.Items[it.Position], type, value) ? (Sdai_Id*)value : null;
        }

    /// <summary>The same, with the value's address given as a 32-bit int, as 32-bit callers pass it.</summary>
    public static Sdai_Id* sdaiGetAggrByIterator (Sdai_ItrId* iterator, SdaiPrimitiveType type, int value)
        {
        return sdaiGetAggrByIterator (iterator, type, (void*)(nint)value);
        }

    public static void sdaiDeleteIterator (Sdai_ItrId* iterator) { }

    // ---- value conversion
    static bool Convert (object v, SdaiPrimitiveType type, void* value)
        {
        Typed t = v as Typed;
        if (null != t && SdaiPrimitiveType.SELECT != type)
            v = t.Value;
        if (null == v || null == value)
            return false;
        switch (type)
            {
            case SdaiPrimitiveType.INTEGER:
                if (v is int) { *(int*)value = (int)v; return true; }
                if (v is double) { *(int*)value = (int)(double)v; return true; }
                return false;
            case SdaiPrimitiveType.BOOLEAN:
            case SdaiPrimitiveType.LOGICAL:
                if (!(v is Logical) || (SdaiPrimitiveType.BOOLEAN == type && 2 == ((Logical)v).Value))
                    return false;
                *(int*)value = ((Logical)v).Value;
                return true;
            case SdaiPrimitiveType.REAL:
            case SdaiPrimitiveType.NUMBER:
                if (v is double) { *(double*)value = (double)v; return true; }
                if (v is int) { *(double*)value = (int)v; return true; }
                return false;
            case SdaiPrimitiveType.STRING:
            case SdaiPrimitiveType.ENUM:
                string s = v as string ?? (v is Enumeration ? ((Enumeration)v).Name : v is int || v is double ? StepFile.Number (v) : null);
                if (null == s || (SdaiPrimitiveType.ENUM == type && !(v is Enumeration)))
                    return false;
                *(char**)value = (char*)Marshal.StringToHGlobalUni (s);
                return true;
            case SdaiPrimitiveType.INSTANCE:
                if (!(v is Instance))
                    return false;
                *(Sdai_Id**)value = Ptr<Sdai_Id> (v);
                return true;
            case SdaiPrimitiveType.AGGR:
                if (!(v is Aggregate))
                    return false;
                *(Sdai_Id_aggr**)value = Ptr<Sdai_Id_aggr> (v);
                return true;
            }
        return false;
        }
    }

namespace Sdai
    {
    sealed class Session { }

    sealed class Repository
        {
        internal string Name;
        internal readonly List<Model> Models = new List<Model> ();
        }

    sealed class Entity
        {
        internal string Name;
        internal Entity Super;
        internal readonly Dictionary<string, AttrDef> Attributes = new Dictionary<string, AttrDef> (StringComparer.OrdinalIgnoreCase);
        }

    sealed class AttrDef
        {
        internal Entity Owner;
        internal string Name;
        }

    sealed class Instance
        {
        internal Model Model;
        internal Entity Type;
        internal int StepId;
        /// <summary>AttrDef values by name, in the order they were first set.</summary>
        internal readonly OrderedValues Values = new OrderedValues ();
        }

    /// <summary>AttrDef values by name (case-insensitive), enumerated in the order they were first set.</summary>
    sealed class OrderedValues : IEnumerable<KeyValuePair<string, object>>
        {
        readonly Dictionary<string, object> m_values = new Dictionary<string, object> (StringComparer.OrdinalIgnoreCase);
        readonly List<string> m_order = new List<string> ();

        internal bool TryGetValue (string name, out object v) { return m_values.TryGetValue (name, out v); }
        internal object this[string name]
            {
            set
                {
                if (!m_values.ContainsKey (name))
                    m_order.Add (name);
                m_values[name] = value;
                }
            }
        internal void Remove (string name)
            {
            if (m_values.Remove (name))
                m_order.RemoveAll (n => string.Equals (n, name, StringComparison.OrdinalIgnoreCase));
            }
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator ()
            {
            foreach (string n in m_order)
                yield return new KeyValuePair<string, object> (n, m_values[n]);
            }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator () { return GetEnumerator (); }
        }

    sealed class Aggregate { internal List<object> Items; }
    sealed class Iterator { internal Aggregate Aggr; internal int Position; }

    /// <summary>A BOOLEAN or LOGICAL value: 0 false, 1 true, 2 unknown.</summary>
    sealed class Logical { internal readonly int Value; internal Logical (int value) { Value = 0 == value ? 0 : 2 == value ? 2 : 1; } }
    sealed class Enumeration { internal readonly string Name; internal Enumeration (string name) { Name = name; } }
    /// <summary>A value of a defined type in a SELECT attribute, such as IFCLABEL('text').</summary>
    sealed class Typed { internal readonly string Type; internal readonly object Value; internal Typed (string type, object value) { Type = type; Value = value; } }

    sealed class Model
        {
        internal string Name, Schema;
        internal bool Open;
        internal readonly List<Instance> Instances = new List<Instance> ();
        readonly Dictionary<string, Entity> m_entities = new Dictionary<string, Entity> (StringComparer.OrdinalIgnoreCase);
        int m_nextId = 1;

        internal static bool IsIdentifier (string name)
            {
            if (string.IsNullOrEmpty (name) || !char.IsLetter (name[0]))
                return false;
            foreach (char c in name)
                if (!char.IsLetterOrDigit (c) && '_' != c)
                    return false;
            return true;
            }

        internal Entity Entity (string name)
            {
            if (!IsIdentifier (name))
                return null;
            Entity e;
            if (!m_entities.TryGetValue (name, out e))
                m_entities[name] = e = new Entity { Name = name.ToLowerInvariant () };
            return e;
            }

        /// <summary>A new instance; stepId 0 takes the next free id.</summary>
        internal Instance Add (Entity e, int stepId)
            {
            Instance i = new Instance { Model = this, Type = e, StepId = 0 == stepId ? m_nextId : stepId };
            m_nextId = Math.Max (m_nextId, i.StepId + 1);
            Instances.Add (i);
            return i;
            }
        }

    /// <summary>The plain STEP-like text form of a model (see the top of this file).</summary>
    static class StepFile
        {
        internal static string Number (object v)
            {
            if (v is int)
                return ((int)v).ToString (CultureInfo.InvariantCulture);
            string s = ((double)v).ToString ("R", CultureInfo.InvariantCulture);
            return s.Contains (".") || s.Contains ("E") ? s : s + ".";
            }

        internal static object Parse (SdaiPrimitiveType type, string text)
            {
            switch (type)
                {
                case SdaiPrimitiveType.INTEGER: return int.Parse (text, CultureInfo.InvariantCulture);
                case SdaiPrimitiveType.REAL:
                case SdaiPrimitiveType.NUMBER: return double.Parse (text, CultureInfo.InvariantCulture);
                case SdaiPrimitiveType.BOOLEAN:
                case SdaiPrimitiveType.LOGICAL: return new Logical ("true".Equals (text, StringComparison.OrdinalIgnoreCase) || "1" == text ? 1 : "unknown".Equals (text, StringComparison.OrdinalIgnoreCase) ? 2 : 0);
                case SdaiPrimitiveType.ENUM: return new Enumeration (text);
                }
            return text;
            }

        static string Text (object v)
            {
            if (v is string)
                return "'" + ((string)v).Replace ("'", "''") + "'";
            if (v is int || v is double)
                return Number (v);
            if (v is Logical)
                return 0 == ((Logical)v).Value ? ".F." : 1 == ((Logical)v).Value ? ".T." : ".U.";
            if (v is Enumeration)
                return "." + ((Enumeration)v).Name.ToUpperInvariant () + ".";
            if (v is Instance)
                return "#" + ((Instance)v).StepId;
            if (v is Typed)
                return ((Typed)v).Type.ToUpperInvariant () + "(" + Text (((Typed)v).Value) + ")";
            StringBuilder b = new StringBuilder ("(");
            foreach (object item in ((Aggregate)v).Items)
                b.Append (1 == b.Length ? "" : ",").Append (Text (item));
            return b.Append (")").ToString ();
            }

        internal static void Write (Model m)
            {
            StringBuilder b = new StringBuilder ();
            b.Append ("ISO-10303-21;\nHEADER;\nFILE_DESCRIPTION((''),'2;1');\n");
            b.Append ("FILE_NAME(").Append (Text (Path.GetFileName (m.Name))).Append (",'").Append (DateTime.UtcNow.ToString ("s", CultureInfo.InvariantCulture)).Append ("',(''),(''),'','','');\n");
            b.Append ("FILE_SCHEMA((").Append (Text (m.Schema.ToUpperInvariant ())).Append ("));\nENDSEC;\nDATA;\n");
            foreach (Instance i in m.Instances)
                {
                b.Append ('#').Append (i.StepId).Append ('=').Append (i.Type.Name.ToUpperInvariant ()).Append ('(');
                bool first = true;
                foreach (KeyValuePair<string, object> kv in i.Values)
                    {
                    b.Append (first ? "" : ",").Append (kv.Key).Append ('=').Append (Text (kv.Value));
                    first = false;
                    }
                b.Append (");\n");
                }
            b.Append ("ENDSEC;\nEND-ISO-10303-21;\n");
            File.WriteAllText (m.Name, b.ToString (), new UTF8Encoding (false));
            }

        /// <summary>The model of an exchange file; null when the file does not start as one.</summary>
        internal static Model Read (string path)
            {
            string text = File.ReadAllText (path);
            if (!text.TrimStart ().StartsWith ("ISO-10303-21;", StringComparison.Ordinal))
                return null;
            int data = text.IndexOf ("\nDATA;", StringComparison.Ordinal);
            int schemaAt = text.IndexOf ("FILE_SCHEMA", StringComparison.Ordinal);
            if (data < 0 || schemaAt < 0)
                return null;
            Model m = new Model { Name = path };
            Parser schema = new Parser (text, schemaAt + "FILE_SCHEMA".Length, m, null);
            object s = schema.Value ();
            while (s is Aggregate && ((Aggregate)s).Items.Count > 0)
                s = ((Aggregate)s).Items[0];
            m.Schema = s as string;
            // First pass: every instance with its entity, so references resolve in any order.
            Dictionary<int, Instance> byId = new Dictionary<int, Instance> ();
            List<KeyValuePair<Instance, int>> bodies = new List<KeyValuePair<Instance, int>> ();
            Parser p = new Parser (text, data + 6, m, byId);
            while (p.Skip () && '#' == p.Peek)
                {
                int id = p.Id ();
                p.Expect ('=');
                string entity = p.Word ();
                Instance i = m.Add (m.Entity (entity), id);
                byId[id] = i;
                bodies.Add (new KeyValuePair<Instance, int> (i, p.Position));
                p.SkipStatement ();
                }
            foreach (KeyValuePair<Instance, int> body in bodies)
                {
                Parser q = new Parser (text, body.Value, m, byId);
                q.Expect ('(');
                int position = 0;
                while (q.Skip () && ')' != q.Peek)
                    {
                    position++;
                    string name = q.NamedAttribute () ?? position.ToString (CultureInfo.InvariantCulture);
                    object v = q.Value ();
                    if (null != v)
                        body.Key.Values[name] = v;
                    q.Skip ();
                    if (',' == q.Peek)
                        q.Position++;
                    }
                }
            return m;
            }

        sealed class Parser
            {
            readonly string m_text;
            readonly Model m_model;
            readonly Dictionary<int, Instance> m_byId;
            internal int Position;

            internal Parser (string text, int position, Model model, Dictionary<int, Instance> byId) { m_text = text; Position = position; m_model = model; m_byId = byId; }

            internal char Peek { get { return Position < m_text.Length ? m_text[Position] : '\0'; } }

            internal bool Skip ()
                {
                while (Position < m_text.Length)
                    {
                    if (char.IsWhiteSpace (m_text[Position]))
                        Position++;
                    else if (m_text.Length > Position + 1 && '/' == m_text[Position] && '*' == m_text[Position + 1])
                        {
                        int end = m_text.IndexOf ("*/", Position + 2, StringComparison.Ordinal);
                        Position = end < 0 ? m_text.Length : end + 2;
                        }
                    else
                        return true;
                    }
                return false;
                }

            internal void Expect (char c)
                {
                Skip ();
                if (c != Peek)
                    throw new InvalidDataException ("'" + c + "' expected at " + Position);
                Position++;
                }

            internal int Id ()
                {
                Position++;
                int start = Position;
                while (char.IsDigit (Peek))
                    Position++;
                return int.Parse (m_text.Substring (start, Position - start), CultureInfo.InvariantCulture);
                }

            internal string Word ()
                {
                Skip ();
                int start = Position;
                while (char.IsLetterOrDigit (Peek) || '_' == Peek || '-' == Peek)
                    Position++;
                return m_text.Substring (start, Position - start);
                }

            /// <summary>Moves past the end of the current statement, over strings.</summary>
            internal void SkipStatement ()
                {
                bool quoted = false;
                for (; Position < m_text.Length; Position++)
                    {
                    char c = m_text[Position];
                    if ('\'' == c)
                        quoted = !quoted;
                    else if (';' == c && !quoted)
                        {
                        Position++;
                        return;
                        }
                    }
                }

            /// <summary>The name before '=' of a named attribute (this stand-in's form), else null.</summary>
            internal string NamedAttribute ()
                {
                int start = Position;
                if (!char.IsLetter (Peek))
                    return null;
                string word = Word ();
                Skip ();
                if ('=' == Peek)
                    {
                    Position++;
                    return word;
                    }
                Position = start;
                return null;
                }

            internal object Value ()
                {
                Skip ();
                char c = Peek;
                if ('$' == c || '*' == c)
                    {
                    Position++;
                    return null;
                    }
                if ('\'' == c)
                    {
                    StringBuilder b = new StringBuilder ();
                    for (Position++; Position < m_text.Length; Position++)
                        {
                        if ('\'' == m_text[Position])
                            {
                            if (m_text.Length > Position + 1 && '\'' == m_text[Position + 1])
                                Position++;
                            else
                                break;
                            }
                        b.Append (m_text[Position]);
                        }
                    Position++;
                    return b.ToString ();
                    }
                if ('#' == c)
                    {
                    int id = Id ();
                    Instance i;
                    return null != m_byId && m_byId.TryGetValue (id, out i) ? i : null;
                    }
                if ('.' == c)
                    {
                    int end = m_text.IndexOf ('.', Position + 1);
                    string item = m_text.Substring (Position + 1, end - Position - 1);
                    Position = end + 1;
                    if ("T" == item || "F" == item || "U" == item)
                        return new Logical ("F" == item ? 0 : "T" == item ? 1 : 2);
                    return new Enumeration (item);
                    }
                if ('(' == c)
                    {
                    Aggregate g = new Aggregate { Items = new List<object> () };
                    Position++;
                    while (Skip () && ')' != Peek)
                        {
                        object item = Value ();
                        if (null != item)
                            g.Items.Add (item);
                        Skip ();
                        if (',' == Peek)
                            Position++;
                        }
                    Position++;
                    return g;
                    }
                if (char.IsLetter (c))
                    {
                    string type = Word ();
                    Expect ('(');
                    object inner = Value ();
                    Expect (')');
                    return new Typed (type.ToLowerInvariant (), inner);
                    }
                int start = Position;
                while (char.IsDigit (Peek) || '-' == Peek || '+' == Peek || '.' == Peek || 'E' == Peek || 'e' == Peek)
                    Position++;
                string number = m_text.Substring (start, Position - start);
                if (0 == number.Length)
                    throw new InvalidDataException ("Value expected at " + start);
                int n;
                if (int.TryParse (number, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
                    return n;
                return double.Parse (number, NumberStyles.Float, CultureInfo.InvariantCulture);
                }
            }
        }
    }
