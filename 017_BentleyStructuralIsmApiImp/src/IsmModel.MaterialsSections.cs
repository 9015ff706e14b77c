/*
 * Manages which objects the model holds and how they are looked up. InternalAddObject and
 * InternalRemoveObject keep m_ismObjects and m_idObjectDictionary in step, and they append to
 * m_changes only when it is non-null. The typed Add/Find/Get wrappers route through AddObject,
 * FindObject and GetObjects and cast the result. The RemoveUnused sweeps drop objects that report
 * themselves as unused. Table sections are keyed by an id built from catalogue names, so adding
 * the same section again returns the existing object. Node fixing and simplification hand the
 * model to IsmAnalysisModelGenerator and IsmAnalysisModelSimplifier.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.Structural.PropertyCatalog.Client;

namespace Bentley.Structural.Ism.ApiImp
{   
    public partial class IsmModel : MarshalByRefObject,
        Bentley.Structural.Ism.Api_3_0.IIsmModel,
        Bentley.Structural.Ism.Api_4_0.IIsmModel,
        Bentley.Structural.Ism.Api_5_0.IIsmModel
    {      
        /// <summary>
        /// Every add goes through this method. The instance is created first. Its id is then
        /// checked against the dictionary, and the object is registered in both collections. The
        /// sub-object and generated-id rules are tested only after registration. A rejected object
        /// is therefore taken back out through RemoveObject, so its removal hooks run and the
        /// collections are restored.
        /// </summary>
        private IsmObject InternalAddObject(Bentley.Structural.Ism.Api_5_0.IsmObjectType ismType, string id, bool subObjectOk, bool generatedIdOk)
        {
            CheckMutable();
            // Only null is replaced by a generated id. An empty string is kept and used as the key
            // as it is.
            if (id == null)
            {
                id = IsmIdGenerator.GenerateRegularId();
            }
            var newObj = IsmWrapper.CreateAndWrapInstance(ismType, id, this);
            // The duplicate check runs before either collection is touched, so a clash leaves the
            // model as it was.
            if (m_idObjectDictionary.ContainsKey(id))
            {
                IsmExceptionHelper.ThrowInvalidOperation("An object with the Id \"" + id + "\" is already in the model");
            }
            // The list and the dictionary must always hold the same objects. Every later removal
            // takes the object out of both.
            m_ismObjects.Add(newObj);
            m_idObjectDictionary.Add(id, newObj);

            // AddObject passes false here, so sub-objects can only come in through AddSubObject,
            // AddTableSection or another caller that passes true.
            if (!subObjectOk && newObj.IsSubObject)
            {
                RemoveObject(newObj);
                IsmExceptionHelper.ThrowInvalidOperation("IsmSubObject (" + ismType.ToString() + ") created via method call that is invalid for IsmSubObject creation.");
            }

            if (!generatedIdOk && newObj.HasGeneratedId)
            {
                RemoveObject(newObj);
                IsmExceptionHelper.ThrowInvalidOperation("IsmObject (" + ismType.ToString() + ") created via method call that is invalid for an IsmObject with an auto-generated Id.");
            }

            // A null m_changes means changes are not tracked. The added-object record is written
            // only after both rule checks have passed.
            if (m_changes != null)
            {
                var change = IsmModelChange.NewAddedObject(newObj, IsmModelChange.NextChangeIndex);
                m_changes.Add(change);
            }

            return newObj;
        }

        /// <summary>
        /// Every argument that is an IsmObject must belong to this model. Arguments of other types
        /// are skipped by the as-cast and still go into the id and the references. The id is
        /// derived from the type and the references, so equal references produce the same id, and
        /// InternalAddObject rejects the second one as a duplicate. References are set before
        /// InitializePostCreate, so post-create logic can see them.
        /// </summary>
        internal IsmSubObject AddSubObject(IsmObjectType ismType, params object[] references)
        {
            foreach (var reference in references)
            {
                var ismReference = reference as IsmObject;
                // Casting both sides to object makes this a reference comparison and bypasses any
                // == overload on the model types.
                if (ismReference != null && (object)ismReference.Model != (object)this)
                {
                    IsmExceptionHelper.ThrowArgumentInvalid("references", "IsmSubObject reference object (" + ismReference.TypeAndIdString + ") not attached to same model as IsmSubObject.");
                }
            }

            string id = IsmIdGenerator.CalculateSubObjectId(ismType, references);            
            var newObj = (IsmSubObject)InternalAddObject(ismType, id, true, true); 
            newObj.InitializeReferences(references);
            newObj.InitializePostCreate();
            return newObj;
        }

        /// <summary>
        /// This is the public path for top-level objects. Sub-object types and objects that flag a
        /// generated id are refused here. Post-create initialisation runs only after the object is
        /// registered.
        /// </summary>
        public IsmObject AddObject(Bentley.Structural.Ism.Api_5_0.IsmObjectType ismType, string id)
        {
            var newObj = InternalAddObject(ismType, id, false, false);
            newObj.InitializePostCreate();
            return newObj;
        }

        /// <summary>
        /// Each object is removed through RemoveObject, so each one gets its own removal hooks and
        /// change record.
        /// </summary>
        public void RemoveAllObjectsOfType(IsmObjectType ismType)
        {
            var objectsToRemove = GetObjects(ismType);
            foreach (var objectToRemove in objectsToRemove)
            {
                RemoveObject(objectToRemove);
            }
        }

        public void RemoveObject(IsmObject ismObject)
        {
            InternalRemoveObject(ismObject);
        }

        /// <summary>
        /// The order of steps matters. AboutToBeRemovedFromModel runs while the object is still
        /// findable in the model. The change record is then written and the object is taken out of
        /// both collections. RemovedFromModel runs last, after the model no longer holds it.
        /// </summary>
        private void InternalRemoveObject(IsmObject ismObject)
        {
            CheckMutable();

            IsmObject ismObjectWithHiddenMethods = ismObject;
            ismObjectWithHiddenMethods.AboutToBeRemovedFromModel();

            if (m_changes != null)
            {
                var change = IsmModelChange.NewRemovedObject(ismObject, IsmModelChange.NextChangeIndex);
                m_changes.Add(change);
            }

            m_ismObjects.Remove(ismObject);
            // The dictionary is keyed by the object's current Id. ChangeObjectIds re-keys it, and
            // that keeps this lookup valid after a rename.
            m_idObjectDictionary.Remove(ismObject.Id);

            ismObjectWithHiddenMethods.RemovedFromModel();
        }

        /// <summary>
        /// Id, ShortId and SyncId are all rewritten. ShortId comes from the new id, and SyncId
        /// comes from the class name plus the new id. The dictionary entry is moved from oldId to
        /// newId. oldId is taken from the caller, not read from the object. Only the Id change is
        /// recorded in m_changes. IdChanged runs last, after the dictionary already holds the new
        /// key.
        /// </summary>
        public void ChangeObjectIds(IsmObject ismObject, string oldId, string newId)
        {
            ismObject.ForceSetProperty("Id", newId);
            var shortId = IsmObject.GenerateShortId(newId);
            ismObject.ForceSetProperty("ShortId", shortId);
            var syncId = IsmObject.GenerateSyncId( ismObject.EcInstance.ClassDefinition.Name, newId);
            ismObject.ForceSetProperty("SyncId", syncId);
            // Dictionary.Add throws ArgumentException when newId is already a key.
            m_idObjectDictionary.Remove(oldId);    
            m_idObjectDictionary.Add(newId, ismObject);

            if (m_changes != null)
            {
                var change = IsmModelChange.NewChangedProperty(ismObject, "Id", oldId, newId, IsmModelChange.NextChangeIndex);
                m_changes.Add(change);
            }
            ismObject.IdChanged();
        }

        /// <summary>
        /// Returns null when the id is unknown. Dictionary.TryGetValue throws ArgumentNullException
        /// for a null id. The typed Find wrappers cast this result. A null casts to null. An id
        /// that belongs to an object of another type throws InvalidCastException in the wrapper.
        /// </summary>
        public IsmObject FindObject(string id)
        {
            IsmObject value = null;
            if (m_idObjectDictionary.TryGetValue(id, out value))
            {
                return value;
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Each node removes itself through its own RemoveFromModel, not through RemoveObject here.
        /// </summary>
        public void RemoveNodes()
        {
            foreach (var node in GetNodes())
            {
                node.RemoveFromModel();
            }
        }

        /// <summary>
        /// Runs three steps in order. First the current nodes are marked as preserved. Then bad
        /// nodes are removed, and finally the missing ones are added. The finally block clears the
        /// preservation even if one of the steps throws. The result is the list that
        /// AddMissingNodes returns.
        /// </summary>
        public List<IsmNode> FixNodes(double connectivityTolerance,
            double nodeMergingTolerance,
            double nodeMemberSeparationFactor,
            bool ignoreCurveMemberSections,
            bool ignoreSurfaceMemberSections)
        {
            try
            {
                IsmAnalysisModelGenerator.PreserveModelNodes(this);
                RemoveBadNodes(connectivityTolerance, nodeMemberSeparationFactor, ignoreCurveMemberSections, ignoreSurfaceMemberSections);
                return AddMissingNodes(connectivityTolerance, nodeMergingTolerance, ignoreCurveMemberSections, ignoreSurfaceMemberSections);
            }
            finally
            {
                IsmAnalysisModelGenerator.ClearPreserveModelNodes();
            }
        }

        /// <summary>
        /// Delegates to IsmAnalysisModelGenerator with this model. The two tolerances are passed
        /// through unchanged.
        /// </summary>
        public List<IsmNode> AddMissingNodes(double connectivityTolerance,
            double nodeMergingTolerance,
            bool ignoreCurveMemberSections,
            bool ignoreSurfaceMemberSections)
        {
            return IsmAnalysisModelGenerator.AddMissingNodes(this, connectivityTolerance, nodeMergingTolerance, ignoreCurveMemberSections, ignoreSurfaceMemberSections);
        }

        public List<IsmNode> AddNodesForConnectivityOnly(double connectivityTolerance, bool ignoreCurveMemberSections, bool ignoreSurfaceMemberSections)
        {
            return IsmAnalysisModelGenerator.AddNodesForConnectivityOnly(this, connectivityTolerance, ignoreCurveMemberSections, ignoreSurfaceMemberSections);
        }

        public void RemoveBadNodes(double connectivityTolerance, double nodeMemberSeparationFactor, bool ignoreCurveMemberSections, bool ignoreSurfaceMemberSections)
        {
            IsmAnalysisModelGenerator.RemoveBadNodes(this, connectivityTolerance, nodeMemberSeparationFactor, ignoreCurveMemberSections, ignoreSurfaceMemberSections);
        }

        /// <summary>
        /// Nodes are first moved into common planes and then merged. Merging therefore compares the
        /// positions after the move, using the same moveable list.
        /// </summary>
        public void MoveNodesIntoSimplifiedPlanes(List<IsmNode> moveableNodes, double planeTolerance, double nodeMergingTolerance)
        {
            IsmAnalysisModelSimplifier.MoveNodesIntoCommonPlanes(this, moveableNodes, planeTolerance);
            IsmAnalysisModelSimplifier.MergeNearbyNodes(this, moveableNodes, nodeMergingTolerance);
        }

        public void AlignNodes(List<IsmNode> moveableNodes, bool considerCurveMembers, bool considerSurfaceMembers)
        {
            IsmAnalysisModelSimplifier.AlignNodes(this, moveableNodes, considerCurveMembers, considerSurfaceMembers);
        }

        public void MergeNearbyNodes(List<IsmNode> mergeableNodes, double tolerance)
        {
            IsmAnalysisModelSimplifier.MergeNearbyNodes(this, mergeableNodes, tolerance);
        }

        /// <summary>
        /// Returns true if at least one object removed itself. RemoveUnusedBuiltUpSections uses
        /// this as its loop condition. The foreach casts each element to IsmObject, so a
        /// non-IsmObject element throws InvalidCastException.
        /// </summary>
        private Boolean RemoveUnusedObjects(IEnumerable enumerable)
        {
            Boolean didRemove = false;
            foreach (IsmObject obj in enumerable)
            {
                if (obj.RemoveFromModelIfNotUsed())
                {
                    didRemove = true;
                }
            }

            return didRemove;
        }

        public void RemoveUnusedAluminums()
        {
            RemoveUnusedObjects(GetAluminums());
        }

        public void RemoveUnusedConcretes()
        {
            RemoveUnusedObjects(GetConcretes());
        }

        public void RemoveUnusedMasonries()
        {
            RemoveUnusedObjects(GetMasonries());
        }

        public void RemoveUnusedSteels()
        {
            RemoveUnusedObjects(GetSteels());
        }

        public void RemoveUnusedTimbers()
        {
            RemoveUnusedObjects(GetTimbers());
        }

        public void RemoveUnusedOtherMaterials()
        {
            RemoveUnusedObjects(GetOtherMaterials());
        }

        /// <summary>
        /// Each material kind is swept once, one kind after another. An object that is still
        /// referenced stays.
        /// </summary>
        public void RemoveUnusedMaterials()
        {
            RemoveUnusedConcretes();
            RemoveUnusedSteels();
            RemoveUnusedTimbers();
            RemoveUnusedMasonries();
            RemoveUnusedAluminums();
            RemoveUnusedOtherMaterials();
        }

        public void RemoveUnusedNodes()
        {
            RemoveUnusedObjects(GetNodes());
        }

        public void RemoveUnusedStories()
        {
            RemoveUnusedObjects(GetStories());
        }

        public void RemoveUnusedLoadCases()
        {
            RemoveUnusedObjects(GetLoadCases());
        }

        public void RemoveUnusedTableSections()
        {
            RemoveUnusedObjects(GetTableSections());
        }

        public void RemoveUnusedParametricSections()
        {
            RemoveUnusedObjects(GetParametricSections());
        }
        
        public void RemoveUnusedCustomSections()
        {
            RemoveUnusedObjects(GetCustomSections());
        }

        public void RemoveUnusedVaryingSections()
        {
            RemoveUnusedObjects(GetVaryingSections());
        }

        public void RemoveUnusedBuiltUpSections()
        {
            // NOTE: we have to remove iteratively in case one built-up section references another.
            // Against logic we don't enforce any referential integrity, so it is easy to make a
            // built-up section use another built-up section as a component instead of using a table,
            // varying, or parameteric section. 
            Boolean keepRemoving = true;
            // The loop repeats until a pass removes nothing. Example: built-up A is unused and
            // uses built-up B as a component, and B is visited first. In pass 1, B is still used
            // and A is removed. In pass 2, B is removed. Pass 3 removes nothing and returns false.
            while (keepRemoving)
            {
                keepRemoving = RemoveUnusedObjects(GetBuiltUpSections());
            }
        }

        /// <summary>
        /// Built-up sections are swept before custom, parametric and table sections. A section of
        /// those kinds that only an unused built-up section used is then already unused when its
        /// own sweep runs.
        /// </summary>
        public void RemoveUnusedSections()
        {
            RemoveUnusedVaryingSections();
            RemoveUnusedBuiltUpSections();
            RemoveUnusedCustomSections();
            RemoveUnusedParametricSections();
            RemoveUnusedTableSections();
        }

        public void RemoveUnusedRebarMaterials()
        {
            RemoveUnusedObjects(GetRebarMaterials());
        }

        public void RemoveUnusedCustomSteelDecks()
        {
            RemoveUnusedObjects(GetCustomSteelDecks());
        }

        public void RemoveUnusedTableSteelDecks()
        {
            RemoveUnusedObjects(GetTableSteelDecks());
        }

        /// <summary>
        /// Custom and table decks go through their own helpers. Sine-wave and standard decks are
        /// swept directly.
        /// </summary>
        public void RemoveUnusedSteelDecks()
        {
            RemoveUnusedCustomSteelDecks();
            RemoveUnusedTableSteelDecks();
            RemoveUnusedObjects(GetSineWaveSteelDecks());
            RemoveUnusedObjects(GetStandardSteelDecks());
        }

        public void RemoveUnusedCompositeDecks()
        {
            RemoveUnusedObjects(GetCompositeDecks());
        }

        public void RemoveUnusedTableSteelJoists()
        {
            RemoveUnusedObjects(GetTableSteelJoists());
        }

        /// <summary>
        /// Table joists go through their helper. Parallel-chord joists and joist girders are swept
        /// directly, each once.
        /// </summary>
        public void RemoveUnusedSteelJoists()
        {
            RemoveUnusedTableSteelJoists();
            RemoveUnusedObjects(GetParallelChordSteelJoists());
            RemoveUnusedObjects(GetSjiParallelChordJoistGirders());
        }

        /// <summary>
        /// Each typed Add/Find/Get trio follows the same pattern. Add goes through AddObject, Find
        /// casts FindObject's result, and Get asks GetObjects for that object type.
        /// </summary>
        public IsmCompositeDeck AddCompositeDeck(string id)
        {
            return (IsmCompositeDeck)AddObject(IsmObjectType.CompositeDeck, id);
        }

        public IsmCompositeDeck FindCompositeDeck(string id)
        {
            return (IsmCompositeDeck)FindObject(id);
        }

        public List<IsmCompositeDeck> GetCompositeDecks()
        {
            return GetObjects<IsmCompositeDeck>(IsmObjectType.CompositeDeck);
        }
        public IsmAluminum AddAluminum(string id)
        {
            return (IsmAluminum)AddObject(IsmObjectType.Aluminum, id);
        }

        public IsmAluminum FindAluminum(string id)
        {
            return (IsmAluminum)FindObject(id);
        }

        public List<IsmAluminum> GetAluminums()
        {
            return GetObjects<IsmAluminum>(IsmObjectType.Aluminum);
        }
        public IsmConcrete AddConcrete(string id)
        {
            return (IsmConcrete)AddObject(IsmObjectType.Concrete, id);
        }

        public IsmConcrete FindConcrete(string id)
        {
            return (IsmConcrete)FindObject(id);
        }

        public List<IsmConcrete> GetConcretes()
        {
            return GetObjects<IsmConcrete>(IsmObjectType.Concrete);
        }
        public IsmMasonry AddMasonry(string id)
        {
            return (IsmMasonry)AddObject(IsmObjectType.Masonry, id);
        }

        public IsmMasonry FindMasonry(string id)
        {
            return (IsmMasonry)FindObject(id);
        }

        public List<IsmMasonry> GetMasonries()
        {
            return GetObjects<IsmMasonry>(IsmObjectType.Masonry);
        }
        public IsmOtherMaterial AddOtherMaterial(string id)
        {
            return (IsmOtherMaterial)AddObject(IsmObjectType.OtherMaterial, id);
        }

        public IsmOtherMaterial FindOtherMaterial(string id)
        {
            return (IsmOtherMaterial)FindObject(id);
        }

        public List<IsmOtherMaterial> GetOtherMaterials()
        {
            return GetObjects<IsmOtherMaterial>(IsmObjectType.OtherMaterial);
        }
        public IsmSteel AddSteel(string id)
        {
            return (IsmSteel)AddObject(IsmObjectType.Steel, id);
        }

        public IsmSteel FindSteel(string id)
        {
            return (IsmSteel)FindObject(id);
        }

        public List<IsmSteel> GetSteels()
        {
            return GetObjects<IsmSteel>(IsmObjectType.Steel);
        }
        public IsmTimber AddTimber(string id)
        {
            return (IsmTimber)AddObject(IsmObjectType.Timber, id);
        }

        public IsmTimber FindTimber(string id)
        {
            return (IsmTimber)FindObject(id);
        }

        public List<IsmTimber> GetTimbers()
        {
            return GetObjects<IsmTimber>(IsmObjectType.Timber);
        }
        public IsmStory AddStory(string id)
        {
            return (IsmStory)AddObject(IsmObjectType.Story, id);
        }

        public IsmStory FindStory(string id)
        {
            return (IsmStory)FindObject(id);
        }

        public List<IsmStory> GetStories()
        {
            return GetObjects<IsmStory>(IsmObjectType.Story);
        }
        public IsmCurveMember AddCurveMember(string id)
        {
            return (IsmCurveMember)AddObject(IsmObjectType.CurveMember, id);
        }

        public IsmCurveMember FindCurveMember(string id)
        {
            return (IsmCurveMember)FindObject(id);
        }

        public List<IsmCurveMember> GetCurveMembers()
        {
            return GetObjects<IsmCurveMember>(IsmObjectType.CurveMember);
        }
        public IsmSurfaceMember AddSurfaceMember(string id)
        {
            return (IsmSurfaceMember)AddObject(IsmObjectType.SurfaceMember, id);
        }

        public IsmSurfaceMember FindSurfaceMember(string id)
        {
            return (IsmSurfaceMember)FindObject(id);
        }

        public List<IsmSurfaceMember> GetSurfaceMembers()
        {
            return GetObjects<IsmSurfaceMember>(IsmObjectType.SurfaceMember);
        }
        /// <summary>
        /// Openings can be found and listed through these two members, in the same way as the other
        /// typed lookups.
        /// </summary>
        public IsmSurfaceMemberOpening FindSurfaceMemberOpening(string id)
        {
            return (IsmSurfaceMemberOpening)FindObject(id);
        }

        public List<IsmSurfaceMemberOpening> GetSurfaceMemberOpenings()
        {
            return GetObjects<IsmSurfaceMemberOpening>(IsmObjectType.SurfaceMemberOpening);
        }
        public IsmSurfaceMemberModifier FindSurfaceMemberModifier(string id)
        {
            return (IsmSurfaceMemberModifier)FindObject(id);
        }

        public List<IsmSurfaceMemberModifier> GetSurfaceMemberModifiers()
        {
            return GetObjects<IsmSurfaceMemberModifier>(IsmObjectType.SurfaceMemberModifier);
        }
        public IsmCustomSection AddCustomSection(string id)
        {
            return (IsmCustomSection)AddObject(IsmObjectType.CustomSection, id);
        }

        public List<string> AvailableTableSectionStandardsOrganizations()
        {
            return IsmSpcSections.AvailableSectionOrganizations();
        }

        /// <summary>
        /// EnsureSectionRevisionAndManufacturerSet may replace revision and manufacturer before the
        /// lookup. Only this method's copies change, because the parameters are not ref.
        /// </summary>
        public List<string> AvailableTableSections(string standardsOrganization, string revision, string manufacturer)
        {
            IsmSpcSections.EnsureSectionRevisionAndManufacturerSet(ref revision, ref manufacturer);
            return IsmSpcSections.AvailableTableSections(standardsOrganization, revision, manufacturer);
        }

        /// <summary>
        /// The name returned comes from the catalogue mapping and can differ from the sectionName
        /// passed in. The result is null when the catalogue has no match.
        /// </summary>
        public String GetStandardTableSectionName(string standardsOrganization, string revision, string manufacturer, string sectionName)
        {
            IsmSpcSections.EnsureSectionRevisionAndManufacturerSet(ref revision, ref manufacturer);
            var mapping = IsmSpcSections.MapTableSection(standardsOrganization, revision, manufacturer, sectionName);
            if (mapping == null)
            {
                return null;
            }
            else
            {
                return mapping.SectionName;
            }
        }

        public Boolean IsTableSectionSupported(string standardsOrganization, string revision, string manufacturer, string sectionName)
        {
            IsmSpcSections.EnsureSectionRevisionAndManufacturerSet(ref revision, ref manufacturer);
            var mapping = IsmSpcSections.MapTableSection(standardsOrganization, revision, manufacturer, sectionName);
            return mapping != null;  
        }

        /// <summary>
        /// Passing null for revision and manufacturer leaves both to
        /// EnsureSectionRevisionAndManufacturerSet in the four-argument overload.
        /// </summary>
        public Boolean IsTableSectionSupported(string standardsOrganization, string sectionName)
        {
            return IsTableSectionSupported(standardsOrganization, null, null, sectionName);
        }


        /// <summary>
        /// The id is built from the mapping's canonical names, not from the caller's spelling. Two
        /// requests that map to the same catalogue section therefore return one shared object. A
        /// new section is added with sub-object and generated-id allowed. It takes its data from
        /// the mapping before post-create initialisation.
        /// </summary>
        private IsmTableSection AddTableSection(IsmTableSectionMapping mapping)
        {
            var id = IsmIdGenerator.CalculateTableSectionId(mapping.StandardsOrganization, mapping.Revision, mapping.Manufacturer, mapping.SectionName);
            // The cast throws InvalidCastException if the computed id is already held by an object
            // that is not a table section.
            var section1 = (IsmTableSection)FindObject(id);
            if (section1 != null)
            {
                return section1;
            }
            var section = (IsmTableSection)InternalAddObject(IsmObjectType.TableSection, id, true, true);
            section.Initialize(mapping);
            section.InitializePostCreate();
            return section;
        }

        /// <summary>
        /// An unsupported combination is reported with all four values, and revision and
        /// manufacturer appear as they are after normalisation. A supported one goes to the private
        /// overload, which reuses an existing section.
        /// </summary>
        public IsmTableSection AddTableSection(String standardsOrganization, String revision, string manufacturer, String sectionName)
        {
            IsmSpcSections.EnsureSectionRevisionAndManufacturerSet(ref revision, ref manufacturer);
            var mapping = IsmSpcSections.MapTableSection(standardsOrganization, revision, manufacturer, sectionName);
            if (mapping == null)
            {
                String error = String.Format("The specified standardsOrganization \"{0}\", revision \"{1}\", manufacturer \"{2}\" and sectionName \"{3}\" do not specify a supported section.", standardsOrganization, revision, manufacturer, sectionName);
                IsmExceptionHelper.Throw(error);
            }
            return AddTableSection(mapping);
        }

        public IsmTableSection AddTableSection(string standardsOrganization, String sectionName)
        {
            return AddTableSection(standardsOrganization, null, null, sectionName);
        }

        /// <summary>
        /// A section found by FindShadowTableSection is wrapped in a mapping. AddShadowTableSection
        /// can then share the same add path as catalogue sections.
        /// </summary>
        private IsmTableSectionMapping MapShadowTableSection(String sectionName)
        {
            var section = FindShadowTableSection(sectionName);
            if (section == null)
            {
                return null;
            }
            return new IsmTableSectionMapping(section);
        }

        public Boolean IsShadowTableSectionSupported(String sectionName)
        {
            var mapping = MapShadowTableSection(sectionName);
            if (mapping == null)
            {
                return false;
            } 
            return true;
        }

        /// <summary>
        /// The shadow section becomes a table section through the same id-based add. Adding it
        /// again returns the object already in the model.
        /// </summary>
        public IsmTableSection AddShadowTableSection(string sectionName)
        {
            var mapping = MapShadowTableSection(sectionName);
            if (mapping == null)
            {
                String error = String.Format("The specified section name \"{0}\" does not exist in the shadow model.", sectionName);
                IsmExceptionHelper.Throw(error);
            }
            return AddTableSection(mapping);
        }

        /// <summary>
        /// The shape-kind limit is applied after AddObject has run post-create initialisation.
        /// </summary>
        public IsmParametricSection AddParametricSection(string id, IsmParametricShapeKind shapeKind)
        {
            IsmParametricSection section = (IsmParametricSection)AddObject(IsmObjectType.ParametricSection, id);
            section.SetShapeKindLimit(shapeKind);
            return section;
        }

        public IsmParametricSection FindParametricSection(string id)
        {
            return (IsmParametricSection)FindObject(id);
        }

        public List<IsmParametricSection> GetParametricSections()
        {
            return GetObjects<IsmParametricSection>(IsmObjectType.ParametricSection);
        }

        public IsmCustomSection FindCustomSection(string id)
        {
            return (IsmCustomSection)FindObject(id);
        }

        public List<IsmCustomSection> GetCustomSections()
        {
            return GetObjects<IsmCustomSection>(IsmObjectType.CustomSection);
        }

        public IsmTableSection FindTableSection(string id)
        {
            return (IsmTableSection)FindObject(id);
        }

        public IsmTableSection FindTableSection(string standardsOrganization, string revision, string manufacturer, string sectionName)
        {
            IsmSpcSections.EnsureSectionRevisionAndManufacturerSet(ref revision, ref manufacturer);
            // When the catalogue knows the section, the id is built from its canonical names, as in
            // AddTableSection. Otherwise the caller's names are used, with revision and
            // manufacturer normalised.
            var mapping = IsmSpcSections.MapTableSection(standardsOrganization, revision, manufacturer, sectionName);
            var id = mapping != null
                ? IsmIdGenerator.CalculateTableSectionId(mapping.StandardsOrganization, mapping.Revision, mapping.Manufacturer, mapping.SectionName)
                : IsmIdGenerator.CalculateTableSectionId(standardsOrganization, revision, manufacturer, sectionName);
            // Delegates to the id overload, so an id held by another object type fails the cast
            // there.
            return FindTableSection(id);
        }

        public List<IsmTableSection> GetTableSections()
        {
            return GetObjects<IsmTableSection>(IsmObjectType.TableSection);
        }

        public IsmBuiltUpSection AddBuiltUpSection(string id)
        {
            return (IsmBuiltUpSection)AddObject(IsmObjectType.BuiltUpSection, id);
        }

        public IsmBuiltUpSection FindBuiltUpSection(string id)
        {
            return (IsmBuiltUpSection)FindObject(id);
        }

        public List<IsmBuiltUpSection> GetBuiltUpSections()
        {
            return GetObjects<IsmBuiltUpSection>(IsmObjectType.BuiltUpSection);
        }

        public IsmBuiltUpSectionComponent FindBuiltUpSectionComponent(string id)
        {
            return (IsmBuiltUpSectionComponent)FindObject(id);
        }

        public List<IsmBuiltUpSectionComponent> GetBuiltUpSectionComponents()
        {
            return GetObjects<IsmBuiltUpSectionComponent>(IsmObjectType.BuiltUpSectionComponent);
        }

        public IsmVaryingSection AddVaryingSection(string id)
        {
            return (IsmVaryingSection)AddObject(IsmObjectType.VaryingSection, id);
        }

        public IsmVaryingSection FindVaryingSection(string id)
        {
            return (IsmVaryingSection)FindObject(id);
        }

        public List<IsmVaryingSection> GetVaryingSections()
        {
            return GetObjects<IsmVaryingSection>(IsmObjectType.VaryingSection);
        }

        public IsmVaryingSectionSegment FindVaryingSectionSegment(string id)
        {
            return (IsmVaryingSectionSegment)FindObject(id);
        }

        public List<IsmVaryingSectionSegment> GetVaryingSectionSegments()
        {
            return GetObjects<IsmVaryingSectionSegment>(IsmObjectType.VaryingSectionSegment);
        }

        /// <summary>
        /// Hands the model and all three tolerances to IsmSectionShadowMapper unchanged.
        /// </summary>
        private void MakeSectionsShadowModelCompatible(double distanceTolerance, double thicknessTolerance, double angleTolerance)
        {
            IsmSectionShadowMapper.MakeSectionsShadowModelCompatible(this, distanceTolerance, thicknessTolerance, angleTolerance);
        }

        public IsmLoadCase AddLoadCase(string id)
        {
            return (IsmLoadCase)AddObject(IsmObjectType.LoadCase, id);
        }

        public IsmLoadCase FindLoadCase(string id)
        {
            return (IsmLoadCase)FindObject(id);
        }

        public List<IsmLoadCase> GetLoadCases()
        {
            return GetObjects<IsmLoadCase>(IsmObjectType.LoadCase);
        }
        public IsmShearStudZone FindShearStudZone(string id)
        {
            return (IsmShearStudZone)FindObject(id);
        }

        public List<IsmShearStudZone> GetShearStudZones()
        {
            return GetObjects<IsmShearStudZone>(IsmObjectType.ShearStudZone);
        }
        public IsmSineWaveSteelDeck AddSineWaveSteelDeck(string id)
        {
            return (IsmSineWaveSteelDeck)AddObject(IsmObjectType.SineWaveSteelDeck, id);
        }

        public IsmSineWaveSteelDeck FindSineWaveSteelDeck(string id)
        {
            return (IsmSineWaveSteelDeck)FindObject(id);
        }

        public List<IsmSineWaveSteelDeck> GetSineWaveSteelDecks()
        {
            return GetObjects<IsmSineWaveSteelDeck>(IsmObjectType.SineWaveSteelDeck);
        }
        public IsmStandardSteelDeck AddStandardSteelDeck(string id)
        {
            return (IsmStandardSteelDeck)AddObject(IsmObjectType.StandardSteelDeck, id);
        }

        public IsmStandardSteelDeck FindStandardSteelDeck(string id)
        {
            return (IsmStandardSteelDeck)FindObject(id);
        }

        public List<IsmStandardSteelDeck> GetStandardSteelDecks()
        {
            return GetObjects<IsmStandardSteelDeck>(IsmObjectType.StandardSteelDeck);
        }
        public IsmCustomSteelDeck AddCustomSteelDeck(string id)
        {
            return (IsmCustomSteelDeck)AddObject(IsmObjectType.CustomSteelDeck, id);
        }

        public IsmCustomSteelDeck FindCustomSteelDeck(string id)
        {
            return (IsmCustomSteelDeck)FindObject(id);
        }

        public List<IsmCustomSteelDeck> GetCustomSteelDecks()
        {
            return GetObjects<IsmCustomSteelDeck>(IsmObjectType.CustomSteelDeck);
        }

        /// <summary>
        /// The four deck-catalogue queries narrow in order: organisation, then revision, then
        /// profile, then thickness. Each query takes the choices made in the earlier ones.
        /// </summary>
        public List<String> AvailableTableSteelDeckOrganizations()
        {
            return IsmSpcDecks.AvailableDeckOrganizations();
        }

        public List<String> AvailableTableSteelDeckRevisions(string organization)
        {
            return IsmSpcDecks.AvailableDeckRevisions(organization);
        }

        public List<String> AvailableTableSteelDeckProfiles(string organization, string revision)
        {
            return IsmSpcDecks.AvailableDeckProfiles(organization, revision);
        }

        public List<Double> AvailableTableSteelDeckThicknesses(string organization, string revision, string profile)
        {
            return IsmSpcDecks.AvailableDeckThicknesses(organization, revision, profile);
        }

        /// <summary>
        /// When the catalogue has a match, all four ref arguments are overwritten with the
        /// mapping's values, with ApiThickness used for the thickness. The caller thus ends up
        /// holding the catalogue's own spelling and thickness. With no match, the arguments are
        /// left as they were and the method returns false.
        /// </summary>
        public Boolean IsTableSteelDeckSupported(ref string organization, ref string revision, ref string profile, ref Double thickness)
        {
            var mapping = IsmSpcDecks.MapTableDeck(organization, revision, profile, thickness);
            if (mapping == null)
            {
                return false;
            }
            else
            {
                organization = mapping.Organization;
                revision = mapping.Revision;
                profile = mapping.ProfileName;
                thickness = mapping.ApiThickness;
                return true;
            }
        }

        /// <summary>
        /// A local null revision is passed in. Whatever revision the mapping resolves to is written
        /// into that local and then discarded.
        /// </summary>
        public Boolean IsTableSteelDeckSupported(ref string organization, ref string profile, ref Double thickness)
        {
            String revisionIgnoreMe = null;
            return IsTableSteelDeckSupported(ref organization, ref revisionIgnoreMe, ref profile, ref thickness);
        }

        /// <summary>
        /// Returns true when MapShadowTableSteelDeck finds a mapping for the profile and thickness.
        /// Nothing the caller passed in is changed.
        /// </summary>
        public Boolean IsShadowTableSteelDeckSupported(String profile, Double thickness)
        {
            var mapping = MapShadowTableSteelDeck(profile, thickness);
            return mapping != null;
        }

    }
}
