/*
 * Extends the model class with catalog-backed creation of table steel decks and joists, plus typed
 * add, find and list helpers for joists, rebar, member loads, proxies, grids, analysis objects,
 * feature operations and substructures. A table deck or joist request is first resolved into a
 * mapping, either from the standard catalog or from a matching object in the shadow model. A
 * deterministic id is then computed from that mapping, so repeating a request returns the existing
 * object instead of adding a second one. Nearly every other member casts the result of the shared
 * FindObject, AddObject or GetObjects helpers to a concrete type.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

using Bentley.Structural.Ism.Api_5_0;
using Api = Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp {
  public partial class IsmModel : MarshalByRefObject, Bentley.Structural.Ism.Api_3_0.IIsmModel, Bentley.Structural.Ism.Api_4_0.IIsmModel, Api_5_0.IIsmModel {

    /// <summary>
    /// Scans the shadow model's table steel decks in list order and returns the first one that the
    /// deck catalog's ShadowDeckMatch rule accepts for the requested profile and thickness. It
    /// returns null both when no shadow model is attached and when no deck matches, so callers
    /// cannot tell these two cases apart.
    /// </summary>
    private IsmTableSteelDeck FindShadowTableSteelDeck(string profile, double thickness) {
      if (ShadowModel == null) {
        return null;
      }

      List<IsmTableSteelDeck> decks = ShadowModel.GetTableSteelDecks();
      foreach (IsmTableSteelDeck deck in decks) {
        // The stored thickness is read through Value and converted to double so it can be compared
        // with the caller's double by the catalog's own matching rule rather than by plain
        // equality here.
        if (IsmSpcDecks.ShadowDeckMatch(deck.ProfileName, (double)deck.Thickness.Value, profile, thickness)) {
          return deck;
        }
      }
      return null;
    }

    //! Add a Table Steel Deck to the analytical model
    public IsmTableSteelDeck AddTableSteelDeck(string organization, string revision, string profile, double thickness) {
      // The catalog decides whether this organization, revision, profile and thickness form a
      // supported deck. A null mapping means they do not, and the error helper is called with a
      // message that echoes all four inputs so the rejected combination is visible.
      IsmTableSteelDeckMapping mapping = IsmSpcDecks.MapTableDeck(organization, revision, profile, thickness);
      if (mapping == null) {
        string msg = string.Format("The specified organization \"{0}\", revision \"{1}\", profile \"{2}\" and thickness \"{3}\" do not specify a supported steel deck.", organization, revision, profile, thickness.ToString());
        IsmExceptionHelper.Throw(msg);
      }
      return AddTableSteelDeck(mapping);
    }
    //! Add a Table Steel Deck to the analytical model
    public IsmTableSteelDeck AddTableSteelDeck(string organization, string profile, double thickness) {
      // This overload passes a null revision to the four-argument form. How an unspecified
      // revision is resolved is left entirely to the catalog mapping.
      string revision = null;
      return AddTableSteelDeck(organization, revision, profile, thickness);
    }
    //! Add a Table Steel Deck to the analytical model
    IsmTableSteelDeck AddTableSteelDeck(IsmTableSteelDeckMapping mapping) {
      // The id is built from the mapping's resolved fields, including ThicknessId, rather than
      // from the caller's raw strings and double. As a result, two requests that resolve to the
      // same catalog entry produce the same id.
      string id = IsmIdGenerator.CalculateTableSteelDeckId(mapping.Organization, mapping.Revision, mapping.ProfileName, mapping.ThicknessId);
      IsmTableSteelDeck existingObject = (IsmTableSteelDeck)(FindObject(id));
      // Returning the object already stored under this id makes adding idempotent: a second call
      // with the same deck gives back the same instance and never creates a duplicate.
      if (existingObject != null) {
        return existingObject;
      }

      // Creation goes through InternalAddObject with the computed id instead of AddObject with a
      // caller-supplied id, because table objects are keyed by their catalog identity.
      IsmTableSteelDeck newDeck = (IsmTableSteelDeck)InternalAddObject(IsmObjectType.TableSteelDeck, id, true, true);
      // Initialize copies the mapping data into the new deck before InitializePostCreate runs. The
      // post-create step therefore always sees a fully populated deck, so this order must be kept.
      newDeck.Initialize(mapping);
      newDeck.InitializePostCreate();
      return newDeck;
    }
    // Look up whether this shadow steel deck is supported in the specified standard deck catalog
    private IsmTableSteelDeckMapping MapShadowTableSteelDeck(string profile, double thickness) {
      // The mapping is built from the matched shadow deck itself. Its organization and revision
      // therefore come from the shadow data and not from the caller.
      IsmTableSteelDeck deck = FindShadowTableSteelDeck(profile, thickness);
      if (deck == null) {
        return null;
      }
      return new IsmTableSteelDeckMapping(deck);
    }
    //! Add a Table Steel Deck to the analytical model, using the shadow model data for the Organization and Revision
    /// It is an error if profile and thickness do not exist in the shadow model, or if profile and thickness are not supported in the shadow model's standard deck catalog.
    public IsmTableSteelDeck AddShadowTableSteelDeck(string profile, double thickness) {
      // A null mapping covers two cases: no shadow model is attached, or no shadow deck matches.
      // The message reports both cases as the deck not existing in the shadow model.
      IsmTableSteelDeckMapping mapping = MapShadowTableSteelDeck(profile, thickness);
      if (mapping == null) {
        string msg = string.Format("The specified deck name \"{0}\" and thickness \"{1}\" does not exist in the shadow model.", profile, thickness);
        IsmExceptionHelper.Throw(msg);
      }
      return AddTableSteelDeck(mapping);
    }
    /// <summary>
    /// Casts whatever FindObject returns. An unknown id yields null, as the existence check in the
    /// add path relies on, while an id that belongs to an object of another type fails the cast.
    /// </summary>
    public IsmTableSteelDeck FindTableSteelDeck(string id) {
      return (IsmTableSteelDeck)(FindObject(id));
    }
    public List<IsmTableSteelDeck> GetTableSteelDecks() {
      return GetObjects<IsmTableSteelDeck>(IsmObjectType.TableSteelDeck);
    }

    //! Add a Parallel Chord Steel Joist to the analytical model
    public IsmParallelChordSteelJoist AddParallelChordSteelJoist(string id) {
      // Unlike table joists, a parallel chord joist is added under an id that the caller chooses,
      // and no catalog lookup takes place.
      return (IsmParallelChordSteelJoist)(AddObject(IsmObjectType.ParallelChordSteelJoist, id));
    }
    public IsmParallelChordSteelJoist FindParallelChordSteelJoist(string id) {
      return (IsmParallelChordSteelJoist)(FindObject(id));
    }
    public List<IsmParallelChordSteelJoist> GetParallelChordSteelJoists() {
      return GetObjects<IsmParallelChordSteelJoist>(IsmObjectType.ParallelChordSteelJoist);
    }

    //! Add a SJI Parallel Chord Girder to the analytical model
    public IsmSjiParallelChordJoistGirder AddSjiParallelChordJoistGirder(string id) {
      IsmObject obj = AddObject(IsmObjectType.SjiParallelChordJoistGirder, id);
      return (IsmSjiParallelChordJoistGirder)(obj);
    }
    public IsmSjiParallelChordJoistGirder FindSjiParallelChordJoistGirder(string id) {
      return (IsmSjiParallelChordJoistGirder)(FindObject(id));
    }
    public List<IsmSjiParallelChordJoistGirder> GetSjiParallelChordJoistGirders() {
      return GetObjects<IsmSjiParallelChordJoistGirder>(IsmObjectType.SjiParallelChordJoistGirder);
    }

    // Table Steel Joists
    //! Get the list of available organizations, sorted
    public List<string> AvailableTableSteelJoistOrganizations() {
      // The table joist catalog methods are forwarded unchanged. Sorting and the handling of
      // unknown organizations are up to the catalog.
      return IsmSpcJoists.AvailableOrganizations();
    }
    //! Get the list of available revisions, sorted
    public List<string> AvailableTableSteelJoistRevisions(string organization) {
      return IsmSpcJoists.AvailableRevisions(organization);
    }
    //! Get the list of available joists for an organization/revision, sorted
    public List<string> AvailableTableSteelJoists(string organization,
                                                  string revision) {
      return IsmSpcJoists.AvailableJoists(organization, revision);
    }
    /// <summary>
    /// The ref parameters work as both input and output. On success they are overwritten with the
    /// catalog's canonical organization, revision and joist name, so a null revision comes back
    /// filled in with whatever the mapping holds. On failure all three are left untouched and false
    /// is returned.
    /// </summary>
    public bool IsTableSteelJoistSupported(ref string organization, ref string revision, ref string joistName) {
      // MapTableJoist requires a bearing, but this check only asks whether the joist exists, so
      // Top is passed as an arbitrary value.
      IsmSteelJoistBearing bearing = IsmSteelJoistBearing.Top;    // Any bearing will do
      IsmTableSteelJoistMapping mapping = IsmSpcJoists.MapTableJoist(organization, revision, joistName, bearing);
      if (mapping == null) {
        return false;
      }

      organization = mapping.Organization;
      revision = mapping.Revision;
      joistName = mapping.JoistName;
      return true;
    }
    public bool IsTableSteelJoistSupported(ref string organization, ref string joistName) {
      // Forwards a null revision. The caller cannot see the resolved revision because it is stored
      // only in this local variable.
      string revision = null;
      return IsTableSteelJoistSupported(ref organization, ref revision, ref joistName);
    }

    //! Return true if the shadow joist is supported in the specified standard joist catalog
    public bool IsShadowTableSteelJoistSupported(string joistName, IsmSteelJoistBearing bearing) {
      // True only when a shadow model is attached and one of its joists matches both the name and
      // the bearing.
      IsmTableSteelJoistMapping mapping = MapShadowTableSteelJoist(joistName, bearing);
      return (mapping != null);
    }
    // Look up whether this shadow steel joist is supported in the specified standard joist catalog
    private IsmTableSteelJoistMapping MapShadowTableSteelJoist(string joistName, IsmSteelJoistBearing bearing) {
      // As with decks, the mapping is built from the shadow joist, so organization and revision
      // are taken from the shadow data.
      IsmTableSteelJoist joist = FindShadowTableSteelJoist(joistName, bearing);
      if (joist == null) {
        return null;
      }
      return new IsmTableSteelJoistMapping(joist);
    }

    /// <summary>
    /// Works like the deck search, but matches on joist name and bearing through ShadowJoistMatch.
    /// The first match in list order wins, and null is returned without a shadow model or without a
    /// match.
    /// </summary>
    private IsmTableSteelJoist FindShadowTableSteelJoist(string joistName, IsmSteelJoistBearing bearing) {
      if (ShadowModel == null) {
        return null;
      }

      List<IsmTableSteelJoist> joists = ShadowModel.GetTableSteelJoists();
      foreach (IsmTableSteelJoist joist in joists) {
        if (IsmSpcJoists.ShadowJoistMatch(joist.JoistName, joist.Bearing, joistName, bearing)) {
          return joist;
        }
      }
      return null;
    }

    //! Add a Table Steel Joist to the analytical model
    public IsmTableSteelJoist AddTableSteelJoist(string organization, string revision, string joistName, IsmSteelJoistBearing bearing) {
      // Fails through the error helper when the catalog has no entry for the organization,
      // revision and joist name. The message leaves out the bearing, even though the bearing is
      // passed to the lookup.
      IsmTableSteelJoistMapping mapping = IsmSpcJoists.MapTableJoist(organization, revision, joistName, bearing);
      if (mapping == null) {
        string msg = string.Format("The specified organization \"{0}\", revision \"{1}\" and joist name \"{2}\" do not specify a supported steel joist.", organization, revision, joistName);
        IsmExceptionHelper.Throw(msg);
      }
      return AddTableSteelJoist(mapping);
    }
    //! Add a Table Steel Joist to the analytical model
    public IsmTableSteelJoist AddTableSteelJoist(string organization, string joistName, IsmSteelJoistBearing bearing) {
      string revision = null;
      return AddTableSteelJoist(organization, revision, joistName, bearing);
    }
    //! Add a Table Steel Joist to the analytical model
    private IsmTableSteelJoist AddTableSteelJoist(IsmTableSteelJoistMapping mapping) {
      // The bearing is part of the id. The same catalog joist with top and bottom bearing
      // therefore becomes two separate objects, while repeating a request with the same bearing
      // returns the first object.
      string id = IsmIdGenerator.CalculateTableSteelJoistId(mapping.Organization, mapping.Revision, mapping.JoistName, mapping.Bearing);
      IsmTableSteelJoist existingObject = (IsmTableSteelJoist)(FindObject(id));
      if (existingObject != null) {
        return existingObject;
      }

      // Same order as for decks: the new joist is created under the computed id, then initialized
      // from the mapping, then given its post-create step.
      IsmTableSteelJoist newJoist = (IsmTableSteelJoist)(InternalAddObject(IsmObjectType.TableSteelJoist, id, true, true));
      newJoist.Initialize(mapping);
      newJoist.InitializePostCreate();
      return newJoist;
    }

    //! Add a Table Steel Joist to the analytical model, using the shadow model data for the Organization and Revision
    /// It is an error if joist name and bearing do not exist in the shadow model, or if joist name and bearing are not supported in the shadow model's standard joist catalog.
    public IsmTableSteelJoist AddShadowTableSteelJoist(string joistName, IsmSteelJoistBearing bearing) {
      // A null mapping means either no shadow model is attached or no shadow joist matched both
      // the name and the bearing. Only the name appears in the message.
      IsmTableSteelJoistMapping mapping = MapShadowTableSteelJoist(joistName, bearing);
      if (mapping == null) {
        string msg = string.Format("The specified joist name \"{0}\" does not exist in the shadow model.", joistName);
        IsmExceptionHelper.Throw(msg);
      }

      return AddTableSteelJoist(mapping);
    }

    public IsmTableSteelJoist FindTableSteelJoist(string id) {
      return (IsmTableSteelJoist)(FindObject(id));
    }
    public List<IsmTableSteelJoist> GetTableSteelJoists() {
      return GetObjects<IsmTableSteelJoist>(IsmObjectType.TableSteelJoist);
    }

    /// <summary>
    /// Removes every object that is an IsmRebar, which includes every subclass. The loop walks the
    /// list that GetObjects returned and calls RemoveObject on each rebar object it finds.
    /// </summary>
    public void RemoveAllRebar() {
      List<IsmObject> objects = GetObjects();
      foreach (IsmObject obj in objects) {
        if (obj is IsmRebar) {
          RemoveObject(obj);
        }
      }
    }

    /// <summary>
    /// Area surface rebar is only found and listed here. No add helper for it appears in this
    /// class.
    /// </summary>
    public IsmAreaSurfaceRebar FindAreaSurfaceRebar(string id) {
      return (IsmAreaSurfaceRebar)(FindObject(id));
    }
    public List<IsmAreaSurfaceRebar> GetAreaSurfaceRebars() {
      return GetObjects<IsmAreaSurfaceRebar>(IsmObjectType.AreaSurfaceRebar);
    }

    public IsmConcentratedSurfaceRebar FindConcentratedSurfaceRebar(string id) {
      return (IsmConcentratedSurfaceRebar)(FindObject(id));
    }
    public List<IsmConcentratedSurfaceRebar> GetConcentratedSurfaceRebars() {
      return GetObjects<IsmConcentratedSurfaceRebar>(IsmObjectType.ConcentratedSurfaceRebar);
    }

    public List<IsmParallelRebar> GetParallelRebars() {
      // Several concrete type codes are gathered into one query typed as IsmParallelRebar. Every
      // listed type, including SingleRebar, therefore has to be usable as IsmParallelRebar for the
      // result to be valid.
      List<IsmObjectType> objectTypes = new List<IsmObjectType>();
      objectTypes.Add(IsmObjectType.CustomParallelRebar);
      objectTypes.Add(IsmObjectType.CircleParallelRebar);
      objectTypes.Add(IsmObjectType.GridParallelRebar);
      objectTypes.Add(IsmObjectType.LayerParallelRebar);
      objectTypes.Add(IsmObjectType.RectangleParallelRebar);
      objectTypes.Add(IsmObjectType.SingleRebar);
      objectTypes.Add(IsmObjectType.CustomParallelRebar);
      objectTypes.Add(IsmObjectType.CustomParallelRebar);
      return GetObjects<IsmParallelRebar>(objectTypes);
    }
    public List<IsmPerpendicularRebar> GetPerpendicularRebars() {
      // Gathers the eight tie and perpendicular rebar kinds into a single query typed as
      // IsmPerpendicularRebar.
      List<IsmObjectType> objectTypes = new List<IsmObjectType>();
      objectTypes.Add(IsmObjectType.CustomPerpendicularRebar);
      objectTypes.Add(IsmObjectType.CircleTieRebar);
      objectTypes.Add(IsmObjectType.SpiralTieRebar);
      objectTypes.Add(IsmObjectType.RectangleTieRebar);
      objectTypes.Add(IsmObjectType.LappedTopRectangleTieRebar);
      objectTypes.Add(IsmObjectType.DiamondTieRebar);
      objectTypes.Add(IsmObjectType.OpenUTieRebar);
      objectTypes.Add(IsmObjectType.StraightPerpendicularRebar);
      return GetObjects<IsmPerpendicularRebar>(objectTypes);
    }

    /// <summary>
    /// Each rebar kind has a find helper that casts by id and a list helper that filters on the
    /// type code of that kind.
    /// </summary>
    public IsmCustomParallelRebar FindCustomParallelRebar(string id) {
      return (IsmCustomParallelRebar)(FindObject(id));
    }
    public List<IsmCustomParallelRebar> GetCustomParallelRebars() {
      return GetObjects<IsmCustomParallelRebar>(IsmObjectType.CustomParallelRebar);
    }

    public IsmCustomPerpendicularRebar FindCustomPerpendicularRebar(string id) {
      return (IsmCustomPerpendicularRebar)(FindObject(id));
    }
    public List<IsmCustomPerpendicularRebar> GetCustomPerpendicularRebars() {
      return GetObjects<IsmCustomPerpendicularRebar>(IsmObjectType.CustomPerpendicularRebar);
    }

    public IsmCircleParallelRebar FindCircleParallelRebar(string id) {
      return (IsmCircleParallelRebar)(FindObject(id));
    }
    public List<IsmCircleParallelRebar> GetCircleParallelRebars() {
      return GetObjects<IsmCircleParallelRebar>(IsmObjectType.CircleParallelRebar);
    }

    public IsmGridParallelRebar FindGridParallelRebar(string id) {
      return (IsmGridParallelRebar)(FindObject(id));
    }
    public List<IsmGridParallelRebar> GetGridParallelRebars() {
      return GetObjects<IsmGridParallelRebar>(IsmObjectType.GridParallelRebar);
    }

    public IsmLayerParallelRebar FindLayerParallelRebar(string id) {
      return (IsmLayerParallelRebar)(FindObject(id));
    }
    public List<IsmLayerParallelRebar> GetLayerParallelRebars() {
      return GetObjects<IsmLayerParallelRebar>(IsmObjectType.LayerParallelRebar);
    }

    public IsmRectangleParallelRebar FindRectangleParallelRebar(string id) {
      return (IsmRectangleParallelRebar)(FindObject(id));
    }
    public List<IsmRectangleParallelRebar> GetRectangleParallelRebars() {
      return GetObjects<IsmRectangleParallelRebar>(IsmObjectType.RectangleParallelRebar);
    }

    public IsmSingleRebar FindSingleRebar(string id) {
      return (IsmSingleRebar)(FindObject(id));
    }
    public List<IsmSingleRebar> GetSingleRebars() {
      return GetObjects<IsmSingleRebar>(IsmObjectType.SingleRebar);
    }

    public IsmCircleTieRebar FindCircleTieRebar(string id) {
      return (IsmCircleTieRebar)(FindObject(id));
    }
    public List<IsmCircleTieRebar> GetCircleTieRebars() {
      return GetObjects<IsmCircleTieRebar>(IsmObjectType.CircleTieRebar);
    }

    public IsmSpiralTieRebar FindSpiralTieRebar(string id) {
      return (IsmSpiralTieRebar)(FindObject(id));
    }
    public List<IsmSpiralTieRebar> GetSpiralTieRebars() {
      return GetObjects<IsmSpiralTieRebar>(IsmObjectType.SpiralTieRebar);
    }

    public IsmRectangleTieRebar FindRectangleTieRebar(string id) {
      return (IsmRectangleTieRebar)(FindObject(id));
    }
    public List<IsmRectangleTieRebar> GetRectangleTieRebars() {
      return GetObjects<IsmRectangleTieRebar>(IsmObjectType.RectangleTieRebar);
    }

    public IsmLappedTopRectangleTieRebar FindLappedTopRectangleTieRebar(string id) {
      return (IsmLappedTopRectangleTieRebar)(FindObject(id));
    }
    public List<IsmLappedTopRectangleTieRebar> GetLappedTopRectangleTieRebars() {
      return GetObjects<IsmLappedTopRectangleTieRebar>(IsmObjectType.LappedTopRectangleTieRebar);
    }

    public IsmDiamondTieRebar FindDiamondTieRebar(string id) {
      return (IsmDiamondTieRebar)(FindObject(id));
    }
    public List<IsmDiamondTieRebar> GetDiamondTieRebars() {
      return GetObjects<IsmDiamondTieRebar>(IsmObjectType.DiamondTieRebar);
    }

    public IsmOpenUTieRebar FindOpenUTieRebar(string id) {
      return (IsmOpenUTieRebar)(FindObject(id));
    }
    public List<IsmOpenUTieRebar> GetOpenUTieRebars() {
      return GetObjects<IsmOpenUTieRebar>(IsmObjectType.OpenUTieRebar);
    }

    public IsmStraightPerpendicularRebar FindStraightPerpendicularRebar(string id) {
      return (IsmStraightPerpendicularRebar)(FindObject(id));
    }
    public List<IsmStraightPerpendicularRebar> GetStraightPerpendicularRebars() {
      return GetObjects<IsmStraightPerpendicularRebar>(IsmObjectType.StraightPerpendicularRebar);
    }

    /// <summary>
    /// Member loads, like rebar, only have find and list helpers here. Each list contains only
    /// objects whose type code is exactly that load kind.
    /// </summary>
    public IsmPointForceMemberLoad FindPointForceMemberLoad(string id) {
      return (IsmPointForceMemberLoad)(FindObject(id));
    }
    public List<IsmPointForceMemberLoad> GetPointForceMemberLoads() {
      return GetObjects<IsmPointForceMemberLoad>(IsmObjectType.PointForceMemberLoad);
    }

    public IsmCurveForceMemberLoad FindCurveForceMemberLoad(string id) {
      return (IsmCurveForceMemberLoad)(FindObject(id));
    }
    public List<IsmCurveForceMemberLoad> GetCurveForceMemberLoads() {
      return GetObjects<IsmCurveForceMemberLoad>(IsmObjectType.CurveForceMemberLoad);
    }

    public IsmSurfaceForceMemberLoad FindSurfaceForceMemberLoad(string id) {
      return (IsmSurfaceForceMemberLoad)(FindObject(id));
    }
    public List<IsmSurfaceForceMemberLoad> GetSurfaceForceMemberLoads() {
      return GetObjects<IsmSurfaceForceMemberLoad>(IsmObjectType.SurfaceForceMemberLoad);
    }

    public IsmProxy AddProxy(string id) {
      // Proxies are added under a caller-supplied id through the shared AddObject path.
      return (IsmProxy)(AddObject(IsmObjectType.Proxy, id));
    }
    public IsmProxy FindProxy(string id) {
      return (IsmProxy)(FindObject(id)); ;
    }
    public List<IsmProxy> GetProxies() {
      return GetObjects<IsmProxy>(IsmObjectType.Proxy);
    }


    // Private rebar objects
    IsmRebarMaterial AddRebarMaterial(string id) {
      // The rebar material helpers are not public. Other code in the class uses them, but they are
      // not part of the interface members implemented here.
      return (IsmRebarMaterial)(AddObject(IsmObjectType.RebarMaterial, id));
    }
    IsmRebarMaterial FindRebarMaterial(string id) {
      return (IsmRebarMaterial)(FindObject(id)); ;
    }
    List<IsmRebarMaterial> GetRebarMaterials() {
      return GetObjects<IsmRebarMaterial>(IsmObjectType.RebarMaterial);
    }

    /// <summary>
    /// Rebar cages follow the same private add, find and list pattern as rebar materials.
    /// </summary>
    IsmRebarCage AddRebarCage(string id) {
      return (IsmRebarCage)(AddObject(IsmObjectType.RebarCage, id));
    }
    IsmRebarCage FindRebarCage(string id) {
      return (IsmRebarCage)(FindObject(id)); ;
    }
    List<IsmRebarCage> GetRebarCages() {
      return GetObjects<IsmRebarCage>(IsmObjectType.RebarCage);
    }


    // Pattern related functions
    IsmCartesianGrid AddCartesianGrid(string id) {
      // Grids can be added here, while grid lines of each kind can only be found or listed.
      return (IsmCartesianGrid)(AddObject(IsmObjectType.CartesianGrid, id));
    }
    IsmCartesianGrid FindCartesianGrid(string id) {
      return (IsmCartesianGrid)(FindObject(id)); ;
    }
    List<IsmCartesianGrid> GetCartesianGrids() {
      return GetObjects<IsmCartesianGrid>(IsmObjectType.CartesianGrid);
    }

    IsmCartesianGridLine FindCartesianGridLine(string id) {
      return (IsmCartesianGridLine)(FindObject(id)); ;
    }
    List<IsmCartesianGridLine> GetCartesianGridLines() {
      return GetObjects<IsmCartesianGridLine>(IsmObjectType.CartesianGridLine);
    }

    IsmRadialGrid AddRadialGrid(string id) {
      return (IsmRadialGrid)(AddObject(IsmObjectType.RadialGrid, id));
    }
    IsmRadialGrid FindRadialGrid(string id) {
      return (IsmRadialGrid)(FindObject(id)); ;
    }
    List<IsmRadialGrid> GetRadialGrids() {
      return GetObjects<IsmRadialGrid>(IsmObjectType.RadialGrid);
    }

    IsmRadialGridLine FindRadialGridLine(string id) {
      return (IsmRadialGridLine)(FindObject(id)); ;
    }
    List<IsmRadialGridLine> GetRadialGridLines() {
      return GetObjects<IsmRadialGridLine>(IsmObjectType.RadialGridLine);
    }

    IsmCircularGridLine FindCircularGridLine(string id) {
      return (IsmCircularGridLine)(FindObject(id)); ;
    }
    List<IsmCircularGridLine> GetCircularGridLines() {
      return GetObjects<IsmCircularGridLine>(IsmObjectType.CircularGridLine);
    }

    IsmCustomGrid AddCustomGrid(string id) {
      return (IsmCustomGrid)(AddObject(IsmObjectType.CustomGrid, id));
    }
    IsmCustomGrid FindCustomGrid(string id) {
      return (IsmCustomGrid)(FindObject(id)); ;
    }
    List<IsmCustomGrid> GetCustomGrids() {
      return GetObjects<IsmCustomGrid>(IsmObjectType.CustomGrid);
    }

    IsmCustomGridLine FindCustomGridLine(string id) {
      return (IsmCustomGridLine)(FindObject(id)); ;
    }
    List<IsmCustomGridLine> GetCustomGridLines() {
      return GetObjects<IsmCustomGridLine>(IsmObjectType.CustomGridLine);
    }

    // Analysis
    public IsmNode AddNode(string id) {
      // Analysis nodes and supports are created under caller-supplied ids through AddObject, in
      // the same way as proxies.
      return (IsmNode)(AddObject(IsmObjectType.Node, id));
    }
    public IsmNode FindNode(string id) {
      return (IsmNode)(FindObject(id)); ;
    }
    public List<IsmNode> GetNodes() {
      return GetObjects<IsmNode>(IsmObjectType.Node);
    }

    public IsmPointSupport AddPointSupport(string id) {
      return (IsmPointSupport)(AddObject(IsmObjectType.PointSupport, id));
    }
    public IsmPointSupport FindPointSupport(string id) {
      return (IsmPointSupport)(FindObject(id)); ;
    }
    public List<IsmPointSupport> GetPointSupports() {
      return GetObjects<IsmPointSupport>(IsmObjectType.PointSupport);
    }

    public IsmCurveSupport AddCurveSupport(string id) {
      return (IsmCurveSupport)(AddObject(IsmObjectType.CurveSupport, id));
    }
    public IsmCurveSupport FindCurveSupport(string id) {
      return (IsmCurveSupport)(FindObject(id)); ;
    }
    public List<IsmCurveSupport> GetCurveSupports() {
      return GetObjects<IsmCurveSupport>(IsmObjectType.CurveSupport);
    }

    /// <summary>
    /// Point reactions can only be found and listed here, not added.
    /// </summary>
    public IsmPointReaction FindPointReaction(string id) {
      return (IsmPointReaction)(FindObject(id)); ;
    }
    public List<IsmPointReaction> GetPointReactions() {
      return GetObjects<IsmPointReaction>(IsmObjectType.PointReaction);
    }

    // Intersect/Clip operations
    public IsmFeatureAddition FindFeatureAddition(string id) {
      // Feature additions and subtractions are kept as separate object types, and each has its own
      // find and list helpers.
      return (IsmFeatureAddition)(FindObject(id)); ;
    }
    public List<IsmFeatureAddition> GetFeatureAdditions() {
      return GetObjects<IsmFeatureAddition>(IsmObjectType.FeatureAddition);
    }

    public IsmFeatureSubtraction FindFeatureSubtraction(string id) {
      return (IsmFeatureSubtraction)(FindObject(id)); ;
    }
    public List<IsmFeatureSubtraction> GetFeatureSubtractions() {
      return GetObjects<IsmFeatureSubtraction>(IsmObjectType.FeatureSubtraction);
    }

    /// <summary>
    /// A plain stored reference. The setter accepts any value, including null, without checking
    /// that the substructure belongs to this model.
    /// </summary>
    public IsmSubStructure ActiveSubStructure {
      get {
        return m_activeSubStructure;
      }
      set {
        m_activeSubStructure = value;
      }
    }

    /// <summary>
    /// Substructures are added under a caller-supplied id. Adding one does not make it the active
    /// substructure.
    /// </summary>
    public IsmSubStructure AddSubStructure(string id) {
      return (IsmSubStructure)(AddObject(IsmObjectType.SubStructure, id));
    }

    public IsmSubStructure FindSubStructure(string id) {
      return (IsmSubStructure)(FindObject(id)); ;
    }

    public List<IsmSubStructure> GetSubStructures() {
      return GetObjects<IsmSubStructure>(IsmObjectType.SubStructure);
    }

    public List<IsmSubStructure> GetTopLevelSubStructures() {
      // A substructure counts as top level when its AssignedToSubStructures list is empty. For
      // example, if B is assigned to A and A is assigned to nothing, only A is returned. An empty
      // model gives an empty list.
      List<IsmSubStructure> allSubStructures = GetObjects<IsmSubStructure>(IsmObjectType.SubStructure);
      List<IsmSubStructure> topSubStructures = new List<IsmSubStructure>();

      foreach (IsmSubStructure eachSubStructure in allSubStructures) {
        if (eachSubStructure.AssignedToSubStructures.Count == 0) {
          topSubStructures.Add(eachSubStructure);
        }
      }
      return topSubStructures;
    }

    /// <summary>
    /// Return whether the current <see cref="IsmModel"/> is equivalent to a specified model.
    /// </summary>
    /// <param name="otherModel">A model to compare to the current model</param>
    /// <returns>Returns true if the models are equivalent; otherwise, false.</returns>
    public bool EquivalentTo(IsmModel otherModel) {
      // Runs the full DifferencesFrom comparison and treats the two models as equivalent only when
      // it reports no differences at all.
      return (DifferencesFrom(otherModel).Length == 0);
    }
  }
}
