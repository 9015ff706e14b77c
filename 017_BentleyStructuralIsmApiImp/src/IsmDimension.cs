/*
 * Turns a dimension abbreviation into whole-number exponents for length, force and mass. The text
 * before an optional "_PER_" is the numerator and the text after it is the denominator. Each side
 * is split on underscores into tokens, and each token is a letter followed by an optional integer
 * exponent. The denominator's exponents are subtracted from the numerator's, so "L_PER_F2" becomes
 * length 1, force -2, mass 0. Malformed input goes to IsmExceptionHelper.ThrowInternalError or
 * fails in int.Parse.
 */
using System;

namespace Bentley.Structural.Ism.ApiImp
    {
    /// <summary>
    /// Handles dimension strings of the form "L", or "L_PER_F", where L, F, and M, can be
    /// followed by integers representing exponents.
    /// </summary>
    internal class IsmDimension
        {
        /// <summary>
        /// Net exponents, already reduced to numerator minus denominator by ParseDimensionString.
        /// </summary>
        private int m_lengthExponent;
        private int m_forceExponent;
        private int m_massExponent;

        public IsmDimension(int lengthExponent, int forceExponent, int massExponent)
            {
            m_lengthExponent = lengthExponent;
            m_forceExponent = forceExponent;
            m_massExponent = massExponent;
            }

        /// <summary>
        /// Ignores the exponents of the instance it is called on and builds a fresh instance from
        /// the parsed string.
        /// </summary>
        public IsmDimension New(string dimensionAbbreviation)
            {
            int LengthExponent, ForceExponent, MassExponent;

            ParseDimensionString(dimensionAbbreviation, out LengthExponent, out ForceExponent, out MassExponent);
            return new IsmDimension(LengthExponent, ForceExponent, MassExponent);
            }

        // Functions

        private static void ParseDimensionString(string dimensionAbbreviation, out int lengthExponent, out int forceExponent, out int massExponent)
            {
            string[] strArr;
            int LengthExponent, ForceExponent, MassExponent;
            int DenominatorLengthExponent, DenominatorForceExponent, DenominatorMassExponent;

            // "L_PER_" splits into "L" and an empty denominator, which parses to all zeros, so it
            // gives the same result as "L".
            strArr = dimensionAbbreviation.Split(new string[] { "_PER_" }, StringSplitOptions.None);

            // More than one "_PER_" is rejected, so "L_PER_F_PER_M" throws.
            if (strArr.Length > 2)
                {
                IsmExceptionHelper.ThrowInternalError("Invalid dimension string: " + dimensionAbbreviation);
                }

            LengthExponent = ForceExponent = MassExponent = 0;
            DenominatorLengthExponent = DenominatorForceExponent = DenominatorMassExponent = 0;
            ParsePartialDimensionString(strArr[0], out LengthExponent, out ForceExponent, out MassExponent);
            if (strArr.Length > 1)
                {
                ParsePartialDimensionString(strArr[1], out DenominatorLengthExponent, out DenominatorForceExponent, out DenominatorMassExponent);
                }

            // Trace for "F_L_PER_L2": the numerator gives force 1 and length 1, the denominator
            // gives length 2, so the result is length -1, force 1, mass 0.
            lengthExponent = LengthExponent - DenominatorLengthExponent;
            forceExponent = ForceExponent - DenominatorForceExponent;
            massExponent = MassExponent - DenominatorMassExponent;
            }

        private static void ParsePartialDimensionString(string dimensionAbbreviation, out int lengthExponent, out int forceExponent, out int massExponent)
            {
            string[] strArr;
            int exponent;
            bool invalidDimension;
            char dim;

            lengthExponent = forceExponent = massExponent = 0;
            // Empty tokens from doubled, leading or trailing underscores (as in "L__F") are
            // skipped by the check below.
            strArr = dimensionAbbreviation.Split(new char[] { '_' }, StringSplitOptions.None);

            foreach (string dimStr in strArr)
                {
                if (dimStr.Length == 0)
                    continue;

                dim = dimStr[0];
                // A bare letter means exponent 1. Digits after it go to int.Parse, so "L-2" gives
                // -2, while "Lx" throws a FormatException instead of the internal error.
                exponent = 1;
                if (dimStr.Length > 1)
                    {
                    exponent = int.Parse(dimStr.Substring(1));
                    }

                invalidDimension = false;
                switch (dim)
                    {
                    // "1" alone marks a dimensionless part and leaves all exponents at zero.
                    // Anything after the '1', such as "12", is invalid.
                    case '1':
                        invalidDimension = dimStr.Length > 1 ? true : false;
                        break;
                    case 'L':
                        // A letter that already holds a nonzero exponent in this part makes the
                        // string invalid, so "L_L2" throws.
                        invalidDimension = (lengthExponent != 0);
                        lengthExponent = exponent;
                        break;
                    case 'F':
                        invalidDimension = (forceExponent != 0);
                        forceExponent = exponent;
                        break;
                    case 'M':
                        invalidDimension = (massExponent != 0);
                        massExponent = exponent;
                        break;
                    // Any other leading character, including lower-case letters, is invalid.
                    default:
                        invalidDimension = true;
                        break;
                    }
                if (invalidDimension)
                    {
                    IsmExceptionHelper.ThrowInternalError("Invalid dimension string: " + dimensionAbbreviation);
                    }
                }
            }
        }
    }
