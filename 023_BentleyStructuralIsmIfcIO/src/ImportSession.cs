using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.ApiImp;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Bentley.Structural.Ism.IfcIO
{
    /// <summary>
    /// Provides the data and implementation of one ISM/IFC import 
    /// </summary>
    class ImportSession: IDisposable
    {
        public String IfcFilePath;
        public IFCModelReader IfcModel;
        public IsmModel IsmModel;
        public ImpUnits Units;
        public ImportMaterials Materials;
        public ImportSection Sections = new ImportSection();

        public Dictionary<IECInstance, List<IsmStory>> Storeis = new Dictionary<IECInstance, List<IsmStory>>();
        public Dictionary<IECInstance, List<IsmSubStructure>> SubStructures = new Dictionary<IECInstance, List<IsmSubStructure>>();
        public ISet<String> CreatedObjectsID = new HashSet<String>();

        private IECInstance          CurrIfcEntity;
        private ImportMapping        Mapping;

        public ProgressIndicator Progress { get { return IfcModel.Progress; } }

        /// <summary>
        /// Creates a new import session
        /// </summary>
        public ImportSession()
        {
            IfcModel      = new IFCModelReader();
            IsmModel      = new IsmModel();
            Units         = new ImpUnits(this);
            Materials     = new ImportMaterials(this);
            Mapping       = new ImportMapping(this);
          }

        /// <summary>
        /// Does the actiual work
        /// </summary>
        public void         Execute()
        {
            // Read the file first, because the prescan and import passes both walk
            // IfcModel.Instances.
            IfcModel.ReadIFC(IfcFilePath);

            // The prescan must finish before Materials.Prepare, since it is what gathers the units
            // and materials to create.
            var cnt = PrescanEntities();

            Materials.Prepare();          // create all new materials

            // cnt is the number of product entities the prescan marked for import, so it becomes
            // the length of the creation phase.
            ImportEntities(cnt);
        }

        /// <summary>
        /// Allows a prescan of the elements to create memory instances needed
        /// before proper import.  
        /// </summary>
        private int         PrescanEntities()
        {
            // Each instance ticks the prescan phase once, so the phase length is the total
            // instance count.
            Progress.StartPhase(Resources.Progress_Prescan, IfcModel.Instances.Count());

            int    cnt = 0;
            foreach (var entity in IfcModel.Instances)
                {
                CurrIfcEntity = entity;
                try
		            {
		            cnt += PrescanEntity();
		            }
                catch (OperationCanceledException ex)
		            {
                    // Cancellation is rethrown so that a user abort stops the whole import instead
                    // of being logged as one element's failure.
                    throw ex;
		            }
	            catch (Exception ex)
		            {
                    Trace.WriteLine(ex.ToString());
                    // Passing null logs the failure against CurrIfcEntity, so it must still be set
                    // at this point.
                    AddLogMessage(null, Resources.Log_ElementException, ex.Message);
		            }
                // Cleared so that later log calls outside the loop carry no stale element
                // identification.
                CurrIfcEntity = null;
                }
            return cnt;
        }
        /// <summary>
        /// Prescans one Entitiy
        /// </summary>
        private int         PrescanEntity()
        {
            Progress.IncPahseCounter();

            // Product entities are only counted here and get no unit or material handling.
            if (IsProductClass(CurrIfcEntity))
                return Mapping.IsToImport(CurrIfcEntity) ? 1 : 0;

            // The project entity holds the units.
            if (IfcSchema.isa(CurrIfcEntity, "IfcProject", true))
                {
                Units.Import(CurrIfcEntity);
                return 0;
                }

            Materials.TestAndImport(CurrIfcEntity);
   
            return 0;
        }
        /// <summary>
        /// Checks if a given entity is a product class for display.
        /// Note: The class IfcOpeningElement is specialel for handling
        ///     with regards to BIM header. So this is not considered a
        ///     product class in this context
        /// </summary>
        private bool        IsProductClass(IECInstance entity)
        {
        // Opening elements are excluded, so they are neither counted in the prescan nor created in
        // the import pass.
        return IfcSchema.isa(entity, "IfcProduct", true) && 
               ! IfcSchema.isa(entity, "IfcOpeningElement", true); 
        }
        /// <summary>
        /// Creates the ISM elements from the IFC model
        /// </summary>
        private void        ImportEntities(int cnt)
        {
            Progress.StartPhase(Resources.Progress_CreateISM, cnt);

            foreach (var entity in IfcModel.Instances)
                {
                CurrIfcEntity = entity;
                try
		            {
		            ImportEntity();
		            }
                catch (OperationCanceledException ex)
		            {
                    throw ex;
		            }
	            catch (Exception ex)
		            {
                    Trace.WriteLine(ex.ToString());
                    AddLogMessage(null, Resources.Log_ElementException, ex.Message);
		            }
                CurrIfcEntity = null;
                }
        }
        /// <summary>
        /// Create one ISM entity from the IFC
        /// </summary>
        private void            ImportEntity()
        {
            if (!IsProductClass(CurrIfcEntity))
                return;

            var importer = Mapping.GetImporter(CurrIfcEntity);
            // Only entities with an importer tick the counter, which keeps the ticks in step with
            // the count from Mapping.IsToImport.
            if (importer != null)
                {
                Progress.IncPahseCounter();
                importer.Execute();
                }
        }

        /// <summary>
        /// Add a message dor the Log file
        /// </summary>
        public void         AddLogMessage(IECInstance elem, String format, params object[] args)
        {
            var ident = GetLogIdentification(elem);
            Progress.AddLogMessage(ident, format, args);
        }
        /// <summary>
        /// Gets the identifikation of the current element ro an arhitrary element
        /// </summary>
        private String      GetLogIdentification(IECInstance elem)
        {
            // A null element means the entity being processed; outside the loops this is null and
            // so is the identification.
            if (elem == null) elem = CurrIfcEntity;
            if (elem == null) return null;

            String  type = elem.ClassDefinition.Name;

            // Guid
            String name = "";
            // A missing or unreadable GlobalId leaves the name empty rather than failing the log
            // call.
            try
                {
                var p = elem.GetPropertyValue("GlobalId");
                if (p != null && !p.IsNull) name = p.StringValue;
                }
            catch(Exception) { }

            String  ret = String.Format(Resources.Log_RecordId, type, name);
            // When the logged element differs from the current one, the current one is appended.
            // The recursion stops after one level because the second call gets CurrIfcEntity
            // itself.
            if (elem != CurrIfcEntity)
                {
                String post = GetLogIdentification(CurrIfcEntity);
                ret = String.Format(Resources.Log_RecordIdCurrElem, ret, post);
                }

            return ret;
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            IfcModel.Dispose();
            // Set to null, so Progress can no longer be used after Dispose.
            IfcModel = null;
        }
        }
}
