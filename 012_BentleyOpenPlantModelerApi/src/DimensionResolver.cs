/*
 * Translates a port's size properties into a BMechEndData record and back again. The constructor
 * classifies the port by its runtime type, which sets the end shape and decides which properties
 * are used. Init then reads those properties in millimetres into width, depth and a discipline
 * code. Callers read or change the values through EndData, and UpdateInstance writes width and
 * depth back to the same instance in millimetres.
 */
using System;

using Bentley.Building.Mechanical.Components;
using Bentley.ECObjects.Instance;
using PlantCommonTools = Bentley.Plant.CommonTools.UnitUtility;

namespace Bentley.OpenPlant.Modeler.Api
{
    public class DimensionResolver : IDisposable
    {
        // status: auto disposed
        private BMechEndData _endData;
        private PortType _portType;
        private IECInstance _instance;


        /// <summary>
        /// Stores the instance for UpdateInstance and fills the end data according to _portType,
        /// which the constructor must set first. Round types read one diameter into width and copy
        /// it to depth, so an OUTSIDE_DIAMETER of 114.3 mm gives a width and depth of 114.3.
        /// Rectangular, square and tray ports read NOMINAL_WIDTH and NOMINAL_HEIGHT separately. A
        /// property that cannot be read gives 0 rather than an error.
        /// </summary>
        private void Init(IECInstance instance)
        {
            _instance = instance;

            switch (_portType)
            {
                case PortType.Fluid:
                    {
                        const string NominalDiameter = "OUTSIDE_DIAMETER";
                        Double outerDiameter = 0;
                        if (PlantCommonTools.GetDoubleValueInMM(instance, NominalDiameter, ref outerDiameter))
                            _endData.WidthInMM = outerDiameter;
                        else
                            _endData.WidthInMM = 0;

                        _endData.DepthInMM = _endData.WidthInMM;
                        _endData.Discipline = (ushort)BMechDiscipline.BMdDgnCeTube;
                    }
                    break;

                case PortType.RoundGas:
                    {
                        const string NominalDiameter = "NOMINAL_DIAMETER";
                        Double outerDiameter = 0;
                        if (PlantCommonTools.GetDoubleValueInMM(instance, NominalDiameter, ref outerDiameter))
                            _endData.WidthInMM = outerDiameter;
                        else
                            _endData.WidthInMM = 0;
                        _endData.DepthInMM = _endData.WidthInMM;
                        _endData.Discipline = (ushort)BMechDiscipline.BMdDgnCmStd;
                    }
                    break;

                case PortType.RectangularGas:
                case PortType.SquareGas:
                    {
                        const string NominalWidth = "NOMINAL_WIDTH";
                        Double width = 0;
                        if (PlantCommonTools.GetDoubleValueInMM(instance, NominalWidth, ref width))
                            _endData.WidthInMM = width;
                        else
                            _endData.WidthInMM = 0;

                        const string NominalHeight = "NOMINAL_HEIGHT";
                        Double height = 0;
                        if (PlantCommonTools.GetDoubleValueInMM(instance, NominalHeight, ref height))
                            _endData.DepthInMM = height;
                        else
                            _endData.DepthInMM = 0;

                        _endData.Discipline = (ushort)BMechDiscipline.BMdDgnCmStd;
                    }
                    break;

                case PortType.Tray:
                    {
                        const string NominalWidth = "NOMINAL_WIDTH";
                        Double width = 0;
                        if (PlantCommonTools.GetDoubleValueInMM(instance, NominalWidth, ref width))
                            _endData.WidthInMM = width;
                        else
                            _endData.WidthInMM = 0;

                        const string NominalHeight = "NOMINAL_HEIGHT";
                        Double height = 0;
                        if (PlantCommonTools.GetDoubleValueInMM(instance, NominalHeight, ref height))
                            _endData.DepthInMM = height;
                        else
                            _endData.DepthInMM = 0;

                        _endData.Discipline = (ushort)BMechDiscipline.BMdDgnCeTray;
                    }
                    break;
            }
        }

        /// <summary>
        /// The type tests run in this order and the first match wins. For non-round gas ports, a
        /// RectangularGasPort gives Rectangle and any other gives Square. Tray ports get an
        /// Undefined shape. Any unmatched port type keeps a Round shape but is handled as a tray
        /// for its properties and discipline.
        /// </summary>
        public DimensionResolver(Port port)
        {
            _endData = new BMechEndData();

            if (null != port as FluidPort)
            {
                _endData.Shape = BMdEndShape.Round;
                _portType = PortType.Fluid;
            }
            else if (null != port as RoundGasPort)
            {
                _endData.Shape = BMdEndShape.Round;
                _portType = PortType.RoundGas;
            }
            else if (null != port as NonRoundGasPort)
            {
                if (null != port as RectangularGasPort)
                    _endData.Shape = BMdEndShape.Rectangle;
                else
                    _endData.Shape = BMdEndShape.Square;
                _portType = _endData.Shape == BMdEndShape.Rectangle ? PortType.RectangularGas : PortType.SquareGas;
            }
            else if (null != port as TrayPort)
            {
                _endData.Shape = BMdEndShape.Undefined; // may need change to square in future
                _portType = PortType.Tray;
            }
            else
            {
                _endData.Shape = BMdEndShape.Round; // default
                _portType = PortType.Tray;
            }

            // port.Instance is read after every branch with no null check, so port must not be
            // null.
            Init(port.Instance);
        }

        #region IDisposable Members
        /// <summary>
        /// Drops the end data, after which EndData returns null and the size getters built on this
        /// resolver can no longer read it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                if (null != _endData)
                {
                    IDisposable disposable = _endData as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                    _endData = null;
                }
            }
            else
            {
                GC.SuppressFinalize(this);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Writes the current end data back to the stored instance using the same property names
        /// that Init read. Round types write only the width, so a changed DepthInMM is not saved
        /// for them. Rectangular, square and tray ports write both width and height.
        /// </summary>
        public void UpdateInstance()
        {
            IECInstance instance = null;

            switch (_portType)
            {
                case PortType.Fluid:
                    Double outerDiameter = _endData.WidthInMM;
                    instance = _instance;
                    PlantCommonTools.SetDoubleValueFromMM(ref instance, "OUTSIDE_DIAMETER", outerDiameter);
                    break;

                case PortType.RoundGas:
                    Double diameter = _endData.WidthInMM;
                    instance = _instance;
                    PlantCommonTools.SetDoubleValueFromMM(ref instance, "NOMINAL_DIAMETER", diameter);
                    break;

                case PortType.RectangularGas:
                case PortType.SquareGas:
                case PortType.Tray:
                    Double width = _endData.WidthInMM;
                    instance = _instance;
                    PlantCommonTools.SetDoubleValueFromMM(ref instance, "NOMINAL_WIDTH", width);

                    Double height = _endData.DepthInMM;
                    // The local is reset from _instance before the second write because the ref
                    // call can replace it; this makes the height go to the stored instance.
                    instance = _instance;
                    PlantCommonTools.SetDoubleValueFromMM(ref instance, "NOMINAL_HEIGHT", height);
                    break;
            }
        }

        /// <summary>
        /// Returns the live end data, so changes made through it are exactly what UpdateInstance
        /// writes back.
        /// </summary>
        public BMechEndData EndData
        {
            get { return _endData; }
        }
    } // end of class
} // end of namespace
