// Stands in for the plant host's utilities (Bentley.Plant.Utilities) that the plant modeller API (012) calls. The
// stand-in host has no joint library or end-preparation catalogue: no joint class or fastener is found
// for any pair of end preparations, no class is a project class, and a class's associated items are those named in
// its ASSOCIATED_ITEMS custom attribute's ITEMS property ("CLASS:RELATIONSHIP" entries separated by ';'), none when it
// has none. The design-file connection is the one the host opened and set as Connection.
using System;
using System.Collections;
using Bentley.Building.Mechanical.Components;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;

namespace Bentley.Plant.Utilities
{
    public static partial class SchemaUtilities
    {
        public static ArrayList GetAssociatedItemInformation(IECClass ecClass)
        {
            ArrayList items = new ArrayList();
            IECInstance attr = null == ecClass ? null : ecClass.GetCustomAttributes("ASSOCIATED_ITEMS");
            IECPropertyValue v = null == attr ? null : attr.FindPropertyValue("ITEMS", false, false, false);
            if (null != v && !v.IsNull)
                items.AddRange(v.StringValue.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
            return items;
        }

        public static ArrayList GetAssociatedItems(IECClass ecClass) { return GetAssociatedItemInformation(ecClass); }
        public static bool IsProjectClass(string className) { return false; }
        public static string GetEndPrepTypeClassName(string endPreparation) { return null; }
        public static Hashtable GetEndPrepTypePropertyMap(string endPreparation) { return new Hashtable(); }
        public static Hashtable GetEndPrepScriptAssemblyInfo(string endPreparation) { return new Hashtable(); }
    }

    /// <summary>The script that makes the joint of two end preparations.</summary>
    public partial class JointInfo
    {
        public string ScriptAssemblyName = "", ScriptClassName = "", ScriptNamespace = "";
    }

    public static partial class JointValidation
    {
        public enum WarningDialogOptions { None, ShowWarning, ShowError }

        public static bool GetJointClassName(string endPrepA, string endPrepB, ref Hashtable attributes, ref string className, bool showDialog) { return false; }
        public static bool GetJointClassName(string endPrepA, string endPrepB, ref Hashtable attributes, ref string className, bool showDialog, bool deprecated) { return false; }
        public static bool ValidJointExists(IECInstance compA, IECInstance portA, IECInstance compB, IECInstance portB, WarningDialogOptions options) { return false; }
        /// <summary>Two components may be joined when no joint rule forbids it: always, here.</summary>
        public static bool ValidateComponents(IECInstance compA, IECInstance portA, IECInstance compB, IECInstance portB, WarningDialogOptions options, bool quiet, bool showJointErrors) { return true; }
        public static ArrayList GetFastenerListForJoint(string jointType) { return new ArrayList(); }
        public static void GenerateFastenerQuery(IECInstance compA, IECInstance portA, IECInstance compB, IECInstance portB, string jointType, ref Hashtable queryParams) { }
        public static bool IsJointSpecDriven(string endPrepA, string endPrepB) { return false; }
        public static IECInstance GetJointPortFromElement(Port port) { return null == port ? null : port.Instance; }
        public static JointInfo GetJointInfo(string endPrepA, string endPrepB) { return null; }
    }

    public partial class DgnUtilities
    {
        static readonly DgnUtilities s_instance = new DgnUtilities();

        public static DgnUtilities GetInstance() { return s_instance; }

        /// <summary>The connection to the active design file, set by the host when it opens the file.</summary>
        public RepositoryConnection Connection { get; set; }

        public RepositoryConnection GetDGNConnection() { return Connection; }
        public RepositoryConnection GetDGNConnectionForPipelineManager() { return Connection; }

        /// <summary>Whether the instance's element is checked out elsewhere: never, with no design-file server.</summary>
        public bool IsECInstanceReferencedOut(IECInstance instance) { return false; }
    }

    /// <summary>A user script that sizes a joint's fasteners.</summary>
    public partial interface IJointScript
    {
        IBMECObject ComponentA { get; set; }
        IBMECObject ComponentB { get; set; }
        Port PortA { get; set; }
        Port PortB { get; set; }
        IECInstance Seal { get; set; }
        double CalculateBoltLengthInSpecLengthUnits(string fastenerClass);
    }

    /// <summary>A user script that sets up the end preparation of a port.</summary>
    public partial interface IEndPrepScript
    {
        Port SourcePort { get; set; }
        IECInstance TypeInstance { get; set; }
        void Setup();
    }

    /// <summary>The host's native handler of dynamic-view XAttributes.</summary>
    public unsafe partial struct DynamicViewXAttributeHandler { public void* vtable; }
}
