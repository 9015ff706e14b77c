using System;
using System.Collections.Generic;

using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Carries identifiers from the shadow (previous) model over to matching objects in the main
    /// (regenerated) model.
    /// </summary>
    internal static class IsmShadowModelUtilities
    {
        #region Copy Shadow ID

        public static bool CopyShadowId(
            IsmObject   mainObject,
            IsmObject shadowObject)
        {
            // No candidate was found, for example when the shadow list was empty or every
            // candidate was rejected.
            if (shadowObject == null) return false;
            string      shadowId = shadowObject.Id;

            IsmModel    mainModel = mainObject.Model;

            // Don't allow an object on the main model to have the same ID as an object in the shadow model, because this would cause duplicate IDs.
            if (mainModel.FindObject(shadowId) != null)
                return false;

            // Runs only after the duplicate check, so one shadow ID is never given to two main
            // objects.
            mainModel.ChangeObjectIds(mainObject, mainObject.Id, shadowId);

            return true;
        }

        public static bool CopyShadowId(
            IsmObject       mainObject,
            List<string>    properties,
            List<ShadowPropertyTolerance> tolerances)
        {
            IsmModel    shadowModel = mainObject.ShadowModel();
            // Without a shadow model there is nothing to inherit, so the object keeps its own ID.
            if (shadowModel == null) return false;

            // Only objects of the same IsmType are candidates.
            List<IsmObject> shadowObjects = shadowModel.GetObjects(mainObject.IsmType);

            return CopyShadowId(mainObject, shadowObjects, properties, tolerances);
        }

        public static bool CopyShadowId(
            IsmObject           mainObject,
            List<IsmObject>     shadowObjects,
            List<string>        properties,
            List<ShadowPropertyTolerance> tolerances)
        {
            IsmObject   bestMatch = null;
            // A candidate scoring MaxValue (rejected) never passes the strict < test, so it is
            // never picked. On a tie, the earlier candidate wins.
            double      bestQuality = double.MaxValue;

            foreach (IsmObject shadowObject in shadowObjects)
            {
                double      match = ShadowPropertyMatch(mainObject, shadowObject, properties, tolerances);
                if (match < bestQuality)
                {
                    bestQuality = match;
                    bestMatch = shadowObject;
                }
            }

            return CopyShadowId(mainObject, bestMatch);
        }

        #endregion Copy Shadow ID
                        
        #region Property Tolerance Match

        /// <summary>
        /// Compare the shadow object and the main object. Return the difference in properties as a number, where 0 is a perfect match, and a large number is a poor match.
        /// Return MaxValue if properties do not match and should not be matched (i.e. InitialID is different).
        /// </summary>
        /// <param name="mainObject">The main (new) object for which an ID is being searched.</param>
        /// <param name="shadowObject">An existing shadow (old) object.</param>
        /// <param name="properties">The properties to match. Only those properties will be checked.</param>
        /// <param name="tolerances">Tolerance values for each propery.</param>
        public static double ShadowPropertyMatch(
            IsmObject           mainObject,
            IsmObject           shadowObject,
            List<string>        properties,
            List<ShadowPropertyTolerance> tolerances)
        {
            // Lower is better: 0 is exact, and each property adds at most 1 (or 0.01 for a
            // null/non-null pair).
            double      matchQuality = 0.0;
            int         count = properties.Count;
            for (int i = 0; i < count; i++)
            {
                string      propName = properties[i];
                // The tolerances list is read in step with properties, so it must hold at least as
                // many entries.
                ShadowPropertyTolerance tol = tolerances[i];
                double      absTolerance = tol.AbsoluteTolerance;
                double      proportionalTolerance = tol.ProportionalTolerance;

                object      mainObjectValue = mainObject.GetProperty(propName);
                object      shadowObjectValue = shadowObject.GetProperty(propName);

                if ((mainObjectValue == null ) != (shadowObjectValue == null))
                {
                    // When ther is a match in which one value is null and one is not, we treat it as not exact - hence the small value 0.01.
                    // But depending on NullMatchesNonNull (or NullMatchesNull) we can set that match to a high value to exclude it.
                    if (tol.NullMatchesNonNull)
                        matchQuality += 0.01;
                    else
                        return double.MaxValue;
                }
                else if (mainObjectValue == null)
                {
                    if (!tol.NullMatchesNull) return double.MaxValue;
                }
                else
                {
                    if (mainObjectValue is double)              // Double property (e.g. Length)
                    {
                        double mainValue = (double)mainObjectValue;
                        // Assumes the shadow value is also a double. A different type throws
                        // InvalidCastException.
                        double shadowValue = (double)shadowObjectValue;

                        // For example, abs 0.01, proportional 0.001 and main value 100 give a
                        // tolerance of 0.11. A shadow value of 100.05 differs by 0.05, which adds
                        // about 0.45. The tolerance scales with the main value only, so the
                        // comparison is not symmetric.
                        double tolerance = absTolerance + proportionalTolerance * Math.Abs(mainValue);
                        double diff = Math.Abs(mainValue - shadowValue);
                        if (diff > tolerance) return double.MaxValue;       // Out of tolerance match - ID is useless
                            
                        // A zero tolerance demands exact equality, which adds 0 and avoids
                        // dividing by zero.
                        if (tolerance != 0.0)
                        {
                            double      match = diff / tolerance;
                            matchQuality += match;               // Within tolerance - the relative difference lowers the quality
                        }
                    }
                    else if (mainObjectValue is IsmGeometric)           // Specifically PropertySection
                    {
                        IsmGeometric    mainValue = mainObjectValue as IsmGeometric;
                        IsmGeometric    shadowValue = shadowObjectValue as IsmGeometric;

                        // Geometric values pass or fail as a whole and add nothing to the score
                        // when they pass.
                        if (!mainValue.Equals(shadowValue, proportionalTolerance, absTolerance))
                            return double.MaxValue;                   // Out of tolerance match - ID is useless
                    }
                    else if (mainObjectValue is IsmObject)           // Specifically Material or Ground
                    {
                        IsmObject    mainValue = mainObjectValue as IsmObject;
                        IsmObject    shadowValue = shadowObjectValue as IsmObject;

                        // Referenced objects are compared by ID rather than by reference, because
                        // the two values belong to different models.
                        if (mainValue.Id != shadowValue.Id)
                            return double.MaxValue;                   // Out of tolerance match - ID is useless
                    }
                    else                                    // Any other property (e.g. date of creation, type of date) must be equal.
                    {
                        if (!mainObjectValue.Equals(shadowObjectValue))
                            return double.MaxValue;
                    }
                }
            }

            // Sum of the per-property differences.
            return matchQuality;
        }

        #endregion Property Tolerance Match        
    }
}
