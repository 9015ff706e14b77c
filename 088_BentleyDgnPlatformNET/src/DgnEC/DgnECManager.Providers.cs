using Bentley.DgnPlatform;
using Bentley.DgnPlatformNET.Elements;
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET.DgnEC
{
    #region DgnECProvider
    internal partial class DgnECProvider : IDgnECProvider
        {
        #region Data members
        private string m_name;
        private ushort m_id;
        private DgnECHostType m_hostType;
        #endregion

        #region Constructor
        unsafe private DgnECProvider (DgnPlatform.IDgnECProvider* native)
            {            
            // Name, id and host type are copied once at construction, so later changes on the
            // native provider are not reflected.
            m_name = new string (native->_GetName());            
            m_id = native->_GetId();            
            m_hostType = (DgnECHostType)native->_GetHostType();            
            }        
        #endregion

        #region IDgnECProvider Members
        /// <summary>
        /// Returned unique 16-bit identifier for this DgnECProvider
        /// </summary>
        public virtual ushort ID
            {
            get {return m_id;}
            }

        /// <summary>
        /// Returns an 8 or 16-bit string identifying this DgnECProvider
        /// </summary>
        public virtual string Name
            {
            get { return m_name;}            
            // Assignments to Name are ignored; the value always comes from the native provider.
            set { }
            }
        
        
        /// <summary>
        /// Returns a unique string identifying this DgnECProvider
        /// </summary>
        public virtual string DisplayLabel
            {
            get { return this.Name;}
            // DisplayLabel mirrors Name and ignores assignments.
            set { }
            }


        /// <summary>
        /// Returns true if a DisplayLabel has been defined for this DgnECProvider
        /// </summary>
        public virtual bool IsDisplayLabelDefined 
            {
            // Marshalled as a one-byte boolean for the native boundary.
            [return: MarshalAs (UnmanagedType.U1)]
            get { return false;}            
            }

        /// <summary>
        /// Returns the DgnECHostType of the DgnECInstance's found by this DgnECProvider
        /// </summary>
        public virtual DgnECHostType HostType 
            {
            get {return m_hostType;}
            }
    
        /// <summary>
        /// Converts the native DgnECInstance to a DgnECInstance.
        /// </summary>
        public virtual unsafe IDgnECInstance ConvertToManaged (DgnPlatform.DgnECInstance* native, Bentley.DgnPlatformNET.Elements.Element element)
            {
            // With no element the instance is created from the native pointer alone, still
            // receiving the Has3DData flag.
            if (null == element)
                return ConvertToManaged (native);
    
            // This is only to avoid logic in DgnECManager leaking into DgnModelRef        
            DgnECDInstance instance = DgnECDInstance.Create (native, element);
            Set3dExtendedData(instance);
            return instance;
            }

        /// <summary>
        /// Converts the native DgnECInstance to a DgnECInstance
        /// </summary>
        public virtual unsafe IDgnECInstance ConvertToManaged (DgnPlatform.DgnECInstance* native)
            {
            // This is only to avoid logic in DgnECManager leaking into DgnModelRef        
            DgnECDInstance instance = DgnECDInstance.Create (native);
            Set3dExtendedData(instance);
            return instance;
            }

        private static void Set3dExtendedData(IDgnECInstance instance)
            {
            // A null instance or one with no model reference gets no Has3DData entry at all, so
            // readers must not assume the key is present.
            if (null != instance)                
                {
                DgnModelRef modelRef = instance.ModelRef;                
                if (null != modelRef)
                    {
                    DgnModel dictionaryModel = modelRef.GetDgnModel ();            
                    //  Don't access data in the NATIVE object
                    instance.ExtendedDataValueSetter["Has3DData"] = (null != dictionaryModel && dictionaryModel.IsDictionaryModel || modelRef.Is3d) ? true : false;     

                    }
                }
            }        
        #endregion

        }

    #endregion

    #region DgnModelSchemaLocater
    internal class DgnModelSchemaLocater : IECSchemaLocater
        {
        #region Data members
        private DgnModel m_dgnModel;
        private ReferencedModelScopeOption m_referenceSearchOption;
        #endregion

        #region Constructor
        public DgnModelSchemaLocater (DgnModel dgnModel, ReferencedModelScopeOption option)            
            {                        
            m_dgnModel = dgnModel;
            m_referenceSearchOption = option;
            }    
        #endregion

        #region IECSchemaLocater Members
        public virtual IECSchema LocateSchema(string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context)
            {
            // Only answers requests whose context is this locater itself, so it stays inert when
            // registered alongside other locaters sharing a cache.
            if (context != this)
                return null;

            return DgnECManager.Manager.LocateSchemaInModel(schemaName, versionMajor, versionMinor, matchType, m_dgnModel, m_referenceSearchOption, context);            
            }

        /// <summary> 
        /// Prioritize the model and drawing DgnECLocaters higher than those attached 
        /// at the DgnFile level to guarantee they are used first.  Otherwise, it is 
        /// possible that another DgnECLocater would return the schema and then it would
        /// be cached in that locater instead of the drawing DgnECLocater.
        /// </summary>
        public virtual int GetPriority(object context)
            {
            // Any foreign context reports -1, keeping this locater last for lookups it does not
            // serve.
            if (context != this)
                return -1;

            // 997 ranks this locater ahead of file-level locaters, so the schema is found and
            // cached here first.
            return 997;
            }        
        #endregion
        }
    #endregion
    #region NativeScopeBasedSchemaLocater

    internal partial class NativeScopeBasedSchemaLocater : IECSchemaLocater, IDisposable
        {
        #region Data members
        private unsafe DgnPlatform.FindInstancesScope* m_scope;
        readonly private HashSet<string> m_schemasInProgress;
        private DgnFile m_file;
        #endregion

        #region IECSchemaLocater Members
        public HashSet<string> SchemasInProgress { get {return m_schemasInProgress;} }
        public virtual unsafe IECSchema LocateSchema(string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context)
            {
            // Same context guard as the model locater: other contexts get null.
            if (context != this)
                return null;

            // If the schema is already in progress, return.
            if (m_schemasInProgress.Contains (schemaName))
                return null;

            // Delivered schemas are tried before the scope search, so a delivered copy wins over
            // one stored in the file.
            IECSchema schema = DgnECManager.Manager.LocateDeliveredSchema (schemaName, versionMajor, versionMinor, matchType, m_file);
            if (null != schema)
                return schema;

            // Falls back to searching the native scope; the result may be null when neither source
            // holds the schema.
            return DgnECManager.Manager.LocateSchemaInScope (m_scope, schemaName, versionMajor, versionMinor, matchType, m_file, context);            
            }

        /// <summary> 
        /// Prioritize the model and drawing DgnECLocaters higher than those attached 
        /// at the DgnFile level to guarantee they are used first.  Otherwise, it is 
        /// possible that another DgnECLocater would return the schema and then it would
        /// be cached in that locater instead of the drawing DgnECLocater.
        /// </summary>
        public virtual int GetPriority(object context)
            {
            if (context != this)
                return -1;

            // Shares the 997 priority with the model locater so both outrank file-level locaters.
            return 997;
            }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Lets corrupted-state exceptions from native cleanup reach this method instead of
        /// bypassing it.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            // Cleanup runs whether or not disposing is true, so native resources are released from
            // either path.
            Cleanup();
            }
           
        public void Dispose()
            {
            Dispose(true);
            // Finalization is suppressed because Cleanup has already run.
            GC.SuppressFinalize(this);
            }
        #endregion
        }
    #endregion
    internal partial class FileFindInstancesScope : DgnEC.FindInstancesScope
        {
        internal DgnFile m_dgnfile;        
        internal FileFindInstancesScope (DgnFile dgnfile, FindInstancesScopeOption option) : base (option)
            {
            m_dgnfile = dgnfile;
            }

        /// <summary>
        /// Returns the file given at construction, which may be null if none was passed.
        /// </summary>
        public override DgnFile File { get { return m_dgnfile; } }
        }
   
}
