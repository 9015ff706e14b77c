/*
 * Represents a parametric cross-section in an ISM model. It extends IsmFixedParametricSection with
 * range-checked dimension setters, shadow-object pairing and a standards check, and exposes them
 * through the Api_3_0, Api_4_0 and Api_5_0 IIsmParametricSection interfaces. Each public
 * Set...Dimensions method tests its arguments in a fixed order, hands them to the inherited
 * InternalSet... method, then calls UpdateShapePropertyFromParameters. The explicit interface
 * setters first run CheckAgainstShapeKindLimit against m_allowedShapeKind, so SetShapeKindLimit
 * has to be called before any of them. One static property-holder info object is built once and
 * shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.Api_3_0;

namespace Bentley.Structural.Ism.ApiImp
   {
   /// <summary>
   /// The implementation class for an IsmParametricSections
   /// </summary>
   public class IsmParametricSection : IsmFixedParametricSection,
                                     Bentley.Structural.Ism.Api_3_0.IIsmParametricSection,
                                     Bentley.Structural.Ism.Api_4_0.IIsmParametricSection,
                                     Bentley.Structural.Ism.Api_5_0.IIsmParametricSection
      {
      /// <summary>
      /// The property holder information.
      /// </summary>
      protected static IsmPropertyHolderInfo s_propertyHolderInfo;

      /// <summary>
      /// The only shape kind this section may be given, if limited.
      /// </summary>
      private Nullable<Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind> m_allowedShapeKind;

      /// <summary>
      /// Initializes the <see cref="IsmParametricSection"/> class.
      /// </summary>
      static IsmParametricSection()
         {
         // Runs once, the first time the type is used, so every instance returns this same object
         // from PropertyHolderInfo. Anything stored in it is therefore shared across all
         // parametric sections rather than held per instance. The object type passed here,
         // ParametricSection, is what inherited code reading the info will see for this class.
         s_propertyHolderInfo = new IsmPropertyHolderInfo(Bentley.Structural.Ism.Api_5_0.IsmObjectType.ParametricSection, "IsmParametricSection");
         // The info is filled by the static helper below, which today only adds what
         // IsmFixedParametricSection registers. Any extra properties for this class would be
         // registered there, after the base entries are in place.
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
      /// <param name="info">The info.</param>
      protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
         {
         // The call is qualified with the base class name because this class declares a static
         // method with the same name and signature, which hides the base one. An unqualified call
         // here would resolve to this method and recurse until the stack overflows, and dropping
         // the call would leave the info without the base parametric properties.
         IsmFixedParametricSection.InitializePropertyHolderInfo(info);
         }

      /// <summary>
      /// Initializes a new instance of the <see cref="IsmParametricSection" /> class.
      /// </summary>
      /// <param name="ecInstance">The ec instance.</param>
      /// <param name="ismModel">The ism model.</param>
      public IsmParametricSection(IECInstance ecInstance, IsmModel ismModel)
          : base(ecInstance, ismModel)
          {
          }

      /// <summary>
      /// Property holder information
      /// </summary>
      /// <returns></returns>
      protected override IsmPropertyHolderInfo PropertyHolderInfo()
         {
         // Overrides the base accessor so inherited code working through PropertyHolderInfo() gets
         // the shared info built in the static constructor for the ParametricSection object type.
         return s_propertyHolderInfo;
         }

      /// <summary>
      /// Copies all shadow properties from the shadow object if the shape is the same.
      /// </summary>
      /// <returns>
      /// false if no shadow, true if shadow properties applied
      /// </returns>
      public override bool CopyAllShadowProperties()
         {
         // The as-cast gives null both when ShadowObject() returns nothing and when the shadow is
         // some other type. Both cases are handled by the same test below.
         IsmParametricSection shadow = ShadowObject() as IsmParametricSection;

         // With no usable shadow, nothing is copied at all, not even the base properties, and
         // false tells the caller that no shadow was applied.
         if (shadow == null)
            return false;

         // Parametric dimensions are carried over only when the shadow's kind equals this
         // section's kind and also equals the limit set by SetShapeKindLimit. Example: this is I,
         // limit I, shadow C, so the first test is true and only base properties are copied. When
         // no limit has been set, m_allowedShapeKind is null and the lifted comparison against a
         // shadow kind that has a value is unequal, so the parametric step is skipped too.
         if (shadow.ParametricShapeKind() != ParametricShapeKind() ||
             shadow.ParametricShapeKind() != m_allowedShapeKind)
            return base.CopyAllShadowProperties();

         // The list of parametric property names comes from the fixed base class. That keeps the
         // set copied here the same as the set the base defines for shape parameters.
         List<string> parametricProperties = IsmFixedParametricSection.ParametricProperties();

         // The forced copy runs only when the shadow has at least one of these properties defined,
         // so a shadow with no dimensions does not trigger it. When any one is defined, the whole
         // list is forced, not just the defined entries.
         if (shadow.IsAnyPropertyDefined(parametricProperties))
            ForceCopyShadowProperties(parametricProperties);

         // Both the matching-kind path and the mismatch path end with the same inherited copy, and
         // this method returns whatever the base reports.
         return base.CopyAllShadowProperties();
         }

      /// <summary>
      /// Standards check method
      /// </summary>
       public override void StandardsCheck(IsmStandardsCheckResults checkResults)
         {
         // Base rules run first, so their entries are in checkResults before this class adds its
         // own.
         base.StandardsCheck(checkResults);

         // Adds the rule keyed ParametricShapeKind.Required, which fails when no shape kind is
         // set. Callers that look results up by key depend on this exact string.
         checkResults.CheckNonNull("ParametricShapeKind.Required", this, ParametricShapeKind(), "The shape must be set.");
         }

      /// <summary>
      /// Sets the shadow pairing Id from the matching shadow object and evaluates the property delta (order dependent).
      /// </summary>
      /// <param name="distanceTolerance">The match tolerance in model units.</param>
      /// <param name="thicknessTolerance">The match thickness tolerance, in model units.</param>
      /// <param name="angleTolerance">The angle tolerance, in model units.</param>
      /// <returns>True if completed without error, false otherwise.</returns>
      public bool CopyShadowId(double distanceTolerance, double thicknessTolerance, double angleTolerance)
         {
         // test all of the parametric properties
         try
            {
            // Names and tolerances are kept in two parallel lists: the tolerance at index i
            // applies to the name at index i. Any property added or removed must change both lists
            // at the same position, or every later pairing shifts by one.
            List<string> shadowProperties = new List<string>();
            // Each ShadowPropertyTolerance entry tells the shadow utility how close a shadow's
            // value must be for that property to count as matching.
            List<ShadowPropertyTolerance> shadowPropertyTolerances = new List<ShadowPropertyTolerance>();

            // The shape kind is compared with New(0), zero tolerance, which amounts to exact
            // equality for an enumerated value. Every dimension below uses the NewNullMatchesNull
            // form instead.
            shadowProperties.Add("ParametricShapeKind");
            shadowPropertyTolerances.Add(ShadowPropertyTolerance.New(0));

            shadowProperties.Add("Angle");
            // Angle is the only property compared with angleTolerance, which the caller gives in
            // model units.
            shadowPropertyTolerances.Add(ShadowPropertyTolerance.NewNullMatchesNull(angleTolerance));

            shadowProperties.Add("Depth");
            // Depth is one of eight properties compared with distanceTolerance. The others are
            // Diameter, FlangeWidth, Length, LipLength, Radius, Spacing and Width.
            shadowPropertyTolerances.Add(ShadowPropertyTolerance.NewNullMatchesNull(distanceTolerance));

            shadowProperties.Add("Diameter");
            shadowPropertyTolerances.Add(ShadowPropertyTolerance.NewNullMatchesNull(distanceTolerance));

            shadowProperties.Add("FlangeThickness");
            // FlangeThickness is one of three properties, with Thickness and WebThickness,
            // compared with thicknessTolerance rather than distanceTolerance. This lets wall sizes
            // be matched more tightly or more loosely than overall sizes.
            shadowPropertyTolerances.Add(ShadowPropertyTolerance.NewNullMatchesNull(thicknessTolerance));

            shadowProperties.Add("FlangeWidth");
            shadowPropertyTolerances.Add(ShadowPropertyTolerance.NewNullMatchesNull(distanceTolerance));

            shadowProperties.Add("Length");
            shadowPropertyTolerances.Add(ShadowPropertyTolerance.NewNullMatchesNull(distanceTolerance));

            shadowProperties.Add("LipLength");
            // LipLength is set only by the lipped C and lipped Z setters in this class.
            shadowPropertyTolerances.Add(ShadowPropertyTolerance.NewNullMatchesNull(distanceTolerance));

            shadowProperties.Add("Radius");
            shadowPropertyTolerances.Add(ShadowPropertyTolerance.NewNullMatchesNull(distanceTolerance));

            shadowProperties.Add("Spacing");
            // Spacing is the gap passed to SetDoubleLShapeDimensions, where zero is an accepted
            // value.
            shadowPropertyTolerances.Add(ShadowPropertyTolerance.NewNullMatchesNull(distanceTolerance));

            shadowProperties.Add("Thickness");
            shadowPropertyTolerances.Add(ShadowPropertyTolerance.NewNullMatchesNull(thicknessTolerance));

            shadowProperties.Add("WebThickness");
            shadowPropertyTolerances.Add(ShadowPropertyTolerance.NewNullMatchesNull(thicknessTolerance));

            shadowProperties.Add("Width");
            // Width closes the list of thirteen entries: one kind, one angle, eight distances and
            // three thicknesses.
            shadowPropertyTolerances.Add(ShadowPropertyTolerance.NewNullMatchesNull(distanceTolerance));

            // Pairing and the property delta are delegated to IsmShadowModelUtilities with this
            // object and the two aligned lists, and its boolean result is returned unchanged.
            return IsmShadowModelUtilities.CopyShadowId(this,
                                                        shadowProperties,
                                                        shadowPropertyTolerances);
            }
         catch
            {
            // Any exception, whether from building the lists or from the utility call, becomes
            // false. Callers therefore see a failure flag with no detail about the cause.
            return false;
            }
         }

      //---------------------------------------------
      // Dimensions settor/test support

      /// <summary>
      /// Sets the shape kind limited the parametric sections shape to this particular shape kind.
      /// </summary>
      /// <param name="shapeKind">Kind of the shape.</param>
      public void SetShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind shapeKind)
         {
         // check the shape kinds
         if ((shapeKind == Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.Unset))
            IsmExceptionHelper.ThrowArgumentInvalid("shapeKind", "Unset is not a valid limiting value.");

         // Together with the Unset test above, this leaves only concrete shape kinds as limits. A
         // later call replaces an earlier limit rather than adding a second allowed kind.
         if ((shapeKind == Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.Unknown))
            IsmExceptionHelper.ThrowArgumentInvalid("shapeKind", "Unknown is not a valid limiting value.");

         // set the shape limit
         m_allowedShapeKind = shapeKind;
         }

      /// <summary>
      /// Checks the allowed versus specification shape kinds.
      /// </summary>
      /// <param name="shapeKind">Kind of the shape.</param>
      private void CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind shapeKind)
         {
         // make sure the limit
         if (m_allowedShapeKind == null)
            IsmExceptionHelper.ThrowInternalError("m_allowedShapeKind is null.");

         // check allowed shape
         if (shapeKind != m_allowedShapeKind || m_allowedShapeKind == null)
            IsmExceptionHelper.ThrowArgumentInvalid("shapeKind",
                                                      Enum.GetName(shapeKind.GetType(), shapeKind) + "is not an allowed shape. The only allow shape is " +
                                                      Enum.GetName(m_allowedShapeKind.GetType(), m_allowedShapeKind) + ".");
         }

      /// <summary>
      /// Defines the hollow circle with the given outer diameter and wall thickness.
      /// </summary>
      /// <param name="outerDiameter">The diameter. Must be greater than zero.</param>
      /// <param name="thickness">The thickness. Must be greater than zero and less than one-half <paramref name="outerDiameter"/>.</param>
      public void SetHollowCircleDimensions(double outerDiameter, double thickness)
         {
         // do some range checks
         if (outerDiameter <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("outerDiameter", "must be greater than zero");

         // Checks run in order and the first failing one names the argument. An outer diameter of
         // zero is therefore reported before any thickness problem.
         if (thickness <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("thickness", "must be greater than zero");

         // For outerDiameter 100, thickness 50 is rejected and 49.9 is accepted, leaving an inner
         // diameter of 100 − 2 × 49.9 = 0.2.
         if (thickness >= (outerDiameter / 2))
            IsmExceptionHelper.ThrowArgumentInvalid("thickness", "must be less than one-half the diameter");

         // set dimensions
         InternalSetHollowCircleDimensions(outerDiameter, thickness);
         // Runs only after the internal setter has stored the new values, so the shape property is
         // rebuilt from them. Calling it before the store would rebuild from the previous
         // parameters.
         UpdateShapePropertyFromParameters();
         }

      /// <summary>
      /// Defines the solid circle with the given diameter.
      /// </summary>
      /// <param name="diameter">The diameter. Must be greater than zero.</param>
      public void SetSolidCircleDimensions(double diameter)
         {
         // do some range checks
         if (diameter <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("diameter", "must be greater than zero");

         // set dimensions
         InternalSetSolidCircleDimensions(diameter);
         // A solid circle has only the positive-diameter check, so any value above zero, however
         // small, reaches this refresh.
         UpdateShapePropertyFromParameters();
         }

      /// <summary>
      /// Defines a solid rectangle with the given height and width.
      /// </summary>
      /// <param name="height">The height. Must be greater than zero.</param>
      /// <param name="width">The width. Must be greater than zero.</param>
      public void SetSolidRectangleDimensions(double height, double width)
         {
         // do some range checks
         if (height <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("height", "must be greater than zero");

         // Height is tested before width, so when both are non-positive only height is reported.
         // No ratio between them is required: a 10 by 1000 rectangle passes.
         if (width <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("width", "must be greater than zero");

         // set dimensions
         InternalSetSolidRectangleDimensions(height, width);
         // Refreshes the shape from the height and width just stored.
         UpdateShapePropertyFromParameters();
         }

      /// <summary>
      /// Defines the I-shaped section with the given dimensions.
      /// </summary>
      /// <param name="depth">The overall depth. Must be greater than zero.</param>
      /// <param name="flangeThickness">The thickness of all flanges. Must be greater than zero and less than one-half <paramref name="depth"/>.</param>
      /// <param name="flangeWidth">The width of all flanges. Must be greater than zero.</param>
      /// <param name="webThickness">The thickness of the web portion of the section. Must be greater than zero and less than <paramref name="flangeWidth"/></param>
      public void SetIShapeDimensions(double depth, double flangeThickness, double flangeWidth, double webThickness)
         {
         // do some range checks
         if (depth <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("depth", "must be greater than zero");

         if (flangeThickness <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("flangeThickness", "must be greater than zero");

         if (flangeWidth <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("flangeWidth", "must be greater than zero");

         if (webThickness <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("webThickness", "must be greater than zero");

         // Two flanges share the depth: for depth 300, flangeThickness must be below 150, so 150
         // fails and 149.9 passes.
         if (flangeThickness >= (depth / 2))
            IsmExceptionHelper.ThrowArgumentInvalid("flangeThickness", "must be less than half the depth");

         // With flangeWidth 150, webThickness 150 fails and 149 passes. No test relates
         // webThickness to depth.
         if (webThickness >= flangeWidth)
            IsmExceptionHelper.ThrowArgumentInvalid("webThickness", "must be less than flangeWidth");

         // set dimensions
         InternalSetIShapeDimensions(depth, flangeThickness, flangeWidth, webThickness);
         UpdateShapePropertyFromParameters();
         }

      /// <summary>
      /// Defines a plate with a single radiused bend.
      /// </summary>
      /// <remarks>
      /// The center line width of the plate will be width - angle * radius.
      /// </remarks>
      /// <param name="width">The assembly width - the width between build lies. Must be greater than zero.</param>
      /// <param name="thickness">The thickness. Must be greater than zero.</param>
      /// <param name="angle">The bend angle. Must be greater than zero and less than Pi.</param>
      /// <param name="radius">The bend radius. Must be greater than half <paramref name="thickness"/>.</param>
      public void SetBentPlateDimensions(double width, double thickness, double angle, double radius)
         {
         // do some range checks
         if (thickness <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("thickness", "must be greater than zero");

         // For thickness 8 the radius must exceed 4, so 4 itself fails and 4.01 passes.
         if (radius <= (thickness / 2))
            IsmExceptionHelper.ThrowArgumentInvalid("radius", "must be greater than half the thickness");

         // The API angle is converted before the range and width tests, which compare it with
         // Math.PI and multiply it by the radius. The internal setter below still receives the
         // unconverted angle argument.
         double internalAngle = IsmUnitConverter.ApiToInternalAngle(angle);

         // Zero is excluded and a converted angle of exactly Pi is accepted. The message text
         // reflects this closed upper end.
         if ((internalAngle <= 0) || (internalAngle > (Math.PI)))
            IsmExceptionHelper.ThrowArgumentInvalid("angle", "must be greater than zero and less than or equal to Pi");

         // Width must exceed the arc length, angle × radius. Example: converted angle 1.5708 and
         // radius 10 give 15.708, so width 15 fails and 20 passes. Because the angle and radius
         // are already known positive at this point, this test also keeps width positive without a
         // separate check.
         if (width <= (internalAngle * radius))
            IsmExceptionHelper.ThrowArgumentInvalid("width", "must be greater than bend length");

         // set dimensions
         InternalSetBentPlateDimensions(width, thickness, angle, radius);
         // Shape refresh using the stored plate values, including the angle as given in API units.
         UpdateShapePropertyFromParameters();
         }

      /// <summary>
      /// Defines the C-shaped section with the given dimensions.
      /// </summary>
      /// <param name="depth">The overall depth. Must be greater than zero.</param>
      /// <param name="flangeThickness">The thickness of all flanges. Must be greater than zero and less than one-half <paramref name="depth"/>.</param>
      /// <param name="flangeWidth">The width of all flanges. Must be greater than zero.</param>
      /// <param name="webThickness">The thickness of the web portion of the section. Must be greater than zero and less than <paramref name="flangeWidth"/></param>
      public void SetCShapeDimensions(double depth, double flangeThickness, double flangeWidth, double webThickness)
         {
         // do some range checks
         if (depth <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("depth", "must be greater than zero");

         // Same four positive checks, in the same order, as SetIShapeDimensions. The two setters
         // differ only in which internal setter receives the values.
         if (flangeThickness <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("flangeThickness", "must be greater than zero");

         if (flangeWidth <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("flangeWidth", "must be greater than zero");

         if (webThickness <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("webThickness", "must be greater than zero");

         // Example: depth 200 rejects flangeThickness 100 and accepts 99.9.
         if (flangeThickness >= (depth / 2))
            IsmExceptionHelper.ThrowArgumentInvalid("flangeThickness", "must be less than half the depth");

         // With flangeWidth 75, a webThickness of 75 fails and 8 passes.
         if (webThickness >= flangeWidth)
            IsmExceptionHelper.ThrowArgumentInvalid("webThickness", "must be less than flangeWidth");

         // set dimensions
         InternalSetCShapeDimensions(depth, flangeThickness, flangeWidth, webThickness);
         // Shape refresh from the stored C dimensions.
         UpdateShapePropertyFromParameters();
         }

      /// <summary>
      /// Defines a standard C-shaped section with the given dimensions.
      /// </summary>
      /// <param name="depth">The overall depth. Must be greater than 2 * (cornerRadius + <paramref name="thickness"/>).</param>
      /// <param name="width">The overall width. Must be greater than or equal cornerRadius + <paramref name="thickness"/></param>
      /// <param name="thickness">The wall thickness. Must be greater than zero.</param>
      /// <param name="cornerRadius">The corner Radius. Must be greater than or equal to thickness/2</param>
      public void SetRoundedCDimensions(double depth, double width, double thickness, double cornerRadius)
         {
         // do some range checks
         if (depth <= (2 * (cornerRadius + thickness)))
            IsmExceptionHelper.ThrowArgumentInvalid("depth", "must be greater than 2 * (cornerRadius + thickness)");

         // Width needs to exceed only one corner plus one wall, while depth above needs twice
         // that. Example: thickness 2 and cornerRadius 1 require depth above 6 and width above 3.
         if (width <= (cornerRadius + thickness))
            IsmExceptionHelper.ThrowArgumentInvalid("width", "must be greater than cornerRadius + thickness");

         // The positive-thickness test comes after the depth and width tests, so a bad thickness
         // can first be reported as a depth or width error.
         if (thickness <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("thickness", "must be greater than zero");

         // The radius may equal half the thickness: thickness 2 allows cornerRadius 1 but rejects
         // 0.9.
         if (cornerRadius < (0.5 * thickness))
            IsmExceptionHelper.ThrowArgumentInvalid("cornerRadius", "must be greater than or equal to thickness/2");

         // set dimensions
         InternalSetRoundedCDimensions(depth, width, thickness, cornerRadius);
         // Shape refresh from the rounded C values.
         UpdateShapePropertyFromParameters();
         }

      /// <summary>
      /// Defines a standard lipped C-shaped section with the given dimensions.
      /// </summary>
      /// <param name="depth">The overall depth. Must be greater than 2 * (cornerRadius + <paramref name="thickness"/>) and 2 * <paramref name="lipLength" />.</param>
      /// <param name="width">The overall width. Must be greater than 2 * (cornerRadius + <paramref name="thickness"/>)</param>
      /// <param name="lipLength">The lip length. Must be greater than cornerRadius + <paramref name="thickness"/></param>
      /// <param name="thickness">The wall thickness. Must be greater than zero.</param>
      /// <param name="cornerRadius">The corner Radius. Must be greater than or equal to thickness/2</param>
      public void SetRoundedLippedCDimensions(double depth, double width, double lipLength, double thickness, double cornerRadius)
         {
         // do some range checks
         if (depth <= (2 * (cornerRadius + thickness)))
            IsmExceptionHelper.ThrowArgumentInvalid("depth", "must be greater than 2 * (cornerRadius + thickness)");

         // The two lips together may take the whole depth but no more: lipLength 40 needs depth of
         // at least 80, and 80 itself passes because only less-than fails.
         if (depth < (2 * lipLength))
            IsmExceptionHelper.ThrowArgumentInvalid("depth", "must be greater than or equal (2 * lipLength)");

         // Unlike SetRoundedCDimensions, width here must clear two corners and two walls, the same
         // bound as depth.
         if (width <= (2 * (cornerRadius + thickness)))
            IsmExceptionHelper.ThrowArgumentInvalid("width", "must be greater than 2 * (cornerRadius + thickness)");

         // Example: thickness 2 and cornerRadius 1 need lipLength above 3. With lipLength 4, depth
         // must be at least 8 (and above 6), and width must be above 6.
         if (lipLength <= (cornerRadius + thickness))
            IsmExceptionHelper.ThrowArgumentInvalid("lipLength", "must be greater than cornerRadius + thickness");

         // Thickness is tested after the other sizes that depend on it, so a zero thickness with a
         // zero radius lets those earlier bounds pass on near-zero values before failing here.
         if (thickness <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("thickness", "must be greater than zero");

         // Same half-thickness floor on the corner radius as the other rounded setters.
         if (cornerRadius < (0.5 * thickness))
            IsmExceptionHelper.ThrowArgumentInvalid("cornerRadius", "must be greater than or equal to thickness/2");

         // set dimensions
         InternalSetRoundedLippedCDimensions(depth, width, lipLength, thickness, cornerRadius);
         // Shape refresh from the five lipped C values.
         UpdateShapePropertyFromParameters();
         }

      /// <summary>
      /// Defines a standard lipped Z-shaped section with the given dimensions.
      /// </summary>
      /// <param name="depth">The overall depth. Must be greater than 2 * (cornerRadius + <paramref name="thickness"/>) and depth <paramref name="flangeWidth" />.</param>
      /// <param name="flangeWidth">The flange width. Must be greater than 2 * cornerRadius + 1.5 * <paramref name="thickness" /></param>
      /// <param name="lipLength">The lip length. Must be greater than cornerRadius + <paramref name="thickness"/></param>
      /// <param name="thickness">The wall thickness. Must be greater than zero.</param>
      /// <param name="cornerRadius">The corner Radius. Must be greater than or equal to thickness/2</param>
      public void SetRoundedLippedZDimensions(double depth, double flangeWidth, double lipLength, double thickness, double cornerRadius)
         {
         // do some range checks
         if (depth <= (2 * (cornerRadius + thickness)))
            IsmExceptionHelper.ThrowArgumentInvalid("depth", "must be greater than (2 * cornerRadius + thickness)");

         // A single lip only has to fit in the depth, so depth equal to lipLength passes. Compare
         // the lipped C, where twice the lip length is required.
         if (depth < (lipLength))
            IsmExceptionHelper.ThrowArgumentInvalid("depth", "must be greater than or equal lipLength");

         // Thickness 2 and cornerRadius 1 give 2 × 1 + 1.5 × 2 = 5, so flangeWidth must be above
         // 5.
         if (flangeWidth <= ((2 * cornerRadius) + (1.5 * thickness)))
            IsmExceptionHelper.ThrowArgumentInvalid("width", "must be greater than 2 * cornerRadius + 1.5 * thickness)");

         // Lip bound as in the lipped C: with thickness 2 and cornerRadius 1, lipLength must
         // exceed 3.
         if (lipLength <= (cornerRadius + thickness))
            IsmExceptionHelper.ThrowArgumentInvalid("lipLength", "must be greater than cornerRadius + thickness");

         // Thickness must be positive, as in the other rounded setters.
         if (thickness <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("thickness", "must be greater than zero");

         // The corner radius must be at least half the thickness.
         if (cornerRadius < (0.5 * thickness))
            IsmExceptionHelper.ThrowArgumentInvalid("cornerRadius", "must be greater than or equal to thickness/2");

         // set dimensions
         InternalSetRoundedLippedZDimensions(depth, flangeWidth, lipLength, thickness, cornerRadius);
         // Shape refresh from the lipped Z values.
         UpdateShapePropertyFromParameters();
         }

      /// <summary>
      /// Defines a rounded hollow rectangle.
      /// </summary>
      /// <param name="depth">The overall depth. Must be greater than 2*cornerRadius + <paramref name="thickness"/>.</param>
      /// <param name="width">The overall width. Must be greater than 2*cornerRadius + <paramref name="thickness"/>.</param>
      /// <param name="thickness">The wall thickness. Must be greater than zero.</param>
      /// <param name="cornerRadius">The corner radius. Must be greater than or equal to thickness/2.</param>
      public void SetRoundedHollowRectangleDimensions(double depth, double width, double thickness, double cornerRadius)
         {
         // range checks
         if (depth <= (2 * (cornerRadius + thickness)))
            IsmExceptionHelper.ThrowArgumentInvalid("depth", "must be greater than (2 * cornerRadius + thickness)");

         // Both outer sizes must clear two corners and two walls. With thickness 3 and
         // cornerRadius 4.5, depth and width must each exceed 15.
         if (width <= (2 * (cornerRadius + thickness)))
            IsmExceptionHelper.ThrowArgumentInvalid("width", "must be greater than (2 * cornerRadius + thickness)");

         // Positive thickness is required.
         if (thickness <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("thickness", "must be greater than zero");

         // cornerRadius 1.5 is the smallest radius accepted for thickness 3.
         if (cornerRadius < (0.5 * thickness))
            IsmExceptionHelper.ThrowArgumentInvalid("cornerRadius", "must be greater than or equal to thickness/2");

         // set dimensions
         InternalSetRoundedHollowRectangleDimensions(depth, width, thickness, cornerRadius);
         // Shape refresh from the rounded hollow rectangle values.
         UpdateShapePropertyFromParameters();
         }

      /// <summary>
      /// Defines a rounded Z-shaped section with the given dimensions.
      /// </summary>
      /// <param name="depth">The overall depth. Must be greater than 2 * (cornerRadius + <paramref name="thickness"/>).</param>
      /// <param name="flangeWidth">The flange width. Must be greater than cornerRadius + <paramref name="thickness"/> / 2</param>
      /// <param name="thickness">The wall thickness. Must be greater than zero.</param>
      /// <param name="cornerRadius">The corner Radius. Must be greater than or equal to thickness/2</param>
      public void SetRoundedZDimensions(double depth, double flangeWidth, double thickness, double cornerRadius)
         {
         // do some range checks
         if (depth <= (2 * (cornerRadius + thickness)))
            IsmExceptionHelper.ThrowArgumentInvalid("depth", "must be greater than (2 * cornerRadius + thickness)");

         // Thickness 4 and cornerRadius 2 give 2 + 4 / 2 = 4, so flangeWidth must exceed 4. Depth
         // keeps the same two-corner, two-wall bound as the rounded C.
         if (flangeWidth <= (cornerRadius + (thickness / 2.0)))
            IsmExceptionHelper.ThrowArgumentInvalid("flangeWidth", "must be greater than cornerRadius + thickness/2)");

         // Positive thickness is required.
         if (thickness <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("thickness", "must be greater than zero");

         // The corner radius must be at least half the thickness.
         if (cornerRadius < (0.5 * thickness))
            IsmExceptionHelper.ThrowArgumentInvalid("cornerRadius", "must be greater than or equal to thickness/2");

         // set dimensions
         InternalSetRoundedZDimensions(depth, flangeWidth, thickness, cornerRadius);
         // Shape refresh from the rounded Z values.
         UpdateShapePropertyFromParameters();
         }

      /// <summary>
      /// Defines the hollow rectangle with the given outer diameter and wall thickness.
      /// </summary>
      /// <param name="height">The overall height. Must be greater than zero.</param>
      /// <param name="width">The overall width. Must be greater than zero.</param>
      /// <param name="thickness">The thickness. Must be greater than zero and less than one-half <paramref name="width"/> and <paramref name="height" />.</param>
      public void SetHollowRectangleDimensions(double height, double width, double thickness)
         {
         // do some range checks
         if (height <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("height", "must be greater than zero");

         // Width must be positive, independently of height.
         if (width <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("width", "must be greater than zero");

         // Thickness must be positive before it is compared with half of each side below.
         if (thickness <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("thickness", "must be greater than zero");

         // Two opposite walls must fit inside each side. Width 100 allows thickness below 50, and
         // height 60 then lowers that limit to below 30 at the next test.
         if (thickness >= (width / 2))
            IsmExceptionHelper.ThrowArgumentInvalid("thickness", "must be less than half the width");

         // Height is tested after width, so a thickness too large for both sides is reported
         // against width.
         if (thickness >= (height / 2))
            IsmExceptionHelper.ThrowArgumentInvalid("thickness", "must be less than half the height");

         // set dimensions
         InternalSetHollowRectangleDimensions(height, width, thickness);
         // Shape refresh from the stored height, width and thickness.
         UpdateShapePropertyFromParameters();
         }

      /// <summary>
      /// Defines the L-shaped section with the given dimensions.
      /// </summary>
      /// <param name="depth">The overall depth. Must be greater than zero and less than , <paramref name="thickness"/>. </param>
      /// <param name="width">The overall width (leg length).Must be greater than <paramref name="thickness"/></param>
      /// <param name="thickness">The thickness. Must be greater than zero.</param>
      public void SetLShapeDimensions(double depth, double width, double thickness)
         {
         // do range tests
         if (depth <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("depth", "must be greater than zero");

         // Width must be positive, independently of depth.
         if (width <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("width", "must be greater than zero");

         // Thickness must be positive before the comparisons below.
         if (thickness <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("thickness", "must be greater than zero");

         // Thickness must be less than the full depth, not half of it: depth 100 allows any
         // thickness below 100.
         if (thickness >= depth)
            IsmExceptionHelper.ThrowArgumentInvalid("thickness", "must be less than depth");

         // With depth 100 and width 75, the tighter bound is width, so thickness must be below 75.
         if (thickness >= width)
            IsmExceptionHelper.ThrowArgumentInvalid("thickness", "must be less than width");

         // set dimensions
         InternalSetLShapeDimensions(depth, width, thickness);
         // Shape refresh from the L values.
         UpdateShapePropertyFromParameters();
         }

      /// <summary>
      /// Defines the L-shaped section with the given dimensions.
      /// </summary>
      /// <param name="legLength">The length of both legs. Must be greater than <paramref name="thickness"/>. </param>
      /// <param name="thickness">The thickness. Must be greater than zero.</param>
      public void SetSchifflerizedLDimensions(double legLength, double thickness)
         {
         // do range tests
         if (thickness <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("thickness", "must be greater than zero");

         // One length serves both legs, and it must exceed thickness: legLength 50 with thickness
         // 50 fails.
         if (legLength <= thickness)
            IsmExceptionHelper.ThrowArgumentInvalid("legLength", "must be greater than thickness");

         // set dimensions
         InternalSetSchifflerizedLDimensions(legLength, thickness);
         // Shape refresh from the leg length and thickness.
         UpdateShapePropertyFromParameters();
         }

      /// <summary>
      /// Defines a T shaped section with the given dimensions.
      /// </summary>
      /// <param name="depth">The overall depth. Must be greater than zero.</param>
      /// <param name="flangeThickness">The thickness of all flanges. Must be greater than zero and less than depth.</param>
      /// <param name="flangeWidth">The width of all flanges. Must be greater than zero.</param>
      /// <param name="webThicknessTop">The thickness of the web top. Must be greater than zero and less than flangeWidth.</param>
      /// <param name="webThicknessBottom">The thickness of the web bottom. Must be greater than zero and less than flangeWidth.</param>
      public void SetTShapeDimensions(double depth, double flangeThickness, double flangeWidth, double webThicknessTop, double webThicknessBottom)
         {
         // do some range checks
         if (depth <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("depth", "must be greater than zero");

         // Each of the five T dimensions must be positive before the relational checks.
         if (flangeThickness <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("flangeThickness", "must be greater than zero");

         if (flangeWidth <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("flangeWidth", "must be greater than zero");

         // Top and bottom web thicknesses are checked separately and may differ.
         if (webThicknessTop <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("flangeThickness", "webThicknessTop must be greater than zero");

         // The bottom thickness has the same positivity test as the top one.
         if (webThicknessBottom <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("flangeThickness", "webThicknessBottom must be greater than zero");

         if (flangeThickness >= depth)
            IsmExceptionHelper.ThrowArgumentInvalid("flangeThickness", "must be less than depth");

         // Each web thickness must be below flangeWidth on its own terms. No order between top and
         // bottom is required.
         if (webThicknessTop >= flangeWidth)
            IsmExceptionHelper.ThrowArgumentInvalid("flangeThickness", "webThicknessTop must be less than flangeWidth");

         // Bottom web bound, the same as for the top: with flangeWidth 100, 99.9 passes and 100
         // fails.
         if (webThicknessBottom >= flangeWidth)
            IsmExceptionHelper.ThrowArgumentInvalid("flangeThickness", "webThicknessBottom must be less than flangeWidth");

         // set dimensions
         InternalSetTShapeDimensions(depth, flangeThickness, flangeWidth, webThicknessTop, webThicknessBottom);
         // Shape refresh from the five stored T values.
         UpdateShapePropertyFromParameters();
         }

      /// <summary>
      /// Defines a double T shaped section with the given dimensions.
      /// </summary>
      /// <param name="depth">The overall depth. Must be greater than zero.</param>
      /// <param name="flangeThickness">The thickness of all flanges. Must be greater than zero and less than depth.</param>
      /// <param name="flangeWidth">The width of all flanges. Must be greater than zero.</param>
      /// <param name="span">The distance between web tops (web thickness are between web tops). Must be greater than zero and less than or equal to flangeWidth-webThicknessTop and flangeWidth-webThicknessBottom</param>
      /// <param name="webThicknessTop">The thickness of the web top. Must be greater than zero and less than flangeWidth.</param>
      /// <param name="webThicknessBottom">The thickness of the web bottom. Must be greater than zero and less than flangeWidth.</param>
      public void SetDoubleTShapeDimensions(double depth, double flangeThickness, double flangeWidth, double span, double webThicknessTop, double webThicknessBottom)
         {
         // do some range checks
         if (depth <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("depth", "must be greater than zero");

         // Every positive check precedes the relational tests, as in the single T setter.
         if (flangeThickness <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("flangeThickness", "must be greater than zero");

         // Flange width must be positive.
         if (flangeWidth <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("flangeWidth", "must be greater than zero");

         // Span must be strictly positive, so two webs at zero spacing are not allowed.
         if (span <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("span", "span must be greater than zero");

         // Top web thickness must be positive.
         if (webThicknessTop <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("flangeThickness", "webThicknessTop must be greater than zero");

         // Bottom web thickness must be positive.
         if (webThicknessBottom <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("flangeThickness", "webThicknessBottom must be greater than zero");

         // The flange only needs to be thinner than the whole depth, as in the single T.
         if (flangeThickness >= depth)
            IsmExceptionHelper.ThrowArgumentInvalid("flangeThickness", "must be less than depth");

         // Span plus the top web thickness may not exceed flangeWidth: flangeWidth 240 with
         // webThicknessTop 20 allows span up to 220 inclusive.
         if (span > (flangeWidth - webThicknessTop))
            IsmExceptionHelper.ThrowArgumentInvalid("span", "span must be less or equal to flangeWidth - webThicknessTop");

         // Same bound with the bottom thickness. With webThicknessBottom 30 the limit drops to
         // 210, so the thicker web sets the bound.
         if (span > (flangeWidth - webThicknessBottom))
            IsmExceptionHelper.ThrowArgumentInvalid("span", "span must be less or equal to flangeWidth - webThicknessBottom");

         // Each web thickness must also be below flangeWidth.
         if (webThicknessTop >= flangeWidth)
            IsmExceptionHelper.ThrowArgumentInvalid("flangeThickness", "webThicknessTop must be less than flangeWidth");

         // The bottom web has the same flangeWidth bound as the top.
         if (webThicknessBottom >= flangeWidth)
            IsmExceptionHelper.ThrowArgumentInvalid("flangeThickness", "webThicknessBottom must be less than flangeWidth");

         // set dimensions
         InternalSetDoubleTShapeDimensions(depth, flangeThickness, flangeWidth, span, webThicknessTop, webThicknessBottom);
         // Shape refresh from the six stored double T values.
         UpdateShapePropertyFromParameters();
         }

      /// <summary>
      /// Sets the double L shape dimensions.
      /// </summary>
      /// <param name="depth">The depth.</param>
      /// <param name="width">The width.</param>
      /// <param name="thickness">The thickness.</param>
      /// <param name="spacing">The spacing.</param>
      public void SetDoubleLShapeDimensions(double depth, double width, double thickness, double spacing)
         {
         // do range tests
         if (depth <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("depth", "must be greater than zero");

         // Width must be positive.
         if (width <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("width", "must be greater than zero");

         // Thickness must be positive.
         if (thickness <= 0)
            IsmExceptionHelper.ThrowArgumentInvalid("thickness", "must be greater than zero");

         // Spacing is the only dimension here that may be zero; only negative values are rejected.
         if (spacing < 0)
            IsmExceptionHelper.ThrowArgumentInvalid("spacing", "must not be less than zero");

         // Thickness bounds are the same as in SetLShapeDimensions: below depth.
         if (thickness >= depth)
            IsmExceptionHelper.ThrowArgumentInvalid("thickness", "must be less than depth");

         // Thickness must also be below width. Spacing has no relation to the other sizes.
         if (thickness >= width)
            IsmExceptionHelper.ThrowArgumentInvalid("thickness", "must be less than width");

         // set dimensions
         InternalSetDoubleLShapeDimensions(depth, width, thickness, spacing);
         // Shape refresh from the double L values, including spacing.
         UpdateShapePropertyFromParameters();
         }

      #region Api_3_0.IIsmParametricSection Members

      /// <summary>
      /// The Api_3_0 CopyShadowId does no shape-kind check, so it works whether or not
      /// SetShapeKindLimit was called.
      /// </summary>
      bool Bentley.Structural.Ism.Api_3_0.IIsmParametricSection.CopyShadowId(
                                                                         double distanceTolerance,
                                                                         double thicknessTolerance,
                                                                         double angleTolerance)
         {
         // Tolerances pass through unchanged, so the false-on-exception behaviour of the public
         // method applies here as well.
         return CopyShadowId(distanceTolerance,
                             thicknessTolerance,
                             angleTolerance);
         }

      /// <summary>
      /// Unlike the public SetBentPlateDimensions, this entry is gated by the limit.
      /// SetShapeKindLimit(BentPlate) must come first; without any limit the check reports an
      /// internal error.
      /// </summary>
      void Bentley.Structural.Ism.Api_3_0.IIsmParametricSection.SetBentPlateDimensions(
                                                                                    double width,
                                                                                    double thickness,
                                                                                    double angle,
                                                                                    double radius)
         {
         // The kind check runs before any range test, so a section limited to another kind fails
         // here even when the plate values are valid.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.BentPlate);

         // Arguments are passed through unchanged, and the angle is still in API units when it
         // reaches the public method.
         SetBentPlateDimensions(width,
                                thickness,
                                angle,
                                radius);
         }

      /// <summary>
      /// A section limited to RoundedC does not admit this call: the comparison is exact enum
      /// equality, and C is a separate kind.
      /// </summary>
      void Bentley.Structural.Ism.Api_3_0.IIsmParametricSection.SetCShapeDimensions(
                                                                                 double depth,
                                                                                 double flangeThickness,
                                                                                 double flangeWidth,
                                                                                 double webThickness)
         {
         // The limit must be C for the C dimensions to be checked at all.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.C);

         // Range checks in SetCShapeDimensions follow, in their stated order.
         SetCShapeDimensions(depth,
                             flangeThickness,
                             flangeWidth,
                             webThickness);
         }

      /// <summary>
      /// Rounded C calls need the RoundedC limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_3_0.IIsmParametricSection.SetRoundedCDimensions(
                                                                                    double depth,
                                                                                    double width,
                                                                                    double thickness,
                                                                                    double cornerRadius)
         {
         // A mismatch builds its message from Enum.GetName of both the requested kind and the
         // limit.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.RoundedC);

         // Depth, width, thickness and corner radius reach the public setter in the same order.
         SetRoundedCDimensions(depth,
                               width,
                               thickness,
                               cornerRadius);
         }

      /// <summary>
      /// Lipped C calls are admitted only under the RoundedLippedC limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_3_0.IIsmParametricSection.SetRoundedLippedCDimensions(
                                                                                         double depth,
                                                                                         double width,
                                                                                         double lipLength,
                                                                                         double thickness,
                                                                                         double cornerRadius)
         {
         // The kind check comes before any dimension test.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.RoundedLippedC);

         // All five values pass to SetRoundedLippedCDimensions unchanged.
         SetRoundedLippedCDimensions(depth,
                                     width,
                                     lipLength,
                                     thickness,
                                     cornerRadius);
         }

      /// <summary>
      /// Lipped Z calls need the RoundedLippedZ limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_3_0.IIsmParametricSection.SetRoundedLippedZDimensions(
                                                                                         double depth,
                                                                                         double flangeWidth,
                                                                                         double lipLength,
                                                                                         double thickness,
                                                                                         double cornerRadius)
         {
         // The limit must match RoundedLippedZ exactly.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.RoundedLippedZ);

         // The flangeWidth argument lands in the public setter's flangeWidth parameter.
         SetRoundedLippedZDimensions(depth,
                                     flangeWidth,
                                     lipLength,
                                     thickness,
                                     cornerRadius);
         }

      /// <summary>
      /// The RoundedHollowRectangle limit is required. A HollowRectangle limit is a different kind
      /// and fails.
      /// </summary>
      void Bentley.Structural.Ism.Api_3_0.IIsmParametricSection.SetRoundedHollowRectangleDimensions(
                                                                                               double depth,
                                                                                               double width,
                                                                                               double thickness,
                                                                                               double cornerRadius)
         {
         // Mismatched kinds stop here.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.RoundedHollowRectangle);

         // The four values pass through in depth, width, thickness, cornerRadius order.
         SetRoundedHollowRectangleDimensions(depth,
                                             width,
                                             thickness,
                                             cornerRadius);
         }

      /// <summary>
      /// Rounded Z calls need the RoundedZ limit, distinct from RoundedLippedZ.
      /// </summary>
      void Bentley.Structural.Ism.Api_3_0.IIsmParametricSection.SetRoundedZDimensions(
                                                                                   double depth,
                                                                                   double flangeWidth,
                                                                                   double thickness,
                                                                                   double cornerRadius)
         {
         // The exact-kind test against the stored limit.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.RoundedZ);

         // The values reach SetRoundedZDimensions unchanged.
         SetRoundedZDimensions(depth,
                               flangeWidth,
                               thickness,
                               cornerRadius);
         }

      /// <summary>
      /// Double L calls need the DoubleL limit; an L limit does not admit them.
      /// </summary>
      void Bentley.Structural.Ism.Api_3_0.IIsmParametricSection.SetDoubleLShapeDimensions(
                                                                                       double depth,
                                                                                       double width,
                                                                                       double thickness,
                                                                                       double spacing)
         {
         // The kind check comes before the spacing and thickness tests.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.DoubleL);

         // Spacing passes through, and zero remains accepted.
         SetDoubleLShapeDimensions(depth,
                                   width,
                                   thickness,
                                   spacing);
         }

      /// <summary>
      /// Hollow circle calls need the HollowCircle limit. A SolidCircle limit rejects them.
      /// </summary>
      void Bentley.Structural.Ism.Api_3_0.IIsmParametricSection.SetHollowCircleDimensions(
                                                                                        double outerDiameter,
                                                                                        double thickness)
         {
         // This gate runs before the diameter tests.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.HollowCircle);

         // Outer diameter and thickness pass through unchanged.
         SetHollowCircleDimensions(outerDiameter,
                                   thickness);
         }

      /// <summary>
      /// The HollowRectangle limit is required.
      /// </summary>
      void Bentley.Structural.Ism.Api_3_0.IIsmParametricSection.SetHollowRectangleDimensions(
                                                                                         double height,
                                                                                         double width,
                                                                                         double thickness)
         {
         // The kind must match before any height or width test.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.HollowRectangle);

         // Height, width and thickness go to the public setter in that order.
         SetHollowRectangleDimensions(height,
                                      width,
                                      thickness);
         }

      void Bentley.Structural.Ism.Api_3_0.IIsmParametricSection.SetIShapeDimensions(
                                                                                 double depth,
                                                                                 double flangeThickness,
                                                                                 double flangeWidth,
                                                                                 double webThickness)
         {
         // The limit must be I.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.I);

         SetIShapeDimensions(depth,
                             flangeThickness,
                             flangeWidth,
                             webThickness);
         }

      /// <summary>
      /// L calls need the L limit. SchifflerizedL and DoubleL are separate kinds.
      /// </summary>
      void Bentley.Structural.Ism.Api_3_0.IIsmParametricSection.SetLShapeDimensions(
                                                                                 double depth,
                                                                                 double width,
                                                                                 double thickness)
         {
         // The exact-kind gate for L.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.L);

         // Depth, width and thickness go to SetLShapeDimensions.
         SetLShapeDimensions(depth,
                             width,
                             thickness);
         }

      /// <summary>
      /// Calls need the SchifflerizedL limit; a plain L limit fails.
      /// </summary>
      void Bentley.Structural.Ism.Api_3_0.IIsmParametricSection.SetSchifflerizedLDimensions(
                                                                                         double legLength,
                                                                                         double thickness)
         {
         // The exact-kind gate for SchifflerizedL.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.SchifflerizedL);

         // Leg length and thickness pass through unchanged.
         SetSchifflerizedLDimensions(legLength,
                                     thickness);
         }

      /// <summary>
      /// Solid circle calls need the SolidCircle limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_3_0.IIsmParametricSection.SetSolidCircleDimensions(
                                                                                      double diameter)
         {
         // The kind check runs before the positive-diameter test.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.SolidCircle);

         // The single diameter is forwarded unchanged.
         SetSolidCircleDimensions(diameter);
         }

      /// <summary>
      /// Solid rectangle calls need the SolidRectangle limit. A HollowRectangle limit does not
      /// admit them.
      /// </summary>
      void Bentley.Structural.Ism.Api_3_0.IIsmParametricSection.SetSolidRectangleDimensions(
                                                                                         double height,
                                                                                         double width)
         {
         // The exact-kind gate for SolidRectangle.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.SolidRectangle);

         // Height and width go to SetSolidRectangleDimensions.
         SetSolidRectangleDimensions(height,
                                     width);
         }

      /// <summary>
      /// The Api_3_0 T call has one webThickness. The Api_3_0 interface in this class has no
      /// tapered or double T member.
      /// </summary>
      void Bentley.Structural.Ism.Api_3_0.IIsmParametricSection.SetTShapeDimensions(
                                                                                 double depth,
                                                                                 double flangeThickness,
                                                                                 double flangeWidth,
                                                                                 double webThickness)
         {
         // The limit must be T.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.T);

         // webThickness is passed twice, as top and bottom, so both web checks in
         // SetTShapeDimensions test the same value. Example: flangeWidth 200 with webThickness 12
         // passes both.
         SetTShapeDimensions(depth,
                             flangeThickness,
                             flangeWidth,
                             webThickness,
                             webThickness);
         }

      #endregion

      #region Api_4_0.IIsmParametricSection Members

      /// <summary>
      /// The Api_4_0 CopyShadowId is identical to the other versions: it forwards to the public
      /// method with no limit check.
      /// </summary>
      bool Bentley.Structural.Ism.Api_4_0.IIsmParametricSection.CopyShadowId(
                                                                         double distanceTolerance,
                                                                         double thicknessTolerance,
                                                                         double angleTolerance)
         {
         // Returns the public method's result, which is false whenever an exception was caught.
         return CopyShadowId(distanceTolerance,
                             thicknessTolerance,
                             angleTolerance);
         }

      /// <summary>
      /// Api_4_0 bent plate entry, gated by the BentPlate limit like its Api_3_0 counterpart.
      /// </summary>
      void Bentley.Structural.Ism.Api_4_0.IIsmParametricSection.SetBentPlateDimensions(
                                                                                     double width,
                                                                                     double thickness,
                                                                                     double angle,
                                                                                     double radius)
         {
         // Example: limit BentPlate, angle converting to 1.5708, radius 10, width 20 and thickness
         // 8 pass the kind check and every range test, since 10 > 4 and 20 > 15.708.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.BentPlate);

         // The public method converts the angle itself, so callers pass it in API units.
         SetBentPlateDimensions(width,
                                thickness,
                                angle,
                                radius);
         }

      /// <summary>
      /// Api_4_0 C entry, gated by the C limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_4_0.IIsmParametricSection.SetCShapeDimensions(
                                                                                  double depth,
                                                                                  double flangeThickness,
                                                                                  double flangeWidth,
                                                                                  double webThickness)
         {
         // Example: limit C with depth 200, flangeThickness 10, flangeWidth 75 and webThickness 8
         // passes, since 10 < 100 and 8 < 75.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.C);

         // The four values reach the public C setter in the same order.
         SetCShapeDimensions(depth,
                             flangeThickness,
                             flangeWidth,
                             webThickness);
         }

      /// <summary>
      /// Api_4_0 rounded C entry, gated by the RoundedC limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_4_0.IIsmParametricSection.SetRoundedCDimensions(
                                                                                     double depth,
                                                                                     double width,
                                                                                     double thickness,
                                                                                     double cornerRadius)
         {
         // Example: limit RoundedC with depth 100, width 40, thickness 2 and cornerRadius 1
         // passes, since 100 > 6 and 40 > 3.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.RoundedC);

         // The values pass through unchanged.
         SetRoundedCDimensions(depth,
                               width,
                               thickness,
                               cornerRadius);
         }

      /// <summary>
      /// Api_4_0 lipped C entry, gated by the RoundedLippedC limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_4_0.IIsmParametricSection.SetRoundedLippedCDimensions(
                                                                                          double depth,
                                                                                          double width,
                                                                                          double lipLength,
                                                                                          double thickness,
                                                                                          double cornerRadius)
         {
         // Example: depth 100, width 40, lipLength 15, thickness 2 and cornerRadius 2 pass, since
         // 100 > 8, 100 ≥ 30, 40 > 8 and 15 > 4.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.RoundedLippedC);

         // The five values are forwarded in order.
         SetRoundedLippedCDimensions(depth,
                                     width,
                                     lipLength,
                                     thickness,
                                     cornerRadius);
         }

      /// <summary>
      /// Api_4_0 lipped Z entry, gated by the RoundedLippedZ limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_4_0.IIsmParametricSection.SetRoundedLippedZDimensions(
                                                                                          double depth,
                                                                                          double flangeWidth,
                                                                                          double lipLength,
                                                                                          double thickness,
                                                                                          double cornerRadius)
         {
         // Example: depth 100, flangeWidth 40, lipLength 15, thickness 2 and cornerRadius 2 pass,
         // since 40 > 4 + 3 = 7 and 15 > 4.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.RoundedLippedZ);

         // Forwarded unchanged to the public lipped Z setter.
         SetRoundedLippedZDimensions(depth,
                                     flangeWidth,
                                     lipLength,
                                     thickness,
                                     cornerRadius);
         }

      /// <summary>
      /// Api_4_0 rounded hollow rectangle entry, gated by its own limit kind.
      /// </summary>
      void Bentley.Structural.Ism.Api_4_0.IIsmParametricSection.SetRoundedHollowRectangleDimensions(
                                                                                                double depth,
                                                                                                double width,
                                                                                                double thickness,
                                                                                                double cornerRadius)
         {
         // Example: depth 200, width 100, thickness 6 and cornerRadius 6 pass, since both sizes
         // exceed 24 and 6 ≥ 3.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.RoundedHollowRectangle);

         // The four values pass through.
         SetRoundedHollowRectangleDimensions(depth,
                                             width,
                                             thickness,
                                             cornerRadius);
         }

      /// <summary>
      /// Api_4_0 rounded Z entry, gated by the RoundedZ limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_4_0.IIsmParametricSection.SetRoundedZDimensions(
                                                                                    double depth,
                                                                                    double flangeWidth,
                                                                                    double thickness,
                                                                                    double cornerRadius)
         {
         // Example: depth 150, flangeWidth 50, thickness 3 and cornerRadius 3 pass, since 150 > 12
         // and 50 > 4.5.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.RoundedZ);

         // Forwarded to SetRoundedZDimensions.
         SetRoundedZDimensions(depth,
                               flangeWidth,
                               thickness,
                               cornerRadius);
         }

      /// <summary>
      /// Api_4_0 double L entry, gated by the DoubleL limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_4_0.IIsmParametricSection.SetDoubleLShapeDimensions(
                                                                                        double depth,
                                                                                        double width,
                                                                                        double thickness,
                                                                                        double spacing)
         {
         // Example: depth 100, width 75, thickness 8 and spacing 0 pass, since spacing only has to
         // be non-negative.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.DoubleL);

         // The four values pass through unchanged.
         SetDoubleLShapeDimensions(depth,
                                   width,
                                   thickness,
                                   spacing);
         }

      /// <summary>
      /// Api_4_0 hollow circle entry, gated by the HollowCircle limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_4_0.IIsmParametricSection.SetHollowCircleDimensions(
                                                                                         double outerDiameter,
                                                                                         double thickness)
         {
         // Example: limit HollowCircle with outerDiameter 168 and thickness 8 passes, since 8 <
         // 84.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.HollowCircle);

         // Both values are forwarded unchanged.
         SetHollowCircleDimensions(outerDiameter,
                                   thickness);
         }

      /// <summary>
      /// Api_4_0 hollow rectangle entry, gated by the HollowRectangle limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_4_0.IIsmParametricSection.SetHollowRectangleDimensions(
                                                                                          double height,
                                                                                          double width,
                                                                                          double thickness)
         {
         // Example: height 200, width 100 and thickness 10 pass, since 10 < 50 and 10 < 100.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.HollowRectangle);

         // Forwarded in height, width, thickness order.
         SetHollowRectangleDimensions(height,
                                      width,
                                      thickness);
         }

      void Bentley.Structural.Ism.Api_4_0.IIsmParametricSection.SetIShapeDimensions(
                                                                                  double depth,
                                                                                  double flangeThickness,
                                                                                  double flangeWidth,
                                                                                  double webThickness)
         {
         // Example: depth 300, flangeThickness 20, flangeWidth 150 and webThickness 10 pass, since
         // 20 < 150 and 10 < 150.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.I);

         SetIShapeDimensions(depth,
                             flangeThickness,
                             flangeWidth,
                             webThickness);
         }

      /// <summary>
      /// Api_4_0 L entry, gated by the L limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_4_0.IIsmParametricSection.SetLShapeDimensions(
                                                                                  double depth,
                                                                                  double width,
                                                                                  double thickness)
         {
         // Example: depth 100, width 75 and thickness 8 pass, since 8 is below both legs.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.L);

         // Forwarded unchanged.
         SetLShapeDimensions(depth,
                             width,
                             thickness);
         }

      /// <summary>
      /// Api_4_0 SchifflerizedL entry, gated by its own limit kind.
      /// </summary>
      void Bentley.Structural.Ism.Api_4_0.IIsmParametricSection.SetSchifflerizedLDimensions(
                                                                                          double legLength,
                                                                                          double thickness)
         {
         // Example: legLength 50 with thickness 5 passes. With thickness 50 it fails in the public
         // setter.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.SchifflerizedL);

         // Both values are forwarded.
         SetSchifflerizedLDimensions(legLength,
                                     thickness);
         }

      /// <summary>
      /// Api_4_0 solid circle entry, gated by the SolidCircle limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_4_0.IIsmParametricSection.SetSolidCircleDimensions(
                                                                                       double diameter)
         {
         // Any positive diameter passes once the kind matches.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.SolidCircle);

         // The diameter is forwarded unchanged.
         SetSolidCircleDimensions(diameter);
         }

      /// <summary>
      /// Api_4_0 solid rectangle entry, gated by the SolidRectangle limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_4_0.IIsmParametricSection.SetSolidRectangleDimensions(
                                                                                          double height,
                                                                                          double width)
         {
         // Any positive height and width pass once the kind matches.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.SolidRectangle);

         // Forwarded in height, width order.
         SetSolidRectangleDimensions(height,
                                     width);
         }

      /// <summary>
      /// Api_4_0 untapered T, which shares the T limit with the tapered form below.
      /// </summary>
      void Bentley.Structural.Ism.Api_4_0.IIsmParametricSection.SetTShapeDimensions(
                                                                                  double depth,
                                                                                  double flangeThickness,
                                                                                  double flangeWidth,
                                                                                  double webThickness)
         {
         // The limit must be T.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.T);

         // The single web thickness is duplicated into top and bottom.
         SetTShapeDimensions(depth,
                             flangeThickness,
                             flangeWidth,
                             webThickness,
                             webThickness);
         }

      /// <summary>
      /// The tapered T takes separate top and bottom web thicknesses. It uses the same T limit as
      /// the untapered form, so one limit admits either call.
      /// </summary>
      void Bentley.Structural.Ism.Api_4_0.IIsmParametricSection.SetTShapeDimensionsTapered(
                                                                                         double depth,
                                                                                         double flangeThickness,
                                                                                         double flangeWidth,
                                                                                         double webThicknessTop,
                                                                                         double webThicknessBottom)
         {
         // Example: limit T with flangeWidth 200, webThicknessTop 16 and webThicknessBottom 10
         // passes both web checks.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.T);

         // Top and bottom go to the public setter in that order.
         SetTShapeDimensions(depth,
                             flangeThickness,
                             flangeWidth,
                             webThicknessTop,
                             webThicknessBottom);
         }

      /// <summary>
      /// Untapered double T. The single webThickness is doubled into top and bottom, so the two
      /// span bounds reduce to span ≤ flangeWidth − webThickness.
      /// </summary>
      void Bentley.Structural.Ism.Api_4_0.IIsmParametricSection.SetDoubleTShapeDimensions(
                                                                                      double depth,
                                                                                      double flangeThickness,
                                                                                      double flangeWidth,
                                                                                      double span,
                                                                                      double webThickness)
         {
         // The limit must be DoubleT.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.DoubleT);

         // Example: flangeWidth 240 and webThickness 20 allow span up to 220.
         SetDoubleTShapeDimensions(depth,
                                   flangeThickness,
                                   flangeWidth,
                                   span,
                                   webThickness,
                                   webThickness);
         }

      /// <summary>
      /// Tapered double T, under the same DoubleT limit as the untapered call.
      /// </summary>
      void Bentley.Structural.Ism.Api_4_0.IIsmParametricSection.SetDoubleTShapeDimensionsTapered(
                                                                                             double depth,
                                                                                             double flangeThickness,
                                                                                             double flangeWidth,
                                                                                             double span,
                                                                                             double webThicknessTop,
                                                                                             double webThicknessBottom)
         {
         // The kind check runs before the span tests.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.DoubleT);

         // Example: flangeWidth 240, top 20 and bottom 30 limit span to 210, the smaller of 220
         // and 210.
         SetDoubleTShapeDimensions(depth,
                                   flangeThickness,
                                   flangeWidth,
                                   span,
                                   webThicknessTop,
                                   webThicknessBottom);
         }

      #endregion

      #region Api_5_0.IIsmParametricSection Members

      /// <summary>
      /// The Api_5_0 CopyShadowId also skips the limit check and forwards its tolerances.
      /// </summary>
      bool Bentley.Structural.Ism.Api_5_0.IIsmParametricSection.CopyShadowId(
                                                                         double distanceTolerance,
                                                                         double thicknessTolerance,
                                                                         double angleTolerance)
         {
         // Returns the public result, false on any caught exception.
         return CopyShadowId(distanceTolerance,
                             thicknessTolerance,
                             angleTolerance);
         }

      /// <summary>
      /// Api_5_0 bent plate entry. The BentPlate limit is required here just as in the other two
      /// versions.
      /// </summary>
      void Bentley.Structural.Ism.Api_5_0.IIsmParametricSection.SetBentPlateDimensions(
                                                                                     double width,
                                                                                     double thickness,
                                                                                     double angle,
                                                                                     double radius)
         {
         // Example: with limit BentPlate, thickness 8 and radius 4 pass this gate but then fail
         // the public radius test, since 4 is not above 4.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.BentPlate);

         // Arguments are forwarded with the angle still in API units.
         SetBentPlateDimensions(width,
                                thickness,
                                angle,
                                radius);
         }

      /// <summary>
      /// Api_5_0 C entry, gated by the C limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_5_0.IIsmParametricSection.SetCShapeDimensions(
                                                                                  double depth,
                                                                                  double flangeThickness,
                                                                                  double flangeWidth,
                                                                                  double webThickness)
         {
         // Example: depth 200 with flangeThickness 100 passes this gate but fails the half-depth
         // test in the public setter.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.C);

         // Forwarded unchanged.
         SetCShapeDimensions(depth,
                             flangeThickness,
                             flangeWidth,
                             webThickness);
         }

      /// <summary>
      /// Api_5_0 rounded C entry, gated by the RoundedC limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_5_0.IIsmParametricSection.SetRoundedCDimensions(
                                                                                     double depth,
                                                                                     double width,
                                                                                     double thickness,
                                                                                     double cornerRadius)
         {
         // Example: thickness 2 and cornerRadius 0.9 pass this gate, then fail the half-thickness
         // radius test.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.RoundedC);

         // Forwarded unchanged.
         SetRoundedCDimensions(depth,
                               width,
                               thickness,
                               cornerRadius);
         }

      /// <summary>
      /// Api_5_0 lipped C entry, gated by the RoundedLippedC limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_5_0.IIsmParametricSection.SetRoundedLippedCDimensions(
                                                                                          double depth,
                                                                                          double width,
                                                                                          double lipLength,
                                                                                          double thickness,
                                                                                          double cornerRadius)
         {
         // Example: lipLength 60 with depth 100 passes this gate, then fails because 100 < 120.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.RoundedLippedC);

         // Forwarded in order.
         SetRoundedLippedCDimensions(depth,
                                     width,
                                     lipLength,
                                     thickness,
                                     cornerRadius);
         }

      /// <summary>
      /// Api_5_0 lipped Z entry, gated by the RoundedLippedZ limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_5_0.IIsmParametricSection.SetRoundedLippedZDimensions(
                                                                                          double depth,
                                                                                          double flangeWidth,
                                                                                          double lipLength,
                                                                                          double thickness,
                                                                                          double cornerRadius)
         {
         // Example: thickness 2, cornerRadius 1 and flangeWidth 5 pass this gate, then fail
         // because 5 is not above 5.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.RoundedLippedZ);

         // Forwarded in order.
         SetRoundedLippedZDimensions(depth,
                                     flangeWidth,
                                     lipLength,
                                     thickness,
                                     cornerRadius);
         }

      /// <summary>
      /// Api_5_0 rounded hollow rectangle entry, gated by its own limit kind.
      /// </summary>
      void Bentley.Structural.Ism.Api_5_0.IIsmParametricSection.SetRoundedHollowRectangleDimensions(
                                                                                                double depth,
                                                                                                double width,
                                                                                                double thickness,
                                                                                                double cornerRadius)
         {
         // Example: thickness 3, cornerRadius 4.5 and width 15 pass the gate, then fail because 15
         // is not above 15.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.RoundedHollowRectangle);

         // Forwarded unchanged.
         SetRoundedHollowRectangleDimensions(depth,
                                             width,
                                             thickness,
                                             cornerRadius);
         }

      /// <summary>
      /// Api_5_0 rounded Z entry, gated by the RoundedZ limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_5_0.IIsmParametricSection.SetRoundedZDimensions(
                                                                                    double depth,
                                                                                    double flangeWidth,
                                                                                    double thickness,
                                                                                    double cornerRadius)
         {
         // Example: thickness 4, cornerRadius 2 and flangeWidth 4 pass the gate, then fail because
         // 4 is not above 4.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.RoundedZ);

         // Forwarded unchanged.
         SetRoundedZDimensions(depth,
                               flangeWidth,
                               thickness,
                               cornerRadius);
         }

      /// <summary>
      /// Api_5_0 double L entry, gated by the DoubleL limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_5_0.IIsmParametricSection.SetDoubleLShapeDimensions(
                                                                                        double depth,
                                                                                        double width,
                                                                                        double thickness,
                                                                                        double spacing)
         {
         // Example: spacing −1 passes this gate, then fails the non-negative spacing test.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.DoubleL);

         // Forwarded unchanged.
         SetDoubleLShapeDimensions(depth,
                                   width,
                                   thickness,
                                   spacing);
         }

      /// <summary>
      /// Api_5_0 hollow circle entry, gated by the HollowCircle limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_5_0.IIsmParametricSection.SetHollowCircleDimensions(
                                                                                         double outerDiameter,
                                                                                         double thickness)
         {
         // Example: outerDiameter 100 with thickness 50 passes the gate, then fails the
         // half-diameter test.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.HollowCircle);

         // Forwarded unchanged.
         SetHollowCircleDimensions(outerDiameter,
                                   thickness);
         }

      /// <summary>
      /// Api_5_0 hollow rectangle entry, gated by the HollowRectangle limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_5_0.IIsmParametricSection.SetHollowRectangleDimensions(
                                                                                          double height,
                                                                                          double width,
                                                                                          double thickness)
         {
         // Example: height 60, width 100 and thickness 30 pass the gate, then fail the half-height
         // test.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.HollowRectangle);

         // Forwarded in order.
         SetHollowRectangleDimensions(height,
                                      width,
                                      thickness);
         }

      void Bentley.Structural.Ism.Api_5_0.IIsmParametricSection.SetIShapeDimensions(
                                                                                  double depth,
                                                                                  double flangeThickness,
                                                                                  double flangeWidth,
                                                                                  double webThickness)
         {
         // Example: flangeWidth 150 with webThickness 150 passes this gate, then fails the web
         // test.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.I);

         // Forwarded in order.
         SetIShapeDimensions(depth,
                             flangeThickness,
                             flangeWidth,
                             webThickness);
         }

      /// <summary>
      /// Api_5_0 L entry, gated by the L limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_5_0.IIsmParametricSection.SetLShapeDimensions(
                                                                                  double depth,
                                                                                  double width,
                                                                                  double thickness)
         {
         // Example: depth 100, width 75 and thickness 75 pass this gate, then fail the width test.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.L);

         // Forwarded in order.
         SetLShapeDimensions(depth,
                             width,
                             thickness);
         }

      /// <summary>
      /// Api_5_0 SchifflerizedL entry, gated by its own limit kind.
      /// </summary>
      void Bentley.Structural.Ism.Api_5_0.IIsmParametricSection.SetSchifflerizedLDimensions(
                                                                                          double legLength,
                                                                                          double thickness)
         {
         // Example: legLength 50 with thickness 50 passes the gate, then fails the leg test.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.SchifflerizedL);

         // Forwarded unchanged.
         SetSchifflerizedLDimensions(legLength,
                                     thickness);
         }

      /// <summary>
      /// Api_5_0 solid circle entry, gated by the SolidCircle limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_5_0.IIsmParametricSection.SetSolidCircleDimensions(
                                                                                       double diameter)
         {
         // A zero diameter passes this gate and fails in the public setter.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.SolidCircle);

         // Forwarded unchanged.
         SetSolidCircleDimensions(diameter);
         }

      /// <summary>
      /// Api_5_0 solid rectangle entry, gated by the SolidRectangle limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_5_0.IIsmParametricSection.SetSolidRectangleDimensions(
                                                                                          double height,
                                                                                          double width)
         {
         // A negative height passes this gate and is reported by the public setter.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.SolidRectangle);

         // Forwarded in order.
         SetSolidRectangleDimensions(height,
                                     width);
         }

      /// <summary>
      /// Api_5_0 untapered T, using the same limit as the tapered form.
      /// </summary>
      void Bentley.Structural.Ism.Api_5_0.IIsmParametricSection.SetTShapeDimensions(
                                                                                  double depth,
                                                                                  double flangeThickness,
                                                                                  double flangeWidth,
                                                                                  double webThickness)
         {
         // The limit must be T.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.T);

         // With one webThickness duplicated, a value equal to flangeWidth fails at the top-web
         // test first.
         SetTShapeDimensions(depth,
                             flangeThickness,
                             flangeWidth,
                             webThickness,
                             webThickness);
         }

      /// <summary>
      /// Api_5_0 tapered T, under the shared T limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_5_0.IIsmParametricSection.SetTShapeDimensionsTapered(
                                                                                         double depth,
                                                                                         double flangeThickness,
                                                                                         double flangeWidth,
                                                                                         double webThicknessTop,
                                                                                         double webThicknessBottom)
         {
         // Example: flangeWidth 100 with webThicknessBottom 100 passes this gate, then fails the
         // bottom-web test.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.T);

         // Forwarded in order.
         SetTShapeDimensions(depth,
                             flangeThickness,
                             flangeWidth,
                             webThicknessTop,
                             webThicknessBottom);
         }

      /// <summary>
      /// Api_5_0 untapered double T, with the web thickness duplicated.
      /// </summary>
      void Bentley.Structural.Ism.Api_5_0.IIsmParametricSection.SetDoubleTShapeDimensions(
                                                                                      double depth,
                                                                                      double flangeThickness,
                                                                                      double flangeWidth,
                                                                                      double span,
                                                                                      double webThickness)
         {
         // The limit must be DoubleT.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.DoubleT);

         // Example: flangeWidth 240, webThickness 20 and span 221 fail the top span bound, since
         // 221 > 220.
         SetDoubleTShapeDimensions(depth,
                                   flangeThickness,
                                   flangeWidth,
                                   span,
                                   webThickness,
                                   webThickness);
         }

      /// <summary>
      /// Api_5_0 tapered double T, under the shared DoubleT limit.
      /// </summary>
      void Bentley.Structural.Ism.Api_5_0.IIsmParametricSection.SetDoubleTShapeDimensionsTapered(
                                                                                             double depth,
                                                                                             double flangeThickness,
                                                                                             double flangeWidth,
                                                                                             double span,
                                                                                             double webThicknessTop,
                                                                                             double webThicknessBottom)
         {
         // The kind must match before the six range tests run.
         CheckAgainstShapeKindLimit(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind.DoubleT);

         // Example: flangeWidth 240, top 20, bottom 30 and span 215 pass the top bound but fail
         // the bottom one, since 215 > 210.
         SetDoubleTShapeDimensions(depth,
                                   flangeThickness,
                                   flangeWidth,
                                   span,
                                   webThicknessTop,
                                   webThicknessBottom);
         }

      #endregion
      }
   }
