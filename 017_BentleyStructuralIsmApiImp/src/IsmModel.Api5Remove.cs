/*
 * Implements the version 5.0 model interface by forwarding each explicitly implemented member to
 * the model's own member of the same name. Arguments, assigned values and list results pass
 * through SC.Cast or SC.Cast5 on the way, while single objects and booleans from the internal
 * calls are returned unchanged. The members cover object removal, the shadow model, standards
 * checking, coordinate conversion, substructures, custom grids and model updating. No state is
 * kept here beyond what the forwarded members use.
 */
#region Usings
using System;
using System.Collections.Generic;

using Bentley.Structural.Ism.Api_5_0;

using Api = Bentley.Structural.Ism.Api_5_0;
#endregion

namespace Bentley.Structural.Ism.ApiImp
{
  public partial class IsmModel : System.MarshalByRefObject, Api_3_0.IIsmModel, Api_4_0.IIsmModel, Api_5_0.IIsmModel
  {
    #region IIsmModel

    /// <summary>
    /// The 5.0 object type passes through SC.Cast before it reaches the internal overload, so an
    /// interface caller never calls that overload directly.
    /// </summary>
    void Api_5_0.IIsmModel.RemoveAllObjectsOfType(Api_5_0.IsmObjectType ismType)
    {
      RemoveAllObjectsOfType(SC.Cast(ismType));
    }

    /// <summary>
    /// Only the two tolerances are exposed through this interface; the internal overload's two
    /// boolean arguments are always passed as false, so 5.0 callers cannot turn on whatever those
    /// flags control.
    /// </summary>
    void Api_5_0.IIsmModel.RemoveBadNodes(double connectivityTolerance, double nodeMemberSeparationFactor)
    {
      RemoveBadNodes(connectivityTolerance, nodeMemberSeparationFactor, false, false);
    }

    void Api_5_0.IIsmModel.RemoveNodes()
    {
      RemoveNodes();
    }

    void Api_5_0.IIsmModel.RemoveObject(Api_5_0.IIsmObject ismObject)
    {
      RemoveObject(SC.Cast(ismObject));
    }

    /// <summary>
    /// This and each RemoveUnused member below take no arguments, return nothing and forward
    /// unchanged, so their behaviour lies entirely in the internal methods.
    /// </summary>
    void Api_5_0.IIsmModel.RemoveUnusedAluminums()
    {
      RemoveUnusedAluminums();
    }

    void Api_5_0.IIsmModel.RemoveUnusedBuiltUpSections()
    {
      RemoveUnusedBuiltUpSections();
    }

    void Api_5_0.IIsmModel.RemoveUnusedConcretes()
    {
      RemoveUnusedConcretes();
    }

    void Api_5_0.IIsmModel.RemoveUnusedCustomSections()
    {
      RemoveUnusedCustomSections();
    }

    void Api_5_0.IIsmModel.RemoveUnusedCustomSteelDecks()
    {
      RemoveUnusedCustomSteelDecks();
    }

    void Api_5_0.IIsmModel.RemoveUnusedLoadCases()
    {
      RemoveUnusedLoadCases();
    }

    void Api_5_0.IIsmModel.RemoveUnusedMasonries()
    {
      RemoveUnusedMasonries();
    }

    void Api_5_0.IIsmModel.RemoveUnusedMaterials()
    {
      RemoveUnusedMaterials();
    }

    void Api_5_0.IIsmModel.RemoveUnusedNodes()
    {
      RemoveUnusedNodes();
    }

    void Api_5_0.IIsmModel.RemoveUnusedOtherMaterials()
    {
      RemoveUnusedOtherMaterials();
    }

    void Api_5_0.IIsmModel.RemoveUnusedParametricSections()
    {
      RemoveUnusedParametricSections();
    }

    void Api_5_0.IIsmModel.RemoveUnusedRebarMaterials()
    {
      RemoveUnusedRebarMaterials();
    }

    void Api_5_0.IIsmModel.RemoveUnusedSections()
    {
      RemoveUnusedSections();
    }

    void Api_5_0.IIsmModel.RemoveUnusedSteelDecks()
    {
      RemoveUnusedSteelDecks();
    }

    void Api_5_0.IIsmModel.RemoveUnusedCompositeDecks()
    {
      RemoveUnusedCompositeDecks();
    }

    void Api_5_0.IIsmModel.RemoveUnusedSteelJoists()
    {
      RemoveUnusedSteelJoists();
    }

    void Api_5_0.IIsmModel.RemoveUnusedSteels()
    {
      RemoveUnusedSteels();
    }

    void Api_5_0.IIsmModel.RemoveUnusedStories()
    {
      RemoveUnusedStories();
    }

    void Api_5_0.IIsmModel.RemoveUnusedTableSections()
    {
      RemoveUnusedTableSections();
    }

    void Api_5_0.IIsmModel.RemoveUnusedTableSteelDecks()
    {
      RemoveUnusedTableSteelDecks();
    }

    void Api_5_0.IIsmModel.RemoveUnusedTableSteelJoists()
    {
      RemoveUnusedTableSteelJoists();
    }

    void Api_5_0.IIsmModel.RemoveUnusedTimbers()
    {
      RemoveUnusedTimbers();
    }

    void Api_5_0.IIsmModel.RemoveUnusedVaryingSections()
    {
      RemoveUnusedVaryingSections();
    }

    /// <summary>
    /// Inside the class the bare name ShadowModel binds to the class's own property, not this
    /// explicit member, so neither accessor calls itself; only the setter's value passes through
    /// SC.Cast.
    /// </summary>
    Api_5_0.IIsmModel Api_5_0.IIsmModel.ShadowModel
    {
      get { return ShadowModel; }
      set { ShadowModel = SC.Cast(value); }
    }

    /// <summary>
    /// The skip list goes through unchanged, and the error list that comes back passes through
    /// SC.Cast5 to give the 5.0 error list type.
    /// </summary>
    IList<Api_5_0.IIsmStandardsError> Api_5_0.IIsmModel.StandardsCheck(IEnumerable<string> skipChecks)
    {
      return SC.Cast5(StandardsCheck(skipChecks));
    }

    /// <summary>
    /// This and ToLocalCoordinates follow the same pattern: the coordinate system passes through
    /// SC.Cast and the transformation itself is left to the internal method.
    /// </summary>
    void Api_5_0.IIsmModel.ToGlobalCoordinates(Api_5_0.IIsmCoordinateSystem3D localCoordinateSystem)
    {
      ToGlobalCoordinates(SC.Cast(localCoordinateSystem));
    }

    void Api_5_0.IIsmModel.ToLocalCoordinates(Api_5_0.IIsmCoordinateSystem3D localCoordinateSystem)
    {
      ToLocalCoordinates(SC.Cast(localCoordinateSystem));
    }

    #endregion

    #region IIsmModel.SubStructure Methods

    /// <summary>
    /// Same accessor pattern as ShadowModel: the getter returns the class's substructure directly
    /// and the setter passes the value through SC.Cast.
    /// </summary>
    Api_5_0.IIsmSubStructure Api_5_0.IIsmModel.ActiveSubStructure
    {
      get { return ActiveSubStructure; }
      set { ActiveSubStructure = SC.Cast(value); }
    }

    /// <summary>
    /// The internal result is returned without a cast, so its type must convert implicitly to the
    /// 5.0 substructure interface.
    /// </summary>
    Api_5_0.IIsmSubStructure Api_5_0.IIsmModel.AddSubStructure(string id)
    {
      return AddSubStructure(id);
    }

    Api_5_0.IIsmSubStructure Api_5_0.IIsmModel.FindSubStructure(string id)
    {
      return FindSubStructure(id);
    }

    IList<Api_5_0.IIsmSubStructure> Api_5_0.IIsmModel.GetSubStructures()
    {
      return SC.Cast5(GetSubStructures());
    }

    IList<Api_5_0.IIsmSubStructure> Api_5_0.IIsmModel.GetTopLevelSubStructures()
    {
      return SC.Cast5(GetTopLevelSubStructures());
    }

    #endregion

    /// <summary>
    /// Grids can be added, found and listed here, but grid lines only found and listed, since no
    /// add method for grid lines is forwarded.
    /// </summary>
    Api_5_0.IIsmCustomGrid Api_5_0.IIsmModel.AddCustomGrid(string id)
    {
      return AddCustomGrid(id);
    }

    Api_5_0.IIsmCustomGrid Api_5_0.IIsmModel.FindCustomGrid(string id)
    {
      return FindCustomGrid(id);
    }

    IList<Api_5_0.IIsmCustomGrid> Api_5_0.IIsmModel.GetCustomGrids()
    {
      return SC.Cast5(GetCustomGrids());
    }

    Api_5_0.IIsmCustomGridLine Api_5_0.IIsmModel.FindCustomGridLine(string id)
    {
      return FindCustomGridLine(id);
    }

    IList<Api_5_0.IIsmCustomGridLine> Api_5_0.IIsmModel.GetCustomGridLines()
    {
      return SC.Cast5(GetCustomGridLines());
    }

    #region IIsmModel.Update method

    /// <summary>
    /// The boolean from the internal UpdateModel is returned as is.
    /// </summary>
    bool Api_5_0.IIsmModel.UpdateModel()
    {
      return UpdateModel();
    }

    #endregion
  }
}
