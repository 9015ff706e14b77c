// Stands in for the CAD host's key-in tables: an add-in's key-in tree (its *.commands.xml resource, plain or
// deflated): a root table of command words, sub-tables reached from a word, and handlers that name the static
// method (Namespace.Class.Method, taking the rest of the key-in as one string) run for a full key-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Bentley.MicroStation
    {
    internal sealed class KeyinTable
        {
        // table id -> command word -> sub-table id (null when the word ends the key-in)
        private readonly Dictionary<string, Dictionary<string, string>> m_tables = new Dictionary<string, Dictionary<string, string>> (StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> m_handlers = new Dictionary<string, string> (StringComparer.OrdinalIgnoreCase);
        private string m_rootId;

        public static KeyinTable FromResource (Assembly assembly, string keyinTree)
            {
            string name = assembly.GetManifestResourceNames ().FirstOrDefault (n => n.Equals (keyinTree, StringComparison.OrdinalIgnoreCase)
                || n.EndsWith ("." + keyinTree, StringComparison.OrdinalIgnoreCase));
            if (null == name)
                throw new InvalidOperationException ("Key-in table " + keyinTree + " is not a resource of " + assembly.GetName ().Name + ".");
            byte[] bytes;
            using (Stream stream = assembly.GetManifestResourceStream (name))
            using (MemoryStream memory = new MemoryStream ())
                {
                stream.CopyTo (memory);
                bytes = memory.ToArray ();
                }
            return Parse (IsPlainXml (bytes) ? XDocument.Load (new MemoryStream (bytes)) : XDocument.Load (Inflate (bytes)));
            }

        private static bool IsPlainXml (byte[] bytes)
            {
            int start = (bytes.Length >= 3 && bytes[0] == 0xEF && bytes[1] == 0xBB && bytes[2] == 0xBF) ? 3 : 0;
            for (int i = start; i < bytes.Length; i++)
                if (!char.IsWhiteSpace ((char)bytes[i]))
                    return bytes[i] == '<';
            return false;
            }

        private static Stream Inflate (byte[] bytes)
            {
            // A zlib header (0x78 ..) is skipped; the rest is a raw deflate stream.
            int offset = (bytes.Length > 2 && bytes[0] == 0x78) ? 2 : 0;
            return new DeflateStream (new MemoryStream (bytes, offset, bytes.Length - offset), CompressionMode.Decompress);
            }

        public static KeyinTable Parse (XDocument document)
            {
            KeyinTable table = new KeyinTable ();
            foreach (XElement element in document.Descendants ())
                {
                string local = element.Name.LocalName;
                if (local == "RootKeyinTable" || local == "KeyinTable")
                    {
                    string id = (string)element.Attribute ("ID") ?? local;
                    if (local == "RootKeyinTable")
                        table.m_rootId = id;
                    Dictionary<string, string> words = new Dictionary<string, string> (StringComparer.OrdinalIgnoreCase);
                    foreach (XElement keyword in element.Elements ().Where (e => e.Name.LocalName == "Keyword"))
                        words[(string)keyword.Attribute ("CommandWord")] = (string)keyword.Attribute ("SubtableRef");
                    table.m_tables[id] = words;
                    }
                else if (local == "KeyinHandler")
                    table.m_handlers[Normalize ((string)element.Attribute ("Keyin"))] = (string)element.Attribute ("Function");
                }
            return table;
            }

        private static string Normalize (string keyin)
            {
            return string.Join (" ", (keyin ?? string.Empty).Split ((char[])null, StringSplitOptions.RemoveEmptyEntries));
            }

        /// <summary>The key-in method for the text, or null when the table doesn't hold it; unparsed is the text after the command words.</summary>
        public MethodInfo Find (string text, Assembly assembly, out string unparsed)
            {
            unparsed = null;
            List<string> path = new List<string> ();
            string tableId = m_rootId;
            int position = 0;
            while (null != tableId)
                {
                Dictionary<string, string> words;
                if (!m_tables.TryGetValue (tableId, out words))
                    break;
                int start = position;
                while (start < text.Length && char.IsWhiteSpace (text[start]))
                    start++;
                int end = start;
                while (end < text.Length && !char.IsWhiteSpace (text[end]))
                    end++;
                if (end == start)
                    break;
                string word = text.Substring (start, end - start);
                string subtable;
                if (!words.TryGetValue (word, out subtable))
                    break;
                path.Add (word);
                position = end;
                tableId = subtable;
                }
            string function;
            if (0 == path.Count || !m_handlers.TryGetValue (string.Join (" ", path), out function) || string.IsNullOrEmpty (function))
                return null;
            int dot = function.LastIndexOf ('.');
            Type type = assembly.GetType (function.Substring (0, dot), true);
            MethodInfo method = type.GetMethod (function.Substring (dot + 1), BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof (string) }, null);
            if (null == method)
                throw new MissingMethodException (type.FullName, function.Substring (dot + 1));
            unparsed = text.Substring (position).Trim ();
            return method;
            }
        }
    }
