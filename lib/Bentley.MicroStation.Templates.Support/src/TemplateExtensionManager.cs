// The template support library's extension manager, written from the template manager add-in's (112) calls: it
// holds the data trees (element templates, tool boxes, tasks, menus), the template extenders, the active element
// template, and applies a template to elements. The element template schema (the base element parameters a
// template sets: level, colour, weight, line style) is its own, built here; the trees' nodes live in the design file.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Bentley.DgnPlatform.Store;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.MicroStation.Templates.Support
    {
    public partial class TemplateExtensionManager : IECSchemaLocater
        {
        private static readonly TemplateExtensionManager s_instance = new TemplateExtensionManager ();
        private static readonly SortedDictionary<int, ECXDataTree> s_dataTrees = new SortedDictionary<int, ECXDataTree> ();
        private static readonly List<IECXDataTreeEditDialogs> s_editDialogs = new List<IECXDataTreeEditDialogs> ();
        private readonly List<object> m_templateExtenders = new List<object> ();
        private readonly List<object> m_styleExtenders = new List<object> ();
        private readonly Dictionary<string, IECSchema> m_schemas = new Dictionary<string, IECSchema> (StringComparer.OrdinalIgnoreCase);

        public static TemplateExtensionManager Instance { get { return s_instance; } }

        /// <summary>The add-in the template manager runs as.</summary>
        public AddIn TemplateManagerAddin { get; set; }

        /// <summary>Creates the data trees, once.</summary>
        public void Initialize ()
            {
            if (s_dataTrees.Count > 0)
                return;
            string[] names = { "ElementTemplates", "ToolBoxes", "Tasks", "MainTasks", "Menus", "ContextMenus", "ViewPopupMenus", "TentativePopupMenus" };
            for (int i = 0; i < names.Length; i++)
                s_dataTrees[i + 1] = new ECXDataTree (names[i], (ushort)(i + 1));
            s_dataTrees[IconDataTreeKey] = new ECXDataTree ("Icons", IconDataTreeKey);
            }

        /// <summary>The data trees by their minor handler id.</summary>
        public static IDictionary<int, ECXDataTree> DataTrees { get { s_instance.Initialize (); return s_dataTrees; } }
        public static ECXDataTree ElementTemplateDataTree { get { return DataTrees[1]; } }
        public static ECXDataTree ToolBoxDataTree { get { return DataTrees[2]; } }
        public static ECXDataTree TaskDataTree { get { return DataTrees[3]; } }
        public static ECXDataTree MainTaskDataTree { get { return DataTrees[4]; } }
        public static ECXDataTree MenuDataTree { get { return DataTrees[5]; } }
        public static ECXDataTree ContextMenuDataTree { get { return DataTrees[6]; } }
        public static ECXDataTree ViewPopupMenuDataTree { get { return DataTrees[7]; } }
        public static ECXDataTree TentativePopupMenuDataTree { get { return DataTrees[8]; } }

        public static List<IECXDataTreeEditDialogs> ECXDataTreeEditDialogs { get { return s_editDialogs; } }

        public void AddTemplateExtender (object extender) { m_templateExtenders.Add (extender); }
        public void AddStyleTemplateExtender (object extender) { m_styleExtenders.Add (extender); }

        /// <summary>The template whose settings are active, or null.</summary>
        public static ECXDataTreeNode ActiveElementTemplate { get; set; }

        public static bool ActiveFileIsReadOnly
            {
            get { return null == Session.Instance.ActiveDesignFile || Session.Instance.ActiveDesignFile.ReadOnly; }
            }

        public static bool ActiveFileAllowsExports { get { return null != Session.Instance.ActiveDesignFile; } }
        public static bool ActiveFileSupportsCustomizationData { get { return null != Session.Instance.ActiveDesignFile; } }

        /// <summary>Makes a template active: its settings become the session's active element settings. Returns the template that elements get associated with.</summary>
        public static ECXDataTreeNode ActivateElementTemplateInstance (ECXDataTreeNode template, bool fromDialogManager)
            {
            if (null == template || template.AllowChildren)
                return null;
            ActiveElementTemplate = template;
            IECInstance settings = template.GetECInstanceByClassName (BaseElementParamsExtender.BaseClassName);
            if (null != settings)
                foreach (string name in BaseElementParamsExtender.PropertyNames)
                    if (!settings[name].IsNull)
                        Session.Instance.ActiveSettings[name] = settings[name].StringValue;
            return template;
            }

        /// <summary>Applies a template to the elements of the selection set, and records the template on each.</summary>
        public static void ApplyTemplateToSelectedElements (ECXDataTreeNode template)
            {
            if (null == template)
                return;
            foreach (ElementData element in Session.Instance.SelectionSet)
                if (ApplyElementParams (element, template))
                    TemplateReferenceAttributes.SetTemplateReference (element, template);
            }

        /// <summary>Sets an element's parameters from a template's base element parameters; true when the template has any.</summary>
        public static bool ApplyElementParams (ElementData element, ECXDataTreeNode template)
            {
            IECInstance settings = template.GetECInstanceByClassName (BaseElementParamsExtender.BaseClassName);
            if (null == settings)
                return false;
            foreach (string name in BaseElementParamsExtender.PropertyNames)
                if (!settings[name].IsNull)
                    BaseElementParamsExtender.Apply (element, name, settings[name].StringValue);
            return true;
            }

        public static string GetLocalizedString (string key)
            {
            return LocalizedStrings.Get (key);
            }

        /// <summary>The schema that holds a class of the template data, by the class's name.</summary>
        public static IECSchema GetSchemaByClassName (string className)
            {
            return s_instance.m_schemas.Values.FirstOrDefault (s => null != s[className]);
            }

        public void AddSchema (IECSchema schema)
            {
            m_schemas[schema.Name] = schema;
            }

        public IECSchema LocateSchema (string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context)
            {
            if (0 == m_schemas.Count)
                AddSchema (BaseElementParamsExtender.CreateSchema ());
            IECSchema schema;
            return m_schemas.TryGetValue (schemaName ?? string.Empty, out schema) ? schema : null;
            }

        public int GetPriority (object context)
            {
            return 0;
            }

        /// <summary>Drops the trees read from the active file, so they are read again.</summary>
        public static void EmptyActiveFileCaches ()
            {
            foreach (ECXDataTree tree in DataTrees.Values)
                tree.FileList.RemoveAll (f => f.IsActiveFile);
            }

        public static void ReLoadActiveFileCaches ()
            {
            foreach (ECXDataTree tree in DataTrees.Values)
                {
                DgnFileEntry unused = tree.CurrentFile;
                }
            }

        public void ReLoadActiveFileCaches (Dictionary<int, bool> trees)
            {
            foreach (KeyValuePair<int, bool> pair in trees)
                if (pair.Value && DataTrees.ContainsKey (pair.Key))
                    DataTrees[pair.Key].FileList.RemoveAll (f => f.IsActiveFile);
            ReLoadActiveFileCaches ();
            }

        public static void EmptyAllCaches (bool unloading)
            {
            foreach (ECXDataTree tree in DataTrees.Values)
                tree.Empty ();
            ActiveElementTemplate = null;
            }

        public static void EmptyFileCaches (string fileName)
            {
            foreach (ECXDataTree tree in DataTrees.Values)
                tree.FileList.RemoveAll (f => string.Equals (f.DgnFileName, fileName, StringComparison.OrdinalIgnoreCase));
            }

        public static void RefreshAllFileBasedData ()
            {
            EmptyActiveFileCaches ();
            RefreshExternalData (DataTrees.Values.ToList ());
            }

        /// <summary>Tells the open edit dialogs that the trees' data changed.</summary>
        public static void RefreshExternalData (List<ECXDataTree> trees)
            {
            foreach (ECXDataTree tree in trees)
                foreach (IECXDataTreeEditDialogs dialog in s_editDialogs.ToList ())
                    dialog.RefreshTreeData (tree);
            }

        public static bool ElementIsInActiveFile (IntPtr elementRef)
            {
            ElementData element = ElementRefs.ToElement (elementRef);
            return null != element && ReferenceEquals (element.Model.File, Session.Instance.ActiveDesignFile);
            }
        }

    /// <summary>The built-in extender of element templates for the base element parameters.</summary>
    public partial class BaseElementParamsExtender
        {
        public const string SchemaName = "ElementTemplate";
        public const string BaseClassName = "BaseElementParams";
        public static readonly string[] PropertyNames = { "Level", "Color", "Weight", "Style" };

        internal static IECSchema CreateSchema ()
            {
            ECSchema schema = new ECSchema (SchemaName, 1, 0, "et");
            ECClass settings = new ECClass (BaseClassName);
            settings.Add (new ECProperty ("Level", ECObjects.ECObjects.StringType));
            foreach (string name in PropertyNames.Skip (1))
                settings.Add (new ECProperty (name, ECObjects.ECObjects.IntegerType));
            schema.AddClass (settings);
            return schema;
            }

        /// <summary>Sets one base element parameter of an element (a level by its name, the others by number).</summary>
        internal static void Apply (ElementData element, string name, string value)
            {
            switch (name)
                {
                case "Level": element.Level = element.Model.File.Level (value); break;
                case "Color": element.Color = uint.Parse (value); break;
                case "Weight": element.Weight = uint.Parse (value); break;
                case "Style": element.Style = int.Parse (value); break;
                }
            }
        }

    /// <summary>The XAttribute by which an element names the template it was made from.</summary>
    public static partial class TemplateReferenceAttributes
        {
        public const uint TemplateRefMajorId = 22587;

        public static void SetTemplateReference (ElementData element, ECXDataTreeNode template)
            {
            element.XAttributes.RemoveAll (x => x.HandlerMajor == TemplateRefMajorId);
            element.XAttributes.Add (new XAttributeData { HandlerMajor = TemplateRefMajorId, HandlerMinor = template.ParentTree.HandlerIdMinor,
                Data = BitConverter.GetBytes (template.ElementID) });
            }

        /// <summary>The element id of the template the element was made from, 0 when none.</summary>
        public static ulong GetTemplateReference (IntPtr elementRef)
            {
            ElementData element = ElementRefs.ToElement (elementRef);
            XAttributeData reference = null == element ? null : element.XAttributes.FirstOrDefault (x => x.HandlerMajor == TemplateRefMajorId);
            return null == reference ? 0 : BitConverter.ToUInt64 (reference.Data, 0);
            }
        }
    }

namespace Bentley.MicroStation.Templates.Support
    {
    /// <summary>Element refs of the host (native pointers) to and from the stand-in design file's elements.</summary>
    internal static unsafe class ElementRefs
        {
        internal static ElementData ToElement (IntPtr elementRef)
            {
            return IntPtr.Zero == elementRef ? null : Bentley.Ustn.NativeObjects.Target ((void*)elementRef) as ElementData;
            }

        internal static IntPtr FromElement (ElementData element)
            {
            return (IntPtr)Bentley.Ustn.NativeObjects.Ptr<Bentley.IElementRef> (element);
            }
        }

    /// <summary>The library's messages by key; a key it has no text for is shown as the key.</summary>
    internal static class LocalizedStrings
        {
        internal static string Get (string key)
            {
            return key;
            }
        }
    }
