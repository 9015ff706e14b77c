/*
 * Produces the 2D cross-section profile of a steel deck in internal length units and picks the
 * construction from the instance's EC class name. A custom deck stores its profile directly.
 * Sine-wave and standard decks are generated from their dimension properties. Table decks are
 * looked up in the property catalog by organization, revision, profile name and thickness. A
 * missing required property or a failed lookup yields null.
 */
using System;

using Bentley.ECObjects.Instance;

using Bentley.Structural.PropertyCatalog.Client;


namespace Bentley.Structural.Ism.ApiImp
{
   public static class IsmSteelDeckGeometryBuilder
   {
      public static IsmCurve2D GetDeckProfileInInternalUnits(IECInstance steelDeck)
      {
         string structureDeckType = steelDeck.ClassDefinition.Name;

         switch (structureDeckType)
         {
            case "IsmCustomSteelDeck":
               return IsmEcPropertyHelper.ReadCurve2DProperty(steelDeck, "Profile");

            // Leaves the switch to reach the catalog lookup below instead of returning.
            case "IsmTableSteelDeck":
               break;

            case "IsmSineWaveSteelDeck":
               double? sineDepth = IsmEcPropertyHelper.ReadDoubleProperty(steelDeck, "Depth");

               double? waveLength = IsmEcPropertyHelper.ReadDoubleProperty(steelDeck, "WaveLength");

               return BuildSineWaveProfile(sineDepth, waveLength);

            case "IsmStandardSteelDeck":
               double? depth = IsmEcPropertyHelper.ReadDoubleProperty(steelDeck, "Depth");

               double? topHorizontalWidth = IsmEcPropertyHelper.ReadDoubleProperty(steelDeck, "TopHorizontalWidth");

               double? diagonalWidth = IsmEcPropertyHelper.ReadDoubleProperty(steelDeck, "DiagonalWidth");

               double? bottomHorizontalWidth = IsmEcPropertyHelper.ReadDoubleProperty(steelDeck, "BottomHorizontalWidth");

               return BuildStandardProfile(depth, topHorizontalWidth, diagonalWidth, bottomHorizontalWidth);

            // Any other class name is logged as an error and yields null.
            default:
               IsmLogger.error("Unknown steel deck type " + structureDeckType + " in IsmSteelDeckGeometryBuilder.GetDeckProfile");
               return null;
         }

         //If we have reached this point, then we are going to read a spc deck
         string organization = IsmEcPropertyHelper.ReadStringProperty(steelDeck, "Organization");

         string revision = IsmEcPropertyHelper.ReadStringProperty(steelDeck, "Revision");

         string profileName = IsmEcPropertyHelper.ReadStringProperty(steelDeck, "ProfileName");

         double? thickness = IsmEcPropertyHelper.ReadDoubleProperty(steelDeck, "Thickness");

         // Revision is not required here; it is passed to the lookup as read, possibly null.
         if (organization == null || profileName == null || thickness == null)
         {
            return null;
         }

         // Thickness is read in internal units, but the catalog lookup takes API units.
         double apiThickness = IsmUnitConverter.InternalLengthToApi((double)thickness);

         CMSMetalDeck deck = IsmSpcDecks.GetTableDeck(organization, revision, profileName, apiThickness);

         if (deck == null)
         {
            return null;
         }

         IsmCurve2D deckProfile = IsmSpcDecks.GenerateDeckProfileInApiUnits(deck);

         if (deckProfile == null)
         {
            return null;
         }

         // The catalog profile comes back in API units. Scaling by the internal length of one API
         // unit converts every coordinate back to internal units.
         double lengthToInternal = IsmUnitConverter.ApiToInternalLength(1);

         return deckProfile.Scaled(lengthToInternal);
      }

      /// <summary>
      /// Builds one repeat of a trapezoidal rib from five points: up the diagonal, across the top,
      /// down the diagonal, then across the bottom. With depth 2, diagonal 1, top 3 and bottom 4,
      /// the points are (0,0), (1,2), (4,2), (5,0), (9,0), so one repeat spans 2*diagonal + top +
      /// bottom = 9.
      /// </summary>
      public static IsmCurve2D BuildStandardProfile(double? depth, double? topHorizontalWidth,
                                                     double? diagonalWidth, double? bottomHorizontalWidth)
      {
         if (depth == null || topHorizontalWidth == null || diagonalWidth == null || bottomHorizontalWidth == null)
         {
            return null;
         }
         double pointOneX = 0;
         double pointOneY = 0;

         double pointTwoX = pointOneX + (double)diagonalWidth;
         double pointTwoY = (double)depth;

         double pointThreeX = pointTwoX + (double)topHorizontalWidth;
         double pointThreeY = (double)depth;

         double pointFourX = pointThreeX + (double)diagonalWidth;
         double pointFourY = 0;

         double pointFiveX = pointFourX + (double)bottomHorizontalWidth;
         double pointFiveY = 0;

         double[] X = { pointOneX, pointTwoX, pointThreeX, pointFourX, pointFiveX };
         double[] Y = { pointOneY, pointTwoY, pointThreeY, pointFourY, pointFiveY };

         return new IsmPolyline2D(X, Y, IsmPolylineCreationFlags.None);
      }

      /// <summary>
      /// Samples one full wavelength at nine evenly spaced points (eight segments), with y running
      /// between 0 and depth around a midline at depth/2. With depth 2 and wavelength 8, x runs 0
      /// to 8, the angle factor is pi/4, and y goes 1, 1.71, 2, 1.71, 1, 0.29, 0, 0.29, 1.
      /// </summary>
      public static IsmCurve2D BuildSineWaveProfile(double? depth, double? waveLength)
      {
         if (depth == null || waveLength == null)
         {
            return null;
         }

         double depthInternal = (double)depth;
         double waveLengthInternal = (double)waveLength;

         double yInt = depthInternal / 2.0;
         double theAngle = 2.0 * System.Math.PI / waveLengthInternal;
         double[] x = new double[9];
         double[] y = new double[9];

         double curX;
         for (int i = 0; i < 9; i++)
         {
            curX = (double)i / 8;
            x[i] = curX * waveLengthInternal;
            y[i] = yInt + yInt * System.Math.Sin(theAngle * x[i]);
         }
         return new IsmPolyline2D(x, y, IsmPolylineCreationFlags.None);
      }

   }
}
