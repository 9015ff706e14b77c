/*
 * Declares the COM-exposed contract for a model object. It covers identity, validity, the owning
 * model and object kind, and a shadow object whose properties can be copied one by one or all at
 * once. It also covers string-keyed commands, comparison with another object, standards checking
 * that can skip named checks, and membership in substructures.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    /// <summary>
    /// The fixed GUID gives this interface a stable COM identity, so changing it breaks COM clients
    /// bound to the old value.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("FAE7D020-8217-4B59-8979-33E2683E4A60")]
    public interface IIsmObject : ValleDor.IIsmPropertyHolder
    {
        string Id { get; }


        string ShortId { get; }


        bool IsValid { get; }


        ValleDor.IIsmModel Model { get; }


        Bentley.Structural.Ism.Api_7_0.IsmObjectType IsmType { get; }


        string Name { get; set; }


        bool IsSubObject { get; }


        ValleDor.IIsmObject ShadowObject { get; }


        ValleDor.IList_IIsmSubStructure_ AssignedToSubStructures { get; }


        #region Methods

        /// <summary>
        /// ComVisible(false) hides this member from COM callers, so only .NET code can obtain the
        /// underlying API object it returns.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmObject GetInterface();


        void RemoveFromModel();


        string ErrorReportingTag(bool longTag);


        bool CopyShadowProperty(string propertyName);


        bool CopyAllShadowProperties();


        bool SupportsCommand(string command);


        object Command(string command, CalteRio.Object_Array parameters);


        bool EquivalentTo(ValleDor.IIsmObject otherObject);


        /// <summary>
        /// EquivalentTo gives a yes-or-no answer, while DifferencesFrom reports the comparison with
        /// the same argument as a string.
        /// </summary>
        string DifferencesFrom(ValleDor.IIsmObject otherObject);


        ValleDor.IList_IIsmStandardsError_ StandardsCheck(CalteRio.IEnumerable_string_ skipChecks);


        void AssignToSubStructure(ValleDor.IIsmSubStructure subStructure);


        void RemoveFromSubStructure(ValleDor.IIsmSubStructure subStructure);
        #endregion
    }
}
#pragma warning restore 1591
