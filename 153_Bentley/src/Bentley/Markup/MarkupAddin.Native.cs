// The add-in's own native (C++) half that its managed classes call: a markup's model opened by name, its data and
// comments kept as EC instances on the model's header, the creation of a markup, markups attached for display, the
// model-change handling, and the settings and value lists read from configuration.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Bentley.DgnPlatform.Store;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.MicroStation;
using Bentley.Ustn;

namespace Bentley.Markup
{
    public partial class MarkupAddin
    {
        /// <summary>The markups attached for display, as "file|markup" (file empty for the master file).</summary>
        static readonly List<string> s_attachedMarkups = new List<string>();

        static string AttachedKey(string file, string markup) { return (file ?? string.Empty) + "|" + markup; }

        /// <summary>The markups attached for display (file, or empty for the master file; then the markup's name).</summary>
        internal static IList<string> AttachedMarkups { get { return s_attachedMarkups; } }

        /// <summary>Attaches a markup to the active model for display; an unknown markup is reported (message 124).</summary>
        public static unsafe void AttachMarkup(string file, string markup)
        {
            using (MarkupModel model = new MarkupModel(file, markup, true, true))
            {
                if (!model.IsValid)
                {
                    fixed (char* name = markup)
                        Module1.DisplayNameError(name, 124u);
                    return;
                }
            }
            if (!s_attachedMarkups.Contains(AttachedKey(file, markup), StringComparer.OrdinalIgnoreCase))
                s_attachedMarkups.Add(AttachedKey(file, markup));
        }

        /// <summary>Detaches a markup attached for display; one not attached is reported (message 124).</summary>
        public static unsafe void DetachMarkup(string file, string markup)
        {
            int index = s_attachedMarkups.FindIndex(m => string.Equals(m, AttachedKey(file, markup), StringComparison.OrdinalIgnoreCase));
            if (index < 0)
            {
                fixed (char* name = markup)
                    Module1.DisplayNameError(name, 124u);
                return;
            }
            s_attachedMarkups.RemoveAt(index);
        }

        public static void DetachAllMarkups()
        {
            s_attachedMarkups.Clear();
        }

        /// <summary>Shows the markup tasks that fit the active model (its dialogs and tools); the stand-in host shows no task groups.</summary>
        static void SetTaskGroup()
        {
        }

        /// <summary>Records the feature's first use in a session (the usage log).</summary>
        public static void TrackMarkupFeatureUsage()
        {
            if (s_isFeatureTracked)
                return;
            s_isFeatureTracked = true;
            if (null != s_log)
                s_log.info("Markup feature used");
        }

        /// <summary>Marks the file of a changed markup model as holding an uncommitted update.</summary>
        static unsafe void RecordOverlayUpdate(DgnModelRef* modelRef)
        {
            DgnFile* file = Module1.mdlModelRef_getDgnFile(modelRef);
            if (null == file || !Module1.IsModelUsable(modelRef) || null == MarkupData.FromModel(modelRef).Id)
                return;
            string name = UstnNativeModule.GetFileName(file);
            if (null == m_updatedOverlayFiles)
                m_updatedOverlayFiles = new List<string>();
            if (!m_updatedOverlayFiles.Contains(name, StringComparer.OrdinalIgnoreCase))
                m_updatedOverlayFiles.Add(name);
        }

        static unsafe void OnChangeTrack(Bentley.Internal.MicroStation.Elements.Element newElement, IElementRef* oldElementRef, DgnModelRef* modelRef, IntPtr oldElementDescr, bool isUndoRedo)
        {
            if (null != modelRef)
                RecordOverlayUpdate(modelRef);
        }

        static unsafe void HandleModelNameChange(AddIn.ModelChangedEventArgs e) { RecordOverlayUpdate((DgnModelRef*)e.ModelReference.DgnModelRefPtr); }
        static unsafe void HandleModelPropertyChange(AddIn.ModelChangedEventArgs e) { RecordOverlayUpdate((DgnModelRef*)e.ModelReference.DgnModelRefPtr); }
        static unsafe void HandleModelUnRename(AddIn.ModelChangedEventArgs e) { RecordOverlayUpdate((DgnModelRef*)e.ModelReference.DgnModelRefPtr); }
        static unsafe void HandleModelUnDelete(AddIn.ModelChangedEventArgs e) { RecordOverlayUpdate((DgnModelRef*)e.ModelReference.DgnModelRefPtr); }

        /// <summary>A deleted (or un-created) markup model is no longer attached.</summary>
        static unsafe void HandleModelDelete(AddIn.ModelChangedEventArgs e)
        {
            string name = ModelName((DgnModelRef*)e.ModelReference.DgnModelRefPtr);
            s_attachedMarkups.RemoveAll(m => m.EndsWith("|" + name, StringComparison.OrdinalIgnoreCase));
        }

        static void HandleModelUnCreate(AddIn.ModelChangedEventArgs e) { HandleModelDelete(e); }

        /// <summary>A model's name; null for none.</summary>
        static unsafe string ModelName(DgnModelRef* modelRef)
        {
            ModelData model = null == modelRef ? null : (ModelData)NativeObjects.Target(modelRef);
            return null == model ? null : model.Name;
        }

        /// <summary>A date kept in UTC, in local time; null when there is none.</summary>
        public static string FormatUtcToLocal(ValueType utc)
        {
            if (null == utc || MarkupData.NullDateTimeValue.Equals(utc))
                return null;
            return DateTime.SpecifyKind((DateTime)utc, DateTimeKind.Utc).ToLocalTime().ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Adds a user comment (the standard Comment class) to a markup, by the active user now; the file's
        /// read-only state refuses it (message 121), an unknown markup is reported (message 124).
        /// </summary>
        public static unsafe SetDataStatus AddComment(string file, string markup, string comment, string source)
        {
            using (MarkupModel model = new MarkupModel(file, markup, false, true))
            {
                if (!model.IsValid)
                {
                    fixed (char* name = markup)
                        Module1.DisplayNameError(name, 124u);
                    return SetDataStatus.InvalidUrl;
                }
                if (model.IsReadOnly)
                {
                    Module1.displayErrorMessage(121u);
                    return SetDataStatus.ReadOnly;
                }
                IECInstance instance = Bentley.ECObjects.Standards.CommentClassHelper.CommentClass.CreateInstance();
                instance.InstanceId = Guid.NewGuid().ToString();
                instance["Comment"].StringValue = comment;
                instance["Reviewer"].StringValue = GetActiveUserName();
                instance["Date"].NativeValue = DateTime.UtcNow;
                if (null != source)
                    instance["Source"].StringValue = source;
                MarkupHeaderInstances.Append(model.ModelRef, new[] { instance });
                return SetDataStatus.Success;
            }
        }

        /// <summary>The data of a markup; null when the markup's model is not found or holds no markup.</summary>
        public static unsafe MarkupData GetMarkupData(string file, string markup)
        {
            if (string.IsNullOrEmpty(markup))
                return null;
            using (MarkupModel model = new MarkupModel(file, markup, true, true))
            {
                if (!model.IsValid)
                    return null;
                MarkupData data = MarkupData.FromModel(model.ModelRef);
                return null == data.Id ? null : data;
            }
        }

        /// <summary>
        /// Sets the data of a markup model: each property the data sets is written, with an audit comment for each
        /// change when asked; Success (also when nothing changed) or ReadOnly.
        /// </summary>
        internal static unsafe SetDataStatus SetMarkupData(DgnModelRef* modelRef, MarkupData data, bool addAuditComments)
        {
            if (null == modelRef || null == data)
                return SetDataStatus.InvalidArgument;
            if (0 != Module1.mdlModelRef_isReadOnly(modelRef))
                return SetDataStatus.ReadOnly;

            MarkupData target = MarkupData.FromModel(modelRef);
            MarkupDataUpdater updater = new MarkupDataUpdater(data, target);
            foreach (IECClass ecClass in new[] { MarkupECSchema.MarkupClass, MarkupECSchema.MarkupExtensionClass })
            {
                foreach (IECProperty property in ecClass)
                {
                    string name = property.Name;
                    if ("AssignedTo" == name || "ApprovedBy" == name || "ReviewedBy" == name || "Creator" == name)
                        updater.UpdateUsernameProperty(name, addAuditComments);
                    else if (property.Type == Bentley.ECObjects.ECObjects.StringType)
                        updater.UpdateProperty(name, "Name" == name, addAuditComments);
                    else
                        UpdateValueProperty(updater, name, addAuditComments);
                }
            }

            List<IECInstance> comments = new List<IECInstance>();
            if (addAuditComments)
                foreach (string comment in updater.AuditComments.Where(c => null != c))
                    comments.Add(Module1.CreateAuditCommentInstance(comment));
            if (!updater.HasTargetChanged && 0 == comments.Count)
                return SetDataStatus.Success;
            MarkupHeaderInstances.WriteMarkup(modelRef, target);
            MarkupHeaderInstances.Append(modelRef, comments);
            return SetDataStatus.Success;
        }

        /// <summary>A date or point property: compared and written as its value.</summary>
        static void UpdateValueProperty(MarkupDataUpdater updater, string name, bool addAuditComment)
        {
            object newValue = updater.UpdateData.GetValueProperty(name);
            if (null == newValue)
                return;
            object oldValue = updater.TargetData.GetValueProperty(name);
            if (newValue.Equals(oldValue))
                return;
            if (addAuditComment)
                updater.AuditComments.Add(Module1.FormatPropertyChangeMessage(name, null == oldValue ? null : oldValue.ToString(), newValue.ToString()));
            updater.TargetData.SetValueProperty(name, newValue);
            updater.MarkChanged();
        }

        /// <summary>
        /// Creates a markup model in the master file from the parameters (a name is made when none is given: "Markup"
        /// and a number), by the active user now, with the configured default status and priority; it is activated
        /// unless NoSwitch. A refused creation is reported. 0 (Success), else the MarkupCreationStatus.
        /// </summary>
        public static unsafe int CreateMarkup(CreateMarkupParams markupParams)
        {
            MarkupData props = markupParams.MarkupProps ?? new MarkupData();
            string name = props.Name;
            DgnFile* master = Module1.mdlDgnFileObj_getMasterFile();
            MarkupCreationStatus status = MarkupCreationStatus.Success;
            if (string.IsNullOrEmpty(name))
            {
                char* buffer = stackalloc char[512];
                fixed (char* stem = "Markup")
                    if (0 == Module1.markup_getUniqueName(stem, buffer, 512))
                        name = new string(buffer);
            }
            fixed (char* n = name ?? string.Empty)
            {
                if (null == master)
                    status = MarkupCreationStatus.ModelNotUnique;
                else if (string.IsNullOrEmpty(name) || 0 == Module1.mdlModel_nameIsValid(n) || 0 == Module1.mdlView_isNamedViewNameValid(n))
                    status = MarkupCreationStatus.NotValidName;
                else if (0 != Module1.dgnFileObj_isReadOnly(master))
                    status = MarkupCreationStatus.FileReadOnly;
                else if (0 != Module1.isModelNameInUse(n))
                    status = MarkupCreationStatus.ModelNotUnique;
                else if (0 == Module1.mdlView_findNamed(0, 0, n, null))
                    status = MarkupCreationStatus.ViewNotUnique;
                else if (null == MarkupECSchema.MarkupClass)
                    status = MarkupCreationStatus.NoSchemaFile;
                if (MarkupCreationStatus.Success != status)
                {
                    Module1.ReportMarkupCreationStatus(status, n);
                    return (int)status;
                }

                DgnModelRef* modelRef;
                SetModelCreationInProgress(true);
                try
                {
                    fixed (char* description = props.Description ?? string.Empty)
                        if (0 != Module1.mdlModel_create(&modelRef, master, n, description, 1))
                        {
                            Module1.ReportMarkupCreationStatus(MarkupCreationStatus.ModelNotUnique, n);
                            return (int)MarkupCreationStatus.ModelNotUnique;
                        }
                    InsurePriorityAndStatusStringsLoaded();
                    props.Name = name;
                    props.SetUsernameStringProperty("Creator", GetActiveUserName());
                    props.CreatedOn = DateTime.UtcNow;
                    if (null == props.Status && !string.IsNullOrEmpty(s_defaultStatus))
                        props.Status = s_defaultStatus;
                    if (null == props.Priority && !string.IsNullOrEmpty(s_defaultPriority))
                        props.Priority = s_defaultPriority;
                    if (null != markupParams.Location)
                        props.PlacemarkLocation = markupParams.Location;
                    if (null == props.ReviewedModelName)
                        props.ReviewedModelName = ModelName(Module1.mdlModelRef_getActive());
                    MarkupHeaderInstances.WriteMarkup(modelRef, props);
                    Module1.msDgnFile_saveChanges(master);
                }
                finally
                {
                    SetModelCreationInProgress(false);
                }
                if (!markupParams.NoSwitch)
                    Module1.ActivateModelIfInactive(modelRef);
            }
            return (int)MarkupCreationStatus.Success;
        }
    }

    /// <summary>The markup instances, user and audit comments kept on a markup model's header element.</summary>
    internal static class MarkupHeaderInstances
    {
        static unsafe ElementData Header(DgnModelRef* modelRef)
        {
            ModelData model = null == modelRef ? null : (ModelData)NativeObjects.Target(modelRef);
            return null == model ? null : model.Header;
        }

        /// <summary>The schema an instance's XML names (its namespace): the markup schemas or the comment's.</summary>
        static IECSchema SchemaOf(string xml)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            string ns = document.DocumentElement.NamespaceURI;
            foreach (IECClass ecClass in new[] { MarkupECSchema.MarkupClass, MarkupECSchema.MarkupExtensionClass, Bentley.ECObjects.Standards.CommentClassHelper.CommentClass })
                if (null != ecClass && ns.StartsWith(ecClass.Schema.Name + ".", StringComparison.Ordinal))
                    return ecClass.Schema;
            return null;
        }

        internal static unsafe List<IECInstance> Read(DgnModelRef* modelRef)
        {
            List<IECInstance> instances = new List<IECInstance>();
            ElementData header = Header(modelRef);
            if (null == header)
                return instances;
            foreach (string xml in header.EcInstances)
            {
                IECSchema schema = SchemaOf(xml);
                if (null != schema)
                    instances.Add(new ECInstanceXmlStringReader(schema, xml).Deserialize());
            }
            return instances;
        }

        /// <summary>Replaces the model's markup and extension instances by the data's.</summary>
        internal static unsafe void WriteMarkup(DgnModelRef* modelRef, MarkupData data)
        {
            ElementData header = Header(modelRef);
            ECInstanceXmlStringWriter writer = new ECInstanceXmlStringWriter();
            IECInstance original = data.OriginalInstance, extension = data.ExtensionInstance;
            if (null != original && string.IsNullOrEmpty(original.InstanceId))
                original.InstanceId = Guid.NewGuid().ToString();
            if (null != extension && string.IsNullOrEmpty(extension.InstanceId))
                extension.InstanceId = Guid.NewGuid().ToString();
            string markupClass = MarkupECSchema.MarkupClass.Schema.Name, extensionClass = MarkupECSchema.MarkupExtensionClass.Schema.Name;
            header.EcInstances.RemoveAll(x => { IECSchema s = SchemaOf(x); return null != s && (s.Name == markupClass || (s.Name == extensionClass && !x.Contains("<AuditComment"))); });
            if (null != extension)
                header.EcInstances.Insert(0, writer.Serialize(extension));
            if (null != original)
                header.EcInstances.Insert(0, writer.Serialize(original));
        }

        internal static unsafe void Append(DgnModelRef* modelRef, IEnumerable<IECInstance> instances)
        {
            ElementData header = Header(modelRef);
            ECInstanceXmlStringWriter writer = new ECInstanceXmlStringWriter();
            foreach (IECInstance instance in instances)
                header.EcInstances.Add(writer.Serialize(instance));
        }
    }

    internal abstract partial class InstanceCollector
    {
        /// <summary>Offers each instance kept on the model's header to CollectCallback until it answers true.</summary>
        internal unsafe void CollectFromModelHeader(DgnModelRef* modelRef)
        {
            foreach (IECInstance instance in MarkupHeaderInstances.Read(modelRef))
                if (CollectCallback(instance, null))
                    break;
        }
    }

    public partial class MarkupData
    {
        /// <summary>The data kept on a markup model (older extension instances upgraded); empty when it holds none.</summary>
        internal static unsafe MarkupData FromModel(DgnModelRef* modelRef)
        {
            MarkupCollector collector = new MarkupCollector();
            collector.CollectFromModelHeader(modelRef);
            MarkupData data = new MarkupData();
            data.m_originalInstance = collector.OriginalInstance;
            data.m_extensionInstance = null == collector.ExtensionInstance ? null : data.UpgradeExtensionInstance(collector.ExtensionInstance);
            DgnFile* file = Module1.mdlModelRef_getDgnFile(modelRef);
            data.m_fileName = null == file ? null : UstnNativeModule.GetFileName(file);
            return data;
        }

        internal ECObjects.Instance.IECInstance OriginalInstance { get { return m_originalInstance; } }
        internal ECObjects.Instance.IECInstance ExtensionInstance { get { return m_extensionInstance; } }

        /// <summary>A date or point property's value; null when not set.</summary>
        internal object GetValueProperty(string propertyName)
        {
            IECPropertyValue value = GetPropertyValue(propertyName);
            return value.IsNull ? null : value.NativeValue;
        }

        internal void SetValueProperty(string propertyName, object value)
        {
            IECPropertyValue propertyValue = GetPropertyValue(propertyName);
            using (new EditReadOnlyProperty(propertyValue.Property))
                propertyValue.NativeValue = value;
        }
    }

    internal partial class MarkupDataUpdater
    {
        internal void MarkChanged() { m_hasChange = true; }
    }

    internal partial class MarkupModel
    {
        /// <summary>
        /// Opens a markup's model by name in a file (the master file when file is null or empty). discardChanges: its
        /// changes are not saved when it is closed; freeWorking: it is saved and released when disposed.
        /// </summary>
        internal unsafe MarkupModel(string file, string name, bool discardChanges, bool freeWorking)
        {
            m_discardChanges = discardChanges;
            DgnFile* dgnFile = string.IsNullOrEmpty(file) ? Module1.mdlDgnFileObj_getMasterFile() : UstnNativeModule.OpenDgnFile(file);
            if (null == dgnFile || string.IsNullOrEmpty(name))
                return;
            DgnModelRef* modelRef;
            fixed (char* n = name)
                if (0 == Module1.FindMarkupModelRef(n, &modelRef, dgnFile, false))
                    m_model = modelRef;
            m_freeWorking = freeWorking && null != m_model;
        }

        /// <summary>The model's file.</summary>
        internal unsafe DgnFile* File { get { return null == m_model ? null : Module1.mdlModelRef_getDgnFile(m_model); } }
    }

    public partial class ManagedMarkupTxn
    {
        /// <summary>
        /// Starts an undoable markup change named after its action: the undo position now (offset 0), the rollback
        /// flag set (offset 4) so that the change is undone unless WillRollback is cleared, and the group flag (offset 5).
        /// </summary>
        public unsafe ManagedMarkupTxn(string actionName)
        {
            m_nativeTxn = (MarkupTxn*)Module1.@new(8u);
            for (int i = 0; i < 8; i++)
                ((byte*)m_nativeTxn)[i] = 0;
            *((byte*)m_nativeTxn + 4) = 1;
            *((byte*)m_nativeTxn + 5) = 1;
            fixed (char* name = actionName)
                Module1.mdlState_setCurrentCommandName(name);
        }
    }

    public sealed partial class MarkupConfigProperty
    {
        /// <summary>
        /// The factory settings of a property from the add-in's string lists: its values (list valuesListId, in id
        /// order), its label (string labelId of list labelsListId) and its default (string defaultId of the values);
        /// constrained to the values.
        /// </summary>
        internal MarkupConfigProperty(uint rscHandle, uint valuesListId, uint labelsListId, uint labelId, uint defaultId)
        {
            Initialize();
            m_displayLabel = Module1.getLocalizedString(labelsListId, labelId);
            foreach (uint id in Module1.GetStringIds(valuesListId))
                m_values.Add(Module1.getLocalizedString(valuesListId, id));
            m_defaultValue = Module1.getLocalizedString(valuesListId, defaultId);
            m_isConstrainedToValueList = 0 != m_values.Count;
        }
    }

    public sealed partial class MarkupConfig
    {
        /// <summary>The factory settings of every markup property (from the add-in's string lists).</summary>
        public MarkupConfig()
        {
            m_propertyMap = new Dictionary<string, MarkupConfigProperty>();
            EnsureAllPropertiesDefined();
        }
    }

    /// <summary>Reads a markup setting: the user's saved value, else the configuration variable's, else the default.</summary>
    internal static class MarkupUtilities
    {
        internal static int readInt(PersistentSettings settings, string key, string cfgVar, int defaultValue)
        {
            int value;
            if (null != settings && settings.TryGetIntValue(key, out value))
                return value;
            string cfgValue = Bentley.Internal.MicroStation.Interop.MdlConfigVar.GetExpandedConfigVar(cfgVar);
            return int.TryParse(cfgValue, out value) ? value : defaultValue;
        }

        internal static string readString(PersistentSettings settings, string key, string cfgVar)
        {
            string value;
            if (null != settings && settings.TryGetStringValue(key, out value))
                return value;
            return Bentley.Internal.MicroStation.Interop.MdlConfigVar.GetExpandedConfigVar(cfgVar) ?? string.Empty;
        }

        /// <summary>A file's name as shown to the user: its name without the folder.</summary>
        internal static string getFileDisplayName(string path)
        {
            return string.IsNullOrEmpty(path) ? string.Empty : Path.GetFileName(path);
        }
    }

    public sealed partial class PathList
    {
        /// <summary>A path without its trailing separators (a root such as "C:\" keeps its own).</summary>
        static string NormalizePath(string path)
        {
            if (string.IsNullOrEmpty(path))
                return path;
            string trimmed = path.TrimEnd('\\', '/');
            return 0 == trimmed.Length || trimmed.EndsWith(":", StringComparison.Ordinal) ? path : trimmed;
        }
    }

    internal partial class PlaceFieldToolSettingsDialog
    {
        /// <summary>The place-field tool reads Property when it places a field: a new choice needs nothing more here.</summary>
        private void OnPropertyChanged(object sender, EventArgs e)
        {
        }
    }
}
