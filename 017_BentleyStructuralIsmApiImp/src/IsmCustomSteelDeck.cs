using Bentley.ECObjects.Instance;
using V3 = Bentley.Structural.Ism.Api_3_0;
using V4 = Bentley.Structural.Ism.Api_4_0;
using V5 = Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// The IsmCustomSteelDeck class is used for publicly available steel deck as defined in steel deck
    /// manufacturers catalogs. An important aspect of this object is that it can have its profile changed.
    /// This object exists to allow you to select from the catalog or enter the properties manually. It
    /// provides maximum flexibility for users and programmers.
    /// </summary>
    public class IsmCustomSteelDeck : IsmSteelDeck, V3.IIsmCustomSteelDeck, V4.IIsmCustomSteelDeck, V5.IIsmCustomSteelDeck
    {
        /// <summary>
        /// Defines the properties of this class.
        /// </summary>
        protected static IsmPropertyHolderInfo s_propertyHolderInfo;

        /// <summary>
        /// InitializeClass has an empty body, but calling it still runs this constructor first,
        /// since an explicit static constructor runs before any static member is used. This fills
        /// the shared info once per type.
        /// </summary>
        static IsmCustomSteelDeck()
        {
            s_propertyHolderInfo = new IsmPropertyHolderInfo(V5.IsmObjectType.CustomSteelDeck, "IsmCustomSteelDeck");
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        /// <summary>
        /// Initializes the class.
        /// </summary>
        public static void InitializeClass()
        {
        }

        /// <summary>
        /// Initializes the property holder info.
        /// </summary>
        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmSteelDeck.InitializePropertyHolderInfo(info);

            // Only profile, thickness and overlap are stored. Sheet width, coverage and depth are
            // derived from them.
            info.AddEcGeometryProperty("Profile", Api.V2, Api.V5,
                typeof (IsmCurve2D), PropertyGeometryType.Curve2D, PropertyCoordinateSystem.None,
                PropertyEditability.Editable, dimensionString: "L");

            info.AddEcDoubleProperty("Thickness", Api.V2, Api.V5,
                 PropertyEditability.Editable, dimensionString: "L");

            info.AddEcDoubleProperty("OverlapWidth", Api.V2, Api.V5,
                 PropertyEditability.Editable, dimensionString: "L");
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public IsmCustomSteelDeck(IECInstance ecInstance, IsmModel ismModel)
           : base(ecInstance, ismModel)
        {
        }

        /// <summary>
        /// Gets the property holder info.
        /// </summary>
        protected override IsmPropertyHolderInfo PropertyHolderInfo() => s_propertyHolderInfo;

        /// <summary>
        /// Checks the standards for the ObjectType.
        /// </summary>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);

            // Without a profile, sheet width, coverage and depth all come back null, so a custom
            // deck is flagged until one is set.
            checkResults.CheckNonNull("Profile.Required", this, Profile,
                    "Profile must be set.");
        }

        /// <summary>
        /// Gets or sets the gross thickness of the deck. Thickness along the vertical direction is assumed uniform, which
        /// is the standard practice for steel deck manufacturing.
        /// </summary>
        public new double? Thickness
        {
            // This uses the same Thickness key as the base getter, so both return the same value.
            get { return (double?)GetProperty("Thickness"); }
            set { SetProperty("Thickness", value); }
        }

        /// <summary>
        /// Gets or sets the distance that the sheet shall overlap when installed.
        /// </summary>
        public new double? OverlapWidth
        {
            // This stored value hides the base's derived OverlapWidth, and which one a caller gets
            // depends on the reference type.
            get { return (double?)GetProperty("OverlapWidth"); }
            set { SetProperty("OverlapWidth", value); }
        }

        /// <summary>
        /// Gets the kind of steel deck.
        /// </summary>
        public override V5.IsmSteelDeckKind? DeckKind => V5.IsmSteelDeckKind.Custom;

        /// <summary>
        /// Gets or sets the cross section of the deck, in the XY-plane, symmetric about the YZ-plane. It is assumed to
        /// extend the entire length of the deck.
        /// </summary>
        public new IsmCurve2D Profile
        {
            // GetProfile returns this, so the base Profile and all derived widths follow what is
            // set here.
            get { return (IsmCurve2D)GetProperty("Profile"); }
            set { SetProperty("Profile", value); }
        }

        /// <summary>
        /// Gets the width for the sheet of deck that cannot be overlapped by another sheet, parallel to the
        /// direction of manufacture.
        /// </summary>
        protected override double? GetCoverageWidth()
        {
            var sheetWidth = SheetWidth;
            // This binds to the stored overlap above. The base OverlapWidth calls CoverageWidth
            // and would recurse back here.
            var overlapWidth = OverlapWidth;
            // With no stored overlap the base default applies and coverage equals sheet width.
            // With no profile both paths give null.
            if (!sheetWidth.HasValue || !overlapWidth.HasValue)
                return base.GetCoverageWidth();

            // For example, sheet 36 and stored overlap 1.5 give coverage 34.5.
            return sheetWidth.Value - overlapWidth.Value;
        }

        /// <summary>
        /// Gets the profile.
        /// </summary>
        protected override IsmCurve2D GetProfile() => Profile;

        double? V3.IIsmCustomSteelDeck.OverlapWidth
        {
            get { return OverlapWidth; }
            set { OverlapWidth = value; }
        }

        V3.IIsmCurve2D V3.IIsmCustomSteelDeck.Profile
        {
            get { return Profile; }
            set { Profile = value.Cast(); }
        }

        double? V3.IIsmCustomSteelDeck.Thickness
        {
            get { return Thickness; }
            set { Thickness = value; }
        }

        double? V4.IIsmCustomSteelDeck.OverlapWidth
        {
            get { return OverlapWidth; }
            set { OverlapWidth = value; }
        }

        V4.IIsmCurve2D V4.IIsmCustomSteelDeck.Profile
        {
            get { return Profile; }
            set { Profile = value.Cast(); }
        }

        double? V4.IIsmCustomSteelDeck.Thickness
        {
            get { return Thickness; }
            set { Thickness = value; }
        }

        double? V5.IIsmCustomSteelDeck.OverlapWidth
        {
            get { return OverlapWidth; }
            set { OverlapWidth = value; }
        }

        V5.IIsmCurve2D V5.IIsmCustomSteelDeck.Profile
        {
            get { return Profile; }
            set { Profile = value.Cast(); }
        }

        double? V5.IIsmCustomSteelDeck.Thickness
        {
            get { return Thickness; }
            set { Thickness = value; }
        }
    }
}
