// The parts of the instance manager that its native half held (not shipped), written from their callers: a property
// of an instance file entry, the initialisation of a new instance, offline numbering and the instance-creation flag.
using Bentley.ECObjects.Instance;

namespace Bentley.OpenPlant.Modeler.Api
    {
    /// <summary>A property of an instance file entry: its name and its value as text.</summary>
    public class BMECProperty
        {
        public string Name;
        public string Value;
        }

    /// <summary>Flags of instance creation: the role collections of a new instance are not set up.</summary>
    internal static class BMECInstanceFlag
        {
        internal const int IGNORE_ROLE_COLLECTIONS = 0;
        }

    public partial class BMECInstanceManager
        {
        /// <summary>A new instance gets the API's placeholder id ("mechanical") until it is stored.</summary>
        public void InitializeInstance (IECInstance instance, bool fromFile)
            {
            if (null != instance && string.IsNullOrEmpty (instance.InstanceId))
                instance.InstanceId = "mechanical";
            }

        /// <summary>The tag number given without the tag registry: none, so the instance keeps its number.</summary>
        string GetNumberOfflineMode (IECInstance instance) { return null; }
        }
    }
