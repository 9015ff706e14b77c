namespace Bentley.IModel.Core
{
    /// <summary>
    /// Defines what type of unit is being used
    /// </summary>
    internal enum UnitSystem
    {
        /// <summary>
        /// meter-kilogram-second units.
        /// </summary>
        MKS = 1,

        /// <summary>
        /// international measuring system.
        /// </summary>
        SI = 2,

        /// <summary>
        /// foot-pound-second units.
        /// </summary>
        FPS = 3
    }
}
