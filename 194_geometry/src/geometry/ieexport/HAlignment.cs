/*
 * Turns a horizontal alignment's curve items into one EC instance that carries a curve chain as
 * its geometry. exportItem chains the lines, spirals and arcs in Items order. It then creates an
 * instance of the FieldName class, fills it through Instance, stores the chain as its Geometry and
 * applies symbology. canExport defers to isValid.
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
    public sealed class HAlignment : Hal , geometry.ieexport.IExportItem
    {
        public HAlignment(string name, string sname) : base(name, sname) {}
        
        [return : MarshalAs (UnmanagedType.U1)]
        public bool canExport() 
        {
            return isValid();
        }


        public void exportSymbology(IGeometry geom) {
            // InstanceSymbology runs on every call; the symbology object is applied only when both
            // the geometry and the symbology exist.
            InstanceSymbology(geom);
            if ((geom != null) && (Symbology != null))
                Symbology.instance(geom);
        }

        public string levelName()
        {
            // Gives null when there is no symbology, which Controller.getId maps to its default
            // level.
            return Symbology != null ? Symbology.Level.Name : null;
        }

        public List<IECInstance> exportItem(IECSchema schema, int levelid)
        {
            IECInstance instance;    
            AbstractFactory factory = Factory.DefaultFactory;
            ICurveChainConstruction builder = factory.NewCurveChain();
            // Items that are not a line, spiral or arc are skipped. This loop runs outside the
            // try, so errors while building curves reach the caller.
            foreach (CurveItem c in Items)
            {
                CurveLine line = c as CurveLine;
                if (line != null)
                {
                    builder.AddCurve(line.createCurve(factory));
                }
                else
                {
                    CurveSpiral curveSpiral = c as CurveSpiral;
                    if (curveSpiral != null)
                        builder.AddCurve(curveSpiral.createCurve(factory));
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
                instance = schema[FieldName].CreateInstance();
                Instance(instance);
                // The property is set only when the class defines it, so classes without
                // HiddenBaseAlignment don't fail here.
                if (instance.ClassDefinition["HiddenBaseAlignment"] != null)
                {
                    instance["HiddenBaseAlignment"].NativeValue = false;
                
                }
                IECGeometryValue geom = (IECGeometryValue) instance["Geometry"];
                // The builder is stored directly as the geometry; if the cast fails, the catch
                // logs it and null is returned.
                geom.GeometryValue = (IGeometry) builder;
                exportSymbology(geom.GeometryValue);
                List<IECInstance> list = new List<IECInstance>();
                list.Add(instance);
                return list;
            }
            catch (Exception e)
            {
                icm.Log.Error(string.Format("An Error occurred while running Export function [HAlignment]! [{0}]", e.ToString()));
            }
            return null;
        }

    }
}
