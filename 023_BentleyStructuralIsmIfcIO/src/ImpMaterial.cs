/*
 * Turns an IFC material, material list or material layer set usage into one combined name and
 * property list, then creates a single matching ISM material on demand. The caller runs one From
 * method to fill Name and IfcMaterialProperties. Each list or layer entry is read through a child
 * ImpMaterial, whose name and properties are merged into this one. MaterialType must be set before
 * the first GetIsmMaterial call. That call builds the ISM material once, caches it and gives it a
 * name not yet used within its material kind.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.ApiImp;

namespace Bentley.Structural.Ism.IfcIO
    {
    class ImpMaterial
        {
        /// <summary>
        /// Selects which ISM material kind GetIsmMaterial creates; it defaults to Other and is only
        /// read on the first GetIsmMaterial call.
        /// </summary>
        public IsmMaterialType MaterialType { get; set; }
        private ImportSession Session;
        /// <summary>
        /// Starts as the instance passed to the constructor, but FromIfcMaterialLayerSetUsage
        /// replaces it with the referenced layer set.
        /// </summary>
        private IECInstance IfcMaterial;
        /// <summary>
        /// Starts empty so the delimiter is only inserted between appended list or layer names,
        /// never before the first.
        /// </summary>
        public string Name = "";
        private IsmMaterialImp IsmMaterial;
        /// <summary>
        /// Guards the creation in GetIsmMaterial so the model gets at most one material per
        /// ImpMaterial.
        /// </summary>
        private bool WasCreated = false;
        /// <summary>
        /// Stays null until a From method finds properties; when several materials are merged, a
        /// null entry separates one material's group from the next.
        /// </summary>
        public List<IECInstance> IfcMaterialProperties;

        public ImpMaterial(ImportSession session, IECInstance ifcMaterial)
            {
            this.Session = session;
            this.IfcMaterial = ifcMaterial;
            this.MaterialType = IsmMaterialType.Other;
            }
        public IsmMaterialImp GetIsmMaterial()
            {
            // The first call creates and caches the material; later calls return the cached one
            // even if Name or MaterialType have changed since.
            if (!this.WasCreated)
                {
                CreateIsmMaterial(this, this.Session.IsmModel);
                this.WasCreated = true;
                }
            return this.IsmMaterial;
            }
        public void FromIfcMaterial()
            {
            this.Name = IfcSchema.GetString(IfcMaterial["Name"], "");
            this.IfcMaterialProperties = Session.IfcModel.RefMembers.GetArray(IfcMaterial, "IfcMaterialProperties_Material", false);
            }
        public void FromIfcMaterialList()
            {
            var materials = Session.IfcModel.RefMembers.GetArray(IfcMaterial, "IfcMaterialList_Materials", true);
            // An empty list is logged as a missing required property and leaves Name and the
            // properties unchanged.
            if (materials.Count() == 0)
                {
                Session.AddLogMessage(IfcMaterial, Resources.Log_MissReqProp, "IfcMaterialList.Materials");
                return;
                }
            foreach (IECInstance ifcMaterial in materials)
                {
                // List entries carry no thickness, and every entry's name is appended.
                AddMaterial(ifcMaterial, null, true);
                }
            }
        public void FromIfcMaterialLayerSetUsage()
            {
            IECInstance set = Session.IfcModel.RefMembers.GetSingle(IfcMaterial, "IfcMaterialLayerSetUsage_ForLayerSet", true);
            if (set == null)
                {
                Session.AddLogMessage(this.IfcMaterial, Resources.Log_MissReqProp, "IfcMaterialLayerSetUsage.ForLayerSet");
                return;
                }
            // Only an IfcMaterialLayerSet target is handled; any other class is logged as not
            // implemented and nothing is read.
            if (!IfcSchema.isa(set, "IfcMaterialLayerSet", true))
                {
                Session.AddLogMessage(this.IfcMaterial, Resources.Log_NotImpl, "IfcMaterialLayerSetUsage.ForLayerSet: " + set.ClassDefinition.Name);
                return;
                }
            // Replaces the wrapped instance so FromMaterialLayerSet reads the set's own attributes
            // and layers.
            this.IfcMaterial = set;
            FromMaterialLayerSet();
            }
        public void FromMaterialLayerSet()
            {
            var setName = IfcSchema.GetString(IfcMaterial["LayerSetName"], null);
            // A set name, when present, becomes the whole name and the layer names are not
            // appended.
            if (setName != null)
                this.Name = setName;
            var layers = Session.IfcModel.RefMembers.GetArray(IfcMaterial, "IfcMaterialLayerSet_MaterialLayers", true);
            // Missing layers are logged but do not stop the method; the loop below then does
            // nothing.
            if (!layers.Any())
                {
                Session.AddLogMessage(IfcMaterial, Resources.Log_MissReqProp, "IfcMaterialLayerSet.MaterialLayers");
                }
            foreach (IECInstance layer in layers)
                {
                AddMaterialLayer(layer, setName == null);
                }
            }
        private void AddMaterialLayer(IECInstance layer, bool needName)
            {
            // The thickness is read through the session's unit conversion and only appears in the
            // name when it is not null.
            double? thickness = this.Session.Units.Length(layer["LayerThickness"], 0);
            IECInstance material = Session.IfcModel.RefMembers.GetSingle(layer, "IfcMaterialLayer_Material", true);
            // Layers with no material are skipped without a log message.
            if (material != null)
                AddMaterial(material, thickness, needName);
            }
        private void AddMaterial(IECInstance material, double? thickness, bool needName)
            {
            // Reads the child through its own FromIfcMaterial so its Name and property list are
            // available to merge here.
            var impMaterial = new ImpMaterial(Session, material);
            impMaterial.FromIfcMaterial();
            if (needName)
                {
                // For two layers A and B with thicknesses, Name becomes A, A's thickness text, the
                // delimiter, then B and B's thickness text, using the formats in Resources.
                if (!string.IsNullOrEmpty(this.Name))
                    this.Name += Resources.MaterialLayerDelimiter;
                this.Name += impMaterial.Name;
                if (thickness != null)
                    this.Name += string.Format(Resources.MaterialLayerThickness, thickness.Value);
                }
            if (impMaterial.IfcMaterialProperties != null)
                {
                // The first child's list is adopted by reference, not copied, so later merges add
                // to that same list object.
                if (this.IfcMaterialProperties == null)
                    this.IfcMaterialProperties = impMaterial.IfcMaterialProperties;
                else
                    {
                    // The null entry marks where one material's properties end and the next one's
                    // begin.
                    this.IfcMaterialProperties.Add(null);
                    this.IfcMaterialProperties.AddRange(impMaterial.IfcMaterialProperties);
                    }
                }
            }
        private static void CreateIsmMaterial(ImpMaterial material, IsmModel ismModel)
            {
            var t = material.MaterialType;
            // Other, and any value without its own case, produces an other-material entry.
            switch (t)
                {
                case IsmMaterialType.Concrete:
                    material.IsmMaterial = CreateConcrete(material.Name, ismModel);
                    break;
                case IsmMaterialType.Steel:
                    material.IsmMaterial = CreateSteel(material.Name, ismModel);
                    break;
                case IsmMaterialType.Aluminum:
                    material.IsmMaterial = CreateAluminum(material.Name, ismModel);
                    break;
                case IsmMaterialType.Timber:
                    material.IsmMaterial = CreateTimber(material.Name, ismModel);
                    break;
                case IsmMaterialType.Masonry:
                    material.IsmMaterial = CreateMasonry(material.Name, ismModel);
                    break;
                case IsmMaterialType.Other:
                    material.IsmMaterial = CreateOtherMaterial(material.Name, ismModel);
                    break;
                default:
                    material.IsmMaterial = CreateOtherMaterial(material.Name, ismModel);
                    break;
                }
            // Sets the unsuffixed material.Name on the created material, after the Add call
            // received the possibly suffixed name.
            material.IsmMaterial.Name = material.Name;
            }
        #region CreateIsmMaterial
        private static IsmMaterialImp CreateAluminum(string materialName, IsmModel ismModel)
            {
            var name = materialName;
            var cnt = 1;
            // Appends a counter until the name is free: if Alu and Alu(2) already exist, the
            // result is Alu(3). The other Create methods repeat this search for their own kind.
            while (ismModel.FindAluminum(name) != null)
                {
                ++cnt;
                name = string.Format("{0}({1})", materialName, cnt);
                }
            return ismModel.AddAluminum(name);
            }
        private static IsmMaterialImp CreateMasonry(string materialName, IsmModel ismModel)
            {
            var name = materialName;
            var cnt = 1;
            while (ismModel.FindMasonry(name) != null)
                {
                ++cnt;
                name = string.Format("{0}({1})", materialName, cnt);
                }
            return ismModel.AddMasonry(name);
            }
        private static IsmMaterialImp CreateTimber(string materialName, IsmModel ismModel)
            {
            var name = materialName;
            var cnt = 1;
            while (ismModel.FindTimber(name) != null)
                {
                ++cnt;
                name = string.Format("{0}({1})", materialName, cnt);
                }
            return ismModel.AddTimber(name);
            }
        private static IsmMaterialImp CreateOtherMaterial(string materialName, IsmModel ismModel)
            {
            var name = materialName;
            var cnt = 1;
            while (ismModel.FindOtherMaterial(name) != null)
                {
                ++cnt;
                name = string.Format("{0}({1})", materialName, cnt);
                }
            return ismModel.AddOtherMaterial(name);
            }
        private static IsmMaterialImp CreateConcrete(string materialName, IsmModel ismModel)
            {
            var name = materialName;
            var cnt = 1;
            while (ismModel.FindConcrete(name) != null)
                {
                ++cnt;
                name = string.Format("{0}({1})", materialName, cnt);
                }
            return ismModel.AddConcrete(name);
            }
        private static IsmMaterialImp CreateSteel(string materialName, IsmModel ismModel)
            {
            var name = materialName;
            var cnt = 1;
            while (ismModel.FindSteel(name) != null)
                {
                ++cnt;
                name = string.Format("{0}({1})", materialName, cnt);
                }
            return ismModel.AddSteel(name);
            }
        #endregion
        }
    }
