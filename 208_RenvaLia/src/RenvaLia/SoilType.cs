/*
 * Soil categories that select both the pullout coefficient and the damage reduction factor.
 */
using Ixtador;

namespace RenvaLia
{
    public enum SoilType
    {
        [Label("Coarse Gravel (D50 - 22 mm)")]
        CoarseGravel,
        [Label("Sand and Gravel (D50 - 6 mm)")]
        SandGravel,
        [Label("Silty Sand/Silt/Clay (D50 - 1 mm)")]
        SiltySand
    }
}
