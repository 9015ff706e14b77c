/*
 * Declares a piping line that holds a tag and a list of piping members and creates its components
 * and supports. Each Add method takes a string id and returns the specific component or support
 * interface.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    [System.Runtime.InteropServices.GuidAttribute("96749526-145A-4226-85B5-5FD509D8362F")]
    public interface IIsmPipingLine : ValleDor.IIsmObject
    {
        string Tag { get; set; }


        /// <summary>
        /// The list reference cannot be replaced through this interface; the Add methods are this
        /// interface's way of creating new members.
        /// </summary>
        ValleDor.IList_IIsmPipingMember_ Members { get; }


        #region Methods

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingLine GetInterface();


        /// <summary>
        /// The methods from AddFlangeComponent through AddNozzleComponent return component
        /// interfaces. The methods from AddSpringSupport onward return support interfaces.
        /// </summary>
        ValleDor.IIsmPipingFlangeComponent AddFlangeComponent(string id);


        ValleDor.IIsmPipingFlexibleJointComponent AddFlexibleJointComponent(string id);


        ValleDor.IIsmPipingValveComponent AddValveComponent(string id);


        ValleDor.IIsmPipingRunComponent AddRunComponent(string id);


        ValleDor.IIsmPipingBendComponent AddBendComponent(string id);


        ValleDor.IIsmPipingReducerComponent AddReducerComponent(string id);


        ValleDor.IIsmPipingNozzleComponent AddNozzleComponent(string id);


        ValleDor.IIsmPipingSpringSupport AddSpringSupport(string id);


        ValleDor.IIsmPipingConstantSupport AddConstantSupport(string id);


        ValleDor.IIsmPipingVStopSupport AddVStopSupport(string id);


        ValleDor.IIsmPipingInclineSupport AddInclineSupport(string id);


        ValleDor.IIsmPipingLineStopSupport AddLineStopSupport(string id);


        ValleDor.IIsmPipingGuideSupport AddGuideSupport(string id);


        ValleDor.IIsmPipingRotationSupport AddRotationSupport(string id);


        ValleDor.IIsmPipingDamperSupport AddDamperSupport(string id);


        ValleDor.IIsmPipingTieLinkSupport AddTieLinkSupport(string id);


        ValleDor.IIsmPipingAnchorSupport AddAnchorSupport(string id);
        #endregion
    }
}
#pragma warning restore 1591
