// The template extension manager's members that the template manager add-in's (112) Customize half, key-ins and
// design-file events call: node names (unique, valid), default data of new nodes, tool and task activation (the
// stand-in host runs a tool's key-in), templates in use, elements updated when their template changes, and the
// caches of host UI that the stand-in host doesn't have (menus, icons, tool windows: nothing to refresh there).
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.DgnPlatform.Store;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.MicroStation.Templates.Support
    {
    public partial class TemplateExtensionManager
        {
        /// <summary>The key of the tree of icons kept in the design file (left out of the localizable export and of deleting the customize data).</summary>
        public const int IconDataTreeKey = 256;

        private static readonly TemplateManagerState s_state = new TemplateManagerState ();
        private static readonly Bentley.ECObjects.UI.ECMenuProviderList s_menuProviders = new Bentley.ECObjects.UI.ECMenuProviderList ();

        public static TemplateManagerState ApplicationState { get { return s_state; } }
        public static Bentley.ECObjects.UI.ECMenuProviderList MenuProviders { get { return s_menuProviders; } }

        /// <summary>Whether the UI customizations (tool boxes, tasks, menus) of the active file are used.</summary>
        public static bool LoadUICustomizationsFromActiveFile { get { return true; } }

        /// <summary>The command number of the tool key-in that activates a tool by its path.</summary>
        public static uint ActivateToolByPathCmdNum { get { return 1; } }

        /// <summary>Adds the context-menu entries of the menu providers for a grid (none are registered in the stand-in host).</summary>
        public void CollectMenuEntries (System.Windows.Forms.Menu.MenuItemCollection items, string requestor, TemplateDataGrid grid)
            {
            }

        /// <summary>A name made unique among the owner's nodes: the base name, else the base name and the first free number.</summary>
        public static string GetNextAvailableName (string baseName, IECXDataTreeNodeCollectionOwner owner)
            {
            if (null == owner || !NameAlreadyExist (baseName, owner, null))
                return baseName;
            for (int i = 1; ; i++)
                {
                string name = baseName + " (" + i + ")";
                if (!NameAlreadyExist (name, owner, null))
                    return name;
                }
            }

        /// <summary>Whether another node of the owner has the name (case ignored).</summary>
        public static bool NameAlreadyExist (string name, IECXDataTreeNodeCollectionOwner owner, ECXDataTreeNode except)
            {
            return owner.Nodes.Any (n => n != except && string.Equals (n.Name, name, StringComparison.CurrentCultureIgnoreCase));
            }

        /// <summary>A node name must not be empty, nor hold the path separator or quotes.</summary>
        public static bool ValidateNodeName (string name, bool showMessage)
            {
            bool valid = !string.IsNullOrWhiteSpace (name) && name.IndexOfAny (new[] { '\\', '"' }) < 0;
            if (!valid && showMessage)
                Bentley.MicroStation.Application.MessageCenter.ShowErrorMessage (GetLocalizedString ("MSG_InvalidName"), name, false);
            return valid;
            }

        /// <summary>Whether an element of the active file was made from the template.</summary>
        public static bool IsTemplateInUse (ECXDataTreeNode template)
            {
            DesignFileData file = Session.Instance.ActiveDesignFile;
            return null != file && file.Models.SelectMany (m => m.LiveElements).Any (e => e.XAttributes.Any (x => x.HandlerMajor == TemplateReferenceAttributes.TemplateRefMajorId
                && BitConverter.ToUInt64 (x.Data, 0) == template.ElementID));
            }

        /// <summary>A new template's default data: the base element parameters, taken from the active settings.</summary>
        public static void CreateDefaultTemplateData (ECXDataTreeNode template)
            {
            IECSchema schema = s_instance.LocateSchema (BaseElementParamsExtender.SchemaName, 0, 0, SchemaMatchType.Latest, null, null);
            IECInstance settings = schema[BaseElementParamsExtender.BaseClassName].CreateInstance ();
            foreach (string name in BaseElementParamsExtender.PropertyNames)
                {
                string value;
                if (Session.Instance.ActiveSettings.TryGetValue (name, out value))
                    settings[name].StringValue = value;
                }
            template.ECInstanceList.Add (settings);
            }

        public static void CreateDefaultToolData (ECXDataTreeNode tool) { }
        public static void CreateDefaultToolSeparatorData (ECXDataTreeNode separator) { }

        /// <summary>Runs a tool: its key-in (the node's name) goes to the host.</summary>
        public static void ActivateToolInstance (ECXDataTreeNode tool)
            {
            if (null != tool && !tool.AllowChildren)
                Bentley.Internal.MicroStation.Session.Instance.EnqueueKeyinFrom (tool.Name, Bentley.Internal.MicroStation.Session.InputSource.Application);
            }

        public static void PostActivateToolInstance (ECXDataTreeNode tool) { }

        /// <summary>Makes a task active: the stand-in host shows its tools.</summary>
        public static void ActivateTaskInstance (ECXDataTreeNode task)
            {
            if (null != task)
                ToolBoxManager.LoadTaskToolBoxTreeModel (task.FullPath, -1, false);
            }

        public static void ActivateToolByPath (string path)
            {
            ActivateToolInstance (ToolBoxManager.GetToolNodeToProcess (path));
            }

        /// <summary>The command of an application tool reference: the instance's Command property; its command number (0 when none).</summary>
        public static uint GetIconData (IECInstance instance, ref string command, ref string taskId, ref string unparsed, ref bool treatAsPushButton)
            {
            IECPropertyValue value = null == instance ? null : instance.GetPropertyValue ("Command");
            if (null == value || value.IsNull)
                return 0;
            command = value.StringValue;
            return ActivateToolByPathCmdNum;
            }

        /// <summary>Re-applies a changed template to the elements of the active file made from it.</summary>
        public void UpdateElementsAssociatedWithTemplate (ECXDataTreeNode template, ECInstanceList originalValues)
            {
            DesignFileData file = Session.Instance.ActiveDesignFile;
            if (null == file)
                return;
            foreach (ElementData element in file.Models.SelectMany (m => m.LiveElements).ToList ())
                if (element.XAttributes.Any (x => x.HandlerMajor == TemplateReferenceAttributes.TemplateRefMajorId && BitConverter.ToUInt64 (x.Data, 0) == template.ElementID))
                    ApplyElementParams (element, template);
            }

        /// <summary>Applies a template's parameters to an element; true when it has any.</summary>
        public static bool ApplyElementParams (ref Bentley.Internal.MicroStation.Elements.Element element, ECXDataTreeNode template, object extender, bool newElement)
            {
            ElementData data = element.Data ?? ElementRefs.ToElement (element.ElementRef);
            return null != data && ApplyElementParams (data, template);
            }

        public void RefreshTemplateFromDgnlib (ECXDataTreeNode template)
            {
            template.ReloadXAttributeData ();
            }

        /// <summary>The schema that holds a style class: that of the template classes.</summary>
        public static IECSchema GetStyleSchemaByClassName (string className)
            {
            return GetSchemaByClassName (className);
            }

        public static void RefreshTemplateSelector (string activeTemplatePath, bool reload)
            {
            }

        public static void InformExtenderOfDesignFileEvent (AddIn.NewDesignFileEventArgs args)
            {
            if (AddIn.NewDesignFileEventArgs.When.BeforeDesignFileClose == args.WhenCode)
                ActiveElementTemplate = null;
            }

        public static void InformStyleExtenderOfDesignFileEvent (AddIn.NewDesignFileEventArgs args) { }

        /// <summary>Before the active file closes: drop what was read from it.</summary>
        public static void PrepareToCloseFile ()
            {
            EmptyActiveFileCaches ();
            }

        public static void HandleDgnCacheUnloading (IntPtr dgnCache) { }
        public static bool IsReferenceAttachmentElement (IntPtr elementRef) { return false; }
        public static void ReloadReference (IntPtr elementRef) { }

        /// <summary>The stand-in host has no tool windows, menus or icon caches: nothing to refresh.</summary>
        public static bool IsCommandWindowOpen () { return false; }
        public static void RefreshTaskTools () { }
        public static void RefreshMicroStationMenu () { }
        public static void RefreshOpenTools () { }
        public static void ClearCachedMenuData () { }
        public static void ConstructMenuDataTree () { }
        public static void EmptyMdlIconDataFromCache () { }
        public static void RemoveCachedIcon (string name) { }
        public static void OpenNamedExpressionEditor () { }

        /// <summary>Reads the UI trees again (all of them when asked).</summary>
        public static void ReloadUICaches (bool includeTemplates, bool reloadFiles)
            {
            foreach (ECXDataTree tree in DataTrees.Values)
                if (includeTemplates || tree != ElementTemplateDataTree)
                    tree.Empty ();
            }

        public static void RefreshAllSessionBasedData ()
            {
            ReloadUICaches (true, false);
            RefreshExternalData (DataTrees.Values.ToList ());
            }
        }
    }
