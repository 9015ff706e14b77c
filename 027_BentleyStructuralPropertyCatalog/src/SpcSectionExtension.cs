/*
 * Holds one structural section's properties as a map from property ID to a value-and-unit entry,
 * and derives missing geometric properties from an SpcModel outline. Values enter through
 * AddProperty and SetProperty from SpcProperty objects or through UpdateProperty, and leave
 * through GetProperty and GetStringProperty, with UnitSystem converting between a caller's unit
 * and each entry's stored unit. The Calculate methods share the dictionary as their only state:
 * each fills an entry only while its Data is null, so values already supplied are kept, and later
 * methods read what earlier ones wrote. Judged by what each method reads, a workable order is
 * moments of inertia, then principal values and ALPHA, then elastic moduli, equal-area axes,
 * plastic moduli about X and Y, and last the plastic values about U and V.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Hidden from COM; each instance keeps one section's property table plus the unit system that
    /// every conversion call relies on, so UnitSystem must be assigned before any method that
    /// converts a value.
    /// </summary>
    [ComVisible(false)]
    public class SpcSectionExtension
    {
        #region class member declarations

        /// <summary>
        /// Keyed by property ID; each entry is a mutable object that the methods change in place,
        /// so a write through a looked-up entry changes the stored value. Keys come only from
        /// AddProperty. The Calculate methods look up fixed IDs with the indexer, so they throw
        /// KeyNotFoundException if the section never added one of those IDs.
        /// </summary>
        private Dictionary<string, SpcExtnProperty> _properties = new Dictionary<string, SpcExtnProperty>();

        /// <summary>
        /// Used for every unit conversion and for looking up kinds of quantity by name; the methods
        /// here read it but never create it.
        /// </summary>
        public SpcUnitSystem UnitSystem;
        public SpcSection Section;


        /// <summary>
        /// Hands out the live dictionary, not a copy, so internal callers that add or change
        /// entries affect this section directly.
        /// </summary>
        internal Dictionary<string, SpcExtnProperty> Properties
        {
            get { return _properties; }
        }

        #endregion
        #region internal methods

        /// <summary>
        /// Registers a property the first time its ID is seen. A repeated ID is ignored, so the
        /// first registration fixes the entry's unit. Only SCDouble and SCString properties create
        /// entries; any other type leaves the table unchanged.
        /// </summary>
        internal void AddProperty(SpcProperty prop)
        {
            if (!_properties.ContainsKey(prop.ID))
            {
                if (prop.PropertyType == SpcPropertyType.SCDouble)
                {
                    // Numeric entries keep the native value and native unit, so later conversions
                    // in both directions run from that unit.
                    SpcExtnProperty extnProp = new SpcExtnProperty
                    {
                        Data = prop.DNativeData,
                        Unit = prop.NativeUnit
                    };
                    _properties.Add(prop.ID, extnProp);
                }
                else if (prop.PropertyType == SpcPropertyType.SCString)
                {
                    // Text entries carry no unit, and "NoUnit" marks them as unitless.
                    SpcExtnProperty extnProp = new SpcExtnProperty
                    {
                        StringData = prop.SNativeData,
                        Unit = "NoUnit"
                    };
                    _properties.Add(prop.ID, extnProp);
                }
            }
        }

        /// <summary>
        /// Overwrites an existing entry from a property with the same ID. Unknown IDs are ignored,
        /// so this method cannot add entries and AddProperty stays the only way to create one. For
        /// a double property the stored unit is replaced along with the value.
        /// </summary>
        internal void SetProperty(SpcProperty prop)
        {
            if (this._properties.ContainsKey(prop.ID))
            {
                if (prop.PropertyType == SpcPropertyType.SCDouble)
                {
                    SpcExtnProperty extnProp = this._properties[prop.ID];
                    extnProp.Data = prop.DNativeData;
                    extnProp.Unit = prop.NativeUnit;
                }
                else if (prop.PropertyType == SpcPropertyType.SCString)
                {
                    // The text branch resets the unit to "NoUnit" and leaves any numeric Data on
                    // the entry as it was.
                    SpcExtnProperty extnProp = this._properties[prop.ID];
                    extnProp.StringData = prop.SNativeData;
                    extnProp.Unit = "NoUnit";
                }
            }
        }

        #endregion
        #region public methods

        // Reset all property values
        // Methods:
        //  void CleanUp()
        //
        internal void CleanUp()
        {
            // Clears every numeric value and sets every unit to "NoUnit" while keeping the keys
            // and any StringData. Because the Calculate methods fill only null entries, a later
            // calculation run recomputes all of them; a later UpdateProperty converts into
            // "NoUnit" instead of the former native unit.
            foreach (SpcExtnProperty extnProp in _properties.Values)
            {
                extnProp.Data = null;
                extnProp.Unit = "NoUnit";
            }
        }

        // update property value and native unit
        // Methods:
        //  void UpdateProperty(string strPropetyID, double dvalue, string unit )
        //
        public void UpdateProperty(string strPropetyID, double dvalue, string unit)
        {
            // The value arrives in the caller's unit and passes through UnitConvert into the
            // entry's own unit, so the stored unit never changes here. An unknown ID is ignored
            // without error.
            if (this._properties.ContainsKey(strPropetyID))
            {
                SpcExtnProperty extnProp = this._properties[strPropetyID];
                double dconvertedValue = UnitSystem.UnitConvert(dvalue, unit, extnProp.Unit);
                extnProp.Data = dconvertedValue;
            }
        }

        /// <summary>
        /// Replaces only the text of an existing entry; its unit and numeric Data stay as they
        /// were, and unknown IDs are ignored.
        /// </summary>
        public void UpdateProperty(string strPropetyID, string svalue)
        {
            if (this._properties.ContainsKey(strPropetyID))
            {
                SpcExtnProperty extnProp = this._properties[strPropetyID];
                extnProp.StringData = svalue;
            }
        }

        // Get Section property, unit conversion handled
        // Methods:
        //  double? GetProperty(string strPropertyID, string unit )
        public double? GetProperty(string strPropertyID, string unit)
        {
            // Unknown IDs return null here instead of throwing, unlike the one-argument internal
            // overload below.
            if (!_properties.ContainsKey(strPropertyID))
            {
                return null;
            }

            SpcExtnProperty extnProp = _properties[strPropertyID];
            // Conversion runs from the stored unit to the requested one, so callers never need to
            // know which unit the entry holds.
            return UnitSystem.UnitConvert(extnProp.Data, extnProp.Unit, unit);
        }

        /// <summary>
        /// Returns an entry's text, or null for an unknown ID. Numeric entries return whatever
        /// StringData holds, which AddProperty does not set for them.
        /// </summary>
        public string GetStringProperty(string strPropertyID)
        {
            if (!_properties.ContainsKey(strPropertyID))
            {
                return null;
            }

            SpcExtnProperty extnProp = _properties[strPropertyID];
            return extnProp.StringData;
        }
        // Get Section property, no unit & kind of quantity conversion handled
        // Methods:
        //  double? GetProperty(string strPropertyID )
        //
        internal double? GetProperty(string strPropertyID)
        {
            // A missing ID is treated as an error here and throws a plain Exception naming the ID,
            // whereas the two-argument overload returns null.
            if (!_properties.ContainsKey(strPropertyID))
            {
                string strMessage = strPropertyID + " proprty is not available";
                throw new Exception(strMessage);
            }

            SpcExtnProperty extnProp = _properties[strPropertyID];
            return extnProp.Data;
        }

        // Determine whether a property have valid value
        // Methods:
        //  bool IsPropertyValueSpecified(string strPropertyID )
        //
        public bool IsPropertyValueSpecified(string strPropertyID)
        {
            // Unknown IDs throw instead of returning false, so callers must know the ID exists. A
            // known entry counts as specified only when its numeric Data is non-null, whatever its
            // StringData holds.
            if (!_properties.ContainsKey(strPropertyID))
            {
                string strMessage = strPropertyID + " proprty is not available";
                throw new Exception(strMessage);
            }

            SpcExtnProperty extnProp = _properties[strPropertyID];
            return (extnProp.Data != null) ? true : false;
        }

        // Calculate extreme distance u and v
        // Methods:
        //  CalculateExtremeDistanceUVProperty(SpcModel model)
        //
        public void CalculateExtremeDistanceUVProperty(SpcModel model)
        {
            SpcPoint pointMin = new SpcPoint();
            SpcPoint pointMax = new SpcPoint();

            // Bounding box of the model, in model.LengthUnit.
            double xmin = model.MinX;
            double xmax = model.MaxX;
            double ymin = model.MinY;
            double ymax = model.MaxY;

            double x0 = (xmax - xmin) / 2.0;
            double y0 = (ymax - ymin) / 2.0;

            double alpha, su, sv;

            // ALPHA is read with the indexer, so a section without an ALPHA entry throws. When
            // ALPHA has no value, the method changes nothing and the AU and AV distances stay as
            // they were.
            double? dAlpha = _properties["ALPHA"].Data;

            // Calculate the extremes distance whever data is available
            if (dAlpha != null)
            {
                // ALPHA is stored in its own unit and converted to radians before any
                // trigonometry. The cast to double throws if the conversion yields null.
                double? tt = UnitSystem.UnitConvert(_properties["ALPHA"].Data, _properties["ALPHA"].Unit, "rad");
                alpha = (double)tt;
                su = Math.Sin(alpha);
                sv = Math.Sin(alpha);

                if (Math.Abs(su) < 1e-10 && Math.Abs(sv - 1.0) < 1e-10)
                {
                    if (_properties["AUPLUS"].Data == null) {
                        _properties["AUPLUS"].Data = UnitSystem.UnitConvert(Math.Abs(xmax), model.LengthUnit, _properties["AUPLUS"].Unit); 
                    }
                    if (_properties["AUMINUS"].Data == null) {
                       _properties["AUMINUS"].Data = UnitSystem.UnitConvert(Math.Abs(xmin), model.LengthUnit, _properties["AUMINUS"].Unit); 
                    }
                    if (_properties["AVPLUS"].Data == null) {
                        _properties["AVPLUS"].Data = UnitSystem.UnitConvert(Math.Abs(ymax), model.LengthUnit, _properties["AVPLUS"].Unit); 
                    }
                    if (_properties["AVMINUS"].Data == null) {
                        _properties["AVMINUS"].Data = UnitSystem.UnitConvert(Math.Abs(ymin), model.LengthUnit, _properties["AVMINUS"].Unit); 
                    }
                }
                else if (Math.Abs(su) < 1e-10 && Math.Abs(sv + 1.0) < 1e-10)
                {
                    if (_properties["AUPLUS"].Data == null) {
                        _properties["AUPLUS"].Data = UnitSystem.UnitConvert(Math.Abs(xmin), model.LengthUnit, _properties["AUPLUS"].Unit); 
                    }
                    if (_properties["AUMINUS"].Data == null) {
                        _properties["AUMINUS"].Data = UnitSystem.UnitConvert(Math.Abs(xmax), model.LengthUnit, _properties["AUMINUS"].Unit); 
                    }
                    if (_properties["AVPLUS"].Data == null) {
                        _properties["AVPLUS"].Data = UnitSystem.UnitConvert(Math.Abs(ymin), model.LengthUnit, _properties["AVPLUS"].Unit); 
                    }
                    if (_properties["AVMINUS"].Data == null) {
                        _properties["AVMINUS"].Data = UnitSystem.UnitConvert(Math.Abs(ymax), model.LengthUnit, _properties["AVMINUS"].Unit); 
                    }
                }
                else if (Math.Abs(sv) < 1e-10 && Math.Abs(su - 1.0) < 1e-10)
                {
                    if (_properties["AUPLUS"].Data == null) {
                        _properties["AUPLUS"].Data = UnitSystem.UnitConvert(Math.Abs(ymax), model.LengthUnit, _properties["AUPLUS"].Unit); 
                    }
                    if (_properties["AUMINUS"].Data == null) {
                        _properties["AUMINUS"].Data = UnitSystem.UnitConvert(Math.Abs(ymin), model.LengthUnit, _properties["AUMINUS"].Unit); 
                    }
                    if (_properties["AVPLUS"].Data == null) {
                        _properties["AVPLUS"].Data = UnitSystem.UnitConvert(Math.Abs(xmax), model.LengthUnit, _properties["AVPLUS"].Unit); 
                    }
                    if (_properties["AVMINUS"].Data == null) {
                        _properties["AVMINUS"].Data = UnitSystem.UnitConvert(Math.Abs(xmin), model.LengthUnit, _properties["AVMINUS"].Unit); 
                    }
                }
                else if (Math.Abs(sv) < 1e-10 && Math.Abs(su + 1.0) < 1e-10)
                {
                    if (_properties["AUPLUS"].Data == null) {
                        _properties["AUPLUS"].Data = UnitSystem.UnitConvert(Math.Abs(ymin), model.LengthUnit, _properties["AUPLUS"].Unit);
                    }
                    if (_properties["AUMINUS"].Data == null) {
                        _properties["AUMINUS"].Data = UnitSystem.UnitConvert(Math.Abs(ymax), model.LengthUnit, _properties["AUMINUS"].Unit); 
                    }
                    if (_properties["AVPLUS"].Data == null) {
                        _properties["AVPLUS"].Data = UnitSystem.UnitConvert(Math.Abs(xmax), model.LengthUnit, _properties["AVPLUS"].Unit); 
                    }
                    if (_properties["AVMINUS"].Data == null) {
                        _properties["AVMINUS"].Data = UnitSystem.UnitConvert(Math.Abs(xmin), model.LengthUnit, _properties["AVMINUS"].Unit); 
                    }
                }
                else if (sv == 0.0 && su == -1.0)
                {
                    if (_properties["AUPLUS"].Data == null) {
                        _properties["AUPLUS"].Data = Math.Abs(ymin); 
                    }
                    if (_properties["AUMINUS"].Data == null) {
                        _properties["AUMINUS"].Data = Math.Abs(ymax); 
                    }
                    if (_properties["AVPLUS"].Data == null) {
                         _properties["AVPLUS"].Data = Math.Abs(xmax); 
                    }
                    if (_properties["AVMINUS"].Data == null) {
                        _properties["AVMINUS"].Data = Math.Abs(xmin); 
                    }
                }
                else
                {
                    // Running extremes of the rotated coordinates start at opposite infinities, so
                    // the first point visited sets both the minimum and the maximum.
                    double minu, minv, maxu, maxv, tuu, tvv;
                    minu = Double.PositiveInfinity;
                    minv = Double.PositiveInfinity;
                    maxu = Double.NegativeInfinity;
                    maxv = Double.NegativeInfinity;
                    tuu = tvv = 0.0;

                    // Only the outer points of each high-resolution boundary are projected; inner
                    // boundaries are not visited.
                    foreach (SpcSectionBoundary boundary in model.HighResBoundaries)
                    {
                        foreach (SpcPoint point in boundary.OuterBoundary.Points)
                        {
                            // Rotates the point by alpha into principal coordinates: u = x·cosα +
                            // y·sinα and v = y·cosα − x·sinα. For alpha = 90° the point (3, 1)
                            // gives u = 1 and v = −3, so an extent along X becomes an extent along
                            // V.
                            tuu = point.X * Math.Cos(alpha) + point.Y * Math.Sin(alpha);
                            tvv = point.Y * Math.Cos(alpha) - point.X * Math.Sin(alpha);

                            if (tuu > maxu)
                            {
                                maxu = tuu;
                            }

                            if (tuu < minu)
                            {
                                minu = tuu;
                            }

                            if (tvv > maxv)
                            {
                                maxv = tvv;
                            }

                            if (tvv < minv)
                            {
                                minv = tvv;
                            }
                        }
                    }

                    // Distances are stored as magnitudes, so a minimum of −4 becomes 4. Each one
                    // is converted from the model's length unit into the target entry's unit and
                    // written only if that entry is still empty.
                    if(_properties["AUPLUS"].Data == null) {
                        _properties["AUPLUS"].Data = UnitSystem.UnitConvert(Math.Abs(maxu), model.LengthUnit, _properties["AUPLUS"].Unit); 
                    }
                    if (_properties["AUMINUS"].Data == null) {
                        _properties["AUMINUS"].Data = UnitSystem.UnitConvert(Math.Abs(minu), model.LengthUnit, _properties["AUMINUS"].Unit); 
                    }
                    if (_properties["AVPLUS"].Data == null) {
                       _properties["AVPLUS"].Data = UnitSystem.UnitConvert(Math.Abs(maxv), model.LengthUnit, _properties["AVPLUS"].Unit); 
                    }
                    if (_properties["AVMINUS"].Data == null) {
                        _properties["AVMINUS"].Data = UnitSystem.UnitConvert(Math.Abs(minv), model.LengthUnit, _properties["AVMINUS"].Unit); 
                    }
                }
            }
        }

        // Calculate the extreme distance, elastic moduli
        // Methods:
        //  CalculateElasticModulus(SpcModel model)
        //
        public void CalculateElasticModulus(SpcModel model)
        {
            SpcKindOfQuantity kindOfQuantity = null; 

            // Runs first so that the AU and AV extreme distances exist before the U and V section
            // moduli below divide by them.
            CalculateExtremeDistanceUVProperty(model);

            // moment of inertia unit (2nd moment of area)
            UnitSystem.KindOfQuantities.TryGetValue("2ndMomentOfArea", out kindOfQuantity);
            // Builds a fourth-power length unit ID from the model's length unit and converts every
            // inertia into it, so dividing by a distance in model.LengthUnit gives a value in the
            // section-modulus unit built next. This assumes the unit system registers the
            // "2ndMomentOfArea" and "SectionModulus" kinds.
            string sEx = kindOfQuantity.CreateUnitID(model.LengthUnit, "", "", "", "");

            // section modulus unit
            UnitSystem.KindOfQuantities.TryGetValue("SectionModulus", out kindOfQuantity);
            string sRzx = kindOfQuantity.CreateUnitID(model.LengthUnit, "", "", "", "");

            // The elastic section modulus is inertia divided by extreme-fibre distance. With IX =
            // 8000 and AYPLUS = 20 in model units, SXPLUS = 8000 / 20 = 400, which is then
            // converted into the SXPLUS entry's unit. The AY and AX distances are read as stored;
            // this method does not compute them.
            double? dIx = UnitSystem.UnitConvert(_properties["IX"].Data, _properties["IX"].Unit, sEx);
            double? ayplus = UnitSystem.UnitConvert(_properties["AYPLUS"].Data, _properties["AYPLUS"].Unit, model.LengthUnit);

            double sxplus;
            // Both inputs must be known and SXPLUS must still be empty; otherwise the stored value
            // is left untouched. The same guard repeats for every modulus below.
            if (dIx != null && ayplus != null)
            {
                if (_properties["SXPLUS"].Data == null)
                {
                    sxplus = (double)dIx / (double)ayplus;
                    _properties["SXPLUS"].Data = UnitSystem.UnitConvert(sxplus, sRzx, _properties["SXPLUS"].Unit);
                }
            }

            double? ayminus = UnitSystem.UnitConvert(_properties["AYMINUS"].Data, _properties["AYMINUS"].Unit, model.LengthUnit);
            double sxmin;
            if (dIx != null && ayminus != null)
            {
                if (_properties["SXMINUS"].Data == null)
                {
                    sxmin = (double)dIx / (double)ayminus;
                    _properties["SXMINUS"].Data = UnitSystem.UnitConvert(sxmin, sRzx, _properties["SXMINUS"].Unit);
                }
            }

            // The same pattern about Y: IY is divided by the X-direction distances AXPLUS and
            // AXMINUS.
            double? dIy = UnitSystem.UnitConvert(_properties["IY"].Data, _properties["IY"].Unit, sEx);
            double? axplus = UnitSystem.UnitConvert(_properties["AXPLUS"].Data, _properties["AXPLUS"].Unit, model.LengthUnit);

            double syplus;
            if (dIy != null && axplus != null)
            {
                if (_properties["SYPLUS"].Data == null)
                {
                    syplus = (double)dIy / (double)axplus;
                    _properties["SYPLUS"].Data = UnitSystem.UnitConvert(syplus, sRzx, _properties["SYPLUS"].Unit);
                }
            }

            double? axminus = UnitSystem.UnitConvert(_properties["AXMINUS"].Data, _properties["AXMINUS"].Unit, model.LengthUnit);
            double symin;
            if (dIy != null && axminus != null)
            {
                if (_properties["SYMINUS"].Data == null)
                {
                    symin = (double)dIy / (double)axminus;
                    _properties["SYMINUS"].Data = UnitSystem.UnitConvert(symin, sRzx, _properties["SYMINUS"].Unit);
                }
            }

            // About the principal axes the pairing crosses over. IU is divided by the V distances,
            // and IV further down by the U distances, which are the ones
            // CalculateExtremeDistanceUVProperty fills.
            double? dIu = UnitSystem.UnitConvert(_properties["IU"].Data, _properties["IU"].Unit, sEx);
            double? avplus = UnitSystem.UnitConvert(_properties["AVPLUS"].Data, _properties["AVPLUS"].Unit, model.LengthUnit);
            double supls;
            if (dIu != null && avplus != null)
            {
                if (_properties["SUPLUS"].Data == null)
                {
                    supls = (double)dIu / (double)avplus;
                    _properties["SUPLUS"].Data = UnitSystem.UnitConvert(supls, sRzx, _properties["SUPLUS"].Unit);
                }
            }

            double? avminus = UnitSystem.UnitConvert(_properties["AVMINUS"].Data, _properties["AVMINUS"].Unit, model.LengthUnit);
            double suminus;
            if (dIu != null && avminus != null)
            {
                if (_properties["SUMINUS"].Data == null)
                {
                    suminus = (double)dIu / (double)avminus;
                    _properties["SUMINUS"].Data = UnitSystem.UnitConvert(suminus, sRzx, _properties["SUMINUS"].Unit);
                }
            }

            double? dIv = UnitSystem.UnitConvert(_properties["IV"].Data, _properties["IV"].Unit, sEx);
            double? auplus = UnitSystem.UnitConvert(_properties["AUPLUS"].Data, _properties["AUPLUS"].Unit, model.LengthUnit);
            double svplus;
            if (dIv != null && auplus != null)
            {
                if (_properties["SVPLUS"].Data == null)
                {
                    svplus = (double)dIv / (double)auplus;
                    _properties["SVPLUS"].Data = UnitSystem.UnitConvert(svplus, sRzx, _properties["SVPLUS"].Unit);
                }
            }

            double? auminus = UnitSystem.UnitConvert(_properties["AUMINUS"].Data, _properties["AUMINUS"].Unit, model.LengthUnit);
            double svminus;
            if (dIv != null && auminus != null)
            {
                if (_properties["SVMINUS"].Data == null)
                {
                    svminus = (double)dIv / (double)auminus;
                    _properties["SVMINUS"].Data = UnitSystem.UnitConvert(svminus, sRzx, _properties["SVMINUS"].Unit);
                }
            }

            // Largest distance from the origin to the outer boundary
            double st = 0;

            // Only outer boundaries are scanned. st keeps the largest √(x² + y²) seen, so points
            // (3, 4) and (6, 8) leave st = 10.
            foreach (SpcSectionBoundary boundary in model.HighResBoundaries)
            {
                SpcPointList points = boundary.OuterBoundary.Points;

                for (int i = 0; i < points.Count; i++)
                {
                    double temp = Math.Sqrt(points[i].X * points[i].X + points[i].Y * points[i].Y);
                    st = Math.Max(st, temp);
                }
            }

            // ST is filled only when empty. IPC is converted into the inertia unit, divided by st,
            // and written as a section-modulus value; with IPC = 1000 and st = 10 the quotient is
            // 100 before conversion into the entry's unit.
            double? tempST = _properties["ST"].Data;
            if (tempST == null)
            {
                // Moment of Inertia unit
                UnitSystem.KindOfQuantities.TryGetValue("MomentOfInertia", out kindOfQuantity);
                string sIp = kindOfQuantity.CreateUnitID(model.LengthUnit, "", "", "", "");

                double? dIpc = UnitSystem.UnitConvert(_properties["IPC"].Data, _properties["IPC"].Unit, sEx);
                _properties["ST"].Data = UnitSystem.UnitConvert(dIpc / st, sRzx, _properties["ST"].Unit);
            }
        }

        /// <summary>
        /// Fills XP and YP by delegating to SpcCalculator, and returns at once when both are
        /// already known. The work runs only when the section has a ZV entry and its area A is null
        /// or non-zero. A is read with the indexer, so a missing A entry throws. Each result goes
        /// only into whichever of XP and YP is still empty, converted from the calculator's unit
        /// into the entry's unit.
        /// </summary>
        public void CalculateEqualAreaAxisXY(SpcModel model)
        {
            if (_properties["XP"].Data != null && _properties["YP"].Data != null)
            {
                return;
            }

            if (_properties.ContainsKey("ZV"))
            {
                double? area = _properties["A"].Data;
                if (area != 0.0 || area == null)
                {
                    // A fresh calculator is built from the model and unit system on each call, and
                    // its results are read back through its string indexer.
                    SpcCalculator calculator = new SpcCalculator(model, UnitSystem);
                    calculator.CalculateEqualAreaAxisXY();
                    if (_properties["XP"].Data == null)
                    {
                        _properties["XP"].Data = UnitSystem.UnitConvert(calculator["XP"].Data, calculator["XP"].Unit, _properties["XP"].Unit);
                    }
                    if (_properties["YP"].Data == null)
                    {
                        _properties["YP"].Data = UnitSystem.UnitConvert(calculator["YP"].Data, calculator["YP"].Unit, _properties["YP"].Unit);
                    }
                }
            }
        }

        /// <summary>
        /// Integrates over each boundary polygon edge by edge: for an edge from (x1, y1) to (x2,
        /// y2), the cross product x1·y2 − x2·y1 weights cubic terms, and the sums are divided by 12
        /// or 24 at the end. The axes are the model's own origin, not the centroid. Results go into
        /// IX, IY and IXY only where they are empty, and RDMAX receives the largest radius of an
        /// outer-boundary vertex.
        /// </summary>
        public void CalculateMomentOfInertiaAndProductMomentOfInertia(SpcModel model)
        {
            SpcKindOfQuantity kindOfQuantity = null;

            UnitSystem.KindOfQuantities.TryGetValue("2ndMomentOfArea", out kindOfQuantity);

            // Target unit for the sums, which come out in model.LengthUnit to the fourth power.
            string sEy = kindOfQuantity.CreateUnitID(model.LengthUnit, "", "", "", "");

            double ix = 0.0, iy = 0.0, ixy = 0.0, temp = 0.0;
            double max_adjust = 0.0;
            foreach (SpcSectionBoundary boundary in model.HighResBoundaries)
            {
                SpcPointList points = boundary.OuterBoundary.Points;

                for (int i = 0; i < points.Count; i++)
                {
                    SpcPoint point1 = null, point2 = null;

                    // The last vertex pairs with vertex 0, so the closing edge of the polygon is
                    // included.
                    if (i == points.Count - 1)
                    {
                        point1 = points[i];
                        point2 = points[0];
                        temp = Math.Sqrt(point2.X * point2.X + point2.Y * point2.Y);
                        max_adjust = Math.Max(max_adjust, temp);
                    }
                    else
                    {
                        point1 = points[i];
                        point2 = points[i + 1];
                    }
                    double p1x = point1.X, p1y = point1.Y, p2x = point2.X, p2y = point2.Y;

                    // Traced for a unit square with vertices (0,0), (1,0), (1,1), (0,1) listed
                    // counterclockwise: the edge terms for ix are 0, 1, 3 and 0, which sum to 4,
                    // and 4 / 12 = 1/3, the square's inertia about the X axis through its corner.
                    // A clockwise order flips the sign of every cross product and therefore of the
                    // result.
                    ix += (p1x * p2y - p2x * p1y) * (p1y * p1y + p1y * p2y + p2y * p2y);
                    iy += (p1x * p2y - p2x * p1y) * (p1x * p1x + p1x * p2x + p2x * p2x);
                    // For the same square the ixy terms are 0, 3, 3 and 0, which sum to 6, and 6 /
                    // 24 = 0.25.
                    ixy += (p1x * p2y - p2x * p1y) * (2.0 * p1x * p1y + p1x * p2y + p2x * p1y + 2.0 * p2x * p2y);
                    temp = Math.Sqrt(p1x * p1x + p1y * p1y);
                    max_adjust = Math.Max(max_adjust, temp);
                }

                // Openings use the same edge sums with no sign change, so they reduce the totals
                // only when their vertices run opposite to the outer outline. Their vertices do
                // not count toward the RDMAX radius.
                if (boundary.OpeningCount > 0)
                {
                    foreach (SpcClosedRegion innerBoundary in boundary.InnerBoundaries)
                    {
                        points = innerBoundary.Points;
                        for (int i = 0; i < points.Count; i++)
                        {
                            SpcPoint point1 = null, point2 = null;
                            if (i == points.Count - 1)
                            {
                                point1 = points[i];
                                point2 = points[0];
                            }
                            else
                            {
                                point1 = points[i];
                                point2 = points[i + 1];
                            }
                            double p1x = point1.X, p1y = point1.Y, p2x = point2.X, p2y = point2.Y;
                            ix += (p1x * p2y - p2x * p1y) * (p1y * p1y + p1y * p2y + p2y * p2y);
                            iy += (p1x * p2y - p2x * p1y) * (p1x * p1x + p1x * p2x + p2x * p2x);
                            ixy += (p1x * p2y - p2x * p1y) * (2.0 * p1x * p1y + p1x * p2y + p2x * p1y + 2.0 * p2x * p2y);
                        }
                    }
                }
            }

            // These divisors complete the polygon formulas: 12 for ix and iy, and 24 for ixy.
            ix /= 12.0;
            iy /= 12.0;
            ixy /= 24.0;

            // Values supplied beforehand take precedence; only empty entries receive the computed
            // ones.
            double? tempIX = _properties["IX"].Data;
            if (tempIX == null)
            {
                _properties["IX"].Data = UnitSystem.UnitConvert(ix, sEy, _properties["IX"].Unit);
            }

            double? tempIY = _properties["IY"].Data;

            if (tempIY == null)
            {
                _properties["IY"].Data = UnitSystem.UnitConvert(iy, sEy, _properties["IY"].Unit);
            }

            double? tempIXY = _properties["IXY"].Data;

            if (tempIXY == null)
            {
                _properties["IXY"].Data = UnitSystem.UnitConvert(ixy, sEy, _properties["IXY"].Unit);
            }

             // RDMAX gets the largest outer-vertex radius, converted from model length into the
             // entry's unit.
             if (_properties["RDMAX"].Data == null) {
                  _properties["RDMAX"].Data = UnitSystem.UnitConvert(max_adjust, model.LengthUnit, _properties["RDMAX"].Unit); 
            }

        }

        /// <summary>
        /// Derives principal moments and the principal angle from IX, IY and IXY, which must all be
        /// present, since each is cast to double and a null value throws. IU and IV come from (ix +
        /// iy ± √((iy − ix)² + 4·ixy²)) / 2, and IPC is their sum. ALPHA and TAN_ALPHA are computed
        /// when ALPHA is empty; when ALPHA already exists, only TAN_ALPHA is derived from it.
        /// </summary>
        public void CalculateAlphaAndPrincipalMomentOfInertia(SpcModel model)
        {
            SpcKindOfQuantity kindOfQuantity = null;

            // moment of inertia unit (2nd moment of area)
            UnitSystem.KindOfQuantities.TryGetValue("2ndMomentOfArea", out kindOfQuantity);
            string sEy = kindOfQuantity.CreateUnitID(model.LengthUnit, "", "", "", "");

            double ix, iy, ixy;
            ix = (double)(UnitSystem.UnitConvert(_properties["IX"].Data, _properties["IX"].Unit, sEy));
            iy = (double)(UnitSystem.UnitConvert(_properties["IY"].Data, _properties["IY"].Unit, sEy));
            ixy = (double)(UnitSystem.UnitConvert(_properties["IXY"].Data, _properties["IXY"].Unit, sEy));

            // Example: ix = 5, iy = 1 and ixy = −2 give a root of √(16 + 16) ≈ 5.657, so iu ≈ (6 +
            // 5.657) / 2 ≈ 5.83 and iv ≈ 0.17. Because the root is never negative, iu is never
            // smaller than iv.
            double iu = (ix + iy + Math.Sqrt((iy - ix) * (iy - ix) + 4.0 * ixy * ixy)) / 2.0;
            double iv = (ix + iy - Math.Sqrt((iy - ix) * (iy - ix) + 4.0 * ixy * ixy)) / 2.0;

            double? tempIU = _properties["IU"].Data;

            if (tempIU == null)
            {
                _properties["IU"].Data = UnitSystem.UnitConvert(iu, sEy, _properties["IU"].Unit);
            }

            double? tempIV = _properties["IV"].Data;

            if (tempIV == null)
            {
                _properties["IV"].Data = UnitSystem.UnitConvert(iv, sEy, _properties["IV"].Unit);
            }

            double? tempAlpha = _properties["ALPHA"].Data;

            if (tempAlpha == null)
            {
                // Tolerance for treating two values as equal: the smaller of the model's width and
                // height divided by 10^8, so a 200 by 100 outline gives 1e-6.
                double xy_range = Math.Min(model.MaxX - model.MinX, model.MaxY - model.MinY) / 100000000.0;
                double alpha = 0.0, alpha_deg = 0.0;

                double root = Math.Sqrt((iy - ix) * (iy - ix) + 4.0 * ixy * ixy);
                // When ix already equals the larger principal value and there is no product term,
                // the major axis is X itself and alpha is 0.
                if (Math.Abs(iu - ix) <= xy_range && Math.Abs(ixy) <= xy_range)
                {
                    alpha = 0.0;
                    alpha_deg = 0.0;
                }
                else if (Math.Abs(iu - iy) <= xy_range && Math.Abs(ixy) <= xy_range)
                {
                    // In the same way, iy equal to iu with no product term puts the major axis on
                    // Y, at 90 degrees.
                    alpha = Math.PI / 2.0;
                    alpha_deg = 90.0;
                }
                else if (Math.Abs(ix - iy) <= xy_range)
                {
                    // Equal ix and iy leave tan 2α without a usable quotient, so the angle is
                    // fixed at 45° for a negative product moment and 135° otherwise. For ix = iy =
                    // 3 and ixy = 1 the result is 135°.
                    if (ixy < 0)
                    {
                        double cosAlpha = 1.0 / Math.Sqrt(2.0);
                        double sinAlpha = 1.0 / Math.Sqrt(2.0);
                        alpha = Math.PI / 4.0;
                        alpha_deg = 45.0;
                    }
                    else
                    {
                        double cosAlpha = -1.0 / Math.Sqrt(2.0);
                        double sinAlpha = -1.0 / Math.Sqrt(2.0);
                        alpha = 3.0 / 4.0 * Math.PI;
                        alpha_deg = 135.0;
                    }
                }
                else
                {
                    // These two quotients carry the signs of −ixy and ix − iy. Their combination
                    // chooses which shift is added to the arctangent, which on its own returns
                    // only −90° to 90°, so that alpha lands in the correct half-turn.
                    double cosAlpha = -ixy / root;
                    double sinAlpha = (ix - iy) / (2.0 * root);
                    double tan2alpha = -2.0 * ixy / (ix - iy);

                    // Example: ix = 5, iy = 1 and ixy = −2 make both quotients positive, and
                    // tan2alpha = 4 / 4 = 1, so alpha = atan(1) / 2 = π/8, or 22.5°.
                    if (cosAlpha >= 0.0 && sinAlpha >= 0.0)
                    {
                        alpha = Math.Atan(tan2alpha) / 2.0;
                    }
                    else if (cosAlpha >= 0.0 && sinAlpha < 0.0)
                    {
                        alpha = (Math.PI + Math.Atan(tan2alpha)) / 2.0;
                    }
                    else if (cosAlpha < 0 && sinAlpha < 0.0)
                    {
                        alpha = (Math.PI + Math.Atan(tan2alpha)) / 2.0;
                    }
                    else
                    {
                        alpha = (2 * Math.PI + Math.Atan(tan2alpha)) / 2.0;
                    }
                    alpha_deg = alpha * (180.0 / Math.PI);
                    double sinAl = Math.Sin(alpha);
                    double cosAl = Math.Cos(alpha);
                }

                // The angle is worked out in degrees and then converted into ALPHA's stored unit.
                _properties["ALPHA"].Data = UnitSystem.UnitConvert(alpha_deg, "deg", _properties["ALPHA"].Unit);

                // At 90° Math.Tan returns a huge finite number because of rounding, so positive
                // infinity is stored instead.
                if (Math.Abs(alpha_deg - 90.0) < 1.0E-10)
                {
                    _properties["TAN_ALPHA"].Data = Double.PositiveInfinity;
                }
                else
                {
                    _properties["TAN_ALPHA"].Data = Math.Tan(alpha_deg * Math.PI / 180.0);
                }
            }
            else
            {
                // When ALPHA is supplied, only a missing TAN_ALPHA is derived, using the same 90°
                // rule. IU and IV above are filled from IX, IY and IXY in either case.
                if (_properties["TAN_ALPHA"].Data == null)
                {
                    double? temp = UnitSystem.UnitConvert(_properties["ALPHA"].Data, _properties["ALPHA"].Unit, "deg");
                    double alpha_deg = (double)temp;

                    if (Math.Abs(alpha_deg - 90.0) < 1.0E-10)
                    {
                        _properties["TAN_ALPHA"].Data = Double.PositiveInfinity;
                    }
                    else
                    {
                        _properties["TAN_ALPHA"].Data = Math.Tan(alpha_deg * Math.PI / 180.0);
                    }
                }
            }

            // IPC is the sum of the principal moments, which equals ix + iy; in the example above,
            // 5.83 + 0.17 = 6.
            double? tIPC = _properties["IPC"].Data;
            if (tIPC == null)
            {
                _properties["IPC"].Data = UnitSystem.UnitConvert(iu + iv, sEy, _properties["IPC"].Unit);
            }
        }

        /// <summary>
        /// Needs the XP and YP positions that CalculateEqualAreaAxisXY fills; if either is missing,
        /// nothing is computed. Otherwise a new calculator works out ZX and ZY about those
        /// positions, and each result is copied only into an empty entry.
        /// </summary>
        public void CalculatePlasticMomentsXY(SpcModel model)
        {
            // The positions are passed to the calculator in model.LengthUnit, the unit of the
            // model geometry.
            double? xp = UnitSystem.UnitConvert(_properties["XP"].Data, _properties["XP"].Unit, model.LengthUnit);
            double? yp = UnitSystem.UnitConvert(_properties["YP"].Data, _properties["YP"].Unit, model.LengthUnit);

            if (xp == null || yp == null)
            {
                return;
            }
            else
            {
                SpcCalculator calculator = new SpcCalculator(model, UnitSystem);

                calculator.CalculatePlasticMomentsXY((double)xp, (double)yp);

                double? zx = _properties["ZX"].Data;
                if (zx == null)
                {
                    _properties["ZX"].Data = UnitSystem.UnitConvert(calculator["ZX"].Data, calculator["ZX"].Unit, _properties["ZX"].Unit);
                }

                double? zy = _properties["ZY"].Data;
                if (zy == null)
                {
                    _properties["ZY"].Data = UnitSystem.UnitConvert(calculator["ZY"].Data, calculator["ZY"].Unit, _properties["ZY"].Unit);
                }
            }
        }

        public void CalculatePlasticNutralAxisAndRelatedProperties(SpcModel model)
        {
            // Without a stored ALPHA the method returns and changes nothing.
            double? alpha = UnitSystem.UnitConvert(_properties["ALPHA"].Data, _properties["ALPHA"].Unit, "rad");

            if (alpha == null)
            {
                return;
            }
            double su = Math.Sin((double)alpha);
            double cu = Math.Cos((double)alpha);

            // At alpha 0 the U and V axes coincide with X and Y. UP, VP, ZU and ZV therefore copy
            // XP, YP, ZX and ZY with unit conversion and no further calculation.
            if (Math.Abs(su) < 1.0E-10 && Math.Abs(cu - 1.0) < 1.0E-10)
            {
                // UP
                double? up = _properties["UP"].Data;
                if (up == null)
                {
                    _properties["UP"].Data = UnitSystem.UnitConvert(_properties["XP"].Data, _properties["XP"].Unit, _properties["UP"].Unit);
                }
                // VP
                double? vp = _properties["VP"].Data;
                if (vp == null)
                {
                    _properties["VP"].Data = UnitSystem.UnitConvert(_properties["YP"].Data, _properties["YP"].Unit, _properties["VP"].Unit);
                }
                // ZU
                double? zu = _properties["ZU"].Data;
                if (zu == null)
                {
                    _properties["ZU"].Data = UnitSystem.UnitConvert(_properties["ZX"].Data, _properties["ZX"].Unit, _properties["ZU"].Unit);
                }
                // ZV
                double? zv = _properties["ZV"].Data;
                if (zv == null)
                {
                    _properties["ZV"].Data = UnitSystem.UnitConvert(_properties["ZY"].Data, _properties["ZY"].Unit, _properties["ZV"].Unit);
                }
            }
            else if (Math.Abs(cu) < 1.0E-10 && Math.Abs(su - 1.0) < 1.0E-10)
            {
                // UP
                double? up = _properties["UP"].Data;
                // At alpha 90° the axes swap roles, so U takes the Y values and V takes the X
                // values.
                if (up == null)
                {
                    _properties["UP"].Data = UnitSystem.UnitConvert(_properties["YP"].Data, _properties["YP"].Unit, _properties["UP"].Unit);
                }
                // VP
                double? vp = _properties["VP"].Data;
                if (vp == null)
                {
                    _properties["VP"].Data = UnitSystem.UnitConvert(_properties["XP"].Data, _properties["XP"].Unit, _properties["VP"].Unit);
                }
                // ZU
                double? zu = _properties["ZU"].Data;
                if (zu == null)
                {
                    _properties["ZU"].Data = UnitSystem.UnitConvert(_properties["ZY"].Data, _properties["ZY"].Unit, _properties["ZU"].Unit);
                }
                // ZV
                double? zv = _properties["ZV"].Data;
                if (zv == null)
                {
                    _properties["ZV"].Data = UnitSystem.UnitConvert(_properties["ZX"].Data, _properties["ZX"].Unit, _properties["ZV"].Unit);
                }
            }
            else
            {
                // Any other angle needs the full calculation. Its sine and cosine go to a new
                // calculator, and the calculator's UP, VP, ZU and ZV results fill only the entries
                // that are still empty.
                SpcCalculator calculator = new SpcCalculator(model, UnitSystem);
                calculator.CalculatePlasticNutralAxisAndRelatedProperties(su, cu);
                double? up = _properties["UP"].Data;
                if (up == null)
                {
                    _properties["UP"].Data = UnitSystem.UnitConvert(calculator["UP"].Data, calculator["UP"].Unit, _properties["UP"].Unit);
                }
                double? vp = _properties["VP"].Data;
                if (vp == null)
                {
                    _properties["VP"].Data = UnitSystem.UnitConvert(calculator["VP"].Data, calculator["VP"].Unit, _properties["VP"].Unit);
                }
                double? zu = _properties["ZU"].Data;
                if (zu == null)
                {
                    _properties["ZU"].Data = UnitSystem.UnitConvert(calculator["ZU"].Data, calculator["ZU"].Unit, _properties["ZU"].Unit);
                }
                double? zv = _properties["ZV"].Data;
                if (zv == null)
                {
                    _properties["ZV"].Data = UnitSystem.UnitConvert(calculator["ZV"].Data, calculator["ZV"].Unit, _properties["ZV"].Unit);
                }
            }
        }

        #endregion
        #region virtual methods, provide default implementation

        /// <summary>
        /// The default does nothing; derived section types may override it.
        /// </summary>
        public virtual void GetErrorCodes(string strCulture, string strErrorCodeFile)
        {
        }

        // Create Geometry for the section
        // Methods:
        //  void CreateGeometry(SpcModel model)
        //
        public virtual void CreateGeometry(SpcModel model)
        {
        }

        // Create Section manipulator/attachements
        // Methods:
        //  void CreateInsertionPoints(SpcModel model, SpcInsertionPointDictionary InsertionPoints)
        //
        public virtual void CreateInsertionPoints(SpcModel model, SpcInsertionPointDictionary InsertionPoints)
        {
        }

        // Calculate Structural Section Properties
        // Methods:
        //  void CalculateStructuralSectionProperties(SpcModel model)
        //
        public virtual void CalculateStructuralSectionProperties(SpcModel model)
        {
        }

        // Calculate Structural Section Dependant Properties
        // Methods:
        //  void CalculateStructuralSectionDependentProperties(SpcModel model)
        //
        public virtual void CalculateStructuralSectionDependentProperties(SpcModel model)
        {
        }


        /// <summary>
        /// The default reports no problems. The flag never changes, so it returns true and leaves
        /// errorStack untouched; derived types can override it to add their own checks and
        /// messages.
        /// </summary>
        public virtual bool Validate(ref List<string> errorStack)
        {
            bool issue_of_error = false;
            return !issue_of_error;
        }

        #endregion
    }
}
