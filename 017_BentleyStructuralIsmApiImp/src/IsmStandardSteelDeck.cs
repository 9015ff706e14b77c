/*
 * Models a steel deck whose cross-section is described by four lengths: depth, top horizontal
 * width, bottom horizontal width and diagonal width. Each length is stored as an EC double
 * property and read or written by name through GetProperty and SetProperty. A static constructor
 * builds one shared property description, layered on the one from the parametric steel deck base,
 * and PropertyHolderInfo hands it to the base. StandardsCheck, GetProfile,
 * GetStandardDeckDimensions and CopyShadowId all read those same four values, and the three
 * versioned interfaces are implemented explicitly by forwarding to the public members.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.Structural.PropertyCatalog.Client;

namespace Bentley.Structural.Ism.ApiImp
    {
    public class IsmStandardSteelDeck : IsmParametricSteelDeckImp, Api_3_0.IIsmStandardSteelDeck, Api_4_0.IIsmStandardSteelDeck, IIsmStandardSteelDeck
        {

        /// <summary>
        /// Shared by every instance of this class; it is assigned once in the static constructor
        /// and never replaced afterwards.
        /// </summary>
        protected static IsmPropertyHolderInfo s_propertyHolderInfo;
        /// <summary>
        /// Runs once before the type is first used, so the description exists before any instance
        /// asks for it through PropertyHolderInfo.
        /// </summary>
        static IsmStandardSteelDeck()
            {
            s_propertyHolderInfo = new IsmPropertyHolderInfo (IsmObjectType.StandardSteelDeck, "IsmStandardSteelDeck");
            InitializePropertyHolderInfo(s_propertyHolderInfo);
            }
        /// <summary>
        /// The body is empty, but calling this static method still triggers the static constructor
        /// if it has not yet run, which builds the property description.
        /// </summary>
        public static void InitializeClass ()
            {
            }

        /// <summary>
        /// The base registration runs first so that inherited properties sit in the same
        /// description before these four are added. The name strings here must match the ones used
        /// by the property accessors and by CopyShadowId. All four are editable and use the same
        /// version arguments and unit code.
        /// </summary>
        protected static void InitializePropertyHolderInfo (IsmPropertyHolderInfo info)
            {
            IsmParametricSteelDeckImp.InitializePropertyHolderInfo (info);

            info.AddEcDoubleProperty ("Depth", Api.V2, Api.V5, PropertyEditability.Editable, "L");
            info.AddEcDoubleProperty ("BottomHorizontalWidth", Api.V2, Api.V5, PropertyEditability.Editable, "L");
            info.AddEcDoubleProperty ("TopHorizontalWidth", Api.V2, Api.V5, PropertyEditability.Editable, "L");
            info.AddEcDoubleProperty ("DiagonalWidth", Api.V2, Api.V5, PropertyEditability.Editable, "L");
            }

        public IsmStandardSteelDeck (IECInstance ecInstance, IsmModel ismModel)
            : base (ecInstance, ismModel)
            {
            }

        /// <summary>
        /// Returns the shared static description, so all decks of this type share one object rather
        /// than each building its own.
        /// </summary>
        protected override IsmPropertyHolderInfo PropertyHolderInfo ()
            {
            return s_propertyHolderInfo;
            }


        /// <summary>
        /// Base checks run first. Each length then gets a presence check and a range check in
        /// millimetres converted to API units. For example, if one millimetre converts to 0.001,
        /// depth must lie between 0.005 and 0.5, and each width between 0 and 0.5.
        /// </summary>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
            {
            base.StandardsCheck(checkResults);

            double mm = IsmUnitConverter.MillimetersToApi(1.0);

            checkResults.CheckNonNull("Depth.Required", this, Depth, "Depth must be set.");
            checkResults.CheckRange("Depth.Range", this, Depth, mm * 5.0, mm * 500.0, "Depth is outside of expected range (warning only)");

            checkResults.CheckNonNull("BottomHorizontalWidth.Required", this, BottomHorizontalWidth, "BottomHorizontalWidth must be set.");
            checkResults.CheckRange("BottomHorizontalWidth.Range", this, BottomHorizontalWidth, mm * 0.0, mm * 500.0, "BottomHorizontalWidth is outside of expected range (warning only)");

            checkResults.CheckNonNull("TopHorizontalWidth.Required", this, TopHorizontalWidth, "TopHorizontalWidth must be set.");
            checkResults.CheckRange("TopHorizontalWidth.Range", this, TopHorizontalWidth, mm * 0.0, mm * 500.0, "TopHorizontalWidth is outside of expected range (warning only)");

            checkResults.CheckNonNull("DiagonalWidth.Required", this,DiagonalWidth, "DiagonalWidth must be set.");
            checkResults.CheckRange("DiagonalWidth.Range", this, DiagonalWidth, mm * 0.0, mm * 500.0, "DiagonalWidth is outside of expected range (warning only)");
            
            // empirical check to make sure width can't be zero
            double width1 = TopHorizontalWidth ?? 0.0;
            double width2 = DiagonalWidth ?? 0.0;
            double width3 = BottomHorizontalWidth ?? 0.0;
            // The net-width test runs only when all three widths are set, because a missing width
            // is already reported by the presence checks above. Zero is allowed for each width on
            // its own, so top 0, bottom 0 and diagonal 0 gives 0 and adds the error. Top 0, bottom
            // 0 and diagonal 10 gives 20 and passes, because the diagonal counts twice.
            if (TopHorizontalWidth.HasValue && DiagonalWidth.HasValue && BottomHorizontalWidth.HasValue)
                {
                double netWidth = width1 + width3 + (width2 * 2.0);
                if (netWidth <= 0.0)
                    checkResults.AddError("NetWidth", this, "TopWidth + BottomWidth + 2 * DiagonalWidth must be greater than zero");
                }
            }

        /// <summary>
        /// Supplies the base class with this deck's depth property, which may be null.
        /// </summary>
        protected override double? GetDepth ()
            {
            return Depth;
            }

        /// <summary>
        /// Each accessor casts the stored value to double?, so an unset property comes back as null
        /// rather than zero.
        /// </summary>
        public double? BottomHorizontalWidth
            {
            get { return (double?) GetProperty ("BottomHorizontalWidth"); }
            set { SetProperty ("BottomHorizontalWidth", value); }
            }

        public double? Depth
            {
            get { return (double?) GetProperty ("Depth"); }
            set { SetProperty ("Depth", value); }
            }

        public double? DiagonalWidth
            {
            get { return (double?) GetProperty ("DiagonalWidth"); }
            set { SetProperty ("DiagonalWidth", value); }
            }

        public double? TopHorizontalWidth
            {
            get { return (double?) GetProperty ("TopHorizontalWidth"); }
            set { SetProperty ("TopHorizontalWidth", value); }
            }

        /// <summary>
        /// Builds two parallel lists in which the tolerance at index i applies to the property name
        /// at index i, so any edit must keep them paired. The four profile lengths use
        /// distanceTolerance and Thickness uses thicknessTolerance. The result is whatever the
        /// shadow utility returns.
        /// </summary>
        public bool CopyShadowId(double distanceTolerance, double thicknessTolerance)
            {
            List<string> propertyNames = new List<string>();
            List<ShadowPropertyTolerance> toleranceLimits = new List<ShadowPropertyTolerance>();

            propertyNames.Add("Depth");
            toleranceLimits.Add(ShadowPropertyTolerance.New(distanceTolerance));

            propertyNames.Add("BottomHorizontalWidth");
            toleranceLimits.Add(ShadowPropertyTolerance.New(distanceTolerance));

            propertyNames.Add("DiagonalWidth");
            toleranceLimits.Add(ShadowPropertyTolerance.New(distanceTolerance));

            propertyNames.Add("TopHorizontalWidth");
            toleranceLimits.Add(ShadowPropertyTolerance.New(distanceTolerance));

            propertyNames.Add("Thickness");
            toleranceLimits.Add(ShadowPropertyTolerance.New(thicknessTolerance));

            return IsmShadowModelUtilities.CopyShadowId(this, propertyNames, toleranceLimits);
            }

        /// <summary>
        /// Always reports the standard kind, whatever values the properties hold.
        /// </summary>
        public override IsmSteelDeckKind? DeckKind
            {
            get { return IsmSteelDeckKind.StandardDeck; }
            }

        /// <summary>
        /// Passes the four lengths, possibly null, in the order depth, top, diagonal, bottom, which
        /// is not the order the out parameters of GetStandardDeckDimensions use.
        /// </summary>
        protected override Bentley.Structural.Ism.ApiImp.IsmCurve2D GetProfile()
            {
            return IsmSteelDeckGeometryBuilder.BuildStandardProfile(Depth, TopHorizontalWidth, DiagonalWidth, BottomHorizontalWidth);
            }

        /// <summary>
        /// Every out parameter is always assigned, with missing values written as 0.0. The return
        /// value tells the caller whether those zeros are real. For example, if Depth is null,
        /// depth is set to 0.0 and the method returns false even when the three widths are set.
        /// Thickness is not part of this check.
        /// </summary>
        public override bool GetStandardDeckDimensions(out double depth, out double topHorizontalWidth, out double diagonalWidth, out double bottomHorizontalWidth)
            {
            bool valuesAreValid = Depth.HasValue && TopHorizontalWidth.HasValue && DiagonalWidth.HasValue && BottomHorizontalWidth.HasValue;

            depth = Depth ?? 0.0;
            topHorizontalWidth = TopHorizontalWidth ?? 0.0;
            bottomHorizontalWidth = BottomHorizontalWidth ?? 0.0;
            diagonalWidth = DiagonalWidth ?? 0.0;

            return valuesAreValid;
            }

        #region Api_3_0.IIsmStandardSteelDeck Members

        /// <summary>
        /// The Api_3_0 members simply forward to the public properties and method, so values set
        /// through any interface version land in the same stored properties.
        /// </summary>
        double? Api_3_0.IIsmStandardSteelDeck.BottomHorizontalWidth
            {
            get
                {
                return BottomHorizontalWidth;
                }
            set
                {
                BottomHorizontalWidth = value;
                }
            }

        /// <summary>
        /// Delegates to the public CopyShadowId so the name and tolerance pairing is defined in one
        /// place.
        /// </summary>
        bool Api_3_0.IIsmStandardSteelDeck.CopyShadowId(double distanceTolerance, double thicknessTolerance)
            {
            return this.CopyShadowId(distanceTolerance, thicknessTolerance);
            }

        double? Api_3_0.IIsmStandardSteelDeck.Depth
            {
            get
                {
                return Depth;
                }
            set
                {
                Depth = value;
                }
            }

        double? Api_3_0.IIsmStandardSteelDeck.DiagonalWidth
            {
            get
                {
                return DiagonalWidth;
                }
            set
                {
                DiagonalWidth = value;
                }
            }

        /// <summary>
        /// Thickness is not declared in this class; these accessors forward to the inherited
        /// member.
        /// </summary>
        double? Api_3_0.IIsmStandardSteelDeck.Thickness
            {
            get
                {
                return Thickness;
                }
            set
                {
                Thickness = value;
                }
            }

        double? Api_3_0.IIsmStandardSteelDeck.TopHorizontalWidth
            {
            get
                {
                return TopHorizontalWidth;
                }
            set
                {
                TopHorizontalWidth = value;
                }
            }

        #endregion

        #region Api_4_0.IIsmStandardSteelDeck Members

        /// <summary>
        /// The Api_4_0 members mirror the Api_3_0 block and forward to the same public members.
        /// </summary>
        double? Api_4_0.IIsmStandardSteelDeck.BottomHorizontalWidth
            {
            get
                {
                return BottomHorizontalWidth;
                }
            set
                {
                BottomHorizontalWidth = value;
                }
            }

        /// <summary>
        /// Delegates to the public CopyShadowId like the other interface versions.
        /// </summary>
        bool Api_4_0.IIsmStandardSteelDeck.CopyShadowId(double distanceTolerance, double thicknessTolerance)
            {
            return this.CopyShadowId(distanceTolerance, thicknessTolerance);
            }

        double? Api_4_0.IIsmStandardSteelDeck.Depth
            {
            get
                {
                return Depth;
                }
            set
                {
                Depth = value;
                }
            }

        double? Api_4_0.IIsmStandardSteelDeck.DiagonalWidth
            {
            get
                {
                return DiagonalWidth;
                }
            set
                {
                DiagonalWidth = value;
                }
            }

        /// <summary>
        /// Forwards to the inherited Thickness, as the other interface versions do.
        /// </summary>
        double? Api_4_0.IIsmStandardSteelDeck.Thickness
            {
            get
                {
                return Thickness;
                }
            set
                {
                Thickness = value;
                }
            }

        double? Api_4_0.IIsmStandardSteelDeck.TopHorizontalWidth
            {
            get
                {
                return TopHorizontalWidth;
                }
            set
                {
                TopHorizontalWidth = value;
                }
            }

        #endregion

        #region IIsmStandardSteelDeck Members

        /// <summary>
        /// The current-version interface members also forward to the public members, so all three
        /// versions stay consistent.
        /// </summary>
        double? IIsmStandardSteelDeck.BottomHorizontalWidth
            {
            get
                {
                return BottomHorizontalWidth;
                }
            set
                {
                BottomHorizontalWidth = value;
                }
            }

        /// <summary>
        /// Delegates to the public CopyShadowId, keeping one implementation for all versions.
        /// </summary>
        bool IIsmStandardSteelDeck.CopyShadowId(double distanceTolerance, double thicknessTolerance)
            {
            return this.CopyShadowId(distanceTolerance, thicknessTolerance);
            }

        double? IIsmStandardSteelDeck.Depth
            {
            get
                {
                return Depth;
                }
            set
                {
                Depth = value;
                }
            }

        double? IIsmStandardSteelDeck.DiagonalWidth
            {
            get
                {
                return DiagonalWidth;
                }
            set
                {
                DiagonalWidth = value;
                }
            }

        /// <summary>
        /// Forwards to the inherited Thickness property.
        /// </summary>
        double? IIsmStandardSteelDeck.Thickness
            {
            get
                {
                return Thickness;
                }
            set
                {
                Thickness = value;
                }
            }

        /// <summary>
        /// Reads and writes the same stored TopHorizontalWidth used by the standards check and the
        /// profile builder.
        /// </summary>
        double? IIsmStandardSteelDeck.TopHorizontalWidth
            {
            get
                {
                return TopHorizontalWidth;
                }
            set
                {
                TopHorizontalWidth = value;
                }
            }

        #endregion

        }
    }
