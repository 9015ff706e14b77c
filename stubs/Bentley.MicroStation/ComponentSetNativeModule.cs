// Stands in for the native halves of the component-set add-ins (061 componentset, 124 ComponentSetMgr), which are not
// shipped, and for the host's MDL functions they start through: the component-set application's exported commands
// (componentSet_*: those its key-ins call, and its create command, which the manager imports), the manager's native main and its MDL dialog.
// A component set is a named group of elements of the active design file, kept in the file's named table
// "ComponentSet": an entry per set, holding its members' element ids and its display settings. A set is created from
// the host's selection set. The manager's MDL dialog (a list of the sets) is not rebuilt: opening it writes its rows
// to the console. Nothing is drawn: hilite, isolate and transparency are only the flags the sets keep.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Bentley.DgnPlatform.Store;
using Bentley.Ustn;

namespace Bentley.MicroStation
    {
    /// <summary>The base of the component-set add-ins' Module1: their native calls reach these.</summary>
    public unsafe partial class ComponentSetNativeModule : UstnNativeModule
        {
        protected ComponentSetNativeModule () { }

        public const string Table = "ComponentSet";
        /// <summary>The status of a failed command (the code's own ERROR).</summary>
        public const int ERROR = 32768;

        public static void* mdlSystem_getCurrMdlDesc () { return Session.Instance.CurrentMdlDescriptor.ToPointer (); }

        static DesignFileData File { get { return Session.Instance.ActiveDesignFile; } }

        /// <summary>The sets of the active file, by name.</summary>
        public static Dictionary<string, Dictionary<string, string>> Sets
            {
            get
                {
                Dictionary<string, Dictionary<string, string>> t;
                return null != File && File.Tables.TryGetValue (Table, out t) ? t : new Dictionary<string, Dictionary<string, string>> ();
                }
            }

        /// <summary>The words of a command's arguments: quoted ones ("a b" with \" inside) or plain ones.</summary>
        public static List<string> ParseArguments (string args)
            {
            List<string> words = new List<string> ();
            int i = 0;
            while (null != args && i < args.Length)
                {
                if (char.IsWhiteSpace (args[i])) { i++; continue; }
                System.Text.StringBuilder word = new System.Text.StringBuilder ();
                bool quoted = args[i] == '"';
                for (i += quoted ? 1 : 0; i < args.Length && (quoted ? args[i] != '"' : !char.IsWhiteSpace (args[i])); i++)
                    word.Append (quoted && args[i] == '\\' && i + 1 < args.Length && args[i + 1] == '"' ? args[++i] : args[i]);
                i++;
                words.Add (word.ToString ());
                }
            return words;
            }

        static void Save () { File.Save (); }
        static Dictionary<string, string> Find (string name) { Dictionary<string, string> e; return Sets.TryGetValue (name ?? "", out e) ? e : null; }
        static string Str (sbyte* p) { return null == p ? null : Marshal.PtrToStringAnsi ((IntPtr)p); }

        /// <summary>The member ids of a set.</summary>
        public static ulong[] Members (Dictionary<string, string> set)
            {
            return set["Members"].Split ((char[])null, StringSplitOptions.RemoveEmptyEntries).Select (ulong.Parse).ToArray ();
            }

        // ---- the component-set application's commands (arguments as its key-ins give them: "name" ["second"])

        /// <summary>Creates the set "name" ["description"] from the elements of the selection set.</summary>
        public static int componentSet_create (sbyte* args)
            {
            List<string> words = ParseArguments (Str (args));
            List<ElementData> selected = Session.Instance.SelectionSet.Where (e => !e.Deleted).ToList ();
            if (null == File || File.ReadOnly || 0 == words.Count || 0 == words[0].Trim ().Length || null != Find (words[0]) || 0 == selected.Count)
                return ERROR;
            Dictionary<string, string> set = File.Entry (Table, words[0].Trim ());
            set["Description"] = words.Count > 1 ? words[1] : "";
            set["Members"] = string.Join (" ", selected.Select (e => e.Id));
            set["Display"] = "1";
            set["Color"] = "0";
            set["Transparency"] = "0";
            set["Hilite"] = set["Isolate"] = "0";
            Save ();
            return 0;
            }

        static int Off (string key)
            {
            if (null == File)
                return ERROR;
            foreach (Dictionary<string, string> set in Sets.Values)
                set[key] = "0";
            Save ();
            return 0;
            }

        /// <summary>Deletes every set of the active file.</summary>
        public static int componentSet_deleteAll ()
            {
            if (null == File)
                return ERROR;
            File.Tables.Remove (Table);
            Save ();
            return 0;
            }

        public static int componentSet_hiliteOff () { return Off ("Hilite"); }
        public static int componentSet_isolateOff () { return Off ("Isolate"); }
        public static int componentSet_modelTransparencyOff () { return Off ("Transparency"); }

        // ---- the manager's native half

        /// <summary>The manager's native main: its dialog and commands need no more set-up in the stand-in.</summary>
        public static int oldMain (int argc, sbyte** argv) { return 0; }

        /// <summary>The manager's dialog: a row a component set (name, elements, display, colour, transparency).</summary>
        public static void componentSetMgr_openDialog ()
            {
            Console.WriteLine ("Component sets: " + Sets.Count);
            foreach (KeyValuePair<string, Dictionary<string, string>> set in Sets.OrderBy (s => s.Key))
                Console.WriteLine ("  {0}: {1} elements ({2}), display {3}, colour {4}, transparency {5}%{6}{7}", set.Key, Members (set.Value).Length,
                    string.Join (", ", Members (set.Value)), "0" == set.Value["Display"] ? "off" : "on", set.Value["Color"], set.Value["Transparency"],
                    "0" == set.Value["Hilite"] ? "" : ", hilited", "0" == set.Value["Isolate"] ? "" : ", isolated");
            }

        // ---- named groups (the component set's group of elements)

        /// <summary>Adds an element to the group (a set's entry); 0, or ERROR when it is a member already.</summary>
        public static int mdlNamedGroup_addMember (void* group, ulong elementId, DgnModelRef* modelRef, int flags)
            {
            Dictionary<string, string> set = (Dictionary<string, string>)NativeObjects.Target (group);
            if (Members (set).Contains (elementId))
                return ERROR;
            set["Members"] = (set["Members"] + " " + elementId).Trim ();
            return 0;
            }

        /// <summary>The elements of the active file that hold the EC instance of that id.</summary>
        public static IEnumerable<ElementData> ElementsHoldingInstance (string instanceId)
            {
            return null == File ? Enumerable.Empty<ElementData> () : File.Models.SelectMany (m => m.LiveElements)
                .Where (e => e.EcInstances.Any (x => (string)XElement.Parse (x).Attribute ("instanceID") == instanceId));
            }
        }
    }
