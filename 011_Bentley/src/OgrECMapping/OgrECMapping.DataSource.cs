using System;
using System.Collections;
using System.Globalization;

using I = Bentley.ECObjects.Instance;
using S = Bentley.ECObjects.Schema;
using Bentley.OgrCGMapping;

namespace Bentley.OgrECMapping
{
    // The native half of the mapping: the data source's layers as EC classes, its features as EC instances.
    public partial class OgrECMapping
    {
        public static String GEOMETRY_PROPERTY = "Geometry";

        /// <summary>
        /// Maps an open OGR data source, which the mapping then owns: Dispose and DestroyDataSource free it.
        /// </summary>
        public unsafe OgrECMapping(OGRDataSource* dataSource) : this()
        {
            m_dataSource = dataSource;
            m_name = new String(dataSource->pszName);
        }

        /// <summary>
        /// One EC class a layer: its name from the layer's table name, a FeatureDefinition attribute holding the layer's
        /// name, a property per field of a known EC type, and the geometry property typed after the layer's geometry.
        /// A layer whose geometry has no EC type is left out, unless forceClassCreate, which gives it a class without
        /// the geometry property.
        /// </summary>
        private unsafe S.IECSchema BuildSchema(bool forceClassCreate)
        {
            m_forceClassCreate = forceClassCreate;
            m_schema = new S.ECSchema(GetValidECName(System.IO.Path.GetFileNameWithoutExtension(m_name)), 1, 0);
            S.IECClass featureDefnClass = GetFeatureDefnCustomAttribute();
            for (int i = 0; null != m_dataSource && i < m_dataSource->nLayers; i++)
            {
                OGRFeatureDefn* defn = m_dataSource->papoLayers[i]->poDefn;
                S.IECType geomType = OgrToCommonGeometryConversion.ECGeometryTypeFromOGRGeometryType(defn->eGeomType);
                if (null == geomType && !forceClassCreate)
                    continue;
                S.ECClass ecClass = new S.ECClass(GetClassName(defn));
                ecClass.IsDomainClass = true;
                for (int f = 0; f < defn->nFieldCount; f++)
                {
                    S.IECType fieldType = ECTypeFromOGRFieldType(defn->papoFieldDefn[f].eType);
                    if (null != fieldType)
                        ecClass.Add(new S.ECProperty(GetValidECName(new String(defn->papoFieldDefn[f].pszName)), fieldType));
                }
                if (null != geomType)
                    ecClass.Add(new S.ECProperty(GEOMETRY_PROPERTY, geomType));
                I.IECInstance featureDefn = featureDefnClass.CreateInstance();
                featureDefn[NAME_CUSTATTR_PROPERTY].StringValue = new String(defn->v7);
                ecClass.SetCustomAttribute(featureDefn);
                m_schema.AddClass(ecClass);
            }
            return m_schema;
        }

        /// <summary>
        /// The feature with that id in the class's layer as an EC instance; null when the class, its layer or the
        /// feature is not there.
        /// </summary>
        public unsafe I.IECInstance RetrieveObject(S.IECClass ecClass, String instanceId)
        {
            long fid;
            if (null == ecClass || null == m_dataSource || !long.TryParse(instanceId, out fid))
                return null;
            OGRLayer* layer = OGRDataSourceMethods.GetLayerByName(m_dataSource, GetLayerName(ecClass));
            OGRFeature* feature = null == layer ? null : OGRLayer.GetFeature(layer, fid);
            return null == feature ? null : CreateInstanceFromFeature(layer, feature);
        }

        /// <summary>
        /// A feature as an instance of its layer's class, its id the feature's id: each set field's value under its
        /// property, and its geometry as common geometry. A field named in ElevationPropertyNames gives the geometry's
        /// elevation.
        /// </summary>
        internal unsafe I.IECInstance CreateInstanceFromFeature(OGRLayer* layer, OGRFeature* feature)
        {
            OGRFeatureDefn* defn = feature->poDefn;
            S.IECClass ecClass = Schema[GetClassName(defn)];
            if (null == ecClass)
                return null;
            I.IECInstance instance = ecClass.CreateInstance();
            instance.InstanceId = feature->nFID.ToString(CultureInfo.InvariantCulture);
            bool haveElevationOverride = false;
            double elevationOverride = 0.0;
            for (int f = 0; f < defn->nFieldCount; f++)
            {
                OGRFieldDefn* fieldDefn = defn->papoFieldDefn + f;
                OGRField* field = feature->pauFields + f;
                String fieldName = new String(fieldDefn->pszName);
                if (0 == field->IsSet || null == ECTypeFromOGRFieldType(fieldDefn->eType))
                    continue;
                I.IECPropertyValue value = instance[GetValidECName(fieldName)];
                switch (fieldDefn->eType)
                {
                    case OGRFieldType.OFTInteger: value.IntValue = field->Integer; break;
                    case OGRFieldType.OFTReal: value.DoubleValue = field->Real; break;
                    case OGRFieldType.OFTDate:
                    case OGRFieldType.OFTTime:
                    case OGRFieldType.OFTDateTime: value.NativeValue = DateTime.Parse(new String(field->String), CultureInfo.InvariantCulture); break;
                    default: value.StringValue = new String(field->String); break;
                }
                if (PropertyNameMatchesElevationOverride(fieldName))
                {
                    haveElevationOverride = true;
                    elevationOverride = (fieldDefn->eType == OGRFieldType.OFTInteger) ? field->Integer
                        : (fieldDefn->eType == OGRFieldType.OFTReal) ? field->Real : Double.Parse(new String(field->String), CultureInfo.InvariantCulture);
                }
            }
            if (null != ecClass[GEOMETRY_PROPERTY])
                SetGeometryPropertyValue(layer, feature, instance[GEOMETRY_PROPERTY], haveElevationOverride, elevationOverride);
            return instance;
        }
    }

    public partial class OgrInstanceCursor
    {
        /// <summary>
        /// Moves to the next listed layer that the data source holds, from its first feature; false when none is left.
        /// </summary>
        private unsafe bool NextLayer()
        {
            m_layer = (OGRLayer*)0;
            while (null != m_layers && m_layerIdx < m_layers.Count && null != m_mapping.DataSource)
            {
                OGRLayer* layer = OGRDataSourceMethods.GetLayerByName(m_mapping.DataSource, (String)m_layers[m_layerIdx++]);
                if (null != layer)
                {
                    OGRLayer.ResetReading(layer);
                    m_layer = layer;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The next feature as an EC instance, layer after layer; null after the last.
        /// </summary>
        public unsafe I.IECInstance Read()
        {
            while (null != m_layer)
            {
                OGRFeature* feature = OGRLayer.GetNextFeature(m_layer);
                if (null != feature)
                {
                    m_tableIdx++;
                    return m_mapping.CreateInstanceFromFeature(m_layer, feature);
                }
                NextLayer();
            }
            return null;
        }

        public unsafe void Close()
        {
            m_layer = (OGRLayer*)0;
            m_layerIdx = (null == m_layers) ? 0 : m_layers.Count;
        }

        /// <summary>
        /// The features of all the listed layers that the data source holds, counted on first use.
        /// </summary>
        public unsafe int ResultCount
        {
            get
            {
                if (m_count < 0)
                {
                    m_count = 0;
                    foreach (object name in m_layers)
                    {
                        OGRLayer* layer = null == m_mapping.DataSource ? null : OGRDataSourceMethods.GetLayerByName(m_mapping.DataSource, (String)name);
                        if (null != layer)
                            m_count += layer->nFeatureCount;
                    }
                }
                return m_count;
            }
        }
    }
}
