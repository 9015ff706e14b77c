// The DgnECManager members in the form that the design-file EC plug-in (036, Bentley.DgnECPlugin) calls them: a
// model's schemas and instances, instances written onto elements, schemas imported into a file. They work over the
// same store as the rest of DgnECManager (instances as XML on the elements, schemas in the file's "ECSchema" table).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Bentley.DgnPlatformNET.Elements;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

// The plug-in adopts a connection's host through DgnHost.ThreadHostAdopter and reaches the manager's internal lookups.
[assembly: InternalsVisibleTo ("Bentley.DgnECPlugin")]

namespace Bentley.DgnPlatformNET
    {
    public partial class DgnFile
        {
        /// <summary>Saves the changes; the timestamp is in milliseconds, 0 for now.</summary>
        public StatusInt ProcessChanges (DgnSaveReason reason, double timestamp)
            {
            return 0.0 == timestamp ? ProcessChanges (reason) : ProcessChanges (reason, new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds (timestamp));
            }
        }
    }

namespace Bentley.DgnPlatformNET.DgnEC
    {
    public unsafe partial class DgnECManager
        {
        /// <summary>The file that holds the model.</summary>
        static DgnFile FileOfModel (DgnModel dgnModel)
            {
            return Convert.DgnFileToManaged (Module1.DgnModel_GetDgnFile (dgnModel.GetDgnModelP ()));
            }

        /// <summary>The full names of the schemas of the instances on the model's elements and of those the file is known to keep.</summary>
        public IEnumerable<string> DiscoverSchemas (DgnModel dgnModel, bool searchReferenceFiles, bool scanForComponentsUsedInTheFile)
            {
            List<string> names = new List<string> ();
            foreach (DgnECDInstance instance in ModelInstances (dgnModel))
                if (!names.Contains (instance.ClassDefinition.Schema.FullName))
                    names.Add (instance.ClassDefinition.Schema.FullName);
            foreach (string name in SchemasKeptInFile (FileOfModel (dgnModel)))
                if (!names.Contains (name))
                    names.Add (name);
            return names;
            }

        /// <summary>The schema of that name kept by the model's file (the design file keeps one version of each schema).</summary>
        internal IECSchema LocateSchemaInModel (string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, DgnModel dgnModel, bool searchReferenceFiles)
            {
            return LocateSchemaInFile (FileOfModel (dgnModel), schemaName);
            }

        /// <summary>The model's elements that are not deleted, in the order they were added.</summary>
        static List<Element> ModelElements (DgnModel dgnModel)
            {
            List<Element> elements = new List<Element> ();
            Bentley.DgnPlatform.DgnModel* model = dgnModel.GetDgnModelP ();
            for (int i = 0, n = Module1.DgnModel_GetElementRefCount (model); i < n; i++)
                {
                Bentley.DgnPlatform.PersistentElementRef* r = Module1.DgnModel_GetElementRefAt (model, i);
                if (null != r && !Module1.ElementRef_IsDeleted (r))
                    elements.Add (Element.FromElementRef (r));
                }
            return elements;
            }

        /// <summary>Every EC instance held on the model's elements.</summary>
        List<DgnECDInstance> ModelInstances (DgnModel dgnModel)
            {
            List<DgnECDInstance> instances = new List<DgnECDInstance> ();
            foreach (Element element in ModelElements (dgnModel))
                foreach (IDgnECInstance instance in GetElementProperties (element, ECQueryProcessFlags.SearchAllClasses))
                    if (instance is DgnECDInstance)
                        instances.Add ((DgnECDInstance)instance);
            return instances;
            }

        /// <summary>True when the instance is of a search class of the query (or of a class derived from a polymorphic one).</summary>
        static bool IsOfSearchClass (IECInstance instance, ECQuery query)
            {
            foreach (SearchClass searchClass in query.SearchClasses)
                {
                IECClass ecClass = instance.ClassDefinition;
                if (ecClass.Name == searchClass.Class.Name && ecClass.Schema.Name == searchClass.Class.Schema.Name)
                    return true;
                if (searchClass.IsPolymorphic && ecClass.Is (searchClass.Class))
                    return true;
                }
            return false;
            }

        /// <summary>The model's instances of the query's search classes that meet its where criteria, as a List.</summary>
        public IList<DgnECDInstance> FindDgnECDInstances (DgnModel dgnModel, ECQuery query, bool includeReadOnlyInstances)
            {
            EvaluationHelper evaluationHelper = new EvaluationHelper ();
            List<DgnECDInstance> found = new List<DgnECDInstance> ();
            foreach (DgnECDInstance instance in ModelInstances (dgnModel))
                if (IsOfSearchClass (instance, query) && evaluationHelper.EvaluateWhereCriteria (null, instance, query.WhereClause))
                    found.Add (instance);
            return found;
            }

        public DgnECDInstanceEnumerable GetDgnECDInstanceEnumerable (DgnModel dgnModel, ECQuery query)
            {
            return new DgnECDInstanceEnumerable (dgnModel, query);
            }

        /// <summary>How many instances of each requested class the model holds.</summary>
        public Dictionary<InstanceCountClassSpecifier, int> GetInstanceCounts (DgnModel dgnModel, IList<InstanceCountClassSpecifier> requestedClasses)
            {
            Dictionary<InstanceCountClassSpecifier, int> counts = new Dictionary<InstanceCountClassSpecifier, int> ();
            List<DgnECDInstance> instances = ModelInstances (dgnModel);
            // Each class is given back by its schema's full name, as the count query's ECSchemaName gives it.
            foreach (InstanceCountClassSpecifier specifier in requestedClasses)
                {
                List<DgnECDInstance> found = instances.FindAll (i => i.ClassDefinition.Name == specifier.ClassName && i.ClassDefinition.Schema.Name == specifier.SchemaName);
                counts[0 == found.Count ? specifier : new InstanceCountClassSpecifier (found[0].ClassDefinition.Schema.FullName, specifier.ClassName)] = found.Count;
                }
            // None requested (a count query not constrained to classes): every class the model's instances have.
            if (0 == requestedClasses.Count)
                foreach (var group in instances.GroupBy (i => i.ClassDefinition.Schema.FullName + "|" + i.ClassDefinition.Name))
                    counts[new InstanceCountClassSpecifier (group.First ().ClassDefinition.Schema.FullName, group.First ().ClassDefinition.Name)] = group.Count ();
            return counts;
            }

        /// <summary>The partial instance id ("::" and the element's id) of the element in the model.</summary>
        public static string CreatePartialInstanceId (DgnModel dgnModel, Element element)
            {
            return "::" + element.ElementId.ToString ();
            }

        /// <summary>The model's instance of that id, or null.</summary>
        static DgnECDInstance FindInstance (DgnModel dgnModel, string instanceId)
            {
            return null == instanceId ? null : Manager.ModelInstances (dgnModel).Find (i => i.InstanceId == instanceId);
            }

        public static bool IsECInstanceCommitted (DgnModel dgnModel, string instanceId)
            {
            return null != FindInstance (dgnModel, instanceId);
            }

        /// <summary>Writes the instance onto the element; its id becomes the id of the stored instance.</summary>
        public static void InsertDgnECDInstance (IECInstance instance, Element element)
            {
            IDgnECInstance stored = Manager.ObtainInstanceEnabler (element.DgnModel.GetDgnFile (), instance.ClassDefinition).CreateInstanceOnElement (element, instance, false, false);
            if (null == stored)
                throw new InvalidOperationException ("The instance could not be written onto element " + element.ElementId);
            instance.InstanceId = stored.InstanceId;
            }

        /// <summary>An instance with no element of its own: kept on a non-graphic element added to the model for it.</summary>
        public static void InsertDgnECDInstance (IECInstance instance, DgnModel dgnModel)
            {
            Element host = new ExtendedNonGraphicsElement (dgnModel);
            if (StatusInt.Success != host.AddToModel ())
                throw new InvalidOperationException ("No element could be added to hold instance " + instance.InstanceId);
            InsertDgnECDInstance (instance, host);
            }

        /// <summary>
        /// Sets the instance's values over the stored values of the instance of the same id on its element: a change
        /// set's modified instance holds only the values that change (a cleared one as a null value), and the others stay.
        /// </summary>
        public static StatusInt UpdateInstance (IECInstance instance, DgnModel dgnModel)
            {
            DgnECDInstance stored = FindInstance (dgnModel, instance.InstanceId);
            if (null == stored)
                return UpdateOperationInstanceNotFound;
            ECInstanceHelper.CopyInstanceData (instance, stored, instance.Select (value => value.AccessString).ToList ());
            Element element = stored.Element;
            int index = Manager.IndexOnElement (element, instance.InstanceId);
            int status;
            fixed (char* xml = new Bentley.ECObjects.XML.ECInstanceXmlStringWriter ().Serialize (stored))
                status = Module1.ElementRef_ReplaceECInstance (element.NativeElementRef, index, xml);
            return 0 == status ? StatusInt.Success : (StatusInt)status;
            }

        int IndexOnElement (Element element, string instanceId)
            {
            for (int i = 0, n = Module1.ElementRef_GetECInstanceCount (element.NativeElementRef); i < n; i++)
                {
                IDgnECInstance instance = ReadElementInstance (element, i);
                if (null != instance && instance.InstanceId == instanceId)
                    return i;
                }
            return -1;
            }

        public static void UpdateRelationshipInstance (IECRelationshipInstance relationship, DgnModel dgnModel)
            {
            Manager.ObtainDgnECRelationshipEnabler (dgnModel.GetDgnFile (), relationship.ClassDefinition as IECRelationshipClass).UpdateRelationship (relationship, dgnModel, false);
            }

        /// <summary>
        /// Deletes the model's instance of that id from its element. The persistence wrote the instance onto its element as
        /// the element's owner (036's ECInstanceOwnsElementAccessor: the default), so the element leaves the model with it
        /// once it holds no other instance.
        /// </summary>
        public static void DeleteInstance (IECInstance instance, DgnModel dgnModel)
            {
            IECInstance held = (IECInstance)FindInstance (dgnModel, instance.InstanceId) ?? instance;
            DeleteInstance (held, dgnModel, false);
            Element element = ((IDgnECInstance)held).Element;
            if (0 == Module1.ElementRef_GetECInstanceCount (element.NativeElementRef))
                element.DeleteFromModel ();
            }
        }
    }
