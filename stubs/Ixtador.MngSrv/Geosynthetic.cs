// Stand-in for the slope-design host's geosynthetic reinforcement base: a product plug-in derives
// from it, and on Initialize hands the host its calculated properties through SetProperties.
namespace Ixtador.Slope.Reinforcement
{
    public enum IntegrationOption
    {
        Distributed,
        Concentrated
    }

    // A property left null is one the plug-in doesn't set.
    public struct GeosyntheticCalculatedProperties
    {
        public double? tensileCapacity;
        public double? tensileCapacityReductionFactor;
        public double? pulloutReductionFactor;
        public double? interfaceShearAngle;
        public double? interfaceAdhesion;
        public double? surfaceAreaFactor;
        public double? forceOrientation;
        public bool? faceAnchorage;
        public bool? foSDependent;
        public IntegrationOption? integrationOption;
    }

    public abstract class Geosynthetic
    {
        // What the plug-in last handed in; null until it has.
        public GeosyntheticCalculatedProperties? CalculatedProperties { get; private set; }

        protected void SetProperties(GeosyntheticCalculatedProperties properties)
        {
            CalculatedProperties = properties;
        }
    }
}
