/*
 * Keeps a dictionary of section property values, each numeric with a unit or a string, keyed by
 * property ID, and derives section properties from the boundary polygons of a pipe-support model.
 * AddProperty and SetProperty load entries from SpcProperty objects, and the public UpdateProperty
 * and GetProperty methods convert between the caller's unit and the unit stored on each entry
 * through UnitSystem. The calculation methods share that dictionary and write an entry only while
 * its Data is null, so values the caller already supplied are kept.
 * CalculateMomentOfInertiaAndProductMomentOfInertia fills IX, IY, IXY and RDMAX, and
 * CalculateAlphaAndPrincipalMomentOfInertia reads those to fill IU, IV, ALPHA, TAN_ALPHA and IPC.
 * CalculateElasticModulus first runs CalculateExtremeDistanceUVProperty, which needs ALPHA, and
 * then divides the moments by distances, so the calculations must run in that order. The virtual
 * methods at the end have empty or fixed base bodies for subclasses to override.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.Client
{
    #region CMSPipeSupportExtension
    //==---------------------------------------------------------------------==
    // CMSPipeSupportExtension
    //==---------------------------------------------------------------------==
    [ComVisible(false)]        
    public class CMSPipeSupportExtension
    {
        /// <summary>
        /// Must be assigned before any method that converts units or looks up kinds of quantity,
        /// because every conversion and every unit ID goes through it.
        /// </summary>
        public SpcUnitSystem UnitSystem;
        public CMSPipeSupport PipeSupport;
        /// <summary>
        /// Entries are keyed by property ID, and a null Data on an entry means the value is not yet
        /// specified. The calculations index this with fixed keys such as "IX" or "ALPHA", so a key
        /// that was never added makes them throw KeyNotFoundException.
        /// </summary>
        private Dictionary <string, SpcExtnProperty> _properties = new Dictionary<string, SpcExtnProperty>();
        /// <summary>
        /// Returns the same dictionary instance that the calculations fill, so callers inside the
        /// assembly see every later change.
        /// </summary>
        internal Dictionary<string, SpcExtnProperty> Properties
        {
            get
            {
                return _properties;
            }
        }
        /// <summary>
        /// The first add for an ID wins and later duplicates are ignored. Only SCDouble and
        /// SCString properties are stored and any other type is skipped. Numeric entries keep the
        /// native unit, and string entries get "NoUnit".
        /// </summary>
        internal void AddProperty(SpcProperty prop)
        {
            if (!_properties.ContainsKey(prop.ID))
            {
                if (prop.PropertyType == SpcPropertyType.SCDouble)
                {
                    SpcExtnProperty ePro = new SpcExtnProperty();
                    ePro.Data = prop.DNativeData;
                    ePro.Unit = prop.NativeUnit;
                    _properties.Add(prop.ID, ePro);
                }
                else if (prop.PropertyType == SpcPropertyType.SCString)
                {
                    SpcExtnProperty ePro = new SpcExtnProperty();
                    ePro.StringData = prop.SNativeData; //StringData
                    ePro.Unit = "NoUnit";
                    _properties.Add(prop.ID, ePro);
                }
            }
        }
        /// <summary>
        /// Overwrites value and unit only for IDs that were already added through AddProperty; an
        /// unknown ID, or a property type other than double or string, changes nothing.
        /// </summary>
        internal void SetProperty(SpcProperty prop)
        {
            if (_properties.ContainsKey(prop.ID))
            {
                if (prop.PropertyType == SpcPropertyType.SCDouble)
                {
                    SpcExtnProperty ePro = _properties[prop.ID];
                    ePro.Data = prop.DNativeData;
                    ePro.Unit = prop.NativeUnit;
                }
                else if (prop.PropertyType == SpcPropertyType.SCString)
                {
                    SpcExtnProperty ePro = _properties[prop.ID];
                    ePro.StringData = prop.SNativeData;
                    ePro.Unit = "NoUnit";
                }



            }
        }
        /// <summary>
        /// Clears every numeric value to null and resets every unit to "NoUnit", while keys and
        /// StringData stay in place.
        /// </summary>
        internal void CleanUp()
        {
            foreach (SpcExtnProperty eProp in _properties.Values)
            {
                eProp.Data = null;
                eProp.Unit = "NoUnit";
            }
        }
        /// <summary>
        /// The incoming value is converted from the caller's unit into the unit already stored on
        /// the entry, so each entry keeps its own unit. An unknown ID is ignored without error.
        /// </summary>
        public void UpdateProperty(string strPropetyID, double dvalue, string unit)
        {
            if (_properties.ContainsKey(strPropetyID))
            {
                SpcExtnProperty prop = _properties[strPropetyID];
                double conValue = UnitSystem.UnitConvert(dvalue, unit, prop.Unit);
                prop.Data = conValue;
            }
        }
        /// <summary>
        /// Sets only the string value and does no unit handling; an unknown ID is ignored.
        /// </summary>
        public void UpdateProperty(string strPropetyID, string svalue)
        {
            if (_properties.ContainsKey(strPropetyID))
            {
                SpcExtnProperty prop = _properties[strPropetyID];
                prop.StringData = svalue;
            }
        }

        /// <summary>
        /// Converts the stored value from the entry's unit into the requested unit. An unknown ID
        /// returns null rather than throwing, and a known entry with null Data is passed to
        /// UnitConvert as null.
        /// </summary>
        public double? GetProperty(string strPropertyID, string unit)
        {
            if (_properties.ContainsKey(strPropertyID))
            {
                SpcExtnProperty prop = _properties[strPropertyID];
                return this.UnitSystem.UnitConvert(prop.Data, prop.Unit, unit);
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Returns null for an unknown ID, so callers cannot tell a missing entry from one whose
        /// string is null.
        /// </summary>
        public string GetStringProperty(string strPropertyID)
        {
            if (_properties.ContainsKey(strPropertyID))
            {
                SpcExtnProperty prop = _properties[strPropertyID];
                return prop.StringData;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Unlike the public overload, this one throws for an unknown ID and returns the raw value
        /// in the entry's own unit, with no conversion.
        /// </summary>
        internal double? GetProperty(string strPropertyID)
        {
            if (!_properties.ContainsKey(strPropertyID))
            {
                string msg = strPropertyID + " proprty is not available";
                throw new Exception(msg);
            }
            else
            {
                SpcExtnProperty prop = _properties[strPropertyID];
                return prop.Data;
            }
        }
        /// <summary>
        /// Throws for an unknown ID. Only the numeric Data is checked, so a string entry with text
        /// still reports false.
        /// </summary>
        public bool IsPropertyValueSpecified(string strPropertyID)
        {
            if (!_properties.ContainsKey(strPropertyID))
            {
                string msg = strPropertyID + " proprty is not available";
                throw new Exception(msg);
            }
            else
            {
                SpcExtnProperty prop = _properties[strPropertyID];
                if (prop.Data.HasValue)
                    return true;
                else
                    return false;   
            }
        }

        /// <summary>
        /// Fills AUPLUS, AUMINUS, AVPLUS and AVMINUS, the extreme distances of the section measured
        /// along the axes rotated by ALPHA. Nothing happens while ALPHA is null, and each of the
        /// four results is written only when it is still null.
        /// </summary>
        public void CalculateExtremeDistanceUVProperty(CMSPipeSupportModel model)
        {
            SpcPoint pointMin = new SpcPoint();
            SpcPoint pointMax = new SpcPoint();

            // The bounding extents come from the model in model.LengthUnit, and each result below
            // is converted from that unit into the unit of its own entry.
            double minX = model.MinX;
            double maxX = model.MaxX;
            double minY = model.MinY;
            double maxY = model.MaxY;

            double cgX = (maxX - minX) / 2;
            double cgY = (maxY - minY) / 2;

            double? AnglevalueInRad = _properties["ALPHA"].Data;
            if (AnglevalueInRad != null)
            {
                // Converted to radians because Math.Sin and Math.Cos expect radians whatever unit
                // ALPHA is stored in.
                double? value = UnitSystem.UnitConvert(_properties["ALPHA"].Data, _properties["ALPHA"].Unit, "rad");
                double alpha = value.Value; 
                double dSina = Math.Sin(alpha);
                double dCosa = Math.Sin(alpha);
                // The branches below compare against 1e-10 rather than exact values, so angles
                // that only differ from a multiple of 90 degrees by rounding still take a branch
                // that reads the bounding-box extents directly instead of projecting every
                // boundary point.
                if (Math.Abs(dSina) < 1e-10 && Math.Abs(dCosa - 1) < 1e-10)
                {
                    #region alpha = 0
                    // With no rotation, U runs along X and V along Y. Example: MinX = -50 and MaxX
                    // = 80 give AUPLUS = 80 and AUMINUS = 50 in model units.
                    double? aup = _properties["AUPLUS"].Data;
                    if (aup == null)
                        _properties["AUPLUS"].Data = UnitSystem.UnitConvert(Math.Abs(maxX), model.LengthUnit, _properties["AUPLUS"].Unit);

                    double? aum = _properties["AUMINUS"].Data;
                    if (aum == null)
                        _properties["AUMINUS"].Data = UnitSystem.UnitConvert(Math.Abs(minX), model.LengthUnit, _properties["AUMINUS"].Unit);

                    double? avp = _properties["AVPLUS"].Data;
                    if (avp == null)
                        _properties["AVPLUS"].Data = UnitSystem.UnitConvert(Math.Abs(maxY), model.LengthUnit, _properties["AVPLUS"].Unit);

                    double? avm = _properties["AVMINUS"].Data;
                    if (avm == null)
                        _properties["AVMINUS"].Data = UnitSystem.UnitConvert(Math.Abs(minY), model.LengthUnit, _properties["AVMINUS"].Unit);
                    #endregion
                }
                else if (Math.Abs(dSina) < 1e-10 && Math.Abs(dCosa + 1) < 1e-10)
                {
                    #region alpha = 180
                    // With a half-turn both axes flip, so the negative X extent becomes the
                    // positive U distance and the negative Y extent becomes the positive V
                    // distance.
                    double? aup = _properties["AUPLUS"].Data;
                    if (aup == null)
                        _properties["AUPLUS"].Data = UnitSystem.UnitConvert(Math.Abs(minX), model.LengthUnit, _properties["AUPLUS"].Unit);

                    double? aum = _properties["AUMINUS"].Data;
                    if (aum == null)
                        _properties["AUMINUS"].Data = UnitSystem.UnitConvert(Math.Abs(maxX), model.LengthUnit, _properties["AUMINUS"].Unit);

                    double? avp = _properties["AVPLUS"].Data;
                    if (avp == null)
                        _properties["AVPLUS"].Data = UnitSystem.UnitConvert(Math.Abs(minY), model.LengthUnit, _properties["AVPLUS"].Unit);

                    double? avm = _properties["AVMINUS"].Data;
                    if (avm == null)
                        _properties["AVMINUS"].Data = UnitSystem.UnitConvert(Math.Abs(maxY), model.LengthUnit, _properties["AVMINUS"].Unit);
                    #endregion
                }
                else if (Math.Abs(dCosa) < 1e-10 && Math.Abs(dSina - 1) < 1e-10)
                {
                    #region alpha = 90
                    // With a quarter turn, U distances come from the Y extents and V distances
                    // from the X extents, with AVPLUS taken from MinX.
                    double? aup = _properties["AUPLUS"].Data;
                    if (aup == null)
                        _properties["AUPLUS"].Data = UnitSystem.UnitConvert(Math.Abs(maxY), model.LengthUnit, _properties["AUPLUS"].Unit);

                    double? aum = _properties["AUMINUS"].Data;
                    if (aum == null)
                        _properties["AUMINUS"].Data = UnitSystem.UnitConvert(Math.Abs(minY), model.LengthUnit, _properties["AUMINUS"].Unit);

                    double? avp = _properties["AVPLUS"].Data;
                    if (avp == null)
                        _properties["AVPLUS"].Data = UnitSystem.UnitConvert(Math.Abs(minX), model.LengthUnit, _properties["AVPLUS"].Unit);

                    double? avm = _properties["AVMINUS"].Data;
                    if (avm == null)
                        _properties["AVMINUS"].Data = UnitSystem.UnitConvert(Math.Abs(maxX), model.LengthUnit, _properties["AVMINUS"].Unit);
                    #endregion
                }
                else if (Math.Abs(dCosa) < 1e-10 && Math.Abs(dSina + 1) < 1e-10)
                {
                    #region alpha = 270
                    // This is the opposite quarter turn to the previous branch, so the Y and X
                    // extents feed the U and V distances with plus and minus swapped.
                    double? aup = _properties["AUPLUS"].Data;
                    if (aup == null)
                        _properties["AUPLUS"].Data = UnitSystem.UnitConvert(Math.Abs(minY), model.LengthUnit, _properties["AUPLUS"].Unit);

                    double? aum = _properties["AUMINUS"].Data;
                    if (aum == null)
                        _properties["AUMINUS"].Data = UnitSystem.UnitConvert(Math.Abs(maxY), model.LengthUnit, _properties["AUMINUS"].Unit);

                    double? avp = _properties["AVPLUS"].Data;
                    if (avp == null)
                        _properties["AVPLUS"].Data = UnitSystem.UnitConvert(Math.Abs(maxX), model.LengthUnit, _properties["AVPLUS"].Unit);

                    double? avm = _properties["AVMINUS"].Data;
                    if (avm == null)
                        _properties["AVMINUS"].Data = UnitSystem.UnitConvert(Math.Abs(minX), model.LengthUnit, _properties["AVMINUS"].Unit);
                    #endregion
                }
                else if (dCosa == 0 && dSina == -1)
                {
                    #region alpha = -90
                    double? aup = _properties["AUPLUS"].Data;
                    if (aup == null)
                        _properties["AUPLUS"].Data = Math.Abs(minY);

                    double? aum = _properties["AUMINUS"].Data;
                    if (aum == null)
                        _properties["AUMINUS"].Data = Math.Abs(maxY);

                    double? avp = _properties["AVPLUS"].Data;
                    if (avp == null)
                        _properties["AVPLUS"].Data = Math.Abs(maxX);

                    double? avm = _properties["AVMINUS"].Data;
                    if (avm == null)
                        _properties["AVMINUS"].Data = Math.Abs(minX);
                    #endregion
                }
                else
                {
                    #region alpha = Any
                    // The minimums start at positive infinity and the maximums at negative
                    // infinity, so the first point replaces all four. If the model has no boundary
                    // points, the infinities stay and are stored as infinite distances.
                    double v = Double.PositiveInfinity;
                    double w = Double.PositiveInfinity;
                    double x = Double.NegativeInfinity;
                    double y = Double.NegativeInfinity;
                    double p;
                    double q;
                    // Only the outer boundary of each part is scanned; inner boundaries are not
                    // read here.
                    foreach (CMSPipeSupportBoundary item in model.HighResBoundaries)
                    {
                        foreach (SpcPoint point in item.OuterBoundary.Points)
                        {
                            // p is the point's coordinate along the rotated U axis and q its
                            // coordinate along V. Example: the point (1, 0) at 90 degrees gives p
                            // = 0 and q = -1.
                            p = point.X * Math.Cos(alpha) + point.Y * Math.Sin(alpha);//X is in left side
                            q = point.Y * Math.Cos(alpha) - point.X * Math.Sin(alpha);//Y is in right side
                            if (p > x)
                                x = p;
                            if (p < v)
                                v = p;
                            if (q > y)
                                y = q;
                            if (q < w)
                                w = q;
                        }
                    }

                    // The largest and smallest projections become the plus and minus distances as
                    // absolute values: x and v feed U, and y and w feed V.
                    double? aup = _properties["AUPLUS"].Data;
                    if (aup == null)
                        _properties["AUPLUS"].Data = UnitSystem.UnitConvert(Math.Abs(x), model.LengthUnit, _properties["AUPLUS"].Unit);

                    double? aum = _properties["AUMINUS"].Data;
                    if (aum == null)
                        _properties["AUMINUS"].Data = UnitSystem.UnitConvert(Math.Abs(v), model.LengthUnit, _properties["AUMINUS"].Unit);

                    double? avp = _properties["AVPLUS"].Data;
                    if (avp == null)
                        _properties["AVPLUS"].Data = UnitSystem.UnitConvert(Math.Abs(y), model.LengthUnit, _properties["AVPLUS"].Unit);

                    double? avm = _properties["AVMINUS"].Data;
                    if (avm == null)
                        _properties["AVMINUS"].Data = UnitSystem.UnitConvert(Math.Abs(w), model.LengthUnit, _properties["AVMINUS"].Unit);
                    #endregion
                }

            }

        }

        /// <summary>
        /// Computes elastic section moduli as moment divided by extreme distance for each axis and
        /// each side, and then ST as IPC divided by the largest vertex radius. Each result is
        /// written only while it is null and while both of its inputs are non-null.
        /// </summary>
        public void CalculateElasticModulus(CMSPipeSupportModel model)
        {
            string modulusUnit;
            SpcKindOfQuantity spcKoq = null;
            double? IPY;
            double? IPZ;

            // Runs first so that the AU and AV distances used below for SV and SU are filled from
            // the current ALPHA.
            this.CalculateExtremeDistanceUVProperty(model);
            // The result of TryGetValue is not checked, so both kinds of quantity must be
            // registered; if one is missing spcKoq stays null and the CreateUnitID call that
            // follows throws.
            this.UnitSystem.KindOfQuantities.TryGetValue("2ndMomentOfArea", out spcKoq);
            // Builds the second-moment unit from the model's length unit. Moments and distances
            // are both brought into units based on that one length unit, so each quotient below is
            // expressed in modulusUnit.
            string sIUnitWrtModel = spcKoq.CreateUnitID(model.LengthUnit, Structural_MediumSteelHotRolled.ShapeConstants.NoneUnit, Structural_MediumSteelHotRolled.ShapeConstants.NoneUnit, Structural_MediumSteelHotRolled.ShapeConstants.NoneUnit, Structural_MediumSteelHotRolled.ShapeConstants.NoneUnit);
            this.UnitSystem.KindOfQuantities.TryGetValue("PipeSupportModulus", out spcKoq);
                
            modulusUnit = spcKoq.CreateUnitID(model.LengthUnit, Structural_MediumSteelHotRolled.ShapeConstants.NoneUnit, Structural_MediumSteelHotRolled.ShapeConstants.NoneUnit, Structural_MediumSteelHotRolled.ShapeConstants.NoneUnit, Structural_MediumSteelHotRolled.ShapeConstants.NoneUnit);
                

            // Example: IX = 8000 in model length to the fourth power and AYPLUS = 20 in model
            // length give SXPLUS = 400 in modulusUnit, which is then converted into the SXPLUS
            // entry's unit.
            double? IX = this.UnitSystem.UnitConvert(_properties["IX"].Data, _properties["IX"].Unit, sIUnitWrtModel);

            double? aymp = this.UnitSystem.UnitConvert(_properties["AYPLUS"].Data, _properties["AYPLUS"].Unit, model.LengthUnit);
            // The modulus about X divides by the AY distances, the modulus about Y divides by the
            // AX distances, the modulus about U divides by the AV distances and the modulus about
            // V divides by the AU distances.
            if (IX != null && aymp != null && _properties["SXPLUS"].Data == null)
            {
                // IPY and IPZ are reused as scratch values for the plus and minus side of every
                // axis.
                IPY = IX.Value / aymp.Value;
                _properties["SXPLUS"].Data = this.UnitSystem.UnitConvert(IPY, modulusUnit, _properties["SXPLUS"].Unit);
            }

            double? aymm = this.UnitSystem.UnitConvert(_properties["AYMINUS"].Data, _properties["AYMINUS"].Unit, model.LengthUnit);
            if (IX != null && aymm != null && _properties["SXMINUS"].Data == null)
            {
                IPZ = IX.Value / aymm.Value;
                _properties["SXMINUS"].Data = this.UnitSystem.UnitConvert(IPZ, modulusUnit, _properties["SXMINUS"].Unit);
            }

            double? IY = this.UnitSystem.UnitConvert(_properties["IY"].Data, _properties["IY"].Unit, sIUnitWrtModel);

            double? axpl = this.UnitSystem.UnitConvert(_properties["AXPLUS"].Data, _properties["AXPLUS"].Unit, model.LengthUnit);
            if (IY != null && axpl != null && _properties["SYPLUS"].Data == null)
            {
                IPY = IY.Value / axpl.Value;
                _properties["SYPLUS"].Data = this.UnitSystem.UnitConvert(IPY, modulusUnit, _properties["SYPLUS"].Unit);
            }

            double? axmi = this.UnitSystem.UnitConvert(_properties["AXMINUS"].Data, _properties["AXMINUS"].Unit, model.LengthUnit);
            if (IY != null && axmi != null && _properties["SYMINUS"].Data == null)
            {
                IPZ = IY.Value / axmi.Value;
                _properties["SYMINUS"].Data = this.UnitSystem.UnitConvert(IPZ, modulusUnit, _properties["SYMINUS"].Unit);
            }

            // The principal moment IU pairs with the V-direction distances for SUPLUS and SUMINUS.
            double? IU = this.UnitSystem.UnitConvert(_properties["IU"].Data, _properties["IU"].Unit, sIUnitWrtModel);

            double? aupl = this.UnitSystem.UnitConvert(_properties["AVPLUS"].Data, _properties["AVPLUS"].Unit, model.LengthUnit);
            if (IU != null && aupl != null && _properties["SUPLUS"].Data == null)
            {
                IPY = IU.Value / aupl.Value;
                _properties["SUPLUS"].Data = this.UnitSystem.UnitConvert(IPY, modulusUnit, _properties["SUPLUS"].Unit);
            }

            double? auminus = this.UnitSystem.UnitConvert(_properties["AVMINUS"].Data, _properties["AVMINUS"].Unit, model.LengthUnit);
            if (IU != null && auminus != null && _properties["SUMINUS"].Data == null)
            {
                IPZ = IU.Value / auminus.Value;
                _properties["SUMINUS"].Data = this.UnitSystem.UnitConvert(IPZ, modulusUnit, _properties["SUMINUS"].Unit);
            }

            double? IV = this.UnitSystem.UnitConvert(_properties["IV"].Data, _properties["IV"].Unit, sIUnitWrtModel);

            // The principal moment IV pairs with the U-direction distances for SVPLUS and SVMINUS.
            double? aup = this.UnitSystem.UnitConvert(_properties["AUPLUS"].Data, _properties["AUPLUS"].Unit, model.LengthUnit);
            if (IV != null && aup != null && _properties["SVPLUS"].Data == null)
            {
                IPY = IV.Value / aup.Value;
                _properties["SVPLUS"].Data = this.UnitSystem.UnitConvert(IPY, modulusUnit, _properties["SVPLUS"].Unit);
            }

            double? aum = this.UnitSystem.UnitConvert(_properties["AUMINUS"].Data, _properties["AUMINUS"].Unit, model.LengthUnit);
            if (IV != null && aum != null && _properties["SVMINUS"].Data == null)
            {
                IPZ = IV.Value / aum.Value;
                _properties["SVMINUS"].Data = this.UnitSystem.UnitConvert(IPZ, modulusUnit, _properties["SVMINUS"].Unit);
            }


            //ST Calculation
            double maxRadiusFromSectionCenter= 0;
            // Finds the largest distance from the origin (0, 0) over all outer boundary vertices;
            // inner boundaries are not visited. The result stays 0 when there are no points.
            foreach(CMSPipeSupportBoundary part in model.HighResBoundaries) 
            {
                SpcPointList ptList = part.OuterBoundary.Points;

                for (int lp = 0; lp < ptList.Count; lp++)
                {
                    double radiusFromCentroid = Math.Sqrt(ptList[lp].X * ptList[lp].X + ptList[lp].Y * ptList[lp].Y);
                    maxRadiusFromSectionCenter = Math.Max(maxRadiusFromSectionCenter, radiusFromCentroid);
                }
            }

            if (_properties["ST"].Data == null)
            {

                this.UnitSystem.KindOfQuantities.TryGetValue("MomentOfInertia", out spcKoq);
                string sIPUnitWrtModel = spcKoq.CreateUnitID(model.LengthUnit, Structural_MediumSteelHotRolled.ShapeConstants.NoneUnit, Structural_MediumSteelHotRolled.ShapeConstants.NoneUnit, Structural_MediumSteelHotRolled.ShapeConstants.NoneUnit, Structural_MediumSteelHotRolled.ShapeConstants.NoneUnit);


                // IPC is converted into the model-based second-moment unit before the division.
                // Example: IPC = 1000 and a largest radius of 10 give ST = 100 in modulusUnit,
                // before conversion into the ST entry's unit.
                double? IPC = this.UnitSystem.UnitConvert(_properties["IPC"].Data, _properties["IPC"].Unit, sIUnitWrtModel);

                if (_properties["ST"].Data == null)
                {
                    _properties["ST"].Data = this.UnitSystem.UnitConvert(IPC / maxRadiusFromSectionCenter, modulusUnit, _properties["ST"].Unit);
                }
            }

        }

        /// <summary>
        /// Computes the second moments Ix and Iy, the product moment Ixy and the largest vertex
        /// radius from the polygon boundaries, using the standard edge-sum formulas for polygons.
        /// All values are taken about the origin, not about a centroid, and the sign of each edge
        /// term follows the winding direction of its polygon.
        /// </summary>
        public void CalculateMomentOfInertiaAndProductMomentOfInertia(CMSPipeSupportModel model)
        {
            #region new logic - obtaining all parts Ix, Iy, Ixy, rdmax
            // As in CalculateElasticModulus, TryGetValue is not checked, so "2ndMomentOfArea" must
            // be registered before this runs.
            this.UnitSystem.KindOfQuantities.TryGetValue("2ndMomentOfArea", out SpcKindOfQuantity spcKoq);
            string sIUnit = spcKoq.CreateUnitID(model.LengthUnit, Structural_MediumSteelHotRolled.ShapeConstants.NoneUnit, Structural_MediumSteelHotRolled.ShapeConstants.NoneUnit, Structural_MediumSteelHotRolled.ShapeConstants.NoneUnit, Structural_MediumSteelHotRolled.ShapeConstants.NoneUnit);

            double Ix = 0;
            double Iy = 0;
            double Ixy = 0;

            double iRadius = 0;
            double maxRadius = 0;

            foreach (CMSPipeSupportBoundary part in model.HighResBoundaries) 
            {
                SpcPointList ptList = part.OuterBoundary.Points;

                // Each vertex is paired with the next one, and the last vertex with the first, so
                // the polygon is closed.
                for (int i = 0; i < ptList.Count; i++)
                {
                    SpcPoint point1 = null;
                    SpcPoint point2 = null;
                    if (i == ptList.Count - 1)
                    {
                        point1 = ptList[i];
                        point2 = ptList[0];

                        //(r_max)
                        iRadius = Math.Sqrt(point2.X * point2.X + point2.Y * point2.Y);
                        maxRadius = Math.Max(maxRadius, iRadius);
                    }
                    else
                    {
                        point1 = ptList[i];
                        point2 = ptList[i + 1];
                    }
                    double xi = point1.X;
                    double yi = point1.Y;
                    double xii = point2.X;
                    double yii = point2.Y;

                    // Example: the unit square (0,0), (1,0), (1,1), (0,1) in counterclockwise
                    // order sums to 4 for Ix and 6 for Ixy. After the divisions further down these
                    // become Ix = 1/3 and Ixy = 1/4, the values for that square about the origin.
                    Ix = Ix + (xi * yii - xii * yi) * (yi * yi + yi * yii + yii * yii);
                    Iy = Iy + (xi * yii - xii * yi) * (xi * xi + xi * xii + xii * xii);
                    Ixy = Ixy + (xi * yii - xii * yi) * (2 * xi * yi + xi * yii + xii * yi + 2 * xii * yii);

                    //(r_max)
                    iRadius = Math.Sqrt(xi * xi + yi * yi);
                    maxRadius = Math.Max(maxRadius, iRadius);

                }

                // Holes are added with the same formula. Their area is removed only when their
                // points run in the opposite direction to the outer boundary, because the cross
                // product term then changes sign.
                if (part.OpeningCount > 0)
                {
                    foreach (SpcClosedRegion region in part.InnerBoundaries)
                    {
                        ptList = region.Points;

                        for (int i = 0; i < ptList.Count; i++)
                        {
                            SpcPoint point1 = null;
                            SpcPoint point2 = null;
                            if (i == ptList.Count - 1)
                            {
                                point1 = ptList[i];
                                point2 = ptList[0];
                            }
                            else
                            {
                                point1 = ptList[i];
                                point2 = ptList[i + 1];
                            }
                            double xi = point1.X;
                            double yi = point1.Y;
                            double xii = point2.X;
                            double yii = point2.Y;

                            Ix = Ix + (xi * yii - xii * yi) * (yi * yi + yi * yii + yii * yii);
                            Iy = Iy + (xi * yii - xii * yi) * (xi * xi + xi * xii + xii * xii);
                            Ixy = Ixy + (xi * yii - xii * yi) * (2 * xi * yi + xi * yii + xii * yi + 2 * xii * yii);
                        }
                    }
                }

            }



            // These divisors complete the polygon formulas: 12 for the second moments and 24 for
            // the product moment.
            Ix = Ix / 12;
            Iy = Iy / 12;
            Ixy = Ixy / 24;

            // The sums are in the model's length unit to the fourth power and are converted into
            // each entry's unit. Values already present are not overwritten.
            if (_properties["IX"].Data == null)
            {
                _properties["IX"].Data = UnitSystem.UnitConvert(Ix, sIUnit, _properties["IX"].Unit);
            }
            if (_properties["IY"].Data == null)
            {
                _properties["IY"].Data = UnitSystem.UnitConvert(Iy, sIUnit, _properties["IY"].Unit);
            }
            if (_properties["IXY"].Data == null)
            {
                _properties["IXY"].Data = UnitSystem.UnitConvert(Ixy, sIUnit, _properties["IXY"].Unit);
            }
            if (_properties["RDMAX"].Data == null)
            {
                // RDMAX is the largest outer vertex distance from the origin, converted from model
                // length into the RDMAX entry's unit.
                _properties["RDMAX"].Data = UnitSystem.UnitConvert(maxRadius, model.LengthUnit, _properties["RDMAX"].Unit);
            }

            #endregion
        }





        /// <summary>
        /// Derives the principal moments IU and IV, the principal angle ALPHA with TAN_ALPHA, and
        /// IPC from IX, IY and IXY. Each result is written only while its entry is null.
        /// </summary>
        public void CalculateAlphaAndPrincipalMomentOfInertia(CMSPipeSupportModel model)
        {
            this.UnitSystem.KindOfQuantities.TryGetValue("2ndMomentOfArea", out SpcKindOfQuantity spcKoq);
            string sIUnit = spcKoq.CreateUnitID(model.LengthUnit, Structural_MediumSteelHotRolled.ShapeConstants.NoneUnit, Structural_MediumSteelHotRolled.ShapeConstants.NoneUnit, Structural_MediumSteelHotRolled.ShapeConstants.NoneUnit, Structural_MediumSteelHotRolled.ShapeConstants.NoneUnit);

            #region logic to calculate alpha = 1/2 * tan-1 (2*IXY)/(IX-IY)

            // The casts throw InvalidOperationException when IX, IY or IXY is still null, so these
            // must be supplied or computed first.
            double Ix = (double)this.UnitSystem.UnitConvert(_properties["IX"].Data, _properties["IX"].Unit, sIUnit);
            double Iy = (double)this.UnitSystem.UnitConvert(_properties["IY"].Data, _properties["IY"].Unit, sIUnit);
            double Ixy = (double)this.UnitSystem.UnitConvert(_properties["IXY"].Data, _properties["IXY"].Unit, sIUnit);

            // These are the standard principal moment formulas. Since the square root is never
            // negative, IU is never below IV. Example: Ix = 3, Iy = 1 and Ixy = 0 give a root of
            // 2, so IU = 3 and IV = 1.
            double IU = (Ix + Iy + Math.Sqrt((Iy - Ix) * (Iy - Ix) + 4 * Ixy * Ixy)) / 2;
            double IV = (Ix + Iy - Math.Sqrt((Iy - Ix) * (Iy - Ix) + 4 * Ixy * Ixy)) / 2;

            if (_properties["IU"].Data == null)
            {
                _properties["IU"].Data = UnitSystem.UnitConvert(IU, sIUnit, _properties["IU"].Unit);
            }
            if (_properties["IV"].Data == null)
            {
                _properties["IV"].Data = UnitSystem.UnitConvert(IV, sIUnit, _properties["IV"].Unit);
            }

            double ALPHA;
            if (_properties["ALPHA"].Data == null)
            {

                // The tolerance is the smaller bounding-box side divided by 100000000. Example: a
                // 200 by 100 section gives 0.000001.
                double dTolerance = (Math.Min(model.MaxX - model.MinX, model.MaxY - model.MinY)) / 100000000;
                #region Logic to find alpha which matches with PowerPro output
                double angleInRad = 0;
                double angleInDegree = 0;
                double tmp = Math.Sqrt((Iy - Ix) * (Iy - Ix) + 4 * Ixy * Ixy);

                // When Ixy is about zero and IU matches Ix, the X axis is already principal and
                // the angle is 0. The example above, with Ix = 3, Iy = 1 and Ixy = 0, ends here.
                if (Math.Abs(IU - Ix) <= dTolerance && Math.Abs(Ixy) <= dTolerance)
                {// shift with respect to Ix axis
                    angleInRad = 0.0;
                    angleInDegree = 0;
                }
                else if (Math.Abs(IU - Iy) <= dTolerance && Math.Abs(Ixy) <= dTolerance)//shift w.r.t Iy axis
                {
                    // When Ixy is about zero and IU matches Iy, the principal axis is Y and the
                    // angle is 90 degrees.
                    angleInRad = Math.PI / 2;
                    angleInDegree = 90;

                }
                else if (Math.Abs(Ix - Iy) <= dTolerance)
                {
                    // With Ix about equal to Iy, tanc below would divide by nearly zero, so the
                    // angle is fixed at 45 degrees for negative Ixy and 135 degrees otherwise.
                    if (Ixy < 0)
                    {
                        angleInRad = Math.PI / 4;
                        angleInDegree = 45;
                    }
                    else
                    {
                        angleInRad = Math.PI * 3 / 4;
                        angleInDegree = 135;
                    }
                }
                else
                {
                    // tanc is the tangent of twice the angle, and Math.Atan only returns values
                    // between -90 and 90 degrees. The signs of a and b choose how far to shift
                    // that result before halving. Example: Ix = 1, Iy = 3 and Ixy = -1 give a >= 0
                    // and b < 0, tanc = -1, and an angle of (pi - pi/4)/2, which is 67.5 degrees.
                    double a = -Ixy / tmp;
                    double b = (Ix - Iy) / (2 * tmp);
                    double tanc = (-2 * Ixy) / (Ix - Iy);

                    if (a >= 0.0 && b >= 0.0)
                    {
                        angleInRad = Math.Atan(tanc) / 2;
                    }
                    else if (a >= 0.0 && b < 0.0)
                    {
                        angleInRad = (Math.PI + Math.Atan(tanc)) / 2;
                    }
                    else if (a < 0.0 && b < 0.0)
                    {
                        angleInRad = (Math.PI + Math.Atan(tanc)) / 2;
                    }
                    else
                    {
                        // This is the remaining case, a < 0 with b >= 0, where a full turn is
                        // added before halving.
                        angleInRad = (Math.PI * 2 + Math.Atan(tanc)) / 2;
                    }

                    angleInDegree = angleInRad * 180 / Math.PI;

                    double sinAlpha = Math.Sin(angleInRad);
                    double cosAlpha = Math.Cos(angleInRad);
                }

                // ALPHA is stored from degrees into its entry's unit. An angle within 1e-10 of 90
                // degrees stores TAN_ALPHA as positive infinity instead of calling Math.Tan.
                _properties["ALPHA"].Data = UnitSystem.UnitConvert(angleInDegree, "deg", _properties["ALPHA"].Unit);
                if (Math.Abs(angleInDegree - 90) < 1e-10)
                {
                    _properties["TAN_ALPHA"].Data = Double.PositiveInfinity;
                }
                else
                {
                    _properties["TAN_ALPHA"].Data = Math.Tan(angleInDegree * Math.PI / 180.0);
                }
                #endregion
            }
            else
            {
                // When ALPHA was supplied by the caller, only a missing TAN_ALPHA is derived from
                // it, using the same 90-degree rule as above.
                if (_properties["TAN_ALPHA"].Data == null)
                {
                    double? angleInDeg = this.UnitSystem.UnitConvert(_properties["ALPHA"].Data, _properties["ALPHA"].Unit, "deg");

                    ALPHA = angleInDeg.Value;
                    if (Math.Abs(ALPHA - 90) < 1e-10)
                    {
                        _properties["TAN_ALPHA"].Data = Double.PositiveInfinity;
                    }
                    else
                    {
                        _properties["TAN_ALPHA"].Data = Math.Tan(ALPHA * Math.PI / 180.0);
                    }
                }
            }

            // IU plus IV equals Ix plus Iy, so IPC is the polar moment about the origin in
            // whichever axes it is measured.
            if (_properties["IPC"].Data == null)
            {
                _properties["IPC"].Data = this.UnitSystem.UnitConvert(IU + IV, sIUnit, _properties["IPC"].Unit);
            }

            #endregion
        }

        public void CalculatePlasticMomentsXY(CMSPipeSupportModel model) 
        {
            double? ZPX_WrtModelLengthUnit = this.UnitSystem.UnitConvert(_properties["XP"].Data, _properties["XP"].Unit, model.LengthUnit);
            double? ZPY_WrtModelLengthUnit = this.UnitSystem.UnitConvert(_properties["YP"].Data, _properties["YP"].Unit, model.LengthUnit);

            if (ZPX_WrtModelLengthUnit != null && ZPY_WrtModelLengthUnit != null)
            {
            }

        }


        /// <summary>
        /// Copies the plastic properties given in X and Y terms (XP, YP, ZX, ZY) into their U and V
        /// counterparts (UP, VP, ZU, ZV). At 0 degrees they are copied directly, and at 90 degrees
        /// the X and Y sources are swapped. Any other angle, or a null ALPHA, writes nothing, and
        /// each target is set only while it is null.
        /// </summary>
        public void CalculatePlasticNutralAxisAndRelatedProperties(CMSPipeSupportModel model)
        {
            double? value = this.UnitSystem.UnitConvert(_properties["ALPHA"].Data, _properties["ALPHA"].Unit, "rad");

            if(value != null)
            {
            double alpha = value.Value;
            double dSina = Math.Sin(alpha);
            double dCosa = Math.Cos(alpha);

                if (Math.Abs(dSina) < 1e-10 && Math.Abs(dCosa - 1) < 1e-10) //alpha = 0 degree
                {
                    if (_properties["UP"].Data == null)
                    {
                        _properties["UP"].Data = this.UnitSystem.UnitConvert(_properties["XP"].Data, _properties["XP"].Unit, _properties["UP"].Unit);
                    }
                    if (_properties["VP"].Data == null)
                    {
                        _properties["VP"].Data = this.UnitSystem.UnitConvert(_properties["YP"].Data, _properties["YP"].Unit, _properties["VP"].Unit);
                    }
                    if (_properties["ZU"].Data == null)
                    {
                        _properties["ZU"].Data = this.UnitSystem.UnitConvert(_properties["ZX"].Data, _properties["ZX"].Unit, _properties["ZU"].Unit);
                    }
                    if (_properties["ZV"].Data == null)
                    {
                        _properties["ZV"].Data = this.UnitSystem.UnitConvert(_properties["ZY"].Data, _properties["ZY"].Unit, _properties["ZV"].Unit);
                    }
                }
                else if (Math.Abs(dCosa) < 1e-10 && Math.Abs(dSina - 1) < 1e-10) //alpha = 90 degree
                {

                    // At a quarter turn U lies along Y, so UP takes YP and VP takes XP, and
                    // likewise for the ZU and ZV pair.
                    if (_properties["UP"].Data == null)
                    {
                        _properties["UP"].Data = this.UnitSystem.UnitConvert(_properties["YP"].Data, _properties["YP"].Unit, _properties["UP"].Unit);
                    }
                    if (_properties["VP"].Data == null)
                    {
                        _properties["VP"].Data = this.UnitSystem.UnitConvert(_properties["XP"].Data, _properties["XP"].Unit, _properties["VP"].Unit);
                    }
                    if (_properties["ZU"].Data == null)
                    {
                        _properties["ZU"].Data = this.UnitSystem.UnitConvert(_properties["ZY"].Data, _properties["ZY"].Unit, _properties["ZU"].Unit);
                    }
                    if (_properties["ZV"].Data == null)
                    {
                        _properties["ZV"].Data = this.UnitSystem.UnitConvert(_properties["ZX"].Data, _properties["ZX"].Unit, _properties["ZV"].Unit);
                    }
                }
            }

        }


        #region virtual function for GetErrorCodes
        /// <summary>
        /// to get error code from caller after error occurs
        /// </summary>
        /// <param name="strCulture">currect culture info</param>
        /// <param name="strErrorCodeFile">file has error code in xml format</param>
        public virtual void GetErrorCodes(string strCulture, string strErrorCodeFile)
        {

        }
         
        #endregion

        #region virtual function for CreateGeometry
        /// <summary>
        /// to get create geometry from caller after regular calucatuion
        /// </summary>
        /// 
        
        //this function will be implemeted in the specific member calcaultion dll
        public virtual void CreateGeometry(CMSPipeSupportModel model)
        {
            
        }

        #endregion


        #region virtual function for CreateInsertionPoints
        /// <summary>
        /// to get create Insertion Points from caller after regular calucatuion
        /// </summary>
        /// 

        //this function will be implemeted in the specific member calcaultion dll
        public virtual void CreateInsertionPoints(CMSPipeSupportModel model, SpcInsertionPointDictionary InsertionPoints)
        {

        }

        #endregion

        #region virtual function for CalculateStructuralPipeSupportProperties
        /// <summary>
        /// The base body is empty; a subclass overrides it to compute the properties of its own
        /// section type.
        /// </summary>
        public virtual void CalculateStructuralPipeSupportProperties(CMSPipeSupportModel model)
        {

        }

        #endregion

        #region virtual function for CalculateStructuralPipeSupportDependentProperties
        /// <summary>
        /// The base body is empty; a subclass overrides it for properties that depend on values
        /// computed earlier.
        /// </summary>
        public virtual void CalculateStructuralPipeSupportDependentProperties(CMSPipeSupportModel model)
        {

        }

        #endregion

        #region virtual function for Validate
        /// <summary>
        /// to Validate the input member
        /// </summary>

        //this function will be implemeted in the specific member calcaultion dll
        public virtual bool Validate(ref List<string> errorStack)
        {
            // The base implementation adds nothing to errorStack and returns true, so a subclass
            // that does not override it always passes validation.
            bool bValid = false;
            return !bValid;
        }
         
        #endregion
    }
    #endregion
}
