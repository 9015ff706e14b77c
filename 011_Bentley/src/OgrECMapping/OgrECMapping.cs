/*
 * Wraps a native OGR data source and maps its layers to an EC schema, turning OGR feature geometry
 * into common geometry with optional per-class color, weight, style, level, template and elevation
 * overrides. GetTransformationParameters builds conversion parameters from the SymbologySettings,
 * SymbolizationTemplateNames and elevation arguments, and caches them per EC class name in
 * m_extendedParamsForECClasses for SetGeometryPropertyValue to reuse. The schema is built on first
 * read of Schema, and cursors get the mapping passed in so they can walk its layers. The native
 * data source is released by DestroyDataSource, Dispose or the finalizer, and each one zeroes the
 * pointer afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using B = Bentley.ECObjects;
using Ec = Bentley.EC.Persistence.Query;
using O = Bentley.ECObjects.ECObjects;
using I = Bentley.ECObjects.Instance;
using S = Bentley.ECObjects.Schema;
using Bentley.OgrCGMapping;
using Bentley.Collections;
using Bentley.Geometry.Common;


namespace Bentley.OgrECMapping
{
    public partial class OgrECMapping : IDisposable
    {
        public static String ESRI_SHP_DRIVER = "ESRI Shapefile";
        public static String MAPINFO_FILE_DRIVER = "MapInfo File";
        
        
        /// <summary>
        /// FEATUREDEFN_CUSTATTR_CLASS and the two property names below define the custom attribute
        /// that GetFeatureDefnCustomAttribute creates and GetLayerName reads to recover a layer
        /// name.
        /// </summary>
        public static String FEATUREDEFN_CUSTATTR_CLASS = "FeatureDefinition";
        public static String NAME_CUSTATTR_PROPERTY = "Name";
        public static String SPREF_CUSTATTR_PROPERTY = "SpatialRef";
        
        private bool m_forceClassCreate;
        private bool m_forceCountDuringQueries;
        private bool m_wasCreated;
        /// <summary>
        /// Outer key is the EC class name; GetTransformationParameters reads only the inner keys
        /// "color", "weight", "style" and "levelId". Null means no symbology overrides.
        /// </summary>
        private Dictionary<string, Dictionary<string, uint>> m_symbologySettings;
        /// <summary>
        /// PropertyNameMatchesElevationOverride consults only the keys; the values are never read
        /// in this class.
        /// </summary>
        private Dictionary<string, string> m_elevationPropertyNames;

        /// <summary>
        /// Managed copies of native feature names, keyed by the address of the native name buffer,
        /// so repeated lookups skip the string conversion.
        /// </summary>
        Dictionary<IntPtr, String> m_featureNameAsString;

        /// <summary>
        /// Once a class name has an entry here, GetTransformationParameters returns it without
        /// rereading SymbologySettings or SymbolizationTemplateNames for that class.
        /// </summary>
        Dictionary<string, IExtendedParameters> m_extendedParamsForECClasses;

        Hashtable m_applicationAttribs;
        
        Hashtable m_classMappings;
        String m_name;

        S.IECSchema m_schema;
        /// <summary>
        /// Symbology template name per EC class name; null means no templates.
        /// </summary>
        Dictionary<string, String> m_symbolizationTemplateNames;
        
        /// <summary>
        /// A zero pointer means no open data source; every release path checks for this.
        /// </summary>
        private unsafe OGRDataSource *m_dataSource;
        public Dictionary<string, Dictionary<string, uint>> SymbologySettings
        {
            get { return m_symbologySettings; }
            set { m_symbologySettings = value; }
        }

        public Dictionary<string,String> SymbolizationTemplateNames
        {
            get { return m_symbolizationTemplateNames; }
            set { m_symbolizationTemplateNames = value; }
        }

        public Dictionary<string, String> ElevationPropertyNames
        {
            get { return m_elevationPropertyNames; }
            set { m_elevationPropertyNames = value; }
        }

        /// <summary>
        /// Zeroing the pointer after destroying it makes a second call a no-op, so Dispose followed
        /// by the finalizer cannot destroy the source twice.
        /// </summary>
        private unsafe void ReleaseUnmanagedResources()
        {

            if (m_dataSource != null)
            {
                OGRDataSourceMethods.DestroyDataSource(m_dataSource);
                m_dataSource = (OGRDataSource*)0;
            }
        }

        /// <summary>
        /// Converts the null-terminated name at v7 and caches the result by pointer address. A
        /// second call with the same definition returns the cached string.
        /// </summary>
        private unsafe String GetFeatureClassNameFromFeatureDefn(OGRFeatureDefn *featureDef)
        {
            String featureName;
            sbyte *ptr = featureDef->v7;
           
            featureName = null;
            IntPtr asIntPtr = new IntPtr(ptr);
            if (m_featureNameAsString.TryGetValue(asIntPtr, out featureName))
            {
                return featureName;
            }
            featureName= new String(ptr);
            asIntPtr = new IntPtr(ptr);
            m_featureNameAsString.Add(asIntPtr, featureName);
            return featureName;
        }


        /// <summary>
        /// Returns null when there is nothing to apply. Otherwise it returns parameters carrying a
        /// conversion context with the requested overrides. Example: SymbologySettings {"Roads":
        /// {"color": 3}}, no template and no elevation override gives a context with ColorNumber 3
        /// and ApplyColorNumber set, cached under "Roads". A later call for "Roads" with elevation
        /// 10 reuses that entry and only sets its elevation.
        /// </summary>
        private IExtendedParameters GetTransformationParameters(I.IECPropertyValue geomVal, bool haveElevationOverride, double elevationOverride)
        {
            bool success = true;
            OgrToCgConversionContext context;
            Dictionary<string, uint> layerSpecificSymbologySettings = null;

            bool havePreConfiguredExtendedParameters;
            bool haveTemplateName;
            IExtendedParameters extendedParams = null;
            Dictionary<string, string> templateNames;
            Dictionary<string, Dictionary<string, uint>> tmpSymbologySettings;
            OgrToCgConversionContext extendedParamContext;
            string templateName=null;
            // Fast exit when no symbology, templates or elevation override are configured at all.
            // Nothing is cached in this case.
            if ((m_symbologySettings == null) && (!haveElevationOverride) && (m_symbolizationTemplateNames==null))
            {
                return null;
            }
            if ((null != geomVal) && (null != geomVal.Property) && (null != geomVal.Property.ClassDefinition))
            {
                String classDefName = geomVal.Property.ClassDefinition.Name;
                extendedParams=null;
                // success is still true here, so this simply tests whether the class already has
                // cached parameters.
                if (success == m_extendedParamsForECClasses.TryGetValue(classDefName, out extendedParams))
                {
                    if (haveElevationOverride)
                    {
                        // The elevation flag is rewritten on the context of the cached parameters
                        // on every call. A call without an override clears ApplyElevation that an
                        // earlier call set.
                        extendedParamContext = NamedValueAccessor<OgrToCgConversionContextAccessor, OgrToCgConversionContext>.GetFrom(extendedParams);
                        extendedParamContext.Elevation = elevationOverride;
                        extendedParamContext.ApplyElevation = true;

                    }
                    else
                    {
                        extendedParamContext = NamedValueAccessor<OgrToCgConversionContextAccessor, OgrToCgConversionContext>.GetFrom(extendedParams);
                        extendedParamContext.ApplyElevation = false;
                    }
                    return extendedParams;
                }
                havePreConfiguredExtendedParameters = false;
                layerSpecificSymbologySettings = null;
                tmpSymbologySettings = m_symbologySettings;
                if (null != tmpSymbologySettings)
                {
                    havePreConfiguredExtendedParameters = tmpSymbologySettings.TryGetValue(classDefName, out layerSpecificSymbologySettings);
                }

                haveTemplateName = false;
                templateName = null;
                templateNames = m_symbolizationTemplateNames;
                if (null != templateNames)
                {
                    haveTemplateName=templateNames.TryGetValue(classDefName, out templateName);
                }
                // Null results are not cached, so classes with nothing configured repeat these
                // lookups on each call.
                if (!havePreConfiguredExtendedParameters && !haveElevationOverride && !haveTemplateName)
                {
                    return null;

                }

                UInt32 layerStyle = 0;
                UInt32 layerWeight = 0;
                UInt32 layerLevel = 0;
                UInt32 layerColor = 0;
                bool haveColorOverride = false;
                bool haveWeightOverride = false;
                bool haveStyleOverride = false;
                bool haveLevelOverride = false;
                bool haveSymbologyOverride = false;
                if (havePreConfiguredExtendedParameters)
                {
                    haveColorOverride = layerSpecificSymbologySettings.TryGetValue("color", out layerColor);
                    haveWeightOverride = layerSpecificSymbologySettings.TryGetValue("weight", out layerWeight);
                    haveStyleOverride = layerSpecificSymbologySettings.TryGetValue("style", out layerStyle);
                    haveLevelOverride = layerSpecificSymbologySettings.TryGetValue("levelId", out layerLevel);

                    // A settings entry that holds none of the four recognised keys counts as no
                    // symbology.
                    haveSymbologyOverride = haveColorOverride || haveLevelOverride || haveWeightOverride || haveStyleOverride;
                }
                // Second check, because a class entry may exist yet contain no usable keys.
                if (!haveSymbologyOverride && !haveElevationOverride && !haveTemplateName)
                {
                    return null;
                }
                // Each Apply flag is set only for values that were actually found, so the
                // converter leaves the other attributes alone.
                extendedParams = ExtendedParameters.Create();
                context = new OgrToCgConversionContext();
                if (haveElevationOverride)
                {
                    context.Elevation = elevationOverride;
                    context.ApplyElevation = true;
                }
                if (haveColorOverride)
                {
                    context.ColorNumber = layerColor;
                    context.ApplyColorNumber = true;
                }
                if (haveWeightOverride)
                {
                    context.WeightNumber = layerWeight;
                    context.ApplyWeightNumber = true;
                }
                if (haveStyleOverride)
                {
                    context.StyleNumber = layerStyle;
                    context.ApplyStyleNumber = true;
                }
                if (haveLevelOverride)
                {
                    context.LevelNumber = layerLevel;
                    context.ApplyLevelByNumber = true;
                }
                if (haveTemplateName)
                {
                    context.SymbologyTemplateName=templateName;
                    context.ApplySymbologyTemplateName=true;
                }
                    
                    NamedValueAccessor<OgrToCgConversionContextAccessor, OgrToCgConversionContext>.SetIn(extendedParams, context);
                    // Safe to Add because the TryGetValue above found no entry for this class
                    // name.
                    m_extendedParamsForECClasses.Add(classDefName, extendedParams);
                return extendedParams;

            }
            // Reached when the value, its property or its class definition is null.
            return null;
        }
        /// <summary>
        /// Starts with no data source and no schema. Both caches are created empty, and all
        /// override dictionaries are left null, meaning nothing is configured.
        /// </summary>
        public unsafe OgrECMapping()
        {
            m_dataSource = (OGRDataSource*)0;
            m_schema = null;
            m_forceClassCreate = false;
            m_name = null;
            m_applicationAttribs = new Hashtable();
            m_wasCreated = false;
            m_forceCountDuringQueries = false;
            m_symbologySettings = null;
            m_elevationPropertyNames = null;
            m_extendedParamsForECClasses = new Dictionary<string, IExtendedParameters>();
            m_featureNameAsString = new Dictionary<IntPtr, String>();
            m_symbolizationTemplateNames = null;

        }

        unsafe ~OgrECMapping()
        {
            ReleaseUnmanagedResources();
        }

        /// <summary>
        /// Any exception from the native destroy is swallowed, and the pointer is cleared anyway,
        /// so later Dispose calls do nothing.
        /// </summary>
        public unsafe void DestroyDataSource()
        {
            if (((IntPtr)m_dataSource)!=IntPtr.Zero)
            {
                try
                {
                    OGRDataSourceMethods.DestroyDataSource(m_dataSource);
                }
                catch (Exception )
                {
                }
                m_dataSource = (OGRDataSource*)0;

            }
        }
        /// <summary>
        /// Built on first access with BuildSchema(false) and kept for later reads.
        /// </summary>
        public S.IECSchema Schema
        {
            get{
                if (null==m_schema)
                {
                    m_schema = BuildSchema(false);
                }
                return m_schema;
            }

        }
        public unsafe OGRDataSource* DataSource
        {
            get { return m_dataSource; }
        }

        /// <summary>
        /// Passes the table name through GetValidECName so it can serve as an EC class name.
        /// </summary>
        public unsafe String GetClassName(OGRFeatureDefn *featDef)
        {
            String tblName = GetTableName(featDef);
            return GetValidECName(tblName);
        }

        /// <summary>
        /// Layers from SQL results can carry a SELECT statement as their name. In that case the
        /// first identifier after "from " is kept, cut at a space or comma, with any prefix before
        /// a dot dropped. Example: "SELECT a FROM dbo.Roads WHERE x" gives "dbo.Roads WHERE x",
        /// then "dbo.Roads", then "Roads". Names without "from " are returned unchanged.
        /// </summary>
        public unsafe String GetTableName(OGRFeatureDefn *featDef)
        {
            
           String tblName=new String(featDef->v7);
            // remove select..from stuff
           int idx;
           int idx2;
           // The search runs on a lowercased copy, so "FROM" and "From" also match; the index is
           // then applied to the original string.
           idx = tblName.ToLower().IndexOf("from ");
           if (idx >= 0)
           {
               tblName = tblName.Substring(idx + 5).Trim();
               string delimiter = " ,";
               idx2 = tblName.IndexOfAny(delimiter.ToCharArray());
               if (idx2 >= 0)
               {
                   tblName = tblName.Substring(0, idx2);
               }
               idx2 = tblName.IndexOf('.');
               // idx2 > 0 keeps a name that starts with a dot intact.
               if (idx2 > 0)
               {
                   tblName = tblName.Substring(idx2 + 1);
               }
           }
           return tblName;
        }

        /// <summary>
        /// Null or empty names are returned as given, because encoding is skipped for them.
        /// </summary>
        public String GetValidECName(String name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return name;
            }
            S.ECNameValidation.EncodeToValidName(ref name);
            return name;
        }
        /// <summary>
        /// Reading Schema here builds the schema if needed. The attribute class is added only once,
        /// with string Name and SpatialRef properties.
        /// </summary>
        public S.IECClass GetFeatureDefnCustomAttribute()
        {
            S.IECClass customAttrClass = this.Schema.GetClass(FEATUREDEFN_CUSTATTR_CLASS);
            if (null == customAttrClass)
            {
                customAttrClass = new S.ECClass(FEATUREDEFN_CUSTATTR_CLASS);
                customAttrClass.IsCustomAttribute = true;
                customAttrClass.IsDomainClass = false;
                customAttrClass.Add(new S.ECProperty(NAME_CUSTATTR_PROPERTY, O.StringType));
                customAttrClass.Add(new S.ECProperty(SPREF_CUSTATTR_PROPERTY, O.StringType));
                Schema.AddClass(customAttrClass);
            }

            return customAttrClass;
        }
        /// <summary>
        /// OGR field types not listed return null, so callers must handle a missing EC type.
        /// </summary>
        public S.IECType ECTypeFromOGRFieldType(OGRFieldType fieldType)
        {
            switch (fieldType)
            {

                case OGRFieldType.OFTInteger:
                    return O.IntegerType;

                case OGRFieldType.OFTReal:
                    return O.DoubleType;

                case OGRFieldType.OFTString:
                    return O.StringType;

                case OGRFieldType.OFTWideString:
                    return O.StringType;
                
                case OGRFieldType.OFTDate:
                    return O.DateTimeType;

                case OGRFieldType.OFTBinary:
                    return O.BinaryType;
                
                case OGRFieldType.OFTTime:
                    return O.DateTimeType;

                case OGRFieldType.OFTDateTime:
                    return O.DateTimeType;

            }
            return null;
        }

        /// <summary>
        /// Matches on dictionary keys only; case sensitivity follows the comparer of the assigned
        /// dictionary. Returns false when no names are configured.
        /// </summary>
        public bool PropertyNameMatchesElevationOverride(string fieldName)
        {
            Dictionary<string, string> nameDict;
            string junk = null;
            nameDict = m_elevationPropertyNames;
            if (null == nameDict)
            {
                return false;
            }
            return nameDict.TryGetValue(fieldName, out junk);
        }
        /// <summary>
        /// Returns false for empty geometry or a missing property, leaving geomVal unchanged.
        /// Otherwise it stores the converted geometry as its native value and returns true. Only
        /// PropertyNotFound is caught; any other exception reaches the caller.
        /// </summary>
        public unsafe bool SetGeometryPropertyValue(OGRLayer *layer, OGRFeature *feature, I.IECPropertyValue geomVal, bool haveElevationOverride, double elevationOverride)
        {
            OGRGeometry *ogrGeom = feature->geomVal;
            try
            {
                IExtendedParameters extendedParams;
                if (OgrToCommonGeometryConversion.IsEmptyGeometry(ogrGeom))
                {
                    return false;
                }
                IGeometry commonGeometry = null;
                extendedParams = GetTransformationParameters(geomVal, haveElevationOverride, elevationOverride);
                commonGeometry = OgrToCommonGeometryConversion.BuildCGGeometryFromOGRGeometry(ogrGeom, extendedParams);

                // Symbology is applied only when GetTransformationParameters produced parameters;
                // with null the geometry keeps its default symbology.
                if (null != extendedParams)
                {
                    OgrToCommonGeometryConversion.TryApplySymbology(commonGeometry, extendedParams);
                }
                geomVal.NativeValue = commonGeometry;

            }
            catch(Bentley.ECObjects.ECObjectsException.PropertyNotFound e)
            {

                String msg = e.ToString();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each search class name is decoded back to its OGR layer name and passed to the cursor as
        /// the list of layers to scan, with no geometry filter.
        /// </summary>
        public IOgrInstanceCursor GetInstanceCursorForAllInstancesOfSearchClasses(Ec.ECQuery query)
        {
            int idx;
            String ecClassName=null;
            ArrayList al =new ArrayList();
            for (idx = 0; idx < query.SearchClasses.Count ; idx++)
            {
                ecClassName = query.SearchClasses[idx].Class.Name;
                S.ECNameValidation.DecodeFromValidName(ref ecClassName);
                al.Add(ecClassName);
            }

            return new OgrInstanceCursor(this, al, query, null, m_forceCountDuringQueries);
        }

        /// <summary>
        /// Uses the Name property of the FeatureDefinition custom attribute when present and
        /// non-empty, otherwise the class name, then decodes it. Example: class "Roads" without the
        /// attribute gives "Roads".
        /// </summary>
        public string GetLayerName(S.IECClass classDef)
        {
            string layerName = null;
            I.IECInstance geom_formats;

            geom_formats = classDef.GetCustomAttributes(FEATUREDEFN_CUSTATTR_CLASS);
            if (geom_formats != null)
            {
                layerName = geom_formats[NAME_CUSTATTR_PROPERTY].StringValue;
            }
            if (String.IsNullOrEmpty(layerName))
            {
                layerName = classDef.Name;
            }
            S.ECNameValidation.DecodeFromValidName(ref layerName);
            return layerName;
        }

        /// <summary>
        /// Reads the m_schema field directly, so Schema must already have been built or assigned.
        /// Keys from other schemas and instances that RetrieveObject does not find are skipped.
        /// </summary>
        public IOgrInstanceCursor RetrieveObjectsInECKeyList(IList<I.ECKey> ecKeys, Ec.ECQuery ecQuery)
        {
            
            IList<I.IECInstance> instances = new List<I.IECInstance>();

            I.IECInstance ecinstance;

            string schemaName = m_schema.Name;
            foreach (I.ECKey  ecKey in ecKeys)
            {
                if (!schemaName.Equals(ecKey.SchemaName))
                {
                    continue;
                }
                ecinstance = RetrieveObject(m_schema[ecKey.ClassName],  ecKey.InstanceId);
                if (null != ecinstance)
                {
                    instances.Add(ecinstance);
                }
            }



            return new OgrInstanceCursorIListAdapter(instances);
        }

        /// <summary>
        /// Releases the native data source whether or not disposing is true, because the finalizer
        /// uses the same path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            ReleaseUnmanagedResources();
        }
        /// <summary>
        /// Suppressing finalization is possible because the data source is already released here.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }

    public partial class OgrInstanceCursor : IOgrInstanceCursor, IDisposable
    {
        /// <summary>
        /// Layer names walked in order, with m_layerIdx as the position.
        /// </summary>
        IList m_layers; // list of classes to scan
        Bentley.EC.Persistence.Query.ECQuery m_query;
        /// <summary>
        /// Current native layer; zero until a layer is opened.
        /// </summary>
        unsafe OGRLayer *m_layer;
        unsafe OGRGeometry *m_geom;
        int m_layerIdx;
        int m_tableIdx;
        int m_count;
        bool m_forceCount;
        OgrECMapping m_mapping;
        /// <summary>
        /// Stores the query state and calls NextLayer at once, so the cursor is positioned on its
        /// first layer as soon as it is constructed.
        /// </summary>
        public unsafe OgrInstanceCursor(OgrECMapping mapping, IList layers, Bentley.EC.Persistence.Query.ECQuery query, Bentley.Geometry.Common.IGeometry geom, bool forceCount )
        {
            m_mapping = mapping;
            m_layerIdx = 0;
            m_tableIdx = 0;
            m_count = -1;
            m_query = query;
            m_layers = layers;
            m_layer = (OGRLayer*)0;
            m_forceCount = forceCount;
            NextLayer();
            
        }

        /// <summary>
        /// Releasing the cursor is delegated entirely to Close.
        /// </summary>
        private void ReleaseUnmanagedResources()
        {
            Close();
        }

        #region IDisposable Members

        /// <summary>
        /// Close runs only on an explicit Dispose; with disposing false nothing is released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
           if (disposing)
            {
                ReleaseUnmanagedResources();        
            
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
