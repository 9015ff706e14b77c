// Stands in for the plant host's common model definitions (OPMCommon): the network a component belongs to by its
// discipline, named by the classes and relationships of the plant schema. The discipline is the component class's
// DISCIPLINE property (piping when it has none); only piping and HVAC networks are named here.
using Bentley.Building.Mechanical.Components;
using Bentley.ECObjects.Instance;

namespace OPMCommon
{
    public partial class NetworkSystemInfo
    {
        public NetworkSystemInfo(IECInstance component)
        {
            IECPropertyValue v = null == component ? null : component.FindPropertyValue("DISCIPLINE", false, false, false);
            string discipline = (null == v || v.IsNull || string.IsNullOrEmpty(v.StringValue)) ? "Piping" : v.StringValue;
            DisciplineEnum = discipline == "HVAC" ? BMdDiscipline.HVAC : BMdDiscipline.Piping;
            Discipline = (ushort)DisciplineEnum;
            string prefix = DisciplineEnum == BMdDiscipline.HVAC ? "HVAC" : "PIPING";
            Component = prefix + "_COMPONENT";
            NetworkSystem = prefix + "_NETWORK_SYSTEM";
            NetworkSegment = DisciplineEnum == BMdDiscipline.HVAC ? "HVAC_SEGMENT" : "PIPELINE";
            ComponentToPortRelation = Component + "_HAS_PORT";
            NetworkSegmentToComponentRelation = NetworkSegment + "_HAS_" + Component;
            NetworkSystemToNetworkSegmentRelation = NetworkSystem + "_HAS_" + NetworkSegment;
        }

        /// <summary>The discipline as the host's number (BMdDiscipline).</summary>
        public ushort Discipline { get; set; }
        public BMdDiscipline DisciplineEnum { get; private set; }
        public string Component { get; private set; }
        public string NetworkSystem { get; private set; }
        public string NetworkSegment { get; private set; }
        public string ComponentToPortRelation { get; private set; }
        public string NetworkSegmentToComponentRelation { get; private set; }
        public string NetworkSystemToNetworkSegmentRelation { get; private set; }
    }
}
