/*
 * Drives the import of one IFC entity into ISM objects, plus the common finishing work applied to
 * whatever was created. Execute first calls the virtual CreateObjects, which subclasses override
 * or extend to fill CreatedObjects. By default it reads the entity's body representations and
 * passes each representation item, then each swept solid, to further overridable hooks. Only when
 * at least one object was created does Execute attach feature elements, material, names, optional
 * property sets, storey and assembly membership, all read from the same IfcEntity. GetID derives
 * identifiers from the entity's global ID and can enforce uniqueness across the session through
 * Session.CreatedObjectsID.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Bentley.Structural.Ism.ApiImp;
using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.IfcIO
    {               
    internal abstract class ImpAsIsmObject
        {
        #region data

        protected ImportSession Session;
        protected IECInstance IfcEntity;
        protected ImpProductRepresentation ProdRepr;
        protected int UseParam;
        /// <summary>
        /// Filled by CreateObjects and its overrides; every later step of Execute iterates this
        /// list, and ImportSolidFeatures relies on its order.
        /// </summary>
        protected List<IsmObject> CreatedObjects = new List<IsmObject>();
        /// <summary>
        /// Counts GetID calls on this object, so the first object gets the bare global ID and later
        /// ones a numbered suffix.
        /// </summary>
        public int IDcount;

        #endregion

        #region constructor

        public ImpAsIsmObject(ImportSession session, IECInstance ifcEntity, int use = 0)
            {
            Session = session;
            IfcEntity = ifcEntity;
            UseParam = use;
            }

        #endregion

        public void Execute()
            {
            CreateObjects();

            // With nothing created, the entity gets none of the relationships set below.
            if (CreatedObjects.Count > 0)
                {
                ImpFeatureElements impFeatElem = new ImpFeatureElements(Session, IfcEntity, CreatedObjects);
                impFeatElem.Import();

                SetMaterial();
                SetNames();
                if (Settings.Default.ImportPropertySets)
                    {
                    ImpPropertySets impPropSets = new ImpPropertySets(Session, IfcEntity);
                    impPropSets.Import(CreatedObjects);
                    }

                SetBuildingStorey();
                SetAggregate();
                }
            }

        #region CreateObjects

        protected virtual void CreateObjects()
            {
            ProdRepr = new ImpProductRepresentation(Session, IfcEntity);
            ProdRepr.Import();

            List<ImpRepresentation> bodies = ProdRepr.GetBody();
            // Parts are consulted only as a fallback when the entity itself has no body
            // representation and the setting allows it.
            if (bodies.Count == 0 && Settings.Default.ImportBuildingElementParts)
                GatherPartsBodies(bodies);

            if (bodies.Count == 0)
                Session.AddLogMessage(IfcEntity, Resources.Log_NoBodyRepr);

            // Each item is dispatched together with the product recorded on its representation.
            foreach (ImpRepresentation repr in bodies)
                {
                foreach (ImpRepresentationItem item in repr.GetItems())
                    CreateObjects(item, repr.Product);
                }
            }

        // gather bodies from BuildingElementParts 
        private void GatherPartsBodies(List<ImpRepresentation> bodies)
            {
            IEnumerable<IECInstance> parts = Session.IfcModel.GetAllRelated(IfcEntity,
                "IfcRelDecomposesProperties_RelatingObject", "IfcRelDecomposesProperties_RelatedObjects");

            foreach (IECInstance part in parts)
                {
                if (!IfcSchema.isa(part, "IfcProduct", true))
                    continue;

                // ProdRepr is overwritten for each part, so afterwards it holds the last part's
                // representation.
                ProdRepr = new ImpProductRepresentation(Session, part);
                ProdRepr.Import();
                List<ImpRepresentation> partBodies = ProdRepr.GetBody();
                bodies.AddRange(partBodies);
                }
            }

        protected virtual void CreateObjects(ImpRepresentationItem repItem, IECInstance product)
            {
            bool sold = false;

            List<ImpRepresentationItem.ISweptSolidModel> sweptSolids = new List<ImpRepresentationItem.ISweptSolidModel>();
            repItem.GetSweptSolidModels(sweptSolids);
            foreach (ImpRepresentationItem.ISweptSolidModel sweptSolid in sweptSolids)
                {
                // Remembers where this solid's objects begin, so ImportSolidFeatures touches only
                // the objects just created from it.
                int start = CreatedObjects.Count;

                CreateObjects(sweptSolid);
                ImportSolidFeatures(sweptSolid, start);
                sold = true;
                }

            // Logged once per item that held no swept solid; the message includes the item's
            // representation type.
            if (!sold)
                Session.AddLogMessage(IfcEntity, Resources.Log_UnsupportedSolidModel, repItem.Representation.Type);
            }

       /// <summary>
       /// Empty hook: without an override, swept solids create nothing.
       /// </summary>
       protected virtual void CreateObjects(ImpRepresentationItem.ISweptSolidModel sweptSolid)
            {
            }
        #endregion

        #region utils

        protected string GetID()
            {
            string id = IfcSchema.GetGlobalID(IfcEntity);
            // A null global ID is returned as is, with no uniqueness check.
            if (id != null)
                {
                do
                    {
                    IDcount++;
                    // For example, with global ID G the first call yields G and the second yields
                    // G:2, provided CheckID accepts them.
                    if (IDcount > 1)
                        id += string.Format(":{0}", IDcount);
                    }
                while (!CheckID(id));
                }

            return id;
            }

        private bool CheckID(string id)
            {
            // With checking off, every ID is accepted and nothing is recorded, so duplicates pass
            // through.
            if (!Settings.Default.CheckDuplicatedID)
                return true;

            if (Session.CreatedObjectsID.Contains(id))
                {
                Session.AddLogMessage(IfcEntity, Resources.Log_DuplID);
                return false;
                }

            // Recording the ID here makes it count against every later object in the session.
            Session.CreatedObjectsID.Add(id);
            return true;
            }

        private void SetNames()
            {
            int num = 1;
            // Every created object receives the same entity Name.
            foreach (IsmObject obj in CreatedObjects)
                SetName(obj, num++);
            }

        private void SetName(IsmObject ismObj, int num)
            {
            try
                {
                IECPropertyValue nameVal = IfcEntity.GetPropertyValue("Name");
                if (nameVal != null && !nameVal.IsNull)
                    {
                    ismObj.Name = nameVal.StringValue;
                    }
                }
            catch (Exception e)
                {
                // A failure to read the name is only traced; the object stays unnamed and the
                // import goes on.
                Trace.WriteLine(e);
                }
            }

        private void SetMaterial()
            {
            IsmMaterialImp mat = Session.Materials.GetIsmMaterial(IfcEntity);
            // Without a mapped material, neither material nor system kind is set.
            if (mat == null)
                return;

            // Only curve and surface members take a material; other created objects are left
            // untouched.
            foreach (IsmObject obj in CreatedObjects)
                {
                IsmCurveMember cm = obj as IsmCurveMember;
                if (cm != null)
                    {
                    cm.Material = (IsmCurveMemberMaterial)mat;
                    SetSystemKind(cm, mat);
                    }

                IsmSurfaceMember sm = obj as IsmSurfaceMember;
                if (sm != null)
                    {
                    sm.Material = (IsmSurfaceMemberMaterial)mat;
                    SetSystemKind(sm, mat);
                    }
                }
            }

        private void SetSystemKind(IsmObject ismObject, IsmMaterial material)
            {
            if (ismObject is IsmCurveMember)
                {
                var ismCurve = ismObject as IsmCurveMember;
                // Material types other than the three cases below leave SystemKind as it was.
                switch (material.IsmType)
                    {
                    case Api_5_0.IsmObjectType.Concrete:
                        ismCurve.SystemKind = Api_5_0.IsmCurveMemberSystemKind.ConcreteUnspecified;
                        break;

                    case Api_5_0.IsmObjectType.Steel:
                        ismCurve.SystemKind = Api_5_0.IsmCurveMemberSystemKind.SteelUnspecified;
                        break;

                    case Api_5_0.IsmObjectType.OtherMaterial:
                        ismCurve.SystemKind = Api_5_0.IsmCurveMemberSystemKind.Unspecified;
                        break;
                    }
                }
            else if (ismObject is IsmSurfaceMember)
                {
                var ismSurface = ismObject as IsmSurfaceMember;
                switch (material.IsmType)
                    {
                    case Api_5_0.IsmObjectType.Concrete:
                        ismSurface.SystemKind = Api_5_0.IsmSurfaceMemberSystemKind.ConcreteUnspecified;
                        break;

                    case Api_5_0.IsmObjectType.Steel:
                        ismSurface.SystemKind = Api_5_0.IsmSurfaceMemberSystemKind.SteelUnspecified;
                        break;

                    case Api_5_0.IsmObjectType.OtherMaterial:
                        // For other materials, surface members use Unset where curve members use
                        // Unspecified.
                        ismSurface.SystemKind = Api_5_0.IsmSurfaceMemberSystemKind.Unset;
                        break;
                    }
                }
            }

        private void SetBuildingStorey()
            {
            // Follows the containment relationship from the element to its spatial containers.
            IEnumerable<IECInstance> containers = Session.IfcModel.GetAllRelated(IfcEntity,
                    "IfcRelContainedInSpatialStructureProperties_RelatedElements",
                    "IfcRelContainedInSpatialStructureProperties_RelatingStructure");
            foreach (IECInstance ifcStory in containers)
                {
                // One container can map to several stories. Members end with the last story
                // assigned, while grids are added to every story.
                IEnumerable<IsmStory> stories = ImpAsStory.FromIfcStory(Session, ifcStory);
                foreach (IsmObject ismObj in CreatedObjects)
                    {
                    foreach (IsmStory story in stories)
                        {
                        IsmMember ismMember = ismObj as IsmMember;
                        if (ismMember != null)
                            {
                            ismMember.Story = story;
                            }

                        IsmGrid ismGrid = ismObj as IsmGrid;
                        if (ismGrid != null)
                            {
                            story.AddGrid(ismGrid);
                            }
                        }
                    }
                }
            }

        private void SetAggregate()
            {
            IEnumerable<IECInstance> parents = Session.IfcModel.GetAllRelated(IfcEntity,
                    "IfcRelDecomposesProperties_RelatedObjects", "IfcRelDecomposesProperties_RelatingObject");

            foreach (IECInstance inst in parents)
                {
                // Parents that are not element assemblies are ignored.
                if (IfcSchema.isa(inst, "IfcElementAssembly", true))
                    {
                    SetAssembly(inst);
                    }
                }
            }

        private void SetAssembly(IECInstance ifcAssembly)
            {
            // Every created object is assigned to each substructure produced for the assembly.
            IEnumerable<IsmSubStructure> sss = ImpAsSubstructure.FromIfcElementAssembly(Session, ifcAssembly);
            foreach (var ss in sss)
                {
                foreach (IsmObject member in CreatedObjects)
                    {
                    ss.AssignObject(member);
                    }
                }
            }

        protected void ImportSolidFeatures(ImpRepresentationItem.ISweptSolidModel solid, int startObj)
            {
            // Starting at startObj limits feature import to objects created from this solid, since
            // earlier entries came from other solids.
            for (int objIndex = startObj; objIndex < CreatedObjects.Count; objIndex++)
                {
                IsmSpanningMember member = CreatedObjects[objIndex] as IsmSpanningMember;
                if (member != null)
                    solid.ImportFeatures(member, null);
                }
            }

        #endregion
        }
    }
