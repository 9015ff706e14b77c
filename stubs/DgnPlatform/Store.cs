// Stands in for the CAD platform's native core: the in-memory design file that every host stand-in shares.
// A design file holds models, a model holds elements; an element holds its type, level, symbology, range,
// XAttributes and EC instances (as XML). Named tables hold levels, text styles, fonts and materials by name.
// Files are saved in this stand-in's own XML format (not the real design-file format).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Bentley.DgnPlatform.Store
    {
    /// <summary>An XAttribute: data stored on an element under a handler id (major, minor) and an id.</summary>
    public partial class XAttributeData
        {
        public uint HandlerMajor, HandlerMinor, Id;
        public byte[] Data = new byte[0];
        }

    /// <summary>An element of a model.</summary>
    public partial class ElementData
        {
        public ulong Id;
        public int Type;
        public uint Level, Color, Weight;
        public int Style;
        public bool IsGraphic = true, Deleted;
        public double[] Range = new double[6];           // low x,y,z then high x,y,z
        public double[] Points = new double[0];          // x,y,z triples of the element's geometry
        public string Text;                              // text content of a text element, cell name …
        public readonly List<XAttributeData> XAttributes = new List<XAttributeData> ();
        public readonly List<string> EcInstances = new List<string> (); // EC instance XML
        public ModelData Model;

        public XAttributeData FindXAttribute (uint major, uint minor, uint id)
            { return XAttributes.FirstOrDefault (x => x.HandlerMajor == major && x.HandlerMinor == minor && x.Id == id); }
        }

    /// <summary>A model of a design file; element id 0 of each model is its header element.</summary>
    public partial class ModelData
        {
        public int Id;
        public string Name, Description;
        public bool Is3d = true;
        public DesignFileData File;
        public readonly List<ElementData> Elements = new List<ElementData> ();
        public readonly ElementData Header = new ElementData { IsGraphic = false };

        public ElementData AddElement (ElementData e)
            {
            e.Id = ++File.LastElementId;
            e.Model = this;
            Elements.Add (e);
            return e;
            }

        /// <summary>The live element of that id, or null.</summary>
        public ElementData FindElement (ulong id) { return Elements.FirstOrDefault (e => e.Id == id && !e.Deleted); }

        public IEnumerable<ElementData> LiveElements { get { return Elements.Where (e => !e.Deleted); } }
        }

    /// <summary>A design file: its models, named tables and file-level XAttributes.</summary>
    public partial class DesignFileData
        {
        public string Path;
        public bool ReadOnly;
        public ulong LastElementId;
        public readonly List<ModelData> Models = new List<ModelData> ();
        /// <summary>Named tables: "Level", "TextStyle", "Font", "Material" … each name to its properties.</summary>
        public readonly Dictionary<string, Dictionary<string, Dictionary<string, string>>> Tables = new Dictionary<string, Dictionary<string, Dictionary<string, string>>> ();
        public readonly List<XAttributeData> XAttributes = new List<XAttributeData> ();

        static readonly Dictionary<string, DesignFileData> s_open = new Dictionary<string, DesignFileData> (StringComparer.OrdinalIgnoreCase);

        /// <summary>A new file in memory with one 3D model named "Default"; nothing is written until Save.</summary>
        public static DesignFileData Create (string path)
            {
            DesignFileData f = new DesignFileData { Path = System.IO.Path.GetFullPath (path) };
            f.AddModel ("Default", true);
            f.Level ("Default");
            s_open[f.Path] = f;
            return f;
            }

        /// <summary>The file already open under that path, else the file read from disk; FileNotFoundException when it doesn't exist.</summary>
        public static DesignFileData Open (string path)
            {
            string full = System.IO.Path.GetFullPath (path);
            DesignFileData f;
            if (s_open.TryGetValue (full, out f))
                return f;
            if (!File.Exists (full))
                throw new FileNotFoundException ("Design file not found: " + full, full);
            f = Read (XDocument.Load (full));
            f.Path = full;
            f.ReadOnly = (File.GetAttributes (full) & FileAttributes.ReadOnly) != 0;
            s_open[full] = f;
            return f;
            }

        /// <summary>Drops the file from memory; the next Open reads it from disk again.</summary>
        public void Close () { s_open.Remove (Path); }

        public ModelData AddModel (string name, bool is3d)
            {
            if (FindModel (name) != null)
                throw new ArgumentException ("A model named '" + name + "' already exists.");
            ModelData m = new ModelData { Id = Models.Count == 0 ? 0 : Models.Max (x => x.Id) + 1, Name = name, Is3d = is3d, File = this };
            m.Header.Model = m;
            Models.Add (m);
            return m;
            }

        public ModelData FindModel (int id) { return Models.FirstOrDefault (m => m.Id == id); }
        public ModelData FindModel (string name) { return Models.FirstOrDefault (m => string.Equals (m.Name, name, StringComparison.OrdinalIgnoreCase)); }

        /// <summary>The entry of that name in a named table, created empty when missing.</summary>
        public Dictionary<string, string> Entry (string table, string name)
            {
            Dictionary<string, Dictionary<string, string>> t;
            if (!Tables.TryGetValue (table, out t))
                Tables[table] = t = new Dictionary<string, Dictionary<string, string>> (StringComparer.OrdinalIgnoreCase);
            Dictionary<string, string> e;
            if (!t.TryGetValue (name, out e))
                t[name] = e = new Dictionary<string, string> ();
            return e;
            }

        /// <summary>The id of a level, added with the next free id when missing.</summary>
        public uint Level (string name)
            {
            Dictionary<string, string> e = Entry ("Level", name);
            string id;
            if (!e.TryGetValue ("Id", out id))
                e["Id"] = id = (Tables["Level"].Count == 1 ? 64 : Tables["Level"].Values.Max (v => v.ContainsKey ("Id") ? uint.Parse (v["Id"]) : 0) + 1).ToString ();
            return uint.Parse (id);
            }

        public void Save () { SaveAs (Path); }

        public void SaveAs (string path)
            {
            if (ReadOnly)
                throw new UnauthorizedAccessException ("Design file is read-only: " + Path);
            Write ().Save (path);
            }

        XDocument Write ()
            {
            return new XDocument (new XElement ("DesignFile", new XAttribute ("LastElementId", LastElementId),
                XAs (XAttributes),
                Tables.Select (t => new XElement ("Table", new XAttribute ("Name", t.Key),
                    t.Value.Select (e => new XElement ("Entry", new XAttribute ("Name", e.Key),
                        e.Value.Select (p => new XElement ("Property", new XAttribute ("Name", p.Key), p.Value)))))),
                Models.Select (m => new XElement ("Model", new XAttribute ("Id", m.Id), new XAttribute ("Name", m.Name),
                    new XAttribute ("Description", m.Description ?? ""), new XAttribute ("Is3d", m.Is3d),
                    new XElement ("Header", Elem (m.Header)), m.Elements.Select (Elem)))));
            }

        static IEnumerable<XElement> XAs (IEnumerable<XAttributeData> xas)
            {
            return xas.Select (x => new XElement ("XAttribute", new XAttribute ("Major", x.HandlerMajor), new XAttribute ("Minor", x.HandlerMinor),
                new XAttribute ("Id", x.Id), Convert.ToBase64String (x.Data)));
            }

        static XElement Elem (ElementData e)
            {
            return new XElement ("Element", new XAttribute ("Id", e.Id), new XAttribute ("Type", e.Type), new XAttribute ("Level", e.Level),
                new XAttribute ("Color", e.Color), new XAttribute ("Weight", e.Weight), new XAttribute ("Style", e.Style),
                new XAttribute ("IsGraphic", e.IsGraphic), new XAttribute ("Deleted", e.Deleted),
                new XElement ("Range", string.Join (" ", e.Range)), new XElement ("Points", string.Join (" ", e.Points)),
                e.Text == null ? null : new XElement ("Text", e.Text), XAs (e.XAttributes),
                e.EcInstances.Select (i => new XElement ("EcInstance", i)));
            }

        static double[] Doubles (XElement x)
            {
            string s = (string)x;
            return string.IsNullOrEmpty (s) ? new double[0] : s.Split (' ').Select (double.Parse).ToArray ();
            }

        static void ReadElem (XElement x, ElementData e)
            {
            e.Id = (ulong)x.Attribute ("Id"); e.Type = (int)x.Attribute ("Type"); e.Level = (uint)x.Attribute ("Level");
            e.Color = (uint)x.Attribute ("Color"); e.Weight = (uint)x.Attribute ("Weight"); e.Style = (int)x.Attribute ("Style");
            e.IsGraphic = (bool)x.Attribute ("IsGraphic"); e.Deleted = (bool)x.Attribute ("Deleted");
            e.Range = Doubles (x.Element ("Range")); e.Points = Doubles (x.Element ("Points")); e.Text = (string)x.Element ("Text");
            e.XAttributes.AddRange (ReadXAs (x));
            e.EcInstances.AddRange (x.Elements ("EcInstance").Select (i => (string)i));
            }

        static IEnumerable<XAttributeData> ReadXAs (XElement x)
            {
            return x.Elements ("XAttribute").Select (a => new XAttributeData { HandlerMajor = (uint)a.Attribute ("Major"),
                HandlerMinor = (uint)a.Attribute ("Minor"), Id = (uint)a.Attribute ("Id"), Data = Convert.FromBase64String ((string)a) });
            }

        static DesignFileData Read (XDocument doc)
            {
            XElement root = doc.Root;
            if (root == null || root.Name != "DesignFile")
                throw new InvalidDataException ("Not a design file of this stand-in's format.");
            DesignFileData f = new DesignFileData { LastElementId = (ulong)root.Attribute ("LastElementId") };
            f.XAttributes.AddRange (ReadXAs (root));
            foreach (XElement t in root.Elements ("Table"))
                foreach (XElement e in t.Elements ("Entry"))
                    {
                    Dictionary<string, string> entry = f.Entry ((string)t.Attribute ("Name"), (string)e.Attribute ("Name"));
                    foreach (XElement p in e.Elements ("Property"))
                        entry[(string)p.Attribute ("Name")] = (string)p;
                    }
            foreach (XElement mx in root.Elements ("Model"))
                {
                ModelData m = new ModelData { Id = (int)mx.Attribute ("Id"), Name = (string)mx.Attribute ("Name"),
                    Description = (string)mx.Attribute ("Description"), Is3d = (bool)mx.Attribute ("Is3d"), File = f };
                ReadElem (mx.Element ("Header").Element ("Element"), m.Header);
                m.Header.Model = m;
                foreach (XElement ex in mx.Elements ("Element"))
                    {
                    ElementData e = new ElementData { Model = m };
                    ReadElem (ex, e);
                    m.Elements.Add (e);
                    }
                f.Models.Add (m);
                }
            return f;
            }
        }
    }
