/*
 * Checks the four dimensions of a U bar against geometric limits and fills in whichever one is
 * missing or selected. The four dimensions are a diameter, a short leg, a long leg and an overall
 * length. ValidateUBarLimits runs its checks in tiers chosen by a count and stops at the first
 * broken rule. It stores a ShapeException on objShape and then throws a RuleViolatedException.
 * CalculateUBarMissingValues looks up the actual bar diameter, solves one dimension from the other
 * three, writes it back through UBarUpdateDimension and revalidates at the full tier. The three
 * private formulas rearrange one relation: length = (π/2)(diameter − bar diameter) + long + short
 * − diameter.
 */
using System;
using System.Linq;
using System.Windows;
using welvaLix.PC.Common;
using welvaLix.PC.Common.BarSize.Collections;
using welvaLix.PC.Common.Dimension;
using welvaLix.PC.Framework;
using welvaLix.PC.MiscFunctions;

namespace welvaLix.PC.Shape.Validation
{
    public partial class welvaLixShapeValidation
    {
        #region "U Bar - validation"

        /// <summary>
        /// Checks run in tiers. An iCntP of 1 or more tests the diameter against twice dActBarDiaP.
        /// At 2 or more it adds each leg against half the diameter, then each of diameter, long and
        /// short against the length. At 3 or more it adds the combined checks. A value of zero or
        /// less skips every check that uses it. The first rule broken sets
        /// objShape.m_ShapeException and throws, so a normal return means every applicable check
        /// passed. The four leg names are used both to find components and inside the messages.
        /// </summary>
        public void ValidateUBarLimits(ref Shape sObjShape, int iCntP, int iDiamValP, int iShrtValP, int iLngValP, int iLenValP, string sDiamLegName, string sShrtLegName, string sLngLegName, string sLenLegName, double dActBarDiaP, string sUML)
        {
            // These flags only choose the wording of a message; they never decide whether a check
            // fails.
            Boolean bShortDsp, bDiamDsp, bLongDsp, bLengthDsp;
            // Filled by FindDispLgthRange in the last tier-3 check; only the minimum, less one, is
            // quoted in the message.
            int iDispLgthMax = 0;
            int iDispLgthMin = 0;
            string sErrorMessage = "";

            // Each result is used directly as an index a few lines below, so all four leg names
            // are expected to be present in Components.
            int iDiamIndex = sObjShape.Components.IndexOf(sDiamLegName);
            int iShrtIndex = sObjShape.Components.IndexOf(sShrtLegName);
            int iLngIndex = sObjShape.Components.IndexOf(sLngLegName);
            int iLenIndex = sObjShape.Components.IndexOf(sLenLegName);

            // When a leg involved in a rule is not shown on screen, the message is worded against
            // a shown leg and quotes the hidden leg's limit as a formatted length. When all the
            // legs involved are shown, the message names them together.
            bDiamDsp = sObjShape.Components[iDiamIndex].DspOnScrn;
            bShortDsp = sObjShape.Components[iShrtIndex].DspOnScrn;
            bLongDsp = sObjShape.Components[iLngIndex].DspOnScrn;
            bLengthDsp = sObjShape.Components[iLenIndex].DspOnScrn;


            // Validate U bar Diameter
            if (iCntP >= 1)
            {
                // A positive diameter no more than twice the bar diameter fails. Example: with
                // dActBarDiaP 16, a diameter of 32 fails and 33 passes, and a diameter of 0 skips
                // the check. Every failing branch throws, so the else-if that follows acts as the
                // next step in sequence.
                if (iDiamValP > 0 && iDiamValP <= (2 * dActBarDiaP))
                {
                    // A hidden diameter leg gets a message without a leg name; a shown one is
                    // named in the message.
                    if (!bDiamDsp)
                    {
                        //U Bar diameter dimension must be larger than two times the bar diameter.
                        if (m_Local != null)
                        {
                            // When m_Local is set, it supplies localized text for the numeric
                            // message id, with leg names and formatted lengths as the arguments.
                            // When m_Local is null, the English literal in the else branch is
                            // used. Every message in this file is built this way.
                            sErrorMessage = m_Local.GetLocalMessage(3937);
                        }
                        else
                        {
                            sErrorMessage = "U Bar diameter dimension must be larger than two times the bar diameter.";
                        }
                    }
                    else
                    {
                        //Leg <name> must be larger than two times the bar diameter.
                        if (m_Local != null)
                        {
                            // The leg name is passed as an argument so the localized text can
                            // place it.
                            sErrorMessage = m_Local.GetLocalMessage(3938, sDiamLegName);
                        }
                        else
                        {
                            sErrorMessage = "Leg " + sDiamLegName + " must be larger than two times the bar diameter.";
                        }
                    }

                    // The exception is created before the throw so its Message can be copied into
                    // the ShapeException stored on objShape. That ShapeException also carries the
                    // name of the leg at fault.
                    RuleViolatedException RuleViolated_1 = new RuleViolatedException(sErrorMessage);

                    objShape.m_ShapeException = new ShapeException(RuleViolated_1.Message, sDiamLegName);
                    // Throwing ends validation, so at most one rule is reported per call.
                    throw RuleViolated_1;
                }
                else if (iCntP >= 2)
                {
                    // Validate U Bar long
                    if (iDiamValP > 0 & iLngValP > 0 && iLngValP <= 0.5 * iDiamValP)
                    {
                        // This branch covers a positive long leg that is no more than half the
                        // diameter; in its condition, & binds tighter than &&, so both positivity
                        // tests come before the ratio test. Example: diameter 200 with long 100
                        // fails, and long 101 passes. If the long leg is hidden, the diameter is
                        // blamed with a bound of twice the long leg. Otherwise, if the diameter is
                        // hidden, the long leg is blamed with a bound of half the diameter.
                        if (!bLongDsp)
                        {
                            if (m_Local != null)
                            {
                                //Leg <diam> must be less than <displayed_length>.
                                sErrorMessage = m_Local.GetLocalMessage(3902, sDiamLegName, ConvertLengthToDisplayString(iLngValP * 2, sUML, DimensionType.Span));
                            }
                            else
                            {
                                // Twice the long leg is the smallest diameter that fails. Example:
                                // long 120 quotes 240, and a diameter of 240 fails because 120 <=
                                // 0.5 × 240.
                                sErrorMessage = "Leg " + sDiamLegName + " must be less than " +
                                                ConvertLengthToDisplayString(iLngValP * 2, sUML, DimensionType.Span) + ".";
                            }
                        }
                        else if (!bDiamDsp)
                        {
                            // The diameter is converted to double before halving, so an odd
                            // diameter such as 201 quotes 100.5 rather than 100.
                            if (m_Local != null)
                            {
                                //Leg <long> must be more than <displayed_length>
                                sErrorMessage = m_Local.GetLocalMessage(3901, sLngLegName,
                                                                        ConvertLengthToDisplayString(
                                                                            (System.Convert.ToDouble(iDiamValP)/2),
                                                                            sUML, DimensionType.Span));
                            }
                            else
                            {
                                sErrorMessage = "Leg " + sLngLegName + " must be greater than " +
                                                ConvertLengthToDisplayString((System.Convert.ToDouble(iDiamValP)/2), sUML,
                                                                             DimensionType.Span) + ".";
                            }
                        }
                        else
                        {
                            // Both legs are shown, so the rule is stated between the two leg names
                            // with no number quoted.
                            if (m_Local != null)
                            {
                                //Leg <long_plus> must be greater than one-half Leg <diam_main>.
                                sErrorMessage = m_Local.GetLocalMessage(3939, sLngLegName, sDiamLegName);
                            }
                            else
                            {
                                sErrorMessage = "Leg " + sLngLegName + " must be greater than one-half Leg " +
                                                sDiamLegName + ".";
                            }
                        }

                        // The long and diameter leg names, comma separated, are stored as the legs
                        // involved in the failure.
                        RuleViolatedException RuleViolated_2 = new RuleViolatedException(sErrorMessage);
                        objShape.m_ShapeException = new ShapeException(RuleViolated_2.Message,
                                                                       sLngLegName + ", " + sDiamLegName);
                        throw RuleViolated_2;
                    }
                    else if (iDiamValP > 0 & iShrtValP > 0 && iShrtValP <= 0.5 * iDiamValP)
                    {
                        // This is the same half-diameter rule for the short leg. It is reached
                        // only when the long-leg test above did not fire, so at most one of the
                        // two legs is reported.
                        if (!bShortDsp)
                        {
                            // As in the long-leg case, twice the short value is quoted as the
                            // bound the diameter must stay below.
                            if (m_Local != null)
                            {
                                //Leg <diam> must be less than <displayed_length>.
                                sErrorMessage = m_Local.GetLocalMessage(3902, sDiamLegName,
                                                                        ConvertLengthToDisplayString(iShrtValP*2, sUML,
                                                                                                     DimensionType.Span));
                            }
                            else
                            {
                                sErrorMessage = "Leg " + sDiamLegName + " must be less than " +
                                                ConvertLengthToDisplayString((iShrtValP*2), sUML, DimensionType.Span) +
                                                ".";
                            }
                        }
                        else if (!bDiamDsp)
                        {
                            // The short leg is blamed with half the diameter as its bound,
                            // computed in double.
                            if (m_Local != null)
                            {
                                //Leg <short> must be more than <displayed_length>
                                sErrorMessage = m_Local.GetLocalMessage(3901, sShrtLegName,
                                                                        ConvertLengthToDisplayString(
                                                                            (System.Convert.ToDouble(iDiamValP)/2),
                                                                            sUML, DimensionType.Span));
                            }
                            else
                            {
                                sErrorMessage = "Leg " + sShrtLegName + " must be greater than " +
                                                ConvertLengthToDisplayString((System.Convert.ToDouble(iDiamValP)/2), sUML,
                                                                             DimensionType.Span) + ".";
                            }
                        }
                        else
                        {
                            if (m_Local != null)
                            {
                                //Leg <short_plus> must be greater than one-half Leg <diam_main>.
                                sErrorMessage = m_Local.GetLocalMessage(3939, sShrtLegName, sDiamLegName);
                            }
                            else
                            {
                                sErrorMessage = "Leg " + sShrtLegName + " must be greater than one-half Leg " +
                                                sDiamLegName + ".";
                            }
                        }

                        RuleViolatedException RuleViolated_2 = new RuleViolatedException(sErrorMessage);
                        // The short and diameter leg names are stored as the legs involved.
                        objShape.m_ShapeException = new ShapeException(RuleViolated_2.Message,
                                                                       sShrtLegName + ", " + sDiamLegName);
                        throw RuleViolated_2;
                    }
                        // For dimension "Lenth", Diameter must be smaller than the length
                    else if (iDiamValP > 0 & iLenValP > 0 && iDiamValP >= iLenValP)
                    {
                        // This branch is reached when a positive diameter is at least the positive
                        // length; equal values fail. Example: diameter 500 with length 500 fails,
                        // and length 501 passes. If the diameter is hidden, the length leg is told
                        // to exceed the diameter value. If the length is hidden, the diameter leg
                        // is told to stay below the length value.
                        if (!bDiamDsp)
                        {
                            if (m_Local != null)
                            {
                                //Leg <length> must be greater than <regional_diameter>.
                                sErrorMessage = m_Local.GetLocalMessage(3901, sLenLegName,
                                                                        ConvertLengthToDisplayString(iDiamValP, sUML,
                                                                                                     DimensionType.Span));
                            }
                            else
                            {
                                sErrorMessage = "Leg " + sLenLegName + " must be greater than " +
                                                ConvertLengthToDisplayString(iDiamValP, sUML, DimensionType.Span) + ".";
                            }
                        }
                        else if (!bLengthDsp)
                        {
                            // The length value itself is the bound, unscaled, because the rule
                            // compares the two dimensions directly.
                            if (m_Local != null)
                            {
                                //Leg <diam> must be less than <displayed_length>.
                                sErrorMessage = m_Local.GetLocalMessage(3902, sDiamLegName,
                                                                        ConvertLengthToDisplayString(iLenValP, sUML,
                                                                                                     DimensionType.Span));
                            }
                            else
                            {
                                sErrorMessage = "Leg " + sDiamLegName + " must be less than " +
                                                ConvertLengthToDisplayString(iLenValP, sUML, DimensionType.Span) + ".";
                            }
                        }
                        else
                        {
                            if (m_Local != null)
                            {
                                //Leg <diam> must be less than Leg <length>.
                                sErrorMessage = m_Local.GetLocalMessage(3873, sDiamLegName, sLenLegName);
                            }
                            else
                            {
                                sErrorMessage = "Leg " + sDiamLegName + " must be less than Leg " + sLenLegName + ".";
                            }
                        }

                        RuleViolatedException RuleViolated_2 = new RuleViolatedException(sErrorMessage);
                        objShape.m_ShapeException = new ShapeException(RuleViolated_2.Message,
                                                                       sDiamLegName + ", " + sDiamLegName);
                        throw RuleViolated_2;
                    }
                        // For dimension "Lenth", Long must be smaller than the length
                    else if (iLngValP > 0 & iLenValP > 0 && iLngValP >= iLenValP)
                    {
                        // The long leg must be strictly below the length. Example: long 632 with
                        // length 632 fails. This check runs only after the diameter-to-length
                        // check passed.
                        if (!bLongDsp)
                        {
                            if (m_Local != null)
                            {
                                //Leg <length> must be greater than <displayed_long>.
                                sErrorMessage = m_Local.GetLocalMessage(3901, sLenLegName,
                                                                        ConvertLengthToDisplayString(iLngValP, sUML,
                                                                                                     DimensionType.Span));
                            }
                            else
                            {
                                sErrorMessage = "Leg " + sLenLegName + " must be greater than " +
                                                ConvertLengthToDisplayString(iLngValP, sUML, DimensionType.Span) + ".";
                            }
                        }
                        else if (!bLengthDsp)
                        {
                            // With the long leg shown and the length hidden, the long leg is
                            // blamed and the length value is quoted.
                            if (m_Local != null)
                            {
                                //Leg <long> must be less than <displayed_length>.
                                sErrorMessage = m_Local.GetLocalMessage(3902, sLngLegName,
                                                                        ConvertLengthToDisplayString(iLenValP, sUML,
                                                                                                     DimensionType.Span));
                            }
                            else
                            {
                                sErrorMessage = "Leg " + sLngLegName + " must be less than " +
                                                ConvertLengthToDisplayString(iLenValP, sUML, DimensionType.Span) + ".";
                            }
                        }
                        else
                        {
                            if (m_Local != null)
                            {
                                //Leg <long> must be less than Leg <length>.
                                sErrorMessage = m_Local.GetLocalMessage(3873, sLngLegName, sLenLegName);
                            }
                            else
                            {
                                sErrorMessage = "Leg " + sLngLegName + " must be less than Leg " + sLenLegName + ".";
                            }
                        }

                        RuleViolatedException RuleViolated_2 = new RuleViolatedException(sErrorMessage);
                        objShape.m_ShapeException = new ShapeException(RuleViolated_2.Message,
                                                                       sLngLegName + ", " + sLngLegName);
                        throw RuleViolated_2;
                    }
                        // For dimension "Lenth", Short must be smaller than the length
                    else if (iShrtValP > 0 & iLenValP > 0 && iShrtValP >= iLenValP)
                    {
                        // This is the same strict test for the short leg. It runs only when the
                        // diameter and long-leg checks against the length have both passed.
                        if (!bShortDsp)
                        {
                            if (m_Local != null)
                            {
                                //Leg <length> must be greater than <displayed_short>.
                                sErrorMessage = m_Local.GetLocalMessage(3901, sLenLegName,
                                                                        ConvertLengthToDisplayString(iShrtValP, sUML,
                                                                                                     DimensionType.Span));
                            }
                            else
                            {
                                sErrorMessage = "Leg " + sLenLegName + " must be greater than " +
                                                ConvertLengthToDisplayString(iShrtValP, sUML, DimensionType.Span) + ".";
                            }
                        }
                        else if (!bLengthDsp)
                        {
                            // With the short leg shown and the length hidden, the short leg is
                            // blamed and the length value is quoted.
                            if (m_Local != null)
                            {
                                //Leg <short> must be less than <displayed_length>.
                                sErrorMessage = m_Local.GetLocalMessage(3902, sShrtLegName,
                                                                        ConvertLengthToDisplayString(iLenValP, sUML,
                                                                                                     DimensionType.Span));
                            }
                            else
                            {
                                sErrorMessage = "Leg " + sShrtLegName + " must be less than " +
                                                ConvertLengthToDisplayString(iLenValP, sUML, DimensionType.Span) + ".";
                            }
                        }
                        else
                        {
                            if (m_Local != null)
                            {
                                //Leg <short> must be less than Leg <length>.
                                sErrorMessage = m_Local.GetLocalMessage(3873, sShrtLegName, sLenLegName);
                            }
                            else
                            {
                                sErrorMessage = "Leg " + sShrtLegName + " dimension must be less than Leg " + sLenLegName +
                                                ".";
                            }
                        }

                        RuleViolatedException RuleViolated_2 = new RuleViolatedException(sErrorMessage);
                        objShape.m_ShapeException = new ShapeException(RuleViolated_2.Message,
                                                                       sShrtLegName + ", " + sShrtLegName);
                        throw RuleViolated_2;
                    }
                        // Validate  U-Bar dimensions with Length only

                    else if (iCntP >= 3)
                    {
                        // Tier 3 first requires the diameter to be less than long plus short.
                        // Example: diameter 200, long 120 and short 80 give 200 >= 200 and fail;
                        // short 81 passes. The wording is chosen in order: hidden diameter, then
                        // hidden long, then hidden short, then all shown.
                        if (iDiamValP > 0 & iShrtValP > 0 & iLngValP > 0 && iDiamValP >= (iLngValP + iShrtValP))
                        {
                            if (!bDiamDsp)
                            {
                                // The hidden diameter's value is quoted as the bound the two leg
                                // names must exceed together.
                                if (m_Local != null)
                                {
                                    //Leg <long_plus2> + <short_plus2> must be larger than <displayed_diameter>.
                                    sErrorMessage = m_Local.GetLocalMessage(3940, sLngLegName, sShrtLegName,
                                                                            ConvertLengthToDisplayString(iDiamValP,
                                                                                                         sUML,
                                                                                                         DimensionType.
                                                                                                             Span));
                                }
                                else
                                {
                                    sErrorMessage = sLngLegName + " plus " + sShrtLegName + " must be larger than " +
                                                    ConvertLengthToDisplayString(iDiamValP, sUML, DimensionType.Span) +
                                                    ".";
                                }
                            }
                            else if (!bLongDsp)
                            {
                                // With the long leg hidden, the message names the long and
                                // diameter legs and quotes the short value.
                                if (m_Local != null)
                                {
                                    //Leg <long_plus> minus Leg <diameter_main> must be larger than <displayed_short>.
                                    sErrorMessage = m_Local.GetLocalMessage(3941, sLngLegName, sDiamLegName,
                                                                            ConvertLengthToDisplayString(iShrtValP,
                                                                                                         sUML,
                                                                                                         DimensionType.
                                                                                                             Span));
                                }
                                else
                                {
                                    sErrorMessage = sLngLegName + " minus " + sDiamLegName + " must be larger than " +
                                                    ConvertLengthToDisplayString(iShrtValP, sUML, DimensionType.Span) +
                                                    ".";
                                }
                            }
                            else if (!bShortDsp)
                            {
                                if (m_Local != null)
                                {
                                    //Leg <short_plus> minus Leg <diameter_main> must be larger than <displayed_length>.
                                    sErrorMessage = m_Local.GetLocalMessage(3941, sShrtLegName, sDiamLegName,
                                                                            ConvertLengthToDisplayString(iShrtValP,
                                                                                                         sUML,
                                                                                                         DimensionType.
                                                                                                             Span));
                                }
                                else
                                {
                                    sErrorMessage = sShrtLegName + " minus " + sDiamLegName + " must be larger than " +
                                                    ConvertLengthToDisplayString(iLngValP, sUML, DimensionType.Span) +
                                                    ".";
                                }
                            }
                            else
                            {
                                // All three legs are shown, so the message names the diameter,
                                // long and short legs with no number quoted.
                                if (m_Local != null)
                                {
                                    //Leg <x> must be shorter than Leg <y_plus> plus Leg <z_plus>.
                                    sErrorMessage = m_Local.GetLocalMessage(3942, sDiamLegName, sLngLegName,
                                                                            sShrtLegName);
                                }
                                else
                                {
                                    sErrorMessage = "Leg " + sDiamLegName + " must be shorter than Leg  " + sLngLegName +
                                                    " plus Leg " + sShrtLegName + ".";
                                }
                            }

                            RuleViolatedException RuleViolated_2 = new RuleViolatedException(sErrorMessage);
                            objShape.m_ShapeException = new ShapeException(RuleViolated_2.Message,
                                                                           sDiamLegName + ", " + sLngLegName + ", " +
                                                                           sLngLegName);
                            throw RuleViolated_2;
                        }
                        else if (iDiamValP > 0 & iLngValP > 0 & iLenValP > 0 &&
                                 iLngValP >= (iLenValP + (0.5 * iDiamValP) - (((Math.PI/2) * (iDiamValP - dActBarDiaP)))))
                        {
                            // This branch is reached when the long leg is at least Len + D/2 −
                            // (π/2)(D − bar). dMaxShort keeps that threshold, and dMaxLength is
                            // (π/2)(D − bar) + long − D/2. Example: length 633, diameter 200, bar
                            // 20 give (π/2)(180) ≈ 282.74. So dMaxShort ≈ 633 + 100 − 282.74 =
                            // 450.26, and a long leg of 451 fails.
                            double dMaxShort;
                            double dMaxLength;
                            dMaxShort = iLenValP + (0.5 * iDiamValP) - ((Math.PI/2) * (iDiamValP - dActBarDiaP));
                            // iDiamValP/2d divides in double. Example: diameter 200, bar 20 and
                            // long 451 give dMaxLength ≈ 282.74 + 451 − 100 = 633.74.
                            dMaxLength = (Math.PI/2) * iDiamValP - ((Math.PI/2) * dActBarDiaP) + iLngValP - iDiamValP/2d;


                            // A threshold of zero or less means every positive long leg fails at
                            // this length and diameter. In that case the message asks for a longer
                            // length leg or a shorter long leg, with no limit quoted.
                            if (dMaxShort <= 0)
                            {
                                // If either the long or the short leg is hidden, the length leg is
                                // blamed. Only when both are shown are the long and short legs
                                // named.
                                if (!bLongDsp || !bShortDsp)
                                {
                                    if (m_Local != null)
                                    {
                                        //Leg <x> must be longer.
                                        sErrorMessage = m_Local.GetLocalMessage(3943, sLenLegName);
                                    }
                                    else
                                    {
                                        sErrorMessage = "Leg " + sLenLegName + " must be longer.";
                                    }
                                }
                                else
                                {
                                    if (m_Local != null)
                                    {
                                        //Leg <x> must be shorter to assure Leg <y_plus_plus> will have a value.
                                        sErrorMessage = m_Local.GetLocalMessage(3944, sLngLegName, sShrtLegName);
                                    }
                                    else
                                    {
                                        sErrorMessage = "Leg " + sLngLegName + " must be shorter to assure Leg " +
                                                        sShrtLegName + " will have a value.";
                                    }
                                }

                                // Both zero-or-less and positive threshold cases store the long
                                // and short leg names and throw.
                                RuleViolatedException RuleViolated_2 = new RuleViolatedException(sErrorMessage);
                                objShape.m_ShapeException = new ShapeException(RuleViolated_2.Message,
                                                                               sLngLegName + ", " + sShrtLegName);
                                throw RuleViolated_2;
                            }
                            else
                            {
                                // A positive threshold is quoted as a number. If a leg is hidden,
                                // dMaxLength is the bound for the length leg. If both legs are
                                // shown, dMaxShort is the bound for the long leg.
                                if (!bLongDsp || !bShortDsp)
                                {
                                    if (m_Local != null)
                                    {
                                        sErrorMessage = m_Local.GetLocalMessage(3901,
                                                                                ConvertLengthToDisplayString(dMaxLength,
                                                                                                             sUML,
                                                                                                             DimensionType
                                                                                                                 .Span));
                                    }
                                    else
                                    {
                                        sErrorMessage = "Leg " + sLenLegName + " must be greater than " +
                                                        ConvertLengthToDisplayString(dMaxLength, sUML,
                                                                                     DimensionType.Span) + ".";
                                    }
                                }
                                else
                                {
                                    if (m_Local != null)
                                    {
                                        // The formatted dMaxShort sits between the long and short
                                        // leg names in the message arguments.
                                        sErrorMessage = m_Local.GetLocalMessage(3945, sLngLegName,
                                                                                ConvertLengthToDisplayString(dMaxShort,
                                                                                                             sUML,
                                                                                                             DimensionType
                                                                                                                 .Span),
                                                                                sShrtLegName);
                                    }
                                    else
                                    {
                                        sErrorMessage = "Leg " + sLngLegName + " must be shorter than " +
                                                        ConvertLengthToDisplayString(dMaxShort, sUML,
                                                                                     DimensionType.Span) +
                                                        " which assures Leg " + sShrtLegName + " will have a value.";
                                    }
                                }

                                RuleViolatedException RuleViolated_2 = new RuleViolatedException(sErrorMessage);
                                objShape.m_ShapeException = new ShapeException(RuleViolated_2.Message,
                                                                               sLngLegName + ", " + sShrtLegName);
                                throw RuleViolated_2;
                            }
                        }
                        else if (iDiamValP > 0 & iShrtValP > 0 & iLenValP > 0)
                        {
                            // This branch is reached only when the long-leg threshold test above
                            // did not fire and diameter, short and length are all positive. It
                            // applies the same threshold to the short leg. Here dMaxLength uses
                            // the short value where the branch above used the long.
                            if (iShrtValP >= iLenValP + 0.5 * iDiamValP - (Math.PI/2) * (iDiamValP - dActBarDiaP))
                            {
                                double dMaxShort;
                                double dMaxLength;
                                // This is the same expression as the long-leg threshold. Example:
                                // length 633, diameter 200, bar 20 give ≈ 450.26, so a short leg
                                // of 451 fails.
                                dMaxShort = iLenValP + 0.5 * iDiamValP - (Math.PI/2) * (iDiamValP - dActBarDiaP);
                                dMaxLength = (Math.PI/2) * iDiamValP - (Math.PI/2) * dActBarDiaP + iShrtValP -
                                             iDiamValP/2d;
                                // A zero-or-less threshold uses the same two messages as the
                                // matching long-leg case, with no limit quoted.
                                if (dMaxShort <= 0)
                                {
                                    if (!bLongDsp || !bShortDsp)
                                    {
                                        if (m_Local != null)
                                        {
                                            //Leg <x> must be longer.
                                            sErrorMessage = m_Local.GetLocalMessage(3943, sLenLegName);
                                        }
                                        else
                                        {
                                            sErrorMessage = "Leg " + sLenLegName + " must be longer.";
                                        }
                                    }
                                    else
                                    {
                                        if (m_Local != null)
                                        {
                                            //Leg <x> must be shorter to assure Leg <y_plus_plus> will have a value.
                                            sErrorMessage = m_Local.GetLocalMessage(3944, sLngLegName, sShrtLegName);
                                        }
                                        else
                                        {
                                            sErrorMessage = "Leg " + sLngLegName + " must be shorter to assure Leg " +
                                                            sShrtLegName + " will have a value.";
                                        }
                                    }

                                    RuleViolatedException RuleViolated_2 = new RuleViolatedException(sErrorMessage);
                                    objShape.m_ShapeException = new ShapeException(RuleViolated_2.Message,
                                                                                   sLngLegName + ", " + sShrtLegName);
                                    throw RuleViolated_2;
                                }
                                else
                                {
                                    // A positive threshold quotes dMaxLength when either leg is
                                    // hidden, and dMaxShort when both legs are shown.
                                    if (!bLongDsp || !bShortDsp)
                                    {
                                        if (m_Local != null)
                                        {
                                            //<Length> must be greater than <Length dimension, double()>
                                            sErrorMessage = m_Local.GetLocalMessage(3901,
                                                                                    ConvertLengthToDisplayString(
                                                                                        dMaxLength, sUML,
                                                                                        DimensionType.Span));
                                        }
                                        else
                                        {
                                            sErrorMessage = "Leg " + sLenLegName + " must be greater than " +
                                                            ConvertLengthToDisplayString(dMaxLength, sUML,
                                                                                         DimensionType.Span) + ".";
                                        }
                                    }
                                    else
                                    {
                                        if (m_Local != null)
                                        {
                                            //Leg <long_plus> must be shorter than <displayed_length> which assures Leg <short_plus> will have a value.
                                            sErrorMessage = m_Local.GetLocalMessage(3945, sLngLegName,
                                                                                    ConvertLengthToDisplayString(
                                                                                        dMaxShort, sUML,
                                                                                        DimensionType.Span), sShrtLegName);
                                        }
                                        else
                                        {
                                            sErrorMessage = "Leg " + sLngLegName + "  must be shorter than " +
                                                            ConvertLengthToDisplayString(dMaxShort, sUML,
                                                                                         DimensionType.Span) +
                                                            " which assures Leg " + sShrtLegName +
                                                            " will have a value.";
                                        }
                                    }

                                    RuleViolatedException RuleViolated_2 =
                                        new RuleViolatedException(sErrorMessage);
                                    objShape.m_ShapeException = new ShapeException(RuleViolated_2.Message,
                                                                                   sLngLegName + ", " + sShrtLegName);
                                    throw RuleViolated_2;
                                }
                            }
                            // This test is not chained with else, so it runs after the short-leg
                            // threshold test passes, still inside the positive diameter, short and
                            // length branch. Long plus short at least the length fails. Example:
                            // long 300, short 250 and length 550 fail; length 551 passes. It is
                            // never reached after the long-leg threshold branch, because that
                            // branch always throws.
                            if (iLngValP > 0 & iShrtValP > 0 & iLenValP > 0 && ((iLngValP + iShrtValP) >= iLenValP))
                            {
                                if (!bLongDsp)
                                {
                                    // FindDispLgthRange fills iDispLgthMin and iDispLgthMax from
                                    // the hidden long value and sUML. The message quotes
                                    // iDispLgthMin − 1 as the largest allowed difference.
                                    FindDispLgthRange(iLngValP, ref iDispLgthMin, ref iDispLgthMax, sUML);

                                    if (m_Local != null)
                                    {
                                        //Leg <x> minus Leg <short+> must be less than or equal to <displayed_length>.
                                        sErrorMessage = m_Local.GetLocalMessage(3948, sLenLegName, sShrtLegName,
                                                                                ConvertLengthToDisplayString(
                                                                                    (iDispLgthMin - 1), sUML,
                                                                                    DimensionType.Span) + ".");
                                    }
                                    else
                                    {
                                        sErrorMessage = "Leg " + sLenLegName + " minus leg " + sShrtLegName +
                                                        " must be less than or equal to " +
                                                        ConvertLengthToDisplayString((iDispLgthMin - 1), sUML,
                                                                                     DimensionType.Span) + ".";
                                    }
                                }
                                else if (!bShortDsp)
                                {
                                    // With the short leg hidden, the range comes from the short
                                    // value, and the length and long legs are named.
                                    FindDispLgthRange(iShrtValP, ref iDispLgthMin, ref iDispLgthMax, sUML);

                                    if (m_Local != null)
                                    {
                                        //Leg <length> minus Leg <long> must be less than or equal to <displayed_length>.
                                        sErrorMessage = m_Local.GetLocalMessage(3948, sLenLegName, sLngLegName,
                                                                                ConvertLengthToDisplayString(
                                                                                    (iDispLgthMin - 1), sUML,
                                                                                    DimensionType.Span));
                                    }
                                    else
                                    {
                                        sErrorMessage = "Leg " + sLenLegName + " minus leg " + sLngLegName +
                                                        " must be less than or equal to " +
                                                        ConvertLengthToDisplayString((iDispLgthMin - 1), sUML,
                                                                                     DimensionType.Span) + ".";
                                    }
                                }
                                else if (!bLengthDsp)
                                {
                                    // With the length hidden, the range comes from the length
                                    // value, and the short and long legs are named as a sum.
                                    FindDispLgthRange(iLenValP, ref iDispLgthMin, ref iDispLgthMax, sUML);

                                    if (m_Local != null)
                                    {
                                        //Leg <short_plus> plus Leg <long_plus> must be less than or equal to <displayed_lengthb>.
                                        sErrorMessage = m_Local.GetLocalMessage(3947, sShrtLegName, sLngLegName,
                                                                                ConvertLengthToDisplayString(
                                                                                    (iDispLgthMin - 1), sUML,
                                                                                    DimensionType.Span));
                                    }
                                    else
                                    {
                                        sErrorMessage = "Leg " + sShrtLegName + " plus Leg " + sLngLegName +
                                                        " must be less than or equal to " +
                                                        ConvertLengthToDisplayString((iDispLgthMin - 1), sUML,
                                                                                     DimensionType.Span) + ".";
                                    }
                                }
                                else
                                {
                                    // All three legs are shown, so the message names long, short
                                    // and length with no number quoted.
                                    if (m_Local != null)
                                    {
                                        //Leg <long_plus> plus Leg <short_plus> must be less than Leg <length>.

                                        sErrorMessage = m_Local.GetLocalMessage(3946, sLngLegName, sShrtLegName, sLenLegName);
                                    }
                                    else
                                    {
                                        sErrorMessage = "Leg " + sLngLegName + " plus Leg " + sShrtLegName +
                                                        " must be less than Leg " + sLenLegName + " .";
                                    }
                                }

                                RuleViolatedException RuleViolated_2 = new RuleViolatedException(sErrorMessage);
                                // All three leg names are stored as the legs involved.
                                objShape.m_ShapeException = new ShapeException(RuleViolated_2.Message,
                                                                               sLngLegName + ", " + sShrtLegName + ", " +
                                                                               sLenLegName);
                                throw RuleViolated_2;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region "U-Bar - Calc Missing Dimensions"

        /// <summary>
        /// Four blocks run in a fixed order: diameter, short, long, length. Each block runs when
        /// its value is zero or less, or when the indicator strings select it. It solves that value
        /// from the other three, passes it to UBarUpdateDimension and revalidates at tier 3 with
        /// the new value in place. The four values are ref, so a later block sees whatever
        /// UBarUpdateDimension wrote into them. A failing check throws out of this method, and the
        /// remaining blocks do not run.
        /// </summary>
        public void CalculateUBarMissingValues(ref Shape sObjShape, int iDiamIndex, int iShrtIndex, int iLngIndex, int iLenIndex, ref int iDiamValP, ref int iShrtValP, ref int iLngValP, ref int iLenValP, string sUML, BarMarkInformation uBMI, string sDiaKI, string sLngKI, string sShrtKI, string sLenKI)
        {
            #region "U-Bar Calc missing dimension"
            double dUBarDiameter;
            double dUBarShort;
            double dUBarLong;
            double dUBarLength;

            // The actual bar diameter is looked up from the bar size key in uBMI. It feeds every
            // formula and every validation call below.
            double dActBarDia = BarSizeData.IndexOfBarSizeKey(uBMI.BarSzKey).ActDia;



            // Calc Diameter from given Shortm Long and Length
            if (!(iDiamValP > 0) | (Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(sDiaKI, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary) &
                                    (!Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(sShrtKI, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary) | !Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(sLngKI, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary)) &
                                     !Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(sLenKI, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary)))
            {
                // This block runs when the diameter is zero or less. It also runs when sDiaKI
                // matches the Like pattern [+=], meaning exactly one character, + or =, compared
                // binary. In that case sLenKI must not match and at least one of sShrtKI or sLngKI
                // must not match. The | and & operators here are non-short-circuit, so every
                // LikeString call is evaluated.
                dUBarDiameter = UBarCalcDiameterFromShortLongAndLength(iShrtValP, iLngValP, iLenValP, dActBarDia);

                // The computed double is handed over with the diameter index, and iDiamValP is
                // passed by ref for the stored result.
                UBarUpdateDimension(ref sObjShape, iDiamIndex, dUBarDiameter, sUML, ref iDiamValP);
                // Validation gets the computed diameter converted to int through Convert.SymArith
                // and Utilities.vInt, plus the other three current values. The leg names are read
                // from the components at the given indexes.
                ValidateUBarLimits(ref sObjShape, 3, welvaLix.PC.Framework.Utilities.vInt(Convert.SymArith(dUBarDiameter, 1d)), iShrtValP, iLngValP, iLenValP, sObjShape.Components[iDiamIndex].LegName, sObjShape.Components[iShrtIndex].LegName, sObjShape.Components[iLngIndex].LegName, sObjShape.Components[iLenIndex].LegName, dActBarDia, sUML);
            }

            // Calc Short from given Diameter, Length and Long
            if (!(iShrtValP > 0) | !Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(sDiaKI, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary) & Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(sShrtKI, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary) &
                                    !Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(sLngKI, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary) & !Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(sLenKI, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary) & iLenValP > 0 & iLngValP > 0 & iDiamValP > 0)
            {
                // This block runs when the short value is zero or less. It also runs when only
                // sShrtKI of the four indicators matches [+=] and length, long and diameter are
                // all positive. Because & binds tighter than |, the positivity tests belong to
                // that second alternative only. The short leg is then solved from length, long and
                // diameter.
                dUBarShort = UBarCalcShortOrLongFromLengthDiameterAndLongOrShort(iLenValP, iLngValP, iDiamValP, dActBarDia);

                UBarUpdateDimension(ref sObjShape, iShrtIndex, dUBarShort, sUML, ref iShrtValP);
                // The computed short value goes in the short position; the diameter passed is
                // whatever the diameter block may have left in iDiamValP.
                ValidateUBarLimits(ref sObjShape, 3, iDiamValP, welvaLix.PC.Framework.Utilities.vInt(Convert.SymArith(dUBarShort, 1d)), iLngValP, iLenValP, sObjShape.Components[iDiamIndex].LegName, sObjShape.Components[iShrtIndex].LegName, sObjShape.Components[iLngIndex].LegName, sObjShape.Components[iLenIndex].LegName, dActBarDia, sUML);
            }


            // Calc Long from given Diameter, Length and Short
            if (!(iLngValP > 0) | (!Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(sDiaKI, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary) & !Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(sShrtKI, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary) &
                                     Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(sLngKI, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary) & !Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(sLenKI, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary) & iLenValP > 0 & iShrtValP > 0 & iDiamValP > 0))
            {
                // The same formula used for the short leg is called with the short value in place
                // of the long, because the relation uses only their sum. This block runs when the
                // long value is zero or less, or when only sLngKI matches and the other three
                // values are positive.
                dUBarLong = UBarCalcShortOrLongFromLengthDiameterAndLongOrShort(iLenValP, iShrtValP, iDiamValP, dActBarDia);

                UBarUpdateDimension(ref sObjShape, iLngIndex, dUBarLong, sUML, ref iLngValP);
                // The computed long value goes in the long position, with the current diameter,
                // short and length values.
                ValidateUBarLimits(ref sObjShape, 3, iDiamValP, iShrtValP, welvaLix.PC.Framework.Utilities.vInt(Convert.SymArith(dUBarLong, 1d)), iLenValP, sObjShape.Components[iDiamIndex].LegName, sObjShape.Components[iShrtIndex].LegName, sObjShape.Components[iLngIndex].LegName, sObjShape.Components[iLenIndex].LegName, dActBarDia, sUML);
            }


            // Calc Length from given Diameter, Short and Long
            if (!(iLenValP > 0) | (!Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(sDiaKI, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary) & !Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(sShrtKI, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary) &
                                     !Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(sLngKI, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary) & Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(sLenKI, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary)))
            {
                // This block runs when the length is zero or less, or when only sLenKI matches.
                // The second alternative makes no positivity test on the other three values.
                dUBarLength = UBarCalcLengthFromDiameterShortAndLong(iDiamValP, dActBarDia, iLngValP, iShrtValP);

                UBarUpdateDimension(ref sObjShape, iLenIndex, dUBarLength, sUML, ref iLenValP);
                // The computed length is validated against the current diameter and leg values.
                ValidateUBarLimits(ref sObjShape, 3, iDiamValP, iShrtValP, iLngValP, welvaLix.PC.Framework.Utilities.vInt(Convert.SymArith(dUBarLength, 1d)), sObjShape.Components[iDiamIndex].LegName, sObjShape.Components[iShrtIndex].LegName, sObjShape.Components[iLngIndex].LegName, sObjShape.Components[iLenIndex].LegName, dActBarDia, sUML);
            }

            #endregion
        }

        #endregion

        #region "U Bar calculations"

        /// <summary>
        /// Solves Len = (π/2)(D − bar) + long + short − D for D, giving D(π/2 − 1) = Len − long −
        /// short + (π/2)bar. Example: length 632.74, long 300, short 250 and bar 20 give (82.74 +
        /// 31.42)/0.5708 ≈ 200. The divisor is about 0.5708, so a change in the inputs moves the
        /// diameter by about 1.75 times as much.
        /// </summary>
        private double UBarCalcDiameterFromShortLongAndLength(int iShrt, int iLng, int iLen, double BarDia)
        {
            double dValue;
            // The leg subtraction is done in int before the double terms are added.
            dValue = ((iLen - iLng - iShrt) + (Math.PI/2) * BarDia)/((Math.PI/2) - 1);

            return dValue;
        }

        /// <summary>
        /// Solves the same relation for one leg: leg = Len − otherLeg + D − (π/2)D + (π/2)bar.
        /// Example: length 632.74, other leg 300, diameter 200 and bar 20 give 632.74 − 300 + 200 −
        /// 314.16 + 31.42 ≈ 250. A short length can give a zero or negative result, which is
        /// returned as computed.
        /// </summary>
        private double UBarCalcShortOrLongFromLengthDiameterAndLongOrShort(int iLen, int iLngOriShrt, int iDiam, double BarDia)
        {
            double dValue;
            // The first bracket is summed in int; the π/2 terms are then applied in double.
            dValue = (iLen - iLngOriShrt + iDiam) - ((Math.PI / 2) * iDiam) + ((Math.PI / 2) * BarDia);
            return dValue;
        }

        /// <summary>
        /// This is the forward relation. (π/2)(D − bar) is half the circumference of a circle of
        /// diameter D − bar; both legs are added to it and D is subtracted. Example: diameter 200,
        /// bar 20, long 300 and short 250 give 282.74 + 550 − 200 = 632.74.
        /// </summary>
        private double UBarCalcLengthFromDiameterShortAndLong(int iDiam, double BarDia, int iLng, int iShrt)
        {
            double dValue;
            dValue = ((Math.PI/2) * (iDiam)) - ((Math.PI/2) * BarDia) + iLng + iShrt - iDiam;
            return dValue;
        }
        #endregion

    }
}
