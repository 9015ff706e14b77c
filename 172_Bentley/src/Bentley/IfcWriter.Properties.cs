using System;
using System.Collections.Generic;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley
{
    public sealed partial class IfcWriter
    {
        /// <summary>
        /// An instance whose class (or nearest base class) has a where pair in the transform is written only when
        /// its property of that name holds that value, since only such instances read back into that class.
        /// </summary>
        private bool ShouldWriteInstance(IECInstance ecInstance)
        {
            string attrName = null, attrVal = null;
            if (0 != m_transform.ClassWhere(ecInstance.ClassDefinition, ref attrName, ref attrVal))
            {
                return true;
            }
            if (null == ecInstance.ClassDefinition[attrName])
            {
                return true;
            }
            IECPropertyValue value = ecInstance[attrName];
            return null != value && !value.IsNull && string.Equals(value.StringValue, attrVal, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Writes one EC property to the IFC attribute(s) the transform maps it to (the attribute of the same name
        /// when none is mapped). A mapping whose method is "MakeStringGlobalId" writes a new GlobalId when the
        /// property is empty; a real value is converted back by the property's unit. Unset, struct and array
        /// properties, and mappings with a where clause (which only reading resolves), are not written.
        /// </summary>
        private int WriteInstanceProperty(IfcModel pIfcModel, IfcInstance ifcInstance, IECInstance ecInstance, IECProperty ecProperty)
        {
            if (null == ifcInstance)
            {
                return 32768;//BSIERROR: the toolkit made no instance for the class
            }
            if (!(ecProperty.Type is IECPrimitiveType))
            {
                // An array is written as the attribute's list: points as IfcCartesianPoint instances, numbers as REALs.
                IECArrayValue array = ecInstance[ecProperty.Name] as IECArrayValue;
                for (int i = 0; null != array && i < array.Count; i++)
                {
                    if (array[i].NativeValue is Bentley.Geometry.DPoint3d)
                        ifcInstance.AddAggrBN(ecProperty.Name, WritePoint(pIfcModel, "Points", (Bentley.Geometry.DPoint3d)array[i].NativeValue));
                    else
                        ifcInstance.AddAggrBN(ecProperty.Name, array[i].DoubleValue);
                }
                return 0;
            }
            List<string[]> maps = m_transform.PropMapValue(ecInstance, ecProperty.Name);
            if (null == maps)
            {
                maps = new List<string[]>();
                maps.Add(new string[] { ecProperty.Name, null, null });
            }
            IECPropertyValue value = ecInstance[ecProperty.Name];
            bool isNull = null == value || value.IsNull;
            IECType type = ecProperty.Type;
            foreach (string[] map in maps)
            {
                if (null != map[2])
                {
                    continue;
                }
                if ("MakeStringGlobalId" == map[1] && (isNull || 0 == value.StringValue.Length))
                {
                    ifcInstance.PutAttrBN(map[0], pIfcModel.MakeStringGlobalId());
                }
                else if (isNull)
                {
                    continue;
                }
                else if (type == ECObjects.ECObjects.PointType)
                {
                    ifcInstance.PutAttrBN(map[0], WritePoint(pIfcModel, map[0], (Bentley.Geometry.DPoint3d)value.NativeValue));
                }
                else if (type == ECObjects.ECObjects.DoubleType)
                {
                    ifcInstance.PutAttrBN(map[0], value.DoubleValue / pIfcModel.GetUnitConversion(ecProperty));
                }
                else if (type == ECObjects.ECObjects.IntegerType)
                {
                    ifcInstance.PutAttrBN(map[0], value.IntValue, SdaiPrimitiveType.INTEGER);
                }
                else if (type == ECObjects.ECObjects.BooleanType)
                {
                    ifcInstance.PutAttrBN(map[0], (bool)value.NativeValue ? 1 : 0, SdaiPrimitiveType.BOOLEAN);
                }
                else
                {
                    ifcInstance.PutAttrBN(map[0], value.StringValue);
                }
            }
            return 0;
        }

        /// <summary>
        /// A point property's value as the entity its attribute refers to: an IfcDirection (DirectionRatios) for an
        /// axis, direction or orientation, else an IfcCartesianPoint (Coordinates).
        /// </summary>
        private static IfcInstance WritePoint(IfcModel pIfcModel, string attrName, Bentley.Geometry.DPoint3d point)
        {
            bool direction = attrName.Contains("Axis") || attrName.Contains("Direction") || attrName == "Orientation";
            IfcInstance ifcPoint = pIfcModel.CreateInstanceBN(direction ? "IfcDirection" : "IfcCartesianPoint");
            foreach (double coordinate in new[] { point.X, point.Y, point.Z })
                ifcPoint.AddAggrBN(direction ? "DirectionRatios" : "Coordinates", coordinate);
            return ifcPoint;
        }
    }
}
