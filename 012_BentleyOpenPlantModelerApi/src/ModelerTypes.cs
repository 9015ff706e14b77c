using System;
using System.Collections.Generic;
using Bentley.Building.Mechanical.Components;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.OpenPlant.Modeler.Api
{
    // The API's own types that its files use and none holds, written from their callers.

    public delegate void InstancePersistedEventDelegate(object sender, IECInstance instance, InstancePersistedReason reason);
    public delegate void SelectSetChangedEventDelegate(object sender, SelectSetChangedEventArgs args);
    public delegate void UpgradeElementEventDelegate(object sender, UpgradeElementEventArgs args);
    public delegate void DisciplineChangeEventDelegate(object sender, DisciplineChangeEventArgs args);
    public delegate void SnappingElementEventDelegate(object sender, SnappingElementEventArgs args);
    public delegate void LocatedObjectEventDelegate(object sender, LocatedObjectEventArgs args);
    /// <summary>The class names of the change set's instances (each once), and the change set.</summary>
    public delegate void ChangesetStartEventDelegate(Dictionary<string, int> classNames, ChangeSet changeSet);
    public delegate void ChangesetEndEventDelegate(Dictionary<string, int> classNames, ChangeSet changeSet);
    public delegate void StandPrefLaunchedEventDelegate(object sender, EventArgs args);
    public delegate void BeginComponentCheckInEventHandler(object sender, EventArgs args);
    public delegate void EndComponentCheckInEventHandler(object sender, EndComponentCheckInEventArgs args);

    /// <summary>The plant spec: the parts of a class and size that it allows (the modeller's spec module hands it in).</summary>
    public partial interface ISpecProcessor
    {
        ECInstanceList SelectSpec(IECClass ecClass, double nominalDiameter, string specName, bool displayDialog, string selectionTitle);
        ECInstanceList SelectSpec(List<IECClass> ecClasses, double nominalDiameter, string specName, bool displayDialog, IECInstance oldInstance);
        ECInstanceList SelectSpec(List<IECClass> ecClasses, System.Collections.Hashtable whereClauses, string specName, bool displayDialog, string selectionTitle, System.Collections.Hashtable customSpecSettings);
        ECInstanceList SelectSpec(List<IECClass> ecClasses, System.Collections.Hashtable whereClauses, string specName, bool displayDialog, string selectionTitle);
        ECInstanceList SelectSpec(IECClass ecClass, System.Collections.Hashtable whereClauses, string specName, bool displayDialog, string selectionTitle);
        ECInstanceList SelectSpec(IECInstance instance, bool displayDialog);
        void FillCurrentPreferences(IECInstance instance, IECInstance oldInstance);
        void FillCurrentPreferences(IECInstance instance);
        void FillCurrentPreferences(IECInstance instance, bool setDefaults);
        IECInstance UpdateInstanceFromSpec(IECInstance instance);
    }

    /// <summary>The modeller's graph and vertex modules, handed in by the host.</summary>
    public partial interface IGraphProcessor { }

    public partial interface IVertexHandler { }

    public enum InstancePersistedReason { Created, Updated, Deleted }

    public enum InstancePersistedType { Graphical, NonGraphical }

    /// <summary>Whether a component may be changed here.</summary>
    public enum ComponentStatus { Normal, Locked, ReadOnly, InReferenceFile, ReferencedOut }

    public enum MatchStatus { MatchesFound, NoMatches, NoDifference, ParameterError }

    public enum BMAutoFittingCalculation { Valid, InvalidPath }

    /// <summary>The kind of symbology a component's graphics take.</summary>
    public enum BMSymbolBasisType
    {
        PipingSymbology, HvacSymbology, TraySymbology, ConduitSymbology, EquipmentSymbology, SupportSymbology,
        StructuralSymology, ArchSymbology, NoteSymbology, AreaSymbology, VolumeSymbology, ReservedAreaSymbology
    }

    /// <summary>The native selection handler that tells the selection manager of changes (opaque).</summary>
    public unsafe partial struct OPMSelectionHandler { public void* data; }

    /// <summary>An undo mark of a component: a copy of its instance, put back by RollBack.</summary>
    public class MarkEntry : IDisposable
    {
        BMECObject m_object;
        IECInstance m_copy;

        public MarkEntry(BMECObject @object)
        {
            m_object = @object;
            m_copy = null == @object.Instance ? null : (IECInstance)((ICloneable)@object.Instance).Clone();
        }

        public void RollBack()
        {
            if (null != m_object && null != m_copy)
                m_object.ReInitialize(m_copy);
        }

        public void Dispose() { m_object = null; m_copy = null; }
    }

    /// <summary>The end-preparation type of a port: its instance and the script that sets it up.</summary>
    public class EndPrepTypeInfo
    {
        public IECInstance Instance;
        public Bentley.Plant.Utilities.IEndPrepScript EndPrepScript;
    }

    /// <summary>A named set of default property values of a class, read from and written to the instance files.</summary>
    public class BMECInstance
    {
        public string Name, Shape, SchemaName, ClassName, FileName;
        public bool Default;
        public System.Collections.Hashtable Properties = new System.Collections.Hashtable();
    }

    /// <summary>The instance manager's cache of looked-up instances.</summary>
    public class InstanceCacheManager : IDisposable
    {
        public void Dispose() { }
    }

    /// <summary>A property the match tool compares, and whether the query uses it.</summary>
    public class MatchPropertyData
    {
        public string propName;
        public bool bIncludeInQuery;
    }

    /// <summary>A port of a component in an assembly, and the open port in line with it.</summary>
    public class PortInfo
    {
        public int portID;
        public BMECObject owner;
        public PortInfo inlinePort;
        public bool isOpenPort;
    }

    /// <summary>A port or relationship change of a component, applied when it is committed.</summary>
    public class PortChangesEntry
    {
        public PortChangesEntry(IECInstance instance, ChangeSetElementState state) { Instance = instance; State = state; }
        public PortChangesEntry(Port port, ChangeSetElementState state) : this(port.Instance, state) { }
        public IECInstance Instance { get; private set; }
        public ChangeSetElementState State { get; private set; }
    }

    /// <summary>What auto-fitting filters candidate fittings by.</summary>
    internal class FilterArgs
    {
        public BMdDiscipline Discipline = BMdDiscipline.BMdDiscipline_Unknown;
        public string ComponentToPortRelation;
        public List<BMechEndData> EndDataList = new List<BMechEndData>();
        public List<AutoFittingInfo> AutoFittingInfoList = new List<AutoFittingInfo>();
        public Dictionary<string, string> OtherPropertiesToFilter = new Dictionary<string, string>();
    }

    /// <summary>The joints auto-fitting knows, found by the end preparations of the two ends.</summary>
    internal class JointLibrary
    {
        readonly List<JointEntry> m_joints = new List<JointEntry>();

        public void Add(JointEntry joint) { m_joints.Add(joint); }

        /// <summary>The joints for the two end preparations, in either order.</summary>
        public List<JointEntry> GetMatchingJoints(string firstEndPrep, string secondEndPrep)
        {
            return m_joints.FindAll(j => (j.FirstEndPreps.Contains(firstEndPrep) && j.SecondEndPreps.Contains(secondEndPrep))
                || (j.FirstEndPreps.Contains(secondEndPrep) && j.SecondEndPreps.Contains(firstEndPrep)));
        }
    }

    /// <summary>A component instance before an agenda's modification.</summary>
    public class BMAgendaEntry
    {
        public IECInstance Instance;
    }

    /// <summary>A joint by its instance id, kept across an agenda's modification.</summary>
    public class BMJointMapEntry
    {
        public string InstanceId;
        public IECInstance Instance;
    }

    internal static class InstanceContainerExtensions
    {
        /// <summary>The instance as the container of its property values, as the C++/CLI source indexed it.</summary>
        internal static IECInstance ContainerValue(this IECInstance instance)
        {
            return instance;
        }

        /// <summary>FindPropertyValue in the shorter forms the API calls: no struct or array is created.</summary>
        internal static IECPropertyValue FindPropertyValue(this IECValueContainer container, string accessor)
        {
            return container.FindPropertyValue(accessor, false, false, false);
        }

        internal static IECPropertyValue FindPropertyValue(this IECValueContainer container, string accessor, bool createPropertyIfNotFound)
        {
            return container.FindPropertyValue(accessor, createPropertyIfNotFound, false, false);
        }
    }

    internal partial class Module1
    {
        /// <summary>Set while the persistence manager stamps an instance's created/modified properties, so its own writes are not stamped again.</summary>
        internal static bool un;
    }
}
