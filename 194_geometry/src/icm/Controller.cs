/*
 * Wraps a DesignSync connection to an icm.dgn repository. open imports the civil schema and
 * initialises the connection. Layers and export items are then written through change sets, and
 * layers and geometry items are read back from QueryAll results. Until exportTable fills the level
 * table, every exported item gets level 64. Dispose closes the DGN connection and then disposes
 * the sync connection.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;

using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;

using Bentley.DesignSync;
using Bentley.DesignSync.Interfaces;

using Bentley.DgnECPlugin;

namespace icm
{
    using System = global::System;
    
    internal sealed unsafe partial class Controller : global::System.IDisposable
    {
        /// <summary>
        /// Level id used when there is no level table or the item has no level name.
        /// </summary>
        private const int default_level=64;
        private Sessions.SyncConnection connection_;
        private Dictionary<string, int> levels_;

        // ctor
        public Controller() {
            connection_ = null;
            // levels_ stays null until exportTable assigns it.
            levels_ = null;
            this.connection_ = new Sessions.SyncConnection();
        }

        private void release()
        {
            // The DGN connection is closed through DesignSyncHelper before the sync connection
            // itself is disposed. This runs only from Dispose(true).
            global::Bentley.DesignSync.DesignSyncHelper.Close(this.connection_.DgnConnection());
            System.IDisposable obj = (System.IDisposable)this.connection_;
            if (obj != null)
                obj.Dispose();
        }

        // open an existed icm.dgn
        //
        // dgnName connect to specific dgn, sqlite file
        //
        [return : MarshalAs (UnmanagedType.U1)]
        public bool open(string name) {
            // Open is not attempted if the static schema failed to load. On success the schema is
            // imported into the DGN connection before Initialize runs.
            if (Controller.civilConsensusSchema != null && this.connection_.Open(name))
            {
              global::Bentley.DesignSync.DesignSyncHelper.TryImport (
                Controller.civilConsensusSchema,
                  this.connection_.DgnConnection ()
              );

              this.connection_.Initialize("Initialize");
              return true;
            }
            return false;
        }

        // Initialize vision 
        public void initVision()
        {
            // Registers a vision.ElementHandler over this connection as the delegate DgnECPlugin
            // uses to get the element for an EC instance.
            GetElementForInstance get_instance = new GetElementForInstance(new vision.ElementHandler(connection_).GetElementForInstance);
    		DgnECPluginHelper.SetElementForInstanceDelegate(connection_.DgnConnection(), get_instance);
        }

        // get feature level id
        private int getId(string name) {
            // When the name is missing from a loaded table, TryGetValue writes 0 into id. So an
            // absent name yields 0, while a null name or no table yields 64.
            int id = default_level;
            if( name != null &&
                levels_ != null) {
                levels_.TryGetValue(name, out id);
            }
            return id;
        }

        //
        // dump the archived icm.dgn to xml file
        //
  			[return : MarshalAs (UnmanagedType.U1)]
        public bool DumpIcmFile(string o) {
           // Every repository instance is serialized into one XML file at path o, which is created
           // or overwritten. With no instances, no file is made and false is returned.
           IList<IECInstance> list = this.connection_.QueryAll();                
           if (list.Count >= 1)
           {
               using(FileStream stream1 = new FileStream(o, FileMode.Create))
               using(ECInstanceXmlStreamWriter writer1 = new ECInstanceXmlStreamWriter(stream1))
               {    
                    foreach(IECInstance i in list)
                    {
                        writer1.Serialize(i);
                    }    
                    writer1.Close();
               }
                return true;
            }  
            return false;
        }

        //
        // export feature level to UDC and icm.dgn
        //
        public void exportTable(Dictionary<string, layer.Layer> layers,
                                string defaultLayerName)
        {
            // The level ids returned by LayersCreator replace levels_, and getId uses them in
            // later exportItems calls.
            LayersCreator creator = new LayersCreator(this.connection_);
            creator.Layers      = layers;
            creator.DefaultName = defaultLayerName;
            this.levels_ = creator.create();
        }

        // export the all the alignment, lpoint to maxml
        [return : MarshalAs (UnmanagedType.U1)]
        public bool exportItems(List<geometry.ieexport.IExportItem> list)
        {
            // An empty list or an invalid connection returns before anything is written. The
            // method returns true on every path.
            if(list.Count < 1 || !connection_.isValid())
                return true;
            
            
            ChangeSet changeSet1 = null;

            // All instances go into one change set, so the repository receives them in a single
            // UpdateRepository call. Repository.EcInstance is added first as a new element.
            using (changeSet1 = new global::Bentley.EC.Persistence.ChangeSet(true))
            {
                changeSet1.Add(geometry.Repository.EcInstance, ChangeSetElementState.New);
                foreach (geometry.ieexport.IExportItem item in list)
                {
                   
                    // Each item is exported with the level id for its level name. Null instance
                    // lists and null instances are skipped.
                    int levelid = this.getId(item.levelName());
                    IList<IECInstance> items = item.exportItem(Controller.civilConsensusSchema, levelid);
                    if (items == null)
                        continue;
                    
                    foreach(IECInstance i in items)
                    {
                        if(i != null)
                            changeSet1.Add(i, ChangeSetElementState.New);
                    }
                }
                connection_.UpdateRepository(changeSet1, "Populate repository");
            }
            return true;
        }

        // read all the Layers instance from ic.dgn
        public Dictionary<string, layer.Layer> importTable()
        {
            LayersExtractor creator = new LayersExtractor(this.connection_);
            creator.extract();
            return creator.Layers;
        }

        // create Relations with Source to Target 
        public relation.Relations createRelationTable(IList<IECInstance> instances)
        {
            relation.Relations table = new relation.Relations();
            foreach (IECInstance i in instances)
            {
                // Only relationship instances accepted by isAvailbeReleationShip enter the table;
                // all other instances are ignored here.
                IECRelationshipInstance relationShip = i as IECRelationshipInstance;
                if (relationShip != null && relation.Relations.isAvailbeReleationShip(relationShip))
                {
                    table.add(relationShip);
                }
            }
            return table;
        }
    
        // Aligniment 
        // VPI
        // Corrdinate
        // return list of AbstraceItem
        public unsafe List<geometry.ieimport.IImportItem> importItems(belleno.ie.DexDrawDictionary* drawDictionary)
        {
            // Returns null, not an empty list, when the repository holds no instances.
            IList<IECInstance> list = this.connection_.QueryAll();
            if (list.Count == 0)
            {
                return null;
            }
            // The table is built from the same query result, so each non-relationship instance can
            // look up its related entries by InstanceId.
            relation.Relations table = createRelationTable(list);
            DgnRepositoryConnection connection = null;
            new DgnRepositoryConnectionAccessor();
            
            // Fetches the DgnRepositoryConnection stored on the DGN connection to supply the
            // DgnModel passed to GeometryHelper.GetItems.
            Bentley.Collections.NamedValueAccessor<DgnRepositoryConnectionAccessor, DgnRepositoryConnection>.TryGetFrom(connection_.DgnConnection(), out connection);
            
            List <geometry.ieimport.IImportItem> result = new List <geometry.ieimport.IImportItem>();

            foreach (IECInstance item in list)
            {
                if (item == null)
                    continue; 
                
                // Relationship instances are used only through the table. Every other instance is
                // converted, and null conversions are dropped.
                if (item as IECRelationshipInstance == null)
                {
                    geometry.ieimport.IImportItem ele = geometry.GeometryHelper.GetItems(item, table.getItem(item.InstanceId), connection.DgnModel, drawDictionary);
                    if (ele != null)
                        result.Add(ele);
                }
            }
            return result;
        }

         /// <summary>
         /// Loaded once at class initialisation and shared by all controllers; both open and
         /// exportItems depend on it.
         /// </summary>
         private static IECSchema civilConsensusSchema = (IECSchema) Sessions.Schemas.Civil();

        /// <summary>
        /// The connection is released only when disposing is true.
        /// </summary>
        protected void Dispose([MarshalAs (UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
                this.release();
        }

        public void Dispose()
        {
            this.Dispose(true);

            System.GC.SuppressFinalize(this);
        }

    }
}
