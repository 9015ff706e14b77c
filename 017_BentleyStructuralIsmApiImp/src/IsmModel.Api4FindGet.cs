using System;
using System.Linq;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;


using Bentley.GeometryNET;

using Bentley.Structural.Ism.Api_5_0;


namespace Bentley.Structural.Ism.ApiImp
{
    public partial class IsmModel : MarshalByRefObject, 
        Api_3_0.IIsmModel,
        Api_4_0.IIsmModel,
        Api_5_0.IIsmModel
	{
        #region IIsmModel members

        /// <summary>
        /// Adds a new IADL file as a table steel joist to the model and the library.
        /// </summary>
        /// <param name="organization">The name of the organization that published the iADL file.</param>
        /// <param name="revision">The revision of the iADL file.</param>
        /// <param name="joistName">The name of the table SteelJoist to add.</param>
        /// <param name="bearing">May be IsmSteelJoistBearing.Top or IsmSteelJoistBearing.Bottom</param>
        /// <returns>The IIsmTableSteelJoist added.</returns>
        Api_4_0.IIsmTableSteelJoist Api_4_0.IIsmModel.AddTableSteelJoist(string organization, string revision, string joistName, Api_4_0.IsmSteelJoistBearing bearing)
        {
            // An explicit interface implementation cannot be called by its simple name, so this
            // call binds to the class's own AddTableSteelJoist overload, not back to this method,
            // and does not recurse. The 4.0 bearing value goes through SC.Cast first because the
            // current overload takes a different bearing type.
            return AddTableSteelJoist(organization, revision, joistName, SC.Cast(bearing));
        }
		
        /// <summary>
        /// Adds a new IADL file as a table steel joist to the model and the library if needed. In IADL files that contain rounded up values the reject
        /// off values are calculated and stored in the model.
        /// </summary>
        /// <param name="organization">The name of the organization that published the iADL file.</param>
        /// <param name="joistName">The name of the table SteelJoist to add.</param>
        /// <param name="bearing">May be IsmSteelJoistBearing.Top or IsmSteelJoistBearing.Bottom </param>
        /// <returns>The IIsmTableSteelJoist added.</returns>
        Api_4_0.IIsmTableSteelJoist Api_4_0.IIsmModel.AddTableSteelJoist(string organization, string joistName, Api_4_0.IsmSteelJoistBearing bearing)
        {
            // Same pattern as the overload with a revision. This overload has no revision
            // argument, and the 4.0 bearing again goes through SC.Cast before the call.
            return AddTableSteelJoist(organization, joistName, SC.Cast(bearing));
        }

        /// <summary>
        /// Adds a new Timber to the model.
        /// </summary>
        /// <param name="id">An id of the added Timber. Must be unique among all objects in the model. if null or empty then id is generated automatically.</param>
        /// <returns>The IIsmTimber added.</returns>
        Api_4_0.IIsmTimber Api_4_0.IIsmModel.AddTimber(string id)
        {
            // The id is passed on unchanged, so the rule about null or empty ids is whatever the
            // current AddTimber applies. The result is returned without conversion, so the current
            // return type must be usable as an Api_4_0.IIsmTimber.
            return AddTimber(id);
        }

        /// <summary>
        /// Adds a new IsmVaryingSection to the model.
        /// </summary>
        /// <param name="id">The id of the added IsmVaryingSection. Must be unique among all objects in the model. if null or empty then id is generated automatically.</param>
        /// <returns>The IIsmVaryingSection added.</returns>
        Api_4_0.IIsmVaryingSection Api_4_0.IIsmModel.AddVaryingSection(string id)
        {
            // The id is passed on unchanged, and the result is returned as an
            // Api_4_0.IIsmVaryingSection without conversion.
            return AddVaryingSection(id);
        }

        /// <summary>
        /// Aligns (snaps) selected nodes to the parent node if it's close enough. 
        /// </summary>
        /// <param name="moveableNodes">List of all nodes involved in the process. Any node referenced by a parent node should be included in this collection.</param>
        /// <param name="considerCurveMembers">Specifies whether min and max offsets of curve members must be considered when calculating possible node relocation.</param>
        /// <param name="considerSurfaceMembers">Specifies whether min and max edges offsets of surface members must be considered when calculating possible node relocation.</param>
        void Api_4_0.IIsmModel.AlignNodes(IList<Api_4_0.IIsmNode> moveableNodes, bool considerCurveMembers, bool considerSurfaceMembers)
        {
            // The 4.0 node list goes through SC.Cast before AlignNodes is called. The two flags
            // are passed on unchanged.
            AlignNodes(SC.Cast(moveableNodes), considerCurveMembers, considerSurfaceMembers);
        }

        /// <summary>
        /// Return the list of names of all the organizations from which table section IADL files are available from the various addins.
        /// </summary>
        IList<string> Api_4_0.IIsmModel.AvailableTableSectionStandardsOrganizations()
        {
            // Plain string results need no version conversion, so the list is returned as the
            // current member gives it.
            return AvailableTableSectionStandardsOrganizations();
        }
        /// <summary>
        /// Return the section names available for a given standards organization, revision and manufacturer.
        /// </summary>
        /// <param name="standardsOrganization">The organization that standardized the section.</param>
        /// <param name="revision">The section revision. This is either a named revision, or an empty string for the latest.</param>
        /// <param name="manufacturer">The optional manufacturer of the section.</param>
        IList<string> Api_4_0.IIsmModel.AvailableTableSections(string standardsOrganization, string revision, string manufacturer)
        {
            // All three strings are passed on unchanged. The empty-revision rule in the summary
            // depends on the current member.
            return AvailableTableSections(standardsOrganization, revision, manufacturer);
        }

        /// <summary>
        /// Retrieves the organizations name supporting steel decks.
        /// </summary>
        IList<string> Api_4_0.IIsmModel.AvailableTableSteelDeckOrganizations()
        {
            // The string list is returned unchanged.
            return AvailableTableSteelDeckOrganizations();
        }

        /// <summary>
        /// Retrieves the revision of a supporting Steel Deck Organization.
        /// </summary>
        /// <param name="organization">The organization from of the revisions will be retrieved from.</param>
        IList<string> Api_4_0.IIsmModel.AvailableTableSteelDeckRevisions(string organization)
        {
            // The organization string is passed on unchanged.
            return AvailableTableSteelDeckRevisions(organization);
        }
        
        /// <summary>
        /// Retrieves the steel deck profiles supported by a given organization.
        /// </summary>
        /// <param name="organization">The organization from which steel decks will be retrieved.</param>
        /// <param name="revision">The supporting revisions.</param>
        IList<string> Api_4_0.IIsmModel.AvailableTableSteelDeckProfiles(string organization, string revision)
        {
           // Both strings are passed on unchanged.
           return AvailableTableSteelDeckProfiles(organization, revision);
        }

        /// <summary>
        /// Given an organization, a revision and a profile, this method returns a
        /// sorted list of the supported thicknesses.
        /// </summary>
        /// <param name="organization">An steel deck organization supported by the current installation</param>
        /// <param name="revision">A revision supported by the organization it's being checked for.</param>
        /// <param name="profile">A deck profile supported by the organization it's being checked for.</param>
        IList<double> Api_4_0.IIsmModel.AvailableTableSteelDeckThicknesses(string organization, string revision, string profile)
        {
            // Strings go in and doubles come out unchanged. The sort order in the summary comes
            // from the current member.
            return AvailableTableSteelDeckThicknesses(organization, revision, profile);
        }

        /// <summary>
        /// Gets the list of the the joist steel organizations installed on the machine and that were used passed the IADL conversion step.
        /// </summary>
        IList<string> Api_4_0.IIsmModel.AvailableTableSteelJoistOrganizations()
        {
            // The string list is returned unchanged.
            return AvailableTableSteelJoistOrganizations();
        }

        /// <summary>
        /// Retrieves the list of supporting revisions for a given steel joist organizations
        /// </summary>
        /// <param name="organization">The steel joist organization from which the revision will be retrieved.</param>
        IList<string> Api_4_0.IIsmModel.AvailableTableSteelJoistRevisions(string organization)
        {
            // The organization string is passed on unchanged.
            return AvailableTableSteelJoistRevisions(organization);
        }
        
        /// <summary>
        /// Retrieves the availble steel joists supported by a given organization.
        /// </summary>
        /// <param name="organization">The steel joist organizations from which the revision will be retrieved.</param>
        /// <param name="revision">The revisions that will be used to retrieve the steel joists.</param>
        IList<string> Api_4_0.IIsmModel.AvailableTableSteelJoists(string organization, string revision)
        {
            // Both strings are passed on unchanged.
            return AvailableTableSteelJoists(organization, revision);
        }

		/// <summary>
		/// Clears all Custom properties from the model.
		/// </summary>
		void Api_4_0.IIsmModel.ClearAllCustomProperties()
		{
			// This call binds to the class's own member, not to this explicit implementation.
			ClearAllCustomProperties();
		}

        /// <summary>
        /// Looks for Model-to-Model synchronization related information (messages and differences) in this model. If a shadow model has been created by using other Ism Model methods
		/// in Ism Api, such as EquivalentTo for example, this function clears all the related information from this list.		 
        /// </summary>
        void Api_4_0.IIsmModel.ClearShadowModel()
        {
            // This call binds to the class's own ClearShadowModel.
            ClearShadowModel();
        }

        /// <summary>
        /// Finds differences between two Models.
        /// </summary>
        /// <param name="otherModel">The model to be compared to this model</param>
        /// <returns>Ism Xml formatted list of all object ids and id values that differ in the models.</returns>
        string Api_4_0.IIsmModel.DifferencesFrom(Api_4_0.IIsmModel otherModel)
        {
            // The other model arrives as a 4.0 interface and goes through SC.Cast before the
            // comparison. The string result needs no conversion.
            return DifferencesFrom(SC.Cast(otherModel));
        }

        /// <summary>
        /// Compares all model objects - in case of object that is nested within other model object (i.e. IIsmPoint within IIsmSurface) the nested object will be compared indirectly. 
        /// Returns true of two models are equivalent, false otherwise.
        /// </summary>
        /// <param name="otherModel">the other model to compare</param>
        /// <returns>true if equivalent, false otherwise.</returns>
        bool Api_4_0.IIsmModel.EquivalentTo(Api_4_0.IIsmModel otherModel)
        {
            // The other model goes through SC.Cast, as it does in DifferencesFrom.
            return EquivalentTo(SC.Cast(otherModel));
        }


        /// <summary>
        /// Finds an IIsmAluminum object given an id.
        /// </summary>
        /// <param name="id">The id searched.</param>
        /// <returns>The IIsmAluminum requested or null is not found.</returns>
        Api_4_0.IIsmAluminum Api_4_0.IIsmModel.FindAluminum(string id)
        {
            // Single Find results are returned without SC calls, so each current return type must
            // be usable as the 4.0 interface. A null result for a missing id passes through
            // unchanged.
            return FindAluminum(id);
        }
        
        /// <summary>
        /// Finds IIsmAreaSurfaceRebar by Id
        /// </summary>
        /// <param name="id">The id of the IIsmAreaSurfaceRebar to find</param>
        /// <returns>The IIsmAreaSurfaceRebar requested or null if not found</returns>
        Api_4_0.IIsmAreaSurfaceRebar Api_4_0.IIsmModel.FindAreaSurfaceRebar(string id)
        {
            // The result is returned directly, and a null result for a missing id passes through.
            return FindAreaSurfaceRebar(id);
        }

        /// <summary>
        /// Finds an IsmObject given an id.
        /// </summary>
        /// <param name="id">The id searched.</param>
        /// <returns>The IsmObject requested or null is not found.</returns>
        Api_4_0.IIsmBuiltUpSection Api_4_0.IIsmModel.FindBuiltUpSection(string id)
        {
            // The result is returned directly, and a null result passes through.
            return FindBuiltUpSection(id);
        }

        /// <summary>
        /// Finds a BuiltUpSectionComponent by id.
        /// </summary>
        /// <param name="id">The id searched</param>
        /// <returns>The IsmObject requested or null is not found.</returns>
        Api_4_0.IIsmBuiltUpSectionComponent Api_4_0.IIsmModel.FindBuiltUpSectionComponent(string id)
        {
            // The result is returned directly, and a null result passes through.
            return FindBuiltUpSectionComponent(id);
        }

        /// <summary>
        /// Finds IIsmCartesianGrid by Id
        /// </summary>
        /// <param name="id">The id of the IIsmCartesianGrid to find</param>
        /// <returns>The IIsmCartesianGrid requested or null if not found</returns>
        Api_4_0.IIsmCartesianGrid Api_4_0.IIsmModel.FindCartesianGrid(string id)
        {
            // The result is returned directly, and a null result passes through.
            return FindCartesianGrid(id);
        }

        /// <summary>
        /// Finds IIsmCartesianGridLine by Id
        /// </summary>
        /// <param name="id">The id of the IIsmCartesianGridLine to find</param>
        /// <returns>The IIsmCartesianGridLine requested or null if not found</returns>
        Api_4_0.IIsmCartesianGridLine Api_4_0.IIsmModel.FindCartesianGridLine(string id)
        {
            // The result is returned directly, and a null result passes through.
            return FindCartesianGridLine(id);
        }

        /// <summary>
        /// Finds IIsmCircleParallelRebar by Id
        /// </summary>
        /// <param name="id">The id of the IIsmCircleParallelRebar to find</param>
        /// <returns>The IIsmCircleParallelRebar requested or null if not found</returns>
        Api_4_0.IIsmCircleParallelRebar Api_4_0.IIsmModel.FindCircleParallelRebar(string id)
        {
            // The result is returned directly, and a null result passes through.
            return FindCircleParallelRebar(id);
        }

        /// <summary>
        /// Finds IIsmCircleTieRebar by Id
        /// </summary>
        /// <param name="id">The id of the IIsmCircleTieRebar to find</param>
        /// <returns>The IIsmCircleTieRebar requested or null if not found</returns>
        Api_4_0.IIsmCircleTieRebar Api_4_0.IIsmModel.FindCircleTieRebar(string id)
        {
            // The result is returned directly, and a null result passes through.
            return FindCircleTieRebar(id);
        }

        /// <summary>
        /// Finds IIsmCircularGridLine by Id
        /// </summary>
        /// <param name="id">The id of the IIsmCircularGridLine to find</param>
        /// <returns>The IIsmCircularGridLine requested or null if not found</returns>
        Api_4_0.IIsmCircularGridLine Api_4_0.IIsmModel.FindCircularGridLine(string id)
        {
            // The result is returned directly, and a null result passes through.
            return FindCircularGridLine(id);
        }

        /// <summary>
        /// Finds IsmCompositeDeck by Id.
        /// </summary>
        /// <param name="id">The id of the IsmCompositeDeck to find</param>
        /// <returns>The IsmCompositeDeck requested or null if not found</returns>
        Api_4_0.IIsmCompositeDeck Api_4_0.IIsmModel.FindCompositeDeck(string id)
        {
            // The result is returned directly, and a null result passes through.
            return FindCompositeDeck(id);
        }

        /// <summary>
        /// Find a IIsmConcentratedSurfaceRebar by id.
        /// </summary>
        /// <param name="id">The id searched.</param>
        /// <returns>The IIsmConcentratedSurfaceRebar requested or null is not found.</returns>
        Api_4_0.IIsmConcentratedSurfaceRebar Api_4_0.IIsmModel.FindConcentratedSurfaceRebar(string id)
        {
            // The result is returned directly, and a null result passes through.
            return FindConcentratedSurfaceRebar(id);
        }
        
        /// <summary>
        /// Finds an IIsmConcrete object given an id.
        /// </summary>
        /// <param name="id">The id searched.</param>
        /// <returns>The IIsmConcrete requested or null is not found.</returns>
        Api_4_0.IIsmConcrete Api_4_0.IIsmModel.FindConcrete(string id)
        {
            // The result is returned directly, and a null result passes through.
            return FindConcrete(id);
        }

        /// <summary>
        /// Finds IIsmCurveForceMemberLoad by Id.
        /// </summary>
        /// <param name="id">The id of the IIsmCurveForceMemberLoad to find</param>
        /// <returns>The IIsmCurveForceMemberLoad requested or null if not found</returns>
        Api_4_0.IIsmCurveForceMemberLoad Api_4_0.IIsmModel.FindCurveForceMemberLoad(string id)
        {
            return FindCurveForceMemberLoad(id);
        }
        
        /// <summary>
        /// Finds IIsmCurveMember by Id
        /// </summary>
        /// <param name="id">The id of the IIsmCurveMember to find</param>
        /// <returns>The IIsmCurveMember requested or null if not found</returns>
        Api_4_0.IIsmCurveMember Api_4_0.IIsmModel.FindCurveMember(string id)
        {
            return FindCurveMember(id);
        }

        /// <summary>
        /// Finds an IsmCurveSupport object given an id.
        /// </summary>
        /// <param name="id">The id searched </param>
        /// <returns>The IsmCurveSupport requested or null is not found. </returns>
        Api_4_0.IIsmCurveSupport Api_4_0.IIsmModel.FindCurveSupport(string id)
        {
            return FindCurveSupport(id);
        }

        /// <summary>
        /// Find a IIsmCustomParallelRebar by id.
        /// </summary>
        /// <param name="id">The id searched.</param>
        /// <returns>The IIsmCustomParallelRebar requested or null is not found.</returns>
        Api_4_0.IIsmCustomParallelRebar Api_4_0.IIsmModel.FindCustomParallelRebar(string id)
        {
            return FindCustomParallelRebar(id);
        }

        /// <summary>
        /// Finds a IIsmCustomPerpendicularRebar by Id
        /// </summary>
        /// <param name="id">The id of the IIsmCustomPerpendicularRebar to find</param>
        /// <returns>The IIsmCustomPerpendicularRebar requested or null if not found</returns>
        Api_4_0.IIsmCustomPerpendicularRebar Api_4_0.IIsmModel.FindCustomPerpendicularRebar(string id)
        {
            return FindCustomPerpendicularRebar(id);
        }

        /// <summary>
        /// Finds an IIsmCustomSection object given an id.
        /// </summary>
        /// <param name="id">The id searched.</param>
        /// <returns>The IIsmCustomSection requested or null is not found.</returns>
        Api_4_0.IIsmCustomSection Api_4_0.IIsmModel.FindCustomSection(string id)
        {
            return FindCustomSection(id);
        }


        /// <summary>
        /// Finds IsmCustomSteelDeck by Id.
        /// </summary>
        /// <param name="id">The id of the IsmCustomSteelDeck to find</param>
        /// <returns>The IsmCustomSteelDeck requested or null if not found</returns>
        Api_4_0.IIsmCustomSteelDeck Api_4_0.IIsmModel.FindCustomSteelDeck(string id)
        {
            return FindCustomSteelDeck(id);
        }

        /// <summary>
        /// Finds IIsmDiamondTieRebar by Id
        /// </summary>
        /// <param name="id">The id of the IIsmDiamondTieRebar to find</param>
        /// <returns>The IIsmDiamondTieRebar requested or null if not found</returns>
        Api_4_0.IIsmDiamondTieRebar Api_4_0.IIsmModel.FindDiamondTieRebar(string id)
        {
            return FindDiamondTieRebar(id);
        }

        /// <summary>
        /// Finds IsmObject by Id.
        /// </summary>
        /// <param name="id">The id of the IsmObject to find</param>
        /// <returns>The IsmObject requested or null if not found</returns>
        Api_4_0.IIsmFeatureAddition Api_4_0.IIsmModel.FindFeatureAddition(string id)
        {
            return FindFeatureAddition(id);
        }

        /// <summary>
        /// Finds an IsmFeatureSubtraction object given an id.
        /// </summary>
        /// <param name="id">The id searched.</param>
        /// <returns>The IsmFeatureSubtraction requested or null is not found.</returns>
        Api_4_0.IIsmFeatureSubtraction Api_4_0.IIsmModel.FindFeatureSubtraction(string id)
        {
            return FindFeatureSubtraction(id);
        }

        /// <summary>
        /// Finds IIsmGridParallelRebar by Id
        /// </summary>
        /// <param name="id">The id of the IIsmGridParallelRebar to find</param>
        /// <returns>The IIsmGridParallelRebar requested or null if not found</returns>
        Api_4_0.IIsmGridParallelRebar Api_4_0.IIsmModel.FindGridParallelRebar(string id)
        {
            return FindGridParallelRebar(id);
        }

        /// <summary>
        /// Finds IIsmLappedTopRectangleTieRebar by Id
        /// </summary>
        /// <param name="id">The id of the IIsmLappedTopRectangleTieRebar to find</param>
        /// <returns>The IIsmLappedTopRectangleTieRebar requested or null if not found</returns>
        Api_4_0.IIsmLappedTopRectangleTieRebar Api_4_0.IIsmModel.FindLappedTopRectangleTieRebar(string id)
        {
            return FindLappedTopRectangleTieRebar(id);
        }

        /// <summary>
        /// Finds IIsmLayerParallelRebar by Id
        /// </summary>
        /// <param name="id">The id of the IIsmLayerParallelRebar to find</param>
        /// <returns>The IIsmLayerParallelRebar requested or null if not found</returns>
        Api_4_0.IIsmLayerParallelRebar Api_4_0.IIsmModel.FindLayerParallelRebar(string id)
        {
            return FindLayerParallelRebar(id);
        }

        /// <summary>
        /// Finds IsmObject by Id.
        /// </summary>
        /// <param name="id">The id of the IsmObject to find</param>
        /// <returns>The IsmObject requested or null if not found</returns>
        Api_4_0.IIsmLoadCase Api_4_0.IIsmModel.FindLoadCase(string id)
        {
            return FindLoadCase(id);
        }

        /// <summary>
        /// Finds an IIsmMasonry object given an id.
        /// </summary>
        /// <param name="id">The id searched.</param>
        /// <returns>The IIsmMasonry requested or null is not found.</returns>
        Api_4_0.IIsmMasonry Api_4_0.IIsmModel.FindMasonry(string id)
        {
            return FindMasonry(id);
        }

        /// <summary>
        /// Finds an IsmNode object given an id.
        /// </summary>
        /// <param name="id">The id searched.</param>
        /// <returns>The IsmNode requested or null is not found.</returns>
        Api_4_0.IIsmNode Api_4_0.IIsmModel.FindNode(string id)
        {
            return FindNode(id);
        }

        /// <summary>
        /// Find an IsmObject object by id.
        /// </summary>
        /// <param name="id">The id searched.</param>
        /// <returns>The IsmObject requested or null is not found.</returns>
        Api_4_0.IIsmObject Api_4_0.IIsmModel.FindObject(string id)
        {
            // The result of FindObject comes back typed as the 4.0 base object interface, and it
            // is returned without conversion.
            return FindObject(id);
        }

        /// <summary>
        /// Finds IIsmOpenUTieRebar by Id
        /// </summary>
        /// <param name="id">The id of the IIsmOpenUTieRebar to find</param>
        /// <returns>The IIsmOpenUTieRebar requested or null if not found</returns>
        Api_4_0.IIsmOpenUTieRebar Api_4_0.IIsmModel.FindOpenUTieRebar(string id)
        {
            return FindOpenUTieRebar(id);
        }


        /// <summary>
        /// Finds an IIsmOtherMaterial object given an id.
        /// </summary>
        /// <param name="id">The id searched.</param>
        /// <returns>The IIsmOtherMaterial requested or null is not found.</returns>
        Api_4_0.IIsmOtherMaterial Api_4_0.IIsmModel.FindOtherMaterial(string id)
        {
            return FindOtherMaterial(id);
        }

        /// <summary>
        /// Finds IsmObject by Id.
        /// </summary>
        /// <param name="id">The id of the IsmObject to find</param>
        /// <returns>The IsmObject requested or null if not found</returns>
        Api_4_0.IIsmParallelChordSteelJoist Api_4_0.IIsmModel.FindParallelChordSteelJoist(string id)
        {
            return FindParallelChordSteelJoist(id);
        }

        /// <summary>
        /// Finds an IIsmParametricSection object given an id.
        /// </summary>
        /// <param name="id">The id searched.</param>
        /// <returns>The IIsmParametricSection requested or null is not found.</returns>
        Api_4_0.IIsmParametricSection Api_4_0.IIsmModel.FindParametricSection(string id)
        {
            return FindParametricSection(id);
        }

        /// <summary>
        /// Finds IIsmPointForceMemberLoad by Id.
        /// </summary>
        /// <param name="id">The id of the IIsmPointForceMemberLoad to find</param>
        /// <returns>The IIsmPointForceMemberLoad requested or null if not found</returns>
        Api_4_0.IIsmPointForceMemberLoad Api_4_0.IIsmModel.FindPointForceMemberLoad(string id)
        {
            return FindPointForceMemberLoad(id);
        }

        /// <summary>
        /// Finds an IIsmPointReaction object given an id.
        /// </summary>
        /// <param name="id">The id searched.</param>
        /// <returns>The IIsmPointReaction requested or null is not found.</returns>
        Api_4_0.IIsmPointReaction Api_4_0.IIsmModel.FindPointReaction(string id)
        {
            return FindPointReaction(id);
        }

        /// <summary>
        /// Finds an IIsmPointSupport object given an id.
        /// </summary>
        /// <param name="id">The id searched </param>
        /// <returns>The IIsmPointSupport requested or null is not found. </returns>
        Api_4_0.IIsmPointSupport Api_4_0.IIsmModel.FindPointSupport(string id)
        {
            return FindPointSupport(id);
        }

        /// <summary>
        /// Finds proxy at root level by id.
        /// </summary>
        /// <param name="id">The id here.</param>
        /// <returns>proxy with given id.</returns>
        Api_4_0.IIsmProxy Api_4_0.IIsmModel.FindProxy(string id)
        {
            return FindProxy(id);
        }
        
        
        /// <summary>
        /// Finds IIsmRadialGrid by Id
        /// </summary>
        /// <param name="id">The id of the IIsmRadialGrid to find</param>
        /// <returns>The IIsmRadialGrid requested or null if not found</returns>
        Api_4_0.IIsmRadialGrid Api_4_0.IIsmModel.FindRadialGrid(string id)
        {
            return FindRadialGrid(id);
        }
        
        /// <summary>
        /// Finds IIsmRadialGridLine by Id
        /// </summary>
        /// <param name="id">The id of the IIsmRadialGridLine to find</param>
        /// <returns>The IIsmRadialGridLine requested or null if not found</returns>
        Api_4_0.IIsmRadialGridLine Api_4_0.IIsmModel.FindRadialGridLine(string id)
        {
            return FindRadialGridLine(id);
        }

        /// <summary>
        /// Finds IsmRebarCage by Id.
        /// </summary>
        /// <param name="id">The id of the IsmRebarCage to find</param>
        /// <returns>The IsmRebarCage requested or null if not found</returns>
        Api_4_0.IIsmRebarCage Api_4_0.IIsmModel.FindRebarCage(string id)
        {
            return FindRebarCage(id);
        }

        /// <summary>
        /// Finds an IIsmRebarMaterial object given an id.
        /// </summary>
        /// <param name="id">The id searched.</param>
        /// <returns>The IIsmRebarMaterial requested or null is not found.</returns>
        Api_4_0.IIsmRebarMaterial Api_4_0.IIsmModel.FindRebarMaterial(string id)
        {
            return FindRebarMaterial(id);
        }

        /// <summary>
        /// Find a IIsmRectangleParallelRebar by id.
        /// </summary>
        /// <param name="id">The id searched.</param>
        /// <returns>The IIsmRectangleParallelRebar requested or null is not found.</returns>
        Api_4_0.IIsmRectangleParallelRebar Api_4_0.IIsmModel.FindRectangleParallelRebar(string id)
        {
            return FindRectangleParallelRebar(id);
        }

        /// <summary>
        /// Finds IIsmRectangleTieRebar by Id
        /// </summary>
        /// <param name="id">The id of the IIsmRectangleTieRebar to find</param>
        /// <returns>The IIsmRectangleTieRebar requested or null if not found</returns>
        Api_4_0.IIsmRectangleTieRebar Api_4_0.IIsmModel.FindRectangleTieRebar(string id)
        {
            return FindRectangleTieRebar(id);
        }
        
        /// <summary>
        /// Find a IIsmShearStudZone by id.
        /// </summary>
        /// <param name="id">The id searched.</param>
        /// <returns>The IIsmShearStudZone requested or null is not found.</returns>
        Api_4_0.IIsmShearStudZone Api_4_0.IIsmModel.FindShearStudZone(string id)
        {
            return FindShearStudZone(id);
        }

        /// <summary>
        /// Finds IsmSineWaveSteelDeck by Id.
        /// </summary>
        /// <param name="id">The id of the IsmSineWaveSteelDeck to find</param>
        /// <returns>The IsmSineWaveSteelDeck requested or null if not found</returns>
        Api_4_0.IIsmSineWaveSteelDeck Api_4_0.IIsmModel.FindSineWaveSteelDeck(string id)
        {
            return FindSineWaveSteelDeck(id);
        }

        /// <summary>
        /// Finds IIsmSingleRebar by Id
        /// </summary>
        /// <param name="id">The id of the IIsmSingleRebar to find</param>
        /// <returns>The IIsmSingleRebar requested or null if not found</returns>
        Api_4_0.IIsmSingleRebar Api_4_0.IIsmModel.FindSingleRebar(string id)
        {
            return FindSingleRebar(id);
        }

        /// <summary>
        /// Finds IsmSjiParallelChordJoistGirder by Id.
        /// </summary>
        /// <param name="id">The id of the IsmSjiParallelChordJoistGirder to find</param>
        /// <returns>The IsmSjiParallelChordJoistGirder requested or null if not found</returns>
        Api_4_0.IIsmSjiParallelChordJoistGirder Api_4_0.IIsmModel.FindSjiParallelChordJoistGirder(string id)
        {
            return FindSjiParallelChordJoistGirder(id);
        }
        
        /// <summary>
        /// Finds IIsmSpiralTieRebar by Id
        /// </summary>
        /// <param name="id">The id of the IIsmSpiralTieRebar to find</param>
        /// <returns>The IIsmSpiralTieRebar requested or null if not found</returns>
        Api_4_0.IIsmSpiralTieRebar Api_4_0.IIsmModel.FindSpiralTieRebar(string id)
        {
            return FindSpiralTieRebar(id);
        }

        /// <summary>
        /// Finds IsmStandardSteelDeck by Id.
        /// </summary>
        /// <param name="id">The id of the IsmStandardSteelDeck to find</param>
        /// <returns>The IsmStandardSteelDeck requested or null if not found</returns>
        Api_4_0.IIsmStandardSteelDeck Api_4_0.IIsmModel.FindStandardSteelDeck(string id)
        {
            return FindStandardSteelDeck(id);
        }

        /// <summary>
        /// Finds an IIsmSteel object given an id.
        /// </summary>
        /// <param name="id">The id searched.</param>
        /// <returns>The IIsmSteel requested or null is not found.</returns>
        Api_4_0.IIsmSteel Api_4_0.IIsmModel.FindSteel(string id)
        {
            return FindSteel(id);
        }

        /// <summary>
        /// Find an IIsmStory object by id.
        /// </summary>
        /// <param name="id">The id searched.</param>
        /// <returns>The IsmStory requested or null is not found.</returns>
        Api_4_0.IIsmStory Api_4_0.IIsmModel.FindStory(string id)
        {
            return FindStory(id);
        }

        /// <summary>
        /// Finds IIsmStraightPerpendicularRebar by Id
        /// </summary>
        /// <param name="id">The id of the IIsmStraightPerpendicularRebar to find</param>
        /// <returns>The IIsmStraightPerpendicularRebar requested or null if not found</returns>
        Api_4_0.IIsmStraightPerpendicularRebar Api_4_0.IIsmModel.FindStraightPerpendicularRebar(string id)
        {
            return FindStraightPerpendicularRebar(id);
        }

        /// <summary>
        /// Finds IIsmSurfaceForceMemberLoad by Id.
        /// </summary>
        /// <param name="id">The id of the IIsmSurfaceForceMemberLoad to find</param>
        /// <returns>The IIsmSurfaceForceMemberLoad requested or null if not found</returns>
        Api_4_0.IIsmSurfaceForceMemberLoad Api_4_0.IIsmModel.FindSurfaceForceMemberLoad(string id)
        {
            return FindSurfaceForceMemberLoad(id);
        }

        /// <summary>
        /// Find a IIsmSurfaceMember by id.
        /// </summary>
        /// <param name="id">The id searched.</param>
        /// <returns>The IIsmSurfaceMember requested or null is not found.</returns>
        Api_4_0.IIsmSurfaceMember Api_4_0.IIsmModel.FindSurfaceMember(string id)
        {
            return FindSurfaceMember(id);
        }

        /// <summary>
        /// Find a IIsmSurfaceMemberModifier by id.
        /// </summary>
        /// <param name="id">The id searched.</param>
        /// <returns>The IIsmSurfaceMemberModifier requested or null is not found.</returns>
        Api_4_0.IIsmSurfaceMemberModifier Api_4_0.IIsmModel.FindSurfaceMemberModifier(string id)
        {
            return FindSurfaceMemberModifier(id);
        }

        /// <summary>
        /// Find an IIsmSurfaceMemberOpening object by id.
        /// </summary>
        /// <param name="id">The id searched.</param>
        /// <returns>The IsmSurfaceMemberOpening requested or null is not found.</returns>
        Api_4_0.IIsmSurfaceMemberOpening Api_4_0.IIsmModel.FindSurfaceMemberOpening(string id)
        {
            return FindSurfaceMemberOpening(id);
        }

        /// <summary>
        /// Finds a particular TableSection in the model.
        /// </summary>
        /// <param name="standardsOrganization">The organization that standardized the section.</param>
        /// <param name="revision">The organization name of the revision containing the section. Can be empty or null if there is only one section in the standardsOrganization with the given sectionName.</param>
        /// <param name="manufacturer">The manufacturer of the section: can be empty.</param>
        /// <param name="sectionName">The name of the table section in that revision.</param>
        /// <returns>A proxy to the  object found, if it is in the model. Else it is null.</returns>
        Api_4_0.IIsmTableSection Api_4_0.IIsmModel.FindTableSection(string standardsOrganization, string revision, string manufacturer, string sectionName)
        {
            // This is the four-string overload. The strings, including an empty or null revision,
            // are passed on unchanged.
            return FindTableSection(standardsOrganization, revision, manufacturer, sectionName);
        }

        /// <summary>
        /// Finds an IIsmTableSection object given an id.
        /// </summary>
        /// <param name="id">The id searched.</param>
        /// <returns>The IIsmTableSection requested or null is not found.</returns>
        Api_4_0.IIsmTableSection Api_4_0.IIsmModel.FindTableSection(string id)
        {
            // This is the id overload. C# overload resolution picks the current member by argument
            // count, so the two FindTableSection overloads cannot bind to each other.
            return FindTableSection(id);
        }

        /// <summary>
        /// Finds IIsmTableSteelDeck by Id
        /// </summary>
        /// <param name="id">The id of the IIsmTableSteelDeck to find</param>
        /// <returns>The IIsmTableSteelDeck requested or null if not found</returns>
        Api_4_0.IIsmTableSteelDeck Api_4_0.IIsmModel.FindTableSteelDeck(string id)
        {
            return FindTableSteelDeck(id);
        }
        
        /// <summary>
        /// Finds IIsmTableSteelJoist by Id
        /// </summary>
        /// <param name="id">The id of the IIsmTableSteelJoist to find</param>
        /// <returns>The IIsmTableSteelJoist requested or null if not found</returns>
        Api_4_0.IIsmTableSteelJoist Api_4_0.IIsmModel.FindTableSteelJoist(string id)
        {
            return FindTableSteelJoist(id);
        }

        /// <summary>
        /// Finds an IIsmTimber object given an id.
        /// </summary>
        /// <param name="id">The id searched.</param>
        /// <returns>The IIsmTimber requested or null is not found.</returns>
        Api_4_0.IIsmTimber Api_4_0.IIsmModel.FindTimber(string id)
        {
			return FindTimber(id);
		}

        /// <summary>
        /// Finds an IIsmVaryingSection object given an id.
        /// </summary>
        /// <param name="id">The id searched.</param>
		/// <returns>The IIsmVaryingSection requested or null is not found.</returns>
		Api_4_0.IIsmVaryingSection Api_4_0.IIsmModel.FindVaryingSection(string id)
		{
			return FindVaryingSection(id);
		}

        /// <summary>
        /// Finds an IIsmVaryingSectionSegment object given an id.
        /// </summary>
        /// <param name="id">The id searched.</param>
        Api_4_0.IIsmVaryingSectionSegment Api_4_0.IIsmModel.FindVaryingSectionSegment(string id)
        {
            return FindVaryingSectionSegment(id);
        }

        /// <summary>
        /// Attempts to fix invalid node connectivity so that the ConnectivityError no longer occurs. Returns a collection of
        /// node in case tolerance value is exceeded.
        /// </summary>
        /// <param name="connectivityTolerance">The tolerance value.</param>
        /// <param name="nodeMergingTolerance">Node merging tolerance value.</param>
        /// <param name="nodeMemberSeparationFactor">Node member separation factor.</param>
        /// <returns>Collection of excessive nodes</returns>
        IList<Api_4_0.IIsmNode> Api_4_0.IIsmModel.FixNodes(double connectivityTolerance, double nodeMergingTolerance, double nodeMemberSeparationFactor)
        {
            // The 4.0 interface has only three tolerance arguments, so the two further arguments
            // of the current FixNodes are always passed as false here. A 4.0 caller can therefore
            // never reach the behaviour those flags switch on, and changing either literal changes
            // what every 4.0 client gets. The returned node list goes through SC.Cast4 before it
            // is handed back as a 4.0 list.
            return SC.Cast4(FixNodes(connectivityTolerance, nodeMergingTolerance, nodeMemberSeparationFactor, false, false));
        }

        /// <summary>
        /// Returns a list of all IIsmAluminum objects in the model.
        /// </summary>
        /// <returns>List of IIsmAluminum objects of type IsmAluminum</returns>
        IList<Api_4_0.IIsmAluminum> Api_4_0.IIsmModel.GetAluminums()
        {
            // List results, unlike single Find results, go through SC.Cast4 before they are
            // returned as 4.0 lists.
            return SC.Cast4(GetAluminums());
        }
        
        /// <summary>
        /// Gets All IIsmAreaSurfaceRebar instances of in this model
        /// </summary>
        /// <returns>The collection of IIsmAreaSurfaceRebar in this model</returns>
        IList<Api_4_0.IIsmAreaSurfaceRebar> Api_4_0.IIsmModel.GetAreaSurfaceRebars()
        {
            return SC.Cast4(GetAreaSurfaceRebars());
        }

        /// <summary>
        /// Gets all BuiltUpSectionComponent objects in the model.
        /// </summary>
        /// <returns>List of IsmObject objects</returns>
        IList<Api_4_0.IIsmBuiltUpSectionComponent> Api_4_0.IIsmModel.GetBuiltUpSectionComponents()
        {
            return SC.Cast4(GetBuiltUpSectionComponents());
        }

        /// <summary>
        /// Gets all IsmObject objects in the model.
        /// </summary>
        /// <returns>List of IsmObject objects</returns>
        IList<Api_4_0.IIsmBuiltUpSection> Api_4_0.IIsmModel.GetBuiltUpSections()
        {
			return SC.Cast4(GetBuiltUpSections());
		}

        /// <summary>
        /// Gets all IIsmCartesianGrid instances of in this model
        /// </summary>
        /// <returns>The collection of IIsmCartesianGrid in this model</returns>
        IList<Api_4_0.IIsmCartesianGrid> Api_4_0.IIsmModel.GetCartesianGrids()
        {
            return SC.Cast4(GetCartesianGrids());
        }

        /// <summary>
        /// Gets All IIsmCartesianGridLine instances of in this model
        /// </summary>
        /// <returns>The collection of IIsmCartesianGridLine in this model</returns>
        IList<Api_4_0.IIsmCartesianGridLine> Api_4_0.IIsmModel.GetCartesianGridLines()
        {
            return SC.Cast4(GetCartesianGridLines());
        }

        /// <summary>
        /// Gets All IIsmCircleParallelRebar instances of in this model
        /// </summary>
        /// <returns>The collection of IIsmCircleParallelRebar in this model</returns>
        IList<Api_4_0.IIsmCircleParallelRebar> Api_4_0.IIsmModel.GetCircleParallelRebars()
        {
            return SC.Cast4(GetCircleParallelRebars());
        }
        
        /// <summary>
        /// Gets All IIsmCircleTieRebar instances of in this model
        /// </summary>
        /// <returns>The collection of IIsmCircleTieRebar in this model</returns>
        IList<Api_4_0.IIsmCircleTieRebar> Api_4_0.IIsmModel.GetCircleTieRebars()
        {
            return SC.Cast4(GetCircleTieRebars());
        }

        /// <summary>
        /// Gets All IIsmCircularGridLine instances of in this model
        /// </summary>
        /// <returns>The collection of IIsmCircularGridLine in this model</returns>
        IList<Api_4_0.IIsmCircularGridLine> Api_4_0.IIsmModel.GetCircularGridLines()
        {
            return SC.Cast4(GetCircularGridLines());
        }

        /// <summary>
        /// Gets All IsmCompositeDeck instances of in this model.
        /// </summary>
        /// <returns>The collection of IsmCompositeDeck in this model</returns>
        IList<Api_4_0.IIsmCompositeDeck> Api_4_0.IIsmModel.GetCompositeDecks()
        {
            return SC.Cast4(GetCompositeDecks());
        }

        /// <summary>
        /// Return a list of all IIsmConcentratedSurfaceRebar instances in this model
        /// </summary>
        /// <returns>The collection of IIsmConcentratedSurfaceRebar in this model</returns>
        IList<Api_4_0.IIsmConcentratedSurfaceRebar> Api_4_0.IIsmModel.GetConcentratedSurfaceRebars()
        {
            return SC.Cast4(GetConcentratedSurfaceRebars());
        }

        /// <summary>
        /// Gets all IIsmConcrete objects in the model.
        /// </summary>
        /// <returns>List of IIsmConcrete objects of type Concrete</returns>
        IList<Api_4_0.IIsmConcrete> Api_4_0.IIsmModel.GetConcretes()
        {
            return SC.Cast4(GetConcretes());
        }

        /// <summary>
        /// Gets All IIsmCurveForceMemberLoad instances of in this model.
        /// </summary>
        /// <returns>The collection of IIsmCurveForceMemberLoad in this model</returns>
        IList<Api_4_0.IIsmCurveForceMemberLoad> Api_4_0.IIsmModel.GetCurveForceMemberLoads()
        {
            return SC.Cast4(GetCurveForceMemberLoads());
        }

        /// <summary>
        /// Gets All IIsmCurveMember instances of in this model
        /// </summary>
        /// <returns>The collection of IIsmCurveMember in this model</returns>
        IList<Api_4_0.IIsmCurveMember> Api_4_0.IIsmModel.GetCurveMembers()
        {
            return SC.Cast4(GetCurveMembers());
        }

        /// <summary>
        /// Return a list of all IIsmCurveSupport instances in this model
        /// </summary>
        /// <returns>The collection of IIsmCurveSupport in this model</returns>
        IList<Api_4_0.IIsmCurveSupport> Api_4_0.IIsmModel.GetCurveSupports()
        {
            return SC.Cast4(GetCurveSupports());
        }

        /// <summary>
        /// Gets All IIsmCustomParallelRebar instances of in this model
        /// </summary>
        /// <returns>The collection of IIsmCustomParallelRebar in this model</returns>
        IList<Api_4_0.IIsmCustomParallelRebar> Api_4_0.IIsmModel.GetCustomParallelRebars()
        {
            return SC.Cast4(GetCustomParallelRebars());
        }

        /// <summary>
        /// Gets All IIsmCustomPerpendicularRebar instances of in this model
        /// </summary>
        /// <returns>The collection of IIsmCustomPerpendicularRebar in this model</returns>
        IList<Api_4_0.IIsmCustomPerpendicularRebar> Api_4_0.IIsmModel.GetCustomPerpendicularRebars()
        {
            return SC.Cast4(GetCustomPerpendicularRebars());
        }

        /// <summary>
        /// Gets all IIsmCustomSection objects in the model.
        /// </summary>
        /// <returns>List of IIsmCustomSection objects of type CustomSection</returns>
        IList<Api_4_0.IIsmCustomSection> Api_4_0.IIsmModel.GetCustomSections()
        {
            return SC.Cast4(GetCustomSections());
        }

        /// <summary>
        /// Gets All IsmCustomSteelDeck instances of in this model.
        /// </summary>
        /// <returns>The collection of IsmCustomSteelDeck in this model</returns>
        IList<Api_4_0.IIsmCustomSteelDeck> Api_4_0.IIsmModel.GetCustomSteelDecks()
        {
            return SC.Cast4(GetCustomSteelDecks());
        }

        /// <summary>
        /// Gets All IIsmDiamondTieRebar instances of in this model
        /// </summary>
        /// <returns>The collection of IIsmDiamondTieRebar in this model</returns>
        IList<Api_4_0.IIsmDiamondTieRebar> Api_4_0.IIsmModel.GetDiamondTieRebars()
        {
            return SC.Cast4(GetDiamondTieRebars());
        }

        /// <summary>
        /// Gets all IsmObject objects in the model.
        /// </summary>
        /// <returns>List of IsmObject objects</returns>
        IList<Api_4_0.IIsmFeatureAddition> Api_4_0.IIsmModel.GetFeatureAdditions()
        {
            return SC.Cast4(GetFeatureAdditions());
        }

        /// <summary>
        /// Gets all IsmFeatureSubtraction objects in the model.
        /// </summary>
        /// <returns>List of IsmFeatureSubtraction objects</returns>
        IList<Api_4_0.IIsmFeatureSubtraction> Api_4_0.IIsmModel.GetFeatureSubtractions()
        {
            return SC.Cast4(GetFeatureSubtractions());
        }

        /// <summary>
        /// Gets All IIsmGridParallelRebar instances of in this model
        /// </summary>
        /// <returns>The collection of IIsmGridParallelRebar in this model</returns>
        IList<Api_4_0.IIsmGridParallelRebar> Api_4_0.IIsmModel.GetGridParallelRebars()
        {
            return SC.Cast4(GetGridParallelRebars());
        }

        /// <summary>
        /// Gets All IIsmLappedTopRectangleTieRebar instances of in this model
        /// </summary>
        /// <returns>The collection of IIsmLappedTopRectangleTieRebar in this model</returns>
        IList<Api_4_0.IIsmLappedTopRectangleTieRebar> Api_4_0.IIsmModel.GetLappedTopRectangleTieRebars()
        {
            return SC.Cast4(GetLappedTopRectangleTieRebars());
        }
        
        /// <summary>
        /// Gets All IIsmLayerParallelRebar instances of in this model
        /// </summary>
        /// <returns>The collection of IIsmLayerParallelRebar in this model</returns>
        IList<Api_4_0.IIsmLayerParallelRebar> Api_4_0.IIsmModel.GetLayerParallelRebars()
        {
            return SC.Cast4(GetLayerParallelRebars());
        }

        /// <summary>
        /// Gets All IsmObject instances of of type LoadCase in this model
        /// </summary>
        /// <returns>The collection of IsmObject of type LoadCase in this model</returns>
        IList<Api_4_0.IIsmLoadCase> Api_4_0.IIsmModel.GetLoadCases()
        {
            return SC.Cast4(GetLoadCases());
        }

        /// <summary>
        /// Gets all IIsmMasonry objects in the model.
        /// </summary>
        /// <returns>List of IIsmMasonry objects of type IsmMasonry</returns>
        IList<Api_4_0.IIsmMasonry> Api_4_0.IIsmModel.GetMasonries()
        {
            return SC.Cast4(GetMasonries());
        }

        /// <summary>
        /// Gets All IsmNode instances of in this model
        /// </summary>
        /// <returns>The collection of IsmNode in this model</returns>
        IList<Api_4_0.IIsmNode> Api_4_0.IIsmModel.GetNodes()
        {
            return SC.Cast4(GetNodes());
        }

        /// <summary>
        /// Gets all IsmObject objects in the model.
        /// </summary>
        /// <returns>List of IIsmObject objects</returns>
        IList<Api_4_0.IIsmObject> Api_4_0.IIsmModel.GetObjects()
        {
			// This is the overload with no arguments. It lists every object, and the result goes
			// through SC.Cast4.
			return SC.Cast4(GetObjects());
		}

        /// <summary>
        /// Gets all objects in the model of a given type.
        /// </summary>
        /// <param name="ismType">Type of objects to return or null to get all objects in the model.</param>
        /// <returns>List of proxies to objects of the given type.</returns>
        IList<Api_4_0.IIsmObject> Api_4_0.IIsmModel.GetObjects(Api_4_0.IsmObjectType? ismType)
        {
            // The nullable 4.0 type goes through SC.Cast before the call. A null ismType means all
            // objects, as in the summary.
            return SC.Cast4(GetObjects(SC.Cast(ismType)));
        }

        /// <summary>
        /// Gets All IIsmOpenUTieRebar instances of in this model
        /// </summary>
        /// <returns>The collection of IIsmOpenUTieRebar in this model</returns>
        IList<Api_4_0.IIsmOpenUTieRebar> Api_4_0.IIsmModel.GetOpenUTieRebars()
        {
            return SC.Cast4(GetOpenUTieRebars());
        }

        /// <summary>
        /// Gets all IIsmOtherMaterial objects in the model.
        /// </summary>
        /// <returns>List of IIsmOtherMaterial objects of type IsmOtherMaterial</returns>
        IList<Api_4_0.IIsmOtherMaterial> Api_4_0.IIsmModel.GetOtherMaterials()
        {
            return SC.Cast4(GetOtherMaterials());
        }

        /// <summary>
        /// Gets All IsmParallelChordSteelJoist instances of in this model.
        /// </summary>
        /// <returns>The collection of IsmParallelChordSteelJoist in this model</returns>
        IList<Api_4_0.IIsmParallelChordSteelJoist> Api_4_0.IIsmModel.GetParallelChordSteelJoists()
        {
            return SC.Cast4(GetParallelChordSteelJoists());
        }

        /// <summary>
        /// Gets all IIsmParametricSection objects in the model.
        /// </summary>
        /// <returns>List of IIsmParametricSection objects of type ParametricSection</returns>
        IList<Api_4_0.IIsmParametricSection> Api_4_0.IIsmModel.GetParametricSections()
        {
            return SC.Cast4(GetParametricSections());
        }

        /// <summary>
        /// Gets All IIsmPointForceMemberLoad instances of in this model.
        /// </summary>
        /// <returns>The collection of IIsmPointForceMemberLoad in this model</returns>
        IList<Api_4_0.IIsmPointForceMemberLoad> Api_4_0.IIsmModel.GetPointForceMemberLoads()
        {
            return SC.Cast4(GetPointForceMemberLoads());
        }

        /// <summary>
        /// Return a list of all IIsmPointReaction instances in this model
        /// </summary>
        /// <returns>The collection of IIsmPointReaction in this model</returns>
        IList<Api_4_0.IIsmPointReaction> Api_4_0.IIsmModel.GetPointReactions()
        {
            return SC.Cast4(GetPointReactions());
        }

        /// <summary>
        /// Return a list of all IIsmPointSupport instances in this model
        /// </summary>
        /// <returns>The collection of IIsmPointSupport in this model</returns>
        IList<Api_4_0.IIsmPointSupport> Api_4_0.IIsmModel.GetPointSupports()
        {
            return SC.Cast4(GetPointSupports());
        }

        /// <summary>
        /// Gets a the list of proxies at root level of this model.
        /// </summary>
        /// <returns>List of proxies at root level.</returns>
        IList<Api_4_0.IIsmProxy> Api_4_0.IIsmModel.GetProxies()
        {
            return SC.Cast4(GetProxies());
        }
        
        /// <summary>
        /// Gets All IIsmRadialGrid instances of in this model
        /// </summary>
        /// <returns>The collection of IIsmRadialGrid in this model</returns>
        IList<Api_4_0.IIsmRadialGrid> Api_4_0.IIsmModel.GetRadialGrids()
        {
            return SC.Cast4(GetRadialGrids());
        }

        /// <summary>
        /// Gets All IIsmRadialGridLine instances of in this model
        /// </summary>
        /// <returns>The collection of IIsmRadialGridLine in this model</returns>
        IList<Api_4_0.IIsmRadialGridLine> Api_4_0.IIsmModel.GetRadialGridLines()
        {
            return SC.Cast4(GetRadialGridLines());
        }

        /// <summary>
        /// Gets All IsmRebarCage instances of in this model.
        /// </summary>
        /// <returns>The collection of IsmRebarCage in this model</returns>
        IList<Api_4_0.IIsmRebarCage> Api_4_0.IIsmModel.GetRebarCages()
        {
            return SC.Cast4(GetRebarCages());
        }

        /// <summary>
        /// Gets all IIsmRebarMaterial objects in the model.
        /// </summary>
        /// <returns>Collection of all IIsmRebarMaterial objects in the Model</returns>
        IList<Api_4_0.IIsmRebarMaterial> Api_4_0.IIsmModel.GetRebarMaterials()
        {
            return SC.Cast4(GetRebarMaterials());
        }
        
        /// <summary>
        /// Gets All IIsmRectangleParallelRebar instances of in this model
        /// </summary>
        /// <returns>The collection of IIsmRectangleParallelRebar in this model</returns>
        IList<Api_4_0.IIsmRectangleParallelRebar> Api_4_0.IIsmModel.GetRectangleParallelRebars()
        {
            return SC.Cast4(GetRectangleParallelRebars());
        }

        /// <summary>
        /// Gets All IIsmRectangleTieRebar instances of in this model
        /// </summary>
        /// <returns>The collection of IIsmRectangleTieRebar in this model</returns>
        IList<Api_4_0.IIsmRectangleTieRebar> Api_4_0.IIsmModel.GetRectangleTieRebars()
        {
            return SC.Cast4(GetRectangleTieRebars());
        }

        /// <summary>
        /// Gets All IIsmSingleRebar instances of in this model
        /// </summary>
        /// <returns>The collection of IIsmSingleRebar in this model</returns>
        IList<Api_4_0.IIsmSingleRebar> Api_4_0.IIsmModel.GetSingleRebars()
        {
            return SC.Cast4(GetSingleRebars());
        }

        /// <summary>
        /// Gets the table section name for the given parameters.
        /// </summary>
        /// <param name="standardsOrganization">The organization that standardized the section.</param>
        /// <param name="revision">The organization name of the revision containing the section. Either a particular named version of the iADL file, or an empty string, meaning the latest available revision</param>
        /// <param name="manufacturer">The manufacturer of the section. May be empty</param>
        /// <param name="sectionName">The name of the table section in that revision.</param>
        /// <returns>The standardized name of the section, which may differ from the sectionName if the sectionName did not match exactly one of the choices available.</returns>
        string Api_4_0.IIsmModel.GetStandardTableSectionName(string standardsOrganization, string revision, string manufacturer, string sectionName)
        {
            // All four strings are passed on unchanged, and the string result is returned
            // unchanged.
            return GetStandardTableSectionName(standardsOrganization, revision, manufacturer, sectionName);
        }

        /// <summary>
        /// Gets All IIsmShearStudZone instances of in this model
        /// </summary>
        /// <returns>The collection of IIsmShearStudZone in this model</returns>
		IList<Api_4_0.IIsmShearStudZone> Api_4_0.IIsmModel.GetShearStudZones()
		{
		    // The list goes through SC.Cast4, like the other Get methods.
		    return SC.Cast4(GetShearStudZones());
		}
        #endregion
    }
}
