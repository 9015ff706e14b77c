using System;
using System.Collections.Generic;
using System.Linq;
using Api_5_0 = Bentley.Structural.Ism.Api_5_0;
using Api_7_0 = Bentley.Structural.Ism.Api_7_0;

namespace Bentley.Structural.Ism.ApiImp
{
    // The ISM 7.0 interfaces of this class, for the COM wrapper of 7.0 (016): a 7.0 member that 5.0 has under the
    // same name and shape is the 5.0 one; one that 5.0 lacks is not implemented.
    public partial class IsmObject : Api_7_0.IIsmObject
    {
        string Api_7_0.IIsmObject.Id
        {
            get { return ((Api_5_0.IIsmObject)this).Id; }
        }
        string Api_7_0.IIsmObject.ShortId
        {
            get { return ((Api_5_0.IIsmObject)this).ShortId; }
        }
        bool Api_7_0.IIsmObject.IsValid
        {
            get { return ((Api_5_0.IIsmObject)this).IsValid; }
        }
        Api_7_0.IIsmModel Api_7_0.IIsmObject.Model
        {
            get { return (Api_7_0.IIsmModel)((Api_5_0.IIsmObject)this).Model; }
        }
        Api_7_0.IsmObjectType Api_7_0.IIsmObject.IsmType
        {
            get { return (Api_7_0.IsmObjectType)((Api_5_0.IIsmObject)this).IsmType; }
        }
        string Api_7_0.IIsmObject.Name
        {
            get { return ((Api_5_0.IIsmObject)this).Name; }
            set { ((Api_5_0.IIsmObject)this).Name = value; }
        }
        bool Api_7_0.IIsmObject.IsSubObject
        {
            get { return ((Api_5_0.IIsmObject)this).IsSubObject; }
        }
        Api_7_0.IIsmObject Api_7_0.IIsmObject.ShadowObject
        {
            get { return (Api_7_0.IIsmObject)((Api_5_0.IIsmObject)this).ShadowObject; }
        }
        IList<Api_7_0.IIsmSubStructure> Api_7_0.IIsmObject.AssignedToSubStructures
        {
            get { return ((Api_5_0.IIsmObject)this).AssignedToSubStructures == null ? null : (IList<Api_7_0.IIsmSubStructure>)((Api_5_0.IIsmObject)this).AssignedToSubStructures.Cast<Api_7_0.IIsmSubStructure>().ToList(); }
        }
        void Api_7_0.IIsmObject.RemoveFromModel() { ((Api_5_0.IIsmObject)this).RemoveFromModel(); }
        string Api_7_0.IIsmObject.ErrorReportingTag(bool longTag) { var r = ((Api_5_0.IIsmObject)this).ErrorReportingTag(longTag); return r; }
        bool Api_7_0.IIsmObject.CopyShadowProperty(string propertyName) { var r = ((Api_5_0.IIsmObject)this).CopyShadowProperty(propertyName); return r; }
        bool Api_7_0.IIsmObject.CopyAllShadowProperties() { var r = ((Api_5_0.IIsmObject)this).CopyAllShadowProperties(); return r; }
        bool Api_7_0.IIsmObject.SupportsCommand(string command) { var r = ((Api_5_0.IIsmObject)this).SupportsCommand(command); return r; }
        object Api_7_0.IIsmObject.Command(string command, object[] parameters) { var r = ((Api_5_0.IIsmObject)this).Command(command, parameters); return r; }
        bool Api_7_0.IIsmObject.EquivalentTo(Api_7_0.IIsmObject otherObject) { var r = ((Api_5_0.IIsmObject)this).EquivalentTo((Api_5_0.IIsmObject)otherObject); return r; }
        string Api_7_0.IIsmObject.DifferencesFrom(Api_7_0.IIsmObject otherObject) { var r = ((Api_5_0.IIsmObject)this).DifferencesFrom((Api_5_0.IIsmObject)otherObject); return r; }
        IList<Api_7_0.IIsmStandardsError> Api_7_0.IIsmObject.StandardsCheck(IEnumerable<string> skipChecks) { var r = ((Api_5_0.IIsmObject)this).StandardsCheck(skipChecks); return r == null ? null : (IList<Api_7_0.IIsmStandardsError>)r.Cast<Api_7_0.IIsmStandardsError>().ToList(); }
        void Api_7_0.IIsmObject.AssignToSubStructure(Api_7_0.IIsmSubStructure subStructure) { ((Api_5_0.IIsmObject)this).AssignToSubStructure((Api_5_0.IIsmSubStructure)subStructure); }
        void Api_7_0.IIsmObject.RemoveFromSubStructure(Api_7_0.IIsmSubStructure subStructure) { ((Api_5_0.IIsmObject)this).RemoveFromSubStructure((Api_5_0.IIsmSubStructure)subStructure); }
    }
}
