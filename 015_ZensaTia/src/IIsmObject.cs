/*
 * Declares the root contract that the object interfaces here inherit. It carries identity strings,
 * a validity flag, the owning model, the object type, a settable name, a shadow object and
 * sub-structure membership. It also provides comparison, standards checking, shadow property
 * copying and a generic command channel.
 */
using System;
using System.Runtime.InteropServices;
using WellaNor;

namespace ZensaTia
{
    [Guid("F2586584-212F-4566-9EBF-4DD038DA65FD")]
    public interface IIsmObject : IIsmPropertyHolder
    {
        String Id { get; }
        String ShortId { get; }
        bool IsValid { get; }
        IIsmModel Model { get; }
        IsmObjectType IsmType { get; }
        String Name { get; set; }
        bool IsSubObject { get; }
        IIsmObject ShadowObject { get; }
        IList_IIsmSubStructure_ AssignedToSubStructures { get; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject GetInterface();
        void RemoveFromModel();
        String ErrorReportingTag(bool longTag);
        bool CopyShadowProperty(String propertyName);
        bool CopyAllShadowProperties();
        bool SupportsCommand(String command);
        /// <summary>
        /// Returns a plain Object, so callers must cast the result to use it as a specific type;
        /// SupportsCommand takes the same command string and returns a bool.
        /// </summary>
        Object Command(String command, Object_Array parameters);
        bool EquivalentTo(IIsmObject otherObject);
        String DifferencesFrom(IIsmObject otherObject);
        IList_IIsmStandardsError_ StandardsCheck(IEnumerable_string_ skipChecks);
        void AssignToSubStructure(IIsmSubStructure subStructure);
        void RemoveFromSubStructure(IIsmSubStructure subStructure);
    }
}
