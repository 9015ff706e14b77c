// Stands in for the CAD host's session (older API names, Bentley.MicroStation): the active design file and
// model (the stand-in design file of Bentley.DgnPlatform.Store), the add-ins loaded into the session and the
// key-ins typed to it. A key-in goes to the host's own commands (MDL LOAD, RD=, EXIT) or through the key-in
// table of a loaded add-in to its static key-in method; any other text is refused. It does the host's part
// of loading and running an add-in and no more.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Bentley.DgnPlatform.Store;

namespace Bentley.MicroStation
    {
    public partial class Session
        {
        private static readonly Session s_instance = new Session ();
        private readonly List<LoadedAddIn> m_addIns = new List<LoadedAddIn> ();
        private int m_nextDescriptor = 1;

        private sealed class LoadedAddIn
            {
            public object AddIn;
            public string TaskId;
            public KeyinTable Keyins;
            }

        public static Session Instance { get { return s_instance; } }

        /// <summary>The design file open in the session, or null.</summary>
        public DesignFileData ActiveDesignFile { get; private set; }

        /// <summary>The active model of the active design file, or null.</summary>
        public ModelData ActiveModel { get; private set; }

        /// <summary>True once EXIT has been keyed in.</summary>
        public bool ExitRequested { get; private set; }

        /// <summary>Opens a design file of the stand-in's format as the active file, with the named model (or the first) active.</summary>
        public void OpenDesignFile (string path, string modelName = null)
            {
            DesignFileData file = DesignFileData.Open (path);
            ModelData model = string.IsNullOrEmpty (modelName) ? file.Models.FirstOrDefault () : file.FindModel (modelName);
            if (null == model)
                throw new ArgumentException ("Model not found: " + modelName);
            ActiveDesignFile = file;
            ActiveModel = model;
            }

        /// <summary>Closes the active design file, dropping unsaved changes.</summary>
        public void CloseDesignFile ()
            {
            if (null != ActiveDesignFile)
                ActiveDesignFile.Close ();
            ActiveDesignFile = null;
            ActiveModel = null;
            }

        /// <summary>
        /// Loads an add-in assembly (a path, or a name looked for beside the host), creates its [InstanceOnLoad] classes,
        /// then its [AddIn] class through ctor(IntPtr mdlDesc), and calls Run. Returns the add-in object (null for an
        /// assembly that holds only [InstanceOnLoad] classes).
        /// </summary>
        public object LoadAddIn (string pathOrName, params string[] arguments)
            {
            Assembly assembly = Assembly.LoadFrom (FindAddInFile (pathOrName));
            // The host creates one instance of each class marked [InstanceOnLoad] (property enablers and the like).
            bool instancesOnLoad = false;
            foreach (Type type in assembly.GetTypes ().Where (t => t.GetCustomAttributes (false).Any (a => a.GetType ().Name == "InstanceOnLoadAttribute")))
                {
                Activator.CreateInstance (type, true);
                instancesOnLoad = true;
                }
            foreach (Type type in assembly.GetTypes ())
                {
                Attribute attribute = type.GetCustomAttributes (false).OfType<Attribute> ().FirstOrDefault (a => a.GetType ().Name == "AddInAttribute");
                if (null == attribute)
                    continue;
                string taskId = (string)attribute.GetType ().GetProperty ("MdlTaskID").GetValue (attribute, null);
                string keyinTree = (string)attribute.GetType ().GetProperty ("KeyinTree").GetValue (attribute, null);
                LoadedAddIn loaded = new LoadedAddIn { TaskId = taskId ?? type.Name,
                    Keyins = string.IsNullOrEmpty (keyinTree) ? null : KeyinTable.FromResource (assembly, keyinTree) };
                m_addIns.Add (loaded);
                string[] commandLine = new[] { loaded.TaskId }.Concat (arguments).ToArray ();
                // Through the add-in's native entry Main(argc, argv) where it has one (StartAddIn.cs), else created and run here.
                int status = StartAddIn (type, loaded, commandLine);
                object addIn = loaded.AddIn;
                if (0 != status)
                    {
                    Unload (loaded);
                    throw new InvalidOperationException ("Add-in " + loaded.TaskId + " did not start (Run returned " + status + ").");
                    }
                return addIn;
                }
            if (instancesOnLoad)
                return null;
            throw new InvalidOperationException ("No add-in class ([AddIn]) in " + assembly.GetName ().Name + ".");
            }

        private static string FindAddInFile (string pathOrName)
            {
            if (File.Exists (pathOrName))
                return Path.GetFullPath (pathOrName);
            string hostDirectory = Path.GetDirectoryName (typeof (Session).Assembly.Location);
            foreach (string candidate in new[] { pathOrName, pathOrName + ".dll" })
                {
                string path = Path.Combine (hostDirectory, candidate);
                if (File.Exists (path))
                    return path;
                }
            throw new FileNotFoundException ("Add-in not found: " + pathOrName, pathOrName);
            }

        /// <summary>
        /// Runs one key-in. Returns false when neither the host nor a loaded add-in knows it (the host refuses it);
        /// an exception of the key-in method is passed on.
        /// </summary>
        public bool Keyin (string keyin)
            {
            string text = (keyin ?? string.Empty).Trim ();
            if (0 == text.Length)
                return true;
            if (RunHostKeyin (text))
                return true;
            foreach (LoadedAddIn addIn in m_addIns)
                {
                string unparsed = null;
                MethodInfo method = null == addIn.Keyins ? null : addIn.Keyins.Find (text, addIn.AddIn.GetType ().Assembly, out unparsed);
                if (null == method)
                    continue;
                try
                    {
                    method.Invoke (null, new object[] { unparsed });
                    }
                catch (TargetInvocationException e)
                    {
                    throw e.InnerException;
                    }
                return true;
                }
            return false;
            }

        /// <summary>The host's own key-ins: MDL LOAD app [args], RD=file[,model], CHOOSE ALL, FILEDESIGN, EXIT.</summary>
        private bool RunHostKeyin (string text)
            {
            string[] words = text.Split ((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length >= 3 && words[0].Equals ("MDL", StringComparison.OrdinalIgnoreCase) && words[1].Equals ("LOAD", StringComparison.OrdinalIgnoreCase))
                {
                LoadAddIn (words[2], words.Skip (3).ToArray ());
                return true;
                }
            if (text.StartsWith ("RD=", StringComparison.OrdinalIgnoreCase))
                {
                string[] parts = text.Substring (3).Split (',');
                OpenDesignFile (parts[0].Trim (), parts.Length > 1 ? parts[1].Trim () : null);
                return true;
                }
            // CHOOSE ALL selects the graphic elements of the active model; FILEDESIGN saves the active file.
            if (text.Equals ("CHOOSE ALL", StringComparison.OrdinalIgnoreCase) && null != ActiveModel)
                {
                SelectionSet.Clear ();
                SelectionSet.AddRange (ActiveModel.LiveElements.Where (e => e.IsGraphic));
                return true;
                }
            if (text.Equals ("FILEDESIGN", StringComparison.OrdinalIgnoreCase) && null != ActiveDesignFile)
                {
                ActiveDesignFile.Save ();
                return true;
                }
            if (text.Equals ("EXIT", StringComparison.OrdinalIgnoreCase))
                {
                ExitRequested = true;
                return true;
                }
            return false;
            }

        /// <summary>Unloads every add-in, last loaded first, raising its unload event.</summary>
        public void UnloadAll ()
            {
            for (int i = m_addIns.Count - 1; i >= 0; i--)
                Unload (m_addIns[i]);
            }

        private void Unload (LoadedAddIn loaded)
            {
            m_addIns.Remove (loaded);
            AddIn addIn = loaded.AddIn as AddIn;
            if (null != addIn)
                {
                addIn.Unload ();
                return;
                }
            // An add-in of the newer API: its own OnUnloaded, with its own event arguments.
            MethodInfo onUnloaded = loaded.AddIn.GetType ().GetMethod ("OnUnloaded", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (null != onUnloaded)
                onUnloaded.Invoke (loaded.AddIn, new[] { Activator.CreateInstance (onUnloaded.GetParameters ()[0].ParameterType, true) });
            }
        }
    }
