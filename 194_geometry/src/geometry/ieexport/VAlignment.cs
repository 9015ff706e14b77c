/*
 * Builds a vertical alignment's EC export. Its line, parabola and arc items are chained in order
 * into one geometry, which is stored on a new instance of the FieldName class. The instance is
 * returned together with a relationship instance keyed by SyncId. The class is looked up once and
 * used both to create the instance and to build the relation. canExport uses isValid and levelName
 * reads the symbology level.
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
    public sealed class VAlignment : Val , geometry.ieexport.IExportItem
    {
        public VAlignment(string name, string sname) : base(name, sname) {}
        
        [return : MarshalAs (UnmanagedType.U1)]
        public bool canExport()
        {
            return isValid();
        }

        public string levelName()
        {
            return Symbology != null ? Symbology.Level.Name : null;
        }

        public void exportSymbology(IGeometry geom) {
            InstanceSymbology(geom);
            if ((geom != null) && (Symbology != null))
                Symbology.instance(geom);
        }
        public IECClass ecClass(IECSchema schema)
        {
            return ieCclass(schema);  
        }
        public List<IECInstance> exportItem(IECSchema schema, int levelid)
        {
            AbstractFactory factory = Factory.DefaultFactory;
            ICurveChainConstruction builder = factory.NewCurveChain();
            // Only lines, parabolas and arcs are chained; other item types are skipped. Errors
            // here happen before the try and reach the caller.
            foreach (CurveItem c in Items)
            {
                CurveLine curveLine = c as CurveLine;
                if (curveLine != null)
                {
                    builder.AddCurve(curveLine.createCurve(factory));
                }
                else
                {
                    CurveParabola curveParabola = c as CurveParabola;
                    if (curveParabola != null)
                        builder.AddCurve(curveParabola.createCurve(factory));
                    else
                    {
                        CurveArc curveArc = c as CurveArc;
                        if (curveArc != null)
                            builder.AddCurve(curveArc.createCurve(factory));
                    }
                }
            }
            try
            {
                IECClass ieClass = schema[FieldName];
                IECInstance instance = ieClass.CreateInstance();
                Instance(instance);
                IECGeometryValue geom = (IECGeometryValue) instance["Geometry"];
                geom.GeometryValue = (IGeometry) builder;
                exportSymbology(geom.GeometryValue);
                
               // The instance and its relationship are combined into one list, so exportItems adds
               // both to the change set.
               return GeometryAlgo.CreateInstances(instance, GeometryAlgo.AddECRelationInstance(SyncId, ieClass, instance, schema));
            }
            catch (Exception e)
            {
                // Failures after the chain is built are logged, and null is returned.
                icm.Log.Error(string.Format("An error occurred while running Export function [VAlignment]! [{0}]", e.ToString()));
            }
            return null;
        }

    }
}
