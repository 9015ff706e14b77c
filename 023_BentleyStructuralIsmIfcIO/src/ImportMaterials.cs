// The materials of an import: collected in the prescan from the material associations, typed by the
// mapping templates (kept in a user file) or by the user in FormMaterials, and created in the model on
// first use. Written from its callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.ApiImp;

namespace Bentley.Structural.Ism.IfcIO
{
    internal class ImportMaterials
    {
        readonly ImportSession Session;
        readonly Dictionary<IECInstance, ImpMaterial> m_byIfcMaterial = new Dictionary<IECInstance, ImpMaterial>();
        readonly Dictionary<IECInstance, ImpMaterial> m_byElement = new Dictionary<IECInstance, ImpMaterial>();
        List<MaterialMappingTemplate> m_templates;

        static string TemplatesPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Bentley", "IsmIfcIO", "MaterialMappingTemplates.txt"); }
        }

        public ImportMaterials(ImportSession session)
        {
            Session = session;
        }

        /// <summary>Reads a material association of the prescan: its material is collected for each related object.</summary>
        public void TestAndImport(IECInstance entity)
        {
            if (!IfcSchema.isa(entity, "IfcRelAssociatesMaterialProperties", true))
                return;
            IECInstance ifcMaterial = Session.IfcModel.RefMembers.GetSingle(entity, "IfcRelAssociatesMaterialProperties_RelatingMaterial", true);
            if (ifcMaterial == null)
            {
                Session.AddLogMessage(entity, Resources.Log_MissReqProp, "IfcRelAssociatesMaterial.RelatingMaterial");
                return;
            }
            ImpMaterial material;
            if (!m_byIfcMaterial.TryGetValue(ifcMaterial, out material))
            {
                material = new ImpMaterial(Session, ifcMaterial);
                if (IfcSchema.isa(ifcMaterial, "IfcMaterialList", true))
                    material.FromIfcMaterialList();
                else if (IfcSchema.isa(ifcMaterial, "IfcMaterialLayerSetUsage", true))
                    material.FromIfcMaterialLayerSetUsage();
                else if (IfcSchema.isa(ifcMaterial, "IfcMaterialLayerSet", true))
                    material.FromMaterialLayerSet();
                else
                    material.FromIfcMaterial();
                m_byIfcMaterial.Add(ifcMaterial, material);
            }
            foreach (IECInstance element in Session.IfcModel.RefMembers.GetArray(entity, "IfcRelAssociatesProperties_RelatedObjects", true))
                m_byElement[element] = material;
        }

        /// <summary>Types the collected materials by the templates, then lets the user change them when the settings ask.</summary>
        public void Prepare()
        {
            MatchAllMaterials();
            if (!Settings.Default.ShowMaterialMappingsDialog || m_byIfcMaterial.Count == 0)
                return;
            using (var form = new FormMaterials(Session))
                if (form.ShowDialog() != DialogResult.OK)
                    throw new OperationCanceledException();
        }

        public IEnumerable<ImpMaterial> GetCollected()
        {
            return m_byIfcMaterial.Values;
        }

        public IsmMaterialImp GetIsmMaterial(IECInstance element)
        {
            ImpMaterial material;
            return m_byElement.TryGetValue(element, out material) ? material.GetIsmMaterial() : null;
        }

        public void MatchAllMaterials()
        {
            List<MaterialMappingTemplate> templates = GetMaterialMappingTemplates();
            foreach (ImpMaterial material in m_byIfcMaterial.Values)
            {
                MaterialMappingTemplate match = templates.FirstOrDefault(t => Matches(t, material.Name));
                material.MaterialType = match != null ? match.IsmMaterialType : IsmMaterialType.Other;
            }
        }

        static bool Matches(MaterialMappingTemplate template, string name)
        {
            name = name ?? "";
            switch (template.TemplateMatchType)
            {
                case MaterialMappingTemplate.MatchType.Equals: return name.Equals(template.Keyword, StringComparison.OrdinalIgnoreCase);
                case MaterialMappingTemplate.MatchType.StartsWith: return name.StartsWith(template.Keyword, StringComparison.OrdinalIgnoreCase);
                case MaterialMappingTemplate.MatchType.EndsWith: return name.EndsWith(template.Keyword, StringComparison.OrdinalIgnoreCase);
                default: return name.IndexOf(template.Keyword, StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }

        public List<MaterialMappingTemplate> GetMaterialMappingTemplates()
        {
            if (m_templates == null)
                LoadMaterialMappingTemplates();
            return m_templates;
        }

        /// <summary>Takes the given templates; null takes the built-in ones, as an import without a user does.</summary>
        public void ReplaceMaterialMappingTemplates(List<MaterialMappingTemplate> templates)
        {
            m_templates = templates ?? DefaultTemplates();
        }

        /// <summary>Adds an exact-name template for each material whose type the user chose other than the templates give.</summary>
        public void UpdateMaterialMappingTemplates()
        {
            List<MaterialMappingTemplate> templates = GetMaterialMappingTemplates();
            foreach (ImpMaterial material in m_byIfcMaterial.Values)
            {
                if (string.IsNullOrEmpty(material.Name))
                    continue;
                MaterialMappingTemplate match = templates.FirstOrDefault(t => Matches(t, material.Name));
                if (match == null || match.IsmMaterialType != material.MaterialType)
                    templates.Insert(0, new MaterialMappingTemplate(material.Name, MaterialMappingTemplate.MatchType.Equals, material.MaterialType));
            }
        }

        public void LoadMaterialMappingTemplates()
        {
            if (!File.Exists(TemplatesPath))
            {
                m_templates = DefaultTemplates();
                return;
            }
            m_templates = new List<MaterialMappingTemplate>();
            foreach (string line in File.ReadAllLines(TemplatesPath))
            {
                string[] fields = line.Split('\t');
                MaterialMappingTemplate.MatchType matchType;
                IsmMaterialType materialType;
                if (fields.Length == 3 && Enum.TryParse(fields[1], out matchType) && Enum.TryParse(fields[2], out materialType))
                    m_templates.Add(new MaterialMappingTemplate(fields[0], matchType, materialType));
            }
        }

        public void SaveMaterialMappingTemplates()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(TemplatesPath));
            File.WriteAllLines(TemplatesPath, GetMaterialMappingTemplates().Select(t => t.Keyword + "\t" + t.TemplateMatchType + "\t" + t.IsmMaterialType));
        }

        static List<MaterialMappingTemplate> DefaultTemplates()
        {
            var contains = MaterialMappingTemplate.MatchType.Contains;
            return new List<MaterialMappingTemplate>
            {
                new MaterialMappingTemplate("Concrete", contains, IsmMaterialType.Concrete),
                new MaterialMappingTemplate("Steel", contains, IsmMaterialType.Steel),
                new MaterialMappingTemplate("Alumin", contains, IsmMaterialType.Aluminum),
                new MaterialMappingTemplate("Masonry", contains, IsmMaterialType.Masonry),
                new MaterialMappingTemplate("Timber", contains, IsmMaterialType.Timber),
                new MaterialMappingTemplate("Wood", contains, IsmMaterialType.Timber),
            };
        }
    }
}
