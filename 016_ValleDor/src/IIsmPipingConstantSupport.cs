/*
 * Declares a constant piping support carrying a design method, vertical travel and movement
 * values, load, catalog name, spring type, a design flag and a hanger count.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    [System.Runtime.InteropServices.GuidAttribute("9BD81103-0D8E-4990-86A4-D4954F32CEE4")]
    public interface IIsmPipingConstantSupport : ValleDor.IIsmPipingSupport
    {
        ValleDor.INullableIsmPipingSpringSupportDesignMethod DesignMethod { get; }


        CalteRio.INullableDouble MaximumVerticalTravelRange { get; }


        CalteRio.INullableDouble MovementDistance { get; }


        CalteRio.INullableDouble Load { get; }


        /// <summary>
        /// CatalogName is the only settable member; the other members are read-only nullable
        /// values.
        /// </summary>
        string CatalogName { get; set; }


        ValleDor.INullableIsmPipingSupportHangerType SpringType { get; }


        CalteRio.INullableBool IsDesigned { get; }


        CalteRio.INullableInt HangerCount { get; }


        #region Methods

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingConstantSupport GetInterface();
        #endregion
    }
}
#pragma warning restore 1591
