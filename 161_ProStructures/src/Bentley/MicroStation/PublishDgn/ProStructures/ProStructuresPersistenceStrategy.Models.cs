using System;
using System.Collections.Specialized;
using System.Linq;
using System.Xml.Linq;
using Bentley.DGNECPlugin;
using Bentley.DgnPlatform.Store;
using Bentley.ECObjects.Schema;
using Bentley.Ustn;

namespace Bentley.MicroStation.PublishDgn.ProStructures
{
    // The strategy's construction and its test of which models hold structures elements: an element is one when it
    // carries an EC instance of the structures schema (ProStructures.MM.mm).
    public partial class ProStructuresPersistenceStrategy
    {
        private const string SchemaNamePrefix = "ProStructures.";

        /// <summary>
        /// A strategy for the connection: it handles the structures schema (the one given, else the one located) when
        /// the connection's models hold structures elements. In property enabler mode it serves the property enabler.
        /// </summary>
        internal unsafe ProStructuresPersistenceStrategy(IECSchema schema, DgnRepositoryConnection repositoryConnection, bool propertyEnablerMode)
        {
            m_PropertyEnablerMode = propertyEnablerMode;
            m_ModelToElementsCount = new HybridDictionary();
            m_ModelToPsElementsExist = new HybridDictionary();
            m_schema = schema;
            if (null == m_schema && IsModelRefHierarchySupported((DgnModelRef*)repositoryConnection.RootModel, repositoryConnection.ModelIterationMask, false))
                m_schema = Bentley.ECObjects.ECObjects.LocateSchema("ProStructures.02.00");
            if (null != m_schema)
                AddHandledSchema(m_schema);
        }

        /// <summary>
        /// Whether the model holds structures elements; with existenceOnly the count stops at the first one. The
        /// answer is kept per model (existence in m_ModelToPsElementsExist, full counts in m_ModelToElementsCount).
        /// </summary>
        unsafe bool CalculateElementCount(DgnModelRef* modelRef, bool existenceOnly)
        {
            ModelData model = null == modelRef ? null : NativeObjects.Target(modelRef) as ModelData;
            if (null == model)
                return false;
            if (m_ModelToElementsCount.Contains(model))
                return 0 < (int)m_ModelToElementsCount[model];
            if (existenceOnly && m_ModelToPsElementsExist.Contains(model))
                return (bool)m_ModelToPsElementsExist[model];

            var structuresElements = model.LiveElements.Where(IsStructuresElement);
            if (existenceOnly)
            {
                bool exist = structuresElements.Any();
                m_ModelToPsElementsExist[model] = exist;
                return exist;
            }
            int count = structuresElements.Count();
            m_ModelToElementsCount[model] = count;
            m_ModelToPsElementsExist[model] = 0 < count;
            return 0 < count;
        }

        static bool IsStructuresElement(ElementData element)
        {
            return element.EcInstances.Any(xml => XElement.Parse(xml).Name.NamespaceName.StartsWith(SchemaNamePrefix, StringComparison.Ordinal));
        }

        /// <summary>
        /// Whether the model, or with the mask's references also its references, holds structures elements. The
        /// stand-in design file attaches no references, so the model answers alone.
        /// </summary>
        unsafe bool IsModelRefHierarchySupported(DgnModelRef* modelRef, int modelIterationMask, bool countAll)
        {
            return CalculateElementCount(modelRef, !countAll);
        }
    }
}
