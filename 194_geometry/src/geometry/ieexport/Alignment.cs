/*
 * Exports a horizontal and vertical alignment pair as EC instances under one shared short name.
 * For each part present, exportItem exports it and keeps its first instance plus a relationship
 * instance built from the part's sync id, class and instance. When both parts exist, it adds a
 * relationship linking the two. Having neither part, or any exception, gives null. canExport is
 * always true and levelName is always null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Bentley.Geometry.Common; 
using Bentley.GeometryNET;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;


namespace geometry.ieexport
{
    public sealed class Alignment : geometry.ieexport.IExportItem
    {
        private HAlignment hal_;
        private VAlignment  val_;
        private string name_;

        public Alignment(string name) {
          hal_  = null;
          val_  = null;
          name_ = name;
        }

        public HAlignment HorAlignment
        {
            get 
            {
               return this.hal_;
            }
            set 
            {
                this.hal_ = value;
            }
        }

      
        public VAlignment VerAlignment 
        {
          get 
          {

             return this.val_;
          }   
          set 
          {
             this.val_ = value;
          }
        } 

        [return : MarshalAs (UnmanagedType.U1)]
        public bool canExport() {
        return true;
        }
        public string levelName() {
          return null; 
        }

        public void exportSymbology(IGeometry geom) {}

        public List<IECInstance> exportItem(IECSchema schema, int levelid) {
            // Returns null rather than an empty list; Controller.exportItems skips null results.
            if (hal_ == null && val_ == null)
                return null;
            try
            {
                if (hal_ != null)
                    hal_.ShortName = name_;
            
                if (val_ != null)
                    val_.ShortName = name_;
            
                List<IECInstance> alignment = new List<IECInstance>();
                Buddy relationsource = null; 
                Buddy relationtarget = null; 
            
                if (hal_ != null)
                {
                  List<IECInstance> instances = hal_.exportItem(schema, levelid);
                  // Only the first instance of the part's export is used. If that export returned
                  // null or an empty list, this line throws, and the catch logs the error and
                  // returns null.
                  relationsource = new Buddy(hal_.SyncId, schema[hal_.FieldName], instances[0]);
		            	alignment.Add(instances[0]);
			            alignment.Add((IECInstance)GeometryAlgo.AddECRelationInstance(relationsource, schema));
                }


                if (val_ != null)
                {
		              List<IECInstance> instances = val_.exportItem(schema, levelid);
                  relationtarget =new Buddy(val_.SyncId, schema[val_.FieldName], instances[0]);
		            	alignment.Add(instances[0]);
			            alignment.Add((IECInstance)GeometryAlgo.AddECRelationInstance(relationtarget, schema));
                }
                if (relationsource != null && relationtarget != null)
                    alignment.Add((IECInstance)GeometryAlgo.AddECRelationInstance(relationsource, relationtarget, schema));
            return alignment;
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so the caller goes on to the next
                // item.
                icm.Log.Error(string.Format("An Error occurred while running Export function [Alignment]! [{0}]", e.ToString()));
            }
            return null;
        }

    }
}
