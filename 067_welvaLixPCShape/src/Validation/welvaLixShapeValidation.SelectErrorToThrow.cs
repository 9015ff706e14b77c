/*
 * Declares the value types the shape validator works with, and turns a solving rule that failed
 * into a thrown error. SelectErrorToThrow takes the rule character, the name of the calling
 * routine, the leg name and up to two operands. It picks a message from the localizer in m_Local
 * when one exists, or else from built-in English text. It stores that text on objShape as a
 * ShapeException and then throws a RuleViolatedException with the same text. For the two
 * length-bound rules it may first replace the quoted bound with an index from FindDispLgthRange,
 * when that bound and the leg's current length give the same display string.
 */
using System;
using System.Linq;
using welvaLix.PC.Framework;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
namespace welvaLix.PC.Shape.Validation
{
    public partial class welvaLixShapeValidation
    {
        /// <summary>
        /// Values start at 1, so a zero-initialised field of this type, such as
        /// default(SlopingHookType), equals none of the named members and has to be handled as "not
        /// set" by any code that reads it.
        /// </summary>
        public enum SlopingHookType : int
        {
            AcuteExclusive = 1,
            AcuteInclusive = 2,
            ObtuseExclusive = 3,
            ObtuseInclusive = 4
        }

        /// <summary>
        /// Also numbered from 1 to 6. A cast from int accepts any number, so code that switches on
        /// this enum needs a fallback for values outside that range as well as for the zero of a
        /// default instance.
        /// </summary>
        public enum SpecialShapeType : int
        {
            Radial = 1,
            Slope = 2,
            SlopingHook = 3,
            Spiral = 4,
            T3 = 5,
            U = 6
        }

        /// <summary>
        /// Three independent strings with no behaviour of their own. Because this is a struct,
        /// assigning it copies all three references, and a default instance holds null in each
        /// field.
        /// </summary>
        public struct Expression
        {
            //An arguement in the expression
            public string Operand;
            //The operation to take on the arguement
            public string Operator;
            //the Post-fix of the expression
            public string PostFix;
        }

        /// <summary>
        /// ComVisible(false) keeps this struct out of COM type information. Every setter except
        /// those of KeyIn and SoftHooks normalises its input. A default instance never runs the
        /// setters, though, so it starts with null strings and zero integers rather than normalised
        /// values.
        /// </summary>
        [global::System.Runtime.InteropServices.ComVisible(false)]
        public struct BarMarkInformation
        {
            private string m_BarMark;
            public string BarMark
            {
                get
                {
                    return m_BarMark;
                }
                set
                {
                    // Trims surrounding spaces and then upper-cases, so " ab1 " is stored as
                    // "AB1". Any code that compares against BarMark should therefore compare in
                    // upper case without padding.
                    m_BarMark = Strings.UCase(Strings.Trim(value));
                }
            }

            private string m_KeyIn;
            public string KeyIn
            {
                get
                {
                    return m_KeyIn;
                }
                set
                {
                    // Stored exactly as given, unlike BarMark: there is no trimming and no change
                    // of case, so comparisons on KeyIn see the caller's spacing and letter case
                    // unchanged.
                    m_KeyIn = value;
                }
            }

            private int m_BarSzKey;
            public int BarSzKey
            {
                get
                {
                    return m_BarSzKey;
                }
                set
                {
                    // The assigned number passes through Utilities.vIntKey before it is stored, so
                    // the getter returns vIntKey's result and not necessarily the value that was
                    // assigned. CtgKey, GrdKey, TotalLength and PinDia go through the same call.
                    m_BarSzKey = Utilities.vIntKey(value);
                }
            }

            private int m_CtgKey;
            public int CtgKey
            {
                get
                {
                    return m_CtgKey;
                }
                set
                {
                    m_CtgKey = Utilities.vIntKey(value);
                }
            }

            private int m_GrdKey;
            public int GrdKey
            {
                get
                {
                    return m_GrdKey;
                }
                set
                {
                    m_GrdKey = Utilities.vIntKey(value);
                }
            }

            private string m_MatTypeID;
            public string MatTypeID
            {
                get
                {
                    return m_MatTypeID;
                }
                set
                {
                    // Follows the same trim-then-upper-case rule as BarMark. MatTypeID, UMS,
                    // HvyOrLgt and ShpTypeID all share it, so values read back from any of them
                    // are free of padding and in upper case.
                    m_MatTypeID = Strings.UCase(Strings.Trim(value));
                }
            }

            private string m_UMS;
            public string UMS
            {
                get
                {
                    return m_UMS;
                }
                set
                {
                    m_UMS = Strings.UCase(Strings.Trim(value));
                }
            }

            private bool m_SoftHooks;
            public bool SoftHooks
            {
                get
                {
                    return m_SoftHooks;
                }
                set
                {
                    // A plain assignment. SoftHooks is the only bool in the struct and is the only
                    // member besides KeyIn whose setter does no conversion.
                    m_SoftHooks = value;
                }
            }

            private string m_HvyOrLgt;
            public string HvyOrLgt
            {
                get
                {
                    return m_HvyOrLgt;
                }
                set
                {
                    m_HvyOrLgt = Strings.UCase(Strings.Trim(value));
                }
            }

            private string m_ShpTypeID;
            public string ShpTypeID
            {
                get
                {
                    return m_ShpTypeID;
                }
                set
                {
                    m_ShpTypeID = Strings.UCase(Strings.Trim(value));
                }
            }

            private int m_TotalLength;
            public int TotalLength
            {
                get
                {
                    return m_TotalLength;
                }
                set
                {
                    m_TotalLength = Utilities.vIntKey(value);
                }
            }

            private int m_PinDia;
            public int PinDia
            {
                get
                {
                    return m_PinDia;
                }
                set
                {
                    m_PinDia = Utilities.vIntKey(value);
                }
            }
        }

        /// <summary>
        /// Per-leg record that pairs the numeric length with the text that was entered and the text
        /// that is displayed. Every field is public and set directly, with none of the setter
        /// normalisation that BarMarkInformation applies, so callers must keep dLegLength, KeyIn
        /// and DspLength consistent themselves.
        /// </summary>
        public struct LegComp
        {
            //WORK Leg Index
            public int LegIndex;

            //Leg Name
            public string LegName;

            //Leg Length in barshape list in float.
            public double dLegLength;

            //Leg Length in barshape list.
            public string KeyIn;

            //Leg Length string on drawing.
            public string DspLength;

            //Leg displayed on DRF?
            public bool DspOnScrn;

            public int MinCalced;

            public int MaxCalced;
        }

        /// <summary>
        /// Private to the validator, so only its own members can create one. Holds one leg's
        /// solving state: its index, name and dimension text, plus a group of bool flags that are
        /// all false in a default instance until something sets them.
        /// </summary>
        private struct Tracker
        {
            //Index of the Leg in the shape
            public int Index;

            //Name of the Leg
            public string LegName;

            //Dimension of the Leg
            public string Dimension;

            //if the leg is a dimension on the screen
            public bool DisplayedOnScreen;

            //if the leg needs to be calculated
            public bool NeedsToBeCalced;

            //if we have enough info to solve this leg
            public bool CanItBeCalced;

            //if we just calced this leg in the missing section of the algorithm
            public bool JustCalcedInMissingFunction;

            //if dimension has changed
            public bool hasChanged;

            public bool needsChanged;
        }

        /// <summary>
        /// Builds the message for a rule that failed and raises it; the method never returns
        /// normally. IsValidLegNameType false sends Solve straight to the generic rule-form
        /// message. CallingFunction chooses between the Solve and Eval groups, RuleChar picks the
        /// rule within Solve, and LegName names the dimension. op1 and op2 are the rule's operands,
        /// and sUML is the unit handed to ConvertLengthToDisplayString. If CallingFunction is
        /// neither "Solve" nor "Eval", the message stays "Unexpected Error.".
        /// </summary>
        private void SelectErrorToThrow(string RuleChar, bool IsValidLegNameType, string CallingFunction, string LegName, string op1, string sUML, string op2 = "")
        {
            // Filled only by FindDispLgthRange, in the two length-bound cases. On every other path
            // both stay at 0 and are never read.
            int iStartArrayIndex = 0;
            int iEndArrayIndex = 0;
            RuleViolatedException exOne;
            bool blnlocalized;
            ShapeReturnCode ErrorCode;
            // Fallback text for a CallingFunction other than "Solve" or "Eval", because no branch
            // then assigns ErrorMessage.
            String ErrorMessage = "Unexpected Error.";
            // Never changed after this, so every RuleViolatedException thrown here carries
            // GeneralFailure, whichever rule failed; callers can tell rules apart only by the
            // message text.
            ErrorCode = ShapeReturnCode.GeneralFailure;

            // Decided once, so each case below takes the localised text from m_Local when a
            // localizer exists and the English sentence otherwise. The op2 step that follows runs
            // only for a non-empty op2 and keeps Mid(op2, 3, Len - 3). That drops the first two
            // characters and the last one, so "XYleg1Z" becomes "leg1". A non-empty op2 must
            // therefore be at least three characters long, or Mid gets a negative length and
            // throws; exactly three characters leaves op2 empty.
            if ((m_Local != null))
                blnlocalized = true;
            else
                blnlocalized = false;
            //Deal with Operand for Unary operators
            if (Operators.CompareString(op2, "", false) != 0)
                op2 = Strings.Mid(op2, 3, Strings.Len(op2) - 3);

            // A C# switch on a string uses ordinal, case-sensitive matching, so "solve" or "EVAL"
            // matches neither case and the method throws with "Unexpected Error.".
            switch (CallingFunction)
            {
                // Dispatch on the rule character happens only inside Solve. Eval never looks at
                // RuleChar or at the operands.
                case "Solve":
                    {
                        // Catching Rule Mistakes - Begin
                        if (IsValidLegNameType == false)
                        {
                            if (blnlocalized == true)
                            {
                                // Message 4577 is the same one the default case and the Eval
                                // branch use, so an invalid leg name, an unrecognised rule
                                // character and an evaluation failure all read the same to the
                                // user.
                                ErrorMessage = m_Local.GetLocalMessage(4577, LegName, "", "", "", "", "");
                            }
                            else
                            {
                                ErrorMessage = "Please verify the rules set up for Dimension " + LegName + " are in the correct form.";
                            }
                        }
                        else if (IsValidLegNameType == 	true)
                        {
                            // The case labels built with Strings.Chr are when-guards that run at
                            // run time, and the first guard that matches wins. Chr converts codes
                            // above 127 through the thread's ANSI code page, so RuleChar has to be
                            // produced the same way for these guards to match. The later cases
                            // compare against ordinary literals instead.
                            switch (RuleChar)
                            {
                                // Lower-bound rule. If op1 and the leg's current length give the
                                // same display string, quoting op1 would show the user the value
                                // they already see. In that case the code asks FindDispLgthRange
                                // for an index range around op1 and quotes one past the end of
                                // that range instead.
                                case string rc when rc == Conversions.ToString(Strings.Chr(171)) // "" // <BarList>Char(171) -> (>) // Operators
                                    :
                                    {
                                        double dblOp1 = Utilities.vDbl(op1);
                                        // Compares display forms, not raw numbers, with a binary
                                        // CompareString. Two lengths that differ only below
                                        // display precision therefore count as equal. The current
                                        // length is found by looking LegName up in
                                        // objShape.Components.
                                        if (Operators.CompareString(ConvertLengthToDisplayString(Utilities.vDbl(op1), sUML, welvaLix.PC.Common.Dimension.DimensionType.Exact), ConvertLengthToDisplayString(objShape.Components[objShape.Components.IndexOf(LegName)].Length, sUML, welvaLix.PC.Common.Dimension.DimensionType.Exact), false) == 0)
                                        {
                                            FindDispLgthRange(dblOp1, ref iStartArrayIndex, ref iEndArrayIndex, sUML);
                                            // checked makes an end index of int.MaxValue throw
                                            // OverflowException instead of wrapping around.
                                            // Example: if FindDispLgthRange reports an end of
                                            // 1250, op1 becomes "1251", which the next step turns
                                            // into a display string when op2 is empty.
                                            iStartArrayIndex = checked(iEndArrayIndex + 1);
                                            op1 = Conversions.ToString(iStartArrayIndex);
                                        }
                                        // Only a numeric op1 is reformatted, and only when op2 is
                                        // empty after the Mid step; an op2 of exactly three
                                        // characters also counts as empty here. A non-numeric op1
                                        // goes into the message exactly as passed.
                                        if (Versioned.IsNumeric(op1) & Operators.CompareString(op2, "", false) == 0)
                                            op1 = ConvertLengthToDisplayString(Utilities.vDbl(op1), sUML, welvaLix.PC.Common.Dimension.DimensionType.Exact);
                                        if (blnlocalized == true)
                                            ErrorMessage = m_Local.GetLocalMessage(3985, LegName, op1, "", "", "", "");
                                        else
                                            ErrorMessage = "Dimension " + LegName + " must be greater than or equal to " + op1 + ".";
                                        break;
                                    }

                                // Upper-bound counterpart of the previous case. It makes the same
                                // equal-display test, but quotes one below the start index from
                                // FindDispLgthRange rather than one past its end.
                                case string rc when rc == Conversions.ToString(Strings.Chr(172)) // "" // <BarList>Char(172) -> (<) // Operators
                                    :
                                    {
                                        double dblOp1 = Utilities.vDbl(op1);
                                        if (Operators.CompareString(ConvertLengthToDisplayString(Utilities.vDbl(op1), sUML, welvaLix.PC.Common.Dimension.DimensionType.Exact), ConvertLengthToDisplayString(objShape.Components[objShape.Components.IndexOf(LegName)].Length, sUML, welvaLix.PC.Common.Dimension.DimensionType.Exact), false) == 0)
                                        {
                                            FindDispLgthRange(dblOp1, ref iStartArrayIndex, ref iEndArrayIndex, sUML);
                                            // checked turns a start index of int.MinValue into an
                                            // OverflowException. Example: a start of 1248 makes
                                            // op1 "1247", which is then shown in the unit given by
                                            // sUML.
                                            iStartArrayIndex = checked(iStartArrayIndex - 1);
                                            op1 = Conversions.ToString(iStartArrayIndex);
                                        }
                                        if (Versioned.IsNumeric(op1) & Operators.CompareString(op2, "", false) == 0)
                                            op1 = ConvertLengthToDisplayString(Utilities.vDbl(op1), sUML, welvaLix.PC.Common.Dimension.DimensionType.Exact);
                                        if (blnlocalized == true)
                                            ErrorMessage = m_Local.GetLocalMessage(3986, LegName, op1, "", "", "", "");
                                        else
                                            ErrorMessage = "Dimension " + LegName + " must be less than or equal to " + op1 + ".";
                                        break;
                                    }

                                // Angle rule between two legs. op2, already cut down by the Mid
                                // step, supplies the second dimension name, and op1 is quoted as
                                // degrees with no display conversion.
                                case string rc when rc == Conversions.ToString(Strings.Chr(176)) // "" // <BarList>Char(176) -> (TWO) // Operators
                                    :
                                    {
                                        if (blnlocalized == true)
                                        {
                                            // The arguments go in the order leg name, second leg,
                                            // angle, which matches the order of the English
                                            // fallback sentence.
                                            ErrorMessage = m_Local.GetLocalMessage(3987, LegName, op2, op1, "", "", "");
                                        }
                                        else
                                        {
                                            ErrorMessage = "The angle between Dimension " + LegName + " and Dimension " + op2 + " must be greater than or equal to " + op1 + " degrees.";
                                        }

                                        break;
                                    }

                                // Same argument layout as the previous case, with message 3988 for
                                // the upper angle bound.
                                case string rc when rc == Conversions.ToString(Strings.Chr(177)) // "" // <BarList>Char(177) -> (TWO) // Operators
                                    :
                                    {
                                        if (blnlocalized == true)
                                        {
                                            ErrorMessage = m_Local.GetLocalMessage(3988, LegName, op2, op1, "", "", "");
                                        }
                                        else
                                        {
                                            ErrorMessage = "The angle between Dimension " + LegName + " and Dimension " + op2 + " must be less than or equal to " + op1 + " degrees.";
                                        }

                                        break;
                                    }

                                // This case and those for codes 183, 184, 185, 187, 188, 189, 193
                                // and 197 quote no operands. The localised lookup receives six
                                // empty strings, and the fallback is a fixed sentence that names
                                // only the kind of rule.
                                case string rc when rc == Conversions.ToString(Strings.Chr(182)) // "" // <BarList>Char(182) -> (ARG1) // StartAngle
                                    :
                                    {
                                        if (blnlocalized == true)
                                            ErrorMessage = m_Local.GetLocalMessage(3989, "", "", "", "", "", "");
                                        else
                                            ErrorMessage = "Start angle rule violated in solving.";
                                        break;
                                    }

                                case string rc when rc == Conversions.ToString(Strings.Chr(183)) // "" // <BarList>Char(183) -> (ARG1) // EndAngle
                                    :
                                    {
                                        if (blnlocalized == true)
                                            ErrorMessage = m_Local.GetLocalMessage(3990, "", "", "", "", "", "");
                                        else
                                            ErrorMessage = "End angle rule violated in solving.";
                                        break;
                                    }

                                case string rc when rc == Conversions.ToString(Strings.Chr(184)) // "" // <BarList>Char(184) -> (ARG1) // Initialize
                                    :
                                    {
                                        if (blnlocalized == true)
                                            ErrorMessage = m_Local.GetLocalMessage(3991, "", "", "", "", "", "");
                                        else
                                            ErrorMessage = "Initialize rule violated in solving.";
                                        break;
                                    }

                                case string rc when rc == Conversions.ToString(Strings.Chr(185)) // "" // <BarList>Char(185) -> (ARG1) // Imperial
                                    :
                                    {
                                        if (blnlocalized == true)
                                            ErrorMessage = m_Local.GetLocalMessage(3992, "", "", "", "", "", "");
                                        else
                                            ErrorMessage = "Imperial length rule violated in solving.";
                                        break;
                                    }

                                // The square-root, arcsine and arccosine failures pass only
                                // LegName to the localizer. No operand is quoted, because each
                                // message states the domain rule itself.
                                case string rc when rc == Conversions.ToString(Strings.Chr(186)) // "" // Char(186) -> (ARG2) // SqrRt
                                    :
                                    {
                                        if (blnlocalized == true)
                                            ErrorMessage = m_Local.GetLocalMessage(3993, LegName, "", "", "", "", "");
                                        else
                                            ErrorMessage = "Dimension " + LegName + " can not be calculated because you can not take the square root of a negative number.";
                                        break;
                                    }

                                case string rc when rc == Conversions.ToString(Strings.Chr(187)) // "" // <BarList>Char(187) -> (ARG1) // Angle
                                    :
                                    {
                                        if (blnlocalized == true)
                                        {
                                            ErrorMessage = m_Local.GetLocalMessage(3994, "", "", "", "", "", "");
                                        }
                                        else
                                        {
                                            ErrorMessage = "Angle rule violated in solving.";
                                        }

                                        break;
                                    }

                                case string rc when rc == Conversions.ToString(Strings.Chr(188)) // "" // <BarList>Char(188) -> (ARG2) // Sine
                                    :
                                    {
                                        if (blnlocalized == true)
                                        {
                                            ErrorMessage = m_Local.GetLocalMessage(3995, "", "", "", "", "", "");
                                        }
                                        else
                                        {
                                            ErrorMessage = "Sine rule violated in solving.";
                                        }

                                        break;
                                    }

                                case string rc when rc == Conversions.ToString(Strings.Chr(189)) // "" // <BarList>Char(189) -> (ARG2) // Cosine
                                    :
                                    {
                                        if (blnlocalized == true)
                                        {
                                            ErrorMessage = m_Local.GetLocalMessage(3996, "", "", "", "", "", "");
                                        }
                                        else
                                        {
                                            ErrorMessage = "Cosine rule violated in solving.";
                                        }

                                        break;
                                    }

                                // The only trigonometric case that quotes op1, and it does so raw,
                                // as the angle in degrees, without a length display conversion.
                                case string rc when rc == Conversions.ToString(Strings.Chr(190)) // "" // <BarList>Char(190) -> (Arg2) // Tangent
                                    :
                                    {
                                        if (blnlocalized == true)
                                            ErrorMessage = m_Local.GetLocalMessage(3997, LegName, op1, "", "", "", "");
                                        else
                                            ErrorMessage = "Dimension " + LegName + " can not be calculated because the tangent of " + op1 + " degrees is undefined.";
                                        break;
                                    }

                                case string rc when rc == Conversions.ToString(Strings.Chr(191)) // "" // <BarList>Char(191) -> (Arg2) // Arcsine
                                    :
                                    {
                                        if (blnlocalized == true)
                                            ErrorMessage = m_Local.GetLocalMessage(3998, LegName, "", "", "", "", "");
                                        else
                                            ErrorMessage = "Leg " + LegName + " can not be calculated because you can not take the arcsine of a number less than negative one or greater than one.";
                                        break;
                                    }

                                case string rc when rc == Conversions.ToString(Strings.Chr(192)) // "" // <BarList>Char(192) -> (Arg2) // Arccosine
                                    :
                                    {
                                        if (blnlocalized == true)
                                            ErrorMessage = m_Local.GetLocalMessage(3999, LegName, "", "", "", "", "");
                                        else
                                            ErrorMessage = "Leg " + LegName + " can not be calculated because you can not take the arccosine of a number less than negative one or greater than one.";
                                        break;
                                    }

                                case string rc when rc == Conversions.ToString(Strings.Chr(193)) // "" // <BarList>Char(193) -> (ARG2) // ArcTangent
                                    :
                                    {
                                        if (blnlocalized == true)
                                            ErrorMessage = m_Local.GetLocalMessage(4000, "", "", "", "", "", "");
                                        else
                                            ErrorMessage = "Arctangent rule violated in solving.";
                                        break;
                                    }

                                case string rc when rc == Conversions.ToString(Strings.Chr(197)) // "" // Char(197) -> (ARG2) // Metric
                                    :
                                    {
                                        if (blnlocalized == true)
                                            ErrorMessage = m_Local.GetLocalMessage(4001, "", "", "", "", "", "");
                                        else
                                            ErrorMessage = "Metric length rule violated in solving.";
                                        break;
                                    }

                                // The three hook cases, like If and the arithmetic and comparison
                                // operators below, quote nothing from the call; their messages
                                // only say which rule failed.
                                case string rc when rc == Conversions.ToString(Strings.Chr(217)) // "" // <BarList>Char(217) -> (Hook Type) // Solve180PinRef
                                    :
                                    {
                                        if (blnlocalized == true)
                                            ErrorMessage = m_Local.GetLocalMessage(4002, "", "", "", "", "", "");
                                        else
                                            ErrorMessage = "180 degree hook pin reference rule violated in solving.";
                                        break;
                                    }

                                case string rc when rc == Conversions.ToString(Strings.Chr(218)) // "" // <BarList>Char(218) -> (Hook Type) // Solve180LengthRef
                                    :
                                    {
                                        if (blnlocalized == true)
                                            ErrorMessage = m_Local.GetLocalMessage(4003, "", "", "", "", "", "");
                                        else
                                            ErrorMessage = "180 degree hook length reference rule violated in solving.";
                                        break;
                                    }

                                case string rc when rc == Conversions.ToString(Strings.Chr(219)) // "" // <BarList>Char(219) -> (Hook Type) // Solve135HookRef
                                    :
                                    {
                                        if (blnlocalized == true)
                                            ErrorMessage = m_Local.GetLocalMessage(4004, "", "", "", "", "", "");
                                        else
                                            ErrorMessage = "135 degree hook reference rule violated in solving.";
                                        break;
                                    }

                                case string rc when rc == Conversions.ToString(Strings.Chr(231)) // "" // <Shape>Char(231) -> (Rule String) // If
                                    :
                                    {
                                        if (blnlocalized == true)
                                        {
                                            ErrorMessage = m_Local.GetLocalMessage(4005, "", "", "", "", "", "");
                                        }
                                        else
                                        {
                                            ErrorMessage = "If rule violated in solving.";
                                        }

                                        break;
                                    }

                                // From here on the labels are single-character string literals,
                                // matched ordinally, so RuleChar must be exactly that one
                                // character with no padding.
                                case "+" // <BarList> -> (+) // Addition
                                    :
                                    {
                                        if (blnlocalized == true)
                                        {
                                            ErrorMessage = m_Local.GetLocalMessage(4006, "", "", "", "", "", "");
                                        }
                                        else
                                        {
                                            ErrorMessage = "Addition rule violated in solving.";
                                        }

                                        break;
                                    }

                                case "-" // <BarList> -> (-) // Subtraction
                                    :
                                    {
                                        if (blnlocalized == true)
                                        {
                                            ErrorMessage = m_Local.GetLocalMessage(4007, "", "", "", "", "", "");
                                        }
                                        else
                                        {
                                            ErrorMessage = "Subtraction rule violated in solving.";
                                        }

                                        break;
                                    }

                                case "*" // <BarList> -> (*) // Multiplication
                                    :
                                    {
                                        if (blnlocalized == true)
                                        {
                                            ErrorMessage = m_Local.GetLocalMessage(4008, "", "", "", "", "", "");
                                        }
                                        else
                                        {
                                            ErrorMessage = "Multiplication rule violated in solving.";
                                        }

                                        break;
                                    }

                                case "/" // <BarList> -> (/) // Divide
                                    :
                                    {
                                        // The localised message 4009 is looked up with no
                                        // arguments, while the English fallback names LegName.
                                        if (blnlocalized == true)
                                            ErrorMessage = m_Local.GetLocalMessage(4009, "", "", "", "", "", "");
                                        else
                                            ErrorMessage = "Dimension " + LegName + " can not be calculated because you are trying to divide by zero.";
                                        break;
                                    }

                                case "^" // <BarList> -> (^) // Power
                                    :
                                    {
                                        if (blnlocalized == true)
                                        {
                                            ErrorMessage = m_Local.GetLocalMessage(4010, "", "", "", "", "", "");
                                        }
                                        else
                                        {
                                            ErrorMessage = "Exponent rule violated in solving.";
                                        }

                                        break;
                                    }

                                // The comparison operators quote no operands; each uses its own
                                // message number, from 4011 to 4013.
                                case "<" //<Shape> -> less than
                                    :
                                    {
                                        if (blnlocalized == true)
                                        {
                                            ErrorMessage = m_Local.GetLocalMessage(4011, "", "", "", "", "", "");
                                        }
                                        else
                                        {
                                            ErrorMessage = "Less than rule violated in solving.";
                                        }

                                        break;
                                    }

                                case "=" // <Shape> -> equivalence
                                    :
                                    {
                                        if (blnlocalized == true)
                                        {
                                            ErrorMessage = m_Local.GetLocalMessage(4012, "", "", "", "", "", "");
                                        }
                                        else
                                        {
                                            ErrorMessage = "Equivalence rule violated in solving.";
                                        }

                                        break;
                                    }

                                case ">" // <Shape> -> greater than
                                    :
                                    {
                                        if (blnlocalized == true)
                                        {
                                            ErrorMessage = m_Local.GetLocalMessage(4013, "", "", "", "", "", "");
                                        }
                                        else
                                        {
                                            ErrorMessage = "Greater than rule violated in solving.";
                                        }

                                        break;
                                    }
                                // Upper bound on the sweep angle. op1 is quoted as raw degrees,
                                // with neither the display conversion nor the FindDispLgthRange
                                // adjustment used for the length bounds.
                                case string rc when rc == Conversions.ToString(Strings.Chr(240)) //A
                                    :
                                    {
                                        if (blnlocalized == true)
                                            ErrorMessage = m_Local.GetLocalMessage(4468, LegName, op1, "", "", "", "");
                                        else
                                            ErrorMessage = "The sweep angle for Leg " + LegName + " must be less than or equal to " + op1 + " degrees.";
                                        break;
                                    }
                                // Lower-bound counterpart, using message 4469 and the same raw
                                // handling of op1.
                                case string rc when rc == Conversions.ToString(Strings.Chr(241)) //B
                                    :
                                    {
                                        if (blnlocalized == true)
                                            ErrorMessage = m_Local.GetLocalMessage(4469, LegName, op1, "", "", "", "");
                                        else
                                            ErrorMessage = "The sweep angle for Dimension " + LegName + " must be greater than or equal to " + op1 + " degrees.";
                                        break;
                                    }
                                // Any rule character not listed above ends here with the generic
                                // rule-form message, the same text as for an invalid leg name.
                                default:
                                    {
                                        if (blnlocalized == true)
                                            ErrorMessage = m_Local.GetLocalMessage(4577, LegName, "", "", "", "", "");
                                        else
                                            ErrorMessage = "Please verify the rules set up for Dimension " + LegName + " are in the correct form.";
                                        break;
                                    }
                            }
                        }
                        // Catching Rule Mistakes - End
                        break;
                    }
                // Evaluation failures ignore RuleChar, the operands and IsValidLegNameType; only
                // LegName reaches the message.
                case "Eval":
                    {
                        if (blnlocalized == true)
                            ErrorMessage = m_Local.GetLocalMessage(4577, LegName, "", "", "", "", "");
                        else
                            ErrorMessage = "Please verify the rules set up for Dimension " + LegName + " are in the correct form.";
                        break;
                    }
            }

            // Stored on objShape before the throw, so the shape still holds the text once the
            // exception has left this method. This replaces whatever ShapeException was stored
            // there before.
            objShape.m_ShapeException = new ShapeException(ErrorMessage);
            exOne = new RuleViolatedException(ErrorMessage, ErrorCode);
            // Reached on every path through the switch, so the method always ends by throwing, and
            // callers need no code after the call.
            throw exOne;
        }

        private void PrintLegs(Shape oshape)
        {
            int A;
            var loopTo = checked(oshape.Components.Count() - 1);
            for (A = 0; A <= loopTo; A++)
            {
            }
        }
    }
}
